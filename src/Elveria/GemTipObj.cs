/*
 * Animates one tip gem through idle, live and dead states. Each state sets the sprite, fades
 * overlays through FadeEffect, starts or stops the live particle systems, and moves the gem
 * vertically to a per-state height. OnStartInit must run first to record the start position and
 * cache the particle renderers. Each frame, Update runs the timed dead-by-hit sequence, steps the
 * gem toward m_fTargetPosY, turns renderers off once particles have stopped, and hides the boom
 * object after 60 ticks. GemTipMgr drives SetStage and FadeInAndFadeOut.
 */
using UnityEngine;

namespace Elveria
{
    public class GemTipObj : MonoBehaviour
    {
        public GemTipMgr.eGemStage m_GemStage;
        public UISprite m_sprGem;
        public Transform m_trans;
        public string m_sNameIdle = string.Empty;
        public string m_sNameLive = string.Empty;
        public ParticleSystem[] m_psLive;
        /// <summary>
        /// Renderers matching m_psLive by index, cached in OnStartInit.
        /// </summary>
        private ParticleSystemRenderer[] m_psrLive;
        public FadeEffect m_fadeDead;
        public FadeEffect m_fadeLight;
        public FadeEffect m_fadeGlow;
        public GameObject m_goBoom;
        public FadeEffect[] m_fadeDeadBg;

        // Position
        public float m_fPosYIdle = 10.0f;
        public float m_fPosYLive = 10.0f;
        public float m_fPosYDie = 10.0f;
        private Vector3 m_vPos = Vector3.zero;
        private float m_fTargetPosY;
        private float m_fSpeed = 1.0f;
        private float m_fYDelta = 1.0f;
        private bool m_bPlayMove;

        /// <summary>
        /// Set by StopPsLive; Update waits until the particles finish before hiding their
        /// renderers.
        /// </summary>
        private bool m_bCheckParticleSystemRendererDisable;
        private int m_nPsLength;
        // Boom
        private bool m_bCheckBoom;
        private int m_nTickBoom;
        // deadByHit
        private bool m_bPlayDeadByHit = false;
        private int m_nTick = 0;

        /// <summary>
        /// Stores the local position as the baseline for vertical moves and clears the dead
        /// overlay. m_nPsLength bounds every particle loop, so with no systems the cache stays null
        /// and those loops do nothing.
        /// </summary>
        public void OnStartInit()
        {
            m_vPos = m_trans.transform.localPosition;
            m_nPsLength = m_psLive.Length;
            if (m_nPsLength > 0)
            {
                m_psrLive = new ParticleSystemRenderer[m_nPsLength];
                for (int i = 0; i < m_nPsLength; ++i)
                {
                    m_psrLive[i] = m_psLive[i].GetComponent<ParticleSystemRenderer>();
                }
            }
            m_fadeDead.setAlpha(0.0f);
        }

        public void SetStage(GemTipMgr.eGemStage gemStage)
        {
            m_GemStage = gemStage;
            switch (m_GemStage)
            {
                // Idle clears every overlay, including the light flash, and stops the particles.
                case GemTipMgr.eGemStage.eIdle:
                    {
                        m_fTargetPosY = m_fPosYIdle;
                        m_bPlayDeadByHit = false;

                        m_sprGem.spriteName = m_sNameIdle;
                        m_fadeDead.setAlpha(0.0f);
                        for (int i = 0; i < m_fadeDeadBg.Length; ++i)
                        {
                            m_fadeDeadBg[i].setAlpha(0.0f);
                        }
                        m_fadeLight.setAlpha(0.0f);
                        m_fadeLight.stop();
                        m_fadeGlow.setAlpha(0.0f);
                        StopPsLive();
                        m_goBoom.SetActive(false);

                        CheckPos();
                    }
                    break;
                // Live fades the glow in and restarts the particles. It does not touch
                // m_fadeLight, so a flash that is already running carries on.
                case GemTipMgr.eGemStage.eLive:
                    {
                        m_fTargetPosY = m_fPosYLive;
                        m_bPlayDeadByHit = false;
                        m_sprGem.spriteName = m_sNameLive;
                        m_fadeDead.setAlpha(0.0f);
                        for (int i = 0; i < m_fadeDeadBg.Length; ++i)
                        {
                            m_fadeDeadBg[i].setAlpha(0.0f);
                        }
                        m_fadeGlow.fadeIn(10, null);
                        PlayPsLive();
                        m_goBoom.SetActive(false);

                        CheckPos();
                    }
                    break;
                // Only arms the timed sequence in Update; the visuals and height change over the
                // next 40 ticks.
                case GemTipMgr.eGemStage.eDeadByHit:
                    {
                        m_nTick = 0;
                        m_bPlayDeadByHit = true;
                    }
                    break;
                // Applies the end state of the dead-by-hit sequence at once, without the boom.
                // Each fade starts only if its overlay is not already at its end alpha.
                case GemTipMgr.eGemStage.eDeadOver:
                    {
                        m_fadeLight.setAlpha(0.0f);
                        m_fadeLight.stop();
                        if (m_fadeGlow.getAlpha() > 0.0f)
                        {
                            m_fadeGlow.fadeOut(10, null);
                        }
                        for (int i = 0; i < m_fadeDeadBg.Length; ++i)
                        {
                            if (m_fadeDeadBg[i].getAlpha() < 1.0f)
                            {
                                m_fadeDeadBg[i].fadeIn(10, null);
                            }
                        }
                        m_fTargetPosY = m_fPosYDie;
                        if (m_fadeDead.getAlpha() < 1.0f)
                        {
                            // Fades from the current alpha, so an overlay that is partly faded in
                            // does not jump back.
                            m_fadeDead.fadeIn(10, m_fadeDead.getAlpha(), 1.0f, null);
                        }
                        StopPsLive();

                        CheckPos();
                    }
                    break;
            }
        }

        /// <summary>
        /// The boom object shows for 60 ticks, after which Update hides it.
        /// </summary>
        public void PlayBoom()
        {
            m_bCheckBoom = true;
            m_nTickBoom = 0;
            m_goBoom.SetActive(true);
        }

        /// <summary>
        /// Flash used by the GemTipMgr sweep: it fades in over 10, then onFadeInEnd fades it out
        /// over 30.
        /// </summary>
        public void FadeInAndFadeOut()
        {
            m_fadeLight.fadeIn(10, new FadeEffect.onFinished(onFadeInEnd));
        }

        private void onFadeInEnd()
        {
            m_fadeLight.fadeOut(30, null);
        }

        private void Update()
        {

            if (m_bPlayDeadByHit)
            {
                // At tick 0 the light flash is cleared and the boom starts; at tick 20 the dead
                // visuals come in; at tick 40 the gem heads for the dead height and the sequence
                // ends. The return at tick 40 skips the rest of Update for that frame.
                if (m_nTick == 0)
                {
                    m_fadeLight.setAlpha(0.0f);
                    m_fadeLight.stop();
                    PlayBoom();
                }

                if (m_nTick == 20)
                {
                    if (m_fadeGlow.getAlpha() > 0.0f)
                    {
                        m_fadeGlow.fadeOut(10, null);
                    }
                    for (int i = 0; i < m_fadeDeadBg.Length; ++i)
                    {
                        if (m_fadeDeadBg[i].getAlpha() < 1.0f)
                        {
                            m_fadeDeadBg[i].fadeIn(10, null);
                        }
                    }
                    if (m_fadeDead.getAlpha() < 1.0f)
                    {
                        m_fadeDead.fadeIn(10, m_fadeDead.getAlpha(), 1.0f, null);
                    }
                    StopPsLive();
                }

                if (m_nTick == 40)
                {
                    m_fTargetPosY = m_fPosYDie;
                    CheckPos();
                    m_bPlayDeadByHit = false;

                    return;
                }

                m_nTick++;
            }

            if (m_bPlayMove)
            {
                m_vPos.y += m_fYDelta;
                // Movement stops once a step reaches or passes the target height, and the gem is
                // placed exactly on it.
                if ((m_fYDelta > 0.0f && m_vPos.y >= m_fTargetPosY) || (m_fYDelta < 0.0f && m_vPos.y <= m_fTargetPosY))
                {
                    m_vPos.y = m_fTargetPosY;
                    m_bPlayMove = false;
                }
                m_trans.transform.localPosition = m_vPos;
            }

            // The first system's isStopped stands for all of them; once it reports stopped, every
            // cached renderer is disabled.
            if (m_bCheckParticleSystemRendererDisable && m_nPsLength > 0 && m_psLive[0].isStopped)
            {
                for (int i = 0; i < m_nPsLength; ++i)
                {
                    m_psrLive[i].enabled = false;
                }

                m_bCheckParticleSystemRendererDisable = false;
            }

            if (m_bCheckBoom)
            {
                if (m_nTickBoom == 60)
                {
                    m_goBoom.SetActive(false);
                    m_bCheckBoom = false;

                    return;
                }

                m_nTickBoom++;
            }
        }

        /// <summary>
        /// Starts a move when the current height differs from the target and picks the sign of the
        /// step; Update then steps toward the target and snaps onto it. Example: going from 10 to a
        /// target of 14 at speed 1 takes four frames.
        /// </summary>
        private void CheckPos()
        {
            if (m_vPos.y != m_fTargetPosY)
            {
                m_bPlayMove = true;
                if (m_fTargetPosY - m_vPos.y > 0.0f)
                {
                    m_fYDelta = m_fSpeed * 1.0f;
                }
                else
                {
                    m_fYDelta = m_fSpeed * -1.0f;
                }
            }
        }

        /// <summary>
        /// Renderers are re-enabled first, because the follow-up to StopPsLive in Update may have
        /// switched them off.
        /// </summary>
        private void PlayPsLive()
        {
            for (int i = 0; i < m_nPsLength; ++i)
            {
                m_psrLive[i].enabled = true;
                m_psLive[i].Play();
            }
        }

        private void StopPsLive()
        {
            for (int i = 0; i < m_nPsLength; ++i)
            {
                m_psLive[i].Stop();
            }

            // The renderers are not disabled here; Update turns them off only after the systems
            // report stopped.
            if (m_nPsLength > 0)
            {
                m_bCheckParticleSystemRendererDisable = true;
            }

        }
    }
}

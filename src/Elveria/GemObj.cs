/*
 * Controls one gem's visuals: a live sprite with a particle trail, a single-hit sprite, and an
 * animated final-death object, of which SetStage shows exactly one. Stage changes can apply at
 * once or after a tick delay, and while a delay is pending Update does nothing else. In the
 * final-death stage, Update counts ticks and fires one of three bomb triggers at a set tick. A
 * separate decaying random shake jitters the inner sprite transform. DeleteTargetAniMgr moves and
 * scales m_trans and calls SetDepth.
 */
using System;
using UnityEngine;

namespace Elveria
{
    public class GemObj : MonoBehaviour
    {
        public enum eStage
        {
            eLive,
            eDieOnce,
            eDieEnd
        }
        public eStage m_Stage;
        private eStage m_TempStage;


        // component

        public Transform m_trans;
        public UISprite m_sprLive;
        public ParticleSystem m_psTrail;
        public Transform m_transPsTrail;
        public UISprite m_sprDieOnce;
        public Animator m_aniDieEnd;
        public UISprite m_sprDieEnd;
        public Transform m_transSprGem;

        // logic
        private int m_nPlayDieEndBombTargetTick = 30;
        private int m_nTick;
        private int m_nDieEndBombAniType; // 0 A, 1 B, 2 C

        // delay
        private bool m_bPlayDelay = false;
        private int m_nDelayTick;
        private int m_nDelayTargetTick;

        // shake
        private bool bPlayShake = false;
        private Vector3 pos = Vector3.zero;
        private float m_fShake = 20.0f;
        private float m_fInitShake = 20.0f;

        /// <summary>
        /// Shows the live visuals immediately, clears any pending delay and the shake, and
        /// recentres the inner sprite. It then deactivates the object, so Unity stops calling its
        /// Update until it is reactivated.
        /// </summary>
        public void Reset()
        {
            PlayStage(eStage.eLive);

            // logic

            m_nTick = 0;
            m_bPlayDelay = false;
            bPlayShake = false;
            pos = Vector3.zero;
            m_transSprGem.localPosition = pos;

            gameObject.SetActive(false);
        }

        /// <summary>
        /// Restarts the shake at full strength (20) from the centred position; a call in the middle
        /// of a shake restarts the decay.
        /// </summary>
        public void PlayShake()
        {
            bPlayShake = true;

            m_fShake = m_fInitShake;

            pos.x = 0;
            pos.y = 0;
            m_transSprGem.localPosition = pos;
        }

        /// <summary>
        /// A delay of zero or less applies the stage at once. Otherwise the stage is stored and
        /// Update applies it when the counter reaches delay; delay 3, for example, applies on the
        /// fourth Update, since the counter is checked at 0, 1, 2 and 3. A second delayed call
        /// before then replaces the pending stage and restarts the count.
        /// </summary>
        public void PlayStage(eStage stage, int delay = 0)
        {
            if (delay <= 0)
            {
                SetStage(stage);
            }
            else
            {
                m_bPlayDelay = true;
                m_nDelayTick = 0;
                m_nDelayTargetTick = delay;
                m_TempStage = stage;
            }
        }

        /// <summary>
        /// Tick, counted from entering eDieEnd, at which the bomb trigger fires; the default is 30.
        /// </summary>
        public void SetPlayDieEndBombTargetTick(int targetTick)
        {
            m_nPlayDieEndBombTargetTick = targetTick;
        }

        public void SetDieEndBombAniType(int type)
        {
            m_nDieEndBombAniType = type;
        }

        // for delete target ani
        public void SetDepth(int index)
        {
            // All three sprites get the same depth, so whichever one is visible sorts the same
            // way.
            m_sprLive.depth = index;
            m_sprDieOnce.depth = index;
            m_sprDieEnd.depth = index;
        }

        void Update()
        {
            // While a delay is pending, Update returns early, so the die-end tick and the shake
            // are paused.
            if (m_bPlayDelay)
            {
                if (m_nDelayTick == m_nDelayTargetTick)
                {
                    SetStage(m_TempStage);

                    m_bPlayDelay = false;
                    m_nDelayTick = 0;
                    m_nDelayTargetTick = 0;
                }

                m_nDelayTick++;

                return;
            }


            if (m_Stage == eStage.eDieEnd)
            {
                // PlayDieEnd zeroes m_nTick, so the bomb trigger fires once per entry into
                // eDieEnd. The counter keeps climbing afterwards and does not match again.
                if (m_nTick == m_nPlayDieEndBombTargetTick)
                {
                    SetDieEndAni();
                }
                m_nTick++;
            }

            // shake
            if (bPlayShake)
            {
                // x is drawn from -shake to +shake, but y only from -shake to 0, so the jitter
                // never lifts the sprite above rest. Strength is divided by 1.05 each frame and
                // falls from 20 below 0.05 after about 123 frames, when the shake stops.
                pos.x = UnityEngine.Random.Range(0, m_fShake * 2) - m_fShake;
                pos.y = UnityEngine.Random.Range(0, m_fShake * 1) - m_fShake;

                m_fShake = m_fShake / 1.05f;
                if (m_fShake < 0.05f)
                {
                    m_fShake = 0;
                    bPlayShake = false;
                }

                m_transSprGem.localPosition = pos;
            }
        }


        private void SetStage(eStage stage)
        {
            m_Stage = stage;
            // Each stage hides the other two visuals before showing its own.
            switch (m_Stage)
            {
                case eStage.eLive:
                    {
                        StopDieOnce();
                        StopDieEnd();
                        PlayLive();
                    }
                    break;

                case eStage.eDieOnce:
                    {
                        StopLive();
                        StopDieEnd();
                        PlayDieOnce();
                    }
                    break;
                case eStage.eDieEnd:
                    {
                        StopLive();
                        StopDieOnce();
                        PlayDieEnd();
                    }
                    break;
            }
        }

        private void PlayLive()
        {
            m_sprLive.gameObject.SetActive(true);
            m_psTrail.Play();
        }
        private void StopLive()
        {
            m_psTrail.Stop();
            m_sprLive.gameObject.SetActive(false);
        }
        private void PlayDieOnce()
        {
            m_sprDieOnce.gameObject.SetActive(true);
        }
        private void StopDieOnce()
        {
            m_sprDieOnce.gameObject.SetActive(false);
        }
        private void PlayDieEnd()
        {
            m_aniDieEnd.gameObject.SetActive(true);
            // The BacktoLoop trigger and the tick reset happen every time the final stage is
            // entered.
            m_aniDieEnd.SetTrigger("BacktoLoop");
            m_nTick = 0;
        }
        private void StopDieEnd()
        {
            m_aniDieEnd.gameObject.SetActive(false);
            m_nTick = 0;
        }

        /// <summary>
        /// Type 0, 1 and 2 select BombA, BombB and BombC; any other value sets no trigger.
        /// </summary>
        private void SetDieEndAni()
        {
            if (m_nDieEndBombAniType == 0)
            {
                m_aniDieEnd.SetTrigger("BombA");
            }
            if (m_nDieEndBombAniType == 1)
            {
                m_aniDieEnd.SetTrigger("BombB");
            }
            if (m_nDieEndBombAniType == 2)
            {
                m_aniDieEnd.SetTrigger("BombC");
            }
        }

    }
}

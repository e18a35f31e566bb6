/*
 * An inspector-configured coin burst effect. Init builds the animation chain once: the particle
 * burst is wrapped in a callback, and a head rotation is wrapped in a loop. PlayEffect chooses
 * emitter settings by value and starts both through AnimationManager, and when the burst stops,
 * its callback stops the spin. Init must run before PlayEffect, and OnValidate reapplies timing
 * settings after Init so inspector edits take effect in play.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game60.BonusGame
{
    public class CoinEffectManager : MonoBehaviour
    {
        /// <summary>
        /// Tiers of emitter settings keyed by iLimit; list order matters only among equal limits,
        /// where the later entry wins.
        /// </summary>
        [SerializeField] List<ParticleInfo> m_listParticleInfo;

        [SerializeField] Transform m_head;
        [SerializeField] ParticleSystem m_particleSys;
        [SerializeField] Transform m_collisionPlane;
        [SerializeField] float m_fSpinSpeed;
        [SerializeField] float m_fOffsetY;
        [SerializeField] float m_fPlayTime;

        [SerializeField] float m_fPackUpTime;
        [SerializeField] float m_fPackUpLerpValue;
        [SerializeField] Vector3 m_vTargetPackUp = Vector3.zero;

        AniCoinParticlePlay m_aniCoinPlay;
        AniRotate m_aniRotate;
        AniCallBack m_aniCoinPlayOnEnd;
        AniLoop m_aniSpinLoop;

        [System.Serializable]
        private struct ParticleInfo
        {
            public int iLimit;
            public float fShooterDegree;
            public float fLifeTime;
            public float fMinSpeed;
            public float fMaxSpeed;
            public float fEmissionRate;
        }

        public void Init()
        {
            m_aniCoinPlay = new AniCoinParticlePlay(m_particleSys, m_collisionPlane);
            m_aniRotate = new AniRotate(m_head);
            m_aniCoinPlayOnEnd = new AniCallBack(m_aniCoinPlay, OnPlayEnd);
            m_aniSpinLoop = new AniLoop(m_aniRotate);
            ResetCoinAniInfo();
        }

        private void InitParticleInfo()
        {
            for (int i = 0; i < m_listParticleInfo.Count - 1; i++)
            {
                int iCount = m_listParticleInfo.Count - i;

                int iValue = m_listParticleInfo[0].iLimit;

                for (int j = 1; j < iCount; j++)
                {
                    if (iValue > m_listParticleInfo[j].iLimit)
                    {
                        iValue = m_listParticleInfo[j].iLimit;
                    }
                }
            }
        }

        public void PlayEffect(int _iValue)
        {
            ParticleInfo effectInfo;
            effectInfo = new ParticleInfo();
            for (int i = 0; i < m_listParticleInfo.Count; i++)
            {
                // Picks the tier with the largest iLimit not above the value: with limits 0, 100
                // and 500, a value of 250 uses 100; if no tier qualifies, the zeroed default
                // struct is used.
                if (_iValue >= m_listParticleInfo[i].iLimit)
                {
                    if (m_listParticleInfo[i].iLimit >= effectInfo.iLimit)
                    {
                        effectInfo = m_listParticleInfo[i];
                    }
                }
            }

            // fShooterDegree tilts the emitter about its local x axis while the y angle stays at
            // 90.
            m_particleSys.transform.localEulerAngles = new Vector3(effectInfo.fShooterDegree, 90, 0);
            SetParticleSystemValue(effectInfo.fLifeTime, effectInfo.fMinSpeed, effectInfo.fMaxSpeed);
            SetEmissionRate(effectInfo.fEmissionRate);

            AnimationManager._instance.Play(m_aniSpinLoop);
            AnimationManager._instance.Play(m_aniCoinPlayOnEnd);
        }

        private void ResetCoinAniInfo()
        {
            m_aniCoinPlay.SetPlayInfo(m_particleSys.transform.localPosition.y + m_fOffsetY, m_fPlayTime);
            // The pack-up target is converted from the head's local space to world space here, so
            // it reflects the head's transform at the time of this call.
            m_aniCoinPlay.SetPackUpInfo(m_fPackUpTime,m_head.TransformPoint(m_vTargetPackUp), m_fPackUpLerpValue);
            // One turn of 359 degrees takes 1 / m_fSpinSpeed seconds, so a spin speed of 2 gives
            // half a second per loop.
            m_aniRotate.Set(1.0f / m_fSpinSpeed, Vector3.zero, Vector3.up * 359.0f);
        }

        private void SetParticleSystemValue(float _fLifeTime, float _fMinSpeed, float _fMaxSpeed)
        {
            ParticleSystem.MainModule systemModule = m_particleSys.main;
            systemModule.startLifetime = _fLifeTime;
            // The start speed is drawn once per PlayEffect, so every coin in a burst shares one
            // random speed.
            systemModule.startSpeed = UnityEngine.Random.Range(_fMinSpeed, _fMaxSpeed);
        }

        private void SetEmissionRate(float _fEmissionRate)
        {
            ParticleSystem.EmissionModule emissionModule = m_particleSys.emission;
            emissionModule.rateOverTime = _fEmissionRate;
        }

        private void OnPlayEnd()
        {
            // Stopping the loop stops the rotation, and the rotation's Stop snaps the head to 359
            // degrees about y.
            AnimationManager._instance.Stop(m_aniSpinLoop);
        }

        private void OnValidate()
        {
            if (m_aniCoinPlay != null)
            {
                if (m_aniRotate != null)
                {
                    ResetCoinAniInfo();
                }
            }
        }
    }
}

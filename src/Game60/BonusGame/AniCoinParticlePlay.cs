/*
 * Drives one burst of a particle system for a fixed time, then pulls the live particles toward a
 * pack-up point. ReStart clears and activates the system and places a collision plane at the
 * emitter's local position plus a vertical offset. Each Update reads the live particles, stops
 * playback once the play time has run out, and from the pack-up time on freezes the particles and
 * draws them toward the target. ReStart and Update read the play and pack-up settings, so set them
 * first.
 */
using UnityEngine;

namespace Game60.BonusGame
{
    /// <summary>
    /// 決定粒子播放秒數、生存時間
    /// 決定結束前往哪個地方
    /// 插值時間
    /// </summary>
    public class AniCoinParticlePlay : IAnimation
    {
        ParticleSystem m_particleSys;
        Transform m_collisionPlane;
        Vector3 m_vPlaneOffset = Vector3.zero;

        float m_fPlayTime;
        float m_fStartPackUpTime;
        float m_fLerpValue;
        ParticleSystem.Particle[] arrParticle;
        float m_fNowTime;
        bool m_bIsPlaying;
        int m_iCount;

        Vector3 m_vTargetPackUp = Vector3.zero;

        public AniCoinParticlePlay(ParticleSystem _particleSys, Transform _collisionPlane)
        {
            m_particleSys = _particleSys;
            m_collisionPlane = _collisionPlane;
            // The buffer is sized once to the system's maxParticles, so GetParticles and
            // SetParticles reuse the same array every frame.
            arrParticle = new ParticleSystem.Particle[m_particleSys.main.maxParticles];
            SetPlay(false);
        }

        public void SetPackUpInfo(float _fStartPackUpTime, Vector3 _vTargetPackUp, float _fLerpValue)
        {
            m_vTargetPackUp = _vTargetPackUp;
            m_fStartPackUpTime = _fStartPackUpTime;
            m_fLerpValue = _fLerpValue;
        }

        public void SetPlayInfo(float _fPlaneYOffset, float _fPlayTime)
        {
            m_vPlaneOffset = Vector3.up * _fPlaneYOffset;
            m_fPlayTime = _fPlayTime;
        }

        public bool IsPlaying()
        {
            return m_bIsPlaying;
        }
        public void ReStart()
        {
            m_fNowTime = 0;
            m_collisionPlane.gameObject.SetActive(true);
            m_collisionPlane.localPosition = m_particleSys.transform.localPosition + m_vPlaneOffset;
            SetPlay(true);
        }
        public void Stop()
        {
            SetPlay(false);
        }

        public void Update(float _fDeltaTime)
        {
            m_fNowTime += _fDeltaTime;
            m_iCount = m_particleSys.GetParticles(arrParticle);
            if (m_fNowTime >= m_fPlayTime)
            {
                Stop();
            }

            if (m_fNowTime >= m_fStartPackUpTime)
            {
                if (m_iCount > 0)
                {
                    // Once gathering starts, the collision plane is sent 1000 units below the
                    // pack-up target, out of the particles' path.
                    m_collisionPlane.localPosition = m_vTargetPackUp + Vector3.down * 1000;
                    PackUp();
                }
            }
        }

        private void PackUp()
        {
            for (int i = 0; i < m_iCount; i++)
            {
                arrParticle[i].velocity = Vector3.zero;
                arrParticle[i].angularVelocity = 0;
                // Each frame closes m_fLerpValue of the remaining gap: with 0.2, a particle 10
                // units away is 8 away after one frame and 6.4 away after two.
                arrParticle[i].position = Vector3.Lerp(arrParticle[i].position, m_vTargetPackUp, m_fLerpValue);
            }
            m_particleSys.SetParticles(arrParticle, m_iCount);
        }

        private void SetPlay(bool _bIsPlay)
        {
            // Clearing on both start and stop removes particles left over from a previous run
            // before the object is shown or hidden.
            m_particleSys.Clear();
            m_particleSys.gameObject.SetActive(_bIsPlay);
            m_bIsPlaying = _bIsPlay;
        }


    }


}

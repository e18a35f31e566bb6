using UnityEngine;
using Utility;

namespace Ralmenia
{
    /// <summary>
    /// Coins thrown out for a win: PlayParticle starts a burst sized by the amount, MoveToTarget
    /// sends the coins to the credit display, Reset puts it away. The emission stops after
    /// StopTick frames.
    /// </summary>
    public class CParticleEffect : MonoBehaviour
    {
        public ParticleSystem m_ParticleSys;
        public GameObject m_Particle;
        public Transform m_Plane;
        public int StopTick = 50;

        private int m_iStatus = -1;
        private int Timer;
        private Vector3 SetVec = Vector3.zero;

        void Update()
        {
            if (m_iStatus != 0)
                return;
            if (++Timer == StopTick)
                m_ParticleSys.EnableEmission(false);
        }

        /// <summary>Ten coins a second below 500, then ten more for every 500, at most 200.</summary>
        public void PlayParticle(int _Score, bool _isSlotGame)
        {
            m_ParticleSys.SetEmissionRate(Mathf.Clamp(10 + _Score / 500 * 10, 10, 200));
            m_ParticleSys.EnableEmission(true);
            m_Particle.SetActive(true);
            // The burst rises from the reels in the slot game, higher up in the bonus.
            SetVec.y = _isSlotGame ? -70f : 65f;
            m_Particle.transform.localPosition = SetVec;
            SetVec.y = -280f;
            m_Plane.localPosition = SetVec;
            m_iStatus = 0;
            Timer = 0;
        }

        public void MoveToTarget()
        {
            SetVec.y = -1000f;
            m_Plane.localPosition = SetVec;
            m_iStatus = 1;
        }

        public void Reset()
        {
            m_Particle.SetActive(false);
            m_iStatus = -1;
        }
    }
}

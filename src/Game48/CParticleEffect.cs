using UnityEngine;
using Utility;

namespace Game48
{
    /// <summary>
    /// Coins thrown out for a win: PlayParticle starts the burst, sized by the win's multiple of
    /// the bet, MoveToTarget sends the coins off to the credit display, Reset puts it away. tick
    /// is called once a frame by ShowScoreAnim and stops the emission after StopTick frames.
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

        public void tick()
        {
            if (m_iStatus != 0)
                return;
            Timer++;
            if (Timer == StopTick)
                m_ParticleSys.EnableEmission(false);
        }

        /// <summary>
        /// The rate grows with the multiple: up to 1 times the bet 10 coins a second, then 10 more
        /// for each time the bet, at most 200.
        /// </summary>
        public void PlayParticle(int score, float times, bool isSlotGame)
        {
            m_ParticleSys.SetEmissionRate(Mathf.Clamp(10f * Mathf.Max(times, 1f), 10f, 200f));
            m_ParticleSys.EnableEmission(score > 0);
            m_Particle.SetActive(true);
            // The burst rises from the reels in the slot game, higher up in the bonus games.
            SetVec.y = isSlotGame ? -70f : 65f;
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

using UnityEngine;

namespace Game29
{
    /// <summary>
    /// Coin particles. m_iStatu is the mode set by the game: 1 normal, 2 coins keep falling (free
    /// game), 3 bonus. PlayParticle bursts for a win, MoveToTarget pulls the plane away so the
    /// coins fly off, Reset puts it back.
    /// </summary>
    public class CParticleEffect : MonoBehaviour
    {
        public ParticleSystem m_ParticleSys;
        public GameObject m_Particle;
        public GameObject m_Plane;

        public int m_iStatu = 1;

        Vector3 m_v3PlanePos;

        void Awake()
        {
            m_v3PlanePos = m_Plane.transform.localPosition;
        }

        public void tick()
        {
            if (m_iStatu == 2 && !m_Particle.activeSelf)
            {
                m_Particle.SetActive(true);
                m_ParticleSys.Play();
            }
        }

        public void PlayParticle(long number)
        {
            if (number <= 0)
                return;
            m_Particle.SetActive(true);
            m_ParticleSys.Play();
        }

        public void MoveToTarget()
        {
            m_Plane.transform.localPosition = new Vector3(0, -1000f, 0);
        }

        public void Reset()
        {
            m_ParticleSys.Stop();
            m_Particle.SetActive(false);
            m_Plane.transform.localPosition = m_v3PlanePos;
        }
    }
}

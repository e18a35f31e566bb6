using UnityEngine;
using Utility;

namespace Game46
{
    /// <summary>
    /// Coins of a win: the particle system emits more coins for a bigger win (one per bet unit of
    /// 1000, up to the maximum), and MoveToTarget drops them to the plane at m_iPlanePosY.
    /// </summary>
    public class CCoinEffect : MonoBehaviour
    {
        public ParticleSystem m_Particle;
        public int m_iPlanePosY = -266;
        public float m_fMaxRate = 100f;

        public void PlayParticle(long iScore)
        {
            m_Particle.SetEmissionRate(Mathf.Min(m_fMaxRate, Mathf.Max(1f, iScore / 1000f)));
            m_Particle.EnableEmission(true);
            m_Particle.Play();
        }

        public void MoveToTarget()
        {
            m_Particle.EnableEmission(false);
            Vector3 pos = m_Particle.transform.localPosition;
            m_Particle.transform.localPosition = new Vector3(pos.x, m_iPlanePosY, pos.z);
        }

        public void Reset()
        {
            m_Particle.EnableEmission(false);
            m_Particle.Stop();
        }
    }
}

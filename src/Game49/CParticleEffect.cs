using UnityEngine;

namespace Game49
{
    /// <summary>
    /// Coins flying to the win box: PlayParticle emits a burst sized by the score, Reset clears it.
    /// </summary>
    public class CParticleEffect : MonoBehaviour
    {
        public ParticleSystem m_ParticleSys;
        /// <summary>
        /// Coins emitted per PlayParticle, at most m_iMaxCount.
        /// </summary>
        public int m_iMaxCount = 50;

        public void PlayParticle(long score)
        {
            gameObject.SetActive(true);
            if (m_ParticleSys != null)
            {
                m_ParticleSys.Emit((int)System.Math.Min(System.Math.Max(score, 1L), m_iMaxCount));
                m_ParticleSys.Play();
            }
        }

        public void Reset()
        {
            if (m_ParticleSys != null)
            {
                m_ParticleSys.Stop();
                m_ParticleSys.Clear();
            }
        }
    }
}

using UnityEngine;

namespace Galnevik
{
    /// <summary>The fireworks of the free-game scene.</summary>
    public class FreeGameFireworkMgr : MonoBehaviour
    {
        public ParticleSystem[] m_psFireworks;

        public void setParticleActive(bool isEnable)
        {
            foreach (ParticleSystem ps in m_psFireworks)
                ps.gameObject.SetActive(isEnable);
        }

        public void playParticle()
        {
            setParticleActive(true);
            foreach (ParticleSystem ps in m_psFireworks)
                ps.Play();
        }

        public void stopParticle()
        {
            foreach (ParticleSystem ps in m_psFireworks)
                ps.Stop();
        }
    }
}

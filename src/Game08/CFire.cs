/*
 * Wraps an effect GameObject and its child particle systems. It can play them once with one shared
 * random delay, play them looping, or hide the object.
 */
using UnityEngine;

namespace Game08
{
    public class CFire
    {
        private ParticleSystem[] m_aryParticle;
        private GameObject m_go;
        private float m_fStartDelay = 0;

        public CFire()
        {
        }

        public CFire(GameObject obj)
        {
            m_go = obj;
            m_aryParticle = obj.GetComponentsInChildren<ParticleSystem>();
        }

        public float Play()
        {
            if (!m_go.activeSelf)
            {
                m_go.SetActive(true);
            }

            // One delay is shared by every child system so they start together. It is returned so
            // the caller can time a sound to it.
            m_fStartDelay = UnityEngine.Random.Range(0f, 1.5f);

            for (int i = 0; i < m_aryParticle.Length; i++)
            {
                // MainModule is a struct, but setting its properties writes through to the
                // particle system.
                var main = m_aryParticle[i].main;
                // Forced to one-shot, which undoes a previous LoopPlay.
                if (main.loop)
                {
                    main.loop = false;
                }
                main.startDelay = m_fStartDelay;
                m_aryParticle[i].Play();
            }
            return m_fStartDelay;
        }

        public void LoopPlay()
        {
            if (!m_go.activeSelf)
            {
                m_go.SetActive(true);
            }

            for (int i = 0; i < m_aryParticle.Length; i++)
            {
                var main = m_aryParticle[i].main;
                main.startDelay = 0f;
                main.loop = true;
                m_aryParticle[i].Play();
            }
        }

        public void Close()
        {
            m_go.SetActive(false);
        }
    }
}

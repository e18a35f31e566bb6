/*
 * Shows a set of animations and particle systems in two staggered frames after Play is called.
 * Start calls Stop so every object begins stopped and hidden. On the first Update after Play the
 * animations are activated and played, and on the second the particles are.
 */
using UnityEngine;

namespace Evrolia
{
    public class LongFrame:MonoBehaviour
    {
        public Animation[] m_Ani;

        public ParticleSystem[] m_ParticleSystem;

        bool IsPlay;

        /// <summary>
        /// Counts Update calls since Play; only counts 1 and 2 trigger work, so each Play starts
        /// each group once.
        /// </summary>
        int Timer;
        int i;
        void Start()
        {
            Stop();
        }

        void Update()
        {
            if (IsPlay)
            {
                Timer++;
                if (Timer == 1)
                {
                    for (i = 0; i < m_Ani.Length; i++)
                    {
                        // SetActive(true) comes before Play, which has no effect on an inactive
                        // object.
                        m_Ani[i].gameObject.SetActive(true);
                        bool Name = m_Ani[i].Play();
                    }
                }
                else if (Timer == 2)
                {
                    for (i = 0; i < m_ParticleSystem.Length; i++)
                    {
                        m_ParticleSystem[i].Play();
                        m_ParticleSystem[i].gameObject.SetActive(true);
                    }
                }

            }

        }

        public void Stop()
        {
            IsPlay = false;

            for (i = 0; i < m_Ani.Length; i++)
            {
                m_Ani[i].Stop();
                m_Ani[i].gameObject.SetActive(false);
            }

            for (i = 0; i < m_ParticleSystem.Length; i++)
            {
                m_ParticleSystem[i].Stop();
                m_ParticleSystem[i].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Resetting Timer lets a repeated call rerun the sequence, but already-active objects are
        /// not stopped first.
        /// </summary>
        public void Play()
        {
            IsPlay = true;
            Timer = 0;
        }
    }
}

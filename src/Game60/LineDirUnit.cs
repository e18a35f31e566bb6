/*
 * Starts a group of particle systems two frames after the object is enabled, and stops and hides
 * them when it is disabled. OnEnable arms a frame counter, Update plays and activates each system
 * once the counter reaches 2, and OnDisable stops, deactivates and disarms them.
 */
using UnityEngine;

namespace Game60
{
    public class LineDirUnit : MonoBehaviour
    {
        public ParticleSystem[] m_ParticleSystems;

        bool m_bPlay;
        int m_iTimer;
        int i;
        // Update is called once per frame
        void Update()
        {
            if (m_bPlay)
            {
                m_iTimer++;
                // The counter keeps rising past 2, so the systems start only once per enable.
                if (m_iTimer == 2)
                {

                    for (i = 0; i < m_ParticleSystems.Length; i++)
                    {
                        m_ParticleSystems[i].Play();
                        m_ParticleSystems[i].gameObject.SetActive(true);
                    }

                    
                }
            }



        }

        void OnDisable()
        {
            for (i = 0; i < m_ParticleSystems.Length; i++)
            {
                m_ParticleSystems[i].Stop();
                m_ParticleSystems[i].gameObject.SetActive(false);
            }
            m_bPlay = false;
            m_iTimer = 0;
        }

        void OnEnable()
        {
            m_bPlay = true;
            m_iTimer = 0;
        }
        
    }
}

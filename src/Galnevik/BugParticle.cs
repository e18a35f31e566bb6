/*
 * Unity component that starts and stops one assigned particle system.
 */
using UnityEngine;

namespace Galnevik
{
    public class BugParticle : MonoBehaviour
    {
        /// <summary>
        /// Must be set before play or stop runs.
        /// </summary>
        public ParticleSystem m_psTrail_sparkle;

        public void play()
        {
            m_psTrail_sparkle.Play();
        }
        public void stop()
        {
            m_psTrail_sparkle.Stop();
        }
    }
}

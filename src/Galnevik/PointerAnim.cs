/*
 * Plays the pointer's default Animation clip; when its end handler runs, it stops the clip and
 * fires the callback stored by onStartInit, if one was given.
 */
using UnityEngine;

namespace Galnevik
{
    public class PointerAnim : MonoBehaviour
    {
        public delegate void onTimeDoSomething();

        private onTimeDoSomething m_onFinished = null;
        public Animation m_aniPoint;

        public void onStartInit(onTimeDoSomething onFinished)
        {
            m_onFinished = onFinished;
        }

        public void play()
        {
            m_aniPoint.Play();
        }

        //call from animation
        public void onAnimFinished()
        {
            m_aniPoint.Stop();

            if (m_onFinished != null)
                m_onFinished();
        }
    }
}

/*
 * Controls one pointer's win animation and its flashing wild highlight. onStartInit wires the
 * animation's end to onAnimFinished, which forwards the notice to the owner and then sets the
 * pointer's alpha sprites back to 0.01. The highlight is either a ping-pong fade between 0.1 and 1
 * or a fade-out to 0.01.
 */
using UnityEngine;


namespace Galnevik
{
    public class Pointer : MonoBehaviour
    {
        public delegate void onTimeDoSomething();

        private onTimeDoSomething m_onGetWinFinished = null;

        public PointerAnim m_PointerAnim;
        public AnimatedAlpha[] m_AnimatedAlpha;
        public FadeEffect m_fadeFlashWild;

        public void onStartInit(onTimeDoSomething onGetWinFinished)
        {
            m_onGetWinFinished = onGetWinFinished;
            m_PointerAnim.onStartInit(onAnimFinished);
            reset();
        }

        /// <summary>
        /// bOpen chooses between starting the ping-pong flash and fading the flash out.
        /// </summary>
        public void startInit(bool bOpen)
        {
            if (bOpen)
            {
                openFadeFlashWild();
            }
            else
            {
                hideFadeFlashWild();
            }
        }

        public void playWinAnim()
        {
            m_PointerAnim.play();
        }

        public void reset()
        {
            for (int i = 0; i < m_AnimatedAlpha.Length; i++)
            {
                m_AnimatedAlpha[i].alpha = 0.01f;
            }
        }

        public void setFadeFlashWildAlpha(float alpha)
        {
            m_fadeFlashWild.setAlpha(alpha);
        }

        public void openFadeFlashWild()
        {
            // Ping-pong is turned on before fading in from 0.1 to 1, and it stays on until
            // hideFadeFlashWild turns it off.
            m_fadeFlashWild.m_bPingPong = true;
            m_fadeFlashWild.m_fFrom = 0.1f;
            m_fadeFlashWild.m_fTo = 1f;
            m_fadeFlashWild.fadeIn(10, m_fadeFlashWild.m_fFrom, m_fadeFlashWild.m_fTo, null);
        }

        public void hideFadeFlashWild()
        {
            m_fadeFlashWild.m_bPingPong = false;
            // Starts from the current alpha, so hiding during a flash does not jump.
            m_fadeFlashWild.fadeOut(10, m_fadeFlashWild.getAlpha(), 0.01f, null);
        }

        private void onAnimFinished()
        {
            // The owner is told before reset, so the alphas are still as the animation left them
            // while the callback runs.
            if (m_onGetWinFinished != null)
            {
                m_onGetWinFinished();
            }
            reset();
        }


        
    }
}

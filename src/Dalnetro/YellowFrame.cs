/*
 * Pulses a sprite's alpha between 0 and 1 in steps of 0.1 per frame after Play. Stop does not cut
 * the pulse short: it takes effect only when a fade-out reaches 0, leaving the sprite transparent.
 * Init must run first so the UISprite is found.
 */
using UnityEngine;

namespace Dalnetro
{
    public class YellowFrame : MonoBehaviour {
        private UISprite obj;
        private float m_currentAlpha;
        private bool m_bPlay;
        /// <summary>
        /// 0 while fading in, 1 while fading out.
        /// </summary>
        private int m_iStep;
        private bool m_bStop;

        public void Init() {
            obj = this.gameObject.GetComponent<UISprite>();
        }
        void Update () {
            if (m_bPlay) {
                if (m_iStep == 0) {
                    // Clamps at 1 and switches to fading out instead of overshooting, so each fade
                    // takes about ten frames.
                    if (m_currentAlpha + 0.1f < 1f) {
                        m_currentAlpha += 0.1f;
                    }
                    else {
                        m_iStep = 1;
                        m_currentAlpha = 1f;
                    }
                }
                else if (m_iStep == 1) {
                    // When the fade-out reaches 0, the pulse repeats unless Stop was called; in
                    // that case playback ends and the request is cleared.
                    if (m_currentAlpha - 0.1f > 0f) {
                        m_currentAlpha -= 0.1f;

                    }
                    else if (!m_bStop) {
                        m_iStep = 0;
                        m_currentAlpha = 0f;
                    }
                    else {
                        m_currentAlpha = 0f;
                        m_bPlay = false;
                        m_bStop = false;
                    }
                }
                SetAlpha();
            }
        }
        public void Play() {
            // m_bStop is not cleared here, so a Stop issued while idle ends playback after the
            // next single pulse.
            m_currentAlpha = 0f;
            obj.alpha = m_currentAlpha;
            m_iStep = 0;
            m_bPlay = true;
        }
        public void Stop() {
            m_bStop = true;
        }
        public void SetAlpha() {
            obj.alpha = m_currentAlpha;
        }
    }
}

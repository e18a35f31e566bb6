/*
 * Tweens a UIWidget's alpha linearly over a number of Update frames. fadeIn and fadeOut clamp from
 * and to into 0..1, set the widget to the start value and store a per-frame step. Update adds the
 * step until the target is reached or passed, snaps to it, runs the finish callback, then either
 * reverses direction (ping-pong) or stops. With auto-play, OnEnable records the inspector values
 * once and restores them on every enable, so the from/to swaps made by ping-pong do not carry over
 * to the next enable.
 */
using UnityEngine;

namespace Galnevik
{
    public class FadeEffect : MonoBehaviour
    {
        public enum FadeType
        {
            eFadeIn,
            eFadeOut
        };

        public FadeType m_FadeType;
        public delegate void onFinished();
        /// <summary>
        /// Only one callback is held; every fadeIn or fadeOut call replaces it, with null when none
        /// is passed.
        /// </summary>
        public onFinished m_OnFinished;

        public UIWidget m_Widget;
        
        /// <summary>
        /// Frame count used by auto-play and by each ping-pong reversal, not the tick passed to the
        /// first fade.
        /// </summary>
        public int m_nTick = 30;
        
        public bool m_bAutoPlay;
        public bool m_bPingPong;
        
        public float m_fFrom;
        public float m_fTo;

        private bool m_bPlay;
        private float m_fChangeAlpha;
        private bool m_bInit;

        /// <summary>
        /// Snapshot of the inspector fade settings, taken on the first auto-play enable only.
        /// </summary>
        private FadeType m_InitFadeType;
        private float m_fInitFrom;
        private float m_fInitTo;

        public void setAlpha(float alpha)
        {
            if (alpha < 0)
            {
                alpha = 0;
            }

            if (alpha > 1)
            {
                alpha = 1f;
            }

            m_Widget.alpha = alpha;
        }

        public float getAlpha()
        {
            return m_Widget.alpha;
        }

        void OnEnable()
        {
            if (m_bAutoPlay)
            {
                // The first enable records the settings; later enables restore them, since
                // ping-pong overwrites m_FadeType, m_fFrom and m_fTo.
                if (!m_bInit)
                {
                    m_bInit = true;
                    m_InitFadeType = m_FadeType;
                    m_fInitFrom = m_fFrom;
                    m_fInitTo = m_fTo;
                }

                 m_FadeType = m_InitFadeType;
                m_fFrom = m_fInitFrom;
                m_fTo = m_fInitTo;

                if (m_FadeType == FadeType.eFadeIn)
                {
                    fadeIn(m_nTick, m_fFrom, m_fTo);
                }
                else if (m_FadeType == FadeType.eFadeOut)
                {
                    fadeOut(m_nTick, m_fFrom, m_fTo);
                }
            }
        }

        void Update()
        {
            if (m_bPlay)
            {
                // Step is added before the end test, so when from equals to (step 0) the fade ends
                // on the first Update.
                m_Widget.alpha += m_fChangeAlpha;

                if (m_FadeType == FadeType.eFadeIn)
                {
                    if (m_Widget.alpha >= m_fTo)
                    {
                        m_Widget.alpha = m_fTo;

                        // The callback runs before the reversal or stop. A fade started inside the
                        // callback is overwritten by the ping-pong reversal, or halted by
                        // stopForOnce when ping-pong is off.
                        doFinishedCallBack();

                        if (m_bPingPong)
                        {
                            // The reversed fade is started without a callback, so m_OnFinished
                            // becomes null and fires only after the first leg.
                            fadeOut(m_nTick, m_fTo, m_fFrom);
                        }
                        else
                        {
                            stopForOnce();
                        }
                    }
                }
                else if (m_FadeType == FadeType.eFadeOut)
                {
                    if (m_Widget.alpha <= m_fTo)
                    {
                        m_Widget.alpha = m_fTo;
                        doFinishedCallBack();

                        if (m_bPingPong)
                        {
                            fadeIn(m_nTick, m_fTo, m_fFrom);
                        }
                        else
                        {
                            stopForOnce();
                        }
                    }
                }
            }
        }

        public void fadeIn(int tick, onFinished onFinished = null)
        {
            fadeIn(tick, 0, 1, onFinished);
        }

        public void fadeIn(int tick, float from, float to, onFinished onFinished = null)
        {
            // A non-positive tick becomes 1, so the whole change happens in a single frame; this
            // also avoids a division by zero below.
            if (tick <= 0)
            {
                tick = 1;
            }

            if (from < 0)
            {
                from = 0;
            }

            if (from > 1)
            {
                from = 1f;
            }

            if (to < 0)
            {
                to = 0;
            }

            if (to > 1)
            {
                to = 1;
            }

            m_fFrom = from;
            m_fTo = to;
            m_Widget.alpha = m_fFrom;
            m_bPlay = true;

            m_FadeType = FadeType.eFadeIn;
            // The step is the distance divided by the ticks: 0 to 1 over 30 ticks gives 1/30 per
            // frame, ending after about 30 Updates.
            m_fChangeAlpha = Mathf.Abs(m_fFrom - m_fTo) / tick;
            m_OnFinished = onFinished;
        }

        public void fadeOut(int tick, onFinished onFinished = null)
        {
            fadeOut(tick, 1, 0, onFinished);
        }

        public void fadeOut(int tick, float from, float to, onFinished onFinished = null)
        {
            if (tick <= 0)
            {
                tick = 1;
            }

            if (from < 0)
            {
                from = 0;
            }

            if (from > 1)
            {
                from = 1f;
            }

            if (to < 0)
            {
                to = 0;
            }

            if (to > 1)
            {
                to = 1;
            }

            m_fFrom = from;
            m_fTo = to;
            m_Widget.alpha = m_fFrom;
            m_bPlay = true;

            m_FadeType = FadeType.eFadeOut;
            // The same distance-based step is made negative so Update's addition lowers alpha
            // toward m_fTo.
            m_fChangeAlpha = -(Mathf.Abs(m_fFrom - m_fTo) / tick);

            m_OnFinished = onFinished;
        }

        /// <summary>
        /// Pauses but keeps m_OnFinished, unlike stop, which also drops the callback.
        /// </summary>
        public void stopForOnce()
        {
            m_bPlay = false;
            m_fChangeAlpha = 0;
        }

        public void stop()
        {
            m_bPlay = false;
            m_fChangeAlpha = 0;
            m_OnFinished = null;
        }

        public void reset(float initAlpha)
        {
            // Stops first so a running fade cannot move the alpha set below on the next frame.
            stop();

            if (initAlpha < 0)
            {
                initAlpha = 0;
            }

            if (initAlpha > 1)
            {
                initAlpha = 1f;
            }

            m_Widget.alpha = initAlpha;
        }

        private void doFinishedCallBack()
        {
            if (m_OnFinished != null)
            {
                m_OnFinished();
            }
        }
    }
}

/*
 * Fades a UIWidget's alpha linearly between two values, clamped to 0..1, over a given number of
 * frames. fadeIn and fadeOut set the start alpha and a signed per-frame step. Update adds the step
 * until the target is reached, snaps to it and runs the finish callback. It then either stops or,
 * with m_bPingPong, starts the opposite fade. With m_bAutoPlay, OnEnable replays the inspector
 * values captured on the first enable.
 */
using UnityEngine;

namespace Game03
{
    public class FadeEffect : MonoBehaviour
    {
        public enum FadeType
        {
            eFadeIn,
            eFadeOut,
        }

        public delegate void onFinished();

        public FadeType m_FadeType;
        public onFinished m_OnFinished;
        public int m_nTick = 30;
        public UIWidget m_Widget;

        public bool m_bAutoPlay;
        public bool m_bPingPong;

        public float m_fFrom;
        public float m_fTo;

        bool m_bPlay = false;
        /// <summary>
        /// Signed step added to alpha every frame while m_bPlay is set: positive for fadeIn,
        /// negative for fadeOut.
        /// </summary>
        float m_fChangeAlpha = 0;

        bool m_bInit = false;

        /// <summary>
        /// Snapshot of the inspector fade, taken on the first enable, because ping-pong swaps
        /// m_fFrom, m_fTo and m_FadeType while running.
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
                alpha = 1;
            }

            m_Widget.alpha = alpha;
        }

        public float getAlpha()
        {
            return m_Widget.alpha;
        }

        void Start()
        {

        }

        void OnEnable()
        {
            if (m_bAutoPlay)
            {
                if (m_bInit == false)
                {
                    m_bInit = true;
                    m_InitFadeType = m_FadeType;
                    m_fInitFrom = m_fFrom;
                    m_fInitTo = m_fTo;
                }

                // Restoring from the snapshot makes every enable start the same fade, whatever
                // state an earlier ping-pong left behind.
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
                // The step is added before the end test, so the last frame overshoots and is
                // snapped to m_fTo. A fade from 0 to 1 over 30 frames steps by about 0.033 and
                // ends after about 30 frames, or one more if rounding leaves the sum just under 1.
                m_Widget.alpha += m_fChangeAlpha;
                if (m_FadeType == FadeType.eFadeIn)
                {
                    // fadeIn assumes from is at most to. If from is higher, this test already
                    // holds on the first frame and the fade ends at once; the same holds in
                    // reverse for fadeOut.
                    if (m_Widget.alpha >= m_fTo)
                    {
                        m_Widget.alpha = m_fTo;
                        // The callback runs before the reverse fade starts. The reverse call
                        // passes no callback and so clears m_OnFinished, which means that in
                        // ping-pong the callback fires only at the end of the first leg.
                        doFinishedCallBack();
                        if (m_bPingPong)
                        {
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
            fadeIn(tick, 0f, 1f, onFinished);
        }

        public void fadeIn(int tick, float from, float to, onFinished onFinished = null)
        {
            // A tick of 0 or less is raised to 1. This avoids dividing by zero and makes the fade
            // finish on the next frame.
            if (tick <= 0)
            {
                tick = 1;
            }

            if (from < 0)
            {
                from = 0f;
            }

            if (from > 1f)
            {
                from = 1f;
            }

            if (to < 0)
            {
                to = 0f;
            }

            if (to > 1f)
            {
                to = 1f;
            }

            m_fFrom = from;
            m_fTo = to;

            // Alpha jumps to the start value now, not on the next Update.
            m_Widget.alpha = m_fFrom;
            m_bPlay = true;

            m_FadeType = FadeType.eFadeIn;
            m_nTick = tick;

            // For example, 0.2 to 0.8 over 30 frames gives a step of 0.02 per frame.
            m_fChangeAlpha = Mathf.Abs(m_fFrom - m_fTo) / tick;
            // Replaces any earlier callback; passing none clears it.
            m_OnFinished = onFinished;
        }

        public void fadeOut(int tick, onFinished onFinished = null)
        {
            fadeOut(tick, 1f, 0f, onFinished);
        }

        public void fadeOut(int tick, float from, float to, onFinished onFinished = null)
        {
            if (tick <= 0)
            {
                tick = 1;
            }

            if (from < 0)
            {
                from = 0f;
            }

            if (from > 1f)
            {
                from = 1f;
            }

            if (to < 0)
            {
                to = 0f;
            }

            if (to > 1f)
            {
                to = 1f;
            }

            m_fFrom = from;
            m_fTo = to;

            m_Widget.alpha = m_fFrom;
            m_bPlay = true;

            m_FadeType = FadeType.eFadeOut;
            m_nTick = tick;

            m_fChangeAlpha = -(Mathf.Abs(m_fFrom - m_fTo) / tick);
            m_OnFinished = onFinished;
        }

        /// <summary>
        /// Pauses without clearing m_OnFinished, unlike stop, so the callback stays set until the
        /// next fade call replaces it.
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

        /// <summary>
        /// Stops the fade and clears the callback, then sets alpha clamped to 0..1.
        /// </summary>
        public void reset(float initAlpha)
        {
            stop();

            if (initAlpha < 0)
            {
                initAlpha = 0;
            }

            if (initAlpha > 1)
            {
                initAlpha = 1;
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

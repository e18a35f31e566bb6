/*
 * Fades a UIWidget's alpha in a straight line, by one fixed step per Update, between two values
 * clamped to [0, 1]. fadeIn and fadeOut set the start alpha at once and work out the per-frame
 * step. Update then applies the step and snaps to the target once it is reached or passed. After
 * that it either reverses direction in ping-pong mode or stops, and then runs the finished
 * callback. SetDelay pauses Update's stepping for a number of frames, and OnEnable can start a
 * fade from values captured from the inspector.
 */
using UnityEngine;

namespace Elveria {
    public class FadeEffect : MonoBehaviour {

        public enum FadeType
        {
            eFadeIn,        //渐显
            eFadeOut,       //渐隐
        }

        public FadeType m_FadeType;

        public delegate void onFinished();
        public onFinished m_OnFinished;
        public UIWidget m_Widget;        //淡化widget

        /// <summary>
        /// Frame count used by auto-play and by every ping-pong reversal. Explicit fadeIn and
        /// fadeOut calls take their own count.
        /// </summary>
        public int m_nTick          = 30;           //淡化时长
        public bool m_bAutoPlay;                    //自动淡化，可在面板设置
        public bool m_bPingPong;                    //是否一直淡化，可在面板设置

        public float m_fFrom;           //从
        public float m_fTo;             //到

        bool m_bPlay;                  //是否正在渐变
        /// <summary>
        /// Signed per-frame step: positive for fadeIn and negative for fadeOut, whatever the order
        /// of from and to. For example, fadeIn(30, 0.2f, 0.8f) gives 0.6 / 30 = 0.02, so the target
        /// is reached in about 30 frames.
        /// </summary>
        float m_fChangeAlpha;            //alpha渐变值

        /// <summary>
        /// Set on the first auto-play enable. The m_Init fields then keep the inspector's type and
        /// range, because ping-pong and fade calls overwrite m_FadeType, m_fFrom and m_fTo.
        /// </summary>
        bool m_bInit;
        FadeType m_InitFadeType;
        float m_fInitFrom;
        float m_fInitTo;

        #region DelayPlay funtion
        bool m_bPlayDelay;
        int m_nDelayTick;
        int m_nDelayTargetTick;
        #endregion

        #region public funtion
        public void setAlpha(float alpha) {
   
            if(alpha < 0.0f) {
                alpha = 0.0f;
            }

            if(alpha > 1.0f) {
                alpha = 1.0f;
            }

            m_Widget.alpha = alpha;
            
        }

        public float getAlpha() {

            return m_Widget.alpha;
        }

        /// <summary>
        /// A count of zero or less cancels a pending delay. Otherwise Update skips delayTick + 1
        /// frames: 3 counts 0→1→2→3 over three frames and clears the flag on the fourth, so
        /// stepping resumes on the fifth. The alpha is left untouched.
        /// </summary>
        public void SetDelay( int delayTick ) {

            if(delayTick <= 0) {
                m_bPlayDelay = false;
                return;
            }

            m_nDelayTick = 0;
            m_nDelayTargetTick = delayTick;
            m_bPlayDelay = true;
        }
        #endregion

        #region MoBiety event function
        void OnEnable() {
            if (m_bAutoPlay)
            {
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

                if (m_FadeType == FadeType.eFadeIn) {
                    fadeIn(m_nTick, m_fFrom, m_fTo);
                }
                else if (m_FadeType == FadeType.eFadeOut) {
                    fadeOut(m_nTick, m_fFrom, m_fTo);
                }
            }
        }

        void Update() {

            // The delay is checked before m_bPlay, so a fade started during the delay holds its
            // start alpha until the delay ends.
            if (m_bPlayDelay)
            {
                if (m_nDelayTick == m_nDelayTargetTick)
                {
                    m_nDelayTick = 0;
                    m_bPlayDelay = false;
                    return;
                }

                m_nDelayTick ++;
                return;
            }

            if (m_bPlay)
            {
                m_Widget.alpha += m_fChangeAlpha;

                // fadeIn ends on alpha >= m_fTo and fadeOut on alpha <= m_fTo. Any overshoot from
                // the float steps is therefore caught, and the snap below corrects it.
                if (m_FadeType == FadeType.eFadeIn)
                {
                    if (m_Widget.alpha >= m_fTo)
                    {
                        m_Widget.alpha = m_fTo;

                        // The reversal passes no callback, which clears m_OnFinished before
                        // doFinishedCallBack runs. In ping-pong mode that call finds nothing to
                        // invoke; only the stopping branch keeps the caller's callback.
                        if(m_bPingPong) {
                            fadeOut(m_nTick, m_fTo, m_fFrom);
                        }
                        else {
                            stopForOnce();
                        }

                        doFinishedCallBack();
                    }
                } else if (m_FadeType == FadeType.eFadeOut)
                {
                    if (m_Widget.alpha <= m_fTo)
                    {
                        m_Widget.alpha = m_fTo;

                        if(m_bPingPong) {
                            fadeIn(m_nTick, m_fTo, m_fFrom);
                        }
                        else {
                            stopForOnce();
                        }

                        doFinishedCallBack();
                    }
                 }
            }
        }
        #endregion

        #region fade function


        public void fadeIn(int tick, onFinished onFinished = null) {
            fadeIn(tick, 0.0f, 1.0f, onFinished);
        }

        public void fadeIn(int tick, float from, float to, onFinished onFinished = null)
        {
            // A zero or negative tick becomes 1. This avoids dividing by zero and makes the whole
            // change happen on the next Update.
            if (tick <= 0)
                tick = 1;

            if (from < 0.0f)
                from = 0.0f;
            if (from > 1.0f)
                from = 1.0f;

            if (to < 0.0f)
                to = 0.0f;
            if (to > 1.0f)
                to = 1.0f;

            m_fFrom = from;
            m_fTo = to;

            // The widget jumps to the start value before the first step, and any earlier callback
            // is replaced (by null when none is passed).
            m_Widget.alpha = m_fFrom;
            m_bPlay = true;
            m_FadeType = FadeType.eFadeIn;
            m_fChangeAlpha = Mathf.Abs(m_fFrom - m_fTo) / tick;

            m_OnFinished = onFinished;
        }

        public void fadeOut(int tick, onFinished onFinished = null) {
            fadeOut(tick, 1.0f, 0.0f, onFinished);
        }

        public void fadeOut(int tick, float from, float to, onFinished onFinished = null)
        {
            if (tick <= 0)
                tick = 1;

            if (from < 0.0f)
                from = 0.0f;
            if (from > 1.0f)
                from = 1.0f;

            if (to < 0.0f)
                to = 0.0f;
            if (to > 1.0f)
                to = 1.0f;

            m_fFrom = from;
            m_fTo = to;

            m_Widget.alpha = m_fFrom;
            m_bPlay = true;
            m_FadeType = FadeType.eFadeOut;
            m_fChangeAlpha = -(Mathf.Abs(m_fFrom - m_fTo) / tick);

            m_OnFinished = onFinished;
        }

        /// <summary>
        /// Unlike stop, this keeps m_OnFinished, so Update can still invoke it right after
        /// stopping.
        /// </summary>
        public void stopForOnce() {
            m_bPlay = false;
            m_fChangeAlpha = 0.0f;
        }
        
        public void stop() {
            m_bPlay = false;
            m_fChangeAlpha = 0.0f;
            m_OnFinished = null;
        }

        /// <summary>
        /// Goes through stop, so a pending callback is dropped before the alpha is set.
        /// </summary>
        public void reset(float initAlpha) {
            stop();

            if(initAlpha < 0.0f) {
                initAlpha = 0.0f;
            }
            if(initAlpha > 1.0f) {
                initAlpha = 1.0f;
            }
            m_Widget.alpha = initAlpha;
        }

        void doFinishedCallBack() {

            if (m_OnFinished != null)
            {
                m_OnFinished();
            }
        }
        #endregion
    }
}

/*
 * Animates a uniform x/y scale on its own Transform, one fixed step per frame from Update. zoomIn,
 * zoomOut and zoomToScale set the start value, target, step and direction, then start playback.
 * Update picks either a bounce path, which turns around once, or a straight path. On reaching the
 * end it calls the optional finished callback and then stops, or with m_bLoop starts the opposite
 * zoom. With m_bAutoPlay, enabling the component starts the configured zoom over m_nTick frames;
 * steps are per frame, so duration in seconds depends on frame rate.
 */
using UnityEngine;
using System.Timers;
namespace Elveria
{
    public class ZoomEffect : MonoBehaviour
    {
        public enum ZoomType
        {
            eZoomIn = 0,
            eZoomOut
        }

        public delegate void onFinished();
        
        public ZoomType m_ZoomType;
        /// <summary>
        /// Each zoom call overwrites this from its optional argument, so a call without one clears
        /// any earlier callback. Looping restarts pass none, so a looped zoom fires the callback
        /// only once, at the end of its first leg.
        /// </summary>
        public onFinished m_OnFinished;
        public bool m_bAutoPlay;
        public bool m_bLoop;
        public bool m_bBounce = true;
        /// <summary>
        /// Frames per zoom for auto-play and looping restarts; explicit calls pass their own tick,
        /// and any value of 0 or less becomes 1.
        /// </summary>
        public int m_nTick = 30;
        
        Transform m_trans;
        bool m_bPlay = false;
        float m_fCurrentValue = 0;
        float m_fChangeValue = 0;
        /// <summary>
        /// Bounce phase: 0 while heading to the turning point, 1 on the way back.
        /// </summary>
        int m_nStep = 0;
        float m_fToScale;
        float m_fDetal;
        bool m_bToScale = false;
        /// <summary>
        /// Reused for every write; its z is never changed, so z scale is always written as 1.
        /// </summary>
        private Vector3 tempScale = Vector3.one;

        /// <summary>
        /// Returns the last value this component wrote, not a read of the Transform.
        /// </summary>
        public float getScale()
        {
            return m_fCurrentValue;
        }

        void Awake()
        {
            m_trans = GetComponent<Transform>();
        }

        /// <summary>
        /// Auto-play always starts from a fixed 0 or 1 with no callback, each time the component is
        /// enabled.
        /// </summary>
        void OnEnable()
        {
            if(m_bAutoPlay)
            {
                if(m_ZoomType == ZoomType.eZoomIn)
                {
                    zoomIn(m_nTick);
                }
                else if(m_ZoomType == ZoomType.eZoomOut)
                {
                    zoomOut(m_nTick);
                }
            }
        }

        void Update()
        {
            if(m_bPlay)
            {
                // zoomToScale sets m_bToScale, so it always takes the straight path even with
                // m_bBounce on.
                if (m_bBounce && !m_bToScale)
                {
                    if (m_ZoomType == ZoomType.eZoomIn)
                    {
                        updateBonuceZoomIn();
                    }
                    else if (m_ZoomType == ZoomType.eZoomOut)
                    {
                        updateBonuceZoomOut();
                    }
                }
                else
                {
                    updateZoom();
                }
            }
        }
        
        /// <summary>
        /// Moves 1.2 times the normal step. Leg 0 climbs to m_fToScale (1 from zoomIn); after the
        /// step reverses, leg 1 ends once the value is 1 or less, which happens on the very next
        /// frame. The value therefore dips by one step and snaps back to 1. With tick 30 the climb
        /// is 0.04 per frame, about 25 frames.
        /// </summary>
        void updateBonuceZoomIn()
        {
            m_fCurrentValue += m_fChangeValue * 1.2f;
            this.tempScale.x = m_fCurrentValue;
            this.tempScale.y = m_fCurrentValue;

            m_trans.localScale = tempScale;

            if(m_nStep == 0)
            {
                if (m_fCurrentValue >= m_fToScale)
                {
                    m_fCurrentValue = m_fToScale;
                    this.tempScale.x = m_fCurrentValue;
                    this.tempScale.y = m_fCurrentValue;
                    m_trans.localScale = tempScale;
                    m_fChangeValue = -m_fChangeValue;
                    m_nStep = 1;
                }
            }
            else if(m_nStep == 1 && m_fCurrentValue <= 1)
            {
                m_fCurrentValue = 1;
                this.tempScale.x = m_fCurrentValue;
                this.tempScale.y = m_fCurrentValue;
                m_trans.localScale = tempScale;
                // The callback runs before stopping or restarting, so a zoom started from inside
                // it is stopped by stopForOnce or replaced by the looped restart.
                doFinishedCallBack();
                if (m_bLoop)
                {
                    zoomOut(m_nTick);
                }
                else
                {
                    stopForOnce();
                }
            }
        }

        /// <summary>
        /// Negating the step makes leg 0 grow from 1 to a 1.2 peak, then leg 1 shrink to 0. With
        /// tick 30 that is 0.04 per frame: 5 frames up, 30 frames down.
        /// </summary>
        void updateBonuceZoomOut()
        {
            m_fCurrentValue += -m_fChangeValue * 1.2f;
            this.tempScale.x = m_fCurrentValue;
            this.tempScale.y = m_fCurrentValue;
            m_trans.localScale = tempScale;

            if (m_nStep == 0)
            {
                if (m_fCurrentValue >= 1.2f)
                {
                    m_fCurrentValue = 1.2f;
                    this.tempScale.x = m_fCurrentValue;
                    this.tempScale.y = m_fCurrentValue;
                    m_trans.localScale = tempScale;
                    m_fChangeValue = -m_fChangeValue;
                    m_nStep = 1;
                }
            }
            else if(m_nStep == 1 && m_fCurrentValue <= 0)
            {
                m_fCurrentValue = 0;
                m_trans.localScale = new Vector3(m_fCurrentValue, m_fCurrentValue, 1);
                doFinishedCallBack();
                if (m_bLoop)
                {
                    zoomIn(m_nTick);
                }
                else
                {
                    stopForOnce();
                }
            }
        }

        void updateZoom()
        {
            m_fCurrentValue += m_fChangeValue;
            this.tempScale.x = m_fCurrentValue;
            this.tempScale.y = m_fCurrentValue;
            m_trans.localScale = tempScale;
            // Direction comes from m_ZoomType, not from the sign of the step; each zoom call sets
            // both together.
            if(m_ZoomType == ZoomType.eZoomIn)
            {
                if(m_fCurrentValue >= m_fToScale)
                {
                    m_fCurrentValue = m_fToScale;
                    this.tempScale.x = m_fCurrentValue;
                    this.tempScale.y = m_fCurrentValue;
                    m_trans.localScale = tempScale;

                    doFinishedCallBack();
                    if (m_bLoop)
                    {
                        zoomOut(m_nTick);
                    }
                    else
                    {
                        stopForOnce();
                    }
                }
            }
            else if(m_ZoomType == ZoomType.eZoomOut)
            {
                if(m_fCurrentValue <= m_fToScale)
                {
                    m_fCurrentValue = m_fToScale;
                    this.tempScale.x = m_fCurrentValue;
                    this.tempScale.y = m_fCurrentValue;
                    m_trans.localScale = tempScale;

                    doFinishedCallBack();
                    if (m_bLoop)
                    {
                        zoomIn(m_nTick);
                    }
                    else
                    {
                        stopForOnce();
                    }
                }
            }
        }

        public void zoomIn(int tick, onFinished onFinished = null)
        {
            // Starts from scale 0 whatever the current scale is, and ends at 1 with a step of
            // 1/tick, so tick 30 takes 30 frames on the straight path.
            if (tick <= 0)
                tick = 1;
            m_fToScale = 1.0f;
            m_bToScale = false;

            m_fCurrentValue = 0;
            this.tempScale.x = m_fCurrentValue;
            this.tempScale.y = m_fCurrentValue;
            m_trans.localScale = tempScale;

            m_nStep = 0;
            m_bPlay = true;

            m_ZoomType = ZoomType.eZoomIn;
            m_fChangeValue = 1.0f / (float)tick;
            m_OnFinished = onFinished;
        }

        public void zoomOut(int tick, onFinished onFinished = null)
        {
            if (tick <= 0)
                tick = 1;
            // Starts at 1 and ends at 0; the bounce path ignores m_fToScale and uses its fixed 1.2
            // and 0.
            m_fToScale = 0;
            m_bToScale = false;

            m_fCurrentValue = 1.0f;
            this.tempScale.x = m_fCurrentValue;
            this.tempScale.y = m_fCurrentValue;
            m_trans.localScale = tempScale;

            m_nStep = 0;
            m_bPlay = true;

            m_ZoomType = ZoomType.eZoomOut;
            m_fChangeValue = -1.0f / (float)tick;
            m_OnFinished = onFinished;
        }

        public void zoomToScale(int tick, float ToScale, onFinished onFinished = null)
        {
            if (tick <= 0)
                tick = 1;

            // Starts from the Transform's current x scale; y is forced to match it.
            m_fCurrentValue = m_trans.localScale.x;
            this.tempScale.x = m_fCurrentValue;
            this.tempScale.y = m_fCurrentValue;
            m_trans.localScale = tempScale;
            m_fToScale = ToScale;
            m_bToScale = true;

            // The sign of the delta picks the direction, and the step covers it in tick frames.
            // From 0.5 to 2 with tick 10, the delta is -1.5 and the step +0.15 under eZoomIn. An
            // equal start and target gives step 0 under eZoomOut, which finishes on the next
            // frame.
            m_fDetal = m_fCurrentValue - m_fToScale;

            if (m_fDetal < 0)
                m_ZoomType = ZoomType.eZoomIn;
            else
                m_ZoomType = ZoomType.eZoomOut;

            m_nStep = 0;
            m_bPlay = true;

            m_fChangeValue = -(m_fDetal / (float)tick);
            m_OnFinished = onFinished;
        }

        /// <summary>
        /// stopForOnce
        /// </summary>
        public void stopForOnce()
        {
            // Unlike stop, this keeps m_OnFinished; the scale stays wherever it was.
            m_bPlay = false;
            m_fChangeValue = 0;
        }

        /// <summary>
        /// stop
        /// </summary>
        public void stop()
        {
            m_bPlay = false;
            m_fChangeValue = 0;
            m_OnFinished = null;
        }

        public void reset(float initScale)
        {
            // Stops without firing the callback and clears it, then writes initScale to x and y.
            stop();

            m_fCurrentValue = initScale;
            this.tempScale.x = m_fCurrentValue;
            this.tempScale.y = m_fCurrentValue;
            m_trans.localScale = tempScale;
        }

        private void doFinishedCallBack()
        {
            if (m_OnFinished != null)
                m_OnFinished();
        }
    }
    
}

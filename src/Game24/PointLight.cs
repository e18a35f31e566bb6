/*
 * Drives two point-light sprites, children "Point_1" and "Point_2", from a per-frame counter. In
 * IDLE the two alternate, each switching at _showTime frames, which SetIdleShine sets to 8. In
 * FourTimeShine both flash together every 4 frames and stop after the fourth flash. The starting
 * state is IDLE but _showTime is 0, so nothing is shown until SetIdleShine is called. The
 * isPlaying flag lets repeated SetIdleShine calls keep the running cycle instead of restarting it.
 * Reset turns both lights off and puts the object in NO_ACTION.
 */
using UnityEngine;

namespace Game24
{
    public class PointLight : MonoBehaviour
    {
        public enum STATE
        {
            NO_ACTION,
            IDLE,
            FourTimeShine
        };
        private int TimeCount;
        private int _showTime;
        private int ShineCount;
        private UISprite[] TopPointLight = new UISprite[2];
        /// <summary>
        /// Starts as IDLE with _showTime 0. The counter never equals 0 after incrementing, so this
        /// state shows nothing at first.
        /// </summary>
        private STATE m_State = STATE.IDLE;

        private bool isPlaying;
        private void Awake()
        {
            for (int i = 0; i < 2; i++)
            {
                TopPointLight[i] = gameObject.transform.Find(string.Format("Point_{0}", i + 1)).GetComponent<UISprite>();
            }
        }
        // Update is called once per frame
        void Update()
        {
            switch (m_State)
            {
                case STATE.NO_ACTION:
                    break;
                case STATE.IDLE:
                    TimeCount++;
                    // With _showTime 8, Point_1 lights at frame 8 and Point_2 at frame 16, giving
                    // a 16-frame swap cycle.
                    if (TimeCount == _showTime)
                    {
                        TopPointLight[0].alpha = 1;
                        TopPointLight[1].alpha = 0;
                    }
                    else if (TimeCount == _showTime * 2)
                    {
                        TopPointLight[0].alpha = 0;
                        TopPointLight[1].alpha = 1;
                        TimeCount = 0;
                    }
                    break;
                case STATE.FourTimeShine:
                    TimeCount++;
                    if (TimeCount == _showTime)
                    {
                        TopPointLight[0].alpha = 1;
                        TopPointLight[1].alpha = 1;
                        ShineCount++;
                        // On the fourth flash both lights were just turned on. NO_ACTION never
                        // turns them off, so they stay lit.
                        if (ShineCount == 4)
                        {
                            m_State = STATE.NO_ACTION;
                        }
                    }
                    else if (TimeCount == _showTime * 2)
                    {
                        TopPointLight[0].alpha = 0;
                        TopPointLight[1].alpha = 0;
                        TimeCount = 0;
                    }
                    break;
                default:
                    break;
            }
        }
        public void Reset()
        {
            ShineCount = 0;
            TimeCount = 0;

            _showTime = 0;
            isPlaying = false;
            m_State = STATE.NO_ACTION;
            for (int i = 0; i < 2; i++)
            {
                TopPointLight[i].alpha = 0;
            }
        }

        /// <summary>
        /// Zeros the counter only when isPlaying is false, which is at start, after Reset or after
        /// SetFourTimeShine. Later calls leave the alternation in step.
        /// </summary>
        public void SetIdleShine()
        {
            if (!isPlaying)
            {
                isPlaying = true;
                TimeCount = 0;
            }
            _showTime = 8;
            m_State = STATE.IDLE;
        }

        /// <summary>
        /// Leaves isPlaying and TimeCount unchanged, so a later SetIdleShine continues the counter
        /// from where it stopped.
        /// </summary>
        public void SetNO_ACTIONShine()
        {
            TopPointLight[0].alpha = 0;
            TopPointLight[1].alpha = 0;
            m_State = STATE.NO_ACTION;
        }

        /// <summary>
        /// Clears isPlaying so the next SetIdleShine starts its cycle from zero.
        /// </summary>
        public void SetFourTimeShine()
        {
            isPlaying = false;
            TimeCount = 0;
            _showTime = 4;
            ShineCount = 0;
            m_State = STATE.FourTimeShine;
        }
    }
}

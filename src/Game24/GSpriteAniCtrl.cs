/*
 * Blinks the UISprite on this object by changing its alpha on a per-frame counter. The sprite
 * turns on when the counter reaches ShowTime and off at twice ShowTime, where the counter
 * restarts, so timing follows the frame rate rather than seconds. ResetSetTimeShowState picks the
 * mode and its timings, and Update carries it out each frame. ShineAnim_1 blinks without end,
 * ShineAnim_2 switches to a stored follow-up setting after a set number of flashes, and
 * ShineAnim_3 stops after that number. Awake must run before either reset method, because both
 * write to the sprite.
 */
using UnityEngine;

namespace Game24
{
    public class GSpriteAniCtrl : MonoBehaviour
    {
        /// <summary>
        /// ResetSetTimeShowState takes these states as the integers 0 to 3, in declaration order.
        /// </summary>
        public enum STATE
        {
            NO_ACTION,
            ShineAnim_1,
            ShineAnim_2,
            ShineAnim_3
        };
        private UISprite m_sprite;

        /// <summary>
        /// Half of one blink cycle, in frames. With ShowTime 4 the sprite turns on at frame 4 and
        /// off at frame 8, an 8-frame cycle. With 0 the counter starts above it and never matches,
        /// so nothing shows.
        /// </summary>
        private int ShowTime;
        private int TimeCount;
        private int ShineCount;
        /// <summary>
        /// Number of flashes before ShineAnim_2 or ShineAnim_3 ends. It is compared with ==, so
        /// with 0 the count starts past it and never stops the animation.
        /// </summary>
        private int ShineMAXCount;

        /// <summary>
        /// ShowTime and state that ShineAnim_2 passes back to ResetSetTimeShowState once its
        /// flashes run out.
        /// </summary>
        private int SetBackTime;
        private int SetBackState;

        private STATE m_State = STATE.NO_ACTION;
        private void Awake()
        {
            m_sprite = transform.GetComponent<UISprite>();
        }
        // Update is called once per frame
        void Update()
        {
            switch (m_State)
            {
                case STATE.NO_ACTION:
                    break;
                case STATE.ShineAnim_1:
                    TimeCount++;
                    // The exact == checks depend on TimeCount going up by one per frame and being
                    // zeroed at 2 × ShowTime.
                    if (TimeCount == ShowTime)
                    {
                        //炫光
                        m_sprite.alpha = 1;
                    }
                    else if (TimeCount == ShowTime * 2)
                    {
                        //炫光
                        m_sprite.alpha = 0;
                        TimeCount = 0;
                    }
                    break;
                case STATE.ShineAnim_2:
                    TimeCount++;
                    if (TimeCount == ShowTime)
                    {
                        ShineCount++;
                        // The flash that reaches the limit still sets alpha to 1 below, after the
                        // state has changed.
                        if (ShineCount == ShineMAXCount)
                        {
                            // This call gives no count or set-back values, so they become 0. The
                            // sprite is lit right afterwards, even though the reset hid it.
                            ResetSetTimeShowState(SetBackTime, SetBackState);
                        }
                        //炫光
                        m_sprite.alpha = 1;
                    }
                    else if (TimeCount == ShowTime * 2)
                    {
                        //炫光
                        m_sprite.alpha = 0;
                        TimeCount = 0;
                    }
                    break;
                case STATE.ShineAnim_3:
                    TimeCount++;
                    if (TimeCount == ShowTime)
                    {
                        ShineCount++;
                        if (ShineCount == ShineMAXCount)
                        {
                            // The sprite is lit just below and NO_ACTION never clears it, so the
                            // animation stops with the sprite visible.
                            m_State = STATE.NO_ACTION;
                        }
                        //炫光
                        m_sprite.alpha = 1;
                    }
                    else if (TimeCount == ShowTime * 2)
                    {
                        //炫光
                        m_sprite.alpha = 0;
                        TimeCount = 0;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Restarts the counter and flash count, hides the sprite, and stores the timings for
        /// Update. Optional values left out become 0. For example, (4, 1) gives an endless 8-frame
        /// blink.
        /// </summary>
        public void ResetSetTimeShowState(int _ShowTime, int _state, int _setCount = 0, int _setbackTime = 0, int _SetBackState = 0)
        {
            TimeCount = 0;
            m_sprite.alpha = 0;

            ShowTime = _ShowTime;

            ShineMAXCount = _setCount;
            ShineCount = 0;

            SetBackTime = _setbackTime;
            SetBackState = _SetBackState;
            // An _state outside 0–3 matches no case and keeps the previous state, while the
            // timings above have already been replaced.
            switch (_state)
            {
                case 0:
                    m_State = STATE.NO_ACTION;
                    break;
                case 1:
                    m_State = STATE.ShineAnim_1;
                    break;
                case 2:
                    m_State = STATE.ShineAnim_2;
                    break;
                case 3:
                    m_State = STATE.ShineAnim_3;
                    break;
            }
        }

        /// <summary>
        /// Gives the same result as ResetSetTimeShowState(0, 0): the sprite is hidden, every
        /// counter is zeroed and the state is NO_ACTION.
        /// </summary>
        public void Reset()
        {
            TimeCount = 0;
            m_sprite.alpha = 0;

            ShowTime = 0;

            ShineMAXCount = 0;
            ShineCount = 0;

            SetBackTime = 0;
            SetBackState = 0;

            m_State = STATE.NO_ACTION;
        }
    }
}

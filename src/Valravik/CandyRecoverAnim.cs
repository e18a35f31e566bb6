/*
 * Moves a candy along a parabola and then, optionally, straight onto a drop point. setValue takes
 * the start and end points, fits a quadratic through them and a raised midpoint, and places the
 * object at the start. setMove then sets the step counts and starts the state machine that Update
 * advances once per frame. DropAnim_1 follows the curve for timer1 frames, then DropAnim_2 slides
 * toward a point derived from DropPoint02 for DropTime frames. DropAnim_3 follows only the curve.
 * Both paths end in IDLE and invoke onAnimEnd.
 */
using UnityEngine;

namespace Valravik
{
    public class CandyRecoverAnim : MonoBehaviour
    {
        public delegate void VoidDelegate();

        public enum STATE
        {
            IDLE = 0,
            DropAnim_1,
            DropAnim_2,
            DropAnim_3
        };

        private STATE m_State;

        public VoidDelegate onAnimEnd;

        public Transform m_Candy;
        public Transform DropPoint02;

        private float x = 0.0f, y = 0.0f, x1 = 0.0f, x2 = 0.0f, y2 = 0.0f, x3 = 0.0f; //拋物線
        private float a = 0.0f, b = 0.0f, c = 0.0f;

        /// <summary>
        /// Fixed offsets added to x and subtracted from y at every placement along the curve.
        /// </summary>
        private float x4 = 0.01f, y4 = 0.01f; //誤差修正位移
        private float xReal = 0.0f, yReal = 0.0f, xMove1 = 0.0f, timer1 = 0.0f;

        private Vector3 v_Vector1 = Vector3.zero;
        private Vector3 v_Vector2 = Vector3.zero;
        private Vector3 v_Vector = Vector3.zero;
        private float Speed = 0.0f;
        private int DropTime = 7;
        private int timer = 0;

        private float Original_X = 0.0f, Original_Y = 0.0f; //拋物線

        public int Height = 400; //拋物線高度

        private void Awake()
        {
            // Computed once here, so DropPoint02 and a parent must exist at Awake, and moving
            // either later does not change the target.
            v_Vector.x = DropPoint02.localPosition.x - transform.parent.localPosition.x;
            v_Vector.y = DropPoint02.localPosition.y - transform.parent.localPosition.y;

            x = transform.localPosition.x;
            y = transform.localPosition.y;
            Original_X = x;
            Original_Y = y;

            x4 = 0.01f;
            y4 = 0.01f;
        }

        private void Update()
        {
            switch (m_State)
            {
                case STATE.IDLE:
                {
                }
                    break;
                case STATE.DropAnim_1:
                {
                    xReal += xMove1;
                    yReal = -(a * xReal * xReal + b * xReal + c);
                    x = xReal + x4;
                    y = yReal - y4;
                    v_Vector2.x = x;
                    v_Vector2.y = y;
                    transform.localPosition = v_Vector2;
                    // xReal gains (x3 - x1) / timer1 per frame from x1, so after timer1 frames it
                    // reaches x3. For example, timer1 20 with x1 0 and x3 200 takes 20 steps of
                    // 10.
                    if (timer == timer1 - 1)
                    {
                        m_State = STATE.DropAnim_2;
                        timer = 0;
                        v_Vector1.x = v_Vector.x - m_Candy.localPosition.x;
                        v_Vector1.y = v_Vector.y - m_Candy.localPosition.y;
                        // Speed is chosen so that MoveTowards covers the remaining distance in
                        // DropTime steps. The state ends on the frame after the last step, when
                        // timer equals DropTime.
                        Speed = Vector3.Distance(v_Vector2, v_Vector1) / DropTime;
                    }
                    else timer++;
                }
                    break;
                case STATE.DropAnim_2:
                {
                    if (timer < DropTime)
                    {
                        transform.localPosition =
                            Vector3.MoveTowards(transform.localPosition, v_Vector1, Speed);
                    }
                    else
                    {
                        m_State = STATE.IDLE;
                        timer = 0;
                        if (onAnimEnd != null)
                            onAnimEnd();
                        break;
                    }

                    timer++;
                }
                    break;
                case STATE.DropAnim_3:
                {
                    xReal += xMove1;
                    yReal = -(a * xReal * xReal + b * xReal + c);
                    x = xReal + x4;
                    y = yReal - y4;
                    v_Vector2.x = x;
                    v_Vector2.y = y;
                    transform.localPosition = v_Vector2;
                    if (timer == timer1 - 1)
                    {
                        m_State = STATE.IDLE;
                        timer = 0;
                        if (onAnimEnd != null)
                            onAnimEnd();
                    }
                    else timer++;
                }
                    break;
            }
        }

        public void setValue(float x1, float y1, float x3, float y3)
        {
            // y values are negated for the fit, and Update negates the polynomial back, so
            // positions come out in screen orientation.
            y1 = -y1;
            y3 = -y3;
            this.x1 = x1;
            this.x3 = x3;
            xReal = x1;
            yReal = y1;
            x = xReal + x4;
            y = -yReal - y4;
            x2 = (x3 + x1) / 2;
            // The curve passes through midpoint x2 at Height - |x2| above the end point's y. For
            // example, Height 400 with x1 0 and x3 200 gives x2 100, a point 300 above the end. A
            // stretch with x1 equal to x3 leaves the coefficient denominators at zero.
            y2 = y3 - (Height - Mathf.Abs(x2)); //拋物線高度
            v_Vector1.x = x;
            v_Vector1.y = y;
            transform.localPosition = v_Vector1;
            b = ((y1 - y3) * (x1 * x1 - x2 * x2) - (y1 - y2) * (x1 * x1 - x3 * x3)) /
                ((x1 - x3) * (x1 * x1 - x2 * x2) - (x1 - x2) * (x1 * x1 - x3 * x3));
            a = (y1 - y2 - b * (x1 - x2)) / (x1 * x1 - x2 * x2);
            c = y1 - a * x1 * x1 - b * x1;
        }

        /// <summary>
        /// Call after setValue, because xMove1 uses the x1 and x3 stored there. _isJP picks the
        /// curve-only path.
        /// </summary>
        public void setMove(float time1 = 20f, int _DropTime = 7, bool _isJP = false)
        {
            DropTime = _DropTime;
            timer1 = time1;
            xMove1 = (x3 - x1) / time1;
            if (_isJP == false) m_State = STATE.DropAnim_1;
            else m_State = STATE.DropAnim_3;
            timer = 0;
        }

        public void ResetPos() //拋物線
        {
            x = Original_X;
            y = Original_Y;
            v_Vector1.x = x;
            v_Vector1.y = y;
            transform.localPosition = v_Vector1;
        }

        /// <summary>
        /// Records the current position as the home that ResetPos returns to; Awake records the
        /// initial one.
        /// </summary>
        public void SavePositionValue() //拋物線
        {
            x = transform.localPosition.x;
            y = transform.localPosition.y;
            Original_X = x;
            Original_Y = y;
        }
    }
}

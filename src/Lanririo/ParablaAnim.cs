/*
 * Moves a Transform from a start point to an end point over m_AnimTime frames. The path is a
 * parabola when the x values differ and a straight vertical line when they match. setValue places
 * the object at the start and precomputes the per-frame step and the curve; setMove starts it.
 * Update advances one step per frame, snaps to the exact end on the last frame and calls
 * onAnimOver.
 */
using UnityEngine;

namespace Lanririo
{
	// 抛物体动画控制
	public class ParablaAnim : MonoBehaviour
	{
        public Transform m_Self;

        private Vector3 SetPos = new Vector3(0, 0, 0);
        private Vector3 Pos_Start = new Vector3(0, 0, 0);
        private Vector3 Pos_End = new Vector3(0, 0, 0);

        /// <summary>
        /// Counted in frames: Update compares its frame counter with this value.
        /// </summary>
        public float m_AnimTime = 20f;

        private bool isMove;
        private bool isJump;

        private float x2;
        private float y2;

        private float a;
        private float b;
        private float c;

        /// <summary>
        /// How far above the end point the curve passes at the horizontal midpoint of the flight.
        /// </summary>
        public float AddHeight;

        private float xReal;
        private float yReal;

        /// <summary>
        /// Per-frame step: along x for the curve, along y for the vertical case.
        /// </summary>
        private float xMove1;
        private int m_iTimer;

        public delegate void m_delegate();
        public m_delegate onAnimOver;

        private void Update()
        {
            if (isMove)
            {
                if (isJump)
                {
                    m_iTimer++;

                    // x moves at a constant rate, and y comes from the curve, negated back from
                    // the flipped space used in setValue.
                    xReal += xMove1;
                    yReal = -(a * xReal * xReal + b * xReal + c);

                    SetPos.x = xReal;
                    SetPos.y = yReal;
                    m_Self.localPosition = SetPos;

                    if (m_iTimer == m_AnimTime)
                    {
                        // Snaps to the stored end so rounding in the stepping leaves no error.
                        SetPos.x = Pos_End.x;
                        SetPos.y = Pos_End.y;
                        m_Self.localPosition = SetPos;

                        m_iTimer = 0;
                        isJump = false;
                        isMove = false;

                        if (onAnimOver != null)
                        {
                            onAnimOver();
                        }
                    }
                }
                else
                {
                    m_iTimer++;

                    SetPos.y += xMove1;
                    m_Self.localPosition = SetPos;

                    if (m_iTimer == m_AnimTime)
                    {
                        SetPos.x = Pos_End.x;
                        SetPos.y = Pos_End.y;
                        m_Self.localPosition = SetPos;

                        m_iTimer = 0;
                        isMove = false;

                        if (onAnimOver != null)
                        {
                            onAnimOver();
                        }
                    }
                }
            }

        }

        public void setValue(float x1, float y1, float x3, float y3)
        {
            SetPos.x = x1;
            SetPos.y = y1;
            m_Self.localPosition = SetPos;

            isJump = false;
            isMove = false;

            // Equal x would make the curve fit divide by zero, so this case moves straight along y
            // instead.
            if (x3 == x1)
            {
                Pos_Start.x = x1;
                Pos_Start.y = y1;
                Pos_End.x = x3;
                Pos_End.y = y3;
                // X 无变化时，y方向直线运动(单位/帧)
                xMove1 = (Pos_End.y - Pos_Start.y) / m_AnimTime;
                return;
            }

            Pos_Start.x = x1;
            Pos_Start.y = y1;
            Pos_End.x = x3;
            Pos_End.y = y3;
            // X 有变化时，直线运动(单位/帧)
            xMove1 = (Pos_End.x - Pos_Start.x) / m_AnimTime;

            // y反向
            y1 = -y1;
            y3 = -y3;

            xReal = x1;
            yReal = y1;
            SetPos.x = xReal;
            SetPos.y = yReal;

            // Fits the curve through the start, the end, and a middle point at their mean x that
            // sits AddHeight beyond the end in flipped space. Example: start (0, 0), end (100, 0),
            // AddHeight 50 and 20 frames give a step of 5, and the object reaches y = 50 at x = 50
            // on frame 10.
            x2 = (x3 + x1) / 2;
            y2 = y3 - AddHeight;
            b = ((y1 - y3) * (x1 * x1 - x2 * x2) - (y1 - y2) * (x1 * x1 - x3 * x3)) / ((x1 - x3) * (x1 * x1 - x2 * x2) - (x1 - x2) * (x1 * x1 - x3 * x3));
            a = (y1 - y2 - b * (x1 - x2)) / (x1 * x1 - x2 * x2);
            c = y1 - a * x1 * x1 - b * x1;
        }

        public void setMove()
        {
            // Must follow setValue, which stores the end points this test and Update rely on.
            if(Pos_End.x == Pos_Start.x)
            {
                isJump = false;
            }
            else
            {
                isJump = true;
            }

            isMove = true;
            m_iTimer = 0;
        }
    }
}

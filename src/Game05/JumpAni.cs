/*
 * Moves this object along a cubic Bezier curve over 15 frames, from its position when setStart is
 * called to the fixed point (550, 300). At the end it snaps to that point and calls the bonus
 * page's CardAniStop. setStart builds the four control points, and Update advances t by 1/15 per
 * frame.
 */
using UnityEngine;

namespace Game05
{
    public class JumpAni : MonoBehaviour
    {
        private bool m_bStart;
        private int m_iTick;
        private Vector2[] m_aryPos;
        private Vector2 m_movePos;

        private void Update()
        {
            if (m_bStart)
            {
                m_iTick++;
                m_movePos = getPointBezier(ref m_aryPos, m_iTick / 15f);
                transform.localPosition = new Vector3(m_movePos.x, m_movePos.y, 0);
                if (m_iTick >= 15)
                {
                    m_iTick = 0;
                    m_bStart = false;
                    ReadyEnd();
                }
            }
        }

        public Vector2 getPointBezier(ref Vector2[] aryPos, float t)
        {
            float cx, bx, ax;
            // Power-basis form of the cubic Bezier: the coefficients give a t³ + b t² + c t + P0,
            // which equals P0 at t 0 and P3 at t 1. aryPos needs at least four points.
            cx = 3f * (aryPos[1].x - aryPos[0].x);
            bx = 3f * (aryPos[2].x - aryPos[1].x) - cx;
            ax = aryPos[3].x - aryPos[0].x - cx - bx;

            float cy, by, ay;
            cy = 3f * (aryPos[1].y - aryPos[0].y);
            by = 3f * (aryPos[2].y - aryPos[1].y) - cy;
            ay = aryPos[3].y - aryPos[0].y - cy - by;

            float tt = t * t;
            float ttt = tt * t;
            Vector2 pos;
            pos.x = (ax * ttt) + (bx * tt) + (cx * t) + aryPos[0].x;
            pos.y = (ay * ttt) + (by * tt) + (cy * t) + aryPos[0].y;
            return pos;
        }

        public void setStart()
        {
            gameObject.SetActive(true);
            Vector3 pos = gameObject.transform.localPosition;
            Vector2 area = new Vector2(550, 300);
            // From (0, 0) the controls are (245, 200) and (345, 200): the middle is halfway to the
            // end x plus 20, raised by 200.
            Vector2 MiddlePos = new Vector2((pos.x + area.x) / 2 + 20, pos.y + 200);

            m_aryPos = new Vector2[4]
            {
                new Vector2(pos.x,  pos.y),
                new Vector2(MiddlePos.x - 50, MiddlePos.y),
                new Vector2(MiddlePos.x + 50, MiddlePos.y),
                new Vector2(area.x, area.y)
            };
            m_bStart = true;
        }

        public void ReadyEnd()
        {
            Vector2 vecPos = m_aryPos[3];
            transform.localPosition = new Vector3(vecPos.x, vecPos.y);
            Game05Root.GetInstance.game05BonusPage.CardAniStop();
        }
    }
}

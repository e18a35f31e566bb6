/*
 * Moves a candy item along a cubic Bezier arc toward a target slot, or holds it briefly for a fly,
 * then snaps it to the curve end and tells the item its elimination is done. Init must run first
 * to find the CBonusCandyItem. setStart or SetCandyFly then arms Update, which counts 25 frames
 * before finishing.
 */
namespace Valravik
{
    using UnityEngine;

    public class CbonusItemAni : MonoBehaviour
    {
        private UISprite m_Multiple;
        private UISprite m_X;
        private bool m_bStart;
        private bool m_bFly;
        private Vector2[] m_aryPos;
        private Vector2 m_movePos;
        private int m_iTick;
        private CBonusCandyItem candyItem;

        /// <summary>
        /// Counts frames, not time: t = tick / 25 runs from 0.04 to 1, and the sprite turns 300
        /// degrees each frame.
        /// </summary>
        private void Update()
        {
            if (this.m_bStart)
            {
                this.m_iTick++;
                this.m_movePos = getPointBezier(ref this.m_aryPos, this.m_iTick / 25f);
                base.transform.localPosition = new Vector3(this.m_movePos.x, this.m_movePos.y, 0f);
                base.transform.Rotate(0f, 0f, 300f);
                if (this.m_iTick >= 0x19)
                {
                    this.m_iTick = 0;
                    this.m_bStart = false;
                    this.ReadyEnd();
                }
            }
            if (this.m_bFly)
            {
                this.m_iTick++;
                if (this.m_iTick >= 0x19)
                {
                    this.m_iTick = 0;
                    this.m_bFly = false;
                    this.ReadyEnd();
                }
            }
        }

        public void Init()
        {
            this.candyItem = base.gameObject.GetComponent<CBonusCandyItem>();
        }

        /// <summary>
        /// Evaluates the cubic Bezier for control points 0 to 3 in polynomial form, with c = 3(P1 -
        /// P0), b = 3(P2 - P1) - c and a = P3 - P0 - c - b. At t = 0 it gives P0 and at t = 1 it
        /// gives P3.
        /// </summary>
        public static Vector2 getPointBezier(ref Vector2[] aryPos, float t)
        {
            float cx = 3f * (aryPos[1].x - aryPos[0].x);
            float bx = (3f * (aryPos[2].x - aryPos[1].x)) - cx;
            float ax = ((aryPos[3].x - aryPos[0].x) - cx) - bx;
            float cy = 3f * (aryPos[1].y - aryPos[0].y);
            float by = (3f * (aryPos[2].y - aryPos[1].y)) - cy;
            float ay = ((aryPos[3].y - aryPos[0].y) - cy) - by;
            float tSquared = t * t;
            float tCubed = tSquared * t;
            Vector2 point = new Vector2();
            point.x = (((ax * tCubed) + (bx * tSquared)) + (cx * t)) + aryPos[0].x;
            point.y = (((ay * tCubed) + (by * tSquared)) + (cy * t)) + aryPos[0].y;
            return point;
        }

        /// <summary>
        /// The target x starts at 600 and steps 108 left per index, at y -255. Both middle control
        /// points sit 200 above the start, 50 either side of the midpoint shifted 20 right. From
        /// (0, 0) with index 0, the points are (0, 0), (270, 200), (370, 200) and (600, -255).
        /// </summary>
        public void setStart(Vector3 StartPos, int index)
        {
            base.transform.localPosition = StartPos;
            Vector2 target = new Vector2(600f - (index * 108f), -255f);
            Vector2 peak = new Vector2(((StartPos.x + target.x) / 2f) + 20f, StartPos.y + 200f);
            this.m_aryPos = new Vector2[] { new Vector2(StartPos.x, StartPos.y), new Vector2(peak.x - 50f, peak.y), new Vector2(peak.x + 50f, peak.y), new Vector2(target.x, target.y) };
            base.gameObject.SetActive(true);
            this.m_bStart = true;
        }

        public void SetCandyFly(Vector3 StartPos, int index)
        {
            base.transform.localPosition = StartPos;
            base.gameObject.SetActive(true);
            this.m_bFly = true;
        }

        /// <summary>
        /// Snaps to the last control point of m_aryPos, as set by the latest setStart, before
        /// calling back to the item.
        /// </summary>
        public void ReadyEnd()
        {
            Vector2 endPos = this.m_aryPos[3];
            base.transform.localPosition = new Vector3(endPos.x, endPos.y);
            this.candyItem.onElimiateDone();
        }
    }
}

/*
 * Flies an item sprite to a slot on a panel and then notifies its CandyItem. Init caches the
 * CandyItem. setStart builds a four-point cubic Bézier from the start to the slot for the given
 * index, and Update moves and spins the item along it over 25 frames. SetCandyFly only shows the
 * object and waits 25 frames. Both paths end in ReadyEnd, which places the object at aryPos[3]
 * from the last setStart and calls onElimiateDone.
 */
using UnityEngine;

namespace Valravik
{
    /// <summary>
    /// item飛行動畫類
    /// </summary>
    public class ItemAni : MonoBehaviour
    {
        private UISprite m_Multiple; //倍數
        private UISprite m_X; //"X"
        private bool bStart = false; //動畫開始
        private bool bFly;
        private Vector2[] aryPos;  //拋物線用的位置陣列
        private Vector2 movePos;//動畫移動
        private int iTick; //計時
        private CandyItem m_CandyItem; //出現item方式
        
        public void Init()
        {
            m_CandyItem = gameObject.GetComponent<CandyItem>();
        }


        void Update()
        {
            if (bStart)
            {
                iTick += 1;
                // t = iTick / 25 runs from 0.04 to 1.0, so the 25th frame lands exactly on
                // aryPos[3].
                movePos = getPointBezier(ref aryPos, iTick / 25f);
                transform.localPosition = new Vector3(movePos.x, movePos.y, 0);
                // Spins 300 degrees about z every frame.
                transform.Rotate(0, 0, 12 * 25);
                if (iTick >= 25)
                {
                    iTick = 0;
                    bStart = false;
                    ReadyEnd();
                }
            }

            if (bFly)
            {
                iTick += 1;

                if (iTick >= 25)
                {
                    iTick = 0;
                    bFly = false;
                    ReadyEnd();
                }
            }
        }

        /// <summary>
        /// Evaluates the cubic Bézier in power-basis form, with c, b and a derived from the four
        /// control points. t = 0 returns aryPos[0] and t = 1 returns aryPos[3]. The array needs at
        /// least four points.
        /// </summary>
        public static Vector2 getPointBezier(ref Vector2[] aryPos, float t)//拋物線算法
        {
            float cx, cy, bx, by, ax, ay;
            cx = 3.0f * (aryPos[1].x - aryPos[0].x);
            bx = 3.0f * (aryPos[2].x - aryPos[1].x) - cx;
            ax = aryPos[3].x - aryPos[0].x - cx - bx;
            cy = 3.0f * (aryPos[1].y - aryPos[0].y);
            by = 3.0f * (aryPos[2].y - aryPos[1].y) - cy;
            ay = aryPos[3].y - aryPos[0].y - cy - by;
            float t2 = t * t;
            float t3 = t2 * t;
           Vector2 ret=new Vector2 (0,0);
            ret.x = (ax * t3) + (bx * t2) + (cx * t) + aryPos[0].x;
            ret.y = (ay * t3) + (by * t2) + (cy * t) + aryPos[0].y;
            return ret; //拋物線
        }

        public void setStart(Vector3 StartPos,int index)
        {
            transform.localPosition = StartPos;
            // Slot x steps 108 to the left per index from 600 on a fixed y of -255; index 2 gives
            // (384, -255). The middle control points sit 200 above the start, 50 to either side of
            // a point 20 right of the midway x.
            Vector2 finalPos = new Vector2(600- index *108,-255);  //面板位置
            Vector2 hightPos = new Vector2((StartPos.x + finalPos.x) / 2 + 20, StartPos.y + 200);
            aryPos = new[] { new Vector2(StartPos.x, StartPos.y),
                    new Vector2(hightPos.x-50, hightPos.y),
                    new Vector2(hightPos.x+50, hightPos.y),
                    new Vector2(finalPos.x, finalPos.y) };
            gameObject.SetActive(true);
            bStart = true;
        }
        /// <summary>
        /// index is unused and no path is built, so the object stays at StartPos for the 25 frames.
        /// </summary>
        public void SetCandyFly(Vector3 StartPos, int index)
        {
            transform.localPosition = StartPos;
            gameObject.SetActive(true);
            bFly = true;
        }



        public void ReadyEnd()
        {
            Vector2 finalPos = aryPos[3];
            transform.localPosition = new Vector3(finalPos.x, finalPos.y);
            m_CandyItem.onElimiateDone();
        }
    }
}

/*
 * Animates one score digit built from three child sprites. initScoreMessage must run first: it
 * finds the sprites, sets their draw order and fixes the end point at 170, -170. Show places
 * sprite a off to the left and sprite b off to the right, puts c at the end point and arms the
 * animation. Each external tick call then advances it. After a short delay, a and b slide to the
 * end point and c fades in as b nears it. Once both have arrived, c is hidden again and the
 * animation stops. The bounce state, count and distance members are only stored here and read or
 * changed by callers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game28
{
    public class CScoreMessage: MonoBehaviour
    {
        /// <summary>
        /// Sprites a and b slide in from opposite sides to the shared end point, where c waits
        /// invisible until it fades in.
        /// </summary>
        private UISprite aNumber2;
        private UISprite bNumber2;
        private UISprite cNumber2;
        /// <summary>
        /// Holds the suffixes "1_0" to "1_9" indexed by digit; Show prefixes them with a, b or c to
        /// choose each sprite's frame.
        /// </summary>
        private List<string> aNumber2Name;

        private bool m_bStart;
        private float m_iDistance;
        private int m_iState; // 音符弹起状态
        private int m_iCount; // 音符弹起状态的计数

        private int m_iNo;
        private Vector2 m_NumberEndVec;

        /// <summary>
        /// Counts active ticks. tick keeps the sprites still until it reaches 10, and Show resets
        /// it to 0 for type 5.
        /// </summary>
        public int m_iValue;
        private Vector3 numPos;
        private Vector2 nowVec;
        private Vector2 moveVec;

        private Vector2 nowVecb;
        private Vector2 moveVecb;

        /// <summary>
        /// 初始化分数信息
        /// </summary>
        public void initScoreMessage(int iNo)
        {
            m_iNo = iNo;
            //图片赋值
            aNumber2Name = new List<string>();
            for(int i=0;i<10;i++)
            {
                aNumber2Name.Add("1_" + i);
            }
            aNumber2 = gameObject.transform.Find("aNumber2").gameObject.GetComponent<UISprite>();
            // Depths 11, 10 and 9 draw c on top, then a, then b.
            aNumber2.depth = 10;
            bNumber2 = gameObject.transform.Find("bNumber2").gameObject.GetComponent<UISprite>();
            bNumber2.depth = 9;
            cNumber2 = gameObject.transform.Find("cNumber2").gameObject.GetComponent<UISprite>();
            cNumber2.depth = 11;
            cNumber2.alpha = 0;
            m_NumberEndVec = new Vector2(170, -170);
        }

        /// <summary>
        /// 方法功能描述：显示文字
        /// </summary>
        public void Show(int type, int number, int iLength)
        {   
            if (type == 5)
            {
                m_iValue = 0;
                aNumber2.gameObject.SetActive(true);
                // number indexes the suffix list, so it must be 0 to 9 or the list indexer throws.
                aNumber2.spriteName = "a" + aNumber2Name[number];
                // Each slot number shifts the start left by one sprite width; with width 70 and
                // slot 1, a starts at -773 - 70 = -843.
                numPos.x = -773 - aNumber2.width * m_iNo;
                numPos.y = -170;

                aNumber2.transform.localPosition = numPos;

                bNumber2.gameObject.SetActive(true);
                bNumber2.spriteName = "b" + aNumber2Name[number];
                // b starts on the right, 70 further out for each extra digit of iLength; with
                // length 2, slot 1 and width 70, x = 764 + 70 - 70 = 764.
                numPos.x = 764 + (iLength - 1) * 70 - bNumber2.width * m_iNo;
                numPos.y = -170;
                bNumber2.transform.localPosition = numPos;

                cNumber2.gameObject.SetActive(true);
                cNumber2.spriteName = "c" + aNumber2Name[number];
                numPos.x = 170;
                numPos.y = -170;
                cNumber2.transform.localPosition = numPos;
            }
            // Runs for every type, but only type 5 repositions the sprites and resets m_iValue.
            showWordMove();
        }

        ///<summary>
        ///音符弹起状态
        ///</summary>
        public int GetState
        {
            get { return m_iState; }
        }
        public int setState
        {
            set { m_iState = value; }
        }

        ///<summary>
        ///音符弹起状态的计数
        ///</summary>
        public int GetCount
        {
            get { return m_iCount; }
        }
        public int SetCount
        {
            set { m_iCount = value; }
        }

        ///<summary>
        ///初始化弹起的距离
        ///</summary>
        public void InitialDistance()
        {
            m_iDistance = 5f;
        }

        ///<summary>
        ///碰到锚点，y轴上升
        ///</summary>
        public void AddDistance()
        {
            m_iDistance += 2;
        }
        public float getDistance
        {
            get { return m_iDistance; }
        }

        ///<summary>
        ///回弹
        ///</summary>
        public void ReboundDistance()
        {
            // Reverses and damps the bounce, so a distance of 5 becomes -2.
            m_iDistance *= -0.4f;
        }

        /// <summary>
        /// 方法功能描述：隐藏标签
        /// </summary>
        public void Hide()
        {
            aNumber2.gameObject.SetActive(false);
            bNumber2.gameObject.SetActive(false);
            cNumber2.gameObject.SetActive(false);
            cNumber2.alpha = 0;
        }

        public void showWordMove()
        {
            m_bStart = true;
        }

        public void tick()
        {
            
            if(!m_bStart)
            {
                return;
            }
            // Checks run before the increment, so ticks with m_iValue 0 to 9 do nothing and
            // movement begins on the eleventh tick.
            if (m_iValue >= 10)
            {
                nowVec.x = aNumber2.transform.localPosition.x;
                nowVec.y = aNumber2.gameObject.transform.localPosition.y;
                // MoveTowards moves at most 4000 units per second, about 67 per frame at 60 fps,
                // and lands exactly on the target, which lets the equality tests below succeed.
                moveVec = Vector2.MoveTowards(nowVec, m_NumberEndVec, Time.deltaTime * 4000);
                aNumber2.gameObject.transform.localPosition = moveVec;

                nowVecb.x = bNumber2.transform.localPosition.x;
                nowVecb.y = bNumber2.gameObject.transform.localPosition.y;
                moveVecb = Vector2.MoveTowards(nowVecb, m_NumberEndVec, Time.deltaTime * 4000);
                bNumber2.gameObject.transform.localPosition = moveVecb;
                // b comes from the right, so c fades in once b's x drops below 310, gaining 0.3
                // per tick and passing 1 after four ticks.
                if(bNumber2.transform.localPosition.x - 140< m_NumberEndVec.x)
                {
                    if(cNumber2.alpha<1)
                        cNumber2.alpha += 0.3f;
                }
                // c is hidden and the animation stops only when both a and b sit at the end x,
                // which leaves them parked at 170, -170.
                if (bNumber2.gameObject.transform.localPosition.x == m_NumberEndVec.x)
                {
                    if (aNumber2.gameObject.transform.localPosition.x == m_NumberEndVec.x)
                    {
                        cNumber2.alpha = 0;
                        m_bStart = false;
                        m_iValue = 0 ;
                    }
                }
            }
            m_iValue++;
        }
        
    }
}

/*
 * Scrolls a column of cloned unit sprites downward in a wrapping loop. The unit entering at the
 * top fades in and the one at the DownCount slot fades out. Init clones the prefab count+1 times
 * and calls Reset. Play enters DOWN and Stop enters STOP, after which Update lowers one shared
 * head offset and lays the list out again through fixPositioning. List order always matches
 * top-to-bottom position.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game50
{
    public class WildDownBar : MonoBehaviour
    {
        private enuStatus m_enuStatus = enuStatus.NO_ACTION;
        private int m_iHeight;
        private int m_iDownCount;
        private float m_fSpeed;
        /// <summary>
        /// Every loop in this class uses this one counter, so a loop must not call another method
        /// that loops.
        /// </summary>
        private int i;
        //存放DownBar的unit
        private List<DownUnit> m_DownUnitList = new List<DownUnit>();

        private float m_fCurrentHead, m_fCurrentSpeed;
        private Vector3 m_v3FixPos = Vector3.zero;

        public void Init(int count, int height, GameObject unit)
        {
            m_iHeight = height;
            GameObject temp;
            Vector2 v2Pos = Vector2.zero;
            for (i = 0; i < count + 1; i++)
            {
                temp = NGUITools.AddChild(gameObject, unit);
                // With height 100 and count 4, the five units sit at y 200, 100, 0, -100 and -200.
                // This is the same layout fixPositioning produces when head equals height.
                v2Pos.y = m_iHeight * 2 - m_iHeight * i;
                temp.transform.localPosition = v2Pos;
                temp.transform.name = "WildDown" + i;
                temp.transform.localScale = Vector3.one;
                m_DownUnitList.Add(new DownUnit(temp));
            }
            m_fCurrentHead = m_iHeight;
            Reset();
        }

        void Update()
        {
            if (m_enuStatus == enuStatus.NO_ACTION)
            {
                return;
            }

            if (m_enuStatus == enuStatus.DOWN)
            {
                // Speed starts at 1 and grows 1.5 times per frame (1, 1.5, 2.25, ...) until it is
                // capped at the speed passed to Play.
                m_fCurrentSpeed *= 1.5f;
                if (m_fCurrentSpeed > m_fSpeed)
                {
                    m_fCurrentSpeed = m_fSpeed;
                }
                m_fCurrentHead -= m_fCurrentSpeed;
                if (m_fCurrentHead <= 0)
                {
                    m_fCurrentHead += m_iHeight;
                    // The last unit moves to the front and becomes the new top unit, and the head
                    // gains one height. Every unit therefore keeps its on-screen position across
                    // the wrap.
                    m_DownUnitList.Insert(0, m_DownUnitList[m_DownUnitList.Count - 1]);
                    m_DownUnitList.RemoveAt(m_DownUnitList.Count - 1);
                }
                fixPositioning();
            }
            else if (m_enuStatus == enuStatus.STOP)
            {
                // Keeps moving at the speed reached so far. It halts only on the frame the head
                // next wraps, after one final layout.
                m_fCurrentHead -= m_fCurrentSpeed;
                if (m_fCurrentHead <= 0)
                {
                    m_fCurrentHead += m_iHeight;
                    m_DownUnitList.Insert(0, m_DownUnitList[m_DownUnitList.Count - 1]);
                    m_DownUnitList.RemoveAt(m_DownUnitList.Count - 1);

                    fixPositioning();
                    for (i = 0; i < m_iDownCount; i++)
                    {
                        m_DownUnitList[i].SetAlpha(1f);
                    }
                    m_enuStatus = enuStatus.NO_ACTION;
                }
                else
                {
                    fixPositioning();
                }
            }
        }

        private void fixPositioning()
        {
            for (i = 0; i < m_DownUnitList.Count; i++)
            {
                m_v3FixPos.y = m_fCurrentHead - i * m_iHeight + m_iHeight;
                m_DownUnitList[i].m_Trans.localPosition = m_v3FixPos;
                if (i == 0)
                {
                    // The half height uses integer division. With height 100 the top unit stays
                    // invisible until the head drops below 50, and it reaches alpha 0.5 at head
                    // 25, because Mathf.Lerp clamps the fraction to 0..1.
                    m_DownUnitList[i].SetAlpha(Mathf.Lerp(0, 1, (m_iHeight / 2 - m_fCurrentHead) / (m_iHeight / 2)));
                }
                else if (i == m_iDownCount)
                {
                    // Fades the unit at slot DownCount out over the first half of each step. With
                    // height 100, head 100 gives 1, head 75 gives 0.5, and head 50 or below gives
                    // 0.
                    m_DownUnitList[i].SetAlpha(Mathf.Lerp(1, 0, (m_iHeight - m_fCurrentHead) * 2 / m_iHeight));
                }
                else if (i == 1)
                {
                    m_DownUnitList[i].SetAlpha(1);
                }
            }
        }

        public void Play(float speed, int downcount = 4)
        {
            // The call is ignored unless the bar is idle. downcount must not exceed the unit count
            // (count+1 from Init), or the alpha loops index past the list.
            if (m_enuStatus == enuStatus.NO_ACTION)
            {
                m_fSpeed = speed;
                m_iDownCount = downcount;
                m_enuStatus = enuStatus.DOWN;
                for (i = 0; i < m_iDownCount; i++)
                {
                    m_DownUnitList[i].SetAlpha(1f);
                }
                m_fCurrentSpeed = 1;
            }
        }


        public void Stop()
        {
            if (m_enuStatus == enuStatus.DOWN)
            {
                m_enuStatus = enuStatus.STOP;
            }
        }

        public void Reset()
        {
            m_enuStatus = enuStatus.NO_ACTION;
            m_fCurrentHead = m_iHeight;
            for (i = 0; i < m_DownUnitList.Count; i++)
            {
                m_v3FixPos.y = m_iHeight * 2 - m_iHeight * i;
                m_DownUnitList[i].m_Trans.localPosition = m_v3FixPos;
                m_DownUnitList[i].SetAlpha(0);
            }
        }

        public class DownUnit
        {
            public Transform m_Trans;
            private UISprite m_Sprite;

            public DownUnit(GameObject obj)
            {
                m_Trans = obj.transform;
                m_Sprite = obj.transform.GetChild(0).GetComponent<UISprite>();
            }

            public void SetAlpha(float a)
            {
                if (a < 0f)
                {
                    m_Sprite.alpha = 0;
                }
                else if (a > 1f)
                {
                    m_Sprite.alpha = 1;
                }
                else
                {
                    m_Sprite.alpha = a;
                }
            }
        }

        public enum enuStatus
        {
            NO_ACTION,
            DOWN,
            STOP
        }
    }
}

/*
 * Animates one vertical reel of stacked icon sprites that ends on a chosen icon. SetBar builds the
 * units, SetTarget stores the final icon, SetRun starts the spin and SetStop begins the stop. Each
 * frame, Update moves through Run, SpeedUp, SlowDown, Stop and Shock, and fixPositioning places
 * every unit from the shared head offset m_fCurrentHead. Units scroll by rotating the list: when
 * the head passes 0, the last unit moves to the front. SetMask and ResetMask dim the reel or hide
 * its resting icon for the win display.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Game61
{
    public class TreasureBar : MonoBehaviour
    {
        public enum enuStatus
        {
            NoAction = 0,
            Run,
            SpeedUp,
            SlowDown,
            Stop,
            Shock
        }

        /// <summary>
        /// One reel cell; SetTreasure maps icon 0 to 3 onto the sprite name plus 25 to 28.
        /// </summary>
        public class TreasureUnit
        {
            public Transform m_Trans;
            UISprite m_Sprite;

            string m_Name;

            public TreasureUnit(GameObject obj, string name)
            {
                m_Trans = obj.transform;
                m_Sprite = obj.GetComponent<UISprite>();
                m_Name = name;
            }

            public void SetTreasure(int e_index)
            {
                m_Sprite.spriteName = m_Name + (e_index + 25);
            }

            public void SetAlpha(float alpha)
            {
                m_Sprite.alpha = alpha;
            }
        }

        /// <summary>
        /// Per-frame factors: speed grows by 1.5 times up to 105. In Shock the speed halves, and
        /// the offset follows a cosine stepped by 0.8 radians and scaled by 2.5.
        /// </summary>
        readonly float m_fSpeedUp = 1.5f;
        readonly float m_fMaxSpeed = 105;
        readonly float m_fShockSpeed = 0.5f;
        readonly float m_fShockDegree = 0.8f;
        readonly float m_fViolence = 2.5f;

        float m_fCurrentSpeed = 1;

        int m_iHeight;

        int m_iCount;

        Vector3 m_v3FixPos = Vector3.zero;

        float m_fStopDegree = 0;

        enuStatus m_enuStatus;

        List<TreasureUnit> m_TreasureUnitList = new List<TreasureUnit>();

        int m_iTarget;
        
        /// <summary>
        /// Offset added to every unit's y; 0 is the resting layout.
        /// </summary>
        float m_fCurrentHead = 0;

        public UISprite m_Mask;

        public GameObject m_IconPfb;

        int m_iEndCount = 0;

        int i;

        public void SetBar(int count, int height, string name)
        {
            // Two more units than requested. With count 1 and height 111, the three units rest at
            // y 222, 111 and 0, and index 1 carries the shown icon.
            m_iCount = count + 2;
            m_iHeight = height;

            for (i = 0; i < m_iCount; i++)
            {
                GameObject tmpObj = NGUITools.AddChild(gameObject, m_IconPfb);
                tmpObj.transform.name = i.ToString();
                tmpObj.transform.parent = transform;
                m_TreasureUnitList.Add(new TreasureUnit(tmpObj, name));
            }

            InitIcon(UnityEngine.Random.Range(0, 4));

            m_Mask.alpha = 0;
        }

        void Update()
        {
            if (m_enuStatus == enuStatus.NoAction)
                return;

            if (m_enuStatus == enuStatus.Run)
            {
                m_fCurrentSpeed *= m_fSpeedUp;
                m_fCurrentHead += m_fCurrentSpeed;

                // Run lifts the reel upward with growing speed. Starting from speed 1, the offsets
                // run 1.5, 3.75, 7.125 and so on, passing 55 (111 / 2) on the eighth frame.
                if (m_fCurrentHead >= m_iHeight / 2)
                {
                    m_enuStatus = enuStatus.SpeedUp;
                }

                fixPositioning();
            }
            else if (m_enuStatus == enuStatus.SpeedUp)
            {
                m_fCurrentSpeed *= m_fSpeedUp;

                if (m_fCurrentSpeed > m_fMaxSpeed)
                {
                    m_fCurrentSpeed = m_fMaxSpeed;
                }

                // SpeedUp moves the reel downward and stays in this state until SetStop.
                m_fCurrentHead -= m_fCurrentSpeed;

                if (m_fCurrentHead <= 0)
                {
                    // On a wrap, the last unit moves to the front and the unit now at index 1 gets
                    // a random icon.
                    m_fCurrentHead += m_iHeight;
                    m_TreasureUnitList.Insert(0, m_TreasureUnitList[m_iCount - 1]);
                    m_TreasureUnitList.RemoveAt(m_iCount);
                    ChangeIcon(1, false);
                }

                fixPositioning();
            }
            else if (m_enuStatus == enuStatus.SlowDown)
            {
                m_fCurrentHead -= m_fCurrentSpeed;

                if (m_fCurrentHead <= 0)
                {
                    m_fCurrentHead += m_iHeight;
                    m_TreasureUnitList.Insert(0, m_TreasureUnitList[m_iCount - 1]);
                    m_TreasureUnitList.RemoveAt(m_iCount);
                    // The first wrap after SetStop puts the target icon at index 1, so m_iEndCount
                    // reaches 1 and the reel moves to Stop.
                    ChangeIcon(1, true);

                    if (m_iEndCount >= 1)
                    {
                        m_enuStatus = enuStatus.Stop;
                    }
                }

                fixPositioning();
            }
            else if (m_enuStatus == enuStatus.Stop)
            {
                m_fCurrentHead -= m_fCurrentSpeed;

                // Stop continues at the same speed until the head reaches 0, then starts the
                // bounce.
                if (m_fCurrentHead <= 0)
                {
                    m_fStopDegree = 0;
                    m_enuStatus = enuStatus.Shock;
                }

                fixPositioning();
            }
            else if (m_enuStatus == enuStatus.Shock)
            {
                // Bounce: from speed 90, halving gives 45, 22.5 and so on, and the first frame
                // sets the head to -45 × 1 × 2.5 = -112.5. On the seventh frame the speed is about
                // 0.7, below 1, so the head snaps to 0 and the reel goes idle.
                m_fCurrentSpeed *= m_fShockSpeed;

                if (m_fCurrentSpeed < 1)
                {
                    m_fCurrentHead = 0;
                    fixPositioning();
                    m_enuStatus = enuStatus.NoAction;
                    return;
                }

                m_fCurrentHead = -m_fCurrentSpeed * Mathf.Cos(m_fStopDegree) * m_fViolence;
                m_fStopDegree += m_fShockDegree;

                fixPositioning();
            }
        }

        private void fixPositioning()
        {
            // y = head - i × height + 2 × height, so units are spaced one height apart from the
            // top.
            for (i = 0; i < m_iCount; i++)
            {
                m_v3FixPos.y = m_fCurrentHead - (i * m_iHeight) + (m_iHeight * 2);

                m_TreasureUnitList[i].m_Trans.localPosition = m_v3FixPos;
            }
        }

        void ChangeIcon(int index, bool end)
        {
            if(!end)
            {
                m_TreasureUnitList[index].SetTreasure(UnityEngine.Random.Range(0, 4));
            }
            else
            {
                m_TreasureUnitList[index].SetTreasure(m_iTarget);
                m_iEndCount++;
            }

        }

        /// <summary>
        /// Sets the icon on the resting unit and sets the head to 0, without repositioning any
        /// units.
        /// </summary>
        public void InitIcon(int icon)
        {
            m_fCurrentHead = 0;
            m_TreasureUnitList[1].SetTreasure(icon);
        }

        public void SetRun()
        {
            m_enuStatus = enuStatus.Run;
            m_fCurrentSpeed = 1;
        }

        public void SetStop()
        {
            m_iEndCount = 0;
            m_enuStatus = enuStatus.SlowDown;
            // The slowdown runs at a fixed speed of 90 rather than the capped 105.
            m_fCurrentSpeed = 90;
        }

        public void SetTarget(int target)
        {
            m_iTarget = target;
        }

        /// <summary>
        /// true dims the reel at half alpha; false clears the mask and hides the resting icon.
        /// </summary>
        public void SetMask(bool show)
        {
            if (show)
            {
                m_Mask.alpha = 0.5f;
            }
            else
            {
                m_Mask.alpha = 0f;
                m_TreasureUnitList[1].SetAlpha(0);
            }
        }
        public void ResetMask()
        {
            m_Mask.alpha = 0f;
            m_TreasureUnitList[1].SetAlpha(1);
        }


        /// <summary>
        /// Places units at the resting layout without changing m_fCurrentHead.
        /// </summary>
        public void Reset()
        {
            for (i = 0; i < m_iCount; i++)
            {
                m_v3FixPos.y =  (m_iHeight * 2) - (m_iHeight * i);

                m_TreasureUnitList[i].m_Trans.localPosition = m_v3FixPos;
            }
        }

    }
}

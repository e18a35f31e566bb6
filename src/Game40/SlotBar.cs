/*
 * Drives one vertical reel: a column of SlotUnit children that scroll downward each frame, wrap
 * from bottom to top, and come to rest on three chosen icons. Awake builds the units once. SetRun
 * starts acceleration and setStop enters SLOWDOWN, after which Update moves on by itself through
 * STOP and SHOCK, a damped bounce that ends with the strip aligned. Targets are read during
 * SLOWDOWN, so SetTarget calls have to come before the wraps that use them. The per-position
 * setters forward to whichever unit currently sits at a list position, where position 0 is the
 * top.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game40
{
    public class SlotBar : MonoBehaviour
    {
        /// <summary>
        /// Read every frame by Update; SetRun and setStop are the public ways to change it.
        /// </summary>
        [HideInInspector]
        public SlotBar.enuStatus m_enuStatus;

        public GameObject m_SlotUnitPrefab;
        public int m_SlotUnitCount;
        public int m_iWidth;
        public int m_iHeight;

        /// <summary>
        /// Scroll offset of the strip within one cell height; reduced each frame and wrapped by
        /// adding m_iHeight once it reaches 0.
        /// </summary>
        float m_fCurrentHead;
        /// <summary>
        /// Units in top-to-bottom order; rotated on each wrap, so list position, not unit identity,
        /// decides where a unit is drawn.
        /// </summary>
        List<SlotUnit> m_SlotUnitList = new List<SlotUnit>();
        /// <summary>
        /// The three final icons, indexed by list position once the reel stops.
        /// </summary>
        int[] m_aryiTarget = new int[3];
        /// <summary>
        /// Counts target icons written during SLOWDOWN; reaching 3 triggers Stop.
        /// </summary>
        int m_iEndCount;
        float m_fCurrentSpeed = 1;
        /// <summary>
        /// Phase angle in radians for the SHOCK cosine, advanced by 0.8 per frame.
        /// </summary>
        float m_fStopDegree;

        Vector3 m_v3FixPos = Vector3.zero;
        int i;

        void Awake()
        {
            // One unit more than m_SlotUnitCount, so a spare cell can scroll in from above;
            // starting heights are m_iHeight, 0, -m_iHeight and so on.
            for (int i = 0; i < m_SlotUnitCount + 1; i++)
            {
                SlotUnit sUnit = NGUITools.AddChild(gameObject, m_SlotUnitPrefab).GetComponent<SlotUnit>();
                sUnit.m_Trans.parent = transform;
                sUnit.m_Trans.localPosition = new Vector3(0, m_iHeight - m_iHeight * i, 0);
                m_SlotUnitList.Add(sUnit);
            }
        }

        /// <summary>
        /// 狀態更新
        /// </summary>
        void Update()
        {
            // NO_ACTION is the first enum value and so the starting state.
            if (m_enuStatus == SlotBar.enuStatus.NO_ACTION)
            {
                return;
            }
            else if (m_enuStatus == SlotBar.enuStatus.RUN)
            {
                // Speed grows 1.5x per frame from 1 (1.5, 2.25, 3.4, ...) and passes 50 on the
                // tenth frame (1.5^10 ≈ 57.7), where it is capped.
                m_fCurrentSpeed *= 1.5f;
                if (m_fCurrentSpeed > 50f)
                {
                    m_fCurrentSpeed = 50f;
                }
                m_fCurrentHead -= m_fCurrentSpeed;
                if (m_fCurrentHead <= 0)
                {
                    m_fCurrentHead += m_iHeight;
                    // The bottom unit moves to the front of the list, so it is redrawn at the top
                    // with a fresh random icon.
                    m_SlotUnitList.Insert(0, m_SlotUnitList[m_SlotUnitList.Count - 1]);
                    m_SlotUnitList.RemoveAt(m_SlotUnitList.Count - 1);
                    ChangeIcon(0, false);
                }
                fixPositioning();
            }
            else if (m_enuStatus == SlotBar.enuStatus.SLOWDOWN)
            {

                // Speed stays at whatever RUN reached, so the reel keeps its pace while the
                // targets scroll in.
                m_fCurrentHead -= m_fCurrentSpeed;
                if (m_fCurrentHead <= 0)
                {
                    m_fCurrentHead += m_iHeight;
                    m_SlotUnitList.Insert(0, m_SlotUnitList[m_SlotUnitList.Count - 1]);
                    m_SlotUnitList.RemoveAt(m_SlotUnitList.Count - 1);
                    // Targets are written in reverse. The first wrap puts target[2] at position 0,
                    // and the next two wraps push it down to position 2, so after three wraps
                    // position k shows target[k].
                    ChangeIcon(0, true);
                    if (m_iEndCount >= m_aryiTarget.Length)
                    {
                        Stop();
                    }
                }
                fixPositioning();
            }
            else if (m_enuStatus == SlotBar.enuStatus.STOP)
            {
                // Keeps moving until the strip reaches the next cell boundary, then hands over to
                // the bounce.
                m_fCurrentHead -= m_fCurrentSpeed;
                if (m_fCurrentHead <= 0)
                {
                    Shock();
                }
                fixPositioning();
            }
            else if (m_enuStatus == SlotBar.enuStatus.SHOCK)
            {
                // Amplitude decays by 0.7 per frame. From 50 it drops below 1 after 11 frames
                // (50*0.7^11 ≈ 0.99), and the strip is then snapped to offset 0. The state stays
                // SHOCK, so this branch keeps re-applying offset 0 until SetRun.
                m_fCurrentSpeed *= 0.7f;
                if (m_fCurrentSpeed < 1)
                {
                    m_fCurrentHead = 0;
                    fixPositioning();
                    return;
                }
                // The head is set directly, not decremented: a cosine swing around 0 that shrinks
                // with speed. On the first frame, a speed of 50 gives 35 and an offset of -35.
                m_fCurrentHead = -(m_fCurrentSpeed * Mathf.Cos(m_fStopDegree));
                m_fStopDegree += 0.8f;
                fixPositioning();
            }
        }

        /// <summary>
        /// 設定欲轉出的圖示
        /// </summary>
        public void SetTarget(int index, int target)
        {
            // index must be 0 to 2. The icon is also stored on the unit currently at that list
            // position, for later use by SetWildLight.
            m_aryiTarget[index] = target;
            m_SlotUnitList[index].m_iFinalIconIndex = target;
        }

        /// <summary>
        /// 設定圖示
        /// </summary>
        public void SetIcon(int index, int icon)
        {
            m_SlotUnitList[index].setIcon(icon);
        }

        /// <summary>
        /// These setters forward to the unit at a list position (0 top, 2 bottom while the reel
        /// rests), whichever unit that currently is.
        /// </summary>
        public void SetAlpha(int index, float alpha)
        {
            m_SlotUnitList[index].SetAlpha(alpha);
        }
        public void SetWildLight(int index)
        {
            m_SlotUnitList[index].SetWildLight();
        }

        public void BackWildLight(int index)
        {
            m_SlotUnitList[index].BackWildLight();
        }

        public void SetChange(int index, int change)
        {
            m_SlotUnitList[index].SetChange(change);
        }

        public void SetBack(int index)
        {
            m_SlotUnitList[index].SetBack();
        }

        /// <summary>
        /// 捲軸定位
        /// </summary>
        void fixPositioning()
        {
            for (i = 0; i < m_SlotUnitList.Count; i++)
            {
                // Position i sits at offset + (1 - i) heights. With offset 0 and height 150,
                // positions 0, 1, 2, 3 land at y 150, 0, -150, -300.
                m_v3FixPos.y = m_fCurrentHead - i * m_iHeight + m_iHeight;
                m_SlotUnitList[i].m_Trans.localPosition = m_v3FixPos;
            }
        }

        /// <summary>
        /// 更換圖示
        /// </summary>
        void ChangeIcon(int index, bool end)
        {
            if (!end)
            {
                // Random.Range(0, 12) yields 0 to 11.
                m_SlotUnitList[index].setIcon(UnityEngine.Random.Range(0, 12));
            }
            else
            {
                m_SlotUnitList[index].setIcon(m_aryiTarget[m_aryiTarget.Length - 1 - m_iEndCount]);
                m_iEndCount++;
            }
        }


        /// <summary>
        /// 停止捲軸轉動
        /// </summary>
        void Stop()
        {
            m_enuStatus = SlotBar.enuStatus.STOP;
        }

        void Shock()
        {
            m_enuStatus = SlotBar.enuStatus.SHOCK;
            m_fStopDegree = 0;
        }

        /// <summary>
        /// 開始捲軸
        /// </summary>
        public void SetRun()
        {
            m_enuStatus = SlotBar.enuStatus.RUN;
            // Acceleration restarts from 1, but m_fCurrentHead is kept, so the reel resumes from
            // its current offset.
            m_fCurrentSpeed = 1f;
        }

        public void setStop()
        {
            // Resets the counter so the next three wraps write targets 2, 1, 0.
            m_iEndCount = 0;
            m_enuStatus = SlotBar.enuStatus.SLOWDOWN;
        }

        /// <summary>
        /// 捲軸狀態
        /// </summary>
        public enum enuStatus
        {
            /// <summary>
            /// SetRun enters RUN and setStop enters SLOWDOWN; STOP and SHOCK are reached only from
            /// Update.
            /// </summary>
            NO_ACTION,
            RUN,
            SLOWDOWN,
            STOP,
            SHOCK,
        }
    }
}

/*
 * Scrolls a vertical slot reel of icon units through a state machine advanced in Update. The
 * states are Idle, Run, ReadyToStop, Stop and Shock. setRun starts it from Idle, setStop starts
 * the slowdown, and during the slowdown the results from SetData are placed into units entering at
 * the top. After the last result lands, the strip scrolls into place, damps a short wobble, snaps
 * to rest and fires m_FortBarEnd. Scrolling is tracked by a single offset, m_fCurrentHead.
 * Whenever it drops to 0 or below it gains one pitch (m_iHeight + m_iHeight_Between), and the
 * bottom unit is moved to the front of m_listUnit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Selmenex
{
    ////魚缸道具轉動
    public class CFortBar : MonoBehaviour
    {
        public enuStep m_eStep;
        public GameObject m_prefabsUnit;
        public int m_iUnitConut;
        public int m_iHeight;
        public int m_iHeight_Between;
        public float m_fRunSpeed = 90f;
        public float m_fSpeedUp = 1.5f;
        public float m_fRunSpeedDown = 10f;
        public float m_fSpeedDown = 0.50f;
        public float m_fShockStopSpeed = 0.5f;
        public float m_fShcokPower = 0.8f;
        private float m_fCurrentSpeed = 1f;
        private float m_fStopDegree;
        public List<int> m_Data;
        private bool m_isEnd = false;
        private int m_iEndCount = 0;
        private float m_fCurrentHead = 0;
        /// <summary>
        /// List order is display order from top to bottom. Each wrap moves the last unit to the
        /// front of the list.
        /// </summary>
        public List<CFortBarUnit> m_listUnit = new List<CFortBarUnit>();
        private int RanNum;
        private Vector3 m_v3FixPos = Vector3.zero;
        /// <summary>
        /// Shared loop counter used by several methods.
        /// </summary>
        private int index_x;
        public delegate void m_delegate();

        public m_delegate m_FortBarEnd;

        public void Awake()
        {
            // Builds two more units than m_iUnitConut, spaced one pitch apart, with unit 0 at y =
            // m_iHeight.
            for (index_x = 0; index_x < m_iUnitConut + 2; ++index_x)
            {
                CFortBarUnit _CFortBarUnit = NGUITools.AddChild(gameObject, m_prefabsUnit).GetComponent<CFortBarUnit>();
                _CFortBarUnit.Init(new Vector3(0, m_iHeight + (m_iHeight_Between + m_iHeight) * -index_x, 0), 0);
                _CFortBarUnit.name = index_x.ToString();
                m_listUnit.Add(_CFortBarUnit);
            }
        }

        public void SetIcon(List<int> Icons)
        {
            for (index_x = 0; index_x < Icons.Count; ++index_x)
            {
                // Icons start filling at unit 1, so unit 0 is left as it was.
                m_listUnit[index_x + 1].SetIcon(Icons[index_x]);
            }
        }

        public void setRun(bool _isTurbo)
        {
            if (m_eStep == enuStep.Idle)
            {
                if (_isTurbo)
                {
                    // Turbo overwrites the run speed and slowdown factor. A non-turbo start does
                    // not set m_fRunSpeed or m_fSpeedDown, so those keep whatever values they
                    // already hold.
                    m_fRunSpeed = 60f;
                    m_fSpeedUp = 1.5f;
                    m_fSpeedDown = 0.95f;
                    m_fRunSpeedDown = 5f;
                    m_fShockStopSpeed = 0.5f;
                }
                else
                {
                    m_fSpeedUp = 1.2f;
                    m_fRunSpeedDown = 5f;
                    m_fShockStopSpeed = 0.80f;
                }
                m_eStep = enuStep.Run;
                // Acceleration restarts from 1 every spin.
                m_fCurrentSpeed = 1f;
            }
        }

        public void SetData(List<int> Data)
        {
            m_Data = Data;
        }

        public void setStop()
        {
            if (m_eStep == enuStep.Run)
            {
                m_iEndCount = 0;
                m_eStep = enuStep.ReadyToStop;
            }
        }


        public void setColor(Color color)
        {
            for (index_x = 0; index_x < m_listUnit.Count; ++index_x)
            {
                // Skips whichever unit currently sits at list position 2, which changes as the
                // reel rotates.
                if (index_x != 2)
                    m_listUnit[index_x].setColor(color);
            }
        }

        public void Update()
        {
            switch (m_eStep)
            {
                case enuStep.Run:
                    updateRun();
                    break;
                case enuStep.ReadyToStop:
                    updateReadyToStop();
                    break;
                case enuStep.Stop:
                    updateStop();
                    break;
                case enuStep.Shock:
                    updateShock();
                    break;
            }
        }

        private void updateRun()
        {
            // Speed grows geometrically up to the cap. From 1 with a factor of 1.5 it reaches 90
            // after about 12 frames.
            m_fCurrentSpeed *= m_fSpeedUp;
            if (m_fCurrentSpeed > m_fRunSpeed)
                m_fCurrentSpeed = m_fRunSpeed;
            m_fCurrentHead -= m_fCurrentSpeed;
            if (m_fCurrentHead <= 0)
            {
                CSoundManager.GetInstance.PlayFxSound(20);
                m_fCurrentHead += (m_iHeight + m_iHeight_Between);
                m_listUnit.Insert(0, m_listUnit[m_listUnit.Count - 1]);
                m_listUnit.RemoveAt(m_listUnit.Count - 1);
                // While running, the unit entering at the top gets a random icon, 0 or 1.
                changeIcon(0, false);
            }
            fixPositioning();
        }

        private void updateReadyToStop()
        {
            // Slows by m_fSpeedDown each frame but never below m_fRunSpeedDown, so the reel keeps
            // moving until all results have entered.
            m_fCurrentSpeed *= m_fSpeedDown;
            if (m_fCurrentSpeed < m_fRunSpeedDown)
                m_fCurrentSpeed = m_fRunSpeedDown;
            m_fCurrentHead -= m_fCurrentSpeed;
            if (m_fCurrentHead <= 0)
            {
                CSoundManager.GetInstance.PlayFxSound(20);
                m_fCurrentHead += (m_iHeight + m_iHeight_Between);
                m_listUnit.Insert(0, m_listUnit[m_listUnit.Count - 1]);
                m_listUnit.RemoveAt(m_listUnit.Count - 1);
                changeIcon(1, true);
                // Once every result has entered, the Stop state scrolls out the rest of the
                // current pitch without any further wrap.
                if (m_iEndCount >= m_Data.Count)
                {
                    m_eStep = enuStep.Stop;
                }
            }
            fixPositioning();
        }

        private void updateStop()
        {
            m_fCurrentHead -= m_fCurrentSpeed;
            if (m_fCurrentHead <= 0)
            {
                CSoundManager.GetInstance.StopMusic(2);
                CSoundManager.GetInstance.PlayFxSound(21);
                m_eStep = enuStep.Shock;
                m_fStopDegree = 0;
            }
            fixPositioning();
        }

        private void updateShock()
        {
            m_fCurrentSpeed *= m_fShockStopSpeed;
            if (m_fCurrentSpeed < 1)
            {
                m_fCurrentHead = 0;
                fixPositioning();
                onEnd();
                return;
            }
            // Damped oscillation around rest: the amplitude is the decaying speed, and the phase
            // advances by m_fShcokPower each frame. From speed 5 with a factor of 0.8, the speed
            // falls below 1 after 8 frames and the reel snaps to 0.
            m_fCurrentHead = -m_fCurrentSpeed * Mathf.Cos(m_fStopDegree);
            m_fStopDegree += m_fShcokPower;
            fixPositioning();
        }

        private void fixPositioning()
        {
            for (index_x = 0; index_x < m_listUnit.Count; ++index_x)
            {
                // Unit i sits i pitches below the top slot, shifted by the head offset. With
                // height 100, gap 20 and head 60, unit 0 is at 160 and unit 1 is at 40.
                m_v3FixPos.y = m_fCurrentHead + m_iHeight - index_x * (m_iHeight + m_iHeight_Between);
                m_listUnit[index_x]._Trans.localPosition = m_v3FixPos;
            }
        }

        private void changeIcon(int iUnitIndex, bool bEnd)
        {
            m_isEnd = bEnd;
            if (!m_isEnd)
            {
                RanNum = UnityEngine.Random.Range(0, 2);
                m_listUnit[iUnitIndex].SetIcon(RanNum);
            }
            else
            {
                // The index is m_iUnitConut - 1 - m_iEndCount, so results enter in reverse order
                // and m_Data[0] is the last to enter, at the top. With 3 units the order is
                // m_Data[2], [1], [0], which leaves m_Data[i] in list position i. m_Data.Count
                // must equal m_iUnitConut: fewer throws on the first read, and more gives a
                // negative index.
                m_listUnit[iUnitIndex].SetIcon(m_Data[m_listUnit.Count - 2 - m_iEndCount - 1]);
                m_iEndCount++;
            }
        }

        private void onEnd()
        {
            m_eStep = enuStep.Idle;
            if (m_FortBarEnd != null)
            {
                m_FortBarEnd();
            }
        }

        public enum enuStep
        {
            Idle,
            Run,
            ReadyToStop,
            Stop,
            Shock,
        }
    }
}

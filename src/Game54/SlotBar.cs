/*
 * Runs one reel column of slot units through a spin: it speeds up to a capped speed, makes a final
 * lap that places the result icon, stops, and then bounces with a damped swing. Init builds
 * m_iUnitConut + 2 units stacked one m_iHeight apart. The caller drives the reel with setRun and
 * setStop and must call tick every frame, and tick dispatches on m_eStep. A single scroll offset,
 * m_fCurrentHead, together with the list order decides each unit's position, and each wrap of that
 * offset moves the bottom unit to the top with a new icon. When the bounce dies out, the reel goes
 * back to Idle and calls m_BarEnd.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game54
{
    public class SlotBar : MonoBehaviour
    {
        public delegate void m_delegate();
        public m_delegate m_BarEnd;

        public enum enuStep
        {
            Idle = 0,
            Run,
            ReadyToStop,
            Stop,
            Shock,
        };

        public enuStep m_eStep = enuStep.Idle;

        public GameObject m_prefabsSlotUnit;

        public int m_iUnitConut;

        int m_iHeight = 0;

        public float m_fRunSpeed;

        public float m_fRunSpeed_AddExpect;
        public float m_fSpeedUp;

        public float m_fShockStopSpeed;
        public float m_fShcokPower;

        public float m_fStopDegree = 0f;


        List<SlotUnit> m_listSlotUnit = new List<SlotUnit>();

        float m_fCurrentSpeed = 1f;


        List<int> m_BarData;

        bool m_isFreeGame = false;
        bool m_isExpect = false;
        bool m_isEnd = false;

        /// <summary>
        /// Scroll offset; fixPositioning puts unit i at m_fCurrentHead + m_iHeight - i * m_iHeight.
        /// </summary>
        float m_fCurrentHead = 0f;
        float m_fExpectSpeed = 0f;

        private Vector3 m_v3FixPos = Vector3.zero;
        private bool m_isPlaySound = false;
        private int index_x = 0;

        public void Init(int _height, ref string[] _arySName)
        {
            m_iHeight = _height;

            // With m_iUnitConut 1 and height 100 this makes three units at y 100, 0 and -100; unit
            // 1, at y 0, is the one that receives the result icon.
            for (index_x = 0; index_x < m_iUnitConut + 2; index_x++)
            {
                var unit = NGUITools.AddChild(gameObject, m_prefabsSlotUnit).GetComponent<SlotUnit>();
                unit.Init(new Vector3(0, m_iHeight + m_iHeight * -index_x, 0), ref _arySName);
                unit.name = index_x.ToString();
                m_listSlotUnit.Add(unit);
            }

            m_listSlotUnit[0].SetRandomTypeIcon(m_isFreeGame, false);
            m_listSlotUnit[2].SetRandomTypeIcon(m_isFreeGame, false);
        }

        public void SetBarTypeIcon(bool _isFreeGame, List<int> _BarTarget)
        {
            m_listSlotUnit[1].SetTypeIcon(_isFreeGame, _BarTarget[0], _BarTarget);
        }

        public void SetFreeGameBarInit(List<int> _FakeIcons)
        {
            m_listSlotUnit[1].SetFreeGameUnit(_FakeIcons);
        }

        public void setRun(bool _isFreeGame)
        {
            // Only an idle reel starts, so calls made while it spins are ignored; the speed
            // restarts at 1 on each spin because updateRun grows it by multiplication.
            if (m_eStep == enuStep.Idle)
            {
                m_isFreeGame = _isFreeGame;
                m_eStep = enuStep.Run;
                m_fCurrentSpeed = 1f;
            }
        }

        public void SetBarData(List<int> _BarData)
        {
            m_BarData = _BarData;
        }

        public void setStop(bool _isPlaySound)
        {
            // Honoured only during Run; SetBarData must be called before the reel next wraps,
            // because that wrap reads m_BarData.
            if (m_eStep == enuStep.Run)
            {
                m_isPlaySound = _isPlaySound;
                m_eStep = enuStep.ReadyToStop;
            }
        }

        public void SetWildNum(int _WildNum, bool _isEffect = true)
        {
            m_listSlotUnit[1].SetWildNum(_WildNum, _isEffect);
        }

        public void SetExpectState(bool _isExpect)
        {
            m_isExpect = _isExpect;
            if (m_isExpect)
            {
                // The extra speed only raises the cap in updateRun; m_isExpect is also passed to
                // every random icon change.
                m_fExpectSpeed = m_fRunSpeed_AddExpect;
            }
            else
            {
                m_fExpectSpeed = 0f;
            }
        }

        public void SetIconBG_Black(int _blackState, List<int> _barData = null)
        {
            // State 0 clears every unit; state 1 passes the first entry and then each later entry
            // with its zero-based slot; state 3 hands the whole list to unit 1. Any other value, 2
            // included, does nothing. States 1 and 3 need a non-null list.
            switch (_blackState)
            {
                case 0:
                    for (index_x = 0; index_x < m_listSlotUnit.Count; index_x++)
                    {
                        m_listSlotUnit[index_x].SetBG_Black(0, -1, -1, null);
                    }
                    break;
                case 1:
                    {
                        m_listSlotUnit[1].SetBG_Black(1, _barData[0], -1, null);

                        //根據滾輪數據設置黑色背景
                        for (index_x = 1; index_x < _barData.Count; index_x++)
                        {
                            m_listSlotUnit[1].SetBG_Black(2, index_x - 1, _barData[index_x], null);
                        }
                    }
                    break;
                case 3:
                    {
                        m_listSlotUnit[1].SetBG_Black(3, -1, -1, _barData);
                    }
                    break;
            }
        }

        public void tick()
        {
            switch (m_eStep)
            {
                case enuStep.Idle:
                    break;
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
            // Speed grows geometrically up to the cap: from 1 with m_fSpeedUp 1.5 it runs 1.5,
            // 2.25, 3.375 and so on until it reaches m_fRunSpeed plus any expectation boost.
            m_fCurrentSpeed *= m_fSpeedUp;

            if (m_fCurrentSpeed > m_fRunSpeed + m_fExpectSpeed)
            {
                m_fCurrentSpeed = m_fRunSpeed + m_fExpectSpeed;
            }
            m_fCurrentHead -= m_fCurrentSpeed;

            // Wrap example: with height 100, head 30 and speed 40, the head goes to -10 and then
            // to 90, and the last unit moves to index 0 at y 190 with a random icon.
            if (m_fCurrentHead <= 0)
            {
                m_fCurrentHead += m_iHeight;
                m_listSlotUnit.Insert(0, m_listSlotUnit[m_listSlotUnit.Count - 1]);
                m_listSlotUnit.RemoveAt(m_listSlotUnit.Count - 1);
                changeIcon(0, false);
            }
            fixPositioning();
        }

        private void updateReadyToStop()
        {
            // No acceleration here; the reel keeps its current speed for one more wrap.
            m_fCurrentHead -= m_fCurrentSpeed;

            if (m_fCurrentHead <= 0)
            {
                m_fCurrentHead += m_iHeight;

                m_listSlotUnit.Insert(0, m_listSlotUnit[m_listSlotUnit.Count - 1]);
                m_listSlotUnit.RemoveAt(m_listSlotUnit.Count - 1);

                // After the rotation, index 1 is the unit that was at the top; it takes the result
                // icon from m_BarData and lands at y 0 when the head next reaches 0.
                changeIcon(1, true);
                m_eStep = enuStep.Stop;
            }

            fixPositioning();
        }

        private void updateStop()
        {
            m_fCurrentHead -= m_fCurrentSpeed;

            if (m_fCurrentHead <= 0)
            {
                if (m_isPlaySound)
                {
                    GameMain.GetInstance.m_SoundMgr.PlaySound(4);
                }

                m_eStep = enuStep.Shock;
                m_fStopDegree = 0f;
            }

            fixPositioning();
        }

        void updateShock()
        {
            // The bounce amplitude shrinks by m_fShockStopSpeed on each tick, so it ends only if
            // that factor is below 1. With speed 20 and factor 0.5 the amplitudes are 10, 5, 2.5
            // and 1.25, and at 0.625 the bounce ends. The cosine uses m_fShcokPower radians per
            // tick.
            m_fCurrentSpeed *= m_fShockStopSpeed;

            if (m_fCurrentSpeed < 1)
            {
                // Snapping the head to 0 lines unit 1 up exactly at y 0 before the end callback.
                m_fCurrentHead = 0f;
                fixPositioning();
                onBarEnd();
            }
            else
            {
                m_fCurrentHead = -m_fCurrentSpeed * Mathf.Cos(m_fStopDegree);
                m_fStopDegree += m_fShcokPower;
                fixPositioning();
            }
        }

        void fixPositioning()
        {
            for (index_x = 0; index_x < m_listSlotUnit.Count; index_x++)
            {
                m_v3FixPos.y = m_fCurrentHead + m_iHeight - index_x * m_iHeight;
                m_listSlotUnit[index_x]._Trans.localPosition = m_v3FixPos;
            }
        }

        void changeIcon(int iUnitIndex, bool bEnd)
        {
            m_isEnd = bEnd;
            if (!m_isEnd)
            {
                m_listSlotUnit[iUnitIndex].SetRandomTypeIcon(m_isFreeGame, m_isExpect);
            }
            else
            {
                m_listSlotUnit[iUnitIndex].SetTypeIcon(m_isFreeGame, m_BarData[0], m_BarData);
            }
        }

        void onBarEnd()
        {
            m_eStep = enuStep.Idle;
            if (m_BarEnd != null)
            {
                m_BarEnd();
            }
        }
    }
}

/*
 * Creates one SlotEffectBar per reel and plays the result presentation on them: winning lines,
 * bonus icons and free-game icons. Each of these ends with a timed wait in Update, after which
 * m_SlotEffectEnd is called with a state name. SetSlotRunLineEffect tints every bar, then applies
 * every line in one pass and shows the summed m_RoundSlotScore; the RunLineEffect step instead
 * shows one line per m_LineDelay ticks. SetSlotBonusIconEffect and SetSlotFreeIconEffect read icon
 * triplets and start fixed-length waits.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game54
{
    public class SlotEffectMgr : MonoBehaviour
    {
        public delegate void m_delegate(string _state);
        public m_delegate m_SlotEffectEnd;

        public enum enuSlotEffectStep
        {
            Idle = 0,
            RunLineEffect,
            LineEffectEnd,
            RunBonusIconEffect,
            RunFreeIconEffect,
            RunFreeIconEffect_Add,
        }

        public enuSlotEffectStep m_eSlotEffectStep = new enuSlotEffectStep();
        public GameObject m_pSlotEffectBar;

        private SlotMgr m_SlotMgr;
        private string[] m_arySName;
        private List<SlotEffectBar> m_listEffectBarUnit = new List<SlotEffectBar>();
        /// <summary>
        /// Each line list holds its bar count at index 1 and its score at index 2. From index 4 on,
        /// each bar in turn has a type, a cell count and that many one-based cell numbers; entries
        /// 0 and 3 are not read.
        /// </summary>
        private List<List<int>> m_SlotRunLineData;
        private List<int> m_SlotIconData = new List<int>();
        private List<int> m_BarEffectData = new List<int>();

        /// <summary>
        /// 跑線間隔
        /// </summary>
        public int m_LineDelay;
        private int Timer = 0;

        private int _LineIndex = 0;
        public int m_RoundSlotScore = 0;
        private int _dataIndex = 0;
        private int _tempType = 0;
        private int _tempCount = 0;
        private int index_i;
        private int index_j;
        private int index_x;

        public void Init(SlotMgr _SlotMgr, ref string[] _arySName, int _BarCount, int _BarWidth,
                         int _BarHeight, int _BarBetween, int _SlotOffset_Horizontal, int _SlotOffset_Vertical)
        {
            m_SlotMgr = _SlotMgr;

            for (index_i = 0; index_i < _BarCount; index_i++)
            {
                var unit = NGUITools.AddChild(gameObject, m_pSlotEffectBar).GetComponent<SlotEffectBar>();
                m_listEffectBarUnit.Add(unit);
                // Bars are spaced by width plus gap around the centre index (count - 1) / 2, using
                // integer division. Five bars of width 100 with gap 10 sit at -220, -110, 0, 110
                // and 220 plus the horizontal offset; with 4 bars the centre index is 1, giving
                // -110 to 220.
                m_listEffectBarUnit[index_i].SetInit(transform, new Vector3((_BarWidth + _BarBetween) * (index_i - ((_BarCount - 1) / 2)) + _SlotOffset_Horizontal, _SlotOffset_Vertical, 0), ref _arySName);
                unit.name = "SlotEffectBar_" + index_i;
            }
        }

        void Update()
        {
            switch (m_eSlotEffectStep)
            {
                case enuSlotEffectStep.Idle:
                    break;
                case enuSlotEffectStep.RunLineEffect:
                    // Timer is checked before it is incremented, so with Timer preset to
                    // m_LineDelay the first line shows on the next tick, and each later line comes
                    // m_LineDelay ticks after the one before.
                    if (Timer == m_LineDelay)
                    {
                        Timer = 0;

                        ResetEffect();
                        m_RoundSlotScore += m_SlotRunLineData[_LineIndex][2];

                        _dataIndex = 0;
                        _dataIndex += 4;
                        for (index_i = 0; index_i < m_SlotRunLineData[_LineIndex][1]; index_i++)
                        {
                            m_BarEffectData.Clear();
                            _tempType = m_SlotRunLineData[_LineIndex][_dataIndex];
                            _dataIndex++;
                            _tempCount = m_SlotRunLineData[_LineIndex][_dataIndex];
                            _dataIndex++;
                            for (index_j = 0; index_j < _tempCount; index_j++)
                            {
                                // Cell numbers arrive one-based and become zero-based unit
                                // indices. Example line [a, 2, 50, b, 3, 1, 2, 2, 2, 1, 2]: score
                                // 50, bar 0 type 3 with cell 1, and bar 1 type 2 with cells 0 and
                                // 1.
                                m_BarEffectData.Add(m_SlotRunLineData[_LineIndex][_dataIndex] - 1);
                                _dataIndex++;
                            }

                            m_listEffectBarUnit[index_i].SetUnitEffect(_tempType, m_BarEffectData);
                        }

                        GameMain.GetInstance.m_SoundMgr.PlaySound(7);

                        _LineIndex++;
                        if (_LineIndex == m_SlotRunLineData.Count)
                        {
                            GameMain.GetInstance.ShowScore(m_RoundSlotScore, true, false);
							// Returning here skips the Timer++ below, so the Timer of 0 set above
							// carries into LineEffectEnd, which then waits m_LineDelay ticks.
							m_eSlotEffectStep = enuSlotEffectStep.LineEffectEnd;
							return;
						}
                    }
					Timer++;
                    break;
                case enuSlotEffectStep.LineEffectEnd:
					Timer++;
					if (Timer == m_LineDelay)
					{
						Timer = 0;
						m_eSlotEffectStep = enuSlotEffectStep.Idle;
						if(m_SlotEffectEnd!=null){
							m_SlotEffectEnd("RunLineEnd");
						}
					}
                    break;
                case enuSlotEffectStep.RunBonusIconEffect:
                    Timer++;
                    // Timer is incremented before the check, so this wait lasts 98 ticks; the two
                    // free-icon waits below last 60 and 45 ticks.
                    if (Timer == 98)
                    {
                        Timer = 0;
                        m_eSlotEffectStep = enuSlotEffectStep.Idle;
                        ResetEffect();
						if(m_SlotEffectEnd!=null){
							m_SlotEffectEnd("RunBonusIconEnd");
						}
                    }
                    break;
                case enuSlotEffectStep.RunFreeIconEffect:
                    Timer++;
                    if (Timer == 60)
                    {
                        Timer = 0;
                        m_eSlotEffectStep = enuSlotEffectStep.Idle;
                        ResetEffect();
						if(m_SlotEffectEnd!=null){
							m_SlotEffectEnd("RunFreeIconEnd");
						}
                    }
                    break;
                case enuSlotEffectStep.RunFreeIconEffect_Add:
                    Timer++;
                    // Unlike the other waits, this one does not reset the overlays, and it reports
                    // the same RunFreeIconEnd name as the plain free-icon wait.
                    if (Timer == 45)
                    {
                        Timer = 0;
                        m_eSlotEffectStep = enuSlotEffectStep.Idle;
						if(m_SlotEffectEnd!=null){
							m_SlotEffectEnd("RunFreeIconEnd");
						}
                    }
                    break;
            }
        }

        public void SetBarBonusFrame(int _barNum, bool _active)
        {
            m_listEffectBarUnit[_barNum].SetBonusFrame(_active);
        }

        public void SetSlotRunLineEffect(ref List<List<int>> _SlotData, ref List<List<int>> _slotRunLineData)
        {
			// The last line replaces this Timer with 0; with no lines, Timer stays at m_LineDelay
			// and the step is left unchanged.
			Timer = m_LineDelay;
            _LineIndex = 0;
            m_RoundSlotScore = 0;

            m_SlotRunLineData = _slotRunLineData;
            for (index_i = 0; index_i < _SlotData.Count; index_i++)
            {
                // Each _SlotData entry gives a bar's type at index 0 and its icon numbers after
                // it, in the form SetUnitBlack reads.
                m_listEffectBarUnit[index_i].SetUnitBlack(_SlotData[index_i][0], _SlotData[index_i]);
            }

            for (index_i = 0; index_i < m_SlotRunLineData.Count; index_i++)
            {
                m_RoundSlotScore += m_SlotRunLineData[index_i][2];

                _dataIndex = 0;
                _dataIndex += 4;
                // Lines are applied one after another without ResetEffect, so the frames from
                // every line stay lit together.
                for (index_j = 0; index_j < m_SlotRunLineData[index_i][1]; index_j++)
                {
                    m_BarEffectData.Clear();
                    _tempType = m_SlotRunLineData[index_i][_dataIndex];
                    _dataIndex++;
                    _tempCount = m_SlotRunLineData[index_i][_dataIndex];
                    _dataIndex++;
                    for (index_x = 0; index_x < _tempCount; index_x++)
                    {
                        m_BarEffectData.Add(m_SlotRunLineData[index_i][_dataIndex] - 1);
                        _dataIndex++;
                    }

                    // The same m_BarEffectData list is cleared and refilled for each bar, so both
                    // calls receive it while it holds this bar's cells.
                    m_SlotMgr.SetSlotBarIconCloseBlack(index_j, m_BarEffectData);
                    m_listEffectBarUnit[index_j].SetUnitEffect(_tempType, m_BarEffectData);
                }

                if ((index_i + 1) == m_SlotRunLineData.Count)
                {
                    GameMain.GetInstance.ShowScore(m_RoundSlotScore, true, false);
                    GameMain.GetInstance.m_SoundMgr.PlaySound(8);
					Timer = 0;
					m_eSlotEffectStep = enuSlotEffectStep.LineEffectEnd;
                }
            }

            GameMain.GetInstance.m_SoundMgr.PlaySound(7);
        }

        public void SetSlotBonusIconEffect(ref List<int> _slotIconData)
        {
            _dataIndex = 0;
            // The field now refers to the caller's list, not a copy.
            m_SlotIconData = _slotIconData;
            ResetEffect();

            // The list is read as triplets of type, bar index and zero-based cell index, and only
            // the first triplet asks for sound. A count that is not a multiple of 3 makes the last
            // read run past the end.
            while (_dataIndex < m_SlotIconData.Count)
            {
                _tempType = m_SlotIconData[_dataIndex];
                if (_dataIndex == 0)
                {
                    m_listEffectBarUnit[m_SlotIconData[_dataIndex + 1]].SetIconEffect_BG(_tempType, m_SlotIconData[_dataIndex + 2], true);
                }
                else
                {
                    m_listEffectBarUnit[m_SlotIconData[_dataIndex + 1]].SetIconEffect_BG(_tempType, m_SlotIconData[_dataIndex + 2],false);
                }
                _dataIndex += 3;
            }

            Timer = 0;
            m_eSlotEffectStep = enuSlotEffectStep.RunBonusIconEffect;
        }

        public void SetWildNum(int _barNum, int _wildNum)
        {
            m_listEffectBarUnit[_barNum].SetIconWild_Num(_wildNum);
        }

        public void SetSlotFreeIconEffect(bool _isFreeGame, ref List<int> _slotIconData)
        {
            m_SlotIconData.Clear();
            _dataIndex = 0;
            // Element 0 of the input is skipped; the rest is copied into m_SlotIconData and read
            // as type, bar, cell triplets.
            for (index_i = 1; index_i < _slotIconData.Count; index_i++)
            {
                m_SlotIconData.Add(_slotIconData[index_i]);
            }

            // Outside the free game the icons get the FG animation and a 60-tick wait; inside it
            // they get the additive variant and a 45-tick wait.
            if (!_isFreeGame)
            {
                ResetEffect();

                while (_dataIndex < m_SlotIconData.Count)
                {
                    _tempType = m_SlotIconData[_dataIndex];
                    m_listEffectBarUnit[m_SlotIconData[_dataIndex + 1]].SetIconEffect_FG(_tempType, m_SlotIconData[_dataIndex + 2]);
                    _dataIndex += 3;
                }
                Timer = 0;
                GameMain.GetInstance.m_SoundMgr.PlaySound(13);
                m_eSlotEffectStep = enuSlotEffectStep.RunFreeIconEffect;
            }
            else
            {
                ResetEffect();

                while (_dataIndex < m_SlotIconData.Count)
                {
                    _tempType = m_SlotIconData[_dataIndex];
                    m_listEffectBarUnit[m_SlotIconData[_dataIndex + 1]].SetIconEffect_FG_Add(_tempType, m_SlotIconData[_dataIndex + 2]);
                    _dataIndex += 3;
                }
                Timer = 0;
                GameMain.GetInstance.m_SoundMgr.PlaySound(17);
                m_eSlotEffectStep = enuSlotEffectStep.RunFreeIconEffect_Add;
            }
        }

        public void CloseFrameLineSound()
        {
            for (index_i = 0; index_i < m_listEffectBarUnit.Count; index_i++)
            {
                m_listEffectBarUnit[index_i].CloseUnitFrameLineSound();
            }
        }

        public void ResetEffect()
        {
            for (index_i = 0; index_i < m_listEffectBarUnit.Count; index_i++)
            {
                m_listEffectBarUnit[index_i].ResetUnitEffect();
            }
        }
    }
}

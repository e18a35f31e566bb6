/*
 * Drives a row of SlotBar reels, an optional MagicWheelMgr and a SlotEffectMgr through one spin
 * and its follow-up effects, and reports each finished phase through m_SlotEnd. A caller starts
 * the reels with play, gives the results with SetSlotData and halts them with Stop. In normal mode
 * Update staggers the starts and stops by frame counts, while turbo acts on all bars at once.
 * Bars, the wheel and the effect manager call back into onBarStop, onMagicWheelEnd and
 * onSlotEffectEnd, which count completions in m_iDoneCount and use the two idle flags to wait
 * until both the wheel and the fire effect are done. Grid cells are addressed by one index, where
 * index / 4 picks the bar and index % 4 the unit within it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Peldetix
{
    public class SlotMgr : MonoBehaviour
    {
        /// <summary>
        /// Completion callback, given a phase name such as RollEnd, FillGridEnd or GetFreeWildEnd.
        /// </summary>
        public delegate void m_delegate(string _state);

        /// <summary>
        /// Phase polled by Update; in Idle, Update only ticks the bars.
        /// </summary>
        public enum enuSlotMgrStep
        {
            Idle,
            Start_InOrder,
            Stop_InOrder,
            WaitMagicWheelAndFire,
            FillGridWaitFireToSlot
        }

        public m_delegate m_SlotEnd;

        public enuSlotMgrStep m_eSlotMgrStep;

        public int m_iUnitConut;

        public int m_IconWidth;

        public int m_IconHeight;

        public int m_BarBetween;

        public int m_SlotOffset_Horizontal;

        public int m_SlotOffset_Vertical;

        /// <summary>
        /// Result grid with one list per bar; SetSlotData and StartFillGrids replace it, and
        /// StartGetFreeWild changes single cells in it, which ChangeToWild then redraws.
        /// </summary>
        private List<List<int>> m_listSlotTarget;

        /// <summary>
        /// Per-bar data saved by StartRunLineEffect and read by StartFillGrids, so
        /// StartRunLineEffect must run first.
        /// </summary>
        private List<List<int>> m_BoomMapData;

        /// <summary>
        /// Element 0 is a count of cells, followed by that many cell indices, as onSlotEffectEnd
        /// reads them.
        /// </summary>
        private List<int> m_FreeWildData;

        public List<SlotBar> m_listBarUnit = new List<SlotBar>();

        public MagicWheelMgr m_MagicWheelMgr;

        public SlotEffectMgr m_SlotEffectMgr;

        public int m_iDelayPlay;

        public int m_iDelayStop;

        /// <summary>
        /// True once the wheel has stopped, or from the start in a free game where it is not spun;
        /// checked together with m_IconFireIdle.
        /// </summary>
        private bool m_MagicWheelIdle;

        /// <summary>
        /// False while a fire effect flies to the grid; true when SetFireDataToShow gets null or
        /// the effect manager reports FlyToSlotEnd.
        /// </summary>
        private bool m_IconFireIdle;

        private bool m_isFreeGame;

        /// <summary>
        /// Index of the next bar to start or stop in the staggered phases; during free-wild
        /// handling it holds how many effects to wait for.
        /// </summary>
        private int m_iAnimCount;

        /// <summary>
        /// Completion counter shared by bar stops, grid fills and free-wild effects; play,
        /// StartFillGrids and SetGetFreeWildData reset it.
        /// </summary>
        private int m_iDoneCount;

        private int bar;

        /// <summary>
        /// Loop index kept as a field and reused by most methods, so a loop over it must not call
        /// into another method that also loops with it.
        /// </summary>
        private int index_i;

        private int index_x;

        /// <summary>
        /// Frames counted since the last staggered start or stop.
        /// </summary>
        private int m_Tick;

        private void Awake()
        {
            for (index_i = 0; index_i < m_listBarUnit.Count; index_i++)
            {
                // Centres the bars on the middle one with integer division: with five bars (5 - 1)
                // / 2 = 2, so bars 0 to 4 sit at -2 to +2 steps of m_IconWidth + m_BarBetween,
                // plus the horizontal offset.
                m_listBarUnit[index_i].transform.localPosition = new Vector2((m_IconWidth + m_BarBetween) * (index_i - (m_listBarUnit.Count - 1) / 2) + m_SlotOffset_Horizontal, m_SlotOffset_Vertical);
                m_listBarUnit[index_i].Init(m_iUnitConut, m_IconHeight);
                m_listBarUnit[index_i].m_BarEnd = onBarStop;
            }
            m_MagicWheelMgr.m_MagicWheelEnd = onMagicWheelEnd;
            m_SlotEffectMgr.Init(m_listBarUnit.Count, m_IconWidth, m_IconHeight, m_BarBetween, m_SlotOffset_Horizontal, m_SlotOffset_Vertical);
            m_SlotEffectMgr.m_SlotEffectEnd = onSlotEffectEnd;
            m_SlotEffectMgr.m_EffectCloseIcon = onEffectCloseIcon;
        }

        private void Update()
        {
            // Every bar is ticked from here each frame, before the phase logic runs.
            for (bar = 0; bar < m_listBarUnit.Count; bar++)
            {
                m_listBarUnit[bar].tick();
            }
            switch (m_eSlotMgrStep)
            {
                case enuSlotMgrStep.Idle:
                    break;
                // Starts one more bar each time m_Tick reaches m_iDelayPlay. Because play already
                // started bar 0, with five bars and a delay of 3 the rest start on frames 3, 6, 9
                // and 12, and then StartSetData is called. The equality test needs a delay of at
                // least 1.
                case enuSlotMgrStep.Start_InOrder:
                    m_Tick++;
                    if (m_Tick == m_iDelayPlay)
                    {
                        m_Tick = 0;
                        m_listBarUnit[m_iAnimCount].setRun(m_isFreeGame, true);
                        m_iAnimCount++;
                        if (m_iAnimCount == m_listBarUnit.Count)
                        {
                            m_iAnimCount = 0;
                            m_eSlotMgrStep = enuSlotMgrStep.Idle;
                            GameMain.GetInstance.StartSetData();
                        }
                    }
                    break;
                // Stops the bars at m_iDelayStop intervals in the same way; outside free games the
                // wheel is stopped once the second bar has stopped.
                case enuSlotMgrStep.Stop_InOrder:
                    m_Tick++;
                    if (m_Tick == m_iDelayStop)
                    {
                        m_Tick = 0;
                        m_listBarUnit[m_iAnimCount].setStop();
                        m_iAnimCount++;
                        if (m_iAnimCount == m_listBarUnit.Count)
                        {
                            m_iAnimCount = 0;
                            m_eSlotMgrStep = enuSlotMgrStep.Idle;
                        }
                        else if (m_iAnimCount == 2 && !m_isFreeGame)
                        {
                            m_MagicWheelMgr.setStop();
                        }
                    }
                    break;
                // Reached when all bars stopped before the wheel or the fire effect finished;
                // polls both flags each frame.
                case enuSlotMgrStep.WaitMagicWheelAndFire:
                    if (m_MagicWheelIdle && m_IconFireIdle)
                    {
                        m_eSlotMgrStep = enuSlotMgrStep.Idle;
                        onSlotEffectEnd("RollEnd");
                    }
                    break;
                // The same wait after a grid fill, but only for the fire effect.
                case enuSlotMgrStep.FillGridWaitFireToSlot:
                    if (m_IconFireIdle)
                    {
                        m_eSlotMgrStep = enuSlotMgrStep.Idle;
                        onSlotEffectEnd("FillGridEnd");
                    }
                    break;
            }
        }

        public void SetSlotIcon(List<List<int>> _listSlotData)
        {
            // _listSlotData may not hold more lists than there are bars, since each list is drawn
            // onto the bar with the same index.
            for (index_i = 0; index_i < _listSlotData.Count; index_i++)
            {
                for (index_x = 0; index_x < _listSlotData[index_i].Count; index_x++)
                {
                    m_listBarUnit[index_i].SetUnitIcon(index_x, _listSlotData[index_i][index_x]);
                }
            }
        }

        public void SetMagicWheelIcon(List<int> _listMagicWheelData)
        {
            m_MagicWheelMgr.SetMagicWheeIcon(_listMagicWheelData);
        }

        public void play(bool _isFreeGame, bool _isTurbo)
        {
            // A free game does not spin the wheel, so the wheel counts as idle from the start.
            if (_isFreeGame)
            {
                m_MagicWheelIdle = true;
            }
            else
            {
                m_MagicWheelIdle = false;
            }
            m_iDoneCount = 0;
            m_isFreeGame = _isFreeGame;
            GameMain.GetInstance.m_SoundMgr.PlayMusic(3, 3, false);
            if (_isTurbo)
            {
                // Turbo starts the wheel and every bar in the same frame and calls StartSetData at
                // once. Bars 0 and 1 get true as the second setRun argument and the others get
                // false.
                if (!m_isFreeGame)
                {
                    m_MagicWheelMgr.setRun(_isTurbo);
                }
                for (index_i = 0; index_i < m_listBarUnit.Count; index_i++)
                {
                    if (index_i < 2)
                    {
                        m_listBarUnit[index_i].setRun(_isFreeGame, true);
                    }
                    else
                    {
                        m_listBarUnit[index_i].setRun(_isFreeGame, false);
                    }
                }
                GameMain.GetInstance.StartSetData();
            }
            else
            {
                // Normal mode starts bar 0 now and leaves the rest to Start_InOrder.
                m_Tick = 0;
                m_iAnimCount = 0;
                m_eSlotMgrStep = enuSlotMgrStep.Start_InOrder;
                if (!m_isFreeGame)
                {
                    m_MagicWheelMgr.setRun(_isTurbo);
                }
                m_listBarUnit[m_iAnimCount].setRun(m_isFreeGame, true);
                m_iAnimCount++;
            }
        }

        public void Stop(bool _isTurbo)
        {
            // Turbo stops the wheel, outside free games, and all bars at once; otherwise bar 0
            // stops now and Stop_InOrder handles the rest.
            if (_isTurbo)
            {
                if (!m_isFreeGame)
                {
                    m_MagicWheelMgr.setStop();
                }
                for (index_i = 0; index_i < m_listBarUnit.Count; index_i++)
                {
                    if (index_i == 0)
                    {
                        m_listBarUnit[index_i].setStop();
                    }
                    else
                    {
                        m_listBarUnit[index_i].setStop();
                    }
                }
            }
            else
            {
                m_Tick = 0;
                m_eSlotMgrStep = enuSlotMgrStep.Stop_InOrder;
                m_iAnimCount = 0;
                m_listBarUnit[m_iAnimCount].setStop();
                m_iAnimCount++;
            }
        }

        public void SetSlotData(List<List<int>> _listSlotData)
        {
            // Keeps the list itself, not a copy, so later writes from StartGetFreeWild also change
            // the caller's list; it needs at least one list per bar.
            m_listSlotTarget = _listSlotData;
            for (index_i = 0; index_i < m_listBarUnit.Count; index_i++)
            {
                m_listBarUnit[index_i].SetBarData(_listSlotData[index_i]);
            }
        }

        public void SetMagicWheelData(List<int> _listMagicWheelData)
        {
            m_MagicWheelMgr.SetMagicWheelData(_listMagicWheelData);
        }

        public void SetFireDataToShow(List<int> _listFireData)
        {
            // null means there is no fire effect this round, so that side counts as idle.
            if (_listFireData != null)
            {
                m_IconFireIdle = false;
                m_SlotEffectMgr.m_LampPostMgr.ShowFireToSlot(_listFireData);
            }
            else
            {
                m_IconFireIdle = true;
            }
        }

        public void StartRunLineEffect(List<List<int>> _slotEffectData, List<List<int>> _slotBoomMapData)
        {
            // Saved for StartFillGrids.
            m_BoomMapData = _slotBoomMapData;
            m_SlotEffectMgr.SetSlotRunLineEffect(false, ref m_listSlotTarget, ref _slotEffectData);
        }

        public void StartFillGrids(List<List<int>> _newSlotData)
        {
            // Each bar reports BarFillEnd when it is refilled, and onBarStop counts these reports
            // from zero.
            m_iDoneCount = 0;
            GameMain.GetInstance.m_SoundMgr.PlaySound(25);
            for (index_i = 0; index_i < m_BoomMapData.Count; index_i++)
            {
                m_listBarUnit[index_i].StartFillGrids(m_BoomMapData[index_i], _newSlotData[index_i]);
            }
            // The target grid is replaced only after the bars have been given the new data.
            m_listSlotTarget = _newSlotData;
        }

        public void SetGetFreeWildData(List<int> _FreeWildData)
        {
            m_FreeWildData = _FreeWildData;
            m_iDoneCount = 0;
            // The first element is the number of cells to change, so that many FreeWildEffectEnd
            // reports must reach SetGetFreeWildState before GetFreeWildEnd is raised.
            m_iAnimCount = m_FreeWildData[0];
        }

        public void StartGetFreeWild(int _IconNum, int _IconIndex)
        {
            // Records the new icon only in the target grid; index 9, for example, writes bar 2,
            // unit 1. The bar shows it once SetGetFreeWildState receives ChangeToWild.
            m_listSlotTarget[_IconIndex / 4][_IconIndex % 4] = _IconNum;
            GameMain.GetInstance.m_SoundMgr.PlaySound(21);
            m_SlotEffectMgr.SetSlotGetFreeWildEffect_Unit(_IconIndex);
        }

        public void ResetSlotEffect(bool _ResetAll)
        {
            m_SlotEffectMgr.ResetEffect(_ResetAll);
        }

        public void SetGetFreeWildState(string _state, int _UnitNum)
        {
            // ChangeToWild redraws one cell from the target grid; FreeWildEffectEnd counts
            // finished effects against the total from SetGetFreeWildData.
            if (_state == "ChangeToWild")
            {
                m_listBarUnit[_UnitNum / 4].SetUnitIcon(_UnitNum % 4, m_listSlotTarget[_UnitNum / 4][_UnitNum % 4]);
            }
            else if (_state == "FreeWildEffectEnd")
            {
                m_iDoneCount++;
                if (m_iDoneCount == m_iAnimCount)
                {
                    m_iDoneCount = 0;
                    m_iAnimCount = 0;
                    if (m_SlotEnd != null)
                    {
                        m_SlotEnd("GetFreeWildEnd");
                    }
                }
            }
        }

        private void onBarStop(string _state)
        {
            // BarSlotEnd counts reel stops. After the last stop the spin ends at once if the wheel
            // and the fire effect are idle; otherwise Update waits in WaitMagicWheelAndFire.
            if (_state == "BarSlotEnd")
            {
                m_iDoneCount++;
                if (m_iDoneCount == m_listBarUnit.Count)
                {
                    m_iDoneCount = 0;
                    GameMain.GetInstance.m_SoundMgr.StopMusic(3, false);
                    if (m_MagicWheelIdle && m_IconFireIdle)
                    {
                        onSlotEffectEnd("RollEnd");
                    }
                    else
                    {
                        m_eSlotMgrStep = enuSlotMgrStep.WaitMagicWheelAndFire;
                    }
                }
            }
            else if (_state == "BarFillEnd")
            {
                // BarFillEnd waits for a fixed five reports, not for m_listBarUnit.Count.
                m_iDoneCount++;
                if (m_iDoneCount == 5)
                {
                    m_iDoneCount = 0;
                    if (m_IconFireIdle)
                    {
                        onSlotEffectEnd("FillGridEnd");
                    }
                    else
                    {
                        m_eSlotMgrStep = enuSlotMgrStep.FillGridWaitFireToSlot;
                    }
                }
            }
        }

        private void onMagicWheelEnd()
        {
            m_MagicWheelIdle = true;
        }

        private void onSlotEffectEnd(string _state)
        {
            // Handles reports from the effect manager and the internal RollEnd and FillGridEnd
            // calls; any name not handled here is passed on to m_SlotEnd.
            if (_state == "FlyToSlotEnd")
            {
                m_IconFireIdle = true;
            }
            else if (_state == "ChangeToWild")
            {
                // Redraws each cell listed in m_FreeWildData: with [2, 5, 13] it refreshes bar 1
                // unit 1 and bar 3 unit 1.
                for (index_i = 0; index_i < m_FreeWildData[0]; index_i++)
                {
                    m_listBarUnit[m_FreeWildData[1 + index_i] / 4].SetUnitIcon(m_FreeWildData[1 + index_i] % 4, m_listSlotTarget[m_FreeWildData[1 + index_i] / 4][m_FreeWildData[1 + index_i] % 4]);
                }
            }
            else if (_state == "FreeWildEffectEnd")
            {
                if (m_SlotEnd != null)
                {
                    m_SlotEnd("GetFreeWildEnd");
                }
            }
            else if (m_SlotEnd != null)
            {
                m_SlotEnd(_state);
            }
        }

        private void onEffectCloseIcon(List<int> _BarData)
        {
            // Hides the listed cells by setting their alpha to 0, mapping each index to a bar and
            // unit as elsewhere.
            for (index_i = 0; index_i < _BarData.Count; index_i++)
            {
                m_listBarUnit[_BarData[index_i] / 4].SetUnitAlpha(_BarData[index_i] % 4, 0f);
            }
        }
    }
}

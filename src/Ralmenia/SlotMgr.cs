/*
 * Runs the reel columns of a slot machine and chains their spin, stop and win-effect phases. Awake
 * lays out each SlotBar, subscribes to its ready-stop and stop callbacks, and sets up the effect
 * manager. A round is SetSlotData with the result lists, then play to start the bars either one by
 * one on a frame delay or all at once in turbo, then Stop to halt them the same two ways. Each
 * bar's callbacks drive sounds, lights and effects, and once all have stopped m_funFinish gets
 * "BarSlotEnd"; StartRunLineEffect then runs the win lines, whose end arrives as "RunLineEnd".
 * Update ticks every bar each frame and steps the in-order start or stop.
 */
using UnityEngine;
using Nordatec;
using System.Collections.Generic;
using System;

namespace Ralmenia
{
    /// <summary>
    /// 管理 Slot 滾輪
    /// </summary>
    public class SlotMgr : MonoBehaviour
    {
        // Slot完全停止後回呼
        public delegate void FUNDEF_FinishEvent(string _state);
        public FUNDEF_FinishEvent m_funFinish = null;

        public delegate void FUNDEF_FinishStartInOrder();
        public FUNDEF_FinishStartInOrder m_funIconStartInOrder = null;

        [SerializeField]
        public List<SlotBar> m_listBarUnit = new List<SlotBar>();

        /// <summary>
        /// Per-column result lists set by SetSlotData; play overwrites them when targets are given,
        /// and onBarReadyStop and StartRunLineEffect read them.
        /// </summary>
        protected List<List<int>> m_listLineTarget = new List<List<int>>();


        // 滾輪當前狀態
        public enum enuSlotMgrStep
        {
            Idle,
            Start_InOrder,
            Stop_InOrder
        }
        public enuSlotMgrStep m_eSlotMgrStep = enuSlotMgrStep.Idle;

        public int m_BarOffsetPosY = -12;   //Icon的第一個位置
        private int m_IconWidth = 0;        //Icon的寬度
        private int m_IconHeight = 0;       //Icon的高度
        public int m_BarBetween;            //每條Bar間相距間距
        private float m_SlotOffset_Vertical = 0.0f;//滑內每個Unit上下偏移量

        public int m_iDelayPlay;            // 播放滾動的間隔
        public int m_iDelayStop;            // 停止滾動的間隔
        /// <summary>
        /// Shared by play, Update and Stop as both a flat index into the targets and the next bar
        /// to start or stop.
        /// </summary>
        private int m_iTargetIndex = 0;     // 第幾個單位
        private int m_iTickTime = 0;        // tick時間

        public bool m_bAutoAdjust = false;

        #region--------Effect--------
        public SlotEffectMgr m_SlotEffectMgr = null;
        #endregion

        protected bool m_bTargetFlag = false;		// 命中用的旗標
        protected int m_iDoneCount = 0;             // 已經停止旋轉的滾輪數量
        /// <summary>
        /// Counts bars that reported ready-stop this spin; it picks the roll sound and light for
        /// each and wraps to 0 after the last bar.
        /// </summary>
        protected int m_iDoneReadyCount = 0;

        public UIButton m_btnPull = null;

        int index_i = 0;
        int index_x = 0;

        private AudioSource m_ASRoll = null;

        void Awake()
        {
            Vector3 vecPos = Vector3.zero;

            // Layout uses the first bar's size for every column, so the list must not be empty.
            m_IconWidth = m_listBarUnit[0].m_iWidth;
            m_IconHeight = m_listBarUnit[0].m_iHeight;

            // 依照寬度與間距（可自訂）來排列各項單位
            for (index_i = 0; index_i < m_listBarUnit.Count; index_i++)
            {
                vecPos.y = m_listBarUnit[index_i].transform.localPosition.y;

                m_listBarUnit[index_i].init(index_i);
                if (m_bAutoAdjust)
                {
                    // With auto adjust, width 200 and gap 10, bars sit at x = -190, 10 and 210,
                    // all at y = m_BarOffsetPosY + height.
                    vecPos.x = (-m_IconWidth + m_IconWidth * index_i + m_BarBetween);
                    vecPos.y = (m_BarOffsetPosY + m_IconHeight);
                    m_listBarUnit[index_i].transform.localPosition = vecPos;
                }
                m_listBarUnit[index_i].m_funOnReadyFinish = onBarReadyStop;
                m_listBarUnit[index_i].m_funOnFinish = onBarStop;
            }
            // The effect columns take their vertical offset from the first bar after any auto
            // adjustment.
            m_SlotOffset_Vertical = m_listBarUnit[0].transform.localPosition.y;
            m_SlotEffectMgr.Init(m_listBarUnit.Count, m_IconWidth, m_IconHeight, m_BarBetween, m_SlotOffset_Vertical);
            m_SlotEffectMgr.m_SlotEffectEnd = new SlotEffectMgr.m_delegate(onSlotEffectEnd);
            m_SlotEffectMgr.m_EffectCloseIcon = new SlotEffectMgr.m_delegate_efMgrData(onEffectCloseIcon);
        }

        void Update()
        {
            for (index_i = 0; index_i < m_listBarUnit.Count; index_i++)
            {
                m_listBarUnit[index_i].tick();
            }

            switch (m_eSlotMgrStep)
            {
                case enuSlotMgrStep.Idle:
                    break;

                case enuSlotMgrStep.Start_InOrder:
                    {
                        ++m_iTickTime;
                        // The counter is incremented before the check, so a delay of n starts a
                        // bar every n frames; a delay below 1 is never matched and no bar starts.
                        if (m_iTickTime == m_iDelayPlay)
                        {
                            m_iTickTime = 0;
                            if (m_bTargetFlag)
                            {
                                // With targets, bar i spins toward the list at
                                // m_listLineTarget[i].
                                m_listBarUnit[m_iTargetIndex].setRun(m_listLineTarget[m_iTargetIndex]);
                            }
                            else
                            {
                                m_listBarUnit[m_iTargetIndex].setRun();
                            }
                            ++m_iTargetIndex;
                            // After the last bar has started, m_funIconStartInOrder is raised once
                            // and the step returns to Idle.
                            if (m_iTargetIndex >= m_listBarUnit.Count)
                            {
                                m_eSlotMgrStep = enuSlotMgrStep.Idle;
                                if (m_funIconStartInOrder != null)
                                    m_funIconStartInOrder();
                            }
                        }
                    }
                    break;


                case enuSlotMgrStep.Stop_InOrder:
                    {
                        ++m_iTickTime;
                        if (m_iTickTime == m_iDelayStop)
                        {
                            m_iTickTime = 0;
                            m_listBarUnit[m_iTargetIndex].setStop();
                            ++m_iTargetIndex;
                            // Counting continues from the bar Stop already halted, so Update stops
                            // bars 1 onward and resets the index after the last.
                            if (m_iTargetIndex == m_listBarUnit.Count)
                            {
                                m_iTargetIndex = 0;
                                m_eSlotMgrStep = enuSlotMgrStep.Idle;
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// 啟動方法(是否為直接回傳結果)
        /// </summary>
        /// <param name="_isTurbo">是否為直接回傳結果</param>
        /// <param name="aryITarget">命中目標</param>
        public void play(bool _isTurbo, int[] aryITarget = null)
        {
            // aryITarget is read column by column, through each column's list in order: with three
            // columns of three, values 0 to 2 fill column 0. It must hold at least as many values
            // as the lists have together.
            if (aryITarget != null)
            {
                m_iTargetIndex = 0;
                for (index_i = 0; index_i < m_listLineTarget.Count; ++index_i)
                {
                    for (index_x = 0; index_x < m_listLineTarget[index_i].Count; ++index_x)
                    {
                        m_listLineTarget[index_i][index_x] = aryITarget[m_iTargetIndex];
                        ++m_iTargetIndex;
                    }
                }

                m_bTargetFlag = true;
            }
            else
            {
                m_bTargetFlag = false;
            }

            // Index, timer and both done counters restart so the callbacks count this spin from
            // zero.
            m_iTargetIndex = 0;
            m_iTickTime = 0;
            m_iDoneCount = 0;
            m_iDoneReadyCount = 0;
            // The roll sound is kept so onBarReadyStop can stop it.
            m_ASRoll = GameMain.GetInstance.m_SoundMgr.PlaySound_Get(SoundMgr.Index_NGRoll01);
            if (!_isTurbo)
            {
                m_eSlotMgrStep = enuSlotMgrStep.Start_InOrder;
            }
            else
            {
                // In turbo every bar starts this frame and the start-in-order callback fires
                // before them; only the last bar gets the default second argument, the others pass
                // false.
                if (m_funIconStartInOrder != null)
                        m_funIconStartInOrder();

                if (m_bTargetFlag)
                {
                    for (index_i = 0; index_i < m_listBarUnit.Count; ++index_i)
                    {
                        if (index_i == m_listBarUnit.Count - 1)
                        {
                            m_listBarUnit[index_i].setRun(m_listLineTarget[index_i]);
                        }
                        else
                        {
                            m_listBarUnit[index_i].setRun(m_listLineTarget[index_i], false);
                        }
                    }
                }
                else
                {
                    for (index_i = 0; index_i < m_listBarUnit.Count; ++index_i)
                    {
                        if (index_i == m_listBarUnit.Count - 1)
                        {
                            m_listBarUnit[index_i].setRun();
                        }
                        else
                        {
                            m_listBarUnit[index_i].setRun(null, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 停止指定Slot
        /// </summary>
        /// <param name="index">要停止的Bar的index</param>
        public void stopLine(int index)
        {
            m_listBarUnit[index].setStop();
        }

        /// <summary>
        /// 立即瞬停
        /// </summary>
        public void allStop()
        {
            for (index_i = 0; index_i < m_listBarUnit.Count; ++index_i)
            {
                m_listBarUnit[index_i].setStop();
            }
        }

        /// <summary>
        /// 每個滾輪停止都會執行此方法
        /// </summary>
        public void onBarReadyStop()
        {
            // m_ASRoll must have been set by play first.
            m_ASRoll.Stop();
            // Outside turbo, or in forecast mode, the first two ready stops switch to the next
            // roll sound; later stops leave it silent.
            if (!GameMain.GetInstance.GetIsTurbo() || GameMain.GetInstance.GetIsForecastMode())
            {
                if (m_iDoneReadyCount == 0)
                {
                    m_ASRoll = GameMain.GetInstance.m_SoundMgr.PlaySound_Get(SoundMgr.Index_NGRoll02);
                }
                else if (m_iDoneReadyCount == 1)
                {
                    m_ASRoll = GameMain.GetInstance.m_SoundMgr.PlaySound_Get(SoundMgr.Index_NGRoll03);
                }
            }
            GameMain.GetInstance.m_EffectMgr.SetLight(m_iDoneReadyCount);
            // Element 1 of the stopping column's list decides the purple line: 9 triggers it on
            // any column except the third when bonus icons 0 and 1 are both present, in which case
            // 10 triggers it there instead.
            if ((m_listLineTarget[m_iDoneReadyCount][1] == 9 && (m_iDoneReadyCount != 2 || !GameMain.GetInstance.m_GameData.GetHasBonusIcon(0) || !GameMain.GetInstance.m_GameData.GetHasBonusIcon(1))) 
                || (m_iDoneReadyCount == 2 && m_listLineTarget[m_iDoneReadyCount][1] == 10 && GameMain.GetInstance.m_GameData.GetHasBonusIcon(0) && GameMain.GetInstance.m_GameData.GetHasBonusIcon(1)))
            {
                GameMain.GetInstance.m_EffectMgr.SetPurpleLineScore();
            }
            // Wraps to 0 after the last bar so the next spin starts the sequence at column 0.
            ++m_iDoneReadyCount;
            if (m_iDoneReadyCount == m_listBarUnit.Count)
            {
                m_iDoneReadyCount = 0;
            }
        }

        /// <summary>
        /// 每個滾輪停止都會執行此方法
        /// </summary>
        public void onBarStop()
        {
            GameMain.GetInstance.CheckSetLightForecastEffect(m_iDoneCount);
            // The second stop starts the looping purple effect and the third closes it.
            if (m_iDoneCount == 1)
            {
                GameMain.GetInstance.m_EffectMgr.SetPurpleLineScoreLoop();
            }
            else if(m_iDoneCount == 2)
            {
                GameMain.GetInstance.m_EffectMgr.ClosePurpleLineScoreLoop();
            }
            ++m_iDoneCount;
            // After the last bar the counter resets and m_funFinish receives "BarSlotEnd".
            if (m_iDoneCount == m_listBarUnit.Count)
            {
                m_iDoneCount = 0;
                if (m_funFinish != null)
                    m_funFinish("BarSlotEnd");
            }
        }

        /// <summary>
        /// 將每個滾輪轉到最後一行。
        /// 用在進入下一局遊戲時復原到最後狀態。
        /// </summary>
        public void setRandom()
        {
            // 起始化
            for (index_i = 0; index_i < m_listBarUnit.Count; ++index_i)
            {
                m_listBarUnit[index_i].setRandom();
            }
        }

        /// <summary>
        /// 停止
        /// </summary>
        /// <param name="_isTurbo">是否為turbo</param>
        public void Stop(bool _isTurbo)
        {
            // Turbo stops every bar in this frame.
            if (_isTurbo)
            {
                for (index_i = 0; index_i < m_listBarUnit.Count; ++index_i)
                {
                    //每個滾輪停止時都會執行 onBarStop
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
                //InOrder的停止，會在每個bar的m_aryLine長度不同的時後有所不同。
                m_iTickTime = 0;
                // The first bar stops at once; Update stops the rest, one every m_iDelayStop
                // frames.
                m_eSlotMgrStep = enuSlotMgrStep.Stop_InOrder;
                m_iTargetIndex = 0;
                m_listBarUnit[m_iTargetIndex].setStop();
                ++m_iTargetIndex;
            }
        }

        /// <summary>
        /// Sets icons cell by cell without touching the stored result lists; the outer list must
        /// not be longer than the bar list.
        /// </summary>
        public void SetSlotIcon(List<List<int>> _listSlotData)
        {
            for (index_i = 0; index_i < _listSlotData.Count; ++index_i)
            {
                for (index_x = 0; index_x < _listSlotData[index_i].Count; ++index_x)
                {
                    m_listBarUnit[index_i].SetUnitIcon(index_x, _listSlotData[index_i][index_x]);
                }
            }
        }

        /// <summary>
        /// 設定停止位置
        /// </summary>
        /// <param name="_listSlotData">要停止的列表</param>
        public void SetSlotData(List<List<int>> _listSlotData)
        {
            // The lists are kept by reference, so play's target writes change the caller's lists
            // too.
            m_listLineTarget = _listSlotData;
            for (index_i = 0; index_i < m_listBarUnit.Count; ++index_i)
            {
                m_listBarUnit[index_i].SetBarData(_listSlotData[index_i]);
            }
        }

        /// <summary>
        /// 重設 (重新開始時的準備工作）
        /// </summary>
        public void ResetSlotEffect(bool _ResetAll)
        {
            for (index_i = 0; index_i < m_listBarUnit.Count; ++index_i)
            {
                m_listBarUnit[index_i].ResetSlot();
            }
            // _ResetAll is passed on to the effect manager.
            m_SlotEffectMgr.ResetEffect(_ResetAll);
        }

        private void onSlotEffectEnd(string _state)
        {
            if(m_funFinish != null)
            {
                m_funFinish(_state);
            }
        }

        public void StartRunLineEffect(List<List<int>> _slotEffectData)
        {
            // Win lines are drawn against the result lists last given to SetSlotData.
            m_SlotEffectMgr.SetSlotRunLineEffect(m_listLineTarget, _slotEffectData);
        }

        private void onEffectCloseIcon(List<int> _BarData)
        {
            for (index_i = 0; index_i < _BarData.Count; index_i++)
            {
                // Positions use column * 3 + row, so position 5 hides row 2 of column 1.
                m_listBarUnit[_BarData[index_i] / 3].SetUnitAlpha(_BarData[index_i] % 3, 0.0f);
            }
        }

        #region 內殼操作方法
        public void SetBtnPullEnabled(bool _isEnabled)
        {
            m_btnPull.isEnabled = _isEnabled;
        }

        /// <summary>
        /// Plays the handle sound and shows the pull button pressed.
        /// </summary>
        public void SetBtnPullPress()
        {
            GameMain.GetInstance.m_SoundMgr.PlaySound(SoundMgr.Index_NGHandle);
            m_btnPull.SetState(UIButtonColor.State.Pressed, false);
        }

        public void SetBtnPullDisabled()
        {
            m_btnPull.SetState(UIButtonColor.State.Normal, false);
        }
        #endregion
    }
}

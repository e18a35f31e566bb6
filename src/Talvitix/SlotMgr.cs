/*
 * Runs the reels. init lays out the SlotBar list, wires their ready, stop and run reports, and
 * sets up the SlotEffectMgr and the shortened clips on bars 0, 2 and 4. play and Stop start or
 * stop the bars one at a time through the Update state machine, m_iDelayPlay or m_iDelayStop
 * frames apart, while done-counters turn a full set of bar reports into one m_funFinish call.
 * StartRunLineEffect hands the win data to the effect manager, dims every losing cell and plays
 * the prize sound; Update restores the music volume once that sound ends.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Talvitix
{
    public class SlotMgr : MonoBehaviour
    {
        public delegate void FUNDEF_FinishEvent(string _state);
        public delegate void FUNDEF_FinishStartInOrder();

        public enum enuSlotMgrStep
        {
            Idle = 0,
            Start_InOrder,                  // 전체 연출
            Stop_InOrder,                 // 전체 연출 
        }

        /// <summary>
        /// This is the bar y used when the rock clip is off; m_RockBarOffsetPosY is the y used when
        /// it is on. The end checks in DoBarClipAnim need the rock y to lie below this one, as 112
        /// does below 174.
        /// </summary>
        public int m_BarOffsetPosY = 174;
        public int m_RockBarOffsetPosY = 112;

        public FUNDEF_FinishEvent m_funFinish;
        public FUNDEF_FinishStartInOrder m_funIconStartInOrder;
        
        public List<UIPanel> m_listBarClip = new List<UIPanel>();
        public List<SlotBar> m_listBarUnit = new List<SlotBar>();
        public int m_iDelayPlay = 10; // 릴 시작시 딜레이
        public int m_iDelayStop = 10; // 정지시 딜레이

        public enuSlotMgrStep m_eSlotMgrStep = enuSlotMgrStep.Idle; // 스톱 현황

        int m_IconWidth, m_IconHeight;
        public int m_BarBetween;    //릴간격
        float m_SlotOffset_Vertical, m_SlotOffset2_Vertical;
        public bool m_bAutoAdjust;
        public SlotEffectMgr m_SlotEffectMgr;

        int m_iTargetIndex;    // 연출중인 라인 Index check 
        int m_iTickTime; // Tick time
        protected bool m_bTargetFlag; // 스톱 타겟 유무

        /// <summary>
        /// Holds the per-bar target icons. SetSlotData stores the caller's list itself, and play
        /// overwrites its entries in place from a flat array.
        /// </summary>
        protected List<List<int>> m_listLineTarget = new List<List<int>>();
        protected int m_iDoneCount = 0;
        protected int m_iDoneReadyCount = 0;
        protected int m_iDoneRunCount = 0;
        bool m_isTurbo = false;


        private List<List<int>> m_listSlotSetColorData = new List<List<int>>();

        int index_i, index_x;
        int cnt;
        bool isPlayStopSound = false;

        AudioSource m_ASRoll;
        AudioSource m_ASPrize;
        bool m_isPlayPrizeSound = false;

        /// <summary>
        /// Slots 0 to 2 stand for bars 0, 2 and 4 (bar index / 2). State 0 is idle, 1 shrinks the
        /// clip toward the rock layout and 2 grows it back.
        /// </summary>
        private int[] m_iBarClipAnimState = new int[3];
        private Vector4[] m_vBarClipBaseRegion = new Vector4[3] { new Vector4(), new Vector4(), new Vector4() };
        private Vector3[] m_vBarClipPos = new Vector3[3] { new Vector3(), new Vector3(), new Vector3() };
        private float[] m_fBarClipVelocity = new float[3];
        private float[] m_fBarClipPosVelocity = new float[3];

        public float m_fBarClipTime = 0.2f;

        private Vector4 tempBarClipBaseRegion = Vector4.zero;
        private Vector3 tempBarClipPos = Vector3.zero;

        /// <summary>
        /// Names the bar that is started or stopped in the same frame as the bar before it, without
        /// a stop sound; -1 means none.
        /// </summary>
        public int m_iMaskIdx = -1;

        public void init()
        {
            Vector3 temppos = Vector3.zero;

            // Icon size comes from bar 0 and bar 1 is read below, so at least two bars are needed.
            // The rock calls at the end also need bars and clips 0 to 4, or they log an error and
            // return.
            m_IconWidth = m_listBarUnit[0].m_iWidth;
            m_IconHeight = m_listBarUnit[0].m_iHeight;
            for (index_i = 0; index_i < m_listBarUnit.Count; index_i++)
            {
                temppos.y = m_listBarUnit[index_i].transform.localPosition.y;
                m_listBarUnit[index_i].init(index_i);

                // Auto layout centres the bars with the same integer division as
                // SlotEffectMgr.Init, so the effect bars line up with the reels.
                if (m_bAutoAdjust == true)
                {
                    temppos.x = (m_IconWidth + m_BarBetween) * (index_i - ((m_listBarUnit.Count - 1) / 2));
                    temppos.y = m_BarOffsetPosY;
                    m_listBarUnit[index_i].transform.localPosition = temppos;
                }

                m_listBarUnit[index_i].m_funOnReadyFinish = new SlotBar.VoidDelegate(onBarReadyStop);
                m_listBarUnit[index_i].m_funOnFinish = new SlotBar.VoidDelegate(onBarStop);
                m_listBarUnit[index_i].m_funOnRunFinish = new SlotBar.VoidDelegate(onBarRun);
            }
            // The offsets are read after layout so the effect bars match the reels. The effect
            // manager must be initialised before the rock calls below, because those calls move
            // effect bars through SetEffectBarPos.
            m_SlotOffset_Vertical = m_listBarUnit[0].transform.localPosition.y;
            m_SlotOffset2_Vertical = m_listBarUnit[1].transform.localPosition.y;
            m_SlotEffectMgr.Init(m_listBarUnit.Count, m_IconWidth, m_IconHeight, m_BarBetween, m_SlotOffset_Vertical, m_SlotOffset2_Vertical);
            m_SlotEffectMgr.m_SlotEffectEnd = new SlotEffectMgr.m_delegate(onSlotEffectEnd);
            m_SlotEffectMgr.m_EffectCloseIcon = new SlotEffectMgr.m_delegate_efMgrData(onEffectCloseIcon);

            SetRockBarClipEnabled(0, true, false);
            SetRockBarClipEnabled(2, true, false);
            SetRockBarClipEnabled(4, true, false);
        }

        void Update()
        {
            // The clip animation and the prize-sound check run before the bars tick and before the
            // state machine steps.
            DoBarClipAnim();

            // Music was lowered to 0.5 in StartRunLineEffect. It goes back to 1 on the first frame
            // the prize source is no longer playing.
            if (m_isPlayPrizeSound == true)
            {
                if (m_ASPrize != null && !m_ASPrize.isPlaying)
                {
                    GameMain.GetInstance.m_SoundMgr.SetMusicVolByPrize(GameMain.GetInstance.GetIsPlayedFreeGame(), 1f);
                    m_isPlayPrizeSound = false;
                }
            }

            for (index_i = 0; index_i < m_listBarUnit.Count; index_i++)
            {
                m_listBarUnit[index_i].tick();
            }

            switch (m_eSlotMgrStep)
            {
                case enuSlotMgrStep.Idle:
                    break;
                case enuSlotMgrStep.Start_InOrder:
                    m_iTickTime++;

                    // play presets m_iTickTime to the delay, so the first bar starts on the first
                    // Update and each later bar starts m_iDelayPlay frames after the one before.
                    if (m_iTickTime >= m_iDelayPlay)
                    {
                        m_iTickTime = 0;

                        // In turbo mode only bar 0 gets a stop sound; otherwise every bar except
                        // the masked one does.
                        if (m_isTurbo)
                        {
                            if (m_iTargetIndex == 0)
                            {
                                isPlayStopSound = true;
                            }
                            else
                            {
                                isPlayStopSound = false;
                            }
                        }
                        else
                        {
                            if (m_iMaskIdx == m_iTargetIndex)
                            {
                                isPlayStopSound = false;
                            }
                            else
                            {
                                isPlayStopSound = true;
                            }
                        }

                        if (m_bTargetFlag == true)
                        {
                            m_listBarUnit[m_iTargetIndex].setRun(m_listLineTarget[m_iTargetIndex], isPlayStopSound);
                        }
                        else
                        {
                            m_listBarUnit[m_iTargetIndex].setRun(null, isPlayStopSound);
                        }
                        m_iTargetIndex++;

                        // The masked bar starts in the same frame as the bar before it, so with
                        // mask 2, bars 1 and 2 start together.
                        if (m_iMaskIdx == m_iTargetIndex)
                        {
                            if (m_bTargetFlag == true)
                            {
                                m_listBarUnit[m_iTargetIndex].setRun(m_listLineTarget[m_iTargetIndex], false);
                            }
                            else
                            {
                                m_listBarUnit[m_iTargetIndex].setRun(null, false);
                            }
                            m_iTargetIndex++;
                        }
                        
                        // Once every bar has started, the step returns to Idle and
                        // m_funIconStartInOrder fires once.
                        if (m_iTargetIndex >= m_listBarUnit.Count)
                        {
                            m_eSlotMgrStep = enuSlotMgrStep.Idle;

                            if (m_funIconStartInOrder != null)
                            {
                                m_funIconStartInOrder();
                            }
                        }
                    }
                    break;
                case enuSlotMgrStep.Stop_InOrder:
                    m_iTickTime++;

                    if (m_iTickTime >= m_iDelayStop)
                    {
                        m_iTickTime = 0;

                        // Stop() has already stopped bar 0, so this continues from bar 1. The
                        // target index goes back to 0 when the last bar is stopped.
                        m_listBarUnit[m_iTargetIndex].setStop();
                        m_iTargetIndex++;

                        if (m_iMaskIdx == m_iTargetIndex)
                        {
                            m_listBarUnit[m_iTargetIndex].setStop();
                            m_iTargetIndex++;
                        }

                        if (m_iTargetIndex >= m_listBarUnit.Count)
                        {
                            m_iTargetIndex = 0;
                            m_eSlotMgrStep = enuSlotMgrStep.Idle;
                        }
                    }
                    break;
            }
        }

        public void play(bool _isTurbo, int[] aryITarget, int _iMaskIdx = -1)
        {
            m_iMaskIdx = _iMaskIdx;
            m_isTurbo = _isTurbo;

            // aryITarget is read in bar-major order, following the sizes of m_listLineTarget. With
            // four icons per bar, entries 0-3 fill bar 0 and 4-7 fill bar 1, so the array must
            // hold at least that many values. With null, the bars spin without targets.
            if (aryITarget != null)
            {
                m_iTargetIndex = 0;
                for (index_i = 0; index_i < m_listLineTarget.Count; index_i++)
                {
                    for (index_x = 0; index_x < m_listLineTarget[index_i].Count; index_x++)
                    {
                        m_listLineTarget[index_i][index_x] = aryITarget[m_iTargetIndex];
                        m_iTargetIndex++;
                    }
                }
                m_bTargetFlag = true;
            }
            else
            {
                m_bTargetFlag = false;
            }

            // m_iTargetIndex served as a flat array index above; here it is reset to mean the next
            // bar to start.
            m_iTargetIndex = 0;

            m_iTickTime = m_iDelayPlay;
            m_iDoneCount = 0;
            m_iDoneReadyCount = 0;
            m_iDoneRunCount = 0;
            // The roll sound handle is kept so onBarReadyStop can stop it once every bar is ready.
            m_ASRoll = GameMain.GetInstance.m_SoundMgr.PlaySound_Get(SoundMgr.Index_NGRoll, 0.4f);

            m_eSlotMgrStep = enuSlotMgrStep.Start_InOrder;
        }

        public void stopLine(int index)
        {
            m_listBarUnit[index].setStop();
        }

        public void allStop()
        {
            for (index_i = 0; index_i < m_listBarUnit.Count; index_i++)
            {
                m_listBarUnit[index_i].setStop();
            }
        }

        public void onBarReadyStop()
        {
            m_iDoneReadyCount++;
            if (m_iDoneReadyCount == m_listBarUnit.Count)
            {
                // Unity's object test is false for a null or destroyed AudioSource.
                if (m_ASRoll)
                {
                    m_ASRoll.Stop();
                }
                // Each counter resets when it reaches the bar count, so every full set of reports
                // gives one result and the next set can be counted.
                m_iDoneReadyCount = 0;
            }
        }

        public void onBarStop()
        {
            m_iDoneCount++;
            if (m_iDoneCount == m_listBarUnit.Count)
            {
                m_iDoneCount = 0;

                if (m_funFinish != null)
                {
                    m_funFinish("BarSlotEnd");
                }
            }
        }

        public void onBarRun()
        {
            m_iDoneRunCount++;
            if (m_iDoneRunCount == m_listBarUnit.Count)
            {
                m_iDoneRunCount = 0;
                if (m_funFinish != null)
                {
                    m_funFinish("BarSlotRun");
                }
            }
        }

        public void setRandom()
        {
            for (index_i = 0; index_i < m_listBarUnit.Count; index_i++)
            {
                m_listBarUnit[index_i].setRandom();
            }
        }

        public void Stop(bool _isTurbo)
        {
            m_isTurbo = _isTurbo;

            // Turbo stops every bar in this call. Otherwise bar 0 stops now and Update stops the
            // rest in order.
            if (_isTurbo)
            {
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
                m_iTickTime = 0;
                m_eSlotMgrStep = enuSlotMgrStep.Stop_InOrder;
                m_iTargetIndex = 0;
                m_listBarUnit[m_iTargetIndex].setStop();
                m_iTargetIndex++;
            }
        }

        public void SetSlotIcon(List<List<int>> _listSlotData)
        {
            for (index_i = 0; index_i < _listSlotData.Count; index_i++)
            {
                for (index_x = 0; index_x < _listSlotData[index_i].Count; index_x++)
                {
                    m_listBarUnit[index_i].SetUnitIcon(index_x, _listSlotData[index_i][index_x]);
                }
            }
        }

        public void SetSlotWildIcon(int _iIdx, bool _isWildB)
        {
            m_listBarUnit[_iIdx].SetWildIcon(_isWildB);
        }

        public void SetSlotData(List<List<int>> _listSlotData)
        {
            // The caller's list is kept by reference and later passed to the effect manager as the
            // reel layout. It needs at least one entry per bar.
            m_listLineTarget = _listSlotData;
            for (index_i = 0; index_i < m_listBarUnit.Count; index_i++)
            {
                m_listBarUnit[index_i].SetBarData(_listSlotData[index_i]);
            }
        }

        public void ResetSlotEffect(bool _isNowReset)
        {
            for (index_i = 0; index_i < m_listBarUnit.Count; index_i++)
            {
                m_listBarUnit[index_i].ResetSlot(_isNowReset);
            }

            m_SlotEffectMgr.ResetEffect();
        }

        void onSlotEffectEnd(string _state)
        {
            if (m_funFinish != null)
            {
                m_funFinish(_state);
            }
        }

        public void StartRunLineEffect(List<int> _slotEffectData, int _iRound, int _iBetMoney)
        {
            if (_slotEffectData.Count == 0)
            {
                Debug.LogError(" _slotEffectData.Count is 0 !!");
                return;
            }
            m_SlotEffectMgr.SetSlotRunLineEffect(m_listLineTarget, _slotEffectData, _iRound);

            m_listSlotSetColorData.Clear();
            m_listSlotSetColorData.Add(new List<int>());
            m_listSlotSetColorData.Add(new List<int>());
            m_listSlotSetColorData.Add(new List<int>());
            m_listSlotSetColorData.Add(new List<int>());
            m_listSlotSetColorData.Add(new List<int>());

            // 반짝이는 아이콘외에는 모두 어둡게 표시.
            // 어둡게 표시하는 아이콘 번호 m_listSlotSetColorData
            index_x = 7;
            // Cells 0 to 19 (five bars of four rows) are walked once while index_x walks the
            // winning positions from entry 7. A cell that matches the next position stays lit and
            // all others are dimmed. Positions must therefore be ascending: {1, 5, 9} dims rows 0,
            // 2 and 3 of bars 0 to 2 and all rows of bars 3 and 4, but {5, 1} would leave cell 1
            // dimmed.
            for (index_i = 0; index_i < 20; index_i++)
            {
                if (index_x < _slotEffectData.Count)
                {
                    if (_slotEffectData[index_x] == index_i)
                    {
                        index_x++;
                        continue;
                    }
                }
                m_listSlotSetColorData[index_i / 4].Add(index_i % 4);
            }
            for (index_i = 0; index_i < m_listSlotSetColorData.Count; index_i++)
            {
                m_listBarUnit[index_i].SetIconColorStep(m_listSlotSetColorData[index_i]);
            }

            // SetGoldFrameMarkColor is called for frame 0 unless it has a wild line, with the flag
            // true from round 3. Frame 1 is only checked after round 2.
            if (!GameMain.GetInstance.m_GameData.GetGoldFrameHasWildLine(_iRound, 0))
            {
                GameMain.GetInstance.m_EffectMgr.SetGoldFrameMarkColor(_iRound >= 3, 0);
			}
            if (_iRound > 2)
            {
                if (!GameMain.GetInstance.m_GameData.GetGoldFrameHasWildLine(_iRound, 1))
				{
                    GameMain.GetInstance.m_EffectMgr.SetGoldFrameMarkColor(true, 1);
				}
            }
            bool _isPlayBigWin = false;
            // 베팅금의 10배 이상이면 빅윈.
            if (_slotEffectData[0] >= _iBetMoney * 10)
            {
                _isPlayBigWin = true;
            }
            GameMain.GetInstance.m_SoundMgr.SetMusicVolByPrize(GameMain.GetInstance.GetIsPlayedFreeGame(), 0.5f);
            m_ASPrize = GameMain.GetInstance.m_SoundMgr.PlaySound_Get((_isPlayBigWin) ? SoundMgr.Index_NGPrize02 : SoundMgr.Index_NGPrize01, 0f);
            m_isPlayPrizeSound = true;
        }

        /// <summary>
        /// Hides each winning cell (bar = pos / 4, row = pos % 4) once every effect bar has reported
        /// CloseSlotIcon.
        /// </summary>
        void onEffectCloseIcon(List<int> _BarData)
        {
            for (index_i = 0; index_i < _BarData.Count; index_i++)
            {
                m_listBarUnit[_BarData[index_i] / 4].SetUnitAlpha(_BarData[index_i] % 4, 0f);
            }
        }

        public int GetIconWidht()
        {
            return m_IconWidth;
        }


        public void ShowIconBar( int _iIdx, bool _isEnabled, bool _isRandomIcon = false )
        {
            if(_iIdx < m_listBarClip.Count)
            {
                // Only the clip's alpha changes. Randomising still runs when _iIdx has no clip, so
                // _iIdx must be a valid bar index.
                m_listBarClip[_iIdx].alpha = ( _isEnabled == true ) ? 1f : 0f;
            }

            if( _isRandomIcon == true )
            {
                m_listBarUnit[_iIdx].setRandom();
            }
        }

        private void InitRockBar()
        {
            SetRockBarClipEnabled(0, true, false);
            SetRockBarClipEnabled(2, true, false);
            SetRockBarClipEnabled(4, true, false);

            GameMain.GetInstance.m_EffectMgr.PlayRockAnim(0, SpriteAnim.enuAnimStep.Idle);
            GameMain.GetInstance.m_EffectMgr.PlayRockAnim(2, SpriteAnim.enuAnimStep.Idle);
            GameMain.GetInstance.m_EffectMgr.PlayRockAnim(4, SpriteAnim.enuAnimStep.Idle);
        }

        public void SetRockBarClipEnabled( int _iIdx, bool _bIsEnabled = true, bool _isAnimShow = false )
        {
            if( _iIdx >= m_listBarClip.Count || _iIdx >= m_listBarUnit.Count )
            {
                Debug.LogError("SetRockBarClipEnabled() _iIdx is over index ");
                return;
            }

            Vector3 vLocalPos = m_listBarUnit[_iIdx].transform.localPosition;
            Vector2 cliOffset = m_listBarClip[_iIdx].clipOffset;
            Vector4 baseClipRegion = m_listBarClip[_iIdx].baseClipRegion;
            if ( _bIsEnabled == true )
            {
                vLocalPos.y = m_RockBarOffsetPosY;
                cliOffset.y = -7;
                // The rock layout drops one row and moves the bar to m_RockBarOffsetPosY. With
                // icon height 100 and four units, the clip is 300 high instead of 400.
                baseClipRegion.w = m_IconHeight * ( m_listBarUnit[_iIdx].m_iUnitConut - 1 );
            }
            else
            {
                vLocalPos.y = m_BarOffsetPosY;
                cliOffset.y = -6;
                baseClipRegion.w = m_IconHeight * m_listBarUnit[_iIdx].m_iUnitConut;
            }

            // The clip offset is applied at once, even when the height and position are animated.
            m_listBarClip[_iIdx].clipOffset = cliOffset;

            if(_isAnimShow == true)
            {
                // Animated changes are stored in slot _iIdx / 2, and DoBarClipAnim applies each
                // slot to bar slot * 2, so only bars 0, 2 and 4 animate as requested.
                index_x = _iIdx / 2;
                m_iBarClipAnimState[index_x] = (_bIsEnabled == true ) ? 1 : 2;
                this.m_vBarClipBaseRegion[index_x] = baseClipRegion;
                this.m_vBarClipPos[index_x] = vLocalPos;
                this.m_fBarClipVelocity[index_x] = 0;
                this.m_fBarClipPosVelocity[index_x] = 0;
            }
            else
            {
                m_listBarUnit[_iIdx].transform.localPosition = vLocalPos;
                m_listBarClip[_iIdx].baseClipRegion = baseClipRegion;
            }

            // The effect bar jumps to the final position at once, even when the reel animates
            // there.
            m_SlotEffectMgr.SetEffectBarPos(_iIdx, vLocalPos);
        }

        public void DoBarClipAnim()
        {
            for(index_i = 0; index_i < this.m_iBarClipAnimState.Length; index_i++)
            {
                index_x = index_i * 2;
                if(this.m_iBarClipAnimState[index_i] > 0)
                {
                    tempBarClipBaseRegion = m_listBarClip[index_x].baseClipRegion;
                    tempBarClipPos = m_listBarUnit[index_x].transform.localPosition;

                    // SmoothDamp eases the height and y toward their targets in roughly
                    // m_fBarClipTime seconds. It keeps velocity in the per-slot arrays, which were
                    // zeroed when the animation was set up.
                    tempBarClipBaseRegion.w = Mathf.SmoothDamp(tempBarClipBaseRegion.w, this.m_vBarClipBaseRegion[index_i].w, ref this.m_fBarClipVelocity[index_i], m_fBarClipTime);
                    tempBarClipPos.y = Mathf.SmoothDamp(tempBarClipPos.y, this.m_vBarClipPos[index_i].y, ref this.m_fBarClipPosVelocity[index_i], m_fBarClipTime);

                    m_listBarClip[index_x].baseClipRegion = tempBarClipBaseRegion;
                    m_listBarUnit[index_x].transform.localPosition = tempBarClipPos;

                    // Shrinking moves y down, so it ends when the floored y equals the target
                    // (112.4 floors to 112). Growing moves y up and ends when the ceiling reaches
                    // the target. Both cases then snap to the exact values.
                    if (this.m_iBarClipAnimState[index_i] == 1)
                    {
                        if (Mathf.Floor(tempBarClipPos.y) == this.m_vBarClipPos[index_i].y)
                        {
                            this.m_iBarClipAnimState[index_i] = 0;
                            m_listBarClip[index_x].baseClipRegion = this.m_vBarClipBaseRegion[index_i];
                            m_listBarUnit[index_x].transform.localPosition = this.m_vBarClipPos[index_i];
                        }
                    }
                    else if (this.m_iBarClipAnimState[index_i] == 2)
                    {
                        if (Mathf.Ceil(tempBarClipPos.y) >= this.m_vBarClipPos[index_i].y)
                        {
                            this.m_iBarClipAnimState[index_i] = 0;
                            m_listBarClip[index_x].baseClipRegion = this.m_vBarClipBaseRegion[index_i];
                            m_listBarUnit[index_x].transform.localPosition = this.m_vBarClipPos[index_i];
                        }
                    }
                }
            } 
        }
    }
}

/*
 * Drives the per-cell background effects of a grid of BGEffectUnit objects and reports milestones
 * back through the m_BGEffectMgrEnd string callback. StartIconWin dims cells and starts win
 * animations on the winning ones. It sends "CloseSlotIcon" at once, then Update counts 30 frames
 * in WinStopDelay before sending "OnWinIconAnimEnd". StartLockUnitFrame starts a lock animation on
 * every cell listed in m_LockPosData. Each cell calls back "UnitLockEnd", and once all have done
 * so a 15-frame StartLockFrame_Delay ends with "OnLockAnimEnd". SetLockPosData must come before
 * StartLockUnitFrame and CloseLockFrameAnim, whose five-frame lock-frame fade runs in Update
 * alongside whichever step is active.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Peldetix
{
    public class BGEffectMgr : MonoBehaviour
    {
        /// <summary>
        /// Update acts only on WinStopDelay and StartLockFrame_Delay; Idle does nothing, and the
        /// lock-frame fade runs whatever the step is.
        /// </summary>
        public enum enuBGEffectStep
        {
            Idle,
            WinStopDelay,
            StartLockFrame_Delay,
        }

        public delegate void m_delegate(string _state); //呼叫Mgr 回傳
        /// <summary>
        /// Set by the owner; every string this class sends (CloseSlotIcon, OnWinIconAnimEnd,
        /// OnLockAnimEnd) is skipped while it is null.
        /// </summary>
        public m_delegate m_BGEffectMgrEnd;

        public enuBGEffectStep m_eBGEffectStep;

        //Param
        public BGEffectUnit[] m_BGEffectUnit;
        /// <summary>
        /// Holds indices into m_BGEffectUnit, not icon numbers.
        /// </summary>
        public List<int> m_LockPosData; //進自由遊戲後，鎖定的ICON

        /// <summary>
        /// Set by CloseLockFrameAnim and cleared by Update after the fifth fade frame.
        /// </summary>
        private bool m_FadeOutLockFrame = false;
        /// <summary>
        /// Captured by StartIconWin and read only at frame 15 of WinStopDelay.
        /// </summary>
        private bool m_isGetLife;

        void Start()
        {
            // Every unit reports to the same handler, which only counts "UnitLockEnd"; every array
            // entry must be non-null before Start runs.
            for (int i = 0; i < m_BGEffectUnit.Length; i++)
            {
                m_BGEffectUnit[i].m_BGEffectUnitEnd = OnBGEffectUnitEnd;
            }
        }

        /// <summary>
        /// m_AnimCount is the number of lock animations started and m_DoneCount the number
        /// finished; their equality moves the step on.
        /// </summary>
        private int m_DoneCount = 0;
        private int m_AnimCount = 0;

        /// <summary>
        /// Loop counter kept as a field and shared by every loop in this class, so none of these
        /// loops may run inside another.
        /// </summary>
        private int index_i;
        /// <summary>
        /// Frame counter shared by both timed steps; each entry into a step resets it to 0.
        /// </summary>
        private int m_Tick;
        private int m_Tick_FadeOutLockFrame;
        void Update()
        {
            switch (m_eBGEffectStep)
            {
                case enuBGEffectStep.WinStopDelay:
                    m_Tick++;
                    // Only frame 15 plays the life sound, and only when m_isGetLife is set; frame
                    // 30 below ends the step, so the whole delay is 30 Update frames.
                    if (m_Tick == 15) //有特效得生命
                    {
                        if (m_isGetLife)
                        {
                            // Round types above 1 always play sound 53; otherwise Random.Range(0,
                            // 10) gives 0–9, so 0–4 pick 53 and 5–9 pick 54, an even split.
                            if (GameMain.GetInstance.m_BonusMgr.GetNowRoundType() > 1)
                            {
                                GameMain.GetInstance.m_SoundMgr.PlaySound(53);
                            }
                            else
                            {
                                int jackp = UnityEngine.Random.Range(0, 10);
                                if (jackp < 5)
                                {
                                    GameMain.GetInstance.m_SoundMgr.PlaySound(53);
                                }
                                else
                                {
                                    GameMain.GetInstance.m_SoundMgr.PlaySound(54);
                                }
                            }
                        }
                    }
                    else if (m_Tick == 30) //延遲關icon 閃光 轉	
                    {
                        // Going back to Idle before the callback lets the owner start a new step
                        // from inside it without this step overwriting that choice.
                        m_Tick = 0;                                                            
                        m_eBGEffectStep = enuBGEffectStep.Idle;
                        if (m_BGEffectMgrEnd != null)
                        {
                            m_BGEffectMgrEnd("OnWinIconAnimEnd");
                        }
                    }
                    break;
                case enuBGEffectStep.StartLockFrame_Delay:
                    m_Tick++;
                    // Entered from OnBGEffectUnitEnd once every lock cell has reported, so this
                    // waits 15 frames after the last lock animation.
                    if (m_Tick >= 15)
                    {
                        m_Tick = 0;
                        m_eBGEffectStep = enuBGEffectStep.Idle;
                        Debug.Log("等待完成");
                        if (m_BGEffectMgrEnd != null)
                        {
                            m_BGEffectMgrEnd("OnLockAnimEnd");
                        }
                    }
                    break;
                default:
                    break;
            }

            //鎖免框自動淡出
            if (!m_FadeOutLockFrame)
            {
                return;
            }
            m_Tick_FadeOutLockFrame++;
            // Frames 1–4 give alpha 0.8, 0.6, 0.4 and 0.2; frame 5 takes the else branch, which
            // closes the frames instead of setting alpha 0.
            if (m_Tick_FadeOutLockFrame < 5)
            {
                for (index_i = 0; index_i < m_LockPosData.Count; index_i++)
                {
                    m_BGEffectUnit[m_LockPosData[index_i]].SetLockFrameAlpha(1f - (0.2f * m_Tick_FadeOutLockFrame));
                }
            }
            else
            {
                m_FadeOutLockFrame = false;
                m_Tick_FadeOutLockFrame = 0;
                for (index_i = 0; index_i < m_LockPosData.Count; index_i++)
                {
                    m_BGEffectUnit[m_LockPosData[index_i]].CloseLockFrame();
                }               
            }
        }
        /// <summary>
        /// Clears every unit's icons, frames and dim overlay; TaiChi is left as it is and has its
        /// own reset below.
        /// </summary>
        public void ResetBGEffectMgr()
        {
            for (index_i = 0; index_i < m_BGEffectUnit.Length; index_i++)
            {
                m_BGEffectUnit[index_i].ResetBGEffectUnit();
            }
        }
        public void ResetBGEffectTaiChi()
        {
            for (index_i = 0; index_i < m_BGEffectUnit.Length; index_i++)
            {
                m_BGEffectUnit[index_i].ResetTaiChi();
            }
        }
        public void FadeOutBGEffectTaiChi()
        {
            for (index_i = 0; index_i < m_BGEffectUnit.Length; index_i++)
            {
                m_BGEffectUnit[index_i].StartFadeOutTaiChi();
            }
        }
        public void SetLockPosData(List<int> _LockPosData)
        {
            // Stores the caller's list reference rather than a copy, so later changes to that list
            // show up here.
            m_LockPosData = _LockPosData;
        }
        /// <summary>
        /// m_AnimCount is fixed here from the list count; an empty list starts no unit, so no
        /// "UnitLockEnd" arrives and the step does not advance.
        /// </summary>
        public void StartLockUnitFrame()
        {
            m_DoneCount = 0;
            m_AnimCount = m_LockPosData.Count;
            Debug.Log("鎖定幾個: " + m_AnimCount);

            GameMain.GetInstance.m_SoundMgr.PlaySound(42);
            for (index_i = 0; index_i < m_AnimCount; index_i++)
            {
                m_BGEffectUnit[m_LockPosData[index_i]].StartLockUnit();
            }
        }
        public void CloseLockFrameAnim()
        {
            // An empty list leaves the flag off, so no fade starts and nothing is closed.
            if (m_LockPosData.Count > 0)
            {
                m_FadeOutLockFrame = true;
            }
            else
            {
                m_FadeOutLockFrame = false;
            }
        }
        public void StartIconWin(List<int> _WinData, bool _isGetLife)
        {
            // The first six units are always dimmed, so the array needs at least six entries;
            // winning cells are undimmed below.
            for (index_i = 0; index_i < 6; index_i++)
            {
                m_BGEffectUnit[index_i].SetBlack(true);
            }
            m_isGetLife = _isGetLife;
            // _WinData is read by cell position: entry i drives unit i, and -1 marks a cell that
            // stays dimmed.
            for (index_i = 0; index_i < _WinData.Count; index_i++)
            {
                if (_WinData[index_i] != -1)
                {
                    m_BGEffectUnit[index_i].SetBlack(false);
                    // Each entry packs the TaiChi type in its hundreds and the icon in its last
                    // digit: 205 gives icon 5 with type 2, 103 gives icon 3 with type 1, and 7 or
                    // 315 give type 0, meaning no TaiChi.
                    if ((_WinData[index_i] / 100 == 1))
                    {
                        m_BGEffectUnit[index_i].StartIconWin(_WinData[index_i] % 10, 1);
                    }
                    else if (_WinData[index_i] / 100 == 2)
                    {
                        m_BGEffectUnit[index_i].StartIconWin(_WinData[index_i] % 10, 2);
                    }
                    else
                    {
                        m_BGEffectUnit[index_i].StartIconWin(_WinData[index_i] % 10, 0);
                    }
                }
            }

            GameMain.GetInstance.m_SoundMgr.PlaySound(9);

            // CloseSlotIcon goes out before the delay starts; the end of the win display comes 30
            // frames later as OnWinIconAnimEnd.
            if (m_BGEffectMgrEnd != null)
            {
                m_BGEffectMgrEnd("CloseSlotIcon");
            }

            m_Tick = 0;
            m_eBGEffectStep = enuBGEffectStep.WinStopDelay;
        }
        /// <summary>
        /// Covers the same six cells that StartIconWin dims.
        /// </summary>
        public void SetIconBlack(bool _active)
        {
            for (index_i = 0; index_i < 6; index_i++)
            {
                m_BGEffectUnit[index_i].SetBlack(_active);
            }
        }

        private void OnBGEffectUnitEnd(string _state)
        {
            // Any other state string is ignored.
            switch (_state)
            {
                case "UnitLockEnd":
                    Debug.Log("Ion鎖定完成");
                    m_DoneCount++;
                    // The check is for equality, so reports beyond m_AnimCount do not restart the
                    // delay.
                    if (m_DoneCount == m_AnimCount)
                    {
                        Debug.Log("全部鎖定完成，進入等待");
                        GameMain.GetInstance.m_SoundMgr.PlayMusic(43, 9, false);

                        m_Tick = 0;
                        m_eBGEffectStep = enuBGEffectStep.StartLockFrame_Delay;
                    }
                    break;
            }
        }
    }
}

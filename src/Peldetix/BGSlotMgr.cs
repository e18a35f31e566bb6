/*
 * Drives a row of slot bars for the bonus board. Awake lays the bars out and routes each bar's end
 * callback to onBGBarStop. SetBGSlotData splits one round's integer list into locked positions,
 * unlocked positions and per-bar targets, and play starts every bar and arms the stop sequence.
 * Update ticks every bar each frame, then runs a small state machine: after a fixed delay it stops
 * the unlocked bars one at a time in ascending order, and the locked bars last. When every bar has
 * reported its end, m_BGSlotEnd is raised with "BGSlotRollEnd". SetBGSlotData must run before
 * play, because play reads the lock list it builds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Peldetix
{
	public class BGSlotMgr : MonoBehaviour
	{

        public delegate void m_delegate(String _state);
        /// <summary>
        /// Receives "BGSlotRollEnd" once every bar has stopped; if it is left unset, the event is
        /// skipped.
        /// </summary>
        public m_delegate m_BGSlotEnd;


        /// <summary>
        /// Stop sequence state; each step other than Idle counts frames in m_Tick before it acts.
        /// </summary>
        public enum enuBGSlotMgrStep
        {
            Idle,
            Stop_Delay,
            Stop_InOrder,
            Stop_Delay_LockIcon
        }
        public enuBGSlotMgrStep m_eBGSlotMgrStep;

        public List<BGSlotBar> m_listBarUnit = new List<BGSlotBar>();

        public int m_iUnitConut;
        public int m_IconWidth;
        public int m_IconHeight;
        public int m_BarBetween;
        public int m_SlotOffset_Horizontal;
        public int m_SlotOffset_Vertical;
        /// <summary>
        /// Position in m_listNoLockPos of the next unlocked bar to stop.
        /// </summary>
        int m_iAnimIndex = 0;
        public int m_iDelayStop;
        public int m_iDelayStop_LockIcon;
        /// <summary>
        /// Number of bars that have reported "BarSlotEnd" in the current spin.
        /// </summary>
        int m_iDoneCount = 0;
        /// <summary>
        /// Frame counter shared by all stop steps; it is reset to 0 at each transition, so each
        /// delay starts fresh.
        /// </summary>
        int m_Tick;


        int m_RanIcon;

        /// <summary>
        /// Filled by SetBGSlotData: one target value per bar, the unlocked bar indices in ascending
        /// order, and the locked bar indices sorted.
        /// </summary>
        List<int> m_listBGSlotTarget = new List<int>();
        List<int> m_listNoLockPos = new List<int>();
        List<int> m_listLockPos = new List<int>();
        /// <summary>
        /// Random icons handed out by GetLockRanIcon; play clears them, so each spin draws anew.
        /// </summary>
        List<int> m_listLockIcons = new List<int>();
        /// <summary>
        /// Lets play pass true as the second setRun argument to the first locked bar only.
        /// </summary>
        bool m_isLockPlaySound = false;

        private void Awake()
        {
            for (int i = 0; i < m_listBarUnit.Count; i++)
            {
                // Bars are spaced by icon width plus gap around a center index found with integer
                // division. With six bars, (6-1)/2 is 2, so the offsets run from -2 to 3 steps;
                // the fixed horizontal and vertical offsets are then added.
                m_listBarUnit[i].transform.localPosition = new Vector2((m_IconWidth + m_BarBetween) * (i - (m_listBarUnit.Count -1) / 2) + m_SlotOffset_Horizontal, m_SlotOffset_Vertical);
                m_listBarUnit[i].Init(this, m_iUnitConut, m_IconHeight);
                // Every bar reports to onBGBarStop, which counts the stops to detect the end of
                // the whole spin.
                m_listBarUnit[i].m_BGBarEnd = onBGBarStop;
            }
        }

        public void SetInit()
        {
            for (int i = 0; i < m_listBarUnit.Count; i++)
                m_listBarUnit[i].SetUnitIcon(0, 0);

            for (int i = 0; i < m_listBarUnit.Count; i++)
                m_listBarUnit[i].ReSetUnitTaiChi();
        }


        int bar;
		void Update ()
        {
			// Bars are ticked every frame in every state, Idle included.
			for(bar = 0; bar < m_listBarUnit.Count; bar++)
            {
                m_listBarUnit[bar].tick();
            }

            switch (m_eBGSlotMgrStep)
            {
                case enuBGSlotMgrStep.Idle:
                    break;
                case enuBGSlotMgrStep.Stop_Delay:
                    m_Tick++;
                    // A fixed 60-frame wait follows play before the first stop. If every bar is
                    // locked, the locked bars are all stopped at once and the sequence ends here.
                    if (m_Tick >= 60)
                    {
                        m_Tick = 0;
                        if (m_listNoLockPos.Count > 0)
                        {
                            m_iAnimIndex = 0;
                            Stop(m_listNoLockPos[m_iAnimIndex]);
                            m_iAnimIndex++;
                            m_eBGSlotMgrStep = enuBGSlotMgrStep.Stop_InOrder;
                        }
                        else
                        {
                            m_eBGSlotMgrStep = enuBGSlotMgrStep.Idle;
                            for (int i = 0; i < m_listLockPos.Count; i++)
                            {
                                Stop(m_listLockPos[i]);
                            }
                        }
                    }
                    break;

                case enuBGSlotMgrStep.Stop_InOrder:
                    m_Tick++;
                    // m_iDelayStop frames pass between successive unlocked stops.
                    if (m_Tick >= m_iDelayStop)
                    {
                        m_Tick = 0;

                        // All unlocked bars have been stopped; wait the separate lock delay before
                        // stopping the locked ones.
                        if(m_iAnimIndex == m_listNoLockPos.Count)
                        {
                            m_eBGSlotMgrStep = enuBGSlotMgrStep.Stop_Delay_LockIcon;
                            
                        }
                        else
                        {
                            Stop(m_listNoLockPos[m_iAnimIndex]);
                            m_iAnimIndex++;
                            // This is only true when no bar is locked, since then the unlocked
                            // count equals the bar count, so the run ends without the lock delay.
                            if (m_iAnimIndex == m_listBarUnit.Count)
                            {
                                m_eBGSlotMgrStep = enuBGSlotMgrStep.Idle;
                                
                            }
                        }
                    }
                    break;
                case enuBGSlotMgrStep.Stop_Delay_LockIcon:
                    m_Tick++;
                    if (m_Tick >= m_iDelayStop_LockIcon)
                    {
                        m_Tick = 0;
                        m_eBGSlotMgrStep = enuBGSlotMgrStep.Idle;

                        // The locked bars are stopped together in one frame, in sorted order.
                        for (int i = 0; i < m_listLockPos.Count; i++)
                        {
                            Stop(m_listLockPos[i]);
                        }
                    }
                    break;
            }

        }

        /// <summary>
        /// Index 0 of _BGRoundData picks the layout. For 1 or 3, index 2 holds the lock count n and
        /// indices 3 to 2+n hold the locked bar positions; index 3+n is skipped here, and the bar
        /// targets start at 4+n. Otherwise the targets start at index 3. Example: {1, s, 2, 4, 0,
        /// v, t0..t5} locks bars 0 and 4, reads the targets from index 6, and leaves 1, 2, 3 and 5
        /// unlocked.
        /// </summary>
        public void SetBGSlotData(List<int> _BGRoundData)
        {
            m_listBGSlotTarget.Clear();
            m_listNoLockPos.Clear();
            m_listLockPos.Clear();

            if (_BGRoundData[0] == 1 || _BGRoundData[0] == 3)
            {
                for (int i = 0; i < _BGRoundData[2]; i++)
                {
                    m_listLockPos.Add(_BGRoundData[3 + i]);
                }
                for (int i = 0; i < m_listBarUnit.Count; i++)
                {
                    m_listBGSlotTarget.Add(_BGRoundData[3 + _BGRoundData[2] + 1 + i]);
                }

                // Sorted so the locked bars are stopped in index order.
                m_listLockPos.Sort();
            }
            else
            {
                for (int i = 0; i < m_listBarUnit.Count; i++)
                {
                    m_listBGSlotTarget.Add(_BGRoundData[3 + i]);
                }

            }



            // Unlocked positions are built in ascending order, which sets the stop order used by
            // Update.
            if (m_listLockPos.Count > 0)
            {
                for (int i = 0; i < m_listBarUnit.Count; i++)
                {
                    if (!m_listLockPos.Contains(i))
                    {
                        m_listNoLockPos.Add(i);
                    }
                }

            }
            else
            {
                for (int i = 0; i < m_listBarUnit.Count; i++)
                {
                    m_listNoLockPos.Add(i);
                }
            }
       

            for (int i = 0; i < m_listBarUnit.Count; i++)
            {
                // Each bar receives its own target by index; m_listBGSlotTarget holds exactly one
                // value per bar.
                m_listBarUnit[i].SetIconData(m_listBGSlotTarget[i]);
            }
        }

        /// <summary>
        /// _WinData is read by bar index, so it must not be longer than the bar list; entries of -1
        /// leave that bar unchanged. Showing restores only the icon alpha, while hiding clears both
        /// the icon and the TaiChi alpha.
        /// </summary>
        public void SetBGSlotIconActive(bool _active, List<int> _WinData)
        {
            if(_active)
            {
                for (int i = 0; i < _WinData.Count; i++)
                {
                    if (_WinData[i] != -1)
                        m_listBarUnit[i].SetUnitAlpha(0, 1);
                }
            }
            else
            {
                for (int i = 0; i < _WinData.Count; i++)
                {
                    if (_WinData[i] != -1)
                    {
                        m_listBarUnit[i].SetUnitAlpha(0, 0);
                        m_listBarUnit[i].SetUnitTaiChiAlpha(0, 0);
                    }
                }
            }

        }


        /// <summary>
        /// Resets the stop counter and the lock icon draws, then starts every bar. Locked bars get
        /// true as the first setRun argument, and the second argument is true only for the
        /// lowest-index locked bar; unlocked bars get false, false. Setting Stop_Delay last arms
        /// the Update sequence.
        /// </summary>
        public void play()
        {
            m_iDoneCount = 0;
            m_listLockIcons.Clear();
            GameMain.GetInstance.m_SoundMgr.PlayMusic(3, 3);

            m_isLockPlaySound = true;

            for (int i = 0; i < m_listBarUnit.Count; i++)
            {
                if (m_listLockPos.Contains(i))
                {
                    if(m_isLockPlaySound)
                    {
                        m_isLockPlaySound = false;
                        m_listBarUnit[i].setRun(true, true);
                    }
                    else
                    {
                        m_listBarUnit[i].setRun(true, false);
                    }
                }
                else
                {
                    m_listBarUnit[i].setRun(false, false);
                }
            }
            m_Tick = 0;
            m_eBGSlotMgrStep = enuBGSlotMgrStep.Stop_Delay;
        }

        public void Stop()
        {
            for (int i = 0; i < m_listBarUnit.Count; i++)
            {
                if (i == 0)
                    m_listBarUnit[i].setStop();
                else
                    m_listBarUnit[i].setStop();
            }
        }

        public void Stop(int _Index)
        {
            if (_Index == 0)
                m_listBarUnit[_Index].setStop();
            else
                m_listBarUnit[_Index].setStop();

        }

        /// <summary>
        /// Indices are 1-based. An index already drawn returns the stored value; a larger one draws
        /// a new int from 0 to 7 (Random.Range excludes the upper bound for ints) and appends it.
        /// </summary>
        public int GetLockRanIcon(int _index)
        {
            if(_index <= m_listLockIcons.Count)
            {
                return m_listLockIcons[_index - 1];
            }
            m_RanIcon = UnityEngine.Random.Range(0, 8);
            m_listLockIcons.Add(m_RanIcon);
            return m_RanIcon;
        }

        /// <summary>
        /// Returns the live list, not a copy; the next SetBGSlotData clears and refills it.
        /// </summary>
        public List<int> GetLockPos()
        {
            return m_listLockPos;
        }



        /// <summary>
        /// States other than "BarSlotEnd" are ignored. When the count of reports reaches the bar
        /// count, music 3 is stopped, the count is reset for the next spin, and "BGSlotRollEnd" is
        /// raised once.
        /// </summary>
        private void onBGBarStop(String _state)
        {
            if (_state == "BarSlotEnd")
            {
                m_iDoneCount++;
                if (m_iDoneCount == m_listBarUnit.Count)
                {
                    GameMain.GetInstance.m_SoundMgr.StopMusic(3);
                    m_iDoneCount = 0;
                    if (m_BGSlotEnd != null)
                    {
                        m_BGSlotEnd("BGSlotRollEnd");
                    }
                }
            }
        }

        private void onBGSlotEffectEnd(String _state)
        {
            if (_state == "")
            {
            }
            else if (_state == "")
            {
                if (m_BGSlotEnd != null)
                {
                    m_BGSlotEnd("");
                }
            }
        }
    }
}

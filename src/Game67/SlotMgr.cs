/*
 * Runs a row of SlotBar reels as one spin. Update ticks every bar each frame and then a small step
 * machine that starts or stops the bars one after another at frame intervals. play and Stop begin
 * those sequences, and SetSlotData supplies the targets. Each bar reports back through onBarStop,
 * which counts stop and settle reports, plays stop sounds and wiggles, holds back bar 2 for an
 * expectation pause, and sends "RollEnd" through m_SlotEnd once every bar has settled. The win
 * display reads the settled icons of bars 0 to 2.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game67
{
    public class SlotMgr : MonoBehaviour
    {
        /// <summary>
        /// Idle waits; Start_InOrder and Stop_InOrder step through the bars at m_iDelayPlay and
        /// m_iDelayStop frame intervals; Stop_ForExcept stops only bar 2, after m_ExceptDelayTime
        /// frames.
        /// </summary>
        public enum enuSlotMgrStep
        {
            Idle,
            Start_InOrder,
            Stop_InOrder,
            Stop_ForExcept
        }
        public delegate void m_delegate(string _state);
        public m_delegate m_SlotEnd;
        public enuSlotMgrStep m_eSlotMgrStep;
        /// <summary>
        /// Bars by index; indexes 0 to 2 are read directly, so at least three bars are needed.
        /// </summary>
        public List<SlotBar> m_SlotBar = new List<SlotBar>();
        //スロットを停止させる列数

        public int m_iUnitConut;
        public int m_IconWidth;
        /// <summary>
        /// m_IconHeight plus m_IconBetween gives each bar its unit pitch.
        /// </summary>
        public int m_IconHeight;
        public int m_BarBetween;
        public int m_IconBetween;
        /// <summary>
        /// Target data per bar: a non-zero [i][0] means bar i rests between icons, and [i][1] is
        /// its centre icon.
        /// </summary>
        List<int[]> m_listSlotTarget;
        public WiggleAnim m_WiggleAnim;
        public bool m_isRespin;
        /// <summary>
        /// Set by Stop when the targets call for a suspense pause before bar 2; only play clears
        /// it.
        /// </summary>
        public bool m_isExpect;
        public int m_ExceptDelayTime;
        public int m_iDelayPlay;
        public int m_iDelayStop;
        /// <summary>
        /// Index of the bar most recently started or stopped by a sequence.
        /// </summary>
        int m_iAnimCount;
        /// <summary>
        /// Bars that have sent "BarSlotEnd" since play.
        /// </summary>
        int m_iDoneCount;
        /// <summary>
        /// Bars that have sent "BarSlotStop" since play; onBarStop also uses it as the index of the
        /// reporting bar.
        /// </summary>
        int m_iStopCount;
        int bar;
        int index_i;
        /// <summary>
        /// Frames counted in the current sequence step; it is compared for equality, so each delay
        /// must be at least 1.
        /// </summary>
        int m_Tick;
        /// <summary>
        /// True only for turbo spins, whose roll sound is cut once all bars settle.
        /// </summary>
        bool m_NeedStopRollSound;
        AudioSource m_RollSound;

        /// <summary>
        /// Gives each bar its index as bar ID, so bar 1 is the one whose filler can show icon 13,
        /// and routes every bar's reports to onBarStop.
        /// </summary>
        private void Awake()
        {
            for (index_i = 0; index_i < m_SlotBar.Count; ++index_i)
            {
                m_SlotBar[index_i].Init(index_i, m_iUnitConut, m_IconHeight + m_IconBetween);
                m_SlotBar[index_i].m_BarEnd = onBarStop;
            }
        }

        /// <summary>
        /// Bars are ticked before the sequence step, so a bar started or stopped here begins to
        /// move on the next frame.
        /// </summary>
        private void Update()
        {
            for (bar = 0; bar < m_SlotBar.Count; ++bar)
            {
                m_SlotBar[bar].tick();
            }

            switch (m_eSlotMgrStep)
            {
                case enuSlotMgrStep.Idle:
                    break;
                case enuSlotMgrStep.Start_InOrder:
                    m_Tick++;
                    // Example with 3 bars and m_iDelayPlay 10: bar 0 starts in play, bar 1 on
                    // frame 10 and bar 2 on frame 20, after which StartSetData is called and the
                    // sequence ends.
                    if (m_Tick == m_iDelayPlay)
                    {
                        m_Tick = 0;
                        m_iAnimCount++;
                        m_SlotBar[m_iAnimCount].setRun(m_isRespin);
                        if (m_iAnimCount == m_SlotBar.Count - 1)
                        {
                            m_iAnimCount = 0;
                            m_eSlotMgrStep = enuSlotMgrStep.Idle;
                            // StartSetData runs once per spin: here after the last bar starts, or
                            // straight from play in turbo.
                            GameMain.GetInstance.StartSetData();
                        }
                    }
                    break;
                case enuSlotMgrStep.Stop_InOrder:
                    m_Tick++;
                    if (m_Tick == m_iDelayStop)
                    {
                        m_Tick = 0;
                        m_iAnimCount++;
                        m_SlotBar[m_iAnimCount].setStop();
                        // With a pending expectation the sequence ends right after bar 1 is told
                        // to stop, and m_iAnimCount stays 1 so that Stop_ForExcept later stops bar
                        // 2. m_Tick was just reset, so that wait counts from 0.
                        if (m_isExpect && m_iAnimCount == 1)
                        {
                            m_eSlotMgrStep = enuSlotMgrStep.Idle;
                        }
                        else if (m_iAnimCount == m_SlotBar.Count - 1)
                        {
                            m_iAnimCount = 0;
                            m_eSlotMgrStep = enuSlotMgrStep.Idle;
                        }
                    }
                    break;
                case enuSlotMgrStep.Stop_ForExcept:
                    m_Tick++;
                    // Stops bar m_iAnimCount + 1, which is bar 2 after an expectation stop, then
                    // resets the index and ends the sequence.
                    if (m_Tick == m_ExceptDelayTime)
                    {
                        m_Tick = 0;
                        m_iAnimCount++;
                        m_SlotBar[m_iAnimCount].setStop();
                        m_iAnimCount = 0;
                        m_eSlotMgrStep = enuSlotMgrStep.Idle;
                    }
                    break;
            }
        }

        /// <summary>
        /// Shows the targets at once without a spin; each bar's SetUnitIcon may write a random icon
        /// into a zero entry 0 of these arrays. The list needs an entry for every bar.
        /// </summary>
        public void SetSlotIcon(List<int[]> _slotData)
        {
            m_listSlotTarget = _slotData;
            for (index_i = 0; index_i < m_SlotBar.Count; ++index_i)
            {
                m_SlotBar[index_i].SetUnitIcon(_slotData[index_i]);
            }
        }

        /// <summary>
        /// Stores the targets for the coming stop; the bars keep spinning and take the icons only
        /// as they come to rest.
        /// </summary>
        public void SetSlotData(List<int[]> _slotData)
        {

            m_listSlotTarget = _slotData;
            for (index_i = 0; index_i < m_SlotBar.Count; ++index_i)
            {
                m_SlotBar[index_i].SetBarData(_slotData[index_i]);
            }
        }
        /// <summary>
        /// Resets the counters for a new spin and starts the roll sound: a random clip from 3 to 5
        /// for a normal spin, clip 6 for a respin. Turbo starts all bars at once and calls
        /// StartSetData straight away; otherwise bar 0 starts now and Start_InOrder starts the
        /// rest.
        /// </summary>
        public void play(bool _isTurbo, bool _isRespin)
        {

            m_isRespin = _isRespin;
            m_isExpect = false;

            m_Tick = 0;
            m_iAnimCount = 0;

            m_iDoneCount = 0;
            m_iStopCount = 0;

            if (!m_isRespin)
            {
                m_RollSound = GameMain.GetInstance.m_SoundMgr.PlaySound_Get(Random.Range(3,6));
            }
            else
            {
                m_RollSound = GameMain.GetInstance.m_SoundMgr.PlaySound_Get(6);
            }

            if (_isTurbo)
            {
                m_NeedStopRollSound = true;

                for (index_i = 0; index_i < m_SlotBar.Count; index_i++)
                {
                    m_SlotBar[index_i].setRun(m_isRespin);
                }
                GameMain.GetInstance.StartSetData();
            }
            else
            {
                m_NeedStopRollSound = false;

                m_eSlotMgrStep = enuSlotMgrStep.Start_InOrder;
                m_SlotBar[m_iAnimCount].setRun(m_isRespin);
            }
        }

        /// <summary>
        /// Turbo stops all bars in the same frame and never sets m_isExpect.
        /// </summary>
        public void Stop(bool _isTurbo)
        {
            m_Tick = 0;
            m_iAnimCount = 0;

            if (_isTurbo)
            {
                for (index_i = 0; index_i < m_SlotBar.Count; ++index_i)
                {
                    m_SlotBar[index_i].setStop();
                }
            }
            else
            {
                // The expectation pause is chosen when bar 0 or bar 1 is centred on an icon from 9
                // to 12, or when bar 0 is centred on 5 and bar 1 on 5 or 13; either way bar 0
                // stops now and Stop_InOrder stops the rest.
                if (m_listSlotTarget[0][0] == 0 && m_listSlotTarget[0][1] >= 9 && m_listSlotTarget[0][1] <= 12)
                {
                    m_isExpect = true;
                }
                else if (m_listSlotTarget[1][0] == 0 && m_listSlotTarget[1][1] >= 9 && m_listSlotTarget[1][1] <= 12)
                {
                    m_isExpect = true;
                }
                //0列目が7,1列目が7
                else if (m_listSlotTarget[0][0] == 0 && m_listSlotTarget[1][0] == 0 && m_listSlotTarget[0][1] == 5 && m_listSlotTarget[1][1] == 5)
                {
                    m_isExpect = true;
                }
                //0列目が7,1列目がWild
                else if (m_listSlotTarget[0][0] == 0 && m_listSlotTarget[1][0] == 0 && m_listSlotTarget[0][1] == 5 && m_listSlotTarget[1][1] == 13)
                {
                    m_isExpect = true;
                }

                m_eSlotMgrStep = enuSlotMgrStep.Stop_InOrder;
                m_SlotBar[m_iAnimCount].setStop();
            }
        }

        /// <summary>
        /// Uses the settled icons of bars 0 to 2: any 12, three 5s, or 5, 13, 5 turn on the multi
        /// flag for every bar and for the effect, and any other result uses the plain display. The
        /// NG flag is the inverse of m_isRespin. Bars resting between icons report 0 and skip their
        /// own display.
        /// </summary>
        public void ShowIconWin(bool _isShow)
        {
            if (_isShow)
            {
                if (m_SlotBar[0].GetIcon == 12 || m_SlotBar[1].GetIcon == 12 || m_SlotBar[2].GetIcon == 12)
                {
                    for (index_i = 0; index_i < m_SlotBar.Count; index_i++)
                    {
                        m_SlotBar[index_i].ShowIconWin(true, !m_isRespin, true);
                    }
                    GameMain.GetInstance.m_EffectMgr.ShowSlotWinEffect(true, !m_isRespin, true);
                }
                else
                {
                    if (m_SlotBar[0].GetIcon == 5 && m_SlotBar[1].GetIcon == 5 && m_SlotBar[2].GetIcon == 5)
                    {
                        for (index_i = 0; index_i < m_SlotBar.Count; index_i++)
                        {
                            m_SlotBar[index_i].ShowIconWin(true, !m_isRespin, true);
                        }
                        GameMain.GetInstance.m_EffectMgr.ShowSlotWinEffect(true, !m_isRespin, true);
                    }
                    else if (m_SlotBar[0].GetIcon == 5 && m_SlotBar[1].GetIcon == 13 && m_SlotBar[2].GetIcon == 5)
                    {
                        for (index_i = 0; index_i < m_SlotBar.Count; index_i++)
                        {
                            m_SlotBar[index_i].ShowIconWin(true, !m_isRespin, true);
                        }
                        GameMain.GetInstance.m_EffectMgr.ShowSlotWinEffect(true, !m_isRespin, true);
                    }
                    else
                    {
                        for (index_i = 0; index_i < m_SlotBar.Count; index_i++)
                        {
                            m_SlotBar[index_i].ShowIconWin(true, !m_isRespin);
                        }
                        GameMain.GetInstance.m_EffectMgr.ShowSlotWinEffect(true, !m_isRespin);
                    }
                }
            }
            else
            {
                for (index_i = 0; index_i < m_SlotBar.Count; index_i++)
                {
                    m_SlotBar[index_i].ShowIconWin(false);
                }
                GameMain.GetInstance.m_EffectMgr.ShowSlotWinEffect(false);
            }

        }

        /// <summary>
        /// Only bar 1 is affected, the one whose filler can show icon 13.
        /// </summary>
        public void SetWildIconAlpha(float _alpha)
        {
            m_SlotBar[1].SetWildIconAlpha(_alpha);
        }

        void onBarStop(string _state)
        {
            if (_state == "BarSlotEnd")
            {
                // Once two bars have settled with an expectation pending, the frame effect is
                // shown and Stop_ForExcept starts counting toward stopping bar 2.
                m_iDoneCount++;
				if (m_isExpect && m_iDoneCount == 2)
				{
					GameMain.GetInstance.m_EffectMgr.ShowSlotExceptFrame(true, m_isRespin);
					m_eSlotMgrStep = enuSlotMgrStep.Stop_ForExcept;
				}
                // After the last bar settles, a turbo roll sound that is still playing is stopped
                // and "RollEnd" is sent.
                if (m_iDoneCount == m_SlotBar.Count)
                {
                    if (m_NeedStopRollSound)
                    {
                        if (m_RollSound.isPlaying)
                        {
                            m_RollSound.Stop();
                        }

                    }

                    if (m_SlotEnd != null)
                    {
                        m_SlotEnd("RollEnd");    // 任意の処理   
                    }
                }
            }
            else if (_state == "BarSlotStop")
            {
                // The nth stop report is read as coming from bar n - 1, which holds when bars
                // reach their rest line in index order; the expectation frame is hidden on the
                // third report.
                m_iStopCount++;
                if(m_iStopCount == 3)
                {
                    GameMain.GetInstance.m_EffectMgr.ShowSlotExceptFrame(false,false);
                }
                // A bar resting between icons gets sound 7. A centred 5 wiggles on the first stop,
                // and on the second or third only if bar 0's target is 5; a 13 wiggles only as the
                // second stop after a 5 on bar 0; 11 or 12 wiggle on stops 1 to 3 and play no
                // sound; every other case plays sound 7.
                if (m_listSlotTarget[m_iStopCount - 1][0] != 0)
                {
                    GameMain.GetInstance.m_SoundMgr.PlaySound(7);    
                }
                else
                {
                    if (m_listSlotTarget[m_iStopCount - 1][1] == 5)
                    {
                        if (m_iStopCount == 1)
                        {
                            m_WiggleAnim.StartWiggleRotateAnim(1);
                        }
                        else
                        {

                            if (m_iStopCount == 2)
                            {
                                if (m_listSlotTarget[0][1] == 5)
                                {
                                    m_WiggleAnim.StartWiggleRotateAnim(2);
                                }
                                else
                                {
                                    GameMain.GetInstance.m_SoundMgr.PlaySound(7);    
                                }

                            }
                            else
                            {
                                if (m_iStopCount == 3)
                                {
                                    if (m_listSlotTarget[0][1] == 5)
                                    {
                                        if (m_listSlotTarget[0][1] == 5)
                                        {
                                            m_WiggleAnim.StartWiggleRotateAnim(3);
                                        }
                                    }
                                    else
                                    {
                                        if (m_iStopCount == 3)
                                        {
                                            if (m_listSlotTarget[0][1] == 5)
                                            {
                                                if (m_listSlotTarget[1][1] == 13)
                                                {
                                                    m_WiggleAnim.StartWiggleRotateAnim(3);
                                                }

                                            }
                                        }
                                        GameMain.GetInstance.m_SoundMgr.PlaySound(7);    
                                    }

                                }
                                else
                                {
                                    GameMain.GetInstance.m_SoundMgr.PlaySound(7);    
                                }
                            }
                        }


                    }
                    else if (m_listSlotTarget[m_iStopCount - 1][1] == 13)
                    {
                        if (m_iStopCount == 2)
                        {
                            if (m_listSlotTarget[0][1] == 5)
                            {
                                m_WiggleAnim.StartWiggleRotateAnim(2);
                            }
                            else
                            {
                                GameMain.GetInstance.m_SoundMgr.PlaySound(7);    
                            }
                        }
                        else
                        {
                            GameMain.GetInstance.m_SoundMgr.PlaySound(7);    
                        }
                    }
                    else if (m_listSlotTarget[m_iStopCount - 1][1] == 11 || m_listSlotTarget[m_iStopCount - 1][1] == 12)
                    {
                        if (m_iStopCount == 1)
                        {
                            m_WiggleAnim.StartWiggleRotateAnim(1);
                        }
                        else if (m_iStopCount == 2)
                        {
                            m_WiggleAnim.StartWiggleRotateAnim(2);
                        }
                        else if (m_iStopCount == 3)
                        {
                            m_WiggleAnim.StartWiggleRotateAnim(3);
                        }
                    }
                    else
                    {
                        GameMain.GetInstance.m_SoundMgr.PlaySound(7);    
                    }

                }
            }
        }
    }
}

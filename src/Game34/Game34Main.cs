/*
 * Runs one slot game room as a step machine: SetStep does each step's entry work, and Update polls
 * frame by frame for the condition that moves to the next step. A round starts in onBtnPlayClick,
 * which charges the bet locally and sends the play request. The server result arrives through
 * NetworkHandle into rxResult, which builds CGameData and enters PlayNormal. From there, the bar,
 * scene and score callbacks wired in Awake carry the round through horse, line, jackpot and bonus
 * display to Score, and onScoreEnd syncs the money and returns to NewGame. m_iTickTime is a frame
 * counter whose meaning depends on the current step.
 */
using UnityEngine;
using Public;
using System;

namespace Game34
{
    public class Game34Main : GameInstance
    {
        #region -- Public Params --

        /// <summary>
        /// When true, Awake puts the control manager offline, and a spin feeds rxResult from a
        /// local byte array instead of the network.
        /// </summary>
        public bool m_bTestMode;
        public CGameControlMgr m_GameControl;
        public CBarManager m_BarMgr;
        public CLineManager m_LineMgr;
        public CSmallBarMgr m_SmallBarMgr;
        public CSceneMgr m_SceneMgr;
        public CTitleShow m_Title;
        public CScore m_Score;
        public CJPLogo m_JPLogo;
        public AudioClip[] m_arySound;

        #endregion

        #region -- Private Params --

        /// <summary>
        /// Current step. Only SetStep writes it; Update and the callbacks branch on it.
        /// </summary>
        enuStep m_eStep;

        /// <summary>
        /// Rebuilt from each result packet; every display step reads the current round through
        /// GetNowGameData.
        /// </summary>
        CGameData m_GameData;

        /// <summary>
        /// Balance and win from the last result; onScoreEnd uses m_iServerMoney to overwrite the
        /// locally charged balance.
        /// </summary>
        int m_iServerMoney, m_iServerScore;

        int m_iServerJPMoney;

        /// <summary>
        /// 0 means no jackpot in this result; any other value is a 1-based index into the three
        /// jackpot arrays.
        /// </summary>
        int m_iJPKind;

        /// <summary>
        /// For each jackpot, the count part (byte % 10) left after rxEnterRoom or rxResult splits
        /// the received byte; m_aryJPIcon holds byte / 10 - 1.
        /// </summary>
        int[] m_aryJPNum = new int[3];

        int[] m_aryJPIcon = new int[3];

        int[] m_aryJPMoney = new int[3];

        /// <summary>
        /// Frames spent in the current step. The steps that time themselves reset it, and Update
        /// and onSceneTransEnd advance it.
        /// </summary>
        int m_iTickTime;

        /// <summary>
        /// Set to false after a scene change, so the next SetSlotEnabled(true) in PlayNormal or
        /// onBtnPlayClick is skipped; PlayNormal sets it back to true.
        /// </summary>
        bool m_bShowSlot = true;

        /// <summary>
        /// At most one looping sound is kept; PlaySound ignores further loop requests until
        /// StopLoopSound clears this.
        /// </summary>
        AudioSource m_LoopSound;

        #endregion

        #region -- System --

        /// <summary>
        /// Wires the score, bar-stop and scene-transition callbacks, which advance the step machine
        /// from outside Update.
        /// </summary>
        void Awake()
        {
            m_GameControl.offlineMode = m_bTestMode;
            m_GameControl.onRunScoreEnd.Add(new EventDelegate(onScoreEnd));
            m_BarMgr.m_funFinish += onSlotBarStop;
            m_SceneMgr.OnFinish += onSceneTransEnd;

            #region 測試模式讀取
            if (m_bTestMode == true)
            {
                m_LineMgr.ResetAniSlot();
            }
            #endregion
        }

        void Update()
        {
            switch (m_eStep)
            {
                // 45 frames after a spin result, the play button turns into stop-all and the bar
                // stop buttons are enabled. The counter keeps running past 45, so this fires once.
                case enuStep.PlayNormal:
                    {
                        if (m_iTickTime == 45)
                        {
                            m_GameControl.setBtnPlayPic(BtnPlayType.BtnPlayType_StopAll);
                            m_GameControl.setBtnPlayEnabled(true);
                            m_BarMgr.SetBtnStopEnabled(true);
                        }
                        m_iTickTime++;
                    }
                    break;
                // Waits for the horse animation and the score count-up to finish before showing
                // lines.
                case enuStep.ShowHorse:
                    {
                        if ((!m_LineMgr.IsPlaying()) && (!m_Score.IsRunning()))
                        {
                            SetStep(enuStep.ShowLine);
                        }
                    }
                    break;
                // m_LineMgr.Tick drives line playback each frame in the line, jackpot and
                // bonus-check steps.
                case enuStep.ShowLine:
                    {
                        m_LineMgr.Tick();
                        if ((!m_LineMgr.IsPlaying()) && (!m_Score.IsRunning()))
                        {
                            if (m_GameData.GetNowGameData().bBonus == true)
                            {
                                SetStep(enuStep.CheckBonus);
                            }
                            else
                            {
                                SetStep(enuStep.ShowJP);
                            }
                        }
                    }
                    break;
                // Leaves only after the line manager and the small bar's jackpot display are both
                // idle; onCallBack_JPEnd can move to CheckBonus sooner.
                case enuStep.ShowJP:
                    {
                        m_LineMgr.Tick();
                        if (!m_LineMgr.IsPlaying())
                        {
                            if (m_SmallBarMgr.IsJPIdle() == true)
                            {
                                SetStep(enuStep.CheckBonus);
                            }
                        }
                    }
                    break;
                // Waits for any lines started on entering CheckBonus to finish, then switches the
                // scene to bonus.
                case enuStep.CheckBonus:
                    {
                        m_LineMgr.Tick();
                        if (!m_LineMgr.IsPlaying())
                        {
                            SetStep(enuStep.BeComeBonus);
                        }
                    }
                    break;
                // Frames 0 to 60 count up, with a sound at frame 15. Frame 61 starts the scene
                // change once and leaves the counter at 62, where it waits for onSceneTransEnd.
                case enuStep.BeComeBonus:
                    {
                        if (m_iTickTime <= 60)
                        {
                            if (m_iTickTime == 15)
                            {
                                PlaySound(16);
                            }
                            m_iTickTime++;
                        }
                        else if (m_iTickTime == 61)
                        {
                            m_SceneMgr.PlayBonus();
                            m_iTickTime++;
                        }
                    }
                    break;
                // Same timing as BeComeBonus, but here the scene callback bumps the counter from
                // 62 to 63. That lets frame 63 fade the score in and frame 64 wait for it before
                // moving to Score; without the callback the step stays at 62.
                case enuStep.LeaveBonus:
                    {
                        if (m_iTickTime <= 60)
                        {
                            if (m_iTickTime == 15)
                            {
                                PlaySound(16);
                            }
                            m_iTickTime++;
                        }
                        else if (m_iTickTime == 61)
                        {
                            m_SceneMgr.PlayNormal();
                            m_iTickTime++;
                        }
                        else if (m_iTickTime == 63)
                        {
                            m_Score.FadeIn();
                            m_iTickTime++;
                        }
                        else if (m_iTickTime == 64)
                        {
                            if (m_Score.IsRunning() == false)
                            {
                                SetStep(enuStep.Score);
                            }
                        }
                    }
                    break;
                // The counter moves only while the score is not running, so RunScoreAfterFlash is
                // called once, on the fifth idle frame. Its end reaches onScoreEnd through
                // onRunScoreEnd.
                case enuStep.Score:
                    {
                        if (m_Score.IsRunning() == false)
                        {
                            if (m_iTickTime == 5)
                            {
                                m_GameControl.RunScoreAfterFlash(false);
                            }
                            m_iTickTime++;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Some entries call SetStep again, so several steps can pass within one call. For example,
        /// ShowHorse without a horse goes straight to ShowLine and, with no lines, on to ShowJP or
        /// CheckBonus.
        /// </summary>
        void SetStep(enuStep eStep)
        {
            m_eStep = eStep;
            switch (m_eStep)
            {
                case enuStep.EnterRoom:
                    {
                        m_bShowSlot = true;
                        m_Score.Reset();
                        m_LineMgr.ResetAniSlot();
                        m_GameControl.reset();
                        m_GameControl.setBtnPlayPic(BtnPlayType.BtnPlayType_Spin);
                        m_BarMgr.SetBtnStopEnabled(false);
                    }
                    break;
                case enuStep.NewGame:
                    {
                        m_Score.Reset();
                        m_GameControl.setBtnPlayPic(BtnPlayType.BtnPlayType_Spin);
                        m_GameControl.setBtnPlayEnabled(true);
                        m_GameControl.setBtnBetEnabled(true);
                        m_GameControl.setBtnExitEnabled(true);

                        CheckAutoBet();
                    }
                    break;
                case enuStep.PlayNormal:
                    {
                        m_iTickTime = 0;
                        m_LineMgr.ClearLine();
                        // The icons go to the line manager and the bars before the bars start, so
                        // the bars stop on the server result.
                        m_LineMgr.SetIcon(m_GameData.GetNowGameData().listIcons, m_GameData.GetNowGameData().bBonus);
                        if (m_bShowSlot == true)
                        {
                            m_BarMgr.SetSlotEnabled(true);
                        }
                        m_bShowSlot = true;
                        m_BarMgr.SetResult(m_GameData.GetNowGameData().listIcons.ToArray());
                        // Normal rounds refresh the jackpot small bar and request the spin loop
                        // sound, which is ignored if onBtnPlayClick already started it. Bonus
                        // rounds show the round index instead.
                        if (m_GameData.GetNowGameData().bBonus == false)
                        {
                            m_SmallBarMgr.SetResult(m_aryJPIcon, m_aryJPNum);
                            PlaySound(3, true);
                        }
                        else
                        {
                            m_Title.ShowRoundNumber(m_GameData.GetGameIndex());
                            PlaySound(20);
                        }
                    }
                    break;
                case enuStep.ShowHorse:
                    {
                        if (m_GameData.GetNowGameData().bSkyHorse == true)
                        {
                            m_Score.AddScore(m_GameData.GetNowGameData().iHorseScore);
                            m_LineMgr.PlayHorse(m_GameData.GetNowGameData().listIcons);
                            PlaySound(12);
                        }
                        else
                        {
                            SetStep(enuStep.ShowLine);
                        }
                    }
                    break;
                case enuStep.ShowLine:
                    {
                        if (m_GameData.GetNowGameData().listLineData.Count == 0)
                        {
                            // With no winning lines the step moves straight on; bonus rounds never
                            // go to ShowJP.
                            SetStep((m_GameData.GetNowGameData().bBonus == true) ? enuStep.CheckBonus : enuStep.ShowJP);
                        }
                        else
                        {
                            m_LineMgr.PlayLine(m_GameData.GetNowGameData().listLineData);
                            if (m_GameData.GetNowGameData().bBonus == false)
                            {
                                PlaySound(5);
                            }
                        }
                    }
                    break;
                case enuStep.ShowJP:
                    {
                        // Index m_iJPKind - 1 picks the won jackpot, and that jackpot's own lines
                        // play through the line manager.
                        if (m_iJPKind != 0)
                        {
                            Debug.Log("JP!! JPKind = " + m_iJPKind + " ,Score = " + m_aryJPMoney[m_iJPKind - 1]);
                            Debug.Log("JP IcnoType = " + m_aryJPNum[m_iJPKind - 1] / 10 + " , Count = " + m_aryJPNum[m_iJPKind - 1] % 10);
                            m_SmallBarMgr.PlayJP(m_iJPKind, m_iServerJPMoney);
                            m_LineMgr.PlayLine(m_GameData.GetNowGameData().listJPLineData);
                            m_JPLogo.Show();
                            PlaySound(23);
                        }
                        else
                        {
                            SetStep(enuStep.CheckBonus);
                        }
                    }
                    break;
                case enuStep.CheckBonus:
                    {
                        // In a normal round, IsNextGame true plays the bonus lines of entry 0 and
                        // Update then moves to BeComeBonus, while false goes to Score. In a bonus
                        // round, it plays the next entry, or leaves bonus after the last one.
                        if (m_GameData.GetNowGameData().bBonus == false)
                        {
                            if (m_GameData.IsNextGame())
                            {
                                m_LineMgr.PlayLine(m_GameData.m_listGameData[0].listBonusLineData);
                            }
                            else
                            {
                                SetStep(enuStep.Score);
                            }
                        }
                        else
                        {
                            if (m_GameData.IsNextGame())
                            {
                                SetStep(enuStep.PlayNormal);
                            }
                            else
                            {
                                SetStep(enuStep.LeaveBonus);
                            }
                        }
                    }
                    break;
                case enuStep.BeComeBonus:
                    {
                        // The bars are hidden and entry 0's icons go to PlayBecomBonus. The score
                        // fades out, and resetting m_iTickTime restarts the BeComeBonus timing in
                        // Update.
                        m_BarMgr.SetSlotEnabled(false);
                        m_LineMgr.ClearLine();
                        m_LineMgr.PlayBecomBonus(m_GameData.m_listGameData[0].listIcons);
                        m_Title.ShowBonus();
                        m_Score.FadeOut();
                        m_Score.m_bBonus = true;
                        m_iTickTime = 0;
                        PlaySound(15);
                    }
                    break;
                case enuStep.LeaveBonus:
                    {
                        m_Title.ShowGameOver();
                        m_iTickTime = 0;
                        m_BarMgr.SetSlotEnabled(false);
                        // Uses the entry just before GetGameIndex(). The looped bonus sound is
                        // stopped here, since onSlotBarStop leaves it running in bonus rounds.
                        m_LineMgr.PlayBecomBonus(m_GameData.m_listGameData[m_GameData.GetGameIndex() - 1].listIcons);
                        m_Score.FadeOut();
                        m_Score.m_bBonus = false;
                        StopLoopSound();
                        PlaySound(21);
                    }
                    break;
                case enuStep.Score:
                    {
                        // The total is added to the control manager at the start of the count-up;
                        // Update then triggers the score run after five idle frames.
                        m_Score.RunScore();
                        m_GameControl.AddScore(m_Score.GetTotalScore());
                        m_iTickTime = 0;
                    }
                    break;
            }
        }

        public void onCallBack_JPEnd()
        {
            SetStep(enuStep.CheckBonus);
        }

        /// <summary>
        /// Indexes past the end of m_arySound are ignored. One-shot sounds are not tracked; looped
        /// ones are kept in m_LoopSound so StopLoopSound can end them.
        /// </summary>
        public void PlaySound(int index, bool bLoop = false)
        {
            if (index >= m_arySound.Length)
            {
                return;
            }
            if (bLoop == false)
            {
                SoundPlayer.PlaySound(m_arySound[index], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0.0f, 1.0f, false);
            }
            else
            {
                if (m_LoopSound != null)
                {
                    return;
                }
                m_LoopSound = SoundPlayer.PlaySound(m_arySound[index], true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0.0f, 1.0f, false);
            }
        }

        public void StopLoopSound()
        {
            if (m_LoopSound != null)
            {
                m_LoopSound.Stop();
                m_LoopSound = null;
            }
        }
        #endregion

        #region -- UI Click --

        /// <summary>
        /// During PlayNormal the button acts as stop-all. Otherwise, outside test mode, it returns
        /// without effect when the lobby or its info is missing, the bet is zero or less, or the
        /// balance is below the bet; the last case shows a message box.
        /// </summary>
        public void onBtnPlayClick()
        {
            if (this.m_eStep == enuStep.PlayNormal)
            {
                this.m_BarMgr.allStop();
                this.m_GameControl.setBtnPlayEnabled(false);
                return;
            }
            if (!this.m_bTestMode)
            {
                if (XMain.instance.lobby == null)
                {
                    return;
                }
                if (XMain.instance.lobby.basicInfo == null)
                {
                    return;
                }
                if (this.m_GameControl.totalBetValue <= 0L)
                {
                    return;
                }
                if (Lobby.BasicInfo.Money < this.m_GameControl.totalBetValue)
                {
                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(32), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                    return;
                }
                // The bet is taken from the local balance before the server answers; onScoreEnd
                // later replaces it with the server's value if they differ.
                Lobby.BasicInfo.Money -= this.m_GameControl.totalBetValue;
                this.txPlayGame();
                this.m_LineMgr.ClearLine();
                this.m_LineMgr.ResetAniSlot();
                if (this.m_bShowSlot == true)
                {
                    this.m_BarMgr.SetSlotEnabled(true);
                }
                this.m_BarMgr.Play();
                this.m_SmallBarMgr.Play();
                this.PlaySound(3, true);
            }
            else
            {
                #region 測試模式
                // Canned result packet read by rxResult, with no leading command byte.
                byte[] src =
                    {0, 0, 114, 46, 0, 0, 14, 116, 0, 0, 0, 0, 13, 46, 66, 185, 185, 130, 102, 185,
                    118, 182, 119, 59, 68, 55, 59, 73, 10, 102, 17, 19, 84, 33, 17, 17, 114, 85, 148, 134,
                    66, 83, 6, 131, 53, 56, 83, 132, 68, 149, 17, 17, 17, 98, 120, 147, 7, 83, 132, 33,
                    17, 22, 98, 56, 17, 17, 17, 72, 102, 88, 9, 116, 51, 113, 17, 17, 17, 17, 67, 99,
                    38, 151, 103, 118, 4, 41, 116, 65, 17, 25, 82, 131, 147, 87, 137, 38, 88, 105, 2, 115,
                    152, 84, 35, 148, 37, 132, 17, 17, 17, 102, 149, 117, 9, 35, 17, 20, 57, 129, 17, 17,
                    67, 153, 66, 73, 148, 100, 2, 69, 132, 84, 51, 149, 40, 53, 17, 17, 17, 104, 66, 54,
                    8, 99, 104, 148, 148, 153, 101, 146, 17, 17, 17, 153, 57, 116, 7, 54, 36, 49, 17, 17,
                    17, 17, 87, 55, 115, 99, 37, 38, 8 };
                #endregion

                this.rxResult(new ByteArray(src));
            }
            // Both paths lock the play, bet and exit buttons until the round finishes; NewGame
            // enables them again.
            this.m_GameControl.setBtnPlayEnabled(false);
            this.m_GameControl.setBtnBetEnabled(false);
            this.m_GameControl.setBtnExitEnabled(false);
            this.m_GameControl.m_HistoricalInfo._bPlaying = true;

        }

        /// <summary>
        /// Called on entering NewGame; with auto bet on, it starts the next spin at once through
        /// the normal button path.
        /// </summary>
        private void CheckAutoBet()
        {
            if (m_GameControl.IsAutoBet(true))
            {
                onBtnPlayClick();
            }
        }

        /// <summary>
        /// Raised by the bar manager when the bars stop. Only normal rounds stop the spin loop
        /// here. The step moves on only from PlayNormal, so stops at other times just disable the
        /// play button.
        /// </summary>
        void onSlotBarStop()
        {
            if (m_GameData.GetNowGameData().bBonus == false)
            {
                StopLoopSound();
            }
            m_GameControl.setBtnPlayEnabled(false);
            if (m_eStep == enuStep.PlayNormal)
            {
                SetStep(enuStep.ShowHorse);
            }
        }

        /// <summary>
        /// Handles the end of the score run. Outside test mode, the local balance is reset to the
        /// server's if they differ and the 0x16 packet is sent. History is then updated with
        /// whether the result held more than one game entry, and the room returns to NewGame.
        /// </summary>
        void onScoreEnd()
        {
            #region 測試模式讀取
            if (m_bTestMode == false)
            {
                if (this.m_iServerMoney != Lobby.BasicInfo.Money)
                {
                    Debug.Log("[Game34Main] SM = " + this.m_iServerMoney + " , CM = " + Lobby.BasicInfo.Money);
                    Lobby.BasicInfo.Money = this.m_iServerMoney;
                }
                GameNetworkMgr.Current.SendPkg(new byte[] { 0x16 });
            }

            #endregion

            m_GameControl.m_HistoricalInfo.updateHistoricalData(m_GameData.m_listGameData.Count != 1, m_GameControl.totalBetValue, m_iServerScore, 1);
            SetStep(enuStep.NewGame);
        }

        /// <summary>
        /// Entering bonus switches the bars to type 1 and starts the first bonus round with the
        /// bonus loop sound. Leaving bonus switches them back to type 0 and advances m_iTickTime so
        /// that LeaveBonus in Update can continue.
        /// </summary>
        void onSceneTransEnd()
        {
            switch (m_eStep)
            {
                case enuStep.BeComeBonus:
                    {
                        m_BarMgr.SetBarType(1);
                        m_bShowSlot = false;
                        SetStep(enuStep.PlayNormal);
                        m_Score.FadeIn();
                        PlaySound(17, true);
                    }
                    break;
                case enuStep.LeaveBonus:
                    {
                        m_bShowSlot = false;
                        m_BarMgr.SetBarType(0);
                        m_iTickTime++;
                    }
                    break;
            }
        }

        #endregion

        #region -- Network Handle --
        public override void gameInitialData(Byte[] data)
        {
            // The first byte is skipped, so rxEnterRoom reads from offset 1.
            ByteArray bt1 = new ByteArray(data);
            bt1.position = 1;
            this.rxEnterRoom(bt1);
        }

        public override void backToSelector()
        {
        }

        /// <summary>
        /// The first byte selects the handler, and each handler reads the rest from the same
        /// ByteArray position. Unknown commands are ignored.
        /// </summary>
        public override void NetworkHandle(ref Byte[] data)
        {
            ByteArray bt1 = new ByteArray(data);
            Byte bCmd = bt1.readUnsignedByte();
            switch (bCmd)
            {
                case 0x15:
                    rxResult(bt1);
                    break;
                case 0x16:
                    this.m_GameControl.m_HistoricalInfo.setNoBonusRounds(ref bt1, 2);
                    break;
                case 0x19:
                    this.m_aryJPMoney[0] = bt1.readInt(3);
                    this.m_aryJPMoney[1] = bt1.readInt(3);
                    this.m_aryJPMoney[2] = bt1.readInt(3);
                    // Jackpot amounts are always stored, but they are pushed to the small bar only
                    // between rounds, in NewGame or EnterRoom.
                    if (this.m_eStep == enuStep.NewGame || this.m_eStep == enuStep.EnterRoom)
                    {
                        this.m_SmallBarMgr.UpdateJP(ref this.m_aryJPMoney, 0, 0, 50L);
                    }
                    break;
                case 183:
                    this.m_GameControl.m_HistoricalInfo.setHistoricalData(bt1);
                    break;
                case 184:
                    {
                        this.m_GameControl.m_HistoricalInfo.recvHistoricalData(bt1);
                    }
                    break;
            }
        }

        /// <summary>
        /// Reads the room snapshot in order: a 2-byte machine number, the no-bonus round data, 6
        /// skipped bytes, three jackpot bytes, three 3-byte jackpot amounts and 27 icon bytes for
        /// the bars. It then enters EnterRoom.
        /// </summary>
        void rxEnterRoom(ByteArray bt)
        {
            m_GameControl.m_HistoricalInfo.init();
            this.m_GameControl.machineNo = bt.readInt(2);
            this.m_GameControl.m_HistoricalInfo.setNoBonusRounds(ref bt, 2);
            bt.position += 6;

            m_aryJPNum[0] = bt.readUnsignedByte();
            m_aryJPNum[1] = bt.readUnsignedByte();
            m_aryJPNum[2] = bt.readUnsignedByte();
            for (int i = 0; i < m_aryJPNum.Length; ++i)
            {
                // Each byte holds the icon and the count as decimal digits: 43 gives icon 43 / 10
                // - 1 = 3 and count 43 % 10 = 3.
                m_aryJPIcon[i] = m_aryJPNum[i] / 10 - 1;
                m_aryJPNum[i] = m_aryJPNum[i] % 10;
            }

            m_SmallBarMgr.ResetAssign(m_aryJPIcon, m_aryJPNum);

            m_aryJPMoney[0] = bt.readInt(3);
            m_aryJPMoney[1] = bt.readInt(3);
            m_aryJPMoney[2] = bt.readInt(3);
            m_SmallBarMgr.UpdateJP(ref m_aryJPMoney, 0, 0, 50);

            int[] aryIcons = new int[27];
            for (int i = 0; i < aryIcons.Length; ++i)
            {
                aryIcons[i] = bt.readUnsignedByte();
            }

            m_BarMgr.SetBarType(0);
            m_BarMgr.ResetAssign(aryIcons);

            SetStep(enuStep.EnterRoom);
        }

        /// <summary>
        /// Reads a 4-byte balance, a 4-byte win, a 3-byte jackpot amount, the jackpot kind and
        /// three jackpot bytes; the remainder goes to CGameData.
        /// </summary>
        void rxResult(ByteArray bt)
        {
            m_iServerMoney = bt.readInt(4);
            m_iServerScore = bt.readInt(4);
            m_iServerJPMoney = bt.readInt(3);
            m_iJPKind = bt.readUnsignedByte();

            m_aryJPNum[0] = bt.readUnsignedByte();
            m_aryJPNum[1] = bt.readUnsignedByte();
            m_aryJPNum[2] = bt.readUnsignedByte();
            for (int i = 0; i < m_aryJPNum.Length; ++i)
            {
                m_aryJPIcon[i] = m_aryJPNum[i] / 10 - 1;
                m_aryJPNum[i] = m_aryJPNum[i] % 10;
            }

            m_SmallBarMgr.UpdateJP(ref m_aryJPMoney, m_iJPKind, m_iServerJPMoney, m_GameControl.totalBetValue);

            // CGameData gets the bet divided by 10 and, for a jackpot, the icon converted back by
            // +1 along with its count; with no jackpot it gets -1 and 0. For example, kind 2 with
            // byte 43 passes 4 and 3.
            m_GameData = new CGameData(bt, m_GameControl.totalBetValue / 10, (m_iJPKind == 0) ? -1 : m_aryJPIcon[m_iJPKind - 1] + 1, (m_iJPKind == 0) ? 0 : m_aryJPNum[m_iJPKind - 1]);

            SetStep(enuStep.PlayNormal);
        }

        void txPlayGame()
        {
            ByteArray bt = new ByteArray();
            bt.writeByte(0x15);
            // The bet goes out in one byte as a multiple of 50, so a bet of 500 is sent as 10. The
            // packet then passes through UseDockCard before sending.
            bt.writeByte((Byte)(m_GameControl.totalBetValue / 50));
            Byte[] aryPkg = bt.ToArray();

            Lobby.ItemPanel.UseDockCard(ref aryPkg);

            GameNetworkMgr.Current.SendPkg(aryPkg);
        }

        void txJPEnd()
        {
            ByteArray bt = new ByteArray();
            bt.writeByte(0x16);

            GameNetworkMgr.Current.SendPkg(bt.ToArray());
        }
        #endregion

        /// <summary>
        /// Steps listed roughly in the order of a round; Idle is the initial value.
        /// </summary>
        public enum enuStep
        {
            Idle = 0,
            EnterRoom,
            NewGame,
            PlayNormal,
            ShowHorse,
            ShowLine,
            ShowJP,
            CheckBonus,
            BeComeBonus,
            LeaveBonus,
            Score
        }
    }
}

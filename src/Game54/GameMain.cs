/*
 * Runs one slot game scene in Unity. A frame-counted step machine in Update works with callbacks
 * from the slot, bonus, scene-animation and control managers to carry each spin through a fixed
 * order: the play button, the server result, the reel stop, the line wins, an optional
 * once-per-spin bonus, any chained free rounds and the final score. m_GameRound picks which round
 * of the result held by m_GameData each lookup reads, so PlayRoll must raise it before that
 * round's data is used. Awake must wire the callbacks before any spin. In offline mode, built-in
 * packets or generated data take the place of the server.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game54
{
    /// <summary>
    /// Scene controller for the game. GetInstance finds it lazily, and the network layer reaches it
    /// through the GameInstance overrides.
    /// </summary>
    public class GameMain : GameInstance
    {
        /// <summary>
        /// Steps run by Update. Every step except STANDBY and PLAYROLL counts frames in m_iTimer,
        /// moves on at a fixed count and falls back to STANDBY while the next action runs.
        /// </summary>
        public enum enumIGameStep
        {
            STANDBY,
            PLAYROLL,
            WAITROLLING,
            CHECKAWARD_DELAY,
            SCOREEND_DELAY,
            GAMEOVER_DELAY,
            TESTDELAY,
        }
        /// <summary>
        /// Starts idle. onClickPlayGame only begins a spin from STANDBY, and from WAITROLLING it
        /// stops the reels early.
        /// </summary>
        public enumIGameStep m_eGameStep = enumIGameStep.STANDBY;
        [Header("ShowDirectlyWhenOfflineMode")]
        public bool m_IsOfflineMode = false;
        /// <summary>
        /// Comma-separated dump of the last start packet, built by RcvGameDataStart. It is only
        /// sent in the score-mismatch log in onRunScoreEnd.
        /// </summary>
        string DebugStr = string.Empty;

        [Header("Test Mode")]
        public int TestMode = 1;

        #region ==============Manager==============
        public CWinShowMgr m_WinShow;
        public Public.CGameControlMgr m_GameControl;
		/// <summary>
		/// Read from the control manager in PlayRoll, so every stop of that spin (timed or manual)
		/// uses the turbo setting that was active when the spin began.
		/// </summary>
		private bool m_IsTurbo = false;
        //主遊戲變數
        public bool m_bIsPlaying;
        private long m_CurUpdateTm = 0;
        private long m_LastUpdateTm = 0;
        private long m_UpdateDeltaTm = 0;
        /// <summary>
        /// Bet of the current spin, copied from totalBetValue at click time. It is used for the
        /// local balance deduction, the request byte, the history record and the mismatch log.
        /// </summary>
        private long m_betMoney = 0;
        /// <summary>
        /// Client-side sum of every score animation of this spin, including free rounds and bonus.
        /// It is checked against the server total in onRunScoreEnd.
        /// </summary>
        private int m_ClientTotalMoney = 0;
        /// <summary>
        /// ResetValue sets this to 0 and PlayRoll raises it, so the base spin is round 1 and each
        /// free round counts up from 2. CheckSlotNext and CheckFreeGame tell base and free rounds
        /// apart with it.
        /// </summary>
        private int m_GameRound = 1;
        /// <summary>
        /// Stops the bonus from being offered twice in one spin. It is also passed to the history
        /// record as the bonus flag.
        /// </summary>
        private bool m_isPlayedBonus = false;
        //routine
        public CreateDATA m_DataCreate;
        public GameData m_GameData;
        public SlotMgr m_SlotMgr;
        public BonusMgr m_BonusMgr;
        public TransSceneAnimMgr m_TransSceneAnimMgr;
        //Sound
        public SoundMgr m_SoundMgr;
        // Data
        public bool m_bReceiveData;
        private bool m_isFreeGame;
        /// <summary>
        /// True while a bonus game is running. It sends score animation ends to the bonus manager
        /// instead of the slot flow.
        /// </summary>
        private bool m_bBonus;
        #endregion ==============Manager==============

		/// <summary>
		/// Frame counter shared by every timed step. Each step resets it to 0 when it fires, and
		/// the early stop in onClickPlayGame resets it too.
		/// </summary>
		private int m_iTimer;
		/// <summary>
		/// Loop index held as a field, shared by the loops in InitMainGame and RcvGameDataStart.
		/// </summary>
		int index_i;
		/// <summary>
		/// When set with offline mode on, Start skips the offline setup. When set with offline mode
		/// off, a click runs NorGame without deducting money or sending a request.
		/// </summary>
		public bool m_ServerSingle = false;
        private static GameMain m_Instance = null;
        /// <summary>
        /// Lazy singleton lookup. The first access searches the scene with FindObjectOfType, and
        /// later calls return the cached object. It returns null if no GameMain exists, and the
        /// search runs again after OnDestroy clears the cache.
        /// </summary>
        public static GameMain GetInstance
        {
            get
            {
                if (m_Instance == null)
                {
                    GameMain instance = FindObjectOfType(typeof(GameMain)) as GameMain;
                    if (instance != null)
                    {
                        m_Instance = instance;
                    }
                }
                return m_Instance;
            }
        }

        /// <summary>
        /// Connects this class to every manager callback: data parsed, slot actions, bonus end,
        /// scene and score animation ends, and the control's run-score end. It runs in Awake so the
        /// links exist before Start or any network data can start a spin.
        /// </summary>
        void Awake()
        {
            m_GameControl.offlineMode = m_IsOfflineMode;

            m_GameData.m_CallBack = ReceiveAnalyzeData;
            m_SlotMgr.m_SlotEnd = onSlotActionOver;
            m_BonusMgr.m_BonusEnd = EndBonus;
            m_TransSceneAnimMgr.m_TransAnimEnd = onTransAnimEnd;
            m_TransSceneAnimMgr.m_ScoreAnimEnd = onScoreAnimEnd;
            m_GameControl.onRunScoreEnd.Add(new EventDelegate(onRunScoreEnd));

            m_WinShow.Init(m_WinShow.transform);
        }



        /// <summary>
        /// Offline setup only: it sets up the control, history and win display, does a full reset
        /// and builds the reels from the default icon layout. An empty ByteArray is enough because
        /// InitMainGame reads nothing from it in offline mode.
        /// </summary>
        private void Start()
        {
            if (m_IsOfflineMode && !m_ServerSingle)
            {
                XMain.instance.keepOneCamera();
                m_GameControl.reset();

                m_GameControl.machineNo = 9527;
                m_GameControl.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Spin);

                m_GameControl.m_HistoricalInfo.init();

                m_WinShow.SetVisible(false);
                ResetValue(true);

                ByteArray ba = new ByteArray();
                InitMainGame(ba);
            }
        }

        public override void gameInitialData(byte[] data)
        {
        }

        /// <summary>
        /// Server entry point for a new session. It resets the UI and per-spin state, then reads
        /// from the packet: a detail count, the machine number, the reel icon layout, and the rest
        /// for the history panel.
        /// </summary>
        public override void NewGameInitialData(byte[] data)
        {
            // Init
            m_GameControl.reset();
            m_GameControl.m_HistoricalInfo.init();
            m_WinShow.SetVisible(false);
            ResetValue(true);

            ByteArray ba = new ByteArray(data);
            // Skips byte 0, which holds the command; the detail count is the next byte.
            ba.position = 1;
            int detailNum = ba.readUnsignedByte();
            m_GameControl.machineNo = ByteArray.readInt(ba, 3);
            // Demo sessions override the server's machine number with a fixed value.
            if (m_bIsDemo)
                m_GameControl.machineNo = 9527;
            m_GameControl.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Spin);

            // Silver mode allows a maximum bet of 50 instead of 20.
            if (MachineSelector.isSilverMode)
            {
                m_GameControl.setMaxBet(50);
            }
            else
            {
                m_GameControl.setMaxBet(20);
            }

            // InitMainGame goes on reading from the same buffer position, so it has to run before
            // the history call, which takes whatever bytes it leaves.
            InitMainGame(ba);

            //處理使用者未開啟歷史紀錄情況
            m_GameControl.m_HistoricalInfo.setNewHistoricalData(m_GameControl.machineNo, detailNum, ba);
        }

        /// <summary>
        /// Leaving for the machine selector: it hides the win display and stops all sound, with a
        /// longer fade count than the 10 used when the game starts.
        /// </summary>
        public override void backToSelector()
        {
            m_WinShow.SetVisible(false);
            m_SoundMgr.StopAll();
            m_SoundMgr.SetFadeCount(60);
        }

        /// <summary>
        /// Dispatches on the command in byte 0. The start result goes to the game data parser and
        /// machine detail goes to the history panel; any other command is ignored.
        /// </summary>
        public override void NetworkHandle(ref byte[] data)
        {
            switch (data[0])
            {
                case (byte)NETWORK_CMD.PROTOCOL_54_START:
                    RcvGameDataStart(data);
                    break;
                case (byte)NETWORK_CMD.PROTOCOL_USER_MACHINEDETAIL:
                    recvHistoricalData(ref data);
                    break;
            }

        }

        /// <summary>
        /// Builds the reel icon layout and a combined count for SetSlotIcon, then starts the base
        /// music. The layout is six groups. In each group, a leading 1 followed by n counts as n+1
        /// icons; any other leading value counts as itself and is followed by that many bytes.
        /// icon_num is the product over the six groups.
        /// </summary>
        public void InitMainGame(ByteArray data)
        {
            List<int> icons = new List<int>();
            int icon_num = 1;
            if (!m_IsOfflineMode)
            {
                //Get Init Server Data
                int init_len = ByteArray.readInt(data, 2);
                // A length of 1 means the server sent no layout. One byte is consumed and the
                // offline default is used: six [1,6] groups, giving icon_num = 7^6 = 117649.
                if (init_len == 1)
                {
                    data.readUnsignedByte();
                    for (index_i = 0; index_i < 6; index_i++)
                    {
                        icons.Add(1);
                        icons.Add(6);
                        icon_num *= 7;
                    }
                }
                else
                {
                    int data_len = 0;
                    for (index_i = 0; index_i < init_len; index_i++)
                    {
                        icons.Add(data.readUnsignedByte());
                    }
                    // Walks the six groups by their leading byte. For example, [1,6, 3,a,b,c, ...]
                    // multiplies by 6+1 = 7 and moves 2 places, then multiplies by 3 and moves 4
                    // places. The list has to hold all six groups, or the indexing goes past its
                    // end.
                    for (index_i = 0; index_i < 6; index_i++)
                    {
                        if (icons[data_len] == 1)
                            icon_num *= icons[data_len + 1] + 1;
                        else
                            icon_num *= icons[data_len];
                        data_len += icons[data_len] + 1;
                    }
                }
            }
            else
            {
                for (index_i = 0; index_i < 6; index_i++)
                {
                    icons.Add(1);
                    icons.Add(6);
                    icon_num *= 7;
                }
            }


            // Whether the layout is treated as free or normal comes from the current m_isFreeGame.
            // At session start that is false after ResetValue(true).
            m_SlotMgr.SetSlotIcon(m_isFreeGame, m_GameData.TransInitSlotData(icons), icon_num);
            m_SoundMgr.SetFadeCount(10);
            m_SoundMgr.PlayMusic((int)SndIndex.BG_BASE, 0, true);
        }

        /// <summary>
        /// Keeps a readable dump of the packet for the mismatch log, with a marker after byte 8. It
        /// then hands the raw packet and the current total bet to m_GameData, which reports back
        /// through ReceiveAnalyzeData.
        /// </summary>
        public void RcvGameDataStart(byte[] _data)
        {
            DebugStr = string.Empty;
            for (index_i = 0; index_i < _data.Length; index_i++)
            {
                DebugStr += _data[index_i] + ",";
                if (index_i == 8)
                    DebugStr += " > ";
            }
            m_GameData.ReceiveAllGameData(_data, m_GameControl.totalBetValue);
        }

        public bool recvHistoricalData(ref byte[] data)
        {
            m_GameControl.m_HistoricalInfo.recvHistoricalData(ref data);
            return true;
        }
        void Update()
        {
            // Advances once per frame, so every delay below is counted in rendered frames, not
            // seconds.
            switch (m_eGameStep)
            {
                case enumIGameStep.STANDBY:
                    break;
                case enumIGameStep.PLAYROLL:
                    // Waits in PLAYROLL until ReceiveAnalyzeData has set the flag. The counter
                    // starts at 0 or above, so the step moves to WAITROLLING on the first frame
                    // after the data is there.
                    if (true == m_bReceiveData)
                    {
                        m_iTimer += 1;
                        if (m_iTimer >= 0)
                        {
                            m_iTimer = 0;
                            m_eGameStep = enumIGameStep.WAITROLLING;
                        }
                    }
                    break;
                case enumIGameStep.WAITROLLING:
                    m_iTimer += 1;
                    // Frame 15 puts the round's result on the reels and turns the button into
                    // Stop. Frame 20 stops the reels if the player has not done so already.
                    // Stopping leads to the slot manager's "RollEnd" callback.
                    if (15 == m_iTimer)
                    {
                        SetData();
                    }
                    else if (20 == m_iTimer)
                    {
                        m_iTimer = 0;
                        m_eGameStep = enumIGameStep.STANDBY;
                        m_GameControl.setBtnPlayEnabled(false);
                        m_SlotMgr.Stop(m_IsTurbo);
                    }
                    break;
                case enumIGameStep.CHECKAWARD_DELAY:
                    // Short pause before the line-win effects once the server reports a win.
                    m_iTimer += 1;
                    if (15 == m_iTimer)
                    {
                        m_iTimer = 0;
                        m_eGameStep = enumIGameStep.STANDBY;
                        StartSlotWin();
                    }
                    break;
                case enumIGameStep.SCOREEND_DELAY:
                    // A longer pause, 30 frames, after each score animation before moving to bonus
                    // or free checks.
                    m_iTimer += 1;
                    if (30 == m_iTimer)
                    {
                        m_iTimer = 0;
                        m_eGameStep = enumIGameStep.STANDBY;
                        CheckSlotNext();
                    }
                    break;
                case enumIGameStep.GAMEOVER_DELAY:
                    // Entered after leaving free rounds or a bonus. After 15 frames the spin ends
                    // with CheckGameOver.
                    m_iTimer += 1;
                    if (15 == m_iTimer)
                    {
                        m_iTimer = 0;
                        m_eGameStep = enumIGameStep.STANDBY;
                        CheckGameOver();
                    }
                    break;
                case enumIGameStep.TESTDELAY:
                    // Ends the spin one frame later through onRunScoreEnd, skipping CheckGameOver
                    // and its score run.
                    m_iTimer += 1;
                    if (1 == m_iTimer)
                    {
                        m_iTimer = 0;
                        m_eGameStep = enumIGameStep.STANDBY;
                        onRunScoreEnd();
                    }
                    break;
            }
        }

        /// <summary>
        /// Called by m_GameData once a start packet has been parsed. It releases the PLAYROLL wait
        /// in Update.
        /// </summary>
        void ReceiveAnalyzeData()
        {
            m_bReceiveData = true;
        }

        /// <summary>
        /// The play button does two jobs. In STANDBY it checks the balance and starts a spin. In
        /// WAITROLLING it stops the reels at once, skipping the rest of the 20-frame wait.
        /// </summary>
        public void onClickPlayGame()
        {
            if (m_eGameStep == enumIGameStep.STANDBY)
            {
                if (m_bIsPlaying)
                    return;

                if (m_IsOfflineMode == false)
                {
                    long money;
                    if (MachineSelector.isSilverMode)
                        money = Lobby.BasicInfo.Silver;
                    else
                        money = Lobby.BasicInfo.Money;

                    if (money < m_GameControl.totalBetValue)
                    {
                        // Insufficient funds: shows system message 32. In silver mode one word of
                        // the text is replaced, and the spin does not start.
                        string errorMsg = Utility.RentetiaUtility.GetSystemMsg(32);
                        if (MachineSelector.isSilverMode)
                        {
                            errorMsg = errorMsg.Replace("星幣", "銀幣");
                        }
                        UIMsgBox.Show(errorMsg, null, null, MsgBoxType.MsgBoxType_Ok);
                        return;
                    }
                }

                {
                    // Clears per-spin state only; a full reset of the managers happens only at
                    // session start. The bet, exit and play buttons stay disabled until
                    // onRunScoreEnd turns them back on.
                    ResetValue(false);
                    m_WinShow.FadeOut(5);
                    m_GameControl.setBtnBetEnabled(false);
                    m_GameControl.setBtnExitEnabled(false);
                    m_GameControl.setBtnPlayEnabled(false);
                    m_betMoney = m_GameControl.totalBetValue;
                }
                m_GameControl.m_HistoricalInfo._bPlaying = true;
                if (m_IsOfflineMode == false)
                {
                    if (m_ServerSingle == false)
                    {
                        // The bet is taken from the local balance before the server answers.
                        // onRunScoreEnd later overwrites the balance with the server's figure.
                        if (MachineSelector.isSilverMode)
                            Lobby.BasicInfo.Silver -= m_betMoney;
                        else
                            Lobby.BasicInfo.Money -= m_betMoney;
                        if (m_bIsDemo)
                        {
                            GameDemo.GameDemoTeach tc = FindObjectOfType<GameDemo.GameDemoTeach>();
                            tc.SpinToPlayGame();
                        }
                        else
                        {
                            // The request carries the bet in hundreds as one byte; for example, a
                            // bet of 2000 goes out as 20. The array is passed by ref, so
                            // UseDockCard can replace it before it is sent.
                            byte[] c_data1 = { (byte)NETWORK_CMD.PROTOCOL_54_START, (byte)(m_betMoney / 100) };
							Lobby.ItemPanel.UseDockCard(ref c_data1);
                            GameNetworkMgr.Current.Transmit(c_data1);
                        }

                        // Reels start spinning right away. The result is applied later, once
                        // Update sees the parsed data.
                        PlayRoll();
                    }
                    else
                    {
                        NorGame();
                    }
                }
                else
                {
                    NorGame();
                }
            }
            else if (m_eGameStep == enumIGameStep.WAITROLLING)
            {
                m_eGameStep = enumIGameStep.STANDBY;
                m_SlotMgr.Stop(m_IsTurbo);
                m_iTimer = 0;
                m_GameControl.setBtnPlayEnabled(false);
            }
        }

        public void StartSetData()
        {
            // Puts Update into PLAYROLL. From there the reels are only allowed to stop once
            // m_bReceiveData is set.
            m_eGameStep = enumIGameStep.PLAYROLL;
        }

        /// <summary>
        /// Passes the score animation to the scene animation manager. Its end comes back through
        /// onScoreAnimEnd with the same amount.
        /// </summary>
        public void ShowScore(int _ScoreNum, bool _isSlotGame, bool _isLion = false)
        {
            m_TransSceneAnimMgr.SetRunScore(_ScoreNum, _isSlotGame, _isLion);
        }

        /// <summary>
        /// Shows the free-round banner. The first entry shows element 0 of the current round's free
        /// icon data. Later rounds pass -1 and use the "Playing" animation. The animation's
        /// "FreeGameStartRoll" end is what spins the next round.
        /// </summary>
        public void FreeGamePlayRoll(bool _isFirstIntoFreeGame)
        {
            if (_isFirstIntoFreeGame)
                m_TransSceneAnimMgr.SetFreeGameRoundAnim("ShowFreeGameRound_FirstInto", m_GameData.GetSlotFreeIconData(m_GameRound)[0]);
            else
                m_TransSceneAnimMgr.SetFreeGameRoundAnim("ShowFreeGameRound_Playing", -1);

        }

        /// <summary>
        /// Starts one reel spin and advances the round. The first spin after ResetValue becomes
        /// round 1, and each free round takes the next number, which selects its data in SetData.
        /// </summary>
        private void PlayRoll()
        {
            m_SlotMgr.ResetSlotEffect();
            m_bIsPlaying = true;
			m_IsTurbo = m_GameControl.IsTurbo ();

            m_GameRound++;
            m_SlotMgr.play(m_isFreeGame, true);
        }

        /// <summary>
        /// Runs at frame 15 of WAITROLLING. It makes the button a Stop button and loads the reels
        /// with the result for the current round.
        /// </summary>
        private void SetData()
        {
            m_GameControl.setBtnPlayEnabled(true);
            m_GameControl.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Stop);
            m_SlotMgr.SetSlotData(m_GameData.GetSlotGameData(m_GameRound));
        }

        /// <summary>
        /// Plays the line effects for a round the data marks as a win. Without a win it goes
        /// straight on to the bonus and free checks.
        /// </summary>
        private void StartSlotWin()
        {
            if (m_GameData.GetIsSlotWin(m_GameRound))
                m_SlotMgr.StartRunLineEffect(m_GameData.GetSlotWinData(m_GameRound));
            else
                CheckSlotNext();
        }

        /// <summary>
        /// The bonus manager's end signal comes in two stages, and each stage plays its own return
        /// animation. Any other state string is ignored.
        /// </summary>
        private void EndBonus(string _state)
        {
            if (_state == "Step1")
                m_TransSceneAnimMgr.SetTransAnim("BonusIntoNormal_Step1");
            else if (_state == "Step2")
                m_TransSceneAnimMgr.SetTransAnim("BonusIntoNormal_Step2");
        }

        /// <summary>
        /// The server's game score decides whether the award pause and line effects run before the
        /// next checks.
        /// </summary>
        private void CheckSlotWin()
        {
            if (m_GameData.GetGameScore_Server() > 0)
                m_eGameStep = enumIGameStep.CHECKAWARD_DELAY;
            else
                CheckSlotNext();
        }

        /// <summary>
        /// Only the base round (round 1) can start the bonus. Free rounds go straight to the
        /// free-round check.
        /// </summary>
        private void CheckSlotNext()
        {
            if (m_GameRound == 1)
                CheckBonusGame();
            else
                CheckFreeGame();
        }

        private void CheckBonusGame()
        {
            // A bonus starts only once per spin and only if the data reports bonus rounds. Its
            // icon effect ends with "RunBonusIconEnd", which begins the transition into the bonus.
            if (!m_isPlayedBonus && m_GameData.GetBonusRound_Count() > 0)
            {
                m_bBonus = true;
                m_isPlayedBonus = true;
                m_SlotMgr.ResetSlotEffect();
                m_SlotMgr.StartRunBonusIconEffect(m_GameData.GetSlotBonusIconData());
            }
            else
            {
                CheckFreeGame();
            }


        }

        private void CheckFreeGame()
        {
            // In the base round, free icons start the move into free rounds; with none, the spin
            // ends. In free rounds, new free icons add rounds; otherwise the next round plays
            // until GetSlotGameRound is reached. After that the game returns to normal play, which
            // leads to game over through onTransAnimEnd.
            if (m_GameRound == 1)
            {
                if (m_GameData.GetSlotFreeIconDataCount(m_GameRound) > 0)
                {
                    m_SlotMgr.ResetSlotEffect();
                    m_SlotMgr.StartRunFreeIconEffect(m_isFreeGame, m_GameData.GetSlotFreeIconData(m_GameRound));
                    m_SlotMgr.SetNormalToFreeSlot(true);
                }
                else
                {
                    CheckGameOver();
                }
            }
            else
            {
                if (m_GameData.GetSlotFreeIconDataCount(m_GameRound) > 0)
                {
                    m_SlotMgr.ResetSlotEffect();
                    m_SlotMgr.StartRunFreeIconEffect(m_isFreeGame, m_GameData.GetSlotFreeIconData(m_GameRound));
                }
                else
                {
                    // For example, if the data holds 5 rounds, rounds 2 to 4 each start the next
                    // free round, and round 5 plays the return to normal.
                    if (m_GameRound < m_GameData.GetSlotGameRound())
                    {
                        m_SlotMgr.ResetSlotEffect();
                        FreeGamePlayRoll(false);
                    }
                    else
                    {
                        m_SlotMgr.ResetSlotEffect();
                        m_TransSceneAnimMgr.SetTransAnim("FreeIntoNormal");
                        m_SlotMgr.SetFreeToNormalSlot(true);
                    }
                }
            }
        }

        /// <summary>
        /// Ends a spin. It records history, starts the control's score run, which finishes through
        /// onRunScoreEnd, and shows the win display at half music volume only when the client total
        /// is above zero.
        /// </summary>
        private void CheckGameOver()
        {

            updateHistoricalData();
            m_GameControl.RunScoreAfterFlash(false);
            m_SlotMgr.CloseFrameLineSound();
            if (m_ClientTotalMoney > 0)
            {
                m_SoundMgr.SetMusicVol(0, .5f);
                m_SoundMgr.PlaySound((int)SndIndex.WINNER_RESULT_01);
                m_WinShow.FadeIn(5, m_ClientTotalMoney, m_GameControl.m_eBigWinType);
            }

        }

        private void updateHistoricalData()
        {
            // The history entry uses the client total, not the server's.
            m_GameControl.m_HistoricalInfo.updateHistoricalData((m_isPlayedBonus == true), m_betMoney, m_ClientTotalMoney);
        }

        /// <summary>
        /// Slot manager callback. "RollEnd" starts the win checks. The icon-effect ends start the
        /// bonus or free transitions. Other states do nothing here.
        /// </summary>
        void onSlotActionOver(string _state)
        {
            if (_state == "RollEnd")
            {
                CheckSlotWin();
            }
            else if (_state == "RunLineEnd")
            {
            }
            else if (_state == "RunBonusIconEnd")
            {
                m_TransSceneAnimMgr.SetTransAnim("NormalIntoBonus");
            }
            else if (_state == "RunFreeIconEnd")
            {
                // In the base round, free icons lead into free play. In a free round, they play
                // the extra-rounds animation using element 0 of that round's free icon data.
                if (m_GameRound == 1)
                    m_TransSceneAnimMgr.SetTransAnim("NormalIntoFree");
                else
                    m_TransSceneAnimMgr.SetFreeGameRoundAnim("AddFreeGameRound", m_GameData.GetSlotFreeIconData(m_GameRound)[0]);
            }
        }

        /// <summary>
        /// Scene animation callback that drives the flow between normal, free and bonus play. The
        /// _SetIcon and _SetInit states fire partway through a transition to swap the reels or set
        /// up the bonus behind the animation. The final states either start play or send the spin
        /// to GAMEOVER_DELAY.
        /// </summary>
        void onTransAnimEnd(string _state)
        {

            if (_state == "NormalIntoFree")
            {
                // Must be set before FreeGamePlayRoll, so the "FreeGameStartRoll" that follows
                // makes PlayRoll spin the free reels.
                m_isFreeGame = true;
                FreeGamePlayRoll(true);
                //表演效果轉換結束
            }

            else if (_state == "NormalIntoFree_SetIcon")
            {
                m_SlotMgr.SetNormalToFreeSlot(false);
            }

            else if (_state == "FreeIntoNormal")
            {
                // Cleared before the timed game over, so the next spin starts on normal reels.
                m_isFreeGame = false;
                m_iTimer = 0;
                m_eGameStep = enumIGameStep.GAMEOVER_DELAY;
            }

            else if (_state == "FreeIntoNormal_SetIcon")
            {
                m_SlotMgr.SetFreeToNormalSlot(false);
            }

            else if (_state == "NormalIntoBonus")
            {
                m_BonusMgr.StartPlayBonusGame();
            }

            else if (_state == "NormalIntoBonus_SetInit")
            {
                m_BonusMgr.BonusInit();
            }

            else if (_state == "BonusIntoNormal")
            {
                // After the bonus, the spin goes straight to game over; CheckFreeGame is not
                // called on this path.
                m_bBonus = false;
                m_BonusMgr.ResetBonus();
                m_iTimer = 0;
                m_eGameStep = enumIGameStep.GAMEOVER_DELAY;
            }

            else if (_state == "FreeGameStartRoll")
            {
                PlayRoll();
            }

        }

        /// <summary>
        /// Adds each finished score animation to the client total and shows it on the control. For
        /// example, awards of 200 then 300 leave 500 on screen. Outside a bonus the slot flow
        /// continues after SCOREEND_DELAY; inside one, the bonus manager gets the signal.
        /// </summary>
        void onScoreAnimEnd(int _ScoreNum)
        {
            m_ClientTotalMoney += _ScoreNum;
            m_GameControl.scoreValue = m_ClientTotalMoney;
            m_TransSceneAnimMgr.CloseScore();

            if (!m_bBonus)
                m_eGameStep = enumIGameStep.SCOREEND_DELAY;
            else
                m_BonusMgr.onScoraAnimEnd();

        }

        /// <summary>
        /// Finishes a spin once the control's score run ends. Outside demo and offline mode it
        /// sends command byte 23 and replaces the local balance with the server's. Outside demo it
        /// logs a mismatch between the client and server totals. It then restores idle state and
        /// buttons, and auto-bet starts the next spin from here.
        /// </summary>
        void onRunScoreEnd()
        {
            if (!m_bIsDemo)
            {
                if (!m_IsOfflineMode)
                {
                    ByteArray ba = new ByteArray();
                    ba.writeByte(23);
                    GameNetworkMgr.Current.Transmit(ba.ToArray());
                    if (MachineSelector.isSilverMode)
                        Lobby.BasicInfo.Silver = m_GameData.GetPlayerMoney_Server();
                    else
                        Lobby.BasicInfo.Money = m_GameData.GetPlayerMoney_Server();
                }
                // This runs in offline mode too, comparing against the score from locally fed
                // data. The player name is URI-escaped before it goes into the log.
                if (m_ClientTotalMoney != m_GameData.GetGameScore_Server())
                {
                    ErrorReport.SendDebugLog(
                        "Game54 WrongScore ,PlayName:" + System.Uri.EscapeDataString(Lobby.BasicInfo.playerName),
                        "MachineNumber: " + m_GameControl.machineNo,
                        "Player Total Money Server: " + m_GameData.GetPlayerMoney_Server() + ", Server Win: " + m_GameData.GetGameScore_Server() + ", Client Win: " + m_ClientTotalMoney.ToString() + ", Bet: " + m_betMoney.ToString() + ", IsUnlimitBet: " + GameFramework.isUnlimitBet.ToString() + ","
                            + "Data: " + DebugStr);
                }
            }
            m_SoundMgr.SetMusicVol(0, 1);
            // Cleared before the auto-bet call below; otherwise onClickPlayGame would return
            // early.
            m_bIsPlaying = false;
            m_eGameStep = enumIGameStep.STANDBY;
            m_GameControl.setBtnPlayEnabled(true);
            m_GameControl.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Spin);
            m_GameControl.setBtnBetEnabled(true);
            m_GameControl.setBtnExitEnabled(true);
            m_GameControl.scoreValue = 0;
            if (m_GameControl.IsAutoBet())
            {
                onClickPlayGame();
            }
        }


        /// <summary>
        /// Per-spin reset. Round 0 makes the next PlayRoll the base round 1. Passing true also
        /// resets the slot effects, the bonus and the scene animations; only session start does
        /// that.
        /// </summary>
        void ResetValue(bool _isInitAll = false)
        {
            m_GameRound = 0;
            m_ClientTotalMoney = 0;
            m_bBonus = false;
            m_isFreeGame = false;
            m_isPlayedBonus = false;
            m_bReceiveData = false;

            if (_isInitAll)
            {
                m_SlotMgr.ResetSlotEffect();
                m_BonusMgr.ResetBonus();
                m_TransSceneAnimMgr.ResetTransSceneMgr();
            }
        }
        void OnDestroy()
        {
            // Clears the cached singleton so GetInstance searches the scene again rather than
            // returning a destroyed object.
            m_Instance = null;
        }

        #region -=-=-=-=-=-=-=- Function -=-=-=-=-=-=-=-
        /// <summary>
        /// Offline or server-single spin. A bet under 100 returns without starting a roll.
        /// Otherwise it feeds a result through the same RcvGameDataStart path as a server packet,
        /// or through m_DataCreate, and then spins. The result still goes through
        /// ReceiveAnalyzeData before the reels can stop.
        /// </summary>
        private void NorGame()
        {
            if (m_betMoney < 100)
                return;
if(TestMode==5)
            {
                // Built-in start packet replayed for TestMode 5. It goes through the normal
                // parser.
                byte[] data = { 0x14, 0x0, 0x1e, 123, 165, 0x0, 0x0, 0x27, 0xf2, 0x54, 0x1c, 27, 115, 0x97, 0x11, 23, 121, 145, 117, 151, 20, 0x59, 0xc6, 40, 0x70, 0x3, 0x82, 108, 0xfe, 0x1, 0x4, 0x0, 0x5, 0x2, 0x2, 0x1, 0x4, 0x4, 0x4, 0x3, 0x4, 0x3, 0x2, 0x3, 4, 0x2, 0x2, 0x3, 0x0, 0x5, 0x4, 0x3, 0x3, 0x2, 0x2, 0x1, 0x5, 0x1, 0x4, 0x1, 0x2, 0x0, 0x3, 0x4, 0x3, 0x0, 0x3, 0x3, 0x3, 0x3, 0x4, 0x3, 0x5, 0x1, 0x9, 0x37, 0x23, 0x5, 0x29, 0x35, 11, 0x1, 0x19, 0x4, 0x1, 0x2, 0x2, 0x3, 0x2, 0x3, 0x3, 0x3, 0x2, 0x3, 0x5, 0x1, 0x2, 0x0, 0x0, 0x4, 0x2, 0x2, 0x3, 0x3, 0x4, 0x4, 0x4, 0x4, 0x4, 0x2, 0x4, 0x0, 0x3, 0x4, 0x5, 0x3, 0x1, 0x3, 0x3, 0x4, 0x1, 0x0, 0x0, 0x0, 0x2, 0x4, 0x3, 0x4, 0x2, 0x5, 0x5, 0x3, 0x2, 0x0, 0x0, 0x4, 0x4, 0x3, 0x1, 0x4, 0x3, 0x0, 0x0, 0x0, 0x0, 0x0, 0x4, 0x1, 0x0, 0x0, 0x3, 0x5, 0x3, 0x4, 0x2, 0x0, 0x1, 0x3, 0x3, 0x4, 0x1, 0x2, 0x4, 14, 41, 0x19, 0x32, 0x1, 0x3, 0x2, 0x5, 0x4, 0x4, 0x3, 0x2, 0x2, 12, 0x35, 30, 0x34, 0x36, 0x2, 10, 0xe, 0x4, 0x1, 0x0, 0x33, 11, 0x1, 0x3, 0x3, 0x1, 4, 0x3, 0x4, 0x3, 0x3, 0x3, 0x2, 0x3, 0x4, 0x3, 0x3, 0x3, 0x3, 0x7, 0x28, 0x3, 0x2d, 0xf, 0x2, 0x23, 0x19, 0x1, 0x3, 0x3, 0x3, 0x3, 0x3, 0x1, 0x3, 0x3, 4, 0x4, 0x3, 0x3, 0x3, 0x3, 0x0, 0x5, 0x3, 0x3, 0x0, 0x2, 0x3, 0x3, 0x3, 0x1, 0x2, 0x34, 0x33, 0x1, 0x0, 0x3, 0x2, 0x3, 0x5, 0x4, 0x1, 0x5, 0x3, 0x3, 0x4, 0x5, 0x0, 0x3, 0x3, 0x3, 0x5, 0x4, 0x2, 0x3, 0x0, 0x3, 0x5, 0x2, 0x1, 0x1, 4, 0x5, 0x0, 0x0, 0x1, 0x1, 0x3, 0x1, 4, 0x3, 8, 0x23, 0x37, 5, 15, 0x36, 0x35, 0x3, 10, 1, 0x2, 0x0, 0x3, 0x3, 0x3, 0x3, 0x4, 4, 0x3, 0x0, 4, 0x2, 0x0, 0x2, 4, 0x1, 4, 0x3, 0x1, 0x1, 0x3, 4, 0x4, 0x5, 0x3, 0x3, 4, 0x2, 0x3, 0x3, 4, 0x3, 0x5, 4, 0x5, 0x2, 0x1, 0x3, 4, 4, 0x1, 0x0, 0x6, 0x0, 0x4, 11, 0x23, 0x28, 0x33, 1, 0x5, 0x2, 0x5, 4, 0x4, 0x1, 0x5, 0x5, 0x2, 4, 0x2, 0x3, 0x5, 0x2, 0x3, 0x2, 0x0, 0x3, 0x0, 4, 0x4, 0x2, 0x3, 0x1, 0x2, 11, 0x2c, 50, 1, 40, 0x23, 5, 0x19, 0x36, 0x2d, 0x37, 20, 1, 2, 0x2, 4, 4, 0x2, 0x3, 4, 0x3, 0x3, 0x2, 0x3, 0x5, 0x1, 4, 4, 0x5, 4, 0x2, 4, 0x3, 0x5, 0x3, 0x1, 20, 0x35, 14, 1, 0x3, 0x2, 4, 4, 4, 0x3, 4, 0x5, 0x3, 0x3, 0x3, 0x3, 0x5, 0x3, 0x3, 20, 40, 0x2d, 1, 1, 0x3, 1, 4, 4, 4, 4, 0x2, 4, 0x3, 0x2, 12, 0x5, 15, 4, 0x2d, 20, 1, 0x36, 0x37, 0x3, 14, 0x33, 0x23, 1, 2, 1, 0x2, 4, 0x2, 0x3, 0x3, 0x3, 1, 4, 0x3, 0x3, 0x3, 0x5, 0x5, 1, 0x0, 0x0, 0x3, 0x3, 4, 0x3, 0x3, 0x0, 0x3, 0x2, 0x5, 1, 1, 0x3, 4, 0x3, 0x0, 0x0, 1, 0x3, 0x3, 0x3, 0x3, 1, 0x2, 0x0, 0x0, 0x0, 0x2, 0x3, 1, 0x3, 0x2, 0x3, 0x3, 0x3, 0x0, 0x0, 1, 0x2, 0x3, 0x3, 1, 0x2, 0x0, 1, 0x2, 0x2, 0x3, 0x5, 0x3, 0x0, 4, 0x2, 1, 0x2, 0x2, 0x0, 11, 0x36, 20, 0x35, 0x37, 0x2c, 10, 0x33, 50, 40, 14, 4, 1, 3, 4, 0x3, 0x2, 0x3, 1, 0x3, 0x2, 0x2, 1, 0x3, 0x5, 0x2, 0x2, 4, 0x3, 4, 0x2, 0x3, 7, 0x34, 0x23, 30, 0xf, 0x37, 50, 0x33, 0x5, 0xe, 20, 0x19, 0x2c, 0x35, 1, 4, 4, 0x3, 0x3, 4, 0x3, 0x3, 0x3, 0x0, 4, 4, 0x2, 1, 4, 0x2, 0x5, 0x2, 4, 1, 4, 1, 0x3, 0x5, 0x2, 0x0, 0x3, 0x5, 0x3, 40, 1, 0x3, 0x5, 0x3, 0x2, 0x2, 0x3, 10, 1, 0x34, 30, 20, 0x37, 10, 50, 5, 0x2, 0x35, 1, 4, 0x3, 0x3, 4, 0x3, 4, 0x2, 0x5, 1, 0x5, 0x3, 0x0, 0x2, 0x3, 1, 20, 1, 0x2, 0x3, 0x3, 4, 0x3, 4, 0x3, 0x0, 4, 0x3, 7, 0x3, 0x0, 0xf, 0xe, 40, 0x34, 0x33, 1, 4, 1, 0x5, 0x0, 0x3, 0x2, 0x3, 0x3, 0x3, 0x3, 0x2, 0x0, 0x2, 4, 4, 0x3, 0x3, 0x3, 0x3, 0x3, 0x0, 4, 0x2, 4, 0x3, 0x2, 0x3, 4, 0x3, 4, 4, 4, 0x3, 0x3, 0x3, 0x5, 0x2, 4, 0x5, 0x2, 0x0, 0x5, 4, 10, 0x19, 0x1e, 0x33, 1, 4, 0x5, 0x2, 1, 4, 0x3, 4, 4, 0x3, 0x3, 0x3, 0x3, 4, 4, 4, 0x3, 0x3, 0x5, 0x5, 0x3, 4, 4, 0x3, 0x3, 0x3, 0x0, 1, 0x3, 4, 4, 0x3, 4, 0x2, 0x0, 1, 4, 0x3, 0x3, 0x3, 1, 0x3, 0x2, 0x5, 0x3, 4, 0x2, 0x2, 0x0, 1, 0x3, 0x5, 4, 1, 0x0, 0x0, 0x0, 4, 0x3, 0x2, 4, 0x3, 0x2, 4, 0x3, 0x3, 4, 0x5, 4, 4, 0x5, 0x5, 0x2, 0x2, 4, 0x3, 4, 0x2, 0x3, 0x0, 0x0, 0x3, 4, 0x2, 0x0, 0x3, 0x3, 0x2, 1, 0x3, 4, 1, 4, 0x0, 1, 0x3, 0x3, 0x0, 0x0, 1, 0x3, 0x0, 1, 0x5, 0x5, 11, 0x19, 0x3, 0x2, 0x35, 0x33, 0x28, 30, 0x36, 14, 0xf, 4, 1, 0x5, 1, 0x3, 0x3, 4, 0x3, 0x3, 0x3, 4, 0x2, 0x3, 0x3, 0x3, 4, 0x3, 6, 30, 10, 1, 0x37, 0x5, 40, 1, 1, 0x3, 0x3, 0x3, 0x3, 0x3, 4, 0x2, 0x3, 4, 4, 1, 0x3, 0x5, 4, 0x3, 0x0, 0x5, 14, 1, 20, 0x2d, 0x29, 1, 0x0, 0x3, 1, 0x3, 0x3, 4, 1, 4, 0x2, 0x3, 12, 0x2c, 1, 0xf, 0x29, 20, 0x19, 11, 0x23, 10, 0x2, 30, 0x28, 4, 1, 4, 0x19, 40 };
                RcvGameDataStart(data);
            }
            else if (TestMode==6)
            {
                // Built-in start packet for TestMode 6.
                byte[] data = { 0x14, 0x0, 0x0, 0x2b, 0x3e, 0x0, 0x0, 0x2b, 0x3e, 0x15, 115, 0x33, 0x43, 0x33, 0x15, 0x71, 0x11, 0x41, 0xc1, 115, 0x33, 0x4c, 0x33, 113, 17, 0xc1, 0x11, 0xfe, 1, 5, 5, 5, 5, 5, 5, 4, 1, 0x0, 4, 0x0, 0x0, 4, 0x3, 0x3, 4, 1, 0x0, 5, 5, 5, 5, 4, 5, 0x2, 0x0, 0x2, 0x3, 0x2, 5, 4, 4, 0x3, 0x2, 0x3, 4, 5, 5, 0x0, 0x2, 4, 4, 0x3, 1, 0x0, 0x2, 4, 4, 5, 4, 0x0, 1, 0x3, 0x3, 0x0, 0x2, 0x2, 0x0, 0x2, 1, 4, 0x3, 0x0, 0x3, 0x2, 0x3, 0x2, 1, 0x0, 0x0, 1, 0x5, 1, 0x5, 4, 1, 0x2, 0x5, 0x0, 0x3, 1, 4, 0x3, 0x0, 1, 0x0, 4, 1, 0x2, 0x5, 0x3, 0x3, 0x0, 0x3, 0x5, 1, 0x0, 1, 1, 0x3, 1, 1, 1, 0x0, 0x3, 0x0, 0x0, 0x0, 1, 0x3, 8, 1, 0x0, 0x19, 0x32, 40, 5, 0x29, 0x33, 1, 0x2, 1, 0x0, 0x2, 4, 4, 1, 4, 0x3, 0x2, 0x0, 4, 4, 1, 0x3, 1, 12, 0x37, 14, 0x2d, 0x3, 0x23, 0x0, 0x19, 5, 0x33, 0x32, 0x2, 1, 1, 0x3, 4, 1, 0x0, 4, 0x2, 1, 5, 4, 0x0, 0x2, 4, 1, 0x3, 0x2, 0x3, 0x0, 0x0, 1, 4, 0x3, 11, 0x35, 0x3, 5, 0x23, 0x32, 0x29, 20, 0x33, 40, 0x34, 0x2c, 1, 4, 4, 0x3, 0x3, 0x0, 4, 5, 4, 0x2, 0x2, 0x3, 5, 4, 0x0, 0x3, 0x2, 0x34, 1, 1, 1, 0x3, 0x2, 4, 0x0, 0x3, 0x0, 0x0, 0x2, 0x3, 5, 0x0, 0x0, 0x2, 1, 4, 0x2, 5, 0x3, 0x0, 1, 0x0, 4, 0x2, 0x0, 4, 0x0, 0x0, 4, 1, 1, 0x0, 1, 0x0, 0x3, 1, 0x0, 0x2, 0x2, 0x3, 4, 1, 4, 0x2, 0x0, 1, 0x3, 4, 0x0, 1, 0x2, 1, 5, 0x32, 20, 0x33, 0x29, 11, 1, 1, 1, 0x0, 1, 4, 4, 0x2, 0x3, 1, 0x2, 0x35, 0x29, 1, 4, 0x3, 0x3, 1, 1, 5, 0x0, 0x2, 0x0, 1, 1, 1, 4, 4, 4, 5, 1, 0x0, 0x3, 0x2, 1, 0x2, 4, 0x2, 0x2, 0x0, 5, 0x2, 1, 4, 4, 0x0, 0x3, 0x3, 0x3, 5, 0x32, 0x33, 0x36, 0x35, 11, 0x2, 0x37, 0x34 };
                RcvGameDataStart(data);
            }
            else if (TestMode==7)
            {
                // Built-in start packet for TestMode 7.
                byte[] data = { 0x14, 0x0, 0x0, 0x2e, 0xb8, 0x0, 0x0, 0x2e, 0xb8, 0x15, 115, 0x33, 0x43, 0x33, 0x15, 0x71, 0x11, 0x41, 0xc1, 115, 0x33, 0x4c, 0x33, 113, 17, 0xc1, 0x11, 0xfe, 1, 5, 5, 5, 5, 4, 0x2, 0x3, 0x0, 0x0, 4, 0x2, 4, 0x3, 0x0, 4, 0x0, 0x2, 0x3, 5, 5, 5, 5, 0x3, 0x2, 0x2, 1, 0x0, 4, 1, 0x3, 0x3, 2, 4, 0x3, 5, 5, 5, 2, 0x3, 1, 0x0, 0x3, 0x0, 4, 0x0, 0x2, 0x0, 1, 0x3, 1, 0x0, 1, 0x0, 5, 0x2, 1, 0x2, 5, 0x0, 0x2, 0x2, 0x3, 0x2, 4, 0x3, 0x2, 0x0, 1, 1, 5, 1, 0x3, 0x3, 5, 0x2, 0x0, 1, 0x2, 4, 0x3, 0x0, 0x3, 1, 1, 5, 0x0, 0x3, 0x0, 0x3, 1, 0x0, 1, 0x3, 5, 4, 0x2, 0x3, 0x2, 5, 1, 1, 0x0, 1, 0x3, 0x0, 4, 4, 4, 0x0, 5, 5, 5, 1, 5, 0x2, 0x0, 5, 0x2, 0x2, 1, 5, 4, 4, 5, 0x2, 0x0, 0x3, 0x2, 1, 0x3, 1, 1, 0x0, 0x2, 0x2, 0x2, 1, 0x2, 4, 4, 0x3, 1, 4, 5, 5, 1, 5, 0x3, 1, 1, 4, 0x3, 0x3, 1, 0x0, 0x3, 0x3, 0x3, 1, 1, 0x2, 0x3, 4, 5, 5, 5, 0x2, 1, 0x2, 5, 0x3, 1, 0x2, 0x3, 5, 0x3, 0x2, 4, 1, 4, 0x2, 5, 0x0, 0x0, 1, 1, 1, 0x3, 0x2, 0x2, 0x2, 0x3, 4, 0x0, 4, 0x2, 0x2, 1, 0x0, 0x0, 0x2, 0x3, 0x0, 0x2, 0x2, 1, 0x0, 0x2, 4, 1, 1, 0x3, 0x2, 0x0, 0x2, 0x0, 0x0, 4, 5, 1, 4, 5, 1, 0x0, 4, 4, 0x0, 4, 0x2, 5, 0x0, 1, 0x2, 4, 1, 1, 0x3, 0x0, 1, 0x0, 5, 0x3, 5, 0x3, 4, 0x0, 0x2, 0x0, 0x0, 1, 0x0, 0x0, 0x3, 5, 0x2, 0x3, 4, 1, 1, 4, 4, 0x2, 5, 0x3, 1, 5, 0x2, 0x2, 0x3, 4, 0x2, 1, 1, 0x3, 5, 5, 0x3, 0x2, 4, 0x2, 1, 5, 1, 4, 1, 0x3, 1, 0x3, 0x0, 0x0, 0x0, 4, 5, 0x0, 5, 1, 0x2, 0x3, 1, 5, 0x3, 0x3, 1, 0x2, 5, 4, 0x3, 1, 4, 0x2, 0x3, 5, 5, 5, 5, 4, 0x0, 0x0, 0x3, 0x2, 1, 1, 1, 0x0, 5, 5, 5, 0x2, 0x3, 1, 1, 5, 1, 1, 0x0, 5, 4, 5, 5, 5, 0x2, 1, 0x3, 1, 0x2, 1, 5, 5, 5, 1, 1, 0x2, 4, 0x2, 0x3, 0x0, 0x0, 0x0, 0x2, 0x2, 20, 0x19 };
                RcvGameDataStart(data);
            }
            else if (TestMode==8)
            {
                // Built-in start packet for TestMode 8.
                byte[] data = { 0x14, 0x0, 0x0, 0x29, 0x86, 0x0, 0x0, 0x29, 0x86, 0x15, 115, 0x33, 0x43, 0x33, 0x15, 0x71, 0x11, 0x41, 0xc1, 115, 0x33, 0x4c, 0x33, 113, 17, 0xc1, 0x11, 0xfe, 1, 5, 5, 5, 5, 0x3, 0x2, 4, 0x0, 0x2, 5, 4, 1, 0x0, 1, 0x3, 0x3, 0x3, 5, 5, 5, 5, 5, 0x3, 4, 0x3, 1, 5, 0x3, 0x0, 0x2, 0x0, 4, 0x2, 1, 1, 1, 0x3, 4, 0x3, 0x3, 0x3, 5, 4, 0x3, 1, 0x2, 0x2, 5, 0x3, 5, 1, 5, 1, 5, 4, 0x2, 0x3, 0x2, 0x2, 0x2, 0x0, 0x2, 0x3, 1, 1, 0x3, 0x2, 4, 0x3, 0x0, 1, 1, 0x3, 0x2, 1, 4, 0x0, 0x2, 5, 0x2, 0x0, 1, 4, 0x0, 1, 0x3, 1, 1, 0x3, 5, 1, 0x3, 4, 4, 0x2, 5, 1, 0x3, 0x2, 0x3, 0x2, 0x3, 1, 0x0, 1, 1, 0x2, 4, 0x2, 5, 0x0, 0x3, 1, 1, 5, 1, 0x3, 1, 4, 1, 1, 0x2, 0x0, 0x0, 4, 0x2, 1, 0x0, 0x3, 5, 0x3, 0x3, 0x3, 0x2, 0x3, 5, 1, 0x3, 1, 0x2, 5, 5, 0x0, 1, 4, 4, 1, 0x0, 1, 0x2, 1, 1, 1, 0x2, 5, 1, 0x3, 0x3, 0x0, 11, 4, 0x3, 0x2, 0x19, 20, 0x29, 40, 0x2d, 0x34, 0x33, 0x37, 1, 0x0, 0x0, 1, 5, 0x2, 0x3, 4, 0x3, 0x0, 5, 0x3, 0x3, 0x0, 0x2, 5, 0x0, 0x0, 4, 1, 0x2, 0x2, 5, 0x0, 4, 1, 1, 0x3, 0x2, 0x0, 5, 0x0, 1, 4, 0x0, 0x3, 0x0, 5, 0x2, 0x2, 0x2, 0x3, 1, 1, 0x2, 1, 0x3, 0x2, 0x0, 5, 0x2, 1, 1, 5, 0x2, 0x0, 0x0, 1, 0x3, 0x2, 5, 4, 4, 4, 0x0, 1, 5, 5, 0x0, 0x3, 0x3, 1, 5, 0x3, 0x2, 4, 1, 1, 4, 0x3, 0x2, 0x2, 1, 1, 0x3, 5, 0x2, 4, 5, 1, 1, 1, 5, 1, 1, 4, 5, 5, 4, 0x0, 1, 0x3, 1, 4, 0x3, 4, 5, 1, 0x3, 5, 4, 4, 0x0, 0x0, 0x0, 1, 5, 1, 0x0, 0x3, 5, 4, 1, 0x3, 0x3, 1, 1, 1, 1, 4, 0x3, 4, 1, 0x35, 0x33, 0x36 };
                RcvGameDataStart(data);
            }
            else if (TestMode==9)
            {
                // Built-in start packet for TestMode 9.
                byte[] data = { 0x14, 0x0, 0x0, 70, 0x0, 0x0, 0x0, 70, 0x0, 0x15, 0x73, 0x33, 0x43, 0x33, 0x15, 0x71, 0x11, 0x41, 0xc1, 0x73, 0x33, 0x4c, 0x33, 0x71, 0x11, 0xc1, 0x11, 0xfe, 1, 5, 5, 5, 5, 5, 4, 1, 4, 2, 4, 5, 0x3, 1, 0x0, 0x3, 0x0, 1, 4, 5, 5, 5, 5, 4, 5, 0x3, 1, 0x0, 1, 4, 0x3, 0x2, 1, 0x0, 1, 5, 0x2, 1, 4, 1, 0x0, 0x3, 5, 0x0, 1, 0x2, 5, 4, 0x0, 0x2, 5, 0x2, 0x2, 0x0, 1, 5, 0x2, 0x2, 0x3, 0x2, 1, 0x0, 5, 1, 0x0, 4, 5, 0x3, 4, 0x0, 4, 5, 5, 0x0, 1, 5, 0x0, 5, 0x2, 0x2, 4, 0x0, 0x2, 0x3, 0x0, 4, 4, 4, 1, 0x0, 4, 0x2, 0x3, 5, 0x2, 5, 0x3, 1, 5, 4, 4, 1, 4, 1, 0x0, 1, 0x2, 1, 0x0, 1, 0x0, 0x3, 1, 1, 5, 0x3, 0x3, 0x3, 4, 0x3, 0x2, 1, 0x2, 0x2, 1, 1, 1, 4, 4, 0x2, 6, 20, 0x19, 0x23, 0x2d, 0x35, 0x37, 1, 0x2, 0x2, 5, 0x0, 5, 5, 0x3, 1, 1, 0x3, 0x2, 4, 0x0, 0x3, 0x0, 5, 0x2, 1, 0x0, 0x0, 1, 1, 1, 1, 0x0, 1, 0x0, 5, 0x2, 1, 0x0, 0x3, 5, 0x2, 0x2, 1, 0x0, 0x2, 4, 4, 1, 1, 4, 4, 0x3, 0x3, 0x3, 5, 1, 0x0, 1, 0x2, 0x0, 0x0, 0x0, 2, 1, 4, 4, 0x3, 5, 0x0, 0x2, 0x0, 4, 0x2, 0x0, 1, 0x3, 1, 0x0, 1, 0x0, 5, 0x3, 4, 0x2, 0x2, 1, 0x0, 0x0, 4, 0x0, 0x0, 0x2, 50, 0x36 };
                RcvGameDataStart(data);
            }
            else {
                // Other modes, including the 1 to 3 set by OnGUI, ask m_DataCreate for a result at
                // the current total bet.
                m_DataCreate.Create(TestMode, m_GameControl.totalBetValue);
            }


            PlayRoll();


        }
        #endregion
        /// <summary>
        /// Offline-only buttons that set TestMode. The choice takes effect on the next NorGame
        /// spin.
        /// </summary>
        void OnGUI()
        {

            if (m_IsOfflineMode)
            {
                if (GUI.Button(new Rect(1045, 220, 200, 40), "隨機盤面"))
                {
                    TestMode = 1;
                }
                if (GUI.Button(new Rect(1045, 270, 200, 40), "一般盤面固定，進FREE隨機"))
                {
                    TestMode = 2;
                }
                if (GUI.Button(new Rect(1045, 320, 200, 40), "一般盤面固定，進Bonus隨機"))
                {
                    TestMode = 3;
                }
            }
        }
    }
}

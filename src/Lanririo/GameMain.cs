/*
 * Runs one slot-machine round as a frame-driven state machine on top of GameInstance. A play click
 * checks the player's money and either sends command 20 to the server or, offline or single, feeds
 * a canned packet through NorGame, then starts the reels. The reply is parsed by GameData, and
 * Update moves through the enumIGameStep values using frame counters. Callbacks from SlotMgr
 * (SlotActionOver), WordMgr (WordMgrActionOver) and the bonus and rainbow-wild animations chain
 * the settlement: CheckBonus, CheckWin cascades, free games and CheckGameOver. onRunScoreEnd then
 * reconciles money and returns to STANDBY. The round and combo counters are shared by all these
 * callbacks and index GameData's results.
 */
using UnityEngine;

using Public;
using System;
using Utility;

namespace Lanririo
{
    public class GameMain : GameInstance
    {
        // 遊戲流程狀態
        public enum enumIGameStep
        {
            /// <summary>
            /// Idle: Update does nothing here, and onClickPlayGame only starts a round from this
            /// step; mid-round code also parks here while it waits for a callback.
            /// </summary>
            STANDBY,
            /// <summary>
            /// Entered through StartSetData; Update waits for m_bReceiveData and then 10 more
            /// frames before calling SetData.
            /// </summary>
            PLAYROLL,
            /// <summary>
            /// Reels spinning toward their target; they stop after 30 frames or when the stop
            /// button is pressed.
            /// </summary>
            WAITROLLING,
            /// <summary>
            /// A 15-frame pause before CheckBonus settles the current combo.
            /// </summary>
            CHECKAWARD_DELAY,
            /// <summary>
            /// Waits for SlotMgr to report "DownOver" after a cascade drop.
            /// </summary>
            WAITDOWN_DELAY,
        }

        static private GameMain m_Instance = null;
        /// <summary>
        /// Lazy lookup: the first access searches the scene; if nothing is found it returns null
        /// and searches again on the next access.
        /// </summary>
        static public GameMain GetInstance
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
        /// The current step, read by Update and onClickPlayGame and written by most of the
        /// callbacks below.
        /// </summary>
        public GameMain.enumIGameStep m_eGameStep;

        /// <summary>
        /// When true, no network messages are sent, Start builds the board locally and Update
        /// throttles the frame rate.
        /// </summary>
        public bool m_IsOfflineMode = false;

        public CWinShowMgr m_WinShow;
        public Public.CGameControlMgr m_GameControl = null;

        /// <summary>
        /// Captured from the control in PlayRoll and reused by every Stop call, so a stop matches
        /// the spin that started it.
        /// </summary>
        bool m_IsTurbo = false;

        bool m_bIsPlaying = false;   //當前方塊列是否轉動中																

        /// <summary>
        /// Values come from DateTime.UtcNow.Ticks (100 ns units) and are used only by the offline
        /// throttle in Update.
        /// </summary>
        long m_CurUpdateTm;                 // 本次循环时间
        long m_LastUpdateTm;
        long m_UpdateDeltaTm;               // 本次和上次的循环时间差
        
        /// <summary>
        /// Holds 24 icon ids: InitMainGame fills it from the init packet, and SetData and
        /// BonusGameOver replace it with GameData's arrays.
        /// </summary>
        int[] m_BarData = new int[24];          // 中間方塊列的結果資料
        
        //非服務器版本~測試用~附加訊息
        public CreateDATA m_DataCreate;                           //測試用
        /// <summary>
        /// Comma-separated bytes of the last result packet, sent with the wrong-score log in
        /// onRunScoreEnd.
        /// </summary>
        string DebugStr = string.Empty;     //印出受到訊息除錯用

        public GameData m_GameData;
        public SlotMgr m_SlotMgr;
        public BonusMgr m_BonusMgr;
        public WordMgr m_WordMgr;
        public SoundMgr m_SoundMgr;

		/// <summary>
		/// Set only by ReceiveAnalyzeData, the callback given to GameData in Awake; cleared by
		/// ResetValue at each play click.
		/// </summary>
		bool m_bReceiveData = false;        //是否接受獲得遊戲資料
        /// <summary>
        /// Set by SlotActionOver("DownOver") and consumed by WAITDOWN_DELAY; CheckWin and
        /// RainbowWildAnimOver clear it before a drop.
        /// </summary>
        bool m_bIsDownOver = false;

        bool m_isFreeGame = false;
		/// <summary>
		/// An absolute target for m_GameRound_FreeGame, not a remainder; for example, 5 awarded
		/// after 2 free spins gives 7.
		/// </summary>
		int m_GetFreeGame_Count = 0;        //可以玩幾場FreeGame
        bool m_bBonus = false;              //玩遊戲過程中是否有Bonus跳出來

        long m_betMoney = 0;
		long m_ClientTotalMoney = 0;	//玩家贏得金額
        
        /// <summary>
        /// Incremented by every PlayRoll; ResetValue zeroes it, so the normal spin of a round is
        /// always round 1.
        /// </summary>
        int m_GameRound = 0;				//玩家目前轉到哪一輪
        int m_GameCombo = 0;                //此輪combo到哪裡
        /// <summary>
        /// Saved in CheckBonus when a bonus starts, so BonusGameOver and Bonus_Into_FreeGame can
        /// return to the normal spin's position.
        /// </summary>
        int m_GameRound_NormalTemp = 0;
        int m_GameCombo_NormalTemp = 0;

        int m_GameRound_FreeGame = 0;		//FreeGame換到哪一輪

        /// <summary>
        /// Frame counter shared by the delayed steps; each step sets it back to 0 when its delay
        /// completes.
        /// </summary>
        int m_iTimer = 0;

        int TestMode = 5;		//0=正式 , 1=中獎 , 5=亂數中獎 , 6=無 , 7=FreeGame , 8=轉滿一輪 , 9=雙倍,10=FreeGame few times Wild, 11=FreeGame 20次 ShadowWild

        /// <summary>
        /// Loop index kept as a field and reused by the loops in InitMainGame and RcvGameDataStart.
        /// </summary>
        int index_i = 0;

        bool m_ServerSingle = false;
        /// <summary>
        /// Copied from m_ServerSingle at the play click, so onRunScoreEnd follows the mode that was
        /// in effect when the round started.
        /// </summary>
        public bool m_TempServerSingle = false;

		// Use this for initialization
        private void Awake()
        {
			// The inspector references must be assigned before Awake, because they are used here
			// without a null check.
			m_GameControl.offlineMode	= m_IsOfflineMode;

            //创建接口
            m_GameData.m_CallBack = ReceiveAnalyzeData;

            // Ending the score run-up is what finishes a round, through onRunScoreEnd.
            m_GameControl.onRunScoreEnd.Add(new EventDelegate(onRunScoreEnd));

            m_WinShow.Init(m_GameControl.transform);
        }
        
        private void Start()
        {
			// The offline start uses a fixed machine number and an empty buffer; InitMainGame
			// ignores the buffer's contents when offline.
			if(m_IsOfflineMode)
			{	
				m_GameControl.reset();
				m_GameControl.machineNo		= 9527;
				m_GameControl.setBtnPlayPic(BtnPlayType.BtnPlayType_Spin);
				m_GameControl.m_HistoricalInfo.init();
				m_WinShow.SetVisible(false);
				ResetValue(true);
				ByteArray ba	= new ByteArray();
				InitMainGame(ba);
			}
        }

        public override void gameInitialData(byte[] data)
        {
            
        }

        /// <summary>
        /// Handles the machine's init packet: it clears the state, reads the header, sets the bet
        /// cap and hands the rest of the buffer on.
        /// </summary>
        public override void NewGameInitialData(byte[] data)
        {
            m_GameControl.reset();
            m_GameControl.m_HistoricalInfo.init();
            m_WinShow.SetVisible(false);
            ResetValue(true);

            ByteArray ba = new ByteArray(data);
            // Position 1 skips the command byte; the wheel byte and then the machine number follow
            // it.
            ba.position = 1;
            int wheel = ba.readUnsignedByte();
            m_GameControl.machineNo = ByteArray.readInt(ba, 3);
            // Bet cap: silver mode at lobby level 0 gets 20 and higher levels get 50; the other
            // mode always gets 20.
            if (MachineSelector.isSilverMode)
            {
                if (Lobby.BasicInfo.Level == 0)
                {
                    m_GameControl.setMaxBet(20);
                }
                else
                {
                    m_GameControl.setMaxBet(50);
                }
            }
            else
            {
                m_GameControl.setMaxBet(20);
            }

			// InitMainGame reads the icon list from the same buffer, so the history reader
			// afterwards receives only the bytes left after the icons; this order must be kept.
			InitMainGame(ba);

			m_GameControl.m_HistoricalInfo.setNewHistoricalData(m_GameControl.machineNo, wheel, ba);
        }

        public override void backToSelector()
        {
            m_WinShow.SetVisible(false);
            m_SoundMgr.StopAll();
        }
        
		public override void NetworkHandle(ref byte[] data)
		{
			// The first byte selects the handler: 20 is a round result and 184 is history data;
			// any other command is ignored.
			byte cmd = data[0];
			switch (cmd)
			{
			case 20:
			{
				RcvGameDataStart(data);
				break;
			}

			case 184:
			{
				bool recvOk = recvHistoricalData(ref data);
				break;
			}

			default:
				break;
			}
		}

		//初始化主遊戲要吃得資料
        public void InitMainGame(ByteArray data)
		{
            if (!m_IsOfflineMode)
			{
				// All count icons are read so the buffer moves past them, even if count exceeds
				// 24; only the first 24 are stored.
				int count	= ByteArray.readInt(data, 2);
				for(index_i = 0 ; index_i < count ; index_i++)
				{
					int icon	= data.readUnsignedByte();
					if (index_i < m_BarData.Length)
					{
						m_BarData[index_i]	= icon;
					}
				}
			}
			else
			{
				//離線測試顯示轉禿圖示
				for(index_i = 0 ; index_i < 24 ; index_i++)
				{
					// Offline, all 24 cells show icon 8.
					m_BarData[index_i]	= 8;
				}
			}
            m_SlotMgr.SetIcons(m_BarData);

            // Music 4 plays on channel 0, the same channel that CheckBonus stops when a bonus
            // begins.
            m_SoundMgr.PlayMusic(4, 0);
        }
		
		//接受遊戲資料，包括所有可能會用到的資料
		
		public void RcvGameDataStart(byte[] _data)
        {
			DebugStr = string.Empty;
			// Builds the debug text, with " > " after byte index 8; for example
			// {20,0,0,0,0,0,0,0,0,70} gives "20,0,0,0,0,0,0,0,0, > 70,".
			for (index_i = 0 ; index_i < _data.Length; index_i++)
            {
                DebugStr = DebugStr + _data[index_i] + ",";
                if (index_i == 8)
                {
                    DebugStr += " > ";
                }
            }

            // The total bet is passed along with the raw packet; m_bReceiveData changes only
            // through the GameData callback.
            m_GameData.ReceiveAllGameData(_data, m_GameControl.totalBetValue);
        }

        /// <summary>
        /// 设置历史数据
        /// </summary>
        public bool setHistoricalData(ref byte[] data)
        {
			// Applies a history packet: the no-bonus round field, then the history records
			// starting at offset 15.
			m_GameControl.m_HistoricalInfo.setNoBonusRounds(ref data, 2, 1);
			m_GameControl.m_HistoricalInfo.setHistoricalData(ref data, 15);
            return true;
        }

        /// <summary>
        /// 接受历史数据
        /// </summary>
        public bool recvHistoricalData(ref byte[] data)
        {
			// Returns true whatever the history reader reports.
			bool ok = m_GameControl.m_HistoricalInfo.recvHistoricalData(ref data);
            return true;
        }
        
        // Update is called once per frame
        private void Update()
        {
            if(m_IsOfflineMode)
            {
                // 让Loop函数满足时间间隔
				m_CurUpdateTm = System.DateTime.UtcNow.Ticks;
				m_UpdateDeltaTm	= m_CurUpdateTm - m_LastUpdateTm;
				// 300000 ticks is 30 ms, and dividing by 10000 converts ticks to ms; for example,
				// a delta of 100000 ticks sleeps (300000-100000)/10000 = 20 ms.
				if (m_UpdateDeltaTm < 300000L)
				{
					System.Threading.Thread.Sleep((int)((300000L - m_UpdateDeltaTm) / 10000L));
				}
				m_LastUpdateTm	= System.DateTime.UtcNow.Ticks;
            }
            
            switch(m_eGameStep)
            {
			case enumIGameStep.STANDBY: // 待機中..未執行遊戲

				break;
            case enumIGameStep.PLAYROLL:

                //必須要等收到回復訊息才執行
                if (m_bReceiveData)
                {
                    m_iTimer++;
                    if (m_iTimer == 10)
                    {
                        m_iTimer = 0;
                        // The step is set to STANDBY first because SetData itself moves it on to
                        // WAITROLLING.
                        m_eGameStep = GameMain.enumIGameStep.STANDBY;
                        SetData();
                    }
                }
                break;
                
            //滾動中,用按下按鈕強制停止
            case GameMain.enumIGameStep.WAITROLLING:
                m_iTimer++;

                if (m_iTimer == 30)
                {
                    m_iTimer = 0;
                    m_eGameStep = enumIGameStep.STANDBY;

                    m_GameControl.setBtnPlayEnabled(false);
                    // This automatic stop after 30 frames matches the manual stop in
                    // onClickPlayGame; both disable the button until the round ends.
                    m_SlotMgr.Stop(m_IsTurbo);
                }
                break;
			
            case GameMain.enumIGameStep.CHECKAWARD_DELAY: // 開始結算
                m_iTimer++;

                if (m_iTimer == 15)
                {
                    // STANDBY here only pauses Update while CheckBonus and the animations it
                    // starts run their callbacks.
                    m_eGameStep = GameMain.enumIGameStep.STANDBY;
                    m_iTimer = 0;
                    CheckBonus();
                }
                break;
            
            case GameMain.enumIGameStep.WAITDOWN_DELAY:

                if (m_bIsDownOver)
                {
                    m_bIsDownOver = false;
                    // Each cascade drop goes back through the settlement delay, so every combo
                    // passes through CheckBonus and then CheckWin again.
                    m_eGameStep = GameMain.enumIGameStep.CHECKAWARD_DELAY;
                }
                break;
            }
        }

        void ReceiveAnalyzeData()
        {
            m_bReceiveData = true;
        }

        //按下玩遊戲按鈕
        public void onClickPlayGame()
        {
            // A new round starts only from STANDBY while m_bIsPlaying is false; PlayRoll sets that
            // flag and only onRunScoreEnd clears it.
            if (m_eGameStep == enumIGameStep.STANDBY)
            {
                if (m_bIsPlaying)
                {
                    return;
                }

                //如果是伺服器版本要做以下判斷，離線版只要突破數字就給按
                if (!m_IsOfflineMode)
                {
                    long playerMoney = 0;
                    if (MachineSelector.isSilverMode)
                    {
                        playerMoney = Lobby.BasicInfo.Silver;
                    }
                    else
                    {
                        playerMoney = Lobby.BasicInfo.Money;
                    }
                    //玩家現有的金錢是否大於最低面額,小於則提示不能玩
                    if (playerMoney < m_GameControl.totalBetValue)
                    {
                        string textmsg = RentetiaUtility.GetSystemMsg(32);
                        if (MachineSelector.isSilverMode)
                        {
                            // In silver mode the message's currency word is swapped to match.
                            textmsg = textmsg.Replace("星幣", "銀幣");
                        }
                        UIMsgBox.Show(textmsg);

                        return;
                    }
                }

                // No init-all reset here, so the bonus and word managers keep their state between
                // rounds.
                ResetValue();
                
				m_WinShow.FadeOut(5);

                m_GameControl.setBtnBetEnabled(false);
                m_GameControl.setBtnExitEnabled(false);
                m_GameControl.setBtnPlayEnabled(false);
				
                // The bet is fixed here for the whole round: it is used by the message, the
                // deduction, the bonus setup, the history and the log.
                m_betMoney = m_GameControl.totalBetValue;
                m_GameControl.m_HistoricalInfo._bPlaying	= true;
				

				//玩家按下按鈕是否送訊息給伺服器
				if(!m_IsOfflineMode)
				{
                    m_TempServerSingle = m_ServerSingle;
					//如果不是單機版，玩家按玩遊戲要送訊息給server
                    if (!m_ServerSingle)
                    {
                        // The packet is command 20 plus the bet in units of 100; for example, a
                        // bet of 500 sends {20, 5}. UseDockCard receives the array by ref before
                        // it is sent.
                        byte[] data = new byte[2] { 20, (byte)(m_betMoney / 100) };
                        Lobby.ItemPanel.UseDockCard(ref data);
						GameNetworkMgr.Current.Transmit(data);                       

                        //客戶端把該方反方塊先扣掉
                        if (MachineSelector.isSilverMode)
                        {
                            // The bet is deducted locally right away; onRunScoreEnd later
                            // overwrites the balance with the server's figure.
                            Lobby.BasicInfo.Silver -= m_betMoney;
                        }
                        else
                        {
                            Lobby.BasicInfo.Money -= m_betMoney;
                        }

                        //送完訊息跑轉動
                        PlayRoll();
                    }
                    //單機版
                    else
                    {
                        NorGame();
                    }
				}
				//離線版
				else
				{
					NorGame();
				}
            }
            //按下停止鈕,強制停止
            else if (m_eGameStep == enumIGameStep.WAITROLLING)
            {
                m_eGameStep = enumIGameStep.STANDBY;
                m_SlotMgr.Stop(m_IsTurbo);
                // The timer is reset so the WAITROLLING auto-stop cannot fire a second time.
                m_iTimer = 0;
                m_GameControl.setBtnPlayEnabled(false);
            }
        }

        void PlayRoll()
        {
            m_bIsPlaying = true;
            
            //滾轉動畫
            m_IsTurbo = m_GameControl.IsTurbo();
            
            // Free-game spins also advance the free-round counter and take one off the displayed
            // free-game number.
            m_GameRound++;

            if (m_isFreeGame)
            {
                m_GameRound_FreeGame++;
                m_WordMgr.Add_FreeGame_Num(-1);
            }
           m_SlotMgr.Play(m_IsTurbo, m_isFreeGame);
        }

        //資料回來，重新設定
        public void StartSetData()
        {
            // Switches to PLAYROLL, where Update waits for the reply and then the 10-frame delay.
            m_eGameStep = GameMain.enumIGameStep.PLAYROLL;
        }

        public void SetData()
        {
            m_GameControl.setBtnPlayEnabled(true);
            //轉換按鈕圖示
            m_GameControl.setBtnPlayPic(BtnPlayType.BtnPlayType_Stop);
            //設定中間方塊列結果
            m_BarData = m_GameData.GetRoundIconData(m_GameRound, m_GameCombo);
            m_SlotMgr.SetTarget(m_BarData);

            m_eGameStep = enumIGameStep.WAITROLLING;
        }

        public void SlotActionOver(string _State)
        {
            //轉動結果都設定好了，以下開始做結算的部份，先看有無得分啦~~
            if (_State == "RollOver")
            {
                //贏得分數大於0
                if (m_GameData.GetGameScore_Client() > 0)
                {
                    m_eGameStep = enumIGameStep.CHECKAWARD_DELAY;
                }
                //本輪有Bonus，要開始啦~
                else if (m_GameData.GetBonusIconCount(m_GameCombo) > 0)
                {
                    m_eGameStep = enumIGameStep.CHECKAWARD_DELAY;                
                }
                //本輪有隱藏彩虹玩，要開始啦~
                else if (m_GameData.GetRoundRainbowWild(m_GameRound, m_GameCombo).Count > 0)
                {
                    m_eGameStep = enumIGameStep.CHECKAWARD_DELAY;
                }
                else
                { 
                    CheckGameOver();
                }
            }
            else if (_State == "ShowScore")
            { 
                // combo-1 is used because CheckWin increments m_GameCombo when it starts the drop;
                // for example, showing at combo 2 displays combo 1's score.
                m_WordMgr.StartWordMgrAction("Show_Combo_Score", m_GameCombo,m_GameData.GetRoundComboScore(m_GameRound, m_GameCombo-1));
            }
            else if (_State == "DownOver")
            {
                m_bIsDownOver = true;
            }
        }

        public void BonusIconAnimOver()
        {
            m_WordMgr.StartWordMgrAction("Normal_Into_Bonus", -1);
        }

        public void BonusGotoFreeGame(int _FreeGameCount = 5)
        {                
                m_isFreeGame = true;
                // For example, the default 5 with no free spins played gives a target of 5, and
                // CheckGameOver keeps spinning while m_GameRound_FreeGame < 5.
                m_GetFreeGame_Count = _FreeGameCount + m_GameRound_FreeGame;
                                
                m_SlotMgr.SetIcons_FreeGameStart(8);

                m_WordMgr.StartWordMgrAction("Bonus_Into_FreeGame", -1);
        }

        public void BonusGameOver()
        {
            // Returns to the position saved in CheckBonus and redraws the board from it.
            m_GameRound = m_GameRound_NormalTemp;
            m_GameCombo = m_GameCombo_NormalTemp;
            m_BarData = m_GameData.GetRoundIconData(m_GameRound, m_GameCombo);

            m_SlotMgr.SetIcons(m_BarData);

            m_WordMgr.StartWordMgrAction("Bonus_Into_Normal", -1);
        }
        
        public void RainbowWildAnimOver()
        {
            // Continues the cascade just as CheckWin's second branch does, once the rainbow-wild
            // animation has finished.
            if (m_GameCombo + 1 < m_GameData.GetRoundComboCount(m_GameRound))
            {
                m_SlotMgr.SetExplodeTarget(m_GameData.GetRoundExplodeMap(m_GameRound, m_GameCombo), m_GameData.GetRoundIconData(m_GameRound, m_GameCombo + 1));

                m_SlotMgr.StartExplodeDown();

                m_GameCombo++;
                m_bIsDownOver = false;
            }
            else
            { 
                CheckGameOver();
            }
        }

        public void WordMgrActionOver(string _State)
        {
            if (_State == "Normal_Into_Bonus")
            {
				// The bonus is set up from the current combo's bonus data, its icon count and the
				// round's bet.
				m_BonusMgr.SetInitBonus(m_GameData.GetBonusData(m_GameCombo), m_GameData.GetBonusIconCount(m_GameCombo), m_betMoney);           
            }
            else if (_State == "Bonus_Into_Normal")
            {
                m_BonusMgr.SetFoxGodOpen(false);
                CheckWin();
                
            }
            else if (_State == "Bonus_Into_FreeGame")
            {
                // The round becomes the saved normal round plus the free spins played; for
                // example, 1 + 0 = 1, which PlayRoll then raises to 2.
                m_GameRound = m_GameRound_NormalTemp;
                m_GameRound += m_GameRound_FreeGame;
                m_GameCombo = 0;

                PlayRoll();
            }
            else if (_State == "FreeGame_Into_Bonus")
            {
                m_BonusMgr.FreeGameToBonus();
            }
            //顯示combo分數字樣
            else if (_State == "Show_Combo_Score")
            {
                // Adds the same combo-1 score that was just displayed, then waits for the drop to
                // finish.
                AddScoreToCtrl(m_GameData.GetRoundComboScore(m_GameRound, m_GameCombo - 1));
                
                m_eGameStep = GameMain.enumIGameStep.WAITDOWN_DELAY;
            }
            else if (_State == "Show_Bonus_Score")
            {
                m_BonusMgr.ScoreShowOver(_State);
            }
        }

        /// <summary>
        /// 判斷BONUS訊息
        /// </summary>
        void CheckBonus()
        {
            // Only round 1, the normal spin, can trigger a bonus; free-game spins have higher
            // round numbers and go straight to CheckWin.
            if (m_GameRound == 1)
            { 
                if (m_GameData.GetBonusIconCount(m_GameCombo) > 0)
                {
                    m_bBonus = true;

                    m_GameRound_NormalTemp = m_GameRound;
                    m_GameCombo_NormalTemp = m_GameCombo;
                  
                    //先把小格子的結果值換掉
                    m_SlotMgr.SetBonusIcons(m_GameData.GetBonusData(m_GameCombo), m_GameData.GetBonusIconCount(m_GameCombo));
    
                    m_SoundMgr.StopMusic(0);
                    m_SoundMgr.PlaySound(7);
                    
                    m_WordMgr.SetCam_Fox_Active(true);

                    m_BonusMgr.SetFoxGodOpen( true);
                }
                else
                { 
                    CheckWin();
                }
            }
            else
            { 
                CheckWin();
            }
        }

        /// <summary>
        /// 看看有無中獎啦
        /// </summary>
        void CheckWin()
        {
            // Order of priority: a rainbow wild first, whose animation end returns through
            // RainbowWildAnimOver; then the next cascade combo; otherwise the game ends.
            if (m_GameData.GetRoundRainbowWild(m_GameRound, m_GameCombo).Count > 0)
            {
                m_SlotMgr.SetRainbowWild(m_GameData.GetRoundRainbowWild(m_GameRound, m_GameCombo));
                m_SoundMgr.PlaySound(5);
            }
            else if (m_GameCombo + 1 < m_GameData.GetRoundComboCount(m_GameRound))
            {
                m_SlotMgr.SetExplodeTarget(m_GameData.GetRoundExplodeMap(m_GameRound,m_GameCombo) , m_GameData.GetRoundIconData(m_GameRound, m_GameCombo + 1));

                m_SlotMgr.StartExplodeDown();

                // The combo advances after the drop starts, which is why the later score steps
                // read combo-1.
                m_GameCombo++;
                m_bIsDownOver = false;
            }
            else
            { 
                CheckGameOver();
            }
        }

        void CheckGameOver()
        {
            if (m_isFreeGame)
            {
                // Free games keep spinning until the target is reached, then lead into
                // FreeGame_Into_Bonus; a normal end records history and starts the score run-up.
                if (m_GameRound_FreeGame < m_GetFreeGame_Count)
                {
                    m_GameCombo = 0;
                    PlayRoll();
                }
                else
                {
                    m_isFreeGame = false;

                    m_WordMgr.StartWordMgrAction("FreeGame_Into_Bonus", -1);
                }
            }
            else
            {
                updateHistoricalData();
                m_GameControl.RunScoreAfterFlash();
			
                if (m_ClientTotalMoney > 0)
                {
                    // The win panel is shown only when the round's total win is positive.
                    m_WinShow.FadeIn(5, m_ClientTotalMoney, m_GameControl.m_eBigWinType);
                }
            }
        }

        /// <summary>
        /// 累加本局贏得分數
        /// </summary>
        /// <param name="_Score">要加上的分數</param>
        public void AddScoreToCtrl(long _Score)
        {
            // Adds to both the round total used for the log comparison and the controller's shown
            // score.
            m_ClientTotalMoney += _Score;
            m_GameControl.scoreValue += _Score;
        }

        /// <summary>
        /// 歷史記錄資訊記錄
        /// </summary>
        void updateHistoricalData()
        {
			m_GameControl.m_HistoricalInfo.updateHistoricalData(m_bBonus, m_betMoney, m_ClientTotalMoney, 1);
        }
			

        /// <summary>
        /// 計分跑完，結束本局
        /// </summary>
        void onRunScoreEnd()
        {
            if (!m_IsOfflineMode)
            {
                //要送計分完成訊息
                if (!m_TempServerSingle)
                {
                    // Command 23 reports that scoring is complete; the local balance is then
                    // replaced by the server's total, which undoes the early deduction.
                    ByteArray ba = new ByteArray();
                    ba.writeByte(23);
                    bool bOk = GameNetworkMgr.Current.Transmit(ba.ToArray());

                    if (MachineSelector.isSilverMode)
                    {
                        Lobby.BasicInfo.Silver = m_GameData.GetPlayerMoney_Server();
                    }
                    else
                    {
                        Lobby.BasicInfo.Money = m_GameData.GetPlayerMoney_Server();
                    }
                }
            }

            // A round total that differs from the server's score is reported together with the raw
            // packet bytes kept in DebugStr.
            if (m_ClientTotalMoney != m_GameData.GetGameScore_Server())
            {
                string logMsg = "Lanririo WrongScore ,PlayName:" + System.Uri.EscapeDataString(Lobby.BasicInfo.playerName);
                string logTitle = "MachineNumber: " + m_GameControl.machineNo;
				string logContent = "Player Total Money Server: " 
                    + m_GameData.GetPlayerMoney_Server() + ", Server Win: " 
                    + m_GameData.GetGameScore_Server() + ", Client Win: " + m_ClientTotalMoney
                    + ", Bet: " + m_betMoney 
                    + ", IsUnlimitBet: " + GameFramework.isUnlimitBet
                      + ",Data: "+DebugStr;

                ErrorReport.SendDebugLog(logMsg, logTitle, logContent, null);
            }

            m_bIsPlaying = false;
			
            m_eGameStep = enumIGameStep.STANDBY;
			
            //选择按钮
            m_GameControl.setBtnPlayEnabled(true);
            m_GameControl.setBtnPlayPic(BtnPlayType.BtnPlayType_Spin);
            m_GameControl.setBtnBetEnabled(true);
            m_GameControl.setBtnExitEnabled(true);

            // The shown score is cleared; when auto-bet is on, the next round starts at once.
            m_GameControl.scoreValue = 0;
			
            if(m_GameControl.IsAutoBet(true))
            { 
                onClickPlayGame();
            }
        }
        
        void ResetValue(bool _isInitAll = false)
        {
            // Clears the per-round counters and flags; init-all also resets the bonus and word
            // managers.
            m_GameRound = 0;
            m_GameCombo = 0;
            m_GameRound_FreeGame = 0;
			m_GetFreeGame_Count = 0;
            m_ClientTotalMoney = 0;

            m_bBonus = false;
            m_isFreeGame = false;
            m_bReceiveData = false;

            if (_isInitAll)
            { 
                m_BonusMgr.ResetValue();

                m_WordMgr.ResetValue();
            }
        }

        void NorGame()
        {
            // Offline and single-player rounds with a bet under 100 do nothing. The buttons are
            // enabled again and the step stays STANDBY, because the early return skips PlayRoll.
            if (m_betMoney < 100)
            {
                m_GameControl.m_HistoricalInfo._bPlaying = false;
                m_GameControl.setBtnBetEnabled(true);
                m_GameControl.setBtnExitEnabled(true);
                m_GameControl.setBtnPlayEnabled(true);
                return;
            }
            //測試非正式機時，可以測試特定的現象
            if (TestMode == 5)
            {
                //固定的測試結果值
                byte[] data = new byte[] 
                {20, 0,0,0,0, 0,0,0,0, 70, 39, 83, 5, 67, 102, 1, 116, 39, 97, 84, 19, 255, 255, 255};			
                // The canned packet takes the same path as a server reply.
                RcvGameDataStart(data);
            }
            //中獎結果
            else if (TestMode == 6)
            {
                byte[] data = new byte[]
	                {
                    20, 0, 0, 0, 172, 0, 0, 0, 172, 66, 83, 151, 136, 0, 118, 128, 52, 16, 86, 49, 19, 255, 113, 100, 114, 21, 66, 36, 49, 33, 32, 0, 255, 11, 15, 255
	                };
                RcvGameDataStart(data);
            }
            //進入FreeGame
            else if (TestMode == 7)
            {
                byte[] data = new byte[]
	                {       
                     20, 0, 0, 11, 238, 0, 0, 11, 238, 85, 87, 120, 165, 37, 166, 84, 167, 71, 163, 82, 161, 255, 162, 0, 82, 0, 34, 3, 3, 68, 84, 68, 79, 255, 255, 3, 111, 255, 10, 20, 0
	                };
                RcvGameDataStart(data);
            }
            //轉滿一輪
            else if (TestMode == 8)
            {
                byte[] data = new byte[]
	                {
                       20, 0, 0, 89, 241, 0, 0, 89, 241, 0, 83, 80, 168, 3, 167, 118, 161, 49, 164, 82, 165, 86, 38, 0, 54, 18, 16, 7, 57, 82, 113, 16, 35, 80, 96, 5, 151, 23, 97, 119, 117, 150, 86, 51, 80, 97, 36, 88, 55, 3, 81, 73, 103, 67, 71, 97, 23, 82, 102, 116, 101, 36, 34, 34, 112, 67, 66, 22, 101, 83, 98, 70, 116, 120, 0, 148, 66, 81, 133, 112, 22, 255, 99, 167, 122, 118, 104, 70, 17, 84, 137, 68, 3, 49, 70, 87, 21, 55, 85, 23, 80, 50, 48, 103, 130, 9, 103, 50, 137, 48, 102, 113, 117, 21, 34, 52, 3, 112, 40, 144, 33, 118, 97, 152, 48, 55, 73, 65, 81, 17, 24, 102, 83, 116, 128, 20, 135, 104, 71, 33, 67, 82, 70, 99, 57, 86, 69, 31, 255, 13, 12, 5, 10, 15, 4, 11, 10, 12, 18, 7, 19, 8, 4, 17, 4, 7, 9, 18, 7, 14, 5, 13, 7, 255, 3, 20, 37, 54, 255, 10, 20, 30, 40, 50, 60, 10, 0
	                };
                RcvGameDataStart(data);
            }
            else
            {
                //create test data
                m_DataCreate.Create(TestMode, m_GameControl.totalBetValue);
            }

            // The reels start after the data has been fed in, following the same order as the
            // online path.
            PlayRoll();
           
        }        
    }
}

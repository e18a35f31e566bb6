/*
 * Drives one slot play from the button press to the balance sync, as a frame-counted state machine
 * in Update plus callbacks from SlotMgr, EffectMgr, ScoreMgr and the game control. A play sends
 * the bet, spins, and waits for the protocol-120 result, which GameData parses and flags through
 * ReceiveAnalyzeData. Once StartSetData moves the state to PlayRoll, the round's stops are pushed
 * to the reels. Reel and effect events then decide between scoring, the wild-to-respin sequence,
 * further respin rounds and the game-over path. The final balance sync in onRunScoreEnd compares
 * the client total with the server's win.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


namespace Game67
{
    public class GameMain : GameInstance
    {
        #region Member Variables
        /// <summary>
        /// These values are matched against the first byte of incoming packets, or written as the
        /// first byte of outgoing packets.
        /// </summary>
        private const byte PROTOCOL_MAIN_GAME = 120;// 遊戲結果
        private const byte PROTOCOL_RECV_HISTORICAL = 185;// 歷史紀錄
        private const byte PROTOCOL_BET = 20;// 押注
        private const byte PROTOCOL_UPDATE_MONEY = 23;// 同步金額
        /// <summary>
        /// IDs passed to GetSystemMsg when the chosen account cannot cover the bet.
        /// </summary>
        private const int MSG_MONEY_NOT_ENOUGH_SILVER = 520019;
        private const int MSG_MONEY_NOT_ENOUGH = 32;
        private const int MUSIC_LOOP_NG = 0;
        private const int CHANNEL_NG_MUSIC = 0;
        private const int CHANNEL_RG_MUSIC = 3;

        // 主程式狀態
        public enumGameStep m_eGameStep;

        // 離線測試模式
        public bool m_IsOfflineMode = false;

        public NewWinShowMgr m_WinShow;

        // 大廳遊戲控制物件
        public Public.CGameControlMgr m_GameControl;

        // 玩家是否按下急停按鈕
        private bool m_IsTurbo = false;
        /// <summary>
        /// Set by PlayRoll(false) and cleared in onRunScoreEnd; while it is set, a new start press
        /// is ignored.
        /// </summary>
        private bool m_bIsPlaying = false;// 拉霸遊戲中
        /// <summary>
        /// Set when the respin intro finishes. Once set, later rounds spin directly instead of
        /// replaying the wild animation, and the value is passed to the history update.
        /// </summary>
        private bool m_bIsInRG = false;// 如果是RespinGame的話

        private long m_CurUpdateTm = 0;
        private long m_LastUpdateTm = 0;
        private long m_UpdateDeltaTm = 0;

        /// <summary>
        /// Raw total bet, whereas GameData scores against this value divided by 100. Win ratios
        /// computed from it come out as the pay factor / 100: for example, 10000 times GameData's
        /// bet reads as 100.
        /// </summary>
        public long m_betMoney = 0;// 玩家總押注金額
        /// <summary>
        /// Accumulated from each scoring round in ShowSlotWinOrNextRound and compared against the
        /// server's win in onRunScoreEnd.
        /// </summary>
        public int m_ClientTotalMoney = 0;

        public CreateDATA m_DataCreate;
        public GameData m_GameData;
        public SlotMgr m_SlotMgr;
        public EffectMgr m_EffectMgr;
        public ScoreMgr m_ScoreMgr;
        public LeverAnim m_LeverAnim;
        public SoundMgr m_SoundMgr;

        /// <summary>
        /// Cleared only by ResetValue at the start of a play, so it stays set through every respin
        /// round of the same result.
        /// </summary>
        public bool m_bReceiveData =false;// 收到遊戲結果
        /// <summary>
        /// 1-based, matching the round argument of GameData's getters.
        /// </summary>
        public int m_GameRound = 0;// 目前回合
        private int m_WaitRollTime = 30;// idle 等待時間
        /// <summary>
        /// One frame counter shared by all timed steps; every transition resets it to 0 so that
        /// each delay starts from zero.
        /// </summary>
        private int m_iTick = 0;
        private int index_i = 0;

        // Debug用
        private string DebugStr = string.Empty;
        #endregion
        private static GameMain m_Instance = null;// Singleton
        /// <summary>
        /// Looked up lazily with FindObjectOfType on first access and cached; OnDestroy clears the
        /// cache.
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
        }// singleton Pattern
        public bool isPlaying
        {
            get { return m_bIsPlaying; }
        }

        /// <summary>
        /// Update counts frames only in the timed steps; Standby does nothing and waits for a
        /// callback or a button press to move on.
        /// </summary>
        public enum enumGameStep
        {
            Standby,// 尚未開始
            PlayRoll,// 轉輪出現，等網路資料
            WaitRolling,// 等待停下時間
            CheckGame_Delay,// 等待檢查遊戲結果時間(將ICON關閉)
            WaitIntoRespin,// 等待Respin特效開啟
            ShowRespin_Delay,// 秀Respin Luck 等待時間
            RGtoNG_Delay,// 等待回到Normal Game 
            TESTDELAY,// 等待後直接同步
        }

        /// <summary>
        /// Chosen from the offline debug buttons and passed to m_DataCreate.Create by NorGame.
        /// </summary>
        public int TestMode = 1;

        private bool TestIsOpen = false;
        /// <summary>
        /// The debug menu is drawn only in offline mode.
        /// </summary>
        void OnGUI()
        {
            // Debug測試模式
            if (m_IsOfflineMode)
            {
                if (!TestIsOpen)
                {
                    if (GUI.Button(new Rect(1000f, 50f, 250f, 40f), "開啟選單"))
                        TestIsOpen = true;
                }
                else
                {
                    GUI.Box(new Rect(990f, 90f, 280f, 600f), string.Empty);
                    if (GUI.Button(new Rect(1000f, 50f, 250f, 40f), "關閉選單"))
                        TestIsOpen = false;
                    if (GUI.Button(new Rect(1000f, 100f, 250f, 40f), "隨機"))
                        TestMode = 0;
                    if (GUI.Button(new Rect(1000f, 150f, 250f, 40f), "停 Bar2 Bar7 Bar2"))
                        TestMode = 1;
                    if (GUI.Button(new Rect(1000f, 200f, 250f, 40f), "停 藍7 藍7 藍7"))
                        TestMode = 2;
                    if (GUI.Button(new Rect(1000f, 250f, 250f, 40f), "停 紅7 紅7 紅7"))
                        TestMode = 3;
                    if (GUI.Button(new Rect(1000f, 300f, 250f, 40f), "停 X1 X1 X1"))
                        TestMode = 4;
                    if (GUI.Button(new Rect(1000f, 350f, 250f, 40f), "停 X15 X15 X15"))
                        TestMode = 5;
                    if (GUI.Button(new Rect(1000f, 400f, 250f, 40f), "Respin，隨機"))
                        TestMode = 6;
                    if (GUI.Button(new Rect(1000f, 450f, 250f, 40f), "Respin，紅7 Wild Bar3 "))
                        TestMode = 7;
                    if (GUI.Button(new Rect(1000f, 500f, 250f, 40f), "Respin，X4 Wild Bar3"))
                        TestMode = 8;
                    if (GUI.Button(new Rect(1000f, 550f, 250f, 40f), "Respin，Bar7 Wild 白7"))
                        TestMode = 9;
                    if (GUI.Button(new Rect(1000f, 600f, 250f, 40f), "Respin，紅7 Wild 紅7"))
                        TestMode = 10;
                }
            }
        }

        #region Init
        // Use this for initialization
        void Awake()
        {
            // All callbacks are wired here before Start, so a result or a reel event can never
            // arrive with a null delegate.
            m_GameControl.offlineMode = m_IsOfflineMode;
            m_GameData.m_CallBack = new GameData.m_delegate(ReceiveAnalyzeData);
            m_SlotMgr.m_SlotEnd = new SlotMgr.m_delegate(onSlotActionOver);
            m_EffectMgr.m_EffectEnd = new EffectMgr.m_delegate(onSlotActionOver);
            m_ScoreMgr.m_ScoreMgrEnd = new ScoreMgr.m_delegate(onScoreAnimEnd);
            // The game control calls onRunScoreEnd when its score run ends, which closes the play.
            m_GameControl.onRunScoreEnd.Add(new EventDelegate(onRunScoreEnd));
            m_WinShow.InitNewWinShow(m_GameControl);
        }
		
		// Use this for initialization
		void Start () {
            // Offline mode sets itself up here, since no server init packet arrives. The empty
            // ByteArray works because InitMainGame reads nothing when offline.
            if (m_IsOfflineMode)
            {
                m_GameControl.reset();
                m_GameControl.machineNo = 9527;// 機台號碼
                m_GameControl.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Spin);
                m_GameControl.m_HistoricalInfo.init();
                m_WinShow.SetVisible(false);
                ResetValue(true);
                ByteArray data = new ByteArray();
                InitMainGame(data);
            }
            m_GameControl.EnabledScreenshot = false;
        }

        // 此遊戲沒有這模式
        public override void gameInitialData(byte[] data)
        {
        }

        public override void NewGameInitialData(byte[] data)
        {
            m_GameControl.reset();
            m_GameControl.m_HistoricalInfo.init();
            m_WinShow.SetVisible(false);
            ResetValue(true);

            ByteArray _data = new ByteArray(data);
            // Position 1 skips the protocol byte; the following reads give the flag that picks the
            // coin texture and the machine number.
            _data.position = 1;
            int _bon = _data.readUnsignedByte();
            m_GameControl.machineNo = ByteArray.readInt(_data, 4);

            //set the machine for gamble visible.
            m_GameControl.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Spin);
            m_WinShow.SetCoinTexture(_bon == 1);
            // The silver room allows a max bet of 50, and the normal room allows 20.
            if (MachineSelector.isSilverMode)
                m_GameControl.setMaxBet(50);
            else
                m_GameControl.setMaxBet(20);
            // InitMainGame reads the reel stops from the same buffer first, so the history info is
            // read from the position it leaves behind.
            InitMainGame(_data);
            m_GameControl.m_HistoricalInfo.setMixGameHistoricalInfo(m_GameControl.machineNo, _bon, _data);
        }

        // 返回選單
        public override void backToSelector()
        {
            m_WinShow.SetVisible(false);
            m_SoundMgr.StopAll();
            m_SoundMgr.SetFadeCount(60);
        }
        #endregion
        #region Receive Msg
        /// <summary>
        /// Only the result and history protocols are handled; any other first byte is ignored.
        /// </summary>
        public override void NetworkHandle(ref byte[] data)
        {
            switch (data[0])
            {
                case PROTOCOL_MAIN_GAME:// 遊戲訊息解析
                    RcvGameDataStart(data);
                    break;
                case PROTOCOL_RECV_HISTORICAL:
                    recvHistoricalData(ref data);
                    break;
            }
        }
        #endregion

        #region Init Main Game
        // 初始配置
        public void InitMainGame(ByteArray data)
        {
            List<int[]> _tmpList = new List<int[]>();
            // Offline mode always takes the random branch; online, a nonzero value from the buffer
            // means the reel stops are read from the packet.
            int _Type = m_IsOfflineMode ? 0 : ByteArray.readInt(data, 2);
            if (_Type != 0)
            {
                for (index_i = 0; index_i < 3; index_i++)
                {
                    int[] _tmpArr = new int[2];
                    _tmpArr[0] = data.readUnsignedByte();
                    _tmpArr[1] = data.readUnsignedByte();
                    _tmpList.Add(_tmpArr);
                }
            }
            else
            {
                int _tmpIconNum = 0;
                for (index_i = 0; index_i < 3; index_i++)
                {
                    int[] _tmpArr = new int[2];
                    // Random.Range with ints excludes the upper bound, so this gives -3 to 11. The
                    // values up to 0 all collapse to offset 0, which makes the center-line stop
                    // about 4 in 15.
                    _tmpIconNum = Random.Range(-3, 12);
                    if (_tmpIconNum <= 0)
                        _tmpIconNum = 0;
                    _tmpArr[0] = _tmpIconNum;// 轉成Icon編號
                    _tmpIconNum = Random.Range(1, 12);
                    // Only the middle reel may show icon 7 on the random start screen; the two
                    // outer reels reroll it.
                    if (index_i != 1)
                        while (_tmpIconNum == 7)
                            _tmpIconNum = Random.Range(1, 12);
                    _tmpArr[1] = _tmpIconNum;// 轉為Icon Index
                    _tmpList.Add(_tmpArr);
                }
            }

            m_SlotMgr.SetSlotIcon(_tmpList);
            m_SoundMgr.SetFadeCount(10);
            m_SoundMgr.PlayMusic(MUSIC_LOOP_NG, CHANNEL_NG_MUSIC, true);
        }

        // 接收遊戲的Byte[]
        public void RcvGameDataStart(byte[] _data)
        {
            // Builds a comma-separated dump of the packet, with separators after bytes 0, 8 and
            // 16; it is sent only in the score-mismatch report.
            DebugStr = string.Empty;
            for (index_i = 0; index_i < _data.Length; index_i++)
            {
                DebugStr = DebugStr + _data[index_i] + ",";
                if (index_i == 0)
                    DebugStr += " _ ";
                else if (index_i == 8)
                    DebugStr += " _ ";
                else if (index_i == 16)
                    DebugStr += " > ";
            }

            // 先解析Standard Game
            m_GameData.ReceiveAllGameData(_data, m_GameControl.totalBetValue);
        }

        /// <summary>
        /// 接收歷史紀錄的資料
        /// </summary>
        public bool recvHistoricalData(ref byte[] data)
        {
            m_GameControl.m_HistoricalInfo.RcvMixGameHistoricalInfo(ref data);
            return true;
        }
        #endregion
        #region Main Game Flow
        // Update is called once per frame
        void Update()
        {
            switch (m_eGameStep)
            {
                case enumGameStep.Standby:
                    break;

                case enumGameStep.PlayRoll:
                    // Pushes the stops 15 frames after the parsed result arrives, so the reels
                    // spin for a minimum time even when the reply is quick.
                    if (m_bReceiveData)
                    {
                        m_iTick++;
                        if (m_iTick >= 15)
                        {
                            SetData();// 資料送歸位，開始倒其他軸
                            m_iTick = 0;
                            m_eGameStep = enumGameStep.WaitRolling;
                        }
                    }
                    break;

                case enumGameStep.WaitRolling:
                    m_iTick++;
                    // After m_WaitRollTime frames (30 by default) the reels stop on their own;
                    // pressing the button during WaitRolling stops them sooner.
                    if (m_iTick >= m_WaitRollTime)
                    {
                        m_iTick = 0;
                        m_eGameStep = enumGameStep.Standby;
                        m_GameControl.setBtnPlayEnabled(false);
                        m_SlotMgr.Stop(m_IsTurbo);
                    }
                    break;

                case enumGameStep.CheckGame_Delay:// 等倒軸結束
                    m_iTick++;
                    // Uses == rather than >=, which works because m_iTick is reset to 0 on
                    // entering this step.
                    if (m_iTick == 20)
                    {
                        m_iTick = 0;
                        m_eGameStep = enumGameStep.Standby;
                        ShowSlotWinOrNextRound();// 算完分數整個軸顯示之後，開始判斷下個要做什麼
                    }
                    break;

                case enumGameStep.WaitIntoRespin:// 等RespinLogo出來
                    m_iTick++;
                    if (m_iTick >= 1)
                    {
                        m_iTick = 0;
                        m_eGameStep = enumGameStep.Standby;
                        StartIntoRespin();
                    }
                    break;

                case enumGameStep.ShowRespin_Delay:// 等RespinLogo出來
                    m_iTick++;
                    if (m_iTick >= 30)
                    {
                        m_iTick = 0;
                        m_eGameStep = enumGameStep.Standby;
                        CloseRespin();
                    }
                    break;

                case enumGameStep.RGtoNG_Delay:// 等回到Normal Game
                    m_iTick++;
                    if (m_iTick >= 60)
                    {
                        m_iTick = 0;
                        m_eGameStep = enumGameStep.Standby;
                        GoToGameOver();
                    }
                    break;
                    
                // Waits 5 frames, then goes straight to the balance sync, skipping the score and
                // win-show path.
                case enumGameStep.TESTDELAY:
                    m_iTick++;
                    if (m_iTick >= 5)
                    {
                        m_iTick = 0;
                        m_eGameStep = enumGameStep.Standby;
                        onRunScoreEnd();
                    }
                    break;
                default:
                    break;
            }
        }

        // 接收到遊戲 Data
        private void ReceiveAnalyzeData()
        {
            m_bReceiveData = true;
        }

        // 按下開始
        public void onClickPlayGame()
        {
            // A start press is honored only in Standby; a press during WaitRolling is handled as
            // an early stop below.
            if (m_eGameStep == enumGameStep.Standby)
            {
                // 遊戲中或未押注時不動作
                if (m_bIsPlaying || m_GameControl.totalBetValue == 0)
                    return;

				if (!m_IsOfflineMode)
				{
					// Checks the local balance of the room currently in use against the full bet
					// before anything is sent.
					long _PlayerMoney = MachineSelector.isSilverMode ? Lobby.BasicInfo.Silver : Lobby.BasicInfo.Money;
					// 玩家帳戶防呆
					if (_PlayerMoney < m_GameControl.totalBetValue)
					{
						if (MachineSelector.isSilverMode)
							UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(MSG_MONEY_NOT_ENOUGH_SILVER), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
						else
							UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(MSG_MONEY_NOT_ENOUGH), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
						return;
					}
				}

                // Clears the previous client total and the received flag before the new result can
                // arrive.
                ResetValue();
                m_WinShow.FadeOut(5);
                m_GameControl.setBtnBetEnabled(false);
                m_GameControl.setBtnExitEnabled(false);
                m_GameControl.setBtnPlayEnabled(false);
                m_betMoney = m_GameControl.totalBetValue;
                m_GameControl.m_HistoricalInfo._bPlaying = true;		// 歷史面板已可打開狀態
				if (!m_IsOfflineMode)
				{
                    // 送出押注
                    byte[] _betBytes = A.NetUtil.ToBytes((int)m_betMoney);
                    // The packet is the protocol byte followed by the four bytes A.NetUtil.ToBytes returns
                    // for the bet.
                    byte[] _data = new byte[] { PROTOCOL_BET, _betBytes[0], _betBytes[1], _betBytes[2], _betBytes[3] };
                    Lobby.ItemPanel.UseDockCard(ref _data);
                    GameNetworkMgr.Current.Transmit(_data);
					// The bet is taken off the local balance at once; onRunScoreEnd later
					// overwrites it with the server's balance.
					if (MachineSelector.isSilverMode)
						Lobby.BasicInfo.Silver -= m_betMoney;
					else
						Lobby.BasicInfo.Money -= m_betMoney;                    
                    // The reels start spinning before the result arrives; the PlayRoll step holds
                    // them until m_bReceiveData is set.
                    PlayRoll(false);
				}
				else
				{
                    // 離線模式直接產生測試資料
                    NorGame();
                }
			}
            else if(m_eGameStep == enumGameStep.WaitRolling)
            {
                m_eGameStep = enumGameStep.Standby;
                m_SlotMgr.Stop(m_IsTurbo);
                m_iTick = 0;
                m_GameControl.setBtnPlayEnabled(false);
            }
        }

        /// <summary>
        /// Entering PlayRoll is what lets Update push round data. Because m_bReceiveData stays set,
        /// each respin round's stops go out 15 frames after this is called.
        /// </summary>
        public void StartSetData()
        {
			m_eGameStep = enumGameStep.PlayRoll;
        }
        /// <summary>
        /// Takes the same path as the ScoreMgr end callback.
        /// </summary>
        public void ShowScore(int _ScoreNum)
        {
            onScoreAnimEnd(_ScoreNum);
        }

        // 拉開始直軸
        private void PlayRoll(bool _isRespin)
        {
            m_IsTurbo = m_GameControl.IsTurbo();
            if (!_isRespin)
            {
                m_bIsPlaying = true;
                m_bIsInRG = false;
                // The base game is always round 1; each respin spin increments the count before
                // data is pushed for it.
                m_GameRound = 1;
                m_SlotMgr.play(m_IsTurbo, _isRespin);
            }
            else
            {
                m_GameRound++;// 回合數加一
                m_SlotMgr.play(m_IsTurbo, _isRespin);
            }
        }

        // 當DATA有了，開始把轉輪指到正確位置。
        private void SetData()
        {
            // Enables the button as a stop button, so the player can end WaitRolling early.
            m_GameControl.setBtnPlayEnabled(true);
            m_GameControl.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Stop);
            m_SlotMgr.SetSlotData(m_GameData.GetSlotRoundData(m_GameRound));
        }

        // 每一個Slot 有結果出現時，都會回呼
        private void onSlotActionOver(string _state)
        {
            // This single handler serves both SlotMgr and EffectMgr, told apart by the state
            // string. The events WildAnimEnd, FadeInRespinAnimEnd and FadeOutRespinAnimEnd run in
            // that order to play the respin intro.
            if (_state == "RollEnd")// 軸停止，出現下一個Round或其他特效
            {
                CheckSlotWin();
            }
            else if (_state == "WildAnimEnd")// Wild動畫結束，準備進入Respin
            {
                m_SlotMgr.SetWildIconAlpha(1.0f);
                m_iTick = 0;
                m_eGameStep = enumGameStep.WaitIntoRespin;
            }
            else if (_state == "FadeInRespinAnimEnd")// 秀完Respin
            {
                m_bIsInRG = true;
                m_iTick = 0;
                m_eGameStep = enumGameStep.ShowRespin_Delay;
            }
            else if (_state == "FadeOutRespinAnimEnd")// Respin Logo消失後開始轉
            {
                PlayRoll(true);
            }
        }

        // 下一輪
        private void CheckSlotWin()
        {
            // The play ends at once only on the last round with no win. Every other case waits 20
            // frames and then scores, or moves on to the respin.
            if (m_GameRound >= m_GameData.GetSlotRoundDataCount() && m_GameData.GetSlotRoundScore(m_GameRound) <= 0)
                CheckGameOver();
            else
            {
                m_iTick = 0;
                m_eGameStep = enumGameStep.CheckGame_Delay;
            }
        }

        // 等倒軸再做事
        private void ShowSlotWinOrNextRound()
        {
            // Example: a round worth 400 adds 400 to m_ClientTotalMoney, then plays the score
            // animation; onScoreAnimEnd then decides what comes next.
            if (m_GameData.GetSlotRoundScore(m_GameRound) > 0)
            {
                m_ClientTotalMoney += m_GameData.GetSlotRoundScore(m_GameRound);
                // The flag is true when the round pays at most 49 times the bet, or when more
                // rounds follow. With a total bet of 500, a last-round win of 30000 (ratio 60)
                // passes false.
                m_ScoreMgr.ShowScoreAnim(m_GameData.GetSlotRoundScore(m_GameRound), ((float)m_GameData.GetSlotRoundScore(m_GameRound) / m_betMoney <= 49) || (m_GameRound < m_GameData.GetSlotRoundDataCount()));
            }
            else
            {
                // A non-scoring round that is not the last only happens after a wild base round,
                // so the respin intro starts here; inside the respin the next spin starts
                // directly.
                if (!m_bIsInRG)
                {
                    m_SlotMgr.SetWildIconAlpha(0f);
                    m_EffectMgr.ShowWildAnim();
                }
                else
                    PlayRoll(true);
            }
        }

        // Respin Logo出現
        private void StartIntoRespin()
        {
            m_EffectMgr.StartIntoRespinEffect();
        }

        // 進Respin
        private void CloseRespin()
        {
            m_SoundMgr.StopMusic(CHANNEL_RG_MUSIC, false);
            m_EffectMgr.CloseRespinEffect();
        }

        // 一輪結束
        private void onScoreAnimEnd(int _ScoreNum)
        {
            // When more rounds remain, the respin intro runs only the first time; later rounds
            // spin straight away.
            if (m_GameRound < m_GameData.GetSlotRoundDataCount())
            {
                if (!m_bIsInRG)
                {
                    m_SlotMgr.SetWildIconAlpha(0f);
                    m_EffectMgr.ShowWildAnim();
                }
                else
                    PlayRoll(true);
            }
            else
            {
                CheckGameOver();
            }
        }

        // 單一轉軸時如果出現大獎，改變背景跟音樂狀態
        public void CheckWinShowBGMState(bool _isCheckFromScoreMgr)
        {
            // When called from the score manager, this applies only to single-round results; the
            // multi-round path calls it from CheckGameOver with the full total.
            if (_isCheckFromScoreMgr)
            {
                if (m_GameData.GetSlotRoundDataCount() == 1)
                {
                    m_WinShow.CheckWinShowBGM((float)m_ClientTotalMoney / m_betMoney);
                }
            }
            else
            {
                m_WinShow.CheckWinShowBGM((float)m_ClientTotalMoney / m_betMoney);
            }
        }

        // 遊戲結束
        private void CheckGameOver()
        {
            // A result with respins first restores the normal-game background and waits 60 frames
            // before the win show.
            if (m_GameRound > 1)
            {
                m_EffectMgr.CloseRespinFire();
                m_EffectMgr.ChangeBGToNG();
                m_iTick = 0;
                m_eGameStep = enumGameStep.RGtoNG_Delay;
                CheckWinShowBGMState(false);
            }
            else
                GoToGameOver();
        }

        private void GoToGameOver()
        {
            // With no win, the win show is skipped and the play goes straight to the history
            // update and score run.
            if (m_ClientTotalMoney > 0)
                m_WinShow.FadeIn(m_GameControl.IsTurbo(), 5,m_ClientTotalMoney,(int)m_betMoney, WinShowEnd);
            else
                WinShowEnd();
        }

        private void WinShowEnd()
        {
            // The history is updated before the score run starts, and the run's end callback then
            // closes the play.
            updateHistoricalData();
            m_GameControl.RunScoreAfterFlash(false);
        }
        /// <summary>
        /// 更新歷史紀錄
        /// </summary>
        private void updateHistoricalData()
        {
            m_GameControl.m_HistoricalInfo.updateHistoricalData(m_bIsInRG, m_betMoney, m_ClientTotalMoney, 1);
        }

        // 作同步
        private void onRunScoreEnd()
        {
			// Asks the server to sync the balance, then replaces the locally deducted balance with
			// the figure parsed from the result packet.
			if (!m_IsOfflineMode)
			{
                ByteArray _data = new ByteArray();
                _data.writeByte(PROTOCOL_UPDATE_MONEY);
                GameNetworkMgr.Current.Transmit(_data.ToArray());
                if (MachineSelector.isSilverMode)
					Lobby.BasicInfo.Silver = m_GameData.GetPlayerMoney_Server(MachineSelector.isSilverMode);
				else
					Lobby.BasicInfo.Money = m_GameData.GetPlayerMoney_Server(MachineSelector.isSilverMode);
			}

			// A mismatch between the client total and the server's win is only reported; the play
			// still ends normally.
			if(m_ClientTotalMoney != m_GameData.GetGameScore_Server())
                ErrorReport.SendDebugLog("Game67 WrongScore ,PlayName:" + System.Uri.EscapeDataString(Lobby.BasicInfo.playerName), "MachineNumber: " + m_GameControl.machineNo,
                    "Player Total Money Server: " + m_GameData.GetPlayerMoney_Server(MachineSelector.isSilverMode) + ", Server Win: " + m_GameData.GetGameScore_Server() + ", Client Win: " + m_ClientTotalMoney.ToString()
					+ ", Bet: " + m_betMoney.ToString() + ", IsUnlimitBet: " + GameFramework.isUnlimitBet + ", isSilverMode: "
					+ MachineSelector.isSilverMode + ",Data: " + DebugStr, null);
            
			m_SoundMgr.SetMusicVol(CHANNEL_NG_MUSIC, 1f);
            // 一輪結束
            m_bIsPlaying = false;
            m_eGameStep = enumGameStep.Standby;
            m_GameControl.setBtnPlayEnabled(true);
            m_GameControl.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Spin);
            m_GameControl.setBtnBetEnabled(true);
            m_GameControl.setBtnExitEnabled(true);
            m_GameControl.scoreValue = 0;
            // With auto bet on, pulling the lever starts the next play once the buttons are
            // enabled again.
            if (m_GameControl.IsAutoBet(true))
                m_LeverAnim.PullLever(null);
        }
        #endregion

        // 重設數值
        private void ResetValue(bool _isInitAll = false)
        {
            // A full reset also disables the play button and resets the effect and score managers;
            // a play start clears only the totals and the received flag.
            if (_isInitAll)
            {
                m_GameControl.setBtnPlayEnabled(false);
                m_EffectMgr.ResetEffectMgr();
                m_ScoreMgr.ResetScoreAnim();
            }
            m_ClientTotalMoney = 0;
            m_bReceiveData = false;
        }

        void OnDestroy()
        {
            m_Instance = null;
        }

        // 本機測試直接產生遊戲結果
        private void NorGame()
        {
            // Offline results need a total bet of at least 100, because GameData divides the bet
            // by 100.
            if (m_betMoney < 100)// 防呆 
                return;
            if (TestMode == -99)
            {
                // A fixed packet fed through the same parsing path as a server result.
                byte[] _Arr_EightX15 = { 120, 154, 216, 245, 0, 0, 0, 0, 0, 190, 150, 245, 5, 0, 0, 0, 0, 224, 53, 3, 0, 0, 0, 0, 0, 0, 24, 0, 5, 0, 13, 0, 5, 0, 4, 0, 4, 0, 4, 0, 4, 0, 4, 0, 1, 8, 1, 3, 6, 0, 3 };
                RcvGameDataStart(_Arr_EightX15);
            }
            else
                m_DataCreate.Create(TestMode, m_GameControl.totalBetValue);

            // The reels start spinning like an online play and wait in the PlayRoll step for the
            // parsed result.
            PlayRoll(false);
        }
    }
}

/*
 * Runs one slot-machine round as a frame-driven state machine kept in m_eGameStep. A spin starts
 * in onClickPlayGame, which checks the balance, sends the bet packet and starts the reels. SlotMgr
 * then calls SetPlayRollStep, and Update waits in PLAYROLL until GameData's callback sets
 * m_bReceiveData after NetworkHandle has passed it the result packet. Reel stops, win lines, the
 * bonus game and score counting move forward through callbacks from SlotMgr, BonusMgr,
 * TransSceneAnimMgr and GameControl, which set shared flags, while the *_DELAY steps count frames
 * in the shared m_iTimer. GameOver sends the end packet, resyncs the balance from the server
 * values and may start the next auto-bet spin, and Awake must wire all these callbacks before any
 * round can finish.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Ralmenia
{
    /// <summary>
    /// Scene singleton reached through GetInstance. Awake dereferences the manager fields without
    /// null checks, so they must be assigned in the scene before it runs.
    /// </summary>
    public class GameMain : GameInstance
    {
        /// <summary>
        /// Comma-separated bytes of the last result packet, built in RcvGameDataStart. Both
        /// wrong-score reports attach it, so the one sent from GameOver carries the packet of the
        /// same round.
        /// </summary>
        string DebugStr = string.Empty;

        #region 宣告變數
        /// <summary>
        /// Update does nothing in STANDBY, and the round also parks there while it waits for a
        /// callback (reels stopping, line effects, bonus transitions). Each *_DELAY step counts
        /// frames in m_iTimer before it moves on.
        /// </summary>
        public enum enumGameStep
        {
            STANDBY = 0,
            PLAYROLL = 1,
            WAITROLLING = 2,
            WAITROLLING_FORECAST = 3,

            WAITSCOREEND_DELAY = 4,
            CHECKAWARD_DELAY = 5,
            WAITBONUSGAME_DELAY = 6,
            GAMEOVER_DELAY = 7,
            STANDBY_DELAY = 8,
        };

        /// <summary>
        /// onClickPlayGame reads this value: in STANDBY it starts a spin, and in WAITROLLING it
        /// stops the reels early.
        /// </summary>
        public enumGameStep m_eGameStep = enumGameStep.STANDBY;

        /// <summary>
        /// When true, no packets are sent or checked, and the opening board is filled with the
        /// value 2.
        /// </summary>
        public bool m_IsOfflineMode = false;                // 離線模式
        public CWinShowMgr m_WinShow;                               // 贏分跳彈的顯示

        public Public.CGameControlMgr m_GameControl;        // 上半部ＵＩ 

        /// <summary>
        /// Copied from totalBetValue when a spin starts, then used for the bet packet (as an int),
        /// the bonus start, the history record and the error reports.
        /// </summary>
        long m_betMoney = 100;

        private bool m_IsTurbo = false;                 //Turbo ON Or OFF
        private bool m_bIsPlaying = false;                  //遊戲是否正在進行中

        public BonusMgr m_BonusMgr;                     //BonusMgr

        public SlotMgr m_SlotMgr;                       // SlotMgr

        /// <summary>
        /// Running total of the round's wins, added to by ShowScore and onAddScore and cleared by
        /// ResetValue. GameOver compares it with the server's score.
        /// </summary>
        private int m_ClientTotalMoney = 0;             //客戶端總分數
        private int m_SlotRound = 0;                    //進入SlotGame的次數
        private bool m_isPlayedBonus = false;           //看是否進入過Bonus

        public GameData m_GameData;                   //解析到的遊戲資料

        public TransSceneAnimMgr m_TransSceneAnimMgr;   //轉換場景動畫mgr

        public SoundMgr m_SoundMgr;                     //音效控制
        public EffectMgr m_EffectMgr;                   //特效控制

        private bool m_bReceiveData = false;            // 是否收到完整的封包資料  

        private bool m_IsRunScoreEnd = false;           //WinShow分數跳動是否結束
        private bool m_IsScoreAnimEnd = false;          // Bouns 中 ScoreBoard是否播完動畫
        /// <summary>
        /// One frame counter shared by every step. Transitions set it back to 0, the forecast sets
        /// it negative to lengthen a wait, and onRunScoreEnd sets it to 100 so that the later
        /// thresholds pass at once.
        /// </summary>
        private int m_iTimer;
        /// <summary>
        /// Loop counter shared by InitMainGame and RcvGameDataStart. After InitMainGame's loops it
        /// equals the number of board values added.
        /// </summary>
        int index_i = 0;
        /// <summary>
        /// Index of the next reel that WAITROLLING_FORECAST will stop. SetData sets it to 0.
        /// </summary>
        int m_iForecastIdx;
        static int FORECAST_TIME = 30;

        /// <summary>
        /// Gates onClickPullPlayGame. While it is false, pulling the lever only plays the handle
        /// sound.
        /// </summary>
        bool m_isCanOnClickPlayGame = true;

        /// <summary>
        /// Builds the opening board from the packet cursor and passes it through
        /// GameData.TransInitSlotData to SlotMgr, then starts the looping main background music
        /// with a fade count of 10.
        /// </summary>
        public void InitMainGame(ByteArray data)
        {
            string str = string.Empty;

            // Logs every byte of the packet, including bytes the caller has already read.
            for (int index = 0; index < data.Count; index++)
                str += data[index] + ", ";
            Debug.Log(str);
            List<int> SlotInitData = new List<int>();

            // Online, the packet is always parsed, even when it is empty. Offline, it is parsed
            // only when it has bytes, which is how Start's empty packet reaches the all-2 board.
            if (!m_IsOfflineMode || data.Count > 0)
            {
                // len says how many board bytes follow. A value of 0 gives nine 2s, and a value
                // above 9 keeps every byte it read.
                int len = ByteArray.readInt(data, 2);

                if (len == 0)
                {
                    for (index_i = 0; index_i < 9; index_i++)
                        SlotInitData.Add(2);
                }
                else
                {
                    for (index_i = 0; index_i < len; index_i++)
                        SlotInitData.Add(data.readUnsignedByte());

                    // A short board is padded with 2s up to nine values and logged as an error.
                    // For example, len 6 reads six bytes and then appends three 2s.
                    if (index_i < 9)
                    {
                        for (; index_i < 9; index_i++)
                            SlotInitData.Add(2);

                        Debug.LogError("*盤面資料太少");
                    }
                }
            }
            else
            {
                for (index_i = 0; index_i < 9; index_i++)
                    SlotInitData.Add(2);
            }


            m_SlotMgr.SetSlotIcon(m_GameData.TransInitSlotData(SlotInitData));

            m_SoundMgr.SetFadeCount(10);
            m_SoundMgr.PlayMusic(SoundMgr.Index_NGBgm, 0, true, 0.0f);
        }
        #endregion
        #region awake,start,other...
        // 設置Instance

        private static GameMain m_Instance = null;

        /// <summary>
        /// Searches the scene only while the cached value is null, so it returns null when no
        /// GameMain exists. OnDestroy clears the cache.
        /// </summary>
        public static GameMain GetInstance
        {
            get
            {
                if (m_Instance == null)
                    m_Instance = FindObjectOfType(typeof(GameMain)) as GameMain;
                return m_Instance;
            }
        }

        


        /// <summary>
        /// Links GameData, SlotMgr, BonusMgr, TransSceneAnimMgr, ScoreMgr and GameControl events to
        /// this class's handlers. Without these links the state machine never leaves its parked
        /// STANDBY steps.
        /// </summary>
        void Awake()
        {
            m_GameData.m_CallBack = new GameData.m_delegate(ReceiveAnalyzeData);

            m_SlotMgr.m_funFinish = new SlotMgr.FUNDEF_FinishEvent(onSlotActionOver);
            m_SlotMgr.m_funIconStartInOrder = new SlotMgr.FUNDEF_FinishStartInOrder(SetPlayRollStep);

            m_BonusMgr.m_funBonusGameFinish = new BonusMgr.Delegate(BonusGameFinish);

            m_TransSceneAnimMgr.m_TransAnimEnd = new TransSceneAnimMgr.m_delegate(onTransAnimEnd);
            m_TransSceneAnimMgr.m_ScoreMgr.m_ScoreAnimEnd = new ScoreMgr.m_delegateScore(onScoreAnimEnd  );

            m_GameControl.offlineMode = m_IsOfflineMode;
            m_WinShow.Init(m_WinShow.transform);
            m_GameControl.onRunScoreEnd.Add(new EventDelegate(onRunScoreEnd));
            m_GameControl.onAddScoreEnd.Add(new EventDelegate(onAddScoreEnd));
            m_GameControl.onBtnBetEvent.Add(new EventDelegate(onBtnBetClick));
        }
        // Start()    
        void Start()
        {
            // The offline path repeats NewGameInitialData's setup with a fixed machine number and
            // an empty packet.
            if (m_IsOfflineMode)
            {
                XMain.instance.keepOneCamera();

                // Game control reset
                m_GameControl.reset();
                m_GameControl.machineNo = 9527;
                m_GameControl.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Spin);
                m_GameControl.m_HistoricalInfo.init();

                //Win Show Visible
                m_WinShow.SetVisible(false);
                // Passing true also resets the transition scenes and sets the pull lever from the
                // balance.
                ResetValue(true);

                ByteArray packet = new ByteArray();
                InitMainGame(packet);
            }
            m_GameControl.EnabledScreenshot = false;
            // This score manager is used by CheckGameOver and CheckHideOpenAutoPanel to decide on
            // the auto-bet panel around screenshots.
            m_GameCtlScoreMgr = m_GameControl.gameObject.GetComponentInChildren<Public.CScoreMgr>();
        }
        #endregion

        #region 對外介面

        // 這遊戲 不直接通過 gameInitialData
        // 收到 "BD 01" ,再 通過 NewGameInitialData 來進入
        // gameInitialData 不用實作
        public override void gameInitialData(byte[] data)
        {
            Debug.Log("gameInitialData");
        }

        // 新遊戲第一次初始化
        public override void NewGameInitialData(byte[] data)
        {
            // 遊戲控制面板初始化
            m_GameControl.reset();
            m_GameControl.m_HistoricalInfo.init();

            //贏分顯示面板初始化
            m_WinShow.SetVisible(false);
            // Resets the round state and the transition scenes before the new machine's data is
            // read.
            ResetValue(true);

            //初始化
            ByteArray packet = new ByteArray(data);
            // Skips byte 0. The later reads share one cursor in a fixed order: mix type, machine
            // number, board (in InitMainGame), then history, so reordering them would misread the
            // packet.
            packet.position = 1;
            int mixType = packet.readUnsignedByte();
            m_GameControl.machineNo = ByteArray.readInt(packet, 4);
            m_GameControl.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Spin);

            InitMainGame(packet);

            //戰績初始化
            m_GameControl.m_HistoricalInfo.setMixGameHistoricalInfo(m_GameControl.machineNo, mixType, packet);
            // The maximum bet is 50 in silver mode and 20 otherwise.
            if (MachineSelector.isSilverMode)
                m_GameControl.setMaxBet(50);
            else
                m_GameControl.setMaxBet(20);
        }



        public override void backToSelector()
        {
            // 停止播放 WinShow
            m_WinShow.SetVisible(false);
            // Stops all sound and fades the music out before leaving the machine.
            m_SoundMgr.StopAll();
            m_SoundMgr.SetFadeCount(60); // 音樂 1 秒後 開始漸至 0
            // CloseEffect reads the last win type from GameData, so it must run before InitData
            // clears that data.
            CloseEffect();
            m_GameData.InitData();
        }

        // 接收網路封包
        public override void NetworkHandle(ref byte[] data)
        {
            Debug.Log("NetworkHandle data[0] : " + data[0]);

            // Only packets whose first byte is 0x78 or 0xB9 are handled. All others are ignored.
            switch (data[0])
            {
                case 0x78:
                    RcvGameDataStart(data);
                    break;
                case 0xB9:
                    recvHistoricalData(ref data);
                    break;
                default:
                    break;
            }
        }

        // 收到遊戲資訊
        public void RcvGameDataStart(byte[] _data)
        {
            // Rebuilds the debug dump for this packet. The " > " marker is inserted after byte
            // index 26.
            DebugStr = string.Empty;
            for(index_i = 0; index_i < _data.Length; index_i++)
            {
                DebugStr += _data[index_i] + ",";
                if (index_i == 26)
                    DebugStr += " > ";
            }
            Debug.LogWarning(DebugStr);
            
            // 開始解析資料 
            m_GameData.ReceiveAllGameData(_data, m_GameControl.totalBetValue);
            Debug.Log("C: " + m_GameData.GetGameScore_Client() + " ,S:" + m_GameData.GetGameScore_Server());

            if (!m_IsOfflineMode)
            {
                //  debug研究程式用
                if (m_GameData.GetGameScore_Client() != m_GameData.GetGameScore_Server())
                {
                    m_bReceiveData = false;
                    ErrorReport.SendDebugLog(
                        "Ralmenia WrongScore ,PlayName:" + System.Uri.EscapeDataString(Lobby.BasicInfo.playerName),
                        "MachineNumber: " + m_GameControl.machineNo.ToString(),
                        "Player Total Gold Money Server: " + m_GameData.GetPlayerGold_Server().ToString() +
                        "Player Total Silver Money Server: " + m_GameData.GetPlayerSilver_Server().ToString() +
                        ", Server Win: " + m_GameData.GetGameScore_Server().ToString() +
                        ", Client Win: " + m_GameData.GetGameScore_Client().ToString() +
                        ", Bet: " + m_betMoney.ToString() +
                        ", IsUnlimitBet: " + GameFramework.isUnlimitBet.ToString() +
                        ", isSilverMode: " + MachineSelector.isSilverMode.ToString() +
                        ",Data: " + DebugStr
                        );
                    XMain.instance.onErrorPacket();
                }
            }
        }

       

        // 收到最新戰績
        public bool recvHistoricalData(ref byte[] data)
        {
            // Passes the history packet to HistoricalInfo. The method always returns true.
            m_GameControl.m_HistoricalInfo.RcvMixGameHistoricalInfo(ref data);
            return true;
        }
        #endregion

        #region Update
        void Update()
        {
            // Runs every frame whatever the step, so the auto-bet panel can be restored even while
            // the round is parked.
            CheckHideOpenAutoPanel();
            switch (m_eGameStep)
            {
                #region 待機：Spin鈕未按下
                case enumGameStep.STANDBY:                                                  //standby
                    break;
                #endregion

                #region 開始轉動,等待資料bool值，以及盤面初始化
                case enumGameStep.PLAYROLL:                                              //收到伺服器資訊
                    // Waits for the parsed result. With m_iTimer at 0 it moves on the first frame
                    // the data is present. The step is set before SetData because SetData may
                    // replace it with WAITROLLING_FORECAST.
                    if (m_bReceiveData)
                    {
                        m_iTimer++;
                        if (m_iTimer >= 0)
                        {
                            m_iTimer = 0;

                            // 前往轉動下一狀態
                            m_eGameStep = enumGameStep.WAITROLLING;
                            SetData();
                        }
                    }
                    break;
                #endregion

                #region 盤面開始轉動，先滚动一段時間
                case enumGameStep.WAITROLLING:
                    //不需要預告
                    m_iTimer += 1;
                    // The reels spin for at least 30 frames and then all stop together at the
                    // turbo setting read in PlayRoll. The round parks in STANDBY until SlotMgr
                    // reports "BarSlotEnd". A Stop press in onClickPlayGame can cut this wait
                    // short.
                    if (m_iTimer >= 30)
                    {
                        m_iTimer = 0;
                        m_eGameStep = enumGameStep.STANDBY;
                        m_GameControl.setBtnPlayEnabled(false);
                        m_isCanOnClickPlayGame = false;
                        m_SlotMgr.Stop(m_IsTurbo);
                    }
                    break;
                #endregion

                #region 需不需要預告, 開始恰恰恰0.3秒停止一軸
                case enumGameStep.WAITROLLING_FORECAST:
                    m_iTimer += 1;
                    // Stops reels 0, 1 and 2 one at a time. Reel 0 stops after 30 frames. Reel 1
                    // follows 30 frames later, or 60 if reel 0 holds a bonus icon (the timer
                    // restarts at -30). Reel 2 always follows 60 frames after reel 1, and then the
                    // round parks in STANDBY.
                    if (m_iTimer >= 30)
                    {
                        m_GameControl.setBtnPlayEnabled(false);
                        m_isCanOnClickPlayGame = false;
                        m_SlotMgr.stopLine(m_iForecastIdx++);

                        if (m_iForecastIdx == 1)
                        {
                            m_iTimer = 0;
                            if (m_GameData.GetHasBonusIcon(0))
                                m_iTimer = -FORECAST_TIME;

                        }
                        else if (m_iForecastIdx == 2)
                            m_iTimer = -FORECAST_TIME;
                        else
                        {
                            m_iTimer = 0;
                            m_eGameStep = enumGameStep.STANDBY;
                        }
                    }
                    break;
                #endregion

                #region 等待分數結束
                case enumGameStep.WAITSCOREEND_DELAY:
                    // Entered on "RunLineEnd". The timer counts from entry, but the step moves on
                    // only once a score callback has set m_IsRunScoreEnd and at least 10 frames
                    // have passed. onAddScoreEnd restarts the count, while onRunScoreEnd's 100
                    // passes at once.
                    m_iTimer++;

                    if (m_IsRunScoreEnd)
                    {
                        if (m_iTimer >= 10)
                        {
                            m_iTimer = 0;
                            // A bonus result goes to the bonus transition, and any other result
                            // goes to game over.
                            if (m_GameData.GetIsBonus())
                                m_eGameStep = enumGameStep.WAITBONUSGAME_DELAY;
                            else
                                m_eGameStep = enumGameStep.GAMEOVER_DELAY;
                        }
                    }

                    break;
                #endregion

                #region 檢查中獎類型 顯示線 跑字
                case enumGameStep.CHECKAWARD_DELAY:
                    // Counts 15 frames from the 0 the reel-stop step left, then parks while
                    // SlotMgr draws the win lines. SlotMgr's "RunLineEnd" callback picks the round
                    // up again.
                    m_iTimer++;
                    if (m_iTimer == 15)
                    {
                        m_iTimer = 0;
                        m_eGameStep = enumGameStep.STANDBY;
                        StartSlotWin();
                    }
                    break;
                #endregion

                #region 轉到BonusGame
                case enumGameStep.WAITBONUSGAME_DELAY:
                    m_iTimer += 1;
                    // After 5 frames, plays the super or normal bonus transition and disables the
                    // lever. The bonus then goes forward through onTransAnimEnd.
                    if (m_iTimer == 5)
                    {
                        m_iTimer = 0;
                        m_eGameStep = enumGameStep.STANDBY;

                        m_TransSceneAnimMgr.SetTransAnim(m_GameData.GetIsSuperBonus() ? "NG_Into_SuperBG" : "NG_Into_BG");
                        m_BonusMgr.OpenBonusBGAlpha();
                        m_SlotMgr.SetBtnPullEnabled(false);
                    }
                    break;
                #endregion

                #region 遊戲結束
                case enumGameStep.GAMEOVER_DELAY:
                    // After 15 frames, moves to STANDBY_DELAY before CheckGameOver, so the flags
                    // CheckGameOver sets are read there from the next frame on.
                    m_iTimer++;
                    if (m_iTimer == 15)
                    {
                        m_iTimer = 0;
                        m_eGameStep = enumGameStep.STANDBY_DELAY;
                        CheckGameOver();
                    }
                    break;
                #endregion

                case enumGameStep.STANDBY_DELAY:
                    m_iTimer++;
                    // Waits for both the score run (m_IsRunScoreEnd, cleared by CheckGameOver) and
                    // the score animation (m_IsScoreAnimEnd), plus 20 frames, before closing the
                    // round.
                    if (m_IsRunScoreEnd && m_IsScoreAnimEnd && m_iTimer >= 20)
                    {
                        m_iTimer = 0;
                        m_eGameStep = enumGameStep.STANDBY;
                        GameOver();
                    }
                    break;
            }
        }
        #endregion

        #region 私有方法

        //收到完整的遊戲資料
        private void ReceiveAnalyzeData()
        {
            // This is the only place m_bReceiveData is set to true. ResetValue clears it at the
            // start of each round.
            m_bReceiveData = true;
        }

        /// <summary>
        /// Entry point for the lever. Presses while input is locked only play a sound.
        /// </summary>
        public void onClickPullPlayGame()
        {
            if (m_isCanOnClickPlayGame)
                onClickPlayGame();
            else
                m_SoundMgr.PlaySound(SoundMgr.Index_NGHandle);
        }


        
        //按下playgame鈕
        public void onClickPlayGame()
        {
            // STANDBY also serves as the parking state during a round. The m_bIsPlaying guard,
            // true from PlayRoll until GameOver, stops a second spin from starting mid-round.
            if (m_eGameStep == enumGameStep.STANDBY)
            {
                //在已經播放中不能再按
                if (m_bIsPlaying || m_GameControl.totalBetValue == 0)
                    return;

                if (!m_IsOfflineMode)
                {
                    // Online, the bet is checked against the silver or gold balance, matching the
                    // machine's mode, and a shortfall shows the matching message box.
                    long total = (MachineSelector.isSilverMode ? Lobby.BasicInfo.Silver : Lobby.BasicInfo.Money);
                    if (total < m_GameControl.totalBetValue)
                    {
                        if (MachineSelector.isSilverMode)
                            UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(520019), null, null, MsgBoxType.MsgBoxType_Ok, 0);
                        else
                            UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(32), null, null, MsgBoxType.MsgBoxType_Ok, 0);

                        return;
                    }
                }

                ResetValue();

                //WinShow面板關閉
                m_WinShow.FadeOut(5);

                // 關閉GameControle下面的按鈕Button & 顯示的Score
                m_GameControl.setBtnBetEnabled(false);
                m_GameControl.setBtnExitEnabled(false);
                m_GameControl.setBtnPlayEnabled(false);
                m_isCanOnClickPlayGame = false;

                // 賭注
               
                m_betMoney = m_GameControl.totalBetValue;
                m_GameControl.m_HistoricalInfo._bPlaying = true;

                //播放按鈕影格動畫
                m_SlotMgr.SetBtnPullPress();
                if (!m_IsOfflineMode)
                {

                    // 送封包
                    byte[] packet = A.NetUtil.Concat(new byte[][] { new byte[] { 0x14 }, A.NetUtil.ToBytes((int)m_betMoney) });
                    Lobby.ItemPanel.UseDockCard(ref packet);
                    GameNetworkMgr.Current.Transmit(packet);

                    // The bet is taken from the local balance at once. GameOver later overwrites
                    // the balance with the server's value.
                    if (MachineSelector.isSilverMode)
                        Lobby.BasicInfo.Silver -= m_betMoney;
                    else
                        Lobby.BasicInfo.Money -= m_betMoney;


                    PlayRoll();
                }
            }
            else if (m_eGameStep == enumGameStep.WAITROLLING)
            {
                m_eGameStep = enumGameStep.STANDBY;
                m_SlotMgr.Stop(m_IsTurbo);
                m_iTimer = 0;
                m_GameControl.setBtnPlayEnabled(false);
                m_isCanOnClickPlayGame = false;
                m_SlotMgr.SetBtnPullPress();
                // Invoke finds the method by its name, so renaming SetPullDisable silently breaks
                // this call.
                Invoke("SetPullDisable", 0.2f);
            }
        }

        //設定開始轉動盤面
        private void SetPlayRollStep()
        {
            // Called by SlotMgr once the reels have started in order. PLAYROLL then waits for the
            // server data, so both events are needed before the reels can stop.
            m_eGameStep = enumGameStep.PLAYROLL;
        }

        //顯示Winshow贏分
        public void ShowScore(int _ScoreNum, bool _isSlotGame)
        {
            // A positive win goes to GameControl's score counter, and m_IsRunScoreEnd stays false
            // until onAddScoreEnd. A zero win marks the score run done at once through
            // onAddScore(0).
            m_IsRunScoreEnd = false;
            if (_ScoreNum > 0)
            {
                m_GameControl.AddScore(_ScoreNum);

                m_ClientTotalMoney += _ScoreNum;                        //紀錄客戶端總贏分，直到遊戲結束
            }
            else
            {
                onAddScore(0);
            }
        }

        //開始進行遊戲，拉霸開始滾動
        private void PlayRoll()
        {
            m_bIsPlaying = true;

            Invoke("SetPullDisable", 0.2f);

            // Turbo is read once per spin, and the same value is used when the reels are stopped
            // later.
            m_IsTurbo = m_GameControl.IsTurbo();

            m_SlotRound++;
            m_SlotMgr.play(m_IsTurbo);

            m_EffectMgr.SetLedSpin();
            m_EffectMgr.ShowGoodLuck();
        }

        //設定拉霸盤面值
        private void SetData()
        {
            // Hands the result board to SlotMgr. In the forecast case the play button stays
            // disabled, so the player cannot stop those reels early.
            m_SlotMgr.SetSlotData(m_GameData.GetSlotGameData());
            if (CheckForecast())
            {
                m_eGameStep = enumGameStep.WAITROLLING_FORECAST;
                m_iForecastIdx = 0;
            }
            else
            {
                m_GameControl.setBtnPlayEnabled(true);
                m_GameControl.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Stop);
                m_isCanOnClickPlayGame = true;
            }
        }

        //是否需要顯示線 特效
        public bool CheckForecast()
        {
            // A forecast is run only when GameData reports a bonus icon for the BONUS_3RD line
            // type.
            return m_GameData.GetHasBonusIcon((int)GameData.eLINE_TYPE_BONUS.BONUS_3RD);
        }


        #region 結束遊戲
        //檢查中獎結果(拉霸或Bonus)
        private void CheckSlotWin()
        {
            // Called when the reels finish. A win waits in CHECKAWARD_DELAY and plays the bonus or
            // super bonus sound. A loss goes straight to GAMEOVER_DELAY with the timer reset.
            if (m_GameData.GetIsSlotWin())
            {
                m_eGameStep = enumGameStep.CHECKAWARD_DELAY;

                if (m_GameData.GetIsSuperBonus())
                    m_SoundMgr.PlaySound(SoundMgr.Index_SuperBounsBG);
                else if (m_GameData.GetIsBonus())
                    m_SoundMgr.PlaySound(SoundMgr.Index_BounsBG);
            }
            else
            {
                m_iTimer = 0;
                m_eGameStep = enumGameStep.GAMEOVER_DELAY;
            }
        }

        //開始進行中獎劃線 跑分
        private void StartSlotWin()
        {
            // Checks for a win again before the line effects. Their end comes back as "RunLineEnd"
            // in onSlotActionOver.
            if (m_GameData.GetIsSlotWin())
            {
                m_SlotMgr.StartRunLineEffect(m_GameData.GetSlotWinData());
            }
            else
            {
                m_iTimer = 0;
                m_eGameStep = enumGameStep.GAMEOVER_DELAY;
            }
        }

        //進行遊戲結束流程(WinShow或Score版，以及關閉遊戲)
        private void CheckGameOver()
        {
            // Cleared here and set again only by a score callback, which STANDBY_DELAY waits for.
            m_IsRunScoreEnd = false;

            //增加戰績
            updateHistoricalData();

            // 分數提早結束處理
            m_GameControl.RunScoreAfterFlash(false);
            
            //有贏分則開啟WinShow面板
            if (m_ClientTotalMoney > 0)
            {
                m_WinShow.FadeIn(5, m_ClientTotalMoney, m_GameControl.m_eBigWinType);

                // Without a big win, the WinShow number is hidden while TransSceneAnimMgr runs the
                // score, and onScoreAnimEnd later shows it again. A big win needs no such wait,
                // and may arm the auto-bet panel check if a screenshot is expected.
                if (m_GameControl.m_eBigWinType == Public.BigWinType.BigWinType_none)
                {
                    m_WinShow.m_Number.gameObject.SetActive(false);
                    m_TransSceneAnimMgr.SetRunScore(m_ClientTotalMoney, true);
                    m_IsScoreAnimEnd = false;
                }
                else
                {
                    m_IsScoreAnimEnd = true;
                    if (m_GameCtlScoreMgr.ShouldScreenshot)
                        m_isCheckOpenAutoPanel = true;
                }

            }
            else
            {
                m_IsScoreAnimEnd = true;
            }
        }

        //增加戰績
        private void updateHistoricalData()
        {
            // Records whether a bonus was played, the bet and the client's total win for the
            // round, with a count of 1.
            m_GameControl.m_HistoricalInfo.updateHistoricalData(m_isPlayedBonus, m_betMoney, m_ClientTotalMoney, 1);
        }

        //拉霸轉完後
        private void onSlotActionOver(string _state)
        {

            // "BarSlotEnd" is raised when the reels stop. The win check runs first, then the LEDs
            // and lights are set from the win amount and win type.
            if (_state == "BarSlotEnd")
            {
                CheckSlotWin();

                if (m_GameData.GetSlotWinMoney() > 0)
                {
                    if (m_GameData.GetSlotWinType() == GameData.enuWinType.None)
                    {
                        m_EffectMgr.SetLedNormalWin();
                        m_EffectMgr.SetLightNormal();
                    }
                    else if (m_GameData.GetSlotWinType() == GameData.enuWinType.BigWin)
                    {
                        m_EffectMgr.SetLedSuperBigWin();
                        m_EffectMgr.SetLightBigWin();
                    }
                    else if (m_GameData.GetSlotWinType() == GameData.enuWinType.SuperWin)
                    {
                        m_EffectMgr.SetLedSuperBigWin();
                        m_EffectMgr.SetLightSuperWin();
                    }
                }
                else
                {
                    m_EffectMgr.SetLedSpinBefore();
                    m_EffectMgr.SetLightDefault();
                }
            }
            else if (_state == "RunLineEnd")
            {
                // The win lines have finished drawing, so score counting can be awaited.
                m_eGameStep = enumGameStep.WAITSCOREEND_DELAY;
            }
        }

        //Bonus game結束
        private void BonusGameFinish()
        {
            // The transition ends with "BGGameOverEnd", which closes the bonus in onTransAnimEnd.
            m_TransSceneAnimMgr.SetTransAnim("BG_GameOver");
        }

        //轉換動畫播放完後(自定)
        private void onTransAnimEnd(string _state)
        {
            // The transition callbacks arrive in this order: "IntoBG_Init" prepares the bonus,
            // "IntoBGEnd" starts it with the bet and the bonus data, and "BGGameOverEnd" adds the
            // bonus win. m_iTimer is still 0 from the bonus-entry step, because STANDBY does not
            // count.
            if (_state == "IntoBG_Init")
            {
                m_isPlayedBonus = true;
                m_BonusMgr.BonusInit();
            }
            else if (_state == "IntoBGEnd")
            {
                m_BonusMgr.StartBonusGame((int)m_betMoney, m_GameData.GetBonusData(), m_GameData.GetIsSuperBonus());
            }
            else if (_state == "BGGameOverEnd")
            {
                onAddScore(m_GameData.GetBonusMoney());
                m_eGameStep = enumGameStep.GAMEOVER_DELAY;
                m_SlotMgr.SetBtnPullEnabled(true);
            }
        }

        //ScoreMgr跑分結束後(bonus用)
        private void onAddScore(int _ScoreNum)
        {
            // Adds the amount to the round total, shows the total in GameControl and marks the
            // score run finished.
            m_ClientTotalMoney += _ScoreNum;
            m_GameControl.scoreValue = m_ClientTotalMoney;
            m_IsRunScoreEnd = true;
        }

        /// <summary>
        /// ScoreMgr's end-of-animation callback. Resetting the timer makes STANDBY_DELAY wait a
        /// full 20 frames from this point.
        /// </summary>
        private void onScoreAnimEnd(int _ScoreNum)
        {
            m_IsScoreAnimEnd = true;
            m_iTimer = 0;

            if (m_GameControl.m_eBigWinType == Public.BigWinType.BigWinType_none)
            {
                m_WinShow.m_Number.gameObject.SetActive(true);                          //拉霸用
            }
        }

        private void onAddScoreEnd()
        {
            // GameControl's score counter has finished. Resetting the timer restarts the 10-frame
            // wait in WAITSCOREEND_DELAY.
            m_IsRunScoreEnd = true;
            m_iTimer = 0;
        }
        #endregion

        //遊戲結束執行項目
        private void GameOver()
        {
            //只有線上才該送封包結束
            if (!m_IsOfflineMode)
            {
                // 送封包結束
                ByteArray packet = new ByteArray();
                // The end packet is the single byte 0x17. The server's balance then replaces the
                // local one that was reduced when the spin started.
                packet.writeByte(0x17);

                GameNetworkMgr.Current.Transmit(packet.ToArray());
                if (MachineSelector.isSilverMode)
                    Lobby.BasicInfo.Silver = m_GameData.GetPlayerSilver_Server();
                else
                    Lobby.BasicInfo.Money = m_GameData.GetPlayerGold_Server();

                //假不等於Server端數值也傳wrongscore
            }

            // The client total is compared with the server's win, and any difference is reported
            // when online.
            if (m_ClientTotalMoney != m_GameData.GetGameScore_Server())
            {
                if (!m_IsOfflineMode)
                    ErrorReport.SendDebugLog(
                        "Ralmenia WrongScore ,PlayName:" + System.Uri.EscapeDataString(Lobby.BasicInfo.playerName),
                        "MachineNumber: " + m_GameControl.machineNo.ToString(),
                        "Player Total Gold Money Server: " + m_GameData.GetPlayerGold_Server().ToString() +
                        "Player Total Silver Money Server: " + m_GameData.GetPlayerSilver_Server().ToString() +
                        ", Server Win: " + m_GameData.GetGameScore_Server().ToString() +
                        ", Client Win: " + m_ClientTotalMoney.ToString() +
                        ", Bet: " + m_betMoney.ToString() +
                        ", IsUnlimitBet: " + GameFramework.isUnlimitBet.ToString() +
                        ", isSilverMode: " + MachineSelector.isSilverMode.ToString() +
                        ",Data: " + DebugStr
                        );
            }


            m_SoundMgr.SetMusicVol(SoundMgr.Index_NGBgm, 1.0f);
            m_bIsPlaying = false;
            m_eGameStep = enumGameStep.STANDBY;

            //設定下方按鈕可使用
            m_GameControl.setBtnPlayEnabled(true);
            m_GameControl.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Spin);
            m_isCanOnClickPlayGame = true;
            m_GameControl.setBtnBetEnabled(true);
            m_GameControl.setBtnExitEnabled(true);
            m_GameControl.scoreValue = 0;

            // With auto-bet on, the next spin starts at once. The step is already STANDBY and
            // m_bIsPlaying is false, so onClickPlayGame's guards pass.
            if (m_GameControl.IsAutoBet(true))
                onClickPlayGame();
        }

        private void onRunScoreEnd()
        {
            //此事件為立刻停止系統自動跑動Score
            m_IsRunScoreEnd = true;
            // Setting 100 meets the 10-frame and 20-frame thresholds on the next frame.
            m_iTimer = 100;
        }

        /// <summary>
        /// Armed by CheckGameOver when a big win expects a screenshot, and cleared by
        /// CheckHideOpenAutoPanel or ResetValue.
        /// </summary>
        private bool m_isCheckOpenAutoPanel = false;            //是否進行判斷
        private bool m_isOpenAutoPanel = false;                 //是否開啟自動轉動面板
        private Public.CScoreMgr m_GameCtlScoreMgr;             //分數Mgr
        //隱藏自動旋轉面板
        private void CheckHideOpenAutoPanel()
        {
            if (m_isCheckOpenAutoPanel)
            {
                if (m_GameCtlScoreMgr != null)
                {
                    if (!m_GameCtlScoreMgr.ShouldScreenshot)
                    {
                        if (m_GameControl.m_AutoBet.panelAutoBet.activeSelf)
                        {
                            m_isOpenAutoPanel = true;
                            m_GameControl.m_AutoBet.panelAutoBet.SetActive(false);
                            m_GameControl.m_AutoBet.SetBetValue(m_GameControl.m_AutoBet.GetBetValue(), true);
                        }

                        if (XMain.instance.screenshotMask != null)
                        {
                            if (!XMain.instance.screenshotMask.activeSelf)
                            {
                                if (m_isOpenAutoPanel)
                                {
                                    if (m_GameControl.m_AutoBet.GetBetValue() > 0)
                                    {
                                        m_GameControl.m_AutoBet.panelAutoBet.SetActive(true);
                                        m_GameControl.m_AutoBet.SetBetValue(m_GameControl.m_AutoBet.GetBetValue(), false);
                                    }
                                    m_isOpenAutoPanel = false;
                                }


                                m_isCheckOpenAutoPanel = false;
                            }
                        }

                    }
                }
            }
        }


        //重設數值
        private void ResetValue(bool _isInitAll = false)
        {
            // Per-round reset, run at each spin and at start-up.
            m_SlotRound = 0;
            m_ClientTotalMoney = 0;
            m_isPlayedBonus = false;
            m_bReceiveData = false;
            m_TransSceneAnimMgr.CloseScore();
            m_SlotMgr.ResetSlotEffect(true);

            //開啟自動搖按鈕
            if (m_isCheckOpenAutoPanel)
            {
                if (m_isOpenAutoPanel)
                {
                    if (m_GameControl.m_AutoBet.GetBetValue() > 0)
                    {
                        m_GameControl.m_AutoBet.panelAutoBet.SetActive(true);
                        m_GameControl.m_AutoBet.SetBetValue(m_GameControl.m_AutoBet.GetBetValue(), false);
                    }
                }
            }

            m_isCanOnClickPlayGame = true;
            m_isCheckOpenAutoPanel = false;
            m_isOpenAutoPanel = false;

            CloseEffect();

            // Only a full reset also resets the transition scenes and sets the lever from the
            // balance.
            if (_isInitAll)
            {
                m_TransSceneAnimMgr.ResetTransSceneMgr();
                CheckBtnPullEnabled();
            }
        }

        private void CloseEffect()
        {
            // Turns off only the light that matches the win type GameData still holds from the
            // last result.
            if (m_GameData.GetSlotWinMoney() > 0)
            {
                if (m_GameData.GetSlotWinType() == GameData.enuWinType.None)
                    m_EffectMgr.SetLightNormal(false);
                else if (m_GameData.GetSlotWinType() == GameData.enuWinType.BigWin)
                    m_EffectMgr.SetLightBigWin(false);
                else if (m_GameData.GetSlotWinType() == GameData.enuWinType.SuperWin)
                    m_EffectMgr.SetLightSuperWin(false);
            }
            m_EffectMgr.ClosePurpleLine();

            m_EffectMgr.InitData();
        }

        public bool GetIsTurbo()
        {
            return m_IsTurbo;
        }

        private void onBtnBetClick()
        {
            // Updates the bet first, so the lever check below uses the new total.
            m_GameControl.SetBetNumber(); //設定外部GameControl.cs 內數值
            CheckBtnPullEnabled();
        }

        private void CheckBtnPullEnabled()
        {
            long total = 0;
            // The lever is disabled when the bet is 0 or above the balance. For example, a silver
            // balance of 40 against a bet of 50 disables it.
            total = (MachineSelector.isSilverMode ? Lobby.BasicInfo.Silver : Lobby.BasicInfo.Money);
            if (total < m_GameControl.totalBetValue || (m_GameControl.totalBetValue == 0))
                m_SlotMgr.SetBtnPullEnabled(false);
            else
                m_SlotMgr.SetBtnPullEnabled(true);
        }

        /// <summary>
        /// Called through Invoke by name, 0.2 seconds after the lever press animation.
        /// </summary>
        private void SetPullDisable()
        {
            m_SlotMgr.SetBtnPullDisabled();
        }

        #region 預告用

        /// <summary>
        /// SlotMgr's forecast checks can ask this while the reels stop one at a time.
        /// </summary>
        public bool GetIsForecastMode()
        {
            if (m_eGameStep == enumGameStep.WAITROLLING_FORECAST)
                return true;
            else
                return false;
        }

        public bool CheckForecast(int _iIdx)
        {
            // Returns false outside forecast mode and for reel 2. Reel 0 returns true only when it
            // holds a bonus icon, and reel 1 returns true whenever forecast mode is on.
            if (m_eGameStep != enumGameStep.WAITROLLING_FORECAST || _iIdx == 2)
                return false;

            if (_iIdx == 0)
            {
                if (m_GameData.GetHasBonusIcon(0))
                    return true;
            }
            else if (_iIdx == 1)
            {
                if (m_GameData.GetIsSuperBonusForecast())
                    return true;
                else
                    return true;
            }
            return false;
        }

        public void CheckSetLightForecastEffect(int _iIdx)
        {
            // Uses the same gating as CheckForecast(int). Reel 0 lights forecast level 1 only when
            // it holds a bonus icon, and reel 1 lights the super forecast or level 2.
            if (m_eGameStep != enumGameStep.WAITROLLING_FORECAST || _iIdx == 2)
                return;

            if (_iIdx == 0)
            {
                if (m_GameData.GetHasBonusIcon(0))
                {
                    m_EffectMgr.SetLedBonusForecast();
                    m_EffectMgr.SetLightForecast(1);
                }
            }
            else if (_iIdx == 1)
            {
                if (m_GameData.GetIsSuperBonusForecast())
                {
                    m_EffectMgr.SetLedSuperBonusForecast();
                    m_EffectMgr.SetLightSuperForecast();
                }
                else
                {
                    m_EffectMgr.SetLedBonusForecast();
                    m_EffectMgr.SetLightForecast(2);
                }
            }
        }

        #endregion
        #endregion

        //release GameIntance
        #region OnDestroy
        void OnDestroy()
        {
            // Clears the cached instance so GetInstance searches the scene again.
            m_Instance = null;
        }
        #endregion
    }
}

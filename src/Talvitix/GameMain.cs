/*
 * Runs a multi-round slot game as a frame-counted state machine on a Unity singleton component.
 * When online, a spin starts in onClickPlayGame, which checks the balance, sends the bet packet
 * and calls PlayRoll. The server reply comes through NetworkHandle and is parsed by GameData,
 * whose callback sets m_bReceiveData so that Update can move from PLAYROLL to WAITROLLING and feed
 * reel data to SlotMgr. Callbacks wired in Awake from SlotMgr, EffectMgr, TransSceneAnimMgr and
 * the score manager then carry each round through win lines, rock unlocks, gold-frame animations
 * and free-game transitions, ending in the score tally and GotoGameOver. Update and those
 * callbacks share m_eGameStep, m_iSlotRound, m_iTimer and a set of end flags, and most waits hold
 * until both a frame count and a flag are satisfied.
 */
using UnityEngine;
using System;
using System.Threading;
using System.Collections.Generic;
namespace Talvitix
{
    /// <summary>
    /// Overrides the network hooks of GameInstance (gameInitialData, NewGameInitialData,
    /// backToSelector, NetworkHandle) and uses the Unity lifecycle methods Awake, Start, Update and
    /// OnDestroy.
    /// </summary>
    public class GameMain : GameInstance
    {
        #region 變數宣告
        /// <summary>
        /// Steps of the state machine in Update. In STANDBY, Update does nothing and waits for a
        /// click or a callback to choose the next step. The _DELAY steps and the other counting
        /// steps measure frames in m_iTimer, so their length depends on frame rate, not wall time.
        /// </summary>
        public enum enumGameStep
        {
            STANDBY, //待機

            PLAYROLL, //開始遊戲
            WAITROLLING, //等待滾輪
            WAITSCOREEND_DELAY, //等待跑分結束
            WAITNEXTROUND_DELAY, //等待下一回結束

            CHECKAWARD_DELAY, //判斷彩金

            CHECKUNLOCK_DELAY, //判斷解鎖一次
            WAITFREEGAME_DELAY, //進入免費遊戲
            WAITFGGAMEOVER_DELAY, //免費遊戲結束

            WAITGAMEOVER_DELAY, //判斷結束遊戲

            GAMEOVER_DELAY, //等待解除封印動畫結束
            STANDBY_DELAY, //等待金額加完後回到待機
        }
        /// <summary>
        /// Both Update and the manager callbacks write this, so a callback can move the game on
        /// while a delay step is still counting.
        /// </summary>
        public enumGameStep m_eGameStep;
        /// <summary>
        /// When true, Start builds a default board without server data, Update throttles frames,
        /// and no packets are sent or balances changed.
        /// </summary>
        public bool m_IsOfflineMode;
        private static int GAME_NO = 0;
        public CWinShowMgr m_WinShow = null;
        public Public.CGameControlMgr m_GameControl = null;   //進階操作
        /// <summary>
        /// Read from m_GameControl.IsTurbo() in PlayRoll and passed to every SlotMgr.play and Stop
        /// call for that round, so changing turbo mid-round has no effect until the next round.
        /// </summary>
        private bool m_IsTurbo;		        //是否為TURBO狀態
        /// <summary>
        /// Makes onClickPlayGame ignore new spins. Set in PlayRoll and cleared only in
        /// GotoGameOver.
        /// </summary>
        private bool m_bIsPlaying;	        //是否為遊戲Play狀態
        private long m_CurUpdateTm = 0;    //每frame設時用的系統時間
        private long m_LastUpdateTm = 0;   //每frame設時用的系統時間
        /// <summary>
        /// DateTime ticks are 100 ns each, so 300000 ticks equals 30 ms.
        /// </summary>
        private long m_UpdateDeltaTm = 0; //當前時間與上次的差異
        public SlotMgr m_SlotMgr;
        /// <summary>
        /// Client-side win for the whole spin, summed in onScoreAnimEnd. It is compared with the
        /// server's score in GotoGameOver and written to history.
        /// </summary>
        private int m_ClientTotalMoney;
        /// <summary>
        /// Index of the next round to play. StartPlayGoldFrame increments it once the round's reel
        /// data is set, so code that runs after a round stops reads that round's data with
        /// m_iSlotRound - 1. Branches treat values above 3 with the two-frame free-game effects.
        /// </summary>
        private int m_iSlotRound;
        /// <summary>
        /// Bet for the current spin, copied from totalBetValue when the spin starts. It is used in
        /// the bet packet, the local balance deduction, the win-line display and the history entry.
        /// </summary>
        private long m_betMoney = 100;
        /// <summary>
        /// Set when a free-game transition ends and cleared in ResetValue. It changes the delay
        /// presets in CheckSlotWin and decides what DoRockRestore and GAMEOVER_DELAY clean up.
        /// </summary>
        private bool m_isPlayedFreeGame;
        public CreateData m_CreateData;
        public GameData m_GameData;
        public TransSceneAnimMgr m_TransSceneAnimMgr;
        public SoundMgr m_SoundMgr;
        public EffectMgr m_EffectMgr;
        /// <summary>
        /// Only ReceiveAnalyzeData sets this, and ResetValue clears it. PLAYROLL cannot leave until
        /// it is true, so without a parsed reply the reels never get data.
        /// </summary>
        private bool m_bReceiveData;    //是否收到資料，收到資料後才開始滾輪
        /// <summary>
        /// Set by the SlotMgr "BarSlotRun" event so PLAYROLL can leave before its 40-frame limit.
        /// CheckNextRound clears it for the next round.
        /// </summary>
        private bool m_IsBarRunEnd; //等Bar跑步跑完

        /// <summary>
        /// WAITSCOREEND_DELAY and STANDBY_DELAY both wait on this flag. It is set by
        /// onScoreAnimEnd, by onRunScoreEnd, and by CheckGameOver when nothing was won.
        /// </summary>
        private bool m_IsRunScoreEnd; //確認跑分是否已結束
        /// <summary>
        /// Marks the running score as the final YouWin total, so onScoreAnimEnd does not add it to
        /// m_ClientTotalMoney a second time.
        /// </summary>
        private bool m_IsRunTotalScore; //跑分模式為跑共同一次

        /// <summary>
        /// Cleared before a rock unlock or restore and set again by OnRockAnimEnd.
        /// CHECKUNLOCK_DELAY and GAMEOVER_DELAY wait on it.
        /// </summary>
        private bool m_IsRockUnlockEnd; //確認解鎖停留動畫是否已結束
        /// <summary>
        /// CheckNextRound clears this when it starts a Close2 gold-frame animation, and
        /// OnGoldFrameAnimEnd sets it again. GAMEOVER_DELAY waits on it.
        /// </summary>
        private bool m_IsGoldFrameAnimEnd; //確認金框收合動畫是否已結束
        /// <summary>
        /// Counts free-game frame Open2 animations still running. PlayRoll resets it to 0,
        /// onSlotActionOver counts up, and OnFGGoldFrameAnimEnd counts down.
        /// </summary>
        private int m_iWaitShowWildCnt; //Wild顯示等待量
        /// <summary>
        /// Frame counter shared by every delay step. Callers often preset it to shorten or lengthen
        /// the next wait. For example, -15 makes a 30-frame wait last 45 frames, and 30 makes it
        /// finish on the next frame.
        /// </summary>
        private int m_iTimer;

        /// <summary>
        /// Comma-separated dump of the last game packet, reused by the score-mismatch reports in
        /// RcvGameDataStart and GotoGameOver.
        /// </summary>
        private string DebugStr = string.Empty;
        #endregion

        #region GetInstance
        private static GameMain m_Instance = null;
        /// <summary>
        /// Lazy lookup: the first access searches the scene with FindObjectOfType and caches the
        /// result. It stays null if no GameMain exists. OnDestroy clears the cache so a later
        /// access searches again.
        /// </summary>
        public static GameMain GetInstance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = FindObjectOfType(typeof(GameMain)) as GameMain;
                }

                return m_Instance;
            }
        }
        #endregion

        #region Function

        #region Awake & Start
        /// <summary>
        /// Hooks each manager's completion callbacks to the handlers below, so those events drive
        /// the state machine. Also copies the offline flag into the control manager and initialises
        /// the win display and slot manager.
        /// </summary>
        void Awake()
        {
            m_GameData.m_CallBack = ReceiveAnalyzeData;
            m_SlotMgr.m_funFinish = onSlotActionOver;
            m_SlotMgr.m_funIconStartInOrder = SetPlayRollStep;
            m_TransSceneAnimMgr.m_TransAnimEnd = onTransAnimEnd;
            m_TransSceneAnimMgr.m_ScoreMgr.m_ScoreAnimEnd = onScoreAnimEnd;
            m_GameControl.offlineMode = m_IsOfflineMode;
            m_WinShow.Init(m_WinShow.transform);
            m_SlotMgr.init();
            m_GameControl.onRunScoreEnd.Add(new EventDelegate(onRunScoreEnd));
            m_EffectMgr.m_funGoldFrameAnimEnd = OnGoldFrameAnimEnd;
            m_EffectMgr.m_funRockAnimEnd = OnRockAnimEnd;
            m_EffectMgr.m_funFGGoldFrameAnimEnd = OnFGGoldFrameAnimEnd;
            m_EffectMgr.m_funFGGoldFrameMoveEnd = OnFGGoldFrameMoveEnd;
        }

        /// <summary>
        /// Online, the same setup runs later in NewGameInitialData when the server's initial data
        /// arrives. Offline, it runs here with no data.
        /// </summary>
        void Start()
        {
            m_EffectMgr.InitSetData();

            if (m_IsOfflineMode)
            {
                XMain.instance.keepOneCamera();//調變數來控制UI

                m_GameControl.reset();                  //設定值初始化
                m_GameControl.machineNo = 9527;         //設定機台號碼

                //***************按鈕改變*************
                m_GameControl.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Spin);

                //***************清空紀錄***************
                m_GameControl.m_HistoricalInfo.init();

                m_WinShow.SetVisible(false);
                ResetValue(true);

                // With Count 0 in offline mode, InitMainGame takes the branch that fills the board
                // with default symbols.
                ByteArray bytes = new ByteArray();

                InitMainGame(bytes);
            }
        }
        #endregion

        #region 與server間的連線
        /// <summary>
        /// Only logs; the board is built in NewGameInitialData.
        /// </summary>
        public override void gameInitialData(byte[] data)
        {
            Debug.Log("gameInitialData");
        }
        /// <summary>
        /// Resets controls and history, then reads the packet through one shared buffer position:
        /// byte 0 is skipped, then a game-type byte, then the machine number. InitMainGame reads
        /// the board next, and setMixGameHistoricalInfo reads history from where the board ended.
        /// These reads must stay in this order.
        /// </summary>
        public override void NewGameInitialData(byte[] data)
        {
            Debug.Log("NewGameInitialData");
            //**********三個control按鈕controler*********
            m_GameControl.reset();

            //***************清空紀錄***************
            m_GameControl.m_HistoricalInfo.init();

            m_WinShow.SetVisible(false);
            ResetValue(true);

            ByteArray bytes = new ByteArray(data);
            bytes.position = 1;

            int GameType = bytes.readUnsignedByte();
            m_GameControl.machineNo = ByteArray.readInt(bytes, 4);

            //***************按鈕改變*************
            m_GameControl.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Spin);

            InitMainGame(bytes);
            //***************設定歷史紀錄*************
            m_GameControl.m_HistoricalInfo.setMixGameHistoricalInfo(
                m_GameControl.machineNo, GameType, bytes);

            //無限下注模式，改為50
            if (MachineSelector.isSilverMode)
            {
                m_GameControl.setMaxBet(50);
            }
            else
            {
                m_GameControl.setMaxBet(20);
            }
        }

        /// <summary>
        /// Runs when leaving to the selector. Hides the win display, stops all sound, resets slot
        /// effects and all effects immediately, and reinitialises the game data.
        /// </summary>
        public override void backToSelector()
        {
            m_WinShow.SetVisible(false);
            m_SoundMgr.StopAll();

            m_SoundMgr.SetFadeCount(60);// for fix play two bgm 
            ResetSlotEffect(true);
            CloseEffect(true);
            m_GameData.InitData(true);
        }
        /// <summary>
        /// Dispatches on the command in the first byte. 0x78 goes to RcvGameDataStart and 0xB9 to
        /// the history parser; any other command is ignored.
        /// </summary>
        public override void NetworkHandle(ref byte[] data)
        {
            Debug.Log("NetworkHandle data[0] : " + data[0]);
            byte nDataCommand = data[0];

            switch (nDataCommand)
            {
                case 0x78://120
                    {
                        RcvGameDataStart(data);
                    }
                    break;
                case 0xB9://185
                    {
                        bool hasNext = recvHistoricalData(ref data);
                    }
                    break;
                default:
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Builds the 20-icon idle board. With data, it reads a length and then that many icon
        /// bytes. A length of 0 gives twenty Sym09 icons. Offline with an empty buffer gives twenty
        /// Sym1 icons. Break markers are then handled, the list is converted by GameData and handed
        /// to SlotMgr, and the two normal-game background tracks start.
        /// </summary>
        public void InitMainGame(ByteArray data)
        {
            //除錯用
            string strDA = string.Empty;
            // Builds a log string of every byte; it has no effect on the board.
            for (int i = 0; i < data.Count; ++i)
            {
                strDA += data[i] + ", ";
            }

            Debug.Log(strDA);

            List<int> listIcons = new List<int>();

            // The only case that skips parsing is offline with an empty buffer.
            if ((m_IsOfflineMode == false) || (data.Count > 0))
            {
                int total_length = ByteArray.readInt(data, 2);

                //全部9
                if (total_length == 0)
                {
                    for (int i = 0; i < 20; ++i)
                    {
                        listIcons.Add((int)enuIconDef.IconDef_Sym09);
                    }
                }
                else
                {
                    for (int i = 0; i < total_length; ++i)
                    {
                        listIcons.Add(data.readUnsignedByte());
                    }

                    // Pads a short board with Sym09 and logs an error. For example, total_length
                    // 15 gives 15 read icons plus 5 Sym09.
                    if (listIcons.Count < 20)
                    {
                        for (int i = listIcons.Count; i < 20; ++i)
                        {
                            listIcons.Add((int)enuIconDef.IconDef_Sym09);
                        }

                        Debug.LogError("*盤面資料太少");
                    }
                }
            }
            else
            {
                for (int i = 0; i < 20; ++i)
                {
                    listIcons.Add((int)enuIconDef.IconDef_Sym1);
                }
            }

            //換行
            for (int i = 0; i < listIcons.Count; ++i)
            {
                // On a break icon at i, the next Max - 1 entries shift left by one over it, and
                // the last slot of that run is set to Sym1. For example, a break at 4 moves
                // entries 5 to 4+Max-1 down one place and puts Sym1 at 4+Max-1. i then jumps 3
                // ahead, plus the loop's own increment.
                if (listIcons[i] == (int)enuIconDef.IconDef_Sym_Break)
                {
                    for (int j = 0; j < (int)enuSlotResult.Max - 1; ++j)
                    {
                        listIcons[i + j] = listIcons[i + j + 1];
                    }

                    listIcons[i + (int)enuSlotResult.Max - 1] = (int)enuIconDef.IconDef_Sym1;
                    i += 3;
                }
            }

            // Converts the flat icon list into SlotMgr's format through GameData before display.
            m_SlotMgr.SetSlotIcon(m_GameData.TransInitSlotData(listIcons));

            //***************設定音效**************
            m_SoundMgr.SetFadeCount(10);// for fix play two bgm
            m_SoundMgr.PlayMusic(SoundMgr.Index_NGBgm1, 2, false, 0, 1f);
            m_SoundMgr.PlayMusic(SoundMgr.Index_NGBgm2, 3, false, 0, 0);
        }

        /// <summary>
        /// Logs the packet, then hands it and the current total bet to GameData, which parses it
        /// and keeps both a client-computed and a server score. If the two differ, a debug report
        /// is sent and XMain.onErrorPacket is called. Starting the reels does not depend on this
        /// method directly; it waits for m_bReceiveData.
        /// </summary>
        public void RcvGameDataStart(byte[] _data)
        {
            DebugStr = string.Empty;

            for (int i = 0; i < _data.Length; i++)
            {
                DebugStr += _data[i] + ",";
                if (i == 26)
                {
                    DebugStr += " > ";
                }
            }
            Debug.LogWarning(DebugStr);

            m_GameData.ReceiveAllGameData(_data, m_GameControl.totalBetValue);

            Debug.Log("C: " + m_GameData.GetGameScore_Client() + " ,S:" + m_GameData.GetGameScore_Server());
            if (m_GameData.GetGameScore_Client() != m_GameData.GetGameScore_Server())
            {
				// The player name is URL-escaped with Uri.EscapeDataString before going into the
				// report.
				ErrorReport.SendDebugLog("Talvitix WrongScore ,PlayName:" + Uri.EscapeDataString(Lobby.BasicInfo.playerName),
				                         "MachineNumber: " + m_GameControl.machineNo.ToString(),
                                         "Player Total Gold Money Server: " + m_GameData.GetPlayerGold_Server().ToString() +
                                         "Player Total Silver Money Server: " + m_GameData.GetPlayerSilver_Server().ToString() +
                                         ", Server Win: " + m_GameData.GetGameScore_Server().ToString()+
                                         ", Client Win: " + m_GameData.GetGameScore_Client().ToString() +
                                         ", Bet: " + m_betMoney.ToString() +
                                         ", IsUnlimitBet: " + GameFramework.isUnlimitBet +
                                         ", isSilverMode: " + MachineSelector.isSilverMode +
                                         ",Data: " + DebugStr);
                XMain.instance.onErrorPacket();
            }
        }

        /// <summary>
        /// Passes the buffer by ref to the history parser and returns true in every case;
        /// NetworkHandle does not use the result.
        /// </summary>
        public bool recvHistoricalData(ref byte[] data)
        {
            m_GameControl.m_HistoricalInfo.RcvMixGameHistoricalInfo(ref data);
            // go on to new data.
            return true;
        }

        #region Update & Event
        /// <summary>
        /// Offline only, keeps each frame at least 30 ms long by sleeping the main thread for the
        /// remainder. For example, a delta of 100000 ticks (10 ms) sleeps (300000 - 100000) / 10000
        /// = 20 ms. The last time is taken after the sleep.
        /// </summary>
        void Update()
        {
            if (m_IsOfflineMode)
            {
                m_CurUpdateTm = DateTime.UtcNow.Ticks;
                m_UpdateDeltaTm = m_CurUpdateTm - m_LastUpdateTm;

                if (m_UpdateDeltaTm < 300000) //30ms
                {
                    Thread.Sleep((int)((300000 - m_UpdateDeltaTm) / 10000));
                }

                m_LastUpdateTm = DateTime.UtcNow.Ticks;
            }

            switch (m_eGameStep)
            {
                case enumGameStep.STANDBY:
                    break;

                // Entered through SetPlayRollStep when SlotMgr reports the icons starting. The
                // step waits for 40 frames or the bar-run event, and in either case also for
                // parsed data. SetData then loads the round.
                case enumGameStep.PLAYROLL:
                    m_iTimer++;
                    if (m_iTimer >= 40 || m_IsBarRunEnd == true)
                    {
                        if (m_bReceiveData == true)
                        {
                            m_iTimer = 0;
                            m_eGameStep = enumGameStep.WAITROLLING;
                            SetData();
                        }
                    }
                    break;

                // The reels spin 22 more frames before a stop is requested automatically. A play
                // click in this step stops them earlier. The step then rests in STANDBY until
                // SlotMgr reports "BarSlotEnd".
                case enumGameStep.WAITROLLING:
                    m_iTimer++;
                    if (m_iTimer >= 22)
                    {
                        m_iTimer = 0;
                        m_eGameStep = enumGameStep.STANDBY;
                        m_GameControl.setBtnPlayEnabled(false);
                        m_SlotMgr.Stop(m_IsTurbo);
                    }
                    break;

                // "RunLineEnd" presets the timer to 10, so the frame condition already holds. In
                // practice this step waits for the score animation to finish.
                case enumGameStep.WAITSCOREEND_DELAY:
                    m_iTimer++;
                    Debug.Log(" ---- m_IsRunScoreEnd:" + m_IsRunScoreEnd + " ,m_iTimer: " + m_iTimer);
                    if (m_IsRunScoreEnd == true && m_iTimer >= 10)
                    {
                        CheckNextRound();
                    }
                    break;

                // Entered from CheckSlotWin with a preset timer. A preset of 30 fires on the next
                // frame, 9 waits 21 frames, 0 waits 30 frames, and -15 waits 45 frames.
                case enumGameStep.WAITNEXTROUND_DELAY:
                    m_iTimer++;
                    if (m_iTimer >= 30)
                    {
                        CheckNextRound();
                    }
                    break;

                // Fires only when the counter equals 15 exactly, then StartSlotWin plays the win
                // lines.
                case enumGameStep.CHECKAWARD_DELAY:
                    m_iTimer++;
                    if (m_iTimer == 15)
                    {
                        m_iTimer = 0;
                        m_eGameStep = enumGameStep.STANDBY;
                        StartSlotWin();
                    }
                    break;

                // Waits for the rock unlock animation and 15 frames. After the third round
                // (m_iSlotRound 3), a free game in the data leads to the free-game transition. In
                // every other case the next round plays.
                case enumGameStep.CHECKUNLOCK_DELAY:
                    m_iTimer++;
                    if (m_IsRockUnlockEnd == true && m_iTimer >= 15)
                    {
                        m_iTimer = 0;
                        m_eGameStep = enumGameStep.STANDBY;
                        if (m_iSlotRound == 3)
                        {
                            if (m_GameData.GetHasFreeGame())
                            {
                                m_eGameStep = enumGameStep.WAITFREEGAME_DELAY;
                            }
                            else
                            {
                                PlayRoll();
                            }
                        }
                        else
                        {
                            PlayRoll();
                        }
                    }
                    break;

                // At frame 15 the background music fades out. At frame 35 the NG_Into_FG
                // transition starts with the free-game count, and its "IntoFG_End" callback plays
                // the first free round.
                case enumGameStep.WAITFREEGAME_DELAY:
                    m_iTimer++;

                    if (m_iTimer == 15)
                    {
                        m_SoundMgr.SetBGMFade(SoundMgr.enuBGMFadeStep.FadeOut, 3, -1);
                    }
                    else if (m_iTimer == 35)
                    {
                        m_iTimer = 0;
                        m_eGameStep = enumGameStep.STANDBY;
                        m_TransSceneAnimMgr.SetTransAnim("NG_Into_FG", m_GameData.GetFreeGameCount());
                    }
                    break;

                // At frame 10 the music fades out. At frame 25 the FG_GameOver transition starts,
                // and its "GameOver_End" callback returns to WAITGAMEOVER_DELAY.
                case enumGameStep.WAITFGGAMEOVER_DELAY:
                    m_iTimer++;
                    if (m_iTimer == 10)
                    {
                        m_SoundMgr.SetBGMFade(SoundMgr.enuBGMFadeStep.FadeOut, 4, -1);
                    }
                    else if (m_iTimer == 25)
                    {
                        m_TransSceneAnimMgr.SetTransAnim("FG_GameOver", 0);
                        m_iTimer = 0;
                        m_eGameStep = enumGameStep.STANDBY;
                    }
                    break;

                // Entries preset to 5 fire on the next frame; entries at 0 wait 5 frames.
                // Presetting the timer to 27 means GAMEOVER_DELAY needs at least 13 more frames,
                // unless DoRockRestore resets it to 0 to allow a full rock animation.
                case enumGameStep.WAITGAMEOVER_DELAY:
                    m_iTimer++;
                    if (m_iTimer >= 5)
                    {
                        m_iTimer = 27;
                        m_eGameStep = enumGameStep.GAMEOVER_DELAY;
                        DoRockRestore();
                    }
                    break;

                // Waits for the rock and gold-frame animations and for 40 frames. It hides the
                // free-game objects if a free game was played, then CheckGameOver starts the final
                // win display.
                case enumGameStep.GAMEOVER_DELAY:
                    m_iTimer++;
                    if (m_IsRockUnlockEnd && m_IsGoldFrameAnimEnd && m_iTimer >= 40)
                    {
                        if (m_isPlayedFreeGame)
                        {
                            GetInstance.m_EffectMgr.SetFGAllObjEnabled(false);
                        }
                        m_iTimer = 0;
                        m_eGameStep = enumGameStep.STANDBY_DELAY;
                        CheckGameOver();
                    }
                    break;

                // After a spin with no win, CheckGameOver presets the timer to 40 and sets the
                // flag, so this step ends on the next frame.
                case enumGameStep.STANDBY_DELAY:
                    m_iTimer++;
                    if (m_IsRunScoreEnd && m_iTimer >= 40)
                    {
                        m_iTimer = 0;
                        m_eGameStep = enumGameStep.STANDBY;
                        GotoGameOver();
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// GameData callback, registered in Awake.
        /// </summary>
        private void ReceiveAnalyzeData()
        {
            m_bReceiveData = true;
        }
        #endregion

        #region PlayGame
        #region SUB_Function

        /// <summary>
        /// In STANDBY, starts a new spin unless one is already playing or the bet is 0. Online, it
        /// also checks the silver or gold balance and shows a message if the balance is too low. In
        /// WAITROLLING, the same button stops the reels. Clicks in any other step are ignored.
        /// </summary>
        public void onClickPlayGame()
        {
            if (m_eGameStep == enumGameStep.STANDBY)
            {
                if (m_bIsPlaying || (m_GameControl.totalBetValue == 0))
                {
                    return;
                }

                m_SoundMgr.SetBGMFade(SoundMgr.enuBGMFadeStep.NGBGMFadeOut);//背景音樂Fade淡出                


                #region 檢查玩家餘額是否足夠
                if (m_IsOfflineMode == false)
                {

                    //******************餘額顯示改變***************
                    long tempPlayerScore = 0;

                    tempPlayerScore = MachineSelector.isSilverMode ? Lobby.BasicInfo.Silver : Lobby.BasicInfo.Money;

                    //檢查玩家的金額，如不夠則跳訊息提示
                    if (tempPlayerScore < m_GameControl.totalBetValue)
                    {
                        if (MachineSelector.isSilverMode)
                        {
                            UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(520019));
                        }
                        else
                        {
                            UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(32));
                        }

                        return;
                    }
                }
                #endregion

                // Per-spin reset, without the transition manager reset that ResetValue(true) adds.
                ResetValue();
                m_WinShow.FadeOut(5);
                m_GameControl.setBtnBetEnabled(false);
                m_GameControl.setBtnExitEnabled(false);
                m_GameControl.setBtnPlayEnabled(false);
                m_betMoney = m_GameControl.totalBetValue;
				m_GameControl.m_HistoricalInfo._bPlaying = true;    //setting value

                //***************送封包***************
                if (m_IsOfflineMode == false)
                {
                    // Command byte 20 followed by the bet from IntToBytes. UseDockCard receives
                    // the array by ref before it is sent.
                    byte[] baPlayGame = PacketUtility.CombineBytes(new byte[][]{ new byte[] {
																20
															},
															PacketUtility.IntToBytes((int)m_betMoney)
														});
                    Lobby.ItemPanel.UseDockCard(ref baPlayGame);
                    GameNetworkMgr.Current.SendbyteArray(baPlayGame);

                    // The bet is deducted locally right away. GotoGameOver later overwrites the
                    // balance with the server's value.
                    if (MachineSelector.isSilverMode)
                    {
                        Lobby.BasicInfo.Silver -= m_betMoney;
                    }
                    else
                    {
                        Lobby.BasicInfo.Money -= m_betMoney;
                    }
                    PlayRoll();
                }
            }
            else if (m_eGameStep == enumGameStep.WAITROLLING)
            {
                // Manual stop: sets the same state that the 22-frame timeout in WAITROLLING would
                // set.
                m_eGameStep = enumGameStep.STANDBY;
                m_SlotMgr.Stop(m_IsTurbo);
                m_iTimer = 0;
                m_GameControl.setBtnPlayEnabled(false);
            }
        }

        /// <summary>
        /// SlotMgr's icon-start callback; puts Update into PLAYROLL with a fresh counter.
        /// </summary>
        private void SetPlayRollStep()
        {
            m_eGameStep = enumGameStep.PLAYROLL;
            m_iTimer = 0;
        }

        /// <summary>
        /// Clears m_IsRunScoreEnd so the score waits hold until onScoreAnimEnd. Below m_iSlotRound
        /// 4 in combo mode the score runs with the Combo display; otherwise it uses None.
        /// </summary>
        public void ShowScore(int _ScoreNum)
        {
            m_IsRunScoreEnd = false;
            if (m_iSlotRound < 4 && m_GameData.GetHasComboMode())
            {
                m_TransSceneAnimMgr.SetRunScore(_ScoreNum, ScoreMgr.enumShowType.Combo, m_iSlotRound, true);
            }
            else
            {
                m_TransSceneAnimMgr.SetRunScore(_ScoreNum, ScoreMgr.enumShowType.None, m_iSlotRound, true);
            }

        }

        /// <summary>
        /// Shows the final YouWin total. m_IsRunTotalScore stops onScoreAnimEnd from adding this
        /// amount to the client total again.
        /// </summary>
        public void ShowTotalScore(int _ScoreNum)
        {
            m_IsRunScoreEnd = false;
            m_IsRunTotalScore = true;
            m_TransSceneAnimMgr.SetRunScore(_ScoreNum, ScoreMgr.enumShowType.YouWin, m_iSlotRound, false);
        }

        #region 關於遊戲控制項目的公式並起始遊戲
        //遊戲開始控制項目
        private void PlayRoll()
        {
            // Starts a round. On the first round, if the previous spin left a gold frame
            // (BeforeGoldFrameIdx not -1), its close animation plays first, and
            // OnGoldFrameAnimEnd("Close") then starts the reels. Otherwise the reels start
            // directly, with this round's first frame index passed for rounds 1 and 2 and -1 for
            // the rest.
            Debug.Log("----------------------------- PlayRoll -m_iSlotRound : " + m_iSlotRound + " -------------------------");
            m_iWaitShowWildCnt = 0;
            m_bIsPlaying = true;
            m_IsTurbo = m_GameControl.IsTurbo();

            if (m_iSlotRound == 0 && m_GameData.BeforeGoldFrameIdx != -1)
            {
                m_EffectMgr.SetGoldFrameEnabled(false);
                m_EffectMgr.PlayGoldFrameCloseAnim(m_GameData.BeforeGoldFrameIdx);
            }
            else
            {
                m_SlotMgr.play(m_IsTurbo, null,
                (m_iSlotRound > 0 && m_iSlotRound < 3) ? m_GameData.GetGoldFrameData(m_iSlotRound, 0) : -1);
            }
        }

        /// <summary>
        /// Called from SetData once reel data is set. Round 0 opens the single gold frame. From
        /// round 3 on, both free-game frames get depths (8 or 9 if a wild effect shows, otherwise 6
        /// or 7) and are shown. Rounds 1 and 2 show no frame here.
        /// </summary>
        private void StartPlayGoldFrame()
        {
            if (m_iSlotRound == 0)
            {
                m_EffectMgr.SetGoldFrameEnabled(true);
                m_EffectMgr.PlayGoldFrameAnim(m_GameData.GetGoldFrameData(m_iSlotRound, 0), SpriteAnim.enuAnimStep.Open);
                m_SoundMgr.PlaySound(SoundMgr.Index_NGFrame);
            }
            else if (m_iSlotRound > 2)
            {
                if (m_GameData.GetHasShowWildEffect(m_iSlotRound, m_GameData.GetGoldFrameData(m_iSlotRound, 0)))
                {
                    m_EffectMgr.SetFGGoldFrameDepth(0, 8);
                }
                else
                {
                    m_EffectMgr.SetFGGoldFrameDepth(0, 6);
                }

                if (m_GameData.GetHasShowWildEffect(m_iSlotRound, m_GameData.GetGoldFrameData(m_iSlotRound, 1)))
                {
                    m_EffectMgr.SetFGGoldFrameDepth(1, 9);
                }
                else
                {
                    m_EffectMgr.SetFGGoldFrameDepth(1, 7);
                }

                if (m_iSlotRound == 3)
                {
                    m_EffectMgr.PlayFGGoldFrameAnim(1, m_GameData.GetGoldFrameData(m_iSlotRound, 0), SpriteAnim.enuAnimStep.Idle);
                    m_EffectMgr.SetFGGoldFrameEnabled(1, true, m_GameData.GetGoldFrameData(m_iSlotRound, 1));
                }
                else if (m_iSlotRound > 3)
                {
                    for (int i = 0; i < 2; ++i)
                    {
                        m_EffectMgr.SetFGGoldFrameEnabled(i, true, m_GameData.GetGoldFrameData(m_iSlotRound, i));
                    }
                }
                m_SoundMgr.PlaySound(SoundMgr.Index_FGFrame);
            }
            // Rounds 0 to 2 record their frame so the next spin's PlayRoll can close it; free-game
            // rounds record -1.
            if (m_iSlotRound < 3)
            {
                m_GameData.BeforeGoldFrameIdx = m_GameData.GetGoldFrameData(m_iSlotRound, 0);
            }
            else
            {
                m_GameData.BeforeGoldFrameIdx = -1;
            }
            // Everything after this point sees the round that just started as m_iSlotRound - 1.
            ++m_iSlotRound;
        }


        #endregion
        /// <summary>
        /// Loads this round's reel data and frame effects. After the first round's data is set
        /// (m_iSlotRound now 1), the play button turns into an enabled stop button.
        /// </summary>
        private void SetData() //滾輪資料解析
        {
            m_SlotMgr.SetSlotData(m_GameData.GetSlotGameData(m_iSlotRound));
            StartPlayGoldFrame();

            if (m_iSlotRound == 1)
            {
                m_GameControl.setBtnPlayEnabled(true);
                m_GameControl.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Stop);
            }
        }

        /// <summary>
        /// Reached through "ShowWildAnimEnd". A win goes to CHECKAWARD_DELAY. Otherwise it picks
        /// the WAITNEXTROUND_DELAY preset: a wild in frame 0 gives -15 in a free game and 0
        /// otherwise; a free game gives 0; finished rounds at index 1 or 2 give 9; anything else
        /// gives 30.
        /// </summary>
        private void CheckSlotWin()
        {
            if (m_GameData.GetIsSlotWin(m_iSlotRound - 1))
            {
                m_eGameStep = enumGameStep.CHECKAWARD_DELAY;
            }
            else
            {
                int tempGoldFrameIdx = 0;
                tempGoldFrameIdx = m_GameData.GetGoldFrameData(m_iSlotRound - 1, 0);
                if (m_GameData.GetHasShowWildEffect(m_iSlotRound - 1, tempGoldFrameIdx))
                {
                    if (m_isPlayedFreeGame)
                    {
                        m_iTimer = -15;
                    }
                    else
                    {
                        m_iTimer = 0;
                    }
                }
                else if (m_isPlayedFreeGame)
                {
                    m_iTimer = 0;
                }
                else if (m_iSlotRound == 2 || m_iSlotRound == 3)
                {
                    m_iTimer = 9;
                }
                else//無獎項動畫->傳輪盤動畫
                {
                    m_iTimer = 30;
                }
                // In a free game, a wild in the second frame also forces the longest wait,
                // overriding the preset chosen above.
                if (m_isPlayedFreeGame)
                {
                    tempGoldFrameIdx = m_GameData.GetGoldFrameData(m_iSlotRound - 1, 1);
                    if (m_GameData.GetHasShowWildEffect(m_iSlotRound - 1, tempGoldFrameIdx))
                    {
                        m_iTimer = -15;
                    }
                }
                m_eGameStep = enumGameStep.WAITNEXTROUND_DELAY;
            }
        }

        /// <summary>
        /// With no win, goes to WAITGAMEOVER_DELAY preset to 5 so it fires on the next frame. With
        /// a win, starts the line effect, which ends with the "RunLineEnd" event.
        /// </summary>
        private void StartSlotWin()
        {
            if (m_GameData.GetIsSlotWin(m_iSlotRound - 1) == false)
            {
                m_iTimer = 5;
                m_eGameStep = enumGameStep.WAITGAMEOVER_DELAY;
            }
            else
            {
                m_SlotMgr.StartRunLineEffect(m_GameData.GetSlotWinData(m_iSlotRound - 1), m_iSlotRound - 1, (int)m_betMoney);
            }
        }




        /// <summary>
        /// Chooses what follows a finished round. It resets the timer and bar flag, and marks the
        /// gold frame done unless it starts a Close2 animation below. While rounds remain, round
        /// indexes below 4 either unlock a rock and go to CHECKUNLOCK_DELAY or close the frame and
        /// end the spin. Later rounds close their wild frames and start the FG_Next_Round
        /// transition.
        /// </summary>
        private void CheckNextRound()
        {
            Debug.Log("---CheckNextRound - m_iSlotRound: " + m_iSlotRound + " ,m_GameData.RoundCount: " + m_GameData.RoundCount);
            m_IsGoldFrameAnimEnd = true;
            m_iTimer = 0;
            m_IsBarRunEnd = false;

            int waitAnimCtn = 0;
            int tempGoldFrameIdx = m_GameData.GetGoldFrameData(m_iSlotRound - 1, 0);
            if (m_iSlotRound < m_GameData.RoundCount)
            {
                if (m_iSlotRound < 4)
                {
                    m_IsRockUnlockEnd = false;
                    if (m_GameData.GetHasRockUnlock(m_iSlotRound - 1))
                    {
                        ResetSlotEffect(false);
                        if (m_iSlotRound < 3)
                        {
                            m_SlotMgr.ShowIconBar(tempGoldFrameIdx, false);
                            m_EffectMgr.SetWildEffectEnabled(true, tempGoldFrameIdx, m_GameData.GetGoldFrameData(m_iSlotRound, 0));
                        }
                        else //m_iSlotRound ==3
                        {
                            m_EffectMgr.PlayRockAnim(tempGoldFrameIdx, SpriteAnim.enuAnimStep.Close);
                            m_SoundMgr.PlaySound(SoundMgr.Index_NGStone);
                            // Puts the gold frame just below the rock animation's depth while the
                            // rock closes. OnRockAnimEnd("Close") then opens the first free-game
                            // frame.
                            m_EffectMgr.ChangeGoldFrameDepth(m_EffectMgr.GetRockAnimDepth() - 1, 0.2f);
                        }
                        m_eGameStep = enumGameStep.CHECKUNLOCK_DELAY;
                    }
                    else
                    {
                        m_SlotMgr.ShowIconBar(tempGoldFrameIdx, true);
                        m_EffectMgr.PlayGoldFrameAnim(tempGoldFrameIdx, SpriteAnim.enuAnimStep.Close2);
                        m_EffectMgr.SetGoldFrameRecoveryColor();
                        m_eGameStep = enumGameStep.WAITGAMEOVER_DELAY;
                        m_IsGoldFrameAnimEnd = false;
                        ++waitAnimCtn;
                    }

                }
                else  //m_iSlotRound > 3
                {
                    ResetSlotEffect(false);
                    if (m_GameData.GetHasShowWildEffect(m_iSlotRound - 1, tempGoldFrameIdx))
                    {
                        m_EffectMgr.PlayFGGoldFrameAnim(0, tempGoldFrameIdx, SpriteAnim.enuAnimStep.Close2);
                        ++waitAnimCtn;

                    }
                    tempGoldFrameIdx = m_GameData.GetGoldFrameData(m_iSlotRound - 1, 1);
                    if (m_GameData.GetHasShowWildEffect(m_iSlotRound - 1, tempGoldFrameIdx))
                    {
                        m_EffectMgr.PlayFGGoldFrameAnim(1, tempGoldFrameIdx, SpriteAnim.enuAnimStep.Close2);
                        ++waitAnimCtn;
                    }
                    // Remaining free spins: for example, a free-game count of 5 at m_iSlotRound 5
                    // passes 5 - (5 - 3) = 3.
                    m_TransSceneAnimMgr.SetTransAnim("FG_Next_Round",
                        m_GameData.GetFreeGameCount() - (m_iSlotRound - 3));
                    m_eGameStep = enumGameStep.STANDBY;
                }
            }
            else
            {
                m_eGameStep = enumGameStep.WAITGAMEOVER_DELAY;
                if (m_iSlotRound == 1)
                {
                    if (m_GameData.GetHasShowWildEffect(m_iSlotRound - 1, tempGoldFrameIdx))
                    {
                        m_EffectMgr.PlayGoldFrameAnim(tempGoldFrameIdx, SpriteAnim.enuAnimStep.Close2);
                        m_eGameStep = enumGameStep.WAITGAMEOVER_DELAY;
                        m_IsGoldFrameAnimEnd = false;
                        ++waitAnimCtn;
                    }
                    else
                    {
                        m_iTimer = 5;
                        m_eGameStep = enumGameStep.WAITGAMEOVER_DELAY;
                    }
                }
                else if (1 < m_iSlotRound && m_iSlotRound < 4)
                {
                    m_SlotMgr.ShowIconBar(tempGoldFrameIdx, true);
                    m_EffectMgr.PlayGoldFrameAnim(tempGoldFrameIdx, SpriteAnim.enuAnimStep.Close2);
                    m_EffectMgr.SetGoldFrameRecoveryColor();
                    m_IsGoldFrameAnimEnd = false;
                    m_eGameStep = enumGameStep.WAITGAMEOVER_DELAY;
                    ++waitAnimCtn;
                }
                else if (m_iSlotRound > 3)
                {
					ResetSlotEffect(false);
                    if (m_GameData.GetHasShowWildEffect(m_iSlotRound - 1, tempGoldFrameIdx))
                    {
                        m_EffectMgr.PlayFGGoldFrameAnim(0, tempGoldFrameIdx, SpriteAnim.enuAnimStep.Close2);
                        ++waitAnimCtn;

                    }
                    else
                    {
                        m_EffectMgr.PlayFGGoldFrameAnim(0, tempGoldFrameIdx, SpriteAnim.enuAnimStep.Close);
                    }
                    tempGoldFrameIdx = m_GameData.GetGoldFrameData(m_iSlotRound - 1, 1);
                    if (m_GameData.GetHasShowWildEffect(m_iSlotRound - 1, tempGoldFrameIdx))
                    {
                        m_EffectMgr.PlayFGGoldFrameAnim(1, tempGoldFrameIdx, SpriteAnim.enuAnimStep.Close2);
                        ++waitAnimCtn;
                    }
                    else
                    {
                        m_EffectMgr.PlayFGGoldFrameAnim(1, tempGoldFrameIdx, SpriteAnim.enuAnimStep.Close);
                    }
                    m_eGameStep = enumGameStep.WAITFGGAMEOVER_DELAY;
                }
            }
        }

        /// <summary>
        /// Writes the history entry and starts the end-of-spin display. If there was a win, the win
        /// show fades in with the total, and the YouWin sound plays only when the win is not a big
        /// win. STANDBY_DELAY then waits for onRunScoreEnd or onScoreAnimEnd.
        /// </summary>
        private void CheckGameOver()
        {
            m_IsRunScoreEnd = false;
            //非免費遊戲時
            updateHistoricalData();
            m_GameControl.RunScoreAfterFlash(false);
            if (m_ClientTotalMoney > 0)
            {
                if (m_GameControl.m_eBigWinType == Public.BigWinType.None)//小於大獎倍率
                {
                    m_SoundMgr.PlaySound(SoundMgr.Index_NGYouWin);
                }

                m_WinShow.FadeIn(5, m_ClientTotalMoney, m_GameControl.m_eBigWinType);
            }
            else
            {
                m_IsRunScoreEnd = true;
                m_iTimer = 40;
            }
        }

        /// <summary>
        /// Records whether a free game was played, the bet, and the client total win.
        /// </summary>
        private void updateHistoricalData()
        {
            m_GameControl.m_HistoricalInfo.updateHistoricalData(m_isPlayedFreeGame, m_betMoney, m_ClientTotalMoney, 1);
        }

        /// <summary>
        /// Handles SlotMgr events by name. For "BarSlotEnd", normal rounds play the frame's Open2
        /// only on the first round with a wild, and otherwise continue at once. Free rounds count
        /// each Open2 they start and continue at once only when none started.
        /// </summary>
        private void onSlotActionOver(string _state)
        {
            if (_state == "BarSlotEnd")//Icon到達底端
            {
                if (m_iSlotRound < 4)
                {
                    if (m_iSlotRound == 1 &&
                        m_GameData.GetHasShowWildEffect(m_iSlotRound - 1, m_GameData.GetGoldFrameData(m_iSlotRound - 1, 0)))
                    {
                        m_EffectMgr.PlayGoldFrameAnim(m_GameData.GetGoldFrameData(m_iSlotRound - 1, 0), SpriteAnim.enuAnimStep.Open2);
                        m_SoundMgr.PlaySound(SoundMgr.Index_NGFChange);
                    }
                    else
                    {
                        onSlotActionOver("ShowWildAnimEnd");
                    }
                }
                else
                {
                    int tempGoldFrameIdx = m_GameData.GetGoldFrameData(m_iSlotRound - 1, 0);
                    if (m_GameData.GetHasShowWildEffect(m_iSlotRound - 1, tempGoldFrameIdx))
                    {
                        m_EffectMgr.PlayFGGoldFrameAnim(0, tempGoldFrameIdx, SpriteAnim.enuAnimStep.Open2);
                        ++m_iWaitShowWildCnt;
                    }
                    tempGoldFrameIdx = m_GameData.GetGoldFrameData(m_iSlotRound - 1, 1);
                    if (m_GameData.GetHasShowWildEffect(m_iSlotRound - 1, tempGoldFrameIdx))
                    {
                        m_EffectMgr.PlayFGGoldFrameAnim(1, tempGoldFrameIdx, SpriteAnim.enuAnimStep.Open2);
                        ++m_iWaitShowWildCnt;
                    }
                    if (m_iWaitShowWildCnt == 0)
                    {
                        onSlotActionOver("ShowWildAnimEnd");
                    }
                    else
                    {
                        m_SoundMgr.PlaySound(SoundMgr.Index_NGFChange);
                    }
                }
            }

            else if (_state == "RunLineEnd")//跑完一回合
            {
                // The preset of 10 already meets WAITSCOREEND_DELAY's frame condition, so only the
                // score flag is left to wait for.
                m_eGameStep = enumGameStep.WAITSCOREEND_DELAY;
                m_iTimer = 10;
            }
            else if (_state == "ShowWildAnimEnd")
            {
                CheckSlotWin();
            }
            else if (_state == "BarSlotRun")
            {
                m_IsBarRunEnd = true;
            }
        }

        /// <summary>
        /// Both free-game transitions mark the free game and play the next round. "GameOver_End"
        /// resumes the end sequence with the normal-game objects visible.
        /// </summary>
        private void onTransAnimEnd(string _state)
        {
            if (_state == "IntoFG_End")
            {
                m_isPlayedFreeGame = true;
                PlayRoll();

            }
            else if (_state == "FGNextRound_End")
            {
                m_isPlayedFreeGame = true;
                PlayRoll();
            }
            else if (_state == "GameOver_End")
            {
                m_iTimer = 0;
                m_eGameStep = enumGameStep.WAITGAMEOVER_DELAY;
                GetInstance.m_EffectMgr.SetNGAllObjEnabled(true);
            }
        }

        /// <summary>
        /// Close comes from PlayRoll's frame close and starts the reels. Open2 means the wild is
        /// shown, so the round continues. Close2 marks the frame done for GAMEOVER_DELAY and leaves
        /// it idle.
        /// </summary>
        private void OnGoldFrameAnimEnd(string _state)//1個金框
        {
            Debug.Log("OnGoldFrameAnimEnd - " + _state);
            if (_state == SpriteAnim.enuAnimStep.Close.ToString())
            {
                m_SlotMgr.play(m_IsTurbo, null);
            }
            else if (_state == SpriteAnim.enuAnimStep.Open2.ToString())
            {
                onSlotActionOver("ShowWildAnimEnd");
            }
            else if (_state == SpriteAnim.enuAnimStep.Close2.ToString())
            {
                m_IsGoldFrameAnimEnd = true;
                m_EffectMgr.PlayGoldFrameAnim(
                    m_GameData.GetGoldFrameData(m_iSlotRound - 1, 0), SpriteAnim.enuAnimStep.Idle);
            }
        }

        /// <summary>
        /// Close means an unlock finished. It shows the bar and wild icon on that frame's column
        /// and records the rock as unlocked. On the third round it also opens the first free-game
        /// frame. Open means DoRockRestore's relock finished, and the rock is recorded as locked.
        /// </summary>
        private void OnRockAnimEnd(string _state)//if round>3 =>GoldFrame & barIcon, otherwise, barIcon only
        {
            if (_state == SpriteAnim.enuAnimStep.Close.ToString())
            {
                m_IsRockUnlockEnd = true;
                int tempGoldFrameIdx = m_GameData.GetGoldFrameData(m_iSlotRound - 1, 0);
                m_SlotMgr.ShowIconBar(tempGoldFrameIdx, true, m_iSlotRound == 1);
                m_SlotMgr.SetSlotWildIcon(tempGoldFrameIdx, true);

                m_GameData.SetRockLockState(tempGoldFrameIdx, false);
                if (m_iSlotRound == 3)
                {
                    GetInstance.m_EffectMgr.SetFGAllObjEnabled(true);
                    m_SlotMgr.SetSlotWildIcon(tempGoldFrameIdx, true);
                    m_SlotMgr.ShowIconBar(tempGoldFrameIdx, true);
                    m_EffectMgr.SetFGGoldFrameEnabled(0, true);
                    m_EffectMgr.PlayFGGoldFrameAnim(0, m_GameData.GetGoldFrameData(m_iSlotRound - 1, 0), SpriteAnim.enuAnimStep.Open);
                    m_SoundMgr.PlaySound(SoundMgr.Index_NGFrame);
                }
                else
                {
                    m_SlotMgr.ShowIconBar(m_GameData.GetGoldFrameData(m_iSlotRound, 0), false);
                }
            }
            else if (_state == SpriteAnim.enuAnimStep.Open.ToString())
            {
                m_IsRockUnlockEnd = true;
                m_GameData.SetRockLockState(m_GameData.GetGoldFrameData(m_iSlotRound - 1, 0), true);
            }
        }

        /// <summary>
        /// Open2 counts down m_iWaitShowWildCnt and continues at zero or below. Close2 handles
        /// frame 0 and "Close2_2" handles frame 1. On the last round each frame plays Close; on
        /// other rounds it plays Idle.
        /// </summary>
        private void OnFGGoldFrameAnimEnd(string _state)
        {
            if (_state == SpriteAnim.enuAnimStep.Open2.ToString())
            {
                if (--m_iWaitShowWildCnt <= 0)
                {
                    onSlotActionOver("ShowWildAnimEnd");
                }
            }
            else if (_state == SpriteAnim.enuAnimStep.Close2.ToString())
            {
                if (m_iSlotRound == m_GameData.RoundCount)
                {
                    m_EffectMgr.PlayFGGoldFrameAnim(0, m_GameData.GetGoldFrameData(m_iSlotRound - 1, 0), SpriteAnim.enuAnimStep.Close);
                }
                else
                {
                    m_EffectMgr.PlayFGGoldFrameAnim(0, m_GameData.GetGoldFrameData(m_iSlotRound - 1, 0), SpriteAnim.enuAnimStep.Idle);
                }
            }
            else if (_state == (SpriteAnim.enuAnimStep.Close2.ToString() + "_2"))
            {
                if (m_iSlotRound == m_GameData.RoundCount)
                {
                    m_EffectMgr.PlayFGGoldFrameAnim(1, m_GameData.GetGoldFrameData(m_iSlotRound - 1, 1), SpriteAnim.enuAnimStep.Close);
                }
                else
                {
                    m_EffectMgr.PlayFGGoldFrameAnim(1, m_GameData.GetGoldFrameData(m_iSlotRound - 1, 1), SpriteAnim.enuAnimStep.Idle);
                }
            }
        }
        /// <summary>
        /// Registered in Awake; takes no action.
        /// </summary>
        private void OnFGGoldFrameMoveEnd(string _state)
        {
        }



        #endregion SubFunction

        /// <summary>
        /// Adds each round's score to the client total and the shown score unless this is the final
        /// total. For example, rounds scoring 100 and then 250 give 350, and a later YouWin of 350
        /// is not added again.
        /// </summary>
        private void onScoreAnimEnd(int _ScoreNum)
        {
            if (m_IsRunTotalScore == false)
            {
                m_ClientTotalMoney += _ScoreNum;
                m_GameControl.scoreValue = m_ClientTotalMoney;
            }
            m_IsRunScoreEnd = true;
            m_IsRunTotalScore = false;
        }

        /// <summary>
        /// Relocks every rock that was unlocked during the spin. While any relock plays,
        /// m_IsRockUnlockEnd stays false and the timer restarts at 0, so GAMEOVER_DELAY waits for
        /// OnRockAnimEnd("Open") and a full 40 frames.
        /// </summary>
        private void DoRockRestore()
        {
            m_IsRockUnlockEnd = true;
            for (int i = 0; i < 3; ++i)
            {
                // Checks frame indexes 0, 2 and 4.
                int tempGoldFrameIdx = i << 1;
                if (m_GameData.GetRockLockState(tempGoldFrameIdx) == false)
                {
                    m_EffectMgr.PlayRockAnim(tempGoldFrameIdx, SpriteAnim.enuAnimStep.Open);
                    m_SlotMgr.SetRockBarClipEnabled(tempGoldFrameIdx, true, true);
                    m_IsRockUnlockEnd = false;
                }
            }

            if (m_isPlayedFreeGame)
            {
                for (int i = 0; i < 2; ++i)
                {
                    int tempGoldFrameIdx = m_GameData.GetGoldFrameData(m_iSlotRound - 1, i);
                    // Odd frame indexes are skipped; only even ones with a wild effect get the
                    // broken-wild animation.
                    if (tempGoldFrameIdx % 2 != 1
                        && m_GameData.GetHasShowWildEffect(m_iSlotRound - 1, tempGoldFrameIdx))
                    {
                        m_EffectMgr.PlayWildBrokenAnim(tempGoldFrameIdx, SpriteAnim.enuAnimStep.Idle);
                        m_SlotMgr.SetSlotWildIcon(tempGoldFrameIdx, true);
                    }
                }
            }

            if (m_IsRockUnlockEnd == false)
            {
                ResetSlotEffect(false);
                m_iTimer = 0;

                m_SoundMgr.PlaySound(SoundMgr.Index_NGStoneOff);
            }
        }

        /// <summary>
        /// Online, sends the score check command and replaces the local balance with the server's
        /// value. A mismatch between the client total and the server score is reported. It then
        /// restores the standby controls, clears the shown score, and starts the next spin at once
        /// if auto bet is on.
        /// </summary>
        private void GotoGameOver()
        {
            if (m_IsOfflineMode == false)
            {
                ByteArray sendBytes = new ByteArray();
                sendBytes.writeByte((byte)enSendData.NG_CheckScoreData);
                bool sendFlag = GameNetworkMgr.Current.SendbyteArray(sendBytes.ToArray());

                if (MachineSelector.isSilverMode)
                {
                    Lobby.BasicInfo.Silver = m_GameData.GetPlayerSilver_Server();
                }
                else
                {
                    Lobby.BasicInfo.Money = m_GameData.GetPlayerGold_Server();
                }
            }

            if (m_ClientTotalMoney != m_GameData.GetGameScore_Server() && m_IsOfflineMode == false)
            {
				ErrorReport.SendDebugLog("Talvitix WrongScore ,PlayName:" + Uri.EscapeDataString(Lobby.BasicInfo.playerName),
				                         "MachineNumber: " + m_GameControl.machineNo.ToString(),
                                         "Player Total Gold Money Server: " + m_GameData.GetPlayerGold_Server().ToString() +
                                         "Player Total Silver Money Server: " + m_GameData.GetPlayerSilver_Server().ToString() +
                                        ", Server Win: " + m_GameData.GetGameScore_Server().ToString() +
                                         ", Client Win: " + m_ClientTotalMoney.ToString() +
                                         ", Bet: " + m_betMoney.ToString() +
                                         ", IsUnlimitBet: " + GameFramework.isUnlimitBet +
                                         ", isSilverMode: " + MachineSelector.isSilverMode +
                                         ",Data: " + DebugStr);
            }

            m_SoundMgr.SetBGMFade(SoundMgr.enuBGMFadeStep.NGBGMFadeIn);//背景音樂Fade淡入
            m_bIsPlaying = false;
            m_eGameStep = enumGameStep.STANDBY;
            m_GameControl.setBtnPlayEnabled(true);
            m_GameControl.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Spin);
            
            m_GameControl.setBtnBetEnabled(true);
            m_GameControl.setBtnExitEnabled(true);
            m_GameControl.scoreValue = 0;

            if (m_GameControl.IsAutoBet(true))
            {
                // m_bIsPlaying is already false and the step is STANDBY, so onClickPlayGame
                // accepts this call.
                onClickPlayGame();
            }
        }

        /// <summary>
        /// Registered on m_GameControl.onRunScoreEnd in Awake.
        /// </summary>
        private void onRunScoreEnd()
        {
            m_IsRunScoreEnd = true;
        }

        /// <summary>
        /// backToSelector passes true; per-spin resets use the default false.
        /// </summary>
        private void ResetSlotEffect(bool _isNowReset = false)
        {
            m_SlotMgr.ResetSlotEffect(_isNowReset);
            m_EffectMgr.SetAllGoldFrameRecoveryColor();

        }

        /// <summary>
        /// Per-spin reset of round, total, free-game and data flags, plus the score display and
        /// effects. It leaves m_iTimer and m_eGameStep untouched. _isInitAll is used only on
        /// initial setup.
        /// </summary>
        private void ResetValue(bool _isInitAll = false)
        {
            m_iSlotRound = 0;
            m_ClientTotalMoney = 0;
            m_isPlayedFreeGame = false;
            m_bReceiveData = false;
            m_IsBarRunEnd = false;
            m_TransSceneAnimMgr.CloseScore();
            ResetSlotEffect();
            CloseEffect();

            if (_isInitAll)
            {
                m_TransSceneAnimMgr.ResetTransSceneMgr();
                
            }
        }

        /// <summary>
        /// Passes _isAll through to EffectMgr.InitData; backToSelector passes true.
        /// </summary>
        private void CloseEffect(bool _isAll = false)
        {
            m_EffectMgr.InitData(_isAll);
        }

        #region GetValue-SetValue
        public bool GetIsTurbo()
        {
            return m_IsTurbo;
        }

        public bool GetIsPlayedFreeGame()
        {
            return m_isPlayedFreeGame;
        }

        /// <summary>
        /// Uses the first frame of the round that just finished to show a full wild icon and bar on
        /// that column.
        /// </summary>
        public void SetGoldWildToIconBigWild()
        {
            int tempGoldFrameIdx = m_GameData.GetGoldFrameData(m_iSlotRound - 1, 0);
            m_SlotMgr.SetSlotWildIcon(tempGoldFrameIdx,true);
            m_SlotMgr.ShowIconBar(tempGoldFrameIdx, true);
        }


        #endregion
        #endregion
        #endregion

        /// <summary>
        /// Clears the cached instance so GetInstance searches the scene again after this object is
        /// gone.
        /// </summary>
        void OnDestroy()
        {
            m_Instance = null; ;
        }
    }
}

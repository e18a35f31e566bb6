/*
 * Runs one five-reel slot machine as a frame-driven state machine: a spin request goes out to the
 * server, and Update walks m_enuGameStatus from Start through reel stops, line and score display,
 * the chance game, free rounds and bonus rounds to GameOver and RcvRoundEnd. NetworkHandle sends
 * each incoming packet by its first byte to a handler that fills m_GameData or flags the round
 * end, and Update polls those fields. Most phases count frames in m_iTimer and use m_iStep for
 * sub-steps, and both are reset to 0 whenever the state changes. Callbacks registered in Start
 * move the state on when a score display, line display, bonus game or score run finishes. In
 * OfflineMode nothing is sent, and bonus picks are rolled locally.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Utility;
using Public;

namespace Galrimex
{
    public class GameRoot : GameInstance
    {
        /// <summary>
        /// Game phases that Update handles. Each frame runs at most one phase's branch, and
        /// NoAction leaves Update with nothing to do.
        /// </summary>
        public enum enuGameStatus
        {
            NoAction = 0,
            Start,
            SetData,
            Stop,
            Expect,
            CheckStop,
            Counting,
            CheckChance,
            ChanceStart,
            Chance,
            CheckFree,
            Free,
            CheckBonus,
            Bonus,
            BonusEnd,
            CheckGameOver,
            GameOver,
            RcvRoundEnd,
        }

        /// <summary>
        /// Static and read in Awake, so it must be set before this component wakes for
        /// m_GameControl to see the same value.
        /// </summary>
        public static bool OfflineMode = false;

        /// <summary>
        /// Current phase, read at the top of every Update and changed by Update, OnClickSpin,
        /// StartSlot and the callbacks.
        /// </summary>
        public enuGameStatus m_enuGameStatus;

        public GameObject m_IconUnit;
        public SlotBar[] m_BarList;
        /// <summary>
        /// Passed to every reel in Start together with IconName and m_IconUnit when the reels are
        /// built.
        /// </summary>
        public int Height;
        public string IconName;

        public DrawLineMgr m_LinesMgr;
        public UISprite[] m_LinePoint;
        public Sprite[] m_LineSprite;

        public UIShowScoreMgr m_Score;

        public IconAni m_IconAni;
        public TransitionShow m_TransitionShow;
        public FeatureMsg m_FeatureMsg;

        public GameObject m_ChanceGame;

        public MainBG m_BG;

        public CGameControlMgr m_GameControl;

        public CWinShowMgr m_WinShow;

        public SymbolMgr m_SymbolMgr;

        public FreeMsg m_FreeMsg;
        /// <summary>
        /// Free rounds still to play: grows by each round's m_iFreeGameCount in CheckFree and drops
        /// by one before each free spin starts.
        /// </summary>
        private int m_iFreeCount;

        public GameObject m_MainGame;

        public BigWinShow m_BigWinShow;

        public BonusMgr m_BonusMgr;

        public CBonus1 m_Bonus1;
        public Bonus2 m_Bonus2;

        /// <summary>
        /// Set when a bet reply has been parsed into m_GameData, and also set directly before each
        /// free spin because that round's data already arrived with the first reply. The Start
        /// phase waits on it.
        /// </summary>
        private bool m_bRcvData;
        /// <summary>
        /// Frame counter for the current phase, reset to 0 on every state change so thresholds such
        /// as 15, 45 or 60 count frames since the phase began.
        /// </summary>
        private int m_iTimer;
        /// <summary>
        /// Index of the next reel to stop, from 0 to 5; 5 means all reels have been told to stop.
        /// </summary>
        private int m_iStopIndex;
        private bool m_bIsTurboMode;
        /// <summary>
        /// 0 for the paid spin; higher values index the free rounds in m_GameData.m_NormalGameList.
        /// </summary>
        private int m_iRound;
        /// <summary>
        /// Line numbers, one-based, that decide when a line's marker in m_LinePoint is lit: at the
        /// start of the line display or when it finishes (see RunLine).
        /// </summary>
        public List<int> m_LeftPointList = new List<int>();

        /// <summary>
        /// Sub-step inside the Chance, Free, BonusEnd and CheckGameOver phases. Code that enters
        /// one of these phases sets it to 0 first.
        /// </summary>
        private int m_iStep = -1;
        /// <summary>
        /// Frames the reels pause after an expected column stops before the remaining reels stop;
        /// the special frame shows at a quarter of it, frame 15.
        /// </summary>
        private readonly int m_iExpectDelayTick = 60;
        /// <summary>
        /// Frames between two reel stops in normal (non-turbo) mode.
        /// </summary>
        private readonly int m_iStopTick = 5;

        /// <summary>
        /// Shared loop counter used by every loop in this class, so a loop body must not call
        /// another method here that loops.
        /// </summary>
        private int i;
        /// <summary>
        /// Parsed result of the last bet reply, holding every round of this play plus chance and
        /// bonus data. It is replaced on each reply.
        /// </summary>
        private Game58Data m_GameData;
        /// <summary>
        /// Total bet of the current play. Scores in bonus results are multiples of it.
        /// </summary>
        private int m_iBet;
        /// <summary>
        /// Set by the round-end packet and cleared by StartSlot; the RcvRoundEnd phase waits for
        /// it.
        /// </summary>
        private bool m_bRcvRoundEnd;

        private List<int> m_LineData = new List<int>();
        /// <summary>
        /// Scratch buffer for one reel's three icons, refilled for each reel.
        /// </summary>
        private int[] m_iTemp = new int[3];

        private int Index;

        /// <summary>
        /// True while the big-win show and its music run, so StartSlot and backToSelector know to
        /// stop them.
        /// </summary>
        private bool m_bIsPlayDance = false;

        /// <summary>
        /// Client-side balance taken after the score run ends, compared with the lobby balance when
        /// the round end arrives.
        /// </summary>
        private int m_iPlayerMoney = 0;
        /// <summary>
        /// Balance before the spin, kept only for the debug report.
        /// </summary>
        private int m_iPrePlayerMoney = 0;
        /// <summary>
        /// Score value at GameOver, kept only for the debug report.
        /// </summary>
        private int Get;
        /// <summary>
        /// Item card value taken before the spin. The money check skips its report when this lies
        /// in 50009 to 50018 inclusive.
        /// </summary>
        private int ActivedCard;

        /// <summary>
        /// Runs before Start, so m_GameControl gets the offline flag before any spin.
        /// </summary>
        void Awake()
        {
            m_GameControl.offlineMode = OfflineMode;
        }

        // Use this for initialization
        void Start()
        {
            // Builds all five reels with three rows each; the rest of the class assumes exactly
            // five reels of three icons.
            for (i = 0; i < 5; ++i)
            {
                m_BarList[i].SetBar(3, m_IconUnit, Height, IconName);
            }

            // Wires the completion callbacks that advance the state machine; without them, phases
            // that wait on these events would never finish.
            m_LinesMgr.onAllLineEnd = RunLineFinish;

            m_Score.onScoreShowEnd = ScoreShowEnd;
            m_GameControl.onRunScoreEnd.Add(new EventDelegate(ScoreRunEndGameOver));

            m_Bonus1.onBonusScoreAdd = BonusScoreAdd;
            m_Bonus1.onBonusEnd = BonusEnd;

            m_Bonus2.onBonusScoreAdd = BonusScoreAdd;
            m_Bonus2.onBonusEnd = BonusEnd;
            m_Bonus2.onBonusSelect = BonusSelect;
            m_WinShow.Init(m_GameControl.transform);
        }
        
        // 接收遊戲初始化數據
        public override void gameInitialData(byte[] data)
        {

        }

        // 開啟新遊戲接收遊戲初始化數據
        public override void NewGameInitialData(byte[] data)
        {
            // 開牌之前不接受開牌任何資料
            m_bRcvData = false;

            // Clears the controls and the history panel before the new machine's data is read into
            // them.
            m_GameControl.reset();
            m_GameControl.setTxtWays("Lines", "15");
            m_GameControl.setBtnPlayPic(BtnPlayType.BtnPlayType_Spin);
            m_GameControl.m_HistoricalInfo.init();

            // Reads the packet from byte 1: a bet sequence byte, then the machine number read with
            // size 3, then a count read with size 2 followed by that many icon bytes. The bytes
            // left after these are passed on to the history panel.
            ByteArray ba     = new ByteArray(data);
            ba.position    = 1;
            int nBetSeqIndex = ba.readUnsignedByte();

            // 機檯號碼
            m_GameControl.machineNo = ByteArray.readInt(ba, 3);
            // Maximum bet is 50 in silver mode and 20 otherwise.
            m_GameControl.setMaxBet(MachineSelector.isSilverMode ? 50 : 20);

            // 開牌初始化
            // 數量
            int nLength  = ByteArray.readInt(ba, 2);
            // The icon list must hold at least 15 entries, because InitGame reads three per reel
            // for five reels.
            int[] ausBuf = new int[nLength];
            for (i = 0; i < nLength; ++i)
            {
                ausBuf[i] = ba.readUnsignedByte();
            }

            InitGame(ausBuf);

            // 設定該局注額
            m_GameControl.m_HistoricalInfo.setNewHistoricalData(m_GameControl.machineNo, nBetSeqIndex, ba);

            // Called after InitGame, so the reels are set before the line drawer gets the main
            // camera.
            m_LinesMgr.InitCamera(XMain.instance.mainCamera);

        }

        /// <summary>
        /// Leaving for the machine selector stops the big-win show, any icon animation and line
        /// display, and music channels 1 and 0.
        /// </summary>
        public override void backToSelector()
        {
            m_bIsPlayDance = false;
            ResetIconAni();
            m_BigWinShow.Reset();
            SoundMgr.m_Instance.StopMusic(1);
            SoundMgr.m_Instance.StopMusic(0);
        }

        // 接收網路數據
        public override void NetworkHandle(ref byte[] data)
        {
            // Dispatches on the packet id in byte 0; ids not listed here are ignored.
            switch (data[0])
            {
                case 0x14:
                    recvBetReturn(ref data);
                    break;

                case 0x15:
                    // 餘額不足
                    recvBetFail(ref data);
                    break;

                case 0x1d:
                    // 結束封包
                    recvRoundEnd(ref data);
                    break;

                case 0x1e:
                    recvBonusBetReturn(ref data);
                    break;

                case 0xb8:
                    // 歷史記錄資料
                    recvHistoricalData(ref data);
                    break;
            }
        }

        /// <summary>
        /// Reports a money mismatch before allowing the round to finish. When m_iChanceGameGet is
        /// 152, it compares m_iPlayerMoney, set by ScoreRunEndGameOver when the score run ends,
        /// with the lobby balance now. In every other case it compares the client's total score
        /// with the server's. Either way m_bRcvRoundEnd is set, so a mismatch never blocks play.
        /// </summary>
        private bool recvRoundEnd(ref byte[] data)
        {
            // 檢查出來的金額是否錯誤
            if (m_GameData.m_iChanceGameGet == 152)
            {
                int nClientMoney = m_iPlayerMoney;
                int nServerMoney = MachineSelector.isSilverMode ? (int)Lobby.BasicInfo.Silver : (int)Lobby.BasicInfo.Money;
                if (nClientMoney != nServerMoney)
                {
                    // 如果是卡道具可能會跑掉
                    if ((ActivedCard <= 50018) && (ActivedCard >= 50009))
                    {
                    }
                    else
                    {
                        ErrorReport.SendDebugLog("Galrimex",
                            "Money Error 152BeforeSpin:" + m_iPrePlayerMoney + ",Get:" + Get + ",Bet:" + m_iBet
                        + ",AfterSpin_Client:" + m_iPlayerMoney + "AfterSpin_Server:" + (MachineSelector.isSilverMode ? (int)Lobby.BasicInfo.Silver : (int)Lobby.BasicInfo.Money),
                        m_GameData.m_sRcvData + ",Bonus:" + m_GameData.m_sRcvBonusData);
                    }
                }

            }
            else
            {
                if (m_GameData.m_iTotalGameScore != m_GameData.m_iTotalGameScore_Server)
                {
                    ErrorReport.SendDebugLog("Galrimex", "Money Error", m_GameData.m_sRcvData);
                }
            }

            // The RcvRoundEnd phase polls this flag to re-enable the buttons.
            m_bRcvRoundEnd = true;

            return true;
        }


        /// <summary>
        /// Parses the bet reply into a new Game58Data, passing the bet divided by 100 (the same
        /// value that was sent), and flags it for the Start phase.
        /// </summary>
        private bool recvBetReturn(ref byte[] data)
        {
            m_GameData  = null;
            m_GameData  = new Game58Data(data, m_iBet / 100);
            m_bRcvData  = true;

            return true;
        }

        private bool recvBetFail(ref byte[] data)
        {
            return true;
        }

        /// <summary>
        /// Handles the server's answer to a pick in the 152 bonus. Byte 1 is 0 to end with the fail
        /// scores, 255 to end with the pass scores, or otherwise a pick result. For a pick, 3 minus
        /// byte 1 is stored as the result, and byte 2 times the bet gives the fail score, doubled
        /// for the pass score. Example: bytes {0x1e, 1, 7} with bet 500 give result 2, fail 3500
        /// and pass 7000.
        /// </summary>
        private bool recvBonusBetReturn(ref byte[] data)
        {
            // Appends every byte as text to the bonus string that goes into the money-error
            // report.
            for (i = 0; i < data.Length; ++i)
            {
                m_GameData.m_sRcvBonusData += data[i].ToString() + ",";
            }

            Index = 1;

            // Ending on fail: every fail score collected so far is added to the total game score.
            if (data[Index] == 0)
            {
                for (i = 0; i < m_GameData.m_BonusFailScore.Count; ++i)
                {
                    m_GameData.m_iTotalGameScore += m_GameData.m_BonusFailScore[i];
                }

                m_Bonus2.SelectResult(0, -1, -1, -1);
            }
            else if(data[Index] == 255)
            {
                for (i = 0; i < m_GameData.m_BonusPassScore.Count; ++i)
                {
                    m_GameData.m_iTotalGameScore += m_GameData.m_BonusPassScore[i];
                }

                m_Bonus2.SelectResult(1, -1, -1, -1);
            }
            else
            {
                // Each pick appends one entry to all three lists, so they stay the same length and
                // the last entry of each belongs to this pick.
                m_GameData.m_BonusGet.Add(3 - data[Index]);
                ++Index;
                m_GameData.m_BonusFailScore.Add(data[Index] * m_iBet);
                m_GameData.m_BonusPassScore.Add(data[Index] * 2 * m_iBet);
                m_Bonus2.SelectResult(1, m_GameData.m_BonusGet[m_GameData.m_BonusGet.Count - 1], m_GameData.m_BonusPassScore[m_GameData.m_BonusPassScore.Count - 1], m_GameData.m_BonusFailScore[m_GameData.m_BonusFailScore.Count - 1]);
            }

            return true;
        }

        /// <summary>
        /// Passes history packets straight to the history panel.
        /// </summary>
        private bool recvHistoricalData(ref byte[] data)
        {
            m_GameControl.m_HistoricalInfo.recvHistoricalData(ref data);

            return true;
        }

        // Update is called once per frame
        void Update()
        {
            // One branch per phase; m_iTimer counts frames within the phase.
            if (m_enuGameStatus == enuGameStatus.NoAction)
            {
                return;
            }

            // Starts the reels three frames apart (frames 0, 3, 6, 9, 12). From frame 13 on it
            // waits for a parsed bet reply before targets are set.
            if (m_enuGameStatus == enuGameStatus.Start)
            {
                if (m_iTimer == 0)
                {
                    m_BarList[0].SetRun();
                }
                else if (m_iTimer == 3)
                {
                    m_BarList[1].SetRun();
                }
                else if (m_iTimer == 6)
                {
                    m_BarList[2].SetRun();
                }
                else if (m_iTimer == 9)
                {
                    m_BarList[3].SetRun();
                }
                else if (m_iTimer == 12)
                {
                    m_BarList[4].SetRun();
                }
                else if (m_iTimer > 12 && m_bRcvData)
                {
                    // Cleared right after use, so one reply sets the targets only once.
                    SetData();
                    m_bRcvData = false;
                }

                ++m_iTimer;
            }
            else if (m_enuGameStatus == enuGameStatus.SetData)
            {
                // The player may stop early with OnClickSpin; otherwise StopSlot runs on its own
                // at frame 30.
                ++m_iTimer;
                if (m_iTimer == 30)
                {
                    StopSlot();
                }
            }
            else if (m_enuGameStatus == enuGameStatus.Stop)
            {
                // Turbo stops all five reels in one frame. Otherwise one reel stops every
                // m_iStopTick frames: reels 0 to 4 at frames 5, 10, 15, 20 and 25, and frame 30
                // finds index 5 and moves to CheckStop.
                if (m_bIsTurboMode)
                {
                    for (i = 0; i < 5; ++i)
                    {
                        m_BarList[i].SetStop(i);
                    }

                    m_iTimer = 0;
                    m_enuGameStatus = enuGameStatus.CheckStop;
                }
                else
                {
                    ++m_iTimer;

                    if (m_iTimer % m_iStopTick == 0)
                    {
                        if (m_iStopIndex == 5)
                        {
                            m_iTimer = 0;
                            m_enuGameStatus = enuGameStatus.CheckStop;
                            return;
                        }

                        m_BarList[m_iStopIndex].SetStop(m_iStopIndex);

                        // When the reel just stopped is the round's expect column and that column
                        // is below 4, the remaining reels wait in Expect with its music. Stop
                        // index is still advanced below, so Expect resumes at the next reel.
                        if (m_iStopIndex == m_GameData.m_NormalGameList[m_iRound].m_iExpectColumn && m_GameData.m_NormalGameList[m_iRound].m_iExpectColumn < 4)
                        {
                            m_iTimer = 0;
                            m_enuGameStatus = enuGameStatus.Expect;
                            SoundMgr.m_Instance.PlayMusic(30, 8, 0, true);
                        }

                        ++m_iStopIndex;
                    }
                }
            }
            else if (m_enuGameStatus == enuGameStatus.Expect)
            {
                ++m_iTimer;
                // Shows the expect frame at frame 15. Remaining reels then stop every 5 frames
                // after frame 60. Example: expect column 1 leaves index 2, so reels 2, 3 and 4
                // stop at frames 65, 70 and 75, and frame 80 moves to CheckStop.
                if (m_iTimer == m_iExpectDelayTick / 4)
                {
                    m_IconAni.SetSpecialFrame(m_GameData.m_NormalGameList[m_iRound].m_bIsIconExpect);
                }
                else if (m_iTimer > m_iExpectDelayTick && ((m_iTimer - m_iExpectDelayTick) % m_iStopTick == 0))
                {
                    if (m_iStopIndex == 5)
                    {
                        m_iTimer = 0;
                        m_enuGameStatus = enuGameStatus.CheckStop;
                        return;
                    }

                    m_BarList[m_iStopIndex].SetStop(m_iStopIndex);
                    ++m_iStopIndex;
                }
            }
            else if (m_enuGameStatus == enuGameStatus.CheckStop)
            {
                // Waits until every reel has settled before showing results.
                if (m_BarList[0].m_enuStatus == SlotBar.enuStatus.NoAction &&
                    m_BarList[1].m_enuStatus == SlotBar.enuStatus.NoAction &&
                    m_BarList[2].m_enuStatus == SlotBar.enuStatus.NoAction &&
                    m_BarList[3].m_enuStatus == SlotBar.enuStatus.NoAction &&
                    m_BarList[4].m_enuStatus == SlotBar.enuStatus.NoAction)
                {
                    // Three or more special icons keep the special frame lit; fewer clears it.
                    if (m_GameData.m_NormalGameList[m_iRound].m_iIconSpecialCount >= 3)
                    {
                        m_IconAni.SetSpecialFrame(m_GameData.m_NormalGameList[m_iRound].m_bIsIconSpecial);
                    }
                    else
                    {
                        m_IconAni.StopSpecialFrame();
                    }

                    SoundMgr.m_Instance.StopMusic(2);
                    SoundMgr.m_Instance.StopMusic(8);
                    m_enuGameStatus = enuGameStatus.Counting;
                    m_iTimer = 0;
                }

            }
            else if (m_enuGameStatus == enuGameStatus.Counting)
            {
                ++m_iTimer;
                // A winning round draws its lines at frame 15, animates icons and lowers the music
                // at frame 45, and starts the score display at frame 90. ScoreShowEnd then moves
                // to CheckChance. A round with no score moves on at frame 15.
                if (m_iTimer == 15)
                {
                    if (m_GameData.m_NormalGameList[m_iRound].m_iScore > 0)
                    {
                        m_IconAni.SetFrame(m_GameData.m_NormalGameList[m_iRound].m_bIsIconAni);
                        RunLine(m_GameData.m_NormalGameList[m_iRound].m_LineList);
                    }
                    else
                    {
                        m_enuGameStatus = enuGameStatus.CheckChance;
                        m_iTimer = 0;
                    }
                }
                else if (m_iTimer == 45)
                {
                    PlayIconAni(m_GameData.m_NormalGameList[m_iRound].m_bIsIconAni);
                    // Lowers the music to half on channel 0 for the paid spin or channel 7 for
                    // free rounds; ScoreShowEnd restores that channel to 1.
                    SoundMgr.m_Instance.SetMusicVolume((m_iRound == 0) ? 0 : 7, 0.5f);
                    SoundMgr.m_Instance.PlaySound(11, 0);
                }
                else if (m_iTimer == 90)
                {
                    m_Score.PlayScoreShow(m_GameData.m_NormalGameList[m_iRound].m_iScore, 45);
                }
            }
            else if (m_enuGameStatus == enuGameStatus.CheckChance)
            {
                ++m_iTimer;
                // Paid spin: a positive m_iChanceGameGet starts the chance game, otherwise the
                // play ends. Free round: a round that awards more free spins shows the special
                // animation, and frame 120 moves to CheckFree. A free round without one ends here.
                if (m_iTimer == 1)
                {
                    // 轉盤
                    if (m_iRound == 0)
                    {
                        if (m_GameData.m_iChanceGameGet <= 0)
                        {
                            CheckGameOver();
                        }
                        else
                        {
                            m_enuGameStatus = enuGameStatus.ChanceStart;
                            m_iTimer = 0;
                        }
                    }
                    else
                    {
                        if (m_GameData.m_NormalGameList[m_iRound].m_iFreeGameCount > 0)
                        {
                            PlayIconAni(m_GameData.m_NormalGameList[m_iRound].m_bIsIconSpecial, true);
                            SoundMgr.m_Instance.PlayMusic(32, 9, 0, false);
                        }
                        else
                        {
                            m_IconAni.StopSpecialFrame();
                            CheckGameOver();
                        }
                    }
                }
                else if (m_iTimer == 120)
                {
                    ResetIconAni();

                    m_enuGameStatus = enuGameStatus.CheckFree;
                    m_iTimer = 0;
                }

            }
            else if (m_enuGameStatus == enuGameStatus.ChanceStart)
            {
                ++m_iTimer;
                // Plays the special animation, then the transition and feature message at frame
                // 60. Once both have finished, the chance game is shown and loaded with the chance
                // data and index.
                if (m_iTimer == 1)
                {
                    SoundMgr.m_Instance.StopMusic(0);
                    PlayIconAni(m_GameData.m_NormalGameList[m_iRound].m_bIsIconSpecial, true);
                    SoundMgr.m_Instance.PlayMusic(17, 4, 0, false);
                }
                else if (m_iTimer == 60)
                {
                    SoundMgr.m_Instance.PlaySound(7, 0);
                    SoundMgr.m_Instance.StopMusic(4);
                    m_TransitionShow.Play(true);
                    m_FeatureMsg.Play();
                }
                else if (m_iTimer > 60 && !m_TransitionShow.m_bIsPlay && !m_FeatureMsg.m_bIsPlay)
                {
                    ResetIconAni();
                    m_ChanceGame.SetActive(true);
                    m_SymbolMgr.Set(m_GameData.m_ChanceData, m_GameData.m_iChanceIndex);
                    m_enuGameStatus = enuGameStatus.Chance;
                    m_iStep = 0;
                    m_iTimer = 0;
                    SoundMgr.m_Instance.PlayMusic(19, 5, 0, false);
                }

            }
            else if (m_enuGameStatus == enuGameStatus.Chance)
            {
                ++m_iTimer;
                // Step 0 finishes the transition. Step 1 runs the symbols for at least 31 frames
                // until they stop. Step 2 waits 60 frames and then branches on the result. Step 3,
                // set by ScoreShowEnd, hides the chance game behind a transition. Step 4 finishes
                // that transition and ends the play.
                if (m_iStep == 0)
                {
                    if (m_iTimer == 1)
                    {
                        m_TransitionShow.Play(false);
                    }
                    else if (m_iTimer > 1 && !m_TransitionShow.m_bIsPlay)
                    {
                        m_FeatureMsg.Stop();
                        m_iStep = 1;
                        m_iTimer = 0;
                    }
                }
                else if (m_iStep == 1)
                {
                    if (m_iTimer == 1)
                    {
                        m_SymbolMgr.Play();
                    }
                    else if (m_iTimer > 30 && m_SymbolMgr.m_enuStatus == SymbolMgr.enuStatus.Stop)
                    {
                        m_iStep = 2;
                        m_iTimer = 0;
                        SoundMgr.m_Instance.PlayMusic(22, 6, 0, false);
                    }
                }
                else if (m_iStep == 2)
                {
                    if (m_iTimer == 60)
                    {
                        // 得到結果

                        // 免費遊戲
                        if (m_GameData.m_iChanceGameGet == 151)
                        {
                            m_enuGameStatus = enuGameStatus.CheckFree;
                            m_iTimer = 0;
                        }
                        // Bonus遊戲
                        else if (m_GameData.m_iChanceGameGet >= 152 && m_GameData.m_iChanceGameGet <= 153)
                        {
                            m_enuGameStatus = enuGameStatus.CheckBonus;
                            m_iTimer = 0;
                        }
                        else
                        {
                            m_Score.PlayScoreShow(m_GameData.m_iChanceGameScore, 45);
                        }
                        SoundMgr.m_Instance.StopMusic(6);
                    }
                }
                else if(m_iStep == 3)
                {
                    if (m_iTimer == 1)
                    {
                        m_TransitionShow.Play(true);
                    }
                    else if (m_iTimer > 1 && !m_TransitionShow.m_bIsPlay)
                    {
                        m_SymbolMgr.Reset();
                        m_ChanceGame.SetActive(false);
                        m_iStep = 4;
                        m_iTimer = 0;
                    }
                }
                else if (m_iStep == 4)
                {
                    if (m_iTimer == 1)
                    {
                        m_TransitionShow.Play(false);
                    }
                    else if (m_iTimer > 1 && !m_TransitionShow.m_bIsPlay)
                    {
                        SoundMgr.m_Instance.StopMusic(5);
                        SoundMgr.m_Instance.PlayMusic(0, 0, 0, true);
                        CheckGameOver();
                    }
                }

            }
            else if (m_enuGameStatus == enuGameStatus.CheckFree)
            {
                // Frame 1 adds this round's free spins. On the paid spin it also starts a
                // transition so the chance game can be hidden and the free background set. A free
                // round that adds more spins goes straight to Free. m_iStep is reset to 0 for the
                // Free phase.
                ++m_iTimer;
                if (m_iTimer == 1)
                {
                    m_iFreeCount += m_GameData.m_NormalGameList[m_iRound].m_iFreeGameCount;
                    if (m_iRound == 0)
                    {
                        m_TransitionShow.Play(true);
                    }
                    else
                    {
                        m_enuGameStatus = enuGameStatus.Free;
                        m_iTimer = 0;
                    }
                    m_iStep = 0;
                }
                else if (m_iTimer > 1 && !m_TransitionShow.m_bIsPlay)
                {
                    m_SymbolMgr.Reset();
                    m_ChanceGame.SetActive(false);
                    SetBG(true);
                    m_enuGameStatus = enuGameStatus.Free;
                    m_iTimer = 0;
                    SoundMgr.m_Instance.StopMusic(5);
                    SoundMgr.m_Instance.PlayMusic(29, 7, 0, true);
                }
            }
            else if (m_enuGameStatus == enuGameStatus.Free)
            {
                // Step 0 shows the free-spin message, marked true only on first entry from the
                // paid spin, and waits until the message reports step -1. Step 1 finishes the
                // transition on first entry; a retrigger goes straight to CheckGameOver.
                ++m_iTimer;
                if (m_iStep == 0)
                {
                    if (m_iTimer == 1)
                    {
                        if (m_iRound == 0)
                        {
                            m_FreeMsg.PlayFreeMsg(true, 10);
                        }
                        else
                        {
                            m_FreeMsg.PlayFreeMsg(false, 10);
                        }
                    }
                    else if (m_iTimer > 1 && m_FreeMsg.m_iStep == -1)
                    {
                        m_iStep = 1;
                        m_iTimer = 0;
                    }
                }
                else if (m_iStep == 1)
                {
                    if (m_iTimer == 1)
                    {
                        if (m_iRound == 0)
                        {
                            m_TransitionShow.Play(false);
                        }
                        else
                        {
                            CheckGameOver();
                        }
                    }
                    else if (m_iTimer > 1 && !m_TransitionShow.m_bIsPlay)
                    {
                        CheckGameOver();
                    }
                }
            }
            else if (m_enuGameStatus == enuGameStatus.CheckBonus)
            {
                // Frame 1 starts the bonus intro and music, using variant 1 for 153 and 0 for 152.
                // When the bonus manager is idle again, the main and chance views are hidden and
                // the matching bonus object is shown.
                ++m_iTimer;
                if (m_iTimer == 1)
                {
                    m_BonusMgr.SetBonusInto((m_GameData.m_iChanceGameGet > 152) ? 1 : 0, 30);
                    SoundMgr.m_Instance.StopMusic(5);
                    SoundMgr.m_Instance.PlayMusic((m_GameData.m_iChanceGameGet > 152) ? 2 : 0, 10, (m_GameData.m_iChanceGameGet > 152) ? 1 : 2, true);
                }
                else if (m_iTimer > 1 && m_BonusMgr.m_enuType == BonusMgr.enuType.Idle)
                {
                    m_SymbolMgr.Reset();
                    m_ChanceGame.SetActive(false);
                    m_MainGame.SetActive(false);
                    if (m_GameData.m_iChanceGameGet == 153)
                    {
                        // 轉盤
                        m_Bonus1.gameObject.SetActive(true);
                    }
                    else if (m_GameData.m_iChanceGameGet == 152)
                    {
                        // choose
                        m_Bonus2.gameObject.SetActive(true);
                    }
                    m_enuGameStatus = enuGameStatus.Bonus;
                    m_iTimer = 0;
                }

            }
            else if (m_enuGameStatus == enuGameStatus.Bonus)
            {
                // After the intro's back step finishes, the bonus game is started with the bonus
                // lists already in m_GameData. The phase becomes NoAction, so Update idles until
                // the BonusEnd callback moves it on.
                ++m_iTimer;
                if (m_iTimer == 1)
                {
                    m_BonusMgr.SetBonusIntoBack();
                }
                else if (m_iTimer > 1 && m_BonusMgr.m_enuType == BonusMgr.enuType.Idle)
                {
                    if (m_GameData.m_iChanceGameGet == 153)
                    {
                        // 轉盤
                        m_Bonus1.rxData(m_iBet, m_GameData.m_BonusGet, m_GameData.m_BonusPassScore);
                        m_Bonus1.Play();
                    }
                    else if (m_GameData.m_iChanceGameGet == 152)
                    {
                        // choose
                        m_Bonus2.Play(m_GameData.m_BonusGet.ToArray(), m_GameData.m_BonusPassScore.ToArray(), m_GameData.m_BonusFailScore.ToArray());
                    }

                    m_BonusMgr.Reset();
                    m_enuGameStatus = enuGameStatus.NoAction;
                    m_iTimer = 0;
                }
            }
            else if (m_enuGameStatus == enuGameStatus.BonusEnd)
            {
                // Step 0 covers the bonus with a transition and restores the main game behind it.
                // Step 1 hides the bonus object at frame 15, uncovers the view and waits for the
                // transition before ending the play.
                ++m_iTimer;
                if (m_iStep == 0)
                {
                    if (m_iTimer == 1)
                    {
                        SoundMgr.m_Instance.StopMusic(11);
                        SoundMgr.m_Instance.PlayMusic(0, 0, 0, true);
                        m_TransitionShow.Play(true);
                    }
                    else if (m_iTimer > 1 && !m_TransitionShow.m_bIsPlay)
                    {
                        m_MainGame.SetActive(true);

                        if (m_GameData.m_iChanceGameGet == 153)
                        {
                            // 轉盤
                            m_Bonus1.resetGame();
                        }
                        else if (m_GameData.m_iChanceGameGet == 152)
                        {
                            // choose
                            m_Bonus2.Reset();
                        }

                        m_iTimer = 0;
                        m_iStep = 1;
                    }
                }
                else if (m_iStep == 1)
                {
                    if(m_iTimer == 15)
                    {
                        if (m_GameData.m_iChanceGameGet == 153)
                        {
                            // 轉盤
                            m_Bonus1.gameObject.SetActive(false);
                        }
                        else if (m_GameData.m_iChanceGameGet == 152)
                        {
                            // choose
                            m_Bonus2.gameObject.SetActive(false);
                        }

                        m_TransitionShow.Play(false);
                    }
                    else if (m_iTimer > 16 && !m_TransitionShow.m_bIsPlay)
                    {
                        CheckGameOver();
                    }
                }

            }
            else if (m_enuGameStatus == enuGameStatus.CheckGameOver)
            {
                // Frame 1 decides what follows the current round. A one-round play goes to
                // GameOver. Otherwise the round index advances: past the last round, the free mode
                // ends behind a transition (steps 1 and 2); inside the list, the free-spin counter
                // shows and frame 15 starts the next free spin.
                ++m_iTimer;
                if (m_iStep == 0)
                {
                    if (m_iTimer == 1)
                    {
                        if (m_GameData.m_NormalGameList.Count == 1)
                        {
                            m_enuGameStatus = enuGameStatus.GameOver;
                            m_iTimer = 0;
                        }
                        else
                        {
                            // Example: four rounds (paid plus three free) play indexes 1, 2 and 3;
                            // after round 3 the index becomes 4, which is at least 4, so free mode
                            // ends.
                            ++m_iRound;
                            if (m_iRound >= m_GameData.m_NormalGameList.Count)
                            {
                                m_TransitionShow.Play(true);
                                m_iTimer = 0;
                                m_iStep = 1;
                                SoundMgr.m_Instance.StopMusic(7);
                                SoundMgr.m_Instance.PlayMusic(0, 0, 0, true);
                            }
                            else
                            {
                                SoundMgr.m_Instance.StopMusic(9);
                                m_FreeMsg.SetFreeSpin(m_iFreeCount);
                                m_FreeMsg.PlayFreeSpin();
                            }
                        }
                    }
                    else if (m_iTimer == 15)
                    {
                        --m_iFreeCount;
                        m_FreeMsg.SetFreeSpin(m_iFreeCount);
                        StopWildAni();
                        StartSlot();
                        // The next free round's data came in the first reply, so the Start phase
                        // is told the data is already here and no packet is awaited.
                        m_bRcvData = true;
                    }
                }
                else if (m_iStep == 1)
                {
                    if (!m_TransitionShow.m_bIsPlay)
                    {
                        SetBG(false);
                        m_TransitionShow.Play(false);
                        m_iStep = 2;
                        m_iTimer = 0;
                    }
                }
                else if (m_iStep == 2)
                {
                    if (!m_TransitionShow.m_bIsPlay)
                    {
                        m_enuGameStatus = enuGameStatus.GameOver;
                        m_iTimer = 0;
                    }
                }

            }
            else if (m_enuGameStatus == enuGameStatus.GameOver)
            {
                // Frame 1 records the score, starts the score run and shows the win and any
                // big-win show. The phase then stays here until ScoreRunEndGameOver, registered on
                // onRunScoreEnd in Start, moves it on.
                ++m_iTimer;
                if (m_iTimer == 1)
                {
                    Get = (int)m_GameControl.scoreValue;
                    m_GameControl.RunScoreAfterFlash(false);
                    if (m_GameControl.scoreValue > 0)
                    {
                        if (m_GameControl.m_eBigWinType == BigWinType.BigWin || m_GameControl.m_eBigWinType == BigWinType.SuperWin)
                        {
                            m_BigWinShow.Play();
                            SoundMgr.m_Instance.StopMusic(0);
                            SoundMgr.m_Instance.PlayMusic(1, 1, 0, false);

                            m_bIsPlayDance = true;

                        }

                        m_WinShow.FadeIn(5, m_GameControl.scoreValue, m_GameControl.m_eBigWinType);

                    }
                }
            }
            else if (m_enuGameStatus == enuGameStatus.RcvRoundEnd)
            {
                // Waits for the round-end packet, then records the play in history, re-enables the
                // controls and, when auto bet allows, starts the next spin.
                if (m_bRcvRoundEnd)
                {
                    m_enuGameStatus = enuGameStatus.NoAction;
                    m_iTimer = 0;
                    StopWildAni();

                    m_GameControl.m_HistoricalInfo.updateHistoricalData(
                        m_GameData.m_bHasChance, m_iBet, m_GameData.m_iTotalGameScore, 1);

                    m_GameControl.setBtnPlayEnabled   (true);
                    m_GameControl.setBtnPlayPic       (BtnPlayType.BtnPlayType_Spin);
                    m_GameControl.setBtnBetEnabled    (true);
                    m_GameControl.setBtnExitEnabled   (true);

                    if (m_GameControl.IsAutoBet(true))
                    {
                        OnClickSpin();
                    }

                }
            }
        }

        /// <summary>
        /// Starts a spin only when idle, and acts as the stop button while targets are set. Online,
        /// it refuses a bet above the current balance. It starts the reels before sending, then
        /// deducts the bet from the lobby balance right away, so the balance drops before the reply
        /// comes.
        /// </summary>
        public void OnClickSpin()
        {
            if (m_enuGameStatus == enuGameStatus.NoAction)
            {
                m_iBet = (int)m_GameControl.totalBetValue;
                if (!OfflineMode)
                {
                    long nCoin = (MachineSelector.isSilverMode) ? Lobby.BasicInfo.Silver : Lobby.BasicInfo.Money;
                    if (nCoin < m_GameControl.totalBetValue)
                    {
                        string strMsg = RentetiaUtility.GetSystemMsg(32);
                        if (MachineSelector.isSilverMode)
                        {
                            // Silver mode reuses the same system message with the currency word
                            // replaced.
                            strMsg = strMsg.Replace("星幣", "銀幣");
                        }

                        UIMsgBox.Show(strMsg,
                            null, null, MsgBoxType.MsgBoxType_Ok);
                        return;
                    }
                    m_iPrePlayerMoney = MachineSelector.isSilverMode ? (int)Lobby.BasicInfo.Silver : (int)Lobby.BasicInfo.Money;
                }

                StartSlot();

                if (!OfflineMode)
                {
                    // The card value is read before UseDockCard, which gets the request by
                    // reference and may change it before sending.
                    ActivedCard = Lobby.ItemPanel.isUseDockCardValid();
                    m_iBet = (int)m_GameControl.totalBetValue;
                    // The bet is sent as bet divided by 100 and cast to a byte, which keeps only
                    // the low 8 bits, so it is carried as is only for quotients 0 to 255. Example:
                    // 2000 sends 20.
                    byte[] dataTemp = { 0x14, (byte)(m_iBet / 100) };
                    Lobby.ItemPanel.UseDockCard(ref dataTemp);
                    GameNetworkMgr.Current.wto(dataTemp);

                    if (MachineSelector.isSilverMode)
                    {
                        Lobby.BasicInfo.Silver -= m_GameControl.totalBetValue;
                    }
                    else
                    {
                        Lobby.BasicInfo.Money -= m_GameControl.totalBetValue;
                    }
                }
            }
            else if (m_enuGameStatus == enuGameStatus.SetData)
            {
                StopSlot();
            }
        }

        /// <summary>
        /// Runs when the score run ends. It resets round and free count, writes the server balance
        /// into the lobby except when m_iChanceGameGet is 152, then stores the balance and asks the
        /// server to end the round. recvRoundEnd later compares against the value stored here.
        /// </summary>
        public void ScoreRunEndGameOver()
        {
            m_enuGameStatus = enuGameStatus.RcvRoundEnd;
            m_iTimer = 0;
            m_iRound = 0;
            m_iFreeCount = 0;

            // 不是選擇的ByPay
            if (m_GameData.m_iChanceGameGet != 152)
            {
                if (!OfflineMode)
                {
                    if (MachineSelector.isSilverMode)
                    {
                        Lobby.BasicInfo.Silver = m_GameData.m_iPlayerMoney_Server;
                    }
                    else
                    {
                        Lobby.BasicInfo.Money = m_GameData.m_iPlayerMoney_Server;
                    }
                }
            }

            if (!OfflineMode)
            {
                m_iPlayerMoney = MachineSelector.isSilverMode ? (int)Lobby.BasicInfo.Silver : (int)Lobby.BasicInfo.Money;
                GameNetworkMgr.Current.wto(0x17);
            }
        }

        /// <summary>
        /// Prepares any spin, paid or free: clears animations and lines, locks the controls, marks
        /// history as playing and hides the win show. It stops the big-win show if it was running
        /// and clears the round-end flag. Free rounds use different spin music.
        /// </summary>
        private void StartSlot()
        {
            ResetIconAni();
            m_GameControl.setBtnPlayEnabled(false);
            m_GameControl.setBtnBetEnabled(false);
            m_GameControl.setBtnExitEnabled(false);
            m_GameControl.m_HistoricalInfo._bPlaying = true;
            m_WinShow.FadeOut(5);

            if (m_bIsPlayDance)
            {
                m_BigWinShow.Reset();
                SoundMgr.m_Instance.StopMusic(1);
                SoundMgr.m_Instance.PlayMusic(0, 0, 0, true);
            }

            m_bIsPlayDance = false;

            m_enuGameStatus = enuGameStatus.Start;
            m_iTimer = 0;
            m_bRcvRoundEnd = false;
            SoundMgr.m_Instance.PlayMusic((m_iRound == 0) ? 14 : 34, 2, 0, false);
        }

        /// <summary>
        /// Turbo is read when stopping, not when spinning, so toggling it during the spin still
        /// applies.
        /// </summary>
        private void StopSlot()
        {
            m_bIsTurboMode = m_GameControl.IsTurbo();
            m_GameControl.setBtnPlayEnabled(false);
            m_iStopIndex = 0;
            m_enuGameStatus = enuGameStatus.Stop;
            m_iTimer = 0;
            if (m_iRound > 0)
            {
                m_FreeMsg.ClearFreeSpin();
            }
        }

        /// <summary>
        /// Gives the reels the current round's icons and turns the play button into a stop button.
        /// </summary>
        private void SetData()
        {
            m_GameControl.setBtnPlayEnabled(true);
            m_GameControl.setBtnPlayPic(BtnPlayType.BtnPlayType_Stop);
            SetSlotTarget(m_GameData.m_NormalGameList[m_iRound].m_Icons);
            m_enuGameStatus = enuGameStatus.SetData;
            m_iTimer = 0;
        }

        /// <summary>
        /// Every path that ends a round comes here, so CheckGameOver always starts at step 0, frame
        /// 0.
        /// </summary>
        private void CheckGameOver()
        {
            m_iStep = 0;
            m_enuGameStatus = enuGameStatus.CheckGameOver;
            m_iTimer = 0;
        }

        /// <summary>
        /// Switches background, line sprite (index 1 free, 0 normal) and reel randomness between
        /// free mode and normal mode.
        /// </summary>
        private void SetBG(bool free)
        {
            if (free)
            {
                m_BG.SetBG(true);
                m_LinesMgr.SetLineSprite(m_LineSprite[1]);

                for (i = 0; i < 5; ++i)
                {
                    m_BarList[i].SetRandom(true);
                }
            }
            else
            {
                for (i = 0; i < 5; ++i)
                {
                    m_BarList[i].SetRandom(false);
                }

                m_BG.SetBG(false);
                m_LinesMgr.SetLineSprite(m_LineSprite[0]);
            }
        }

        // ----------------------------------------
        // 開牌資料遊戲初始化
        private void InitGame(int[] data)
        {
            // The icon list is laid out three per reel: reel i uses entries 3i, 3i+1 and 3i+2, so
            // reel 2 takes entries 6, 7 and 8.
            m_WinShow.SetVisible(false);
            m_bRcvData = false;
            m_GameControl.reset();

            for (i = 0; i < 5; ++i)
            {
                m_iTemp[0] = data[i * 3    ];
                m_iTemp[1] = data[i * 3 + 1];
                m_iTemp[2] = data[i * 3 + 2];
                m_BarList[i].InitIcon(m_iTemp);
                m_BarList[i].Reset();
            }

            SoundMgr.m_Instance.PlayMusic(0, 0, 0, true);
        }
        // ----------------------------------------
        // 開牌資料設定
        private void SetSlotTarget(int[] data)
        {
            for (i = 0; i < 5; ++i)
            {
                m_iTemp[0] = data[i * 3];
                m_iTemp[1] = data[i * 3 + 1];
                m_iTemp[2] = data[i * 3 + 2];
                m_BarList[i].SetTarget(m_iTemp);
            }
            // The icon animation gets the same 15 icons and whether this is a free round.
            m_IconAni.Set(data, (m_iRound > 0));
        }

        /// <summary>
        /// The mask uses the same three-per-reel layout; true hides that icon (sent as 1) so the
        /// animation can be drawn over it.
        /// </summary>
        private void SetSlotIconInvisible(bool[] data)
        {
            for (i = 0; i < 5; ++i)
            {
                m_iTemp[0] = data[i * 3] ? 1 : 0;
                m_iTemp[1] = data[i * 3 + 1] ? 1 : 0;
                m_iTemp[2] = data[i * 3 + 2] ? 1 : 0;
                m_BarList[i].SetIconInvisible(m_iTemp);
            }
        }

        private void SetSlotIconVisible()
        {
            for (i = 0; i < 5; ++i)
            {
                m_BarList[i].SetIconVisible();
            }
        }

        private void StopWildAni()
        {
            for (i = 0; i < 5; ++i)
            {
                m_BarList[i].StopWildShow();
            }
        }

        /// <summary>
        /// Stores the given list by reference, not a copy, and draws all its lines. A marker for a
        /// line below 12 is lit now if the line's one-based number is in m_LeftPointList; from 12
        /// up it is lit now if it is not. RunLineFinish lights the rest, so every listed marker is
        /// lit once the lines end.
        /// </summary>
        private void RunLine(List<int> line)
        {
            m_LineData = line;

            m_LinesMgr.RunLine(m_LineData);

            for (i = 0; i < m_LineData.Count; ++i)
            {
                if (m_LineData[i] < 12)
                {
                    if (m_LeftPointList.Contains(m_LineData[i] + 1))
                    {
                        m_LinePoint[m_LineData[i]].alpha = 1.0f;
                    }
                }
                else
                {
                    if (!m_LeftPointList.Contains(m_LineData[i] + 1))
                    {
                        m_LinePoint[m_LineData[i]].alpha = 1.0f;        
                    }
                }
            }

            SoundMgr.m_Instance.PlaySound(8, 0);
        }

        /// <summary>
        /// Lights the markers RunLine left dark: for lines below 12 those not in m_LeftPointList,
        /// from 12 up those in it.
        /// </summary>
        private void RunLineFinish()
        {
            for (i = 0; i < m_LineData.Count; ++i)
            {
                if (m_LineData[i] < 12)
                {
                    if (!m_LeftPointList.Contains(m_LineData[i] + 1))
                    {
                        m_LinePoint[m_LineData[i]].alpha = 1.0f;
                    }
                }
                else
                {
                    if (m_LeftPointList.Contains(m_LineData[i] + 1))
                    {
                        m_LinePoint[m_LineData[i]].alpha = 1.0f;
                    }
                }
            }
        }

        /// <summary>
        /// Clears up to 25 line markers, so m_LinePoint needs at least 25 entries. Clear empties
        /// whichever list m_LineData currently refers to.
        /// </summary>
        private void ResetLine(bool restLineNum = true)
        {
            if (restLineNum)
            {
                for (i = 0; i < 25; ++i)
                {
                    m_LinePoint[i].alpha = 0.0f;
                }
            }
            m_LineData.Clear();

            m_LinesMgr.StopLine();
        }

        /// <summary>
        /// A win animation stops the line drawing but keeps the markers. A special animation clears
        /// the special frame instead. The flagged icons are then hidden in the reels while the
        /// animation plays over them.
        /// </summary>
        private void PlayIconAni(bool[] ani, bool special = false)
        {
            if (!special)
            {
                ResetLine(false);
            }
            else
            {
                m_IconAni.StopSpecialFrame();
            }
            StopWildAni();

            m_IconAni.Stop();
            m_IconAni.Play(ani);
            SetSlotIconInvisible(ani);

        }

        private void ResetIconAni()
        {
            ResetLine();
            m_IconAni.Stop();
            SetSlotIconVisible();
        }

        /// <summary>
        /// Adds the shown score and moves on whichever phase was waiting: Counting goes to
        /// CheckChance, and the chance game goes to step 3. It also restores the music volume
        /// lowered during Counting.
        /// </summary>
        private void ScoreShowEnd(int score)
        {
            m_GameControl.scoreValue += score;
            if (m_enuGameStatus == enuGameStatus.Counting)
            {
                m_enuGameStatus = enuGameStatus.CheckChance;
                m_iTimer = 0;
            }
            else if (m_enuGameStatus == enuGameStatus.Chance)
            {
                m_iStep = 3;
                m_iTimer = 0;
            }

            SoundMgr.m_Instance.SetMusicVolume((m_iRound == 0) ? 0 : 7, 1);
            SoundMgr.m_Instance.PlaySound(10, 0);
        }

        private void BonusScoreAdd(int score)
        {
            m_GameControl.scoreValue += score;
        }

        /// <summary>
        /// Sets the phase that hides the bonus and ends the play.
        /// </summary>
        private void BonusEnd(int score)
        {
            m_enuGameStatus = enuGameStatus.BonusEnd;
            m_iTimer = 0;
            m_iStep = 0;
        }

        /// <summary>
        /// Online, the pick is sent and the result comes back in recvBonusBetReturn. Offline, a
        /// pick of 1 rolls type 0, 1 or 2 and a win of 5 to 11, 7 to 15 or 11 to 20 times the bet,
        /// upper bounds included. Example: type 1, roll 10, bet 500 gives 5000, with a pass of
        /// 10000. Any other pick ends the bonus, passing on 51 to 99 out of 0 to 99.
        /// </summary>
        private void BonusSelect(int selection)
        {
            if (OfflineMode)
            {
                if (selection == 1)
                {
                    int type = UnityEngine.Random.Range(0, 3);
                    int win = 0;
                    if (type == 0)
                    {
                        win = UnityEngine.Random.Range(5, 12) * m_iBet;
                    }
                    else if (type == 1)
                    {
                        win = UnityEngine.Random.Range(7, 16) * m_iBet;
                    }
                    else if(type == 2)
                    {
                        win = UnityEngine.Random.Range(11, 21) * m_iBet;
                    }

                    // Same three-list bookkeeping as the online path, so Bonus2 gets its result
                    // the same way.
                    m_GameData.m_BonusGet.Add(type);
                    m_GameData.m_BonusPassScore.Add(win * 2);
                    m_GameData.m_BonusFailScore.Add(win);
                    m_Bonus2.SelectResult(1, m_GameData.m_BonusGet[m_GameData.m_BonusGet.Count - 1], m_GameData.m_BonusPassScore[m_GameData.m_BonusPassScore.Count - 1], m_GameData.m_BonusFailScore[m_GameData.m_BonusFailScore.Count - 1]);
                }
                else
                {
                    if (Random.Range(0, 100) > 50)
                    {
                        m_Bonus2.SelectResult(1, -1, -1, -1);
                    }
                    else
                    {
                        m_Bonus2.SelectResult(0, -1, -1, -1);
                    }
                }
            }
            else
            {
                byte[] data = {0x1e, (byte)selection};
                GameNetworkMgr.Current.wto(data);
            }
        }
    }
}

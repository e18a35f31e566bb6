/*
 * Runs a three-reel slot machine as a frame-driven state machine. Update advances m_iTimer each
 * frame and acts at fixed frame counts for the current m_enuGameStatus, while callbacks from the
 * reels, bull animations, score display and spin counter move the state on. A spin starts in
 * OnClickSpin, which takes the bet off the local balance and sends it; recvBetReturn parses the
 * reply into Game69Data, and the reels stop on the current round's icons. After the stop the flow
 * checks bonus icons, may respin the middle reel, counts the score, and may open a bonus sequence
 * in which reels 0 and 2 spin once for each further round in the data. When the rounds run out,
 * GameOver rolls the total, and ScoreRunEnd copies the server's balances and returns to NoAction.
 */
using Lobby;
using Public;
using Utility;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Nordatec mini
/// </summary>
namespace Nordatec
{
    /// <summary>
    /// 遊戲控制版
    /// </summary>
    public class Game69Root : GameInstance
    {
        /// <summary>
        /// 離線模式
        /// </summary>
        private readonly bool OfflineMode = false;

        /// <summary>
        /// 遊戲狀態
        /// </summary>
        public enum enuGameStatus
        {
            /// <summary>
            /// NoAction is idle: Update returns at once, and only OnClickSpin can leave this state.
            /// </summary>
            NoAction,
            Start,
            SetData,
            Stop,
            /// <summary>
            /// DelayStop3 holds the third reel for m_iDelayStopTick frames after the second reel
            /// stops, when the round's data asks for a delayed stop.
            /// </summary>
            DelayStop3,
            CheckStop,
            /// <summary>
            /// CheckRespin waits for the bull respin animation; its end moves on to Respin.
            /// </summary>
            CheckRespin,
            /// <summary>
            /// Respin spins only the middle reel, and OnBarStop leaves it for Counting.
            /// </summary>
            Respin,
            Counting,
            Bonus,
            /// <summary>
            /// ChangeWild plays the animation between bonus rounds; its end starts the next round.
            /// </summary>
            ChangeWild,
            CheckGameOver,
            GameOver
        }

        /// <summary>
        /// 遊戲狀態
        /// </summary>
        public Game69Root.enuGameStatus m_enuGameStatus = Game69Root.enuGameStatus.NoAction;

        /// <summary>
        /// 控制區
        /// </summary>
        public CGameControlMgr m_GameControl;

        /// <summary>
        /// 得獎顯示管理
        /// </summary>
        public CWinShowMgr m_WinShow;

        /// <summary>
        /// 積分顯示
        /// </summary>
        public UIShowScoreMgr m_Score;

        /// <summary>
        /// slot bars
        /// </summary>
        public Public.SlotBarUnit[] m_SlotBars;

        /// <summary>
        /// Atlas
        /// </summary>
        public UIAtlas m_SlotAtlas;

        /// <summary>
        /// slot 啟動按鍵
        /// </summary>
        public SlotPull m_SlotPull;

        /// <summary>
        /// 次數計算
        /// </summary>
        public SpinCounter m_SpinCounter;

        /// <summary>
        /// 獎金次數計算
        /// </summary>
        public BonusCounter m_BonusCounter;

        /// <summary>
        /// 公牛特殊效果
        /// </summary>
        public BullAni m_BullAni;

        /// <summary>
        /// 特效
        /// </summary>
        public FxFrame[] m_FxFrames;

        /// <summary>
        /// Game off 狀態
        /// </summary>
        public GameObject m_StandBy;

        /// <summary>
        /// slot 停止發光
        /// </summary>
        public GameObject[] m_StopGlow;

        /// <summary>
        /// 三連線圖示發光
        /// </summary>
        public IconWinShow m_IconWinShow;

        /// <summary>
        /// 中獎後背景消光
        /// </summary>
        public SlotBarShow m_SlotBarShow;

        /// <summary>
        /// 轉輪啟動計時器
        /// </summary>
        private readonly int m_iRunTick = 3;

        /// <summary>
        /// 轉輪停止計時器
        /// </summary>
        private readonly int m_iStopTick = 12;

        /// <summary>
        /// 轉輪第三輪停止計時器
        /// </summary>
        private readonly int m_iDelayStopTick = 60;

        /// <summary>
        /// 獎金輪停止計時器
        /// </summary>
        private readonly int m_iBonusStopTick = 30;

        /// <summary>
        /// slot圖示間距
        /// </summary>
        private readonly int m_iIconSpace = 70;

        /// <summary>
        /// 顯示bonus累積次數
        /// </summary>
        private int m_iBonusCount = 0;

        /// <summary>
        /// Respin圖示
        /// </summary>
        private int[] m_RespinIcon = new int[1];

        /// <summary>
        /// 是否在獎金輪
        /// </summary>
        private bool m_bInBonus = false;

        /// <summary>
        /// 下注金額
        /// </summary>
        private int m_iBet = 0;

        /// <summary>
        /// 計時器
        /// </summary>
        private int m_iTimer = 0;

        /// <summary>
        /// 是否為轉速模式
        /// </summary>
        private bool m_bIsTurboMode = false;

        /// <summary>
        /// 是否已經取得資料
        /// </summary>
        private bool m_bRcvData = false;

        /// <summary>
        /// 輪數
        /// </summary>
        private int m_iRound = 0;

        /// <summary>
        /// i
        /// </summary>
        private int i = 0;

        /// <summary>
        /// 停止轉動中
        /// </summary>
        private int m_iStopCounting = 0;

        /// <summary>
        /// 音效編號
        /// </summary>
        private int m_MusicIndex = 0;

        /// <summary>
        /// 組合類型
        /// </summary>
        private enum enuMusicType
        {
            /// <summary>
            /// 主遊戲
            /// </summary>
            NBG,
            /// <summary>
            /// 獎金遊戲
            /// </summary>
            FBG,
            /// <summary>
            /// 轉動
            /// </summary>
            ROLL,
            /// <summary>
            /// 特效
            /// </summary>
            FX
        }

        /// <summary>
        /// 音效類型
        /// </summary>
        private Game69Root.enuMusicType m_eMusicType = Game69Root.enuMusicType.NBG;

        /// <summary>
        /// 是否已播放音樂
        /// </summary>
        private bool m_bPlayMusic = false;

        /// <summary>
        /// 滾動音效控制
        /// </summary>
        private int m_iRollSoundIndex = 0;
          
        /// <summary>
        /// 遊戲資料
        /// </summary>
        private Game69Data m_GameData;

        /// <summary>
        /// Awake
        /// </summary>
        private void Awake()
        {
            for (i = 0; i < 3; i++)
            {
                m_SlotBars[i].setAtlas(m_SlotAtlas);
                // The middle reel gets 7 icon kinds and the outer reels 6. The Respin state later
                // switches reel 1 to (8, 3), and OnBarStop restores (1, 7).
                m_SlotBars[i].setIconKindCount(1, (i == 1) ? 7 : 6);
                m_SlotBars[i].setUnitIndex(i);
                // OnBarStop counts the stopped reels and drives the moves from Stop or DelayStop3
                // to CheckStop, and from Respin to Counting.
                m_SlotBars[i].setAniEndCallBack(new SlotBarUnit.AniEndCallBack(OnBarStop));
                m_SlotBars[i].SpriteSpace = m_iIconSpace;
            }
            m_WinShow.Init(m_GameControl.transform);
            // Several states wait on these callbacks instead of a timer. ScoreShowEnd leaves
            // Counting. OnBullAniEnd leaves CheckStop, CheckRespin and ChangeWild. BonusStartEnd
            // leaves Bonus. ScoreRunEnd leaves GameOver.
            m_Score.onScoreShowEnd = new UIShowScoreMgr.Delegate(ScoreShowEnd);
            m_BullAni.OnAniEnd = new BullAni.VoidDelegate(OnBullAniEnd);
            m_SpinCounter.OnBonusRoundx5End = new SpinCounter.VoidDelegate(BonusStartEnd);
            m_GameControl.onRunScoreEnd.Add(new EventDelegate(ScoreRunEnd));

            // Clicking the pull lever spins through OnPullBar, which requires a positive total
            // bet.
            UIEventListener.Get(m_SlotPull.gameObject).onClick = OnPullBar;
        }

        /// <summary>
        /// Start
        /// </summary>
        private void Start()
        {
            // Screenshots are turned off on the control panel when the game starts.
            m_GameControl.EnabledScreenshot = false;
        }

        /// <summary>
        /// Update
        /// </summary>
        private void Update()
        {
            // All timings below count Update calls. m_iTimer is zeroed on every state change, and
            // each branch acts when the timer reaches a fixed value. The idle state returns early,
            // so its timer never advances.
            if (m_enuGameStatus == Game69Root.enuGameStatus.NoAction) return;

            if (m_enuGameStatus == Game69Root.enuGameStatus.Start)
            {
                if (m_bInBonus == false)
                {
                    // The reels start staggered by m_iRunTick frames: reel 0 at frame 0 together
                    // with the roll music, reel 1 at frame 3 and reel 2 at frame 6.
                    if (m_iTimer == 0)
                    {
                        m_SlotBars[0].run();
                        StopMusic();
                        PlayMusic(Game69Root.enuMusicType.ROLL);
                    }
                    else if (m_iTimer == m_iRunTick)
                    {
                        m_SlotBars[1].run();
                    }
                    else if (m_iTimer == m_iRunTick * 2)
                    {
                        m_SlotBars[2].run();
                    }

                    // The result is applied only after all three reels are running and
                    // recvBetReturn has set m_bRcvData. If the reply is late, the reels keep
                    // spinning and the timer keeps counting past 6. Clearing the flag makes sure
                    // the data is applied once.
                    if (m_iTimer > m_iRunTick * 2 && m_bRcvData == true &&
                        m_SlotBars[0].IsRunning == true && m_SlotBars[1].IsRunning == true &&
                        m_SlotBars[2].IsRunning == true)
                    {
                        SetData();
                        m_bRcvData = false;
                        return;
                    }
                }
                else
                {
                    // In bonus rounds only reels 0 and 2 spin, in turbo and with their effect
                    // frames: reel 0 at frame 0 and reel 2 at frame 3. Reel 1 is not run.
                    if (m_iTimer == 0)
                    {
                        m_SlotBars[0].IsTurbo = true;
                        m_SlotBars[0].run();
                        m_FxFrames[0].Play(m_bInBonus);
                        StopMusic();
                        PlayMusic(Game69Root.enuMusicType.FX);
                    }
                    else if (m_iTimer == m_iRunTick)
                    {
                        m_SlotBars[2].IsTurbo = true;
                        m_SlotBars[2].run();
                        m_FxFrames[2].Play(m_bInBonus);
                    }

                    // Bonus rounds get m_bRcvData from BonusStartEnd or OnBullAniEnd, because
                    // every round is read from the Game69Data already held. SetData therefore
                    // follows as soon as both outer reels are running.
                    if (m_iTimer > m_iRunTick && m_bRcvData == true &&
                        m_SlotBars[0].IsRunning == true &&
                        m_SlotBars[2].IsRunning == true)
                    {
                        SetData();
                        m_bRcvData = false;
                        return;
                    }
                }

                m_iTimer++;
            }
            else if (m_enuGameStatus == Game69Root.enuGameStatus.SetData)
            {
                m_iTimer++;
                // After the result is set, the reels spin 30 more frames and then stop on their
                // own. A Spin press in this state goes through OnClickSpin and stops them earlier.
                if (m_iTimer == 30)
                {
                    StopSlot();
                }
            }
            else if (m_enuGameStatus == Game69Root.enuGameStatus.Stop)
            {
                // Turbo mode, read in StopSlot, stops every spinning reel on the first frame.
                // These stops still reach CheckStop through OnBarStop.
                if (m_bIsTurboMode == true)
                {
                    if (m_iTimer == 0)
                    {
                        if (m_bInBonus == false)
                        {
                            for (i = 0; i < 3; i++)
                            {
                                StopSlotBar(i);
                            }
                        }
                        else
                        {
                            StopSlotBar(0);
                            StopSlotBar(2);
                        }
                    }
                }
                else
                {
                    if (m_bInBonus == false)
                    {
                        // Normal stops are staggered by m_iStopTick: reel 0 at frame 0, reel 1 at
                        // frame 12 and reel 2 at frame 24.
                        if (m_iTimer == 0)
                        {
                            StopSlotBar(0);
                        }
                        else if (m_iTimer == m_iStopTick)
                        {
                            StopSlotBar(1);

                            // When the round asks for a delayed third reel, control moves to
                            // DelayStop3 right after reel 1 is told to stop. Reel 2 then stops 60
                            // frames later instead of 12.
                            if (m_GameData.m_MainDatas[m_iRound].m_bDelayStop3 == true)
                            {
                                m_enuGameStatus = Game69Root.enuGameStatus.DelayStop3;
                                m_iTimer = 0;
                                return;
                            }
                        }
                        else if (m_iTimer == m_iStopTick * 2)
                        {
                            StopSlotBar(2);
                        }
                    }
                    else
                    {
                        // In bonus rounds reel 2 stops m_iBonusStopTick (30) frames after reel 0.
                        if (m_iTimer == 0)
                        {
                            StopSlotBar(0);
                        }
                        else if (m_iTimer == m_iBonusStopTick)
                        {
                            StopSlotBar(2);
                        }
                    }
                }

                m_iTimer++;
            }
            else if (m_enuGameStatus == Game69Root.enuGameStatus.DelayStop3)
            {
                // Reel 2 stops here at frame 60. Before that, OnBarStop puts it into turbo with
                // its effect frame once reel 1's stop completes in this state.
                if (m_iTimer == m_iDelayStopTick)
                {
                    StopSlotBar(2);
                }

                m_iTimer++;
            }
            else if (m_enuGameStatus == Game69Root.enuGameStatus.CheckStop)
            {
                m_iTimer++;

                // This runs once, on the first frame after every counted reel has stopped.
                if (m_iTimer == 1)
                {
                    if (m_bInBonus == false)
                    {
                        // The bonus animation plays only when the server's bonus icon count
                        // differs from the shown count and the round's middle target icon is the
                        // wild bull. The new count is taken, and OnBullAniEnd later makes the same
                        // respin-or-count choice as the else branch.
                        if ((m_iBonusCount != m_GameData.m_iBonusIconCount) &&
                            (m_GameData.m_MainDatas[m_iRound].m_TargetIcon[1] == Game69Data.WILD_BULL))        //如果bonus圖示增加
                        {
                            m_iBonusCount = m_GameData.m_iBonusIconCount;
                            m_BullAni.Play(BullAni.enuType.GetBonus, 1);
                            SoundMgr.m_Instance.PlaySound(2);
                        }
                        else
                        {
                            // A wild multiplier above 1 leads to a respin of the middle reel;
                            // otherwise scoring starts.
                            if (m_GameData.m_MainDatas[m_iRound].m_iWildBase > 1)
                            {
                                m_enuGameStatus = Game69Root.enuGameStatus.CheckRespin;
                                m_iTimer = 0;
                            }
                            else
                            {
                                m_enuGameStatus = Game69Root.enuGameStatus.Counting;
                                m_iTimer = 0;
                            }
                        }
                    }
                    else
                    {
                        // Bonus rounds never respin and go straight to scoring.
                        m_enuGameStatus = Game69Root.enuGameStatus.Counting;
                        m_iTimer = 0;
                    }
                }
            }
            else if (m_enuGameStatus == Game69Root.enuGameStatus.CheckRespin)
            {
                m_iTimer++;

                // The respin animation starts on frame 3, and OnBullAniEnd then moves to Respin.
                if (m_iTimer == 3)
                {
                    m_BullAni.Play(BullAni.enuType.Respin, 1);
                    SoundMgr.m_Instance.PlaySound(6);
                }
            }
            else if (m_enuGameStatus == Game69Root.enuGameStatus.Respin)
            {
                if (m_iTimer == 0)
                {
                    // Reel 1 is switched to the (8, 3) icon set and spun in turbo. Its end icon is
                    // m_RespinIcon, which SetData chose from the wild multiplier.
                    m_FxFrames[1].Play(m_bInBonus);
                    m_SlotBars[1].setIconKindCount(8, 3);
                    m_SlotBars[1].IsTurbo = true;
                    m_SlotBars[1].run();
                    m_SlotBars[1].setEndIconsSpriteIndex(m_RespinIcon);
                    StopMusic();
                    PlayMusic(Game69Root.enuMusicType.FX);
                }
                else if (m_iTimer == m_iDelayStopTick)
                {
                    // Reel 1 stops at frame 60. OnBarStop then restores its icon set and goes to
                    // Counting without touching m_iStopCounting.
                    StopSlotBar(1);
                }

                m_iTimer++;
            }
            else if (m_enuGameStatus == Game69Root.enuGameStatus.Counting)
            {
                m_iTimer++;

                // On frame 1 the stop glows are cleared. With a winning score, the reels' win
                // display and the icon win show start, and the state waits for ScoreShowEnd. A
                // zero score goes directly to Bonus.
                if (m_iTimer == 1)
                {
                    //顯示結果
                    for (i = 0; i < 3; i++)
                    {
                        m_StopGlow[i].SetActive(false);
                        if (m_GameData.m_MainDatas[m_iRound].m_iScore > 0)
                        {
                            ShowSlotBar(i, false, m_bInBonus);
                        }
                    }

                    if (m_GameData.m_MainDatas[m_iRound].m_iScore > 0)
                    {
                        // The icon show gets the round number in bonus rounds and the wild
                        // multiplier in the main game.
                        m_IconWinShow.Play(m_GameData.m_MainDatas[m_iRound].m_TargetIcon,
                            m_GameData.m_MainDatas[m_iRound].m_bHugeWin,
                            (m_bInBonus == true ? m_iRound : m_GameData.m_MainDatas[m_iRound].m_iWildBase), m_bInBonus);
                    }
                    else
                    {
                        m_enuGameStatus = Game69Root.enuGameStatus.Bonus;
                        m_iTimer = 0;
                    }
                }
                else if (m_iTimer == 30)
                {
                    // The score roll starts at frame 30, and its end arrives in ScoreShowEnd.
                    m_Score.PlayScoreShow(m_GameData.m_MainDatas[m_iRound].m_iScore, 45);
                }
            }
            else if (m_enuGameStatus == Game69Root.enuGameStatus.Bonus)
            {
                m_iTimer++;

                if (m_iTimer == 1)
                {
                    // Only the main spin (round 0) can open the bonus sequence. The state stays
                    // Bonus until the spin counter's OnBonusRoundx5End callback, BonusStartEnd,
                    // starts round 1.
                    if ((m_iRound == 0) && (m_GameData.m_bHasBonus == true))
                    {
                        //進入轉輪模式
                        m_iBonusCount = 0;
                        m_BonusCounter.Reset();
                        m_SpinCounter.StartBonus();
                        StopMusic(true);
                        PlayMusic(Game69Root.enuMusicType.FBG, true);
                        // m_bInBonus switches Start, SetData, Stop, CheckStop and Counting to
                        // their bonus behaviour.
                        m_bInBonus = true;
                    }
                    else
                    {
                        m_enuGameStatus = Game69Root.enuGameStatus.CheckGameOver;
                        m_iTimer = 0;
                    }
                }
            }
            else if (m_enuGameStatus == Game69Root.enuGameStatus.CheckGameOver)
            {
                m_iTimer++;

                if (m_iTimer == 1)
                {
                    // Example: a reply with four rounds and a bonus plays round 0, then rounds 1
                    // to 3 in bonus. After round 3, m_iRound becomes 4, which is not below the
                    // count, so the bonus ends here.
                    m_iRound++;
                    if (m_iRound >= m_GameData.m_MainDatas.Count)
                    {
                        if (m_GameData.m_bHasBonus == true)
                        {
                            // Leaving the bonus falls through to frame 2. That frame puts the
                            // main-game music, reel 1 and the bull display back before GameOver.
                            m_bInBonus = false;
                        }
                        else
                        {
                            m_enuGameStatus = Game69Root.enuGameStatus.GameOver;
                            m_iTimer = 0;
                        }
                    }
                    else
                    {
                        // When rounds remain, the change-wild animation runs, and its end starts
                        // the next round.
                        m_enuGameStatus = Game69Root.enuGameStatus.ChangeWild;
                        m_iTimer = 0;
                    }
                }
                else if (m_iTimer == 2)
                {
                    // Background music is forced back to the main-game track with a fade-in.
                    StopMusic(true);
                    PlayMusic(Game69Root.enuMusicType.NBG, true);
                    m_SlotBars[1].setInitIconsSpriteIndex(99);
                    ShowSlotBar(1, true, m_bInBonus);
                    m_BullAni.Reset();
                    m_enuGameStatus = Game69Root.enuGameStatus.GameOver;
                    m_iTimer = 0;
                }
            }
            else if (m_enuGameStatus == Game69Root.enuGameStatus.ChangeWild)
            {
                m_iTimer++;

                if (m_iTimer == 1)
                {
                    // The round number passed here is the round about to start; OnBullAniEnd then
                    // starts it.
                    m_BullAni.Play(BullAni.enuType.ChangeWild, m_iRound);
                    SoundMgr.m_Instance.PlaySound(2);
                }
            }
            else if (m_enuGameStatus == Game69Root.enuGameStatus.GameOver)
            {
                m_iTimer++;

                if (m_iTimer == 1)
                {
                    // The shown total is compared with the game money the server reported. A
                    // mismatch is only logged together with the raw reply, and play goes on.
                    if ((int)m_GameControl.scoreValue != m_GameData.m_iGameMoney)
                    {
                        ErrorReport.SendDebugLog("Nordatec ", "Money error!!!!!!!", "Data:" + m_GameData.m_sRcvData);
                    }

                    // The state stays GameOver until ScoreRunEnd, registered on the control's
                    // run-score end event, resets it to NoAction.
                    m_GameControl.RunScoreAfterFlash(false);

                    // The win overlay and background mask appear only for a positive total;
                    // StartSlot hides them again.
                    if (m_GameControl.scoreValue > 0)
                    {
                        m_WinShow.FadeIn(5, m_GameControl.scoreValue, m_GameControl.m_eBigWinType);
                        SlotBarShow.m_Instance.ShowMask(true);
                    }
                }
            }
        }

        public override void gameInitialData(byte[] data)
        {
        }

        public override void NewGameInitialData(byte[] data)
        {
            m_GameControl.reset();

            m_GameControl.m_HistoricalInfo.init();

            // The join packet is read in order: byte 0 is skipped, then come the call-bet mode
            // byte, the machine number, a setting count and that many one-byte settings. The
            // remaining bytes go on to the history reader.
            ByteArray oneByteArray = new ByteArray(data);
            oneByteArray.position = 1;//跳過basicinfo
            int iCallBetMode = oneByteArray.readUnsignedByte();

            m_GameControl.machineNo = ByteArray.readInt(oneByteArray, 4);

            //settings
            m_GameControl.setMaxBet(MachineSelector.isSilverMode ? 50 : 20);

            int settingSize = ByteArray.readInt(oneByteArray, 2);

            // With no settings, every reel starts on icon index 1 and the bonus count is 0.
            // Otherwise InitGame restores the saved bonus count and reel icons.
            if (settingSize > 0)
            {
                int[] fSetting = new int[settingSize];
                for (i = 0; i < settingSize; ++i)
                {
                    fSetting[i] = oneByteArray.readUnsignedByte();
                }

                InitGame(fSetting);
            }
            else
            {
                InitGame();//初始化遊戲畫面
            }

            // The history reader gets the same ByteArray, so it continues right after the settings
            // bytes.
            m_GameControl.m_HistoricalInfo.setMixGameHistoricalInfo(m_GameControl.machineNo, iCallBetMode, oneByteArray);
        }

        public override void backToSelector()
        {
            // Force-stops the current music channel when returning to the selector.
            StopMusic(true);
        }

        public override void NetworkHandle(ref byte[] data)
        {
            // Dispatches on the first byte; any other packet id is ignored.
            switch (data[0])
            {
                case 0x78://回傳下注資料
                    recvBetReturn(ref data);
                    break;
                case 0x15://下注失敗
                    recvBetFail(ref data);
                    break;
                case 0xb9://History data
                    recvHistoricalData(ref data);
                    break;
            }
        }

        private bool recvBetReturn(ref byte[] data)
        {
            m_GameData = null;
            // Replaces any earlier result. The bet is passed divided by 100 with integer division;
            // for example, a bet of 250 passes 2. Setting m_bRcvData lets the Start state apply
            // the result once all reels run.
            m_GameData = new Game69Data(data, m_iBet / 100);
            m_bRcvData = true;

            return true;
        }

        private bool recvBetFail(ref byte[] data)
        {
            UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(390));
            // The bet taken off the local balance in OnClickSpin is given back.
            if (OfflineMode == false)
            {
                if (MachineSelector.isSilverMode == false)
                {
                    BasicInfo.Money += m_iBet;
                }
                else
                {
                    BasicInfo.Silver += m_iBet;
                }
            }
            // The play and bet buttons stay disabled, so only exit remains available.
            m_GameControl.setBtnPlayEnabled(false);
            m_GameControl.setBtnBetEnabled(false);
            m_GameControl.setBtnExitEnabled(true);

            return true;
        }

        private bool recvHistoricalData(ref byte[] data)
        {
            m_GameControl.m_HistoricalInfo.RcvMixGameHistoricalInfo(ref data);
            return true;
        }

        private void onExitClick()
        {
            // The exit prompt is skipped while basicInfo.gotoGame is non-zero.
            if (XMain.instance.lobby.basicInfo.gotoGame != 0)
            {
                return;
            }

            // OK leads to OnExitGame, and Cancel leads to CancelExitGame.
            UIMsgBox.Show("※離開機台將不保留FREE SPIN累積次數", OnExitGame, CancelExitGame, MsgBoxType.MsgBoxType_OkCancel);
        }

        private void OnExitGame(GameObject Sender)
        {
            // Each guard returns without action: no current game, another game in front, this
            // object or its parent gone, or no GameFramework on the parent. Only when all pass
            // does the framework's back action run.
            if (XMain.instance.currentGame == null) return;

            if (XMain.instance.currentGame.name != "Nordatec") return;

            if (this == null || transform.parent == null) return;

            GameFramework framework = transform.parent.GetComponent<GameFramework>();
            if (framework == null) return;

            framework.onClickBack();
        }

        private void CancelExitGame(GameObject go)
        {
            if (XMain.instance.currentGame == null) return;

            if (XMain.instance.currentGame.name != "Nordatec") return;

            if (this == null || XMain.isDestroy == true) return;

            if (XMain.instance.lobby == null || XMain.instance.lobby.basicInfo == null) return;

            // After a cancel, onExitClick is registered again as the back event for the current
            // game. This uses the same game checks as OnExitGame plus lobby checks.
            XMain.instance.lobby.basicInfo.addBackEvent(XMain.instance.currentGame, onExitClick);
        }
        
        /// <summary>
        /// 進入game
        /// </summary>
        /// <param name="e_Data"></param>
        private void InitGame(int[] e_Data = null)
        {
            // Called from NewGameInitialData. Without settings, every reel starts on icon index 1
            // and the bonus count is 0.
            if (e_Data == null)
            {
                m_iBonusCount = 0;
                for (i = 0; i < 3; i++)
                {
                    m_StopGlow[i].SetActive(false);
                    m_SlotBars[i].setInitIconsSpriteIndex(1);
                }
            }
            else
            {
                // Settings layout: index 0 is the bonus count, index 1 is skipped, then come two
                // icon values per reel for reels 0 to 2, so at least eight entries are read.
                // Example: {4, x, 3, 3, 1, 5, 2, 2} gives a bonus count of 4, reel 0 on icon 3,
                // reel 1 on icons 1 and 5, and reel 2 on icon 2.
                int iindex = 0;
                m_iBonusCount = e_Data[iindex];
                iindex += 2;

                List<int> ListIcon = new List<int>();

                int j = 0;

                for (i = 0; i < 3; i++)
                {
                    m_StopGlow[i].SetActive(false);

                    ListIcon.Clear();
                    for (j = 0; j < 2; j++)
                    {
                        ListIcon.Add(e_Data[iindex]);
                        iindex++;
                    }

                    // Equal pairs use the single-index overload, and different pairs use the array
                    // overload.
                    if (ListIcon[0] == ListIcon[1])
                    {
                        m_SlotBars[i].setInitIconsSpriteIndex(ListIcon[0]);
                    }
                    else
                    {
                        m_SlotBars[i].setInitIconsSpriteIndex(ListIcon.ToArray());
                    }
                }
            }

            m_WinShow.SetVisible(false);
            m_BonusCounter.Reset();
            // The bonus counter is reset and then shows the restored count.
            m_BonusCounter.Play(m_iBonusCount, true);
            m_IconWinShow.Stop();

            m_SlotBarShow.Init(m_SlotBarShow);
            m_iRollSoundIndex = 0;	//音效編號變數初始化

            PlayMusic(Game69Root.enuMusicType.NBG, true);

            //進入game後註冊後退鈕事件
            if (XMain.isDestroy == false && XMain.instance.lobby != null && XMain.instance.lobby.basicInfo != null)
            {
                XMain.instance.lobby.basicInfo.addBackEvent(XMain.instance.currentGame, onExitClick);
            }
        }

        /// <summary>
        /// 轉輪停止
        /// </summary>
        /// <param name="e_iIndex"></param>
        private void OnBarStop(int e_iIndex)
        {
            // During a respin only reel 1 runs. Its stop restores the normal (1, 7) icon set and
            // goes to scoring, leaving m_iStopCounting as it was.
            if (m_enuGameStatus == Game69Root.enuGameStatus.Respin)
            {
                m_SlotBars[1].setIconKindCount(1, 7);

                m_enuGameStatus = Game69Root.enuGameStatus.Counting;
                m_iTimer = 0;
            }
            else
            {
                if (m_enuGameStatus == Game69Root.enuGameStatus.DelayStop3)
                {
                    // When reel 1's stop completes in DelayStop3, reel 2 goes into turbo with its
                    // effect frame and the effect music for the held spin.
                    if (e_iIndex == 1)
                    {
                        m_SlotBars[2].IsTurbo = true;
                        m_FxFrames[2].Play(m_bInBonus);
                        StopMusic();
                        PlayMusic(Game69Root.enuMusicType.FX);
                    }
                }

                m_iStopCounting++;
                // CheckStop follows the third counted stop. In the main game all three reels
                // count. In bonus rounds SetData presets the count to 1, so the stops of reels 0
                // and 2 bring it to 3.
                if (m_iStopCounting >= 3)   //靜音效果
                {
                    // Roll music is swapped back to the background track of the current mode.
                    // Effect music is handled in StopSlotBar instead.
                    if (m_eMusicType == Game69Root.enuMusicType.ROLL)
                    {
                        StopMusic();
                        PlayMusic((m_bInBonus == true ? Game69Root.enuMusicType.FBG : Game69Root.enuMusicType.NBG));
                    }
                    m_enuGameStatus = Game69Root.enuGameStatus.CheckStop;
                    m_iTimer = 0;
                }
            }
        }

        /// <summary>
        /// 播放音樂
        /// </summary>
        /// <param name="e_eMusicType"></param>
        /// <param name="e_bFadeIn"></param>
        private void PlayMusic(Game69Root.enuMusicType e_eMusicType, bool e_bFadeIn = false)
        {
            // Calls are ignored while m_bPlayMusic is set, so callers call StopMusic first. The
            // channel passed to SoundMgr is the enum value cast to int.
            if (m_bPlayMusic == false)
            {
                m_eMusicType = e_eMusicType;
                m_bPlayMusic = true;

                if ((m_eMusicType == Game69Root.enuMusicType.NBG) ||
                    (m_eMusicType == Game69Root.enuMusicType.FBG))
                {
                    // The main background uses index 3 and the bonus background index 0. With
                    // fade-in the track is played. Without it, only the channel's volume returns
                    // to 1, undoing the volume-0 mute from a non-forced StopMusic.
                    m_MusicIndex = ((m_eMusicType == enuMusicType.NBG) ? 3 : 0);
                    if (e_bFadeIn == true)
                    {
                        SoundMgr.m_Instance.PlayMusic(m_MusicIndex, (int)m_eMusicType, e_bFadeIn);
                    }
                    else
                    {
                        SoundMgr.m_Instance.SetMusicVolume(((int)m_eMusicType), 1);
                    }
                }
                else if (m_eMusicType == Game69Root.enuMusicType.ROLL)
                {
                    // Roll music cycles through indexes 7, 8 and 9 on successive spins, as
                    // m_iRollSoundIndex goes 0, 1, 2 and wraps to 0. InitGame resets the cycle.
                    m_MusicIndex = m_iRollSoundIndex + 7;   //滾動音效
                    m_iRollSoundIndex++;    //滾動組合音效
                    if (m_iRollSoundIndex >= 3)
                    {
                        m_iRollSoundIndex = 0;
                    }

                    SoundMgr.m_Instance.PlayMusic(m_MusicIndex, (int)m_eMusicType);
                }
                else if (m_eMusicType == Game69Root.enuMusicType.FX)
                {
                    m_MusicIndex = 5;
                    SoundMgr.m_Instance.PlayMusic(m_MusicIndex, (int)m_eMusicType);
                }
            }
        }

        /// <summary>
        /// 停止音樂
        /// </summary>
        /// <param name="e_bForceStop"></param>
        private void StopMusic(bool e_bForceStop = false)
        {
            if (m_bPlayMusic == true)
            {
                // A forced stop halts the channel. A normal stop only mutes background channels,
                // so they can resume by volume, and it halts roll and effect channels.
                if (e_bForceStop == true)
                {
                    SoundMgr.m_Instance.StopMusic((int)m_eMusicType);
                }
                else
                {
                    if ((m_eMusicType == Game69Root.enuMusicType.NBG) || (m_eMusicType == Game69Root.enuMusicType.FBG))
                    {
                        SoundMgr.m_Instance.SetMusicVolume(((int)m_eMusicType), 0);
                    }
                    else
                    {
                        SoundMgr.m_Instance.StopMusic((int)m_eMusicType);
                    }
                }

                // Clearing the flag lets the next PlayMusic call run.
                m_bPlayMusic = false;
            }
        }

        /// <summary>
        /// 啟動slot
        /// </summary>
        private void StartSlot()
        {
            // Play, bet and exit are locked for the whole spin. SetData re-enables play as a stop
            // button, and ScoreRunEnd re-enables the rest.
            m_GameControl.setBtnPlayEnabled(false);
            m_GameControl.setBtnBetEnabled(false);
            m_GameControl.setBtnExitEnabled(false);

            // Marks the history panel as in play.
            m_GameControl.m_HistoricalInfo._bPlaying = true;

            //關閉Win顯示
            m_WinShow.FadeOut(5);
            //關閉背景消光
            SlotBarShow.m_Instance.ShowMask(false);
            // Resets the stop count used by OnBarStop before any reel runs; SetData may raise it
            // to 1 for bonus rounds.
            m_iStopCounting = 0;
            m_StandBy.SetActive(false);
            m_SlotPull.PlaySlotPull();
            m_enuGameStatus = Game69Root.enuGameStatus.Start;
            m_iTimer = 0;
        }

        /// <summary>
        /// 停止slot
        /// </summary>
        /// <param name="e_iIndex"></param>
        private void StopSlotBar(int e_iIndex)
        {
            // Every stop lights the reel's glow and plays the stop sound. The turbo flag is
            // cleared so it does not carry into the reel's next run unless set again.
            m_SlotBars[e_iIndex].stop();
            m_StopGlow[e_iIndex].SetActive(true);
            SoundMgr.m_Instance.PlaySound(10);

            if (m_SlotBars[e_iIndex].IsTurbo == true)
            {
                m_SlotBars[e_iIndex].IsTurbo = false;
            }

            // Only a reel whose effect frame is playing changes the music. In bonus rounds the
            // effect music ends when reel 2, the later of the two bonus reels, stops. In the main
            // game it ends at any such reel.
            if (m_FxFrames[e_iIndex].IsPlay() == true)
            {
                m_FxFrames[e_iIndex].Stop();

                if (m_bInBonus == true)
                {
                    if (e_iIndex == 2 && m_eMusicType == Game69Root.enuMusicType.FX)
                    {
                        StopMusic();
                        PlayMusic(Game69Root.enuMusicType.FBG);
                    }
                }
                else
                {
                    if (m_eMusicType == Game69Root.enuMusicType.FX)
                    {
                        StopMusic();
                        PlayMusic(Game69Root.enuMusicType.NBG);
                    }
                }
            }
        }

        /// <summary>
        /// 顯示組合效果
        /// </summary>
        /// <param name="e_iIndex"></param>
        /// <param name="e_bShow"></param>
        /// <param name="e_bInBonus"></param>
        private void ShowSlotBar(int e_iIndex, bool e_bShow, bool e_bInBonus)
        {
            // In bonus rounds the middle reel's display is the bull bar. The outer reels use the
            // normal reel display in both modes.
            if (e_bInBonus == false)
            {
                SlotBarShow.m_Instance.ShowSlotBar(e_iIndex, e_bShow);
            }
            else
            {
                if (e_iIndex == 1)
                {
                    SlotBarShow.m_Instance.ShowBullBar(e_bShow);
                }
                else
                {
                    SlotBarShow.m_Instance.ShowSlotBar(e_iIndex, e_bShow);
                }
            }
        }

        /// <summary>
        /// 停止slot
        /// </summary>
        private void StopSlot()
        {
            // Turbo is read when stopping, so a change made during the spin affects how the reels
            // stop.
            m_bIsTurboMode = m_GameControl.IsTurbo();
            m_GameControl.setBtnPlayEnabled(false);
            m_SlotPull.PlaySlotPull();
            m_enuGameStatus = Game69Root.enuGameStatus.Stop;
            m_iTimer = 0;
        }

        /// <summary>
        /// 設定資料
        /// </summary>
        private void SetData()
        {
            m_enuGameStatus = Game69Root.enuGameStatus.SetData;
            m_iTimer = 0;
            // The play button becomes a stop button, and pressing it calls StopSlot through
            // OnClickSpin.
            m_GameControl.setBtnPlayEnabled(true);
            m_GameControl.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Stop);

            if (m_bInBonus == false)
            {
                for (i = 0; i < 3; i++)
                {
                    // Each reel's end icons come from the current round's data.
                    m_SlotBars[i].setEndIconsSpriteIndex(m_GameData.m_MainDatas[m_iRound].m_Icon[i]);
                }

                // The respin end icon follows the wild multiplier: 5 gives 8, 7 gives 9 and 10
                // gives 10. Any other value keeps the previous entry.
                if (m_GameData.m_MainDatas[m_iRound].m_iWildBase == 5)
                {
                    m_RespinIcon[0] = 8;
                }
                else if (m_GameData.m_MainDatas[m_iRound].m_iWildBase == 7)
                {
                    m_RespinIcon[0] = 9;
                }
                else if (m_GameData.m_MainDatas[m_iRound].m_iWildBase == 10)
                {
                    m_RespinIcon[0] = 10;
                }
            }
            else
            {
                //slot1,3
                m_SlotBars[0].setEndIconsSpriteIndex(m_GameData.m_MainDatas[m_iRound].m_Icon[0]);
                m_SlotBars[2].setEndIconsSpriteIndex(m_GameData.m_MainDatas[m_iRound].m_Icon[2]);

                // Reel 1 does not spin in bonus rounds, so the stop count starts at 1 and two
                // stops reach the threshold of 3 in OnBarStop.
                m_iStopCounting = 1;
            }
        }

        /// <summary>
        /// 顯示分數end
        /// </summary>
        /// <param name="score"></param>
        private void ScoreShowEnd(int score)
        {
            // Adds the round's score to the running total that GameOver checks against the server
            // amount and displays.
            m_GameControl.scoreValue += score;
            m_IconWinShow.Stop();

            for (i = 0; i < 3; i++)
            {
                ShowSlotBar(i, true, m_bInBonus);
            }

            // Scoring always continues to Bonus, which chooses between opening the bonus sequence
            // and CheckGameOver.
            m_enuGameStatus = Game69Root.enuGameStatus.Bonus;
            m_iTimer = 0;
        }

        /// <summary>
        /// bonus start結束
        /// </summary>
        private void BonusStartEnd()
        {
            // Round 1 starts with the data already held, so m_bRcvData is set directly instead of
            // waiting for a reply.
            m_iRound++;
            m_bRcvData = true;
            m_BullAni.Play(BullAni.enuType.IntoBonus, m_iRound);
            StartSlot();
        }

        /// <summary>
        /// 動畫播放end
        /// </summary>
        private void OnBullAniEnd()
        {
            // Dispatches on the state the animation was played for: the bonus-icon animation in
            // CheckStop, the respin animation in CheckRespin and the change-wild animation in
            // ChangeWild. In any other state, such as after the IntoBonus animation, the end is
            // ignored.
            if (m_enuGameStatus == Game69Root.enuGameStatus.CheckStop)
            {
                // After a bonus icon, the counter shows the new count, and the respin-or-count
                // choice from CheckStop is repeated.
                m_BonusCounter.Play(m_iBonusCount, false);  //顯示bonus次數

                if (m_GameData.m_MainDatas[m_iRound].m_iWildBase > 1)
                {
                    m_enuGameStatus = Game69Root.enuGameStatus.CheckRespin;
                    m_iTimer = 0;
                }
                else
                {
                    m_enuGameStatus = Game69Root.enuGameStatus.Counting;
                    m_iTimer = 0;
                }
            }
            else if (m_enuGameStatus == Game69Root.enuGameStatus.CheckRespin)
            {
                m_enuGameStatus = Game69Root.enuGameStatus.Respin;
                m_iTimer = 0;
            }
            else if (m_enuGameStatus == Game69Root.enuGameStatus.ChangeWild)
            {
                // Starts the next bonus round with the data already held and updates the spin
                // counter to this round.
                m_bRcvData = true;
                StartSlot();
                m_SpinCounter.PlayRound(m_iRound);
            }
        }

        /// <summary>
        /// 滾分顯示請求
        /// </summary>
        public void ScoreRunEnd()
        {
            // Ends a game: the state returns to NoAction with round 0, so OnClickSpin accepts the
            // next spin.
            m_iTimer = 0;
            m_iRound = 0;
            m_enuGameStatus = Game69Root.enuGameStatus.NoAction;

            if (OfflineMode == false)
            {
                if (MachineSelector.isSilverMode == false)
                {
                    // Balances are overwritten with the server's totals from the reply, replacing
                    // the local deduction made in OnClickSpin.
                    BasicInfo.Money = m_GameData.m_lPlayerGold;
                }
                else
                {
                    BasicInfo.Silver = m_GameData.m_lPlayerSilver;
                }

                GameNetworkMgr.Current.Send(PacketHelper.Builder.Combine(new byte[][] { new byte[] { 23 } }));
            }

            // History receives the bonus flag, the bet and the total game money.
            m_GameControl.m_HistoricalInfo.updateHistoricalData(m_GameData.m_bHasBonus, m_iBet, (int)m_GameData.m_lGameMoney, 1);
            m_GameControl.setBtnPlayEnabled(true);
            m_GameControl.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Spin);

            // The bet button is re-enabled only when m_iBonusCount is 0.
            if (m_iBonusCount == 0)
            {
                m_GameControl.setBtnBetEnabled(true);
            }

            m_GameControl.setBtnExitEnabled(true);
            m_StandBy.SetActive(true);

            // With auto bet on, the next spin starts immediately.
            if (m_GameControl.IsAutoBet(true))
            {
                OnClickSpin();
            }
        }

        private void OnPullBar(GameObject obj)
        {
            // The lever does nothing while the total bet is 0. OnClickSpin itself acts only in
            // NoAction and SetData.
            if ((int)m_GameControl.totalBetValue > 0)
            {
                m_SlotPull.PlaySlotPull();
                OnClickSpin();
            }
        }

        /// <summary>
        /// spin按鍵被按下
        /// </summary>
        public void OnClickSpin()
        {
            // Starts a spin only when idle. In SetData the same press stops the reels early, and
            // every other state ignores it.
            if (m_enuGameStatus == Game69Root.enuGameStatus.NoAction)
            {
                if (OfflineMode == false)
                {
                    // The bet is checked against gold or silver, depending on silver mode. If the
                    // balance is too small, a message adjusted for silver mode is shown and
                    // nothing starts.
                    long gold = MachineSelector.isSilverMode == false ? BasicInfo.Money : BasicInfo.Silver;

                    if (gold < m_GameControl.totalBetValue)
                    {
                        string message = RentetiaUtility.GetSystemMsg(32);
                        message = MachineSelector.isSilverMode == false ? message : message.Replace("星幣", "銀幣");
                        UIMsgBox.Show(message);
                        return;
                    }
                }

                // The stored bet is used by the result parser, by the refund in recvBetFail and by
                // the history.
                m_iBet = (int)m_GameControl.totalBetValue;

                StartSlot();

                if (OfflineMode == false)
                {
                    if (MachineSelector.isSilverMode == false)
                    {
                        // The bet comes off the local balance at once. recvBetFail gives it back,
                        // and ScoreRunEnd replaces the balance with the server's.
                        BasicInfo.Money -= m_iBet;
                    }
                    else
                    {
                        BasicInfo.Silver -= m_iBet;
                    }

                    // The request is a command byte followed by the bet. It is passed by reference
                    // to ItemPanel.UseDockCard before sending, so that call can change it.
                    byte[] packet = PacketHelper.Builder.Combine(new byte[][] { new byte[] { 20 }, PacketHelper.Builder.FromInt(m_iBet) });
                    ItemPanel.UseDockCard(ref packet);
                    GameNetworkMgr.Current.Send(packet);
                }
            }
            else if (m_enuGameStatus == Game69Root.enuGameStatus.SetData)
            {
                StopSlot();
            }
        }
    }
}

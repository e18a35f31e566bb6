/*
 * Runs one slot machine round as a state machine that advances once per frame. Update ticks the
 * five SlotBar reels and the effect managers, then moves m_eGameStep along, counting frames in
 * m_iTimer. A spin starts in onClickPlayGame and starts the reels one by one in PLAYROLL. It then
 * waits for ReceiveAnalyzeData before SetData loads the targets, and stops the reels column by
 * column; EXPECT stretches the stops while a bonus may land. The reel, line, transition, wheel and
 * chilly-game managers report back through callbacks wired in Start, and those callbacks chain
 * through CheckWinState, CheckBigWildState and CheckNormalWinState. Free game spins loop through
 * FreeGameStartRolling until m_FreeGameNum is used up, and onRunScoreEnd closes the round.
 */
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using Public;
using System;

namespace Game48
{
    public class GameMain : MonoBehaviour
    {
        /// <summary>
        /// Steps advance only inside Update while m_bIsPlaying is true. STANDBY is both the idle
        /// step and the wait for a reel or animation callback, because several steps park here
        /// until a callback moves the round on.
        /// </summary>
        public enum enumIGameStep
        {
            STANDBY = 0,
            PLAYROLL,          //轉輪3秒後才能停
            WAITROLLING,       //狀態0收到Server成功回包，Server將狀態改成1，client跟著把狀態改成1
            STOPROLL_N,        //狀態1是Nomal時按了Play停輪
            EXPECT,            //狀態1是Nomal有Excpect時依expect內容執行停輪
            STOPROLL_EXPECT,   //狀態1是Expect時執行停輪
            STOPROLL_FREEGAME, //狀態2是Freegame時按了Play停輪
            CHECKAWARD_DELAY, //停輪後判斷有無CheckAward
            LINESCORE_DELAY, //CheckAward後，顯示排贏跟Score
        }
        public enumIGameStep m_eGameStep;
        public CreateDATA m_DataCreate;
        public CWinShowMgr m_WinShow;                       // 贏金打字
        public CGameControlMgr m_GameControl;               // 下注控制元件
        /// <summary>
        /// Set by InitMainGame. It paces Update's frame rate, skips the money check and the server
        /// requests, and makes onClickPlayGame build the round locally through NorGame.
        /// </summary>
        private bool m_IsOfflineMode = false;
        /// <summary>
        /// Read from the control panel at each Play. In a normal round it starts all reels on one
        /// frame and stops them together, so STOPROLL_N and EXPECT are skipped. Free game spins
        /// ignore it.
        /// </summary>
        private bool m_IsTurbo = false;
        public BG_TopData m_BG_TopData;
        public GameData m_GameData;                         // Server端資料
        public SlotBar[] m_SlotBar;                         // 五條Slot
        public LineAndIconShowMgr m_LineMgr;
        public TransitionAnim m_TranMaskAnim;
        public LuckyWheelMgr m_LuckyWheel;
        public ChillyGameMgr m_ChillyGameMgr;
        public ShowScoreAnim m_ShowScoreAnim;
        public SoundMgr m_SoundMgr;

        public UIWidget m_SlotGame;

        /// <summary>
        /// False until InitMainGame and again after backToSelector; while it is false, Update
        /// returns before ticking anything.
        /// </summary>
        private bool m_isInMachine = false;
        /// <summary>
        /// Gates the step switch in Update. PlayRoll or NorGame sets it and only onRunScoreEnd
        /// clears it, so every step from spin to score runs under it.
        /// </summary>
        private bool m_bIsPlaying = false;
        private bool m_bFreeGame = false;
        private bool m_bChillyGame = false;
        private bool m_bBonus = false;
        /// <summary>
        /// Frames between reel stops in a normal round, copied into StopTick by PlayRoll. With 9,
        /// the reels stop on frames 0, 9, 18, 27 and 36 of STOPROLL_N.
        /// </summary>
        private int m_iNormalGameTick = 9;
        /// <summary>
        /// Stop spacing for free game spins. STOPROLL_FREEGAME multiplies it by half the column
        /// index, so reels 0, 2 and 4 stop on frames 0, 15 and 30.
        /// </summary>
        private int m_iFreeGameTick = 15;
        /// <summary>
        /// Frames spent in WAITROLLING before the reels begin stopping on their own; Play during
        /// that wait stops them sooner.
        /// </summary>
        private int m_iSlotRollTime = 30;
        /// <summary>
        /// Extra frames a reel keeps spinning in EXPECT before it stops with the expect state.
        /// </summary>
        private int m_iSlotExpectRollTime = 60;
        /// <summary>
        /// Stop spacing chosen by PlayRoll or NorGame. It is 0 in turbo, where WAITROLLING stops
        /// every reel at once instead.
        /// </summary>
        private int StopTick = 0;
        /// <summary>
        /// Index of the next reel to stop. It steps by 1 in normal rounds and by 2 in free game
        /// spins, which turn only reels 0, 2 and 4.
        /// </summary>
        private int m_iStopColumn = 0; //Check顯示到哪一輪
        /// <summary>
        /// Frame counter shared by whichever step is active. Each step change resets it to 0, and
        /// every step threshold is a frame count, not seconds.
        /// </summary>
        private int m_iTimer = 0;
        /// <summary>
        /// Counts reel-finished callbacks. It resets when it reaches 3 in free game, or the reel
        /// count otherwise.
        /// </summary>
        private int m_iGetSlotRunEndCount = 0;
        /// <summary>
        /// Set by the m_GameData callback. In a normal round PLAYROLL does not hand off to SetData
        /// until this is true; it stays set through the free spins until ResetValue.
        /// </summary>
        private bool m_bReceiveData = false;
        private long m_betMoney = 0;                        // 這局下注金額
        /// <summary>
        /// Summed from ShowScoreAnim callbacks, and compared with the server's score in
        /// onRunScoreEnd.
        /// </summary>
        private int m_TotalScore = 0;                       // 這局贏分，實際Client端計算
        /// <summary>
        /// Round 1 is the paid spin and each free game spin adds one, so m_GameRound - 1 is the
        /// number of free spins played.
        /// </summary>
        private int m_GameRound = 0;                        // 目前遊戲輪數
        /// <summary>
        /// Raised when a bonus appears, either during EXPECT or in CheckWinState, and used to pick
        /// the bonus icon data.
        /// </summary>
        private int m_BonusRound = 0;                       // 目前Bonus輪數
        private int m_FreeGameNum = 0;                      // Server傳來的Freegame輪數
        /// <summary>
        /// 0 means no expectation. EXPECT has branches for 1 to 4 and for 88 to 96, each with its
        /// own reel stop timing.
        /// </summary>
        private int m_SlotExpectState = 0;                  // Server傳來的Expect狀態
        /// <summary>
        /// Icon targets for 15 cells in row-major order: index i is reel i % 5, row i / 5. The
        /// whole list also goes to m_LineMgr.
        /// </summary>
        List<int> m_ThisRoundBarData = new List<int>();     // Server傳來的停輪跟得獎線結果

        // For loop
        private int SetIndex_I = 0;
        /// <summary>
        /// Separate loop index for the reel ticks in Update. Most methods reuse SetIndex_I as their
        /// loop counter, so any of them running during this loop would otherwise move its position.
        /// </summary>
        private int SetIndex_Bar = 0;

        //UpdateDeltaTime
        private long m_CurUpdateTm = 0;
        /// <summary>
        /// Timestamps in 100 ns ticks, used only to pace Update in offline mode.
        /// </summary>
        private long m_LastUpdateTm = 0;
        private long m_UpdateDeltaTm = 0;

        /// <summary>
        /// Comma-separated dump of the last server payload, attached to the wrong-score log in
        /// onRunScoreEnd.
        /// </summary>
        string DebugStr = string.Empty;

        /// <summary>
        /// Scenario chosen by the OnGUI buttons and passed to m_DataCreate.Create for offline
        /// spins.
        /// </summary>
        private int TestMode = 1;

        // Use this for initialization
        private void Start()
        {
            // Each reel reports the end of its run to SlotRunEnd_Check, which counts the reports
            // to know when the reels have all stopped.
            SetIndex_I = 0;
            while (SetIndex_I < m_SlotBar.Length)
            {
                m_SlotBar[SetIndex_I].m_CallBack = SlotRunEnd_Check;
                SetIndex_I++;
            }

            // Wires each manager's completion callback back into this class. The step machine
            // needs these to leave STANDBY, so they must be set before any round starts.
            m_GameData.m_CallBack = ReceiveAnalyzeData;
            m_LineMgr.m_CallBack = LineAndIconAnimOver;
            m_TranMaskAnim.m_CallBack = TransMaskOver;
            m_LuckyWheel.m_CallBack = LuckyWheelPlayOver;
            m_ChillyGameMgr.m_CallBack = ChillyGameOver;
            m_ShowScoreAnim.m_CallBack = AddScoreToCtrl;
            m_WinShow.Init(m_GameControl.transform);
        }

        // Update is called once per frame
        private void Update()
        {
            // Limits offline frames to one per 300000 ticks (30 ms). A frame that took 100000
            // ticks (10 ms) sleeps (300000 - 100000) / 10000 = 20 ms. The timestamp is taken after
            // sleeping, so the sleep itself is not counted in the next delta.
            if (m_IsOfflineMode)
            {
                m_CurUpdateTm = DateTime.UtcNow.Ticks;
                m_UpdateDeltaTm = m_CurUpdateTm - m_LastUpdateTm;
                if (m_UpdateDeltaTm < 300000L)
                    Thread.Sleep((int)((300000L - m_UpdateDeltaTm) / 10000L));
                m_LastUpdateTm = DateTime.UtcNow.Ticks;
            }

            if (!m_isInMachine)
                return;

            // Managers are ticked every frame while in the machine, even when no round is playing,
            // so their animations and callbacks run apart from m_bIsPlaying.
            SetIndex_Bar = 0;
            while (SetIndex_Bar < m_SlotBar.Length)
            {
                m_SlotBar[SetIndex_Bar].tick();
                SetIndex_Bar++;
            }
            m_BG_TopData.tick();
            m_TranMaskAnim.tick();
            m_LuckyWheel.tick();
            m_ChillyGameMgr.tick();
            m_LineMgr.tick();
            m_ShowScoreAnim.tick();
            m_SoundMgr.tick();

            if (m_bIsPlaying)
            {
                switch (m_eGameStep)
                {
                    case enumIGameStep.STANDBY:
                        break;
                    // Starts the reels on a frame schedule, then calls SetData, which moves to
                    // WAITROLLING. The hand-off is an else-if after the start frames, so a late
                    // server reply simply keeps this step waiting past frame 15.
                    case enumIGameStep.PLAYROLL:
                        m_iTimer++;
                        // Turbo starts all five reels on the first frame instead of spacing them
                        // out.
                        if (m_IsTurbo && !m_bFreeGame)
                        {
                            if (m_iTimer == 1)
                            {
                                SetIndex_I = 0;
                                while (SetIndex_I < 5)     //原版是間隔0.3秒轉,現在不間隔
                                {
                                    m_SlotBar[SetIndex_I].SetRun();
                                    SetIndex_I++;
                                }
                            }
                            else if (m_iTimer >= 15 && m_bReceiveData) //LineScore是3秒，但就加2秒吧，畢竟Turbo
                            {
                                m_eGameStep = enumIGameStep.STANDBY;
                                m_iTimer = 0;
                                //參考FreeGame,收到回傳才開始跑結果
                                SetData();
                            }
                        }
                        else
                        {
                            // Normal round: reels 0 to 4 start three frames apart, on frames 1, 4,
                            // 7, 10 and 13.
                            if (!m_bFreeGame)
                            {
                                if (m_iTimer == 1)
                                {
                                    m_SlotBar[0].SetRun();
                                }
                                else if (m_iTimer == 4)
                                {
                                    m_SlotBar[1].SetRun();
                                }
                                else if (m_iTimer == 7)
                                {
                                    m_SlotBar[2].SetRun();
                                }
                                else if (m_iTimer == 10)
                                {
                                    m_SlotBar[3].SetRun();
                                }
                                else if (m_iTimer == 13)
                                {
                                    m_SlotBar[4].SetRun();
                                }
                                else if (m_iTimer >= 15 && m_bReceiveData) //LineScore是3秒，但就加2秒吧
                                {
                                    m_eGameStep = enumIGameStep.STANDBY;
                                    m_iTimer = 0;
                                    //參考FreeGame,收到回傳才開始跑結果
                                    SetData();
                                }
                            }
                            else
                            {
                                // Free game spins turn only reels 0, 2 and 4.
                                if (m_iTimer == 1)
                                {
                                    m_SlotBar[0].SetRun();
                                }
                                else if (m_iTimer == 4)
                                {
                                    m_SlotBar[2].SetRun();
                                }
                                else if (m_iTimer == 7)
                                {
                                    m_SlotBar[4].SetRun();
                                }
                                else if (m_iTimer >= 30)
                                {
                                    // Moves on at frame 30 without checking m_bReceiveData;
                                    // SetData reads each free round from m_GameData by
                                    // m_GameRound.
                                    m_eGameStep = enumIGameStep.STANDBY;
                                    m_iTimer = 0;
                                    //參考FreeGame,收到回傳才開始跑結果
                                    SetData();
                                }
                            }
                        }
                        break;
                    // The reels spin freely for m_iSlotRollTime frames. Then the Play button is
                    // disabled and stopping begins, through the same branches onClickPlayGame
                    // takes when the player stops early.
                    case enumIGameStep.WAITROLLING:
                        m_iTimer++;
                        if (m_iTimer == m_iSlotRollTime)
                        {
                            m_GameControl.setBtnPlayEnabled(false);
                            m_iStopColumn = 0;
                            m_iTimer = 0;
                            if (!m_bFreeGame)
                            {
                                // Turbo stops every reel in the same frame, then waits in STANDBY
                                // until SlotRunEnd_Check has counted all of them.
                                if (m_IsTurbo)
                                {
                                    m_eGameStep = enumIGameStep.STANDBY;
                                    //高速停輪
                                    SetIndex_I = 0;
                                    while (SetIndex_I < m_SlotBar.Length)
                                    {
                                        m_SlotBar[SetIndex_I].SetStop(0);
                                        SetIndex_I++;
                                    }
                                }
                                else
                                {
                                    m_eGameStep = enumIGameStep.STOPROLL_N;
                                }
                            }
                            else
                            {
                                m_eGameStep = enumIGameStep.STOPROLL_FREEGAME;
                            }
                        }
                        break;
                    // Stops reel m_iStopColumn when the timer reaches m_iStopColumn * StopTick;
                    // with StopTick 9 the stops fall on frames 0, 9, 18, 27 and 36. The timer is
                    // raised after the check, so reel 0 stops on this step's first frame.
                    case enumIGameStep.STOPROLL_N:
                        if (m_iTimer == (m_iStopColumn * StopTick))
                        {
                            m_SlotBar[m_iStopColumn].SetStop(0);
                            m_iStopColumn++;

                            // Once reels 0 and 1 have stopped, a nonzero expect state hands the
                            // rest to EXPECT with a fresh timer. Returning skips the increment
                            // below, so EXPECT's own increment makes its first frame 1.
                            if (m_iStopColumn == 2 && m_SlotExpectState != 0)
                            {
                                m_iTimer = 0;
                                m_eGameStep = enumIGameStep.EXPECT;
                                return;
                            }
                            else if (m_iStopColumn >= 5)
                            {
                                m_iTimer = 0;
                                m_eGameStep = enumIGameStep.STANDBY;
                                return;
                            }
                        }
                        m_iTimer++;
                        break;
                    // Same scheme on reels 0, 2 and 4, using half the column index: with StopTick
                    // 15, 0 * 0.5 * 15 = 0, 2 * 0.5 * 15 = 15 and 4 * 0.5 * 15 = 30, compared as
                    // float. After reel 0, m_iStopColumn is 2, where a nonzero expect state turns
                    // to EXPECT. After reel 4 it becomes 6, which ends the step.
                    case enumIGameStep.STOPROLL_FREEGAME:
                        if (m_iTimer == (m_iStopColumn * 0.5f * StopTick))
                        {
                            m_SlotBar[m_iStopColumn].SetStop(0);
                            m_iStopColumn += 2;

                            if (m_iStopColumn == 2 && m_SlotExpectState != 0)
                            {
                                m_iTimer = 0;
                                m_eGameStep = enumIGameStep.EXPECT;
                                return;
                            }
                            else if (m_iStopColumn >= 5)
                            {
                                m_iTimer = 0;
                                m_eGameStep = enumIGameStep.STANDBY;
                                return;
                            }
                        }
                        m_iTimer++;
                        break;
                    // Handles the slow stops while a bonus may land. Each branch fires on an exact
                    // frame match, and the timer is not reset between reels, so later columns'
                    // thresholds count from entry into EXPECT.
                    case enumIGameStep.EXPECT:
                        m_iTimer++;
                        if (m_iStopColumn == 2)
                        {
                            // States 1 and 2: at frame 15 reel 1 shows the bonus and reel 2 starts
                            // its frame animation; reel 2 then spins until frame 60 and stops with
                            // the expect state.
                            if (m_SlotExpectState == 1 || m_SlotExpectState == 2)
                            {
                                if (m_iTimer == 15)
                                {
                                    m_BonusRound += 1;
                                    m_SlotBar[1].SetBonusFrameAnim(true, "Bonus_Get");
                                    m_SlotBar[2].StartBarFrameAnim();
                                    m_SoundMgr.PlaySound(SoundMgr.eSoundDefine.Bonus_Appear);
                                }
                                else if (m_iTimer == m_iSlotExpectRollTime)
                                {
                                    m_SlotBar[m_iStopColumn].SetStop(m_SlotExpectState);
                                    m_iStopColumn++;
                                }
                            }
                            else if (m_SlotExpectState == 3 || m_SlotExpectState == 4)
                            {
                                // States 3 and 4 stop reel 2 after the normal spacing, with no
                                // bonus effect. With state 4 and StopTick 9, reel 2 stops at frame
                                // 9, reels 1 and 2 show the bonus at frame 24, and reel 3 stops at
                                // frame 69.
                                if (m_iTimer == StopTick)
                                {
                                    m_SlotBar[m_iStopColumn].SetStop(0);
                                    m_iStopColumn ++;
                                }
                            }
                            else if (m_SlotExpectState >= 88 && m_SlotExpectState <= 96)
                            {
                                // States 88 to 96 stop reel 2 plainly and jump to column 4, which
                                // fits the 0, 2, 4 reel pattern; the column 4 branch then handles
                                // reel 4.
                                if (m_iTimer == StopTick)
                                {
                                    m_SlotBar[m_iStopColumn].SetStop(0);
                                    m_iStopColumn += 2;
                                }
                            }
                        }
                        else if (m_iStopColumn == 3)
                        {
                            // Thresholds here are still counted from entry into EXPECT, because
                            // the timer keeps running after reel 2 stops.
                            if (m_SlotExpectState == 1 || m_SlotExpectState == 4)
                            {
                                if (m_iTimer == StopTick + 15)
                                {
                                    m_BonusRound += 1;
                                    m_SlotBar[1].SetBonusFrameAnim(true, "Bonus_Get");
                                    m_SlotBar[2].SetBonusFrameAnim(true, "Bonus_Get");
                                    m_SlotBar[3].StartBarFrameAnim();
                                    m_SoundMgr.PlaySound(SoundMgr.eSoundDefine.Bonus_Appear);
                                }
                                else if (m_iTimer == m_iSlotExpectRollTime + StopTick)
                                {
                                    m_SlotBar[m_iStopColumn].SetStop(m_SlotExpectState);
                                    m_iStopColumn++;
                                    // Normal rounds hand the last reel to STOPROLL_EXPECT; free
                                    // game spins go to STANDBY and wait for the reel callbacks.
                                    if (!m_bFreeGame)
                                        m_eGameStep = enumIGameStep.STOPROLL_EXPECT;
                                    else
                                        m_eGameStep = enumIGameStep.STANDBY;
                                    m_iTimer = 0;
                                }
                            }
                            else if (m_SlotExpectState == 2)
                            {
                                // State 2 animates reel 3 at frame 75 and stops it at frame 120,
                                // twice the expect roll time, without adding a bonus round here.
                                if (m_iTimer == m_iSlotExpectRollTime + 15)
                                {
                                    m_SlotBar[3].StartBarFrameAnim();
                                }
                                else if (m_iTimer == m_iSlotExpectRollTime * 2)
                                {
                                    m_SlotBar[m_iStopColumn].SetStop(m_SlotExpectState);
                                    m_iStopColumn++;
                                    if (!m_bFreeGame)
                                        m_eGameStep = enumIGameStep.STOPROLL_EXPECT;
                                    else
                                        m_eGameStep = enumIGameStep.STANDBY;
                                    m_iTimer = 0;
                                }
                            }
                            else if (m_SlotExpectState == 3)
                            {
                                if (m_iTimer == StopTick + 15)
                                {
                                    m_BonusRound += 1;
                                    m_SlotBar[2].SetBonusFrameAnim(true, "Bonus_Get");
                                    m_SlotBar[3].StartBarFrameAnim();
                                    m_SoundMgr.PlaySound(SoundMgr.eSoundDefine.Bonus_Appear);
                                }
                                else if (m_iTimer == m_iSlotExpectRollTime + StopTick)
                                {
                                    m_SlotBar[m_iStopColumn].SetStop(m_SlotExpectState);
                                    m_iStopColumn++;
                                    if (!m_bFreeGame)
                                        m_eGameStep = enumIGameStep.STOPROLL_EXPECT;
                                    else
                                        m_eGameStep = enumIGameStep.STANDBY;
                                    m_iTimer = 0;
                                }
                            }
                        }
                        else if (m_iStopColumn == 4)
                        {
                            // At StopTick + 15 reels 0 and 2 show the bonus and reel 4 animates.
                            // At 60 + StopTick reel 4 stops and the column passes 4.
                            if (m_SlotExpectState >= 88 && m_SlotExpectState <= 96)
                            {
                                if (m_iTimer == StopTick + 15)
                                {
                                    m_BonusRound += 1;
                                    m_SlotBar[0].SetBonusFrameAnim(true, "Bonus_Get");
                                    m_SlotBar[2].SetBonusFrameAnim(true, "Bonus_Get");
                                    m_SlotBar[4].StartBarFrameAnim();
                                    m_SoundMgr.PlaySound(SoundMgr.eSoundDefine.Bonus_Appear);
                                }
                                else if (m_iTimer == m_iSlotExpectRollTime + StopTick)
                                {
                                    m_SlotBar[m_iStopColumn].SetStop(m_SlotExpectState);
                                    m_iStopColumn += 2;
                                    if (!m_bFreeGame)
                                        m_eGameStep = enumIGameStep.STOPROLL_EXPECT;
                                    else
                                        m_eGameStep = enumIGameStep.STANDBY;
                                    m_iTimer = 0;
                                }
                            }
                        }
                        break;
                    // Stops the last reel StopTick frames after EXPECT handed over, using the
                    // expect state, then waits in STANDBY for SlotRunEnd_Check.
                    case enumIGameStep.STOPROLL_EXPECT:
                        m_iTimer++;
                        if (m_iTimer == StopTick)
                        {
                            m_SlotBar[m_iStopColumn].SetStop(m_SlotExpectState);
                            m_iStopColumn++;
                            m_eGameStep = enumIGameStep.STANDBY;
                            m_iTimer = 0;
                        }
                        break;
                    // Entered from SlotRunEnd_Check. At frame 30, a round with a bonus plays the
                    // burst on reel 2 plus reels 1 and 3 (normal) or 0 and 4 (free game), and
                    // holds until frame 75; otherwise it goes to CheckWinState at once.
                    case enumIGameStep.CHECKAWARD_DELAY:
                        m_iTimer++;
                        if (m_iTimer == 30)
                        {
                            if (m_GameData.GetThisRoundBonusState(m_GameRound))
                            {
                                m_SoundMgr.PlaySound(SoundMgr.eSoundDefine.Bonus_GetReward);
                                m_SlotBar[2].SetBonusFrameAnim(true, "Bonus_Boom");
                                if (!m_bFreeGame)
                                {
                                    m_SlotBar[1].SetBonusFrameAnim(true, "Bonus_Boom");
                                    m_SlotBar[3].SetBonusFrameAnim(true, "Bonus_Boom");
                                }
                                else
                                {
                                    m_SlotBar[0].SetBonusFrameAnim(true, "Bonus_Boom");
                                    m_SlotBar[4].SetBonusFrameAnim(true, "Bonus_Boom");
                                }
                            }
                            else
                            {
                                m_eGameStep = enumIGameStep.STANDBY;
                                m_iTimer = 0;
                                CheckWinState();
                            }
                        }
                        else if (m_iTimer == 75)
                        {
                            m_eGameStep = enumIGameStep.STANDBY;
                            m_iTimer = 0;
                            CheckWinState();
                        }
                        break;
                    // Free game only, after the win lines have shown: a 15-frame pause, then
                    // either the next free spin or the transition back to normal. With
                    // m_FreeGameNum 10, round 11 gives 10 < 10, false, which ends the free game.
                    case enumIGameStep.LINESCORE_DELAY:
                        m_iTimer++;
                        if (m_iTimer == 15)
                        {
                            m_iTimer = 0;
                            if ((m_GameRound - 1) < m_FreeGameNum)
                            {
                                m_eGameStep = enumIGameStep.STANDBY;
                                m_BG_TopData.AddFreeGameNum(-1);
                                FreeGameStartRolling();
                            }
                            else
                            {
                                m_eGameStep = enumIGameStep.STANDBY;
                                m_SoundMgr.StopMusic(SoundMgr.eMusicDefine.BonusMusic, true);
                                m_TranMaskAnim.StartTransInAnim("BacktoNormal");
                            }
                        }
                        break;
                }
            }
        }


        /// <summary>
        /// Records the round in the history panel with the bonus flag, the bet and the client-side
        /// score.
        /// </summary>
        private void updateHistoricalData()
        {
            //changmoney
            m_GameControl.m_HistoricalInfo.updateHistoricalData(
                m_bBonus,
                m_betMoney,
                m_TotalScore,
                1);
        }

        #region 讀取遊戲資料
        // Client資料
        public void InitMainGame(ByteArray data, bool _isOffline)
        {
            // Enters the machine: sets the mode, clears round state and every overlay, and resets
            // the reel backgrounds to the normal look, since ResetValue has cleared m_bFreeGame.
            // It then lays out the opening icons.
            m_IsOfflineMode = _isOffline;
            m_isInMachine = true;

            m_SoundMgr.SetIsOffline(_isOffline);

            this.ResetValue();
            m_SlotGame.alpha = 1f;
            m_LineMgr.ResetValue();
            m_TranMaskAnim.ResetValue();
            m_WinShow.SetVisible(false);
            m_LuckyWheel.ActiveLuckyWheel(false, 0);
            m_ChillyGameMgr.ChillyGameActive(false);
            m_BG_TopData.SetGameBackGround(false);

            // initial history data
            m_GameControl.m_HistoricalInfo.init();
            // icon's Bg
            SetIndex_I = 0;
            while (SetIndex_I < 5)
            {
                m_SlotBar[SetIndex_I].SetIconBg(m_bFreeGame);
                SetIndex_I++;
            }

            if (!m_IsOfflineMode)
            {
                // Online, the icon count comes from ByteArray.readInt(data, 2), and the bytes read
                // after it fill the reels three at a time. Byte i goes to reel i / 3, row i % 3,
                // so byte 8 lands on reel 2, row 2. This is column-major, unlike the row-major
                // order SetData uses.
                int size = ByteArray.readInt(data, 2);

                SetIndex_I = 0;
                while (SetIndex_I < m_SlotBar.Length)
                {
                    m_SlotBar[SetIndex_I].Init(SetIndex_I + 1);
                    SetIndex_I++;
                }

                SetIndex_I = 0;
                while (SetIndex_I < size)
                {
                    m_SlotBar[SetIndex_I / 3].SetIcon(SetIndex_I % 3, data.readUnsignedByte());
                    SetIndex_I++;
                }
            }
            else
            {
                SetIndex_I = 0;
                while (SetIndex_I < m_SlotBar.Length)
                {
                    m_SlotBar[SetIndex_I].Init(SetIndex_I + 1);
                    SetIndex_I++;
                }
                //顯示沒有IconFrameAnim的效果
                SetIndex_I = 0;
                while (SetIndex_I < 15)
                {
                    // Offline, each of the 15 cells gets a random icon at reel i % 5, row i / 5.
                    m_SlotBar[SetIndex_I % 5].setIconRandom(SetIndex_I % 5, (SetIndex_I - (SetIndex_I % 5)) / 5);
                    SetIndex_I++;
                }
            }
            m_SoundMgr.PlayMusic(SoundMgr.eMusicDefine.BG_Music, 0, true);
        }

        // Server資料
        public void RcvGameDataStart(byte[] _data)
        {
            // Builds DebugStr from every byte, adding " > " after byte 18, so a score mismatch can
            // be logged with the raw payload. It then hands the data and the current total bet to
            // m_GameData.
            DebugStr = string.Empty;
            SetIndex_I = 0;
            while (SetIndex_I < _data.Length)
            {
                DebugStr += (_data[SetIndex_I] + ",");

                if (SetIndex_I == 18)
                {
                    DebugStr += " > ";
                }
                SetIndex_I++;
            }

            m_GameData.ReceiveAllGameData(_data, m_GameControl.totalBetValue);
        }

        public bool recvHistoricalData(ref byte[] data)
        {
            // Forwards the history payload; the result is always true.
            m_GameControl.m_HistoricalInfo.recvHistoricalData(ref data);

            return true;
        }

        private void ReceiveAnalyzeData()
        {
            // Callback from m_GameData that releases PLAYROLL's wait in normal rounds.
            m_bReceiveData = true;
        }
        #endregion

        #region 轉輪相關程式
        public void SetData()
        {
            // Loads one round's result and moves to WAITROLLING; PLAYROLL calls it once the reels
            // are spinning.
            m_GameRound++;
            // Only on the paid spin: the Play button becomes a Stop button so onClickPlayGame can
            // cut WAITROLLING short, and the free round count is fixed for the whole sequence.
            if (m_GameRound == 1)
            {
                m_GameControl.setBtnPlayEnabled(true);
                m_GameControl.setBtnPlayPic(BtnPlayType.BtnPlayType_Stop);
                m_FreeGameNum = m_GameData.GetFreeGameRoundCount();
            }
            //Client端收到SlotData，同意請求開始轉輪
            m_ThisRoundBarData = m_GameData.GetThisRoundIconData(m_GameRound);
            m_LineMgr.SetGameData(m_ThisRoundBarData);
            m_SlotExpectState = m_GameData.GetThisRoundExpectState(m_GameRound);
            SetIndex_I = 0;
            while (SetIndex_I < 15)
            {
                // Sends each cell's target in row-major order: i = 8 goes to reel 3, row (8 - 3) /
                // 5 = 1.
                m_SlotBar[SetIndex_I % 5].SetTarget((SetIndex_I - (SetIndex_I % 5)) / 5, m_ThisRoundBarData[SetIndex_I]);
                SetIndex_I++;
            }

            m_eGameStep = enumIGameStep.WAITROLLING;
        }

        public void onClickPlayGame()
        {
            // From STANDBY this starts a round, and from WAITROLLING it stops the reels early; any
            // other step ignores the click.
            if (m_eGameStep == enumIGameStep.STANDBY)
            {
                if (!m_IsOfflineMode)
                {
                    // Online play needs the full bet in the lobby balance; otherwise a system
                    // message is shown and nothing else changes.
                    if (Lobby.BasicInfo.Money < m_GameControl.totalBetValue)
                    {
                        UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(32), null, null);
                        return;
                    }
                }

                // ResetValue clears m_betMoney and the round counters, so the bet is read again
                // below. Bet and Exit stay disabled until onRunScoreEnd, and Play until SetData or
                // onRunScoreEnd enables it.
                this.ResetValue();
                m_LineMgr.SetBigWildAnim(false);
                m_LineMgr.ResetValue();
                m_WinShow.FadeOut(5);

                m_GameControl.setBtnBetEnabled(false);
                m_GameControl.setBtnExitEnabled(false);
                m_GameControl.setBtnPlayEnabled(false);
                m_betMoney = m_GameControl.totalBetValue;           // 押住左右鍵會有Bug?
                m_ShowScoreAnim.SetTotalBetMoney(m_betMoney);

                m_IsTurbo = m_GameControl.IsTurbo();

                // changmoney
                m_GameControl.m_HistoricalInfo._bPlaying = true;

                if (!m_IsOfflineMode)
                {
                    // The request carries the bet in units of 100, so a bet of 500 is sent as 5.
                    // UseDockCard receives the array by reference before it is sent, and the
                    // balance is lowered locally before any reply.
                    byte[] bytData = new byte[] { 20, (byte)(m_betMoney / 100) };
                    Lobby.ItemPanel.UseDockCard(ref bytData);
                    GameNetworkMgr.Current.reqTrans(bytData);
                    Lobby.BasicInfo.Money -= m_betMoney;

                    PlayRoll();
                }
                else
                {
                    // Offline spins build their own data instead of asking the server.
                    NorGame();
                }
            }
            else if (m_eGameStep == enumIGameStep.WAITROLLING)
            {
                // Early stop through the same branches WAITROLLING takes when its timer runs out.
                if (m_bFreeGame)
                {
                    m_eGameStep = enumIGameStep.STOPROLL_FREEGAME;
                }
                else
                {
                    if (m_IsTurbo)
                    {
                        m_eGameStep = enumIGameStep.STANDBY;
                        //高速停輪
                        SetIndex_I = 0;
                        while (SetIndex_I < m_SlotBar.Length)
                        {
                            m_SlotBar[SetIndex_I].SetStop(0);
                            SetIndex_I++;
                        }
                    }
                    else
                    {
                        m_eGameStep = enumIGameStep.STOPROLL_N;
                    }
                }

                m_iTimer = 0;
                m_GameControl.setBtnPlayEnabled(false);
                m_iStopColumn = 0;
            }
        }

        public void PlayRoll()
        {
            // Only sets the stop spacing and enters PLAYROLL; the reels start from the PLAYROLL
            // frames in Update.
            m_bIsPlaying = true;

            //滾動每個slot的時間間隔
            if (m_bFreeGame)
            {
                StopTick = m_iFreeGameTick;
            }
            else
            {
                if (m_IsTurbo)
                {
                    StopTick = 0;// 同時停輪
                }
                else
                {
                    StopTick = m_iNormalGameTick;
                }
            }

            SetIndex_I = 0;
            //先轉動三個slot，先每個slot都轉

            m_eGameStep = enumIGameStep.PLAYROLL;
        }

        private void SlotRunEnd_Check()
        {
            // Called by each reel when it finishes. Free game spins wait for 3 reels, and normal
            // rounds for all of them.
            m_iGetSlotRunEndCount++;

            if (m_bFreeGame)
            {
                // Free game spins always pass through CHECKAWARD_DELAY, win or not, because the
                // next free spin is started later in that chain.
                if (m_iGetSlotRunEndCount == 3)
                {
                    m_iGetSlotRunEndCount = 0;
                    m_eGameStep = enumIGameStep.CHECKAWARD_DELAY;
                    return;
                }
            }
            if (!m_bFreeGame)
            {
                if (m_iGetSlotRunEndCount == m_SlotBar.Length)
                {
                    m_iGetSlotRunEndCount = 0;
                    // A normal round with no line and no bonus skips the award delay, clears the
                    // reel bonus effects and ends at CheckGameOver.
                    if (m_GameData.GetThisRoundLineDataCount(m_GameRound) > 0 || m_GameData.GetThisRoundBonusState(m_GameRound))
                    {
                        m_eGameStep = enumIGameStep.CHECKAWARD_DELAY;
                    }
                    else
                    {
                        SetIndex_I = 0;
                        while (SetIndex_I < m_SlotBar.Length)
                        {
                            m_SlotBar[SetIndex_I].SetBonusFrameAnim(false);
                            SetIndex_I++;
                        }
                        CheckGameOver();
                    }
                }
            }
        }

        //收到CheckAward後進入此程式，Check有沒有Bonus 沒有才CheckWinLine
        private void CheckWinState()
        {
            // Clears the reel bonus frames and handles a bonus before any lines; without a bonus
            // it goes on to CheckBigWildState.
            SetIndex_I = 0;
            while (SetIndex_I < m_SlotBar.Length)
            {
                m_SlotBar[SetIndex_I].SetBonusFrameAnim(false);
                SetIndex_I++;
            }

            if (m_GameData.GetThisRoundBonusState(m_GameRound))
            {
                if (!m_bFreeGame)
                {
                    // Counts the bonus round only when EXPECT has not: there is no expect state,
                    // or turbo is on, and turbo never enters EXPECT.
                    if (m_SlotExpectState == 0 || m_IsTurbo)
                        m_BonusRound += 1;
                    m_iTimer = 0;
                    m_LineMgr.BonusIconAnim(true, true, m_GameData.GetThisBonusIconData(m_BonusRound));
                }
                else
                {
                    if (m_SlotExpectState == 0)
                        m_BonusRound += 1;
                    // In free game, each bonus adds 5 to the displayed free spins.
                    m_BG_TopData.AddFreeGameNum(5);
                    m_LineMgr.BonusIconAnim(true, false, m_GameData.GetThisBonusIconData(m_BonusRound));
                }
            }
            else
            {
                CheckBigWildState();
            }
        }

        private void AddScoreToCtrl(int _Score)
        {
            // Callback from ShowScoreAnim; each award adds to both the client total and the
            // control panel's score.
            m_TotalScore += _Score;
            m_GameControl.scoreValue += _Score;
        }

        private void CheckBigWildState()
        {
            // With winning lines and a big wild, only the big wild animation starts here; the
            // "BigWild" state in LineAndIconAnimOver later leads on to CheckNormalWinState.
            if (m_GameData.GetThisRoundLineDataCount(m_GameRound) > 0)
            {
                if (m_GameData.GetThisRoundBigWildState(m_GameRound))
                {
                    m_LineMgr.SetBigWildAnim(true);
                }
                else
                {
                    CheckNormalWinState();
                }
            }
            else
            {
                CheckNormalWinState();
            }
        }

        private void CheckNormalWinState()
        {
            // Shows the lines and scores when there are any; otherwise it ends the normal round or
            // moves the free game on.
            if (m_GameData.GetThisRoundLineDataCount(m_GameRound) > 0)
            {
                m_LineMgr.SetWinLineAndIcon(true, m_bFreeGame, 
                    m_GameData.GetThisRoundLineData(m_GameRound),
                    m_GameData.GetThisRoundWinIconListALL(m_GameRound),
                    m_GameData.GetThisRoundScoreMoney(m_GameRound),
                    m_GameRound);
            }
            else
            {
                // Turns off a big wild for this round's state; round 1 is excluded.
                if (m_GameRound != 1 && m_GameData.GetThisRoundBigWildState(m_GameRound))
                {
                    m_LineMgr.SetBigWildAnim(false);
                }

                if (!m_bFreeGame)
                {
                    CheckGameOver();
                }
                else
                {
                    // Continues while free spins remain, the same rule LINESCORE_DELAY uses.
                    if (m_GameRound - 1 < m_FreeGameNum)
                    {
                        //FreeGame開始第二次Rolling
                        m_BG_TopData.AddFreeGameNum(-1);
                        FreeGameStartRolling();
                    }
                    else
                    {
                        //FreeGame全部轉完，回到原本的模式
                        m_SoundMgr.StopMusic(SoundMgr.eMusicDefine.BonusMusic, true);
                        m_TranMaskAnim.StartTransInAnim("BacktoNormal");
                    }
                }
            }
        }

        private void CheckGameOver()
        {
            // Stores the history, starts the score run and, for a positive total, shows the win
            // text. The round is not finished until onRunScoreEnd.
            updateHistoricalData();

            m_GameControl.RunScoreAfterFlash(false);
            if (m_TotalScore > 0)
            {
                if (BigWinType.BigWin == m_GameControl.m_eBigWinType)
                {
                    m_SoundMgr.PlaySound(SoundMgr.eSoundDefine.Num_Run);
                }
                m_WinShow.FadeIn(5, m_TotalScore, m_GameControl.m_eBigWinType);
            }
        }

        //九龍珍寶專用
        //get score end
        public void onRunScoreEnd()
        {
            // Online, it sends the closing request and takes the balance from server data. A
            // mismatch between the client total and the server score is logged with DebugStr.
            if (!m_IsOfflineMode)
            {
                byte[] bytData = new byte[] { 23 };
                GameNetworkMgr.Current.reqTrans(bytData);

                Lobby.BasicInfo.Money = m_GameData.GetPlayerMoney_Server();
                if (m_TotalScore != m_GameData.GetGameScore_Server())
                {
                    ErrorReport.SendDebugLog("Game48 WrongScore ,PlayName:" + System.Uri.EscapeDataString(Lobby.BasicInfo.playerName) + "",
                        "MachineNumber: " + m_GameControl.machineNo,
                        "Client Win: " + m_TotalScore.ToString() + ", Server Win: " + m_GameData.GetGameScore_Server() + ", Player Total Movey Server: " + m_GameData.GetPlayerMoney_Server() + ", Bet: "+ m_betMoney.ToString() + ", IsUnlimitBet: " + GameFramework.isUnlimitBet +",Data: " + DebugStr, null);
                }
            }
            m_bIsPlaying = false;

            m_eGameStep = enumIGameStep.STANDBY;
            m_GameControl.setBtnPlayEnabled(true);
            m_GameControl.setBtnPlayPic(BtnPlayType.BtnPlayType_Spin);
            m_GameControl.setBtnBetEnabled(true);
            m_GameControl.setBtnExitEnabled(true);

            // Autobet starts the next round straight away; the step is already STANDBY here.
            if (m_GameControl.IsAutoBet(true))
                this.onClickPlayGame();
        }

        private void LineAndIconAnimOver(string _state)
        {
            // Completion states from m_LineMgr. "LineShow" ends a normal round; in free game it
            // removes the big wild and waits in LINESCORE_DELAY.
            if (_state == "LineShow")
            {
                if (!m_bFreeGame)
                {
                    CheckGameOver();
                }
                else
                {
                    //Check右方有沒有BigWild，有的話拿掉
                    if (m_GameData.GetThisRoundBigWildState(m_GameRound))
                    {
                        m_LineMgr.SetBigWildAnim(false);
                    }
                    m_eGameStep = enumIGameStep.LINESCORE_DELAY;
                }
            }
            else if (_state == "LuckyIcon")
            {
                // Lucky wheel bonus: stops the bonus music and starts the "LuckyWheel" transition.
                m_LineMgr.BonusIconAnim(false, true);

                // 停止背景音樂
                m_SoundMgr.StopMusic(SoundMgr.eMusicDefine.BonusMusic, true);
                m_TranMaskAnim.StartTransInAnim("LuckyWheel");
            }
            else if (_state == "FreeIcon")
            {
                // Free spin bonus: continues with the usual big wild and line checks.
                m_LineMgr.BonusIconAnim(false, true);
                CheckBigWildState();
            }
            else if (_state == "BigWild")
            {
                CheckNormalWinState();
            }
        }

        private void TransMaskOver(string _State)
        {
            // Stages reported by m_TranMaskAnim. Entering the wheel hides the slot board, marks
            // the round as a bonus for history, and loads the wheel with the award from
            // m_GameData.
            if (_State == "IntoLuckyWheel_Start")
            {
                m_SlotGame.alpha = 0f;
                m_bBonus = true;
                m_LuckyWheel.ActiveLuckyWheel(true, m_GameData.GetLuckyWheelAward());
            }
            else if (_State == "IntoLuckyWheel_End")
            {
                m_LuckyWheel.StartLuckyWheel();
            }
            else if (_State == "GoOutLuckyWheel_Start")
            {
                m_LuckyWheel.ActiveLuckyWheel(false, 0);
                // Leaving the wheel sets up the mode chosen in LuckyWheelPlayOver. Free game shows
                // 10 spins and its scene, chilly game its own scene, and any other award returns
                // to the slot board.
                if (m_bFreeGame && !m_bChillyGame)
                {
                    m_LineMgr.SetBroWildAnim(true, true);
                    m_BG_TopData.SetFreeGameNum(10);
                    FreeGameSceneSetting(true);
                    m_SoundMgr.PlayMusic(SoundMgr.eMusicDefine.FreeGameMusic, 0, true);
                    m_SlotGame.alpha = 1f;
                }
                else if (!m_bFreeGame && m_bChillyGame)
                {
                    ChillyGameSceneSetting(true);
                }
                else
                {
                    m_SlotGame.alpha = 1f;
                    m_SoundMgr.PlayMusic(SoundMgr.eMusicDefine.BG_Music, 0, true);
                }
            }
            else if (_State == "GoOutLuckyWheel_End")
            {
                // When the exit transition ends, free game uses one displayed spin and starts
                // rolling, and chilly game starts. Other awards go on to the paid spin's line
                // checks.
                if (m_bFreeGame && !m_bChillyGame)
                {
                    m_BG_TopData.AddFreeGameNum(-1);
                    FreeGameStartRolling();
                }
                else if (!m_bFreeGame && m_bChillyGame)
                {
                    ChillyGameStart();
                }
                else
                {
                    CheckBigWildState();
                }
            }
            else if (_State == "BacktoNormal_Setting")
            {
                // Leaving free game sets round 1, the paid spin, and puts its icons back on the
                // reels. "BacktoNormal_End" can then show that spin's wins before CheckGameOver.
                if (m_bFreeGame && !m_bChillyGame)
                {
                    m_bFreeGame = false;
                    m_LineMgr.SetBigWildAnim(false);
                    m_LineMgr.SetBroWildAnim(false, false);
                    FreeGameSceneSetting(false);
                    m_GameRound = 1;

                    //剛從FreeGame出來的畫面
                    m_ThisRoundBarData = m_GameData.GetThisRoundIconData(m_GameRound);
                    m_LineMgr.SetGameData(m_ThisRoundBarData);

                    SetIndex_I = 0;
                    while (SetIndex_I < 15)
                    {
                        m_SlotBar[SetIndex_I % 5].SetIcon((SetIndex_I - (SetIndex_I % 5)) / 5, m_ThisRoundBarData[SetIndex_I]);
                        SetIndex_I++;
                    }
                    m_SoundMgr.PlayMusic(SoundMgr.eMusicDefine.BG_Music, 0, true);
                }
                else if (!m_bFreeGame && m_bChillyGame)
                {
                    m_bChillyGame = false;
                    ChillyGameSceneSetting(m_bChillyGame);
                    m_SoundMgr.PlayMusic(SoundMgr.eMusicDefine.BG_Music, 0, true);
                    m_SlotGame.alpha = 1f;
                }
                else
                {
                }
            }
            else if (_State == "BacktoNormal_End")
            {
                CheckBigWildState();
            }
        }

        private void LuckyWheelPlayOver()
        {
            // Award 250 selects free game and 251 chilly game; anything else starts the "Non"
            // transition.
            if (m_GameData.GetLuckyWheelAward() == 250)  //FreeGame
            {
                m_bFreeGame = true;
                m_TranMaskAnim.StartTransInAnim("FreeGame");
            }
            else if (m_GameData.GetLuckyWheelAward() == 251)  //ChillyGame
            {
                m_bChillyGame = true;
                m_TranMaskAnim.StartTransInAnim("ChillyGame");
            }
            else
            {
                m_TranMaskAnim.StartTransInAnim("Non");
            }
        }

        private void ChillyGameSceneSetting(bool _isChillyGame)
        {
            // Starts the chilly game with its award from m_GameData and the round's bet.
            if (_isChillyGame)
            {
                m_ChillyGameMgr.ChillyGameActive(true);
                m_ChillyGameMgr.ChillyGameInit(m_GameData.GetChillyAward(), m_betMoney);
            }
            else
            {
                m_ChillyGameMgr.ChillyGameActive(false);
            }
        }

        private void ChillyGameStart()
        {
            m_ChillyGameMgr.StartPlateShining();
        }

        private void ChillyGameOver()
        {
            // The chilly game's end starts the "BacktoNormal_Chilly" transition. Clearing
            // m_bChillyGame and hiding its scene happen in the chilly branch of
            // "BacktoNormal_Setting".
            m_TranMaskAnim.StartTransInAnim("BacktoNormal_Chilly");
        }

        private void FreeGameSceneSetting(bool _isFreeGame)
        {
            // Switches the background, the line effects and every reel's icon background between
            // the free game and normal looks.
            m_BG_TopData.SetGameBackGround(_isFreeGame);
            m_LineMgr.ActiveFreeGameEffect(_isFreeGame);

            SetIndex_I = 0;
            while (SetIndex_I < m_SlotBar.Length)
            {
                m_SlotBar[SetIndex_I].SetIconBg(_isFreeGame);
                SetIndex_I++;
            }
        }

        private void FreeGameStartRolling()
        {
            // Each free spin starts stopping from reel 0 again and reuses PlayRoll, which picks
            // the free game stop spacing.
            m_iStopColumn = 0;
            PlayRoll();
        }

        /// <summary>
        /// Clears per-round state at the start of a round and on entry; m_eGameStep, m_bIsPlaying
        /// and m_IsTurbo keep their values.
        /// </summary>
        private void ResetValue()
        {
            m_bReceiveData = false;
            m_bFreeGame = false;
            m_bChillyGame = false;
            m_bBonus = false;
            m_iTimer = 0;
            m_betMoney = 0;
            m_TotalScore = 0;
            m_GameRound = 0;
            m_BonusRound = 0;
            m_FreeGameNum = 0;
            m_SlotExpectState = 0;
            m_iGetSlotRunEndCount = 0;
            m_ThisRoundBarData.Clear();
        }
        #endregion

        public void backToSelector()
        {
            // Stops Update from ticking and silences all sound; round state is kept until the next
            // InitMainGame.
            m_isInMachine = false;
            m_WinShow.SetVisible(false);
            m_SoundMgr.StopAll();
        }

        #region 離線遊戲
        private void NorGame()
        {
            // Bets under 100 do nothing here.
            if (m_betMoney < 100)
                return;

            // 因為是Client單機，所以啟用Create方式產生GameData
            m_DataCreate.Create(TestMode, m_GameControl.totalBetValue);
            // Offline rounds take the same PLAYROLL path as online ones. The stop spacing checks
            // turbo first, then free game.
            m_bIsPlaying = true;

            if (m_IsTurbo)
            {
                StopTick = 0;// 同時停輪
            }
            else
            {
                StopTick = (m_bFreeGame ? m_iFreeGameTick : m_iNormalGameTick);
            }
            m_eGameStep = enumIGameStep.PLAYROLL;
        }
        private void OnGUI()
        {
            // Debug buttons, shown only offline, choose the TestMode for the next offline spin.
            if (m_IsOfflineMode)
            {
                if (GUI.Button(new Rect(1070, 200, 180, 40), "一般遊戲(沒有幸運輪)"))
                {
                    TestMode = 1;
                }
                if (GUI.Button(new Rect(1070, 250, 180, 40), "一般遊戲(有幸運輪)"))
                {
                    TestMode = 2;
                }
                if (GUI.Button(new Rect(1070, 300, 180, 40), "吃辣遊戲(10局)"))
                {
                    TestMode = 3;
                }
                if (GUI.Button(new Rect(1070, 350, 180, 40), "吃辣遊戲(4局)"))
                {
                    TestMode = 4;
                }
                if (GUI.Button(new Rect(1070, 400, 180, 40), "FreeGame遊戲(至少10局)"))
                {
                    TestMode = 5;
                }
            }
        }
        #endregion
    }
}

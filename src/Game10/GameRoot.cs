/*
 * Runs one slot machine with five reels, playing each spin as a frame-counted state machine driven
 * from Update. A spin click or auto bet sends the bet and starts the reels. The server reply fills
 * m_GameData with one entry per round, and Update walks m_iRoundCount through those rounds: it
 * starts the reels, sets their targets, stops them column by column, counts the win and then
 * either enters the free-spin bonus or moves on. Timer, m_iRoundCount, m_iBonusTimes and InBonus
 * are shared by all states, and each change of state resets Timer. When the last round ends, the
 * score run of the game control calls ScoreRunEnd, which returns to NO_ACTION and re-enables
 * input.
 */
using System.Collections.Generic;
using UnityEngine;
using Public;
using System;
using Lobby;

namespace Game10
{
    public class GameRoot : GameInstance
    {
        /// <summary>
        /// When true, OnClickSpin skips the balance check and sends no bet, and neither a bet
        /// failure nor the end of a spin changes BasicInfo.Money.
        /// </summary>
        public bool OfflineMode = false;

        /// <summary>
        /// States in play order: START spins the reels, SET_DATA holds the targets, and STOP halts
        /// the reels. EXPECT and STOP2 are used only when a round has an expect column. CONUTING
        /// shows the win, CHECKBONUS picks the next round, BONUS enters free spins and OVER ends
        /// the bet.
        /// </summary>
        public enum enuGameStatus
        {
            NO_ACTION,
            START,
            SET_DATA,
            STOP,
            EXPECT,
            STOP2,
            CONUTING,
            CHECKBONUS,
            BONUS,
            OVER,
        }

        public enuGameStatus m_GameStatus = enuGameStatus.NO_ACTION;

        /// <summary>
        /// Rebuilt for each bet reply. Its m_RoundDataList holds the base spin first, followed by
        /// any free-spin rounds, and m_iRoundCount indexes into it.
        /// </summary>
        public GameData m_GameData;
        /// <summary>
        /// Indexed by column 0–4. Each 15-cell array in this class maps cell i to column i % 5 and
        /// row (i - i % 5) / 5, so cell 7 is column 2, row 1.
        /// </summary>
        public SlotBar[] m_SlotBar;
        /// <summary>
        /// Frame 0 stays visible. The other frames are shown only during EXPECT for the columns
        /// after the expect column, and they are hidden again when counting starts.
        /// </summary>
        public GameObject[] m_SlotBarFrame;

        public CGameControlMgr m_GameControl;

        public CWinShowMgr m_WinShow; //Bigwin motion control

        public GameRunScore m_Score;

        public CParticleEffect m_ParticleEffect;

        public GameAni m_GameAni;

        /// <summary>
        /// Sum of the round scores won during the current bet, including its free spins. It is
        /// copied to the game control score after each round and cleared in ScoreRunEnd.
        /// </summary>
        public long m_iTotalWin = 0;

        /// <summary>
        /// Free spins still to play. A bonus trigger adds the round's bonus count, and each free
        /// spin subtracts one as it starts.
        /// </summary>
        private int m_iBonusTimes = 0;

        public GameBonusAnim m_BonusAnim;
        public GameObject m_BonusEffect1;

        public GameObject m_BonusEffect2;

        public GameObject m_BonusEffectEnd;

        public UITexture m_BG1;
        public UITexture m_BG2;
        public UITexture m_BonusBG1;
        public UITexture m_BonusBG2;

        public NewFreeSpinMgr m_NewFreeSpin;
        public GameObject m_FreeGameLogo;

        public DrawLineMgr m_LinesMgr;

        public UISprite m_LineBG0;
        public UISprite m_LineBG1;

        public GameObject[] m_LinePoint;

        /// <summary>
        /// Indices of the lines drawn this round. LineFinish reads them again once all lines have
        /// been drawn.
        /// </summary>
        private List<int> m_LineList = new List<int>();
        private int m_iLineIndex = -1;

        /// <summary>
        /// Holds 1-based line numbers, so the 0-based line index is compared as index + 1. A line
        /// in this list lights its point when drawing starts, and any other line lights its point
        /// when all lines have finished.
        /// </summary>
        public List<int> m_LeftPointList = new List<int>();

        /// <summary>
        /// Frames spent in the current state or counting sub-step. Every state change sets it back
        /// to 0.
        /// </summary>
        private int Timer = 0;

        /// <summary>
        /// Next reel column to stop during STOP and STOP2.
        /// </summary>
        private int m_iStopColumn = 0;

        /// <summary>
        /// Frames between two reel stops. OnClickSpin sets it to 8, or to 4 when the player presses
        /// stop early.
        /// </summary>
        private int StopTick = 8; //run next roll 8f

        /// <summary>
        /// Turned on and off by TestDataSend. While it is on, NO_ACTION sends a bet every few
        /// frames, and a bet reply sets the balance straight from the server value.
        /// </summary>
        private bool m_bTest = false;

        private bool m_bIsTurboMode = false;

        /// <summary>
        /// True while free spins are being played. It decides whether the bonus fade and the
        /// end-of-bonus fade run, and it is copied onto every reel.
        /// </summary>
        private bool InBonus = false;

        /// <summary>
        /// Cleared by SetLine and set again by LineFinish. Counting step 1 does not move on until
        /// it is true.
        /// </summary>
        private bool m_bIsLineAniFinish = true;

        /// <summary>
        /// Sub-step inside CONUTING: 0 is the win check, 1 shows lines and score, 2 waits before
        /// the particles move, and 3 waits for the score move.
        /// </summary>
        private int m_iCountingStep = 0;

        /// <summary>
        /// Marks that round data is ready for START to apply. It is set by a bet reply and by each
        /// later round, which reuses the data already received.
        /// </summary>
        private bool m_bRcvData = false;

        private int m_iRoundCount = 0;

        // Use this for initialization
        void Awake ()
        {
            // Hands the offline setting to the game control during Awake, which Unity calls before
            // any Start.
            m_GameControl.offlineMode = OfflineMode;
        }

        // Use this for initialization
        void Start ()
        {
            // Starting at 1 leaves frame 0 visible and hides the expect frames.
            for (int i = 1; i < m_SlotBarFrame.Length; i ++)
            {
                m_SlotBarFrame[i].SetActive(false);
            }

            // These callbacks join this class to the rest of the flow. The end of the score run
            // finishes a bet, the end of the bonus animation shows the bonus icons, and the end of
            // all lines releases counting step 1.
            m_GameControl.onRunScoreEnd.Add(new EventDelegate(ScoreRunEnd));

            m_BonusAnim.onAnimEnd = BonusAnimEnd;

            m_LinesMgr.onAllLineEnd += LineFinish;

            m_WinShow.Init(m_GameControl.transform); //Initial
        }

        /// <summary>
        /// Test Method
        /// </summary>
        public void TestDataSend()
        {
            // The first call turns test mode on and marks data as ready, and a second call turns
            // it off. Timer is cleared so the three-frame send cycle starts over.
            Timer = 0;
            if (m_bTest)
            {
                m_bTest = false;
                return;
            }
            m_bTest = true;
            m_bRcvData = true;
        }

        void Update()
        {
            if (m_GameStatus == enuGameStatus.NO_ACTION)
            {
                // In test mode a bet goes out every third frame, but only after the previous reply
                // has set m_bRcvData again. This keeps one request outstanding at a time, and the
                // state stays NO_ACTION.
                if (m_bTest)
                {
                    Timer++;
                    if (Timer == 3)
                    {
                        if (this.m_GameControl.totalBetValue > 0 && m_bRcvData)
                        {
                            m_bRcvData = false;
                            // The packet is the request id followed by the total bet divided by
                            // 100, stored as one byte.
                            byte[] sendBuffer = new byte[] { (byte)C2nmgr.C2N_Packet_ID.BetGetWin, (byte)(this.m_GameControl.totalBetValue / 100) };
                            ItemPanel.UseDockCard(ref sendBuffer);
                            GameNetworkMgr.Current.Send(sendBuffer);
                            BasicInfo.Money -= this.m_GameControl.totalBetValue;
                        }
                        Timer = 0;
                        return;
                    }
                }
            }
            else if (m_GameStatus == enuGameStatus.START)
            {
                // The reels start three frames apart, at Timer 0, 3, 6, 9 and 12, and the roll
                // music starts with the first reel.
                if (Timer == 0)
                {
                    //Play roll voice
                    SoundMgr.m_Instance.PlayMusic(SoundMgr.m_Instance.ngRoll1);
                    m_SlotBar[0].SetRun();
                }
                else if (Timer == 3)
                {
                    m_SlotBar[1].SetRun();
                }
                else if (Timer == 6)
                {
                    m_SlotBar[2].SetRun();
                }
                else if (Timer == 9)
                {
                    m_SlotBar[3].SetRun();
                }
                else if (Timer == 12)
                {
                    m_SlotBar[4].SetRun();
                }
                else if (Timer > 12)
                {
                    // Once every reel is spinning, the round targets are applied as soon as data
                    // is present. SetData then moves the state to SET_DATA.
                    if (m_bRcvData)
                    {
                        // While free spins run and the free-spin panel's m_iType is not -1, this
                        // returns before Timer++. The reels keep spinning until that value
                        // changes.
                        if (InBonus && m_NewFreeSpin.m_iType != -1)
                        {
                            return;
                        }

                        SetData();

                        m_bRcvData = false;
                    }
                }
                Timer++;
            }
            else if (m_GameStatus == enuGameStatus.SET_DATA)
            {
                // The reels spin with their targets for 30 frames and then stop by themselves,
                // unless OnClickSpin calls StopSlot sooner.
                Timer++;
                if (Timer == 30)
                {
                    StopSlot();
                }
            }
            else if (m_GameStatus == enuGameStatus.STOP)
            {
                // Turbo mode stops all reels in the same frame and goes straight to counting,
                // which skips the expect sequence.
                if (m_bIsTurboMode)
                {
                    for (int i = 0; i < m_SlotBar.Length; i ++)
                    {
                        m_SlotBar[i].SetStop();
                    }

                    Timer = 0;
                    m_GameStatus = enuGameStatus.CONUTING;
                    m_iCountingStep = 0;
                    return;
                }

                // Expect index e means columns 0 to e stop on the normal schedule and the rest
                // wait. m_iStopColumn stops growing at e, so only reel e is stopped at Timer e *
                // StopTick.
                if (m_GameData.m_RoundDataList[m_iRoundCount].m_iExpectIconsShowIndex != -1)
                {
                    if (Timer == m_iStopColumn * StopTick)
                    {
                        m_SlotBar[m_iStopColumn].SetStop();
                        if (m_iStopColumn < m_GameData.m_RoundDataList[m_iRoundCount].m_iExpectIconsShowIndex)
                        {
                            m_iStopColumn++;
                        }
                    }
                    else if (Timer > m_GameData.m_RoundDataList[m_iRoundCount].m_iExpectIconsShowIndex * StopTick)
                    {
                        // Only after reel e reports STOPED does the state move to EXPECT. The
                        // column count then moves past e, so STOP2 resumes with the next reel.
                        if (m_SlotBar[m_GameData.m_RoundDataList[m_iRoundCount].m_iExpectIconsShowIndex].m_enuStatus == SlotBar.enuStatus.STOPED)
                        {
                            //Play roll voice
                            SoundMgr.m_Instance.StopMusic();
                            SoundMgr.m_Instance.PlayMusic(SoundMgr.m_Instance.ngRoll2);

                            Timer = 0;
                            m_GameStatus = enuGameStatus.EXPECT;
                            m_iStopColumn++;
                            return;
                        }
                    }
                }
                else if (Timer == m_iStopColumn * StopTick)
                {
                    // Normal schedule with StopTick 8: the reels stop at Timer 0, 8, 16, 24 and
                    // 32, and the fifth stop starts counting.
                    m_SlotBar[m_iStopColumn].SetStop();
                    m_iStopColumn++;
                    if (m_iStopColumn >= 5)
                    {
                        Timer = 0;
                        m_GameStatus = enuGameStatus.CONUTING;
                        m_iCountingStep = 0;
                        return;
                    }
                }
                Timer++;
            }
            else if (m_GameStatus == enuGameStatus.EXPECT)
            {
                // For 30 frames the expect sounds and the icon animation play. At frame 5 the
                // frames after the expect column are shown, so with e = 2, frames 3 and 4 appear.
                Timer++;
                if (Timer == 1)
                {
                    if (m_GameData.m_RoundDataList[m_iRoundCount].m_bIsExpectRune)
                    {
                        SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.bgRune);
                    }
                    if (m_GameData.m_RoundDataList[m_iRoundCount].m_bIsExpectBonus)
                    {
                        SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.bgFlower);
                    }
                    SetIconsPlayAni(m_GameData.m_RoundDataList[m_iRoundCount].m_bIsExpectShowIcon);
                }
                if (Timer == 5)
                {
                    for (int i = m_GameData.m_RoundDataList[m_iRoundCount].m_iExpectIconsShowIndex + 1; i < m_SlotBarFrame.Length; i++)
                    {
                        m_SlotBarFrame[i].SetActive(true);
                    }
                }
                else if (Timer == 30)
                {
                    Timer = 0;
                    m_GameStatus = enuGameStatus.STOP2;
                    return;
                }                
            }
            else if (m_GameStatus == enuGameStatus.STOP2)
            {
                // After all five stops, this waits until Timer reaches 28 so the last reel can
                // settle before counting.
                if (m_iStopColumn >= 5)
                {
                    if (Timer >= 28)
                    {
                        Timer = 0;
                        m_GameStatus = enuGameStatus.CONUTING;
                        m_iCountingStep = 0;
                        return;
                    }
                }
                else if (Timer == (m_iStopColumn - m_GameData.m_RoundDataList[m_iRoundCount].m_iExpectIconsShowIndex - 1) * StopTick)
                {
                    // The remaining reels stop relative to the expect column. With e = 2 and
                    // StopTick 8, column 3 stops at Timer 0 and column 4 at Timer 8.
                    m_SlotBar[m_iStopColumn].SetStop();
                    m_iStopColumn++;
                }
                Timer++;
            }
            else if (m_GameStatus == enuGameStatus.CONUTING)
            {
                // Counting does not begin until all five reels report STOPED, and Timer does not
                // advance in the meantime.
                if (m_SlotBar[0].m_enuStatus != SlotBar.enuStatus.STOPED ||
                    m_SlotBar[1].m_enuStatus != SlotBar.enuStatus.STOPED ||
                    m_SlotBar[2].m_enuStatus != SlotBar.enuStatus.STOPED ||
                    m_SlotBar[3].m_enuStatus != SlotBar.enuStatus.STOPED ||
                    m_SlotBar[4].m_enuStatus != SlotBar.enuStatus.STOPED)
                {
                    return;
                }
                if (m_iCountingStep == 0)
                {
                    // Frame 1 clears the expect visuals. Frame 3 checks for a win: line wins or a
                    // jackpot base above 0 start the presentation, and anything else goes straight
                    // to CHECKBONUS.
                    Timer++;
                    if (Timer == 1)
                    {
                        SoundMgr.m_Instance.StopMusic();

                        for (int i = 1; i < m_SlotBarFrame.Length; i++)
                        {
                            m_SlotBarFrame[i].SetActive(false);
                        }

                        SetIconsStopAni();
                    }
                    else if (Timer == 3)
                    {
                        if (m_GameData.m_RoundDataList[m_iRoundCount].m_LineData.Count > 0
                            || m_GameData.m_RoundDataList[m_iRoundCount].m_iJPBase > 0)
                        {

                            if (m_GameData.m_RoundDataList[m_iRoundCount].m_LineData.Count > 0)
                            {
                                SetIconsPlayAni(m_GameData.m_RoundDataList[m_iRoundCount].m_bIsShowIcon, true);
                            }
                            if (m_GameData.m_RoundDataList[m_iRoundCount].m_iJPBase > 0)
                            {
                                SetIconsPlayAni(m_GameData.m_RoundDataList[m_iRoundCount].m_bIsJp, true);
                            }

                            //Play Score voice
                            SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.ngPane);

                            m_iCountingStep = 1;
                            Timer = 0;
                        }
                        else
                        {
                            m_GameStatus = enuGameStatus.CHECKBONUS;
                            Timer = 0;
                        }
                    }
                }
                else if (m_iCountingStep == 1)
                {
                    Timer++;
                    // At frame 30 the lines, score counter and particles start. From frame 90 this
                    // waits until both the score count and the line drawing are done.
                    if (Timer == 30)
                    {
                        if (m_GameData.m_RoundDataList[m_iRoundCount].m_LineData.Count > 0)
                        {
                            SetLine();
                        }

                        m_Score.SetScore(m_GameData.m_RoundDataList[m_iRoundCount].m_iScore);
                        m_Score.StartShow();

                        m_ParticleEffect.PlayParticle(m_GameData.m_RoundDataList[m_iRoundCount].m_iScore);

                        //Play Score voice
                        SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.ngIcon);
                    }
                    else if (Timer >= 90)
                    {
                        // If no lines were drawn this round, m_bIsLineAniFinish keeps its earlier
                        // true value, so only the score count is waited for.
                        if (m_Score.IsRunOver_Add() && m_bIsLineAniFinish)
                        {
                            m_Score.SetScoreMove();
                            m_iCountingStep = 2;
                            Timer = 0;
                        }
                    }
                }
                else if (m_iCountingStep == 2)
                {
                    // Waits 10 frames after the score move starts before the particles fly to
                    // their target.
                    Timer++;
                    if (Timer == 10)
                    {
                        m_ParticleEffect.MoveToTarget();
                        m_iCountingStep = 3;
                        Timer = 0;
                    }
                }
                else if (m_iCountingStep == 3)
                {
                    Timer++;
                    if (Timer >= 10)
                    {
                        if (m_Score.IsRunOver_Move())
                        {
                            m_ParticleEffect.Reset();
                            m_Score.Reset();
                            // The round score is added only after its presentation ends, and the
                            // running total is what the game control shows.
                            m_iTotalWin += m_GameData.m_RoundDataList[m_iRoundCount].m_iScore;
                            m_GameControl.scoreValue = m_iTotalWin;
                            m_GameStatus = enuGameStatus.CHECKBONUS;
                            Timer = 0;
                        }
                    }
                }
            }
            else if (m_GameStatus == enuGameStatus.CHECKBONUS)
            {
                Timer++;
                if (Timer == 1)
                {
                    // Icons and lines are cleared when another round or a bonus follows. After the
                    // last round without a bonus they stay on screen for the win display.
                    if (m_iRoundCount < m_GameData.m_RoundDataList.Count - 1 || m_GameData.m_RoundDataList[m_iRoundCount].m_iBonusCount > 0)
                    {
                        SetIconsStopAni();
                        ResetLine();
                    }

                    // A round with a bonus count enters BONUS without moving the round index.
                    // BONUS moves it forward when the free spins start.
                    if (m_GameData.m_RoundDataList[m_iRoundCount].m_iBonusCount > 0)
                    {
                        m_GameStatus = enuGameStatus.BONUS;
                        m_NewFreeSpin.gameObject.SetActive(true);
                        Timer = 0;
                    }
                    else
                    {
                        // With no rounds left, the bet ends in OVER and every reel leaves bonus
                        // mode. Otherwise the next round's data is already held, so the next spin
                        // starts at once and one free spin is used.
                        m_iRoundCount++;
                        if (m_iRoundCount > m_GameData.m_RoundDataList.Count - 1)
                        {
                            m_GameStatus = enuGameStatus.OVER;

                            for (int i = 0; i < m_SlotBar.Length; i++)
                            {
                                m_SlotBar[i].InBonus = false;
                            }

                            Timer = 0;
                        }
                        else
                        {
                            m_bRcvData = true;

                            StartSlot();

                            m_iBonusTimes--;
                            m_NewFreeSpin.SetStart(m_iBonusTimes, false);
                        }
                    }
                }
            }
            else if (m_GameStatus == enuGameStatus.BONUS)
            {
                // Frame 1 animates the bonus icons and frame 30 starts the bonus animation. From
                // frame 60, the first entry into the bonus fades the normal background out and the
                // bonus background in.
                Timer++;
                if (Timer == 1)
                {
                    SetIconsPlayAni(m_GameData.m_RoundDataList[m_iRoundCount].m_bIsBonus, true);
                }
                else if (Timer == 30)
                {
                    SetIconsStopAni();

                    SetIconPlayBonus(m_GameData.m_RoundDataList[m_iRoundCount].m_bIsBonus);
                }
                else if (Timer >= 60)
                {
                    if (!InBonus)
                    {
                        // At 0.05 per frame, the alphas reach their limits after 20 frames. Frame
                        // 135 still sets the exact values, since the alphas are changed for 76
                        // frames.
                        m_BG1.alpha -= 0.05f;
                        m_BG2.alpha -= 0.05f;
                        m_BonusBG1.alpha += 0.05f;
                        m_BonusBG2.alpha += 0.05f;

                        if (Timer == 60)
                        {
                            SetLineBG(true);
                        }
                    }

                    if (Timer == 90)
                    {
                        // The bonus count is added to the remaining spins. With 0 remaining and a
                        // bonus count of 10, the panel starts at 10, and it shows 9 once the first
                        // free spin begins at frame 135.
                        m_iBonusTimes += m_GameData.m_RoundDataList[m_iRoundCount].m_iBonusCount;
                        m_NewFreeSpin.SetStart(m_iBonusTimes, true);
                    }
                    else if (Timer == 135)
                    {
                        if (!InBonus)
                        {
                            m_BG1.alpha = 0.0f;
                            m_BG2.alpha = 0.0f;
                            m_BonusBG1.alpha = 1.0f;
                            m_BonusBG2.alpha = 1.0f;
                            SoundMgr.m_Instance.PlayMusic(SoundMgr.m_Instance.bgBgm, 0);
                        }

                        // This moves to the first free-spin round and starts it without a new
                        // request. InBonus is set only afterwards, so a later trigger during free
                        // spins skips the background fade.
                        m_iRoundCount++;

                        m_bRcvData = true;
                        m_BonusEffect1.SetActive(false);
                        StartSlot();

                        m_iBonusTimes--;
                        m_NewFreeSpin.SetNum(m_iBonusTimes);

                        InBonus = true;

                        for (int i = 0; i < m_SlotBar.Length; i++)
                        {
                            m_SlotBar[i].InBonus = true;
                        }
                    }
                }
            }
            else if (m_GameStatus == enuGameStatus.OVER)
            {
                Timer++;
                // When a bonus ended the bet, the end effect plays and the backgrounds fade back
                // over frames 2–120. Normal music returns at frame 30, and frame 120 sets the
                // exact values before the score run starts.
                if (InBonus)
                {
                    if (Timer == 1)
                    {
                        m_BonusEffect2.SetActive(false);
                        m_BonusEffectEnd.SetActive(true);
                        SoundMgr.m_Instance.StopMusic(0);
                        SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.bgOut);
                        SetLineBG(false);
                    }
                    else if (Timer <= 120)
                    {
                        m_BG1.alpha += 0.05f;
                        m_BG2.alpha += 0.05f;
                        m_BonusBG1.alpha -= 0.05f;
                        m_BonusBG2.alpha -= 0.05f;
                        if (Timer == 30)
                        {
                            SoundMgr.m_Instance.PlayMusic(SoundMgr.m_Instance.ngBgm, 0);
                        }

                        if (Timer == 120)
                        {
                            m_NewFreeSpin.gameObject.SetActive(false);
                            m_BG1.alpha = 1.0f;
                            m_BG2.alpha = 1.0f;
                            m_BonusBG1.alpha = 0.0f;
                            m_BonusBG2.alpha = 0.0f;
                            m_BonusEffectEnd.SetActive(false);
                            InBonus = false;

                            m_GameControl.RunScoreAfterFlash(false);

                            // The big-win display opens only for a win above 0.
                            if (m_GameControl.scoreValue > 0)
                            {
                                m_WinShow.FadeIn(5, m_GameControl.scoreValue, m_GameControl.m_eBigWinType);
                            }
                        }
                    }
                }
                else
                {
                    // Without a bonus, the score run starts on the first frame of OVER.
                    if (Timer == 1)
                    {
                        InBonus = false;

                        m_GameControl.RunScoreAfterFlash(false);

                        if (m_GameControl.scoreValue > 0)
                        {
                            m_WinShow.FadeIn(5, m_GameControl.scoreValue, m_GameControl.m_eBigWinType);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called when the bonus animation ends. On the first entry it stops the music and shows
        /// the free-game logo and the second effect, and during free spins it hides the logo.
        /// </summary>
        private void BonusAnimEnd()
        {
            SetBonusIcon(m_GameData.m_RoundDataList[m_iRoundCount].m_bIsBonus);
            m_BonusEffect1.SetActive(true);
            if (!InBonus)
            {
                SoundMgr.m_Instance.StopMusic(0);
                m_BonusEffect2.SetActive(true);
                m_FreeGameLogo.SetActive(true);
            }
            else
            {
                m_FreeGameLogo.SetActive(false);
            }
            SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.bgInto);
        }

        /// <summary>
        /// Initialize the slot of the game (Old game system!)
        /// </summary>
        /// <param name="data">The slot data</param>
        public override void gameInitialData(byte[] data)
        {

        }

        /// <summary>
        /// Initialize the slot of the game (New game system!)
        /// </summary>
        /// <param name="data">The slot data</param>
        public override void NewGameInitialData(byte[] data)
        {
            // Resets the controls and the display for a fresh session, then reads the initial
            // packet.
            m_NewFreeSpin.gameObject.SetActive(false);

            SoundMgr.m_Instance.PlayMusic(SoundMgr.m_Instance.ngBgm, 0);

            m_GameControl.reset();
            m_GameControl.setTxtWays("Lines", "20");
            m_GameControl.setBtnPlayPic(BtnPlayType.BtnPlayType_Spin);
            m_GameControl.m_HistoricalInfo.init();
            m_WinShow.SetVisible(false); //Hide
            m_bRcvData = false;

            m_LinesMgr.InitCamera(XMain.instance.mainCamera);

            // Every read moves one shared position forward, so the machine number, icon count,
            // icons and history tables must be read in this order.
            ByteArray baData = new ByteArray(data);
            baData.position = 2;
            m_GameControl.machineNo = ByteArray.readInt(baData, 3);

            int iSlotIconCount = ByteArray.readInt(baData, 2);

            // Each byte fills the next cell across the reels. Icon 5 goes to column 0, row 1.
            for (int i = 0; i < iSlotIconCount; ++i)
            {
                m_SlotBar[i % 5].Init();
                m_SlotBar[i % 5].SetIcon((i - i % 5) / 5, baData.readUnsignedByte());
            }

            // Initial historical table
            m_GameControl.m_HistoricalInfo.SetNoBonusRounds_New(baData);


            //Initial historical data of the current player
            m_GameControl.m_HistoricalInfo.SetHistoricalData_New(baData);
        }

        /// <summary>
        /// Slot machine network message processing function
        /// </summary>
        /// <param name="data">参数为网络消息字节流</param>
        public override void NetworkHandle(ref byte[] data)
        {
            // Dispatches on the packet id in the first byte and ignores any other id.
            switch (data[0])
            {
                case (byte)N2cmgr.N2C_Packet_ID.BetReturn:
                    {
                        bool result = recvBetReturn(ref data);
                    }
                    break;
                case (byte)N2cmgr.N2C_Packet_ID.BetFail:
                    {
                        bool result = recvBetFail(ref data);
                    }
                    break;
                case (byte)N2cmgr.N2C_Packet_ID.NoBonusRoundsLimit:
                    {
                        setHistoricalData(ref data);
                    }
                    break;
                case (byte)N2cmgr.N2C_Packet_ID.HistoricalData:
                    {
                        bool result = recvHistoricalData(ref data);
                    }
                    break;
            }
        }

        /// <summary>
        /// pocess message of betreturn(N2C_Packet_ID.BetReturn) from server
        /// </summary>
        /// <param name="data">参数为数据头为N2C_Packet_ID.BetReturn的网络消息字节流</param>
        /// <returns></returns>
        private bool recvBetReturn(ref byte[] data)
        {
            // The reply is parsed together with the current bet divided by 100. Setting m_bRcvData
            // lets START apply round 0.
            m_GameData = null;
            m_GameData = new GameData(data, m_GameControl.totalBetValue / 100);
            
            // In test mode the balance comes straight from the server value.
            if (m_bTest)
            {
                BasicInfo.Money = m_GameData.PlayerMoney_Server;
            }

            m_bRcvData = true;

            return true;
        }

        /// <summary>
        /// pocess message of betfail(N2C_Packet_ID.BetFail) from server
        /// </summary>
        /// <param name="data">参数为数据头为N2C_Packet_ID.BetFail的网络消息字节流</param>
        /// <returns></returns>
        private bool recvBetFail(ref byte[] data)
        {
            // Shows a system message, and the play and bet buttons stay disabled so that only exit
            // is possible.
            UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(390));
            // The bet taken from the local money when the spin was sent is given back.
            if (!OfflineMode)
                BasicInfo.Money += this.m_GameControl.totalBetValue;
            m_GameControl.setBtnPlayEnabled(false);
            m_GameControl.setBtnBetEnabled(false);
            m_GameControl.setBtnExitEnabled(true);

            return true;
        }

        /// <summary>
        /// On leaving the game, the music stops and the icon animations and lines are cleared.
        /// </summary>
        public override void backToSelector()
        {
            SoundMgr.m_Instance.StopMusic();
            SetIconsStopAni();
            ResetLine();
        }

        /// <summary>
        /// Process message of HistoricalData(N2C_Packet_ID.NoBonusRoundsLimit) form server.
        /// </summary>
        /// <param name="data">Messages of this parameter for the number of stream data head N2C_Packet_ID.NoBonusRoundsLimit</param>
        /// <returns></returns>
        private bool setHistoricalData(ref byte[] data)
        {
            // Passes the raw packet to the history info to update the bonus round limits and the
            // history data.
            m_GameControl.m_HistoricalInfo.setNoBonusRounds(ref data, 2, 1);

            m_GameControl.m_HistoricalInfo.setHistoricalData(ref data, 15);

            return true;
        }

        /// <summary>
        /// Process messages from history data returned from the server
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private bool recvHistoricalData(ref byte[] data)
        {
            // The history info handles the packet, and its result is not used.
            bool bresult = m_GameControl.m_HistoricalInfo.recvHistoricalData(ref data);

            return true;
        }

        /// <summary>
        /// When idle, this starts a new bet. During SET_DATA, the same button acts as stop and
        /// makes the reels halt faster.
        /// </summary>
        public void OnClickSpin()
        {
            if (m_GameStatus == enuGameStatus.NO_ACTION)
            {
                if (!OfflineMode)
                {
                    // Refuses the spin when the balance is below the total bet, except in offline
                    // mode.
                    if (BasicInfo.Money < this.m_GameControl.totalBetValue)
                    {
                        UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(32));
                        return;
                    }
                }

                // The stop interval goes back to 8 frames and round 0 is selected before the reels
                // start. START then waits for the reply.
                StopTick = 8;
                
                StartSlot();
                m_iRoundCount = 0;

                if (!OfflineMode)
                {
                    // The bet is taken from the local balance at once. A later bet failure gives
                    // it back, and ScoreRunEnd sets the balance from the server value.
                    byte[] sendBuffer = new byte[] { (byte)C2nmgr.C2N_Packet_ID.BetGetWin, (byte)(this.m_GameControl.totalBetValue / 100) };
                    ItemPanel.UseDockCard(ref sendBuffer);
                    GameNetworkMgr.Current.Send(sendBuffer);
                    BasicInfo.Money -= this.m_GameControl.totalBetValue;
                }

                // Turbo is read once per bet and affects how the reels stop for all of its rounds.
                m_bIsTurboMode = this.m_GameControl.IsTurbo();

                this.m_GameControl.setBtnBetEnabled(false);
                this.m_GameControl.setBtnExitEnabled(false);
                this.m_GameControl.m_HistoricalInfo._bPlaying = true;

                m_WinShow.FadeOut(5); //Close win display
            }
            else if (m_GameStatus == enuGameStatus.SET_DATA)
            {
                // An early stop uses a 4-frame interval, so the reels stop at Timer 0, 4, 8, 12
                // and 16.
                StopTick = 4;
                StopSlot();
            }
        }

        /// <summary>
        /// Turns the play button into a stop button, checks the round data and gives each reel the
        /// icon it should land on.
        /// </summary>
        public void SetData()
        {
            m_GameControl.setBtnPlayEnabled(true);
            m_GameControl.setBtnPlayPic(BtnPlayType.BtnPlayType_Stop);
            
            // A round index beyond the list, or more than 15 icons, is reported with the machine
            // number, the escaped player name and the server time, and passed to the error
            // handler.
            if (m_iRoundCount >= m_GameData.m_RoundDataList.Count)
            {
                ErrorReport.SendDebugLog("MachineNO: " + m_GameControl.machineNo.ToString() + " , " + Uri.EscapeDataString(BasicInfo.playerName) + " , " + XMain.instance.lobby.ServerDateTime, "RoundCount Error", m_GameData.m_RcvData);
                XMain.instance.onErrorPacket();
            }
            else if (m_GameData.m_RoundDataList[m_iRoundCount].m_IconsData.Length > 15)
            {
                ErrorReport.SendDebugLog("MachineNO: " + m_GameControl.machineNo.ToString() + " , " + Uri.EscapeDataString(BasicInfo.playerName) + " , " + XMain.instance.lobby.ServerDateTime, "IconsData Length Error", m_GameData.m_RcvData);
                XMain.instance.onErrorPacket();
            }
            else
            {
                m_GameAni.setIconList(m_GameData.m_RoundDataList[m_iRoundCount].m_IconsData);

                // Each of the 15 icons must be 13 or less to become a reel target. For example,
                // icon 14 is reported instead.
                for (int i = 0; i < 15; ++i)
                {
                    if (m_GameData.m_RoundDataList[m_iRoundCount].m_IconsData[i] <= 13)
                    {
                        m_SlotBar[i % 5].SetTarget((i - i % 5) / 5, m_GameData.m_RoundDataList[m_iRoundCount].m_IconsData[i]);
                    }
                    else
                    {
                        ErrorReport.SendDebugLog("MachineNO: " + m_GameControl.machineNo.ToString() + " , " + Uri.EscapeDataString(BasicInfo.playerName) + " , " + XMain.instance.lobby.ServerDateTime, "IconsData Index Error" + m_GameData.m_RoundDataList[m_iRoundCount].m_IconsData[i].ToString(), m_GameData.m_RcvData);
                        XMain.instance.onErrorPacket();
                    }
                }
            }

            // The state becomes SET_DATA on every path here, including the reported ones.
            m_GameStatus = enuGameStatus.SET_DATA;
            Timer = 0;
        }

        /// <summary>
        /// Disabling play stops a second stop request, and the stop schedule starts again from
        /// column 0. During free spins the free-spin panel is told to move down.
        /// </summary>
        public void StopSlot()
        {
            if (InBonus)
            {
                m_NewFreeSpin.SetMoveDown();
            }

            m_GameStatus = enuGameStatus.STOP;
            Timer = 0;
            this.m_GameControl.setBtnPlayEnabled(false);
            m_iStopColumn = 0;
        }

        /// <summary>
        /// Slot started
        /// </summary>
        public void StartSlot()
        {
            // Clears the previous round's icon animations and lines before the reels spin again.
            SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.ngStart);

            m_GameStatus = enuGameStatus.START;
            Timer = 0;
            this.m_GameControl.setBtnPlayEnabled(false);                //prevent stop button
            SetIconsStopAni();
            ResetLine();
        }

        /// <summary>
        /// Plays the bonus intro sound, starts the bonus animation and fully masks each cell that
        /// is not a bonus cell.
        /// </summary>
        private void SetIconPlayBonus(bool[] data)
        {
            SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.bgInto1);
            m_BonusAnim.StartRunShow(data, false);

            for (int i = 0; i < 15; i++)
            {
                if (!data[i])
                {
                    m_SlotBar[i % 5].SetMask((i - i % 5) / 5, 1.0f);
                }
            }
        }

        /// <summary>
        /// Sets the bonus look on each cell flagged in the array.
        /// </summary>
        private void SetBonusIcon(bool[] data)
        {
            for (int i = 0; i < 15; ++i)
            {
                if (data[i])
                {
                    m_SlotBar[i % 5].SetBonus((i - i % 5) / 5);
                }
            }
        }

        /// <summary>
        /// For win presentations, each cell not in the array is fully masked before the flagged
        /// cells are animated. Expect animations pass false and leave the masks alone.
        /// </summary>
        private void SetIconsPlayAni(bool[] data, bool e_IsLine = false)
        {
            if (e_IsLine)
            {
                for (int i = 0; i < 15; ++i)
                {
                    if (!data[i])
                    {
                        m_SlotBar[i % 5].SetMask((i - i % 5) / 5, 1.0f);
                    }
                }
            }
            
            m_GameAni.setAniPlay(data, e_IsLine);
        }

        /// <summary>
        /// Stops the icon animations and removes the mask from all 15 cells.
        /// </summary>
        private void SetIconsStopAni()
        {
            m_GameAni.StopAni();

            for (int i = 0; i < 15; ++i)
            {
                m_SlotBar[i % 5].SetMask((i - i % 5) / 5, 0f);
            }
        }

        /// <summary>
        /// The line sound depends on how many lines won: 1–2, 3–6, 7–10 or 11–20, and more than 20
        /// plays no line sound.
        /// </summary>
        private void SetLine()
        {
            if (m_GameData.m_RoundDataList[m_iRoundCount].m_LineData.Count <= 2)
            {
                SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.ngLine1);
            }
            else if (m_GameData.m_RoundDataList[m_iRoundCount].m_LineData.Count <= 6)
            {
                SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.ngLine2);
            }
            else if (m_GameData.m_RoundDataList[m_iRoundCount].m_LineData.Count <= 10)
            {
                SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.ngLine3);
            }
            else if (m_GameData.m_RoundDataList[m_iRoundCount].m_LineData.Count <= 20)
            {
                SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.ngLine4);
            }

            m_LineList.Clear();
            bool bLight = false;
            for (int i = 0; i < m_GameData.m_RoundDataList[m_iRoundCount].m_LineData.Count; ++i)
            {
                m_iLineIndex = m_GameData.m_RoundDataList[m_iRoundCount].m_LineData[i].m_iLineIndex;

                m_LineList.Add(m_iLineIndex);

                // Line index 4 is checked as number 5, and its point lights now only if 5 is in
                // m_LeftPointList.
                if (m_LeftPointList.Contains(m_iLineIndex + 1))
                {
                    m_LinePoint[m_iLineIndex].SetActive(true);
                    bLight = true;
                }
            }

            // m_LinesMgr calls LineFinish through onAllLineEnd once every line has been drawn.
            m_LinesMgr.RunLine(m_LineList);

            if (bLight) SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.ngNumber);

            m_bIsLineAniFinish = false;
        }

        /// <summary>
        /// Switches the line background sprites between the bonus set and the normal set.
        /// </summary>
        private void SetLineBG(bool bonus)
        {
            if (bonus)
            {
                m_LineBG0.spriteName = "bgb_03";
                m_LineBG1.spriteName = "bgb_04";
            }
            else
            {
                m_LineBG0.spriteName = "bg_01a";
                m_LineBG1.spriteName = "bg_01b";
            }
        }

        /// <summary>
        /// Clears the stored lines, stops the line drawing and hides every line point.
        /// </summary>
        private void ResetLine()
        {
            m_LineList.Clear();
            m_LinesMgr.StopLine();
            for (int i = 0; i < m_LinePoint.Length; i++)
            {
                m_LinePoint[i].SetActive(false);
            }
        }

        /// <summary>
        /// Lights the points of the drawn lines whose number is not in m_LeftPointList, then marks
        /// the line animation as finished for counting step 1.
        /// </summary>
        private  void LineFinish()
        {
            bool bLight = false;
            for (int i = 0; i < m_LineList.Count; ++i)
            {
                if (!m_LeftPointList.Contains(m_LineList[i] + 1))
                {
                    m_LinePoint[m_LineList[i]].SetActive(true);
                    bLight = true;
                }
            }

            if (bLight) SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.ngNumber);

            m_bIsLineAniFinish = true;
        }

        private void ScoreRunEnd()
        {
            // The state is set to NO_ACTION first, because the auto-bet call to OnClickSpin at the
            // end only acts in NO_ACTION.
            this.m_GameStatus = enuGameStatus.NO_ACTION;
            this.m_GameControl.m_HistoricalInfo.updateHistoricalData(this.m_GameData.m_hasBonus, this.m_GameControl.totalBetValue, this.m_GameData.GameScore_Server, 1);

            m_iTotalWin = 0;

            // Asks the server for the game status with a request that holds only its packet id.
            GameNetworkMgr.Current.Send(ByteArrayTools.SerializeFromByteArray(
                new byte[][]{ 
                new byte[]{(byte)C2nmgr.C2N_Packet_ID.GetGameStatus}
            }));

            if (!OfflineMode)
            {
                // Replaces the local balance, which was reduced when the bet was sent, with the
                // balance the server reported.
                BasicInfo.Money = this.m_GameData.PlayerMoney_Server;
            }

            this.m_GameControl.setBtnPlayEnabled(true);
            this.m_GameControl.setBtnPlayPic(BtnPlayType.BtnPlayType_Spin);
            this.m_GameControl.setBtnBetEnabled(true);
            this.m_GameControl.setBtnExitEnabled(true);
            // When auto bet is on, the next spin starts straight away.
            if (this.m_GameControl.IsAutoBet(true))
                OnClickSpin();
        }
    }
}

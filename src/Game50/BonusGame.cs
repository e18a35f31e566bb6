/*
 * Runs a bonus sequence as a frame-counted state machine: Update advances m_iTimer once per frame
 * and acts at set counts, so timings are in Update calls, not seconds. InitBonusData must load the
 * round data before Play starts the intro. Each round rolls the unlocked bars, stops them, and
 * pays its score through ScoreMgr, CoinParticle and GameRoot, then marks locked cells. CHECKROUND
 * then rolls again, opens a new bonus round, or enters OVER, which restores the normal layout and
 * raises onBonusEnd. Callbacks from FanShow and the start message's animation advance m_iStep and
 * m_iStartStep, so some phases wait on animations, not the timer.
 */
using System.Collections.Generic;
using UnityEngine;
using Utility;

namespace Game50
{
    public class BonusGame : MonoBehaviour
    {
        public delegate void VoidDelegate();
        /// <summary>
        /// Raised at the end of OVER, after Reset has hidden the overlays; a null handler is
        /// skipped.
        /// </summary>
        public VoidDelegate onBonusEnd;

        /// <summary>
        /// Flow: START, SHOWPLAY, ROLL, STOP, CHECKCONUTING, CONUTING, then CHECKLOCK and
        /// CHECKROUND. A round scoring 0 goes from CONUTING straight to CHECKROUND. CHECKROUND goes
        /// back to ROLL, or to ROUNDPLAY and SHOWPLAY for a new bonus round, or to OVER and finally
        /// NO_ACTION.
        /// </summary>
        public enum enuStatus { NO_ACTION = 0, START, ROLL, STOP, CHECKCONUTING, CONUTING, CHECKROUND, CHECKLOCK, ROUNDPLAY, SHOWPLAY, OVER }
        public enuStatus m_Status = enuStatus.NO_ACTION;

        public GameObject m_StartMsg;
        public UISprite[] m_BonusMsg;
        public UISprite m_Mask;
        public UISprite m_GameOver;
        /// <summary>
        /// Indexed by m_iLockIcon in SHOWPLAY, so the lock icon must be a valid index here; Reset
        /// hides entries 0 and 1.
        /// </summary>
        public GameObject[] m_CharAttack;


        public UITexture m_3DTexture;
        public GameObject m_3DObj;

        public SlotPlayer m_Slot;
        public IconAniPlayer m_IconAni;
        public LineMgr m_Lines;
        public ScoreMgr m_Score;
        public CoinParticle m_ParticleEffect;

        public BgMgr m_BgMgr;
        public BonusRound m_BonusRound;

        private Public.CGameControlMgr m_GameControl;

        /// <summary>
        /// One entry per spin; m_iRound indexes the entry being played, and CHECKROUND ends the
        /// bonus once it passes the last one.
        /// </summary>
        public List<GameData.BonusData> m_DataList = new List<GameData.BonusData>();

        /// <summary>
        /// Frame counter for the current phase; phases that hand over set it to 0, so the next
        /// phase counts from 1.
        /// </summary>
        private int m_iTimer;
        private float m_fAlpha;

        public FanShow m_FanShow;

        /// <summary>
        /// Sub-step inside START step 2, ROUNDPLAY and CONUTING. In the first two it is -1 while
        /// waiting for FanShow: FanShowFadeOut sets 0 and FanShowEnd sets 1.
        /// </summary>
        private int m_iStep;
        /// <summary>
        /// Read from the game control when ROLL ends and used by the STOP that follows.
        /// </summary>
        private bool m_bTurbo;

        /// <summary>
        /// Previous grid in the bonus layout (3,4,4,4,3 cells). SetGameType fills it with 99. At
        /// ROLL frame 10 it becomes the lock map: lock icon on the locked cells of bars 1-4, -1
        /// elsewhere. CHECKLOCK replaces it with the round's icons. CHECKROUND compares it with the
        /// next round.
        /// </summary>
        int[][] tempIcons = new int[][] {new int[] { 99, 99, 99 }, new int[] { 99, 99, 99, 99 }, new int[] { 99, 99, 99, 99 }, new int[] { 99, 99, 99, 99 }, new int[] { 99, 99, 99 }, };
        /// <summary>
        /// Landing icons handed to m_Slot.SetTarget during ROLL; same shape as tempIcons.
        /// </summary>
        int[][] targetIcons = new int[][] { new int[3], new int[4], new int[4], new int[4], new int[3], };
        /// <summary>
        /// Icon id the current bonus round locks; it also picks the character, the sound and the
        /// bar effect in SHOWPLAY. It is loaded from the data in InitBonusData and again when
        /// CHECKROUND opens a new bonus round.
        /// </summary>
        int m_iLockIcon = -1;
        /// <summary>
        /// Grid for the normal 4,3,3,3,4 layout; InitBonusData replaces it and OVER hands it to
        /// SetGameType(false) to rebuild the base slot.
        /// </summary>
        int[][] m_Main = new int[][] { new int[4], new int[3], new int[3], new int[3], new int[4] };


        /// <summary>
        /// -1 while START is not running; 0 waits for the start message animation, 1 plays the
        /// round banner intro, 2 waits for FanShow.
        /// </summary>
        int m_iStartStep = -1;
        /// <summary>
        /// True for a bar whose every cell is locked; ROLL and STOP skip such bars. Only
        /// SetGameType(true) and ROUNDPLAY clear it, so locks build up across spins within one
        /// bonus round.
        /// </summary>
        bool[] m_bLock = new bool[5];


        /// <summary>
        /// Number shown on the round banner; starts at 1 and grows each time CHECKROUND opens a new
        /// bonus round.
        /// </summary>
        int m_iBonusRoundCount = 1;
        /// <summary>
        /// Visible cells per bar in the active layout, written by SetGameType.
        /// </summary>
        int[] IconsCount = new int[5];

        /// <summary>
        /// Loop counters are fields shared by every loop in this class; m_iRound is the index of
        /// the current entry in m_DataList.
        /// </summary>
        int i, j, m_iRound;

        /// <summary>
        /// Locked cells counted so far in the bar CHECKLOCK is scanning; reaching the bar's length
        /// locks the whole bar.
        /// </summary>
        int m_iIdleBar;

        /// <summary>
        /// Returns the overlays to their idle look; OVER calls it just before raising onBonusEnd.
        /// </summary>
        public void Reset()
        {
            m_CharAttack[0].SetActive(false);
            m_CharAttack[1].SetActive(false);

            m_3DTexture.alpha = 1.0f;
            m_Mask.alpha = 0;
            m_GameOver.alpha = 0;
            m_Mask.gameObject.SetActive(false);
            m_GameOver.gameObject.SetActive(false);


            m_3DObj.SetActive(false);
        }

        private void Start()
        {
            // Takes the first GameRoot found; its control object supplies the turbo flag and
            // receives the won score.
            m_GameControl = FindObjectOfType<GameRoot>().m_GameControl;

            // These callbacks drive the sub-steps: the FanShow pair sets m_iStep, and the start
            // message's idle event moves START to step 1.
            m_FanShow.onStopEnd = FanShowEnd;
            m_FanShow.onFadeOut = FanShowFadeOut;

            m_StartMsg.GetComponentInChildren<AniCallBack>().onAniIdle = StartMsgIdle;
        }

        private void Update()
        {
            // One state branch runs per frame, and a state set inside a branch starts acting on
            // the next frame.
            if (m_Status == enuStatus.NO_ACTION)
                return;

            if (m_Status == enuStatus.START)
            {
                // Step 0: sound at frame 1, then at frame 30 the start message, the 0.6 mask and
                // the 3D object appear; nothing else happens until StartMsgIdle sets step 1.
                if (m_iStartStep == 0)
                {
                    m_iTimer++;
                    if (m_iTimer == 1)
                    {
                        SoundMgr.m_Instance.PlaySound(11);
                    }
                    else if (m_iTimer == 30)
                    {
                        m_Mask.alpha = 0.6f;
                        m_StartMsg.SetActive(true);
                        m_Mask.gameObject.SetActive(true);
                        m_3DObj.SetActive(true);


                        m_fAlpha = 1.0f;
                        SoundMgr.m_Instance.PlaySound(12);
                    }
                }
                else if (m_iStartStep == 1)
                {
                    m_iTimer++;
                    // Frames 31-44 fade both bonus messages out; at frame 40 the Lerp factor is
                    // (40-30)/15, about 0.67, so alpha is about 0.33.
                    if (m_iTimer > 30 && m_iTimer < 45)
                    {
                        m_fAlpha = Mathf.Lerp(1.0f, 0, (m_iTimer - 30) / 15.0f);
                        m_BonusMsg[0].alpha = m_fAlpha;
                        m_BonusMsg[1].alpha = m_fAlpha;
                    }
                    else if (m_iTimer == 45)
                    {
                        // Frame 45: the start message is hidden with its Animator on again, and
                        // the bonus messages go back to alpha 1 for their next showing. The round
                        // banner and FanShow then take over.
                        m_StartMsg.GetComponentInChildren<Animator>().enabled = true;
                        m_StartMsg.SetActive(false);

                        m_BonusMsg[0].alpha = 1;
                        m_BonusMsg[1].alpha = 1;

                        m_3DTexture.alpha = 0;
                        m_BonusRound.gameObject.SetActive(true);
                        m_BonusRound.Play(m_iBonusRoundCount);
                        m_FanShow.Set(m_iLockIcon);
                    }
                    else if (m_iTimer == 75)
                    {
                        SoundMgr.m_Instance.PlaySound(13);
                    }
                    else if (m_iTimer > 90 && m_iTimer < 105)
                    {
                        // Frames 91-104 add 0.06 fourteen times (0.84 from 0); frame 108 then
                        // snaps alpha to 1 and hands over to FanShow.
                        m_3DTexture.alpha += 0.06f;
                    }
                    else if (m_iTimer == (75 + 33))
                    {
                        m_3DTexture.alpha = 1;
                        m_FanShow.Play();

                        // m_iStep -1 makes step 2 idle until a FanShow callback picks a sub-step.
                        m_iTimer = 0;
                        m_iStep = -1;
                        m_iStartStep = 2;
                    }
                }
                else if (m_iStartStep == 2)
                {
                    // Sub-step 0 (after FanShowFadeOut): raise the mask to full, then switch the
                    // slot to the bonus layout behind it.
                    if (m_iStep == 0)
                    {
                        m_iTimer++;
                        if (m_iTimer < 15)
                        {
                            if (m_iTimer == 1)
                            {
                                SoundMgr.m_Instance.StopMusic(1);
                                SoundMgr.m_Instance.PlayMusic(16, 1);
                            }
                            // Fourteen steps of 0.02 on top of the 0.6 set in step 0 reach 0.88
                            // before frame 15 sets 1.
                            m_Mask.alpha += 0.02f;
                        }
                        else if (m_iTimer == 15)
                        {
                            m_Mask.alpha = 1;
                            m_IconAni.StopAni();

                            m_Slot.ResetIconVisible();
                            // SetGameType fills tempIcons with 99 before m_Slot.Init reads the
                            // same array, so the bars start with 99 in every cell.
                            SetGameType(true, tempIcons);

                            m_IconAni.SetLockType(m_iLockIcon);
                        }
                    }
                    else if (m_iStep == 1)
                    {
                        // Sub-step 1 (after FanShowEnd): fade out the 3D texture and the mask over
                        // 14 frames, stop the banner and go to SHOWPLAY.
                        m_iTimer++;
                        if (m_iTimer < 15)
                        {
                            m_3DTexture.alpha -= 0.06f;
                            m_Mask.alpha -= 0.06f;
                        }
                        else if (m_iTimer == 15)
                        {
                            m_3DTexture.alpha = 0;
                            m_Mask.alpha = 0;
                            m_BonusRound.Stop();

                            // START becomes inactive until the next Play sets step 0.
                            m_iStartStep = -1;
                            m_iTimer = 0;
                            m_Status = enuStatus.SHOWPLAY;
                        }
                    }
                }
            }
            else if (m_Status == enuStatus.SHOWPLAY)
            {
                // Shows the lock icon's character, plays the bar effect at frame 15, fades the
                // character out over frames 31-44 and starts ROLL at frame 75.
                m_iTimer++;
                if (m_iTimer == 1)
                {
                    m_3DTexture.alpha = 1;
                    m_CharAttack[m_iLockIcon].SetActive(true);
                    SoundMgr.m_Instance.PlaySound(m_iLockIcon == 0 ? 14 : 15);
                }
                else if (m_iTimer == 15)
                {
                    m_IconAni.SetBonusBarAni(m_iLockIcon);
                }
                else if (m_iTimer > 30 && m_iTimer < 45)
                {
                    m_fAlpha = Mathf.Lerp(1.0f, 0, (m_iTimer - 30) / 15.0f);
                    m_3DTexture.alpha = m_fAlpha;
                }
                else if (m_iTimer == 45)
                {
                    m_3DTexture.alpha = 0;
                    m_CharAttack[m_iLockIcon].SetActive(false);
                }
                else if (m_iTimer == (45 + 30))
                {
                    m_Status = enuStatus.ROLL;
                    m_iTimer = 0;
                }
            }
            else if (m_Status == enuStatus.ROLL)
            {
                // Bar 0 is set idle and is never given SetBarRun; bars 1-4 start at frames 1, 3, 6
                // and 9, skipping locked bars.
                m_iTimer++;
                if (m_iTimer == 1)
                {
                    m_Slot.ResetIconVisible();
                    for (i = 1; i < 5; i++)
                    {
                        m_IconAni.StopBarAni(i);
                    }
                    m_Slot.SetBarIdle(0);
                    if (m_bLock[1] == false)
                        m_Slot.SetBarRun(1, m_iLockIcon);

                    #region SOUND
                    SoundMgr.m_Instance.PlayMusic(0, 3);
                    #endregion
                }
                else if (m_iTimer == 3)
                {
                    if (m_bLock[2] == false)
                        m_Slot.SetBarRun(2, m_iLockIcon);
                }
                else if (m_iTimer == 6)
                {
                    if (m_bLock[3] == false)
                        m_Slot.SetBarRun(3, m_iLockIcon);
                }
                else if (m_iTimer == 9)
                {
                    if (m_bLock[4] == false)
                        m_Slot.SetBarRun(4, m_iLockIcon);
                }
                else if (m_iTimer == 10)
                {
                    // Targets are set at frame 10, after every bar has been started.
                    m_Slot.SetTarget(targetIcons);

                    // Rebuilds tempIcons as this round's lock map: lock icon on locked cells of
                    // bars 1-4, -1 elsewhere, including all of bar 0. If the round has locks,
                    // CHECKLOCK later overwrites it with the real icons.
                    for (i = 0; i < 5; i++)
                    {
                        for (j = 0; j < tempIcons[i].Length; j++)
                        {
                            if (m_DataList[m_iRound].m_bIsLock[i][j] == true && i != 0)
                                tempIcons[i][j] = m_iLockIcon;
                            else
                                tempIcons[i][j] = -1;
                        }
                    }
                }
                else if (m_iTimer == 60)
                {
                    // After 60 frames of spin the bars are told to stop; the turbo flag is sampled
                    // here for that STOP.
                    m_Status = enuStatus.STOP;
                    m_iTimer = 0;

                    #region SOUND


                    if (m_GameControl.IsTurbo())
                    {
                        m_bTurbo = true;
                    }
                    else {
                        m_bTurbo = false;
                    }
                    
                    #endregion
                }
            }
            else if (m_Status == enuStatus.STOP)
            {
                // Turbo stops all unlocked bars in a single frame and moves on without waiting for
                // them to settle.
                if (m_bTurbo == true)
                {
                    if (m_iTimer == 0)
                    {
                        for (i = 1; i < 5; i++)
                        {
                            if (m_bLock[i] == false)
                                m_Slot.SetBarStop(i);
                        }

                        m_Status = enuStatus.CHECKCONUTING;
                        m_iTimer = 0;
                    }
                }
                else
                {
                    // Normal mode stops bars 1-4 at frames 0, 3, 6 and 9. It then polls until each
                    // of bars 1-4 reports NO_ACTION; bar 0 is not checked.
                    if (m_iTimer == 0)
                    {
                        if (m_bLock[1] == false)
                            m_Slot.SetBarStop(1);
                    }
                    else if (m_iTimer == 3)
                    {
                        if (m_bLock[2] == false)
                            m_Slot.SetBarStop(2);
                    }
                    else if (m_iTimer == 6)
                    {
                        if (m_bLock[3] == false)
                            m_Slot.SetBarStop(3);
                    }
                    else if (m_iTimer == 9)
                    {
                        if (m_bLock[4] == false)
                            m_Slot.SetBarStop(4);
                    }
                    else if (m_iTimer > 9 &&
                        m_Slot.m_BarList[1].m_enuStatus == SlotBar.enuStatus.NO_ACTION &&
                        m_Slot.m_BarList[2].m_enuStatus == SlotBar.enuStatus.NO_ACTION &&
                        m_Slot.m_BarList[3].m_enuStatus == SlotBar.enuStatus.NO_ACTION &&
                        m_Slot.m_BarList[4].m_enuStatus == SlotBar.enuStatus.NO_ACTION)
                    {
                        m_Status = enuStatus.CHECKCONUTING;
                        m_iTimer = 0;
                        // Returning skips the increment below, so CHECKCONUTING starts from 0.
                        return;
                    }
                    m_iTimer++;
                }
            }
            else if (m_Status == enuStatus.CHECKCONUTING)
            {
                m_iTimer++;
                if (m_iTimer == 1)
                {
                    SoundMgr.m_Instance.StopMusic(3);
                }
                else if (m_iTimer == 15)
                {
                    // Step 0 begins the payout.
                    m_iStep = 0;
                    m_Status = enuStatus.CONUTING;
                    m_iTimer = 0;
                }
            }
            else if (m_Status == enuStatus.CONUTING)
            {
                if (m_iStep == 0)
                {
                    m_iTimer++;
                    if (m_iTimer == 1)
                    {
                        // A round with score 0 skips the payout and CHECKLOCK entirely and goes
                        // straight to CHECKROUND.
                        if (m_DataList[m_iRound].m_iScore > 0)
                        {
                            for (i = 1; i < 5; i++)
                            {
                                m_IconAni.SetBarAni(i, m_DataList[m_iRound].m_AniIcons[i]);
                                m_IconAni.PlayBarAni(i);
                            }
                            m_Slot.SetAniIconInvisible(m_DataList[m_iRound].m_AniIcons);
                            m_IconAni.PlayFrame(m_DataList[m_iRound].m_AniIcons);
                            SoundMgr.m_Instance.PlaySound(3);
                        }
                        else
                        {
                            m_Status = enuStatus.CHECKROUND;
                            m_iTimer = 0;
                        }
                    }
                    else if (m_iTimer == 15)
                    {
                        // Frame 15 draws the win lines; frame 30 starts the score count and a coin
                        // burst sized by the score.
                        m_Lines.PlayLines(m_DataList[m_iRound].m_LineList);
                    }
                    else if (m_iTimer == 30)
                    {
                        m_Score.SetScore(m_DataList[m_iRound].m_iScore);
                        m_Score.StartShow();

                        m_ParticleEffect.PlayParticle(m_DataList[m_iRound].m_iScore);
                        SoundMgr.m_Instance.PlaySound(4);
                    }
                    else if (m_iTimer >= 30 + 60 && m_Score.IsRunOver_Add())
                    {
                        // Runs from frame 90, and only after the score has finished counting up,
                        // so a longer count just waits. The score then goes to GameRoot and starts
                        // its move.
                        GetComponentInParent<GameRoot>().SetRPGAttack(m_DataList[m_iRound].m_iScore);


                        m_Score.SetScoreMove();
                        m_iStep = 1;
                        m_iTimer = 0;
                    }
                }
                else if (m_iStep == 1)
                {
                    m_iTimer++;
                    // Ten frames later the coins start flying; step 2 then waits at least 10 more
                    // frames and until the score move has ended.
                    if (m_iTimer == 10)
                    {
                        m_ParticleEffect.MoveToTarget();
                        m_iStep = 2;
                        m_iTimer = 0;
                    }
                }
                else if (m_iStep == 2)
                {
                    m_iTimer++;
                    if (m_iTimer >= 10)
                    {
                        if (m_Score.IsRunOver_Move())
                        {
                            m_ParticleEffect.Reset();
                            m_Score.Reset();

                            // The win is added to the control's total only after the move
                            // animation has finished.
                            m_GameControl.scoreValue += m_DataList[m_iRound].m_iScore;

                            m_Status = enuStatus.CHECKLOCK;
                            m_iTimer = 0;
                        }
                    }
                }
            }
            else if (m_Status == enuStatus.CHECKLOCK)
            {
                m_iTimer++;
                if (m_iTimer == 1)
                {
                    // Clears the line and frame effects. When there are locks, every bar's icons
                    // go into tempIcons and locked cells get icon 99 in the slot. A bar with all
                    // cells locked is set idle and flagged in m_bLock: bar 1 has 4 cells, so 4
                    // locked cells bring m_iIdleBar to 4 and lock the bar.
                    m_Lines.StopLines();
                    m_IconAni.StopFrame();

                    if (m_DataList[m_iRound].m_iLockCount > 0)
                    {
                        for (i = 0; i < 5; i++)
                        {
                            // Counted per bar, so the count restarts for each i.
                            m_iIdleBar = 0;
                            if (i > 0)
                            {
                                // Bar 0 gets no lock animation, though its icons are still copied
                                // and its locked cells still marked.
                                m_IconAni.PlayBarLock(i, m_DataList[m_iRound].m_bIsLock[i]);
                            }
                            for (j = 0; j < tempIcons[i].Length; j++)
                            {
                                tempIcons[i][j] = m_DataList[m_iRound].m_Icons[i][j];
                                if (m_DataList[m_iRound].m_bIsLock[i][j] == true)
                                {
                                    m_iIdleBar++;
                                    m_Slot.SetBarIcon(i, j, 99);

                                    if (m_iIdleBar == tempIcons[i].Length)
                                    {
                                        m_Slot.SetBarIdle(i);
                                        m_bLock[i] = true;
                                    }
                                }
                            }
                        }

                        // Sound 18 plays only when this round added locks.
                        if (m_DataList[m_iRound].m_iNewLockCount > 0)
                        {
                            SoundMgr.m_Instance.PlaySound(18);
                        }
                    }
                }
                else if (m_iTimer == 15)
                {
                    m_Status = enuStatus.CHECKROUND;
                    m_iTimer = 0;
                }
            }
            else if (m_Status == enuStatus.CHECKROUND)
            {
                m_iTimer++;
                if (m_iTimer == 1)
                {
                    // m_iRound now points at the next entry; the test below reads the finished
                    // round at m_iRound - 1.
                    m_iRound++;

                    if (m_iRound < m_DataList.Count)
                    {
                        // A new bonus round opens when the finished spin added no locks or had 15
                        // or more locked cells. 15 is the cell count of bars 1-4 in the bonus
                        // layout (4+4+4+3). Otherwise the next spin rolls within the same bonus
                        // round.
                        if (m_DataList[m_iRound - 1].m_iNewLockCount <= 0 || m_DataList[m_iRound - 1].m_iLockCount >= 15)
                        {
                            m_iBonusRoundCount++;
                            m_iLockIcon = m_DataList[m_iRound].m_iLockIcon;

                            m_3DTexture.alpha = 0f;
                            m_Mask.alpha = 0f;

                            m_3DObj.SetActive(true);
                        }
                        else
                        {
                            // The next spin stays in this bonus round and its targets come from
                            // the next entry. A cell that held the lock icon and is the lock icon
                            // again gets a random id from 2 to 7 instead, since integer
                            // Random.Range excludes 8. ROLL starts on the next frame, so the
                            // frames below are not reached.
                            m_Status = enuStatus.ROLL;

                            for (i = 0; i < 5; i++)
                            {
                                for (j = 0; j < tempIcons[i].Length; j++)
                                {
                                    targetIcons[i][j] = m_DataList[m_iRound].m_Icons[i][j];

                                    if (tempIcons[i][j] == m_iLockIcon)
                                    {
                                        if (m_DataList[m_iRound].m_Icons[i][j] == m_iLockIcon)
                                        {
                                            targetIcons[i][j] = UnityEngine.Random.Range(2, 8);
                                        }
                                    }
                                }
                            }

                            m_iTimer = 0;
                        }
                    }
                    else
                    {
                        // No entries are left: clear the bar effects and start OVER with the
                        // game-over sprite shown at alpha 0.
                        m_Slot.ResetIconVisible();
                        for (i = 1; i < 5; i++)
                        {
                            m_IconAni.StopBarAni(i);
                        }

                        m_Status = enuStatus.OVER;


                        m_Mask.alpha = 0;
                        m_GameOver.alpha = 0;
                        m_GameOver.gameObject.SetActive(true);
                        m_iTimer = 0;
                    }
                }
                else if (m_iTimer < 15)
                {
                    // Frames 2-14 add 0.04 thirteen times (0.52); frame 15 then sets 0.6 and shows
                    // the banner with the new round count.
                    m_Mask.alpha += 0.04f;
                }
                else if (m_iTimer == 15)
                {
                    m_3DTexture.alpha = 0;
                    m_Mask.alpha = 0.6f;



                    m_BonusRound.Play(m_iBonusRoundCount);
                    m_FanShow.Set(m_iLockIcon);
                }
                else if (m_iTimer == 15 + 30)
                {
                    SoundMgr.m_Instance.PlaySound(13);
                }
                else if (m_iTimer > 60 && m_iTimer < 60 + 12)
                {
                    // Frames 61-71 add 0.06 eleven times (0.66); frame 75 snaps to 1 and starts
                    // FanShow, whose callbacks then drive ROUNDPLAY.
                    m_3DTexture.alpha += 0.06f;
                }
                else if (m_iTimer == 60 + 15)
                {
                    m_3DTexture.alpha = 1;
                    m_FanShow.Play();

                    m_iStep = -1;
                    m_Status = enuStatus.ROUNDPLAY;
                    m_iTimer = 0;
                }
            }
            else if (m_Status == enuStatus.ROUNDPLAY)
            {
                // Sub-step 0 (FanShowFadeOut): behind a full mask, clear every bar lock, put 99 in
                // the cells of bars 1-4 and load the new round's targets.
                if (m_iStep == 0)
                {
                    m_iTimer++;
                    if (m_iTimer < 15)
                    {
                        m_Mask.alpha += 0.02f;
                    }
                    else if (m_iTimer == 15)
                    {
                        m_Mask.alpha = 1;
                        m_IconAni.SetLockType(m_iLockIcon);

                        m_Slot.ResetSlotWork();

                        for (i = 0; i < 5; i++)
                        {
                            m_bLock[i] = false;
                            for (j = 0; j < tempIcons[i].Length; j++)
                            {
                                if (i > 0)
                                    m_Slot.SetBarIcon(i, j, 99);

                                targetIcons[i][j] = m_DataList[m_iRound].m_Icons[i][j];
                            }
                            // Also sets index IconsCount[i], one past the cells the inner loop
                            // covers, for every bar including bar 0.
                            m_Slot.SetBarIcon(i, IconsCount[i], 99);
                        }

                        m_IconAni.StopLock();
                        m_IconAni.StopAni();


                        m_Slot.ResetIconVisible();
                    }
                }
                else if (m_iStep == 1)
                {
                    // Sub-step 1 (FanShowEnd): fade out and return to SHOWPLAY, which shows the
                    // new lock character before the next ROLL.
                    m_iTimer++;
                    if (m_iTimer < 15)
                    {
                        m_3DTexture.alpha -= 0.06f;
                        m_Mask.alpha -= 0.06f;
                    }
                    else if (m_iTimer == 15)
                    {
                        m_3DTexture.alpha = 0;
                        m_Mask.alpha = 0;



                        m_BonusRound.Stop();
                        m_Status = enuStatus.SHOWPLAY;
                        m_iTimer = 0;
                    }
                }
            }
            else if (m_Status == enuStatus.OVER)
            {
                // Timeline: music fade at 30 and game-over fade-in over 31-59, then the mask fades
                // in over 91-119. At 120 the normal layout is rebuilt behind the full mask, both
                // fade out over 121-149, and at 150 the bonus ends.
                m_iTimer++;

                if (m_iTimer == 30)
                {
                    SoundMgr.m_Instance.MusicFadeOut(1);
                }
                else if (m_iTimer > 30 && m_iTimer < 60)
                {
                    m_fAlpha = Mathf.Lerp(0.0f, 1.0f, (m_iTimer - 30) / 30.0f);
                    m_GameOver.alpha = m_fAlpha;
                }
                else if (m_iTimer == 60)
                {
                    m_GameOver.alpha = 1;
                    m_fAlpha = 0;
                }
                else if (m_iTimer > 90 && m_iTimer < 120)
                {
                    m_fAlpha = Mathf.Lerp(0.0f, 1.0f, (m_iTimer - 90) / 30.0f);
                    m_Mask.alpha = m_fAlpha;
                }
                else if (m_iTimer == 120)
                {
                    m_Mask.alpha = 1;

                    m_Slot.ResetSlotWork();


                    m_IconAni.StopLock();
                    m_IconAni.StopAni();
                    // Rebuilds the slot with 4,3,3,3,4 bars from the grid passed to InitBonusData.
                    SetGameType(false, m_Main);

                    m_fAlpha = 1.0f;
                }
                else if (m_iTimer > 120 && m_iTimer < 150)
                {
                    m_fAlpha = Mathf.Lerp(1.0f, 0, (m_iTimer - 120) / 30.0f);
                    m_Mask.alpha = m_fAlpha;
                    m_GameOver.alpha = m_fAlpha;
                }
                else if (m_iTimer == 150)
                {
                    #region SOUND
                    SoundMgr.m_Instance.StopMusic(5);

                    SoundMgr.m_Instance.PlayMusic(5, 0, true);
                    #endregion

                    // Status is cleared before the callback and nothing runs after it, so
                    // onBonusEnd can call InitBonusData and Play again.
                    m_Status = enuStatus.NO_ACTION;
                    Reset();

                    if (onBonusEnd != null)
                        onBonusEnd();
                }
            }
        }

        /// <summary>
        /// Starts at START step 0; InitBonusData must have run first, since later steps read
        /// m_iLockIcon and m_DataList[m_iRound].
        /// </summary>
        public void Play()
        {
            m_iTimer = 0;
            m_Status = enuStatus.START;
            m_fAlpha = 1.0f;
            m_iStartStep = 0;
        }

        /// <summary>
        /// Requires at least one entry in data, since entry 0's lock icon is read. Clear empties
        /// the list object held before, and then the reference to data is stored.
        /// </summary>
        public void InitBonusData(List<GameData.BonusData> data, int[][] main)
        {
            m_DataList.Clear();
            m_DataList = data;
            m_iRound = 0;
            m_iLockIcon = m_DataList[m_iRound].m_iLockIcon;

            m_Main = main;

            m_iBonusRoundCount = 1;
            m_iStartStep = -1;
        }

        /// <summary>
        /// Switches the slot between the normal (4,3,3,3,4) and bonus (3,4,4,4,3) bar sizes, then
        /// reinitializes bars, lines and icon animation with data. The bonus branch reads
        /// m_DataList[m_iRound], so it needs loaded data. It also fills tempIcons with 99, which
        /// changes data when tempIcons is the array passed in.
        /// </summary>
        void SetGameType(bool bonus, int[][] data)
        {
            if (bonus == false)
            {
                {
                    IconsCount[0] = 4;
                    IconsCount[1] = 3;
                    IconsCount[2] = 3;
                    IconsCount[3] = 3;
                    IconsCount[4] = 4;

                    m_BgMgr.SetNormalBG();
                    m_Slot.SetWildDownWork(true);


                    m_BonusRound.gameObject.SetActive(false);
                }
            }
            else
            {
                {
                    IconsCount[0] = 3;
                    IconsCount[1] = 4;
                    IconsCount[2] = 4;
                    IconsCount[3] = 4;
                    IconsCount[4] = 3;

                    m_BgMgr.SetBonusBg();
                    for (i = 0; i < 5; i++)
                    {
                        m_bLock[i] = false;
                        for (j = 0; j < tempIcons[i].Length; j++)
                        {
                            targetIcons[i][j] = m_DataList[m_iRound].m_Icons[i][j];
                            tempIcons[i][j] = 99;
                        }
                        m_Slot.SetBarIcon(i, IconsCount[i], 99);
                    }

                    m_Slot.SetWildDownWork(false);


                }
            }
            m_Lines.SetType(bonus);

            m_Slot.SetBarIconsCount(IconsCount);
            m_Slot.Init(data);


            m_IconAni.SetSize(IconsCount);
        }

        /// <summary>
        /// Picks sub-step 1, the fade-out, of START step 2 or ROUNDPLAY.
        /// </summary>
        void FanShowEnd()
        {
            m_iStep = 1;
            m_iTimer = 0;
        }

        /// <summary>
        /// Picks sub-step 0, which raises the mask and rebuilds the slot behind it.
        /// </summary>
        void FanShowFadeOut()
        {
            m_iStep = 0;
            m_iTimer = 0;
        }

        /// <summary>
        /// Fires when the start message animation reaches idle; it freezes the animation there and
        /// starts START step 1.
        /// </summary>
        void StartMsgIdle()
        {
            m_iStartStep = 1;
            m_iTimer = 0;
            m_StartMsg.GetComponentInChildren<Animator>().enabled = false;
        }
    }
}

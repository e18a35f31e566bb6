/*
 * Runs a frame-counted state machine for a ball-and-food track scene. Public calls such as
 * PlayBall, PlayFood, ResetBall, ResetFood and setManBack pick a state and zero m_iTimer. Update
 * then advances one step per frame, moving sprites through the coordinate tables and playing man
 * animations and sounds. A ball round goes BallRun, BallStop, BallLift, BallLiftBack, or BallRun
 * then BallLiftFail when a fail was requested; a food round goes FoodRun, FoodWait, FoodSelect,
 * FoodShow, RedBallShow, FoodReset. Progress goes out through m_FUNBall codes 1 to 4, m_FUNFood
 * and m_FUNManFail, and all states share m_iTimer, m_Pos, m_EulerAngles, m_bRerverse and the i and
 * j loop fields.
 */
using UnityEngine;

namespace Galrimex
{
    public class TrackMgr : MonoBehaviour
    {
        /// <summary>
        /// Callback shape for m_FUNBall and m_FUNFood. For m_FUNBall the int is a step code: 1
        /// while the ball is stopped or failing, 2 when the lift-back ends, 3 when the chosen food
        /// finishes rising and 4 when the food reset ends. For m_FUNFood it is the clicked food's
        /// slot index.
        /// </summary>
        public delegate void FUNDEF_Ball(int index);
        public delegate void FUNDEF_Fail();
        public event FUNDEF_Ball m_FUNBall;
        public event FUNDEF_Ball m_FUNFood;
        /// <summary>
        /// Raised after the last frame of the fail path, by which time m_iBall is already -1.
        /// </summary>
        public event FUNDEF_Fail m_FUNManFail;
        public ManAni m_Man;

        /// <summary>
        /// The ball that slides in, is lifted or fails; after a lift its look is copied to m_Ball2
        /// and it is hidden with alpha 0 until the next PlayBall.
        /// </summary>
        public UISprite m_Ball;
        /// <summary>
        /// Second ball sprite that only rolls off along m_ResetPos, either during the next BallRun
        /// or in BallReset.
        /// </summary>
        public UISprite m_Ball2;
        /// <summary>
        /// Update and the food methods index slots 0 to 2 directly, so this needs at least three
        /// entries; Awake subscribes OnFoodClick to every entry.
        /// </summary>
        public Food[] m_Foods;

        public BonusAni Track;
        public UISprite m_Wood;

        /// <summary>
        /// While true, FoodWait freezes the foods and auto-selects after 90 frames, and FoodSelect
        /// lights only the target; while false, FoodWait passes straight to FoodSelect, which
        /// cycles the glow across the slots.
        /// </summary>
        private bool m_bFoodWait = true;

        /// <summary>
        /// Ball index chosen by PlayBall; it picks the row of m_LiftPos and m_LiftScale, the sprite
        /// name and the sounds, and is set to -1 when BallReset or BallLiftFail ends.
        /// </summary>
        public int m_iBall = 0;
        /// <summary>
        /// Set when the lift-back hands the ball over to m_Ball2; while set, the next BallRun rolls
        /// m_Ball2 away on even frames and clears the flag on the last roll-off frame.
        /// </summary>
        private bool m_bResetBall = false;
        /// <summary>
        /// Locks food selection once setClickFood runs, so later clicks and the 90-frame
        /// auto-select return early; ResetFood clears it.
        /// </summary>
        private bool m_bFoodSelect = false;

        private enum enuStatus
        {
            NoAction,
            BallRun,
            BallStop,
            BallLift,
            BallLiftBack,
            BallReset,
            BallLiftFail,
            FoodRun,
            FoodSelect,
            FoodWait,
            FoodShow,
            RedBallShow,
            FoodReset,
            ManSupBack,
        }

        private enuStatus m_enuStatus = enuStatus.NoAction;

        /// <summary>
        /// Frames spent in the current state; every state-changing method zeroes it, so all
        /// durations are counted in Update calls rather than seconds.
        /// </summary>
        private int m_iTimer = 0;
        /// <summary>
        /// Lift style passed as the first argument to every m_Man.Play call; set by setLiftStatus
        /// and put back to 0 by ResetGame.
        /// </summary>
        private int m_iLiftStatus = 0;
        private int m_iSelect = 0;
        private int m_iSelectTarget = 0;
        private int m_iSelectCount = 0;
        /// <summary>
        /// Index into m_FoodSelectPosY that FoodShow leaves at 13 and RedBallShow then bounces
        /// between 9 and 13.
        /// </summary>
        private int m_iTemp = 0;
        /// <summary>
        /// Direction flag shared by FoodSelect's glow cycle and RedBallShow's bounce; true means
        /// stepping down.
        /// </summary>
        private bool m_bRerverse = false;
        private bool m_bFail = false;
        private bool m_bWinStatu = false;

        /// <summary>
        /// Start and end points of the BallRun slide, already in local coordinates, so Awake leaves
        /// them alone.
        /// </summary>
        private readonly Vector2 m_BallTargetPos = new Vector2(44f, -118f);
        private readonly Vector2 m_BallInitPos = new Vector2(-800f, -70f);
        private Vector2 m_Pos = Vector2.zero;

        /// <summary>
        /// One frame path per ball index for BallLift, one entry per two Update calls. Rows hold
        /// 15, 14 and 22 points, and each row's length decides when that lift ends. Awake converts
        /// them in place.
        /// </summary>
        private Vector2[][] m_LiftPos = new Vector2[][] {
            new Vector2[] {
                new Vector2(683f, 388f),
                new Vector2(689f, 194f),
                new Vector2(694f, -4f),
                new Vector2(708f, -161f),
                new Vector2(708f, -161f),
                new Vector2(708f, -161f),
                new Vector2(708f, -161f),
                new Vector2(713f, -45f),
                new Vector2(681f, 44f),
                new Vector2(746f, 22f),
                new Vector2(861f, -43f),
                new Vector2(930f, 13f),
                new Vector2(984f, 113f),
                new Vector2(995f, 155f),
                new Vector2(1003f, 145f),
            },
            new Vector2[] {
                new Vector2(683f, 396f),
                new Vector2(694f, 394f),
                new Vector2(696f, 361f),
                new Vector2(691f, 331f),
                new Vector2(694f, 298f),
                new Vector2(706f, 246f),
                new Vector2(714f, 199f),
                new Vector2(725f, 156f),
                new Vector2(745f, 125f),
                new Vector2(773f, 105f),
                new Vector2(816f, 85f),
                new Vector2(899f, 113f),
                new Vector2(998f, 144f),
                new Vector2(998f, 144f)
            },
            new Vector2[] {
                new Vector2(682f, 394f),
                new Vector2(682f, 394f),
                new Vector2(682f, 394f),
                new Vector2(682f, 394f),
                new Vector2(682f, 394f),
                new Vector2(684f, 393f),
                new Vector2(704f, 380f),
                new Vector2(726f, 463f),
                new Vector2(743f, 479f),
                new Vector2(756f, 493f),
                new Vector2(762f, 491f),
                new Vector2(763f, 482f),
                new Vector2(764f, 422f),
                new Vector2(746f, 318f),
                new Vector2(758f, 241f),
                new Vector2(777f, 170f),
                new Vector2(797f, 110f),
                new Vector2(821f, 104f),
                new Vector2(847f, 113f),
                new Vector2(900f, 113f),
                new Vector2(957f, 129f),
                new Vector2(1003f, 145f),
            }
        };

        /// <summary>
        /// Per-frame scale matching m_LiftPos row for row; the same index reads both tables, so
        /// their row lengths must stay equal.
        /// </summary>
        private Vector2[][] m_LiftScale = new Vector2[][] {
            new Vector2[] {
                new Vector2(1.29f, 1.29f),
                new Vector2(1.29f, 1.29f),
                new Vector2(1.27f, 1.27f),
                new Vector2(1.27f, 1.27f),
                new Vector2(1.27f, 1.27f),
                new Vector2(1.27f, 1.27f),
                new Vector2(1.27f, 1.27f),
                new Vector2(1.1f, 1.1f),
                new Vector2(0.91f, 1.06f),
                new Vector2(0.86f, 1.04f),
                new Vector2(1.01f, 1.04f),
                new Vector2(1.04f, 1.04f),
                new Vector2(1f, 1f),
                new Vector2(1f, 0.82f),
                new Vector2(1f, 1f),
            },
            new Vector2[]{
                new Vector2(1.3f, 1.3f),
                new Vector2(1.3f, 1.3f),
                new Vector2(1.26f, 1.26f),
                new Vector2(1.22f, 1.22f),
                new Vector2(1.16f, 1.16f),
                new Vector2(1.1f, 1.1f),
                new Vector2(1.05f, 1.05f),
                new Vector2(1.04f, 1.04f),
                new Vector2(1.03f, 1.03f),
                new Vector2(1.04f, 1.04f),
                new Vector2(1.05f, 1.05f),
                new Vector2(1.05f, 1.05f),
                new Vector2(1.05f, 1.05f),
                new Vector2(1.05f, 1.05f),
            },
            new Vector2[]{
                new Vector2(1.29f, 1.29f),
                new Vector2(1.29f, 1.29f),
                new Vector2(1.29f, 1.29f),
                new Vector2(1.29f, 1.29f),
                new Vector2(1.29f, 1.29f),
                new Vector2(1.24f, 1.24f),
                new Vector2(1.16f, 1.16f),
                new Vector2(1.16f, 1.16f),
                new Vector2(1.05f, 1.05f),
                new Vector2(1f, 1f),
                new Vector2(1f, 1f),
                new Vector2(1f, 1f),
                new Vector2(1f, 1f),
                new Vector2(1f, 1f),
                new Vector2(1f, 1f),
                new Vector2(1f, 1f),
                new Vector2(1f, 1f),
                new Vector2(1f, 1f),
                new Vector2(1f, 1f),
                new Vector2(1f, 1f),
                new Vector2(1f, 1f),
                new Vector2(1f, 1f),
            }
        };

        /// <summary>
        /// Z rotation per lift frame, used only for ball 0, so it must keep the same 15 entries as
        /// m_LiftPos[0].
        /// </summary>
        private int[] m_iLiftSkinRot = new int[] {
            0,0,0,0,0,0,0,0,-31,25,19,7,10,13,16
        };

        /// <summary>
        /// Z rotation per roll-off frame, read with the same index as m_ResetPos, so both must keep
        /// 8 entries.
        /// </summary>
        private int[] m_iResetRot = new int[] {
            0,17,34,51,69,86,103,120
        };

        /// <summary>
        /// Roll-off path for m_Ball2; its last index, 7, is reached on frame 14, so the roll-off
        /// inside BallRun is done well before BallRun's 24 frames end.
        /// </summary>
        private Vector2[] m_ResetPos = new Vector2[] {
                new Vector2(998f, 144f),
                new Vector2(1060f, 154f),
                new Vector2(1122f, 164f),
                new Vector2(1184f, 147f),
                new Vector2(1246f, 184f),
                new Vector2(1308f, 194f),
                new Vector2(1370f, 204f),
                new Vector2(1432f, 214f),
        };

        /// <summary>
        /// Path of a failed lift; with 13 points at one per two frames, BallLiftFail ends on frame
        /// 24.
        /// </summary>
        private Vector2[] m_FailPos = new Vector2[] {
            new Vector2(683f, 395f),
            new Vector2(697f, 398f),
            new Vector2(697f, 393f),
            new Vector2(697f, 390f),
            new Vector2(697f, 406f),
            new Vector2(700f, 405f),
            new Vector2(701f, 408f),
            new Vector2(701f, 408f),
            new Vector2(703f, 408f),
            new Vector2(704f, 408f),
            new Vector2(707f, 408f),
            new Vector2(707f, 408f),
            new Vector2(707f, 408f),
        };

        /// <summary>
        /// Shared rotation buffer; only z is ever written, so x and y stay zero.
        /// </summary>
        private Vector3 m_EulerAngles = Vector3.zero;

        /// <summary>
        /// Per-slot paths for FoodRun, 9 points each; FoodRun stops on the last index of row 0, so
        /// every row must be at least that long. Point 0 is also where FoodReset puts foods back.
        /// </summary>
        private Vector2[][] m_FoodPos = new Vector2[][] {
            new Vector2[]{
                new Vector2(-544f, 421f),
                new Vector2(-439f, 427f),
                new Vector2(-334f, 433f),
                new Vector2(-229f, 438f),
                new Vector2(-124f, 444f),
                new Vector2(-19f, 450f),
                new Vector2(85f, 456f),
                new Vector2(190f, 461f),
                new Vector2(295f, 467f),
            },
            new Vector2[]{
                new Vector2(-333f, 429f),
                new Vector2(-228f, 435f),
                new Vector2(-123f, 441f),
                new Vector2(-18f, 446f),
                new Vector2(87f, 452f),
                new Vector2(191f, 458f),
                new Vector2(296f, 464f),
                new Vector2(401f, 469f),
                new Vector2(506f, 475f),
            },
            new Vector2[]{
                new Vector2(-131f, 443f),
                new Vector2(-25f, 448f),
                new Vector2(81f, 454f),
                new Vector2(187f, 459f),
                new Vector2(293f, 465f),
                new Vector2(398f, 470f),
                new Vector2(504f, 475f),
                new Vector2(610f, 481f),
                new Vector2(716f, 486f),
            }
        };

        /// <summary>
        /// Y values for the chosen food as it rises in FoodShow and bobs in RedBallShow. Awake
        /// converts them with integer math, so 475 becomes 360 - 475 - 80 = -195.
        /// </summary>
        private int[] m_FoodSelectPosY = new int[] {
            475,
            459,
            443,
            428,
            412,
            396,
            397,
            402,
            408,
            413,
            409,
            405,
            400,
            396,
        };

        /// <summary>
        /// Food kind per slot, used as an index into m_FoodPrefix and, plus one, as the number
        /// passed to SetFood, so entries must be 0 to 4. PlayFood and setFood store the caller's
        /// array reference.
        /// </summary>
        private int[] m_FoodIndexs = new int[3] { 0, 0, 0 };

        private readonly string[] m_FoodPrefix = new string[5] { "cherry", "biscuits", "muffin", "sandwich", "steak" };


        /// <summary>
        /// Frames BallLiftBack must wait before it may finish: 30 after a win and 1 otherwise, set
        /// by CheckLiftBackStatus.
        /// </summary>
        private int m_iDelayWin = 1;

        /// <summary>
        /// Loop counters kept as fields and reused across Update and the public methods, so none of
        /// those methods may run inside another's loop over the same counter.
        /// </summary>
        private int i, j;

        /// <summary>
        /// Keeps the track still until PlayBall or PlayFood, then converts every coordinate table
        /// in place with x - 720 + 80 and y = 360 - y - 80. For example, (683, 388) becomes (43,
        /// -108). The arrays themselves are changed, so this must run only once per instance.
        /// </summary>
        void Awake()
        {
            Track.Pause();

            for(i = 0; i < m_LiftPos.Length; i++) 
            {
                for(j = 0; j < m_LiftPos[i].Length; j++)
                {
                    m_LiftPos[i][j].x = m_LiftPos[i][j].x - (1440f / 2) + 80f;
                    m_LiftPos[i][j].y = (720f / 2) - m_LiftPos[i][j].y - 80f;
                }
            }

            for (i = 0; i < m_ResetPos.Length; i++)
            {
                m_ResetPos[i].x = m_ResetPos[i].x - (1440f / 2) + 80f;
                m_ResetPos[i].y = (720f / 2) - m_ResetPos[i].y - 80f;
            }

            for (i = 0; i < m_FailPos.Length; i++)
            {
                m_FailPos[i].x = m_FailPos[i].x - (1440f / 2) + 80f;
                m_FailPos[i].y = (720f / 2) - m_FailPos[i].y - 80f;
            }

            for (i = 0; i< m_FoodPos.Length; i++)
            {
                for(j = 0; j < m_FoodPos[i].Length; j++)
                {
                    m_FoodPos[i][j].x = m_FoodPos[i][j].x - (1440f / 2) + 80f;
                    m_FoodPos[i][j].y = (720f / 2) - m_FoodPos[i][j].y - 80f;
                }
            }

            for (i = 0; i < m_FoodSelectPosY.Length; i++)
                m_FoodSelectPosY[i] = (720 / 2) - m_FoodSelectPosY[i] - 80;

            // Every food's click event is routed to OnFoodClick.
            for (i = 0; i < m_Foods.Length; i++)
                m_Foods[i].m_FUNClick += OnFoodClick;

            m_bResetBall = false;
        }

        /// <summary>
        /// Ticks the man animation every frame, then runs one step of the current state. Several
        /// cases end with a break inside an if, which leaves the switch and skips the m_iTimer++ at
        /// the end of the case; the new state has already zeroed the timer.
        /// </summary>
        void Update()
        {
            m_Man.tick();
            switch (m_enuStatus)
            {
                case enuStatus.NoAction:
                    break;
                case enuStatus.BallRun:
                    m_iTimer++;
                    // Slides m_Ball linearly over 24 frames; on frame 12 it is halfway, at (-378,
                    // -94).
                    m_Pos = Vector2.Lerp(m_BallInitPos, m_BallTargetPos, m_iTimer / 24f);
                    m_Ball.transform.localPosition = m_Pos;
                    if (m_iTimer == 24)
                    {
                        // m_bFail, set by PlayBall, decides whether the arrival leads to the lift
                        // or to the fail path.
                        if (!m_bFail)
                            m_enuStatus = enuStatus.BallStop;
                        else
                            m_enuStatus = enuStatus.BallLiftFail;
                        m_iTimer = 0;
                        Track.Pause();
                        SoundMgr.m_Instance.StopMusic(13);
                    }
                    else
                    {
                        // Rolls the previous ball, now shown as m_Ball2, off on even frames. Frame
                        // 2 uses index 1 and frame 14 uses index 7, the last, which clears the
                        // flag.
                        if (m_bResetBall)
                        {
                            if (m_iTimer == 1) SoundMgr.m_Instance.PlaySound(1, 1);
                            if (m_iTimer % 2 == 0)
                            {
                                m_Ball2.transform.localPosition = m_ResetPos[m_iTimer / 2];
                                m_EulerAngles.z = m_iResetRot[m_iTimer / 2];
                                m_Ball2.transform.localEulerAngles = m_EulerAngles;
                                if (m_iTimer / 2 == m_ResetPos.Length - 1)
                                {
                                    m_bResetBall = false;
                                    
                                }
                            }
                        }
                    }
                    break;
                case enuStatus.BallStop:
                    m_iTimer++;
                    // Frame 1 starts the man's lift-start animation and the per-ball sound; the
                    // lift itself then starts as soon as that animation stops.
                    if (m_iTimer == 1)
                    {
                        m_Man.Play(m_iLiftStatus, ManAni.enuType.man_02_lift, m_iBall);
                        if (m_iBall == 0)
                            SoundMgr.m_Instance.PlaySound(15, 1);
                        else if (m_iBall == 1)
                            SoundMgr.m_Instance.PlaySound(20, 1);
                        else if (m_iBall == 2)
                            SoundMgr.m_Instance.PlaySound(17, 1);
                    }
                    else if(m_iTimer > 1)
                    {
                        if (!m_Man.m_bIsPlay)
                            CheckLiftStatus();
                        // CheckLiftStatus zeroes m_iTimer, so code 1 fires here only if the
                        // animation is still playing on frame 10.
                        if (m_iTimer == 10 && m_FUNBall != null)
                            m_FUNBall(1);
                    }
                    
                    break;
                case enuStatus.BallLift:
                    // Lift frames advance every second Update; frame 0 also starts the lift
                    // animation for the chosen ball.
                    if(m_iTimer % 2 == 0)
                    {
                        if(m_iTimer / 2 == 0)
                            m_Man.Play(m_iLiftStatus, ManAni.enuType.man_01_liftBALLball, m_iBall);

                        m_Ball.transform.localPosition = m_LiftPos[m_iBall][m_iTimer / 2];
                        m_Ball.transform.localScale = m_LiftScale[m_iBall][m_iTimer / 2];
                        // Ball 0 also rotates per frame; balls 1 and 2 instead change the sprite
                        // depths of m_Wood and m_Ball on set frames.
                        if(m_iBall == 0)
                        {
                            m_EulerAngles.z = m_iLiftSkinRot[m_iTimer / 2];
                            m_Ball.transform.localEulerAngles = m_EulerAngles;

                        }else if(m_iBall == 1)
                        {
                            if (m_iTimer / 2 == 10) m_Wood.depth = 8;
                            else if (m_iTimer / 2 == 12) m_Wood.depth = 22;
                        }else if(m_iBall == 2)
                        {
                            if (m_iTimer / 2 == 7) m_Ball.depth = 9;
                            else if (m_iTimer / 2 == 17) m_Wood.depth = 8;
                            else if (m_iTimer / 2 == 21) m_Wood.depth = 22;
                        }
                        
                        // On the row's last point the landing sound plays, depths go back to 20
                        // and 22, and control passes to the lift-back; for ball 0 this is frame
                        // 28.
                        if(m_iTimer / 2 == m_LiftPos[m_iBall].Length - 1)
                        {
                            if (m_iBall == 0)
                                SoundMgr.m_Instance.PlaySound(16, 1);
                            else if (m_iBall == 1)
                                SoundMgr.m_Instance.PlaySound(21, 1);
                            else if (m_iBall == 2)
                                SoundMgr.m_Instance.PlaySound(19, 1);
                            
                            m_Ball.depth = 20;
                            m_Wood.depth = 22;
                            CheckLiftBackStatus(m_bWinStatu);
                            break;
                        }
                    }
                    m_iTimer++;
                    break;
                case enuStatus.BallLiftBack:
                    m_iTimer++;
                    // Finishes only after m_iDelayWin frames and once the back or win animation
                    // has stopped.
                    if(m_iTimer > m_iDelayWin && !m_Man.m_bIsPlay)
                    {
                        m_enuStatus = enuStatus.NoAction;
                        if (m_FUNBall != null)
                            m_FUNBall(2);
                        // Copies m_Ball's sprite, scale, rotation and world position to m_Ball2,
                        // then hides m_Ball. This lets the next BallRun bring in a fresh ball
                        // while m_Ball2 rolls off.
                        m_Ball2.spriteName = m_Ball.spriteName;
                        m_Ball2.transform.localScale = m_Ball.transform.localScale;
                        m_Ball2.transform.localEulerAngles = m_Ball.transform.localEulerAngles;
                        m_Ball2.transform.position = m_Ball.transform.position;
                        m_bResetBall = true;
                        m_Man.Play(m_iLiftStatus, ManAni.enuType.man_01_standby);
                        m_Ball.alpha = 0f;
                        m_iTimer = 0;
                    }
                    break;
                case enuStatus.BallReset:
                    // Rolls m_Ball2 along m_ResetPos starting at index 0 and ends on frame 14 with
                    // m_iBall set to -1.
                    if(m_iTimer % 2 == 0)
                    {
                        m_Ball2.transform.localPosition = m_ResetPos[m_iTimer / 2];
                        m_EulerAngles.z = m_iResetRot[m_iTimer / 2];
                        m_Ball2.transform.localEulerAngles = m_EulerAngles;
                        if (m_iTimer / 2 == m_ResetPos.Length - 1)
                        {
                            m_enuStatus = enuStatus.NoAction;
                            m_iTimer = 0;
                            m_iBall = -1;
                            break;
                        }
                    }
                    m_iTimer++;
                    break;
                case enuStatus.BallLiftFail:
                    if(m_iTimer % 2 == 0)
                    {
                        // Frame 0 starts the fail animation and sound and resets m_Ball's scale;
                        // after that m_Ball follows m_FailPos every second frame.
                        if(m_iTimer / 2 == 0)
                        {
                            m_Man.Play(m_iLiftStatus, ManAni.enuType.man_01_fail);
                            m_Ball.transform.localScale = new Vector2(1.28f, 1.28f);
                            SoundMgr.m_Instance.PlaySound(18, 1);
                        }


                        m_Ball.transform.localPosition = m_FailPos[m_iTimer / 2];

                        if(m_iTimer / 2 == m_FailPos.Length - 1)
                        {
                            m_enuStatus = enuStatus.NoAction;
                            m_iTimer = 0;
                            m_iBall = -1;
                            if (m_FUNManFail != null)
                                m_FUNManFail();
                            break;
                        }
                    }
                    // Code 1 fires on frame 10, before the fail path ends on frame 24.
                    if (m_iTimer == 10 && m_FUNBall != null)
                        m_FUNBall(1);
                    m_iTimer++;
                    break;
                case enuStatus.FoodRun:
                    // All three foods step together every second frame; with 9 points per row the
                    // move ends on frame 16, which stops the track and the looped sound.
                    if(m_iTimer % 2 == 0)
                    {
                        for(i = 0; i < 3; i++)
                            m_Foods[i].m_FoodTrans.localPosition = m_FoodPos[i][m_iTimer / 2];

                        if(m_iTimer / 2 == m_FoodPos[0].Length - 1)
                        {
                            SoundMgr.m_Instance.StopMusic(13);
                            SoundMgr.m_Instance.PlaySound(8, 1);
                            Track.Pause();
                            m_enuStatus = enuStatus.FoodWait;
                            m_iSelect--;
                            m_iTimer = 0;
                            break;
                        }
                    }
                        
                    m_iTimer++;
                    break;
                case enuStatus.FoodWait:
                    m_iTimer++;
                    // With m_bFoodWait set, frame 1 stops the foods and frame 90 selects the
                    // target, unless selection is already locked.
                    if(m_bFoodWait)
                    {
                        if (m_iTimer == 1) 
                        {
                            for (i = 0; i < 3; i++)
                                m_Foods[i].setbMove(false);

                        }
                        else if(m_iTimer == 90)
                        {
                            setClickFood();
                        }
                        
                    }
                    else
                    {
                        m_iTimer = 0;
                        m_enuStatus = enuStatus.FoodSelect;
                    }
                    break;
                case enuStatus.FoodSelect:
                    // Each glow step lasts 9 frames.
                    if(m_iTimer % 9 == 0)
                    {
                        if (!m_bFoodWait)
                        {
                            // The glow bounces between slots 0 and 2: starting from 1 going up, it
                            // lights 2, then 1, 0, then 1 again.
                            if (m_iSelect >= 2) m_bRerverse = true;
                            else if (m_iSelect <= 0) m_bRerverse = false;
                            
                            
                            m_iSelect = m_bRerverse ? m_iSelect - 1 : m_iSelect + 1;

                            for(i = 0; i < 3; i++)
                            {
                                if (i == m_iSelect)
                                    m_Foods[i].SetCoverGlow(true);
                                else
                                    m_Foods[i].SetCoverGlow(false);
                            }

                        }
                        else
                        {
                            // In auto mode setClickFood has already set m_iSelect to the target,
                            // so only that slot glows.
                            m_Foods[m_iSelect].SetCoverGlow(true);
                        }
                            
                            
                        m_iSelectCount++;
                        // Random.Range with ints excludes its upper bound, so each step draws 3, 4
                        // or 5 afresh, and the step must also sit on the target. After
                        // setClickFood the count starts at 2, so the first step reaches 3 and
                        // stops with a one-in-three chance.
                        if (m_iSelectCount >= Random.Range(3, 6) && m_iSelect == m_iSelectTarget)
                        {
                            // Reveals every slot's food, then keeps the target's x in m_Pos so
                            // FoodShow only changes y.
                            for (j = 0; j < 3; j++) 
                                m_Foods[j].SetFood(m_FoodPrefix[m_FoodIndexs[j]], m_FoodIndexs[j] + 1);
                            
                            m_enuStatus = enuStatus.FoodShow;
                            m_iTimer = 0;
                            m_Pos.x = m_Foods[m_iSelectTarget].m_FoodTrans.localPosition.x;
                            SoundMgr.m_Instance.PlaySound(7, 1);
                            break;
                        }
                    }
                    m_iTimer++;
                    break;
                case enuStatus.FoodShow: //먹이 이동
                    if(m_iTimer % 2 == 0)
                    {
                        // Moves the target food through the 14 y values every second frame, with
                        // its red ball 39 units higher. Index 13 is reached on frame 26, which
                        // reports code 3.
                        m_iTemp = m_iTimer / 2;
                        m_Pos.y = m_FoodSelectPosY[m_iTemp];
                        m_Foods[m_iSelectTarget].m_FoodTrans.localPosition = m_Pos;

                        m_Pos.y = m_FoodSelectPosY[m_iTemp] + 39;
                        m_Foods[m_iSelectTarget].m_RedBallTrans.localPosition = m_Pos;
                        if (m_iTemp == m_FoodSelectPosY.Length - 1)
                        {
                            if (m_FUNBall != null)
                                m_FUNBall(3);
                            m_enuStatus = enuStatus.RedBallShow;
                            SoundMgr.m_Instance.PlaySound(6, 1);
                            m_iTimer = 0;
                            break;
                        }
                    }

                    m_iTimer++;
                    break;
                case enuStatus.RedBallShow:
                    if(m_iTimer % 2 == 0)
                    {
                        if(m_iTimer / 2 == 0)
                        {
                            // On the first frame the target starts its red-ball animation and the
                            // other slots show their food.
                            for (i = 0; i < 3; i++)
                            {
                                if (i == m_iSelectTarget) m_Foods[i].PlayRedBall();
                                else m_Foods[i].SetFood(m_FoodPrefix[m_FoodIndexs[i]], m_FoodIndexs[i] + 1);
                            }
                        }
                        
                        // Starting from 13, the food bobs through 12, 11, 10, 9, back up through
                        // 10, 11, 12 to 13, and repeats.
                        if (m_iTemp >= m_FoodSelectPosY.Length - 1) m_bRerverse = true;
                        else if (m_iTemp <= 9) m_bRerverse = false;

                        m_iTemp = m_bRerverse ? m_iTemp - 1 : m_iTemp + 1;

                        m_Pos.y = m_FoodSelectPosY[m_iTemp];
                        m_Foods[m_iSelectTarget].m_FoodTrans.localPosition = m_Pos;

                        // Ends as soon as the target's red-ball animation stops; this is checked
                        // every second frame.
                        if (!m_Foods[m_iSelectTarget].m_bIsPlayRedBall)
                        {
                            ResetFood(); 
                            break;
                        }
                    }

                    m_iTimer++;
                    break;
                case enuStatus.FoodReset:
                    m_iTimer++;
                    // Fades the food sprites, and the red balls of the slots not chosen, over 10
                    // frames; alpha is 0.5 on frame 5.
                    for (i = 0; i < 3; i++)
                    {
                        m_Foods[i].m_Food.alpha = Mathf.Lerp(1f, 0f, m_iTimer / 10f);
                        if (i != m_iSelectTarget) m_Foods[i].m_RedBall.alpha = Mathf.Lerp(1f, 0f, m_iTimer / 10f);
                    }
                    if (m_iTimer == 10)
                    {
                        // Moves foods and red balls back to their first path point and restores
                        // food alpha; red-ball alpha is left as faded.
                        for (i = 0; i < 3; i++)
                        {
                            m_Foods[i].m_FoodTrans.localPosition = m_FoodPos[i][0];
                            m_Foods[i].m_RedBallTrans.localPosition = m_FoodPos[i][0];
                            m_Foods[i].m_Food.alpha = 1f;
                        }

                        m_enuStatus = enuStatus.NoAction;
                        m_iTimer = 0;
                        if (m_FUNBall != null)
                            m_FUNBall(4);
                    }
                    break;
                case enuStatus.ManSupBack:
                    m_iTimer++;
                    // Waits at least 4 frames and for the back animation to stop before returning
                    // to standby.
                    if(m_iTimer > 3 && !m_Man.m_bIsPlay)
                    {
                        m_enuStatus = enuStatus.NoAction;
                        m_Man.Play(m_iLiftStatus, ManAni.enuType.man_01_standby);
                        m_iTimer = 0;
                    }
                    break;
            }
        }

        /// <summary>
        /// Switches from the stop to the lift itself; BallLift's frame 0 then starts the lift
        /// animation.
        /// </summary>
        private void CheckLiftStatus()
        {
            m_enuStatus = enuStatus.BallLift;

            m_iTimer = 0;
        }

        /// <summary>
        /// Chooses the win or back animation for the current ball; a win also plays a per-ball
        /// sound and adds 30 frames before BallLiftBack may finish.
        /// </summary>
        private void CheckLiftBackStatus(bool win = false)
        {
            m_iDelayWin = win ? 30 : 1;
            m_enuStatus = enuStatus.BallLiftBack;
            m_iTimer = 0;
            m_Man.Play(m_iLiftStatus, win ? ManAni.enuType.man_01_BALLwin : ManAni.enuType.man_01_BALLback, m_iBall);

            if (win)
            {
                if (m_iBall == 0)
                    SoundMgr.m_Instance.PlaySound(22, 1);
                else if (m_iBall == 1)
                    SoundMgr.m_Instance.PlaySound(24, 1);
                else if (m_iBall == 2)
                    SoundMgr.m_Instance.PlaySound(23, 1);
            }
        }

        /// <summary>
        /// Starts a ball round. ball indexes the lift tables, which have rows 0 to 2, and becomes
        /// sprite "ball_01" and up through the two-digit format. bFail sends the arrival to the
        /// fail path, and bLastWin makes the lift end with the win animation.
        /// </summary>
        public void PlayBall(int ball, bool bFail = false, bool bLastWin = false)
        {
            m_enuStatus = enuStatus.BallRun;
            m_iTimer = 0;
            Track.Play();
            SoundMgr.m_Instance.PlayMusic(3, 13, 1);
            m_iBall = ball;
            m_bFail = bFail;
            m_bWinStatu = bLastWin;
            m_Ball.transform.localScale = new Vector2(1.28f, 1.28f);
            m_Ball.transform.localEulerAngles = Vector3.zero;
            m_Ball.transform.localPosition = new Vector3(m_BallInitPos.x, m_BallInitPos.y, 0);
            m_Ball.spriteName = "ball_" + (ball + 1).ToString("00");
            m_Ball.alpha = 1f;
        }

        /// <summary>
        /// Starts a food round; target picks the slot that ends up chosen and must be 0 to 2. It
        /// restarts food movement, clears every glow and starts the track and its looped sound.
        /// </summary>
        public void PlayFood(int[] foods, int target)
        {
            m_FoodIndexs = foods;
            m_iSelectTarget = target;
            m_enuStatus = enuStatus.FoodRun;
            m_iTimer = 0;
            for(i = 0; i < 3; i++)
            {
                m_Foods[i].setbMove(true);
                m_Foods[i].SetCoverGlow(false);
            }
            Track.Play();
            SoundMgr.m_Instance.PlayMusic(3, 13, 1);
            m_iSelectCount = 0;
        }

        /// <summary>
        /// Stores the same data as PlayFood but does not start the food run, the track or the
        /// sound; the current state keeps running.
        /// </summary>
        public void setFood(int[] foods, int target)
        {
            m_FoodIndexs = foods;
            m_iSelectTarget = target;
            m_iTimer = 0;
            m_iSelectCount = 0;
        }

        /// <summary>
        /// Starts the BallReset roll-off of m_Ball2 from an upright, unit-scale pose.
        /// </summary>
        public void ResetBall()
        {
            m_enuStatus = enuStatus.BallReset;
            m_iTimer = 0;
            m_Ball2.transform.localEulerAngles = Vector3.zero;
            m_Ball2.transform.localScale = new Vector2(1, 1);
        }

        /// <summary>
        /// Starts the fade-out and unlocks food selection for the next round.
        /// </summary>
        public void ResetFood()
        {
            m_enuStatus = enuStatus.FoodReset;
            m_iTimer = 0;
            m_bFoodSelect = false;
        }

        public void setLiftStatus(int index)
        {
            m_iLiftStatus = index;
        }

        /// <summary>
        /// Plays the support animation with no ball and leaves the state unchanged; the sound
        /// depends on whether the lift status is 0.
        /// </summary>
        public void setManSup()
        {
            m_Man.Play(m_iLiftStatus, ManAni.enuType.man_02_sup, -1);
            SoundMgr.m_Instance.PlaySound(m_iLiftStatus == 0 ? 13 : 14, 1);
        }

        /// <summary>
        /// Plays the back animation and lets ManSupBack return the man to standby once it ends.
        /// </summary>
        public void setManBack()
        {
            m_enuStatus = enuStatus.ManSupBack;
            m_iTimer = 0;
            m_Man.Play(m_iLiftStatus, ManAni.enuType.man_01_back);
        }

        /// <summary>
        /// Rolls off m_Ball2, sets the lift status back to 0 and puts m_Ball back at its start
        /// point.
        /// </summary>
        public void ResetGame()
        {
            ResetBall();
            setLiftStatus(0);
            m_Man.Play(m_iLiftStatus, ManAni.enuType.man_01_standby);
            m_Ball.transform.localPosition = new Vector3(m_BallInitPos.x, m_BallInitPos.y, 0);
        }

        /// <summary>
        /// Ignored once selection is locked. Otherwise the foods move again, the other slots lose
        /// their glow and the index goes to m_FUNFood; it sets neither m_bFoodSelect nor the state.
        /// </summary>
        private void OnFoodClick(int index)
        {
            if (m_bFoodSelect) return;

            for(i = 0; i < 3; i++)
            {
                m_Foods[i].setbMove(true);
                if(index != i)
                {
                    m_Foods[i].closeGlow();
                }
            }

            if (m_FUNFood != null)
                m_FUNFood(index);
        }

        /// <summary>
        /// Locks selection on the target stored by PlayFood or setFood and starts FoodSelect with
        /// the count at 2, so the glow may stop after a single step.
        /// </summary>
        public void setClickFood()
        {
            if (m_bFoodSelect) return;

            for(i = 0; i < 3; i++)
            {
                m_Foods[i].setbMove(true);
                if(m_iSelectTarget != i)
                {
                    m_Foods[i].closeGlow();
                }
            }
            m_bFoodSelect = true;
            m_iSelect = m_iSelectTarget;
            m_iSelectCount = 2;
            m_enuStatus = enuStatus.FoodSelect;
        }
    }
}

/*
 * Runs the reel grid of a slot game. It starts each reel unit in turn, counts ticks to decide when
 * and how the reels stop, gives the reels their target icons, and plays win, frame and scatter
 * animations on overlay sprites laid over each cell. Init must run first: it builds the per-cell
 * overlays and subscribes to reel and animation events. SlotMachineUpdate is then called
 * repeatedly and moves m_eSlotStep through Play, CheckIsTurbo, AllStop or SingleLineStop, Finished
 * and back to Idle, using one m_iTimer counter that each phase restarts. Cells are numbered column
 * times three plus row, so index / 3 picks the reel and index % 3 the row everywhere.
 */
using UnityEngine;
using Game60.FreeGame;

namespace Game60
{
    /// <summary>
    /// Reel units report each stop through their Finish event into BarStopFinish, and the Finished
    /// step waits for those reports before handing control back to Game60Main.
    /// </summary>
    public class SlotMachine : MonoBehaviour
    {
        /// <summary>
        /// 老虎機狀態
        /// </summary>
        public enum eISlotStep
        {
            Idle, //沒作事
            Play, //老虎機跑
            /// <summary>
            /// Waiting phase entered from SetStop; it lasts m_iWaitStopTime ticks unless Stop cuts
            /// it short, then picks AllStop or SingleLineStop from the turbo state.
            /// </summary>
            CheckIsTurbo,
            /// <summary>
            /// Stops every reel on the same tick, then sends the machine to Finished five ticks
            /// later.
            /// </summary>
            AllStop,
            SingleLineStop, //一個一個停
            Finished, //老虎機停止後結算
        }

        /// <summary>
        /// Selects the index table and the stop rhythm: Slot3X5 uses five columns of three cells,
        /// Slot3X3 uses three columns of three.
        /// </summary>
        public enum SlotType
        {
            Slot3X5,//3*5 老虎機
            Slot3X3//3*3 老虎機
        }

        /// <summary>
        /// 老虎機Type
        /// </summary>
        public SlotType m_eSlotType;

        /// <summary>
        /// 老虎機狀態
        /// </summary>
        public eISlotStep m_eSlotStep;

        /// <summary>
        /// 遊戲主體
        /// </summary>
        public Game60Main m_game60Main;

        /// <summary>
        /// 目前老虎機停的列數
        /// </summary>
        private int m_iRollStopCount;

        /// <summary>
        /// 計時常數
        /// </summary>
        private int m_iTimer;

        /// <summary>
        /// 停止緩衝時間
        /// </summary>
        private int m_iRunBufferTime = 5;

        /// <summary>
        /// 等待停止時間
        /// </summary>
        private int m_iWaitStopTime = 20;

        /// <summary>
        /// 一個一個停的起始時間
        /// </summary>
        private int m_iSingleLineStopStartTime = 1;

        /// <summary>
        /// 一個一個停的緩衝時間
        /// </summary>
        private int m_iSingleLineStopBufferTime = 5;

        /// <summary>
        /// 期望時間
        /// </summary>
        private int m_iExpectTime = 60;

        /// <summary>
        /// 桶子轉到第幾格
        /// </summary>
        private static int m_iRunMaxRollCount;
        /// <summary>
        /// Index of the next reel to start in Play or to stop in SingleLineStop. CheckIsTurbo
        /// zeroes it between the two phases, and Reset zeroes it between spins.
        /// </summary>
        private int m_iCurrentRunRollCount;

        /// <summary>
        /// 實際要跑滾輪幾列
        /// </summary>
        public int m_iRollCount = 5;

        /// <summary>
        /// 桶子總共有幾個
        /// </summary>
        public int m_iIconCount = 15;

        /// <summary>
        /// 中獎線的數量
        /// </summary>
        private System.Collections.Generic.List<int> m_lineIconNum = new System.Collections.Generic.List<int>();

        /// <summary>
        /// Maps column i and row j to flat cell index 3 * i + j. For example, column 2 row 1 gives
        /// 7. This matches the i / 3 and i % 3 arithmetic used for the overlay arrays.
        /// </summary>
        public int[][] m_arySlot3X5Index = new int[5][]{      
            new int[3]
            {
                0,1,2
            },
            new int[3]
            {
                3,4,5
            },
            new int[3]
            {
                6,7,8
            },
            new int[3]
            {
                9,10,11
            },
            new int[3]
            {
                12,13,14
            }};

        /// <summary>
        /// Same column-and-row mapping as the 3x5 table, but for three columns, so indices run 0 to
        /// 8.
        /// </summary>
        public int[][] m_arySlot3X3Index = new int[3][]{      
            new int[3]
            {
                0,1,2
            },
            new int[3]
            {
                3,4,5
            },
            new int[3]
            {
                6,7,8
            }
        };

        /// <summary>
        /// Prefabs cloned once per cell in Init: the icon animation, the first frame animation and
        /// the second frame animation that follows it.
        /// </summary>
        public GameObject m_iconAniPrefab;
        public GameObject m_iconFrame0Prefab;
        public GameObject m_iconFrame1Prefab;
        /// <summary>
        /// Parent whose children named IconFrameBar0, IconFrameBar1 and so on receive the overlays
        /// of each column.
        /// </summary>
        public Transform m_tmIconFrame;

        /// <summary>
        /// 桶子的bg
        /// </summary>
        public RunSlotUnit[] m_aryRunSlotUnit; //桶子的bg


        /// <summary>
        /// icon的動畫
        /// </summary>
        private GSpriteAniCtrl[] m_slotUnitEffect;

        /// <summary>
        /// icon的外框動畫
        /// </summary>
        private GSpriteAniCtrl[] m_iconFrameAni0;

        /// <summary>
        /// icon的外框動畫
        /// </summary>
        private GSpriteAniCtrl[] m_iconFrameAni1;

        /// <summary>
        /// 是否準備停止
        /// </summary>
        private bool m_bPrepareEnd = false;

        /// <summary>
        /// 是否自動停止
        /// </summary>
        private bool m_bAutoStop = false;

        /// <summary>
        /// Bonus Icon動畫計數
        /// </summary>
        private int m_iBonusIconAniFinishedCount;

        /// <summary>
        /// FG Icon動畫計數
        /// </summary>
        private int m_iFreeIconAniFinishedCount;

        /// <summary>
        /// Bonus Icon是否播放完成
        /// </summary>
        private bool m_bBonusIconAniFinished;

        /// <summary>
        /// Free Icon是否播放完成
        /// </summary>
        private bool m_bFreeIconAniFinished;

        /// <summary>
        /// icon結果
        /// </summary>
        private int iconReslut = 0;

        /// <summary>
        /// 免費遊戲icon個數
        /// </summary>
        private int m_iFreeIconCount = 0;

        /// <summary>
        /// BonusGame icon個數
        /// </summary>
        private int m_iBonusIconCount = 0;

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            //創建icon動畫
            m_slotUnitEffect = new GSpriteAniCtrl[m_iIconCount];
            //創建icon外圍動畫
            m_iconFrameAni0 = new GSpriteAniCtrl[m_iIconCount];
            //創建第二個icon外圍動畫
            m_iconFrameAni1 = new GSpriteAniCtrl[m_iIconCount];

            //設置滾輪氣泡
            for (int i = 0; i < m_aryRunSlotUnit.Length; i++)
            {
                // Each reel gets a back-reference to this machine and the free-game icon list. Its
                // Finish event is wired here so that every reel stop raises m_iRollStopCount.
                m_aryRunSlotUnit[i].Init(this, m_game60Main.m_listIconModeFG);
                m_aryRunSlotUnit[i].Finish += this.BarStopFinish;
            }

            //設置外框和動畫
            Transform[] tmTemp = new Transform[m_iRollCount];
            // Looks up one container per reel using m_iRollCount as it stands before Play
            // overwrites it with the reel array length. Each i / 3 below must land inside this
            // array, so m_iIconCount may be at most three times m_iRollCount.
            for (int i = 0; i < tmTemp.Length; i++)
            {
                tmTemp[i] = m_tmIconFrame.Find("IconFrameBar" + i);
            }

            // The height of the first reel's icon sets the vertical spacing of every overlay. All
            // reels are assumed to share it.
            int sprHeight = m_aryRunSlotUnit[0].GetIconHeight();
            for (int i = 0; i < m_slotUnitEffect.Length; i++)
            {
                // Cells 0-2 go to column 0, cells 3-5 to column 1, and so on, matching the index
                // tables.
                int barIndex = i / 3;
                GameObject iconAni = NGUITools.AddChild(this.gameObject, m_iconAniPrefab);
                iconAni.name = "iconAni" + i;
                iconAni.transform.parent = tmTemp[barIndex];
                // Lower rows draw above higher ones: row 0 gets depth 10, row 1 gets 11, row 2
                // gets 12.
                iconAni.GetComponent<UISprite>().depth = 10 + i % 3;

                GameObject iconFrame = NGUITools.AddChild(this.gameObject, m_iconFrame0Prefab);
                // The number after the underscore is required: IconFrameAniFinish splits the name
                // on '_' and parses that part back into the cell index.
                iconFrame.name = "iconFrame0_" + i;
                iconFrame.transform.parent = tmTemp[barIndex];

                GameObject iconFrame2 = NGUITools.AddChild(this.gameObject, m_iconFrame1Prefab);
                iconFrame2.name = "iconFrame1_" + i;
                iconFrame2.transform.parent = tmTemp[barIndex];

                Vector2 posTemp = Vector2.zero;
                // Gives y = height * (1 - row). With a height of 150, rows 0, 1 and 2 sit at +150,
                // 0 and -150, centred on the column container.
                posTemp.y = sprHeight * 2 - sprHeight * (i % 3 + 1);
                iconAni.transform.localPosition = posTemp;
                iconFrame.transform.localPosition = posTemp;
                iconFrame2.transform.localPosition = posTemp;

                this.m_iconFrameAni0[i] = iconFrame.GetComponent<GSpriteAniCtrl>();
                this.m_iconFrameAni0[i].name = iconFrame.name;
                // The first frame starts invisible. Its GetIconObj event leads to
                // IconFrameAniFinish, which hands over to the second frame.
                this.m_iconFrameAni0[i].SetAlpha(0);
                this.m_iconFrameAni0[i].GetIconObj += this.IconFrameAniFinish;

                this.m_iconFrameAni1[i] = iconFrame2.GetComponent<GSpriteAniCtrl>();
                this.m_iconFrameAni1[i].name = iconFrame2.name;
                // The second frame stays inactive until the first one finishes, or until
                // IconFrameAniClose hides it again.
                this.m_iconFrameAni1[i].gameObject.SetActive(false);

                this.m_slotUnitEffect[i] = iconAni.GetComponent<GSpriteAniCtrl>();
                this.m_slotUnitEffect[i].SetAlpha(0);
                // Icon overlays start transparent. When one finishes it reports its sprite prefix
                // to SlotUnitEffectFinish, which counts scatter completions.
                this.m_slotUnitEffect[i].GetIconPrefix += this.SlotUnitEffectFinish;
            }
        }

        /// <summary>
        /// 設置伺服器初始化slot結果
        /// </summary>
        public void SetServerInitIcon(int[] iconValue)
        {
            // The 3x5 table reads 15 entries of iconValue and the 3x3 table reads 9, so the array
            // must be at least that long. Any other slot type sets nothing.
            if (m_eSlotType == SlotType.Slot3X5)//3*5
            {
                for (int i = 0; i < m_arySlot3X5Index.Length; i++)
                {
                    for (int j = 0; j < m_arySlot3X5Index[i].Length; j++)
                    {
                        m_aryRunSlotUnit[i].SetInitIconServer(j, iconValue[(m_arySlot3X5Index[i][j])]);
                    }
                }
            }
            else if (m_eSlotType == SlotType.Slot3X3)
            {
                for (int i = 0; i < m_arySlot3X3Index.Length; i++)
                {
                    for (int j = 0; j < m_arySlot3X3Index[i].Length; j++)
                    {
                        m_aryRunSlotUnit[i].SetInitIconServer(j, iconValue[(m_arySlot3X3Index[i][j])]);
                    }
                }
            }
        }

        /// <summary>
        /// 更新函數
        /// </summary>
        public void SlotMachineUpdate()
        {
            //轉軸update
            for (int i = 0; i < m_aryRunSlotUnit.Length; i++)
            {
                // Every reel advances on every call, whatever the step, so reels keep spinning or
                // settling while the state logic below waits.
                m_aryRunSlotUnit[i].RunSlotUnitUpdate();
            }

            //狀態轉換
            switch (m_eSlotStep)
            {
                case eISlotStep.Play:
                    // With five reels and a buffer of 5, reel k starts when the timer equals 5 *
                    // k: ticks 0, 5, 10, 15 and 20, inside the window 0 to 25.
                    if (m_iTimer >= 0 && m_iTimer <= m_iRollCount * m_iRunBufferTime)
                    {
                        if (m_iRollCount > m_iCurrentRunRollCount)
                        {
                            if (m_iTimer == m_iCurrentRunRollCount * m_iRunBufferTime)
                            {
                                // Starting reels one at a time relies on m_iTimer and
                                // m_iCurrentRunRollCount having been zeroed beforehand, which
                                // Reset does.
                                m_aryRunSlotUnit[m_iCurrentRunRollCount].Play();
                                m_iCurrentRunRollCount++;
                            }
                        }
                    }
                    else if (m_iTimer == 5 * m_iRunBufferTime + 1)
                    {
                        // At tick 26 a stop request that arrived early through PrepareStop takes
                        // effect. Requests made after this tick go straight to SetStop from
                        // PrepareStop instead.
                        if (m_bAutoStop)
                        {
                            this.SetStop();
                        }
                    }

                    m_iTimer++;
                    break;

                case eISlotStep.CheckIsTurbo:
                    // Stop can jump m_iTimer straight to m_iWaitStopTime, so this exact-equality
                    // test fires on the next call instead of after the full 20 or 25 ticks.
                    if (m_iTimer == m_iWaitStopTime)
                    {
                        if (m_bAutoStop && !m_bPrepareEnd)
                        {
                            // Once set, this flag makes further Stop calls do nothing until
                            // AdvanceRunReset or Reset clears it.
                            m_bPrepareEnd = true;
                        }

                        if (m_bAutoStop)
                        {
                            // Play stays disabled from here until the stopping phases end.
                            m_game60Main.m_gameControlMgr.setBtnPlayEnabled(false);

                            // Both counters restart because the stop phases below reuse them to
                            // time the reels and choose which reel stops next.
                            m_iTimer = 0;
                            m_iCurrentRunRollCount = 0;

                            if (m_game60Main.GetTurboState())
                            {
                                m_eSlotStep = eISlotStep.AllStop;
                            }
                            else
                            {
                                m_eSlotStep = eISlotStep.SingleLineStop;
                            }
                        }
                    }

                    m_iTimer++;
                    break;
                case eISlotStep.AllStop:
                    // Waits one tick after entering, then stops all reels at once through the true
                    // argument of Stop.
                    if (m_iTimer == 1)
                    {
                        for (int i = 0; i < m_iRollCount; i++)
                        {
                            m_aryRunSlotUnit[i].Stop(true);
                        }
                    }
                    else if (m_iTimer == 6)
                    {
                        // Refreshes the reels' sprite names once they have had five ticks to
                        // settle, then waits in Finished for their stop reports.
                        for (int i = 0; i < m_iRollCount; i++)
                        {
                            m_aryRunSlotUnit[i].SpriteNameGeneral();
                        }

                        m_eSlotStep = eISlotStep.Finished;
                    }

                    m_iTimer++;
                    break;

                // The first branch is the plain staggered stop: main game with no expect
                // animation, any 3x3 main game, or free game. The else branch is a main-game 3x5
                // spin with the expect animation active.
                case eISlotStep.SingleLineStop:
                    //停止滾輪逐一出Icon
                    if (((m_game60Main.m_eGameType == Game60Main.eGameType.MainGame) && !m_game60Main.GetIsExpectAniPlay()) ||
                        ((m_game60Main.m_eGameType == Game60Main.eGameType.MainGame) && m_eSlotType == SlotType.Slot3X3) ||
                        m_game60Main.m_eGameType == Game60Main.eGameType.FreeGame
                        )
                    {
                        // The window runs from tick 1 to tick 26 with the default start time of 1
                        // and buffer of 5.
                        if (m_iTimer >= m_iSingleLineStopStartTime && m_iTimer <= m_iSingleLineStopStartTime + 5 * m_iSingleLineStopBufferTime)
                        {
                            if (m_eSlotType == SlotType.Slot3X5)
                            {
                                if (5 > m_iCurrentRunRollCount)
                                {
                                    // On 3x5, reel k stops at tick 1 + 5 * k: ticks 1, 6, 11, 16
                                    // and 21.
                                    if (m_iTimer == m_iSingleLineStopStartTime + m_iCurrentRunRollCount * m_iSingleLineStopBufferTime)
                                    {
                                        m_aryRunSlotUnit[m_iCurrentRunRollCount].Stop();
                                        m_iCurrentRunRollCount++;
                                    }
                                }
                            }
                            else if (m_eSlotType == SlotType.Slot3X3)
                            {
                                // The test against 5 still holds on 3x3 because the tick windows
                                // stop the count at 3: the tick checks below only match for reels
                                // 0 to 2.
                                if (5 > m_iCurrentRunRollCount)
                                {
                                    if (m_iCurrentRunRollCount == 0)
                                    {
                                        if (m_iTimer == m_iSingleLineStopStartTime + m_iCurrentRunRollCount * m_iSingleLineStopBufferTime)
                                        {
                                            m_aryRunSlotUnit[m_iCurrentRunRollCount].Stop();
                                            m_iCurrentRunRollCount++;
                                        }
                                    }
                                    else
                                    {
                                        // On 3x3, reel 0 stops at tick 1, and later reels are
                                        // spaced ten ticks apart: reel 1 at tick 11 and reel 2 at
                                        // tick 21.
                                        if (m_iTimer == m_iSingleLineStopStartTime + m_iCurrentRunRollCount * (2 * m_iSingleLineStopBufferTime))
                                        {
                                            m_aryRunSlotUnit[m_iCurrentRunRollCount].Stop();
                                            m_iCurrentRunRollCount++;
                                        }
                                    }
                                }
                            }
                        }
                        else if (m_iTimer == m_iSingleLineStopStartTime + 5 * m_iSingleLineStopBufferTime + 10)
                        {
                            // Ten ticks after the window closes (tick 36 by default), the step
                            // moves on only if no expect animation is playing or this is a free
                            // game.
                            if (m_game60Main.GetIsExpectAniPlay() == false || m_game60Main.m_eGameType == Game60Main.eGameType.FreeGame)
                            {
                                m_eSlotStep = eISlotStep.Finished;
                            }
                        }
                    }
                    else
                    {
                        if (m_iRollCount > m_iCurrentRunRollCount)
                        {
                            // Reels before the expect zone stop on the plain five-tick rhythm.
                            // Mode0 covers reels 0-1, Mode1 covers reels 0-2 and Mode2 covers
                            // reels 0-3, the same reels that SetSpeedUp leaves untouched.
                            if (m_game60Main.m_eExpectMode == Game60Main.eExpectMode.Mode0 && m_iCurrentRunRollCount >= 0 && m_iCurrentRunRollCount <= 1
                                || m_game60Main.m_eExpectMode == Game60Main.eExpectMode.Mode1 && m_iCurrentRunRollCount >= 0 && m_iCurrentRunRollCount <= 2
                                || m_game60Main.m_eExpectMode == Game60Main.eExpectMode.Mode2 && m_iCurrentRunRollCount >= 0 && m_iCurrentRunRollCount <= 3)
                            {
                                if (m_iTimer == m_iSingleLineStopStartTime + m_iCurrentRunRollCount * m_iSingleLineStopBufferTime)
                                {
                                    m_aryRunSlotUnit[m_iCurrentRunRollCount].Stop();
                                    m_iCurrentRunRollCount++;
                                }
                            }
                            else if (m_game60Main.m_eExpectMode == Game60Main.eExpectMode.Mode0 && m_iCurrentRunRollCount >= 2 && m_iCurrentRunRollCount <= 4
                                || m_game60Main.m_eExpectMode == Game60Main.eExpectMode.Mode1 && m_iCurrentRunRollCount >= 3 && m_iCurrentRunRollCount <= 4
                                || m_game60Main.m_eExpectMode == Game60Main.eExpectMode.Mode2 && m_iCurrentRunRollCount == 4)
                            {
                                // m_iTimer is not reset between reels here. In Mode0, reel 2
                                // starts its expect animation at tick 23 and stops at tick 71,
                                // reel 3 stops at tick 76 and reel 4 at tick 81. Mode1 and Mode2
                                // also end on tick 81.
                                if (m_iTimer == m_iSingleLineStopStartTime + m_iCurrentRunRollCount * m_iSingleLineStopBufferTime + 12)
                                {
                                    m_game60Main.ExpectAni1IsPlay(true, -1);
                                    m_game60Main.BonusIconExpectAni(true);
                                }
                                else if (m_iTimer == m_iSingleLineStopStartTime + m_iCurrentRunRollCount * m_iSingleLineStopBufferTime + m_iExpectTime)
                                {
                                    m_aryRunSlotUnit[m_iCurrentRunRollCount].Stop();
                                    m_iCurrentRunRollCount++;
                                    if (m_iCurrentRunRollCount == 5)
                                    {
                                        // Restarting the timer after the fifth stop gives the
                                        // closing check below its own count of 20 ticks.
                                        m_iTimer = 0;
                                    }
                                }
                            }
                        }
                        else if (m_iRollCount == m_iCurrentRunRollCount)
                        {
                            // Waits 20 ticks after the last reel stops. The bonus expect animation
                            // is turned off only when GetIsBG reports false, and the step then
                            // moves to Finished.
                            if (m_iTimer == 20)
                            {
                                if(m_game60Main.GetIsBG() == false)
                                { 
                                    m_game60Main.BonusIconExpectAni(false);
                                }
                                m_eSlotStep = eISlotStep.Finished;
                            }
                        }
                    }

                    m_iTimer++;
                    break;

                case eISlotStep.Finished:
                    // Leaves Finished only after every reel has reported through BarStopFinish.
                    // Only the 3x5 machine notifies Game60Main; a 3x3 machine returns to Idle
                    // silently.
                    if (m_iRollStopCount == m_iRollCount)
                    {
                        if (m_eSlotType == SlotType.Slot3X5)
                        {
                            m_game60Main.SlotFinished();
                        }
                        m_eSlotStep = eISlotStep.Idle;
                    }
                    break;
                default:

                    break;
            }
        }

        /// <summary>
        /// 執行輪軸的步驟
        /// </summary>
        public void Play()
        {
            // The real reel count comes from the inspector array, replacing the default of 5. The
            // stop logic then indexes reels up to this count.
            m_iRollCount = m_aryRunSlotUnit.Length;
            m_eSlotStep = eISlotStep.Play;
        }

        /// <summary>
        /// 設置結果。
        /// </summary>
        public void SetMainResult()
        {
            if (m_eSlotType == SlotType.Slot3X5)//3*5
            {
                for (int i = 0; i < m_arySlot3X5Index.Length; i++)
                {
                    for (int j = 0; j < m_arySlot3X5Index[i].Length; j++)
                    {
                        // Asks Game60Main for the result of each flat cell and stores it as the
                        // target of that reel's row. The reel shows these targets when it stops.
                        m_aryRunSlotUnit[i].SetAryiTarget(j, m_game60Main.GetMainGameSlot3X5Result(m_arySlot3X5Index[i][j]));
                    }
                }
            }
            else
            {
                // Every non-3x5 type takes the 3x3 table and its result lookup.
                for (int i = 0; i < m_arySlot3X3Index.Length; i++)
                {
                    for (int j = 0; j < m_arySlot3X3Index[i].Length; j++)
                    {
                        m_aryRunSlotUnit[i].SetAryiTarget(j, m_game60Main.GetMainGameSlot3X3Result(m_arySlot3X3Index[i][j]));
                    }
                }
            }
        }

        /// <summary>
        /// 設置免費遊戲結果。
        /// </summary>
        public void SetFreeGameResult()
        {
            // Always uses the 3x5 table and the free game's pre-result, whatever m_eSlotType
            // holds.
            for (int i = 0; i < m_arySlot3X5Index.Length; i++)
            {
                for(int j = 0; j < m_arySlot3X5Index[i].Length; j++)
                {
                    m_aryRunSlotUnit[i].SetAryiTarget(j, m_game60Main.GetFreeGameBeforeResult(m_arySlot3X5Index[i][j]));
                }
            }
        }

        /// <summary>
        /// 準備停止輪軸
        /// </summary>
        public void PrepareStop()
        {
            // The flag is kept so that the tick-26 check in Play can act on it if the request
            // arrives before all reels have started.
            m_bAutoStop = true;

            if (m_eSlotStep == eISlotStep.Play)
            {
                // With five reels and a buffer of 5 this is tick 27 or later, after the Play check
                // at tick 26 has already passed. Before that the flag alone is enough.
                if (m_iTimer > m_iRollCount * m_iRunBufferTime + 1)
                {
                    this.SetStop();
                }
            }
        }


        private void SetStop()
        {
            // Moves into the waiting phase. The turbo flag sets the wait to 20 ticks, or 25 ticks
            // otherwise.
            m_game60Main.ChangeStopButton();
            if (m_game60Main.GetIsTurbo())
            {
                m_iWaitStopTime = 20;
            }
            else
            {
                m_iWaitStopTime = 25;
            }
            m_iTimer = 0;
            m_eSlotStep = eISlotStep.CheckIsTurbo;
        }

        /// <summary>
        /// 停止輪軸
        /// </summary>
        public void Stop()
        {
            // After CheckIsTurbo has committed to stopping, a repeated stop request must not
            // disturb the timer that the stop phases now use.
            if (m_bPrepareEnd)
            {
                return;
            }

            // Making the timer equal the wait time skips the rest of the CheckIsTurbo delay on the
            // next update.
            m_iTimer = m_iWaitStopTime;
        }

        /// <summary>
        /// 延長期望視覺時間
        /// </summary>
        public void SetSpeedUp(bool isPlay)
        {
            // Speeds up the reels that SingleLineStop holds back for the expect effect: reels 2-4
            // in Mode0, reels 3-4 in Mode1, and reel 4 for any other mode.
            switch (m_game60Main.m_eExpectMode)
            {
                case Game60Main.eExpectMode.Mode0:
                    m_aryRunSlotUnit[2].IsSpeedUp(isPlay);
                    m_aryRunSlotUnit[3].IsSpeedUp(isPlay);
                    m_aryRunSlotUnit[4].IsSpeedUp(isPlay);
                    break;

                case Game60Main.eExpectMode.Mode1:
                    m_aryRunSlotUnit[3].IsSpeedUp(isPlay);
                    m_aryRunSlotUnit[4].IsSpeedUp(isPlay);
                    break;

                default:
                    m_aryRunSlotUnit[4].IsSpeedUp(isPlay);
                    break;
            }
        }

        /// <summary>
        /// 輪軸->老虎機停止動畫會調用這個
        /// </summary>
        private void BarStopFinish()
        {
            // Counts one stop per reel per spin. Reset returns it to zero, and Finished compares
            // it with m_iRollCount.
            m_iRollStopCount++;

            if (m_eSlotType == SlotType.Slot3X5 && m_game60Main.m_eGameType != Game60Main.eGameType.FreeGame)
            {
                // The stop count minus 3 is passed as an index. In Mode0 the third, fourth and
                // fifth stops pass 0, 1 and 2; Mode1 passes 1 and 2; Mode2 passes only 2.
                if ((m_game60Main.m_eExpectMode == Game60Main.eExpectMode.Mode0 && (m_iRollStopCount >= 3 && m_iRollStopCount <= 5)
                || m_game60Main.m_eExpectMode == Game60Main.eExpectMode.Mode1 && (m_iRollStopCount >= 4 && m_iRollStopCount <= 5)
                || m_game60Main.m_eExpectMode == Game60Main.eExpectMode.Mode2 && m_iRollStopCount == 5))
                {
                    m_game60Main.ExpectAni1IsPlay(false, m_iRollStopCount - 3);
                }
            }
        }

        /// <summary>
        /// 設置Icon外框
        /// @β isPlay : 播放或關掉
        /// *深度會歸零
        /// </summary>
        public void Set3X5Icon(int lineIndex, int iconCount, bool isPlay)
        {
            // Walks the first iconCount cells of line lineIndex in Game60Main's 3x5 line table.
            // Each entry is a flat cell index, so / 3 gives the reel and % 3 the row.
            for (int i = 0; i < iconCount; i++)
            {
                if (m_game60Main.m_eGameType == Game60Main.eGameType.MainGame)
                {
                    // Builds a list of cells involved in wins without duplicates. It is only
                    // appended to when playing.
                    if (isPlay && !m_lineIconNum.Contains(m_game60Main.m_ary3X5Lines[lineIndex][i]))
                    {
                        m_lineIconNum.Add(m_game60Main.m_ary3X5Lines[lineIndex][i]);
                    }

                    this.IconAndFramePlay(isPlay, m_game60Main.m_ary3X5Lines[lineIndex][i]);
                    m_aryRunSlotUnit[m_game60Main.m_ary3X5Lines[lineIndex][i] / 3].SetMask(m_game60Main.m_ary3X5Lines[lineIndex][i] % 3, isPlay);
                }
                else if (m_game60Main.m_eGameType == Game60Main.eGameType.FreeGame)
                {        
					int iNum = m_game60Main.m_ary3X5Lines[lineIndex][i];
                    int iResult = m_game60Main.GetFreeGameAfterResult(iNum);
                    // In free games, cells whose after-result is 7, 8, 9 or 10 animate the
                    // free-game animal for that row instead of the cell overlay. The row is
                    // converted to a level, and that animal plays its Prize wild animation, is
                    // unmasked and is raised to the upper depth.
                    if (iResult == 7 || iResult == 8 || iResult == 9 || iResult == 10)
                    {
                        int iRow = m_game60Main.m_ary3X5Lines[lineIndex][i] % 3;
                        FreeGameMgr.enumLevel eLevel = m_game60Main.m_FreeGameMgr.ChengeRowToLevel(iRow);
                        m_game60Main.m_FreeGameMgr.m_FGMediator.m_FGIconAnimal[(int)eLevel].PlayWild(FGIconAnimal.enumWildAniType.Prize);
                        m_game60Main.m_FreeGameMgr.m_FGMediator.m_FGIconAnimal[(int)eLevel].SetMask(false);
                        m_game60Main.m_FreeGameMgr.m_FGMediator.m_FGIconAnimal[(int)eLevel].SetDepth(m_game60Main.m_FreeGameMgr.m_FGGameFlow.GetDepth(FGGameFlow.DepthType.Up));
                    }
                    else
                    {
                        this.IconAndFramePlay(isPlay, m_game60Main.m_ary3X5Lines[lineIndex][i]);
                    }

                    // The reel's own mask for the cell is set in both free-game cases, so the wild
                    // cells are masked as well.
                    m_aryRunSlotUnit[m_game60Main.m_ary3X5Lines[lineIndex][i] / 3].SetMask(m_game60Main.m_ary3X5Lines[lineIndex][i] % 3, isPlay);
                }
            }
        }

        /// <summary>
        /// 設置Icon外框
        /// @β isPlay : 播放或關掉
        /// *深度會歸零
        /// </summary>
        public void Set3X3Icon(int lineIndex, int iconCount, bool isPlay)
        {
            for (int i = 0; i < iconCount; i++)
            {
                if (m_game60Main.m_eGameType == Game60Main.eGameType.MainGame)
                {
                    // Same bookkeeping as the 3x5 version. On 3x3 only the main game is handled,
                    // and any other game type leaves the cells untouched.
                    if (isPlay && !m_lineIconNum.Contains(m_game60Main.m_ary3X3Lines[lineIndex][i]))
                    {
                        m_lineIconNum.Add(m_game60Main.m_ary3X3Lines[lineIndex][i]);
                    }

                    //播放icon
                    this.IconAndFramePlay(isPlay, m_game60Main.m_ary3X3Lines[lineIndex][i], true);
                    // While the overlay plays, the static reel icon goes fully transparent so that
                    // only the animated copy shows. Alpha 1 brings it back when the overlay stops.
                    m_aryRunSlotUnit[m_game60Main.m_ary3X3Lines[lineIndex][i] / 3].SetAlpha(m_game60Main.m_ary3X3Lines[lineIndex][i] % 3, isPlay ? 0 : 1);
                }
            }
        }

        /// <summary>
        /// 播放Icon和外框動畫
        /// @β isFrame : 是否播放外框
        /// </summary>
        public void IconAndFramePlay(bool isPlay, int iconIndex, bool isFrame = false)
        {
            //重設icon動畫
            this.m_slotUnitEffect[iconIndex].Reset();

            //找到icon索引
            if (m_game60Main.m_eGameType == Game60Main.eGameType.MainGame)
            {
                // The result comes from the lookup matching the current grid and game type. In the
                // free game it is the pre-result.
                if (m_eSlotType == SlotType.Slot3X5)
                {
                    this.iconReslut = this.m_game60Main.GetMainGameSlot3X5Result(iconIndex);
                }
                else if (m_eSlotType == SlotType.Slot3X3)
                {
                    // The first frame only plays on 3x3 when a line is linked and the caller asks
                    // for frames. It shows at 0.6 alpha, and its finish event later hands over to
                    // the second frame through IconFrameAniFinish.
                    if (m_game60Main.CheckLinkedLine() && isFrame)
                    {
                        this.m_iconFrameAni0[iconIndex].Reset();
                        this.m_iconFrameAni0[iconIndex].SetAlpha(isPlay ? 0.6f : 0);
                        this.m_iconFrameAni0[iconIndex].bPlayOnce = isPlay;
                        this.m_iconFrameAni0[iconIndex].enabled = isPlay;
                        this.m_iconFrameAni0[iconIndex].bStopAtOnce = true;
                        this.m_iconFrameAni0[iconIndex].nStopAt = 6;
                        this.m_iconFrameAni0[iconIndex].gameObject.SetActive(true);
                    }

                    this.iconReslut = this.m_game60Main.GetMainGameSlot3X3Result(iconIndex);
                }
            }
            else if(m_game60Main.m_eGameType == Game60Main.eGameType.FreeGame)
            {
                this.iconReslut = this.m_game60Main.GetFreeGameBeforeResult(iconIndex);
            }

            // Results 13 and 14 keep whatever sprite and prefix the overlay already had. Every
            // other result is written as two digits, so result 9 gives sprite icon09_00 and prefix
            // icon09_.
            if (this.iconReslut != 13 && this.iconReslut != 14)
            {
                this.m_slotUnitEffect[iconIndex].SetSpriteName("icon" + this.iconReslut.ToString("00") + "_00");
                this.m_slotUnitEffect[iconIndex].mPrefix = "icon" + this.iconReslut.ToString("00") + "_";
            }

            if (isPlay)
            {
                this.m_slotUnitEffect[iconIndex].mSprite.MakePixelPerfect();

                // Results 4 to 7 and 20 to 24 end at frame 14, and all others run to frame 29.
                if(this.iconReslut >= 4 && this.iconReslut <= 7 || this.iconReslut >= 20 && this.iconReslut <= 24)
                {
                    this.m_slotUnitEffect[iconIndex].nEndIndex = 14;
                }
                else
                {
                    this.m_slotUnitEffect[iconIndex].nEndIndex = 29;
                }
            }
                
            // Results 9 and 10 play once and never loop, and their play count is only written when
            // starting. Any other result loops for as long as isPlay is true.
            if (this.iconReslut == 9 ||
                this.iconReslut == 10
               )
            {
                if (isPlay)
                {
                    this.m_slotUnitEffect[iconIndex].nPlayTimes = 1;
                }

                this.m_slotUnitEffect[iconIndex].bAlwaysPlay = false;
            }
            else
            {
                this.m_slotUnitEffect[iconIndex].nPlayTimes = 1;
                this.m_slotUnitEffect[iconIndex].bAlwaysPlay = isPlay;
            }
            this.m_slotUnitEffect[iconIndex].SetAlpha(isPlay ? 1 : 0);
            this.m_slotUnitEffect[iconIndex].bStopAtOnce = false;
            this.m_slotUnitEffect[iconIndex].bPlayOnce = isPlay;
            this.m_slotUnitEffect[iconIndex].enabled = isPlay;
        }

        /// <summary>
        /// 老虎機icon播完時會呼叫這裡
        /// </summary>
        /// <param name="iconPrefix"></param>
        private void SlotUnitEffectFinish(string iconPrefix)
        {
            // The prefix set in IconAndFramePlay or BonusIconExpectAni has the form iconNN_, so
            // the part before the first underscore identifies the result.
            string[] temp = iconPrefix.Split('_');

            if (temp[0] == "icon10")
            {
                this.m_iBonusIconAniFinishedCount++;

                // Completion is an exact match against the count Game60Main reports. The flag
                // stays true until BonusIconAniIsPlay(true) clears it.
                if(this.m_game60Main.GetBonusIconCount() == this.m_iBonusIconAniFinishedCount)
                {
                    this.m_bBonusIconAniFinished = true;
                }
            }
            else if(temp[0] == "icon09")
            {
                this.m_iFreeIconAniFinishedCount++;

                if (this.m_game60Main.GetFreeIconCount() == this.m_iFreeIconAniFinishedCount)
                {
                    this.m_bFreeIconAniFinished = true;
                }
            }
        }

        /// <summary>
        /// 第一個Icon框消失時，播放第二個
        /// </summary>
        /// <param name="icon"></param>
        private void IconFrameAniFinish(GameObject icon)
        {
            // The name is set in Init as iconFrame0_ followed by the cell index. The part after
            // the underscore selects the cell whose first frame is hidden and whose second frame
            // starts once at 0.6 alpha.
            string[] temp = icon.name.Split('_');
            int index = int.Parse(temp[1]);
            this.m_iconFrameAni0[index].SetAlpha(0f);
            this.m_iconFrameAni0[index].bPlayOnce = false;
            this.m_iconFrameAni0[index].enabled = false;
            this.m_iconFrameAni0[index].gameObject.SetActive(false);
            this.m_iconFrameAni1[index].Reset();
            this.m_iconFrameAni1[index].SetAlpha(0.6f);
            this.m_iconFrameAni1[index].bPlayOnce = true;
            this.m_iconFrameAni1[index].enabled = true;
            this.m_iconFrameAni1[index].gameObject.SetActive(true);
        }

        /// <summary>
        /// 關閉Icon外框
        /// </summary>
        public void IconFrameAniClose()
        {
            // Hides only the second frame of every cell. The first frame is hidden by
            // IconFrameAniFinish or by IconAndFramePlay with isPlay false.
            for (int i = 0; i < m_iconFrameAni1.Length; i++)
            {
                this.m_iconFrameAni1[i].SetAlpha(0f);
                this.m_iconFrameAni1[i].bPlayOnce = false;
                this.m_iconFrameAni1[i].enabled = false;
                this.m_iconFrameAni1[i].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 設置Mask
        /// </summary>
        /// <param name="isShow"></param>
        public void SetIconMask(bool isShow)
        {
            // Passes the show or hide flag to each reel's whole-reel mask, unlike the per-row
            // SetMask used in Set3X5Icon.
            for (int i = 0; i < m_aryRunSlotUnit.Length; i++)
            {
                m_aryRunSlotUnit[i].SetMask(isShow);
            }
        }

        /// <summary>
        /// 設置FGMask
        /// </summary>
        /// <param name="isShow"></param>
        public void SetIconMaskFG(bool isShow)
        {
			// Free-game counterpart of SetIconMask, applied to each reel through its own
			// SetMaskFG.
			for (int i = 0; i < m_aryRunSlotUnit.Length; i++)
            {
				m_aryRunSlotUnit[i].SetMaskFG(isShow);
			}
        }

        //--------------------------------Bonus/FS Icon動畫檢查-------------------
        /// <summary>
        /// 判斷FreeIcon動畫是否播放完
        /// </summary>
        public void FreeIconAniIsPlay(bool isPlay)
        {
            // Starting clears the counters and the completion flag, so the finishes reported
            // through SlotUnitEffectFinish count only for this round. Stopping leaves them as they
            // are.
            if (isPlay)
            {
                m_iFreeIconCount = 0;
                m_iFreeIconAniFinishedCount = 0;
                m_bFreeIconAniFinished = false;
            }

            // Scans every cell of every 3x5 line and acts on main-game result 9. A cell that lies
            // on several lines is played again and counted once per line.
            for (int i = 0; i < m_game60Main.m_ary3X5Lines.Length; i++)
            {
                for (int j = 0; j < m_game60Main.m_ary3X5Lines[i].Length; j++)
                {
                    if (m_game60Main.GetMainGameSlot3X5Result(m_game60Main.m_ary3X5Lines[i][j]) == 9)
                    {
                        this.IconAndFramePlay(isPlay, m_game60Main.m_ary3X5Lines[i][j]);

                        if (isPlay)
                        {
                            m_iFreeIconCount++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 判斷FreeIcon動畫是否全部播放完
        /// </summary>
        public bool GetFreeIconAniFinished()
        {
            // Becomes true in SlotUnitEffectFinish once as many icon09 overlays have finished as
            // GetFreeIconCount reports.
            return m_bFreeIconAniFinished;
        }

        /// <summary>
        /// Forces cell iconIndex to the icon10 sprite, playing once up to frame 29 with a stop
        /// frame of 30. When isPlay is false, the sprite settings are left alone and only the
        /// overlay is hidden and disabled.
        /// </summary>
        public void BonusIconExpectAni(bool isPlay, int iconIndex)
        {
            if (isPlay)
            {
                this.m_slotUnitEffect[iconIndex].SetSpriteName("icon10_00");
                this.m_slotUnitEffect[iconIndex].mPrefix = "icon10_";
                this.m_slotUnitEffect[iconIndex].nPlayTimes = 1;
                this.m_slotUnitEffect[iconIndex].nEndIndex = 29;
                this.m_slotUnitEffect[iconIndex].nStopAt = 30;
            }

            this.m_slotUnitEffect[iconIndex].bStopAtOnce = isPlay;
            this.m_slotUnitEffect[iconIndex].SetAlpha(isPlay ? 1 : 0);
            this.m_slotUnitEffect[iconIndex].bAlwaysPlay = false;
            this.m_slotUnitEffect[iconIndex].bPlayOnce = isPlay;
            this.m_slotUnitEffect[iconIndex].enabled = isPlay;
        }

        public void BonusIconAniIsPlay(bool isPlay)
        {
            // Same scheme as FreeIconAniIsPlay, but for main-game result 10. Its completions are
            // counted under icon10 in SlotUnitEffectFinish.
            if (isPlay)
            {
                m_iBonusIconCount = 0;
                m_iBonusIconAniFinishedCount = 0;
                m_bBonusIconAniFinished = false;
            }

            for (int i = 0; i < m_game60Main.m_ary3X5Lines.Length; i++)
            {
                for (int j = 0; j < m_game60Main.m_ary3X5Lines[i].Length; j++)
                {
                    // Each match goes through IconAndFramePlay, which gives results 9 and 10 a
                    // single non-looping run, so each overlay finishes and reports once.
                    if (m_game60Main.GetMainGameSlot3X5Result(m_game60Main.m_ary3X5Lines[i][j]) == 10)
                    {
                        this.IconAndFramePlay(isPlay, m_game60Main.m_ary3X5Lines[i][j]);

                        if (isPlay)
                        {
                            m_iBonusIconCount++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 判斷BonusIcon動畫是否全部播放完
        /// </summary>
        public bool GetBonusIconAniFinished()
        {
            // Becomes true once the number of finished icon10 overlays equals GetBonusIconCount.
            return m_bBonusIconAniFinished;
        }

        /// <summary>
        /// 快停重設
        /// </summary>
        public void AdvanceRunReset()
        {
            // Clears both stop flags, so a later Stop moves the CheckIsTurbo timer again and Play
            // no longer stops on its own.
            m_bPrepareEnd = false;
            m_bAutoStop = false;
        }

        /// <summary>
        /// 所有值重設
        /// </summary>
        public void Reset()
        {
			// m_bPrepareEnd is cleared only in the main and bonus games. m_bAutoStop is cleared
			// for every game type just below.
			if (m_game60Main.m_eGameType == Game60Main.eGameType.MainGame || m_game60Main.m_eGameType == Game60Main.eGameType.BonusGame)
            {
                this.AdvanceRunReset();
            }
            m_bAutoStop = false;
            m_eSlotStep = eISlotStep.Idle;
            // The timer and both reel counters must be zero before Play, which relies on them to
            // start the reels from tick 0 and reel 0.
            m_iTimer = 0;
            m_iRollStopCount = 0;
            m_iCurrentRunRollCount = 0;
        }
    }
}

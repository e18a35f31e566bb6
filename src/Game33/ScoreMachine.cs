/*
 * Works out the wins of one spin on a 19-cell board of five reels holding 3, 4, 5, 4 and 3
 * symbols, then plays those wins back one at a time as a frame-counted animation. A caller runs
 * initial once, passes the bet with setBet and the symbol ids with setData, then calls countScore.
 * countScore keeps asking checkWin for the next win, lets addWinLine consume that win's cells and
 * queue a LineDisplay, and then starts playback. While m_bShow is set, Update moves m_State on
 * each frame, always working on the first queued LineDisplay. The wild animations report back
 * through wildStartAniStop and wildReversAniStop. eEnd removes each finished entry and either
 * starts the next one or tells the current mission that the show has ended.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game33
{
    /// <summary>
    /// Symbol ids used throughout: 0 is the wild (m_nIndexWild), 1 to 8 are the line symbols priced
    /// by m_winOddValueArray, 9 is the chest, and 10 and 11 are the red and gold bonus symbols. A
    /// cell already used by a recorded win holds -1.
    /// </summary>
    public class ScoreMachine : MonoBehaviour
    {

        /// <summary>
        /// Playback stages. While a stage is active, each Update call adds one to m_nAniCount, and
        /// the stage's actions fire when that counter reaches fixed values. All timings are
        /// therefore counted in frames.
        /// </summary>
        public enum eState
        {
            eIdle = 0,
            eStart,
            ePlayWildStart,
            eShowScore,
            eEnterBonus,
            ePlayWildRevers,
            eAddWin,
            eEnd,
            eEndBonus,
        };

        /// <summary>
        /// No transition in this class leads to eEndBonus, so that stage is reached only when
        /// something assigns this public field.
        /// </summary>
        public eState m_State = eState.eIdle;
        /// <summary>
        /// Gates all of Update. startShow sets it and only the last step of eEndBonus clears it.
        /// </summary>
        public bool m_bShow = false;
        /// <summary>
        /// While true, checkWin skips the red and gold check, and eStart skips counting wild and
        /// chest cells. A chest win found during a bonus is therefore shown through the ordinary
        /// bubble timeline instead of the chest timeline.
        /// </summary>
        public bool m_bIsBonus = false;

        private Game33Main m_main;
        private ScoreDisplay m_ScoreDisplay;

        /// <summary>
        /// Queue of wins to animate. countScore appends to it, Update always reads element 0, and
        /// eEnd removes that element when it finishes.
        /// </summary>
        private List<LineDisplay> m_listLineDisplay = new List<LineDisplay>();
        /// <summary>
        /// The board as five reels of 3, 4, 5, 4 and 3 cells, filled by setData. The flat cell
        /// numbering used by tIconArray and the icon objects is reel 0 = 0 to 2, reel 1 = 3 to 6,
        /// reel 2 = 7 to 11, reel 3 = 12 to 15 and reel 4 = 16 to 18. For example, flat cell 9 is
        /// the middle of reel 2.
        /// </summary>
        private int[][] m_RollArray = new int[5][]
        {
            new int[3], new int[4], new int[5], new int[4], new int[3]
        };
        /// <summary>
        /// Set when reel 1 (left) or reel 3 (right) contributed cells to the current win. These
        /// flags decide whether the outer reel on that side, reel 0 or reel 4, is counted at all.
        /// </summary>
        private bool m_bLeftMark = false;
        private bool m_bRightMark = false;
        private long m_nWinScore = 0;
        private long m_nBet = 0;
        /// <summary>
        /// Number of consecutive reels the current candidate line spans. checkWin sets it and
        /// addWinLine reads it to pick the odds column.
        /// </summary>
        private int m_nLinkCount = 0;
        /// <summary>
        /// Chests found by checkWin's scatter pass. addWinLine uses it directly as the index into
        /// m_winChestScore.
        /// </summary>
        private int m_nChestCount = 0;
        /// <summary>
        /// Symbol the candidate line is currently matching. A wild head takes on the first concrete
        /// symbol it meets, and -1 means no head was tried.
        /// </summary>
        private int m_nHeadResult = -1;
        private int m_nWinItem = 0;
        /// <summary>
        /// Product of the per-reel match counts, that is, the number of symbol combinations the win
        /// covers.
        /// </summary>
        private long m_nWinBase = 0;
        private int m_nWinModify = 0;
        /// <summary>
        /// Symbol ids for the wild, chest, red and gold symbols. initial assigns the same values
        /// again.
        /// </summary>
        private int m_nIndexWild = 0;
        private int m_nIndexChest = 9;
        private int m_nIndexRed = 10;
        private int m_nIndexGold = 11;
        /// <summary>
        /// Frame counter of the current stage. Every state transition resets it to 0.
        /// </summary>
        private int m_nAniCount = 0;
        /// <summary>
        /// Number of wild cells in the current line. It is also the number of animation callbacks
        /// to wait for before leaving a wild stage.
        /// </summary>
        private int m_nWildAniCount = 0;
        /// <summary>
        /// Number of chest cells in the current line. A value of 3 or more sends eShowScore to the
        /// chest timeline.
        /// </summary>
        private int m_nChestAniCount = 0;
        /// <summary>
        /// Number of wild animation callbacks received so far in the current wild stage.
        /// </summary>
        private int m_nStopCount = 0;
        /// <summary>
        /// Loop counters shared by Update, setData, addWinLine and checkWin. checkWin ends loops
        /// early by assigning the loop bound, for example j = 4 for a four-cell reel.
        /// </summary>
        private int i;
        private int j;

        private GameObject m_goBonusStart;
        private GameObject m_goBonusFade;
        private GameObject m_goBonusBG;
        private GameObject m_goBonusFrame;
        private GameObject m_goBonusGame;
        private TweenScale m_tsBonusGame;
        private GameObject m_goGameOver;
        private TweenScale m_tsGameOver;
        private GameObject m_goWildRed;
        private GameObject m_goWildGold;
        /// <summary>
        /// Pairs of red and gold decoration objects with their position and scale tweens. They are
        /// shown during a bonus of the matching colour.
        /// </summary>
        private GameObject[] m_goReds = new GameObject[2];
        private TweenPosition[] m_tpReds = new TweenPosition[2];
        private TweenScale[] m_tsReds = new TweenScale[2];
        private GameObject[] m_goGolds = new GameObject[2];
        private TweenPosition[] m_tpGolds = new TweenPosition[2];
        private TweenScale[] m_tsGolds = new TweenScale[2];
        /// <summary>
        /// Alpha tweens of the five reel scroll units, one per reel, found by initial.
        /// </summary>
        private TweenAlpha[] m_taScroll = new TweenAlpha[5];

        /// <summary>
        /// Indexed as [symbol - 1][link - 3], so row 0 is symbol 1 and the columns are for 3, 4 and
        /// 5 reels. For example, symbol 3 over 4 reels reads row 2, column 1, giving 10. The payout
        /// formula divides by 10 afterwards.
        /// </summary>
        private long[][] m_winOddValueArray = new long[][] {        //第一碼為 iconID, 第二碼為 3~5連線時的倍率
            new long[] { 10, 30, 200},
            new long[] { 6,  20, 100},
            new long[] { 4,  10, 60},
            new long[] { 3,  8,  40},
            new long[] { 2,  6,  20},
            new long[] { 2,  6,  20},
            new long[] { 1,  3,  10},
            new long[] { 1,  3,  10},
        };

        /// <summary>
        /// addWinLine indexes this directly by the chest count. Four chests read entry 4 (10), and
        /// 19 chests, the most the board can hold, read entry 19 (1200). Counts below 3 never reach
        /// the table, because checkWin reports a chest win only from 3 chests upward.
        /// </summary>
        private int[] m_winChestScore = new int[] //第一碼為寶箱數量 (0為未中獎)
        {
            0,      //一個寶箱獎勵
            0,      //兩個寶箱獎勵
            0,      //三個寶箱獎勵
            4,      //四個寶箱獎勵
            10,     //五個寶箱獎勵
            20,     //六個寶箱獎勵
            40,     //七個寶箱獎勵
            80,     //八個寶箱獎勵
            120,    //九個寶箱獎勵
            160,    //十個寶箱獎勵
            200,    //十一個寶箱獎勵
            240,    //十二個寶箱獎勵
            300,    //十三個寶箱獎勵
            400,    //十四個寶箱獎勵
            500,    //十五個寶箱獎勵
            600,    //十六個寶箱獎勵
            700,    //十七個寶箱獎勵
            800,    //十八個寶箱獎勵
            1000,   //十九個寶箱獎勵
            1200,   //20個寶箱獎勵(pro需求多加的)
        };

        /// <summary>
        /// One recorded win: its symbol id, the role of each of the 19 board cells in it, the
        /// payout, and whether it triggers a red or gold bonus.
        /// </summary>
        public class LineDisplay
        {
            /// <summary>
            /// Role of a cell in the win. eCommon holds the winning symbol, eWild is a wild used as
            /// a substitute, and eChest is a counted chest. eNone cells are not part of the win and
            /// get no bubble or animation.
            /// </summary>
            public enum eIconType
            {
                eNone = 0,
                eCommon,
                eWild,
                eChest,
            };

            public enum eBonusType
            {
                eNone = 0,
                eRed,
                eGold,
            };

            public int tWinIcon;
            /// <summary>
            /// Indexed by flat cell number 0 to 18, the same numbering used for m_AllIconObject.
            /// </summary>
            public eIconType[] tIconArray = new eIconType[19];
            /// <summary>
            /// Stays 0 for red and gold bonus entries, which carry no payout of their own.
            /// </summary>
            public long tScore;
            public eBonusType tBonusType;

            public LineDisplay()
            {
                for (int i = 0; i < tIconArray.Length; i++)
                {
                    tIconArray[i] = eIconType.eNone;
                }
            }
        }

        /// <summary>
        /// Must run before any show. It caches the main game, the score display on this object, and
        /// the bonus and reel objects found by hierarchy path, then hides every bonus visual.
        /// GameObject.Find and Transform.Find return null for a missing path, so a renamed object
        /// makes the next member access here throw.
        /// </summary>
        public void initial(Game33Main gameMain)
        {
            m_main = gameMain;
            // The score display must sit on the same GameObject as this component. eShowScore
            // drives it through setNumber and stopNumber.
            m_ScoreDisplay = GetComponent<ScoreDisplay>();

            m_nIndexWild = 0;
            m_nIndexChest = 9;
            m_nIndexRed = 10;
            m_nIndexGold = 11;

            m_goBonusBG = GameObject.Find("Game33/Main/GamePanel/bonus_bg");
            m_goBonusBG.SetActive(false);
            m_goBonusFrame = GameObject.Find("Game33/Main/3D/3DGameObject");
            m_goBonusFrame.SetActive(false);

            Transform goDynamicPanel = GameObject.Find("Game33/Main/DynamicPanel/").transform;
            Transform goBonus = goDynamicPanel.Find("Bonus").transform;
            m_goBonusStart = goBonus.Find("bonus_start").gameObject;
            m_goBonusFade = goBonus.Find("bonus_fade").gameObject;
            m_goBonusGame = goBonus.Find("BonusGame").gameObject;
            m_goGameOver = goBonus.Find("GameOver").gameObject;
            m_goWildRed = goBonus.Find("Wild_Red").gameObject;
            m_goWildGold = goBonus.Find("Wild_Gold").gameObject;
            m_goReds[0] = goBonus.Find("Red0").gameObject;
            m_goReds[1] = goBonus.Find("Red1").gameObject;
            m_goGolds[0] = goBonus.Find("Gold0").gameObject;
            m_goGolds[1] = goBonus.Find("Gold1").gameObject;
            m_tsBonusGame = m_goBonusGame.GetComponent<TweenScale>();
            m_tsGameOver = m_goGameOver.GetComponent<TweenScale>();
            m_tpReds[0] = m_goReds[0].GetComponent<TweenPosition>();
            m_tpReds[1] = m_goReds[1].GetComponent<TweenPosition>();
            m_tpGolds[0] = m_goGolds[0].GetComponent<TweenPosition>();
            m_tpGolds[1] = m_goGolds[1].GetComponent<TweenPosition>();
            m_tsReds[0] = m_goReds[0].GetComponent<TweenScale>();
            m_tsReds[1] = m_goReds[1].GetComponent<TweenScale>();
            m_tsGolds[0] = m_goGolds[0].GetComponent<TweenScale>();
            m_tsGolds[1] = m_goGolds[1].GetComponent<TweenScale>();

            Transform PoseidonMachine = GameObject.Find("Game33/Main/PoseidonMachine").transform;
            // Builds the paths Item0/ScrollUnit through Item4/ScrollUnit under PoseidonMachine,
            // one per reel.
            for (i = 0; i < m_taScroll.Length; i++)
            {
                m_taScroll[i] = PoseidonMachine.Find(string.Format("Item{0}", (i + "/ScrollUnit"))).gameObject.GetComponent<TweenAlpha>();
            }

            // Every bonus visual starts hidden. eEnterBonus turns the needed ones on and eEndBonus
            // turns them off again.
            m_goBonusStart.SetActive(false);
            m_goBonusFade.SetActive(false);
            m_goBonusGame.SetActive(false);
            m_goGameOver.SetActive(false);
            m_goWildRed.SetActive(false);
            m_goWildGold.SetActive(false);
            m_goReds[0].SetActive(false);
            m_goReds[1].SetActive(false);
            m_goGolds[0].SetActive(false);
            m_goGolds[1].SetActive(false);
        }

        /// <summary>
        /// Runs once per frame. Each stage counts frames in m_nAniCount and acts on exact counts,
        /// so at 60 frames per second a count of 100 lasts about 1.7 seconds. A stage whose next
        /// target count has passed without a transition would wait forever, so the counts and
        /// transitions must stay in step.
        /// </summary>
        void Update()
        {
            if (m_bShow == true)
            {
                if (m_listLineDisplay == null)
                {
                    return;
                }
                switch (m_State)
                {
                    case eState.eIdle:
                        break;
                    // Waits 5 frames. Then, outside a bonus only, it counts the wild and chest
                    // cells of the current line to decide whether wild animations must play before
                    // the score.
                    case eState.eStart:
                        m_nAniCount++;
                        if (m_nAniCount == 5)
                        {
                            m_nAniCount = 0;

                            //检查此连线是否有包含Wild0连线, 可能调控链线没出现3轴前就已经有3个以上的连线了
                            if (!m_bIsBonus)
                            {
                                for (i = 0; i < 19; i++)
                                {
                                    if (m_listLineDisplay[0].tIconArray[i] == LineDisplay.eIconType.eWild)
                                    {
                                        m_nWildAniCount += 1;
                                    }
                                    if (m_listLineDisplay[0].tIconArray[i] == LineDisplay.eIconType.eChest)
                                    {
                                        m_nChestAniCount += 1;
                                    }
                                }
                            }

                            // Without counted wilds, which is always the case in a bonus, the wild
                            // start stage is skipped.
                            if (m_nWildAniCount > 0)
                            {
                                m_State = eState.ePlayWildStart;
                            }
                            else
                            {
                                m_State = eState.eShowScore;
                            }
                        }
                        break;
                    // Starts one wild animation per wild cell on frame 2 only. The stage then
                    // idles, with its counter still running, until wildStartAniStop has been
                    // called once per wild.
                    case eState.ePlayWildStart:
                        m_nAniCount++;
                        if (m_nAniCount == 2)
                        {
                            for (i = 0; i < 19; i++)
                            {
                                if (m_listLineDisplay[0].tIconArray[i] == LineDisplay.eIconType.eWild)
                                {
                                    m_main.m_PoseidonMachine.m_AllIconObject[i].tSpriteAni.playWild(m_listLineDisplay[0].tWinIcon, new SpriteAnimation.EndCallBack(wildStartAniStop));
                                }
                            }
                        }
                        break;
                    // eShowScore has three timelines: ordinary lines, chest lines (3 or more chest
                    // cells counted) and lines that trigger a red or gold bonus.
                    case eState.eShowScore:
                        m_nAniCount++;
                        if (m_listLineDisplay[0].tBonusType == LineDisplay.eBonusType.eNone)
                        {
                            if (m_nChestAniCount < 3) //寶箱動畫期間不計分數增加
                            {
                                // Ordinary line timeline: the score roll and bubbles start on
                                // frame 2, the bubbles hide at 86, and the roll stops at 98. The
                                // stage then leaves at frame 100 for the reverse wild stage, or at
                                // frame 112 for adding the win.
                                if (m_nAniCount == 2)
                                {
                                    m_ScoreDisplay.setNumber(m_listLineDisplay[0].tScore);
                                    m_main.playSound("10-1");
                                    for (i = 0; i < 19; i++)
                                    {
                                        if (m_listLineDisplay[0].tIconArray[i] == LineDisplay.eIconType.eCommon || m_listLineDisplay[0].tIconArray[i] == LineDisplay.eIconType.eWild)
                                        {
                                            m_main.m_PoseidonMachine.m_AllIconObject[i].tBubble.show();
                                        }
                                    }
                                }
                                else if (m_nAniCount == 86)
                                {
                                    m_main.playSound("10-2");
                                    for (i = 0; i < 19; i++)
                                    {
                                        if (m_listLineDisplay[0].tIconArray[i] == LineDisplay.eIconType.eCommon || m_listLineDisplay[0].tIconArray[i] == LineDisplay.eIconType.eWild)
                                        {
                                            m_main.m_PoseidonMachine.m_AllIconObject[i].tBubble.hide();
                                        }
                                    }
                                }
                                else if (m_nAniCount == 98)
                                {
                                    m_ScoreDisplay.stopNumber();
                                    m_main.playSound("14");
                                }
                                else if (m_nAniCount == 100)
                                {
                                    // Lines with wilds leave here, so they never reach the 112
                                    // step. The counter is reset because ePlayWildRevers acts on
                                    // its own frame 1.
                                    if (m_nWildAniCount > 0)
                                    {
                                        m_nAniCount = 0;
                                        m_State = eState.ePlayWildRevers;
                                    }
                                }
                                else if (m_nAniCount == 112)
                                {
                                    // Only lines without wilds reach this step, 14 frames after
                                    // the score roll stopped.
                                    if (m_nWildAniCount <= 0)
                                    {
                                        m_nAniCount = 0;
                                        m_State = eState.eAddWin;
                                    }
                                }
                            }
                            else
                            {
                                // Chest line timeline: the chest animation runs from frame 2 to
                                // frame 82, and the score roll stops at 70. The stage then goes
                                // straight to eAddWin. Chest lines never mark wilds, so no reverse
                                // wild stage follows.
                                if (m_nAniCount == 2)
                                {
                                    m_ScoreDisplay.setNumber(m_listLineDisplay[0].tScore);
                                    m_main.playSound("13");
                                    for (i = 0; i < 19; i++)
                                    {
                                        if (m_listLineDisplay[0].tIconArray[i] == LineDisplay.eIconType.eChest)
                                        {
                                            m_main.m_PoseidonMachine.m_AllIconObject[i].tSpriteAni.playChest();
                                        }
                                    }
                                }
                                else if (m_nAniCount == 70)
                                {
                                    m_ScoreDisplay.stopNumber();
                                    m_main.playSound("14");
                                }
                                else if (m_nAniCount == 82)
                                {
                                    for (i = 0; i < 19; i++)
                                    {
                                        if (m_listLineDisplay[0].tIconArray[i] == LineDisplay.eIconType.eChest)
                                        {
                                            m_main.m_PoseidonMachine.m_AllIconObject[i].tSpriteAni.stopChest();
                                        }
                                    }
                                    m_nAniCount = 0;
                                    m_State = eState.eAddWin;
                                }

                            }
                        }
                        else
                        {
                            // Bonus-trigger timeline: no score is shown. After the line's cells
                            // have bubbled for 8 frames, the stage moves to eEnterBonus.
                            if (m_nAniCount == 2)
                            {
                                m_main.stopNgBGSound();
                                m_main.playSound("15");
                                for (i = 0; i < 19; i++)
                                {
                                    if (m_listLineDisplay[0].tIconArray[i] == LineDisplay.eIconType.eCommon || m_listLineDisplay[0].tIconArray[i] == LineDisplay.eIconType.eWild)
                                    {
                                        m_main.m_PoseidonMachine.m_AllIconObject[i].tBubble.show();
                                    }
                                }
                            }
                            else if (m_nAniCount == 10)
                            {
                                m_nAniCount = 0;
                                m_State = eState.eEnterBonus;
                            }
                        }
                        break;
                    // Entry sequence over 155 frames. At 10 it sets the bonus flags and shows the
                    // BonusGame banner. At 50 it hides the banner and rewinds its tween. At 95 it
                    // shows the start overlay and removes the bubbles. At 105 it shows the bonus
                    // background and the red or gold set. At 155 it removes the overlay.
                    case eState.eEnterBonus:
                        m_nAniCount++;
                        if (m_nAniCount == 10)
                        {
                            // From here on, checkWin skips the red and gold check and eStart skips
                            // counting. No path in this class sets m_bIsBonus back to false.
                            m_main.m_bIsBonus = true;
                            m_bIsBonus = true;
                            m_goBonusGame.SetActive(true);
                            m_tsBonusGame.PlayForward();
                        }
                        else if (m_nAniCount == 50)
                        {
                            m_main.playSound("bgStart");
                            m_goBonusGame.SetActive(false);
                            // Rewinding the tween lets PlayForward start it from its first frame
                            // on the next bonus entry.
                            m_tsBonusGame.ResetToBeginning();
                        }
                        else if (m_nAniCount == 95)
                        {
                            m_goBonusStart.SetActive(true);
                            for (i = 0; i < 19; i++)
                            {
                                if (m_listLineDisplay[0].tIconArray[i] == LineDisplay.eIconType.eCommon || m_listLineDisplay[0].tIconArray[i] == LineDisplay.eIconType.eWild)
                                {
                                    m_main.m_PoseidonMachine.m_AllIconObject[i].tBubble.hide();
                                }
                            }
                        }
                        else if (m_nAniCount == 105)
                        {
                            m_goBonusBG.SetActive(true);
                            m_goBonusFrame.SetActive(true);
                            if (m_listLineDisplay[0].tBonusType == LineDisplay.eBonusType.eRed)
                            {
                                m_goWildRed.SetActive(true);
                                m_goReds[0].SetActive(true);
                                m_goReds[1].SetActive(true);
                            }
                            else if (m_listLineDisplay[0].tBonusType == LineDisplay.eBonusType.eGold)
                            {
                                m_goWildGold.SetActive(true);
                                m_goGolds[0].SetActive(true);
                                m_goGolds[1].SetActive(true);
                            }
                            m_main.playBonusRollSound();
                        }
                        else if (m_nAniCount == 155)
                        {
                            m_nAniCount = 0;
                            m_goBonusStart.SetActive(false);
                            // Moves to eEnd instead of eAddWin, so nothing is credited for the
                            // trigger line, whose tScore is 0 anyway.
                            m_State = eState.eEnd;
                        }
                        break;
                    // Issues the reverse wild animations on frame 1 only. wildReversAniStop moves
                    // on to eAddWin after the last one reports.
                    case eState.ePlayWildRevers:
                        m_nAniCount++;
                        if (m_nAniCount == 1)
                        {
                            for (i = 0; i < 19; i++)
                            {
                                if (m_listLineDisplay[0].tIconArray[i] == LineDisplay.eIconType.eWild)
                                {
                                    m_main.m_PoseidonMachine.m_AllIconObject[i].tSpriteAni.stopWild(new SpriteAnimation.EndCallBack(wildReversAniStop));
                                }
                            }
                        }
                        break;
                    // Credits the current line's tScore to the main game after 5 frames, then
                    // finishes the line through eEnd.
                    case eState.eAddWin:
                        m_nAniCount++;
                        if (m_nAniCount == 5)
                        {
                            m_main.addWin(m_listLineDisplay[0].tScore);
                            m_nAniCount = 0;
                            m_State = eState.eEnd;
                        }
                        break;
                    // After 15 frames, clears the per-line counters, drops the finished line, and
                    // either starts the next line or marks the mission scene eShowEnd.
                    case eState.eEnd:
                        m_nAniCount++;
                        if (m_nAniCount == 15)
                        {
                            m_nAniCount = 0;
                            m_nStopCount = 0;
                            m_nWildAniCount = 0;
                            m_nChestAniCount = 0;
                            // Guards an empty queue, which happens when countScore found no win
                            // and startShow went straight to eEnd.
                            if (m_listLineDisplay.Count > 0)
                            {
                                m_listLineDisplay.RemoveAt(0);
                            }
                            if (m_listLineDisplay.Count > 0)
                            {
                                startShow();
                            }
                            else
                            {
                                // m_bShow stays true and the state stays eEnd. While the queue is
                                // empty, this step therefore repeats every 15 frames and sets the
                                // same scene again.
                                m_main.m_NowMission.m_Scene = Mission.eScene.eShowEnd;
                            }
                        }
                        break;
                    // Exit sequence. At 10 it shows the game-over banner and plays its sound. At
                    // 95 it fades. At 100 it removes the bonus visuals and resets board cells. At
                    // 120 it stops the show and moves the mission to eTakeMoney.
                    case eState.eEndBonus:
                        m_nAniCount++;
                        if (m_nAniCount == 10)
                        {
                            m_main.stopBonusRollSound();
                            m_goGameOver.SetActive(true);
                            m_tsGameOver.PlayForward();
                            m_main.playSound("bgEnd");
                        }
                        else if (m_nAniCount == 95)
                        {
                            m_goBonusFade.SetActive(true);
                        }
                        else if (m_nAniCount == 100)
                        {
                            m_goGameOver.SetActive(false);
                            m_tsGameOver.ResetToBeginning();
                            m_goBonusBG.SetActive(false);
                            m_goBonusFrame.SetActive(false);
                            // Cells 1 and 17 are the middle cells of reels 0 and 4 and get sprite
                            // 10, the red id. Cell 9, the middle of reel 2, gets sprite 0, the
                            // wild id.
                            if (m_main.m_NowMission.m_RunType == Mission.eRunType.eBonusRed)
                            {
                                m_goWildRed.SetActive(false);
                                m_goReds[0].SetActive(false);
                                m_goReds[1].SetActive(false);
                                m_main.m_PoseidonMachine.m_AllIconObject[1].setSprite(10);
                                m_main.m_PoseidonMachine.m_AllIconObject[17].setSprite(10);
                                m_main.m_PoseidonMachine.m_AllIconObject[9].setSprite(0);
                            }
                            else if (m_main.m_NowMission.m_RunType == Mission.eRunType.eBonusGold)
                            {
                                m_goWildGold.SetActive(false);
                                m_goGolds[0].SetActive(false);
                                m_goGolds[1].SetActive(false);
                                // For gold, cells 8 and 10 sit on either side of the middle of
                                // reel 2 and get sprite 11, the gold id. Cell 9 again gets the
                                // wild id.
                                m_main.m_PoseidonMachine.m_AllIconObject[8].setSprite(11);
                                m_main.m_PoseidonMachine.m_AllIconObject[10].setSprite(11);
                                m_main.m_PoseidonMachine.m_AllIconObject[9].setSprite(0);
                            }
                        }
                        else if (m_nAniCount == 120)
                        {
                            m_goBonusFade.SetActive(false);
                            m_nAniCount = 0;
                            // Clearing m_bShow stops Update entirely until startShow runs again.
                            m_bShow = false;
                            m_main.playNgBGSound();
                            m_main.m_NowMission.m_Scene = Mission.eScene.eTakeMoney;
                            m_State = eState.eIdle;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Callback from each wild start animation. Once as many calls have arrived as wild cells
        /// were counted in eStart, it resets the counters and moves to eShowScore from frame 0.
        /// ePlayWildStart is entered only when that count is above 0, so the equality can be
        /// reached.
        /// </summary>
        public void wildStartAniStop()
        {
            m_nStopCount++;
            if (m_nStopCount == m_nWildAniCount)
            {
                m_nAniCount = 0;
                m_nStopCount = 0;
                m_State = eState.eShowScore;
            }
        }

        /// <summary>
        /// Same counting for the reverse animations. It also clears m_nWildAniCount, so the
        /// finished line no longer counts as having wilds when eAddWin and eEnd follow.
        /// </summary>
        public void wildReversAniStop()
        {
            m_nStopCount++;
            if (m_nStopCount == m_nWildAniCount)
            {
                m_nAniCount = 0;
                m_nStopCount = 0;
                m_nWildAniCount = 0;
                m_State = eState.eAddWin;
            }
        }

        /// <summary>
        /// Bet used by addWinLine's payout formulas. With 0, no line or chest win is queued,
        /// although the matched cells are still consumed.
        /// </summary>
        public void setBet(long bet)
        {
            m_nBet = bet;
        }

        /// <summary>
        /// Copies 19 ids from bt into the reels in order: bt[0..2] to reel 0, bt[3..6] to reel 1,
        /// bt[7..11] to reel 2, bt[12..15] to reel 3 and bt[16..18] to reel 4. If bt has fewer than
        /// 19 entries, this throws IndexOutOfRangeException; entries past 18 are ignored.
        /// </summary>
        public void setData(int[] bt)
        {
            for (i = 0; i < 3; i++)
            {
                m_RollArray[0][i] = bt[i];
            }
            for (i = 0; i < 4; i++)
            {
                m_RollArray[1][i] = bt[i + 3];
            }
            for (i = 0; i < 5; i++)
            {
                m_RollArray[2][i] = bt[i + 7];
            }
            for (i = 0; i < 4; i++)
            {
                m_RollArray[3][i] = bt[i + 12];
            }
            for (i = 0; i < 3; i++)
            {
                m_RollArray[4][i] = bt[i + 16];
            }
        }

        /// <summary>
        /// Collects every win on the board. Each checkWin result is passed to addWinLine, which
        /// sets that win's cells to -1 so the next checkWin finds a different win, until checkWin
        /// returns -1. m_RollArray then holds only leftover cells, so setData must run again before
        /// another count. Results are appended to the queue and playback starts.
        /// </summary>
        public void countScore()
        {
            do
            {
                m_nWinScore = 0;
                m_nWinItem = checkWin();
                // checkWin never returns 0, the wild id, so every result other than -1 passes this
                // test.
                if (m_nWinItem > 0)
                {
                    addWinLine();
                }
            } while (m_nWinItem != -1);

            startShow();
        }

        /// <summary>
        /// Resets the per-line counters and turns Update on. An empty queue goes straight to eEnd,
        /// which reports the end of the show after 15 frames. m_nChestAniCount is not cleared here;
        /// eEnd clears it before each later startShow.
        /// </summary>
        private void startShow()
        {
            m_nAniCount = 0;
            m_nWildAniCount = 0;
            m_nStopCount = 0;
            m_bShow = true;
            if (m_listLineDisplay.Count > 0)
            {
                m_State = eState.eStart;
            }
            else
            {
                m_State = eState.eEnd;
            }
        }

        /// <summary>
        /// Marks the cells of the win found by checkWin and computes its multiplier and payout. The
        /// middle reel is counted first, then reels 1 and 3, and reel 0 or 4 is only counted when
        /// its neighbouring reel matched. Each reel's count of the symbol plus wilds multiplies
        /// m_nWinBase. For example, symbol 3 with 2 cells on reel 2, 1 on reel 1, 1 wild on reel 3
        /// and 1 on reel 0 gives a base of 2·1·1·1 = 2.
        /// </summary>
        private void addWinLine()
        {
            LineDisplay listitem = new LineDisplay();
            listitem.tWinIcon = m_nWinItem;
            m_nWinBase = 0;

            // Matched cells become -1 so that later checkWin calls skip them. Wilds are left in
            // place, so one wild can serve several wins.
            for (i = 0; i < 5; i++)
            {
                if (m_RollArray[2][i] == m_nWinItem)
                {
                    if (m_nWinItem != m_nIndexChest)
                    {
                        listitem.tIconArray[i + 7] = LineDisplay.eIconType.eCommon;
                    }
                    else
                    {
                        listitem.tIconArray[i + 7] = LineDisplay.eIconType.eChest;
                    }
                    m_nWinBase += 1;
                    m_RollArray[2][i] = -1;
                }
                // Chest wins ignore wilds. The wild test comes after the match test, so a cell
                // just set to -1 cannot also be counted as a wild.
                if (m_nWinItem != m_nIndexChest)
                {
                    if (m_RollArray[2][i] == m_nIndexWild)
                    {
                        listitem.tIconArray[i + 7] = LineDisplay.eIconType.eWild;
                        m_nWinBase += 1;
                    }
                }
            }
            m_nWinModify = 0;
            m_bLeftMark = false;
            for (i = 0; i < 4; i++)
            {
                if (m_RollArray[1][i] == m_nWinItem)
                {
                    if (m_nWinItem != m_nIndexChest)
                    {
                        listitem.tIconArray[i + 3] = LineDisplay.eIconType.eCommon;
                    }
                    else
                    {
                        listitem.tIconArray[i + 3] = LineDisplay.eIconType.eChest;
                    }
                    m_nWinModify += 1;
                    m_RollArray[1][i] = -1;
                }
                if (m_nWinItem != m_nIndexChest)
                {
                    if (m_RollArray[1][i] == m_nIndexWild)
                    {
                        listitem.tIconArray[i + 3] = LineDisplay.eIconType.eWild;
                        m_nWinModify += 1;
                    }
                }
            }
            // A reel with no match leaves the base unchanged instead of zeroing it. It also leaves
            // the mark false, so the outer reel on that side is not counted.
            if (m_nWinModify > 0)
            {
                m_bLeftMark = true;
                m_nWinBase *= m_nWinModify;
            }
            m_nWinModify = 0;
            m_bRightMark = false;
            for (i = 0; i < 4; i++)
            {
                if (m_RollArray[3][i] == m_nWinItem)
                {
                    if (m_nWinItem != m_nIndexChest)
                    {
                        listitem.tIconArray[i + 12] = LineDisplay.eIconType.eCommon;
                    }
                    else
                    {
                        listitem.tIconArray[i + 12] = LineDisplay.eIconType.eChest;
                    }
                    m_nWinModify += 1;
                    m_RollArray[3][i] = -1;
                }
                if (m_nWinItem != m_nIndexChest)
                {
                    if (m_RollArray[3][i] == m_nIndexWild)
                    {
                        listitem.tIconArray[i + 12] = LineDisplay.eIconType.eWild;
                        m_nWinModify += 1;
                    }
                }
            }
            if (m_nWinModify > 0)
            {
                m_bRightMark = true;
                m_nWinBase *= m_nWinModify;
            }
            // Chest wins scan reel 0 regardless of the mark, because chests count anywhere on the
            // board.
            if (m_bLeftMark || m_nWinItem == m_nIndexChest)
            {
                m_nWinModify = 0;
                for (i = 0; i < 3; i++)
                {
                    if (m_RollArray[0][i] == m_nWinItem)
                    {
                        if (m_nWinItem != m_nIndexChest)
                        {
                            listitem.tIconArray[i] = LineDisplay.eIconType.eCommon;
                        }
                        else
                        {
                            listitem.tIconArray[i] = LineDisplay.eIconType.eChest;
                        }
                        m_nWinModify += 1;
                        m_RollArray[0][i] = -1;
                    }
                    if (m_nWinItem != m_nIndexChest)
                    {
                        if (m_RollArray[0][i] == m_nIndexWild)
                        {
                            listitem.tIconArray[i] = LineDisplay.eIconType.eWild;
                            m_nWinModify += 1;
                        }
                    }
                }
                if (m_nWinModify > 0)
                {
                    m_nWinBase *= m_nWinModify;
                }
            }
            // Same rule on the right: reel 4 counts only after reel 3 matched, or for a chest win.
            if (m_bRightMark || m_nWinItem == m_nIndexChest)
            {
                m_nWinModify = 0;
                for (i = 0; i < 3; i++)
                {
                    if (m_RollArray[4][i] == m_nWinItem)
                    {
                        if (m_nWinItem != m_nIndexChest)
                        {
                            listitem.tIconArray[i + 16] = LineDisplay.eIconType.eCommon;
                        }
                        else
                        {
                            listitem.tIconArray[i + 16] = LineDisplay.eIconType.eChest;
                        }
                        m_nWinModify += 1;
                        m_RollArray[4][i] = -1;
                    }
                    if (m_nWinItem != m_nIndexChest)
                    {
                        if (m_RollArray[4][i] == m_nIndexWild)
                        {
                            listitem.tIconArray[i + 16] = LineDisplay.eIconType.eWild;
                            m_nWinModify += 1;
                        }
                    }
                }
                if (m_nWinModify > 0)
                {
                    m_nWinBase *= m_nWinModify;
                }
            }

            // Only ids 1 to 8 reach this branch, and the link is 3, 4 or 5 from checkWin. For
            // example, bet 100, base 2, symbol 3 and link 3 read odds 4, giving 100·2·4/10 = 80.
            // The long division drops any remainder.
            if (m_nWinItem < 9)
            {
                if (m_nBet == 0)
                {
                    return;
                }
                int link = m_nLinkCount;
                m_nWinScore = m_nBet * m_nWinBase * m_winOddValueArray[m_nWinItem - 1][link - 3] / 10;
                listitem.tScore = m_nWinScore;
                m_listLineDisplay.Add(listitem);
            }
            else if (m_nWinItem == m_nIndexChest)
            {
                if (m_nBet == 0)
                {
                    return;
                }
                // Chest wins pay by the total chest count, not by m_nWinBase. For example, 5
                // chests read entry 5 (20), so a bet of 100 pays 20·100/10 = 200.
                m_nWinScore = m_winChestScore[m_nChestCount] * m_nBet / 10;
                listitem.tScore = m_nWinScore;
                m_listLineDisplay.Add(listitem);
            }
            else
            {
                // A red or gold line on all five reels. The id is handed to the mission, and a
                // zero-score entry flagged with its bonus type is queued.
                m_main.m_NowMission.setEnterBonusType(m_nWinItem);
                if (m_nWinItem == m_nIndexRed)
                {
                    listitem.tBonusType = LineDisplay.eBonusType.eRed;
                }
                else if (m_nWinItem == m_nIndexGold)
                {
                    listitem.tBonusType = LineDisplay.eBonusType.eGold;
                }
                m_listLineDisplay.Add(listitem);
            }
        }

        /// <summary>
        /// Finds the next win among the unconsumed cells, in priority order: a line of at least 3
        /// reels anchored on the left, then one anchored on the right, then 3 or more chests
        /// anywhere, then, outside a bonus, a red or gold line over all five reels. Returns the
        /// symbol id, or -1 when none is left. It leaves m_nLinkCount and m_nChestCount set for
        /// addWinLine.
        /// </summary>
        private int checkWin()
        {
            m_nChestCount = 0;
            m_nLinkCount = 1;
            m_nHeadResult = -1;
            // Tries each reel 0 cell holding a line symbol or a wild as the head of a line and
            // walks right, taking the first compatible cell on each reel. The search is greedy: if
            // the head is a wild and reel 1 holds 5 and then 3, the line becomes symbol 5, and 3
            // is not tried.
            for (i = 0; i < 3; i++)
            {
                if (m_RollArray[0][i] != -1)
                {
                    if (m_RollArray[0][i] < 9)
                    {
                        m_nLinkCount = 1;
                        m_nHeadResult = m_RollArray[0][i];
                        for (j = 0; j < 4; j++)
                        {
                            if (m_RollArray[1][j] != -1 && m_RollArray[1][j] < 9)
                            {
                                if (m_nHeadResult == m_nIndexWild || m_nHeadResult == m_RollArray[1][j] || m_RollArray[1][j] == m_nIndexWild)
                                {
                                    m_nLinkCount = 2;
                                    if (m_RollArray[1][j] != m_nIndexWild)
                                    {
                                        m_nHeadResult = m_RollArray[1][j];
                                    }
                                    // Setting j to the loop bound ends the reel loop after its
                                    // first match.
                                    j = 4;
                                }
                            }
                        }
                        if (m_nLinkCount == 2)
                        {
                            for (j = 0; j < 5; j++)
                            {
                                if (m_RollArray[2][j] != -1 && m_RollArray[2][j] < 9)
                                {
                                    if (m_nHeadResult == m_nIndexWild || m_nHeadResult == m_RollArray[2][j] || m_RollArray[2][j] == m_nIndexWild)
                                    {
                                        m_nLinkCount = 3;
                                        if (m_RollArray[2][j] != m_nIndexWild)
                                        {
                                            m_nHeadResult = m_RollArray[2][j];
                                        }
                                        j = 5;
                                    }
                                }
                            }
                            if (m_nLinkCount == 3)
                            {
                                for (j = 0; j < 4; j++)
                                {
                                    if (m_RollArray[3][j] != -1 && m_RollArray[3][j] < 9)
                                    {
                                        if (m_nHeadResult == m_nIndexWild || m_nHeadResult == m_RollArray[3][j] || m_RollArray[3][j] == m_nIndexWild)
                                        {
                                            m_nLinkCount = 4;
                                            if (m_RollArray[3][j] != m_nIndexWild)
                                            {
                                                m_nHeadResult = m_RollArray[3][j];
                                            }
                                            j = 4;
                                        }
                                    }
                                }
                                if (m_nLinkCount == 4)
                                {
                                    for (j = 0; j < 3; j++)
                                    {
                                        if (m_RollArray[4][j] != -1 && m_RollArray[4][j] < 9)
                                        {
                                            if (m_nHeadResult == m_nIndexWild || m_nHeadResult == m_RollArray[4][j] || m_RollArray[4][j] == m_nIndexWild)
                                            {
                                                m_nLinkCount = 5;
                                                if (m_RollArray[4][j] != m_nIndexWild)
                                                {
                                                    m_nHeadResult = m_RollArray[4][j];
                                                }
                                                j = 3;
                                            }
                                        }
                                    }
                                }
                                // Stops trying further heads once any path has reached reel 2. A
                                // path made only of wilds also stops here, then fails the test
                                // below and hands over to the right scan.
                                if (m_nHeadResult < 9)
                                {
                                    i = 3;
                                }
                            }
                        }
                    }
                }
            }
            // Only lines of 3 or more reels with a concrete symbol count. A path of wilds only,
            // whose head is still 0, is rejected.
            if (m_nLinkCount >= 3 && m_nHeadResult != m_nIndexWild && m_nHeadResult < 9)
            {
                return m_nHeadResult;
            }
            //以左邊算不中, 就用右邊試看看
            for (i = 0; i < 3; i++)
            {
                // Mirror of the left scan, walking from reel 4 towards reel 1. It never reaches
                // reel 0, so a line anchored on the right counts at most 4 reels.
                if (m_RollArray[4][i] != -1 && m_RollArray[4][i] < 9)
                {
                    m_nLinkCount = 1;
                    m_nHeadResult = m_RollArray[4][i];
                    for (j = 0; j < 4; j++)
                    {
                        if (m_RollArray[3][j] != -1 && m_RollArray[3][j] < 9)
                        {
                            if (m_nHeadResult == m_nIndexWild || m_nHeadResult == m_RollArray[3][j] || m_RollArray[3][j] == m_nIndexWild)
                            {
                                m_nLinkCount = 2;
                                if (m_RollArray[3][j] != m_nIndexWild)
                                {
                                    m_nHeadResult = m_RollArray[3][j];
                                }
                                j = 4;
                            }
                        }
                    }
                    if (m_nLinkCount == 2)
                    {
                        for (j = 0; j < 5; j++)
                        {
                            if (m_RollArray[2][j] != -1 && m_RollArray[2][j] < 9)
                            {
                                if (m_nHeadResult == m_nIndexWild || m_nHeadResult == m_RollArray[2][j] || m_RollArray[2][j] == m_nIndexWild)
                                {
                                    m_nLinkCount = 3;
                                    if (m_RollArray[2][j] != m_nIndexWild)
                                    {
                                        m_nHeadResult = m_RollArray[2][j];
                                    }
                                    j = 5;
                                }
                            }
                        }
                        if (m_nLinkCount == 3)
                        {
                            for (j = 0; j < 4; j++)
                            {
                                if (m_RollArray[1][j] != -1 && m_RollArray[1][j] < 9)
                                {
                                    if (m_nHeadResult == m_nIndexWild || m_nHeadResult == m_RollArray[1][j] || m_RollArray[1][j] == m_nIndexWild)
                                    {
                                        m_nLinkCount = 4;
                                        if (m_RollArray[1][j] != m_nIndexWild)
                                        {
                                            m_nHeadResult = m_RollArray[1][j];
                                        }
                                        j = 4;
                                    }
                                }
                            }
                            // As on the left, the first head whose path reaches reel 2 ends the
                            // head loop.
                            if (m_nHeadResult < 9)
                            {
                                i = 3;
                            }
                        }
                    }
                }
            }
            if (m_nLinkCount >= 3 && m_nHeadResult != m_nIndexWild && m_nHeadResult < 9)
            {
                return m_nHeadResult;
            }

            //單獨判斷是否連線寶箱
            for (i = 0; i < 3; i++)
            {
                // Chests count anywhere on the board, with no adjacency needed. Chests already
                // consumed are -1 and are not counted.
                if (m_RollArray[0][i] == m_nIndexChest)
                {
                    m_nChestCount++;
                }
            }
            for (i = 0; i < 4; i++)
            {
                if (m_RollArray[1][i] == m_nIndexChest)
                {
                    m_nChestCount++;
                }
            }
            for (i = 0; i < 5; i++)
            {
                if (m_RollArray[2][i] == m_nIndexChest)
                {
                    m_nChestCount++;
                }
            }
            for (i = 0; i < 4; i++)
            {
                if (m_RollArray[3][i] == m_nIndexChest)
                {
                    m_nChestCount++;
                }
            }
            for (i = 0; i < 3; i++)
            {
                if (m_RollArray[4][i] == m_nIndexChest)
                {
                    m_nChestCount++;
                }
            }
            if (m_nChestCount >= 3)
            {
                return m_nIndexChest;
            }

            //免費狀態不判斷紅轉黃
            m_nLinkCount = 0;
            if (m_bIsBonus == false)
            {
                // Tries red (10) and then gold (11). Every reel needs that symbol or a wild, and
                // hasSymbol then requires at least one real symbol, so five reels of wilds alone
                // do not qualify.
                for (j = m_nIndexRed; j < 12; j++)
                {
                    m_nLinkCount = 0;
                    for (i = 0; i < 3; i++)
                    {
                        if (m_RollArray[0][i] == j || m_RollArray[0][i] == m_nIndexWild)
                        {
                            m_nLinkCount = 1;
                        }
                    }
                    if (m_nLinkCount == 1)
                    {
                        for (i = 0; i < 4; i++)
                        {
                            if (m_RollArray[1][i] == j || m_RollArray[1][i] == m_nIndexWild)
                            {
                                m_nLinkCount = 2;
                            }
                        }
                        if (m_nLinkCount == 2)
                        {
                            for (i = 0; i < 5; i++)
                            {
                                if (m_RollArray[2][i] == j || m_RollArray[2][i] == m_nIndexWild)
                                {
                                    m_nLinkCount = 3;
                                }
                            }
                            if (m_nLinkCount == 3)
                            {
                                for (i = 0; i < 4; i++)
                                {
                                    if (m_RollArray[3][i] == j || m_RollArray[3][i] == m_nIndexWild)
                                    {
                                        m_nLinkCount = 4;
                                    }
                                }
                                if (m_nLinkCount == 4)
                                {
                                    for (i = 0; i < 3; i++)
                                    {
                                        if (m_RollArray[4][i] == j || m_RollArray[4][i] == m_nIndexWild)
                                        {
                                            m_nLinkCount = 5;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    if (m_nLinkCount == 5 && hasSymbol(j))
                    {
                        return j;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns true if any reel still holds item. Consumed cells are -1 and never match.
        /// </summary>
        private bool hasSymbol(int item)
        {
            for (int r = 0; r < m_RollArray.Length; r++)
            {
                if (System.Array.IndexOf(m_RollArray[r], item) >= 0)
                {
                    return true;
                }
            }
            return false;
        }
    }
}

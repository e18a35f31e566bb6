/*
 * Drives one player's 5x5 number board. It builds the board's sprites, keeps the state of each
 * cell, animates quarter turns of the four 2x2 corner blocks, lights hint cells and adds up the
 * line scores. Cells never move in the digits array. Each unit's relateIndex records which grid
 * slot it occupies now, and scoring and hinting read the logical grid through it. init must run
 * before any other member, byte arrays load numbers, bonus cells, lamps and level, and tick must
 * run every frame for the animations to advance. For the other player's board, sounds, the score
 * callback and the bet-gated bonuses are off, and a small bingo animation plays instead.
 */
namespace Game11 {
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class OtherStandardDisplayMachina : DrawBase {
        /// <summary>
        /// The 25 board units, created in init in row-major order of their home slots. The array is
        /// never reordered, so a unit's index stays fixed while relateIndex holds the slot it sits
        /// in after rotations.
        /// </summary>
        public DisplayUnit[] digits;
        /// <summary>
        /// Level 0 to 9 picks the bounty row in getLevelBounty and the lamp the floor climb stops
        /// at. 999 lies above that range, so every fixLevel &lt;= 9 or &lt; 10 test fails, and no
        /// bounty, corner score or hint is produced.
        /// </summary>
        public int fixLevel = 0x3e7;
        /// <summary>
        /// Set only by setLevel. upOneFloor and upTwoFloor raise fixLevel without touching it, so
        /// the halving of the line and corner bonuses below 6 follows the level as last set from
        /// bytes.
        /// </summary>
        public int iBetFinalLevel = 0x3e7;
        public DrawBase m_levelBG;
        public CBingoLineScoreDisplayer m_bingoLineScoreDisplayer;
        /// <summary>
        /// Level lamp shown now. updataFloor moves it one step at a time toward fixLevel; -1 means
        /// no lamp has been lit yet.
        /// </summary>
        private int m_iCurrentFloor = -1;
        public DrawBase[] levelLights;
        /// <summary>
        /// Gold blink state for onGold: tick counts goldCounter up while goldAnimatEnable is set.
        /// </summary>
        private bool goldAnimatEnable;
        private int goldCounter;
        private DrawBase gold;
        /// <summary>
        /// Next lamp of the sweep started by betOnceLevel. Any value above 10, such as the 999 used
        /// here, means no sweep is running.
        /// </summary>
        private int currentTourLevel = 0x3e7;
        public Animator m_aniBingoSmall;
        public int iWin;
        /// <summary>
        /// Counts ticks. The sweep in tick and the floor climb in updataFloor pace themselves by
        /// its parity and by multiples of 6.
        /// </summary>
        private int m_iLevelTrigger;
        /// <summary>
        /// Set by onGold and cleared by reset. While set, countScore doubles every line's level
        /// bounty.
        /// </summary>
        private bool mad;
        public DrawBase yellowLightDouble;
        public DrawBase yellowLightOne;
        public DrawBase yellowLightTwo;
        public DrawBase redLightOne;
        public DrawBase redLightTwo;
        public DrawBase bigFourLightOne;
        public DrawBase bigFourLightTwo;
        public DrawBase starLightOne;
        public DrawBase starLightTwo;
        /// <summary>
        /// Sum of bytes 3 to 13 of the last array given to setLightsByBytes; reset sets it to 0.
        /// </summary>
        public int lightAli;
        private bool m_bOtherPlayer;
        /// <summary>
        /// FIFO queue of block buttons waiting for their rotation. parseSqwiz takes from the front.
        /// </summary>
        private List<int> missionList = new List<int>();
        private Game m_game;
        /// <summary>
        /// Loop index for the unit ticks in tick.
        /// </summary>
        private int ud;
        private int ccd;
        /// <summary>
        /// Next step, 0 to 3, of each corner block's four-step rotation cycle. After four turns a
        /// block and its relateIndex values are back where reset left them.
        /// </summary>
        private int aCount;
        private int bCount;
        private int cCount;
        private int dCount;
        /// <summary>
        /// Angle in degrees of the sine arc in sqwizing. parseSqwiz resets it to 0 for each turn.
        /// </summary>
        private float fDegree;
        /// <summary>
        /// Unit in each logical slot, 25 entries, filled at the start of startFinalBountyProcess.
        /// </summary>
        public List<DisplayUnit> truleLightLocation = new List<DisplayUnit>(new DisplayUnit[0x19]);
        /// <summary>
        /// One score per scoring line: 0 to 4 rows, 5 to 9 columns, 10 and 11 diagonals, 12
        /// corners.
        /// </summary>
        private List<int> scores = new List<int>(new int[13]);
        /// <summary>
        /// Span start and end of the counted run for each of the 12 lines, or -1 when the line
        /// scores nothing.
        /// </summary>
        private List<int> lineStart = new List<int>(new int[] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 });
        private List<int> lineEnd = new List<int>(new int[] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 });

        /// <summary>
        /// The four units of the block now rotating, named by the corner each started from.
        /// </summary>
        private DisplayUnit leftUp;
        private DisplayUnit rightUp;
        private DisplayUnit leftDown;
        private DisplayUnit rightDown;
        /// <summary>
        /// True while a rotation is animating; tick calls sqwizing only then.
        /// </summary>
        private bool startSqwiz;
        /// <summary>
        /// True from sqwizBegin until sqwizing lands the turn.
        /// </summary>
        private bool bTurn;
        private bool upAnimateEnable;
        private int upCounter;
        private int upFrom;

        /// <summary>
        /// Queues a quarter turn of one corner block and counts the press in the game's per-button
        /// array. The buttons are 0 top-left, 1 top-right, 2 bottom-left and 3 bottom-right. A turn
        /// starts at once only when none is running. Otherwise sqwizing pulls the next queued turn
        /// when the current one lands, so rapid presses play in order.
        /// </summary>
        public void addSqwizMission(int button)
        {
            this.m_game.m_arySpenBtnCount[button]++;
            this.missionList.Add(button);
            if (!this.startSqwiz)
            {
                this.parseSqwiz();
            }
        }

        /// <summary>
        /// Sort comparison that orders runs from longest to shortest by negating the ascending
        /// comparison of m_Count. Runs of equal length get no set order.
        /// </summary>
        private int CompareOrder(HoleRec A, HoleRec B)
        {
            return (A.m_Count.CompareTo(B.m_Count) * -1);
        }

        /// <summary>
        /// Shows only the lamp for fixLevel, with no climb. fixLevel must be 0 to 9 here, since it
        /// indexes the ten-lamp array directly.
        /// </summary>
        public void checklightLevel()
        {
            this.darkenAllLevel();
            this.levelLights[this.fixLevel].visible = true;
        }

        /// <summary>
        /// Turns off the hint light on all 25 units. updateBallInHole does the same as its first
        /// step before relighting.
        /// </summary>
        public void closeDigitsTipLight()
        {
            for (int i = 0; i < 0x19; i++)
            {
                this.digits[i].setTipLight(false);
            }
        }

        /// <summary>
        /// Scores the corner pattern when all four given cells are marked and a level 0 to 9 is
        /// set. Kind 1 pays 200 and kind 2 pays 500, and each flashes its lamp. Kind 0, any
        /// unmarked corner or level 999 gives 0. A cell counts as marked if it is a bonus cell or
        /// holds a drawn ball.
        /// </summary>
        private int countBigFour(DisplayUnit t0, DisplayUnit t1, DisplayUnit t2, DisplayUnit t3, int bigFourKind)
        {
            if (((this.fixLevel >= 0) && (this.fixLevel <= 9)) && (bigFourKind != 0))
            {
                if ((t0.isBonus || t0.inHole) && (t1.isBonus || t1.inHole))
                {
                    if ((t2.isBonus || t2.inHole) && (t3.isBonus || t3.inHole))
                    {
                        if (bigFourKind == 1)
                        {
                            if (this.fixLevel < 10)
                            {
                                this.bigFourLightOne.GetComponent<CLightShine>().setShine(3, 15, !this.m_bOtherPlayer);
                            }
                            return 200;
                        }
                        if (bigFourKind == 2)
                        {
                            if (this.fixLevel < 10)
                            {
                                this.bigFourLightTwo.GetComponent<CLightShine>().setShine(3, 15, !this.m_bOtherPlayer);
                            }
                            return 500;
                        }
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Scores one five-cell line. It finds the run to count, looks up the level bounty for its
        /// length, applies doubling, adds the five-cell line bonus and hands the marked cells of
        /// the span to the score displayer. index picks the lineStart and lineEnd slot and the
        /// diagonal rule; present turns on star stretching, and iTypeStarLight picks which star
        /// lamp flashes.
        /// </summary>
        private int countScore(int index, DisplayUnit t0, DisplayUnit t1, DisplayUnit t2, DisplayUnit t3, DisplayUnit t4, bool present = false, int iTypeStarLight = 0)
        {
            int i = 0;
            int next = 0;
            // Marked means a bonus cell or a drawn ball. Both count alike for runs, and only the
            // bonus check below tells them apart.
            bool[] marked = new bool[5];
            marked[0] = t0.isBonus || t0.inHole;
            marked[1] = t1.isBonus || t1.inHole;
            marked[2] = t2.isBonus || t2.inHole;
            marked[3] = t3.isBonus || t3.inHole;
            marked[4] = t4.isBonus || t4.inHole;
            int runLength = 1;
            int runStart = 0;
            int runEnd = 0;
            bool bonusLight = false;
            // Cleared first, so a line that scores nothing leaves -1, -1 rather than the span from
            // an earlier call.
            this.lineStart[index] = -1;
            this.lineEnd[index] = -1;
            // Finds the first run of 3 or more marked cells, stopping there. If there is none,
            // runLength keeps the length of the last run it scanned, which is under 3.
            i = 0;
            while (i < 5)
            {
                if (marked[i])
                {
                    runLength = 1;
                    runStart = i;
                    next = i + 1;
                    while (next < 5)
                    {
                        if (marked[next])
                        {
                            runLength++;
                            runEnd = next;
                        }
                        else
                        {
                            next = 5;
                        }
                        next++;
                    }
                    if (runLength >= 3)
                    {
                        // A run of 3 or more ends the outer scan, so runLength, runStart and runEnd
                        // describe that run.
                        i = 5;
                    }
                }
                i++;
            }
            // With the star light on, the first run of at least two adjacent marked cells is
            // stretched by one cell and counted one longer, to at most 5. Example: for 0,1,1,0,0
            // the run at index 1 has length 2, runStart becomes 0, runEnd becomes 2 and runLength
            // becomes 3.
            if (present)
            {
                // A line that is still short of five when the star light applies is flagged, and
                // the bonusLight flag picks the lower five-cell line bonus.
                if (runLength <= 4)
                {
                    bonusLight = true;
                }
                i = 0;
                while (i < 4)
                {
                    if (marked[i] && marked[i + 1])
                    {
                        runLength = 2;
                        next = i + 2;
                        while (next < 5)
                        {
                            if (marked[next])
                            {
                                runLength++;
                            }
                            else
                            {
                                next = 5;
                            }
                            next++;
                        }
                        // When the pair starts after index 0, the span grows one cell to the left
                        // and ends on the run's last marked cell. At index 0 it grows one cell to
                        // the right instead. Example: 1,1,1,0,0 gives runStart 0, runEnd 3 and
                        // runLength 4, and 0,0,1,1,1 gives runStart 1, runEnd 4 and runLength 4.
                        if (i > 0)
                        {
                            runStart = i - 1;
                            runEnd = ((i + runLength) - 1) > 4 ? 4 : (i + runLength) - 1;
                        }
                        else
                        {
                            runStart = 0;
                            runEnd = (i + runLength) > 4 ? 4 : i + runLength;
                        }
                        // The stretched length is capped at 5. For 1,1,1,1,1 the run counts 5,
                        // becomes 6, then is cut to 5, and runEnd is cut to 4 likewise.
                        runLength = (runLength + 1) > 5 ? 5 : runLength + 1;
                        i = 5;
                    }
                    i++;
                }
            }
            // A line still short of three after any stretching scores nothing and keeps lineStart
            // and lineEnd at -1.
            if (runLength < 3)
            {
                return 0;
            }

            List<DisplayUnit> units = new List<DisplayUnit>();
            units.Add(t0);
            units.Add(t1);
            units.Add(t2);
            units.Add(t3);
            units.Add(t4);
            // A bonus cell with no ball in the span also sets the bonusLight flag, so only a line
            // of real balls gets the full line bonus.
            for (i = runStart; i < (runEnd + 1); i++)
            {
                if (units[i].isBonus && !units[i].inHole)
                {
                    bonusLight = true;
                }
            }

            this.lineStart[index] = runStart;
            this.lineEnd[index] = runEnd;
            // The star lamp flashes as soon as the run reaches three, whatever score is worked out
            // next.
            if (present)
            {
                if (iTypeStarLight == 1)
                {
                    starLightOne.GetComponent<CLightShine>().setShine(3, 15, !this.m_bOtherPlayer);
                }
                else if (iTypeStarLight == 2)
                {
                    starLightTwo.GetComponent<CLightShine>().setShine(3, 15, !this.m_bOtherPlayer);
                }
            }
            int score = 0;
            int multiplier = 1;
            // Only the level bounty is doubled: mad and the diagonal rule each double it and stack
            // to x4, while the line bonus is added undoubled. Example: level 2, a run of 3 on
            // diagonal 10 with mad on gives 24 * 4 = 96, plus no line bonus because the run is
            // under five.
            if (this.mad)
            {
                multiplier *= 2;
            }
            if ((index == 10) || (index == 11))
            {
                multiplier *= 2;
            }
            score = (this.getLevelBounty(runLength) * multiplier) + this.getBingoLineBonus(index, runLength, bonusLight);
            if (score > 0)
            {
                // Only marked cells inside the span go to the displayer, so an empty cell that a
                // star light stretched into is left out. A score of 0 is never shown.
                List<DisplayUnit> lineUnits = new List<DisplayUnit>(new DisplayUnit[] { t0, t1, t2, t3, t4 });
                List<DisplayUnit> scoredUnits = new List<DisplayUnit>();
                for (i = runStart; i < (runEnd + 1); i++)
                {
                    if (lineUnits[i].isBonus || lineUnits[i].inHole)
                    {
                        scoredUnits.Add(lineUnits[i]);
                    }
                }
                this.m_bingoLineScoreDisplayer.addBingoLineScore(score, scoredUnits, index);
            }
            return score;
        }

        /// <summary>
        /// Hides all ten level lamps. Callers relight the one they want afterwards.
        /// </summary>
        public void darkenAllLevel()
        {
            for (int i = 0; i < 10; i++)
            {
                this.levelLights[i].visible = false;
            }
        }

        /// <summary>
        /// Extra corner payout for the own player at a bet of 700 or more. It pays 2000 when all
        /// four cells are marked, halved to 1000 when iBetFinalLevel is under 6. Unlike
        /// countBigFour it needs no corner lamp and no level, and 999 is not under 6, so with no
        /// level it pays the full 2000.
        /// </summary>
        private int fourBigBonus(DisplayUnit t0, DisplayUnit t1, DisplayUnit t2, DisplayUnit t3)
        {
            int bonus = 0;
            if (!this.m_bOtherPlayer && (this.m_game._BetMgr >= 700L))
            {
                if ((t0.isBonus || t0.inHole) && (t1.isBonus || t1.inHole))
                {
                    if ((t2.isBonus || t2.inHole) && (t3.isBonus || t3.inHole))
                    {
                        bonus = 0x7d0;
                        if (this.iBetFinalLevel < 6)
                        {
                            bonus /= 2;
                        }
                    }
                }
            }
            return bonus;
        }

        private int getBingoLineBonus(int iLineType, int iBingoCount, bool bBonusLight)
        {
            if (iBingoCount < 5)
            {
                return 0;
            }
            if (this.m_bOtherPlayer)
            {
                return 0;
            }
            if (this.m_game._BetMgr < 700L)
            {
                return 0;
            }
            int bonus = 0;
            if ((iLineType == 2) || (iLineType == 7))
            {
                if (bBonusLight)
                {
                    bonus = 0x2710;
                }
                else
                {
                    bonus = 0x9c40;
                }
            }
            else if (bBonusLight)
            {
                bonus = 0x1388;
            }
            else
            {
                bonus = 0x4e20;
            }
            if (this.iBetFinalLevel < 6)
            {
                bonus /= 2;
            }
            return bonus;
        }

        /// <summary>
        /// Bounty for a counted run at the current level. Any other length, or a level outside 0 to
        /// 9, returns 0. For levels 0 to 8 a run of 4 pays three times a run of 3 and a run of 5
        /// eight times; level 4 gives 64, 192 and 512. Level 9 pays 1000, 3000 and 10000. A length
        /// of 6 shares the five-cell row.
        /// </summary>
        private int getLevelBounty(int conti)
        {
            if (conti == 3)
            {
                if (this.fixLevel == 0)
                {
                    return 8;
                }
                if (this.fixLevel == 1)
                {
                    return 0x10;
                }
                if (this.fixLevel == 2)
                {
                    return 0x18;
                }
                if (this.fixLevel == 3)
                {
                    return 0x20;
                }
                if (this.fixLevel == 4)
                {
                    return 0x40;
                }
                if (this.fixLevel == 5)
                {
                    return 0x80;
                }
                if (this.fixLevel == 6)
                {
                    return 0x100;
                }
                if (this.fixLevel == 7)
                {
                    return 0x200;
                }
                if (this.fixLevel == 8)
                {
                    return 0x300;
                }
                if (this.fixLevel == 9)
                {
                    return 0x3e8;
                }
            }
            else if (conti == 4)
            {
                if (this.fixLevel == 0)
                {
                    return 0x18;
                }
                if (this.fixLevel == 1)
                {
                    return 0x30;
                }
                if (this.fixLevel == 2)
                {
                    return 0x48;
                }
                if (this.fixLevel == 3)
                {
                    return 0x60;
                }
                if (this.fixLevel == 4)
                {
                    return 0xc0;
                }
                if (this.fixLevel == 5)
                {
                    return 0x180;
                }
                if (this.fixLevel == 6)
                {
                    return 0x300;
                }
                if (this.fixLevel == 7)
                {
                    return 0x600;
                }
                if (this.fixLevel == 8)
                {
                    return 0x900;
                }
                if (this.fixLevel == 9)
                {
                    return 0xbb8;
                }
            }
            else if ((conti == 5) || (conti == 6))
            {
                if (this.fixLevel == 0)
                {
                    return 0x40;
                }
                if (this.fixLevel == 1)
                {
                    return 0x80;
                }
                if (this.fixLevel == 2)
                {
                    return 0xc0;
                }
                if (this.fixLevel == 3)
                {
                    return 0x100;
                }
                if (this.fixLevel == 4)
                {
                    return 0x200;
                }
                if (this.fixLevel == 5)
                {
                    return 0x400;
                }
                if (this.fixLevel == 6)
                {
                    return 0x800;
                }
                if (this.fixLevel == 7)
                {
                    return 0x1000;
                }
                if (this.fixLevel == 8)
                {
                    return 0x1800;
                }
                if (this.fixLevel == 9)
                {
                    return 0x2710;
                }
            }
            return 0;
        }

        /// <summary>
        /// Builds every sprite this class drives and must run before any other member, since reset,
        /// tick and scoring all use them. It ends with reset(false) to put cells, lamps and
        /// counters in their start state, which needs the units, lamps, gold sprite and displayer
        /// to exist already.
        /// </summary>
        public void init(Game game, bool bOtherPlayer)
        {
            this.m_bOtherPlayer = bOtherPlayer;
            this.m_game = game;
            this.m_levelBG = Game.m_Res.createDraw<DrawBase>("FloorBG", null, string.Empty, 28f, 210f, base.gameObject, this.depth - 1);
            this.m_levelBG.gameObject.transform.localScale = new Vector3(2.5f, 2.5f, 1f);
            // Ten level lamps, parented to the background and all hidden. The lamp index equals
            // the level value 0 to 9.
            this.levelLights = new DrawBase[10];
            for (int i = 0; i < 10; i++)
            {
                DrawBase levelLight = Game.m_Res.createDraw<DrawBase>("Floor" + (i + 1), Game.m_Res.m_atlas_01, "light_" + (i + 1), 0f, 0f, this.m_levelBG.gameObject, this.depth + 1);
                levelLight.MakePixelPerfect();
                this.levelLights[i] = levelLight;
                levelLight.visible = false;
            }
            this.digits = new DisplayUnit[0x19];
            // Entries other than -1 mark the middle row and middle column. Those units draw at
            // depth + 1 and the rest at depth + 3.
            int[] lowerLayerCells = new int[] { -1, -1, 2, -1, -1, -1, -1, 7, -1, -1, 10, 11, 12, 13, 14, -1, -1, 0x11, -1, -1, -1, -1, 0x16, -1, -1 };
            for (int j = 0; j < 0x19; j++)
            {
                DisplayUnit unit;
                if (lowerLayerCells[j] != -1)
                {
                    unit = Game.m_Res.createDraw<DisplayUnit>("NumUnit" + (j + 1), Game.m_Res.m_atlas_01, "n1_" + (j + 1), 0f, 0f, base.gameObject, this.depth + 1);
                }
                else
                {
                    unit = Game.m_Res.createDraw<DisplayUnit>("NumUnit" + (j + 1), Game.m_Res.m_atlas_01, "n1_" + (j + 1), 0f, 0f, base.gameObject, this.depth + 3);
                }
                // The unit gets its array index. Its screen position is set right after by
                // restDigitsPos.
                unit.init(j);
                this.digits[j] = unit;
            }
            this.restDigitsPos();
            // Four icon backgrounds, 82 apart. Each pair of lamps below sits on its icon at the
            // same spot one layer higher, and the yellow double lamp one layer above the other
            // yellow lamps.
            Game.m_Res.createDraw<DrawBase>("iconBg1", Game.m_Res.m_atlas_01, "icon1_0", 31f, 128f, base.gameObject, this.depth + 1);
            Game.m_Res.createDraw<DrawBase>("iconBg2", Game.m_Res.m_atlas_01, "icon2_0", 113f, 128f, base.gameObject, this.depth + 1);
            Game.m_Res.createDraw<DrawBase>("iconBg3", Game.m_Res.m_atlas_01, "icon3_0", 195f, 128f, base.gameObject, this.depth + 1);
            Game.m_Res.createDraw<DrawBase>("iconBg4", Game.m_Res.m_atlas_01, "icon4_0", 277f, 128f, base.gameObject, this.depth + 1);
            this.starLightOne = Game.m_Res.createDraw<DrawBase>("LStar_1", Game.m_Res.m_atlas_01, "icon1_1", 31f, 128f, base.gameObject, this.depth + 2);
            this.starLightTwo = Game.m_Res.createDraw<DrawBase>("LStar_2", Game.m_Res.m_atlas_01, "icon1_2", 31f, 128f, base.gameObject, this.depth + 2);
            // Each lamp gets a CLightShine so that scoring, level jumps and onGold can flash it
            // through setShine.
            this.starLightOne.gameObject.AddComponent<CLightShine>();
            this.starLightTwo.gameObject.AddComponent<CLightShine>();
            this.bigFourLightOne = Game.m_Res.createDraw<DrawBase>("LBig_1", Game.m_Res.m_atlas_01, "icon2_1", 113f, 128f, base.gameObject, this.depth + 2);
            this.bigFourLightTwo = Game.m_Res.createDraw<DrawBase>("LBig_2", Game.m_Res.m_atlas_01, "icon2_2", 113f, 128f, base.gameObject, this.depth + 2);
            this.bigFourLightOne.gameObject.AddComponent<CLightShine>();
            this.bigFourLightTwo.gameObject.AddComponent<CLightShine>();
            this.redLightOne = Game.m_Res.createDraw<DrawBase>("LR_1", Game.m_Res.m_atlas_01, "icon3_1", 195f, 128f, base.gameObject, this.depth + 2);
            this.redLightTwo = Game.m_Res.createDraw<DrawBase>("LR_2", Game.m_Res.m_atlas_01, "icon3_2", 195f, 128f, base.gameObject, this.depth + 2);
            this.redLightOne.gameObject.AddComponent<CLightShine>();
            this.redLightTwo.gameObject.AddComponent<CLightShine>();
            this.yellowLightOne = Game.m_Res.createDraw<DrawBase>("LY_1up", Game.m_Res.m_atlas_01, "icon4_1", 277f, 128f, base.gameObject, this.depth + 2);
            this.yellowLightTwo = Game.m_Res.createDraw<DrawBase>("LY_2up", Game.m_Res.m_atlas_01, "icon4_2", 277f, 128f, base.gameObject, this.depth + 2);
            this.yellowLightDouble = Game.m_Res.createDraw<DrawBase>("LY_Du", Game.m_Res.m_atlas_01, "icon4_3", 277f, 128f, base.gameObject, this.depth + 3);
            this.yellowLightOne.gameObject.AddComponent<CLightShine>();
            this.yellowLightTwo.gameObject.AddComponent<CLightShine>();
            this.yellowLightDouble.gameObject.AddComponent<CLightShine>();
            // Gold sprite, hidden until onGold starts its blink.
            this.gold = Game.m_Res.createDraw<DrawBase>("Gold", Game.m_Res.m_atlas_01, "word_oddx2_s", 247f, 170f, base.gameObject, this.depth + 6);
            this.gold.visible = false;
            this.m_bingoLineScoreDisplayer = new CBingoLineScoreDisplayer(this.m_bOtherPlayer);
            // Only the own player's displayer gets onAddBingoLineScore, so only its line scores
            // reach the score window and score manager.
            if (!this.m_bOtherPlayer)
            {
                this.m_bingoLineScoreDisplayer.m_onCallBack = new Action<int>(this.onAddBingoLineScore);
            }
            if (bOtherPlayer)
            {
                // The other player's board gets a scaled copy of the small bingo prefab placed
                // under it. Its stay-end event triggers a shine, and it stays hidden until
                // startFinalBountyProcess plays it for a nonzero total.
                GameObject bingoSmall = UnityEngine.Object.Instantiate<GameObject>(Game.m_Res.m_bingoSmall);
                bingoSmall.name = "BingoSmall";
                bingoSmall.transform.parent = base.gameObject.transform;
                bingoSmall.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                bingoSmall.transform.localPosition = new Vector3(170f, -440f, 0f);
                this.m_aniBingoSmall = bingoSmall.transform.Find("BingoSmall").GetComponent<Animator>();
                NGUITools.AddChild<DrawBase>(this.m_aniBingoSmall.gameObject);
                this.m_aniBingoSmall.gameObject.GetComponent<CAniEvent>().m_onStayEnd = new Action(this.onStayEndBingo);
                this.m_aniBingoSmall.gameObject.AddComponent<CSpriteShine>();
                if (this.m_aniBingoSmall != null)
                {
                    this.m_aniBingoSmall.gameObject.SetActive(false);
                }
            }
            this.reset(false);
        }

        /// <summary>
        /// True while the current rotation is still moving.
        /// </summary>
        public bool isbTurn()
        {
            return this.bTurn;
        }

        /// <summary>
        /// True while a rotation run is active. parseSqwiz clears it once the queue is empty.
        /// </summary>
        public bool isSqwizRun()
        {
            return this.startSqwiz;
        }

        /// <summary>
        /// Sets to true in destination the cells of one five-cell line that are worth a hint, using
        /// the marks in original. It only ever sets entries to true, so flags left by earlier lines
        /// through the same cell stay. Without a star light it flags the empty cell of any
        /// three-cell window holding two marks. With one, it groups the marks into runs and flags
        /// cells next to the longest runs, after a few fixed patterns.
        /// </summary>
        private void NewParseShouldFlashOneLine(List<bool> original, List<bool> destination, bool bStarLight = false)
        {
            if (bStarLight)
            {
                int runStart = -1;
                int count = 0;
                int runLength = 0;
                List<HoleRec> runs = new List<HoleRec>();
                // Collects each run of adjacent marked cells as its start index and length. The
                // check after the loop adds a run that reaches the end of the line.
                for (int i = 0; i < original.Count; i++)
                {
                    if (original[i])
                    {
                        runLength++;
                        if (runStart == -1)
                        {
                            runStart = i;
                        }
                    }
                    else if (runLength > 0)
                    {
                        HoleRec rec = new HoleRec();
                        rec.m_Index = runStart;
                        rec.m_Count = runLength;
                        runs.Add(rec);
                        runLength = 0;
                        runStart = -1;
                    }
                }
                if (runLength > 0)
                {
                    HoleRec rec2 = new HoleRec();
                    rec2.m_Index = runStart;
                    rec2.m_Count = runLength;
                    runs.Add(rec2);
                    runLength = 0;
                }
                // An empty line has no runs and gets no hints.
                if (runs.Count > 0)
                {
                    runs.Sort(new Comparison<HoleRec>(this.CompareOrder));
                    int longest = runs[0].m_Count;
                    // The patterns 0,1,1,0,1 and 1,0,1,1,0 flag cells 0 and 2, or 1 and 4. Control
                    // then goes on to the rules below, which can add more.
                    if ((!original[0] && original[1]) && ((original[2] && !original[3]) && original[4]))
                    {
                        destination[0] = true;
                        destination[2] = true;
                    }
                    if ((original[0] && !original[1]) && (original[2] && (original[3] && !original[4])))
                    {
                        destination[1] = true;
                        destination[4] = true;
                    }
                    // When every run is a single cell and there are several, the neighbours of
                    // each mark are flagged and nothing more is done. For 1,0,0,1,0 that flags 1,
                    // 2 and 4. A lone single mark falls through to the general rule, which flags
                    // the same neighbours.
                    if (longest == 1)
                    {
                        if (runs.Count > 1)
                        {
                            for (int n = 0; n < 5; n++)
                            {
                                if (original[n])
                                {
                                    if ((n - 1) >= 0)
                                    {
                                        destination[n - 1] = true;
                                    }
                                    if ((n + 1) < destination.Count)
                                    {
                                        destination[n + 1] = true;
                                    }
                                }
                            }
                            return;
                        }
                    }
                    else if ((longest == 2) && ((runs.Count == 2) && (runs[1].m_Count == 1)))
                    {
                        switch (runs[0].m_Index)
                        {
                            case 0:
                                destination[2] = true;
                                break;

                            case 1:
                                destination[3] = true;
                                break;

                            case 2:
                                destination[1] = true;
                                break;

                            case 3:
                                destination[2] = true;
                                break;
                        }
                        return;
                    }
                    // General rule: each run of the longest length gets the cell before it and the
                    // cell after it flagged, where those lie inside the line. For 0,1,1,1,0 that
                    // flags 0 and 4.
                    int run = 0;
                    while (run < runs.Count)
                    {
                        if (runs[run].m_Count == longest)
                        {
                            if ((runs[run].m_Index - 1) >= 0)
                            {
                                destination[runs[run].m_Index - 1] = true;
                            }
                            if ((runs[run].m_Index + longest) < destination.Count)
                            {
                                destination[runs[run].m_Index + longest] = true;
                            }
                        }
                        run++;
                    }
                }
            }
            else
            {
                // Example: in 1,0,1,0,0 the window 0 to 2 holds two marks, so cell 1 is flagged.
                // Windows 1 to 3 and 2 to 4 hold one mark each.
                int markedCount;
                for (int windowStart = 0; windowStart < 3; windowStart++)
                {
                    markedCount = 0;
                    for (int offset = 0; offset < 3; offset++)
                    {
                        if (original[windowStart + offset])
                        {
                            markedCount++;
                        }
                    }
                    if (markedCount == 2)
                    {
                        for (int offset = 0; offset < 3; offset++)
                        {
                            if (!original[windowStart + offset])
                            {
                                destination[windowStart + offset] = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Displayer callback, set in init for the own player only. Each shown line score goes to
        /// both the score window and the score manager.
        /// </summary>
        private void onAddBingoLineScore(int iLineScore)
        {
            this.m_game.m_scoreWin.setAddScore(iLineScore);
            this.m_game.m_scoreMgr.AddScore(iLineScore);
        }

        /// <summary>
        /// Shows the small bonus game for the own player only.
        /// </summary>
        public void onBonus()
        {
            if (!this.m_bOtherPlayer)
            {
                this.m_game.setSmallBonusGameGetShow(true, 1);
            }
        }

        /// <summary>
        /// Turns on doubling of every later line bounty and starts the gold blink that tick drives.
        /// The double lamp flashes, and the sound plays only for the own player.
        /// </summary>
        public void onGold()
        {
            this.mad = true;
            this.goldCounter = 0;
            this.goldAnimatEnable = true;
            this.yellowLightDouble.GetComponent<CLightShine>().setShine(3, 15, !this.m_bOtherPlayer);
            if (!this.m_bOtherPlayer)
            {
                Game.m_Res.playSound(Game11Res.ESOUNDTYPE.X2, false);
            }
        }

        /// <summary>
        /// Runs at the end of the small bingo animation's stay and makes its sprite shine.
        /// </summary>
        private void onStayEndBingo()
        {
            this.m_aniBingoSmall.gameObject.GetComponent<CSpriteShine>().setShine(2, 10, true);
        }

        /// <summary>
        /// With a star light, flags each empty neighbour of every marked cell in the line. Without
        /// one it leaves destination unchanged. Example: 0,0,1,0,0 flags 1 and 3.
        /// </summary>
        private void parseShouldFlashExpectLine(List<bool> original, List<bool> destination, bool bStarLight = false)
        {
            if (bStarLight)
            {
                for (int i = 0; i < 5; i++)
                {
                    if (original[i])
                    {
                        if (i != 0)
                        {
                            if (!original[i - 1])
                            {
                                destination[i - 1] = true;
                            }
                        }
                        if ((i != 4) && !original[i + 1])
                        {
                            destination[i + 1] = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hint rule used for the diagonals, which never take a star light. The empty cell of each
        /// three-cell window holding two marks is flagged. A window with all three marked flags
        /// nothing, and 1,1,0,1,1 flags cell 2 through all three windows.
        /// </summary>
        private void parseShouldFlashOneLine(List<bool> original, List<bool> destination)
        {
            for (int i = 0; i < 3; i++)
            {
                int markedCount = 0;
                for (int j = 0; j < 3; j++)
                {
                    if (original[i + j])
                    {
                        markedCount++;
                    }
                }
                if (markedCount == 2)
                {
                    for (int k = 0; k < 3; k++)
                    {
                        if (!original[i + k])
                        {
                            destination[i + k] = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Takes the oldest queued button and starts that block's next rotation step, resetting
        /// fDegree so the arc in sqwizing starts from zero. With an empty queue it marks the
        /// rotation run finished. It is called from addSqwizMission when idle and from sqwizing
        /// when a turn lands, which chains queued turns.
        /// </summary>
        private void parseSqwiz()
        {
            if (this.missionList.Count > 0)
            {
                this.fDegree = 0f;
                int button = this.missionList[0];
                this.missionList.RemoveAt(0);
                switch (button)
                {
                    case 0:
                        this.sqwizA();
                        break;

                    case 1:
                        this.sqwizB();
                        break;

                    case 2:
                        this.sqwizC();
                        break;

                    case 3:
                        this.sqwizD();
                        break;
                }
            }
            else
            {
                this.startSqwiz = false;
            }
        }

        /// <summary>
        /// Hides all nine bonus lamps. Cell bonus flags and level lamps are left as they are.
        /// </summary>
        private void resetLightsOnly()
        {
            this.yellowLightDouble.visible = false;
            this.yellowLightOne.visible = false;
            this.yellowLightTwo.visible = false;
            this.redLightOne.visible = false;
            this.redLightTwo.visible = false;
            this.bigFourLightOne.visible = false;
            this.bigFourLightTwo.visible = false;
            this.starLightOne.visible = false;
            this.starLightTwo.visible = false;
        }

        /// <summary>
        /// Puts the board back to its start. There is no level (999), no floor lamp and no lamp
        /// lit, the units are reset, the queue and step counters are cleared, and doubling is off.
        /// Positions, relateIndex and the step counters must be reset together, or the next
        /// rotation would move units by a layout that no longer matches their slots.
        /// </summary>
        public void reset(bool bLeave = false)
        {
            this.iBetFinalLevel = 0x3e7;
            this.fixLevel = 0x3e7;
            this.currentTourLevel = 0x3e7;
            this.m_iCurrentFloor = -1;
            this.darkenAllLevel();
            this.setBonusLights(0, 0, 0, 0);
            for (int i = 0; i < 0x19; i++)
            {
                this.digits[i].reset(bLeave);
                this.digits[i].updateStatus();
            }
            this.startSqwiz = false;
            this.missionList.Clear();
            this.bTurn = false;
            this.aCount = 0;
            this.bCount = 0;
            this.cCount = 0;
            this.dCount = 0;
            // Units go back to their home spots, and relateIndex is set back to each unit's own
            // array index to match.
            this.restDigitsPos();
            for (int j = 0; j < 0x19; j++)
            {
                this.digits[j].relateIndex = j;
            }
            this.mad = false;
            this.gold.visible = false;
            this.lightAli = 0;
            if (this.m_aniBingoSmall != null)
            {
                this.m_aniBingoSmall.gameObject.SetActive(false);
            }
            this.m_bingoLineScoreDisplayer.reset();
        }

        /// <summary>
        /// Lays out the units row by row, 62 apart, starting from (36, 280). Unit 7 (row 1, column
        /// 2) goes to x 160, y 342. Rotations move units away from these spots, and only reset puts
        /// them back.
        /// </summary>
        private void restDigitsPos()
        {
            for (int i = 0; i < 5; i++)
            {
                for (int j = 0; j < 5; j++)
                {
                    this.digits[(i * 5) + j].x = 36 + (j * 0x3e);
                    this.digits[(i * 5) + j].y = 280 + (i * 0x3e);
                }
            }
        }

        /// <summary>
        /// Marks as in-hole every unit whose number matches one of the first five entries.
        /// iballInHole needs at least five entries, and a number held by several units marks them
        /// all. Marks are only added, never cleared, and then the hints are recomputed.
        /// </summary>
        public void setBallInHoleStatus(int[] iballInHole)
        {
            for (int i = 0; i < 5; i++)
            {
                for (int j = 0; j < 0x19; j++)
                {
                    if (this.digits[j].currentNumber == iballInHole[i])
                    {
                        this.digits[j].inHole = true;
                    }
                }
            }
            this.updateBallInHole();
        }

        /// <summary>
        /// Lamp codes per group: yellow 1 is double, 2 one-up and 3 two-up. For red, corner and
        /// star, 1 or 2 picks the first or second lamp. 0 or any other code leaves the group dark
        /// after resetLightsOnly.
        /// </summary>
        private void setBonusLights(int fyellow, int fred, int fsquare, int fstar)
        {
            this.resetLightsOnly();
            if (fyellow == 1)
            {
                this.yellowLightDouble.visible = true;
            }
            else if (fyellow == 2)
            {
                this.yellowLightOne.visible = true;
            }
            else if (fyellow == 3)
            {
                this.yellowLightTwo.visible = true;
            }
            if (fred == 1)
            {
                this.redLightOne.visible = true;
            }
            else if (fred == 2)
            {
                this.redLightTwo.visible = true;
            }
            if (fsquare == 1)
            {
                this.bigFourLightOne.visible = true;
            }
            else if (fsquare == 2)
            {
                this.bigFourLightTwo.visible = true;
            }
            if (fstar == 1)
            {
                this.starLightOne.visible = true;
            }
            else if (fstar == 2)
            {
                this.starLightTwo.visible = true;
            }
        }

        /// <summary>
        /// Jumps the shown floor lamp without the climb. Values above 9 are ignored.
        /// </summary>
        public void setCurrentFloor(int iLevel)
        {
            if (iLevel <= 9)
            {
                this.m_iCurrentFloor = iLevel;
            }
        }

        /// <summary>
        /// Sets both fixLevel and iBetFinalLevel. A negative level becomes 999, so a level byte of
        /// 0 read from a byte array (0 - 1 = -1) clears the level. With bSetCurrentFloor the lamp
        /// jumps straight to the level; without it updataFloor climbs there from the current floor.
        /// </summary>
        private void setLevel(int level, bool bSetCurrentFloor = true)
        {
            if (level < 0)
            {
                level = 0x3e7;
            }
            this.fixLevel = level;
            this.iBetFinalLevel = this.fixLevel;
            this.darkenAllLevel();
            if (bSetCurrentFloor && (this.fixLevel <= 9))
            {
                this.m_iCurrentFloor = this.fixLevel;
            }
        }

        /// <summary>
        /// Starts the lamp sweep from lamp 0 unless one is already running, that is while
        /// currentTourLevel is 0 to 10.
        /// </summary>
        public void betOnceLevel()
        {
            if (this.currentTourLevel > 10)
            {
                this.currentTourLevel = 0;
            }
        }

        /// <summary>
        /// Loads a full board from bytes. Byte 0 is skipped and bytes 1 to 25 are the cell numbers
        /// in array order. Only an array longer than 26 bytes carries the lamp and level section,
        /// read in the same order as setLightsByBytes.
        /// </summary>
        public void setInitialByBytes(ByteArray bt)
        {
            this.reset(false);
            this.resetLightsOnly();
            bt.position = 1;
            for (int i = 0; i < 0x19; i++)
            {
                this.digits[i].setNumber(bt.readUnsignedByte());
            }
            // The own player's starting numbers are kept in the game's array, which the mismatch
            // report in startFinalBountyProcess lists.
            if (!this.m_bOtherPlayer)
            {
                for (int j = 0; j < 0x19; j++)
                {
                    this.m_game.m_aryInitNumber[j] = this.digits[j].currentNumber;
                }
            }
            if (bt.Count > 0x1a)
            {
                if (bt.readUnsignedByte() > 0x00)
                {
                    this.starLightOne.visible = true;
                }
                if (bt.readUnsignedByte() > 0x00)
                {
                    this.starLightTwo.visible = true;
                }
                // Bonus flags cover cells 7, 11, 12, 13 and 17, the plus shape around the centre.
                if (bt.readUnsignedByte() > 0x00)
                {
                    this.digits[7].isBonus = true;
                }
                if (bt.readUnsignedByte() > 0x00)
                {
                    this.digits[11].isBonus = true;
                }
                if (bt.readUnsignedByte() > 0x00)
                {
                    this.digits[12].isBonus = true;
                }
                if (bt.readUnsignedByte() > 0x00)
                {
                    this.digits[13].isBonus = true;
                }
                if (bt.readUnsignedByte() > 0x00)
                {
                    this.digits[0x11].isBonus = true;
                }
                int bigFourKind = bt.readUnsignedByte();
                if (bigFourKind == 1)
                {
                    this.bigFourLightOne.visible = true;
                }
                else if (bigFourKind == 2)
                {
                    this.bigFourLightTwo.visible = true;
                }
                if (bt.readUnsignedByte() > 0x00)
                {
                    this.redLightOne.visible = true;
                }
                if (bt.readUnsignedByte() > 0x00)
                {
                    this.redLightTwo.visible = true;
                }
                // The yellow byte codes differ from setBonusLights: here 3 lights the double lamp,
                // 1 one-up and 2 two-up.
                int yellowKind = bt.readUnsignedByte();
                if (yellowKind == 3)
                {
                    this.yellowLightDouble.visible = true;
                }
                else if (yellowKind == 1)
                {
                    this.yellowLightOne.visible = true;
                }
                else if (yellowKind == 2)
                {
                    this.yellowLightTwo.visible = true;
                }
                // The level byte is one above the level, with 0 meaning none. The floor lamp jumps
                // straight there, and the hints are rebuilt for the new level.
                this.setLevel(bt.readUnsignedByte() - 1, true);
                for (int k = 0; k < 0x19; k++)
                {
                    this.digits[k].updateStatus();
                }
                this.updateBallInHole();
            }
        }

        /// <summary>
        /// Reads the lamp and level section from the array's current read position, so the caller
        /// must place it there first. Bonus flags are only set, never cleared. The level is applied
        /// without jumping the floor lamp, so updataFloor animates the climb.
        /// </summary>
        public void setLightsByBytes(ByteArray bt)
        {
            this.resetLightsOnly();
            if (bt.readUnsignedByte() > 0x00)
            {
                this.starLightOne.visible = true;
            }
            if (bt.readUnsignedByte() > 0x00)
            {
                this.starLightTwo.visible = true;
            }
            if (bt.readUnsignedByte() > 0x00)
            {
                this.digits[7].isBonus = true;
            }
            if (bt.readUnsignedByte() > 0x00)
            {
                this.digits[11].isBonus = true;
            }
            if (bt.readUnsignedByte() > 0x00)
            {
                this.digits[12].isBonus = true;
            }
            if (bt.readUnsignedByte() > 0x00)
            {
                this.digits[13].isBonus = true;
            }
            if (bt.readUnsignedByte() > 0x00)
            {
                this.digits[0x11].isBonus = true;
            }
            int bigFourKind = bt.readUnsignedByte();
            if (bigFourKind == 1)
            {
                this.bigFourLightOne.visible = true;
            }
            else if (bigFourKind == 2)
            {
                this.bigFourLightTwo.visible = true;
            }
            if (bt.readUnsignedByte() > 0x00)
            {
                this.redLightOne.visible = true;
            }
            if (bt.readUnsignedByte() > 0x00)
            {
                this.redLightTwo.visible = true;
            }
            int yellowKind = bt.readUnsignedByte();
            if (yellowKind == 3)
            {
                this.yellowLightDouble.visible = true;
            }
            else if (yellowKind == 1)
            {
                this.yellowLightOne.visible = true;
            }
            else if (yellowKind == 2)
            {
                this.yellowLightTwo.visible = true;
            }
            this.setLevel(bt.readUnsignedByte() - 1, false);
            for (int i = 0; i < 0x19; i++)
            {
                this.digits[i].updateStatus();
            }
            // Sums bytes 3 to 13 by absolute index, whatever the read position is.
            int byteSum = 0;
            for (int j = 3; j < 14; j++)
            {
                byteSum += bt[j];
            }
            this.lightAli = byteSum;
            this.updateBallInHole();
        }

        /// <summary>
        /// Turns the top-left block (cells 0, 1, 5, 6) one quarter clockwise. Each step passes the
        /// units by the slots they hold now, so the unit in slot 0 moves to 1, 1 to 6, 6 to 5 and 5
        /// to 0. Each unit's new slot is then written to relateIndex. After four steps relateIndex
        /// is back to the identity and aCount wraps to 0.
        /// </summary>
        private void sqwizA()
        {
            if (this.aCount == 0)
            {
                this.sqwizBegin(this.digits[0], this.digits[1], this.digits[5], this.digits[6]);
                this.digits[0].relateIndex = 1;
                this.digits[1].relateIndex = 6;
                this.digits[6].relateIndex = 5;
                this.digits[5].relateIndex = 0;
            }
            else if (this.aCount == 1)
            {
                this.sqwizBegin(this.digits[5], this.digits[0], this.digits[6], this.digits[1]);
                this.digits[0].relateIndex = 6;
                this.digits[1].relateIndex = 5;
                this.digits[6].relateIndex = 0;
                this.digits[5].relateIndex = 1;
            }
            else if (this.aCount == 2)
            {
                this.sqwizBegin(this.digits[6], this.digits[5], this.digits[1], this.digits[0]);
                this.digits[0].relateIndex = 5;
                this.digits[1].relateIndex = 0;
                this.digits[6].relateIndex = 1;
                this.digits[5].relateIndex = 6;
            }
            else if (this.aCount == 3)
            {
                this.sqwizBegin(this.digits[1], this.digits[6], this.digits[0], this.digits[5]);
                this.digits[0].relateIndex = 0;
                this.digits[1].relateIndex = 1;
                this.digits[6].relateIndex = 6;
                this.digits[5].relateIndex = 5;
            }
            this.aCount++;
            if (this.aCount > 3)
            {
                this.aCount = 0;
            }
        }

        /// <summary>
        /// Same four-step clockwise cycle for the top-right block, cells 3, 4, 8 and 9.
        /// </summary>
        private void sqwizB()
        {
            if (this.bCount == 0)
            {
                this.sqwizBegin(this.digits[3], this.digits[4], this.digits[8], this.digits[9]);
                this.digits[3].relateIndex = 4;
                this.digits[4].relateIndex = 9;
                this.digits[9].relateIndex = 8;
                this.digits[8].relateIndex = 3;
            }
            else if (this.bCount == 1)
            {
                this.sqwizBegin(this.digits[8], this.digits[3], this.digits[9], this.digits[4]);
                this.digits[3].relateIndex = 9;
                this.digits[4].relateIndex = 8;
                this.digits[9].relateIndex = 3;
                this.digits[8].relateIndex = 4;
            }
            else if (this.bCount == 2)
            {
                this.sqwizBegin(this.digits[9], this.digits[8], this.digits[4], this.digits[3]);
                this.digits[3].relateIndex = 8;
                this.digits[4].relateIndex = 3;
                this.digits[9].relateIndex = 4;
                this.digits[8].relateIndex = 9;
            }
            else if (this.bCount == 3)
            {
                this.sqwizBegin(this.digits[4], this.digits[9], this.digits[3], this.digits[8]);
                this.digits[3].relateIndex = 3;
                this.digits[4].relateIndex = 4;
                this.digits[9].relateIndex = 9;
                this.digits[8].relateIndex = 8;
            }
            this.bCount++;
            if (this.bCount > 3)
            {
                this.bCount = 0;
            }
        }

        /// <summary>
        /// Gives each corner the current position of the next corner clockwise as its target:
        /// top-left goes to top-right, top-right to bottom-right, bottom-right to bottom-left and
        /// bottom-left to top-left. Targets are read before anything moves, so all four come from
        /// untouched positions.
        /// </summary>
        private void sqwizBegin(DisplayUnit ileftUp, DisplayUnit irightUp, DisplayUnit ileftDown, DisplayUnit irightDown)
        {
            this.leftUp = ileftUp;
            this.rightUp = irightUp;
            this.leftDown = ileftDown;
            this.rightDown = irightDown;
            this.leftUp.destinationX = this.rightUp.x;
            this.leftUp.destinationY = this.rightUp.y;
            this.rightUp.destinationX = this.rightDown.x;
            this.rightUp.destinationY = this.rightDown.y;
            this.leftDown.destinationX = this.leftUp.x;
            this.leftDown.destinationY = this.leftUp.y;
            this.rightDown.destinationX = this.leftDown.x;
            this.rightDown.destinationY = this.leftDown.y;
            this.startSqwiz = true;
            this.bTurn = true;
        }

        /// <summary>
        /// Same four-step clockwise cycle for the bottom-left block, cells 15, 16, 20 and 21.
        /// </summary>
        private void sqwizC()
        {
            if (this.cCount == 0)
            {
                this.sqwizBegin(this.digits[15], this.digits[16], this.digits[20], this.digits[21]);
                this.digits[15].relateIndex = 16;
                this.digits[16].relateIndex = 21;
                this.digits[21].relateIndex = 20;
                this.digits[20].relateIndex = 15;
            }
            else if (this.cCount == 1)
            {
                this.sqwizBegin(this.digits[20], this.digits[15], this.digits[21], this.digits[16]);
                this.digits[15].relateIndex = 21;
                this.digits[16].relateIndex = 20;
                this.digits[21].relateIndex = 15;
                this.digits[20].relateIndex = 16;
            }
            else if (this.cCount == 2)
            {
                this.sqwizBegin(this.digits[21], this.digits[20], this.digits[16], this.digits[15]);
                this.digits[15].relateIndex = 20;
                this.digits[16].relateIndex = 15;
                this.digits[21].relateIndex = 16;
                this.digits[20].relateIndex = 21;
            }
            else if (this.cCount == 3)
            {
                this.sqwizBegin(this.digits[16], this.digits[21], this.digits[15], this.digits[20]);
                this.digits[15].relateIndex = 15;
                this.digits[16].relateIndex = 16;
                this.digits[21].relateIndex = 21;
                this.digits[20].relateIndex = 20;
            }
            this.cCount++;
            if (this.cCount > 3)
            {
                this.cCount = 0;
            }
        }

        /// <summary>
        /// Same four-step clockwise cycle for the bottom-right block, cells 18, 19, 23 and 24.
        /// </summary>
        private void sqwizD()
        {
            if (this.dCount == 0)
            {
                this.sqwizBegin(this.digits[0x12], this.digits[0x13], this.digits[0x17], this.digits[0x18]);
                this.digits[0x12].relateIndex = 0x13;
                this.digits[0x13].relateIndex = 0x18;
                this.digits[0x18].relateIndex = 0x17;
                this.digits[0x17].relateIndex = 0x12;
            }
            else if (this.dCount == 1)
            {
                this.sqwizBegin(this.digits[0x17], this.digits[0x12], this.digits[0x18], this.digits[0x13]);
                this.digits[0x12].relateIndex = 0x18;
                this.digits[0x13].relateIndex = 0x17;
                this.digits[0x18].relateIndex = 0x12;
                this.digits[0x17].relateIndex = 0x13;
            }
            else if (this.dCount == 2)
            {
                this.sqwizBegin(this.digits[0x18], this.digits[0x17], this.digits[0x13], this.digits[0x12]);
                this.digits[0x12].relateIndex = 0x17;
                this.digits[0x13].relateIndex = 0x12;
                this.digits[0x18].relateIndex = 0x13;
                this.digits[0x17].relateIndex = 0x18;
            }
            else if (this.dCount == 3)
            {
                this.sqwizBegin(this.digits[0x13], this.digits[0x18], this.digits[0x12], this.digits[0x17]);
                this.digits[0x12].relateIndex = 0x12;
                this.digits[0x13].relateIndex = 0x13;
                this.digits[0x18].relateIndex = 0x18;
                this.digits[0x17].relateIndex = 0x17;
            }
            this.dCount++;
            if (this.dCount > 3)
            {
                this.dCount = 0;
            }
        }

        /// <summary>
        /// One animation step per tick. Each unit moves 7 along its travel axis, while the other
        /// axis follows a sine arc of height 16. The travel is 62, so it takes nine steps (63 &gt;=
        /// 62).
        /// </summary>
        private void sqwizing()
        {
            if (this.leftUp.x < this.leftUp.destinationX)
            {
                this.leftUp.x += 7f;
            }
            if (this.rightDown.x > this.rightDown.destinationX)
            {
                this.rightDown.x -= 7f;
            }
            if (this.rightUp.y < this.rightUp.destinationY)
            {
                this.rightUp.y += 7f;
            }
            if (this.leftDown.y > this.leftDown.destinationY)
            {
                this.leftDown.y -= 7f;
            }
            // fDegree rises 20 per step, so at step nine it is 180, where the sine is back to
            // about 0 and the arc ends near the target.
            this.fDegree += 20f;
            float offset = Mathf.Sin((this.fDegree / 180f) * Mathf.PI) * 16f;
            this.leftUp.y = this.leftUp.destinationY - offset;
            this.rightDown.y = this.rightDown.destinationY + offset;
            this.rightUp.x = this.rightUp.destinationX + offset;
            this.leftDown.x = this.leftDown.destinationX - offset;
            // Once all four units have reached or passed their targets, they are snapped exactly
            // onto them. Then the next queued turn starts and the hints are recomputed for the new
            // layout.
            if ((this.leftUp.x >= this.leftUp.destinationX) && (this.rightDown.x <= this.rightDown.destinationX))
            {
                if ((this.rightUp.y >= this.rightUp.destinationY) && (this.leftDown.y <= this.leftDown.destinationY))
                {
                    this.leftUp.x = this.leftUp.destinationX;
                    this.leftUp.y = this.leftUp.destinationY;
                    this.rightDown.x = this.rightDown.destinationX;
                    this.rightDown.y = this.rightDown.destinationY;
                    this.rightUp.y = this.rightUp.destinationY;
                    this.rightUp.x = this.rightUp.destinationX;
                    this.leftDown.y = this.leftDown.destinationY;
                    this.leftDown.x = this.leftDown.destinationX;
                    this.parseSqwiz();
                    this.bTurn = false;
                    this.updateBallInHole();
                }
            }
        }

        /// <summary>
        /// Plays the big bingo animation and its sound for the own player only.
        /// </summary>
        public void startBingoAnimate()
        {
            if (this.m_bOtherPlayer)
            {
                return;
            }
            this.m_game.setAnimatorStep(this.m_game.m_bingoAni, 1);
            Game.m_Res.playSound(Game11Res.ESOUNDTYPE.BINGO, false);
        }

        /// <summary>
        /// Scores the whole board. It resolves the logical grid through relateIndex, scores the
        /// five rows with star lamp one, the five columns with star lamp two, the two diagonals and
        /// the four corners, and adds them up. For the own player, a total that differs from
        /// finalBounty builds a text report of the board, scores, lamps and spin bytes, and then
        /// checkSpinBtnNumber is called. The other player's board plays the small bingo animation
        /// when anything scored.
        /// </summary>
        public void startFinalBountyProcess(long finalBounty)
        {
            // truleLightLocation[i] becomes the unit whose relateIndex is i, the unit in slot i
            // after rotations. A slot with no match keeps its previous entry.
            for (int i = 0; i < 0x19; i++)
            {
                for (int j = 0; j < 0x19; j++)
                {
                    if (this.digits[j].relateIndex == i)
                    {
                        this.truleLightLocation[i] = this.digits[j];
                        break;
                    }
                }
            }
            for (int k = 0; k < 13; k++)
            {
                this.scores[k] = 0;
            }
            // The displayer is cleared first, because each countScore call that scores adds its
            // line to it.
            this.m_bingoLineScoreDisplayer.reset();
            this.scores[0] = this.countScore(0, this.truleLightLocation[0], this.truleLightLocation[1], this.truleLightLocation[2], this.truleLightLocation[3], this.truleLightLocation[4], this.starLightOne.visible, 1);
            this.scores[1] = this.countScore(1, this.truleLightLocation[5], this.truleLightLocation[6], this.truleLightLocation[7], this.truleLightLocation[8], this.truleLightLocation[9], this.starLightOne.visible, 1);
            this.scores[2] = this.countScore(2, this.truleLightLocation[10], this.truleLightLocation[11], this.truleLightLocation[12], this.truleLightLocation[13], this.truleLightLocation[14], this.starLightOne.visible, 1);
            this.scores[3] = this.countScore(3, this.truleLightLocation[15], this.truleLightLocation[16], this.truleLightLocation[17], this.truleLightLocation[18], this.truleLightLocation[19], this.starLightOne.visible, 1);
            this.scores[4] = this.countScore(4, this.truleLightLocation[20], this.truleLightLocation[21], this.truleLightLocation[22], this.truleLightLocation[23], this.truleLightLocation[24], this.starLightOne.visible, 1);
            this.scores[5] = this.countScore(5, this.truleLightLocation[0], this.truleLightLocation[5], this.truleLightLocation[10], this.truleLightLocation[15], this.truleLightLocation[20], this.starLightTwo.visible, 2);
            this.scores[6] = this.countScore(6, this.truleLightLocation[1], this.truleLightLocation[6], this.truleLightLocation[11], this.truleLightLocation[16], this.truleLightLocation[21], this.starLightTwo.visible, 2);
            this.scores[7] = this.countScore(7, this.truleLightLocation[2], this.truleLightLocation[7], this.truleLightLocation[12], this.truleLightLocation[17], this.truleLightLocation[22], this.starLightTwo.visible, 2);
            this.scores[8] = this.countScore(8, this.truleLightLocation[3], this.truleLightLocation[8], this.truleLightLocation[13], this.truleLightLocation[18], this.truleLightLocation[23], this.starLightTwo.visible, 2);
            this.scores[9] = this.countScore(9, this.truleLightLocation[4], this.truleLightLocation[9], this.truleLightLocation[14], this.truleLightLocation[19], this.truleLightLocation[24], this.starLightTwo.visible, 2);
            // The diagonals run through slots 0, 6, 12, 18, 24 and 4, 8, 12, 16, 20. They get no
            // star stretching and their bounty is doubled inside countScore.
            this.scores[10] = this.countScore(10, this.truleLightLocation[0], this.truleLightLocation[6], this.truleLightLocation[12], this.truleLightLocation[18], this.truleLightLocation[24]);
            this.scores[11] = this.countScore(11, this.truleLightLocation[4], this.truleLightLocation[8], this.truleLightLocation[12], this.truleLightLocation[0x10], this.truleLightLocation[20]);
            int bigFourKind = 0;
            if (this.bigFourLightOne.visible)
            {
                bigFourKind = 1;
            }
            // If both corner lamps are showing, the second wins and pays 500.
            if (this.bigFourLightTwo.visible)
            {
                bigFourKind = 2;
            }
            this.scores[12] = this.countBigFour(this.truleLightLocation[0], this.truleLightLocation[4], this.truleLightLocation[20], this.truleLightLocation[24], bigFourKind);
            // The corner slot holds the lamp-gated corner score plus the bet-gated corner bonus.
            // Either can be 0 on its own.
            this.scores[12] = this.scores[12] + this.fourBigBonus(this.truleLightLocation[0], this.truleLightLocation[4], this.truleLightLocation[20], this.truleLightLocation[24]);
            if (this.scores[12] > 0)
            {
                List<DisplayUnit> cornerUnits = new List<DisplayUnit>(new DisplayUnit[] { this.truleLightLocation[0], this.truleLightLocation[4], this.truleLightLocation[20], this.truleLightLocation[24] });
                this.m_bingoLineScoreDisplayer.addBingoLineScore(this.scores[12], cornerUnits, 12);
            }
            // The sum is a long so that it can be compared with finalBounty.
            long total = 0L;
            for (int m = 0; m < 13; m++)
            {
                total += this.scores[m];
            }
            if (!this.m_bOtherPlayer)
            {
                if (finalBounty != total)
                {
                    string report = ": number:";
                    string cellState = string.Empty;
                    for (int n = 0; n < this.truleLightLocation.Count; n++)
                    {
                        if (this.truleLightLocation[n].inHole)
                        {
                            cellState = "1";
                        }
                        else if (this.truleLightLocation[n].isBonus)
                        {
                            cellState = "2";
                        }
                        else
                        {
                            cellState = "0";
                        }
                        // Each cell is written as N, its slot, its number and a state of 1 for in
                        // hole, 2 for bonus or 0 for neither, for example N03:17-1.
                        report = report + string.Format("N{0}:{1}-{2} ,", (n + 1).ToString("00"), this.truleLightLocation[n].currentNumber.ToString("00"), cellState);
                    }
                    report = report + ": getScore:";
                    for (int line = 0; line < this.scores.Count; line++)
                    {
                        if (this.scores[line] > 0)
                        {
                            report = report + string.Format("score[{0}]:{1}", line, this.scores[line]) + ",";
                        }
                    }
                    report = report + ": lightStatus:";
                    report = report + string.Format("x2:{0},1up:{1},2up:{2},rBallYHole:{3},rBallRHole:{4},fourLightS:{5},fourLightBig:{6},starLightHorizontal:{7},starLightVertical:{8} getGold:{9}", new object[] { this.yellowLightDouble.visible, this.yellowLightOne.visible, this.yellowLightTwo.visible, this.redLightOne.visible, this.redLightTwo.visible, this.bigFourLightOne.visible, this.bigFourLightTwo.visible, this.starLightOne.visible, this.starLightTwo.visible, this.mad });
                    report = report + ": SpinInfo:";
                    for (int spin = 0; spin < this.m_game.m_aryByteArrary.Length; spin++)
                    {
                        if ((this.m_game.m_aryByteArrary[spin] != null) && (this.m_game.m_aryByteArrary[spin].Count >= 8))
                        {
                            byte[] bytes = this.m_game.m_aryByteArrary[spin].ToArray();
                            report = report + this.m_game.m_root.readBytesToString(ref bytes) + ";";
                        }
                    }
                    string initNumbers = string.Empty;
                    for (int cell = 0; cell < this.m_game.m_aryInitNumber.Length; cell++)
                    {
                        initNumbers = initNumbers + "N" + (cell + 1).ToString("00") + ":" + this.m_game.m_aryInitNumber[cell].ToString("00") + ",";
                    }
                    report = report + initNumbers;
                }
                this.m_game.checkSpinBtnNumber();
            }
            if ((total > 0) && this.m_bOtherPlayer)
            {
                this.m_game.setAnimatorStep(this.m_aniBingoSmall, 1);
            }
        }

        /// <summary>
        /// Moves the big bingo animation to step 3 and hides the small bonus game.
        /// </summary>
        public void stopBingoAnimate()
        {
            this.m_game.setAnimatorStep(this.m_game.m_bingoAni, 3);
            this.m_game.setSmallBonusGameGetShow(false, 0);
        }

        /// <summary>
        /// Resets the big bingo animation to step 0 and hides the small bonus game.
        /// </summary>
        public void stopBingoNoAnimate()
        {
            this.m_game.setAnimatorStep(this.m_game.m_bingoAni, 0);
            this.m_game.setSmallBonusGameGetShow(false, 0);
        }

        /// <summary>
        /// Per-frame driver. It must be called every frame for the lamp sweep, floor climb,
        /// rotations, displayer, units and gold blink to advance.
        /// </summary>
        public void tick()
        {
            this.m_iLevelTrigger++;
            if (this.currentTourLevel <= 10)
            {
                if ((this.m_iLevelTrigger % 2) == 0)
                {
                    // The extra increment leaves the counter odd, so the next tick's increment
                    // makes it even again. Once the sweep starts it therefore lights one lamp per
                    // tick, 0 through 9, then darkens all and goes back to 999.
                    this.m_iLevelTrigger++;
                    this.darkenAllLevel();
                    if (this.currentTourLevel < 10)
                    {
                        this.levelLights[this.currentTourLevel].visible = true;
                        this.currentTourLevel++;
                    }
                    else
                    {
                        this.currentTourLevel = 0x3e7;
                        this.darkenAllLevel();
                    }
                }
            }
            // Runs after the sweep, so the floor lamp is relit on top of whichever sweep lamp is
            // showing.
            this.updataFloor();
            if (this.startSqwiz)
            {
                this.sqwizing();
            }
            this.m_bingoLineScoreDisplayer.Tick();
            for (this.ud = 0; this.ud < 0x19; this.ud++)
            {
                this.digits[this.ud].tick();
            }
            if (this.goldAnimatEnable)
            {
                // goldCounter values 5, 10 and 15 toggle the gold sprite. At 16 the blink stops
                // and leaves it shown.
                if (++this.goldCounter > 15)
                {
                    this.goldAnimatEnable = false;
                    this.gold.visible = true;
                }
                else if ((this.goldCounter % 5) == 0)
                {
                    this.gold.visible = !this.gold.visible;
                }
            }
        }

        /// <summary>
        /// Moves the floor lamp one level toward fixLevel each time the tick counter is a multiple
        /// of 6, and plays that floor's sound for the own player. Then it keeps the current floor's
        /// lamp lit. From -1 up to level 2 it takes three steps: 0, 1, 2. Nothing is lit while
        /// fixLevel is 999. The sweep's extra increments in tick shift which ticks land on a
        /// multiple of 6.
        /// </summary>
        private void updataFloor()
        {
            if ((this.m_iCurrentFloor < this.fixLevel) && (this.fixLevel <= 9) && ((this.m_iLevelTrigger % 6) == 0))
            {
                this.darkenAllLevel();
                this.m_iCurrentFloor++;
                if (this.m_iCurrentFloor > 9)
                {
                    this.m_iCurrentFloor = 9;
                }
                if (!this.m_bOtherPlayer)
                {
                    // The sound is FLOOR_1 plus the floor, so those enum values must run in floor
                    // order.
                    Game.m_Res.playSound(Game11Res.ESOUNDTYPE.FLOOR_1 + this.m_iCurrentFloor, false);
                }
            }
            if ((this.fixLevel <= 9) && (this.m_iCurrentFloor != -1) && (this.m_iCurrentFloor <= 9))
            {
                this.levelLights[this.m_iCurrentFloor].visible = true;
            }
        }

        /// <summary>
        /// Recomputes the hint lights. It clears them all, and while a level 0 to 9 is set it
        /// builds the 25 marks in logical slot order, runs each row, column and diagonal through
        /// its hint rule and lights each unit by its slot. Rows use star lamp one and columns star
        /// lamp two, the same as scoring. Every unit's status is refreshed either way.
        /// </summary>
        private void updateBallInHole()
        {
            for (int i = 0; i < 0x19; i++)
            {
                this.digits[i].setTipLight(false);
            }
            if (this.fixLevel < 10)
            {
                int digit;
                bool[] original = new bool[0x19];
                // original[k] is taken from the unit whose relateIndex is k, so the marks follow
                // the board after rotations rather than array order.
                for (int k = 0; k < 0x19; k++)
                {
                    original[k] = false;
                    for (digit = 0; digit < 0x19; digit++)
                    {
                        if (this.digits[digit].relateIndex == k)
                        {
                            original[k] = this.digits[digit].isBonus || this.digits[digit].inHole;
                            break;
                        }
                    }
                }
                bool[] destination = new bool[0x19];
                for (int m = 0; m < 0x19; m++)
                {
                    destination[m] = false;
                }
                // Each line is copied into short lists and copied back. The rules only set true,
                // so a cell flagged by its row stays flagged when its column runs.
                List<bool> originalLine = new List<bool>();
                List<bool> destinationLine = new List<bool>();
                for (int n = 0; n < 5; n++)
                {
                    originalLine = new List<bool>();
                    destinationLine = new List<bool>();
                    originalLine.Add(original[n * 5]);
                    originalLine.Add(original[(n * 5) + 1]);
                    originalLine.Add(original[(n * 5) + 2]);
                    originalLine.Add(original[(n * 5) + 3]);
                    originalLine.Add(original[(n * 5) + 4]);
                    destinationLine.Add(destination[n * 5]);
                    destinationLine.Add(destination[(n * 5) + 1]);
                    destinationLine.Add(destination[(n * 5) + 2]);
                    destinationLine.Add(destination[(n * 5) + 3]);
                    destinationLine.Add(destination[(n * 5) + 4]);
                    this.NewParseShouldFlashOneLine(originalLine, destinationLine, this.starLightOne.visible);
                    destination[n * 5] = destinationLine[0];
                    destination[(n * 5) + 1] = destinationLine[1];
                    destination[(n * 5) + 2] = destinationLine[2];
                    destination[(n * 5) + 3] = destinationLine[3];
                    destination[(n * 5) + 4] = destinationLine[4];
                    originalLine = new List<bool>();
                    destinationLine = new List<bool>();
                    originalLine.Add(original[n]);
                    originalLine.Add(original[5 + n]);
                    originalLine.Add(original[10 + n]);
                    originalLine.Add(original[15 + n]);
                    originalLine.Add(original[20 + n]);
                    destinationLine.Add(destination[n]);
                    destinationLine.Add(destination[5 + n]);
                    destinationLine.Add(destination[10 + n]);
                    destinationLine.Add(destination[15 + n]);
                    destinationLine.Add(destination[20 + n]);
                    this.NewParseShouldFlashOneLine(originalLine, destinationLine, this.starLightTwo.visible);
                    destination[n] = destinationLine[0];
                    destination[5 + n] = destinationLine[1];
                    destination[10 + n] = destinationLine[2];
                    destination[15 + n] = destinationLine[3];
                    destination[20 + n] = destinationLine[4];
                }
                originalLine = new List<bool>();
                destinationLine = new List<bool>();
                originalLine.Add(original[0]);
                originalLine.Add(original[6]);
                originalLine.Add(original[12]);
                originalLine.Add(original[0x12]);
                originalLine.Add(original[0x18]);
                destinationLine.Add(destination[0]);
                destinationLine.Add(destination[6]);
                destinationLine.Add(destination[12]);
                destinationLine.Add(destination[0x12]);
                destinationLine.Add(destination[0x18]);
                this.parseShouldFlashOneLine(originalLine, destinationLine);
                destination[0] = destinationLine[0];
                destination[6] = destinationLine[1];
                destination[12] = destinationLine[2];
                destination[0x12] = destinationLine[3];
                destination[0x18] = destinationLine[4];
                originalLine = new List<bool>();
                destinationLine = new List<bool>();
                originalLine.Add(original[4]);
                originalLine.Add(original[8]);
                originalLine.Add(original[12]);
                originalLine.Add(original[0x10]);
                originalLine.Add(original[20]);
                destinationLine.Add(destination[4]);
                destinationLine.Add(destination[8]);
                destinationLine.Add(destination[12]);
                destinationLine.Add(destination[0x10]);
                destinationLine.Add(destination[20]);
                this.parseShouldFlashOneLine(originalLine, destinationLine);
                destination[4] = destinationLine[0];
                destination[8] = destinationLine[1];
                destination[12] = destinationLine[2];
                destination[0x10] = destinationLine[3];
                destination[20] = destinationLine[4];
                // Each unit takes the hint of the slot it occupies now.
                for (int cell = 0; cell < 0x19; cell++)
                {
                    for (digit = 0; digit < 0x19; digit++)
                    {
                        if (cell == this.digits[digit].relateIndex)
                        {
                            this.digits[digit].setTipLight(destination[cell]);
                        }
                    }
                }
            }
            for (int i = 0; i < 0x19; i++)
            {
                this.digits[i].updateStatus();
            }
        }

        /// <summary>
        /// Raises fixLevel by one, capped at 9; with no level set (999) the cap gives 9.
        /// iBetFinalLevel is left as it is, and updataFloor climbs the lamp there.
        /// </summary>
        public void upOneFloor()
        {
            this.fixLevel++;
            if (this.fixLevel > 9)
            {
                this.fixLevel = 9;
            }
            this.yellowLightOne.GetComponent<CLightShine>().setShine(3, 15, !this.m_bOtherPlayer);
        }

        /// <summary>
        /// Raises fixLevel by two, capped at 9, so level 8 goes to 9. As in upOneFloor,
        /// iBetFinalLevel does not change.
        /// </summary>
        public void upTwoFloor()
        {
            this.fixLevel += 2;
            if (this.fixLevel > 9)
            {
                this.fixLevel = 9;
            }
            this.yellowLightTwo.GetComponent<CLightShine>().setShine(3, 15, !this.m_bOtherPlayer);
        }

        /// <summary>
        /// One run of adjacent marked cells in a line: its start index and its length.
        /// </summary>
        private sealed class HoleRec
        {
            public int m_Index;
            public int m_Count;
        }
    }
}

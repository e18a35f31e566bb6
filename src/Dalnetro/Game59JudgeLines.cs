/*
 * Scores one spin across 20 five-position paylines. JudgeCommonLine resets the shared total, the
 * line list and the free-game flag, then scores lines whose first three positions hold the same
 * paying symbol (0–8). It then calls JudgeWildLine for lines where symbol 11 fills at least one of
 * the first three positions. Both passes add RatingScore pay values into m_iWinScore and append
 * LineData through SetLineIconIndex, and their tests exclude each other, so no line is scored
 * twice. The summed multiplier is scaled by the total bet from Game59Main.instance and copied,
 * with the line list, into the caller's SingleMission.
 */
using System;
using System.Collections.Generic;

namespace Dalnetro
{
    public class Game59JudgeLines
    {
        public Game59Main m_game59Main;
        /// <summary>
        /// Sum of pay multipliers for the current spin. It is kept as a float because table values
        /// such as 0.05 are fractional, and it becomes an amount only after the bet scaling in
        /// JudgeCommonLine.
        /// </summary>
        private float m_iWinScore;
        /// <summary>
        /// Chooses which RatingScore table applies. Only JudgeCommonLine sets it, so a direct
        /// JudgeWildLine call uses whatever mode the previous judge left.
        /// </summary>
        private bool m_bFreeGame;
        /// <summary>
        /// Each row lists five indices into the results array, read left to right; Init replaces
        /// the default 20 empty rows.
        /// </summary>
        private int[][] m_aryLines = new int[20][];
        private List<LineData> m_listLineData = new List<LineData>();
        public void Init(int[][] linesData)
        {
            // Keeps the caller's array itself. Both judges read rows 0–19 and positions 0–4, so it
            // needs at least 20 rows of at least five indices each.
            m_aryLines = linesData;
        }

        public void JudgeCommonLine(ref SingleMission singleMission, int[] results, bool isFreeGame = false)
        {
            // This must be the entry point for a spin: it clears the score and line list before
            // scoring, and the later JudgeWildLine additions rely on that reset.
            m_bFreeGame = isFreeGame;
            m_iWinScore = 0;
            m_listLineData.Clear();
            for (int i = 0; i < 20; i++)
            {
                // Below, a..e stand for the results at a line's five positions. A line qualifies
                // here only when a is a paying symbol (0–8) and a, b and c match, so none of the
                // first three is wild; JudgeWildLine handles those lines.
                if (results[m_aryLines[i][0]] <= 8)
                {
                    if (results[m_aryLines[i][0]] == results[m_aryLines[i][1]] && results[m_aryLines[i][1]] == results[m_aryLines[i][2]])
                    {
                        // Three of a kind: d neither matches a nor is wild 11, so the run ends at
                        // three.
                        if (results[m_aryLines[i][0]] != results[m_aryLines[i][3]] && results[m_aryLines[i][3]] != 11)
                        {
                            m_iWinScore += RatingScore(results[m_aryLines[i][0]], 3);
                            SetLineIconIndex(3, i);
                        }
                        else if (
                        (results[m_aryLines[i][0]] == results[m_aryLines[i][3]] &&
                            results[m_aryLines[i][0]] != results[m_aryLines[i][4]] && results[m_aryLines[i][4]] != 11 ||
                        results[m_aryLines[i][0]] != results[m_aryLines[i][3]] &&
                            results[m_aryLines[i][0]] != results[m_aryLines[i][4]] && results[m_aryLines[i][4]] != 11 &&
                            results[m_aryLines[i][3]] == 11))
                        {
                            // Reached when d is a or 11 and e is neither; for example, 3,3,3,11,6
                            // pays four of symbol 3.
                            m_iWinScore += RatingScore(results[m_aryLines[i][0]], 4);
                            SetLineIconIndex(4, i);
                        }
                        else if (results[m_aryLines[i][0]] == results[m_aryLines[i][3]] && results[m_aryLines[i][0]] == results[m_aryLines[i][4]])
                        {
                            // The remaining branches all pay five: d and e are each either a or
                            // 11. For example, 3,3,3,11,3 gives RatingScore(3, 5) = 4.8 in the
                            // base game.
                            m_iWinScore += RatingScore(results[m_aryLines[i][0]], 5);
                            SetLineIconIndex(5, i);
                        }
                        else if (results[m_aryLines[i][0]] == results[m_aryLines[i][3]] &&
                           results[m_aryLines[i][0]] != results[m_aryLines[i][4]] && results[m_aryLines[i][4]] == 11)
                        {
                            m_iWinScore += RatingScore(results[m_aryLines[i][0]], 5);
                            SetLineIconIndex(5, i);
                        }
                        else if (results[m_aryLines[i][0]] != results[m_aryLines[i][3]] &&
                           results[m_aryLines[i][0]] == results[m_aryLines[i][4]] && results[m_aryLines[i][3]] == 11)
                        {
                            m_iWinScore += RatingScore(results[m_aryLines[i][0]], 5);
                            SetLineIconIndex(5, i);
                        }
                        else if (results[m_aryLines[i][0]] != results[m_aryLines[i][3]] &&
                         results[m_aryLines[i][0]] != results[m_aryLines[i][4]] &&
                         results[m_aryLines[i][4]] == 11 && results[m_aryLines[i][3]] == 11)
                        {
                            m_iWinScore += RatingScore(results[m_aryLines[i][0]], 5);
                            SetLineIconIndex(5, i);
                        }
                    }
                }
            }
            // Runs after the plain pass, so wild lines add into the same total and list before the
            // bet is applied once to the combined sum.
            JudgeWildLine(results);
            // Example: a base-game three of symbol 0 pays 9 and a five of symbol 8 pays 0.2, so
            // 9.2 with a total bet of 100 becomes 920.
            m_iWinScore  *= Game59Main.instance.GetTotalBetValue();
            // Convert.ToInt64 rounds the float to the nearest whole number, ties to even, instead
            // of truncating.
            singleMission.m_iSingleMissionWinScore = Convert.ToInt64(m_iWinScore);
            // Copies the entries into the mission's own list, so they survive the Clear at the
            // start of the next judge; the mission's list is appended to here.
            singleMission.m_listSingleMissionLineData.AddRange(m_listLineData);
        }

        public void JudgeWildLine(int[] results)
        {
            // Scores only lines where 11 sits in at least one of a, b and c, treating 11 as
            // matching any paying symbol. The paying symbol is the first non-wild among a..c, and
            // the run extends through d and then e while each equals that symbol or is 11. The
            // patterns are tried in order, and at most one scores a line.
            for (int j = 0; j < 20; j++)
            {
                // Wild leads and b matches c, so the paying symbol is b. If the inner test fails,
                // the line falls through to the later patterns, which also start with a == 11.
                if (results[m_aryLines[j][0]] == 11)
                {
                    if (results[m_aryLines[j][1]] <= 8 && results[m_aryLines[j][1]] == results[m_aryLines[j][2]])
                    {
                        // A matching or wild d extends the run to four, and e to five. For
                        // example, 11,2,2,11,7 pays RatingScore(2, 4), which is 4.6 in the base
                        // game.
                        if (results[m_aryLines[j][1]] == results[m_aryLines[j][3]]
                            || results[m_aryLines[j][3]] == 11)
                        {
                            if (results[m_aryLines[j][1]] == results[m_aryLines[j][4]]
                            || results[m_aryLines[j][4]] == 11)
                            {
                                m_iWinScore += RatingScore(results[m_aryLines[j][1]], 5);
                                SetLineIconIndex(5, j);
                            }
                            else
                            {
                                m_iWinScore += RatingScore(results[m_aryLines[j][1]], 4);
                                SetLineIconIndex(4, j);
                            }
                        }
                        else
                        {
                            m_iWinScore += RatingScore(results[m_aryLines[j][1]], 3);
                            SetLineIconIndex(3, j);
                        }
                        // Skips the remaining patterns so this line cannot be scored twice.
                        continue;
                    }
                }

                // Wild in the middle with a matching c pays symbol a; for example, 5,11,5,5,5 pays
                // five of 5.
                if (results[m_aryLines[j][1]] == 11 && results[m_aryLines[j][0]] <= 8 && results[m_aryLines[j][0]] == results[m_aryLines[j][2]])
                {
                    if (results[m_aryLines[j][0]] == results[m_aryLines[j][3]]
                        || results[m_aryLines[j][3]] == 11)
                    {
                        if (results[m_aryLines[j][0]] == results[m_aryLines[j][4]]
                        || results[m_aryLines[j][4]] == 11)
                        {
                            m_iWinScore += RatingScore(results[m_aryLines[j][0]], 5);
                            SetLineIconIndex(5, j);
                        }
                        else
                        {
                            m_iWinScore += RatingScore(results[m_aryLines[j][0]], 4);
                            SetLineIconIndex(4, j);
                        }
                    }
                    else
                    {
                        m_iWinScore += RatingScore(results[m_aryLines[j][0]], 3);
                        SetLineIconIndex(3, j);
                    }
                }
                else if (results[m_aryLines[j][2]] == 11 && results[m_aryLines[j][0]] <= 8 && results[m_aryLines[j][0]] == results[m_aryLines[j][1]])
                {
                    // Wild at c with a matching b, scored on symbol a the same way.
                    if (results[m_aryLines[j][0]] == results[m_aryLines[j][3]]
                        || results[m_aryLines[j][3]] == 11)
                    {
                        if (results[m_aryLines[j][0]] == results[m_aryLines[j][4]]
                        || results[m_aryLines[j][4]] == 11)
                        {
                            m_iWinScore += RatingScore(results[m_aryLines[j][0]], 5);
                            SetLineIconIndex(5, j);
                        }
                        else
                        {
                            m_iWinScore += RatingScore(results[m_aryLines[j][0]], 4);
                            SetLineIconIndex(4, j);
                        }
                    }
                    else
                    {
                        m_iWinScore += RatingScore(results[m_aryLines[j][0]], 3);
                        SetLineIconIndex(3, j);
                    }
                }
                else if (results[m_aryLines[j][0]] == 11 && results[m_aryLines[j][0]] == results[m_aryLines[j][1]]
                    && results[m_aryLines[j][2]] <= 8)
                {
                    // Wilds at a and b, so the paying symbol is c.
                    if (results[m_aryLines[j][2]] == results[m_aryLines[j][3]]
                        || results[m_aryLines[j][3]] == 11)
                    {
                        if (results[m_aryLines[j][2]] == results[m_aryLines[j][4]]
                        || results[m_aryLines[j][4]] == 11)
                        {
                            m_iWinScore += RatingScore(results[m_aryLines[j][2]], 5);
                            SetLineIconIndex(5, j);
                        }
                        else
                        {
                            m_iWinScore += RatingScore(results[m_aryLines[j][2]], 4);
                            SetLineIconIndex(4, j);
                        }
                    }
                    else
                    {
                        m_iWinScore += RatingScore(results[m_aryLines[j][2]], 3);
                        SetLineIconIndex(3, j);
                    }
                }
                else if (results[m_aryLines[j][0]] == 11 && results[m_aryLines[j][0]] == results[m_aryLines[j][2]]
                    && results[m_aryLines[j][1]] <= 8)
                {
                    // Wilds at a and c, so the paying symbol is b.
                    if (results[m_aryLines[j][1]] == results[m_aryLines[j][3]] 
                        || results[m_aryLines[j][3]] == 11)
                    {
                        if (results[m_aryLines[j][1]] == results[m_aryLines[j][4]]
                        || results[m_aryLines[j][4]] == 11)
                        {
                            m_iWinScore += RatingScore(results[m_aryLines[j][1]], 5);
                            SetLineIconIndex(5, j);
                        }
                        else
                        {
                            m_iWinScore += RatingScore(results[m_aryLines[j][1]], 4);
                            SetLineIconIndex(4, j);
                        }
                    }
                    else
                    {
                        m_iWinScore += RatingScore(results[m_aryLines[j][1]], 3);
                        SetLineIconIndex(3, j);
                    }
                }
                else if (results[m_aryLines[j][0]] <= 8 && results[m_aryLines[j][1]] == 11 && results[m_aryLines[j][1]] == results[m_aryLines[j][2]])
                {
                    // Wilds at b and c behind a paying a.
                    if (results[m_aryLines[j][0]] == results[m_aryLines[j][3]]
                        || results[m_aryLines[j][3]] == 11)
                    {
                        if (results[m_aryLines[j][0]] == results[m_aryLines[j][4]]
                        || results[m_aryLines[j][4]] == 11)
                        {
                            m_iWinScore += RatingScore(results[m_aryLines[j][0]], 5);
                            SetLineIconIndex(5, j);
                        }
                        else
                        {
                            m_iWinScore += RatingScore(results[m_aryLines[j][0]], 4);
                            SetLineIconIndex(4, j);
                        }
                    }
                    else
                    {
                        m_iWinScore += RatingScore(results[m_aryLines[j][0]], 3);
                        SetLineIconIndex(3, j);
                    }
                }
                else if (results[m_aryLines[j][0]] == 11 && results[m_aryLines[j][0]] == results[m_aryLines[j][1]] &&
                    results[m_aryLines[j][1]] == results[m_aryLines[j][2]])
                {
                    // All three leading positions are wild, so the pay comes from d and e. A
                    // matching d and e, or a wild plus one paying symbol, pays five of that
                    // symbol. Two different paying symbols pay four of d; for example,
                    // 11,11,11,4,2 pays RatingScore(4, 4) = 1.2 in the base game. Five wilds match
                    // none of these cases and add nothing.
                    if (results[m_aryLines[j][3]] <= 8 && results[m_aryLines[j][3]] == results[m_aryLines[j][4]])
                    {
                        m_iWinScore += RatingScore(results[m_aryLines[j][4]], 5);
                        SetLineIconIndex(5, j);
                    }
                    else if (results[m_aryLines[j][0]] == results[m_aryLines[j][3]] &&
                        results[m_aryLines[j][4]] <= 8)
                    {
                        m_iWinScore += RatingScore(results[m_aryLines[j][4]], 5);
                        SetLineIconIndex(5, j);
                    }
                    else if (results[m_aryLines[j][3]] <= 8 && results[m_aryLines[j][4]] == 11)
                    {
                        m_iWinScore += RatingScore(results[m_aryLines[j][3]], 5);
                        SetLineIconIndex(5, j);
                    }
                    else if (results[m_aryLines[j][3]] <= 8 && results[m_aryLines[j][4]] <= 8
                        && results[m_aryLines[j][3]] != results[m_aryLines[j][4]])
                    {
                        m_iWinScore += RatingScore(results[m_aryLines[j][3]], 4);
                        SetLineIconIndex(4, j);
                    }
                }
            }
        }
        /// <summary>
        /// Returns the pay multiplier for count matching symbols of type scoreType, from the base
        /// table or, when m_bFreeGame is set, the free-game table. Counts other than 3–5 and
        /// symbols outside the table return 0, and the free-game table covers only symbols 0–5.
        /// </summary>
        public float RatingScore(Int32 scoreType, Int32 count)
        {
            if (!m_bFreeGame)
            {
					// In the base table each symbol's five pays twice its four, and its four twice
					// its three. For example, symbol 0 pays 9, 18 and 36, and symbol 8 pays 0.05,
					// 0.1 and 0.2.
					switch(scoreType)
					{
					case 0:
                    if (count == 5)
                    {
                        return 36f;
                    }
                    if (count == 4)
                    {
                        return 18;
                    }
                    if (count == 3)
                    {
                        return 9;
                    }
						break;
					case 1:
                    if (count == 5)
                    {
                        return 18f;
                    }
                    if (count == 4)
                    {
                        return 9;
                    }
                    if (count == 3)
                    {
                        return 4.5f;
                    }
						break;
					case 2:
                    if (count == 5)
                    {
                        return 9.2f;
                    }
                    if (count == 4)
                    {
                        return 4.6f;
                    }
                    if (count == 3)
                    {
                        return 2.3f;
                    }break;
					case 3:
                    if (count == 5)
                    {
                        return 4.8f;
                    }
                    if (count == 4)
                    {
                        return 2.4f;
                    }
                    if (count == 3)
                    {
                        return 1.2f;
                    }
						break;
					case 4:
                    if (count == 5)
                    {
                        return 2.4f;
                    }
                    if (count == 4)
                    {
                        return 1.2f;
                    }
                    if (count == 3)
                    {
                        return 0.6f;
                    }
						break;
					case 5:
                    if (count == 5)
                    {
                        return 1.2f;
                    }
                    if (count == 4)
                    {
                        return 0.6f;
                    }
                    if (count == 3)
                    {
                        return 0.3f;
                    }
				break;
					case 6:
                    if (count == 5)
                    {
                        return 0.6f;
                    }
                    if (count == 4)
                    {
                        return 0.3f;
                    }
                    if (count == 3)
                    {
                        return 0.15f;
                    }
						break;
					case 7:
                    if (count == 5)
                    {
                        return 0.4f;
                    }
                    if (count == 4)
                    {
                        return 0.2f;
                    }
                    if (count == 3)
                    {
                        return 0.1f;
                    }
						break;
					case 8:
                    if (count == 5)
                    {
                        return 0.2f;
                    }
                    if (count == 4)
                    {
                        return 0.1f;
                    }
                    if (count == 3)
                    {
                        return 0.05f;
                    }
					break;
				}
            }
            else
            {
                // The free-game table does not keep that doubling: symbol 0 pays 2, 4 and 20, and
                // symbol 3 pays 0.25, 0.5 and 1.5.
                switch (scoreType)
                {
                    case 0:
                        if (count == 5)
                        {
                            return 20f;
                        }
                        if (count == 4)
                        {
                            return 4;
                        }
                        if (count == 3)
                        {
                            return 2;
                        }
                        break;
                    case 1:
                        if (count == 5)
                        {
                            return 10f;
                        }
                        if (count == 4)
                        {
                            return 2;
                        }
                        if (count == 3)
                        {
                            return 1f;
                        }
                        break;
                    case 2:
                        if (count == 5)
                        {
                            return 5f;
                        }
                        if (count == 4)
                        {
                            return 1;
                        }
                        if (count == 3)
                        {
                            return 0.5f;
                        }
                        break;
                    case 3:
                        if (count == 5)
                        {
                            return 1.5f;
                        }
                        if (count == 4)
                        {
                            return 0.5f;
                        }
                        if (count == 3)
                        {
                            return 0.25f;
                        }
                        break;
                    case 4:
                        if (count == 5)
                        {
                            return 0.9f;
                        }
                        if (count == 4)
                        {
                            return 0.3f;
                        }
                        if (count == 3)
                        {
                            return 0.15f;
                        }
                        break;
                    case 5:
                        if (count == 5)
                        {
                            return 0.6f;
                        }
                        if (count == 4)
                        {
                            return 0.2f;
                        }
                        if (count == 3)
                        {
                            return 0.1f;
                        }
                        break;
                }
            }

            // Reached when no case returned, for example count 2 or a free-game symbol above 5.
            return 0;
        }
        /// <summary>
        /// Records which results indices formed the win, taking the first count entries of the
        /// line's row rather than the symbols there. For example, row [5,1,7,3,9] with count 3
        /// stores [5,1,7] under lineNum.
        /// </summary>
        public void SetLineIconIndex(Int32 count, Int32 lineNum)
        {
            List<int> listIconIndex = new List<int>();
            for (int i = 0; i < count; i++)
            {
                listIconIndex.Add(m_aryLines[lineNum][i]);
            }

            LineData lineData = new LineData();
            lineData.m_iLineIndex = lineNum;
            lineData.m_listIconIndex = listIconIndex;
            m_listLineData.Add(lineData);
        }
        public List<LineData> GetLineData()
        {
            // Returns the live list, which the next JudgeCommonLine clears; copy it if it must
            // outlive the next spin.
            return m_listLineData;
        }
    }
}

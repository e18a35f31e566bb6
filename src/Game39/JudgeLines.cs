/*
 * Scores a five-reel spin from the symbol code at each grid cell, where each row of lines lists
 * the five cells one payline reads from left to right. JudgeCommonLine resets the per-spin state
 * and scores plain runs that start at the first cell on the first 18 lines. It then calls
 * JudgeWildLine for runs that include substitute symbols, and finally scales the summed
 * multipliers by the total bet. Every paid run gets its multiplier from RatingScore and a LineData
 * record from SetLineIconIndex. The two effect methods later replay those records, so they show
 * only the latest spin's wins. Init must supply the line table before any judging.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game39
{
    public class JudgeLines
    {
        /// <summary>
        /// Running total in bet multiples for the current spin; JudgeCommonLine zeroes it on entry
        /// and multiplies it by the total bet once, at the end.
        /// </summary>
        private float winScore;
        /// <summary>
        /// One paid line: its row number in lines and the grid cells of its winning run in line
        /// order, three, four or five entries.
        /// </summary>
        public class LineData
        {
            public int lineNum;
            public List<int> iconIndex = new List<int>();
        }
        /// <summary>
        /// Latched true by SetLineIconIndex when a recorded run covers cell 8, 9, 10 or 14; only
        /// JudgeCommonLine clears it, at the start of a spin.
        /// </summary>
        private bool isRateWildLine;
        /// <summary>
        /// Each row holds five indices into the results array; until Init replaces it every row is
        /// null, so judging before Init throws.
        /// </summary>
        private int[][] lines = new int[68][];
        /// <summary>
        /// Per-line multiplier built from codes 24, 25 and 26, recomputed for each line in
        /// JudgeWildLine; payouts made inside JudgeCommonLine's own loop never use it.
        /// </summary>
        private int rate = 1;
        
        /// <summary>
        /// Wins of the current spin in the order they were found; cleared by JudgeCommonLine, read
        /// by the two effect methods.
        /// </summary>
        private List<LineData> lineData = new List<LineData>();

        public JudgeLines()
        {
            
        }

        /// <summary>
        /// Keeps the caller's array reference, since arrays are reference types, so later changes
        /// to that array affect judging.
        /// </summary>
        public void Init(int[][] linesValue)
        {
            lines = linesValue;
        }

        //Spin得分
        public int JudgeCommonLine(long[] results, int[] rateWild)
        {
            // Reset is required here because JudgeWildLine and SetLineIconIndex only add to this
            // state.
            isRateWildLine = false;
            lineData.Clear();
            winScore = 0;
            bool isRateWild = false;
            // Only the first four entries of rateWild are read; any positive one widens the wild
            // pass from 18 to all 68 lines.
            if (rateWild[0] > 0 || rateWild[1] > 0 || rateWild[2] > 0 || rateWild[3] > 0)
            {
                isRateWild = true;
            }
            else
            {
                isRateWild = false;
            }
            rate = 1;
            // Plain pass over the first 18 lines: a run needs the same code 0..8 in the first
            // three cells, and these payouts are not multiplied by rate.
            for (var i = 0; i < 18; i++)
            {
                if (results[lines[i][0]] <= 8 && results[lines[i][0]] == results[lines[i][1]] &&
                    results[lines[i][1]] == results[lines[i][2]])
                {
                    // Three cells: the fourth cell holds a different code that is not a substitute
                    // (9, 24, 25 or 26).
                    if (results[lines[i][0]] != results[lines[i][3]] && results[lines[i][3]] != 24 &&
                        results[lines[i][3]] != 25 && results[lines[i][3]] != 26 &&
                        results[lines[i][3]] != 9)
                    {
                        // Example: 2,2,2,6,x pays RatingScore(2, 3) = 0.6.
                        winScore += RatingScore(results[lines[i][0]], 3);
                        SetLineIconIndex(3, i);
                    }
                    else if (results[lines[i][0]] == results[lines[i][3]] &&
                             results[lines[i][0]] != results[lines[i][4]] && results[lines[i][4]] < 11 &&
                             results[lines[i][4]] != 9 ||
                             results[lines[i][0]] != results[lines[i][3]] &&
                             results[lines[i][0]] != results[lines[i][4]] && results[lines[i][4]] < 11 &&
                             results[lines[i][4]] != 9 &&
                             (results[lines[i][3]] == 9 || results[lines[i][3]] == 24 || results[lines[i][3]] == 25 ||
                              results[lines[i][3]] == 26))
                    {
                        // Four cells: the fourth matches or is a substitute, and the fifth is a
                        // different code below 11 other than 9. Example: 3,3,3,25,5 pays
                        // RatingScore(3, 4) = 1.
                        winScore += RatingScore(results[lines[i][0]], 4);
                        SetLineIconIndex(4, i);
                    }
                    else if (results[lines[i][0]] == results[lines[i][3]] &&
                             results[lines[i][0]] == results[lines[i][4]] &&
                             (results[lines[i][3]] != 9 || results[lines[i][3]] != 10))
                    {
                        // Five cells all carrying the same code.
                        winScore += RatingScore(results[lines[i][0]], 5);
                        SetLineIconIndex(5, i);
                    }
                    else if (results[lines[i][0]] == results[lines[i][3]] &&
                             results[lines[i][0]] != results[lines[i][4]] && results[lines[i][4]] == 9)
                    {
                        // Five: the fourth cell matches and the fifth is the substitute 9.
                        winScore += RatingScore(results[lines[i][0]], 5);
                        SetLineIconIndex(5, i);
                    }
                    else if (results[lines[i][0]] != results[lines[i][3]] &&
                             results[lines[i][0]] == results[lines[i][4]] &&
                             (results[lines[i][3]] == 9 || results[lines[i][3]] == 24 || results[lines[i][3]] == 25 ||
                              results[lines[i][3]] == 26))
                    {
                        // Five: the fourth cell is a substitute and the fifth matches.
                        winScore += RatingScore(results[lines[i][0]], 5);
                        SetLineIconIndex(5, i);
                    }
                    else if (results[lines[i][0]] != results[lines[i][3]] &&
                             results[lines[i][0]] != results[lines[i][4]] && results[lines[i][4]] == 9 &&
                             (results[lines[i][3]] == 9 || results[lines[i][3]] == 24 || results[lines[i][3]] == 25 ||
                              results[lines[i][3]] == 26))
                    {
                        // Five: the fourth cell is a substitute and the fifth is 9; in this pass
                        // the fifth cell substitutes only as 9.
                        winScore += RatingScore(results[lines[i][0]], 5);
                        SetLineIconIndex(5, i);
                    }
                    
                }
            }
            // Adds the substitute-led runs, each scaled by its line's rate, to the same winScore
            // before the bet is applied.
            JudgeWildLine(results, isRateWild);
            if (winScore == 0)
            {
                // No win on any line, so the gray mask is hidden.
                Game39Main.GetInstance.GrayMaskShow(false);
            }
            // Example: winScore 0.6 with a total bet of 50 gives 30; Convert.ToInt32 rounds the
            // float to the nearest integer rather than truncating.
            winScore *= Game39Main.GetInstance.GetTotalBetValue();
            return Convert.ToInt32(winScore);
        }

        /// <summary>
        /// Scores runs with a substitute among the first three cells (9 in the first cell, or 9,
        /// 24, 25 or 26 in the second or third) and multiplies each by that line's rate. Patterns
        /// are tried in order, and each win ends the line with continue or the else, so a line pays
        /// at most once here. A line whose first cell is neither 0..8 nor 9 never pays in this
        /// method.
        /// </summary>
        public void JudgeWildLine(long[] results, bool isRateWild)
        {
            int max;
            // Without an active rate wild only the 18 lines of the plain pass are checked;
            // otherwise all 68 rows of lines must exist.
            if (isRateWild)
            {
                max = 68;
            }
            else
            {
                max = 18;
            }
            
            for (var i = 0; i < max; i++)
            {
                // Rate counts 24, 25 and 26 anywhere on the five cells as +1, +2 and +3, then
                // drops one if raised. Example: one 25 and one 24 give 1+2+1-1 = 3, while a single
                // 24 gives 2-1 = 1, so there is no boost.
                rate = 1;
                for (var j = 0; j < 5; j++)
                {
                    if (results[lines[i][j]] == 24)
                    {
                        rate++;
                    }
                    else if (results[lines[i][j]] == 25)
                    {
                        rate += 2;
                    }
                    else if (results[lines[i][j]] == 26)
                    {
                        rate += 3;
                    }
                }
                if (rate > 1)
                {
                    rate--;
                }
                // 9 leads and cells two and three carry the paying code. Example: 9,4,4,4,7 pays
                // RatingScore(4, 4) = 0.8 times rate.
                if (results[lines[i][0]] == 9 && results[lines[i][1]] <= 8 &&
                    results[lines[i][1]] == results[lines[i][2]])
                {
                    // Cell four extends the run if it matches or is any substitute; cell five does
                    // so only if it matches or is 9.
                    if (results[lines[i][1]] == results[lines[i][3]] || results[lines[i][3]] == 9 ||
                        results[lines[i][3]] == 24 || results[lines[i][3]] == 25 ||
                        results[lines[i][3]] == 26)
                    {
                        if (results[lines[i][1]] == results[lines[i][4]] || results[lines[i][4]] == 9)
                        {
                            winScore += RatingScore(results[lines[i][1]], 5) * rate;
                            SetLineIconIndex(5, i);
                        }
                        else
                        {
                            winScore += RatingScore(results[lines[i][1]], 4) * rate;
                            SetLineIconIndex(4, i);
                        }
                        
                    }
                    else
                    {
                        winScore += RatingScore(results[lines[i][1]], 3) * rate;
                        SetLineIconIndex(3, i);
                    }
                }
                else
                {
                    // Substitute in cell two between two equal paying codes.
                    if (results[lines[i][1]] == 9 || results[lines[i][1]] == 24 || results[lines[i][1]] == 25
                             || results[lines[i][1]] == 26)
                    {
                        if (results[lines[i][0]] <= 8 && results[lines[i][0]] == results[lines[i][2]])
                        {
                            if (results[lines[i][0]] == results[lines[i][3]] || results[lines[i][3]] == 9 ||
                                results[lines[i][3]] == 24 || results[lines[i][3]] == 25 ||
                                results[lines[i][3]] == 26)
                            {
                                if (results[lines[i][0]] == results[lines[i][4]] || results[lines[i][4]] == 9)
                                {
                                    winScore += RatingScore(results[lines[i][0]], 5) * rate;
                                    
                                    SetLineIconIndex(5, i);
                                }
                                else
                                {
                                    winScore += RatingScore(results[lines[i][0]], 4) * rate;
                                    SetLineIconIndex(4, i);
                                }
                            }
                            else
                            {
                                winScore += RatingScore(results[lines[i][0]], 3) * rate;
                                SetLineIconIndex(3, i);
                            }
                            // Skips the remaining patterns so the line is not paid a second time.
                            continue;
                        }
                    }

                    // Substitute in cell three after two equal paying codes.
                    if (results[lines[i][2]] == 9 || results[lines[i][2]] == 24 || results[lines[i][2]] == 25
                             || results[lines[i][2]] == 26)
                    {
                        if (results[lines[i][0]] <= 8 && results[lines[i][0]] == results[lines[i][1]])
                        {
                            if (results[lines[i][0]] == results[lines[i][3]] || results[lines[i][3]] == 9 ||
                                results[lines[i][3]] == 24 || results[lines[i][3]] == 25 ||
                                results[lines[i][3]] == 26)
                            {
                                if (results[lines[i][0]] == results[lines[i][4]] || results[lines[i][4]] == 9)
                                {
                                    winScore += RatingScore(results[lines[i][0]], 5) * rate;

                                    SetLineIconIndex(5, i);
                                }
                                else
                                {
                                    winScore += RatingScore(results[lines[i][0]], 4) * rate;
                                    SetLineIconIndex(4, i);
                                }
                            }
                            else
                            {
                                winScore += RatingScore(results[lines[i][0]], 3) * rate;
                                SetLineIconIndex(3, i);
                            }

                            continue;
                        }
                    }

                    // 9 then a substitute, so the paying code comes from cell three.
                    if (results[lines[i][0]] == 9 &&
                        (results[lines[i][1]] == 9 || results[lines[i][1]] == 24 || results[lines[i][1]] == 25 ||
                         results[lines[i][1]] == 26) &&
                        results[lines[i][2]] <= 8)
                    {
                        if (results[lines[i][2]] == results[lines[i][3]] || results[lines[i][3]] == 9 ||
                            results[lines[i][3]] == 24 || results[lines[i][3]] == 25 ||
                            results[lines[i][3]] == 26)
                        {
                            if (results[lines[i][2]] == results[lines[i][4]] || results[lines[i][4]] == 9)
                            {
                                winScore += RatingScore(results[lines[i][2]], 5) * rate;
                                SetLineIconIndex(5, i);
                            }
                            else
                            {
                                winScore += RatingScore(results[lines[i][2]], 4) * rate;
                                SetLineIconIndex(4, i);
                            }
                        }
                        else
                        {
                            winScore += RatingScore(results[lines[i][2]], 3) * rate;
                            SetLineIconIndex(3, i);
                        }
                        
                        continue;
                    }
                    // 9, a paying code, then a substitute in cell three; the paying code is cell
                    // two's.
                    if (results[lines[i][0]] == 9 &&
                        (results[lines[i][2]] == 9 || results[lines[i][2]] == 24 || results[lines[i][2]] == 25 || results[lines[i][2]] == 26) &&
                        results[lines[i][1]] <= 8)
                    {
                        if (results[lines[i][1]] == results[lines[i][3]] || results[lines[i][3]] == 9 ||
                            results[lines[i][3]] == 24 || results[lines[i][3]] == 25 ||
                            results[lines[i][3]] == 26)
                        {
                            if (results[lines[i][1]] == results[lines[i][4]] || results[lines[i][4]] == 9)
                            {
                                winScore += RatingScore(results[lines[i][1]], 5) * rate;
                                SetLineIconIndex(5, i);
                            }
                            else
                            {
                                winScore += RatingScore(results[lines[i][1]], 4) * rate;
                                SetLineIconIndex(4, i);
                            }
                        }
                        else
                        {
                            winScore += RatingScore(results[lines[i][1]], 3) * rate;
                            SetLineIconIndex(3, i);
                        }
                        
                        continue;
                    }
                    // A paying code first, then two substitutes.
                    if (results[lines[i][1]] == 9 || results[lines[i][1]] == 24 || results[lines[i][1]] == 25 || results[lines[i][1]] == 26)
                    {
                        if (results[lines[i][2]] == 9 || results[lines[i][2]] == 24 || results[lines[i][2]] == 25 ||
                            results[lines[i][2]] == 26)
                        {
                            if (results[lines[i][0]] <= 8)
                            {
                                if (results[lines[i][0]] == results[lines[i][3]] || results[lines[i][3]] == 9 ||
                                    results[lines[i][3]] == 24 || results[lines[i][3]] == 25 ||
                                    results[lines[i][3]] == 26)
                                {
                                    if (results[lines[i][0]] == results[lines[i][4]] || results[lines[i][4]] == 9)
                                    {
                                        winScore += RatingScore(results[lines[i][0]], 5) * rate;
                                        SetLineIconIndex(5, i);
                                    }
                                    else
                                    {
                                        winScore += RatingScore(results[lines[i][0]], 4) * rate;
                                        SetLineIconIndex(4, i);
                                    }
                                }
                                else
                                {
                                    winScore += RatingScore(results[lines[i][0]], 3) * rate;
                                    SetLineIconIndex(3, i);
                                }
                                
                                continue;
                            }
                        }
                    }
                    // Three leading substitutes: the paying code comes from cells four and five,
                    // so a win here is always four or five cells.
                    if (results[lines[i][0]] == 9)
                    {
                        if ((results[lines[i][1]] == 9 || results[lines[i][1]] == 24 || results[lines[i][1]] == 25
                             || results[lines[i][1]] == 26) && 
                            (results[lines[i][2]] == 9 || results[lines[i][2]] == 24 || results[lines[i][2]] == 25
                             || results[lines[i][2]] == 26))
                        {
                            if (results[lines[i][3]] <= 8 && results[lines[i][3]] == results[lines[i][4]])
                            {
                                // Example: 9,24,9,5,5 has rate 1 and pays RatingScore(5, 5) = 1.5.
                                winScore += RatingScore(results[lines[i][4]], 5) * rate;
                                SetLineIconIndex(5, i);
                            }
                            else if (results[lines[i][3]] == 9 || results[lines[i][3]] == 24 || results[lines[i][3]] == 25 ||
                                     results[lines[i][3]] == 26)
                            {
                                // Cell four is also a substitute, so any paying code in cell five
                                // makes five.
                                if (results[lines[i][4]] <= 8)
                                {
                                    winScore += RatingScore(results[lines[i][4]], 5) * rate;
                                    SetLineIconIndex(5, i);
                                }
                            }
                            else if (results[lines[i][3]] <= 8 && results[lines[i][4]] == 9)
                            {
                                winScore += RatingScore(results[lines[i][3]], 5) * rate;
                                SetLineIconIndex(5, i);
                            }
                            else if (results[lines[i][3]] <= 8 && (results[lines[i][4]] <= 8 || results[lines[i][4]] == 10) &&
                                     (results[lines[i][3]] != results[lines[i][4]]))
                            {
                                // Cell five holds a different paying code or 10, so only cells one
                                // to four count; any other fifth code pays nothing.
                                winScore += RatingScore(results[lines[i][3]], 4) * rate;
                                SetLineIconIndex(4, i);
                            }
                            
                            // Reached whether or not a case paid.
                            continue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Multiplier per bet for a run of runLength cells of code scoreType; codes outside 0..8
        /// and lengths other than 3, 4 or 5 return 0. For every code the four-cell value is 0.4 and
        /// the three-cell value 0.2 of the five-cell value, e.g. code 1 gives 4, 1.6, 0.8; codes 7
        /// and 8 share the same values.
        /// </summary>
        public float RatingScore(long scoreType, int runLength)
        {
            if (scoreType >= 0 && scoreType <= 8)
            {
                switch (scoreType)
                {
                    case 0:
                        if (runLength == 5)
                        {
                            return 5;
                        }
                        if (runLength == 4)
                        {
                            return 2;
                        }

                        if (runLength == 3)
                        {
                            return 1;
                        }

                        // An unmatched length leaves the switch and reaches the final return of 0.
                        break;
                    case 1:
                        if (runLength == 5)
                        {
                            return 4;
                        }
                        if (runLength == 4)
                        {
                            return 1.6f;
                        }

                        if (runLength == 3)
                        {
                            return 0.8f;
                        }

                        break;
                    case 2:
                        if (runLength == 5)
                        {
                            return 3;
                        }
                        if (runLength == 4)
                        {
                            return 1.2f;
                        }

                        if (runLength == 3)
                        {
                            return 0.6f;
                        }

                        break;
                    case 3:
                        if (runLength == 5)
                        {
                            return 2.5f;
                        }
                        if (runLength == 4)
                        {
                            return 1f;
                        }

                        if (runLength == 3)
                        {
                            return 0.5f;
                        }
                        break;
                    case 4:
                        if (runLength == 5)
                        {
                            return 2;
                        }
                        if (runLength == 4)
                        {
                            return 0.8f;
                        }

                        if (runLength == 3)
                        {
                            return 0.4f;
                        }

                        break;
                    case 5:
                        if (runLength == 5)
                        {
                            return 1.5f;
                        }
                        if (runLength == 4)
                        {
                            return 0.6f;
                        }

                        if (runLength == 3)
                        {
                            return 0.3f;
                        }
                        break;
                    case 6:
                        if (runLength == 5)
                        {
                            return 1f;
                        }
                        if (runLength == 4)
                        {
                            return 0.4f;
                        }

                        if (runLength == 3)
                        {
                            return 0.2f;
                        }

                        break;
                    case 7:
                        if (runLength == 5)
                        {
                            return 0.5f;
                        }
                        if (runLength == 4)
                        {
                            return 0.2f;
                        }

                        if (runLength == 3)
                        {
                            return 0.1f;
                        }

                        break;
                    case 8:
                        if (runLength == 5)
                        {
                            return 0.5f;
                        }
                        if (runLength == 4)
                        {
                            return 0.2f;
                        }

                        if (runLength == 3)
                        {
                            return 0.1f;
                        }

                        break;
                }
            }
            else
            {
                return 0;
            }

            return 0;
        }

        /// <summary>
        /// Records a win covering the first count cells of row lineNum; count above the row length
        /// throws. The values compared with 8, 9, 10 and 14 are cell indices taken from lines, not
        /// symbol codes.
        /// </summary>
        public void SetLineIconIndex(int count, int lineNum)
        {
            List<int> iconIndices = new List<int>();
            for (var k = 0; k < count; k++)
            {
                if (!isRateWildLine)
                {
                    if (lines[lineNum][k] == 8 || lines[lineNum][k] == 9 || lines[lineNum][k] == 10 ||
                        lines[lineNum][k] == 14)
                    {
                        isRateWildLine = true;
                    }
                }
                iconIndices.Add(lines[lineNum][k]);
            }

            // Records are appended without checking whether lineNum is already present.
            LineData data = new LineData();
            data.lineNum = lineNum;
            data.iconIndex = iconIndices;
            lineData.Add(data);
        }

        /// <summary>
        /// Shows the gray mask only when at least one win was recorded, then asks Game39Main to
        /// animate each win's cells in recorded order.
        /// </summary>
        public void SetLineEffectPlay()
        {
            int linesCount = lineData.Count;
            if (linesCount > 0)
            {
                Game39Main.GetInstance.GrayMaskShow(true);
            }
            for (var i = 0; i < linesCount; i++)
            {
                Game39Main.GetInstance.SetLineEffectPlay(lineData[i].iconIndex);
            }
        }

        /// <summary>
        /// Plays sound 73 once for the whole batch rather than per line, then triggers the rate
        /// wild effect on every recorded win's cells.
        /// </summary>
        public void RateWildEffectPlay()
        {
            int linesCount = lineData.Count;
            if (linesCount > 0)
            {
                AudioSource auSource = SoundManager.GetInstance.PlayOnce(73);
            }
            for (var i = 0; i < linesCount; i++)
            {
                Game39Main.GetInstance.SetRateWildEffectPlay(lineData[i].iconIndex);
            }
        }

        /// <summary>
        /// Meaningful only after JudgeCommonLine has run for the current spin.
        /// </summary>
        public bool GetIsRateWildLine()
        {
            return isRateWildLine;
        }
    }
}

/*
 * Judges a main-game spin on a 15-cell symbol board and an optional food board, and writes the
 * money won into a SingleMission. Init must run first to supply both line tables. JudgeLine resets
 * the shared multipliers and lists, then runs JudgeLine3X5 for lines that open with three plain
 * symbols, JudgeWildLine3X5 for lines with the wild value 8 among the first three cells, and
 * JudgeLine3X3 for food lines. Each win adds a RatingScore multiplier and a LineData through
 * SetLineIconIndex. JudgeLine then multiplies by the total bet and copies the lines into the
 * mission.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game60
{
    public class Game60JudgeLines
    {
        /// <summary>
        /// Running sum of RatingScore multipliers for the 3x5 board during one JudgeLine call;
        /// JudgeLine later overwrites it with the money value.
        /// </summary>
        float m_iWinScore;//計算圖形比分
        /// <summary>
        /// Running sum of food-line multipliers. It decides the case in JudgeLine and is the money
        /// basis only when no 3x5 line wins.
        /// </summary>
        float m_iWinScore3X3;//計算食物比份
        /// <summary>
        /// Rows of five cell indices into the 3x5 result array. The loops read rows 0 to 14, so
        /// Init must supply at least 15 rows of 5; the rows created here are null.
        /// </summary>
        int[][] m_aryLines = new int[15][];
        /// <summary>
        /// Rows of three cell indices into the 3x3 result array; the food loop covers however many
        /// rows Init supplies.
        /// </summary>
        int[][] m_aryFoodLines = new int[5][];
        /// <summary>
        /// Wins of the current call. Both lists are cleared at the start of each JudgeLine, which
        /// also empties any list a caller got from GetLineData3X5 or GetLineData3X3.
        /// </summary>
        List<LineData> m_listLineData3x5 = new List<LineData>();
        List<LineData> m_listLineData3x3 = new List<LineData>();
        /// <summary>
        /// Icon value that stands in for any plain symbol 0 to 7 on the 3x5 board; it is const so
        /// RatingScore can use it as a case label.
        /// </summary>
        const int m_iWildIndex = 8;

        public Game60JudgeLines()
        {
        }

        public void Init(int[][] linesData, int[][] aryFoodLines)
        {
            // Keeps the caller's arrays themselves, so later changes to them change which cells
            // the judges read.
            m_aryLines = linesData;
            m_aryFoodLines = aryFoodLines;
        }
        /// <summary>
        /// 比對中獎線條
        /// </summary>
        public void JudgeLine(ref SingleMission singleMission, int[] result3X5, int[] result3X3 = null)
        {
            //比對每條線的中獎符號, 每個獎項設定IconIndex為該中獎線需發光的索引值, 
            //並計算出該獎項的分數m_iWinScore = RatingScore(3, 0) 此值為比倍數, 之後再乘上玩家押的注數才是真正分數。
            m_iWinScore = 0;
            m_iWinScore3X3 = 0;

            this.m_listLineData3x5.Clear();
            this.m_listLineData3x3.Clear();

            // The two 3x5 judges cover separate lines. The first needs cells 0 to 2 equal and at
            // most 7, which excludes the wild, while every case of the second needs a wild among
            // those cells, so no line is scored twice.
            JudgeLine3X5(result3X5);//比對中獎線條
            JudgeWildLine3X5(result3X5);//取得特殊百搭牌
            // Without a food board the food multiplier stays 0, so the result falls into the
            // 3x5-only or no-win case below.
            if (result3X3 != null)
            {
                JudgeLine3X3(result3X3);//比對中獎畫面
            }

            // If only 3x5 lines won, the multiplier times the bet is the score. If only food lines
            // won, the food multiplier times the bet becomes the main score. If both won, the main
            // score counts only the 3x5 lines and the food lines double it once per food line. If
            // neither total is above 0, none of the mission's score fields are written.
            if (m_iWinScore > 0 && m_iWinScore3X3 == 0)
            {
                m_iWinScore = m_iWinScore * Game60Main.instance.GetTotalBetValue();
                // Convert.ToInt64 rounds the float to the nearest whole number with halves to
                // even, so 12.5 becomes 12.
                singleMission.m_iWinScore = System.Convert.ToInt64(m_iWinScore);
            }
            else if (m_iWinScore == 0 && m_iWinScore3X3 > 0)
            {
                m_iWinScore = m_iWinScore3X3 * Game60Main.instance.GetTotalBetValue();
                singleMission.m_iWinScore = System.Convert.ToInt64(m_iWinScore);
            }
            else if (m_iWinScore > 0 && m_iWinScore3X3 > 0)
            {
                // Example: a 3x5 multiplier of 1.8 and a total bet of 100 give 180; with two food
                // lines the addition is 180 * 2^2 = 720 and the rate is 4. m_iRate is set only in
                // this case.
                m_iWinScore = m_iWinScore * Game60Main.instance.GetTotalBetValue();
                singleMission.m_iWinScore = System.Convert.ToInt64(m_iWinScore);
                singleMission.m_iWinAdditionScore = System.Convert.ToInt64(m_iWinScore * Mathf.Pow(2, this.m_listLineData3x3.Count));
                singleMission.m_iRate = (int)Mathf.Pow(2, this.m_listLineData3x3.Count);
            }

            //將本局中獎線條及符號資料放入本段Mission變數
            singleMission.m_listSingleMissionLineData3X5.AddRange(this.m_listLineData3x5);
            // AddRange copies the LineData references into the mission's lists, so clearing this
            // class's lists on the next call leaves them intact; the mission's lists grow rather
            // than being replaced.
            singleMission.m_listSingleMissionLineData3X3.AddRange(this.m_listLineData3x3);
        }

        /// <summary>
        /// 比對於圖示中獎線條
        /// </summary>
        public void JudgeLine3X5(int[] results)
        {
            for (int i = 0; i < 15; i++)
            {
                // A line qualifies only if cells 0 to 2 hold the same plain symbol 0 to 7. Cells 3
                // and 4 then count if they are that symbol or the wild. If cell 3 fails the win is
                // 3, if only cell 4 fails it is 4, and if both count it is 5. Example: 3,3,3,8,5
                // scores symbol 3 over 4 cells, RatingScore(3, 4) = 1.4.
                if (results[m_aryLines[i][0]] <= 7 && results[m_aryLines[i][0]] == results[m_aryLines[i][1]] && results[m_aryLines[i][1]] == results[m_aryLines[i][2]])
                {
                    if (results[m_aryLines[i][0]] != results[m_aryLines[i][3]] && results[m_aryLines[i][3]] != m_iWildIndex)
                    {
                        m_iWinScore = m_iWinScore + RatingScore(results[m_aryLines[i][0]], 3);
                        SetLineIconIndex(3, i);
                    }
                    else if (results[m_aryLines[i][0]] == results[m_aryLines[i][3]] && results[m_aryLines[i][0]] != results[m_aryLines[i][4]] && results[m_aryLines[i][4]] != m_iWildIndex || results[m_aryLines[i][3]] == m_iWildIndex && results[m_aryLines[i][0]] != results[m_aryLines[i][4]] && results[m_aryLines[i][4]] != m_iWildIndex)
                    {
                        // The condition above holds two alternatives because && binds tighter than
                        // ||: cell 3 is the symbol or the wild, and cell 4 is neither.
                        m_iWinScore = m_iWinScore + RatingScore(results[m_aryLines[i][0]], 4);
                        SetLineIconIndex(4, i);
                    }
                    else if (results[m_aryLines[i][0]] == results[m_aryLines[i][3]] && results[m_aryLines[i][0]] == results[m_aryLines[i][4]])
                    {
                        // This and the next three branches split the five-cell case by which of
                        // cells 3 and 4 are wild; each pays RatingScore(symbol, 5).
                        m_iWinScore = m_iWinScore + RatingScore(results[m_aryLines[i][0]], 5);
                        SetLineIconIndex(5, i);
                    }
                    else if (results[m_aryLines[i][0]] == results[m_aryLines[i][3]] && results[m_aryLines[i][4]] == m_iWildIndex)
                    {
                        m_iWinScore = m_iWinScore + RatingScore(results[m_aryLines[i][0]], 5);
                        SetLineIconIndex(5, i);
                    }
                    else if (results[m_aryLines[i][3]] == m_iWildIndex && results[m_aryLines[i][0]] == results[m_aryLines[i][4]])
                    {
                        m_iWinScore = m_iWinScore + RatingScore(results[m_aryLines[i][0]], 5);
                        SetLineIconIndex(5, i);
                    }
                    else if (results[m_aryLines[i][3]] == m_iWildIndex && results[m_aryLines[i][4]] == m_iWildIndex)
                    {
                        m_iWinScore = m_iWinScore + RatingScore(results[m_aryLines[i][0]], 5);
                        SetLineIconIndex(5, i);
                    }
                }
            }
        }

        /// <summary>
        /// S means a plain symbol 0 to 7 and W the wild. The leading if handles W,S,S, and the
        /// else-if chain handles S,W,S, S,S,W, W,W,S, W,S,W, S,W,W and W,W,W. A W,S,S line fails
        /// every chain condition, so the two parts never both score a line. In each case, cells 3
        /// and 4 extend the run as in JudgeLine3X5: a cell counts if it is S or W.
        /// </summary>
        public void JudgeWildLine3X5(int[] results)
        {
            for (int i = 0; i < 15; i++)
            {
                //判斷第一個元素為blackWild的情形
                if (results[m_aryLines[i][0]] == m_iWildIndex)
                {

                    // Example: 8,2,2,8,5 takes S = 2. Cell 3 is wild and cell 4 is not 2, so the
                    // line pays RatingScore(2, 4) = 1.6.
                    if (results[m_aryLines[i][1]] <= 7 && results[m_aryLines[i][1]] == results[m_aryLines[i][2]])
                    {
                        if (results[m_aryLines[i][1]] == results[m_aryLines[i][3]] || results[m_aryLines[i][3]] == m_iWildIndex)
                        {
                            if (results[m_aryLines[i][1]] == results[m_aryLines[i][4]] || results[m_aryLines[i][4]] == m_iWildIndex)
                            {
                                m_iWinScore = m_iWinScore + RatingScore(results[m_aryLines[i][1]], 5);
                                SetLineIconIndex(5, i);
                            }
                            else
                            {
                                m_iWinScore = m_iWinScore + RatingScore(results[m_aryLines[i][1]], 4);
                                SetLineIconIndex(4, i);
                            }
                        }
                        else
                        {
                            m_iWinScore = m_iWinScore + RatingScore(results[m_aryLines[i][1]], 3);
                            SetLineIconIndex(3, i);
                        }
                    }
                }
                //判斷第二個元素為 blackWild的情形
                if (results[m_aryLines[i][1]] == m_iWildIndex && results[m_aryLines[i][0]] <= 7 && results[m_aryLines[i][0]] == results[m_aryLines[i][2]])
                {
                    if (results[m_aryLines[i][0]] == results[m_aryLines[i][3]] || results[m_aryLines[i][3]] == m_iWildIndex)
                    {
                        if (results[m_aryLines[i][0]] == results[m_aryLines[i][4]] || results[m_aryLines[i][4]] == m_iWildIndex)
                        {
                            m_iWinScore = m_iWinScore + RatingScore(results[m_aryLines[i][0]], 5);
                            SetLineIconIndex(5, i);
                        }
                        else
                        {
                            m_iWinScore = m_iWinScore + RatingScore(results[m_aryLines[i][0]], 4);
                            SetLineIconIndex(4, i);
                        }
                    }
                    else
                    {
                        m_iWinScore = m_iWinScore + RatingScore(results[m_aryLines[i][0]], 3);
                        SetLineIconIndex(3, i);
                    }
                }
                else if (results[m_aryLines[i][2]] == m_iWildIndex && results[m_aryLines[i][0]] <= 7 && results[m_aryLines[i][0]] == results[m_aryLines[i][1]])
                {
                    if (results[m_aryLines[i][0]] == results[m_aryLines[i][3]] || results[m_aryLines[i][3]] == m_iWildIndex)
                    {
                        if (results[m_aryLines[i][0]] == results[m_aryLines[i][4]] || results[m_aryLines[i][4]] == m_iWildIndex)
                        {
                            m_iWinScore = m_iWinScore + RatingScore(results[m_aryLines[i][0]], 5);
                            SetLineIconIndex(5, i);
                        }
                        else
                        {
                            m_iWinScore = m_iWinScore + RatingScore(results[m_aryLines[i][0]], 4);
                            SetLineIconIndex(4, i);
                        }
                    }
                    else
                    {
                        m_iWinScore = m_iWinScore + RatingScore(results[m_aryLines[i][0]], 3);
                        SetLineIconIndex(3, i);
                    }
                }
                else if (results[m_aryLines[i][0]] == m_iWildIndex && results[m_aryLines[i][0]] == results[m_aryLines[i][1]] && results[m_aryLines[i][2]] <= 7)
                {
                    if (results[m_aryLines[i][2]] == results[m_aryLines[i][3]] || results[m_aryLines[i][3]] == m_iWildIndex)
                    {
                        if (results[m_aryLines[i][2]] == results[m_aryLines[i][4]] || results[m_aryLines[i][4]] == m_iWildIndex)
                        {
                            m_iWinScore = m_iWinScore + RatingScore(results[m_aryLines[i][2]], 5);
                            SetLineIconIndex(5, i);
                        }
                        else
                        {
                            m_iWinScore = m_iWinScore + RatingScore(results[m_aryLines[i][2]], 4);
                            SetLineIconIndex(4, i);
                        }
                    }
                    else
                    {
                        m_iWinScore = m_iWinScore + RatingScore(results[m_aryLines[i][2]], 3);
                        SetLineIconIndex(3, i);
                    }
                }
                else if (results[m_aryLines[i][0]] == m_iWildIndex && results[m_aryLines[i][0]] == results[m_aryLines[i][2]] && results[m_aryLines[i][1]] <= 7)
                {
                    if (results[m_aryLines[i][1]] == results[m_aryLines[i][3]] || results[m_aryLines[i][3]] == m_iWildIndex)
                    {
                        if (results[m_aryLines[i][1]] == results[m_aryLines[i][4]] || results[m_aryLines[i][4]] == m_iWildIndex)
                        {

                            m_iWinScore = m_iWinScore + RatingScore(results[m_aryLines[i][1]], 5);
                            SetLineIconIndex(5, i);
                        }
                        else
                        {
                            m_iWinScore = m_iWinScore + RatingScore(results[m_aryLines[i][1]], 4);
                            SetLineIconIndex(4, i);
                        }
                    }
                    else
                    {
                        m_iWinScore = m_iWinScore + RatingScore(results[m_aryLines[i][1]], 3);
                        SetLineIconIndex(3, i);
                    }
                }
                //判斷第三個元素為 blackWild的情形
                else if (results[m_aryLines[i][0]] <= 7 && results[m_aryLines[i][1]] == m_iWildIndex && results[m_aryLines[i][1]] == results[m_aryLines[i][2]])
                {
                    if (results[m_aryLines[i][0]] == results[m_aryLines[i][3]] || results[m_aryLines[i][3]] == m_iWildIndex)
                    {
                        if (results[m_aryLines[i][0]] == results[m_aryLines[i][4]] || results[m_aryLines[i][4]] == m_iWildIndex)
                        {
                            m_iWinScore = m_iWinScore + RatingScore(results[m_aryLines[i][0]], 5);
                            SetLineIconIndex(5, i);
                        }
                        else
                        {
                            m_iWinScore = m_iWinScore + RatingScore(results[m_aryLines[i][0]], 4);
                            SetLineIconIndex(4, i);
                        }
                    }
                    else
                    {
                        m_iWinScore = m_iWinScore + RatingScore(results[m_aryLines[i][0]], 3);
                        SetLineIconIndex(3, i);
                    }
                }
                //判斷三個元素都為 blackWild的情形
                else if (results[m_aryLines[i][0]] == m_iWildIndex && results[m_aryLines[i][0]] == results[m_aryLines[i][1]] && results[m_aryLines[i][1]] == results[m_aryLines[i][2]])
                {
                    // With three wilds, the paying symbol comes from cells 3 and 4. S,S or W,S or
                    // S,W pay that symbol at 5, and W,W pays the wild itself at 5. S followed by a
                    // different non-wild value pays S at 4, so 8,8,8,3,2 gives 1.4. The line pays
                    // nothing if cell 3 is neither 0 to 7 nor wild, or if cell 3 is wild and cell
                    // 4 is above 8.
                    if (results[m_aryLines[i][3]] <= 7 && results[m_aryLines[i][3]] == results[m_aryLines[i][4]])
                    {
                        m_iWinScore = m_iWinScore + RatingScore(results[m_aryLines[i][4]], 5);
                        SetLineIconIndex(5, i);
                    }
                    else if (results[m_aryLines[i][0]] == results[m_aryLines[i][3]] && results[m_aryLines[i][4]] <= 7)
                    {
                        m_iWinScore = m_iWinScore + RatingScore(results[m_aryLines[i][4]], 5);
                        SetLineIconIndex(5, i);
                    }
                    else if (results[m_aryLines[i][3]] <= 7 && results[m_aryLines[i][4]] == m_iWildIndex)
                    {
                        m_iWinScore = m_iWinScore + RatingScore(results[m_aryLines[i][3]], 5);
                        SetLineIconIndex(5, i);
                    }
                    else if (results[m_aryLines[i][3]] == m_iWildIndex && results[m_aryLines[i][4]] == m_iWildIndex)
                    {
                        m_iWinScore = m_iWinScore + RatingScore(results[m_aryLines[i][3]], 5);
                        SetLineIconIndex(5, i);
                    }
                    else if (results[m_aryLines[i][3]] <= 7 && results[m_aryLines[i][4]] != m_iWildIndex && results[m_aryLines[i][3]] != results[m_aryLines[i][4]])
                    {
                        m_iWinScore = m_iWinScore + RatingScore(results[m_aryLines[i][3]], 4);
                        SetLineIconIndex(4, i);
                    }
                }
            }
        }

        /// <summary>
        /// 比對於食物的中獎線條
        /// </summary>
        public void JudgeLine3X3(int[] results)
        {
            // Value 20 acts as the food substitute: it matches any of 21 to 24, and three 20s pay
            // as 20 itself. The seven branches cover every placement of 20 on a three-cell line,
            // and a line pays at most once because they are else-ifs. Example: 20,22,22 pays
            // RatingScore(22, 3, 1) = 0.1, and 20,20,20 pays 0.2. Values outside 20 to 24 never
            // pay.
            int iItemLength = 20;
            for (int i = 0; i < m_aryFoodLines.Length; i++)
            {
                if (results[m_aryFoodLines[i][0]] >= iItemLength && results[m_aryFoodLines[i][0]] <= 24 && results[m_aryFoodLines[i][0]] == results[m_aryFoodLines[i][1]] && results[m_aryFoodLines[i][1]] == results[m_aryFoodLines[i][2]])
                {
                    // For a food-board win, the highlighted cells come from the food line table
                    // in SetLineIconIndex.
                    m_iWinScore3X3 += RatingScore(results[m_aryFoodLines[i][0]], 3, 1);
                    SetLineIconIndex(3, i, 1);
                }
                else if (results[m_aryFoodLines[i][0]] == iItemLength && results[m_aryFoodLines[i][1]] > iItemLength && results[m_aryFoodLines[i][1]] <= 24 && results[m_aryFoodLines[i][1]] == results[m_aryFoodLines[i][2]])
                {
                    m_iWinScore3X3 += RatingScore(results[m_aryFoodLines[i][1]], 3, 1);
                    SetLineIconIndex(3, i, 1);
                }
                else if (results[m_aryFoodLines[i][1]] == iItemLength && results[m_aryFoodLines[i][0]] > iItemLength && results[m_aryFoodLines[i][0]] <= 24 && results[m_aryFoodLines[i][0]] == results[m_aryFoodLines[i][2]])
                {
                    m_iWinScore3X3 += RatingScore(results[m_aryFoodLines[i][0]], 3, 1);
                    SetLineIconIndex(3, i, 1);
                }
                else if (results[m_aryFoodLines[i][2]] == iItemLength && results[m_aryFoodLines[i][0]] > iItemLength && results[m_aryFoodLines[i][0]] <= 24 && results[m_aryFoodLines[i][0]] == results[m_aryFoodLines[i][1]])
                {
                    m_iWinScore3X3 += RatingScore(results[m_aryFoodLines[i][0]], 3, 1);
                    SetLineIconIndex(3, i, 1);
                }
                else if (results[m_aryFoodLines[i][0]] == iItemLength && results[m_aryFoodLines[i][0]] == results[m_aryFoodLines[i][1]] && results[m_aryFoodLines[i][2]] > iItemLength && results[m_aryFoodLines[i][2]] <= 24)
                {
                    m_iWinScore3X3 += RatingScore(results[m_aryFoodLines[i][2]], 3, 1);
                    SetLineIconIndex(3, i, 1);
                }
                else if (results[m_aryFoodLines[i][0]] == iItemLength && results[m_aryFoodLines[i][0]] == results[m_aryFoodLines[i][2]] && results[m_aryFoodLines[i][1]] > iItemLength && results[m_aryFoodLines[i][1]] <= 24)
                {

                    m_iWinScore3X3 += RatingScore(results[m_aryFoodLines[i][1]], 3, 1);
                    SetLineIconIndex(3, i, 1);
                }
                else if (results[m_aryFoodLines[i][0]] > iItemLength && results[m_aryFoodLines[i][0]] <= 24 && results[m_aryFoodLines[i][1]] == iItemLength && results[m_aryFoodLines[i][1]] == results[m_aryFoodLines[i][2]])
                {
                    m_iWinScore3X3 += RatingScore(results[m_aryFoodLines[i][0]], 3, 1);
                    SetLineIconIndex(3, i, 1);
                }
            }
        }

        /// <summary>
        /// 分數計算
        /// </summary>
        /// <param name="iconIndex">圖案索引</param>
        /// <param name="count">目前中獎數量</param>
        public float RatingScore(int iconIndex, int count, int type = 0)
        {
            if (type == 0)
            {
                switch (iconIndex)
                {
                    //100%
                    case 0:
                        if (count == 5)
                        {
                            return 5;
                        }
                        else if (count == 4)
                        {
                            return 2;
                        }
                        else if (count == 3)
                        {
                            return 1;
                        }
                        break;

                    //90%
                    case 1:
                        if (count == 5)
                        {
                            return 4.5f;
                        }
                        else if (count == 4)
                        {
                            return 1.8f;
                        }
                        else if (count == 3)
                        {
                            return 0.9f;
                        }
                        break;

                    //80%
                    case 2:
                        if (count == 5)
                        {
                            return 4.0f;
                        }
                        else if (count == 4)
                        {
                            return 1.6f;
                        }
                        else if (count == 3)
                        {
                            return 0.8f;
                        }
                        break;

                    //70%
                    case 3:
                        if (count == 5)
                        {
                            return 3.5f;
                        }
                        else if (count == 4)
                        {
                            return 1.4f;
                        }
                        else if (count == 3)
                        {
                            return 0.7f;
                        }
                        break;

                    //40%
                    case 4:
                        if (count == 5)
                        {
                            return 2f;
                        }
                        else if (count == 4)
                        {
                            return 0.8f;
                        }
                        else if (count == 3)
                        {
                            return 0.4f;
                        }
                        break;

                    //30%
                    case 5:
                        if (count == 5)
                        {
                            return 1.5f;
                        }
                        else if (count == 4)
                        {
                            return 0.6f;
                        }
                        else if (count == 3)
                        {
                            return 0.3f;
                        }
                        break;

                    //20%
                    case 6:
                        if (count == 5)
                        {
                            return 1f;
                        }
                        else if (count == 4)
                        {
                            return 0.4f;
                        }
                        else if (count == 3)
                        {
                            return 0.2f;
                        }
                        break;

                    //10%
                    case 7:
                        if (count == 5)
                        {
                            return 0.5f;
                        }
                        else if (count == 4)
                        {
                            return 0.2f;
                        }
                        else if (count == 3)
                        {
                            return 0.1f;
                        }
                        break;

                    //wild
                    case m_iWildIndex:
                        if (count == 5)
                        {
                            return 5;
                        }
                        break;
                }
            }
            else if (type == 1)
            {
                switch (iconIndex)
                {
                    case 20:
                        if (count == 3)
                        {
                            return 0.2f;
                        }
                        break;

                    case 21:
                        if (count == 3)
                        {
                            return 0.1f;
                        }
                        break;

                    case 22:
                        if (count == 3)
                        {
                            return 0.1f;
                        }
                        break;

                    case 23:
                        if (count == 3)
                        {
                            return 0.1f;
                        }
                        break;

                    case 24:
                        if (count == 3)
                        {
                            return 0.1f;
                        }
                        break;
                }
            }
            // Reached by every unlisted icon or count, and by any type other than 0 or 1.
            return 0;
        }

        /// <summary>
        /// 紀錄有中獎的線
        /// </summary>
        public void SetLineIconIndex(int count, int lineNum, int type = 0)
        {
            List<int> list = new List<int>();

            for (int i = 0; i < count; i++)
            {
                list.Add(type == 0 ? m_aryLines[lineNum][i] : m_aryFoodLines[lineNum][i]);
            }

            LineData lineData = new LineData();
            lineData.m_iLineIndex = lineNum;
            lineData.m_listIconIndex = list;

            if (type == 0)
            {
                m_listLineData3x5.Add(lineData);
            }
            else
            {
                m_listLineData3x3.Add(lineData);
            }
        }

        /// <summary>
        /// Returns the live list rather than a copy; the next JudgeLine clears it.
        /// </summary>
        public List<LineData> GetLineData3X5()
        {
            return m_listLineData3x5;
        }

        public List<LineData> GetLineData3X3()
        {
            return m_listLineData3x3;
        }
    }
}

/*
 * Parses a server result packet for a 19-cell, five-column grid game and works out each round's
 * lines, scores, scatter bonus and a role number. The constructor reads two ints, then one or more
 * rounds of 19 four-bit icons plus 8 ratio bytes up to a 255 marker or the end of data, then byte
 * pairs as bonus entries kept in m_TempBonusGameData. Each round goes in order through
 * CheckNormalGameData, which uses CheckLineLength and CheckScore for icons 0 to 6 and CheckBonus
 * for scatter icon 7. CheckBonus consumes the shared bonus list, so rounds must be checked in
 * order. CheckRole and the TotalScore sum run only after every round has been checked.
 */
using System.Collections.Generic;
using System;

namespace Game45
{
    public class GameData
    {
        public int PlayerMoney_Server = 0;
        public int GameScore_Server = 0;
        public int RoleIndex = 0;
        /// <summary>
        /// Set true when any round has three or more scatter icons (7) in columns 1 to 3.
        /// </summary>
        public bool hasBonus = false;
        /// <summary>
        /// Sum over all rounds of line scores plus bonus entry scores, filled at the end of the
        /// constructor.
        /// </summary>
        public long TotalScore = 0;

        /// <summary>
        /// One entry per round, in packet order.
        /// </summary>
        public List<NormalGameData> m_NormalGameData = new List<NormalGameData>();
        /// <summary>
        /// Bonus entries encoded as first byte + second byte * 1000, so value % 1000 is the outside
        /// code and value / 1000 the inside value; CheckBonus removes entries as rounds use them.
        /// </summary>
        private List<int> m_TempBonusGameData = new List<int>();
        /// <summary>
        /// Where one icon sits on a round's grid: the cells holding it and how many of them fall in
        /// each of the five columns.
        /// </summary>
        private struct IconGroupData
        {
            public int IconIndex;
            public List<int> DataIndex;
            public int[] ColumnIconsCount;
        }
        /// <summary>
        /// Grid cells per column: cells 0-14 fill three rows of five, and 15-18 form a fourth row
        /// with no cell in the middle column, giving 19 cells to match the 19 decoded icons.
        /// </summary>
        private int[][] m_DataMap = new int[][]
        {
            new int[] { 0, 5, 10, 15 },
            new int[] { 1, 6, 11, 16 },
            new int[] { 2, 7, 12},
            new int[] { 3, 8, 13, 17 },
            new int[] { 4, 9, 14, 18 }
        };
        /// <summary>
        /// Cells of the first column (entries 0-3) and the last column (entries 4-7); entry i lines
        /// up with m_Ratio[i] of a round and with the m_bLineIsRatio and m_bIsRatio flags.
        /// </summary>
        private int[] m_RatioMap = new int[]
        {
            0, 5, 10, 15, 4, 9, 14, 18
        };
        /// <summary>
        /// Base pay per icon 0-6, indexed by line length minus 3, so the three entries are for runs
        /// of 3, 4 and 5 columns.
        /// </summary>
        private int[][] m_IconsBase = new int[][]
        {
            new int[] { 2, 4, 16 },
            new int[] { 3, 6, 24 },
            new int[] { 4, 8, 32 },
            new int[] { 5, 10, 40 },
            new int[] { 6, 12, 48 },
            new int[] { 7, 14, 56 },
            new int[] { 8, 16, 64 }
        };

        /// <summary>
        /// Multiplier per bonus outside code 0-6; only used when the code is below 7.
        /// </summary>
        private long[] m_BonusBase = new long[]
        {
            1, 2, 3, 7, 8, 9, 10
        };
        /// <summary>
        /// Scratch list reused by CheckRole.
        /// </summary>
        List<int> tempRoleList = new List<int>();
        /// <summary>
        /// Row r lists the icons that give role r + 1 in CheckRole; e.g. icon 5 is in row 2, so
        /// role 3.
        /// </summary>
        private int[][] RoleMap = new int[][]
        {
            new int[]{ 0 },
            new int[]{ 1, 4 },
            new int[]{ 2, 5 },
            new int[]{ 3, 6 },
        };

        /// <summary>
        /// Bet passed to the constructor; line scores divide the product with it by 100, bonus
        /// scores use it whole.
        /// </summary>
        private long m_iBetBase = 0;

        public GameData(byte[] Data, long e_Bet)
        {
            m_iBetBase = e_Bet;
            // Byte 0 is not read; the two four-byte reads sit at offsets 1 and 5, so rounds start
            // at offset 9.
            int indes = 1;


            PlayerMoney_Server = A.NetUtil.ReadInt(Data, indes);
            indes += 4;
            GameScore_Server = A.NetUtil.ReadInt(Data, indes);
            indes += 4;

            TotalScore = 0;

            m_NormalGameData.Clear();
            // Each round takes 18 bytes: 10 bytes hold 19 icons as nibbles, high nibble first,
            // then 8 ratio bytes. At least one round is always read, and reading goes on while a
            // next byte exists and is not 255.
            do
            {
                NormalGameData temp = new NormalGameData();
                // i is counted in the body while the increment step advances indes, so nine bytes
                // yield icons 0-17.
                for (int i = 0; i < 9; ++indes)
                {
                    temp.m_GridIcon.Add((Data[indes] & 0xf0) >> 4);
                    temp.m_GridIcon.Add((Data[indes] & 0x0f));
                    i++;
                }
                // Icon 18 is the high nibble of the tenth byte; its low nibble is not used.
                temp.m_GridIcon.Add((Data[indes] & 0xf0) >> 4); indes++;
                for (int i = 0; i < 8; )
                {
                    temp.m_Ratio.Add(Data[indes++]);
                    i++;
                }
                m_NormalGameData.Add(temp);
            } while (indes < Data.Length && Data[indes] != 255);

            m_TempBonusGameData.Clear();
            // Steps past the 255 marker.
            indes++;
            // Reads two bytes at a time and leaves out a final odd byte; e.g. bytes 7 then 3 give
            // 3007, outside code 7 and inside 3.
            for (; indes + 1 < Data.Length; indes += 2)
            {
                m_TempBonusGameData.Add(Data[indes] + Data[indes + 1] * 1000);
            }

            hasBonus = false;

            // Packet order matters because CheckBonus takes entries off the front of the shared
            // bonus list.
            for (int i = 0; i < m_NormalGameData.Count; ++i)
                CheckNormalGameData(i);
            // Reads every round's m_LineData, so it must come after all rounds are checked.
            RoleIndex = CheckRole();


            for (int i = 0; i < m_NormalGameData.Count; i++)
            {
                TotalScore += m_NormalGameData[i].m_iTotalLineScore;
                for (int j = 0; j < m_NormalGameData[i].m_BonusData.Count; j++)
                {
                    TotalScore += m_NormalGameData[i].m_BonusData[j].m_iScore;
                }
            }




        }

        /// <summary>
        /// Fills one round's line, ratio, scatter and status fields from its m_GridIcon and
        /// m_Ratio, adding to the lists held on that NormalGameData.
        /// </summary>
        private void CheckNormalGameData(int NormalGameIndex)
        {
            // Only icons 0 to 6 can form lines; icon 7 is handled as scatter further down.
            for (int i = 0; i < 7; i++)
            {
                if (m_NormalGameData[NormalGameIndex].m_GridIcon.Contains(i))//計算Icon是否相連
                {
                    IconGroupData temp = new IconGroupData()
                    {
                        IconIndex = -1,
                        DataIndex = new List<int>(),
                        ColumnIconsCount = new int[5] { 0, 0, 0, 0, 0 }
                    };
                    for (int j = 0; j < m_DataMap.Length; j++)
                    {
                        for (int k = 0; k < m_DataMap[j].Length; k++)
                        {
                            if (i == m_NormalGameData[NormalGameIndex].m_GridIcon[m_DataMap[j][k]])
                            {
                                temp.IconIndex = i;
                                temp.DataIndex.Add(m_DataMap[j][k]);
                                temp.ColumnIconsCount[j]++;
                            }
                        }
                    }
                    // Fewer than three cells cannot cover the three columns a line needs.
                    if (temp.DataIndex.Count >= 3)
                    {
                        int Length = CheckLineLength(temp);
                        // Length % 10 is the column run whether counted from the left (0-5) or
                        // from the right (10 + n).
                        if (Length % 10 >= 3)//Icon 相連大於 3 * 10
                        {
                            LineData lineTemp = new LineData()
                            {
                                m_Icon = -1,
                                m_Data = new List<int>(),
                                m_Score = 0,
                                m_bIconsDataMap = new bool[19] { false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false },
                                m_bLineIsRatio = new bool[8] { false, false, false, false, false, false, false, false },
                                LineCount = 0
                            };
                            lineTemp.m_Icon = temp.IconIndex;
                            // Integer division by 100 after multiplying by the bet; e.g. a
                            // CheckScore of 16 with bet 50 gives 800 / 100 = 8.
                            lineTemp.m_Score = CheckScore(temp, Length, m_NormalGameData[NormalGameIndex].m_Ratio) * m_iBetBase / 100;
                            lineTemp.LineCount = Length % 10;

                            // Left run: marks every cell holding the icon in columns 0 to Length -
                            // 1.
                            if (Length < 10)//是正數
                            {
                                for (int j = 0; j < Length; j++)
                                {
                                    for (int k = 0; k < m_DataMap[j].Length; k++)
                                    {
                                        if (m_NormalGameData[NormalGameIndex].m_GridIcon[m_DataMap[j][k]] == lineTemp.m_Icon)
                                        {
                                            lineTemp.m_Data.Add(m_DataMap[j][k]);
                                            lineTemp.m_bIconsDataMap[m_DataMap[j][k]] = true;
                                            m_NormalGameData[NormalGameIndex].m_ExplodeIcons.Add(m_DataMap[j][k]);
                                            m_NormalGameData[NormalGameIndex].m_IsExplode[m_DataMap[j][k]] = true;
                                        }
                                    }
                                }
                            }
                            else//是反數
                            {
                                // Right run: walks columns 4 down to 5 - n; e.g. Length 13 covers
                                // columns 4, 3 and 2.
                                for (int j = 4; j > 4 - Length % 10; j--)
                                {
                                    for (int k = 0; k < m_DataMap[j].Length; k++)
                                    {
                                        if (m_NormalGameData[NormalGameIndex].m_GridIcon[m_DataMap[j][k]] == lineTemp.m_Icon)
                                        {
                                            lineTemp.m_Data.Add(m_DataMap[j][k]);
                                            lineTemp.m_bIconsDataMap[m_DataMap[j][k]] = true;
                                            m_NormalGameData[NormalGameIndex].m_ExplodeIcons.Add(m_DataMap[j][k]);
                                            m_NormalGameData[NormalGameIndex].m_IsExplode[m_DataMap[j][k]] = true;
                                        }
                                    }
                                }
                            }

                            m_NormalGameData[NormalGameIndex].m_LineData.Add(lineTemp);
                            m_NormalGameData[NormalGameIndex].m_iTotalLineScore += lineTemp.m_Score;
                        }
                    }
                }
            }

            // For each first- or last-column cell, flags the lines that pass through it.
            for (int i = 0; i < m_RatioMap.Length; i++)
            {
                for (int j = 0; j < m_NormalGameData[NormalGameIndex].m_LineData.Count; j++)
                {
                    if (m_NormalGameData[NormalGameIndex].m_LineData[j].m_Data.Contains(m_RatioMap[i]))
                    {
                        m_NormalGameData[NormalGameIndex].m_LineData[j].m_bLineIsRatio[i] = true;
                    }
                }
            }

            // The same cells flagged per round when any exploded cell lands on them.
            for (int i = 0; i < m_RatioMap.Length; i++)
            {
                if (m_NormalGameData[NormalGameIndex].m_ExplodeIcons.Contains(m_RatioMap[i]))
                {
                    m_NormalGameData[NormalGameIndex].m_bIsRatio[i] = true;
                }
            }

            //檢查Scatter
            if (m_NormalGameData[NormalGameIndex].m_GridIcon.Contains(7))
            {
                // Scatters only count in columns 1 to 3.
                for (int i = 1; i < 4; i++)
                {
                    for (int j = 0; j < m_DataMap[i].Length; j++)
                    {
                        if (m_NormalGameData[NormalGameIndex].m_GridIcon[m_DataMap[i][j]] == 7)
                        {
                            m_NormalGameData[NormalGameIndex].m_BonusIconsData.Add(m_DataMap[i][j]);
                            m_NormalGameData[NormalGameIndex].m_bBonusDataMap[m_DataMap[i][j]] = true;
                        }
                    }
                }
                // Three or more scatters pull bonus entries for this round and mark the scatter
                // cells as exploded.
                if (m_NormalGameData[NormalGameIndex].m_BonusIconsData.Count >= 3)
                {
                    CheckBonus(NormalGameIndex);
                    for (int i = 0; i < m_NormalGameData[NormalGameIndex].m_BonusIconsData.Count; i++)
                    {
                        m_NormalGameData[NormalGameIndex].m_ExplodeIcons.Add(m_NormalGameData[NormalGameIndex].m_BonusIconsData[i]);
                        m_NormalGameData[NormalGameIndex].m_IsExplode[m_NormalGameData[NormalGameIndex].m_BonusIconsData[i]] = true;
                    }
                    hasBonus = true;
                }
                else
                {
                    // Under three scatters the collected positions are dropped.
                    m_NormalGameData[NormalGameIndex].m_BonusIconsData.Clear();
                }
            }

            //檢查爆炸
            if (m_NormalGameData[NormalGameIndex].m_ExplodeIcons.Count > 0)
            {
                m_NormalGameData[NormalGameIndex].m_HasExplode = true;
            }
            else
            {
                m_NormalGameData[NormalGameIndex].m_HasExplode = false;
            }
            //檢查BonusGmae
            if (m_NormalGameData[NormalGameIndex].m_BonusData.Count > 0)
            {
                m_NormalGameData[NormalGameIndex].m_HasBonus = true;
            }
            else
            {
                m_NormalGameData[NormalGameIndex].m_HasBonus = false;
            }

            //檢查有線
            if (m_NormalGameData[NormalGameIndex].m_LineData.Count > 0)
            {
                m_NormalGameData[NormalGameIndex].m_HasLine = true;
            }
            else
            {
                m_NormalGameData[NormalGameIndex].m_HasLine = false;
            }
        }

        /// <summary>
        /// Returns the count of consecutive columns from column 0 that hold the icon when that
        /// count is 2 or more; otherwise 10 plus the count of consecutive columns from column 4
        /// inward. E.g. counts {2,1,0,1,1} give 2, and {0,1,1,1,2} give 14.
        /// </summary>
        private int CheckLineLength(IconGroupData e_IconGroupData)
        {
            int returnIndex = 0;
            int tempIndex = 0;
            for (int i = 0; i < e_IconGroupData.ColumnIconsCount.Length; i++)
            {
                // tempIndex stops moving at the first empty column, so the remaining iterations
                // keep testing that same column and the count ends there.
                if (e_IconGroupData.ColumnIconsCount[tempIndex] > 0)
                {
                    returnIndex++;
                    tempIndex++;
                }
            }
            //檢查是不是反數
            if (returnIndex < 2)
            {
                returnIndex = 0;
                tempIndex = e_IconGroupData.ColumnIconsCount.Length - 1;
                for (int i = 0; i < e_IconGroupData.ColumnIconsCount.Length; i++)
                {
                    if (e_IconGroupData.ColumnIconsCount[tempIndex] > 0)
                    {
                        returnIndex++;
                        tempIndex--;
                    }
                }
                returnIndex += 10;
            }
            return returnIndex;
        }

        /// <summary>
        /// For a left run of n columns the score is base times the product of counts in columns 1
        /// to n-1 times the sum of the ratios on the icon's column-0 cells; a five-column run adds
        /// the same from the right using column-4 ratios and columns 3 to 0. E.g. icon 0, n = 3,
        /// counts {2,1,1,0,0}, ratios 3 and 5 on cells 0 and 5: base 2, product 1, score 2*3 + 2*5
        /// = 16.
        /// </summary>
        private long CheckScore(IconGroupData e_IconGroupData, int e_LineLength, List<int> e_Ratio)//獲得分數
        {
            long returnScore = 0;
            int tempBase = m_IconsBase[e_IconGroupData.IconIndex][(e_LineLength % 10) - 3];
            List<int> tempRatioList = new List<int>();
            int tempRatioIndex = 1;

            if (e_LineLength < 10)//是正數
            {
                //前四段
                tempRatioList.Clear();
                // Column 0 is exactly m_RatioMap entries 0-3, so the list gets one ratio per
                // column-0 icon, matching the count the sum loop below walks.
                for (int i = 0; i < 4; i++)
                {
                    if (e_IconGroupData.DataIndex.Contains(m_RatioMap[i]))
                    {
                        tempRatioList.Add(e_Ratio[i]);
                    }
                }
                for (int i = 1; i < e_LineLength; i++)
                {
                    tempRatioIndex *= e_IconGroupData.ColumnIconsCount[i];
                }
                for (int i = 0; i < e_IconGroupData.ColumnIconsCount[0]; i++)
                {
                    returnScore += (tempBase * tempRatioList[i] * tempRatioIndex);
                }

                //後四段
                if (e_LineLength >= 5)
                {
                    // Only a full five-column run also scores from the right side.
                    tempRatioList.Clear();
                    for (int i = 4; i < 8; i++)
                    {
                        if (e_IconGroupData.DataIndex.Contains(m_RatioMap[i]))
                        {
                            tempRatioList.Add(e_Ratio[i]);
                        }
                    }
                    tempRatioIndex = 1;
                    // For n = 5 this multiplies columns 3, 2, 1 and 0.
                    for (int i = 3; i >= e_IconGroupData.ColumnIconsCount.Length - e_LineLength; i--)
                    {
                        tempRatioIndex *= e_IconGroupData.ColumnIconsCount[i];
                    }
                    for (int i = 0; i < e_IconGroupData.ColumnIconsCount[4]; i++)
                    {
                        returnScore += (tempBase * tempRatioList[i] * tempRatioIndex);
                    }

                }
            }
            else
            {
                //後四段
                tempRatioList.Clear();
                for (int i = 4; i < 8; i++)
                {
                    if (e_IconGroupData.DataIndex.Contains(m_RatioMap[i]))
                    {
                        tempRatioList.Add(e_Ratio[i]);
                    }
                }
                tempRatioIndex = 1;
                // For a right run of n columns this multiplies columns 3 down to 5 - n, e.g.
                // columns 3 and 2 for n = 3.
                for (int i = 3; i >= e_IconGroupData.ColumnIconsCount.Length - (e_LineLength % 10); i--)
                {
                    tempRatioIndex *= e_IconGroupData.ColumnIconsCount[i];
                }
                for (int i = 0; i < e_IconGroupData.ColumnIconsCount[4]; i++)
                {
                    returnScore += (tempBase * tempRatioList[i] * tempRatioIndex);
                }

            }
            return returnScore;
        }

        /// <summary>
        /// Turns entries from the front of m_TempBonusGameData into BonusData for one round up to
        /// an outside code of 9, which ends the bonus and removes every entry used; with no 9, all
        /// remaining entries are added and the list is left unchanged.
        /// </summary>
        private void CheckBonus(int e_NormalGameIndex)
        {
            // tempLevel is the level given to the next entry; tempLastLevel holds the level to
            // return to after a max-level step.
            int tempLevel = 1;
            int tempLastLevel = 1;
            for (int i = 0; i < m_TempBonusGameData.Count; i++)
            {
                if (m_TempBonusGameData[i] % 1000 == 9)
                {
                    BonusData temp = new BonusData
                    {
                        m_iOutSide = -1,
                        m_iInSide = -1,
                        m_iScore = 0,
                        m_iLevel = 1,
                        m_bIsLevelUp = false,
                        m_bIsMaxLevel = false
                    };
                    temp.m_iInSide = m_TempBonusGameData[i] / 1000;
                    temp.m_iOutSide = m_TempBonusGameData[i] % 1000;
                    temp.m_iScore = 0;
                    temp.m_iLevel = tempLevel;
                    m_NormalGameData[e_NormalGameIndex].m_BonusData.Add(temp);
                    // Later rounds then start from the entry after this 9.
                    m_TempBonusGameData.RemoveRange(0, i + 1);
                    return;
                }
                else
                {
                    BonusData temp = new BonusData
                    {
                        m_iOutSide = -1,
                        m_iInSide = -1,
                        m_iScore = 0,
                        m_iLevel = 0
                    };
                    temp.m_iInSide = m_TempBonusGameData[i] / 1000;
                    temp.m_iOutSide = m_TempBonusGameData[i] % 1000;
                    temp.m_iLevel = tempLevel;
                    // An entry following an 8 is recorded at level 5, then the level returns to
                    // the one saved at that 8.
                    if (tempLevel == 5)
                        tempLevel = tempLastLevel;
                    if (m_TempBonusGameData[i] % 1000 < 7)
                    {
                        // E.g. outside 2, inside 3, bet 10: 3 * 3 * 10 = 90.
                        temp.m_iScore = m_BonusBase[m_TempBonusGameData[i] % 1000] * (m_TempBonusGameData[i] / 1000) * m_iBetBase;
                    }
                    else
                    {
                        temp.m_iScore = 0;
                        if (m_TempBonusGameData[i] % 1000 == 7)
                        {
                            temp.m_bIsLevelUp = true;
                            // Code 7 raises the level for later entries, capped at 4.
                            tempLevel++;
                            if (tempLevel >= 4)
                            {
                                tempLevel = 4;
                            }
                        }
                        else if (m_TempBonusGameData[i] % 1000 == 8)
                        {
                            // Code 8 makes only the next entry level 5; e.g. codes 7, 8, 2, 9 get
                            // levels 1, 2, 5, 2.
                            temp.m_bIsMaxLevel = true;
                            tempLastLevel = tempLevel;
                            tempLevel = 5;
                        }
                    }
                    m_NormalGameData[e_NormalGameIndex].m_BonusData.Add(temp);
                }
            }
        }

        /// <summary>
        /// Returns 1 to 4 from the highest icon among all five-column lines across the rounds,
        /// looked up in RoleMap, or 0 when no round has a five-column line.
        /// </summary>
        private int CheckRole()
        {
            tempRoleList.Clear();
            for (int i = 0; i < m_NormalGameData.Count; i++)
            {
                if (m_NormalGameData[i].m_LineData.Count > 0)
                {
                    for (int j = 0; j < m_NormalGameData[i].m_LineData.Count; j++)
                    {
                        if (m_NormalGameData[i].m_LineData[j].LineCount == 5)
                        {
                            tempRoleList.Add(m_NormalGameData[i].m_LineData[j].m_Icon);
                        }
                    }
                }
            }

            if (tempRoleList.Count > 0)
            {
                // After sorting, the last item is the highest icon.
                tempRoleList.Sort();
                for (int i = 0; i < RoleMap.Length; i++)
                {
                    for (int j = 0; j < RoleMap[i].Length; j++)
                    {
                        if (tempRoleList[tempRoleList.Count - 1] == RoleMap[i][j])
                        {
                            return i + 1;
                        }
                    }
                }

            }
            return 0;

        }

    }
}

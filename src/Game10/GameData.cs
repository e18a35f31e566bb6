/*
 * Parses a server result into one or more rounds of a 15-cell slot grid and scores each round. The
 * constructor reads two integers after a leading byte, then takes 15 bytes per round until the
 * data ends. Each RoundData scores its grid against the 20 lines in LineMapData and flags cells
 * for display. Round scores are then multiplied by the bet and summed into TotalGameMoney, which
 * is compared with the server's score and logged when the two differ.
 */
using System;
using System.Collections.Generic;

namespace Game10
{
    public class GameData
    {
        public int PlayerMoney_Server;
        public int GameScore_Server;

        public List<RoundData> m_RoundDataList = new List<RoundData>();

        /// <summary>
        /// Every byte as a decimal number followed by a comma, kept for the mismatch log.
        /// </summary>
        public string m_RcvData = string.Empty;

        public long TotalGameMoney;

        public bool m_hasBonus = false;

        private long m_iBet;

        private int ii = 0;

        public GameData(byte[] data, long e_Bet)
        {
            m_RoundDataList.Clear();
            m_iBet = e_Bet;

            TotalGameMoney = 0;

            // Offset 0 is skipped and the two 4-byte integers follow, so the first round starts at
            // offset 9.
            int iBegin = 1;
            PlayerMoney_Server = A.NetUtil.ReadInt(data, iBegin);
            iBegin += 4;
            GameScore_Server = A.NetUtil.ReadInt(data, iBegin);
            iBegin += 4;
            m_RcvData = string.Empty;
            for (int i = 0; i < data.Length; i++)
            {
                m_RcvData += data[i] + ",";
            }

            // The do-while always reads at least one round. Each pass consumes exactly 15 bytes,
            // so the bytes after the header are expected to form a whole number of rounds.
            do
            {
                int[] m_iIconsData = new int[15];

                for (ii = 0; ii < 15; ++ii)
                {
                    m_iIconsData[ii] = data[iBegin];
                    iBegin++;
                }

                RoundData t_RoundData = new RoundData(m_iIconsData);
                m_RoundDataList.Add(t_RoundData);


            } while (iBegin < data.Length);

            for (int i = 0; i < m_RoundDataList.Count; ++i)
            {
                // RoundData scores are in bet units; multiplying turns them into money, so a line
                // score of 40 at bet 5 becomes 200.
                m_RoundDataList[i].m_iScore = m_RoundDataList[i].m_iScore * m_iBet;
                TotalGameMoney += m_RoundDataList[i].m_iScore;
            }
            // Any round beyond the first marks the result as having extra rounds.
            if (m_RoundDataList.Count > 1)
                m_hasBonus = true;

            if (TotalGameMoney != GameScore_Server)
                UnityEngine.Debug.Log("GameData Not Match: " + m_RcvData);
        }

        /// <summary>
        /// Each row lists five cell indexes, one per column, into the grid, which is stored as
        /// three rows of five (index = 5 * row + column). The first row runs straight across the
        /// middle row.
        /// </summary>
        static private int[][] LineMapData =
        {
                new[] { 5,6,7,8,9,},
                new[] { 0,1,2,3,4,},
                new[] { 10,11,12,13,14,},
                new[] { 0,6,12,8,4,},
                new[] { 10,6,2,8,14,},
                new[] { 5,1,2,3,9,},
                new[] { 5,11,12,13,9,},
                new[] { 0,1,7,13,14,},
                new[] { 10,11,7,3,4,},
                new[] { 5,1,7,13,9,},
                new[] { 5,11,7,3,9,},
                new[] { 0,6,7,8,4,},
                new[] { 10,6,7,8,14,},
                new[] { 0,6,2,8,4,},
                new[] { 10,6,12,8,14,},
                new[] { 5,6,2,8,9,},
                new[] { 5,6,12,8,9,},
                new[] { 0,1,12,3,4,},
                new[] { 10,11,2,13,14,},
                new[] { 5,1,12,3,9,},
            };

        /// <summary>
        /// Payouts by symbol. Symbols 0 to 5 have three entries, for 3, 4 and 5 in a row; symbols 6
        /// to 8 have four, for 2 to 5 in a row.
        /// </summary>
        static public int[][] IconBase =
    {
            new[] {5, 15, 50},
            new[] {10, 30, 100},
            new[] {15, 45, 150},
            new[] {20, 60, 200},
            new[] {30, 90, 300},
            new[] {40, 120, 400},
            new[] {6, 50, 150, 500},
            new[] {8, 60, 180, 600},
            new[] {10, 75, 225, 750}
        };

        /// <summary>
        /// Payout for 2, 3, 4 or 5 cells of symbol 13 anywhere on the grid.
        /// </summary>
        static public int[] JPBase =
        {
                10,150,450,1000
        };

        /// <summary>
        /// Count paid for 3, 4 or 5 cells of symbol 12 anywhere on the grid.
        /// </summary>
        static public int[] BonusGameCount =
        {
                10,15,20
        };

        /// <summary>
        /// One winning line: its index into LineMapData, the symbols matched from the left, its
        /// payout and the summed factors from symbols 9, 10 and 11.
        /// </summary>
        public class LineData
        {
            public int m_iLineIndex = -1;
            public List<int> m_Data = new List<int>();
            public int m_iBase;
            public int m_iWildx2Base;
            public int m_iWildx3Base;
            public int m_iWildx5Base;
        }

        /// <summary>
        /// Scores one grid. The constructor collects winning lines and sums their payouts plus the
        /// symbol 13 payout into m_iScore. It also counts symbol 12 into m_iBonusCount, and then
        /// CheckExpect picks which cells to highlight.
        /// </summary>
        public class RoundData
        {
            public int[] m_IconsData = new int[15];

            public long m_iScore;

            public int m_iBonusCount;

            public int m_iJPBase;

            public bool[] m_bIsShowIcon = new bool[15];

            public bool[] m_bIsBonus = new bool[15];

            public bool[] m_bIsJp = new bool[15];

            /// <summary>
            /// Last column, 0 to 4, that the highlight covers, or -1 for none; set by CheckExpect.
            /// </summary>
            public int m_iExpectIconsShowIndex = -1;
            public bool m_bIsExpectRune = false;
            public bool m_bIsExpectBonus = false;
            public bool[] m_bIsExpectShowIcon = new bool[15];

            public List<LineData> m_LineData = new List<LineData>();
            /// <summary>
            /// Loop counters shared by the constructor and CheckExpect. CheckExpect runs only after
            /// the constructor's loops end, so the two never clash.
            /// </summary>
            private int i = 0;
            private int j = 0;

            private static int Wildx2Index;
            private static int Wildx3Index;
            private static int Wildx5Index;
            private static int BonusIndex;
            private static int JPIndex;

            public RoundData(int[] data)
            {
                // The array passed in is kept as is, not copied.
                m_IconsData = data;

                for (i = 0; i < LineMapData.Length; ++i)
                {
                    CheckLine(m_IconsData[LineMapData[i][0]], m_IconsData[LineMapData[i][1]],
                        m_IconsData[LineMapData[i][2]], m_IconsData[LineMapData[i][3]],
                        m_IconsData[LineMapData[i][4]], i);

                }
                for (i = 0; i < m_LineData.Count; ++i)
                {
                    m_iScore += m_LineData[i].m_iBase;

                    for (j = 0; j < m_LineData[i].m_Data.Count; ++j)
                    {
                        // Marks only the first m_Data.Count cells of the line, the ones that
                        // matched.
                        m_bIsShowIcon[LineMapData[m_LineData[i].m_iLineIndex][j]] = true;
                    }
                }

                for (i = 0; i < m_IconsData.Length; ++i)
                {
                    if (m_IconsData[i] == 12)
                    {
                        m_iBonusCount += 1;
                        m_bIsBonus[i] = true;
                    }
                    else if (m_IconsData[i] == 13)
                    {
                        m_iJPBase += 1;
                        m_bIsJp[i] = true;
                    }
                }

                // Both counts are capped at 5 so the table lookups below stay in range.
                if (m_iBonusCount > 5)
                    m_iBonusCount = 5;

                if (m_iJPBase > 5)
                    m_iJPBase = 5;

                // Turns the symbol 13 count into a payout: 3 cells give JPBase[1] = 150, and fewer
                // than 2 give 0.
                if (m_iJPBase >= 2)
                    m_iJPBase = JPBase[m_iJPBase - 2];
                else
                    m_iJPBase = 0;

                // 4 cells of symbol 12 give BonusGameCount[1] = 15; fewer than 3 give 0.
                if (m_iBonusCount >= 3)
                    m_iBonusCount = BonusGameCount[m_iBonusCount - 3];
                else
                    m_iBonusCount = 0;
                // The symbol 13 payout is added after the line sums and belongs to no line.
                m_iScore += m_iJPBase;

                CheckExpect();
            }

            void CheckExpect()
            {
                // t_Wcounts ends as 1 if a winning line shorter than 3 holds symbol 9, 10 or 11;
                // otherwise it is 2 if any winning line holds one, and -1 if none does.
                int t_index = -1;
                int t_Wcounts = -1;
                for (i = 0; i < m_LineData.Count; ++i)
                {
                    for (j = 0; j < m_LineData[i].m_Data.Count; ++j)
                    {
                        if (m_bIsShowIcon[LineMapData[m_LineData[i].m_iLineIndex][j]])
                        {
                            if (m_IconsData[LineMapData[m_LineData[i].m_iLineIndex][j]] == 9 ||
                                    m_IconsData[LineMapData[m_LineData[i].m_iLineIndex][j]] == 10 ||
                                    m_IconsData[LineMapData[m_LineData[i].m_iLineIndex][j]] == 11)
                            {
                                if (m_LineData[i].m_Data.Count < 3)
                                {
                                    t_Wcounts = 1;
                                }
                                else
                                {
                                    t_Wcounts = 2;
                                }
                            }
                        }
                    }
                    // A short line settles the value at 1, so the search stops; a later line could
                    // otherwise set it back to 2.
                    if (t_Wcounts == 1)
                    {
                        break;
                    }
                }

                // The count is not reset per column, so t_index is the first column by which two
                // symbol 12 cells have appeared in columns 0 through it. One in column 0 and one
                // in column 2 gives 2.
                int t_counts = 0;
                for (i = 0; i < 5; ++i)
                {
                    for (j = 0; j < 3; ++j)
                    {
                        if (m_IconsData[5 * j + i] == 12)
                        {
                            t_counts += 1;
                        }
                    }
                    if (t_counts >= 2)
                    {
                        t_index = i;
                        break;
                    }

                }

                // Reaching two only in the last column counts as no highlight.
                if (t_index > 3)
                    t_index = -1;

                // With a wild in a winning line, the highlight spans columns 0 to t_Wcounts and
                // marks those wild cells. It also marks symbol 12 cells when their pair was
                // complete within that span.
                if (t_Wcounts > 0)
                {
                    m_iExpectIconsShowIndex = t_Wcounts;
                    for (i = 0; i < m_iExpectIconsShowIndex + 1; ++i)
                    {
                        for (j = 0; j < 3; ++j)
                        {
                            if (m_bIsShowIcon[5 * j + i])
                            {
                                if (m_IconsData[5 * j + i] == 9 ||
                                         m_IconsData[5 * j + i] == 10 ||
                                         m_IconsData[5 * j + i] == 11)
                                {
                                    m_bIsExpectShowIcon[5 * j + i] = true;
                                    m_bIsExpectRune = true;
                                }
                            }
                            if (t_index >= 0 && t_index <= t_Wcounts)
                            {
                                if (m_IconsData[5 * j + i] == 12)
                                {
                                    m_bIsExpectShowIcon[5 * j + i] = true;
                                    m_bIsExpectBonus = true;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Without a wild, the highlight spans columns 0 to t_index and marks only
                    // symbol 12 cells; a t_index of -1 makes the loop run zero times.
                    m_iExpectIconsShowIndex = t_index;
                    for (i = 0; i < m_iExpectIconsShowIndex + 1; ++i)
                    {

                        for (j = 0; j < 3; ++j)
                        {
                            if (m_IconsData[5 * j + i] == 12)
                            {
                                {
                                    m_bIsExpectShowIcon[5 * j + i] = true;
                                    m_bIsExpectBonus = true;
                                }
                            }
                        }
                    }

                }

            }


            /// <summary>
            /// Scratch state for CheckLine, reused on every call.
            /// </summary>
            int[] IconsOrder = new int[5];
            int ii = 0;
            int Count = 0;
            int Icons = 0;
            /// <summary>
            /// Counts how many symbols match from the left of one line. Symbols 9, 10 and 11 match
            /// anything, and while the held symbol is one of them, the next different symbol
            /// replaces it. For example, 3, 9, 3, 5 gives Icons 3 and Count 3, and 9, 7, 7, 1 gives
            /// Icons 7 and Count 3.
            /// </summary>
            void CheckLine(int icon0, int icon1, int icon2, int icon3, int icon4, int lineIndex)
            {
                Count = 0;
                Icons = 0;

                IconsOrder[0] = icon0;
                IconsOrder[1] = icon1;
                IconsOrder[2] = icon2;
                IconsOrder[3] = icon3;
                IconsOrder[4] = icon4;

                Icons = IconsOrder[0];
                Count++;
                for (ii = 1; ii < 5; ++ii)
                {
                    if (IconsOrder[ii] == Icons || IconsOrder[ii] == 9 ||
                                    (Icons == 9 && IconsOrder[ii] != 9) ||
                                    (IconsOrder[ii] == 10 && Icons != 10) ||
                                    (Icons == 10 && IconsOrder[ii] != 10) ||
                                    (IconsOrder[ii] == 11 && Icons != 11) ||
                                    (Icons == 11 && IconsOrder[ii] != 11))
                    {
                        Count++;
                        // A held 9, 10 or 11 is replaced by the next different symbol, so the line
                        // is scored as that symbol.
                        if ((Icons == 9 && IconsOrder[ii] != 9) ||
                            (Icons == 10 && IconsOrder[ii] != 10) ||
                            (Icons == 11 && IconsOrder[ii] != 11))
                            Icons = IconsOrder[ii];
                        continue;
                    }
                    break;
                }

                // A run made only of 9, 10 and 11 keeps Icons at 9 or above and is not scored.
                if (Icons < 9 && Count >= 2)
                {
                    // Symbols 6 to 8 pay from two in a row using IconBase[Icons][Count - 2]; the
                    // run 9, 7, 7 gives IconBase[7][1] = 60 times 2 = 120.
                    if (Icons >= 6 && Icons <= 8)
                    {
                        LineData t_LineData = new LineData();
                        t_LineData.m_iLineIndex = lineIndex;
                        for (ii = 0; ii < Count; ++ii)
                        {
                            t_LineData.m_Data.Add(IconsOrder[ii]);
                            // Each 9 adds 2, each 10 adds 3 and each 11 adds 5. The three sums are
                            // added into one factor, so one 9 and one 10 give 5.
                            if (IconsOrder[ii] == 9)
                                t_LineData.m_iWildx2Base += 2;
                            else if (IconsOrder[ii] == 10)
                                t_LineData.m_iWildx3Base += 3;
                            else if (IconsOrder[ii] == 11)
                                t_LineData.m_iWildx5Base += 5;
                        }

                        if (t_LineData.m_Data.Contains(9) || t_LineData.m_Data.Contains(10) || t_LineData.m_Data.Contains(11))
                            t_LineData.m_iBase = IconBase[Icons][Count - 2] * (t_LineData.m_iWildx2Base + t_LineData.m_iWildx3Base + t_LineData.m_iWildx5Base);
                        else
                            t_LineData.m_iBase = IconBase[Icons][Count - 2];

                        m_LineData.Add(t_LineData);
                    }
                    else if (Count >= 3)
                    {
                        // Other symbols need three in a row and use IconBase[Icons][Count - 3];
                        // the run 3, 9, 3 gives IconBase[3][0] = 20 times 2 = 40.
                        LineData t_LineData = new LineData();
                        t_LineData.m_iLineIndex = lineIndex;
                        for (ii = 0; ii < Count; ++ii)
                        {
                            t_LineData.m_Data.Add(IconsOrder[ii]);
                            if (IconsOrder[ii] == 9)
                                t_LineData.m_iWildx2Base += 2;
                            else if (IconsOrder[ii] == 10)
                                t_LineData.m_iWildx3Base += 3;
                            else if (IconsOrder[ii] == 11)
                                t_LineData.m_iWildx5Base += 5;
                        }
                        if (t_LineData.m_Data.Contains(9) || t_LineData.m_Data.Contains(10) || t_LineData.m_Data.Contains(11))
                            t_LineData.m_iBase = IconBase[Icons][Count - 3] * (t_LineData.m_iWildx2Base + t_LineData.m_iWildx3Base + t_LineData.m_iWildx5Base);
                        else
                            t_LineData.m_iBase = IconBase[Icons][Count - 3];
                        m_LineData.Add(t_LineData);
                    }
                }
            }

        }
    }
}

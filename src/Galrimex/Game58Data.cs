/*
 * Parses one server result packet into slot data and scores the paylines locally. The constructor
 * reads money and a server total, then unpacks 15 board symbols from 4-bit nibbles into a
 * NormalData. If a flag byte is non-zero, it reads 12 chance values and an index whose value
 * chooses how the rest is read: extra free boards (151), three value pairs (152), a count-prefixed
 * list (153), or otherwise a multiplier. NormalData marks special symbols, picks a near-miss reel
 * and scores the 25 paylines in LineMap with IconBase. Every score is summed into
 * m_iTotalGameScore.
 */
using UnityEngine;
using System.Collections.Generic;
namespace Galrimex
{
    public class Game58Data 
    {
        /// <summary>
        /// wild
        /// </summary>
        public static int WILDICON;

        /// <summary>
        /// chance 行为选择
        /// </summary>
        public static int CHANCEICON;

        /// <summary>
        /// FreeSpin
        /// </summary>
        public static int FREEICON;

        /// <summary>
        /// Random.Range with ints excludes the maximum: index 0 gives 7 to 27, 1 gives 10 to 40 and
        /// 2 gives 30 to 90. Any other index returns 1.
        /// </summary>
        public static int BallRandomBase(int index)
        {
            if (index == 0)
                return UnityEngine.Random.Range(7, 28);
            else if (index == 1)
                return UnityEngine.Random.Range(10, 41);
            else if (index == 2)
                return UnityEngine.Random.Range(30, 91);

            return 1;
        }

        /// <summary>
        /// Rows 0 to 7 give a symbol's pay for runs of 3, 4 and 5, indexed by count - 3; row 2 with
        /// a run of 4 pays 400 times the bet. Row 8 holds the pay for runs of 8s of length 2 to 5,
        /// indexed by count - 2.
        /// </summary>
        public static int[][] IconBase = new int[][]
        {
            new int[]{ 300, 1200, 3600 },
            new int[]{ 200, 800, 2400 },
            new int[]{ 100, 400, 1200 },
            new int[]{ 80, 320, 940 },
            new int[]{ 60, 240, 720 },
            new int[]{ 30, 120, 360 },
            new int[]{ 20, 80, 240 },
            new int[]{ 10, 40, 120 },
            new int[]{ 80, 400, 1600, 4800 }
        };

        /// <summary>
        /// Each row lists one payline's five board positions, numbered reel * 3 + row to match
        /// NormalData's i*3+j. Rows 12 onward run from reel 4 back to reel 0, so those lines are
        /// matched right to left.
        /// </summary>
        private static readonly int[][] LineMap = new int[][]{
            new int[]{ 1, 4, 7, 10, 13 },
            new int[]{ 0, 3, 6, 9, 12 },
            new int[]{ 2, 5, 8, 11, 14 },
            new int[]{ 0, 3, 7, 9, 12 },
            new int[]{ 2, 5, 7, 11, 14 },
            new int[]{ 1, 3, 8, 9, 13 },
            new int[]{ 1, 5, 6, 11, 13 },
            new int[]{ 0, 4, 6, 10, 12 },
            new int[]{ 2, 4, 8, 10, 14 },
            new int[]{ 0, 4, 8, 10, 12 },
            new int[]{ 2, 4, 6, 10, 14 },
            new int[]{ 1, 3, 6, 9, 13 },
            new int[]{ 13, 11, 8, 5, 1 },
            new int[]{ 12, 11, 7, 5, 0 },
            new int[]{ 14, 9, 7, 3, 2 },
            new int[]{ 12, 9, 8, 3, 0 },
            new int[]{ 14, 11, 6, 5, 2 },
            new int[]{ 13, 10, 6, 4, 1 },
            new int[]{ 13, 10, 8, 4, 1 },
            new int[]{ 12, 10, 7, 4, 0 },
            new int[]{ 14, 10, 7, 4, 2 },
            new int[]{ 12, 11, 6, 5, 0 },
            new int[]{ 14, 9, 8, 3, 2 },
            new int[]{ 13, 9, 7, 3, 1 },
            new int[]{ 13, 11, 7, 5, 1 }
        };

        /// <summary>
        /// One winning run: the payline index, the run length and the symbol it pays on.
        /// </summary>
        public class LineData
        {
            public int m_iCount;
            public int m_iIcon;
            public int m_iLineIndex = -1;
        }

        /// <summary>
        /// The _Server fields are copied from the packet; m_iTotalGameScore is computed locally
        /// from the parsed data.
        /// </summary>
        public int m_iTotalGameScore_Server;
        public int m_iPlayerMoney_Server;

        public int m_iTotalGameScore;
        public int m_iChanceGameGet = -1;
        public int m_iChanceIndex;
        public int[] m_ChanceData = new int[12];
      
        public int m_iChanceGameScore;
        public bool m_bHasChance;
        public List<int> m_BonusGet = new List<int>();
        public List<int> m_BonusPassScore = new List<int>();
        public List<int> m_BonusFailScore = new List<int>();
        public List<NormalData> m_NormalGameList = new List<NormalData>();
        public string m_sRcvData = string.Empty;
        public string m_sRcvBonusData = string.Empty;

        public int m_iBindex;

        private int i;

        private int Index;

        public Game58Data(byte[] data,int e_iBet)
        {
            m_sRcvData = string.Empty;
            m_sRcvBonusData = string.Empty;
            // Keeps the whole packet as comma-separated decimal bytes, so bytes 1 and 2 become
            // "1,2,".
            for (i = 0; i < data.Length; i++)
			{
                m_sRcvData += data[i].ToString() + ",";
			}

            // Byte 0 is skipped. Money occupies bytes 1 to 4, the server total 5 to 8 and the
            // board 9 to 16.
            Index = 1;

            m_iPlayerMoney_Server = ByteUtil.ReadInt32(data, Index);
            Index += 4;

            m_iTotalGameScore_Server = ByteUtil.ReadInt32(data, Index);
            Index += 4;

            List<int> lis = new List<int>();
            // Eight bytes give 16 nibbles, low nibble first; dropping the last leaves 15 symbols
            // in 0 to 15. Byte 0x3A yields 10 and then 3.
            for (i = 0; i < 8; i++)
            {
                lis.Add(data[Index] & 0x0f);
                lis.Add((data[Index] & 0xf0) >> 4);
                Index++;
            }
            lis.RemoveAt(lis.Count - 1);

            m_NormalGameList.Add(new NormalData(lis.ToArray(), e_iBet,false));
            lis.Clear();

            // The flag byte follows the board. When it is zero, only the base board is scored and
            // m_iChanceGameGet stays -1.
            if(data[Index]>0)
            {
                Index++;
                for (i = 0; i < 12; i++)
                {
                    m_ChanceData[i] = data[Index];
                    Index++;
                }
                // m_ChanceData has 12 entries, so this index byte must be 0 to 11.
                m_iChanceIndex = data[Index];
                Index++;
                m_iChanceGameGet = m_ChanceData[m_iChanceIndex];
                m_bHasChance = true;
                if (m_iChanceGameGet == 151)
                {
                    // The base board gets 10 free games. A count byte follows, then that many
                    // 8-byte boards parsed with free set, so symbol 10 counts as special on them.
                    m_NormalGameList[0].m_iFreeGameCount = 10;
                    int freecount = data[Index];
                    Index++;
                    for (int j = 0; j < freecount; j++)
                    {
                        for (i = 0; i < 8; i++)
                        {
                            lis.Add(data[Index] & 0x0f);
                            lis.Add((data[Index] & 0xf0) >> 4);
                            Index++;
                        }
                        lis.RemoveAt(lis.Count - 1);

                        m_NormalGameList.Add(new NormalData(lis.ToArray(), e_iBet,true));
                        lis.Clear();
                    }
                }
                else if (m_iChanceGameGet == 152)
                {
                    for (i = 0; i < 3; i++)
                    {
                        // Three pairs: the first byte is stored as 3 minus its value. The second
                        // byte sets the fail score to value * bet * 100 and the pass score to
                        // twice that, so byte 5 with bet 2 gives 1000 and 2000.
                        m_BonusGet.Add(3-data[Index]);
                        Index++;

                        m_BonusFailScore.Add(data[Index] * e_iBet * 100);
                        m_BonusPassScore.Add(data[Index] * 2 * e_iBet * 100);
                        Index++;
                    }
                }
                else if (m_iChanceGameGet == 153)
                {
                    // Count-prefixed list. Each entry is one byte, followed by a score byte only
                    // when that value is below 3.
                    int levelCount = data[Index];
                    Index++;
                    for (i = 0; i < levelCount; i++)
                    {
                        m_BonusGet.Add(data[Index]);
                        Index++;

                        if (m_BonusGet[i] < 3)
                        {
                            m_BonusPassScore.Add(data[Index] * e_iBet * 100);
                            Index++;
                        }
                        else
                        {
                            m_BonusPassScore.Add(0);
                        }

                        // Pass scores of every entry except the last go into the total. The last
                        // is replaced by a random BallRandomBase score that is not added; value 1
                        // with bet 1 gives 1000 to 4000.
                        if (i != levelCount - 1)
                        {
                            m_iTotalGameScore += m_BonusPassScore[i];
                        }
                        else
                        {
                            m_BonusPassScore[i] = BallRandomBase(m_BonusGet[i])*e_iBet*100;
                        }
                    }
                }
                else 
                {
                    // Any other chance value acts as a multiplier: 20 with bet 3 adds 6000.
                    m_iChanceGameScore = m_iChanceGameGet * e_iBet * 100;
                    m_iTotalGameScore += m_iChanceGameScore;
                }
            }

            // Adds the line score of every parsed board, base and extra alike.
            for (i = 0; i < m_NormalGameList.Count; i++)
            {
                m_iTotalGameScore += m_NormalGameList[i].m_iScore;
            }

            if (m_iChanceGameGet == 153)
            {
                for (i = 0; i < m_BonusGet.Count; i++)
                {
                    // Values of 3 or more lose 3 only after scoring, so a 4 becomes 1 here,
                    // although the random score above used 4 and got the fallback multiplier of 1.
                    if (m_BonusGet[i] >= 3)
                    {
                        m_BonusGet[i] -= 3;
                    }
                }
            }
        }

        /// <summary>
        /// One 15-cell board, indexed reel * 3 + row, with its special-symbol marks, winning lines
        /// and line score.
        /// </summary>
        public class NormalData
        {
            public int m_iFreeGameCount;

            public int m_iScore;

            public int[] m_Icons = new int[15];
            public bool[] m_bIsIconAni = new bool[15];
            public bool[] m_bIsIconSpecial = new bool[15];
            public bool[] m_bIsIconExpect = new bool[15];

            public int m_iIconSpecialCount;
            public List<int> m_LineList = new List<int>();
            /// <summary>
            /// -1 means no near-miss reel was found.
            /// </summary>
            public int m_iExpectColumn = -1;

            public List<LineData> m_LineDataList = new List<LineData>();
            public List<LineData> m_WildLineDataList = new List<LineData>();

            /// <summary>
            /// Scratch state shared by the constructor, CheckLines and CheckWildLines; each helper
            /// call overwrites IconsOrder and m_iCount.
            /// </summary>
            private int i;
            private int j;
            private int[] IconsOrder = new int[5];

            private int ii;
            private int m_iCount;
            private int m_iIconIndex;

            public NormalData(int[] data, int bet, bool free)
            {
                int length = data.Length;
                for (i = 0; i < length; i++)
                {
                    m_Icons[i] = data[i];
                    // The special symbol is 9 on base boards and 10 on free boards; each one is
                    // also marked as expected.
                    if (data[i]   == (free ? 10 : 9))
                    {
                        m_bIsIconSpecial[i] = true;
                        m_bIsIconExpect[i] = true;
                        m_iIconSpecialCount++;
                    }
                }

                if(m_iIconSpecialCount>=2)
                {
                    int scatterCount = 0;
                    // Counts specials cumulatively across reels. The first reel where the total is
                    // exactly 2 becomes m_iExpectColumn, so specials on reels 1 and 3 give column
                    // 3.
                    for (i = 0; i < 5;i++ )
                    {
                        for (j = 0; j < 3; j++)
                        {
                            if (m_bIsIconSpecial[i*3+j])
                            {
                                scatterCount++;
                            }
                        }
                        if (scatterCount == 2)
                        {
                            m_iExpectColumn = i;
                            break;
                        }
                    }

                    // Clears expect marks on every reel after the chosen one. If the count jumps
                    // past 2, for example 1 then 2 more on the next reel, the column stays -1 and
                    // every mark is cleared.
                    for (i = 0; i < 5; i++)
                    {
                        for (j = 0; j < 3; j++)
                        {
                            if (i > m_iExpectColumn)
                            {
                                m_bIsIconExpect[i*3+j] = false;
                            }
                        }
                    }
                    // Only free boards with 3 or more specials award another 10 free games.
                    if (m_iIconSpecialCount >= 3 && free)
                    {
                        m_iFreeGameCount = 10;
                    }
                }

                length = LineMap.Length;
                // Each of the 25 lines is checked twice: once for a symbol run and once for a run
                // of pure 8s.
                for (i = 0; i < length; i++)
                {
                    CheckLines(m_Icons[LineMap[i][0]], m_Icons[LineMap[i][1]], m_Icons[LineMap[i][2]],m_Icons[LineMap[i][3]],m_Icons[LineMap[i][4]], i);
                    CheckWildLines(m_Icons[LineMap[i][0]], m_Icons[LineMap[i][1]], m_Icons[LineMap[i][2]],m_Icons[LineMap[i][3]],m_Icons[LineMap[i][4]], i);
                }

                length = m_LineDataList.Count;
                int count = 0;
                for (i = 0; i < length; i++)
                {
                    m_LineList.Add(m_LineDataList[i].m_iLineIndex);
                    count = m_LineDataList[i].m_iCount;
                    for (j = 0; j < count; j++)
                    {
                        m_bIsIconAni[LineMap[m_LineDataList[i].m_iLineIndex][j]] = true;
                    }
                    // A run of count 3 to 5 pays IconBase[icon][count - 3] * bet and marks its
                    // first count cells for animation.
                    m_iScore += IconBase[m_LineDataList[i].m_iIcon][count - 3] * bet;
                }

                length = m_WildLineDataList.Count;
                for (i = 0; i < length; i++)
                {
                    count = m_WildLineDataList[i].m_iCount;

                    // A line can win both ways: 8,8,3,3,x gives a run of four 3s and a run of two
                    // 8s. A full run of five 8s never passes CheckLines, so its line is added
                    // directly, while shorter runs skip an index already listed.
                    if (count == 5)
                    {                      
                        m_LineList.Add(m_WildLineDataList[i].m_iLineIndex);
                        for (j = 0; j < count; j++)
                        {
                            m_bIsIconAni[LineMap[m_WildLineDataList[i].m_iLineIndex][j]] = true;
                        }
                    }
                    else
                    {
                        if(!m_LineList.Contains(m_WildLineDataList[i].m_iLineIndex))
                            m_LineList.Add(m_WildLineDataList[i].m_iLineIndex);
                        for (j = 0; j < count; j++)
                        {
                            m_bIsIconAni[LineMap[m_WildLineDataList[i].m_iLineIndex][j]] = true;
                        }
                    }
                    // Pure-8 runs add IconBase[8][count - 2] * bet, so two 8s pay 80 times the bet
                    // and five pay 4800 times, on top of any symbol win on the same line.
                    m_iScore += IconBase[8][count - 2] * bet;
                }
            }

            private void CheckLines(int icon0, int icon1, int icon2,int icon3,int icon4, int lineIndex)
            {
                // Lines whose first symbol is 9 or 10 never pay here.
                if (icon0   == 10
                    || icon0 == 9)
                    return;
               
                m_iCount = 0;
                m_iIconIndex = 0;
                IconsOrder[0] = icon0;
                IconsOrder[1] = icon1;
                IconsOrder[2] = icon2;
                IconsOrder[3] = icon3;
                IconsOrder[4] = icon4;

                m_iIconIndex = IconsOrder[0];
                m_iCount++;
                for (ii = 1; ii < 5; ii++)
                {
                    // A run continues on a matching symbol or an 8. While the paying symbol is
                    // still 8, the first other symbol is adopted, so 8,8,5,5,2 counts 4 for symbol
                    // 5.
                    if (IconsOrder[ii] == m_iIconIndex
                        || IconsOrder[ii] == 8
                        || (m_iIconIndex == 8 && IconsOrder[ii] != 8))
                    {
                        m_iCount++;
                        if (m_iIconIndex == 8 && IconsOrder[ii] != 8)
                        {
                            m_iIconIndex = IconsOrder[ii];
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                // Runs that stay all 8s, or adopt 9 or 10, are rejected here; pure-8 runs are
                // handled by CheckWildLines.
                if (m_iIconIndex != 10 
                    && m_iIconIndex != 9 
                    && m_iIconIndex != 8 
                    && m_iCount >= 3)
                {
                    LineData data = new LineData();
                    data.m_iLineIndex = lineIndex;
                    data.m_iCount = m_iCount;
                    data.m_iIcon = m_iIconIndex;
                    m_LineDataList.Add(data);
                }
            }

            private void CheckWildLines(int icon0, int icon1, int icon2, int icon3, int icon4, int lineIndex)
            {
                if (icon0 != 8)
                    return;

                m_iCount = 0;
                IconsOrder[0] = icon0;
                IconsOrder[1] = icon1;
                IconsOrder[2] = icon2;
                IconsOrder[3] = icon3;
                IconsOrder[4] = icon4;
                // Counts leading 8s only, stopping at the first other symbol; at least two are
                // needed to record a run.
                for(ii=0;ii<5;ii++)
                {
                    if(IconsOrder[ii] == 8)
                    {
                        m_iCount++;
                    }else
                    {
                        break;
                    }
                }
                if(m_iCount>=2)
                {
                    LineData data = new LineData();
                    data.m_iLineIndex = lineIndex;
                    data.m_iCount = m_iCount;
                    data.m_iIcon = 8;
                    m_WildLineDataList.Add(data);
                }
            }
        }
    }
}

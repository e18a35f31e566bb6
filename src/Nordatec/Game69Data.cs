/*
 * Turns a byte message into stored balances and one or more three-position icon results, then
 * totals their payouts. The outer constructor reads a fixed layout with a running offset, splits
 * bytes into nibbles and gives each six-value group to MainData. MainData keeps one icon per
 * position and scores it through CheckLine. A bonus adds five more groups with multipliers 1 to 5.
 */
using System.Collections.Generic;
using System;

namespace Nordatec
{
    public class Game69Data
    {
        /// <summary>
        /// One result: the icons given for each position, the single icon kept where a position's
        /// pair agrees, and the payout worked out from them.
        /// </summary>
        public class MainData
        {
            public int m_iWildBase;
            public int m_iScore;
            public bool m_bDelayStop3;
            public bool m_bHugeWin;
            readonly int[] m_Base = new int[] { 2000, 1000, 600, 400, 300, 200, 200, 150, 100 };
            /// <summary>
            /// Fallback for CheckLine: three icons all inside group n give index n plus WILD_BULL,
            /// so 7, 8 or 9.
            /// </summary>
            readonly List<List<int>> m_LineGroupMap = new List<List<int>>()
            {
                new List<int>() { 2,3,1,7 },
                new List<int>() { 3,4,5,6,1,7 },
                new List<int>() { 4,5,6,1,7 },
            };
            public List<int[]> m_Icon = new List<int[]>();
            public int[] m_TargetIcon = new int[3];
            public int m_iBaseIndex = -1;
            public MainData(int[] e_Data, int e_iBet,int e_iWildBase)
            {
                m_iWildBase = e_iWildBase;
                int i = 0;
                List<int> m = new List<int>();
                for (i = 0; i < 3; i++)
                {
                    m.Clear();
                    // An unequal pair gives no target and keeps both icons, so (3,5) gives NONE
                    // and {3,5}, while (3,3) gives target 3 and {3}.
                    if (e_Data[i*2] != e_Data[i * 2+ 1])
                    {
                        m_TargetIcon[i] = NONE;
                        m.Add(e_Data[i*2]);
                        m.Add(e_Data[i*2 + 1]);
                        m_Icon.Add(m.ToArray());
                    }
                    else
                    {
                        m_TargetIcon[i] = e_Data[i * 2];
                        m.Add(e_Data[i * 2]);
                        m_Icon.Add(m.ToArray());
                    }
                }
                // Depends only on the first two targets: WILD_BULL after any icon, or WILD_MAN in
                // both.
                if ((m_TargetIcon[0] != NONE && m_TargetIcon[1] == WILD_BULL) ||
                    (m_TargetIcon[0] == WILD_MAN && m_TargetIcon[1] == WILD_MAN)
                    )
                {
                    m_bDelayStop3 = true;
                }
                CheckLine(m_TargetIcon[0], m_TargetIcon[1], m_TargetIcon[2]);
                if (m_iBaseIndex > 0)
                {
                    // Indices 1 to 3, the three largest table entries, mark a huge win.
                    if(m_iBaseIndex-1 < 3)
                    {
                        m_bHugeWin = true;
                    }
                    // For example, bet 10, index 3 and wild base 2 give 10 * 600 * 2 = 12000.
                    m_iScore = e_iBet * m_Base[m_iBaseIndex - 1] * m_iWildBase;
                }
            }
            /// <summary>
            /// Any NONE target means no line. Otherwise it tries a left-to-right run where wilds
            /// stand in for any icon, then the group fallback.
            /// </summary>
            void CheckLine(int icon0,int icon1,int icon2)
            {
                if (icon0 == NONE || icon1 == NONE || icon2 == NONE)
                    return;
                int count = 0;
                int[] temp = new int[3];
                int i = 0;
                int firstIcon = 0;
                temp[0] = icon0;
                temp[1] = icon1;
                temp[2] = icon2;
                firstIcon = temp[0];
                count++;
                for (i = 1; i < temp.Length; i++)
                {
                    // While firstIcon is still a wild, every icon matches; once a non-wild
                    // replaces it, only that icon or a wild continues the run.
                    if (temp[i] == firstIcon ||
                        temp[i] == WILD_MAN ||
                        (firstIcon == WILD_MAN && temp[i] != WILD_MAN) ||
                        temp[i] == WILD_BULL ||
                        (firstIcon == WILD_BULL && temp[i] != WILD_BULL)
                        )
                    {
                        count++;
                        if ((firstIcon == WILD_MAN || firstIcon == WILD_BULL) &&
                            temp[i] != WILD_MAN && temp[i] != WILD_BULL
                            )
                        {
                            firstIcon = temp[i];
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                // For example, (1,3,3) takes 3 as firstIcon and reaches count 3, giving index 3;
                // all-wild (1,7,1) keeps firstIcon 1, giving index 1.
                if (count >= 3)
                {
                    m_iBaseIndex = firstIcon;
                    return;
                }
                int j = 0;
                // There is no break, so later groups overwrite earlier ones: (4,5,6) matches group
                // 1, then group 2, and ends at 9, while (3,4,5) ends at 8.
                for (i = 0; i < m_LineGroupMap.Count; i++)
                {
                    count = 0;
                    for (j = 0; j < temp.Length; j++)
                    {
                        if (m_LineGroupMap[i].Contains(temp[j]))
                        {
                            count++;
                        }
                    }
                    if (count >= 3)
                    {
                        m_iBaseIndex = i + WILD_BULL;
                    }
                }
            }
            
        }
        public static int NONE = 0,WILD_MAN = 1,WILD_BULL = 7;
        public int m_iGameMoney;
        public bool m_bHasBonus;
        public int m_iBonusIconCount;
        public List<MainData> m_MainDatas = new List<MainData>();
        /// <summary>
        /// Every received byte in decimal, each followed by a comma, so {5,12} gives "5,12,".
        /// </summary>
        public string m_sRcvData = string.Empty;
        public int m_iHistoryIndex = -1;
        public long m_lPlayerGold, m_lPlayerSilver, m_lGameMoney;
        /// <summary>
        /// Reads three 8-byte values from offset 1, a 2-byte count at 25, a nibble byte at 27, then
        /// three bytes per result group from 28.
        /// </summary>
        public Game69Data(Byte[] e_Data, int e_iBet)
        {
            int i = 0;
            for (i = 0; i < e_Data.Length; i++)
            {
                m_sRcvData += e_Data[i].ToString() + ",";
            }
            int tempIndex = i = 1; //第一位是狀態，直接跳過
            int tempCount = 0;
            m_lPlayerGold = A.NetUtil.ReadLong(e_Data, tempIndex);
            tempIndex += 8;
            m_lPlayerSilver = A.NetUtil.ReadLong(e_Data, tempIndex);
            tempIndex += 8;
            m_lGameMoney = A.NetUtil.ReadLong(e_Data, tempIndex);
            tempIndex += 8;
            tempCount = A.NetUtil.ReadUShort(e_Data, tempIndex);
            tempIndex += 2;
            // The high nibble is the bonus icon count and the low nibble is the wild multiplier,
            // so 0x23 gives 2 and 3.
            m_iBonusIconCount = (e_Data[tempIndex] & 0xf0) >> 4;
            int wildBase = e_Data[tempIndex] & 0xf;
            tempIndex++;
            List<int> wildBaseBackCount = new List<int>();
            for (i = 0; i < 3; i++)
            {
                wildBaseBackCount.Add((e_Data[tempIndex] & 0xf0) >> 4);
                wildBaseBackCount.Add( e_Data[tempIndex] & 0xf);
                tempIndex++;
            }
            m_MainDatas.Add(new MainData(wildBaseBackCount.ToArray(), e_iBet,wildBase));
            // Five more three-byte groups move the offset from 31 to 46. They use multipliers 1 to
            // 5 instead of the message's wild base.
            if (tempCount > 4)
            {
                int countIndex = 0;
                for (i = 0; i < 5; i++)
                {
                    wildBaseBackCount.Clear();
                    for (countIndex = 0; countIndex < 3; countIndex++)
                    {
                        wildBaseBackCount.Add((e_Data[tempIndex] & 0xf0) >> 4);
                        wildBaseBackCount.Add(e_Data[tempIndex] & 0xf);
                        tempIndex++;
                    }
                    m_MainDatas.Add(new MainData(wildBaseBackCount.ToArray(), e_iBet, i+1));
                }
                m_bHasBonus = true;
            }
            m_iHistoryIndex = -1;
            // Bytes after the last parsed group are not read here; only their starting offset is
            // kept.
            if (e_Data.Length > tempIndex)   //有包含之前的歷史
            {
                m_iHistoryIndex = tempIndex;
            }
            for (i = 0; i < m_MainDatas.Count; i++)
            {
                m_iGameMoney += m_MainDatas[i].m_iScore;
            }
        }



    }
}

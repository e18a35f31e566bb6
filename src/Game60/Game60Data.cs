/*
 * Holds one round of main-game state: player balances, the win amounts for the main, free and
 * bonus games, the 3x5 and 3x3 result boards, and the winning lines of each board. The two
 * Set...AllLineIndex methods rebuild the line-number lists from the LineData lists. The getters
 * read single entries by position in those lists.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game60
{
    /// <summary>
    /// 主類-遊戲遊戲資料類
    /// </summary>
    public class Game60Data
    {
        public long m_ifinalPlayerGold;
        public long m_ifinalPlayerSilver;
        public long m_ifinalWinMoney;
        public string m_sServerData = string.Empty;
        public int m_iDataLength;

        /// <summary>
        /// Starts true; nothing in this class changes it.
        /// </summary>
        public bool m_bUnfinishedGame = true;
        public int[] m_aryMainResult3x5 = new int[15];
        public int[] m_aryMainResult3x3 = new int[9];

        public long m_iMainGameWinMoney;
        public long m_iMainGameAdditionMoney;
        public long m_iRate;
        public long m_iFreeGameWinMoney;
        public long m_iBonusGameWinMoney;
        public bool m_bBG = false;
        public bool m_bFG = false;
        public int m_iBonusIconCount;
        public int m_iFreeIconCount;

        public List<LineData> m_listMainGame3X5LineData = new List<LineData>();
        public List<LineData> m_listMainGame3X3LineData = new List<LineData>();

        public List<int> m_list3X5AllLineIndex = new List<int>();
        public List<int> m_list3X3AllLineIndex = new List<int>();

        public Game60Data()
        {
        }

        /// <summary>
        /// 拿到主場景3X5全部的有中獎的線
        /// </summary>
        public List<int> Set3X5AllLineIndex()
        {
            // The list is cleared and refilled in place, and the same instance is returned, so a
            // caller that kept an earlier result sees it replaced. With no winning lines it comes
            // back empty.
            this.m_list3X5AllLineIndex.Clear();
            for (int i = 0; i < m_listMainGame3X5LineData.Count; i++)
            {
                this.m_list3X5AllLineIndex.Add(this.m_listMainGame3X5LineData[i].m_iLineIndex);
            }
            return this.m_list3X5AllLineIndex;
        }

        /// <summary>
        /// 拿到主場景3X3全部的有中獎的線
        /// </summary>
        public List<int> Set3X3AllLineIndex()
        {
            this.m_list3X3AllLineIndex.Clear();
            for (int i = 0; i < m_listMainGame3X3LineData.Count; i++)
            {
                this.m_list3X3AllLineIndex.Add(this.m_listMainGame3X3LineData[i].m_iLineIndex);
            }
            return this.m_list3X3AllLineIndex;
        }

        public int GetMainGame3X5SingleLineIndex(int index)
        {
            // index is a position in the LineData list, not a line number; a position outside the
            // list throws ArgumentOutOfRangeException.
            return m_listMainGame3X5LineData[index].m_iLineIndex;
        }

        /// <summary>
        /// 單條線索引
        /// </summary>
        public int GetMainGame3X3SingleLineIndex(int index)
        {
            return this.m_listMainGame3X3LineData[index].m_iLineIndex;
        }

        /// <summary>
        /// 單條線中圖示數量
        /// </summary>
        public int GetMainGame3X5SingleLineIconCount(int index)
        {
            // This is the number of cells recorded for that win. For LineData built by
            // Game60JudgeLines.SetLineIconIndex it equals the run length, 3 to 5.
            return m_listMainGame3X5LineData[index].m_listIconIndex.Count;
        }

        /// <summary>
        /// 單條線中圖示數量
        /// </summary>
        public int GetMainGame3X3SingleLineIconCount(int index)
        {
            // For food lines built by Game60JudgeLines.SetLineIconIndex this is 3.
            return this.m_listMainGame3X3LineData[index].m_listIconIndex.Count;
        }
    }
}

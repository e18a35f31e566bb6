using System.Collections.Generic;

namespace Game40
{
    /// <summary>
    /// One spin result as the reels, lines and bonus read it.
    /// </summary>
    public class GameData
    {
        /// <summary>
        /// One spin of the bonus wheel.
        /// </summary>
        public class BonusData
        {
            public int m_iLevel;
            public long[] LevelNum;
            public int NumPosIndex;
            public long m_iScore;
            public bool hasLevelUp;
            public bool hasGameOver;
            public bool hasJP;
        }

        public const int ICON_COUNT = 11;

        public List<int> m_Icons = new List<int>();
        public bool[] isChangeAllWild = new bool[5];
        // Per icon 0..10: its win, the lines (15) it wins on, the cells (15) a wild turns into it.
        public long[] lineScore = new long[ICON_COUNT];
        public bool[][] winLine = new bool[ICON_COUNT][];
        public bool[] hasWild = new bool[ICON_COUNT];
        public bool[][] wildMark = new bool[ICON_COUNT][];
        public int[] targetItem = new int[ICON_COUNT];
        public long totalScore;
        public long m_Bet;
        public long PlayerMoney;
        public long JP;
        public bool hasBonus;
        public int[] bonusTri = new int[3];
        public List<BonusData> m_BonusDataList = new List<BonusData>();
        public long jpScore;

        /// <summary>
        /// Layout after the opcode byte: 15 icons as 4-bit codes (8 bytes, as the seat data),
        /// a byte whose bit i marks reel i turned all wild, then for each of the 11 icons a 4-byte
        /// win, a 2-byte mask of the 15 lines and a 2-byte mask of the 15 cells changed by a wild;
        /// then the 4-byte total win, the 8-byte money, the 4-byte jackpot and a bonus byte. A
        /// bonus byte above 0 is followed by the three bonus cells (bar + 5 * row), the 4-byte
        /// jackpot win and that many wheel rounds: level, stop index, a 4-byte win, a flag byte
        /// (1 level up, 2 game over, 4 jackpot), a count and that many 4-byte level numbers.
        /// </summary>
        public void RecvGameData(byte[] data, long bet)
        {
            ByteArray bt = new ByteArray(data);
            bt.position = 1;
            m_Bet = bet;
            m_Icons.Clear();
            for (int i = 0; i < 7; i++)
            {
                int packedIcons = bt.readInt(1);
                m_Icons.Add(packedIcons / 16);
                m_Icons.Add(packedIcons % 16);
            }
            m_Icons.Add(bt.readInt(1) / 16);
            int wild = bt.readInt(1);
            for (int i = 0; i < 5; i++)
                isChangeAllWild[i] = (wild & (1 << i)) != 0;
            for (int i = 0; i < ICON_COUNT; i++)
            {
                lineScore[i] = bt.readInt(4);
                winLine[i] = Bits(bt.readInt(2));
                wildMark[i] = Bits(bt.readInt(2));
                hasWild[i] = System.Array.IndexOf(wildMark[i], true) >= 0;
                targetItem[i] = i;
            }
            totalScore = bt.readInt(4);
            PlayerMoney = bt.readLong(8);
            JP = bt.readInt(4);
            int rounds = bt.readInt(1);
            hasBonus = rounds > 0;
            m_BonusDataList.Clear();
            jpScore = 0;
            if (!hasBonus)
                return;
            for (int i = 0; i < 3; i++)
                bonusTri[i] = bt.readInt(1);
            jpScore = bt.readInt(4);
            for (int r = 0; r < rounds; r++)
            {
                BonusData bd = new BonusData();
                bd.m_iLevel = bt.readInt(1);
                bd.NumPosIndex = bt.readInt(1);
                bd.m_iScore = bt.readInt(4);
                int roundFlags = bt.readInt(1);
                bd.hasLevelUp = (roundFlags & 1) != 0;
                bd.hasGameOver = (roundFlags & 2) != 0;
                bd.hasJP = (roundFlags & 4) != 0;
                bd.LevelNum = new long[bt.readInt(1)];
                for (int i = 0; i < bd.LevelNum.Length; i++)
                    bd.LevelNum[i] = bt.readInt(4);
                m_BonusDataList.Add(bd);
            }
        }

        /// <summary>
        /// The test-mode result: the reels keep their last icons (random ones at first) and nothing wins.
        /// </summary>
        public void SetNoWin(long bet)
        {
            m_Bet = bet;
            if (m_Icons.Count == 0)
                for (int i = 0; i < 15; i++)
                    m_Icons.Add(UnityEngine.Random.Range(0, ICON_COUNT));
            for (int i = 0; i < ICON_COUNT; i++)
            {
                lineScore[i] = 0;
                winLine[i] = new bool[15];
                wildMark[i] = new bool[15];
                hasWild[i] = false;
                targetItem[i] = i;
            }
            for (int i = 0; i < 5; i++)
                isChangeAllWild[i] = false;
            totalScore = 0;
            hasBonus = false;
            m_BonusDataList.Clear();
        }

        static bool[] Bits(int mask)
        {
            bool[] ret = new bool[15];
            for (int i = 0; i < 15; i++)
                ret[i] = (mask & (1 << i)) != 0;
            return ret;
        }
    }
}

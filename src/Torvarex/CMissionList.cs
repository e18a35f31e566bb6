using System.Collections.Generic;

namespace Torvarex
{
    /// <summary>
    /// Rules of one grid. Main game: 17 cells, reel by reel (cell = reel * 4 + row for reels
    /// 0..3, cell 16 the long fifth reel). Row r is the line of cells r, 4 + r, 8 + r, 12 + r, 16;
    /// a line pays when its first three or more cells match (WILD stands for any symbol but
    /// BONUS): bet * ICON_PAY[icon] * RUN_PAY[run - 3] / 100. Three BONUS anywhere start the chest
    /// bonus; cell 16 showing symbol 0, 1 or 2 starts that free mode.
    /// Bonus game: 12 seats, 0..5 the first floor, 6..11 the second (open once unlocked); a COIN
    /// pays the bet, KEYs open a chest for every three (chest k pays bet times its multiple,
    /// opened in the order BOX_ORDER), three FIRE end the bonus, and a KEY on a sealed seat
    /// (0, 2, 3, 5) breaks that seal.
    /// </summary>
    public class CMissionList
    {
        public const int WILD = 8;
        public const int BONUS = 9;
        public const int COIN = 1;
        public const int KEY = 2;
        public const int FIRE = 3;
        public const int KEYS_PER_BOX = 3;
        static readonly int[] ICON_PAY = { 50, 40, 30, 25, 20, 15, 10, 5 };
        static readonly int[] RUN_PAY = { 1, 3, 10 };
        static readonly int[] BOX_ORDER = { 3, 0, 2, 1 };

        // ---- main game ----
        public long m_NormalWinMoney = 0;
        public bool m_bBonus = false;
        public int m_iSpecialMode = -1;
        public bool m_bIconSpecial = false;
        public int m_iExpectIndex = -1;
        public int m_iExpectIndexBonus = -1;
        public bool m_bExpectBonus = false;

        private List<int> m_aryGrid = new List<int>();
        private List<bool> m_aryGridAni = new List<bool>();

        // ---- bonus game ----
        public int m_iBonusType = 0;
        public List<int> m_aryBonusAddBoxMoney = new List<int>() { 2, 2, 2, 2 };
        public long m_iBonusWinMoney = 0;
        public bool m_bBonusNor = false;
        public bool _bBonusLock = false;
        public bool _bBonusOver = false;
        public int m_iKey = 0;
        public int m_iNowKeyIndex = -1;
        public int m_BoxCount = 0;
        public List<int> m_iBonusBoxWinMoney = new List<int>();

        private List<int> m_aryBonusGrid = new List<int>();
        private List<bool> m_aryOpenSeat = new List<bool>();
        private List<int> m_aryLockSeat = new List<int>();

        /// <summary>
        /// aryWild lists cells that count as WILD (burned by the free game); may be null.
        /// </summary>
        public void setGridIndex(List<int> grid, long bet, List<int> aryWild = null)
        {
            m_aryGrid = new List<int>(grid);
            if (aryWild != null)
                for (int i = 0; i < aryWild.Count; i++)
                    m_aryGrid[aryWild[i]] = WILD;
            m_aryGridAni = NewBools(17);
            m_NormalWinMoney = 0;
            m_bIconSpecial = false;
            for (int row = 0; row < 4; row++)
            {
                int[] line = { row, 4 + row, 8 + row, 12 + row, 16 };
                int icon = -1;
                int run = 0;
                for (; run < line.Length; run++)
                {
                    int cell = m_aryGrid[line[run]];
                    if (cell == BONUS)
                        break;
                    if (cell == WILD)
                        continue;
                    if (icon == -1)
                        icon = cell;
                    else if (cell != icon)
                        break;
                }
                if (run < 3)
                    continue;
                if (icon == -1)
                    icon = 0;
                m_NormalWinMoney += bet * ICON_PAY[icon] * RUN_PAY[run - 3] / 100;
                for (int k = 0; k < run; k++)
                    m_aryGridAni[line[k]] = true;
                if (run == line.Length)
                    m_bIconSpecial = true;
            }
            int bonus = 0;
            m_iExpectIndex = -1;
            for (int reel = 0; reel < 5; reel++)
            {
                for (int cell = reel * 4; cell < System.Math.Min(reel * 4 + 4, 17); cell++)
                    if (m_aryGrid[cell] == BONUS)
                        bonus++;
                if (bonus >= 2 && m_iExpectIndex == -1 && reel < 4)
                    m_iExpectIndex = reel;
            }
            m_iExpectIndexBonus = m_iExpectIndex;
            m_bExpectBonus = m_iExpectIndex != -1;
            m_bBonus = bonus >= 3;
            m_iSpecialMode = m_aryGrid[16] < 3 ? m_aryGrid[16] : -1;
        }

        public void setGrid(int index, int icon)
        {
            m_aryGrid[index] = icon;
        }

        public List<int> getGrid()
        {
            return m_aryGrid;
        }

        /// <summary>
        /// Cells on winning lines.
        /// </summary>
        public List<bool> getGridAni()
        {
            return m_aryGridAni;
        }

        /// <summary>
        /// The BONUS cells when they start the bonus.
        /// </summary>
        public List<bool> getGridBonusAni()
        {
            List<bool> ret = NewBools(17);
            if (m_bBonus)
                for (int i = 0; i < 17; i++)
                    ret[i] = m_aryGrid[i] == BONUS;
            return ret;
        }

        /// <summary>
        /// The BONUS cells on the reels that stop before the expectation.
        /// </summary>
        public List<bool> getGridExpectAni()
        {
            List<bool> ret = NewBools(17);
            for (int i = 0; i < 17 && i < (m_iExpectIndex + 1) * 4; i++)
                ret[i] = m_aryGrid[i] == BONUS;
            return ret;
        }

        /// <summary>
        /// aryBoxMultiple holds the four chests' multiples; bUnLock opens the second floor;
        /// aryUnLock marks (1) the first-floor seats still sealed.
        /// </summary>
        public void setGridBonus(List<int> grid, long bet, List<int> aryBoxMultiple, bool bUnLock, List<int> aryUnLock)
        {
            m_aryBonusGrid = new List<int>(grid);
            m_aryOpenSeat = NewBools(12);
            m_aryLockSeat = new List<int>();
            m_iBonusWinMoney = 0;
            m_iKey = 0;
            int fire = 0;
            for (int i = 0; i < 12; i++)
            {
                if (i >= 6 && !bUnLock)
                    continue;
                m_aryOpenSeat[i] = true;
                int seat = m_aryBonusGrid[i];
                if (seat == COIN)
                    m_iBonusWinMoney += bet;
                else if (seat == FIRE)
                    fire++;
                else if (seat == KEY)
                {
                    m_iKey++;
                    if (i < 6 && aryUnLock[i] == 1)
                        m_aryLockSeat.Add(i);
                }
            }
            m_bBonusNor = m_iBonusWinMoney > 0;
            _bBonusLock = m_aryLockSeat.Count > 0;
            _bBonusOver = fire >= 3;
            m_BoxCount = System.Math.Min(m_iKey / KEYS_PER_BOX, BOX_ORDER.Length);
            m_iBonusBoxWinMoney = new List<int>();
            for (int k = 0; k < m_BoxCount; k++)
                m_iBonusBoxWinMoney.Add((int)(bet * aryBoxMultiple[BOX_ORDER[k]]));
            m_iNowKeyIndex = -1;
        }

        public List<int> getBonusGrid()
        {
            return m_aryBonusGrid;
        }

        public List<bool> getBonusWinAni()
        {
            return SeatsOf(COIN);
        }

        public List<bool> getBonusOverAni()
        {
            return SeatsOf(FIRE);
        }

        /// <summary>
        /// Sealed seats that a key landed on this round.
        /// </summary>
        public List<int> getBonusLockSeat()
        {
            return m_aryLockSeat;
        }

        /// <summary>
        /// The chest to open next; the last one is kept when all have been opened.
        /// </summary>
        public int getBoxAniCount(int iNowBox)
        {
            return System.Math.Min(iNowBox, BOX_ORDER.Length - 1);
        }

        /// <summary>
        /// The KEYS_PER_BOX keys, from seat index on, that open the chest; m_iNowKeyIndex ends on
        /// the last of them.
        /// </summary>
        public List<bool> getBonusKeyAni(int iBox, int index)
        {
            List<bool> ret = NewBools(12);
            int used = 0;
            for (int i = index; i < 12 && used < KEYS_PER_BOX; i++)
            {
                if (m_aryOpenSeat[i] && m_aryBonusGrid[i] == KEY)
                {
                    ret[i] = true;
                    m_iNowKeyIndex = i;
                    used++;
                }
            }
            return ret;
        }

        private List<bool> SeatsOf(int value)
        {
            List<bool> ret = NewBools(12);
            for (int i = 0; i < 12; i++)
                ret[i] = m_aryOpenSeat[i] && m_aryBonusGrid[i] == value;
            return ret;
        }

        private static List<bool> NewBools(int count)
        {
            return new List<bool>(new bool[count]);
        }
    }
}

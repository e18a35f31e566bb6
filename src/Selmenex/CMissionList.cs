using System.Collections.Generic;

namespace Selmenex
{
    /// <summary>
    /// Rules of a spin on the 5x4 board (cell = row * 5 + column). A line of LINES pays when its
    /// first three or more cells hold one fish (WILD stands for any): the line bet (bet / 40)
    /// times ICON_PAY[fish] times RUN_PAY[run - 3]. Winning cells are cleared and refilled in
    /// place from the refill list, and the board is scored again until nothing wins: each pass is
    /// a stage, and the getters give the current stage (Remove* moves on).
    /// Normal game: three or more sharks also start the lucky wheel, whose value (from the server,
    /// in order) pays that many bets, or starts the free game when it is LuckyWheel.FREE_GAME.
    /// Free game: a shark turns its 3x3 block WILD (BOOM and the coin stay), each coin gives one
    /// more free spin, and each spin's item turns cells WILD first: a torpedo every cell of its
    /// fish, a whirlpool two columns.
    /// </summary>
    public class CMissionList
    {
        public const int CELLS = 20;
        public const int COLS = 5;
        public const int ROWS = 4;
        static readonly int[] ICON_PAY = { 5, 5, 10, 10, 20, 30, 50 };
        static readonly int[] RUN_PAY = { 1, 2, 5 };
        static readonly List<int[]> LINES = MakeLines();

        // ---- server data ----
        public long m_lPlayerGold;
        public long m_lPlayerSilver;
        public long m_lGameWinScore;
        public List<int> norDate = new List<int>();
        public List<int> boomDate = new List<int>();
        public List<List<int>> freeDate = new List<List<int>>();
        public List<CFreeGame.FreeItem> m_FreeItem = new List<CFreeGame.FreeItem>();

        // ---- results ----
        public int m_iTotalGetScore = 0;
        public bool m_bLuckyWheel = false;
        public List<int> m_aryItemAniIndex = new List<int>();
        public List<List<int>> m_aryWaterItem = new List<List<int>>() { new List<int>(), new List<int>() };

        private List<int> m_aryLuckyWheelData = new List<int>();
        private int m_iLuckyWheelRead = 0;
        private List<int> m_aryLuckyWheel = new List<int>();
        private List<int> m_aryBoom = new List<int>();
        private int m_iBoomRead = 0;

        // ---- stages ----
        private List<List<int>> m_aryGrid = new List<List<int>>();
        private List<List<bool>> m_bAryAni = new List<List<bool>>();
        private List<List<bool>> m_aryLine = new List<List<bool>>();
        private List<int> m_aryMoney = new List<int>();
        private List<bool> m_aryIsLuckyWheel = new List<bool>();
        private List<List<bool>> m_aryIsPlayAniLuckyWheel = new List<List<bool>>();
        private List<int> m_aryLuckyWheelIndex = new List<int>();
        private List<bool> m_aryBShark = new List<bool>();
        private List<int> m_arySharkIndex = new List<int>();

        /// <summary>
        /// Layout after the opcode: gold (8 bytes), silver (8), the round's win (4), the 20 board
        /// cells, a 2-byte refill count and the refills, a wheel count and one byte a wheel value,
        /// then a free spin count and per free spin its 20 cells and its item (type, fish, two
        /// whirlpool columns).
        /// </summary>
        public void setGameData(byte[] data, long bet)
        {
            ByteArray bt = new ByteArray(data);
            bt.position = 1;
            m_lPlayerGold = bt.readLong(8);
            m_lPlayerSilver = bt.readLong(8);
            m_lGameWinScore = bt.readInt(4);
            norDate = ReadCells(bt, CELLS);
            boomDate = ReadCells(bt, bt.readInt(2));
            m_aryLuckyWheelData = ReadCells(bt, bt.readUnsignedByte());
            int free = bt.readUnsignedByte();
            freeDate = new List<List<int>>();
            m_FreeItem = new List<CFreeGame.FreeItem>();
            for (int i = 0; i < free; i++)
            {
                freeDate.Add(ReadCells(bt, CELLS));
                CFreeGame.FreeItem item = new CFreeGame.FreeItem();
                item.ItemType = bt.readUnsignedByte();
                item.iIcon = bt.readUnsignedByte();
                item.iWaterPool = new int[] { bt.readUnsignedByte(), bt.readUnsignedByte() };
                m_FreeItem.Add(item);
            }
        }

        /// <summary>
        /// Scores a normal-game board; bNew starts reading the refills and wheel values afresh.
        /// </summary>
        public void setGrid(List<int> grid, List<int> boom, long bet, bool bNew)
        {
            m_aryBoom = boom;
            if (bNew)
            {
                m_iBoomRead = 0;
                m_iLuckyWheelRead = 0;
                m_aryLuckyWheel = new List<int>();
            }
            Evaluate(grid, bet, false);
        }

        /// <summary>
        /// Scores a free-game board with its refills; bNew starts reading the refills afresh.
        /// The other two flags, passed by the free game's first scoring, change nothing here.
        /// </summary>
        public void setFreeGrid(List<int> grid, List<int> boom, long bet, bool bNew, bool bRescore = false, bool bShark = true)
        {
            m_aryBoom = boom;
            if (bNew)
                m_iBoomRead = 0;
            Evaluate(grid, bet, true);
        }

        /// <summary>
        /// Scores the current free-game board again after an item or a shark changed it, going on
        /// with the refills where they were (the flags change nothing here).
        /// </summary>
        public void setFreeGrid(List<int> grid, long bet, bool bNew = false, bool bRescore = true, bool bShark = false)
        {
            Evaluate(grid, bet, true);
        }

        public void setFreeItem(List<CFreeGame.FreeItem> items)
        {
            m_FreeItem = items;
        }

        public void RemoveFreeItem()
        {
            if (m_FreeItem.Count > 0)
                m_FreeItem.RemoveAt(0);
        }

        /// <summary>
        /// Works out which cells the current free spin's item turns WILD.
        /// </summary>
        public void FreeGameFort(List<int> grid)
        {
            m_aryItemAniIndex = new List<int>();
            m_aryWaterItem = new List<List<int>>() { new List<int>(), new List<int>() };
            if (m_FreeItem.Count == 0)
                return;
            CFreeGame.FreeItem item = m_FreeItem[0];
            for (int i = 0; i < CELLS; i++)
            {
                if (item.ItemType == 1)
                {
                    if (grid[i] == item.iIcon)
                        m_aryItemAniIndex.Add(i);
                }
                else
                {
                    for (int k = 0; k < 2; k++)
                    {
                        if (i % COLS != item.iWaterPool[k])
                            continue;
                        m_aryWaterItem[k].Add(i);
                        if (IsFish(grid[i]) && !m_aryItemAniIndex.Contains(i))
                            m_aryItemAniIndex.Add(i);
                    }
                }
            }
        }

        public void setGridIndex(int index, int icon)
        {
            getAryGrid()[index] = icon;
        }

        public List<int> getAryGrid()
        {
            return m_aryGrid[0];
        }

        public List<List<bool>> getbAryAni()
        {
            return m_bAryAni;
        }

        public List<bool> getLinePlay()
        {
            return m_aryLine[0];
        }

        public int getiMoney()
        {
            return m_aryMoney.Count > 0 ? m_aryMoney[0] : 0;
        }

        /// <summary>
        /// The money of every stage still to show.
        /// </summary>
        public List<int> getMoney()
        {
            return m_aryMoney;
        }

        public bool getIsLuckyWheel()
        {
            return m_aryIsLuckyWheel.Count > 0 && m_aryIsLuckyWheel[0];
        }

        public List<bool> getAryIsPlayAniLuckyWheel()
        {
            return m_aryIsPlayAniLuckyWheel[0];
        }

        public int getLuckyWheelIndex()
        {
            return m_aryLuckyWheelIndex.Count > 0 ? m_aryLuckyWheelIndex[0] : 0;
        }

        /// <summary>
        /// Every wheel value this spin used.
        /// </summary>
        public List<int> getAryLuckyWheel()
        {
            return m_aryLuckyWheel;
        }

        public bool getBShark()
        {
            return m_aryBShark.Count > 0 && m_aryBShark[0];
        }

        public int getSharkCount()
        {
            return m_aryBShark.Count;
        }

        public int getSharkIndex()
        {
            return m_arySharkIndex.Count > 0 ? m_arySharkIndex[0] : -1;
        }

        /// <summary>
        /// The shark's 3x3 block, itself included.
        /// </summary>
        public List<int> getSharkAttack(int index)
        {
            List<int> ret = new List<int>();
            int row = index / COLS, col = index % COLS;
            for (int r = row - 1; r <= row + 1; r++)
                for (int c = col - 1; c <= col + 1; c++)
                    if (r >= 0 && r < ROWS && c >= 0 && c < COLS)
                        ret.Add(r * COLS + c);
            return ret;
        }

        public bool getBFreeAni()
        {
            return getFreeGridAni().Count > 0;
        }

        /// <summary>
        /// Cells of the current board holding a coin (an extra free spin).
        /// </summary>
        public List<int> getFreeGridAni()
        {
            List<int> ret = new List<int>();
            List<int> grid = getAryGrid();
            for (int i = 0; i < CELLS; i++)
                if (grid[i] == (int)SLOT_ICON.INDO)
                    ret.Add(i);
            return ret;
        }

        public void RemoveGrid() { RemoveKeepLast(m_aryGrid); }
        public void RemoveAni() { RemoveKeepLast(m_bAryAni); }
        public void RemoveLine() { RemoveKeepLast(m_aryLine); }
        public void RemoveAryIsPlayAniLuckyWheel() { RemoveKeepLast(m_aryIsPlayAniLuckyWheel); }
        public void RemoveMoney() { RemoveFirst(m_aryMoney); }
        public void RemoveIsLuckyWheel() { RemoveFirst(m_aryIsLuckyWheel); }
        public void RemoveLuckyWheelIndex() { RemoveFirst(m_aryLuckyWheelIndex); }
        public void RemovebShark() { RemoveFirst(m_aryBShark); }
        public void RemoveSharkIndex() { RemoveFirst(m_arySharkIndex); }

        private void Evaluate(List<int> start, long bet, bool bFree)
        {
            m_aryGrid = new List<List<int>>();
            m_bAryAni = new List<List<bool>>();
            m_aryLine = new List<List<bool>>();
            m_aryMoney = new List<int>();
            m_aryIsLuckyWheel = new List<bool>();
            m_aryIsPlayAniLuckyWheel = new List<List<bool>>();
            m_aryLuckyWheelIndex = new List<int>();
            m_aryBShark = new List<bool>();
            m_arySharkIndex = new List<int>();
            m_iTotalGetScore = 0;
            List<int> grid = new List<int>(start);
            while (true)
            {
                m_aryGrid.Add(grid);
                List<bool> clear = new List<bool>(new bool[CELLS]);
                List<bool> lines = new List<bool>(new bool[LINES.Count]);
                List<bool> wheel = new List<bool>(new bool[CELLS]);
                int money = ScoreLines(grid, bet, clear, lines);
                int shark = grid.IndexOf((int)SLOT_ICON.LUCKY_WHEEL);
                bool more = money > 0;
                if (bFree)
                {
                    m_aryBShark.Add(shark >= 0);
                    m_arySharkIndex.Add(shark);
                    for (int i = 0; i < CELLS; i++)
                    {
                        if (grid[i] == (int)SLOT_ICON.INDO)
                        {
                            clear[i] = true;
                            more = true;
                        }
                    }
                }
                else
                {
                    int sharks = 0;
                    for (int i = 0; i < CELLS; i++)
                        if (grid[i] == (int)SLOT_ICON.LUCKY_WHEEL)
                            sharks++;
                    bool bWheel = sharks >= 3;
                    m_aryIsLuckyWheel.Add(bWheel);
                    if (bWheel)
                    {
                        int value = m_iLuckyWheelRead < m_aryLuckyWheelData.Count ? m_aryLuckyWheelData[m_iLuckyWheelRead++] : 1;
                        m_aryLuckyWheel.Add(value);
                        m_aryLuckyWheelIndex.Add(value);
                        if (value != LuckyWheel.FREE_GAME)
                            money += value * (int)bet;
                        m_bLuckyWheel = true;
                        for (int i = 0; i < CELLS; i++)
                            wheel[i] = grid[i] == (int)SLOT_ICON.LUCKY_WHEEL;
                        more = true;
                    }
                }
                m_bAryAni.Add(clear);
                m_aryLine.Add(lines);
                m_aryIsPlayAniLuckyWheel.Add(wheel);
                m_aryMoney.Add(money);
                m_iTotalGetScore += money;
                int need = 0;
                for (int i = 0; i < CELLS; i++)
                    if (clear[i] || wheel[i])
                        need++;
                // The cascade ends when nothing is cleared, or when the refills run out.
                if (!more || m_aryBoom.Count - m_iBoomRead < need)
                    break;
                List<int> next = new List<int>(grid);
                for (int i = 0; i < CELLS; i++)
                {
                    if (clear[i] || wheel[i])
                        next[i] = m_aryBoom[m_iBoomRead++];
                }
                grid = next;
            }
        }

        private static int ScoreLines(List<int> grid, long bet, List<bool> clear, List<bool> lines)
        {
            long money = 0;
            for (int l = 0; l < LINES.Count; l++)
            {
                int[] rows = LINES[l];
                int icon = -1;
                int run = 0;
                for (; run < COLS; run++)
                {
                    int cell = grid[rows[run] * COLS + run];
                    if (cell == (int)SLOT_ICON.WILD)
                        continue;
                    if (!IsFish(cell) || (icon != -1 && cell != icon))
                        break;
                    icon = cell;
                }
                if (run < 3 || icon == -1)
                    continue;
                money += bet * ICON_PAY[icon] * RUN_PAY[run - 3] / LINES.Count;
                lines[l] = true;
                for (int c = 0; c < run; c++)
                    clear[rows[c] * COLS + c] = true;
            }
            return (int)money;
        }

        private static bool IsFish(int icon)
        {
            return icon >= 0 && icon < (int)SLOT_ICON.WILD;
        }

        /// <summary>
        /// The 40 lines: of all row paths across the five columns that move at most one row a
        /// column, the straightest (fewest row changes, then by rows from the top).
        /// </summary>
        private static List<int[]> MakeLines()
        {
            List<int[]> all = new List<int[]>();
            for (int code = 0; code < 1024; code++)
            {
                int[] rows = new int[COLS];
                bool ok = true;
                for (int c = 0; c < COLS; c++)
                {
                    rows[c] = (code >> (2 * (COLS - 1 - c))) & 3;
                    if (c > 0 && System.Math.Abs(rows[c] - rows[c - 1]) > 1)
                        ok = false;
                }
                if (ok)
                    all.Add(rows);
            }
            all.Sort((a, b) =>
            {
                int ca = Changes(a), cb = Changes(b);
                if (ca != cb)
                    return ca.CompareTo(cb);
                for (int c = 0; c < COLS; c++)
                    if (a[c] != b[c])
                        return a[c].CompareTo(b[c]);
                return 0;
            });
            return all.GetRange(0, 40);
        }

        private static int Changes(int[] rows)
        {
            int n = 0;
            for (int c = 1; c < rows.Length; c++)
                if (rows[c] != rows[c - 1])
                    n++;
            return n;
        }

        private static List<int> ReadCells(ByteArray bt, int count)
        {
            List<int> ret = new List<int>();
            for (int i = 0; i < count; i++)
                ret.Add(bt.readUnsignedByte());
            return ret;
        }

        private static void RemoveKeepLast<T>(List<T> list)
        {
            if (list.Count > 1)
                list.RemoveAt(0);
        }

        private static void RemoveFirst<T>(List<T> list)
        {
            if (list.Count > 0)
                list.RemoveAt(0);
        }
    }
}

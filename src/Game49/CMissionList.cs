using System.Collections.Generic;

namespace Game49
{
    /// <summary>
    /// Win rule of one spin grid. The server grid is 28 bytes: cells 6..21 are the 4x4 board
    /// (row by row), the rest its frame. A row pays when its first three or four icons match:
    /// bet * (icon + 1) * (run - 2) / 10. Three FREE_ICON on the board give free spins, three
    /// BONUS_ICON the stone bonus.
    /// </summary>
    public class CMissionList
    {
        public const int FREE_ICON = 8;
        public const int BONUS_ICON = 9;

        public long m_NormalWinMoney = 0;
        public bool m_bFree = false;
        public bool m_bBonus = false;

        /// <summary>
        /// board is the 16 board cells; null takes them from cells 6..21 of grid. bFree marks a
        /// free spin, which cannot win another bonus.
        /// </summary>
        public void setGridIndex(List<int> grid, long bet, bool bFree, List<int> board)
        {
            if (board == null)
                board = grid.GetRange(6, 16);
            m_NormalWinMoney = 0;
            int free = 0, bonus = 0;
            for (int i = 0; i < board.Count; i++)
            {
                if (board[i] == FREE_ICON)
                    free++;
                else if (board[i] == BONUS_ICON)
                    bonus++;
            }
            m_bFree = free >= 3;
            m_bBonus = !bFree && bonus >= 3;
            for (int row = 0; row < 4; row++)
            {
                int icon = board[row * 4];
                if (icon == FREE_ICON || icon == BONUS_ICON)
                    continue;
                int run = 1;
                while (run < 4 && board[row * 4 + run] == icon)
                    run++;
                if (run >= 3)
                    m_NormalWinMoney += bet * (icon + 1) * (run - 2) / 10;
            }
        }
    }
}

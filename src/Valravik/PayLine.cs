using System.Collections.Generic;

namespace Valravik
{
    /// <summary>
    /// One winning group on the board: TotalNumber cells of candy Type (wilds included), joined
    /// side by side. Cells holds their board indices (column * rows + row).
    /// </summary>
    public class PayLine
    {
        public int Type;
        public int TotalNumber;
        public List<int> Cells = new List<int>();
    }

    /// <summary>
    /// What a group pays, by candy and size: getPay gives the bet times the table value / 100.
    /// </summary>
    public class PayTable
    {
        private Dictionary<int, int> m_Pay = new Dictionary<int, int>();

        public void setPay(int type, int count, int pay)
        {
            m_Pay[type * 1000 + count] = pay;
        }

        public int getPay(long bet, int type, int count)
        {
            int pay;
            if (!m_Pay.TryGetValue(type * 1000 + count, out pay))
                return 0;
            return (int)(bet * pay / 100);
        }
    }

    /// <summary>
    /// Finds the winning groups of a board given as columns (top first): MIN_GROUP or more cells
    /// of one candy joined up, down, left or right; a WILD joins any candy's group, a BONUS none.
    /// getBonusResult counts only the first typeCount candies, the bonus board's kinds.
    /// </summary>
    public class PayLineCalculator
    {
        public const int MIN_GROUP = 4;

        private int m_iCols;
        private int m_iRows;
        private int m_iTypeCount;

        /// <summary>
        /// cols and rows of the board and typeCount candy kinds on it; maxLine, the longest group
        /// the caller's pay tables list, is not needed to find the groups.
        /// </summary>
        public PayLineCalculator(int cols, int rows, int typeCount, int maxLine)
        {
            m_iCols = cols;
            m_iRows = rows;
            m_iTypeCount = typeCount;
        }

        public List<PayLine> getResult(List<List<int>> board)
        {
            return Find(board, m_iTypeCount);
        }

        public List<PayLine> getBonusResult(List<List<int>> board, int typeCount)
        {
            return Find(board, typeCount);
        }

        private List<PayLine> Find(List<List<int>> board, int typeCount)
        {
            List<PayLine> result = new List<PayLine>();
            for (int type = 0; type < typeCount; type++)
            {
                bool[] seen = new bool[m_iCols * m_iRows];
                for (int start = 0; start < seen.Length; start++)
                {
                    if (seen[start] || board[start / m_iRows][start % m_iRows] != type)
                        continue;
                    PayLine line = new PayLine();
                    line.Type = type;
                    Stack<int> open = new Stack<int>();
                    open.Push(start);
                    seen[start] = true;
                    while (open.Count > 0)
                    {
                        int cell = open.Pop();
                        line.Cells.Add(cell);
                        int col = cell / m_iRows, row = cell % m_iRows;
                        int[,] next = { { col - 1, row }, { col + 1, row }, { col, row - 1 }, { col, row + 1 } };
                        for (int k = 0; k < 4; k++)
                        {
                            int c = next[k, 0], r = next[k, 1];
                            if (c < 0 || c >= m_iCols || r < 0 || r >= m_iRows)
                                continue;
                            int n = c * m_iRows + r;
                            int v = board[c][r];
                            if (!seen[n] && (v == type || v == CandyIndex.WILD))
                            {
                                seen[n] = true;
                                open.Push(n);
                            }
                        }
                    }
                    // Wilds may join several groups, so they are left free for the next group.
                    for (int i = 0; i < line.Cells.Count; i++)
                        if (board[line.Cells[i] / m_iRows][line.Cells[i] % m_iRows] == CandyIndex.WILD)
                            seen[line.Cells[i]] = false;
                    line.Cells.Sort();
                    line.TotalNumber = line.Cells.Count;
                    if (line.TotalNumber >= MIN_GROUP)
                        result.Add(line);
                }
            }
            return result;
        }
    }
}

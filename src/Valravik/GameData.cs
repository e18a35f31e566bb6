using UnityEngine;
using System.Collections.Generic;

namespace Valravik
{
    /// <summary>
    /// The rules and data of a spin. The board is 5 columns of 5 candies (top first; cell =
    /// column * 5 + row). Groups of PayLineCalculator pay from PAY / BONUS_PAY (count times the
    /// candy's factor, in hundredths of the bet); all groups of a stage are shown and scored
    /// together, then cleared, the candies above fall and the server's refills drop in from the
    /// top of each column (left column first), and the board is scored again. Three BONUS
    /// candies left on the last board start the bonus, played in rounds sent with the spin:
    /// each round has its bubbles (candy kinds to clear, in order), its board and refills. When
    /// the current bubble's kind is cleared (m_bClean), every candy of that kind is cleared too.
    /// </summary>
    public class GameData : MonoBehaviour
    {
        public delegate void FUNDEF_Data(int index);

        public enum TestState
        {
            testNormalData,
            testNoWin,
            TestFillNewData,
            TestFillEmptyData,
            TestBonusData,
            TestBonusNoWin,
            TestBonusFillEmptyData,
        }

        public const int COLS = 5;
        public const int ROWS = 5;
        public const int CELLS = COLS * ROWS;
        static readonly int[] PAY = { 6, 10, 20, 40, 80, 160 };
        static readonly int[] BONUS_PAY = { 20, 30, 50, 80, 120, 200 };

        /// <summary>
        /// Raised with 1 when a spin's data is ready, 2 when a bonus round's is.
        /// </summary>
        public event FUNDEF_Data m_funData;

        [HideInInspector]
        public long m_iFinalScore;
        [HideInInspector]
        public long m_iCurrentWin;
        [HideInInspector]
        public bool m_bClean = false;
        /// <summary>
        /// Per column, the rows the stage's groups clear.
        /// </summary>
        [HideInInspector]
        public List<List<int>> allPayLine = new List<List<int>>();
        [HideInInspector]
        public List<int> m_vBoom = new List<int>();
        [HideInInspector]
        public List<List<int>> bonusAllPayLine = new List<List<int>>();
        [HideInInspector]
        public List<int> m_vBonusBoom = new List<int>();

        private class BonusRound
        {
            public List<int> bubbles = new List<int>();
            public List<int> board = new List<int>();
            public List<int> refills = new List<int>();
        }

        private PayLineCalculator m_Calculator = new PayLineCalculator(COLS, ROWS, CandyIndex.WILD, 7);
        private PayTable m_PayTable = MakeTable(PAY);
        private PayTable m_BonusPayTable = MakeTable(BONUS_PAY);

        private List<List<int>> m_Board = NewBoard();
        private List<int> m_Refills = new List<int>();
        private int m_iRefill;
        private List<PayLine> m_Lines = new List<PayLine>();
        private bool m_bLineDone;
        private long m_iBet;
        private bool m_bMainPlaying;

        private List<BonusRound> m_Rounds = new List<BonusRound>();
        private int m_iRound = -1;
        private List<List<int>> m_BonusBoard = NewBoard();
        private int m_iBonusRefill;
        private List<PayLine> m_BonusLines = new List<PayLine>();
        private bool m_bBonusLineDone;
        private int m_iBubble;

        public void Init()
        {
            ClearListData();
            m_Rounds.Clear();
            m_iRound = -1;
        }

        /// <summary>
        /// Layout after the opcode: the 8-byte balance after the spin, the 8-byte win, the 25
        /// cells (column by column, top first), a 2-byte refill count and the refills, then a
        /// bonus round count and per round a bubble count, the bubbles' candies, its 25 cells, a
        /// 2-byte refill count and its refills.
        /// </summary>
        public void produceGameData(byte[] data, long bet)
        {
            ByteArray bt = new ByteArray(data);
            bt.position = 1;
            m_iFinalScore = bt.readLong(8);
            m_iCurrentWin = bt.readLong(8);
            List<int> board = Read(bt, CELLS);
            List<int> refills = Read(bt, bt.readInt(2));
            List<BonusRound> rounds = new List<BonusRound>();
            int count = bt.readUnsignedByte();
            for (int i = 0; i < count; i++)
            {
                BonusRound round = new BonusRound();
                round.bubbles = Read(bt, bt.readUnsignedByte());
                round.board = Read(bt, CELLS);
                round.refills = Read(bt, bt.readInt(2));
                rounds.Add(round);
            }
            StartSpin(board, refills, rounds, bet);
        }

        public List<List<int>> SlotPanelResult()
        {
            return m_Board;
        }

        public List<PayLine> PayLineList()
        {
            return m_Lines;
        }

        public bool HasMorePayline()
        {
            return m_Lines.Count > 0 && !m_bLineDone;
        }

        public int getCurrentPaylineScore()
        {
            return Score(m_Lines, m_PayTable);
        }

        public void setNextPayline()
        {
            m_bLineDone = true;
        }

        /// <summary>
        /// Clears the stage's groups and drops in the refills.
        /// </summary>
        public void produceNewSlotPanel(long bet)
        {
            m_iRefill = Cascade(m_Board, Cells(m_Lines), m_Refills, m_iRefill);
            SetLines();
        }

        public bool IsBonusCondition()
        {
            int count = 0;
            for (int c = 0; c < COLS; c++)
                for (int r = 0; r < ROWS; r++)
                    if (m_Board[c][r] == CandyIndex.BONUS)
                        count++;
            return count >= 3;
        }

        /// <summary>
        /// Ends the spin: its stages and groups are dropped.
        /// </summary>
        public void ClearListData()
        {
            m_Lines = new List<PayLine>();
            m_BonusLines = new List<PayLine>();
            allPayLine = Groups(m_Lines);
            m_vBoom = new List<int>();
            bonusAllPayLine = Groups(m_BonusLines);
            m_vBonusBoom = new List<int>();
            m_bMainPlaying = false;
        }

        /// <summary>
        /// Moves on to the spin's next bonus round.
        /// </summary>
        public void rxBonus(long bet)
        {
            m_iBet = bet;
            if (m_iRound < m_Rounds.Count - 1)
                m_iRound++;
            if (m_funData != null)
                m_funData(2);
        }

        /// <summary>
        /// Puts the current round's board back up.
        /// </summary>
        public void initBonusCandy()
        {
            BonusRound round = CurrentRound();
            ToBoard(round.board, m_BonusBoard);
            m_iBonusRefill = 0;
            m_bClean = false;
            SetBonusLines();
        }

        /// <summary>
        /// Starts the bubbles over.
        /// </summary>
        public void SetAllTypeCount()
        {
            m_iBubble = 0;
        }

        public void SetAllSeatData()
        {
            initBonusCandy();
        }

        public List<int> getBonusIndexAry()
        {
            return CurrentRound().bubbles;
        }

        /// <summary>
        /// The candy of the bubble to clear now.
        /// </summary>
        public int getBonusIndexFirst()
        {
            List<int> bubbles = CurrentRound().bubbles;
            if (bubbles.Count == 0)
                return -1;
            return bubbles[Mathf.Min(m_iBubble, bubbles.Count - 1)];
        }

        /// <summary>
        /// How many candies of a kind the stage's groups clear.
        /// </summary>
        public int getBonuslineTypeList(int type)
        {
            int count = 0;
            for (int i = 0; i < m_BonusLines.Count; i++)
                for (int k = 0; k < m_BonusLines[i].Cells.Count; k++)
                    if (At(m_BonusBoard, m_BonusLines[i].Cells[k]) == type)
                        count++;
            return count;
        }

        public List<List<int>> BonusPanelResult()
        {
            return m_BonusBoard;
        }

        public List<PayLine> BonusLineList()
        {
            return m_BonusLines;
        }

        public bool BonusHasMorePayline()
        {
            return m_BonusLines.Count > 0 && !m_bBonusLineDone;
        }

        public int getCurrentBonuslineScore()
        {
            return Score(m_BonusLines, m_BonusPayTable);
        }

        public void setBonusNextPayline()
        {
            m_bBonusLineDone = true;
        }

        /// <summary>
        /// Every cell holding the current bubble's candy.
        /// </summary>
        public List<int> getComboAry()
        {
            List<int> cells = new List<int>();
            int type = getBonusIndexFirst();
            for (int i = 0; i < CELLS; i++)
                if (At(m_BonusBoard, i) == type)
                    cells.Add(i);
            return cells;
        }

        /// <summary>
        /// Clears the stage's groups (and, after a bubble is cleared, every candy of its kind,
        /// moving on to the next bubble) and drops in the round's refills.
        /// </summary>
        public void produceBonusNewSlotPanel(long bet)
        {
            List<int> cells = Cells(m_BonusLines);
            if (m_bClean)
            {
                List<int> combo = getComboAry();
                for (int i = 0; i < combo.Count; i++)
                    if (!cells.Contains(combo[i]))
                        cells.Add(combo[i]);
                m_iBubble++;
                m_bClean = false;
            }
            m_iBonusRefill = Cascade(m_BonusBoard, cells, CurrentRound().refills, m_iBonusRefill);
            SetBonusLines();
        }

        /// <summary>
        /// True when the whole bonus board shows one candy.
        /// </summary>
        public bool getBonusAllStaus()
        {
            int first = m_BonusBoard[0][0];
            for (int i = 1; i < CELLS; i++)
                if (At(m_BonusBoard, i) != first)
                    return false;
            return true;
        }

        /// <summary>
        /// Offline play: the data is made here instead of by the server.
        /// </summary>
        public void ProduceTestData(TestState state, long bet)
        {
            switch (state)
            {
                case TestState.testNormalData:
                case TestState.TestFillNewData:
                    StartSpin(RandomCells(CELLS), RandomCells(CELLS * 2), new List<BonusRound>(), bet);
                    break;
                case TestState.testNoWin:
                    StartSpin(NoGroupCells(), RandomCells(CELLS * 2), new List<BonusRound>(), bet);
                    break;
                case TestState.TestFillEmptyData:
                    m_Refills.AddRange(RandomCells(CELLS));
                    produceNewSlotPanel(bet);
                    break;
                case TestState.TestBonusData:
                case TestState.TestBonusNoWin:
                    BonusRound round = new BonusRound();
                    round.bubbles = RandomCells(6);
                    round.board = state == TestState.TestBonusNoWin ? NoGroupCells() : RandomCells(CELLS);
                    round.refills = RandomCells(CELLS * 4);
                    if (!m_bMainPlaying)
                    {
                        // A spin that starts the bonus: no groups, three bonus candies.
                        List<int> board = NoGroupCells();
                        board[2] = board[12] = board[22] = CandyIndex.BONUS;
                        StartSpin(board, RandomCells(CELLS), new List<BonusRound>() { round }, bet);
                    }
                    else
                    {
                        m_Rounds.Add(round);
                        rxBonus(bet);
                    }
                    break;
                case TestState.TestBonusFillEmptyData:
                    CurrentRound().refills.AddRange(RandomCells(CELLS));
                    produceBonusNewSlotPanel(bet);
                    break;
            }
        }

        private void StartSpin(List<int> board, List<int> refills, List<BonusRound> rounds, long bet)
        {
            m_iBet = bet;
            ToBoard(board, m_Board);
            m_Refills = refills;
            m_iRefill = 0;
            m_Rounds = rounds;
            m_iRound = -1;
            m_bMainPlaying = true;
            SetLines();
            if (m_funData != null)
                m_funData(1);
        }

        private BonusRound CurrentRound()
        {
            if (m_iRound < 0 || m_iRound >= m_Rounds.Count)
                return new BonusRound() { board = new List<int>(new int[CELLS]) };
            return m_Rounds[m_iRound];
        }

        private void SetLines()
        {
            m_Lines = m_Calculator.getResult(m_Board);
            m_bLineDone = false;
            allPayLine = Groups(m_Lines);
            m_vBoom = new List<int>(new int[CELLS]);
            foreach (int cell in Cells(m_Lines))
                m_vBoom[cell] = 1;
        }

        private void SetBonusLines()
        {
            m_BonusLines = m_Calculator.getBonusResult(m_BonusBoard, CandyIndex.WILD);
            m_bBonusLineDone = false;
            bonusAllPayLine = Groups(m_BonusLines);
            m_vBonusBoom = new List<int>(new int[CELLS]);
            foreach (int cell in Cells(m_BonusLines))
                m_vBonusBoom[cell] = 1;
        }

        private int Score(List<PayLine> lines, PayTable table)
        {
            int score = 0;
            for (int i = 0; i < lines.Count; i++)
                score += table.getPay(m_iBet, lines[i].Type, lines[i].TotalNumber);
            return score;
        }

        /// <summary>
        /// Removes the cells, lets each column's candies fall and fills the top from refills
        /// (read from index read on); returns where the reading stopped. A missing refill is 0.
        /// </summary>
        private static int Cascade(List<List<int>> board, List<int> cells, List<int> refills, int read)
        {
            for (int c = 0; c < COLS; c++)
            {
                List<int> keep = new List<int>();
                for (int r = 0; r < ROWS; r++)
                    if (!cells.Contains(c * ROWS + r))
                        keep.Add(board[c][r]);
                List<int> column = new List<int>();
                for (int k = keep.Count; k < ROWS; k++)
                    column.Add(read < refills.Count ? refills[read++] : 0);
                column.AddRange(keep);
                board[c] = column;
            }
            return read;
        }

        /// <summary>
        /// The cleared rows of each column (sorted), as the panels clear them.
        /// </summary>
        private static List<List<int>> Groups(List<PayLine> lines)
        {
            List<List<int>> columns = new List<List<int>>();
            for (int c = 0; c < COLS; c++)
                columns.Add(new List<int>());
            List<int> cells = Cells(lines);
            for (int i = 0; i < cells.Count; i++)
                columns[cells[i] / ROWS].Add(cells[i] % ROWS);
            for (int c = 0; c < COLS; c++)
                columns[c].Sort();
            return columns;
        }

        private static List<int> Cells(List<PayLine> lines)
        {
            List<int> cells = new List<int>();
            for (int i = 0; i < lines.Count; i++)
                for (int k = 0; k < lines[i].Cells.Count; k++)
                    if (!cells.Contains(lines[i].Cells[k]))
                        cells.Add(lines[i].Cells[k]);
            return cells;
        }

        private static int At(List<List<int>> board, int cell)
        {
            return board[cell / ROWS][cell % ROWS];
        }

        private static void ToBoard(List<int> cells, List<List<int>> board)
        {
            for (int c = 0; c < COLS; c++)
                board[c] = cells.GetRange(c * ROWS, ROWS);
        }

        private static List<List<int>> NewBoard()
        {
            List<List<int>> board = new List<List<int>>();
            for (int c = 0; c < COLS; c++)
                board.Add(new List<int>(new int[ROWS]));
            return board;
        }

        private static List<int> Read(ByteArray bt, int count)
        {
            List<int> cells = new List<int>();
            for (int i = 0; i < count; i++)
                cells.Add(bt.readUnsignedByte());
            return cells;
        }

        private static List<int> RandomCells(int count)
        {
            List<int> cells = new List<int>();
            for (int i = 0; i < count; i++)
                cells.Add(Random.Range(0, CandyIndex.WILD));
            return cells;
        }

        /// <summary>
        /// A board where no two neighbours match.
        /// </summary>
        private static List<int> NoGroupCells()
        {
            List<int> cells = new List<int>();
            for (int c = 0; c < COLS; c++)
                for (int r = 0; r < ROWS; r++)
                    cells.Add((c + 2 * r) % CandyIndex.WILD);
            return cells;
        }

        private static PayTable MakeTable(int[] factor)
        {
            PayTable table = new PayTable();
            for (int type = 0; type < factor.Length; type++)
                for (int count = PayLineCalculator.MIN_GROUP; count <= CELLS; count++)
                    table.setPay(type, count, count * factor[type]);
            return table;
        }
    }
}

using System.Collections.Generic;
using UnityEngine;

namespace Game54
{
    /// <summary>
    /// Turns game 54's result packet into what GameMain, SlotMgr and BonusMgr show. Layout, as
    /// CreateDATA builds it: [20, player money(4), win(4), base board, (255, free boards...),
    /// (254, bonus bytes...)], big-endian. A board is nibble-packed (high nibble first, a round padded
    /// with 0xF to a whole byte): the base board is six reels of [count, symbols...], a reel of
    /// count 1 carrying only its wild multiplier (0-6); a free board is six reels of seven symbols.
    /// Reels are handed on as [count, symbols...], the wild bar as [1, 10, multiplier]. Symbols 0-9
    /// pay by ways from the leftmost reel (10 is wild, 11 free, 12 bonus); the win lines are worked
    /// out here, as the packet carries none. The bonus bytes begin with the first bonus round's
    /// [state, cells...]; the later bonus records are not parsed (see the getters).
    /// </summary>
    public class GameData : MonoBehaviour
    {
        public delegate void CallBack();
        public CallBack m_CallBack = null;

        private long m_PlayerMoney;
        private int m_GameScore;
        private long m_BetUnit;
        private List<List<List<int>>> m_Rounds = new List<List<List<int>>>();
        private List<List<List<int>>> m_WinData = new List<List<List<int>>>();
        private List<List<int>> m_FreeIcons = new List<List<int>>();
        private List<int> m_BonusIcons = new List<int>();
        private List<List<List<int>>> m_BonusGrids = new List<List<List<int>>>();

        private static readonly int[,] PayTable = {
            // reels:      2,  3,  4,  5,   6
            /* 0 */ {      3,  6, 16, 50, 100 },
            /* 1 */ {      0,  3,  8, 25,  50 },
            /* 2 */ {      0,  2,  6, 20,  40 },
            /* 3 */ {      0,  2,  5, 15,  30 },
            /* 4 */ {      0,  2,  4, 10,  25 },
            /* 5 */ {      0,  2,  4, 10,  20 },
            /* 6 */ {      0,  1,  3,  8,  15 },
            /* 7 */ {      0,  1,  3,  6,  13 },
            /* 8 */ {      0,  1,  2,  5,  10 },
            /* 9 */ {      0,  1,  2,  4,   8 },
        };

        public void ReceiveAllGameData(byte[] _data, long _totalBet)
        {
            m_BetUnit = _totalBet / 100;
            m_Rounds.Clear();
            m_WinData.Clear();
            m_FreeIcons.Clear();
            m_BonusIcons.Clear();
            m_BonusGrids.Clear();

            ByteArray ba = new ByteArray(_data);
            ba.position = 1;
            m_PlayerMoney = ByteArray.readLong(ba, 4);
            m_GameScore = ByteArray.readInt(ba, 4);

            int pos = 9;
            bool free = false;
            while (pos < _data.Length && _data[pos] != 254)
            {
                if (_data[pos] == 255)
                {
                    free = true;
                    pos++;
                    continue;
                }
                List<List<int>> board = new List<List<int>>();
                int nibble = 0;
                for (int reel = 0; reel < 6; reel++)
                {
                    int count = free ? 7 : readNibble(_data, pos, nibble++);
                    List<int> bar = new List<int>();
                    bar.Add(count);
                    if (count == 1)
                    {
                        bar.Add(10);
                        bar.Add(readNibble(_data, pos, nibble++));
                    }
                    else
                    {
                        for (int i = 0; i < count; i++)
                            bar.Add(readNibble(_data, pos, nibble++));
                    }
                    board.Add(bar);
                }
                pos += (nibble + 1) / 2;
                addRound(board);
            }
            if (pos < _data.Length && _data[pos] == 254 && pos + 1 < _data.Length)
            {
                int state = _data[pos + 1];
                List<List<int>> grid = new List<List<int>>();
                int cell = pos + 2;
                for (int bar = 0; bar < barCount(state); bar++)
                {
                    List<int> cells = new List<int>();
                    for (int i = 0; i < barIcons(state, bar) && cell < _data.Length; i++)
                        cells.Add(_data[cell++]);
                    grid.Add(cells);
                }
                m_BonusGrids.Add(grid);
            }

            if (m_CallBack != null)
                m_CallBack();
        }

        static int readNibble(byte[] data, int pos, int nibble)
        {
            byte b = data[pos + nibble / 2];
            return nibble % 2 == 0 ? b >> 4 : b & 0x0F;
        }

        static int barCount(int state)
        {
            return state == 0 ? 5 : state == 2 ? 7 : 6;
        }

        static int barIcons(int state, int bar)
        {
            int last = barCount(state) - 1;
            int fromEdge = Mathf.Min(bar, last - bar);
            return fromEdge == 0 ? 6 : fromEdge == 1 ? 4 : 2;
        }

        void addRound(List<List<int>> board)
        {
            bool first = m_Rounds.Count == 0;
            m_Rounds.Add(board);
            m_WinData.Add(CalcWays(board, m_BetUnit));

            List<int> freeIcons = new List<int>();
            List<int> bonusIcons = new List<int>();
            for (int reel = 0; reel < board.Count; reel++)
            {
                for (int i = 1; i <= board[reel][0]; i++)
                {
                    if (board[reel][i] == 11) { freeIcons.Add(board[reel][0]); freeIcons.Add(reel); freeIcons.Add(i - 1); }
                    if (board[reel][i] == 12) { bonusIcons.Add(board[reel][0]); bonusIcons.Add(reel); bonusIcons.Add(i - 1); }
                }
            }
            int found = freeIcons.Count / 3;
            int added = first ? (found < 3 ? 0 : Mathf.Min(found, 6)) : found;
            freeIcons.Insert(0, added);
            m_FreeIcons.Add(added > 0 ? freeIcons : new List<int>());
            if (first && bonusIcons.Count == 9)
                m_BonusIcons.AddRange(bonusIcons);
        }

        static int LineMoney(int symbol, int reels, long betUnit)
        {
            if (reels < 2) return 0;
            return (int)(PayTable[symbol, Mathf.Min(reels, 6) - 2] * betUnit);
        }

        /// <summary>
        /// Ways wins of one board: each line is [symbol, reels, money, multiplier, then per reel
        /// (reel size, matches, 1-based positions...)]. Wilds (10) stand in from the second reel on;
        /// a wild bar multiplies by its multiplier + 1, other reels by their matches. Symbol 0 pays
        /// from 2 reels, the others from 3. A wild bar on the first reel leads lines of the first
        /// plain symbol after up to five leading wild reels.
        /// </summary>
        public static List<List<int>> CalcWays(List<List<int>> board, long betUnit)
        {
            List<List<int>> result = new List<List<int>>();
            if (board[0][0] == 1)
            {
                int wildReels = 0;
                while (wildReels < board.Count && board[wildReels].IndexOf(10, 1) > 0)
                    wildReels++;
                wildReels = Mathf.Min(wildReels, 5);
                for (int p = 1; p <= wildReels && p < board.Count; p++)
                {
                    List<int> symbols = new List<int>();
                    for (int j = 1; j <= board[p][0]; j++)
                        if (board[p][j] < 10 && !symbols.Contains(board[p][j])) symbols.Add(board[p][j]);
                    foreach (int s in symbols)
                        addLine(result, board, s, p, betUnit);
                }
            }
            else
            {
                List<int> symbols = new List<int>();
                for (int j = 1; j <= board[0][0]; j++)
                    if (board[0][j] < 10 && !symbols.Contains(board[0][j])) symbols.Add(board[0][j]);
                foreach (int s in symbols)
                    addLine(result, board, s, 0, betUnit);
            }
            return result;
        }

        /// <summary>Reels before lead match only wilds; reel lead matches only the symbol.</summary>
        static void addLine(List<List<int>> result, List<List<int>> board, int symbol, int lead, long betUnit)
        {
            List<int> line = new List<int>();
            int multiple = 1;
            int reels = 0;
            for (int i = 0; i < board.Count; i++)
            {
                List<int> bar = board[i];
                List<int> pos = new List<int>();
                int factor = 0;
                for (int j = 1; j <= bar[0]; j++)
                {
                    int v = bar[j];
                    bool match = i < lead ? v == 10 : v == symbol || (i != lead && v == 10);
                    if (!match) continue;
                    pos.Add(j);
                    factor = bar[0] == 1 ? bar[j + 1] + 1 : factor + 1;
                }
                if (pos.Count == 0) break;
                line.Add(bar[0]);
                line.Add(pos.Count);
                line.AddRange(pos);
                multiple *= factor;
                reels++;
            }
            if (reels < 2 || (symbol != 0 && reels < 3)) return;
            int money = multiple * LineMoney(symbol, reels, betUnit);
            line.InsertRange(0, new int[] { symbol, reels, money, multiple });
            result.Add(line);
        }

        public List<List<int>> TransInitSlotData(List<int> _icons)
        {
            List<List<int>> bars = new List<List<int>>();
            int index = 0;
            for (int reel = 0; reel < 6 && index < _icons.Count; reel++)
            {
                int count = _icons[index];
                List<int> bar = new List<int>();
                bar.Add(count);
                if (count == 1)
                {
                    bar.Add(10);
                    bar.Add(_icons[index + 1]);
                }
                else
                {
                    for (int i = 1; i <= count; i++)
                        bar.Add(_icons[index + i]);
                }
                index += count + 1;
                bars.Add(bar);
            }
            return bars;
        }

        public long GetPlayerMoney_Server() { return m_PlayerMoney; }
        public int GetGameScore_Server() { return m_GameScore; }
        /// <summary>Rounds in this result, the base spin included.</summary>
        public int GetSlotGameRound() { return m_Rounds.Count; }
        /// <summary>Rounds count from 1 (the base spin).</summary>
        public List<List<int>> GetSlotGameData(int _round) { return m_Rounds[_round - 1]; }
        public bool GetIsSlotWin(int _round) { return m_WinData[_round - 1].Count > 0; }
        public List<List<int>> GetSlotWinData(int _round) { return m_WinData[_round - 1]; }
        /// <summary>[free games added, then (reel size, reel, row) per free symbol]; empty when none are added.</summary>
        public List<int> GetSlotFreeIconData(int _round) { return m_FreeIcons[_round - 1]; }
        public int GetSlotFreeIconDataCount(int _round) { return m_FreeIcons[_round - 1].Count > 0 ? m_FreeIcons[_round - 1][0] : 0; }
        /// <summary>(reel size, reel, row) of each bonus symbol when the base spin has exactly three.</summary>
        public List<int> GetSlotBonusIconData() { return m_BonusIcons; }
        public int GetBonusRound_Count() { return m_BonusGrids.Count; }

        // Bonus rounds after the first are not parsed: these getters answer from the first grid and
        // answer "nothing happens" for the records the packet's later bonus bytes would carry.
        public List<List<int>> GetBonusGameData_Grid(int _index) { return _index < m_BonusGrids.Count ? m_BonusGrids[_index] : new List<List<int>>(); }
        public List<List<int>> GetBonusGameData_Reverse(int _index) { return new List<List<int>>(); }
        public bool GetBonusGameData_ReverseResult(int _index) { return false; }
        public int GetBonusGameData_MagicValue(int _index) { return 0; }
        public int GetBonusGameData_WinScore(int _index) { return 0; }
        public int GetBonusGameData_SkillAttackNum(int _index) { return -1; }
        public int GetBonusGameData_SkillAttackType(int _index) { return 0; }
        public List<int> GetBonusGameData_SkillAttack(int _index) { return new List<int>(); }
        public int GetBonusGameData_MedalNum(int _index) { return -1; }
        public List<int> GetBonusGameData_Medal(int _index) { return new List<int>(); }
        public int GetBonusGameData_SwordLionNum(int _index) { return -1; }
        public List<int> GetBonusGameData_SwordLion(int _index) { return new List<int>(); }
        public int GetBonusGameData_SwordMouseNum(int _index) { return -1; }
        public List<int> GetBonusGameData_SwordMouse(int _index) { return new List<int>(); }
        public int GetBonusGameData_LionSpecialAttackNum(int _index) { return -1; }
        public List<int> GetBonusGameData_LionSpecialAttack(int _index) { return new List<int>(); }
        public bool GetBonusGameData_isBoom(int _index, bool _isCrystalBall) { return false; }
        public List<List<int>> GetBonusGameData_BoomMap(int _index) { return new List<List<int>>(); }
        public int GetBonusGameData_CrystalBallNum(int _index) { return -1; }
        public List<int> GetBonusGameData_CrystalBall(int _index) { return new List<int>(); }
        public int GetBonusGameData_ChangeState(int _index) { return -1; }
    }
}

using System;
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
    /// out here, as the packet carries none. The bonus bytes are read as readBonus tells.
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
        // Bonus records: grids, boom maps, scores and reverses are kept per board, 1-based as
        // BonusMgr counts them; the other records as [grid number, data...], in the order they come.
        private List<List<List<int>>> m_BonusGrids = new List<List<List<int>>>();
        private List<List<List<int>>> m_BonusBoomMaps = new List<List<List<int>>>();
        private List<int> m_BonusWinScores = new List<int>();
        private List<bool> m_BonusCrystalBoom = new List<bool>();
        private List<List<List<int>>> m_BonusReverses = new List<List<List<int>>>();
        private List<bool> m_BonusReverseResults = new List<bool>();
        private List<int> m_BonusMagicValues = new List<int>();
        private List<int> m_BonusChangeStates = new List<int>();
        private List<List<int>> m_BonusMedals = new List<List<int>>();
        private List<List<int>> m_BonusCrystalBalls = new List<List<int>>();
        private List<List<int>> m_BonusSwordLions = new List<List<int>>();
        private List<List<int>> m_BonusSwordMice = new List<List<int>>();
        private List<List<int>> m_BonusLionSpecials = new List<List<int>>();
        private List<List<int>> m_BonusSkillAttacks = new List<List<int>>();
        private byte[] m_BonusBytes;
        private int m_BonusPos;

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
            m_BonusBoomMaps.Clear();
            m_BonusWinScores.Clear();
            m_BonusCrystalBoom.Clear();
            m_BonusReverses.Clear();
            m_BonusReverseResults.Clear();
            m_BonusMagicValues.Clear();
            m_BonusChangeStates.Clear();
            m_BonusMedals.Clear();
            m_BonusCrystalBalls.Clear();
            m_BonusSwordLions.Clear();
            m_BonusSwordMice.Clear();
            m_BonusLionSpecials.Clear();
            m_BonusSkillAttacks.Clear();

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
            if (pos < _data.Length && _data[pos] == 254)
                readBonus(_data, pos + 1);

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

        /// <summary>
        /// Reads the bonus bytes as CreateDATA writes them while it plays the bonus: a board
        /// [state, cells...] (holes not sent); a ZEUS byte when the board holds a 4 (every 4 turns
        /// into it); the skill byte [cells, bar * 10 + row...] (0 unless a cat board paid); then, when
        /// a board paid and magic stays under 100, [state, the cleared cells refilled in grid order];
        /// a cat board that did not pay with four crystal balls or more is followed by the lion (2) or
        /// mouse (0) board, and a lion or mouse board that did not pay by [1, the crystal-ball cells
        /// of the cat board refilled]; at 100 magic [dice, bar * 10 + row...], five dice or more
        /// giving magic 50 and a new cat board, fewer ending the bonus. So which bytes follow is
        /// worked out here from the boards, as CreateDATA works it out.
        /// </summary>
        void readBonus(byte[] data, int pos)
        {
            m_BonusBytes = data;
            m_BonusPos = pos;
            int state = nextBonus();
            int[] grid = readBonusBoard(state);
            int[] saved = null;
            int magic = 0;
            List<int> crystals = new List<int>();
            while (grid != null)
            {
                int bars = barCount(state);
                int round = m_BonusGrids.Count + 1;
                m_BonusGrids.Add(toBars(grid, bars));
                m_BonusCrystalBoom.Add(false);
                int score = 0;

                List<int> fours = cellsOf(grid, 4);
                if (fours.Count > 0)
                {
                    int change = nextBonus();
                    if (change < 0) break;
                    foreach (int c in fours) grid[c] = change;
                    List<int> medal = new List<int> { round, fours.Count, change };
                    medal.AddRange(fours);
                    m_BonusMedals.Add(medal);
                }

                int[] boom = new int[grid.Length];
                List<int> boomIcons = new List<int>();
                for (int c = 0; c < grid.Length; c++)
                    if (grid[c] == -1) boom[c] = -1;
                for (int c = 0; c < grid.Length; c++)
                {
                    if (boom[c] != 0) continue;
                    List<int> cluster = flood(grid, bars, c);
                    if (cluster.Count < 3 || grid[c] == 5) continue;
                    foreach (int k in cluster) boom[k] = 1;
                    if (!boomIcons.Contains(grid[c])) boomIcons.Add(grid[c]);
                    score += bonusMoney(state, grid[c], cluster.Count);
                }
                bool paid = boomIcons.Exists(icon => icon < 4);

                List<int> fives = cellsOf(grid, 5);
                List<int> swords = new List<int>();
                if (state == 1)
                {
                    crystals.AddRange(fives);
                    if (crystals.Count < 4) crystals.Clear();
                }
                else
                {
                    foreach (int c in fives) boom[c] = 3;
                    swords = fives;
                }
                m_BonusBoomMaps.Add(toBars(boom, bars));

                if (state != 1 && swords.Count > 0)
                {
                    int before = magic;
                    magic = Mathf.Max(magic - swords.Count * 5, 0);
                    m_BonusMagicValues.Add(magic - before);
                    List<int> sword = new List<int> { round, swords.Count };
                    sword.AddRange(swords);
                    (state == 2 ? m_BonusSwordLions : m_BonusSwordMice).Add(sword);
                }

                if (paid)
                {
                    int cleared = 0;
                    for (int c = 0; c < grid.Length; c++)
                    {
                        if (boom[c] == 1) { grid[c] = 999; cleared++; }
                        else if (boom[c] == 3) grid[c] = 997;
                    }
                    if (state == 2)
                    {
                        List<int> special = new List<int> { round, 0 };
                        foreach (int icon in boomIcons)
                        {
                            List<int> cells = cellsOf(grid, icon);
                            foreach (int c in cells) { grid[c] = 999; special.Add(c / 6 * 10 + c % 6); }
                            cleared += cells.Count;
                            score += bonusMoney(2, icon, cells.Count);
                        }
                        special[1] = special.Count - 2;
                        if (special[1] > 0) m_BonusLionSpecials.Add(special);
                    }
                    int before = magic;
                    int step = cleared >= 21 ? 2 : cleared >= 11 ? 1 : cleared >= 3 ? 0 : -1;
                    if (step >= 0 && state != 0)
                        magic += (state == 1 ? new[] { 10, 20, 50 } : new[] { 20, 40, 100 })[step];

                    int attacks = nextBonus();
                    if (attacks < 0) break;
                    if (state == 1 && attacks > 0)
                    {
                        List<int> skill = new List<int> { round, attacks, (attacks + 3) / 4 };
                        for (int i = 0; i < attacks; i++)
                        {
                            int cell = nextBonus();
                            if (cell < 0) break;
                            skill.Add(cell);
                            score += bonusMoney(1, grid[cell / 10 * 6 + cell % 10], 1);
                            grid[cell / 10 * 6 + cell % 10] = 999;
                        }
                        m_BonusSkillAttacks.Add(skill);
                    }
                    m_BonusWinScores.Add(score);
                    magic = Mathf.Min(magic, 100);
                    m_BonusMagicValues.Add(magic - before);

                    if (magic >= 100)
                    {
                        state = readReverse();
                        magic = 50;
                        crystals.Clear();
                        grid = readBonusBoard(state);
                    }
                    else
                        grid = nextBonus() < 0 ? null : refill(grid, 999, 997);
                    continue;
                }

                m_BonusWinScores.Add(0);
                if (nextBonus() < 0) break;
                if (state == 1 && crystals.Count > 0)
                {
                    List<int> balls = new List<int>(new HashSet<int>(crystals));
                    balls.Sort();
                    balls.Insert(0, round);
                    balls.Insert(1, balls.Count - 1);
                    m_BonusCrystalBalls.Add(balls);
                    saved = grid;
                    state = nextBonus();
                    m_BonusChangeStates.Add(state);
                    grid = readBonusBoard(state);
                }
                else if (state == 1)
                {
                    grid = readBonusBoard(nextBonus());
                    crystals.Clear();
                }
                else
                {
                    List<List<int>> burst = new List<List<int>>();
                    for (int bar = 0; bar < 6; bar++)
                    {
                        burst.Add(new List<int>());
                        for (int row = 0; row < 6; row++)
                            burst[bar].Add(saved[bar * 6 + row] == -1 ? -1 : crystals.Contains(bar * 6 + row) ? 3 : 0);
                    }
                    m_BonusBoomMaps[round - 1] = burst;
                    m_BonusCrystalBoom[round - 1] = true;
                    foreach (int c in crystals) saved[c] = 999;
                    crystals.Clear();
                    state = nextBonus();
                    grid = state < 0 ? null : refill(saved, 999, 999);
                }
            }
        }

        int nextBonus()
        {
            return m_BonusPos < m_BonusBytes.Length ? m_BonusBytes[m_BonusPos++] : -1;
        }

        /// <summary>A new board: each bar six cells, -1 in the middle of the short bars; null when the bonus ended.</summary>
        int[] readBonusBoard(int state)
        {
            if (state < 0) return null;
            int[] grid = new int[barCount(state) * 6];
            for (int bar = 0; bar < barCount(state); bar++)
            {
                int half = barIcons(state, bar) / 2;
                for (int row = 0; row < 6; row++)
                    grid[bar * 6 + row] = row < half || row >= 6 - half ? nextBonus() : -1;
            }
            return grid;
        }

        /// <summary>Cleared cells take the next bytes in grid order.</summary>
        int[] refill(int[] grid, int cleared, int sword)
        {
            for (int c = 0; c < grid.Length; c++)
                if (grid[c] == cleared || grid[c] == sword)
                    grid[c] = nextBonus();
            return grid;
        }

        /// <summary>[dice, bar * 10 + row...]: the dice stand as gold swords (5) on the cat grid. Gives the next state, or -1 when the bonus ends.</summary>
        int readReverse()
        {
            int count = nextBonus();
            List<List<int>> swords = new List<List<int>>();
            for (int bar = 0; bar < 6; bar++)
            {
                swords.Add(new List<int>());
                for (int row = 0; row < 6; row++)
                    swords[bar].Add(row < barIcons(1, bar) / 2 || row >= 6 - barIcons(1, bar) / 2 ? 0 : -1);
            }
            for (int i = 0; i < count; i++)
            {
                int die = nextBonus();
                if (die >= 0) swords[die / 10][die % 10] = 5;
            }
            m_BonusReverses.Add(swords);
            m_BonusReverseResults.Add(count >= 5);
            return count >= 5 ? nextBonus() : -1;
        }

        static List<int> cellsOf(int[] grid, int icon)
        {
            List<int> cells = new List<int>();
            for (int c = 0; c < grid.Length; c++)
                if (grid[c] == icon) cells.Add(c);
            return cells;
        }

        /// <summary>The cells joined to start through equal symbols, bar to bar on a row and row to row in a bar.</summary>
        static List<int> flood(int[] grid, int bars, int start)
        {
            List<int> cluster = new List<int> { start };
            for (int i = 0; i < cluster.Count; i++)
            {
                int bar = cluster[i] / 6, row = cluster[i] % 6;
                int[] next = { bar > 0 ? cluster[i] - 6 : -1, row > 0 ? cluster[i] - 1 : -1, row < 5 ? cluster[i] + 1 : -1, bar + 1 < bars ? cluster[i] + 6 : -1 };
                foreach (int n in next)
                    if (n >= 0 && grid[n] == grid[start] && !cluster.Contains(n)) cluster.Add(n);
            }
            return cluster;
        }

        /// <summary>Symbols 0-3 pay count x bet unit x 80/40/10/6, double on the lion board.</summary>
        int bonusMoney(int state, int icon, int count)
        {
            int[] pays = { 80, 40, 10, 6 };
            if (icon < 0 || icon > 3) return 0;
            return (int)(m_BetUnit * count * pays[icon] * (state == 2 ? 2 : 1));
        }

        static List<List<int>> toBars(int[] grid, int bars)
        {
            List<List<int>> result = new List<List<int>>();
            for (int bar = 0; bar < bars; bar++)
                result.Add(new List<int>(new ArraySegment<int>(grid, bar * 6, 6)));
            return result;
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

        public List<List<int>> GetBonusGameData_Grid(int _index) { return _index >= 1 && _index <= m_BonusGrids.Count ? m_BonusGrids[_index - 1] : new List<List<int>>(); }
        /// <summary>The cat grid with the dice of reverse _index (from 1) as gold swords (5).</summary>
        public List<List<int>> GetBonusGameData_Reverse(int _index) { return _index >= 1 && _index <= m_BonusReverses.Count ? m_BonusReverses[_index - 1] : new List<List<int>>(); }
        /// <summary>Five dice or more give the magic back and the bonus goes on.</summary>
        public bool GetBonusGameData_ReverseResult(int _index) { return _index >= 1 && _index <= m_BonusReverseResults.Count && m_BonusReverseResults[_index - 1]; }
        /// <summary>Each change of the magic bar in turn: a sword's loss, then a boom's gain.</summary>
        public int GetBonusGameData_MagicValue(int _index) { return _index < m_BonusMagicValues.Count ? m_BonusMagicValues[_index] : 0; }
        public int GetBonusGameData_WinScore(int _index) { return _index >= 1 && _index <= m_BonusWinScores.Count ? m_BonusWinScores[_index - 1] : 0; }
        public int GetBonusGameData_SkillAttackNum(int _index) { return recordGrid(m_BonusSkillAttacks, _index); }
        public int GetBonusGameData_SkillAttackType(int _index) { return _index < m_BonusSkillAttacks.Count ? m_BonusSkillAttacks[_index][2] : 0; }
        /// <summary>[grid, count, level, cells as bar * 10 + row...], as SkillAttackMgr reads it.</summary>
        public List<int> GetBonusGameData_SkillAttack(int _index) { return recordData(m_BonusSkillAttacks, _index, 0); }
        public int GetBonusGameData_MedalNum(int _index) { return recordGrid(m_BonusMedals, _index); }
        /// <summary>[count, symbol the 4s turn into, cells as bar * 6 + row...].</summary>
        public List<int> GetBonusGameData_Medal(int _index) { return recordData(m_BonusMedals, _index, 1); }
        public int GetBonusGameData_SwordLionNum(int _index) { return recordGrid(m_BonusSwordLions, _index); }
        /// <summary>[count, cells as bar * 6 + row...]; so are the mouse swords and crystal balls.</summary>
        public List<int> GetBonusGameData_SwordLion(int _index) { return recordData(m_BonusSwordLions, _index, 1); }
        public int GetBonusGameData_SwordMouseNum(int _index) { return recordGrid(m_BonusSwordMice, _index); }
        public List<int> GetBonusGameData_SwordMouse(int _index) { return recordData(m_BonusSwordMice, _index, 1); }
        public int GetBonusGameData_LionSpecialAttackNum(int _index) { return recordGrid(m_BonusLionSpecials, _index); }
        /// <summary>[count, cells as bar * 10 + row...].</summary>
        public List<int> GetBonusGameData_LionSpecialAttack(int _index) { return recordData(m_BonusLionSpecials, _index, 1); }
        /// <summary>A normal boom is a paying cluster on the grid; a crystal-ball boom clears the cat
        /// grid's crystal balls when play comes back from the lion or mouse grid _index.</summary>
        public bool GetBonusGameData_isBoom(int _index, bool _isCrystalBall)
        {
            if (_index < 1 || _index > m_BonusCrystalBoom.Count) return false;
            return _isCrystalBall ? m_BonusCrystalBoom[_index - 1] : m_BonusBoomMaps[_index - 1].Exists(bar => bar.Contains(1));
        }
        /// <summary>Per bar six cells: 1 a cluster cell, 3 a crystal ball that bursts, -1 no cell.</summary>
        public List<List<int>> GetBonusGameData_BoomMap(int _index) { return _index >= 1 && _index <= m_BonusBoomMaps.Count ? m_BonusBoomMaps[_index - 1] : new List<List<int>>(); }
        public int GetBonusGameData_CrystalBallNum(int _index) { return recordGrid(m_BonusCrystalBalls, _index); }
        public List<int> GetBonusGameData_CrystalBall(int _index) { return recordData(m_BonusCrystalBalls, _index, 1); }
        /// <summary>The scene a crystal ball picks: 0 mouse, 2 lion.</summary>
        public int GetBonusGameData_ChangeState(int _index) { return _index < m_BonusChangeStates.Count ? m_BonusChangeStates[_index] : -1; }

        static int recordGrid(List<List<int>> records, int index) { return index >= 0 && index < records.Count ? records[index][0] : -1; }
        static List<int> recordData(List<List<int>> records, int index, int skip)
        {
            return index >= 0 && index < records.Count ? records[index].GetRange(skip, records[index].Count - skip) : new List<int>();
        }
    }
}

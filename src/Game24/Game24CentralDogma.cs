using System.Collections.Generic;
using UnityEngine;

namespace Game24
{
    /// <summary>
    /// Decides where the three reels stop. The bet answer (opcode 21) hands initial the round's
    /// prize: the icon a line may show (0 = none). Each stop press
    /// looks at the five stops the reel can still reach (the current one and the next four, the
    /// slip of a pachislot reel) and takes the first that keeps the prize possible, or, without a
    /// prize, the first that completes no line. getResult reports the stops and the lines shown to
    /// the server (opcode 22), which pays them.
    /// A reel's stop p shows icons p - 1, p, p + 1 of its strip (top, middle, bottom, wrapping);
    /// lines 0-2 are the top, middle and bottom rows, 3 and 4 the diagonals.
    /// </summary>
    public class Game24CentralDogma : MonoBehaviour
    {
        public const int STRIP_LENGTH = 21;
        public const int SLIP = 5;

        /// <summary>The reel strips, 21 icons each (set on the scene object).</summary>
        public int[] Roll0Icons = new int[STRIP_LENGTH];
        public int[] Roll1Icons = new int[STRIP_LENGTH];
        public int[] Roll2Icons = new int[STRIP_LENGTH];
        /// <summary>The icon whose line gives a replay.</summary>
        public int ReplayIcon = 1;

        /// <summary>Rows each line takes on reels 0, 1 and 2.</summary>
        static readonly int[][] LINES =
        {
            new[] { 0, 0, 0 },
            new[] { 1, 1, 1 },
            new[] { 2, 2, 2 },
            new[] { 0, 1, 2 },
            new[] { 2, 1, 0 },
        };

        public bool replay;

        private int m_Prize;
        private int[] m_Stop = { -1, -1, -1 };
        private bool[] m_LineStatus = new bool[5];

        /// <summary>Bet answer fields: bet level, bounty round, bounty times, prize icon, GOGO chance.</summary>
        public void initial(int bet, int bountyRound, int bountyTimes, int prize, int gogo)
        {
            m_Prize = prize;
            m_Stop = new[] { -1, -1, -1 };
            m_LineStatus = new bool[5];
            replay = false;
        }

        public int[] GetStrip(int roll)
        {
            return roll == 0 ? Roll0Icons : (roll == 1 ? Roll1Icons : Roll2Icons);
        }

        public int requireRoll0Destination(int current) { return RequireDestination(0, current); }
        public int requireRoll1Destination(int current) { return RequireDestination(1, current); }
        public int requireRoll2Destination(int current) { return RequireDestination(2, current); }

        /// <summary>
        /// True once two reels have stopped and a line is still open: its two stopped cells show
        /// the same icon (a reach).
        /// </summary>
        public bool passibleLine()
        {
            int stopped = 0;
            for (int r = 0; r < 3; r++)
                if (m_Stop[r] >= 0) stopped++;
            if (stopped != 2)
                return false;
            foreach (int[] line in LINES)
                if (Reach(line) >= 0)
                    return true;
            return false;
        }

        /// <summary>The three stops, then the bit mask of the lines shown (bit i = line i).</summary>
        public List<int> getResult()
        {
            int mask = 0;
            replay = false;
            for (int i = 0; i < LINES.Length; i++)
            {
                int icon = LineIcon(LINES[i]);
                m_LineStatus[i] = icon >= 0;
                if (icon >= 0)
                {
                    mask |= 1 << i;
                    if (icon == ReplayIcon)
                        replay = true;
                }
            }
            return new List<int> { m_Stop[0], m_Stop[1], m_Stop[2], mask };
        }

        public bool[] getLineStatus()
        {
            return m_LineStatus;
        }

        private int RequireDestination(int roll, int current)
        {
            int chosen = -1;
            for (int i = 0; i < SLIP && chosen < 0; i++)
            {
                int stop = (current + i) % STRIP_LENGTH;
                m_Stop[roll] = stop;
                if (Allowed())
                    chosen = stop;
            }
            m_Stop[roll] = chosen >= 0 ? chosen : current % STRIP_LENGTH;
            return m_Stop[roll];
        }

        /// <summary>
        /// No line may show an icon other than the prize; with a prize, some line must still be
        /// able to show it (on the last reel: show it).
        /// </summary>
        private bool Allowed()
        {
            bool last = m_Stop[0] >= 0 && m_Stop[1] >= 0 && m_Stop[2] >= 0;
            bool prizeOpen = false;
            foreach (int[] line in LINES)
            {
                int icon = LineIcon(line);
                if (icon >= 0 && (m_Prize <= 0 || icon != m_Prize))
                    return false;
                if (m_Prize > 0 && (icon == m_Prize || (!last && Open(line, m_Prize))))
                    prizeOpen = true;
            }
            return m_Prize <= 0 || prizeOpen;
        }

        private int Cell(int roll, int row)
        {
            int[] strip = GetStrip(roll);
            return strip[(m_Stop[roll] + row - 1 + STRIP_LENGTH) % STRIP_LENGTH];
        }

        /// <summary>The icon of a complete line, or -1.</summary>
        private int LineIcon(int[] line)
        {
            for (int r = 0; r < 3; r++)
                if (m_Stop[r] < 0) return -1;
            int icon = Cell(0, line[0]);
            return (Cell(1, line[1]) == icon && Cell(2, line[2]) == icon) ? icon : -1;
        }

        /// <summary>Whether every stopped cell of the line shows this icon.</summary>
        private bool Open(int[] line, int icon)
        {
            for (int r = 0; r < 3; r++)
                if (m_Stop[r] >= 0 && Cell(r, line[r]) != icon) return false;
            return true;
        }

        /// <summary>The icon two stopped cells of the line share, or -1.</summary>
        private int Reach(int[] line)
        {
            int icon = -1;
            for (int r = 0; r < 3; r++)
            {
                if (m_Stop[r] < 0) continue;
                if (icon < 0) icon = Cell(r, line[r]);
                else if (Cell(r, line[r]) != icon) return -1;
            }
            return icon;
        }
    }
}

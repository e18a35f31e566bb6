using System.Collections.Generic;

namespace Evrolia
{
    /// <summary>
    /// One spin result (packet 20), numbers big-endian: the player's money and the total score as
    /// the server counts them, then the icons as 4-bit values, low nibble first, up to the 0xFF
    /// end mark: the 15 cells of the stopped reels (cell i = column i % 5, row i / 5), then the
    /// icons the reels roll through, kept in order in m_IconsList. This much is what the
    /// tutorial's packet (GameDemoTeach) shows; a packet that ends there has no marked cells and
    /// no bonus. What may follow the end mark:
    /// 2 bytes, the main round's winning cells (bit i = cell i); 8 bytes, its multipliers, packed
    /// as the icons (a 0 reads as 1); 2 bytes, the cells showing the bonus icon (same bits);
    /// 1 byte, the number of bonus rounds; then per round 1 byte, its step count, and per step
    /// 4 bytes of score, 8 bytes of icons, 8 bytes of multipliers and 2 bytes of winning cells.
    /// Each step of a cascade falls onto the cells its previous step won, so a round ends on a
    /// step that scores 0. Bonus steps roll through the main round's m_IconsList. The main round
    /// scores the total less the bonus steps, which BonusGame adds as it shows them.
    /// </summary>
    public class NewGameData
    {
        public int m_iPlayerMoney_Server;
        public int m_iTotalGameScore_Server;

        public RoundData m_MainRound;

        public List<BonusRound> m_BonusList = new List<BonusRound>();

        public bool[] m_BonusIcons = new bool[15];

        public NewGameData(byte[] data)
        {
            int index = 1;
            m_iPlayerMoney_Server = A.NetUtil.ReadInt(data, index);
            index += 4;
            m_iTotalGameScore_Server = A.NetUtil.ReadInt(data, index);
            index += 4;

            List<int> icons = new List<int>();
            for (; index < data.Length && data[index] != 0xFF; index++)
            {
                icons.Add(data[index] & 0x0F);
                icons.Add((data[index] & 0xF0) >> 4);
            }
            index++;

            m_MainRound = new RoundData();
            for (int i = 0; i < 15 && i < icons.Count; i++)
                m_MainRound.m_Icons[i] = icons[i];
            for (int i = 15; i < icons.Count; i++)
                m_MainRound.m_IconsList.Add(icons[i]);
            m_MainRound.m_iScore = m_iTotalGameScore_Server;

            if (index >= data.Length)
                return;

            ReadCells(data, index, m_MainRound.m_IsLines);
            index += 2;
            ReadNibbles(data, index, m_MainRound.m_ExtraBase, 1);
            index += 8;
            ReadCells(data, index, m_BonusIcons);
            index += 2;

            int rounds = data[index++];
            for (int r = 0; r < rounds; r++)
            {
                BonusRound bonus = new BonusRound();
                int steps = data[index++];
                for (int s = 0; s < steps; s++)
                {
                    RoundData step = new RoundData();
                    step.m_iScore = A.NetUtil.ReadInt(data, index);
                    index += 4;
                    ReadNibbles(data, index, step.m_Icons, 0);
                    index += 8;
                    ReadNibbles(data, index, step.m_ExtraBase, 1);
                    index += 8;
                    ReadCells(data, index, step.m_IsLines);
                    index += 2;
                    step.m_IconsList.AddRange(m_MainRound.m_IconsList);
                    m_MainRound.m_iScore -= step.m_iScore;
                    bonus.m_Round.Add(step);
                }
                m_BonusList.Add(bonus);
            }
        }

        /// <summary>
        /// 15 values packed two to a byte, low nibble first; a 0 reads as zero.
        /// </summary>
        static void ReadNibbles(byte[] data, int index, int[] cells, int zero)
        {
            for (int i = 0; i < cells.Length; i++)
            {
                int value = (i % 2 == 0) ? data[index + i / 2] & 0x0F : (data[index + i / 2] & 0xF0) >> 4;
                cells[i] = value == 0 ? zero : value;
            }
        }

        /// <summary>
        /// Two bytes, high first, as 15 flags: bit i is cell i.
        /// </summary>
        static void ReadCells(byte[] data, int index, bool[] cells)
        {
            int bits = A.NetUtil.ReadLength(data, index);
            for (int i = 0; i < cells.Length; i++)
                cells[i] = (bits & (1 << i)) != 0;
        }

        /// <summary>
        /// One step of a round: the icons shown, their multiplier bases, the cells on a winning
        /// line, the step's score and the icons the reels roll through.
        /// </summary>
        public class RoundData
        {
            public int[] m_Icons = new int[15];
            public int[] m_ExtraBase = new int[15];
            public bool[] m_IsLines = new bool[15];
            public long m_iScore;
            public List<int> m_IconsList = new List<int>();

            public RoundData()
            {
                for (int i = 0; i < m_ExtraBase.Length; i++)
                    m_ExtraBase[i] = 1;
            }
        }

        /// <summary>
        /// One bonus round: its steps, the first one the reels stop on.
        /// </summary>
        public class BonusRound
        {
            public List<RoundData> m_Round = new List<RoundData>();
        }
    }
}

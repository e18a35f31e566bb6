using System.Collections.Generic;

namespace Evrolia
{
    /// <summary>
    /// One spin result (packet 20): the player's money and the total score as the server counts
    /// them, then the icons as 4-bit values, low nibble first, up to the 0xFF end mark: the 15
    /// cells of the stopped reels (cell i = column i % 5, row i / 5), then any further icons,
    /// kept in order in m_IconsList.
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
            m_iPlayerMoney_Server = A.br.aok(data, index);
            index += 4;
            m_iTotalGameScore_Server = A.br.aok(data, index);
            index += 4;

            List<int> icons = new List<int>();
            for (; index < data.Length && data[index] != 0xFF; index++)
            {
                icons.Add(data[index] & 0x0F);
                icons.Add((data[index] & 0xF0) >> 4);
            }

            m_MainRound = new RoundData();
            for (int i = 0; i < 15 && i < icons.Count; i++)
                m_MainRound.m_Icons[i] = icons[i];
            for (int i = 15; i < icons.Count; i++)
                m_MainRound.m_IconsList.Add(icons[i]);
            m_MainRound.m_iScore = m_iTotalGameScore_Server;
        }

        /// <summary>
        /// One step of a round: the icons shown, their multiplier bases, the cells on a winning
        /// line, the step's score and the icons that fall in afterwards.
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

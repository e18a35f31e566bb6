using UnityEngine;

namespace Selmenex
{
    /// <summary>
    /// Offline boards for the test menu: CreateData builds a board and its refills for a case
    /// (0 no win, 1 a random board, 2 and 3 three sharks for the lucky wheel, 4 two wilds), which
    /// Game80Main then plays as if the server had sent them.
    /// </summary>
    public class CDeck : MonoBehaviour
    {
        public const int REFILLS = 60;

        private byte[] m_aryData = new byte[CMissionList.CELLS];
        private byte[] m_aryBomp = new byte[REFILLS];

        public void CreateData(int mode)
        {
            for (int i = 0; i < CMissionList.CELLS; i++)
            {
                int col = i % CMissionList.COLS;
                // With no win, columns 0..2 draw from fish sets that share nothing, so no line
                // can match three.
                if (mode == 0 && col < 3)
                    m_aryData[i] = (byte)(col * 2 + Random.Range(0, 2));
                else
                    m_aryData[i] = (byte)Random.Range(0, (int)SLOT_ICON.WILD);
            }
            if (mode == 2 || mode == 3)
                Place((int)SLOT_ICON.LUCKY_WHEEL, 3);
            else if (mode == 4)
                Place((int)SLOT_ICON.WILD, 2);
            for (int i = 0; i < REFILLS; i++)
                m_aryBomp[i] = (byte)Random.Range(0, (int)SLOT_ICON.WILD);
        }

        public byte[] getData()
        {
            return m_aryData;
        }

        public byte[] getBompData()
        {
            return m_aryBomp;
        }

        private void Place(int icon, int count)
        {
            int placed = 0;
            while (placed < count)
            {
                int cell = Random.Range(0, CMissionList.CELLS);
                if (m_aryData[cell] == icon)
                    continue;
                m_aryData[cell] = (byte)icon;
                placed++;
            }
        }
    }
}

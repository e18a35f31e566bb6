/*
 * Drives the bonus-round record panel: counters of rounds between bonuses shown in the m_txtBonus
 * labels, and a widget that appears on hover. History bytes and results are also passed on to
 * m_HistoricalInfo. init zeroes everything, SetInitHistoryData loads the counters from a byte
 * array, and UpdateRecordData advances them after each round.
 */
using UnityEngine;

namespace Galnevik
{
    public class RecordMgr : MonoBehaviour
    {
        #region PUBLIC_VAR

        public Public.CHistoricalInfo   m_HistoricalInfo;
        public UILabel[]                m_txtBonus;
        public UIWidget                 m_OtherBonus;

        #endregion

        #region PRIVATE_VAR

        private ByteArray m_InitHistoryData;
        /// <summary>
        /// Index 0 counts non-bonus rounds since the last bonus, and higher indices hold earlier
        /// counts. The loops over m_txtBonus index this array, so there can be at most seven
        /// labels.
        /// </summary>
        private int[]     m_nBonusRound = new int[7];

        #endregion

        #region PUBLIC_FUNCTION

        public void init()
        {
            m_HistoricalInfo.init();

            m_OtherBonus.alpha = 0.0f;

            for (int i = 0; i < m_txtBonus.Length; ++i)
            {
                m_nBonusRound[i] = 0;
                m_txtBonus[i].text = m_nBonusRound[i].ToString();
            }
        }

        public void onHover()
        {
            m_OtherBonus.alpha = 1.0f;
        }

        public void onHoverOut()
        {
            m_OtherBonus.alpha = 0.0f;
        }

        public void SetInitHistoryData(ref byte[] data)
        {
            m_InitHistoryData = new ByteArray(data);
            // Reading starts after the first byte. The counters are read first, and then the same
            // reader goes to setHistoricalData, which carries on from where the counters end.
            m_InitHistoryData.position = 1;

            for (int i = 0; i < m_txtBonus.Length; ++i)
            {
                m_nBonusRound[i] = m_InitHistoryData.readInt(2);
                m_txtBonus[i].text = m_nBonusRound[i].ToString();
            }

            m_HistoricalInfo.setHistoricalData(m_InitHistoryData);
        }

        public void UpdateRecordData(bool e_bIsBonus, int Bet, int TotalGameMoney)
        {
            m_HistoricalInfo.updateHistoricalData(e_bIsBonus, Bet, TotalGameMoney, 1);

            if (e_bIsBonus)
            {
                // A bonus shifts every count one place toward the end, dropping the oldest, and
                // starts a new count at 0, so [5, 3, ...] becomes [0, 5, 3, ...]. Without a bonus,
                // [5, 3, ...] becomes [6, 3, ...].
                for (int i = m_nBonusRound.Length - 1; i > -1; --i)
                {
                    if (i > 0)
                        m_nBonusRound[i] = m_nBonusRound[i - 1];
                    else
                        m_nBonusRound[i] = 0;
                }
            }
            else
            {
                ++m_nBonusRound[0];
            }

            for (int i = 0; i < m_txtBonus.Length; ++i)
            {
                m_txtBonus[i].text = m_nBonusRound[i].ToString();
            }
        }

        public void SetUpdateHistoricalData(ref byte[] data)
        {
            bool isWildCardHistoricalData = m_HistoricalInfo.recvHistoricalData(ref data);
        }

        public void SetGameIsPlaying()
        {
            m_HistoricalInfo._bPlaying = true;
        }

        #endregion
    }
}

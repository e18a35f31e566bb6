/*
 * Keeps a six-row history table (bonus, rounds, total bet, score) and a row of no-bonus-round
 * counters. The values come either from network byte buffers or from local increments. While a
 * spin is playing, incoming history is held back and shown later by updateHistoricalData.
 * Otherwise updateHistoricalData increments row 0 itself. Either way it then calls
 * UpdateNoBonusRounds, which advances the counters and clears the playing flag.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Lanririo
{
    public class HistoryMsgMgr : MonoBehaviour
    {
        public GameObject m_IntoBonus;

        /// <summary>
        /// No-bonus counters. Index 0 is the one counting up; a bonus shifts older values toward
        /// higher indexes.
        /// </summary>
        public List<UILabel> m_listTxtNoBonusRounds = new List<UILabel>();
        private List<HistoricalData> m_listHistoricalData = new List<HistoricalData>();

        /// <summary>
        /// History received while playing, kept until updateHistoricalData shows it. Null means
        /// nothing is pending, which selects the local-increment path there.
        /// </summary>
        List<HistoricalDataTemp> m_listHistoricalDataTemp;
        /// <summary>
        /// Written only through the write-only _bPlaying property and cleared by
        /// UpdateNoBonusRounds. Decides whether recvHistoricalData shows data at once or buffers
        /// it.
        /// </summary>
        bool m_bPlaying = false;
        public bool _bPlaying
        {
            set { m_bPlaying = value; }
        }

        #region 外部调用
        public void init()
        {
            for (int i = 0; i < m_listHistoricalData.Count; ++i)
            {
                m_listHistoricalData[i].txtBonus.text = "0";
                m_listHistoricalData[i].txtRounds.text = "0";
                m_listHistoricalData[i].txtTotalBet.text = "0";
                m_listHistoricalData[i].txtScore.text = "0";
            }

            for (int i = 0; i < m_listTxtNoBonusRounds.Count; ++i)
            {
                m_listTxtNoBonusRounds[i].text = "0";
            }
        }

        /// <summary>
        /// Wraps the bytes from iStartIndex to the end of data. iDataLength plays no part in the
        /// slice and is passed unchanged to each readInt call.
        /// </summary>
        public void setNoBonusRounds(ref byte[] data, int iDataLength, int iStartIndex)
        {
            byte[] sArray = A.NetUtil.Slice(data, iStartIndex, data.Length - iStartIndex);
            ByteArray bt = new ByteArray(sArray);
            setNoBonusRounds(ref bt, iDataLength);
        }

        /// <summary>
        /// Reads one value per counter label in list order, starting at the reader's current
        /// position.
        /// </summary>
        public void setNoBonusRounds(ref ByteArray bt, int iDataLength)
        {
            for (int i = 0; i < m_listTxtNoBonusRounds.Count; ++i)
            {
                m_listTxtNoBonusRounds[i].text = bt.readInt(iDataLength) + "";
            }
        }

        public void setHistoricalData(ref byte[] data, int iStartIndex)
        {
            byte[] sArray = A.NetUtil.Slice(data, iStartIndex, data.Length - iStartIndex);
            ByteArray bt = new ByteArray(sArray);
            setHistoricalData(bt);
        }

        /// <summary>
        /// Reads column by column, not row by row: every row's bonus (readInt(2)), then every
        /// rounds value (readInt(2)), then every total bet (readInt(4)), then every score
        /// (readInt(4)). Reordering the loops would misassign every field.
        /// </summary>
        public void setHistoricalData(ByteArray bt)
        {
            for (int i = 0; i < m_listHistoricalData.Count; ++i)
            {
                m_listHistoricalData[i].txtBonus.text = bt.readInt(2) + "";
            }

            for (int i = 0; i < m_listHistoricalData.Count; ++i)
            {
                m_listHistoricalData[i].txtRounds.text = bt.readInt(2) + "";
            }

            for (int i = 0; i < m_listHistoricalData.Count; ++i)
            {
                m_listHistoricalData[i].txtTotalBet.text = bt.readInt(4) + "";
            }

            for (int i = 0; i < m_listHistoricalData.Count; ++i)
            {
                m_listHistoricalData[i].txtScore.text = bt.readInt(4) + "";
            }
        }

        public bool recvHistoricalData(ref byte[] data)
        {
            ByteArray bt = new ByteArray(data);
            return recvHistoricalData(bt);
        }

        public bool recvHistoricalData(ByteArray bt)
        {
            return recvHistoricalData(bt, 1);
        }

        /// <summary>
        /// Positions the reader at index before reading; the overloads above pass 1, so the first
        /// byte is skipped. Any earlier pending buffer is dropped. Returns true in every case.
        /// </summary>
        public bool recvHistoricalData(ByteArray bt, int index)
        {
            bt.position = index;

            m_listHistoricalDataTemp = null;

            if (m_bPlaying)
            {
                // Sized to six regardless of the row count. updateHistoricalData indexes it by
                // row, so it relies on Awake's six rows.
                HistoricalDataTemp[] arrayHistoricalDataTemp = new HistoricalDataTemp[6];

                for (int i = 0; i < arrayHistoricalDataTemp.Length; ++i)
                {
                    // HistoricalDataTemp is a struct, so writing through an array element updates
                    // the stored value in place.
                    arrayHistoricalDataTemp[i].sTempBonus = bt.readInt(2) + "";
                }

                for (int i = 0; i < arrayHistoricalDataTemp.Length; ++i)
                {
                    arrayHistoricalDataTemp[i].sTempRounds = bt.readInt(2) + "";
                }

                for (int i = 0; i < arrayHistoricalDataTemp.Length; ++i)
                {
                    arrayHistoricalDataTemp[i].sTempTotalBet = bt.readInt(4) + "";
                }

                for (int i = 0; i < arrayHistoricalDataTemp.Length; ++i)
                {
                    arrayHistoricalDataTemp[i].sTempScore = bt.readInt(4) + "";
                }

                m_listHistoricalDataTemp = new List<HistoricalDataTemp>(arrayHistoricalDataTemp);
            }
            else
            {
                setHistoricalData(bt);
            }
            return true;
        }

        /// <summary>
        /// A pending buffer wins: its strings are copied into every row, the buffer is cleared, and
        /// the bet and score arguments are ignored. Otherwise only row 0 is updated, by parsing its
        /// label text and adding to it. Example: rounds "5", bet "100", score "40" with (false, 10,
        /// -10) become 6, 110 and 30, and bonus is unchanged.
        /// </summary>
        public void updateHistoricalData(bool bISBonus, int iBetMoney, int iScore, int iBonusTime = 1)
        {
            HistoricalData historicalData;
            if (null != m_listHistoricalDataTemp)
            {
                for (int i = 0; i < m_listHistoricalData.Count; ++i)
                {
                    // Copying the struct is harmless here: its fields are UILabel references, so
                    // setting text changes the live labels.
                    historicalData = m_listHistoricalData[i];
                    HistoricalDataTemp historicalDataTemp = m_listHistoricalDataTemp[i];
                    historicalData.txtBonus.text = historicalDataTemp.sTempBonus;
                    historicalData.txtRounds.text = historicalDataTemp.sTempRounds;
                    historicalData.txtTotalBet.text = historicalDataTemp.sTempTotalBet;
                    historicalData.txtScore.text = historicalDataTemp.sTempScore;
                }
                m_listHistoricalDataTemp = null;
            }
            else
            {
                historicalData = m_listHistoricalData[0];
                if (bISBonus)
                {
                    historicalData.txtBonus.text = (int.Parse(historicalData.txtBonus.text) + iBonusTime).ToString();
                }
                historicalData.txtRounds.text = (int.Parse(historicalData.txtRounds.text) + 1).ToString();
                historicalData.txtTotalBet.text = (int.Parse(historicalData.txtTotalBet.text) + iBetMoney).ToString();
                historicalData.txtScore.text = (int.Parse(historicalData.txtScore.text) + iScore).ToString();
            }

            UpdateNoBonusRounds(bISBonus);
        }

        /// <summary>
        /// Clears the playing flag first, so history received afterwards is shown at once. A bonus
        /// shifts every counter one slot toward the end, dropping the last value and zeroing slot
        /// 0. Otherwise slot 0 goes up by one.
        /// </summary>
        public void UpdateNoBonusRounds(bool bISBonus)
        {
            m_bPlaying = false;

            if (bISBonus)
            {
                // Walks from the end so each slot copies its neighbour before that neighbour is
                // overwritten. Example: [3, 7, 2] becomes [0, 3, 7].
                for (int i = m_listTxtNoBonusRounds.Count - 1; -1 < i; --i)
                {
                    if (0 < i)
                    {
                        m_listTxtNoBonusRounds[i].text = m_listTxtNoBonusRounds[i - 1].text;
                    }
                    else
                    {
                        m_listTxtNoBonusRounds[i].text = 0 + "";
                    }
                }
            }
            else
            {
                m_listTxtNoBonusRounds[0].text = (int.Parse(m_listTxtNoBonusRounds[0].text) + 1).ToString();
            }
        }
		#endregion

        private struct HistoricalData
        {
            public UILabel txtBonus;
            public UILabel txtRounds;
            public UILabel txtTotalBet;
            public UILabel txtScore;
        }

        private struct HistoricalDataTemp
        {
            public string sTempBonus;
            public string sTempRounds;
            public string sTempTotalBet;
            public string sTempScore;
        }

        /// <summary>
        /// Builds six rows from children with suffixes 0 to 5, so the scene needs all 24 labels
        /// under the Bonus, Rounds, TotalBet and Score children.
        /// </summary>
        void Awake()
        {
            for (int i = 0; i < 6; ++i)
            {
                HistoricalData historicalData;
                historicalData.txtBonus = transform.Find("Bonus/txtBonus" + i).GetComponent<UILabel>();
                historicalData.txtRounds = transform.Find("Rounds/txtRounds" + i).GetComponent<UILabel>();
                historicalData.txtTotalBet = transform.Find("TotalBet/txtTotalBet" + i).GetComponent<UILabel>();
                historicalData.txtScore = transform.Find("Score/txtScore" + i).GetComponent<UILabel>();

                historicalData.txtBonus.text = "0";
                historicalData.txtRounds.text = "0";
                historicalData.txtTotalBet.text = "0";
                historicalData.txtScore.text = "0";

                m_listHistoricalData.Add(historicalData);
            }

            // Starts with the bonus-entry object hidden until IntoBonusOpen is called.
            IntoBonusClose();
        }

        public void IntoBonusOpen()
        {
            m_IntoBonus.SetActive(true);
        }

        public void IntoBonusClose()
        {
            m_IntoBonus.SetActive(false);
        }
    }
}

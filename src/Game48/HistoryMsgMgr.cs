/*
 * Fills a six-row history table (bonus count, rounds, total bet, score) and a row of no-bonus
 * round counters from binary ByteArray data. Data received while m_bPlaying is set is held as
 * strings and only shown at the next updateHistoricalData. That call either applies the held rows
 * or adds the finished round to row 0 locally, and it then updates the no-bonus counters and
 * clears m_bPlaying.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game48
{
	public class HistoryMsgMgr : MonoBehaviour
	{
		/// <summary>
		/// Holds references to the UILabels of one row. UILabel is a class, so writing .text
		/// through a copy of this struct still changes the shown labels.
		/// </summary>
		private struct HistoricalData
		{
			public UILabel txtBonus;

			public UILabel txtRounds;

			public UILabel txtTotalBet;

			public UILabel txtScore;
		}

		/// <summary>
		/// The text of one row as received, held back until it is shown.
		/// </summary>
		private struct HistoricalDataTemp
		{
			public string sTempBonus;

			public string sTempRounds;

			public string sTempTotalBet;

			public string sTempScore;
		}

		public List<UILabel> m_listTxtNoBonusRounds = new List<UILabel>();

		public UILabel m_NoBonusRound_0;

		private List<HistoricalData> m_listHistoricalData = new List<HistoricalData>();

		/// <summary>
		/// Null when nothing is waiting. Otherwise six received rows that the next
		/// updateHistoricalData will show.
		/// </summary>
		private List<HistoricalDataTemp> m_listHistoricalDataTemp;

		private bool m_bPlaying;

		private int i;

		public bool _bPlaying
		{
			set
			{
				m_bPlaying = value;
			}
		}

		public void init()
		{
			// Rows exist only after Awake has run, so calling this earlier leaves the history
			// labels untouched.
			for (i = 0; i < m_listHistoricalData.Count; i++)
			{
				m_listHistoricalData[i].txtBonus.text = "0";
				m_listHistoricalData[i].txtRounds.text = "0";
				m_listHistoricalData[i].txtTotalBet.text = "0";
				m_listHistoricalData[i].txtScore.text = "0";
			}
			for (i = 0; i < m_listTxtNoBonusRounds.Count; i++)
			{
				m_listTxtNoBonusRounds[i].text = "0";
			}
			m_NoBonusRound_0.text = m_listTxtNoBonusRounds[0].text;
		}

		/// <summary>
		/// Wraps the bytes from iStartIndex onward in a ByteArray and reads them with the overload
		/// below.
		/// </summary>
		public void setNoBonusRounds(ref byte[] data, int iDataLength, int iStartIndex)
		{
			byte[] tail = A.NetUtil.Slice(data, iStartIndex, data.Length - iStartIndex);
			ByteArray bt = new ByteArray(tail);
			setNoBonusRounds(ref bt, iDataLength);
		}

		/// <summary>
		/// Reads one integer of iDataLength bytes per counter, in list order, and copies counter 0
		/// to the separate m_NoBonusRound_0 label.
		/// </summary>
		public void setNoBonusRounds(ref ByteArray bt, int iDataLength)
		{
			for (i = 0; i < m_listTxtNoBonusRounds.Count; i++)
			{
				m_listTxtNoBonusRounds[i].text = bt.readInt(iDataLength) + string.Empty;
			}
			m_NoBonusRound_0.text = m_listTxtNoBonusRounds[0].text;
		}

		public void setHistoricalData(ref byte[] data, int iStartIndex)
		{
			byte[] tail = A.NetUtil.Slice(data, iStartIndex, data.Length - iStartIndex);
			ByteArray bt = new ByteArray(tail);
			setHistoricalData(bt);
		}

		/// <summary>
		/// The data is laid out by column: six 2-byte bonus values, six 2-byte round values, six
		/// 4-byte total bets, then six 4-byte scores, 72 bytes in all.
		/// </summary>
		public void setHistoricalData(ByteArray bt)
		{
			for (i = 0; i < m_listHistoricalData.Count; i++)
			{
				m_listHistoricalData[i].txtBonus.text = bt.readInt(2) + string.Empty;
			}
			for (i = 0; i < m_listHistoricalData.Count; i++)
			{
				m_listHistoricalData[i].txtRounds.text = bt.readInt(2) + string.Empty;
			}
			for (i = 0; i < m_listHistoricalData.Count; i++)
			{
				m_listHistoricalData[i].txtTotalBet.text = bt.readInt(4) + string.Empty;
			}
			for (i = 0; i < m_listHistoricalData.Count; i++)
			{
				m_listHistoricalData[i].txtScore.text = bt.readInt(4) + string.Empty;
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
		/// Starts reading at index, which is 1 through the shorter overloads, so the byte before it
		/// is skipped. The method always returns true.
		/// </summary>
		public bool recvHistoricalData(ByteArray bt, int index)
		{
			bt.position = index;
			m_listHistoricalDataTemp = null;
			// Outside play the rows are shown at once. During play they are read in the same
			// column order but only stored.
			if (!m_bPlaying)
			{
				setHistoricalData(bt);
			}
			else
			{
				HistoricalDataTemp[] rows = new HistoricalDataTemp[6];
				for (i = 0; i < rows.Length; i++)
				{
					rows[i].sTempBonus = bt.readInt(2) + string.Empty;
				}
				for (i = 0; i < rows.Length; i++)
				{
					rows[i].sTempRounds = bt.readInt(2) + string.Empty;
				}
				for (i = 0; i < rows.Length; i++)
				{
					rows[i].sTempTotalBet = bt.readInt(4) + string.Empty;
				}
				for (i = 0; i < rows.Length; i++)
				{
					rows[i].sTempScore = bt.readInt(4) + string.Empty;
				}
				m_listHistoricalDataTemp = new List<HistoricalDataTemp>(rows);
			}
			return true;
		}

		/// <summary>
		/// Held server rows take priority over the local tally. Row 0 is updated locally only when
		/// no rows are waiting.
		/// </summary>
		public void updateHistoricalData(bool bISBonus, int iBetMoney, int iScore, int iBonusTime = 1)
		{
			if (m_listHistoricalDataTemp != null)
			{
				for (i = 0; i < m_listHistoricalData.Count; i++)
				{
					HistoricalData historicalData = m_listHistoricalData[i];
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
				// Row 0 is the current entry. It parses its own label text, adds iBonusTime
				// bonuses if there was a bonus, one round, the bet and the score, and writes the
				// sums back.
				HistoricalData historicalData2 = m_listHistoricalData[0];
				if (bISBonus)
				{
					historicalData2.txtBonus.text = (int.Parse(historicalData2.txtBonus.text) + iBonusTime).ToString();
				}
				historicalData2.txtRounds.text = (int.Parse(historicalData2.txtRounds.text) + 1).ToString();
				historicalData2.txtTotalBet.text = (int.Parse(historicalData2.txtTotalBet.text) + iBetMoney).ToString();
				historicalData2.txtScore.text = (int.Parse(historicalData2.txtScore.text) + iScore).ToString();
			}
			UpdateNoBonusRounds(bISBonus);
		}

		/// <summary>
		/// A bonus pushes every counter one place along and starts counter 0 again at "0", for
		/// example [4, 7, 2] becomes [0, 4, 7]. Without a bonus, counter 0 goes up by one.
		/// </summary>
		public void UpdateNoBonusRounds(bool bISBonus)
		{
			m_bPlaying = false;
			if (bISBonus)
			{
				for (i = m_listTxtNoBonusRounds.Count - 1; i > -1; i--)
				{
					if (i > 0)
					{
						m_listTxtNoBonusRounds[i].text = m_listTxtNoBonusRounds[i - 1].text;
					}
					else
					{
						m_listTxtNoBonusRounds[i].text = "0";
					}
				}
			}
			else
			{
				m_listTxtNoBonusRounds[0].text = (int.Parse(m_listTxtNoBonusRounds[0].text) + 1).ToString();
			}
			m_NoBonusRound_0.text = m_listTxtNoBonusRounds[0].text;
		}

		/// <summary>
		/// Finds the labels of rows 0..5 under the Bonus, Rounds, TotalBet and Score children by
		/// name and sets each to "0". Every later method depends on these six rows.
		/// </summary>
		private void Awake()
		{
			for (i = 0; i < 6; i++)
			{
				HistoricalData item = default(HistoricalData);
				item.txtBonus = base.transform.Find("Bonus/txtBonus" + i).GetComponent<UILabel>();
				item.txtRounds = base.transform.Find("Rounds/txtRounds" + i).GetComponent<UILabel>();
				item.txtTotalBet = base.transform.Find("TotalBet/txtTotalBet" + i).GetComponent<UILabel>();
				item.txtScore = base.transform.Find("Score/txtScore" + i).GetComponent<UILabel>();
				item.txtBonus.text = "0";
				item.txtRounds.text = "0";
				item.txtTotalBet.text = "0";
				item.txtScore.text = "0";
				m_listHistoricalData.Add(item);
			}
		}
	}
}

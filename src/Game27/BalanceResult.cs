/*
 * Builds a round's settlement panel. It folds 50 per-slot bets into 15 display rows and pays
 * flagged slots at fixed or extra-boosted multipliers. It then writes the row labels. init must
 * run first with the owning BetArea, because setWinList writes each paying slot's payout into that
 * BetArea's m_nWinScores and reports the summed win to the BetArea's own m_Mother. reset zeroes
 * the rows and labels, and show and hide toggle the panel root.
 */
using UnityEngine;

namespace Game27 {
	
	public class BalanceResult : MonoBehaviour {
		BetArea m_Mother;
		public GameObject m_goBalanceResult;
		public UILabel[] m_txtBets = new UILabel[15];
		public UILabel[] m_txtWins = new UILabel[15];
		/// <summary>
		/// Rows 0 to 13 hold grouped bet types and row 14 holds the totals. Each array is paired
		/// index-for-index with the label arrays above.
		/// </summary>
		public int[] m_nBets = new int[15];
		public int[] m_nWins = new int[15];
		public int i;
		int totalWin;


		/// <summary>
		/// Keeps the owner for later payout writes and starts with the panel hidden.
		/// </summary>
		public void init(BetArea mother)
		{
			m_Mother = mother;

			hide();
		}
		public void show()
		{
			m_goBalanceResult.SetActive(true);
		}
		public void hide()
		{
			m_goBalanceResult.SetActive(false);
		}

		/// <summary>
		/// Expects betScore, winItem and addWin to have at least 50 entries and si at least 3. A
		/// slot pays only when its winItem entry equals 2. Other slots leave their m_nWinScores
		/// entry unwritten by this method.
		/// </summary>
		public void setWinList(int[] betScore, int[] winItem, int[] addWin, int[] si, int winScore)
		{
			// totalWin is a field, so it is cleared here to keep earlier rounds from adding up.
			totalWin = 0; ;
			for (i = 0; i < 15; i++)
			{
				m_nBets[i] = 0;
				m_nWins[i] = 0;
			}

			// bet
			for (i = 0; i <= 5; i++)
			{
				m_nBets[0] += betScore[i];
			}
			m_nBets[1] = betScore[6];
			for (i = 7; i <= 12; i++)
			{
				m_nBets[2] += betScore[i];
			}
			// Slots pair up symmetrically around 39 (13 with 26, down to 19 with 20), and each
			// pair shares one row.
			m_nBets[3] += betScore[13] + betScore[26];
			m_nBets[4] += betScore[14] + betScore[25];
			m_nBets[5] += betScore[15] + betScore[24];
			m_nBets[6] += betScore[16] + betScore[23];
			m_nBets[7] += betScore[17] + betScore[22];
			m_nBets[8] += betScore[18] + betScore[21];
			m_nBets[9] += betScore[19] + betScore[20];
			for (i = 27; i <= 41; i++)
			{
				m_nBets[10] += betScore[i];
			}
			for (i = 42; i <= 47; i++)
			{
				m_nBets[11] += betScore[i];
			}
			m_nBets[12] = betScore[48];
			m_nBets[13] = betScore[49];

			// Row 14's bet is the plain sum of all 50 slots.
			for (i = 0; i < 50; i++)
			{
				m_nBets[14] += betScore[i];
			}


			// win
			for (i = 0; i <= 5; i++)
			{
				if (winItem[i] == 2)
				{
					// The base 211 and the slot's addWin are rounded separately for the row. For
					// example, a bet of 10 with addWin 5 gives 2110 + 50 = 2160, which matches 10
					// * 216 stored for the slot.
					m_nWins[0] += Mathf.RoundToInt(betScore[i] * 211);
					m_nWins[0] += Mathf.RoundToInt(betScore[i] * addWin[i]);

					m_Mother.m_nWinScores[i] = Mathf.RoundToInt(betScore[i] * (211 + addWin[i]));
				}
			}
			if (winItem[6] == 2)
			{
				m_nWins[1] = Mathf.RoundToInt(betScore[6] * 35);
				m_nWins[1] += Mathf.RoundToInt(betScore[6] * addWin[6]);

				m_Mother.m_nWinScores[6] = Mathf.RoundToInt(betScore[6] * (35 + addWin[6]));
			}
			for (i = 7; i <= 12; i++)
			{
				if (winItem[i] == 2)
				{
					// Fractional multipliers go through Mathf.RoundToInt. For example, a bet of 5
					// gives 66.
					m_nWins[2] += Mathf.RoundToInt(betScore[i] * 13.2f);

					m_Mother.m_nWinScores[i] = Mathf.RoundToInt(betScore[i] * 13.2f);
				}
			}
			// Within each pair the else-if pays at most one slot. If both are flagged, only the
			// lower index is counted.
			if (winItem[13] == 2)
			{
				m_nWins[3] += Mathf.RoundToInt(betScore[13] * 70);
				m_Mother.m_nWinScores[13] = Mathf.RoundToInt(betScore[13] * 70);
			}
			else if (winItem[26] == 2)
			{
				m_nWins[3] += Mathf.RoundToInt(betScore[26] * 70);
				m_Mother.m_nWinScores[26] = Mathf.RoundToInt(betScore[26] * 70);
			}
			if (winItem[14] == 2)
			{
				m_nWins[4] += Mathf.RoundToInt(betScore[14] * 35);
				m_Mother.m_nWinScores[14] = Mathf.RoundToInt(betScore[14] * 35);
			}
			else if (winItem[25] == 2)
			{
				m_nWins[4] += Mathf.RoundToInt(betScore[25] * 35);
				m_Mother.m_nWinScores[25] = Mathf.RoundToInt(betScore[25] * 35);
			}
			if (winItem[15] == 2)
			{
				m_nWins[5] += Mathf.RoundToInt(betScore[15] * 21);
				m_Mother.m_nWinScores[15] = Mathf.RoundToInt(betScore[15] * 21);
			}
			else if (winItem[24] == 2)
			{
				m_nWins[5] += Mathf.RoundToInt(betScore[24] * 21);
				m_Mother.m_nWinScores[24] = Mathf.RoundToInt(betScore[24] * 21);
			}
			if (winItem[16] == 2)
			{
				m_nWins[6] += Mathf.RoundToInt(betScore[16] * 14);
				m_Mother.m_nWinScores[16] = Mathf.RoundToInt(betScore[16] * 14);
			}
			else if (winItem[23] == 2)
			{
				m_nWins[6] += Mathf.RoundToInt(betScore[23] * 14);
				m_Mother.m_nWinScores[23] = Mathf.RoundToInt(betScore[23] * 14);
			}
			if (winItem[17] == 2)
			{
				m_nWins[7] += Mathf.RoundToInt(betScore[17] * 10);
				m_Mother.m_nWinScores[17] = Mathf.RoundToInt(betScore[17] * 10);
			}
			else if (winItem[22] == 2)
			{
				m_nWins[7] += Mathf.RoundToInt(betScore[22] * 10);
				m_Mother.m_nWinScores[22] = Mathf.RoundToInt(betScore[22] * 10);
			}
			if (winItem[18] == 2)
			{
				m_nWins[8] += Mathf.RoundToInt(betScore[18] * 8.45f);
				m_Mother.m_nWinScores[18] = Mathf.RoundToInt(betScore[18] * 8.45f);
			}
			else if (winItem[21] == 2)
			{
				m_nWins[8] += Mathf.RoundToInt(betScore[21] * 8.45f);
				m_Mother.m_nWinScores[21] = Mathf.RoundToInt(betScore[21] * 8.45f);
			}
			if (winItem[19] == 2)
			{
				// For example, a bet of 10 at 7.8 gives 78.
				m_nWins[9] += Mathf.RoundToInt(betScore[19] * 7.8f);
				m_Mother.m_nWinScores[19] = Mathf.RoundToInt(betScore[19] * 7.8f);
			}
			else if (winItem[20] == 2)
			{
				m_nWins[9] += Mathf.RoundToInt(betScore[20] * 7.8f);
				m_Mother.m_nWinScores[20] = Mathf.RoundToInt(betScore[20] * 7.8f);
			}
			for (i = 27; i <= 41; i++)
			{
				if (winItem[i] == 2)
				{
					m_nWins[10] += Mathf.RoundToInt(betScore[i] * 7);
					m_nWins[10] += Mathf.RoundToInt(betScore[i] * addWin[i]);

					m_Mother.m_nWinScores[i] = Mathf.RoundToInt(betScore[i] * (7 + addWin[i]));
				}
			}
			int addNumber = 0;
			// Slots 42 to 47 stand for the values 1 to 6 (i - 41). addNumber counts how many of
			// the three si entries equal that value: 1 match pays 2x, 2 match 3.3x and 3 match
			// 13x. With no match, a flagged slot pays nothing.
			for (i = 42; i <= 47; i++)
			{
				if (winItem[i] == 2)
				{
					addNumber = 0;
					for (int j = 0; j < 3; j++)
					{
						if (si[j] == (i - 41)) addNumber += 1;
					}

					if (addNumber == 1)
					{
						m_nWins[11] += Mathf.RoundToInt(betScore[i] * 2);
						m_Mother.m_nWinScores[i] = Mathf.RoundToInt(betScore[i] * 2);
					}
					else if (addNumber == 2)
					{
						m_nWins[11] += Mathf.RoundToInt(betScore[i] * 3.3f);
						m_Mother.m_nWinScores[i] = Mathf.RoundToInt(betScore[i] * 3.3f);
					}
					else if (addNumber == 3)
					{
						m_nWins[11] += Mathf.RoundToInt(betScore[i] * 13);
						m_Mother.m_nWinScores[i] = Mathf.RoundToInt(betScore[i] * 13);
					}
					
				}
			}
			if (winItem[48] == 2)
			{
				m_nWins[12] = Mathf.RoundToInt(betScore[48] * 2.02f);
				m_Mother.m_nWinScores[48] = Mathf.RoundToInt(betScore[48] * 2.02f);
			}
			if (winItem[49] == 2)
			{
				m_nWins[13] = Mathf.RoundToInt(betScore[49] * 2.02f);
				m_Mother.m_nWinScores[49] = Mathf.RoundToInt(betScore[49] * 2.02f);
			}

			// Row 14 shows the winScore passed in, not a sum of the computed rows.
			m_nWins[14] = winScore;

			for (i = 0; i < 15; i++)
			{
				m_txtBets[i].text = m_nBets[i].ToString();
				m_txtWins[i].text = m_nWins[i].ToString();
			}

			// Only rows 0 to 13 feed totalWin, so the passed-in winScore is excluded from the
			// value reported upward.
			for (i = 0; i <= 13; i++)
			{
				totalWin += m_nWins[i];
			}
			m_Mother.m_Mother.setSelfTotalWin(totalWin);
		}

		/// <summary>
		/// Clears the rows and refreshes every label. It leaves totalWin and the owner's
		/// m_nWinScores unchanged.
		/// </summary>
		public void reset()
		{
			for (i = 0; i < 15; i++)
			{
				m_nBets[i] = 0;
				m_nWins[i] = 0;

				m_txtBets[i].text = m_nBets[i].ToString();
				m_txtWins[i].text = m_nWins[i].ToString();
			}
		}
	}
}

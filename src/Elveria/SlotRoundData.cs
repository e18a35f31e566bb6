/*
 * Builds one spin result from 17 incoming symbols and scores it. The constructor lays the symbols
 * into a reel-by-row grid using the position table in the game's basic data. CheckPrize then walks
 * the reels left to right from rows 0 and 1 of the first reel. On each later reel it collects
 * every row that holds the head symbol or symbol 9. When a qualifying run ends, CheckPrizePos
 * expands the collected rows into every combination, and AddLineData turns each one into a
 * LineData whose constructor computes the payout. ConutTotalScore sums those payouts into
 * m_lTotalWin, and the loop counters i and j are fields shared by these methods.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Elveria
{
	public class SlotRoundData
	{
		private long m_lTotalBet;
		private int m_nRollNum;
		private int m_nRowNum;

		/// <summary>
		/// Number of symbols a result must carry; the constructor rejects any other count and reads
		/// the position table at indices 0 to 16.
		/// </summary>
		private int dataLength = 17;
		private int roll;
		private int row;

		/// <summary>
		/// These loop counters are shared by the constructor, CheckPrize and ConutTotalScore, so a
		/// call made inside one of their loops that also loops over the field i or j would
		/// overwrite the outer counter.
		/// </summary>
		private int i = 0;
		private int j = 0;

		private int headIcon;
		private int continuoisCount;

		public List<LineData> m_LineData = new List<LineData>();
		public bool[][] m_bBonusIcon;
		public SingleRoller.IconData[][] m_IconData;

		public long m_lTotalWin;
		private List<LineData.PrizeData> listPrizeData = new List<LineData.PrizeData>();

		/// <summary>
		/// One list per reel holding the rows that continue the current line; CheckPrize clears and
		/// fills indices 0 to 4, so the game needs at least five reels.
		/// </summary>
		private List<List<int>> tempIconPos = new List<List<int>>();

		private int icon;
		private bool hasScore; // 判斷線獎有沒有滿足賠率
		private bool m_bHasSameIcon; // 判斷線獎有沒有滿足連線數
		public SlotRoundData(long totalBet, SingleRoller.IconData[] target)
		{
			if (target.Length != dataLength)  // 判斷資料數量和給本地的資料是否相符
			{
				// Returning here leaves the grids null, m_LineData empty and m_lTotalWin at 0.
				return;
			}

			m_lTotalBet = totalBet;

			m_nRollNum = GameRoot.instance.m_GameBasicData.ROLL_NUM;
			m_IconData = new SingleRoller.IconData[m_nRollNum][];
			m_bBonusIcon = new bool[m_nRollNum][];
			for (i = 0; i < m_nRollNum; i++)
			{
				m_nRowNum = GameRoot.instance.m_GameBasicData.ROW_NUM[i];  //需要的轉輪數
				m_IconData[i] = new SingleRoller.IconData[m_nRowNum];
				m_bBonusIcon[i] = new bool[m_nRowNum];
				tempIconPos.Add(new List<int>());
				for (j = 0; j < m_nRowNum; j++)
				{
					m_IconData[i][j] = new SingleRoller.IconData();
				}
			}


			// Entry i of target goes to the reel and row given by position entry i, so the table,
			// not the order of target, decides the layout.
			for (i = 0; i < dataLength; i++)
			{
				roll = GameRoot.instance.m_GameBasicData.m_DataPosChangeFieldData[i].m_nRoll;  //第幾輪轉輪
				row = GameRoot.instance.m_GameBasicData.m_DataPosChangeFieldData[i].m_nRow;    //第幾列轉輪(共四列)
				m_IconData[roll][row].m_Icon = target[i].m_Icon;
				m_IconData[roll][row].m_Show20Percent = target[i].m_Show20Percent;
			}

			// CheckPrize has to run first, because the total only sums the LineData entries that
			// CheckPrize creates.
			CheckPrize();
			ConutTotalScore();
		}


		/// <summary>
		/// 檢查中獎資料
		/// </summary>
		void CheckPrize()
		{
			// 記錄哪些是Bonus圖示(因為Bonus圖示沒有線獎，但是跟某些圖示要算中獎線，得個別記錄)
			for (i = 2; i < m_IconData.Length; i++)
			{
				for (j = 0; j < m_IconData[i].Length; j++)
				{
					icon = m_IconData[i][j].m_Icon;
					// The loop starts at reel 2, so reels 0 and 1 keep false bonus flags even when
					// they show icon 10.
					if (icon == 10)
					{
						m_bBonusIcon[i][j] = true;
					}

				}
			}
			// 總共有2條線
			for (int line = 0; line < 2; line++)
			{
				// This clears the rows kept from the previous line; the first reel only ever
				// contributes the starting row.
				for (i = 0; i < 5; i++)
				{
					tempIconPos[i].Clear();
				}

				// Only rows 0 and 1 of the first reel start a line, and the symbol there is what
				// later reels must match.
				headIcon = m_IconData[0][line].m_Icon;

				m_bHasSameIcon = false;
				hasScore = false;
				tempIconPos[0].Add(line);
				roll = 1;
				row = 0;
				m_nRowNum = 0;
				continuoisCount = 1;

				for (i = 1; i < 5; i++)
				{
					roll = i;
					row = 0;
					m_nRowNum = GameRoot.instance.m_GameBasicData.ROW_NUM[roll];
					m_bHasSameIcon = false;
					for (j = 0; j < m_nRowNum; j++)
					{
						row = j;
						icon = m_IconData[roll][row].m_Icon;
						// Symbol 9 matches any head symbol, and every matching row on the reel is
						// kept, so one reel can add several rows.
						if (icon == headIcon || icon == 9)
						{
							m_bHasSameIcon = true;
							tempIconPos[roll].Add(row);

						}
					}

					// 判斷線獎有沒有滿足連線數
					if (m_bHasSameIcon && continuoisCount < 5)
					{
						continuoisCount++;
					}
					// The run is judged at the first reel with no match or once five reels match.
					// Example: head 5, reel 1 matches rows 1 and 3, reel 2 has none;
					// continuoisCount is 2, 5 lies in 4..8, so two lines are added. A head outside
					// 0..8, such as 9 or 10, never scores.
					if (!m_bHasSameIcon || (m_bHasSameIcon && continuoisCount == 5))
					{
						// 判斷線獎有沒有滿足條件
						if (continuoisCount >= 2)
						{
							if (headIcon >= 4 && headIcon <= 8)
							{
								// 第一圖示為C~G線獎
								hasScore = true;
							}
							else if (headIcon >= 0 && headIcon <= 3)
							{
								// 第一圖示為A~D線獎
								if (continuoisCount >= 3)
								{
									hasScore = true;
								}
							}
						}
						if (hasScore)
						{
							// 找出所有組合中符合線獎的資料
							CheckPrizePos(continuoisCount);
						}

						// 判斷線獎結束
						break;
					}
				}
			}

        }

		/// <summary>
		/// 印出得獎資料
		/// </summary>
		void PrintLineData()
		{
			Debug.Log("印出得獎資料----------------------");

			for (int i = 0; i < m_LineData.Count; i++)
			{
				string msg = string.Empty;

				int icon = m_LineData[i].m_nIcon;
				msg += ("中獎圖示 : " + icon + "(" + GameRoot.instance.m_GameBasicData.m_sIconTypeNames[icon] + ")，");

				long lScore = m_LineData[i].m_lScore;
				msg += ("分數 : " + lScore + "，");

				msg += "位置 : ";
				List<LineData.PrizeData> prizeData = m_LineData[i].m_nPrizeData;
				for (int j = 0; j < prizeData.Count; j++)
				{
					// Reel and row are printed 1-based.
					msg += ("[第 " + (prizeData[j].m_FieldData.m_nRoll + 1) + " 輪," +
					"第 " + (prizeData[j].m_FieldData.m_nRow + 1) + "列]，");
				}

				Debug.Log(msg);
			}
		}

		/// <summary>
		/// 找出所有組合
		/// </summary>
		private void CheckPrizePos(int continuoisCount)
		{
			/*
			 * 每個轉輪都有數種結果，如果中獎是連三或以上的組合
			 * 再連三或以上的組合中就可能有多種中獎組合
			 */
			int[] pos = new int[continuoisCount];
			// The nested loops produce every combination across the first continuoisCount reels.
			// For a run of three with 1, 2 and 3 rows, that gives 1 × 2 × 3 = 6 lines. Reusing pos
			// between calls works because AddLineData copies its values.
			for (int i = 0; i < tempIconPos[0].Count; i++)
			{
				pos[0] = tempIconPos[0][i];

				for (int j = 0; j < tempIconPos[1].Count; j++)
				{
					pos[1] = tempIconPos[1][j];
					if (continuoisCount == 2)
					{
						AddLineData(pos);

					}
					else
					{
						for (int k = 0; k < tempIconPos[2].Count; k++)
						{
							pos[2] = tempIconPos[2][k];
							if (continuoisCount == 3)
							{
								AddLineData(pos);
							}
							else
							{
								for (int h = 0; h < tempIconPos[3].Count; h++)
								{
									pos[3] = tempIconPos[3][h];
									if (continuoisCount == 4)
									{
										AddLineData(pos);

									}
									else
									{
										for (int l = 0; l < tempIconPos[4].Count; l++)
										{
											pos[4] = tempIconPos[4][l];
											AddLineData(pos);
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// 加入中獎資料
		/// </summary>
		void AddLineData(int[] pos)
		{
            int nIcon = 0;
			// listPrizeData is a shared buffer that is cleared on each call; LineData copies it
			// into its own list, so clearing it here leaves stored lines intact.
			listPrizeData.Clear();
			for (int i = 0; i < pos.Length; i++)
			{
				LineData.PrizeData prizeData = new LineData.PrizeData();
				prizeData.m_FieldData = new GameBasicData.FieldData();
				prizeData.m_FieldData.m_nRoll = i;
				prizeData.m_FieldData.m_nRow = pos[i];

				prizeData.m_IconData = m_IconData[i][pos[i]];
				if (i == 0)
				{
					// The reel 0 symbol is the head symbol, so wilds on later reels pay at the
					// head symbol's rate.
					nIcon = prizeData.m_IconData.m_Icon;
				}

				listPrizeData.Add(prizeData);
			}

			LineData lineData = new LineData(nIcon, m_lTotalBet, listPrizeData);
			
            m_LineData.Add(lineData);
        }

		void ConutTotalScore()
		{
			for (i = 0; i < m_LineData.Count; i++)
			{
				// m_lTotalWin starts at 0 and is summed only once, from the constructor.
				m_lTotalWin += m_LineData[i].m_lScore;
			}
        }

		public class LineData
		{
			public int m_nIcon;
			public long m_lScore;
			public List<PrizeData> m_nPrizeData;

			public LineData(int icon, long totalBet, List<PrizeData> prizeData)
			{
				m_nIcon = icon;

				// 計算分數
				int count = prizeData.Count;
				// The row is picked by symbol and the column by run length minus two, so runs of 2
				// to 5 read columns 0 to 3.
				int pay = GameRoot.instance.m_GameBasicData.m_Pays[icon][count - 2];
				// 每隻金魚都不一樣
				int percent = 0;
				// Each symbol in the line flagged m_Show20Percent adds 20 percent to the payout.
				for (int i = 0; i < count; i++)
				{
					if (prizeData[i].m_IconData.m_Show20Percent)
					{
						percent += 20;
					}
				}
				// Both divisions are integer and truncate. Example: totalBet 1000, pay 50, percent
				// 40 gives 1000 × 50 × 140 = 7,000,000, then 70,000, then 700.
				m_lScore = ((totalBet * pay * (100 + percent)) / 100) / 100;
				m_nPrizeData = new List<PrizeData>(prizeData);
			}

			public struct PrizeData
			{
				public SingleRoller.IconData m_IconData;
				public GameBasicData.FieldData m_FieldData;
			}
		}

	}
}

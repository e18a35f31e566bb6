/*
 * Decodes one spin result from a server byte buffer and recomputes its payout on the client.
 * InitGame reads the server's money and win, then the base grid, then one grid per free spin
 * granted by the base grid, then bonus picks when enough bonus icons appear. Every decoded win
 * adds into m_GameData.m_iWinMoney, which is finally compared with the server win. Line wins come
 * from CheckLine and SetLineData walking m_LineDataMap over an 80-cell icon list. After InitGame,
 * callers step through spins with IsNextGame and read the current one with GetNormalData.
 */
using System;

namespace Game46
{
	public class CDataMgr
	{
		/// <summary>
		/// Cell numbers in these tables follow the order SetNormalData builds: cells 0-19 are a
		/// 5-column by 4-row grid stored column by column (cell = column*4 + row), and cells 20-79
		/// are a 5-column by 12-row grid (cell = 20 + column*12 + row).
		/// </summary>
		public CDataMgr()
		{
			// Per-round multipliers for the bonus game; SetBonusData stops advancing at the last
			// entry.
			this.m_BonusRatio = new long[]
			{
				1L,
				2L,
				5L,
				10L,
				20L,
				50L,
				100L,
				200L
			};
			// Indexed by icon number, then by run length minus 3. Rows 11 and 12 are the free and
			// bonus icons and pay nothing here, and the wild row pays only for five. Example: icon
			// 0 in a run of 4 pays 125 times the base bet.
			this.m_RatioMap = new long[][]
			{
				new long[]
				{
					25L,
					125L,
					1000L
				},
				new long[]
				{
					20L,
					100L,
					800L
				},
				new long[]
				{
					12L,
					60L,
					480L
				},
				new long[]
				{
					10L,
					50L,
					400L
				},
				new long[]
				{
					8L,
					40L,
					320L
				},
				new long[]
				{
					8L,
					40L,
					320L
				},
				new long[]
				{
					6L,
					30L,
					240L
				},
				new long[]
				{
					6L,
					30L,
					240L
				},
				new long[]
				{
					4L,
					20L,
					160L
				},
				new long[]
				{
					4L,
					20L,
					160L
				},
				new long[]
				{
					0L,
					0L,
					400L
				},
				new long[3],
				new long[3]
			};
			// Paylines, one cell per column from left to right, in groups of four: one on the
			// small grid, then three on the large grid, 100 in all. CLineMgr.Init places sprite i
			// from line i's first cell, so child order must match. Example: {20,32,44,56,68} is
			// row 0 of the large grid.
			this.m_LineDataMap = new int[][]
			{
				new int[]
				{
					0,
					4,
					8,
					12,
					16
				},
				new int[]
				{
					20,
					32,
					44,
					56,
					68
				},
				new int[]
				{
					21,
					33,
					45,
					57,
					69
				},
				new int[]
				{
					22,
					34,
					46,
					58,
					70
				},
				new int[]
				{
					1,
					5,
					9,
					13,
					17
				},
				new int[]
				{
					23,
					35,
					47,
					59,
					71
				},
				new int[]
				{
					24,
					36,
					48,
					60,
					72
				},
				new int[]
				{
					25,
					37,
					49,
					61,
					73
				},
				new int[]
				{
					2,
					6,
					10,
					14,
					18
				},
				new int[]
				{
					26,
					38,
					50,
					62,
					74
				},
				new int[]
				{
					27,
					39,
					51,
					63,
					75
				},
				new int[]
				{
					28,
					40,
					52,
					64,
					76
				},
				new int[]
				{
					3,
					7,
					11,
					15,
					19
				},
				new int[]
				{
					29,
					41,
					53,
					65,
					77
				},
				new int[]
				{
					30,
					42,
					54,
					66,
					78
				},
				new int[]
				{
					31,
					43,
					55,
					67,
					79
				},
				new int[]
				{
					0,
					5,
					10,
					13,
					16
				},
				new int[]
				{
					20,
					33,
					46,
					57,
					68
				},
				new int[]
				{
					21,
					34,
					47,
					58,
					69
				},
				new int[]
				{
					22,
					35,
					48,
					59,
					70
				},
				new int[]
				{
					3,
					6,
					9,
					14,
					19
				},
				new int[]
				{
					23,
					36,
					49,
					60,
					71
				},
				new int[]
				{
					24,
					37,
					50,
					61,
					72
				},
				new int[]
				{
					25,
					38,
					51,
					62,
					73
				},
				new int[]
				{
					2,
					5,
					8,
					13,
					18
				},
				new int[]
				{
					26,
					39,
					52,
					63,
					74
				},
				new int[]
				{
					27,
					40,
					53,
					64,
					75
				},
				new int[]
				{
					28,
					41,
					54,
					65,
					76
				},
				new int[]
				{
					1,
					6,
					11,
					14,
					17
				},
				new int[]
				{
					29,
					42,
					55,
					66,
					77
				},
				new int[]
				{
					31,
					42,
					53,
					66,
					79
				},
				new int[]
				{
					30,
					41,
					52,
					65,
					78
				},
				new int[]
				{
					0,
					5,
					8,
					13,
					16
				},
				new int[]
				{
					29,
					40,
					51,
					64,
					77
				},
				new int[]
				{
					28,
					39,
					50,
					63,
					76
				},
				new int[]
				{
					27,
					38,
					49,
					62,
					75
				},
				new int[]
				{
					3,
					6,
					11,
					14,
					19
				},
				new int[]
				{
					26,
					37,
					48,
					61,
					74
				},
				new int[]
				{
					25,
					36,
					47,
					60,
					73
				},
				new int[]
				{
					24,
					35,
					46,
					59,
					72
				},
				new int[]
				{
					1,
					4,
					9,
					12,
					17
				},
				new int[]
				{
					23,
					34,
					45,
					58,
					71
				},
				new int[]
				{
					22,
					33,
					44,
					57,
					70
				},
				new int[]
				{
					20,
					33,
					44,
					57,
					68
				},
				new int[]
				{
					2,
					7,
					10,
					15,
					18
				},
				new int[]
				{
					21,
					34,
					45,
					58,
					69
				},
				new int[]
				{
					22,
					35,
					46,
					59,
					70
				},
				new int[]
				{
					23,
					36,
					47,
					60,
					71
				},
				new int[]
				{
					1,
					6,
					9,
					14,
					17
				},
				new int[]
				{
					24,
					37,
					48,
					61,
					72
				},
				new int[]
				{
					25,
					38,
					49,
					62,
					73
				},
				new int[]
				{
					26,
					39,
					50,
					63,
					74
				},
				new int[]
				{
					2,
					5,
					10,
					13,
					18
				},
				new int[]
				{
					27,
					40,
					51,
					64,
					75
				},
				new int[]
				{
					28,
					41,
					52,
					65,
					76
				},
				new int[]
				{
					29,
					42,
					53,
					66,
					77
				},
				new int[]
				{
					0,
					5,
					9,
					13,
					16
				},
				new int[]
				{
					30,
					43,
					54,
					67,
					78
				},
				new int[]
				{
					31,
					42,
					55,
					66,
					79
				},
				new int[]
				{
					30,
					41,
					54,
					65,
					78
				},
				new int[]
				{
					3,
					6,
					10,
					14,
					19
				},
				new int[]
				{
					29,
					40,
					53,
					64,
					77
				},
				new int[]
				{
					28,
					39,
					52,
					63,
					76
				},
				new int[]
				{
					27,
					38,
					51,
					62,
					75
				},
				new int[]
				{
					1,
					4,
					8,
					12,
					17
				},
				new int[]
				{
					26,
					37,
					50,
					61,
					74
				},
				new int[]
				{
					25,
					36,
					49,
					60,
					73
				},
				new int[]
				{
					24,
					35,
					48,
					59,
					72
				},
				new int[]
				{
					2,
					7,
					11,
					15,
					18
				},
				new int[]
				{
					23,
					34,
					47,
					58,
					71
				},
				new int[]
				{
					22,
					33,
					46,
					57,
					70
				},
				new int[]
				{
					21,
					32,
					45,
					56,
					69
				},
				new int[]
				{
					1,
					6,
					10,
					14,
					17
				},
				new int[]
				{
					20,
					33,
					45,
					57,
					68
				},
				new int[]
				{
					21,
					34,
					46,
					58,
					69
				},
				new int[]
				{
					22,
					35,
					47,
					59,
					70
				},
				new int[]
				{
					2,
					5,
					9,
					13,
					18
				},
				new int[]
				{
					23,
					36,
					48,
					60,
					71
				},
				new int[]
				{
					24,
					37,
					49,
					61,
					72
				},
				new int[]
				{
					25,
					38,
					50,
					62,
					73
				},
				new int[]
				{
					0,
					4,
					9,
					12,
					16
				},
				new int[]
				{
					26,
					39,
					51,
					63,
					74
				},
				new int[]
				{
					27,
					40,
					52,
					64,
					75
				},
				new int[]
				{
					28,
					41,
					53,
					65,
					76
				},
				new int[]
				{
					3,
					7,
					10,
					15,
					19
				},
				new int[]
				{
					29,
					42,
					54,
					66,
					77
				},
				new int[]
				{
					30,
					43,
					55,
					67,
					78
				},
				new int[]
				{
					31,
					42,
					54,
					66,
					79
				},
				new int[]
				{
					1,
					5,
					8,
					13,
					17
				},
				new int[]
				{
					30,
					41,
					53,
					65,
					78
				},
				new int[]
				{
					29,
					40,
					52,
					64,
					77
				},
				new int[]
				{
					28,
					39,
					51,
					63,
					76
				},
				new int[]
				{
					2,
					6,
					11,
					14,
					18
				},
				new int[]
				{
					27,
					38,
					50,
					62,
					75
				},
				new int[]
				{
					26,
					37,
					49,
					61,
					74
				},
				new int[]
				{
					25,
					36,
					48,
					60,
					73
				},
				new int[]
				{
					1,
					5,
					10,
					13,
					17
				},
				new int[]
				{
					24,
					35,
					47,
					59,
					72
				},
				new int[]
				{
					23,
					34,
					46,
					58,
					71
				},
				new int[]
				{
					22,
					33,
					45,
					57,
					70
				}
			};
		}

		/// <summary>
		/// Replaced by a new instance on every InitGame call.
		/// </summary>
		public CGameData m_GameData;

		/// <summary>
		/// When set, InitGame skips the comparison with the server win.
		/// </summary>
		public bool m_bTestMode;

		/// <summary>
		/// Multiplier for every line and bonus payout.
		/// </summary>
		private long m_iBaseBet;

		/// <summary>
		/// Index into m_NormalDatas: 0 is the base spin and free spins follow.
		/// </summary>
		private int m_iDataIndex;

		public long[] m_BonusRatio;

		public long[][] m_RatioMap;

		public int[][] m_LineDataMap;

		/// <summary>
		/// Icon numbers also select rows of m_RatioMap.
		/// </summary>
		public static int INT_WILD_ICON = 10;

		public static int INT_FREE_ICON = 11;

		public static int INT_BONUS_ICON = 12;

		/// <summary>
		/// Byte layout read in order: two 4-byte ints (player money, server win), 40 bytes for the
		/// base grid, 40 per free spin, then the rest as bonus data. Free spins and bonus are
		/// judged from the base grid alone.
		/// </summary>
		public void InitGame(ByteArray bt, long iBaseBet)
		{
			this.m_iDataIndex = 0;
			this.m_iBaseBet = iBaseBet;
			this.m_GameData = new CGameData();
			this.m_GameData.m_iServerPlayerMoney = bt.readInt(4);
			this.m_GameData.m_iServerWin = bt.readInt(4);
			this.SetNormalData(bt, false);
			// Both checks also record the cells of the icons they find in m_GameData.
			this.m_GameData.m_iFreeNum = this.GetFreeNum(this.m_GameData.m_NormalDatas[0].ListIcons);
			this.m_GameData.m_bBonus = this.IsBonusGame(this.m_GameData.m_NormalDatas[0].ListIcons);
			for (int i = 0; i < this.m_GameData.m_iFreeNum; i++)
			{
				// A short buffer ends the loop with fewer spins stored than m_iFreeNum; IsNextGame
				// is bounded by the stored count.
				if (bt.available >= 40)
				{
					this.SetNormalData(bt, true);
				}
				else
				{
					UnityEngine.Debug.Log("[Game46.CDataMgr] FreeGame Check Error :" + i + " , FreeNum = " + this.m_GameData.m_iFreeNum);
					break;
				}
			}
			if (this.m_GameData.m_bBonus)
			{
				this.SetBonusData(bt);
			}
			// m_iWinMoney now sums all spins (free ones already doubled) and bonus rounds; on a
			// mismatch the buffer is rewound and every byte is sent as comma-separated decimals.
			if (!this.m_bTestMode && this.m_GameData.m_iWinMoney != this.m_GameData.m_iServerWin)
			{
				bt.position = 0;
				string dump = string.Empty;
				while (bt.available > 0)
				{
					dump = dump + bt.readUnsignedByte() + ",";
				}
				string func = string.Concat(new object[]
				{
					"[Game46] Money Error! CM=",
					this.m_GameData.m_iWinMoney,
					" , SM=",
					this.m_GameData.m_iServerWin
				});
				this.PrintLog(func, dump);
			}
		}

		/// <summary>
		/// With no free spins it returns false and leaves the index alone; otherwise each call
		/// moves on one spin and returns true while one is stored there.
		/// </summary>
		public bool IsNextGame()
		{
			if (this.m_GameData.m_iFreeNum > 0)
			{
				this.m_iDataIndex++;
				if (this.m_iDataIndex < this.m_GameData.m_NormalDatas.Count)
				{
					return true;
				}
			}
			return false;
		}

		public NormalGameData GetNormalData()
		{
			return this.m_GameData.m_NormalDatas[this.m_iDataIndex];
		}

		public bool IsBonusGame()
		{
			return this.m_GameData.m_bBonus;
		}

		public int GetFreeNum()
		{
			return this.m_GameData.m_iFreeNum;
		}

		/// <summary>
		/// Each byte holds two icons, low nibble first, giving 80 icons in row order: 4 rows of 5,
		/// then 12 rows of 5. The loops transpose both grids to column order. Example: raw icon 7
		/// (row 1, column 2) lands at cell 2*4+1 = 9. Free spins pay double.
		/// </summary>
		private void SetNormalData(ByteArray bt, bool bFree = false)
		{
			NormalGameData normalGameData = new NormalGameData();
			System.Collections.Generic.List<int> icons = new System.Collections.Generic.List<int>();
			for (int i = 0; i < 40; i++)
			{
				byte packed = bt.readUnsignedByte();
				icons.Add(packed & 15);
				icons.Add((packed & 240) >> 4);
			}
			for (int j = 0; j < 5; j++)
			{
				for (int k = 0; k < 4; k++)
				{
					normalGameData.ListIcons.Add(icons[j + k * 5]);
				}
			}
			for (int l = 0; l < 5; l++)
			{
				for (int m = 0; m < 12; m++)
				{
					normalGameData.ListIcons.Add(icons[20 + l + m * 5]);
				}
			}
			this.CheckLine(normalGameData);
			if (bFree)
			{
				normalGameData.IWinMoney *= 2L;
			}
			this.m_GameData.m_iWinMoney += normalGameData.IWinMoney;
			this.m_GameData.m_NormalDatas.Add(normalGameData);
		}

		/// <summary>
		/// Lines starting on a free or bonus icon are skipped; a wild start is scored.
		/// </summary>
		private void CheckLine(NormalGameData normalData)
		{
			for (int i = 0; i < this.m_LineDataMap.Length; i++)
			{
				if (normalData.ListIcons[this.m_LineDataMap[i][0]] != CDataMgr.INT_BONUS_ICON && normalData.ListIcons[this.m_LineDataMap[i][0]] != CDataMgr.INT_FREE_ICON)
				{
					this.SetLineData(normalData, i);
				}
			}
		}

		/// <summary>
		/// A wild matches anything; while the run starts with wilds, the first other icon met
		/// becomes the paying icon and later cells must match it. Free and bonus icons stop the
		/// run. Example: wild, wild, 3, 3, 5 gives a run of 4 on icon 3, paying m_RatioMap[3][1] =
		/// 50 times the base bet.
		/// </summary>
		private void SetLineData(NormalGameData data, int iLineIndex)
		{
			int runLength = 1;
			int icon = data.ListIcons[this.m_LineDataMap[iLineIndex][0]];
			for (int i = 1; i < 5; i++)
			{
				int cell = this.m_LineDataMap[iLineIndex][i];
				if (data.ListIcons[cell] == CDataMgr.INT_BONUS_ICON || data.ListIcons[cell] == CDataMgr.INT_FREE_ICON)
				{
					break;
				}
				if (data.ListIcons[cell] != CDataMgr.INT_WILD_ICON && data.ListIcons[cell] != icon && icon != CDataMgr.INT_WILD_ICON)
				{
					break;
				}
				runLength++;
				if (icon == CDataMgr.INT_WILD_ICON && icon != data.ListIcons[cell])
				{
					icon = data.ListIcons[cell];
				}
			}
			// An all-wild run pays only at full length.
			if (icon == CDataMgr.INT_WILD_ICON && runLength < 5)
			{
				return;
			}
			if (runLength >= 3)
			{
				SLineData slineData = new SLineData();
				slineData.IconIndex = icon;
				slineData.LineIndex = iLineIndex;
				data.IWinMoney += this.m_RatioMap[icon][runLength - 3] * this.m_iBaseBet;
				data.ListLineData.Add(slineData);
				// Each wild cell of a winning run is recorded once, even when lines share it.
				for (int j = 0; j < runLength; j++)
				{
					int cell = this.m_LineDataMap[iLineIndex][j];
					if (data.ListIcons[cell] == CDataMgr.INT_WILD_ICON && !data.ListWild.Contains(cell))
					{
						data.ListWild.Add(cell);
					}
				}
			}
		}

		/// <summary>
		/// Only columns 0, 2 and 4 of each grid are searched: i*8 steps two small-grid columns, 20
		/// + i*24 two large-grid columns. The result is the free icon count once at least three of
		/// those six columns hold one, else 0. Example: free icons at cells 0, 9 and 20 grant 3
		/// spins. Found cells go into m_listFree even when 0 is returned.
		/// </summary>
		private int GetFreeNum(System.Collections.Generic.List<int> listIcons)
		{
			int[] groupHasFree = new int[6];
			int freeCount = 0;
			for (int i = 0; i < 3; i++)
			{
				for (int j = 0; j < 4; j++)
				{
					int cell = i * 8 + j;
					if (listIcons[cell] == CDataMgr.INT_FREE_ICON)
					{
						freeCount++;
						this.m_GameData.m_listFree.Add(cell);
						groupHasFree[i] = 1;
					}
				}
				for (int k = 0; k < 12; k++)
				{
					int cell = 20 + i * 24 + k;
					if (listIcons[cell] == CDataMgr.INT_FREE_ICON)
					{
						freeCount++;
						this.m_GameData.m_listFree.Add(cell);
						groupHasFree[i + 3] = 1;
					}
				}
			}
			int groupCount = 0;
			for (int l = 0; l < groupHasFree.Length; l++)
			{
				groupCount += groupHasFree[l];
			}
			if (groupCount >= 3 && freeCount >= 3)
			{
				return freeCount;
			}
			return 0;
		}

		/// <summary>
		/// Counts bonus icons over all 80 cells, recording each cell; eight or more start the bonus
		/// game.
		/// </summary>
		private bool IsBonusGame(System.Collections.Generic.List<int> listIcons)
		{
			int bonusCount = 0;
			for (int i = 0; i < 5; i++)
			{
				for (int j = 0; j < 4; j++)
				{
					int cell = i * 4 + j;
					if (listIcons[cell] == CDataMgr.INT_BONUS_ICON)
					{
						bonusCount++;
						this.m_GameData.m_listBonus.Add(cell);
					}
				}
				for (int k = 0; k < 12; k++)
				{
					int cell = 20 + i * 12 + k;
					if (listIcons[cell] == CDataMgr.INT_BONUS_ICON)
					{
						bonusCount++;
						this.m_GameData.m_listBonus.Add(cell);
					}
				}
			}
			return bonusCount >= 8;
		}

		/// <summary>
		/// Each remaining 4-byte int becomes 7 base-20 digits, lowest first. The first 15 digits
		/// are targets; round r uses digits 15 + r*5 onward as five picks. Play goes on until every
		/// target is matched or a round matches none.
		/// </summary>
		private void SetBonusData(ByteArray bt)
		{
			System.Collections.Generic.List<int> digits = new System.Collections.Generic.List<int>();
			while (bt.available >= 4)
			{
				int packed = bt.readInt();
				for (int i = 0; i < 7; i++)
				{
					digits.Add(packed % 20);
					packed /= 20;
				}
			}
			BonusGameData bonusGameData = new BonusGameData();
			for (int j = 0; j < 15; j++)
			{
				bonusGameData.ListIcons.Add(digits[j]);
			}
			System.Collections.Generic.List<int> targets = new System.Collections.Generic.List<int>(bonusGameData.ListIcons);
			int ratioIndex = 0;
			int round = 0;
			while (targets.Count > 0)
			{
				System.Collections.Generic.List<int> slots = new System.Collections.Generic.List<int>();
				System.Collections.Generic.List<int> matchSlots = new System.Collections.Generic.List<int>();
				System.Collections.Generic.List<int> matches = new System.Collections.Generic.List<int>();
				long roundWin = 0L;
				for (int k = 0; k < 5; k++)
				{
					int pick = digits[15 + round * 5 + k];
					slots.Add(pick);
					// A pick already matched this round pays again without removing another copy
					// from targets.
					if (matches.Contains(pick))
					{
						matchSlots.Add(k);
						// Example: base bet 2 in the second round (ratio 2) pays 400 per hit.
						roundWin += this.m_iBaseBet * this.m_BonusRatio[ratioIndex] * 100L;
					}
					else if (targets.Contains(pick))
					{
						matchSlots.Add(k);
						matches.Add(pick);
						targets.Remove(pick);
						roundWin += this.m_iBaseBet * this.m_BonusRatio[ratioIndex] * 100L;
					}
				}
				SBonusRound bonusRound = default(SBonusRound);
				bonusRound.ListSlot = slots;
				bonusRound.ListMatchSlot = matchSlots;
				bonusRound.ListMatch = matches;
				bonusRound.iWinMoney = roundWin;
				bonusGameData.ListRounds.Add(bonusRound);
				this.m_GameData.m_iWinMoney += roundWin;
				// The losing round is still stored before play stops.
				if (roundWin == 0L)
				{
					break;
				}
				if (ratioIndex < 7)
				{
					ratioIndex++;
				}
				round++;
			}
			this.m_GameData.m_BonusData = bonusGameData;
		}

		/// <summary>
		/// Sends the message under the Game46 tag through ErrorReport.
		/// </summary>
		private void PrintLog(string func, string result)
		{
			ErrorReport.SendDebugLog("Game46", func, result, null);
		}
	}
}

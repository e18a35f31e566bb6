/*
 * Turns a packed byte packet into a series of board rounds on a 25-cell triangle, plus an optional
 * bonus phase, and totals the winnings. The constructor unpacks 4-bit symbols and loads the first
 * 25 onto the board. It then calls FindGroup repeatedly; FindGroup flood-fills same-colour regions
 * through the neighbours given by FindType, GetUpIndex and GetDownIndex. Each call records a
 * MainGameRoundData and marks the winning cells, which the constructor then refills from the
 * symbol stream. Group payouts come from MainGameRate and the bet, and any bytes left after the
 * symbols are replayed by SetBonusData as BonusGameRoundData rounds. All search state lives in
 * shared instance fields, so the helpers depend on the constructor's call order.
 */
using System.Collections.Generic;

namespace Game41
{
	public class MainGameData
	{
		/// <summary>
		/// These symbol values never seed a group. Find lets a wild join a group of any colour, but
		/// a bonus cell never matches a group colour, because seeds exclude it.
		/// </summary>
		public static byte BonusIndex = 7;
		public static byte WiildIndex = 8;
		/// <summary>
		/// Per-colour payout percentage, indexed by group colour 0-6.
		/// </summary>
		public static long[] MainGameRate = new long[]
		{
			65L,
			55L,
			45L,
			35L,
			25L,
			15L,
			5L
		};
		/// <summary>
		/// After a max-level round, every open bonus slot plays at this level. A stored level that
		/// rises above it ends the bonus.
		/// </summary>
		public static byte BonusMaxLevel = 8;
		public int FinalPlayerMoney_Server;
		public int TotalGameMoney_Server;
		public long TotalGameMoney;
		/// <summary>
		/// Unpacked symbols. Entries 0-24 form the opening board, and later entries supply refills.
		/// </summary>
		public byte[] _GameData;
		public List<MainGameData.MainGameRoundData> _RoundDataList = new List<MainGameData.MainGameRoundData>();
		public MainGameData.BonusGameData _BonusGameData;
		private int GameDataLength;
		private int MainGameDataLength;
		private int BonusGameLength;
		private int DataIndex;
		/// <summary>
		/// Position in _GameData of the last symbol placed on the board.
		/// </summary>
		private int CurrentTriangleDataIndex;
		public long m_iBet;
		private ByteArray bt;
		/// <summary>
		/// The live board. Cells are numbered row by row, with rows of 1, 3, 5, 7 and 9 cells
		/// starting at cells 0, 1, 4, 9 and 16.
		/// </summary>
		private byte[] m_CurrentTriangleData = new byte[25];
		/// <summary>
		/// Per-cell probe set for the flood fill: 1 down, 2 right and down, 3 left, right and up, 4
		/// left and down, 5 left, right and down, 6 right, 7 left and right, 8 left.
		/// </summary>
		private byte[] FindType = new byte[]
		{
			1,
			2,
			3,
			4,
			2,
			3,
			5,
			3,
			4,
			2,
			3,
			5,
			3,
			5,
			3,
			4,
			6,
			3,
			7,
			3,
			7,
			3,
			7,
			3,
			8
		};
		/// <summary>
		/// Set to 1 for cells in groups kept this round; the constructor refills exactly these
		/// cells.
		/// </summary>
		private byte[] m_TriangleStatus = new byte[25];
		/// <summary>
		/// Visit state during one search: 0 unvisited, 1 coloured cell claimed by a group, 2 wild
		/// reached by the current group.
		/// </summary>
		private byte[] m_CurrentStatus = new byte[25];
		private List<int> m_CurrentFindList = new List<int>();
		private List<int> m_TempFindList = new List<int>();
		private List<int> m_TempGroupLineIndexList = new List<int>();
		private List<MainGameData.Group> m_TempGroupList = new List<MainGameData.Group>();
		private MainGameData.MainGameRoundData m_tempMainGameRoundData = new MainGameData.MainGameRoundData();
		private int m_tempFindIndex;
		private byte[] m_tempCurrentTriangleData = new byte[25];
		private MainGameData.Group m_TempGroup = new MainGameData.Group();
		private int OpenCount;
		private int BonusDataIndex;
		private bool hasNext;
		private bool m_IsMaxLevel;
		private MainGameData.BonusGameRoundData m_tempBonusGameRoundData;
		private byte[] level = new byte[5];
		private byte[] result = new byte[5];
		public MainGameData(byte[] data, long e_iBet)
		{
			this.m_iBet = e_iBet;
			this.bt = new ByteArray(data);
			// Byte 0 is skipped, bytes 1-8 hold the two readInt(4) totals, and byte 9 is the
			// number of 4-bit symbols.
			this.bt.position = 1;
			this.FinalPlayerMoney_Server = this.bt.readInt(4);
			this.TotalGameMoney_Server = this.bt.readInt(4);
			this.MainGameDataLength = data[9];
			this.BonusGameLength = 0;
			this.GameDataLength = 0;
			this.DataIndex = 0;
			this.TotalGameMoney = 0L;
			// Two symbols fit in each byte, so the byte count rounds up: 31 symbols need 16 bytes
			// and 30 need 15.
			if (this.MainGameDataLength % 2 == 0)
			{
				this.GameDataLength = this.MainGameDataLength / 2;
			}
			else
			{
				this.GameDataLength = (this.MainGameDataLength + 1) / 2;
			}
			// Everything after the header and symbol bytes is bonus data. For example, a 40-byte
			// packet with 31 symbols leaves 40 - 9 - 16 - 1 = 14 bonus bytes.
			this.BonusGameLength = data.Length - 9 - this.GameDataLength - 1;
			this._GameData = new byte[this.MainGameDataLength];
			int i;
			if (this.MainGameDataLength % 2 == 0)
			{
				// Each byte yields its high nibble first, then its low nibble.
				for (i = 10; i < 10 + this.GameDataLength; i++)
				{
					this._GameData[this.DataIndex] = this.CovertByte(data[i], 1, 4);
					this._GameData[this.DataIndex + 1] = this.CovertByte(data[i], 5, 4);
					this.DataIndex += 2;
				}
			}
			else
			{
				for (i = 10; i < 10 + this.GameDataLength - 1; i++)
				{
					this._GameData[this.DataIndex] = this.CovertByte(data[i], 1, 4);
					this._GameData[this.DataIndex + 1] = this.CovertByte(data[i], 5, 4);
					this.DataIndex += 2;
				}
				// With an odd count, only the high nibble of the final byte is used.
				this._GameData[this.DataIndex] = this.CovertByte(data[10 + this.GameDataLength - 1], 1, 4);
				this.DataIndex++;
			}
			if (this.BonusGameLength > 0)
			{
				this._BonusGameData = new MainGameData.BonusGameData();
				this._BonusGameData._GameData = new byte[this.BonusGameLength];
				for (i = 0; i < this.BonusGameLength; i++)
				{
					// After unpacking, DataIndex equals MainGameDataLength in both branches, so
					// the destination index starts at 0.
					this._BonusGameData._GameData[this.DataIndex - this.MainGameDataLength] = data[10 + this.GameDataLength + i];
					this.DataIndex++;
				}
			}
			// The board takes the first 25 symbols, so the packet must carry at least 25.
			for (i = 0; i < 25; i++)
			{
				this.m_CurrentTriangleData[i] = this._GameData[i];
			}
			// Starts at 24, the last symbol already on the board. Each pass evaluates the board
			// through FindGroup, then walks cells 0-24 in order and gives each winning cell the
			// next symbol after CurrentTriangleDataIndex, so lower cell numbers are refilled
			// first.
			for (this.CurrentTriangleDataIndex = 24; this.CurrentTriangleDataIndex < this._GameData.Length; this.CurrentTriangleDataIndex++)
			{
				if (!this.FindGroup(this.m_CurrentTriangleData, this.CurrentTriangleDataIndex))
				{
					break;
				}
				for (i = 0; i < 25; i++)
				{
					if (this.m_TriangleStatus[i] == 1)
					{
						this.CurrentTriangleDataIndex++;
						this.m_CurrentTriangleData[i] = this._GameData[this.CurrentTriangleDataIndex];
					}
				}
			}
			for (i = 0; i < this._RoundDataList.Count; i++)
			{
				for (int j = 0; j < this._RoundDataList[i]._GroupDataList.Count; j++)
				{
					// Pays the colour's percentage of the bet per cell, wilds included, truncated
					// by integer division. Colour 0 with 5 cells and bet 100 gives 65*5*100/100 =
					// 325; with bet 1 and 4 cells it gives 260/100 = 2.
					this._RoundDataList[i]._GroupDataList[j]._Money = MainGameData.MainGameRate[this._RoundDataList[i]._GroupDataList[j]._Color] * this._RoundDataList[i]._GroupDataList[j]._DataList.Count * this.m_iBet / 100L;
					this.TotalGameMoney += this._RoundDataList[i]._GroupDataList[j]._Money;
				}
			}
			if (this._BonusGameData != null)
			{
				// Replays the bonus bytes into rounds, whose money is then added to the main-game
				// total.
				this.SetBonusData(this._BonusGameData._GameData);
				for (i = 0; i < this._BonusGameData._RoundDataList.Count; i++)
				{
					this.TotalGameMoney += this._BonusGameData._RoundDataList[i]._Money;
				}
			}
		}
		/// <summary>
		/// Extracts a field of length bits starting at bit index, where bit 1 is the most
		/// significant. With index 1 this is a plain right shift: 0x3A with (1,4) shifts by 4 and
		/// gives 3.
		/// </summary>
		private byte CovertByte(byte data, int index, int length)
		{
			if (index == 1)
			{
				return (byte)(data >> 8 - index - (length - 1));
			}
			// Clears the bits before the wanted field by subtracting them at their position, then
			// shifts. For 0x3A with (5,4): 3 shifted left by 4 is 0x30, 0x3A - 0x30 = 0x0A, and a
			// shift of 0 leaves 10.
			data -= (byte)(this.CovertByte(data, 1, index - 1) << 7 - (index - 1 - 1));
			return (byte)(data >> 8 - index - (length - 1));
		}
		private bool FindGroup(byte[] e_CurrentTriangleData, int e_CurrentTriangleDataIndex)
		{
			// A fresh array each call, because the round keeps it as its snapshot. Reusing one
			// array would let later refills rewrite earlier rounds.
			this.m_tempCurrentTriangleData = new byte[25];
			for (int i = 0; i < this.m_tempCurrentTriangleData.Length; i++)
			{
				this.m_tempCurrentTriangleData[i] = e_CurrentTriangleData[i];
			}
			this.m_tempMainGameRoundData = new MainGameData.MainGameRoundData();
			this.m_tempMainGameRoundData._TriangleData = this.m_tempCurrentTriangleData;
			for (int i = 0; i < 25; i++)
			{
				this.m_CurrentStatus[i] = 0;
				this.m_TriangleStatus[i] = 0;
			}
			while (true)
			{
				this.m_TempGroupList.Clear();
				this.m_CurrentFindList.Clear();
				this.m_TempFindList.Clear();
				this.m_TempGroupLineIndexList.Clear();
				// When no symbol remains after the current index, the board is recorded with no
				// groups and false tells the constructor to stop. Otherwise the body runs once and
				// returns true.
				if (e_CurrentTriangleDataIndex >= this._GameData.Length - 1)
				{
					break;
				}
				for (int i = 0; i < 25; i++)
				{
					// Each unvisited cell that is neither bonus nor wild seeds a group of its own
					// colour. Cells already claimed by an earlier group keep status 1 and are
					// skipped.
					if (this.m_CurrentStatus[i] == 0 && e_CurrentTriangleData[i] != MainGameData.BonusIndex && e_CurrentTriangleData[i] != MainGameData.WiildIndex)
					{
						this.m_TempGroupLineIndexList.Clear();
						this.m_CurrentFindList.Clear();
						this.m_CurrentFindList.Add(i);
						this.m_CurrentStatus[i] = 1;
						this.m_TempGroup = new MainGameData.Group();
						this.m_TempGroup._Color = e_CurrentTriangleData[i];
						this.m_TempGroup._DataList.Add(i);
						// Breadth-first growth: each pass probes the FindType neighbours of the
						// current frontier, and the cells Find newly accepts become the next
						// frontier.
						while (true)
						{
							this.m_TempFindList.Clear();
							for (int j = 0; j < this.m_CurrentFindList.Count; j++)
							{
								// Find does the status update and queueing. The cell added here is
								// the neighbour Find just accepted, so _DataList collects coloured
								// and wild cells alike.
								switch (this.FindType[this.m_CurrentFindList[j]])
								{
								case 1:
									if (this.Find(e_CurrentTriangleData, this.m_TempGroup._Color, this.m_CurrentFindList[j], 2))
									{
										this.m_TempGroup._DataList.Add(this.m_CurrentFindList[j] + this.GetDownIndex(this.m_CurrentFindList[j]));
									}
									continue;
								case 2:
									if (this.Find(e_CurrentTriangleData, this.m_TempGroup._Color, this.m_CurrentFindList[j], 4))
									{
										this.m_TempGroup._DataList.Add(this.m_CurrentFindList[j] + 1);
									}
									if (this.Find(e_CurrentTriangleData, this.m_TempGroup._Color, this.m_CurrentFindList[j], 2))
									{
										this.m_TempGroup._DataList.Add(this.m_CurrentFindList[j] + this.GetDownIndex(this.m_CurrentFindList[j]));
									}
									continue;
								case 3:
									if (this.Find(e_CurrentTriangleData, this.m_TempGroup._Color, this.m_CurrentFindList[j], 3))
									{
										this.m_TempGroup._DataList.Add(this.m_CurrentFindList[j] - 1);
									}
									if (this.Find(e_CurrentTriangleData, this.m_TempGroup._Color, this.m_CurrentFindList[j], 4))
									{
										this.m_TempGroup._DataList.Add(this.m_CurrentFindList[j] + 1);
									}
									if (this.Find(e_CurrentTriangleData, this.m_TempGroup._Color, this.m_CurrentFindList[j], 1))
									{
										this.m_TempGroup._DataList.Add(this.m_CurrentFindList[j] - this.GetUpIndex(this.m_CurrentFindList[j]));
									}
									continue;
								case 4:
									if (this.Find(e_CurrentTriangleData, this.m_TempGroup._Color, this.m_CurrentFindList[j], 3))
									{
										this.m_TempGroup._DataList.Add(this.m_CurrentFindList[j] - 1);
									}
									if (this.Find(e_CurrentTriangleData, this.m_TempGroup._Color, this.m_CurrentFindList[j], 2))
									{
										this.m_TempGroup._DataList.Add(this.m_CurrentFindList[j] + this.GetDownIndex(this.m_CurrentFindList[j]));
									}
									continue;
								case 5:
									if (this.Find(e_CurrentTriangleData, this.m_TempGroup._Color, this.m_CurrentFindList[j], 3))
									{
										this.m_TempGroup._DataList.Add(this.m_CurrentFindList[j] - 1);
									}
									if (this.Find(e_CurrentTriangleData, this.m_TempGroup._Color, this.m_CurrentFindList[j], 4))
									{
										this.m_TempGroup._DataList.Add(this.m_CurrentFindList[j] + 1);
									}
									if (this.Find(e_CurrentTriangleData, this.m_TempGroup._Color, this.m_CurrentFindList[j], 2))
									{
										this.m_TempGroup._DataList.Add(this.m_CurrentFindList[j] + this.GetDownIndex(this.m_CurrentFindList[j]));
									}
									continue;
								case 6:
									if (this.Find(e_CurrentTriangleData, this.m_TempGroup._Color, this.m_CurrentFindList[j], 4))
									{
										this.m_TempGroup._DataList.Add(this.m_CurrentFindList[j] + 1);
									}
									continue;
								case 7:
									if (this.Find(e_CurrentTriangleData, this.m_TempGroup._Color, this.m_CurrentFindList[j], 3))
									{
										this.m_TempGroup._DataList.Add(this.m_CurrentFindList[j] - 1);
									}
									if (this.Find(e_CurrentTriangleData, this.m_TempGroup._Color, this.m_CurrentFindList[j], 4))
									{
										this.m_TempGroup._DataList.Add(this.m_CurrentFindList[j] + 1);
									}
									continue;
								case 8:
									if (this.Find(e_CurrentTriangleData, this.m_TempGroup._Color, this.m_CurrentFindList[j], 3))
									{
										this.m_TempGroup._DataList.Add(this.m_CurrentFindList[j] - 1);
									}
									continue;
								default:
									continue;
								}
							}
							if (this.m_TempFindList.Count == 0)
							{
								break;
							}
							this.m_CurrentFindList.Clear();
							for (int j = 0; j < this.m_TempFindList.Count; j++)
							{
								this.m_CurrentFindList.Add(this.m_TempFindList[j]);
							}
						}
						// Wilds reached by this group return to unvisited, so a later group of
						// another colour can use them as well; coloured cells stay claimed.
						for (int j = 0; j < 25; j++)
						{
							if (this.m_CurrentStatus[j] == 2)
							{
								this.m_CurrentStatus[j] = 0;
							}
						}
						// A group needs 4 cells, wilds counted. Smaller groups are dropped, but
						// their coloured cells keep status 1, so they are not reseeded this round.
						if (this.m_TempGroup._DataList.Count >= 4)
						{
							this.m_TempGroup._LineIndexList.Clear();
							for (int j = 0; j < this.m_TempGroupLineIndexList.Count; j++)
							{
								this.m_TempGroup._LineIndexList.Add(this.m_TempGroupLineIndexList[j]);
							}
							this.m_TempGroupList.Add(this.m_TempGroup);
							this.m_tempMainGameRoundData._GroupDataList.Add(this.m_TempGroup);
						}
						else
						{
							this.m_TempGroup = null;
						}
					}
				}
				// Flags the cells of kept groups, wilds included, for the constructor to refill.
				for (int i = 0; i < this.m_TempGroupList.Count; i++)
				{
					for (int j = 0; j < this.m_TempGroupList[i]._DataList.Count; j++)
					{
						this.m_TriangleStatus[this.m_TempGroupList[i]._DataList[j]] = 1;
					}
				}
				this._RoundDataList.Add(this.m_tempMainGameRoundData);
				return true;
			}
			this._RoundDataList.Add(this.m_tempMainGameRoundData);
			return false;
		}
		/// <summary>
		/// Direction 1 is up, 2 down, 3 left, 4 right. Returns true when the neighbour newly joins:
		/// a matching colour takes status 1, a wild takes status 2. The shared edge id is recorded
		/// for new members. For neighbours already in the group it is recorded once, so
		/// _LineIndexList gathers the group's internal edges.
		/// </summary>
		private bool Find(byte[] e_CurrentTriangleData, byte color, int index, int direction)
		{
			switch (direction)
			{
			case 1:
				this.m_tempFindIndex = index - this.GetUpIndex(index);
				break;
			case 2:
				this.m_tempFindIndex = index + this.GetDownIndex(index);
				break;
			case 3:
				this.m_tempFindIndex = index - 1;
				break;
			case 4:
				this.m_tempFindIndex = index + 1;
				break;
			}
			if (e_CurrentTriangleData[this.m_tempFindIndex] == color && this.m_CurrentStatus[this.m_tempFindIndex] == 0)
			{
				this.m_CurrentStatus[this.m_tempFindIndex] = 1;
				this.m_TempFindList.Add(this.m_tempFindIndex);
				this.m_TempGroupLineIndexList.Add(this.GetLineIndex(index, this.m_tempFindIndex));
				return true;
			}
			if (e_CurrentTriangleData[this.m_tempFindIndex] == MainGameData.WiildIndex && this.m_CurrentStatus[this.m_tempFindIndex] == 0)
			{
				this.m_CurrentStatus[this.m_tempFindIndex] = 2;
				this.m_TempFindList.Add(this.m_tempFindIndex);
				this.m_TempGroupLineIndexList.Add(this.GetLineIndex(index, this.m_tempFindIndex));
				return true;
			}
			// An already-claimed neighbour adds its edge without growing the group.
			if (e_CurrentTriangleData[this.m_tempFindIndex] == color && this.m_CurrentStatus[this.m_tempFindIndex] == 1)
			{
				if (!this.m_TempGroupLineIndexList.Contains(this.GetLineIndex(index, this.m_tempFindIndex)))
				{
					this.m_TempGroupLineIndexList.Add(this.GetLineIndex(index, this.m_tempFindIndex));
				}
				return false;
			}
			if (e_CurrentTriangleData[this.m_tempFindIndex] == MainGameData.WiildIndex && this.m_CurrentStatus[this.m_tempFindIndex] == 2)
			{
				if (!this.m_TempGroupLineIndexList.Contains(this.GetLineIndex(index, this.m_tempFindIndex)))
				{
					this.m_TempGroupLineIndexList.Add(this.GetLineIndex(index, this.m_tempFindIndex));
				}
				return false;
			}
			return false;
		}
		/// <summary>
		/// Offset from a cell to the cell directly above it, based on the row starts 1, 4, 9 and
		/// 16. Cell 12 gives 6, reaching cell 6. Cell 0 has no row above and gives 0.
		/// </summary>
		private int GetUpIndex(int index)
		{
			if (index > 15)
			{
				return 8;
			}
			if (index > 8)
			{
				return 6;
			}
			if (index > 3)
			{
				return 4;
			}
			if (index > 0)
			{
				return 2;
			}
			return 0;
		}
		/// <summary>
		/// Offset to the cell directly below. Cell 6 gives 6, reaching cell 12. Bottom-row cells
		/// 16-24 give 0, and FindType never probes down from them.
		/// </summary>
		private int GetDownIndex(int index)
		{
			if (index == 0)
			{
				return 2;
			}
			if (index < 4)
			{
				return 4;
			}
			if (index < 9)
			{
				return 6;
			}
			if (index < 16)
			{
				return 8;
			}
			return 0;
		}
		/// <summary>
		/// Numbers the 30 shared edges 0-29 regardless of argument order; any pair of cells that
		/// are not adjacent gives -1.
		/// </summary>
		private int GetLineIndex(int index1, int index2)
		{
			if (index1 == 0 && index2 == 2 || (index2 == 0 && index1 == 2))
			{
				return 0;
			}
			if (index1 == 1 && index2 == 2 || (index2 == 1 && index1 == 2))
			{
				return 1;
			}
			if (index1 == 2 && index2 == 3 || (index2 == 2 && index1 == 3))
			{
				return 2;
			}
			if (index1 == 1 && index2 == 5 || (index2 == 1 && index1 == 5))
			{
				return 3;
			}
			if (index1 == 3 && index2 == 7 || (index2 == 3 && index1 == 7))
			{
				return 4;
			}
			if (index1 == 4 && index2 == 5 || (index2 == 4 && index1 == 5))
			{
				return 5;
			}
			if (index1 == 5 && index2 == 6 || (index2 == 5 && index1 == 6))
			{
				return 6;
			}
			if (index1 == 6 && index2 == 7 || (index2 == 6 && index1 == 7))
			{
				return 7;
			}
			if (index1 == 7 && index2 == 8 || (index2 == 7 && index1 == 8))
			{
				return 8;
			}
			if (index1 == 4 && index2 == 10 || (index2 == 4 && index1 == 10))
			{
				return 9;
			}
			if (index1 == 6 && index2 == 12 || (index2 == 6 && index1 == 12))
			{
				return 10;
			}
			if (index1 == 8 && index2 == 14 || (index2 == 8 && index1 == 14))
			{
				return 11;
			}
			if (index1 == 9 && index2 == 10 || (index2 == 9 && index1 == 10))
			{
				return 12;
			}
			if (index1 == 10 && index2 == 11 || (index2 == 10 && index1 == 11))
			{
				return 13;
			}
			if (index1 == 11 && index2 == 12 || (index2 == 11 && index1 == 12))
			{
				return 14;
			}
			if (index1 == 12 && index2 == 13 || (index2 == 12 && index1 == 13))
			{
				return 15;
			}
			if (index1 == 13 && index2 == 14 || (index2 == 13 && index1 == 14))
			{
				return 16;
			}
			if (index1 == 14 && index2 == 15 || (index2 == 14 && index1 == 15))
			{
				return 17;
			}
			if (index1 == 9 && index2 == 17 || (index2 == 9 && index1 == 17))
			{
				return 18;
			}
			if (index1 == 11 && index2 == 19 || (index2 == 11 && index1 == 19))
			{
				return 19;
			}
			if (index1 == 13 && index2 == 21 || (index2 == 13 && index1 == 21))
			{
				return 20;
			}
			if (index1 == 15 && index2 == 23 || (index2 == 15 && index1 == 23))
			{
				return 21;
			}
			if (index1 == 16 && index2 == 17 || (index2 == 16 && index1 == 17))
			{
				return 22;
			}
			if (index1 == 17 && index2 == 18 || (index2 == 17 && index1 == 18))
			{
				return 23;
			}
			if (index1 == 18 && index2 == 19 || (index2 == 18 && index1 == 19))
			{
				return 24;
			}
			if (index1 == 19 && index2 == 20 || (index2 == 19 && index1 == 20))
			{
				return 25;
			}
			if (index1 == 20 && index2 == 21 || (index2 == 20 && index1 == 21))
			{
				return 26;
			}
			if (index1 == 21 && index2 == 22 || (index2 == 21 && index1 == 22))
			{
				return 27;
			}
			if (index1 == 22 && index2 == 23 || (index2 == 22 && index1 == 23))
			{
				return 28;
			}
			if (index1 == 23 && index2 == 24 || (index2 == 23 && index1 == 24))
			{
				return 29;
			}
			return -1;
		}
		/// <summary>
		/// Bonus bytes: data[0] is the number of open slots, the next data[0] bytes are their
		/// starting levels, and then come one result byte per open slot per round.
		/// </summary>
		private void SetBonusData(byte[] data)
		{
			for (int i = 0; i < 5; i++)
			{
				if (i < data[0])
				{
					this.level[i] = data[i + 1];
				}
				else
				{
					this.level[i] = 0;
				}
			}
			this.OpenCount = data[0];
			this.BonusDataIndex = this.OpenCount + 1;
			this.hasNext = true;
			this.m_IsMaxLevel = false;
			this._BonusGameData._RoundDataList.Clear();
			// Each round reads one result per open slot. Reading stops at the end of data, at a
			// value above BonusResult_GameOver, or at a bonus or wild value.
			while (this.hasNext)
			{
				int i;
				for (i = 0; i < 5; i++)
				{
					if (i < this.OpenCount)
					{
						if (this.BonusDataIndex >= data.Length)
						{
							this.hasNext = false;
						}
						else if (data[this.BonusDataIndex] < 0 || data[this.BonusDataIndex] > MainGameData.BonusResult_GameOver)
						{
							this.hasNext = false;
						}
						else
						{
							// A bonus or wild result value is accepted only after a max-level
							// round. This uses the previous round's max-level flag, which is
							// false in the first round.
							if ((data[this.BonusDataIndex] == MainGameData.BonusIndex || data[this.BonusDataIndex] == MainGameData.WiildIndex) && !this.m_IsMaxLevel)
							{
								this.hasNext = false;
							}
							else
							{
								this.result[i] = data[this.BonusDataIndex];
								this.BonusDataIndex++;
							}
						}
					}
					else
					{
						this.result[i] = 0;
					}
				}
				// The round is built and added even when a stop condition was hit while reading
				// its results.
				this.m_tempBonusGameRoundData = new MainGameData.BonusGameRoundData(this.m_iBet, this.level, this.m_IsMaxLevel, this.result, MainGameData.BonusGameLevelRate);
				this._BonusGameData._RoundDataList.Add(this.m_tempBonusGameRoundData);
				if (this.m_tempBonusGameRoundData.hasGameOver)
				{
					this.hasNext = false;
				}
				// A level-up raises the stored level, not the max-level override. A level above
				// BonusMaxLevel ends the bonus.
				for (i = 0; i < 5; i++)
				{
					if (this.m_tempBonusGameRoundData.hasLevelUp[i] == 1)
					{
						this.level[i] += 1;
						if (this.level[i] > MainGameData.BonusMaxLevel)
						{
							this.hasNext = false;
						}
					}
				}
				// An unlock opens the next slot at the level the round computed for it from the
				// unlock result.
				if (this.m_tempBonusGameRoundData.hasUnlock)
				{
					this.level[this.OpenCount] = this.m_tempBonusGameRoundData.countLevel[this.OpenCount];
					this.OpenCount++;
					if (this.OpenCount > 5)
					{
						this.hasNext = false;
					}
				}
				// Carried into the next round, where it sets every open slot to BonusMaxLevel and
				// allows bonus and wild result values.
				if (this.m_tempBonusGameRoundData.hasMaxLevel)
				{
					this.m_IsMaxLevel = true;
				}
				else
				{
					this.m_IsMaxLevel = false;
				}
			}
		}
		/// <summary>
		/// Bonus result codes: values up to 8 pay or not depending on the value, 9-15 unlock a slot
		/// at level result-8, 16 raises a level, 17 flags max level and 18 ends the bonus.
		/// </summary>
		public static byte BonusResult_NotGet4 = 8;
		public static byte BonusResult_UnLock1 = 9;
		public static byte BonusResult_UnLock7 = 15;
		public static byte BonusResult_LevelUp = 16;
		public static byte BonusResult_LevelMax = 17;
		public static byte BonusResult_GameOver = 18;
		/// <summary>
		/// Bet multipliers, with one row per slot level 1-8 and column (result-1)/2 for even
		/// results. Only the level 8 row has the column used by result 8.
		/// </summary>
		public static long[][] BonusGameLevelRate = new long[][]
		{
			new long[]
			{
				1L,
				3L,
				5L
			},
			new long[]
			{
				3L,
				5L,
				7L
			},
			new long[]
			{
				5L,
				7L,
				9L
			},
			new long[]
			{
				7L,
				9L,
				11L
			},
			new long[]
			{
				9L,
				11L,
				13L
			},
			new long[]
			{
				11L,
				13L,
				15L
			},
			new long[]
			{
				13L,
				15L,
				17L
			},
			new long[]
			{
				20L,
				25L,
				30L,
				35L
			}
		};
		/// <summary>
		/// One connected region: its colour, its payout, its member cell numbers and its shared
		/// edge ids.
		/// </summary>
		public class Group
		{
			public byte _Color;
			public long _Money;
			public List<int> _DataList = new List<int>();
			public List<int> _LineIndexList = new List<int>();
		}
		/// <summary>
		/// One board evaluation: a snapshot of the 25 cells and the groups found on it.
		/// </summary>
		public class MainGameRoundData
		{
			public byte[] _TriangleData = new byte[25];
			public List<MainGameData.Group> _GroupDataList = new List<MainGameData.Group>();
		}
		public class BonusGameData
		{
			public byte[] _GameData;
			public List<MainGameData.BonusGameRoundData> _RoundDataList = new List<MainGameData.BonusGameRoundData>();
			public int _Money;
		}
		/// <summary>
		/// One bonus round: slot levels, results, the money they pay, and flags for level-up,
		/// unlock, max level and game over.
		/// </summary>
		public class BonusGameRoundData
		{
			public byte[] _Level = new byte[5];
			public byte[] countLevel = new byte[5];
			public byte[] orginalLevel = new byte[5];
			public byte[] _Result = new byte[5];
			public long _Money;
			public long m_Bet;
			public bool hasGameOver;
			public bool hasUnlock;
			public bool hasMaxLevel;
			private int m_tempIndex;
			private int i;
			public byte[] hasLevelUp = new byte[6];
			/// <summary>
			/// m_tempIndex starts as the number of slots with a nonzero level, which is where an
			/// unlock writes the new slot's level.
			/// </summary>
			public BonusGameRoundData(long _bet, byte[] _level, bool _IsMaxLevel, byte[] _result, long[][] _rate)
			{
				this.m_Bet = _bet;
				this.m_tempIndex = 0;
				for (this.i = 0; this.i < _level.Length; this.i++)
				{
					if (_level[this.i] != 0)
					{
						this.m_tempIndex++;
					}
				}
				for (this.i = 0; this.i < _level.Length; this.i++)
				{
					this.orginalLevel[this.i] = _level[this.i];
					if (_level[this.i] > 0)
					{
						// After a max-level round, every open slot plays at BonusMaxLevel;
						// unopened slots stay at 0.
						if (_IsMaxLevel)
						{
							this._Level[this.i] = MainGameData.BonusMaxLevel;
						}
						else
						{
							this._Level[this.i] = this.orginalLevel[this.i];
						}
					}
					this.countLevel[this.i] = this._Level[this.i];
				}
				for (this.i = 0; this.i < _level.Length; this.i++)
				{
					this._Result[this.i] = _result[this.i];
					// Only even results 2-8 pay, at rate[level-1][(result-1)/2]. Level 3 with
					// result 6 gives bet*9, while odd results and 0 pay nothing. Result 8 needs
					// column 3, which only the level 8 row has, and SetBonusData accepts 8 only
					// after a max-level round, when every open slot is at level 8.
					if (this._Result[this.i] <= MainGameData.BonusResult_NotGet4 && this._Level[this.i] > 0)
					{
						if (this._Result[this.i] > 0 && (this._Result[this.i] - 1) % 2 != 0)
						{
							this._Money += this.m_Bet * _rate[this._Level[this.i] - 1][(this._Result[this.i] - 1) / 2];
						}
					}
					else if (this._Result[this.i] == MainGameData.BonusResult_LevelUp)
					{
						this.countLevel[this.i]++;
						this.hasLevelUp[this.i] = 1;
					}
					else if (this._Result[this.i] == MainGameData.BonusResult_LevelMax)
					{
						this.hasMaxLevel = true;
					}
					else if (this._Result[this.i] == MainGameData.BonusResult_GameOver)
					{
						this.hasGameOver = true;
					}
					else if (this._Result[this.i] >= MainGameData.BonusResult_UnLock1 && this._Result[this.i] <= MainGameData.BonusResult_UnLock7)
					{
						// Sets the new slot's starting level: 1 for result 9, up to 7 for result
						// 15.
						this.countLevel[this.m_tempIndex] = (byte)(this._Result[this.i] - 8);
						this.m_tempIndex++;
						this.hasUnlock = true;
					}
				}
				// hasLevelUp[5] records whether any slot levelled up.
				if (this.hasLevelUp[0] == 1 || this.hasLevelUp[1] == 1 || this.hasLevelUp[2] == 1 || this.hasLevelUp[3] == 1 || this.hasLevelUp[4] == 1)
				{
					this.hasLevelUp[5] = 1;
				}
			}
		}
	}
}

/*
 * Parses one server result packet into normal reel grids and bonus rounds and totals their wins.
 * The constructor reads two ints, then unpacks 4-bit icon codes into one or more NormalData grids
 * until a 0xFF byte. Any remaining nibbles become a chain of BonusData rounds, where each round's
 * lock grid decides which cells the next round reads. Each grid scores itself on construction by
 * walking its line map through CheckLines and paying IconBase by icon and run length times the
 * bet.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game50
{
	public class GameData
	{
		public static int 	FREEICON;
		public static int 	WILDICON;
		public static int 	BONUSICON;
		public static int 	WUZICON;
		public static int 	NINICON;

		/// <summary>
		/// Pay table indexed by run length minus the minimum: icons 0 and 1 pay from 2 in a row
		/// (four entries, 2 to 5), the rest from 3 (three entries). Example: icon 3 matching four
		/// cells pays IconBase[3][4-3] = 80 times the bet.
		/// </summary>
		public static long[][] IconBase	= {
				new long[] {10 , 20 , 50 , 500},
				new long[] {30 , 60 , 120 , 250},
				new long[] {30 , 60 , 200},
				new long[] {40 , 80 , 140},
				new long[] {20 , 50 , 160},
				new long[] {30 , 70 , 120},
				new long[] {10 , 30 , 140},
				new long[] {20 , 50 , 100}
			};

		public int m_iTotalGameScore_Server;
		public int m_iPlayerMoney_Server;
		public long m_iTotalGameScore;

		public List<NormalData> m_NormalGameList = new List<NormalData>();
		public List<BonusData>	m_BonusGameList = new List<BonusData>();

		public bool m_bHasBonus = false;
		
		/// <summary>
		/// The whole packet as decimal bytes, each followed by a comma, so {1, 255} gives 1,255,
		/// with a trailing comma.
		/// </summary>
		public string m_sRcvData = string.Empty;
		/// <summary>
		/// Read cursor into the packet; byte 0 is skipped.
		/// </summary>
		private int		Index = 1;

		private int		i;
		private int		l_iLength;
		private int		l_DataIndex;
		/// <summary>
		/// Holds the 17 icons of one normal grid, 4+3+3+3+4 in reel order.
		/// </summary>
		private int[]	l_TempIcons = new int[17];

		public GameData(byte[] data, long e_Bet)
		{			
			Index = 1;
			m_sRcvData = string.Empty;
			for(i=0; i<data.Length; i++)
				m_sRcvData += data[i] + ",";

			m_iTotalGameScore = 0;
			// The cursor advances four bytes per int, so the ints come from bytes 1 and 5 and
			// normal grids start at byte 9.
			m_iPlayerMoney_Server = A.NetUtil.ReadInt(data, Index);
			Index += 4;
			m_iTotalGameScore_Server = A.NetUtil.ReadInt(data, Index);
			Index += 4;

			l_iLength = data.Length;
			var l_IsMainReel = true;
			// One grid per pass: nine bytes give 18 nibbles, low nibble first, but only 17 are
			// kept because the ninth byte's high nibble would fill slot 17. The do-while always
			// parses at least one grid and stops when the byte after a grid is 0xFF.
			do{
				l_DataIndex = 0;
				for(i=0; i<9; i++)
				{
					if(l_DataIndex < 17)
						l_TempIcons[l_DataIndex] = (data[Index] & 0x0F);
					
					if(l_DataIndex < 16)
					l_TempIcons[l_DataIndex+1] = (data[Index] & 0xF0) >> 4;

					l_DataIndex += 2;
					Index++;
				}
				var l_TempNormalData = new NormalData(l_TempIcons, e_Bet, l_IsMainReel);
				m_NormalGameList.Add(l_TempNormalData);

				l_IsMainReel = false;
			}while(data[Index] != 0xFF);

			// Steps past the 0xFF; any bytes left belong to the bonus game.
			Index++;

			if(Index < l_iLength)
			{
				#region Bonus Game
				var l_BetIconList = new List<int>();
				// Every remaining byte becomes two codes, low nibble first, so the list length is
				// always even.
				do{
					l_BetIconList.Add(data[Index] & 0x0F);
					l_BetIconList.Add((data[Index] & 0xF0) >> 4);
					Index++;
				}while(Index < l_iLength);
				
				var IDX = 0;
				l_DataIndex = 0;
				var l_Length = l_BetIconList.Count;
				var l_iBonusReel = 0;
				var l_iStartIcon = -1;
				// True when the next round starts a fresh sequence that reads its own lock icon.
				var l_bReNewTempList = true;
				var l_TempBonusIconList = new int[18];	//18

				// Each pass builds one BonusData, and the loop runs while unread nibbles remain.
				do{
				
					// A fresh round reads one nibble as the lock icon, fills the three reel-0
					// cells with it and reads 15 more nibbles for reels 1 to 4, 16 in all.
					if(l_bReNewTempList)
					{
						l_iStartIcon = l_BetIconList[IDX];
						IDX++;
						for(i=0; i<18; i++)
						{
							if(i < 3)
							{
								l_TempBonusIconList[i] = l_iStartIcon;
							}
							else
							{
								l_TempBonusIconList[i] = l_BetIconList[IDX];
								IDX++;
							}
						}
					}				
					else
					{
						// A follow-up round walks the previous round's lock grid in reel order:
						// locked cells keep the lock icon and each unlocked cell consumes the next
						// nibble. Reel 0 is always locked, so it never reads data.
						l_DataIndex = 0;
						for(i=0; i<5; i++)
						{
							for(var j = 0; j < m_BonusGameList[l_iBonusReel].m_bIsLock[i].Length; j++)
							{
								if(!m_BonusGameList[l_iBonusReel].m_bIsLock[i][j])
								{
									l_TempBonusIconList[l_DataIndex] = l_BetIconList[IDX];
									IDX++;
								}
								else
									l_TempBonusIconList[l_DataIndex] = l_iStartIcon;
								l_DataIndex++;
							}
						}
					}
					m_BonusGameList.Add(new BonusData(l_TempBonusIconList, e_Bet, l_iStartIcon));
					l_iBonusReel = m_BonusGameList.Count-1;
					if(l_bReNewTempList)
					{
						l_bReNewTempList = false;
						m_BonusGameList [l_iBonusReel].m_iNewLockCount = m_BonusGameList[l_iBonusReel].m_iLockCount;
						// A fresh round scoring 0 or less ends the bonus parse, and any nibbles
						// left are ignored.
						if(m_BonusGameList[l_iBonusReel].m_iScore <= 0)
							break;
					}
					else
					{
						// Counts the locks gained since the previous round. With none gained, or
						// all 15 cells of reels 1 to 4 locked, the next round starts fresh; lock
						// counts 4, 7, 7 make the third round the last of its sequence.
						m_BonusGameList [l_iBonusReel].m_iNewLockCount = m_BonusGameList[l_iBonusReel].m_iLockCount - m_BonusGameList [l_iBonusReel - 1].m_iLockCount;
						if(m_BonusGameList[l_iBonusReel].m_iNewLockCount <= 0 || m_BonusGameList[l_iBonusReel].m_iLockCount >= 15)
							l_bReNewTempList = true;
					}

				}while(IDX < l_Length);



				#endregion
			}

			// Total win is every normal grid's score plus every bonus round's score; m_bHasBonus
			// is set when at least one bonus round exists.
			l_iLength = m_NormalGameList.Count;
			for(i=0; i<l_iLength; i++)
			{
				m_iTotalGameScore += m_NormalGameList[i].m_iScore;
			}

			l_iLength = m_BonusGameList.Count;

			for(i=0; i<l_iLength; i++)
			{
				m_bHasBonus = true;
				m_iTotalGameScore += m_BonusGameList[i].m_iScore;
			}
		}

		/// <summary>
		/// One winning line: its index in the line map, how many cells from the left matched, and
		/// the icon that pays.
		/// </summary>
		private sealed class LineData
		{
			public int m_iLineIndex = -1;
			public int m_iCount;
			public int m_iIcon;
		}

		/// <summary>
		/// 40 normal paylines, one cell per reel. The low nibble selects the reel (outer grid
		/// index) and the high nibble the cell within it, so every entry must fit the 4,3,3,3,4
		/// shape of NormalData.
		/// </summary>
		private static byte[][] NoramlLineMap = {
				//0
				new byte[]{ 0x30, 0x21, 0x22, 0x23, 0x34},
				//1
				new byte[]{ 0x20, 0x11, 0x12, 0x13, 0x24},
				//2
				new byte[]{ 0x10, 0x01, 0x02, 0x03, 0x14},
				//3
				new byte[]{ 0x00, 0x01, 0x02, 0x03, 0x04},
				//4
				new byte[]{ 0x10, 0x11, 0x12, 0x13, 0x14},
				//5
				new byte[]{ 0x20, 0x21, 0x22, 0x23, 0x24},
				//6
				new byte[]{ 0x00, 0x01, 0x12, 0x23, 0x34},
				//7
				new byte[]{ 0x30, 0x21, 0x12, 0x03, 0x04},
				//8
				new byte[]{ 0x30, 0x21, 0x12, 0x23, 0x34 },
				//9
				new byte[]{ 0x20, 0x11, 0x02, 0x13, 0x24},
				//10
				new byte[]{ 0x00, 0x01, 0x12, 0x03, 0x04},
				//11
				new byte[]{ 0x10, 0x11, 0x22, 0x13, 0x14},
				//12
				new byte[]{ 0x20, 0x21, 0x22, 0x13, 0x14},
				//13
				new byte[]{ 0x10, 0x11, 0x12, 0x03, 0x04},
				//14
				new byte[]{ 0x10, 0x01, 0x02, 0x13, 0x24},
				//15
				new byte[]{ 0x20, 0x11, 0x12, 0x23, 0x34},
				//16
				new byte[]{ 0x20, 0x11, 0x02, 0x03, 0x04},
				//17
				new byte[]{ 0x30, 0x21, 0x12, 0x13, 0x14},
				//18
				new byte[]{ 0x10, 0x11, 0x22, 0x23, 0x34},
				//19
				new byte[]{ 0x00, 0x01, 0x12, 0x13, 0x24},
				//20
				new byte[]{ 0x20, 0x21, 0x12, 0x23, 0x24},
				//21
				new byte[]{ 0x10, 0x11, 0x02, 0x13, 0x14},
				//22
				new byte[]{ 0x10, 0x01, 0x12, 0x03, 0x14},
				//23
				new byte[]{ 0x00, 0x01, 0x22, 0x03, 0x04},
				//24
				new byte[]{ 0x30, 0x21, 0x02, 0x23, 0x34},
				//25
				new byte[]{ 0x20, 0x21, 0x02, 0x23, 0x24},
				//26
				new byte[]{ 0x10, 0x01, 0x22, 0x03, 0x14},
				//27
				new byte[]{ 0x30, 0x21, 0x22, 0x23, 0x24},
				//28
				new byte[]{ 0x20, 0x11, 0x12, 0x13, 0x14},
				//29
				new byte[]{ 0x10, 0x01, 0x02, 0x03, 0x04},
				//30
				new byte[]{ 0x00, 0x01, 0x02, 0x03, 0x14},
				//31
				new byte[]{ 0x10, 0x11, 0x12, 0x13, 0x24},
				//32
				new byte[]{ 0x20, 0x21, 0x22, 0x23, 0x34},
				//33
				new byte[]{ 0x00, 0x01, 0x02, 0x13, 0x24},
				//34
				new byte[]{ 0x10, 0x11, 0x12, 0x23, 0x34},
				//35
				new byte[]{ 0x20, 0x11, 0x22, 0x13, 0x24},
				//36
				new byte[]{ 0x10, 0x21, 0x02, 0x23, 0x14},
				//37
				new byte[]{ 0x20, 0x01, 0x22, 0x03, 0x24},
				//38
				new byte[]{ 0x00, 0x21, 0x02, 0x23, 0x04},
				//39
				new byte[]{ 0x30, 0x01, 0x22, 0x03, 0x34},
			};

		/// <summary>
		/// One normal grid whose constructor fills the icon grids, widens wilds, finds Free and
		/// Bonus cells, converts the Free count into games won and scores the winning lines.
		/// </summary>
		public class NormalData
		{
			/// <summary>
			/// Loop counters and run state shared by the constructor and CheckLines.
			/// </summary>
			private int 	i;
			private int 	j;
			private int 	ii;

			private int		m_iCount;
			private int 	m_iIconIndex;
			
			public long		m_iScore;
			public int		m_iFreeGameCount;
			public int[][]	m_Icons = {
				new int[4],
				new int[3],
				new int[3],
				new int[3],
				new int[4]
			};

			/// <summary>
			/// Copy of the grid in which each reel's wild run is widened by one cell on each side;
			/// lines, Free and Bonus are judged on this grid.
			/// </summary>
			public int[][]	m_TargetIcons = {
				new int[4],
				new int[3],
				new int[3],
				new int[3],
				new int[4]
			};

			/// <summary>
			/// -1 marks cells outside any winning line; winning cells hold their icon from
			/// m_TargetIcons.
			/// </summary>
			public int[][]	m_AniIcons = {
				new int[4],
				new int[3],
				new int[3],
				new int[3],
				new int[4]
			};

			public bool[][]	m_bIsFree = {
				new bool[4],
				new bool[3],
				new bool[3],
				new bool[3],
				new bool[4]
			};

			public bool[][]	m_bIsBonus = {
				new bool[4],
				new bool[3],
				new bool[3],
				new bool[3],
				new bool[4]
			};			

			public List<int>		m_LineList = new List<int>();

			private List<LineData>	m_LineDataList = new List<LineData>();

			public NormalData(int[] data, long bet, bool round0)
			{
				int l_DataIndex = 0;	
				int l_iLength = 0;

				int[] l_StartWildIndex = new int[5];
				int[] l_EndWildIndex = new int[5];

				//找出是否有Wild
				//判斷Wild第一個位置與最後一個位置
				for(i=0; i<5; i++)
				{
					l_iLength = m_Icons[i].Length;
					l_StartWildIndex[i] = -1;
					l_EndWildIndex[i] = -1;

					for(j=0; j<l_iLength; j++)
					{
						m_Icons[i][j] = data[l_DataIndex];
						m_TargetIcons[i][j] = data[l_DataIndex];
						m_AniIcons[i][j] = -1;
						if(m_Icons[i][j] == (int)SlotIcon.Icon_Wild)
						{
							// Overwritten on each wild, so it ends one past the last wild, while
							// the backward loop ends one before the first. On a 3-cell reel, a
							// wild at 1 gives 2 and 0, making the whole reel wild; a wild at 0
							// gives 1 and -1, adding only cell 1.
							l_StartWildIndex[i] = j+1;
						}
						l_DataIndex++;
					}

					for(j = (m_Icons[i].Length-1); j>=0; j--)
					{
						if(m_Icons[i][j] == (int)SlotIcon.Icon_Wild)
						{
							l_EndWildIndex[i] = j-1;
						}
					}

					if( l_StartWildIndex[i] >= 0 && l_StartWildIndex[i] < m_Icons[i].Length)
						m_TargetIcons[i][ l_StartWildIndex[i] ] = (int)SlotIcon.Icon_Wild;			

					if( l_EndWildIndex[i] >= 0 && l_EndWildIndex[i] < m_Icons[i].Length)
						m_TargetIcons[i][ l_EndWildIndex[i] ] = (int)SlotIcon.Icon_Wild;

				}

			
				for(i=0; i<5; i++)
				{			
					l_iLength = m_Icons[i].Length;
		
					for(j=0; j< l_iLength; j++)
					{

						if(m_TargetIcons[i][j] == (int)SlotIcon.Icon_Wild)
						{
							// A Free or Bonus covered by a widened wild is replaced in m_Icons by
							// a random code from 0 to 7, as Random.Range excludes its int maximum;
							// these cells are wild in m_TargetIcons, so they never count as Free
							// or Bonus.
							if(m_Icons[i][j] == (int)SlotIcon.Icon_Free)
							{
								m_Icons[i][j] = UnityEngine.Random.Range(0, 8);
							}
							else if(m_Icons[i][j] == (int)SlotIcon.Icon_Bonus)
							{
								m_Icons[i][j] = UnityEngine.Random.Range(0, 8);
							}
						}

						//找出Free位置
						if(m_TargetIcons[i][j] == (int)SlotIcon.Icon_Free)
						{
							m_bIsFree[i][j] = true;
							// Counts Free cells over the whole grid; the count then becomes games
							// won: under 3 gives 0, 3 gives 5, 4 gives 10, 5 or more gives 15.
							m_iFreeGameCount++;
						}
						
						//找出Bonus位置
						if(m_TargetIcons[i][j] == (int)SlotIcon.Icon_Bonus)
						{
							m_bIsBonus[i][j] = true;
						}
				
					}
				}


				//Free
				if(m_iFreeGameCount < 3)
					m_iFreeGameCount = 0;
				else if(m_iFreeGameCount == 3)
					m_iFreeGameCount = 5;
				else if(m_iFreeGameCount == 4)
					m_iFreeGameCount = 10;
				else if(m_iFreeGameCount >= 5)
					m_iFreeGameCount = 15;		
				

				l_iLength = NoramlLineMap.Length;
				for(i=0; i<l_iLength; i++)
				{
					CheckLines(
						m_TargetIcons[ NoramlLineMap[i][0]&0x0F ][ (NoramlLineMap[i][0]&0xF0)>>4 ],
						m_TargetIcons[ NoramlLineMap[i][1]&0x0F ][ (NoramlLineMap[i][1]&0xF0)>>4 ],
						m_TargetIcons[ NoramlLineMap[i][2]&0x0F ][ (NoramlLineMap[i][2]&0xF0)>>4 ],
						m_TargetIcons[ NoramlLineMap[i][3]&0x0F ][ (NoramlLineMap[i][3]&0xF0)>>4 ],
						m_TargetIcons[ NoramlLineMap[i][4]&0x0F ][ (NoramlLineMap[i][4]&0xF0)>>4 ],
						i
						);
				}
				
				l_iLength = m_LineDataList.Count;
				int l_count=0;
				int row1=0;
				int column1=0;
				for(i=0; i<l_iLength; i++)
				{
					m_LineList.Add(m_LineDataList[i].m_iLineIndex);

					l_count = m_LineDataList[i].m_iCount;	
					for(j=0; j<l_count; j++)
					{
						row1   = NoramlLineMap[ m_LineDataList[i].m_iLineIndex ][j] & 0x0F;
						column1 = (NoramlLineMap[ m_LineDataList[i].m_iLineIndex ][j] & 0xF0) >> 4;
						// Only the first m_iCount cells of the line, counted from reel 0, are
						// marked.
						m_AniIcons[ row1 ][column1 ] = m_TargetIcons[row1][column1];
					}


					// Column is run length minus the minimum, so icon 5 over five cells pays
					// IconBase[5][2] = 120 times the bet.
					m_iScore += IconBase[ m_LineDataList[i].m_iIcon][l_count-((m_LineDataList[i].m_iIcon<=1)?2:3)] * bet;
				}

		
			}

			private int[] IconsOrder = new int[5];

			private void CheckLines(int icon0, int icon1, int icon2, int icon3, int icon4, int lineIndex)
			{

				// A line starting with Free or Bonus never pays.
				if(icon0 == (int)SlotIcon.Icon_Free || icon0 == (int)SlotIcon.Icon_Bonus)
					return;

				m_iCount = 0;
				m_iIconIndex = 0;

				IconsOrder[0] = icon0;
				IconsOrder[1] = icon1;
				IconsOrder[2] = icon2;
				IconsOrder[3] = icon3;
				IconsOrder[4] = icon4;

				m_iIconIndex = IconsOrder[0];
				m_iCount++;
				for(ii=1; ii<5; ii++)
				{			
					// A cell extends the run if it equals the paying icon or is wild; while the
					// run is all wild, the first non-wild cell becomes the paying icon. Example:
					// Wild, 3, Wild, 3, 5 counts 4 cells of icon 3 and stops at 5.
					if(IconsOrder[ii] == m_iIconIndex || IconsOrder[ii] == (int)SlotIcon.Icon_Wild || ( m_iIconIndex == (int)SlotIcon.Icon_Wild && IconsOrder[ii] != (int)SlotIcon.Icon_Wild) )
					{
						m_iCount++;
						if(m_iIconIndex == (int)SlotIcon.Icon_Wild && IconsOrder[ii] != (int)SlotIcon.Icon_Wild)
						{
							m_iIconIndex = IconsOrder[ii];
						}
					}
					else
						break;
				}

				// A run that stays all wild, or whose icon became Free or Bonus after leading
				// wilds, pays nothing; otherwise icons 0 and 1 need 2 cells and the others 3.
				if(m_iIconIndex != (int)SlotIcon.Icon_Wild && m_iIconIndex != (int)SlotIcon.Icon_Free && m_iIconIndex != (int)SlotIcon.Icon_Bonus)
					if(m_iCount >= ((m_iIconIndex<=1)?2:3))
					{						
						LineData l_TempLineData = new LineData();
						l_TempLineData.m_iLineIndex = lineIndex;
						l_TempLineData.m_iCount = m_iCount;
						l_TempLineData.m_iIcon = m_iIconIndex;
						m_LineDataList.Add(l_TempLineData);
					}
			}
		}

		/// <summary>
		/// One bonus round on a 3,4,4,4,3 grid. Reel 0 starts locked, lines are checked on the raw
		/// icons, and winning cells on reels 1 to 4 that show the lock icon become locked;
		/// m_iLockCount drives how GameData builds the next round.
		/// </summary>
		public class BonusData
		{
			private int 	i;
			private int 	j;
			private int 	ii;

			private int		m_iCount;
			private int 	m_iIconIndex;
			
			public long		m_iScore;
			public int 		m_iLockCount;
			/// <summary>
			/// Set by GameData after construction, not by this class.
			/// </summary>
			public int  m_iNewLockCount;
			public int		m_iLockIcon;
			public int[][]	m_Icons = {
				new int[3],
				new int[4],
				new int[4],
				new int[4],
				new int[3]
			};

			public int[][]	m_AniIcons = {
				new int[3],
				new int[4],
				new int[4],
				new int[4],
				new int[3]
			};			

			public bool[][]	m_bIsLock = {
				new bool[3],
				new bool[4],
				new bool[4],
				new bool[4],
				new bool[3]
			};

			public List<int>		m_LineList = new List<int>();
			private List<LineData>	m_LineDataList = new List<LineData>();


			/// <summary>
			/// data holds 18 icons in reel order; lockicon is the icon that locks cells.
			/// </summary>
			public BonusData(int[] data, long bet, int lockicon)
			{
				int l_iDataIndex = 0;
				int l_iLength = 0;

				m_iLockIcon = lockicon;

				for(i=0; i<5; i++)
				{
					l_iLength = m_Icons[i].Length;
					for(j=0; j<l_iLength; j++)
					{
						if(i == 0)
						{
							m_bIsLock[i][j] = true;
						}
						else
							m_bIsLock[i][j] = false;
						m_Icons[i][j] = data[l_iDataIndex];
						m_AniIcons[i][j] = -1;
						l_iDataIndex++;
					}
				}

				l_iLength = BonusLineMap.Length;
				for(i=0; i<l_iLength; i++)
				{
					CheckLines(
						m_Icons[ BonusLineMap[i][0]&0x0F ][ (BonusLineMap[i][0]&0xF0)>>4 ],
						m_Icons[ BonusLineMap[i][1]&0x0F ][ (BonusLineMap[i][1]&0xF0)>>4 ],
						m_Icons[ BonusLineMap[i][2]&0x0F ][ (BonusLineMap[i][2]&0xF0)>>4 ],
						m_Icons[ BonusLineMap[i][3]&0x0F ][ (BonusLineMap[i][3]&0xF0)>>4 ],
						m_Icons[ BonusLineMap[i][4]&0x0F ][ (BonusLineMap[i][4]&0xF0)>>4 ],
						i
						);
				}
				
				l_iLength = m_LineDataList.Count;
				int l_count;
				int lineLength=0;
				int l_iis=0;
				int l_iii=0;
				for(i=0; i<l_iLength; i++)
				{					
					m_LineList.Add(m_LineDataList[i].m_iLineIndex);

					l_count = m_LineDataList[i].m_iCount;
					m_iScore += IconBase[ m_LineDataList[i].m_iIcon][l_count-((m_LineDataList[i].m_iIcon<=1)?2:3)] * bet;
					
					for(j=0; j<l_count; j++)
					{
						l_iis = BonusLineMap[ m_LineDataList[i].m_iLineIndex ][j] & 0x0F;
						l_iii = (BonusLineMap[ m_LineDataList[i].m_iLineIndex ][j] & 0xF0) >> 4;
						// Reel 0 is locked from the start, so only reels 1 to 4 gain locks here.
						if(m_Icons[ l_iis ][ l_iii ] == m_iLockIcon && l_iis > 0)
						{
							m_bIsLock[ l_iis ][ l_iii ] = true;
						}
						m_AniIcons[ l_iis ][ l_iii ] = m_Icons[ l_iis ][ l_iii ];
					}
				}
				for(i = 1; i < 5; ++i)//只累計列1~4
				{
					lineLength = m_bIsLock [i].Length;
					for (j = 0; j < lineLength; j++)
					{
						if (m_bIsLock[i][j])
						{
							++m_iLockCount;
						}
					}
				}
			}

			private int[] IconsOrder = new int[5];

			private void CheckLines(int icon0, int icon1, int icon2, int icon3, int icon4, int lineIndex)
			{

				// Only lines whose reel-1 cell shows the lock icon are checked; GameData fills
				// reel 0 with the lock icon in every round.
				if(icon1 != m_iLockIcon)
					return;

				m_iCount = 0;
				m_iIconIndex = 0;

				IconsOrder[0] = icon0;
				IconsOrder[1] = icon1;
				IconsOrder[2] = icon2;
				IconsOrder[3] = icon3;
				IconsOrder[4] = icon4;

				m_iIconIndex = IconsOrder[0];
				m_iCount++;
				for(ii=1; ii<5; ii++)
				{			
					if(IconsOrder[ii] == m_iIconIndex || IconsOrder[ii] == (int)SlotIcon.Icon_Wild || ( m_iIconIndex == (int)SlotIcon.Icon_Wild && IconsOrder[ii] != (int)SlotIcon.Icon_Wild) )
					{
						m_iCount++;
						if(m_iIconIndex == (int)SlotIcon.Icon_Wild && IconsOrder[ii] != (int)SlotIcon.Icon_Wild)
						{
							m_iIconIndex = IconsOrder[ii];
						}
					}
					else
						break;
				}

				// Unlike the normal check, Free and Bonus are not excluded here; only an all-wild
				// run fails.
				if(m_iIconIndex != (int)SlotIcon.Icon_Wild)
					if(m_iCount >= ((m_iIconIndex<=1)?2:3))
					{						
						LineData l_TempLineData = new LineData();
						l_TempLineData.m_iLineIndex = lineIndex;
						l_TempLineData.m_iCount = m_iCount;
						l_TempLineData.m_iIcon = m_iIconIndex;
						m_LineDataList.Add(l_TempLineData);
					}
			}
		}

		/// <summary>
		/// 40 bonus lines in the same nibble layout as the normal map, sized to the 3,4,4,4,3 bonus
		/// grid.
		/// </summary>
		private static byte[][] BonusLineMap = {
				//0
				new byte[]{ 0x00, 0x01, 0x02, 0x03, 0x04},
				//1
				new byte[]{ 0x10, 0x11, 0x12, 0x13, 0x14},
				//2
				new byte[]{ 0x20, 0x21, 0x22, 0x23, 0x24},
				//3
				new byte[]{ 0x20, 0x31, 0x32, 0x33, 0x24},
				//4
				new byte[]{ 0x10, 0x21, 0x22, 0x23, 0x14},
				//5
				new byte[]{ 0x00, 0x11, 0x12, 0x13, 0x04},
				//6
				new byte[]{ 0x20, 0x31, 0x22, 0x33, 0x24 },
				//7
				new byte[]{ 0x10, 0x21, 0x12, 0x23, 0x14},
				//8
				new byte[]{ 0x00, 0x11, 0x02, 0x13, 0x04},
				//9
				new byte[]{ 0x00, 0x01, 0x12, 0x03, 0x04},
				//10
				new byte[]{ 0x20, 0x21, 0x32, 0x23, 0x24},
				//11
				new byte[]{ 0x10, 0x11, 0x22, 0x13, 0x14},
				//12
				new byte[]{ 0x20, 0x21, 0x22, 0x23, 0x14},
				//13
				new byte[]{ 0x10, 0x11, 0x12, 0x13, 0x04},
				//14
				new byte[]{ 0x00, 0x11, 0x12, 0x13, 0x14},
				//15
				new byte[]{ 0x10, 0x21, 0x22, 0x23, 0x24},
				//16
				new byte[]{ 0x20, 0x31, 0x22, 0x13, 0x14},
				//17
				new byte[]{ 0x10, 0x21, 0x12, 0x03, 0x04},
				//18
				new byte[]{ 0x10, 0x11, 0x22, 0x33, 0x24},
				//19
				new byte[]{ 0x00, 0x01, 0x12, 0x23, 0x14},
				//20
				new byte[]{ 0x20, 0x21, 0x12, 0x03, 0x04},
				//21
				new byte[]{ 0x00, 0x11, 0x22, 0x33, 0x24},
				//22
				new byte[]{ 0x20, 0x31, 0x22, 0x13, 0x04},
				//23
				new byte[]{ 0x00, 0x01, 0x12, 0x23, 0x24},
				//24
				new byte[]{ 0x20, 0x21, 0x22, 0x13, 0x04},
				//25
				new byte[]{ 0x10, 0x11, 0x12, 0x03, 0x04},
				//26
				new byte[]{ 0x00, 0x11, 0x22, 0x23, 0x24},
				//27
				new byte[]{ 0x00, 0x01, 0x12, 0x13, 0x14},
				//28
				new byte[]{ 0x20, 0x01, 0x32, 0x03, 0x24},
				//29
				new byte[]{ 0x00, 0x31, 0x02, 0x33, 0x04},
				//30
				new byte[]{ 0x20, 0x01, 0x02, 0x03, 0x24},
				//31
				new byte[]{ 0x00, 0x31, 0x32, 0x33, 0x04},
				//32
				new byte[]{ 0x20, 0x21, 0x12, 0x23, 0x24},
				//33
				new byte[]{ 0x10, 0x11, 0x02, 0x13, 0x14},
				//34
				new byte[]{ 0x00, 0x11, 0x22, 0x13, 0x04},
				//35
				new byte[]{ 0x10, 0x21, 0x32, 0x23, 0x14},
				//36
				new byte[]{ 0x20, 0x31, 0x12, 0x33, 0x24},
				//37
				new byte[]{ 0x00, 0x01, 0x22, 0x03, 0x04},
				//38
				new byte[]{ 0x00, 0x01, 0x32, 0x03, 0x04},
				//39
				new byte[]{ 0x20, 0x31, 0x02, 0x33, 0x24}
			};
	}
}

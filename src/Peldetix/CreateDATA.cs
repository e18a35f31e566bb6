/*
 * Builds a slot-game result and hands it to m_GameMain.RcvGameDataStart as one byte array. Create
 * picks a first board, magic wheel and fires by mode. CheckSlotGameData then scores each board by
 * left-to-right ways, refills the winning cells and calls itself until a board has no win. After
 * that the chain goes on to CreateFreeGame, to the bonus rounds (CreateBG_NewRound and
 * CheckBonusGame, which also recurse), or to CreateAllGameOver. Every step writes into shared
 * instance fields: the total win, the packed boards, fire groups, fill symbols and wild
 * conversions. CreateAllGameOver then serialises those fields in a fixed order, so Create must
 * start each result.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Peldetix
{
    /// <summary>
    /// Create reinitialises the lists, counters and flags that the chain uses, so each call builds
    /// a new result; m_FreeWildRoundCount is only set when the wheel triggers on a wild result.
    /// </summary>
    public class CreateDATA : MonoBehaviour
    {
		/// <summary>
		/// Receives the finished array at the end of CreateAllGameOver, so it must be set by the
		/// time that method runs or the call throws NullReferenceException.
		/// </summary>
		public GameMain m_GameMain;
		// 此次壓注的下注金額 / 100，每個遊戲不一樣，需特別注意
		private int betMoney;
		// 此次壓注的總得分
		private int iTotalMoney;
		// 遊戲進行局數，初始值為1，FreeGame不重置
		private int m_GameRound;
		// FreeGame 總局數，每次觸發加 5
		private int m_FreeGame;
		// 兩個4bit數值合併成一個byte的暫存
		private int ByteTemp;
		// 進入JP Game
		private bool m_isBonus;
		// 所有要丟給Client的Data，包含金額
		private List<byte> m_FakeDataTemp;
		// 法術輪與盤面轉換後的Data
		private List<byte> m_SlotGameRoundData;
		// 每盤給的火焰數量與位置
		private List<byte> m_SlotMagicFireGameRoundData;
		// 補牌DATA
		private List<byte> m_FinalSlotFillData;

		// 存補牌的位置
		private List<int> m_TempSlotFillData;
		// 存火焰的位置
		private List<int> m_TempSlotFirePosData;
		// 存法術輪Wild轉換的個數與位置
		private List<int> m_TempSlotFreeWildData;
		// 法術輪獲得的次數
		private int m_MagicWheelFireCount;
		// 法術輪Wild剩餘次數
		private int m_FreeWildRoundCount;
		// 補牌總數
		private int m_SlotFillCount;
		// 給Client看的JP遊戲Data
		private List<byte> m_BonusGameRoundData;
		// JP遊戲其中的暫存Data
		private List<int> m_TempBGRoundData;
		// JP堆疊的生命數
		private int m_BonusLife;

		/// <summary>
		/// 1 draws a random board; 2 to 5 share one fixed board with seven fires and force wheel
		/// entry 2 to 0, 1, 2 or 3; 6 uses another fixed board with no fires and entry 2 set to 3.
		/// </summary>
		private int iMode = 1;

		/// <summary>
		/// Entry point: resets the per-result state, builds the first board, wheel and fires for
		/// the mode, packs the wheel and the board, then starts the scoring chain that ends in
		/// CreateAllGameOver.
		/// </summary>
		public void Create(int _mode, long _totalBet)
		{
			iMode = _mode;
			betMoney = (int)(_totalBet / 100);
			iTotalMoney = 0;

			m_FakeDataTemp = new List<byte>();
			m_SlotGameRoundData = new List<byte>();
			m_SlotMagicFireGameRoundData = new List<byte>();
			m_FinalSlotFillData = new List<byte>();

			m_TempSlotFillData = new List<int>();
			m_TempSlotFirePosData = new List<int>();
			m_TempSlotFreeWildData = new List<int>();
			m_BonusGameRoundData = new List<byte>();

			m_FakeDataTemp.Add(20);

			// Round 1 is the base game; later boards follow only while m_GameRound - 1 <
			// m_FreeGame.
			m_GameRound = 1;
			m_FreeGame = 0;
			m_MagicWheelFireCount = 0;
			m_SlotFillCount = 0;
			m_isBonus = false;

			// Board cells are indexed reel * 4 + row, so cells 0..3 are the leftmost reel.
			List<int> tempGrids = new List<int>();
			List<int> tempMagicWheel = new List<int>();
			int fireCount = 0;

			if(iMode == 1)
			{
				int state = 0;

				int _tempdata = -1;
				for (int i = 0; i < 20; i++)
				{
					// state is never changed, so every cell is drawn in case 0.
					switch (state)
					{
						case 0:
							{
							// Cells 4..15 are the three middle reels and may draw 8; the outer
							// reels draw 0..7, and no fresh draw gives 9, which appears only
							// through wheel conversion.
							if (i >= 4 && i <= 15)
							{
								// 01234567是一般牌 8 是 貓又Wild 9 是 犬神WildX2
								_tempdata = UnityEngine.Random.Range(0, 9);
							}
							else
							{
								_tempdata = UnityEngine.Random.Range(0, 8);
							}
							}
							break;
						case 1:
							break;
						case 2:
							break;
					}
					tempGrids.Add(_tempdata);
				}

				
				// Entry 2 decides the effect when six fires are collected, so it is fixed per
				// mode; the other entries are random 0..3.
				for (int i = 0; i < 5; i++)
				{
					if (i == 2)
					{
						_tempdata = 0;
					}
					else
					{
						_tempdata = UnityEngine.Random.Range(0, 4);
					}
					tempMagicWheel.Add(_tempdata);
				}

				// fireCount first holds a roll of 0..99. 0..98 gives 1 or 2 fires, and only 99 gives 3.
				fireCount = UnityEngine.Random.Range(0, 100);
				
				if (fireCount <= 98)
				{
					fireCount = UnityEngine.Random.Range(1, 3);
				}
				else
				{
					fireCount = 3;
				}

				// The count is written before the positions, so the reader knows how many position
				// bytes follow.
				m_SlotMagicFireGameRoundData.Add((byte)fireCount);

				int _firePos = -1;
				for (int i = 0; i < fireCount; i++)
				{
					// Redraws until the cell holds no fire, so the positions are distinct.
					_firePos = UnityEngine.Random.Range(0, 20);
					while (m_TempSlotFirePosData.Contains(_firePos))
					{
						_firePos = UnityEngine.Random.Range(0, 20);
					}
					m_TempSlotFirePosData.Add(_firePos);
					m_SlotMagicFireGameRoundData.Add((byte)_firePos);
				}
				// Sorting comes after the positions are written, so the stream keeps draw order
				// while the list is ordered.
				m_TempSlotFirePosData.Sort();

				string debugtemp = string.Empty;
				for(int j = 0; j < m_TempSlotFirePosData.Count; j++)
				{
					debugtemp += m_TempSlotFirePosData[j] + ", ";
				}
				Debug.Log("盤面給的火焰: " + debugtemp);
			}
			else if(iMode == 2)
			{
				// Fixed board shared by modes 2 to 5; reel 2 holds the cat wild 8 at cell 8.
				tempGrids.Add(0);
				tempGrids.Add(0);
				tempGrids.Add(1);
				tempGrids.Add(2);
				tempGrids.Add(1);
				tempGrids.Add(1);
				tempGrids.Add(2);
				tempGrids.Add(0);
				tempGrids.Add(8);
				tempGrids.Add(0);
				tempGrids.Add(2);
				tempGrids.Add(2);
				tempGrids.Add(6);
				tempGrids.Add(6);
				tempGrids.Add(5);
				tempGrids.Add(6);
				tempGrids.Add(0);
				tempGrids.Add(4);
				tempGrids.Add(1);
				tempGrids.Add(5);

				int _tempdata = -1;
				for (int i = 0; i < 5; i++)
				{
					if (i == 2)
					{
						_tempdata = 0;
					}
					else
					{
						_tempdata = UnityEngine.Random.Range(0, 4);
					}
					tempMagicWheel.Add(_tempdata);
				}

				// Seven fires on cells 0..5 and 19, so a first-board win covering six of them
				// reaches the six fires needed to trigger the wheel.
				fireCount = 7;

				m_SlotMagicFireGameRoundData.Add((byte)fireCount);

				for (int i = 0; i < 6; i++)
				{
					m_TempSlotFirePosData.Add(i);
					m_SlotMagicFireGameRoundData.Add((byte)(i));
				}
				m_TempSlotFirePosData.Add(19);
				m_SlotMagicFireGameRoundData.Add((byte)(19));
			
				m_TempSlotFirePosData.Sort();

				string debugtemp = string.Empty;
				for (int j = 0; j < m_TempSlotFirePosData.Count; j++)
				{
					debugtemp += m_TempSlotFirePosData[j] + ", ";
				}
				Debug.Log("盤面給的火焰: " + debugtemp);
			}
			else if (iMode == 3)
			{
				tempGrids.Add(0);
				tempGrids.Add(0);
				tempGrids.Add(1);
				tempGrids.Add(2);
				tempGrids.Add(1);
				tempGrids.Add(1);
				tempGrids.Add(2);
				tempGrids.Add(0);
				tempGrids.Add(8);
				tempGrids.Add(0);
				tempGrids.Add(2);
				tempGrids.Add(2);
				tempGrids.Add(6);
				tempGrids.Add(6);
				tempGrids.Add(5);
				tempGrids.Add(6);
				tempGrids.Add(0);
				tempGrids.Add(4);
				tempGrids.Add(1);
				tempGrids.Add(5);

				int _tempdata = -1;
				for (int i = 0; i < 5; i++)
				{
					if(i == 2)
					{
						// Entry 2 set to 1 makes a trigger add five free games.
						_tempdata = 1;
					}
					else
					{
						_tempdata = UnityEngine.Random.Range(0, 4);
					}
					tempMagicWheel.Add(_tempdata);
				}

				fireCount = 7;

				m_SlotMagicFireGameRoundData.Add((byte)fireCount);

				for (int i = 0; i < 6; i++)
				{
					m_TempSlotFirePosData.Add(i);
					m_SlotMagicFireGameRoundData.Add((byte)(i));
				}
				m_TempSlotFirePosData.Add(19);
				m_SlotMagicFireGameRoundData.Add((byte)(19));

				m_TempSlotFirePosData.Sort();

				string debugtemp = string.Empty;
				for (int j = 0; j < m_TempSlotFirePosData.Count; j++)
				{
					debugtemp += m_TempSlotFirePosData[j] + ", ";
				}
				Debug.Log("盤面給的火焰: " + debugtemp);
			}
			else if (iMode == 4)
			{
				tempGrids.Add(0);
				tempGrids.Add(0);
				tempGrids.Add(1);
				tempGrids.Add(2);
				tempGrids.Add(1);
				tempGrids.Add(1);
				tempGrids.Add(2);
				tempGrids.Add(0);
				tempGrids.Add(8);
				tempGrids.Add(0);
				tempGrids.Add(2);
				tempGrids.Add(2);
				tempGrids.Add(6);
				tempGrids.Add(6);
				tempGrids.Add(5);
				tempGrids.Add(6);
				tempGrids.Add(0);
				tempGrids.Add(4);
				tempGrids.Add(1);
				tempGrids.Add(5);

				int _tempdata = -1;
				for (int i = 0; i < 5; i++)
				{
					if (i == 2)
					{
						// Entry 2 set to 2 makes a trigger start two rounds of conversions to
						// symbol 9.
						_tempdata = 2;
					}
					else
					{
						_tempdata = UnityEngine.Random.Range(0, 4);
					}
					tempMagicWheel.Add(_tempdata);
				}

				fireCount = 7;

				m_SlotMagicFireGameRoundData.Add((byte)fireCount);

				for (int i = 0; i < 6; i++)
				{
					m_TempSlotFirePosData.Add(i);
					m_SlotMagicFireGameRoundData.Add((byte)(i));
				}
				m_TempSlotFirePosData.Add(19);
				m_SlotMagicFireGameRoundData.Add((byte)(19));

				m_TempSlotFirePosData.Sort();

				string debugtemp = string.Empty;
				for (int j = 0; j < m_TempSlotFirePosData.Count; j++)
				{
					debugtemp += m_TempSlotFirePosData[j] + ", ";
				}
				Debug.Log("盤面給的火焰: " + debugtemp);
			}
			else if (iMode == 5)
			{
				tempGrids.Add(0);
				tempGrids.Add(0);
				tempGrids.Add(1);
				tempGrids.Add(2);
				tempGrids.Add(1);
				tempGrids.Add(1);
				tempGrids.Add(2);
				tempGrids.Add(0);
				tempGrids.Add(8);
				tempGrids.Add(0);
				tempGrids.Add(2);
				tempGrids.Add(2);
				tempGrids.Add(6);
				tempGrids.Add(6);
				tempGrids.Add(5);
				tempGrids.Add(6);
				tempGrids.Add(0);
				tempGrids.Add(4);
				tempGrids.Add(1);
				tempGrids.Add(5);

				int _tempdata = -1;
				for (int i = 0; i < 5; i++)
				{
					if (i == 2)
					{
						// Entry 2 set to 3 makes a trigger start two rounds of conversions to
						// symbol 8.
						_tempdata = 3;
					}
					else
					{
						_tempdata = UnityEngine.Random.Range(0, 4);
					}
					tempMagicWheel.Add(_tempdata);
				}

				fireCount = 7;

				m_SlotMagicFireGameRoundData.Add((byte)fireCount);

				for (int i = 0; i < 6; i++)
				{
					m_TempSlotFirePosData.Add(i);
					m_SlotMagicFireGameRoundData.Add((byte)(i));
				}
				m_TempSlotFirePosData.Add(19);
				m_SlotMagicFireGameRoundData.Add((byte)(19));

				m_TempSlotFirePosData.Sort();

				string debugtemp = string.Empty;
				for (int j = 0; j < m_TempSlotFirePosData.Count; j++)
				{
					debugtemp += m_TempSlotFirePosData[j] + ", ";
				}
				Debug.Log("盤面給的火焰: " + debugtemp);
			}
			else if (iMode == 6)
			{
				// Same as the fixed board above except reel 1 (cells 4..7), which holds 3, 4, 5,
				// 6; no fires are placed.
				tempGrids.Add(0);
				tempGrids.Add(0);
				tempGrids.Add(1);
				tempGrids.Add(2);
				tempGrids.Add(3);
				tempGrids.Add(4);
				tempGrids.Add(5);
				tempGrids.Add(6);
				tempGrids.Add(8);
				tempGrids.Add(0);
				tempGrids.Add(2);
				tempGrids.Add(2);
				tempGrids.Add(6);
				tempGrids.Add(6);
				tempGrids.Add(5);
				tempGrids.Add(6);
				tempGrids.Add(0);
				tempGrids.Add(4);
				tempGrids.Add(1);
				tempGrids.Add(5);

				int _tempdata = -1;
				for (int i = 0; i < 5; i++)
				{
					if (i == 2)
					{
						_tempdata = 3;
					}
					else
					{
						_tempdata = UnityEngine.Random.Range(0, 4);
					}
					tempMagicWheel.Add(_tempdata);
				}

				fireCount = 0;

				m_SlotMagicFireGameRoundData.Add((byte)fireCount);

				for (int i = 0; i < 0; i++)
				{
					m_TempSlotFirePosData.Add(i);
					m_SlotMagicFireGameRoundData.Add((byte)(i));
				}
			
				m_TempSlotFirePosData.Sort();

				string debugtemp = string.Empty;
				for (int j = 0; j < m_TempSlotFirePosData.Count; j++)
				{
					debugtemp += m_TempSlotFirePosData[j] + ", ";
				}
				Debug.Log("盤面給的火焰: " + debugtemp);
			}

			// The wheel is packed before the board, so the board stream starts with the wheel's
			// three bytes.
			PacketTrans(tempMagicWheel, "MagicWheel");
			PacketTrans(tempGrids, "SlotGame");

			// The wheel is never active on the first board.
			CheckSlotGameData(tempGrids, tempMagicWheel, false);
		}

		// 四列(左開始)
		// 0 4  8  12 16
		// 1 5  9  13 17
		// 2 6  10 14 18
		// 3 7  11 15 19
		void CheckSlotGameData(List<int> _NowGrids, List<int> _MagicWheel, bool _isStartMagic)
		{
			// Scores one board: applies a wheel conversion if the wheel is active, pays every ways
			// win, marks the winning cells and updates fires, then either refills and recurses or
			// ends the board sequence. _isStartMagic is a value parameter, so changes to it reach
			// later boards only through the calls made from here.
			Debug.Log("------------------------------------------------這次盤面---------------------------------------------------------------");
			string debugname = string.Empty;
			for(int i = 0; i < 4; i++)
			{
				debugname = string.Empty;
				for (int j = 0; j < 5; j++)
				{
					debugname += _NowGrids[(j * 4) + i] + ", ";
				}
				Debug.Log(debugname);
			}
			debugname = string.Empty;
			for (int j = 0; j < _MagicWheel.Count; j++)
			{
				debugname += _MagicWheel[j] + ", ";
			}
			Debug.Log("法術輪: " + debugname);
			Debug.Log("----------------------------------------------------------------------------------------------------------------------");
			// While the wheel is active only results 2 and 3 change the board; results 0 and 1
			// took effect as the bonus flag or free games at trigger time.
			if (_isStartMagic)
			{
				// 法術輪結果
				switch (_MagicWheel[2])
				{
					case 0:
						Debug.Log("法術輪啟動中，狀態: BONUS");
						break;
					case 1:
						Debug.Log("法術輪啟動中，狀態: Free Game");
						break;
					case 2:
						Debug.Log("法術輪啟動中，狀態: WildX2");
						Debug.Log("剩餘幾次機會: " + m_FreeWildRoundCount + " 次");
						if (m_FreeWildRoundCount > 0)
						{
							// Two rounds are granted at trigger, so the second converted board
							// ends the wheel and resets the fire tally, and the fire handling
							// below then runs for that board as usual.
							m_FreeWildRoundCount--;
							if (m_FreeWildRoundCount == 0)
							{
								_isStartMagic = false;
								m_MagicWheelFireCount = 0;
							}

							// 盤面Wild轉換
							int WEREConut = 0;
							for (int i = 4; i < 16; i++)
							{
								if (_NowGrids[i] == 9)
								{
									WEREConut++;
								}
							}
							
							Debug.Log("目前盤面上有幾個犬神: " + WEREConut + " 個");
							int _ReplaceCount = -1;
							// 12 is the number of middle-reel cells, and conversions are limited
							// to cells not already 9: 10 such cells allow 1..3 conversions, 2
							// allow 1..2, 1 allows exactly 1.
							if(12 - WEREConut >= 3)
							{
								_ReplaceCount = UnityEngine.Random.Range(1, 4);
							}
							else if (12 - WEREConut == 2)
							{
								_ReplaceCount = UnityEngine.Random.Range(1, 3);
							}
							else if (12 - WEREConut == 1)
							{
								_ReplaceCount = 1;
							}
							else
							{
								_ReplaceCount = 0;
							}

							// The count is recorded even when it is 0, so each converted board
							// gives one count followed by its cells.
							m_TempSlotFreeWildData.Add(_ReplaceCount);
							string debugtemp = string.Empty;
							int _tempnum = -1; 
							for (int i = 0; i < _ReplaceCount; i++)
							{
								_tempnum = UnityEngine.Random.Range(4, 16);
								// A converted cell becomes 9 at once, so later picks in this loop
								// cannot reuse it.
								while (_NowGrids[_tempnum] == 9)
								{
									_tempnum = UnityEngine.Random.Range(4, 16);
								}
								debugtemp += _tempnum + ", ";
								_NowGrids[_tempnum] = 9;

								m_TempSlotFreeWildData.Add(_tempnum);
							}
							Debug.Log("哪些位置被轉換WILDX2: " + debugtemp);
						}
						else
						{
							Debug.Log("犬神WILDX2 早已結束，不該進入這裡");
						}
						break;
					case 3:
						Debug.Log("法術輪啟動中，狀態: Wild");
						Debug.Log("剩餘幾次機會: " + m_FreeWildRoundCount + " 次");
						if (m_FreeWildRoundCount > 0)
						{
							m_FreeWildRoundCount--;
							if (m_FreeWildRoundCount == 0)
							{
								_isStartMagic = false;
								m_MagicWheelFireCount = 0;
							}

							// 盤面Wild轉換
							int WEREConut = 0;
							for (int i = 4; i < 16; i++)
							{
								// Both wild kinds count as taken, so a cat wild never overwrites a
								// 9.
								if (_NowGrids[i] == 8 || _NowGrids[i] == 9)
								{
									WEREConut++;
								}
							}
							Debug.Log("目前盤面上有幾個貓又+犬神: " + WEREConut + " 個");
							int _ReplaceCount = -1;
							if (12 - WEREConut >= 3)
							{
								_ReplaceCount = UnityEngine.Random.Range(1, 4);
							}
							else if (12 - WEREConut == 2)
							{
								_ReplaceCount = UnityEngine.Random.Range(1, 3);
							}
							else if (12 - WEREConut == 1)
							{
								_ReplaceCount = 1;
							}
							else
							{
								_ReplaceCount = 0;
							}

							m_TempSlotFreeWildData.Add(_ReplaceCount);
							string debugtemp = string.Empty;
							int _tempnum = -1;
							for (int i = 0; i < _ReplaceCount; i++)
							{
								// 犬神和貓又都不算轉換位置
								_tempnum = UnityEngine.Random.Range(4, 16);
								while (_NowGrids[_tempnum] == 8 || _NowGrids[_tempnum] == 9)
								{
									_tempnum = UnityEngine.Random.Range(4, 16);
									
								}
								debugtemp += _tempnum + ", ";
								_NowGrids[_tempnum] = 8;

								m_TempSlotFreeWildData.Add(_tempnum);
							}
							Debug.Log("哪些位置被轉換WILD: " + debugtemp);
						}
						else
						{
							Debug.Log("貓又WILD 早已結束，不該進入這裡");
						}
						break;
				}
			}

			List<List<int>> CheckLine = new List<List<int>>();
			List<int> _FirstIcon = new List<int>();
			
			// Gets a 1 for every cell in any paying way; a cell shared by several wins is marked
			// once and refilled once.
			int[] _LineData = new int[20];

			// 先抓目前在第一排有哪些開頭ICON
			for (int i = 0; i < 4; i++)
			{
				// Each distinct symbol in reel 0 starts one evaluation; repeats of that symbol in
				// reel 0 add to its ways instead of making separate wins.
				if (!_FirstIcon.Contains(_NowGrids[i]))
				{
					_FirstIcon.Add(_NowGrids[i]);
				}
			}

			// 判斷連線 
			for (int FirstData = 0; FirstData < _FirstIcon.Count; FirstData++)
			{
				Debug.Log("開頭ICON : " + _FirstIcon[FirstData]);
				int TempCount = 1;
				// A normal starting symbol matches itself on any reel and matches either wild from
				// reel 1 on.
				if (_FirstIcon[FirstData] != 8 && _FirstIcon[FirstData] != 9)
				{
					Debug.Log("非 Wild開頭ICON -------------------");
					int _tempCheckPay = 0;
					int _CheckLinetemp = 0;
					List<int> TempCheckLine = new List<int>();

					TempCheckLine.Add(_FirstIcon[FirstData]);
					

					for (int LocationX = 0; LocationX < 5; LocationX++)
					{
						int CountTemp = 0;
						for (int LocationY = 0; LocationY < 4; LocationY++)
						{
							if (_NowGrids[(LocationX * 4) + LocationY] == _FirstIcon[FirstData] ||
								(LocationX > 0 && _NowGrids[(LocationX * 4) + LocationY] == 8) ||
								(LocationX > 0 && _NowGrids[(LocationX * 4) + LocationY] == 9))
							{
								TempCheckLine.Add((LocationX * 4) + LocationY);
								// Bit 0 flags that this reel matched and is shifted left after the
								// reel, so k matched reels leave bits 1..k set; three reels give
								// 0b1110 = 14, which GetLineCount turns into 3.
								if ((_tempCheckPay & (1 << 0)) == 0)
								{
									_tempCheckPay += 1;
								}
								CountTemp++;

								if (_NowGrids[(LocationX * 4) + LocationY] == 9)
								{
									_CheckLinetemp++;
								}
							}
						}

						// A reel with no match ends the way without a shift, so the bit pattern
						// stays that of the reels before it.
						if ((_tempCheckPay & (1 << 0)) == 0)
						{
							break;
						}

						_tempCheckPay = (_tempCheckPay << 1);
						// TempCount is the number of ways, the product of matching cells per reel;
						// counts 1, 2, 1 give 2.
						TempCount *= CountTemp;
					}

					Debug.Log("幾連線 轉換前: " + _tempCheckPay + ", 轉換後: " + GetLineCount(_tempCheckPay));
					// The pattern only grows from bit 1 upward, so >= 14 means at least three
					// consecutive reels; all five reels give 62.
					if (_tempCheckPay >= 14)
					{
						// 確認是否有得分
						int _LineMoney = 0;
						// Each 9 on the way adds a further double: with betMoney 10, symbol 3 pays
						// 800, so 2 ways pay 1600, one 9 makes it 3200 and two 9s make it 6400.
						if (_CheckLinetemp > 0)
						{
							_LineMoney = (TempCount * GetLineMoney(_FirstIcon[FirstData], GetLineCount(_tempCheckPay)) * 2) * _CheckLinetemp;
						}
						else
						{
							_LineMoney = TempCount * GetLineMoney(_FirstIcon[FirstData], GetLineCount(_tempCheckPay));
						}

						// 轉換所連成的ICON、PAY、COUNT、第幾排在哪
						TempCheckLine.Insert(1, GetLineCount(_tempCheckPay));
						TempCheckLine.Insert(2, _LineMoney);
						TempCheckLine.Insert(3, TempCount);
						TempCheckLine.Insert(4, _CheckLinetemp);

						Debug.Log("連線數: " + GetLineCount(_tempCheckPay));
						Debug.Log("分數: " + _LineMoney);
						Debug.Log("組合數: " + TempCount);
						Debug.Log("WILDX2個數: " + _CheckLinetemp);

						// 計算總得分
						iTotalMoney += _LineMoney;
						CheckLine.Add(TempCheckLine);
						// After the inserts the record is [symbol, reels, pay, ways, count of 9s,
						// cell indices...], so cells are read from index 5.
						for (int i = 5; i < TempCheckLine.Count; i++)
						{
							_LineData[TempCheckLine[i]] = 1;
						}
					}
				}
				// 開頭WIld
				else
				{
					// A board starting with a wild finds how many leading reels hold any wild.
					// Each normal symbol found on a later reel then becomes the paying symbol, and
					// the wilds before that reel stand in for it.
					Debug.Log("Wild開頭ICON ------------------------");
					int _tempCheckPay = 0;
					
					for (int Wildline = 0; Wildline < 5; Wildline++)
					{
						for (int Wildline2 = 0; Wildline2 < 4; Wildline2++)
						{
							if (_NowGrids[(Wildline * 4) + Wildline2] == 8 ||
								_NowGrids[(Wildline * 4) + Wildline2] == 9)
							{
								if ((_tempCheckPay & (1 << 0)) == 0)
								{
									_tempCheckPay += 1;
								}
								
							}
						}

						if ((_tempCheckPay & (1 << 0)) == 0)
						{
							break;
						}

						_tempCheckPay = (_tempCheckPay << 1);
					}
					Debug.Log("WILD 總共幾連線 轉換前: " + _tempCheckPay + ", 轉換後: " + GetLineCount(_tempCheckPay));

					// The run is capped at 4 so TryCheckLine stays within reels 1..4.
					int TempCountPay = GetLineCount(_tempCheckPay);
					if (TempCountPay >= 5)
					{
						TempCountPay = 4;
					}
					// TryCheckLine is the first reel where the normal symbol must appear; it never
					// exceeds the wild run, so every reel before it holds a wild.
					for (int TryCheckLine = 1; TryCheckLine < TempCountPay + 1; TryCheckLine++)
					{
						List<int> _TryCheckLine1 = new List<int>();
						for (int TryCheckLine2 = 0; TryCheckLine2 < 4; TryCheckLine2++)
						{
							if (_NowGrids[(TryCheckLine * 4) + TryCheckLine2] < 8)
							{
								if (!_TryCheckLine1.Contains(_NowGrids[(TryCheckLine * 4) + TryCheckLine2]))
								{
									_TryCheckLine1.Add(_NowGrids[(TryCheckLine * 4) + TryCheckLine2]);
								}
							}
						}
						Debug.Log("Wild 開頭 第 " + TryCheckLine + " 輪，有 " + _TryCheckLine1.Count + " 個待確認連線ICON");
						for (int TryCheckLine3 = 0; TryCheckLine3 < _TryCheckLine1.Count; TryCheckLine3++)
						{
							TempCount = 1;
							_tempCheckPay = 0;
							List<int> _TryCheckLine2 = new List<int>();

							_TryCheckLine2.Add(_TryCheckLine1[TryCheckLine3]);
							Debug.Log("連線的ICON編號: " + _TryCheckLine1[TryCheckLine3]);
							int _CheckLinetemp2 = 0;
							// Reels before TryCheckLine count only wilds.
							for (int LocationX = 0; LocationX < TryCheckLine; LocationX++)
							{
								int CountTemp = 0;
								for (int LocationY = 0; LocationY < 4; LocationY++)
								{
									if (_NowGrids[(LocationX * 4) + LocationY] == 8 ||
										_NowGrids[(LocationX * 4) + LocationY] == 9)
									{
										_TryCheckLine2.Add((LocationX * 4) + LocationY);
										if ((_tempCheckPay & (1 << 0)) == 0)
										{
											_tempCheckPay += 1;
											
										}
										CountTemp++;

										if (_NowGrids[(LocationX * 4) + LocationY] == 9)
										{
											_CheckLinetemp2++;
										}
									}
								}

								if ((_tempCheckPay & (1 << 0)) == 0)
								{
									break;
								}

								_tempCheckPay = (_tempCheckPay << 1);
								TempCount *= CountTemp;
							}

							// 擺放非WILD的IOCN在對應的盤面位置
							for (int LocationX = TryCheckLine; LocationX < 5; LocationX++)
							{
								int CountTemp = 0;
								for (int LocationY = 0; LocationY < 4; LocationY++)
								{
									// On TryCheckLine itself only the symbol counts and a 9 there
									// is not counted as a doubler; later reels accept the symbol
									// or either wild.
									if (LocationX == TryCheckLine)
									{
										if (_NowGrids[(LocationX * 4) + LocationY] == _TryCheckLine1[TryCheckLine3])
										{
											_TryCheckLine2.Add((LocationX * 4) + LocationY);
											Debug.Log("第 " + LocationX + " 輪，位置: " + LocationY);
											if ((_tempCheckPay & (1 << 0)) == 0)
											{
												_tempCheckPay += 1;

											}
											CountTemp++;
										}
									}
									else
									{
										if (_NowGrids[(LocationX * 4) + LocationY] == _TryCheckLine1[TryCheckLine3] ||
										_NowGrids[(LocationX * 4) + LocationY] == 8 ||
										_NowGrids[(LocationX * 4) + LocationY] == 9)
										{
											_TryCheckLine2.Add((LocationX * 4) + LocationY);
											Debug.Log("第 " + LocationX + " 輪，位置: " + LocationY);
											if ((_tempCheckPay & (1 << 0)) == 0)
											{
												_tempCheckPay += 1;

											}
											CountTemp++;

											if (_NowGrids[(LocationX * 4) + LocationY] == 9)
											{
												_CheckLinetemp2++;
											}
										}

									}
								}

								if ((_tempCheckPay & (1 << 0)) == 0)
								{
									break;
								}
								_tempCheckPay = (_tempCheckPay << 1);
								TempCount *= CountTemp;
							}

							Debug.Log("幾連線 轉換前: " + _tempCheckPay + ", 轉換後: " + GetLineCount(_tempCheckPay));

							// Scored and recorded the same way as a normal-start win, with the
							// found symbol as the record's symbol.
							if (_tempCheckPay >= 14)
							{
								// 確認是否有得分
								int _LineMoney = 0;
								if (_CheckLinetemp2 > 0)
								{
									_LineMoney = (TempCount * GetLineMoney(_TryCheckLine1[TryCheckLine3], GetLineCount(_tempCheckPay)) * 2) * _CheckLinetemp2;
								}
								else
								{
									_LineMoney = TempCount * GetLineMoney(_TryCheckLine1[TryCheckLine3], GetLineCount(_tempCheckPay));
								}

								// 轉換所連成的ICON、PAY、COUNT、第幾排在哪
								_TryCheckLine2.Insert(1, GetLineCount(_tempCheckPay));
								_TryCheckLine2.Insert(2, _LineMoney);
								_TryCheckLine2.Insert(3, TempCount);
								_TryCheckLine2.Insert(4, _CheckLinetemp2);

								Debug.Log("連線數: " + GetLineCount(_tempCheckPay));
								Debug.Log("分數: " + _LineMoney);
								Debug.Log("組合數: " + TempCount);
								Debug.Log("WILDX2個數: " + _CheckLinetemp2);

								// 計算總得分
								iTotalMoney += _LineMoney;
								CheckLine.Add(_TryCheckLine2);
								for (int i = 5; i < _TryCheckLine2.Count; i++)
								{
									_LineData[_TryCheckLine2[i]] = 1;
								}
							}
						}
					}
				}
			}

			Debug.Log("-------------------這盤的連線資料----------------------------");
			int tempLineMoney = 0;
			// Sums the pay at index 2 of each record for the log only; iTotalMoney was already
			// increased above.
			for (int i = 0; i < CheckLine.Count; i++)
			{
				string _disname = string.Empty;
				tempLineMoney += CheckLine[i][2];
				for (int j = 0; j < CheckLine[i].Count; j++)
				{
					if (j == 4)
					{
						_disname = _disname + CheckLine[i][j] + ",     ";
					}
					else
					{
						_disname = _disname + CheckLine[i][j] + ", ";
					}
				}
				Debug.Log("第 " + i + " 條: " + _disname);
			}
			Debug.Log("這盤總得分: " + tempLineMoney);
			Debug.Log("----------------------------------------------------------------------");

			// 開始判斷要補牌的位置
			int tempCountPay = 0;
			// Each marked cell adds to both this board's count and the running total.
			for (int i = 0; i < 20; i++)
			{
				
				if (_LineData[i] == 1)
				{
					// 要補牌，且要加
					m_SlotFillCount++;
					tempCountPay++;
				}
			}

			Debug.Log("這盤需補牌的個數: " + tempCountPay);

			// The fill list grows by one entry per refilled cell, so while the counts agree it is
			// shorter than the running total only when this board has marked cells; with no win
			// the two are equal and the sequence moves on.
			if (m_TempSlotFillData.Count < m_SlotFillCount)
			{
				// If the counts were already out of step, the figures are logged as warnings and
				// processing continues.
				if (m_SlotFillCount - tempCountPay != m_TempSlotFillData.Count)
				{
					Debug.LogWarning("此盤面需補牌的個數: " + tempCountPay);
					Debug.LogWarning("目前已經補牌的個數: " + m_TempSlotFillData.Count);
					Debug.LogWarning("目前需補牌總個數: " + m_SlotFillCount);
					Debug.LogWarning("補牌資訊有錯誤");
				}

				// 依照連線狀況記錄哪些是被連線的火焰，並取消火焰
				int _Startnum = -1;
				if (!_isStartMagic)
				{
					// Walks backwards so RemoveAt does not shift entries not yet checked; each
					// fire on a winning cell is collected and removed.
					for (int i = m_TempSlotFirePosData.Count - 1; i >= 0; i--)
					{
						if (_LineData[m_TempSlotFirePosData[i]] == 1)
						{
							m_MagicWheelFireCount++;
							m_TempSlotFirePosData.RemoveAt(i);
						}
					}
					string debugtemp = string.Empty;
					for (int j = 0; j < m_TempSlotFirePosData.Count; j++)
					{
						debugtemp += m_TempSlotFirePosData[j] + ", ";
					}
					Debug.Log("連線後盤面的火位置: " + debugtemp);
					Debug.Log("法術輪火焰累積數量: " + m_MagicWheelFireCount);

					// Six collected fires trigger the wheel. The board's fires are cleared, and
					// entry 2 then chooses the effect: two wild rounds, five more free games, or
					// the bonus flag.
					if (m_MagicWheelFireCount >= 6)
					{
						Debug.Log("集滿6個火了! 準備處發法術輪機制，盤面火焰清空");
						_isStartMagic = true;
						m_TempSlotFirePosData.Clear();

						_Startnum = 0;
						// A 0 is written as this step's new-fire count, so every refill step has a
						// fire group in the stream.
						m_SlotMagicFireGameRoundData.Add((byte)(_Startnum));

						if (_MagicWheel[2] == 2 ||
							_MagicWheel[2] == 3)
						{
							m_FreeWildRoundCount = 2;
						}
						else if (_MagicWheel[2] == 1)
						{
							m_FreeGame += 5;
						}
						else if (_MagicWheel[2] == 0)
						{
							m_isBonus = true;
						}
					}
					else
					{
						// Decides how many new fires to add: a roll of 0..10 gives 0 or 1, 11..98
						// gives 0..2 and 99 gives 3, each limited by the cells without a fire (20
						// minus current fires).
						_Startnum = UnityEngine.Random.Range(0, 100);
						// From m_GameRound 3 on the roll is forced to 10, so at most one new fire
						// appears per refill.
						if (m_GameRound - 1 > 1)
						{
							_Startnum = 10;
						}
						if (_Startnum <= 10)
						{
							if (20 - m_TempSlotFirePosData.Count >= 1)
							{
								_Startnum = UnityEngine.Random.Range(0, 2);
							}
							else
							{
								_Startnum = 0;
							}
						}
						else if (_Startnum <= 98)
						{
							if (20 - m_TempSlotFirePosData.Count >= 3)
							{
								_Startnum = UnityEngine.Random.Range(0, 3);
							}
							else if (20 - m_TempSlotFirePosData.Count == 2)
							{
								_Startnum = UnityEngine.Random.Range(0, 2);
							}
							else
							{
								_Startnum = 0;
							}
						}
						else
						{
							if (20 - m_TempSlotFirePosData.Count >= 3)
							{
								_Startnum = 3;
							}
							else if (20 - m_TempSlotFirePosData.Count == 2)
							{
								_Startnum = 2;
							}
							else
							{
								_Startnum = 1;
							}
						}

						m_SlotMagicFireGameRoundData.Add((byte)(_Startnum));
						debugname = string.Empty;
						int _tempnum = -1;
						for (int i = 0; i < _Startnum; i++)
						{
							_tempnum = UnityEngine.Random.Range(0, 20);
							while (m_TempSlotFirePosData.Contains(_tempnum))
							{
								_tempnum = UnityEngine.Random.Range(0, 20);
							}
							m_TempSlotFirePosData.Add(_tempnum);
							m_SlotMagicFireGameRoundData.Add((byte)(_tempnum));
							debugname = debugname + _tempnum + ", ";
						}

						m_TempSlotFirePosData.Sort();
						Debug.Log("這次補盤給的火焰: " + debugname);
					}
				}
				else
				{
					// No fires are added while the wheel is active, but a 0 count is still
					// written.
					_Startnum = 0;
					m_SlotMagicFireGameRoundData.Add((byte)(_Startnum));
				}

				// 補牌
				List<int> _AddPayGrids = new List<int>();
				// -1 就是要補的牌
				for (int i = 0; i < 20; i++)
				{
					if (_LineData[i] == 1)
					{
						_AddPayGrids.Add(-1);
					}
					else
					{
						_AddPayGrids.Add(_NowGrids[i]);
					}
				}

				string debugname1 = string.Empty;
				int _num = 0;
				for (int i = 0; i < 20; i++)
				{
					if (_AddPayGrids[i] == -1)
					{
						// Refills use the same ranges as a fresh board, so 8 can reappear only on
						// the middle reels.
						if (i >= 4 && i <= 15)
						{
							_num = UnityEngine.Random.Range(0, 9);
						}
						else
						{
							_num = UnityEngine.Random.Range(0, 8);
						}

						// The output carries these refill symbols rather than the refilled board
						// itself.
						m_TempSlotFillData.Add(_num);
						
						_AddPayGrids[i] = _num;
						debugname1 += _num + ", ";
					}
				}
				Debug.Log("此盤補牌資訊: " + debugname1);
				Debug.Log("--------------此盤分析結束，換下一盤---------------------");
				// Recursion goes on until a board has no win; each step adds a fire group and its
				// fill symbols.
				CheckSlotGameData(_AddPayGrids, _MagicWheel, _isStartMagic);

			}
			else
			{
				// 此盤無需補牌，進入下一局FreeGame、BG或結束
				if (m_GameRound - 1 < m_FreeGame)
				{
					// After a trigger sets m_FreeGame to 5, rounds 1 through 5 each start another
					// board, five free boards in all, and round 6 ends the sequence.
					Debug.Log("分析完第" + m_GameRound + "局~!");
					// At rounds 1, 6, 11 and so on the wheel state and the fire tally reset, so
					// each block of five free boards starts fresh.
					if ((m_GameRound - 1) % 5 == 0)
					{
						_isStartMagic = false;
						m_MagicWheelFireCount = 0;
					}
					// Fires do not carry over from one free board to the next.
					m_TempSlotFirePosData.Clear();
					m_GameRound++;
					CreateFreeGame(_MagicWheel, _isStartMagic);
				}
				else if (m_isBonus)
				{
					// The bonus only runs once no free games remain.
					CreateBonusGame();
				}
				else
				{
					CreateAllGameOver();
				}
			}
		}

		/// <summary>
		/// Starts the bonus stage with three lives and an empty round list; rounds then alternate
		/// between CreateBG_NewRound and CheckBonusGame until no lives are left.
		/// </summary>
		void CreateBonusGame()
		{
			m_TempBGRoundData = new List<int>();
			m_BonusLife = 3;
			
			Debug.Log("----------------------------------------------------------------------------------BG 開始-----------------------------------------------------------------------------------------------");
			CreateBG_NewRound();
		}

		/// <summary>
		/// Builds one bonus round of seven ints: a target code at index 0 and six slot values at
		/// 1..6. In a slot value the units digit is the symbol, a locked slot is 10 plus the
		/// symbol, and a tai chi mark adds 100 or 200.
		/// </summary>
		void CreateBG_NewRound()
		{
			Debug.Log("-----------------------------------------------------------BG 新的一盤---------------------------------------------------------------");
			List<int> _TempBonusData = new List<int>();
			List<int> _TempBonusLock;
			// Chooses the round type: 1 adds locks, 2 adds tens to the target code, 3 does both, 0
			// does neither.
			int _TempMoney = UnityEngine.Random.Range(0, 4);
			int LockNum = 0;
			Debug.Log("類型: " + _TempMoney);

			// A target of 0..7 names a symbol; CheckBonusGame decodes 8 and 9 as pay-all codes.
			_TempBonusData.Add(UnityEngine.Random.Range(0, 10));
			for (int i = 0; i < 6; i++)
			{
				// 這裡給分個要給什麼數值
				_TempBonusData.Add(UnityEngine.Random.Range(0, 8));
			}

			// 開始判斷是哪種類型
			if (_TempMoney == 1 ||
				_TempMoney == 3)
			{
				// 產生鎖定
				LockNum = UnityEngine.Random.Range(0, 101);
				// Range(0, 101) gives 0..100, which GetLockCount maps to 3..6 locked slots.
				LockNum = GetLockCount(LockNum);

				_TempBonusLock = new List<int>();
				string debugtemp1 = string.Empty;
				for (int i = 0; i < LockNum; i++)
				{
					int _tempnum = UnityEngine.Random.Range(0, 6);
					while (_TempBonusLock.Contains(_tempnum))
					{
						_tempnum = UnityEngine.Random.Range(0, 6);
					}

					_TempBonusLock.Add(_tempnum);
					debugtemp1 = debugtemp1 + _tempnum + ", ";
				}

				Debug.Log("BG_LockDATA: " + debugtemp1);
				// 挑選出要鎖定之圖示
				int _Clock = UnityEngine.Random.Range(0, 8);
				for (int i = 0; i < _TempBonusLock.Count; i++)
				{
					_TempBonusData[1 + _TempBonusLock[i]] = 10 + _Clock;
				}
			}

			if (_TempMoney == 2 ||
				_TempMoney == 3)
			{
				// Adds tens to the target: 9 becomes 39, 8 becomes 28 or 38, and 0..7 get 10, 20
				// or 30 added, so 4 becomes 14, 24 or 34.
				if(_TempBonusData[0] == 9)
				{
					_TempBonusData[0] += 30;
				}
				else if(_TempBonusData[0] == 8)
				{
					_TempBonusData[0] += UnityEngine.Random.Range(2, 4) * 10;
				}
				else
				{
					_TempBonusData[0] += UnityEngine.Random.Range(1, 4) * 10;
				}
			}

			// 判斷是否有太極
			int _TempTaiChi = UnityEngine.Random.Range(0, 100);
			// A roll of 70..99 gives a 30% chance, and only once a life has been lost.
			if (_TempTaiChi >= 70 && m_BonusLife < 3)
			{
				_TempTaiChi = 2;
			}
			else
			{
				_TempTaiChi = 0;
			}

			if (_TempTaiChi > 0)
			{
				Debug.Log("有太極出現!");
				List<int> _TempBonusTaiChi = new List<int>();
				
				// Type only decides which of the two distinct slots gets +100 and which gets +200.
				int Type = UnityEngine.Random.Range(0, 2);
				string debugtemp = string.Empty;
				if (Type == 0)
				{
					debugtemp += "先陰再陽: ";
				}
				else
				{
					debugtemp += "先陽再陰: ";
				}
				for (int i = 0; i < 2; i++)
				{
					int _tempnum = UnityEngine.Random.Range(0, 6);
					while (_TempBonusTaiChi.Contains(_tempnum))
					{
						_tempnum = UnityEngine.Random.Range(0, 6);
					}
					_TempBonusTaiChi.Add(_tempnum);

					if (Type == 0)
					{
						if (i == 0)
						{
							_TempBonusData[1 + _tempnum] += 100;
						}
						else
						{
							_TempBonusData[1 + _tempnum] += 200;
						}
					}
					else
					{
						if (i == 0)
						{
							_TempBonusData[1 + _tempnum] += 200;
						}
						else
						{
							_TempBonusData[1 + _tempnum] += 100;
						}
					}
					debugtemp = debugtemp + _tempnum + ", ";
				}
				Debug.Log("BG_TaiChiDATA: " + debugtemp);
			}

			string debugname = string.Empty;
			
			for (int i = 0; i < _TempBonusData.Count; i++)
			{
				debugname = debugname + _TempBonusData[i] + ", ";
			}
			Debug.Log("BG_IconDATA: " + debugname);

			for (int i = 0; i < _TempBonusData.Count; i++)
			{
				// Each value is cast to byte before it is stored; the largest possible value is
				// 200 + 17 = 217.
				m_TempBGRoundData.Add((byte)_TempBonusData[i]);
			}

			CheckBonusGame(_TempBonusData);
		}

		/// <summary>
		/// Decodes the target code, adds the pay for matching slots to iTotalMoney and applies the
		/// tai chi life bonus, then starts another round or ends the bonus when the last life is
		/// gone.
		/// </summary>
		void CheckBonusGame(List<int> _BonusData)
		{
			bool _isdoubleGoods = false;
			bool _isbadTaiChi = false;
			bool _isgoodTaiChi = false;
			int taichiType = -1;
			
			// Codes 30..39 double the pay and use the units digit as the target, so 38 and 39 are
			// doubled pay-all codes; 20..29 decode to 9 and 10..19 to 8 whatever the units digit,
			// so 24 pays every slot twice.
			if (_BonusData[0] >= 30)
			{
				_isdoubleGoods = true;
				taichiType = _BonusData[0] % 10;
			}
			else if (_BonusData[0] >= 20)
			{
				taichiType = 9;
			}
			else if (_BonusData[0] >= 10)
			{
				taichiType = 8;
			}
			else
			{
				taichiType = _BonusData[0];
			}

			// 檢查得分
			string saverewardicon = string.Empty;
			int rewardcount = 0;

			if (taichiType < 8)
			{
				for (int i = 0; i < 6; i++)
				{
					// % 10 strips the lock and tai chi additions, so 114 still matches target 4.
					if (_BonusData[1 + i] % 10 == taichiType)
					{
						saverewardicon += i + ", ";
						if (_isdoubleGoods)
						{
							iTotalMoney += GetBonusMoney(taichiType, 2);
						}
						else
						{
							iTotalMoney += GetBonusMoney(taichiType, 1);
						}
						rewardcount++;

						// / 100 reads the tai chi mark: 1 for the +100 slot, 2 for the +200 slot,
						// 0 otherwise; only marks on paying slots count.
						if (_BonusData[1 + i] / 100 == 1)
						{
							_isbadTaiChi = true;
						}
						else if (_BonusData[1 + i] / 100 == 2)
						{
							_isgoodTaiChi = true;
						}
					}
				}
			}
			else if (taichiType == 8)
			{
				// Every slot pays its own symbol once, or twice with a code of 30 or more.
				for (int i = 0; i < 6; i++)
				{
					saverewardicon += i + ", ";
					if (_isdoubleGoods)
					{
						iTotalMoney += GetBonusMoney(_BonusData[1 + i] % 10, 2);
					}
					else
					{
						iTotalMoney += GetBonusMoney(_BonusData[1 + i] % 10, 1);
					}
					rewardcount++;

					if (_BonusData[1 + i] / 100 == 1)
					{
						_isbadTaiChi = true;
					}
					else if (_BonusData[1 + i] / 100 == 2)
					{
						_isgoodTaiChi = true;
					}
				}
			}
			else if (taichiType == 9)
			{
				// Every slot pays its own symbol twice, or four times with a code of 30 or more;
				// with betMoney 10, a slot of symbol 0 at x2 gives 13000.
				for (int i = 0; i < 6; i++)
				{
					saverewardicon += i + ", ";
					if (_isdoubleGoods)
					{
						iTotalMoney += GetBonusMoney(_BonusData[1 + i] % 10, 4);
					}
					else
					{
						iTotalMoney += GetBonusMoney(_BonusData[1 + i] % 10, 2);
					}
					rewardcount++;

					if (_BonusData[1 + i] / 100 == 1)
					{
						_isbadTaiChi = true;
					}
					else if (_BonusData[1 + i] / 100 == 2)
					{
						_isgoodTaiChi = true;
					}
				}
			}


			Debug.Log("BG Bar 贏的位置: " + saverewardicon);
			// 太極合體
			if (_isbadTaiChi && _isgoodTaiChi)
			{
				Debug.Log("太極合體成功");
				// Both marks on paying slots restore one life, up to at most 3.
				m_BonusLife++;
				if(m_BonusLife >= 3)
				{
					m_BonusLife = 3;
				}
			}

			// A winning round keeps the lives; a losing round costs one, and the rounds are packed
			// only when lives reach 0.
			if(rewardcount > 0)
			{
				// 繼續下一bg盤面創建
				CreateBG_NewRound();
			}
			else
			{
				m_BonusLife--;
				if(m_BonusLife == 0)
				{
					// Bonus rounds reach the output only here, all at once.
					PacketTrans(m_TempBGRoundData, "BonusGame");
					CreateAllGameOver();
				}
				else
				{
					CreateBG_NewRound();
				}
			}
			

		}

		/// <summary>
		/// Maps a 0..100 roll to a lock count: 0..93 gives 3, 94..96 gives 4, 97..99 gives 5, 100
		/// gives 6.
		/// </summary>
		int GetLockCount(int _Num)
		{
			if (_Num <= 93)
			{
				return 3;
			}
			else if (_Num <= 96)
			{
				return 4;
			}
			else if (_Num <= 99)
			{
				return 5;
			}
			else if (_Num <= 100)
			{
				return 6;
			}
			return 2;
		}

		/// <summary>
		/// Returns betMoney times the symbol's multiplier (650, 320, 160, 80, 40, 20, 10, 5 for
		/// symbols 0..7) times _Times, and 0 for any other symbol; betMoney 25, symbol 5 and _Times
		/// 2 give 1000.
		/// </summary>
		int GetBonusMoney(int _Icon, int _Times)
		{
			int _Num = 0;
			switch (_Icon)
			{
				case 0:
					_Num = this.betMoney * 650 * _Times;
					break;
				case 1:
					_Num = this.betMoney * 320 * _Times;
					break;
				case 2:
					_Num = this.betMoney * 160 * _Times;
					break;
				case 3:
					_Num = this.betMoney * 80 * _Times;
					break;
				case 4:
					_Num = this.betMoney * 40 * _Times;
					break;
				case 5:
					_Num = this.betMoney * 20 * _Times;
					break;
				case 6:
					_Num = this.betMoney * 10 * _Times;
					break;
				case 7:
					_Num = this.betMoney * 5 * _Times;
					break;
			}

			return _Num;
		}

		/// <summary>
		/// Uses the same multiplier table without a factor; symbols outside 0..7, such as the
		/// wilds, return 0.
		/// </summary>
		int GetLineMoney(int IconIndex, int Value)
		{
			int _Num = 0;
			switch (IconIndex)
			{
				case 0:
					_Num = this.betMoney * 650;
					break;
				case 1:
					_Num = this.betMoney * 320;
					break;
				case 2:
					_Num = this.betMoney * 160;
					break;
				case 3:
					_Num = this.betMoney * 80;
					break;
				case 4:
					_Num = this.betMoney * 40;
					break;
				case 5:
					_Num = this.betMoney * 20;
					break;
				case 6:
					_Num = this.betMoney * 10;
					break;
				case 7:
					_Num = this.betMoney * 5;
					break;
			}

			return _Num;
		}

		/// <summary>
		/// Turns the reel bit pattern from the ways loops into a reel count: 2 gives 1, 6 gives 2,
		/// 14 gives 3, 30 gives 4, 62 gives 5, 126 gives 6; any other value returns 0.
		/// </summary>
		int GetLineCount(int _LineCount)
		{
			if (_LineCount == (1 << 1))
			{
				return 1;
			}
			else if (_LineCount == ((1 << 1) | (1 << 2)))
			{
				return 2;
			}
			else if (_LineCount == ((1 << 1) | (1 << 2) | (1 << 3)))
			{
				return 3;
			}
			else if (_LineCount == ((1 << 1) | (1 << 2) | (1 << 3) | (1 << 4)))
			{
				return 4;
			}
			else if (_LineCount == ((1 << 1) | (1 << 2) | (1 << 3) | (1 << 4) | (1 << 5)))
			{
				return 5;
			}
			else if (_LineCount == ((1 << 1) | (1 << 2) | (1 << 3) | (1 << 4) | (1 << 5) | (1 << 6)))
			{
				return 6;
			}
			return 0;
		}

		/// <summary>
		/// Draws a fresh free board, packs it into the board stream, adds a fire group and scores
		/// the board with the wheel list from the first board.
		/// </summary>
		void CreateFreeGame(List<int> _MagicWheel, bool _isStartMagic)
		{
			List<int> tempGrids = new List<int>();
			int _tempdata = -1;
			for (int i = 0; i < 20; i++)
			{
				if (i >= 4 && i <= 15)
				{
					// 01234567是一般牌 8 是 貓又Wild 9 是 犬神WildX2
					_tempdata = UnityEngine.Random.Range(0, 9);
				}
				else
				{
					_tempdata = UnityEngine.Random.Range(0, 8);
				}
				tempGrids.Add(_tempdata);
			}
			PacketTrans(tempGrids, "SlotGame");

			Debug.Log("準備進行下一盤FG，現在是否集滿六個火: " + _isStartMagic);
			_tempdata = -1;
			// With the wheel inactive two new fires are placed; with it active a 0 count keeps the
			// fire stream aligned.
			if (!_isStartMagic)
			{
				_tempdata = UnityEngine.Random.Range(0, 100);
				_tempdata = 2;
				m_SlotMagicFireGameRoundData.Add((byte)_tempdata);
				int _tempnum = -1;
				for (int i = 0; i < _tempdata; i++)
				{
					_tempnum = UnityEngine.Random.Range(0, 20);
					while (m_TempSlotFirePosData.Contains(_tempnum))
					{
						_tempnum = UnityEngine.Random.Range(0, 20);
					}
					m_TempSlotFirePosData.Add(_tempnum);
					m_SlotMagicFireGameRoundData.Add((byte)_tempnum);
				}

				m_TempSlotFirePosData.Sort();
				string debugtemp = string.Empty;
				for (int j = 0; j < m_TempSlotFirePosData.Count; j++)
				{
					debugtemp += m_TempSlotFirePosData[j] + ", ";
				}
				Debug.Log("盤面給的火焰: " + debugtemp);
			}
			else
			{
				_tempdata = 0;
				m_SlotMagicFireGameRoundData.Add((byte)_tempdata);
			}

			CheckSlotGameData(tempGrids, _MagicWheel, _isStartMagic);
		}

		/// <summary>
		/// Serialises in a fixed order: the lead byte, the total win twice as 4-byte big-endian,
		/// the board stream, 255, the fire stream, a fill-parity marker, the packed fills, 255, the
		/// wild conversions and the bonus rounds. The finished array then goes to m_GameMain.
		/// </summary>
		void CreateAllGameOver()
		{
			// Big-endian split: a total of 70000 gives 0, 1, 17, 112.
			m_FakeDataTemp.Add((byte)(iTotalMoney / (256 * 256 * 256)));
			m_FakeDataTemp.Add((byte)((iTotalMoney / (256 * 256)) % 256));
			m_FakeDataTemp.Add((byte)((iTotalMoney / 256) % 256));
			m_FakeDataTemp.Add((byte)(iTotalMoney % 256));

			// 客戶端顯示
			m_FakeDataTemp.Add((byte)(iTotalMoney / (256 * 256 * 256)));
			m_FakeDataTemp.Add((byte)((iTotalMoney / (256 * 256)) % 256));
			m_FakeDataTemp.Add((byte)((iTotalMoney / 256) % 256));
			m_FakeDataTemp.Add((byte)(iTotalMoney % 256));

			string debugtemp = string.Empty;
			for (int i = 0; i < m_SlotGameRoundData.Count; i++)
			{
				m_FakeDataTemp.Add(m_SlotGameRoundData[i]);
				if (i != 0 && i % 20 == 0)
				{
					debugtemp = debugtemp + m_SlotGameRoundData[i] + " ; ";
				}
				else
				{
					debugtemp = debugtemp + m_SlotGameRoundData[i] + ",";
				}
			}
			Debug.Log("m_SlotGameRoundData數量: " + m_SlotGameRoundData.Count);

			Debug.Log("所有Slot盤面的DATA: " + debugtemp);

			// 隔離符號 255 後接每盤的火焰數量與位置
			m_FakeDataTemp.Add(255);
			for (int i = 0; i < m_SlotMagicFireGameRoundData.Count; i++)
			{
				m_FakeDataTemp.Add(m_SlotMagicFireGameRoundData[i]);
			}

			// 補牌數為奇數給 255，偶數給 254
			if(m_TempSlotFillData.Count % 2 == 1)
			{
				// The marker tells the reader whether the last fill value is a lone byte (odd
				// count) or every value is paired (even count).
				m_FakeDataTemp.Add(255);
			}
			else if (m_TempSlotFillData.Count % 2 == 0)
			{
				m_FakeDataTemp.Add(254);
			}

			if (m_TempSlotFillData.Count > 0)
			{
				// Fill symbols are packed only here, after all boards are done.
				PacketTrans(m_TempSlotFillData, "FillGridData");

				for (int i = 0; i < m_FinalSlotFillData.Count; i++)
				{
					m_FakeDataTemp.Add(m_FinalSlotFillData[i]);
				}
			}
			
			// 補牌完隔離符號 255
			m_FakeDataTemp.Add(255);

			// 傳送犬神或WILD轉換位置
			if(m_TempSlotFreeWildData.Count > 0)
			{
				// No separator follows this section, so the bonus bytes come straight after the
				// conversion bytes.
				for (int i = 0; i < m_TempSlotFreeWildData.Count; i++)
				{
					m_FakeDataTemp.Add((byte)m_TempSlotFreeWildData[i]);
				}
				
			}

			// 最後傳送BG DATA 給客戶端
			if (m_BonusGameRoundData.Count > 0)
			{
				for (int i = 0; i < m_BonusGameRoundData.Count; i++)
				{
					m_FakeDataTemp.Add(m_BonusGameRoundData[i]);
				}
			}

			byte[] _tempdata;
			_tempdata = m_FakeDataTemp.ToArray();
			m_GameMain.RcvGameDataStart(_tempdata);
		}

		// 兩個數值各4bit合成一個Byte
		void PacketTrans(List<int> _PacketData, string _TransState)
		{
			// Packs pairs as (first << 4) + second, so each value must be 0..15; the wheel [3, 1,
			// 0, 2, 1] gives 49, 2 and then 1 on its own. ByteTemp carries the high nibble from
			// the even step to the odd one.
			if (_TransState == "MagicWheel")
			{
				for (int i = 0; i < 4; i++)
				{
					if (i % 2 == 0)
					{
						ByteTemp = _PacketData[i] << 4;
					}
					else
					{
						
						ByteTemp += _PacketData[i];
						m_SlotGameRoundData.Add((byte)ByteTemp);
					}
				}

				m_SlotGameRoundData.Add((byte)_PacketData[4]);
			}
			else if (_TransState == "SlotGame")
			{
				// Twenty cells give ten bytes; cells 0 and 1, 2 and 3 and so on are paired, which
				// are two rows of the same reel.
				for (int i = 0; i < _PacketData.Count; i++)
				{
					if (i % 2 == 0)
					{
						ByteTemp = _PacketData[i] << 4;
					}
					else
					{
						ByteTemp += _PacketData[i];
						m_SlotGameRoundData.Add((byte)ByteTemp);
					}
				}
			}
			else if (_TransState == "FillGridData")
			{
				if (_PacketData.Count % 2 == 0)
				{
					for (int i = 0; i < _PacketData.Count; i++)
					{
						if (i % 2 == 0)
						{
							ByteTemp = _PacketData[i] << 4;
						}
						else
						{
							ByteTemp += _PacketData[i];
							m_FinalSlotFillData.Add((byte)ByteTemp);
						}
					}
				}
				else if (_PacketData.Count % 2 == 1)
				{
					// An odd count packs all but the last value and appends that last value as a
					// whole byte, matching the parity marker.
					for (int i = 0; i < _PacketData.Count - 1; i++)
					{
						if (i % 2 == 0)
						{
							ByteTemp = _PacketData[i] << 4;
						}
						else
						{
							ByteTemp += _PacketData[i];
							m_FinalSlotFillData.Add((byte)ByteTemp);
						}
					}
					m_FinalSlotFillData.Add((byte)_PacketData[_PacketData.Count - 1]);
				}
			}
			else if (_TransState == "BonusGame")
			{
				// Bonus values are copied one per byte without packing.
				for (int i = 0; i < _PacketData.Count; i++)
				{
					m_BonusGameRoundData.Add((byte)_PacketData[i]);
				}
			}
		}
	}
}

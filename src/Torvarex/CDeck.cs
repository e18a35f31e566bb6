/*
 * Builds one game round's board data for a chosen mode and hands it out through getters.
 * CreateData fills a 17-cell main board and, depending on the mode, free-round boards with their
 * special seats and fire rows, bonus rows of 12 values with one type each, and smoke values. Mode
 * 10 unpacks all of these from a byte stream, while the other modes draw them randomly or take
 * them from fixed tables. The getters return the live lists, so CreateData or setTestData must run
 * first; the board list is null until then. _Lock and getLockKeyList help build bonus rows, and
 * _Lock keeps its progress in bUnLock across the rows of one CreateData call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UniRx;

namespace Torvarex
{
	/// <summary>
	/// 牌組.
	/// </summary>
	public class CDeck
	{
		/// <summary>
		/// Mode of the last CreateData call: 0 and 1 give only a main board, 2 adds five free
		/// rounds, 3 to 9 add bonus rows, and 10 reads everything from bytes; getData reads it to
		/// choose its output.
		/// </summary>
		public int m_iMode;
		/// <summary>
		/// The 17 main board cells, in index order with index 16 last.
		/// </summary>
		private List<int> m_LongData;
        /// <summary>
        /// One 17-cell board per free round, in round order.
        /// </summary>
        private List<List<int>> m_SpecialData;
        /// <summary>
        /// Special seats (board indices 0..15) of all free rounds, appended in one flat list with
        /// no separator between rounds.
        /// </summary>
        private List<int> m_SpecialSeat;
        /// <summary>
        /// Each row holds 12 values; in mode 10, rows read from three bytes are padded with 10s to
        /// reach 12.
        /// </summary>
        private List<List<int>> m_aryBonusData = new List<List<int>> ();  //寶箱圖案的資料
        /// <summary>
        /// One entry per row of m_aryBonusData, in the same order.
        /// </summary>
        private List<int> m_aryBonusType = new List<int>();      //寶箱送的方式
        /// <summary>
        /// Mode-10 byte stream; in that mode getData hands back this array itself.
        /// </summary>
        private byte[] m_AllData = new byte[17];
        /// <summary>
        /// getData replaces this array on every call, except in mode 10 where it becomes m_AllData.
        /// </summary>
        private byte[] m_Data = new byte[17];  //server傳過來的資料
        /// <summary>
        /// Fire row 0..3 for each free round that marks four seats; row r covers seats 4r to 4r+3.
        /// </summary>
        private List<int> m_aryFireRound = new List<int>();
        /// <summary>
        /// Latches set by _Lock: entry k becomes true once bonus cell k has held 2. Only entries
        /// 0..5 are used, and CreateData clears them all.
        /// </summary>
        private bool[] bUnLock = new bool[7];  //紅鎖全部解鎖
        /// <summary>
        /// Free-round count: 5 in mode 2, read from the stream in mode 10, and 0 in the other
        /// modes.
        /// </summary>
        public int iFreeRound = 0;
        /// <summary>
        /// Picks the mode-10 stream and grows by one per mode-10 call. Starting at 4, the first
        /// call takes case 4; later calls match no case and keep the array already in m_AllData.
        /// </summary>
        private int Count = 4;
        /// <summary>
        /// Only mode 10 refills this list; other modes leave it as it was.
        /// </summary>
        private List<int> arySmoke = new List<int>();  //每一局召喚煙花棒的資料
        /// <summary>
        /// Marks bonus cells 0, 2, 3 and 5 as the ones _Lock checks.
        /// </summary>
        private List<int> m_aryLock = new List<int>(){ 1,0,1,1,0,1 };

        /// <summary>
        /// Scratch strings for CheckBonusSame.
        /// </summary>
        private string a1, a2, a3, a4;
        private string b1, b2, b3, b4;
        
		public CDeck()
		{

		}



        /// <summary>
        /// 產生牌組
        /// </summary>
        /// <param name="mode">牌組模式.</param>
        public void CreateData( int mode )
		{
			// Every list the getters return is rebuilt here, so a list taken from an earlier call
			// keeps the old round's data. m_aryBonusData and arySmoke are not rebuilt here; the
			// branches that fill them rebuild them first.
			m_iMode = mode;
            m_LongData = new List<int>();
            m_SpecialData = new List<List<int>>();
            m_SpecialSeat = new List<int>();
            m_aryBonusType = new List<int>();
            m_aryFireRound = new List<int>();
            bUnLock = new bool[7];  //紅鎖全部解鎖
			int iRandom = 0;
			int count = 0;
            iFreeRound = 0;
            
            /// <summary>
            /// 正常模式
            /// </summary>
            if (m_iMode == 0)
			{
				//正常模式
				for (int i = 0; i < 17; ++i)
				{
					// Range(int, int) excludes its upper bound, so each cell is 0..8.
					iRandom = UnityEngine.Random.Range(0, 9);
					if (iRandom == 8)
						count++;
					m_LongData.Add(iRandom);
				}

                /// <summary>
                /// 如果第17個數字小於3的話，那麼會秒切換盤面，故做此處理.
                /// </summary>
                if (m_LongData[16] < 3)
				{
					// A last cell of 0..2 is redrawn as 3..7, so in mode 0 the last cell always
					// ends in 3..8. For example, a drawn 1 might become 5.
					m_LongData[16] = UnityEngine.Random.Range(3, 8);
				}
				else if (m_LongData[16] == 9)
				{
					//本來就沒彩蛋，所以不要再做任何處理.
					m_LongData[16] = UnityEngine.Random.Range(3, 8);
				}


			}
            else if (m_iMode == 1)
            {
                //特定模式
                iRandom = 0;

                //宣告case0~case6，這邊要記得將所有的數字都讀出來，不需要額外的判斷.
                switch (iRandom)
                {
                    // iRandom is set to 0 just before the switch, so mode 1 always uses this
                    // board.
                    case 0:

                        //此模式為death junction奪命訊息
                        m_LongData = new List<int>(){ 0, 1, 2, 3, 4, 5, 6, 7, 6, 7, 8, 3, 9, 2, 1, 4, 4 };   
                        break;
                    case 1:
                        //mode1 
                        m_LongData = new List<int>(){ 9, 9, 2, 1, 2, 7, 0, 1, 3, 4, 5, 6, 8, 6, 3, 5, 4 };
                        break;
                    case 2:
                        //mode2
                        m_LongData = new List<int>(){ 3, 4, 3, 5, 1, 0, 0, 2, 7, 4, 1, 2, 6, 6, 8, 7, 5 };
                        break;
                    case 3:
                        //mode3
                        m_LongData = new List<int>(){ 4, 5, 0, 1, 6, 3, 0, 2, 2, 1, 5, 9, 0, 4, 2, 4, 3 };
                        break;
                    case 4:
                        //mode4
                        m_LongData = new List<int>(){ 0, 5, 5, 6, 0, 8, 7, 9, 3, 7, 4, 3, 5, 2, 3, 8, 4 };
                        break;
                    case 5:
                        //mode5
                        m_LongData = new List<int>(){ 0, 5, 1, 0, 0, 2, 3, 9, 4, 6, 7, 1, 4, 4, 3, 6, 5 };
                        break;
                    case 6:
                        //mode6
                        m_LongData = new List<int>(){ 3, 4, 2, 2, 1, 4, 0, 4, 7, 0, 8, 8, 5, 7, 3, 8, 7 };
                        break;
                }
            }
            else if (m_iMode == 2)
			{
				//免費玩遊戲
                iFreeRound = 5;
                // iFreeRound is fixed at five, matching the five passes of the loop below.
                CMissionList mList = new CMissionList();
                for ( int i = 0; i < 17; ++i )
				{
					// Cells 0..15 draw 3..8 and the last cell draws 0..2, so the branch below
					// always runs and specialcase starts at 0, 1 or 2.
					iRandom = UnityEngine.Random.Range(3, 9);
					if ( i == 16)
						iRandom = UnityEngine.Random.Range(0, 3);
					m_LongData.Add(iRandom);
				}
				if (m_LongData[16] < 3)
				{
                    // specialcase sets how many seats each free round marks: 2 marks one seat, 1
                    // marks two, and 0 marks a whole row of four. Across the five rounds it can
                    // only step down.
                    int specialcase = m_LongData[16];
                    List<int> randomlist = new List<int>();
                    for (int i = 0; i < 5; i++)
                    {
                       // Each round gets a fresh evaluator and seat list, so nothing carries over
                       // from the previous round.
                       mList = new CMissionList();
                       randomlist = new List<int>();                     
                       //===================產生特殊第17格奇怪的開局=====================
                       List<int> specialTempLongData = new List<int>();
                       for( int j = 0; j < 16; ++j )
                       {
                           // Free-round cells 0..15 draw 0..8, unlike the main board's 3..8, and
                           // the last cell holds the current specialcase.
                           specialTempLongData.Add(UnityEngine.Random.Range(0, 9));
                       }
                       specialTempLongData.Add(specialcase);

                       if (specialcase == 2)
                       {
                           // The seat is drawn from 0..15, so the last cell is never marked.
                           int specialSeat = UnityEngine.Random.Range(0, 16);
                           m_SpecialSeat.Add(specialSeat);
                           randomlist.Add(specialSeat);
                       }
                       if (specialcase == 1)
                       {
                           int specialSeat = UnityEngine.Random.Range(0, 16);                 
                           randomlist.Add(specialSeat);
                           // The second seat is redrawn in the loop below until it differs from
                           // the first. For example, a first draw of 7 and 7 repeats until the
                           // second comes out as, say, 12.
                           int specialSeat2 = UnityEngine.Random.Range(0, 16);                           
                           randomlist.Add(specialSeat2);
                           if (randomlist.Count == 2)
                           {
                               //隨機第一二格奇怪特殊數字
                                do
                                {
                                    specialSeat2 = UnityEngine.Random.Range(0, 16);
                                } while(specialSeat == specialSeat2);
                                    
                               
                           }
                           
                               
                           // The list is rewritten with the final pair because the redraw only
                           // updated specialSeat2.
                           randomlist[0] = specialSeat;
                           randomlist[1] = specialSeat2;
                           m_SpecialSeat.Add(specialSeat);
                           m_SpecialSeat.Add(specialSeat2);
                       }
                       if (specialcase == 0)
                       {
                           // Row r selects seats 4r..4r+3, added from high to low; row 2, for
                           // example, adds 11, 10, 9 and 8.
                           m_aryFireRound.Add(UnityEngine.Random.Range(0, 4));

                           if (m_aryFireRound[m_aryFireRound.Count-1] == 0)
                           {
                               for (int k = 3; k >= 0; k--)
                               {
                                   m_SpecialSeat.Add(k);
                                   randomlist.Add(k);
                               }
                               
                           }
                           else if (m_aryFireRound[m_aryFireRound.Count - 1] == 1)
                           {
                               for (int k = 3; k >= 0; k--)
                               {
                                   m_SpecialSeat.Add(k + 4);
                                   randomlist.Add(k + 4);
                               }                         
                               
                           }
                           else if (m_aryFireRound[m_aryFireRound.Count - 1] == 2)
                           {
                               for (int k = 3; k >= 0; k--)
                               {
                                   m_SpecialSeat.Add(k + 8);
                                   randomlist.Add(k + 8);
                               }
                           }
                           else 
                           {
                               for (int k = 3; k >= 0; k--)
                               {
                                   m_SpecialSeat.Add(k + 12);
                                   randomlist.Add(k + 12);
                               }
                           }

                       }
                       // The evaluated copy has its special seats set to 8, while m_SpecialData
                       // stores the board as drawn. Copying first keeps specialTempLongData
                       // unchanged.
                       List<int> tempLongData2 = new List<int>();
                       tempLongData2 = new List<int>(specialTempLongData);

                       if (specialcase == 2)
                       {
                           // In this case randomlist holds one seat, so its last entry is that
                           // seat.
                           tempLongData2[randomlist[randomlist.Count-1]] = 8;
                       }
                       else if (specialcase == 1)
                       {
                           for (int k = 0; k < 2; k++)
                           {
                               tempLongData2[randomlist[k]] = 8;
                           }
                       }
                       else if (specialcase == 0)
                       {
                           for (int k = 0; k < 4; k++)
                           {
                               tempLongData2[randomlist[k]] = 8;
                           }
                       }

                       //==============================計算免費玩遊戲的結果==============
                       mList.setGridIndex(tempLongData2,100,null);

                       
                       m_SpecialData.Add(specialTempLongData);

                       // A winning round steps the case down from 2 to 1 to 0, so later rounds
                       // mark more seats; once at 0 it stays there. A round without a win keeps
                       // its case.
                       if (mList.m_NormalWinMoney > 0)
                       {
                           if (specialcase == 2)
                               specialcase = 1;
                           else if (specialcase == 1)
                               specialcase = 0;
                       }
                    }
                }    
			}
            else if (m_iMode >= 3 && m_iMode < 10)
            {
                // In these modes cells 8, 11 and 16 are always 9, and the other cells draw 0..7.
                for (int i = 0; i < 17; i++)
                {
                    //============================45 Degree Magic  ====================
                    if (i == 8 || i == 11 || i == 16)
                    {
                        m_LongData.Add(9);
                        continue;
                    }
                    m_LongData.Add(UnityEngine.Random.Range(0, 8));
                }
            
                
                // The bonus list is rebuilt here for modes 3..9. Mode 10 rebuilds it in its own
                // branch.
                m_aryBonusData = new List<List<int>>();
                // The loop below runs iLockCount + 1 passes and builds one bonus row per pass: one
                // pass in modes 3 and 6, five in modes 4 and 7, three in mode 8 and four in mode
                // 9.
                int iLockCount = 0;
                if (m_iMode == 3)
                {
                    //隨機出現
                    iLockCount = 0;
                }
                else if (m_iMode == 4)
                {
                    iLockCount = 4;
                }
                else if (m_iMode == 5)
                {
                    // Range(1, 10) yields 1..9, so each call in mode 5 builds 2 to 10 rows.
                    iLockCount = UnityEngine.Random.Range(1, 10);
                }
                else if (m_iMode == 6)
                {
                    iLockCount = 0;
                }
                else if (m_iMode == 7)
                {
                    iLockCount = 4;
                }
                else if (m_iMode == 8)
                {
                    iLockCount = 2;
                }
                else if (m_iMode == 9)
                {
                    iLockCount = 3;
                }

                int temp = 0;
                int bubbleCount = 0;
                // Becomes true once _Lock reports all four checked cells unlocked. Until then,
                // cells 6..11 of the random rows in modes 3 and 5 are forced to 0.
                bool SomeOneUnLock = false;

                // Set to the current pass each time _Lock reports unlocked at cell 5. Because
                // bUnLock latches, that is every pass from the unlock on.
                int unLockindex = 0;
                //============================4 Degree Magic Specail lock seat    ====================
                int specialindex = 0;

                for (int i = 0; i <= iLockCount; i++)
                {
                    bubbleCount = 0;
                    List<int> ryTempLockData = new List<int>();
                    // In mode 3 iLockCount is 0, so this random row is the only pass.
                    if (i == iLockCount && m_iMode == 3)
                    {
                        //==========隨機Bonus圖出現========
                        List<int> aryRandom = new List<int>();
                        // Draws five distinct indices, and the do-while retries on a repeat. The
                        // range is 0..5 before any unlock and 0..11 after.
                        for (int j = 0; j < 5; j++)
                        {
                            int randomNumber=0;
                            do
                            {
                                if (!SomeOneUnLock)
                                {
                                     randomNumber = UnityEngine.Random.Range(0, 6);                            
                                }
                                else
                                {
                                     randomNumber = UnityEngine.Random.Range(0, 12);

                                }
                                if (!aryRandom.Contains(randomNumber))
                                {
                                    aryRandom.Add(randomNumber);
                                    break;
                                }
                            } while (aryRandom.Contains(randomNumber));

                        }

                        // Chosen indices get 3 and the rest get 0..2, with indices 6..11 set to 0
                        // before an unlock. For example, choosing {0,1,2,4,5} leaves only cell 3
                        // random among the first six.
                        for (int j = 0; j < 12; j++)
                        {
                            if (aryRandom.Contains(j))
                            {
                                temp = 3;
                            }
                            else
                            {
                                temp = UnityEngine.Random.Range(0, 3);

                                //除了0~5其他數字為綠鎖
                                if (!SomeOneUnLock && j >= 6)
                                {
                                    temp = 0;
                                }
                            }
                            ryTempLockData.Add(temp);
                            
                            // The unlock check runs once the first six cells are in, so its result
                            // decides whether cells 6..11 stay random.
                            if (j == 5)
                            {
                                if (_Lock(ryTempLockData)){
                                    SomeOneUnLock = true;
                                }
                            }                           
                           
                        }

                        // Mode 3's single row always has type 0.
                        m_aryBonusType.Add(0);
                    }
                    else if (m_iMode == 4)
                    {
                        if (i == 0)
                        {
                            // Mode 4 uses five fixed rows with types 0, 2, 2, 0 and 0, and makes
                            // no random draws.
                            ryTempLockData = new List<int>() {2,2,2,2,2,2,2,2,0,0,0,0};
                            SomeOneUnLock = true;
                            m_aryBonusType.Add(0);
                        }
                        else if (i == 1)
                        {
                            ryTempLockData = new List<int>() {2,2,2,2,2,2,0,2,2,2,2,2};
                            m_aryBonusType.Add(2);
                        }
                        else if (i == 2)
                        {
                            ryTempLockData = new List<int>() {2,2,2,2,2,2,2,2,2,3,0,2};
                            m_aryBonusType.Add(2);
                        }
                        else if (i == 3)
                        {
                            ryTempLockData = new List<int>() {0,1,3,3,2,0,1,2,3,2,1,0};
                            m_aryBonusType.Add(0);
                        }
                        else if (i == 4)
                        {
                            ryTempLockData = new List<int>() {0,3,3,3,2,0,1,1,3,2,1,3};
                            m_aryBonusType.Add(0);
                        }
                      

                    }
                    else if (m_iMode == 5)
                    {

                        // Each cell draws 0..3, and bubbleCount counts the 3s.
                        for (int j = 0; j < 12; j++)
                        {
                            //========氣泡隨機出現=======
                            temp = UnityEngine.Random.Range(0, 4);

                            //=============機率調整========
                            if (temp == 3)
                            {
                                bubbleCount++;
                            }

                            // On every pass but the last, a 3 that brings bubbleCount to 4 or more
                            // is redrawn as 0..2, so at most three 3s survive. On the last pass,
                            // cells are forced to 3 while bubbleCount is at most 5, and later
                            // cells draw 0..2.
                            if (iLockCount != i)
                            {
                                if (bubbleCount >= 4)
                                {
                                    temp = UnityEngine.Random.Range(0, 3);
                                }
                            }
                            else
                            {
                                if (bubbleCount <= 5)
                                {
                                    temp = 3;
                                    bubbleCount++;
                                }
                                else
                                {
                                    temp = UnityEngine.Random.Range(0, 3);
                                }
                            }

                            if (!SomeOneUnLock && j >= 6)
                            {
                                temp = 0;
                            }

                            // Pass 1 always has 2 in its first six cells, so _Lock at cell 5 sees
                            // every checked cell as 2. Mode 5 is therefore unlocked from pass 1 on
                            // at the latest.
                            if (i == 1 && j < 6)
                            {
                                temp = 2;
                            }
                            

                            ryTempLockData.Add(temp);

                            //=============如果有人解鎖就不一定要出現氣泡(調整機率)==================
                            if (j == 5)
                            {

                                if (_Lock(ryTempLockData))
                                {
                                    SomeOneUnLock = true;
                                    unLockindex = i;
                                  
                                }
                                
                            }
                        }

                        // Chooses the next type from the current one. After 2 on a pass other than
                        // the last two, the next type is 0 or 3..5 at even odds. After 4 on a pass
                        // other than the last, the row is rebuilt from the previous one and the
                        // type resets to 0. After 2 on one of the last two passes, the type is 0
                        // or 1 half the time and 5 otherwise. Any other case draws 0..2.
                        if (specialindex == 2 && iLockCount != i && iLockCount - 1 != i)  
                        {
                            int t=0;
                            if (UnityEngine.Random.Range(0, 2) == 0)
                            {
                                t = 0;
                            }
                            else
                            {
                                t = UnityEngine.Random.Range(3, 6); 
                            }
                            specialindex = t;
                        }
                        else if (specialindex == 4 && iLockCount != i)
                        {
                            // Keeps the previous row's 2s and 3s and redraws every other cell as 0
                            // or 1, discarding the cells drawn above.
                            ryTempLockData = getLockKeyList(m_aryBonusData[m_aryBonusData.Count-1], specialindex);
                            specialindex = 0;  
                        }
                        else if (specialindex == 2)
                        {
                            int t = 0;
                            if (UnityEngine.Random.Range(0, 2) == 0)
                            {
                                t = UnityEngine.Random.Range(0, 2);
                                specialindex = t;
                            }
                            else
                            {
                                t = 5;
                            }
                            specialindex = t;
                        }
                        else
                        {                            
                            specialindex = UnityEngine.Random.Range(0, 3);  
                        }
                       
                        // On the last pass the type is redrawn as 0 or 1, and the first five cells
                        // become 3 whatever was drawn.
                        if (iLockCount == i) //必定出現編號8 鎖
                        {
                            specialindex = UnityEngine.Random.Range(0,2);
                            ryTempLockData[0] = 3;
                            ryTempLockData[1] = 3;
                            ryTempLockData[2] = 3;
                            ryTempLockData[3] = 3;
                            ryTempLockData[4] = 3;
                        }

                        // Type 1 on a pass other than the first and last adds one extra 3. It goes
                        // to a random cell when the mode is unlocked and the pass differs from
                        // unLockindex, and otherwise to cell 1 or 4 at even odds. Type 1 on pass 0
                        // becomes 0.
                        if (i != 0 && specialindex == 1 && iLockCount != i) 
                        {
                            if (SomeOneUnLock && i != unLockindex)
                            { ryTempLockData[UnityEngine.Random.Range(0, 12)] = 3; }
                            else
                            {
                                int lockIndex = 0;
                                if (UnityEngine.Random.Range(0, 2) == 0)
                                {
                                    lockIndex = 1;

                                }
                                else
                                {
                                    lockIndex = 4;

                                }
                                ryTempLockData[lockIndex] = 3;

                            }
                        }
                        else if (i == 0 && specialindex == 1)
                        {
                            specialindex = 0;
                        }

                        m_aryBonusType.Add(specialindex);
                    }
                    else if (m_iMode == 6)
                    {
                        //===========特殊條件:第０局一定會把方言出全部解鎖=========
                        if (i == 0)
                        {
                            // Mode 6's single row is fixed, with type 5.
                            ryTempLockData = new List<int>() { 2, 3, 2, 2, 1, 2, 3, 3, 0, 3, 1, 3 };
                            SomeOneUnLock = true;
                            m_aryBonusType.Add(5);
                        }
                    }
                    else if (m_iMode == 7)
                    {
                        //===========特殊條件:第０局一定會把方言出全部解鎖=========
                        if (i == 0)
                        {
                            // Mode 7 gives five fixed rows with types 2, 0, 3, 3 and 3.
                            // specialindex is 0, 2 or 3 when getLockKeyList is called, so each
                            // call returns the list it was given.
                            ryTempLockData = new List<int>() { 2, 2, 2, 2, 2, 2, 0, 0, 0, 0, 3, 0 };
                            ryTempLockData = getLockKeyList(ryTempLockData, specialindex);
                            SomeOneUnLock = true;
                            specialindex = 2;
                        }
                        else if (i == 1)
                        {
                            ryTempLockData = new List<int>() {2,2,2,2,2,2,0,2,2,2,2,2};
                            ryTempLockData = getLockKeyList(ryTempLockData, specialindex);
                            specialindex = 0;
                        }
                        else if (i == 2)
                        {
                            if (specialindex != 4)
                            {
                                ryTempLockData = new List<int>() { 2,2,2,2,0,1, 2,2,2,3,0,1 };
                                ryTempLockData = getLockKeyList(ryTempLockData, specialindex);
                            }
                            else
                            {
                                ryTempLockData = getLockKeyList(m_aryBonusData[m_aryBonusData.Count - 1], specialindex);
                                
                            }
                            specialindex = 3;

                        }
                        else if (i == 3)
                        {
                            ryTempLockData = new List<int>() { 2,2,2,2,0,1, 2,2,2,3,0,1 };
                            ryTempLockData = getLockKeyList(ryTempLockData, specialindex);
                            specialindex = 3;
                        }
                        else if (i == 4)
                        {
                            ryTempLockData = new List<int>() { 2,3,3,3,3,2, 3,2,2,3,0,2 };
                            ryTempLockData = getLockKeyList(ryTempLockData, specialindex);
                            specialindex = 3;
                        }
                        m_aryBonusType.Add(specialindex);

                    }
                    else if (m_iMode == 8)
                    {
                        if (i == 0 )
                        {
                            // Mode 8 gives three fixed rows with types 2, 0 and 0; specialindex is
                            // 0 on pass 2, so that pass uses its fixed row.
                            ryTempLockData = new List<int>() { 0,2,2,2,2,1, 0,0,0,0,0,0 };
                            ryTempLockData = getLockKeyList(ryTempLockData, specialindex);
                            specialindex = 2;
                        }

                        if (i == 1)
                        {
                            ryTempLockData = new List<int>() { 0,0,1,0,1,2, 3,1,0,2,0,0 };
                            ryTempLockData = getLockKeyList(ryTempLockData, specialindex);
                            specialindex = 0;  

                        }
                        else if (i == 2)
                        {
                            if (specialindex != 4) 
                            {
                                ryTempLockData = new List<int>() { 3,3,3,3,3,3, 0,0,0,0,0,0 };
                                ryTempLockData = getLockKeyList(ryTempLockData, specialindex);
                                specialindex = 0;
                            }
                            else
                            {
                                ryTempLockData = getLockKeyList(m_aryBonusData[m_aryBonusData.Count - 1], specialindex);
                                
                            }
                          
                        }
                        m_aryBonusType.Add(specialindex);
                    }
                    else if (m_iMode == 9)
                    {
                        if (i == 0)
                        {
                           
                            // Mode 9 gives four fixed rows with types 2, 1, 2 and 5.
                            // getLockKeyList is called with 0, 2, 1 and 2, so each call returns
                            // the list it was given.
                            ryTempLockData = new List<int>() { 1, 2, 2, 2, 2 ,2,0,0,0,0,0,0 };
                            ryTempLockData = getLockKeyList(ryTempLockData, specialindex);
                            
                            specialindex = 2;
                        }
                        else if (i == 1)
                        {
                            
                            ryTempLockData = new List<int>() { 0, 3, 2, 2 , 3, 2 , 0, 0, 0,0,0,0};
                            ryTempLockData = getLockKeyList(ryTempLockData, specialindex);                           
                            specialindex = 1;
                        }
                        else if (i == 2)
                        {
                            
                            ryTempLockData = new List<int>() { 1, 1, 1, 3, 0, 1 , 0,0,0,0,0,0 };
                            ryTempLockData = getLockKeyList(ryTempLockData, specialindex);                          
                            specialindex = 2;
                        }
                        else if (i == 3)
                        {

                            ryTempLockData = new List<int>() { 2, 0, 2, 2, 1, 2 , 0, 3, 3, 3, 3, 3 };
                            ryTempLockData = getLockKeyList(ryTempLockData, specialindex);                          
                            specialindex = 5;
                        }
                        m_aryBonusType.Add(specialindex);

                    }

                    // Each pass appends exactly one row, keeping the row and type lists in step.
                    m_aryBonusData.Add(ryTempLockData);

                    
                }
              

            }
            /// <summary>
            /// 解鎖所有獎項收集，解除語音
            /// </summary>
            else if ( m_iMode == 10)
            {
                // Picks one of five embedded streams by Count, which then grows by one. With no
                // matching case, m_AllData keeps its previous array.
                switch (Count)
                {
                    case 0:
                        m_AllData = new byte[] { 20, 3, 22, 192, 128, 0, 0, 13, 102, 113, 3, 56, 115, 86, 7, 97, 51, 0, 5, 48, 69, 96, 7, 118, 49, 131, 7, 0, 0, 97, 88, 22, 83, 136, 136, 2, 68, 0, 4, 152, 186, 71, 0, 117, 54, 136, 136, 21, 33, 0, 4, 152, 186, 19, 36, 56, 34, 136, 136, 135, 101, 0, 4, 152, 186, 136, 136, 101, 39, 67, 66, 87, 88, 0, 4, 16, 50, 0 };
                        break;
                    case 1:
                        m_AllData = new byte[] { 20, 3, 22, 166, 19, 0, 0, 0, 130, 116, 151, 19, 152, 1, 0, 16, 8, 9, 0, 1, 3, 0, 48, 51, 50, 0, 48, 49, 48, 0, 51, 51, 48, 0, 0 };
                        break;
                    case 2:
                        m_AllData = new byte[] { 20, 3, 22, 166, 54, 0, 0, 3, 132, 3, 97, 132, 150, 21, 135, 130, 82, 2, 5, 3, 97, 132, 150, 21, 135, 130, 82, 2, 0, 3, 97, 132, 150, 21, 135, 130, 82, 2, 1, 7, 3, 97, 132, 150, 21, 135, 130, 82, 2, 1, 13, 3, 97, 132, 150, 21, 135, 130, 82, 2, 1, 7, 3, 97, 132, 150, 21, 1 };
                        break;
                    case 3:
                        m_AllData = new byte[] { 20, 5, 151, 227, 89, 0, 0, 13, 162, 146, 112, 73, 84, 97, 0, 83, 119, 9, 0, 1, 9, 5, 50, 0, 3, 2, 49, 17, 34, 4, 17, 35, 136, 0, 19, 1, 32, 0, 18, 34, 1, 35, 1, 49, 0, 3, 3, 35, 32, 33, 34, 0, 17, 17, 35, 17, 19, 3, 2, 33, 50, 18, 2, 3, 0, 5, 51, 0, 35, 51, 3, 16, 5, 0 };
                        break;
                    case 4:
                        m_AllData = new byte[] { 20, 0, 152, 185, 192, 0, 0, 19, 26, 73, 6, 68, 37, 152, 17, 117, 6, 9, 0, 1, 18, 12, 18, 17, 33, 2, 3, 33, 33, 4, 2, 33, 35, 0, 2, 0, 19, 0, 19, 33, 18, 0, 35, 35, 18, 0, 18, 0, 2, 2, 3, 49, 16, 1, 48, 49, 3, 1, 34, 48, 50, 1, 3, 19, 49, 1, 35, 2, 48, 17, 1, 49, 1, 1, 0, 35, 16, 0, 33, 1, 1, 18, 1, 49, 34, 34, 1, 50, 17, 16, 35, 3, 48, 1, 34, 2, 35, 19, 49, 3, 1, 16, 18, 2, 49, 1, 51, 1, 48, 3, 48, 34, 48, 19, 1, 11, 64, 83, 75, 103, 185, 1 };
                        break;
                }
                Count++;
                int i, j;
                // The reads below follow a fixed order: two 4-byte ints, then the board, the free
                // rounds, the bonus rows and the smoke values.
                ByteArray ba = new ByteArray(m_AllData);
                // Reading starts at offset 1, so the first byte is skipped.
                ba.position = 1;
                int uid = ba.readInt(4);//玩家uid
                Debug.Log("玩家的錢: " + uid);
                int win = ba.readInt(4);//贏得的分數
                Debug.Log("本局贏得: " + win);
                // Seventeen cells: eight bytes give two cells each, low nibble first, and the odd
                // 17th cell takes a whole byte. A byte of 0x52, for example, yields cell 2 then
                // cell 5.
                int remainder = 17;
                i = 0;
                while (i < remainder - 1)
                {
                    byte temp = ba.readUnsignedByte();
                    m_LongData.Add(temp & 0x0F);
                    m_LongData.Add((temp & 0xF0) >> 4);

                    i += 2;
                }
                if (remainder % 2 != 0)
                {
                    m_LongData.Add(ba.readUnsignedByte());
                }
                // Free-round count. Each round then reads nine bytes for its board, one case byte,
                // and its seat bytes.
                iFreeRound = ba.readUnsignedByte();
                int bonusCount = 0;
                if (iFreeRound > 0)
                {
                    List<int> tempLongData2 = new List<int>();
                    List<int> secialSeat = new List<int>();
                    for (j = 0; j < iFreeRound; j++)
                    {                       
                        secialSeat = new List<int>();
                        tempLongData2 = new List<int>();
                        
                        i = 0;
                        while (i < 16)
                        {
                            byte temp = ba.readUnsignedByte();
                            tempLongData2.Add(temp & 0x0F);
                            tempLongData2.Add((temp & 0xF0) >> 4);

                            i += 2;
                        }
                        tempLongData2.Add(ba.readUnsignedByte());
                        m_SpecialData.Add(tempLongData2);

                        // Case 1 reads one byte for one seat (low nibble), case 2 one byte for two
                        // seats, and case 4 two bytes for four seats. Any other value reads no
                        // seat bytes and marks no seats.
                        int specialCase = ba.readUnsignedByte();//以幾格為一組值

                        if (specialCase == 1)
                        {
                            byte temp = ba.readUnsignedByte();
                            secialSeat.Add(temp & 0x0F);

                        }
                        else if (specialCase == 2)
                        {
                            byte temp = ba.readUnsignedByte();
                            secialSeat.Add(temp & 0x0F);
                            secialSeat.Add((temp & 0xF0) >> 4);

                        }
                        else if (specialCase == 4)
                        {
                            i = 0;
                            while (i < 2)
                            {
                                byte temp = ba.readUnsignedByte();
                                secialSeat.Add(temp & 0x0F);
                                secialSeat.Add((temp & 0xF0) >> 4);

                                ++i;
                            }
                            // The fire row is the first seat's row, seat / 4; seat 9, for example,
                            // gives row 2.
                            if (secialSeat[0]>=0 && secialSeat[0] <= 3)
                            {
                                m_aryFireRound.Add(0);
                            }
                            else if (secialSeat[0] >= 4 && secialSeat[0] <= 7)
                            {
                                m_aryFireRound.Add(1); 
                            }
                            else if (secialSeat[0] >= 8 && secialSeat[0] <= 11)
                            {
                                m_aryFireRound.Add(2); 
                            }
                            else if (secialSeat[0] >= 12 && secialSeat[0] <= 15)
                            {
                                m_aryFireRound.Add(3);  
                            }

                        }
                        // This is the board just stored, so each special seat is overwritten in
                        // place with a random 0..7 and logged in m_SpecialSeat; the write-back
                        // assigns the same list.
                        List<int> tempLongData3 = m_SpecialData[m_SpecialData.Count - 1];
                        
                        i = 0;
                        while (i < secialSeat.Count)
                        {
                            tempLongData3[secialSeat[i]] = UnityEngine.Random.Range(0, 8);
                            m_SpecialSeat.Add(secialSeat[i]);
                            i++;
                        }
                        m_SpecialData[m_SpecialData.Count - 1] = tempLongData3;
                    }
                }

                // A nonzero byte means bonus data follows. Zero ends reading here, leaving bonus
                // rows, types and smoke empty.
                int countSummary = ba.readUnsignedByte();//bonus模式是否有出現

                m_aryBonusData = new List<List<int>>();
                arySmoke = new List<int>();//每一局召喚煙花棒的資料
                int columnCount=0;
                if (countSummary > 0)
                {
                    
                    int BonusCount = ba.readUnsignedByte(); //bonus幾局
                    Debug.Log("Bonus幾局: "+BonusCount);
                    int Unlock = ba.readUnsignedByte();//第幾局解鎖
                    Debug.Log("第幾局解鎖:  --> "+Unlock);

                    
                    i = 0;
                    while (i < BonusCount)
                    {
                        List<int> tempBonusData = new List<int>();
                        
                        // Row width in bytes: 3 for every row when Unlock is 0, and otherwise 3
                        // before row Unlock-1 and 6 from that row on. With Unlock 2 and four rows,
                        // row 0 reads 3 bytes and rows 1..3 read 6.
                        if (Unlock == 0)
                        {
                            columnCount = 3;
                        }
                        else if (i >= Unlock - 1 && Unlock != 0)
                        {
                            columnCount = 6;
                        }
                        else if (i <= Unlock - 1 && Unlock != 0)
                        {
                            columnCount = 3;
                        }

                        bonusCount = 0;
                        while (bonusCount < columnCount)
                        {
                            byte temp = ba.readUnsignedByte();
                            tempBonusData.Add(temp & 0x0F);
                            tempBonusData.Add((temp & 0xF0) >> 4);

                            ++bonusCount;
                        }

                        // A three-byte row gives six values and is padded with six 10s, so every
                        // row holds 12.
                        if (columnCount == 3)
                        {
                            bonusCount = 0;
                            while (bonusCount < 6)
                            {
                                tempBonusData.Add(10);
                                ++bonusCount;
                            }
                        }

                        string bonusDataText = string.Empty;
                        int k = 0;
                        while(k<tempBonusData.Count)
                        {
                            bonusDataText = bonusDataText + tempBonusData[k] + string.Empty;
                            k++;
                        }

                        m_aryBonusData.Add(tempBonusData);

                        //追加 bonus 局的種類
                        int bonusType = ba.readUnsignedByte();
                        // Each row is followed by its own type byte.
                        m_aryBonusType.Add(bonusType);
                        ++i;
                    }
                    // Smoke count in values, packed two per byte like the board. A count of 5
                    // reads two bytes for four values, then one whole byte for the fifth.
                    int arySummoyCount = ba.readUnsignedByte(); 
                    i = 0;
                    while (i < arySummoyCount - 1)
                    {
                        byte temp = ba.readUnsignedByte();
                        arySmoke.Add(temp & 0x0F);
                        arySmoke.Add((temp & 0xF0) >> 4);

                        i += 2;
                    }
                    if (arySummoyCount % 2 != 0)
                    {
                        arySmoke.Add(ba.readUnsignedByte());
                    }

                }
            }
        }

		public List<int> getSmokeSeat()
		{
			// Returns the live list, which is replaced only by a mode-10 CreateData call.
			return arySmoke;
		}

       
        /// <summary>
        /// 取得牌組的資料
        /// </summary>
        /// <returns></returns>
        public List<int> getLongData()
		{
			// Returns the live board list, not a copy.
			return m_LongData;
		}

        /// <summary>
        /// 取得牌組的資料
        /// </summary>
        /// <returns></returns>
        public byte[] getData()
		{
			// Outside mode 10 this copies the first 17 board cells into bytes, which needs at
			// least 17 cells; CreateData fills them with 0..9, so the cast keeps each value. In
			// mode 10 it returns the stream array itself.
			m_Data = new byte[17];
			if( m_iMode != 10) 
			{
				for ( int i = 0; i < 17; ++i )
				{
					m_Data[i] = (byte)(m_LongData[i]);
				}
			}
			else
			{
				m_Data = m_AllData;
			}

			return m_Data;
		}

      

        public List<List<int>> getBonusData()
        {
            return m_aryBonusData;
        }

        public List<List<int>> getSpecialData()
        {
            return m_SpecialData;
        }

        public List<int> getSpecialSeat()
        {
            return m_SpecialSeat;
        }

        public List<int> getFireRound()
        {
            return m_aryFireRound;
        }

        public List<int> getAryBonusType()
        {
            return m_aryBonusType;
        }

        /// <summary>
        /// Stores the caller's lists directly, so later changes to them show through the getters,
        /// and the new lists created first are replaced at once. Mode, free-round count, bUnLock
        /// and smoke data stay as they were, and getData still uses m_iMode.
        /// </summary>
        public void setTestData( List<List<int>> SpecialData, List<List<int>> aryBonusData,List<int> aryBonusType,
            List<int> SpecialSeat,List<int> LongData,List<int> FireRound)
        {
            m_LongData = new List<int>();
            m_SpecialData = new List<List<int>>();
            m_SpecialSeat = new List<int>();
            m_aryBonusType = new List<int>();
            m_aryBonusData = new List<List<int>>();

            m_SpecialData = SpecialData;
            m_aryBonusData = aryBonusData;
            m_aryBonusType = aryBonusType;
            m_SpecialSeat = SpecialSeat;
            m_LongData = LongData;
            m_aryFireRound = FireRound;
        }

        /// <summary>
        /// True when the first four values start with the same decimal character; for example, 12,
        /// 15, 1 and 19 all start with 1. Needs at least four values, and a negative value starts
        /// with the minus sign.
        /// </summary>
        private bool CheckBonusSame(List<int> temp)
        {
            bool ret = false;
            a1 = temp[0].ToString();
            a2 = temp[1].ToString();
            a3 = temp[2].ToString();
            a4 = temp[3].ToString();
            b1 = a1.Substring(0, 1);
            b2 = a2.Substring(0, 1);
            b3 = a3.Substring(0, 1);
            b4 = a4.Substring(0, 1);
            if (b1 == b2)
            {
                if (b2 == b3)
                {
                    if (b3 == b4)
                    {
                        ret = true;
                    }
                }
            }
            return ret;
        }

  
        /// <summary>
        /// For type 4, returns a new list that keeps each 2 and 3 and draws 0 or 1 for every other
        /// cell, so {2,0,3,1} becomes {2,r,3,r}. For other types it returns the given list itself,
        /// so changing the result also changes the source.
        /// </summary>
        private List<int> getLockKeyList(List<int> temp,int iType)
        {
            //======================GetLockKeyList==============================
            //  做出解鎖鑰匙 跟綠鎖必須受第４局影響
            //===================================================================
            List<int> tempData = new List<int>();  
            if (iType != 4)
            {
               tempData = temp;
            }
            else
            {
                for (int i = 0; i < temp.Count; i++)
                {
                    if (temp[i] == 2 || temp[i] == 3)
                    {
                        tempData.Add(temp[i]);
                    }
                    else
                    {
                        tempData.Add(UnityEngine.Random.Range(0, 2));
                    }
                }
            }
            return tempData;
        }

        /// <summary>
        /// Latches bUnLock for each checked cell (0, 2, 3 and 5, per m_aryLock) that holds 2, then
        /// reports whether all four have latched. The latches persist within one CreateData call,
        /// so 2s at cells 0 and 2 in one row and at cells 3 and 5 in a later row make the later
        /// call return true. Needs at least six values.
        /// </summary>
        private bool _Lock(List<int> ary)
        { 
            //檢測企鵝陣列是否有被解鎖
            bool IsUnLock = false;
            for (int i = 0; i < 6; i++)
            {
                if (m_aryLock[i] == 1)
                {
                    if (ary[i] == 2)
                    { 
                        bUnLock[i] = true;
                    }
                }
            }
            if (bUnLock[0] && bUnLock[2] && bUnLock[3] && bUnLock[5])
            {
                IsUnLock = true;
            }
            
            return IsUnLock;
        }
    }

}

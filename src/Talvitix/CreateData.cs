/*
 * Generates a random sequence of slot boards for one play: some base rounds with a gold wild and,
 * at level 3, extra free-game boards with two gold frames. Each board is a list of ints: a header
 * holding the gold frame index (or two indices for free games), then 20 symbols in five frames of
 * four. Create builds the boards, shapes wins or misses through SetGameWildData and
 * SetNoAwardData, and scores each board through GameMain's game data. It then packs each board
 * into 11 bytes with PacketTrans. CreateAllGameData prefixes totals and counts and passes the byte
 * array to GameMain.RcvGameDataStart.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Talvitix
{
    public class CreateData : MonoBehaviour
    {        

        /// <summary>
        /// Number of base rounds awarded; a board count is derived from it (0→1, 1→2, 2→3, 3→3 plus
        /// free-game boards).
        /// </summary>
        private int m_iFreeGameLv = 1;        
        private int m_iBetMoney;        
        private int m_iTotalMoney;
        private bool m_isFreeGame;
        private int m_iFreeGameCnt;
        /// <summary>
        /// Final byte stream, built in order: the leading byte 20, three copies of the total, a
        /// two-byte length, a round count, then the packed boards with a free-game count byte
        /// spliced in.
        /// </summary>
        private List<byte> m_listFakeData;
        /// <summary>
        /// Packed boards only, 11 bytes per board, filled by PacketTrans in board order.
        /// </summary>
        private List<byte> m_listSlotGameRoundData;
        private int iByteTemp;        
        /// <summary>
        /// Loop counters shared by every method; callees such as SetGameWildData, SetNoAwardData
        /// and PacketTrans overwrite index_x and index_k, so each is only called after the caller's
        /// own index_x loop has finished.
        /// </summary>
        int index_x;
        int index_i;
        int index_k;
        /// <summary>
        /// Creates all boards and scores them, then emits the stream; _iBetMoney is scaled down and
        /// free games run only when _iFreeGameLv is 3.
        /// </summary>
        public void Create(int _iFreeGameLv, int _iBetMoney, int _iFreeGameCnt = 1)
        {
            Debug.Log(" Create - _iFreeGameLv : " + _iFreeGameLv);

            GameMain.GetInstance.m_GameData.InitData(false);
            m_isFreeGame = false;
            m_iFreeGameLv = _iFreeGameLv;   
            m_iFreeGameCnt = _iFreeGameCnt;            

            if (m_iFreeGameLv == 3)
            {
                m_isFreeGame = true;
            }
            else
            {
                // Below level 3 the passed count is discarded, so the free-game count byte written
                // later is 0.
                m_iFreeGameCnt = 0;
            }   

            // Integer division, e.g. 250 becomes 2.
            m_iBetMoney = _iBetMoney / 100;
            m_iTotalMoney = 0;
            m_listFakeData = new List<byte>();       
            m_listSlotGameRoundData = new List<byte>();  

            //第一個block
            m_listFakeData.Add(20);

            //第一個block金GOLDWILD的最後自由局狀態---0底1左2右
            int[] aGoldWildEndFreeGameStateArray = GameMain.GetInstance.m_GameData.GetNGRandomGoldWildIdx();
            // Holds the two gold frame indices of the previous free-game board; only elements 0
            // and 1 are read.
            int[] iGoldFrameIdxArray = { 0, 1, 2, 3, 4 };
            GameMain.GetInstance.m_GameData.SetNextGoldWildIdx();

            //中獎盤面數            
            int iGameRoundIdx = 0;            
            List<List<int>> listNormalGame = new List<List<int>>();
            List<List<int>> listGameResult = new List<List<int>>();

            // Level 3 breaks after the third board (index 2), giving three winning boards and no
            // losing board. Levels 0–2 give lv winning boards and then one losing board, after
            // which the loop breaks.
            for(index_i = 0; index_i < (m_iFreeGameLv + 1); index_i++)
            {
                listNormalGame.Add(new List<int>());

                //金WILD盤面位置
                listNormalGame[iGameRoundIdx].Add(aGoldWildEndFreeGameStateArray[iGameRoundIdx]);
             
                // 20 symbols in 0..8 (Range's int upper bound is exclusive) follow the header, so
                // a symbol of frame f sits at 1 + f*4 + n for n in 0..3.
                for (index_x = 0; index_x < 20; index_x++)
                {
                    listNormalGame[iGameRoundIdx].Add(UnityEngine.Random.Range(0, 9));
                }    

                if(index_i < m_iFreeGameLv)
                {
                    SetGameWildData(listNormalGame[iGameRoundIdx], 1, aGoldWildEndFreeGameStateArray[iGameRoundIdx], true, iGameRoundIdx);
                    if (index_i == (m_iFreeGameLv - 1))
                    {
                        iGameRoundIdx++;                        
                    }
                    else
                    {
                        iGameRoundIdx++;
                    }
                }
                else if(index_i == m_iFreeGameLv)
                {
                    SetGameWildData(listNormalGame[iGameRoundIdx], 1, aGoldWildEndFreeGameStateArray[iGameRoundIdx], false, iGameRoundIdx);
                    break;
                }
             
                if (m_iFreeGameLv == 3 && index_i == 2)
                {
                    //第4局不需要，直接跳出
                    break;
                }
            }

            if (m_isFreeGame)
            {                
                // Free-game boards carry two gold frame headers, so they hold 22 entries instead
                // of 21.
                for (index_i = 0; index_i < m_iFreeGameCnt; index_i++)
                {
                    listNormalGame.Add(new List<int>());  
                    
                    if (index_i == 0)
                    {
                        // The first free board starts from the third base round's gold frame and
                        // pairs it with frame 1 or 3 (1 + 0*2 or 1 + 1*2).
                        iGoldFrameIdxArray[0] = aGoldWildEndFreeGameStateArray[2];
                        iGoldFrameIdxArray[1] = 1 + UnityEngine.Random.Range(0, 2) * 2;
                        listNormalGame[iGameRoundIdx].Add(iGoldFrameIdxArray[0]);
                        listNormalGame[iGameRoundIdx].Add(iGoldFrameIdxArray[1]);
                    }
                    else
                    {
                        // Later boards take two frames that differ from both frames of the
                        // previous board.
                        iGoldFrameIdxArray = GetRandomGoldFrameIdx(iGoldFrameIdxArray[0], iGoldFrameIdxArray[1]);
                        listNormalGame[iGameRoundIdx].Add(iGoldFrameIdxArray[0]);
                        listNormalGame[iGameRoundIdx].Add(iGoldFrameIdxArray[1]);
                    }

                    for (index_x = 0; index_x < 20; index_x++)
                    {
                        listNormalGame[iGameRoundIdx].Add(UnityEngine.Random.Range(0, 9));
                    }   

                    iGameRoundIdx++;
                }
            }

            Debug.Log(" listNormalGame.Count : " + listNormalGame.Count); 
            for (index_i = 0; index_i < listNormalGame.Count; index_i++)
            {                
                int iBlockCount = 1;
                
                // Boards after the first three are free-game boards, scored with two header frames
                // and block count 2.
                if (index_i > 2)
                {
                    iBlockCount = 2;
                    listGameResult.Add(GameMain.GetInstance.m_GameData.CheckSlotGame(index_i, true, GameMain.GetInstance.m_GameData.TransInitSlotData(listNormalGame[index_i], iBlockCount) , m_iBetMoney, listNormalGame[index_i][0], listNormalGame[index_i][1]));
                }
                else
                {
                    listGameResult.Add(GameMain.GetInstance.m_GameData.CheckSlotGame(index_i, false, GameMain.GetInstance.m_GameData.TransInitSlotData(listNormalGame[index_i], iBlockCount), m_iBetMoney, listNormalGame[index_i][0], 0));
                }

                if (index_i < 3)
                {
                    // Element 0 of a result is the win amount added to the total; when it is
                    // positive and element 6 is 1, the lock state for that board's gold frame is
                    // cleared.
                    if (listGameResult[index_i][0] > 0)
                    {
                        //功能停擺
                        if (listGameResult[index_i][6] == 1)
                        {
                            GameMain.GetInstance.m_GameData.SetRockLockState(listNormalGame[index_i][0], false);
                        }
                    }     
                    
                    // Runs after scoring, so the score comes from the unshifted board. Board i
                    // gets a 9 inserted into the gold frame of rounds i through 2. Example: a gold
                    // frame of 2 gives iGoldIdx 9, so cells 10–12 take the values of 9–11, the old
                    // cell 12 is lost and cell 9 becomes 9.
                    for (index_x = index_i; index_x < 3; index_x++)
                    {
                        int iGoldIdx = (aGoldWildEndFreeGameStateArray[index_x] * 4) + 1;//0 1 2 3 4 >> 1 5 9 13 17                        
                        Debug.Log("iGoldIdx: " + iGoldIdx + "      ," + aGoldWildEndFreeGameStateArray[0] + "," + aGoldWildEndFreeGameStateArray[1] + "," + aGoldWildEndFreeGameStateArray[2]);
                        
                        for (index_k = 3; index_k > 0; index_k--)
                        {
                            listNormalGame[index_i][iGoldIdx + index_k] = listNormalGame[index_i][iGoldIdx + index_k - 1];
                        }

                        listNormalGame[index_i][iGoldIdx] = 9;
                    }

                    string stTest = string.Empty;
                    for (index_x = 0; index_x < listNormalGame[index_i].Count; index_x++)
                    {
                        stTest += listNormalGame[index_i][index_x] + ",";
                    }
                    Debug.Log("stTest: " + stTest);

                    PacketTrans(listNormalGame[index_i], "SlotGame");
                }
                else
                {
                    PacketTrans(listNormalGame[index_i], "FreeGame");
                }

                m_iTotalMoney += listGameResult[index_i][0];
            }            
            Debug.Log(" m_iTotalMoney : " + m_iTotalMoney); 
       
            CreateAllGameData();
        }

        //金WILD落在特定圖案
        public void SetGameWildData(List<int> _listNormalGame, int _iStartIdx, int _iGoldFrameIdx, bool _isAward, int _iRound)
        {
            int iItemID = UnityEngine.Random.Range(0, 8);

            if(_isAward)
            {
                int iGoldIdx = UnityEngine.Random.Range(0, 3) + (_iGoldFrameIdx * 4);
                _listNormalGame[_iStartIdx + iGoldIdx] = 8;

                if (_iGoldFrameIdx == 0)
                {
                    for (index_x = 1; index_x < 3; index_x++)
                    {
                        _listNormalGame[_iStartIdx + UnityEngine.Random.Range(0, 3) + (index_x * 4)] = iItemID;
                    }
                }
                else
                {
                    for (index_x = 0; index_x < _iGoldFrameIdx; index_x++)
                    {
                        _listNormalGame[_iStartIdx + UnityEngine.Random.Range(0, 3) + (index_x * 4)] = iItemID;
                    }
                }
            }
            else
            {
                // Round 0 misses only scrub 8s out of the gold frame, except for frame 4. Later
                // rounds handle frames 4, 0 and 2 through SetNoAwardData, and frames 1 and 3 are
                // left unchanged.
                if (_iRound == 0)
                {
                    switch (_iGoldFrameIdx)
                    {
                        case 4:
                            SetNoAwardData(_listNormalGame, _iStartIdx, _iGoldFrameIdx, 2, 3);
                            break;

                        default:
                            for (index_x = 0; index_x < 4; index_x++)
                            {
                                if (_listNormalGame[_iStartIdx + index_x + (_iGoldFrameIdx * 4)] == 8)
                                {
                                    _listNormalGame[_iStartIdx + index_x + (_iGoldFrameIdx * 4)] = iItemID;
                                }
                            }
                            break;
                    }

                }
                else
                {
                    switch (_iGoldFrameIdx)
                    {
                        case 4:
                            SetNoAwardData(_listNormalGame, _iStartIdx, _iGoldFrameIdx, 2, 3);
                            break;
                        
                        case 0:
                            SetNoAwardData(_listNormalGame, _iStartIdx, _iGoldFrameIdx, 1, 2);
                            break;
                        
                        case 2:
                            SetNoAwardData(_listNormalGame, _iStartIdx, _iGoldFrameIdx, 1, 0);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Replaces any 8 in frame _iRemoveIdx with a random symbol 0..7 and strikes that frame's
        /// symbols from the candidate list. It then fills all four cells of frame _iRandomIdx from
        /// the remaining candidates, so the two frames share no symbol. At most four values are
        /// struck, so at least four candidates remain and the random index is always valid.
        /// </summary>
        private void SetNoAwardData(List<int> _listNormalGame, int _iStartIdx, int _iGoldFrameIdx, int _iRemoveIdx, int _iRandomIdx)
        {
            List<int> listRemoveItem = new List<int>() { 0, 1, 2, 3, 4, 5, 6, 7 };
            index_k = _iRemoveIdx;
            for (index_x = 0; index_x < 4; index_x++)
            {
                if (_listNormalGame[_iStartIdx + index_x + (index_k * 4)] == 8)
                {
                    _listNormalGame[_iStartIdx + index_x + (index_k * 4)] = UnityEngine.Random.Range(0, 8);
                }
                
                listRemoveItem.Remove(_listNormalGame[_iStartIdx + index_x + (index_k * 4)]);
            }

            index_k = _iRandomIdx;
            for (index_x = 0; index_x < 4; index_x++)
            {
                _listNormalGame[_iStartIdx + index_x + (index_k * 4)] = listRemoveItem[UnityEngine.Random.Range(0, listRemoveItem.Count)];
            }
        }

        /// <summary>
        /// Returns three distinct frame indices, all different from both inputs when they are in
        /// 0..4. The first two come from a partial Fisher–Yates shuffle of the remaining
        /// candidates, and the third is whatever sits at position 2 afterwards. The caller uses
        /// only the first two.
        /// </summary>
        private int[] GetRandomGoldFrameIdx(int _iGold1Idx, int _iGold2Idx)
        {
            List<int> iListRandomArray = new List<int>() { 0, 1, 2, 3, 4 };

            if (iListRandomArray.Contains(_iGold1Idx))
            {
                iListRandomArray.Remove(_iGold1Idx);
            }

            if (iListRandomArray.Contains(_iGold2Idx))
            {
                iListRandomArray.Remove(_iGold2Idx);
            }

            int[] iRandomArray = new int[3];
            int iRand = 0;
            int z = 0;
            string st01 = string.Empty;

            int tempA = 0;

            for (iRand = 0; iRand < iRandomArray.Length - 1; iRand++)
            {
                z = UnityEngine.Random.Range(iRand, iListRandomArray.Count); //亂數產生器
                tempA = iListRandomArray[iRand];
                iListRandomArray[iRand] = iListRandomArray[z];
                iListRandomArray[z] = tempA;

                iRandomArray[iRand] = iListRandomArray[iRand];
                st01 += iListRandomArray[iRand].ToString() + ",";
            }

            iRandomArray[iRand] = iListRandomArray[iRand];
            st01 += iListRandomArray[iRand].ToString() + ",";
            return iRandomArray;
        }

        /// <summary>
        /// Appends the header in a fixed order that must match the receiver, then the packed
        /// boards, and hands the array to GameMain.
        /// </summary>
        private void CreateAllGameData()
        {
            Debug.Log("總金額: " + m_iTotalMoney);
            //金額32bit
            byte[] toByteArrayResult = A.NetUtil.GetBytes((long)m_iTotalMoney);
            // The same total bytes are written three times back to back.
            for(index_i = 0; index_i < toByteArrayResult.Length; index_i++)
            {
                m_listFakeData.Add(toByteArrayResult[index_i]);
            }                                 

            for(index_i = 0; index_i < toByteArrayResult.Length; index_i++)
            {
                m_listFakeData.Add(toByteArrayResult[index_i]);
            }

            for(index_i = 0; index_i < toByteArrayResult.Length; index_i++)
            {
                m_listFakeData.Add(toByteArrayResult[index_i]);
            }
            
            //免費局總數據
            int count = 13;
            // Length in bytes of the round data: one round-count byte, 11 bytes per base board,
            // one free-game count byte and 11 per free board. Example: level 3 with 5 free games
            // gives 1+33+1+55 = 90, and level 1 without free games gives 1+22+1 = 24.
            if (m_isFreeGame)
            {
                count = 1 + (11 * m_iFreeGameLv) + 1 + (11 *  m_iFreeGameCnt);              
            }
            else
            {
                count = 1 + (11 * (m_iFreeGameLv + 1)) + 1;
            }
            // Written big-endian as a high byte then a low byte, so 90 becomes 0, 90.
            m_listFakeData.Add((byte)((count/256) %256));
            m_listFakeData.Add((byte)(count%256));

            //免費局局數
            if (m_isFreeGame)
            {
                m_listFakeData.Add((byte)m_iFreeGameLv);
                Debug.Log("首盤局數: " + m_iFreeGameLv);
            }
            else
            {
                // Equals the number of base boards: level 3 makes three, other levels make
                // level+1.
                m_listFakeData.Add((byte)(m_iFreeGameLv + 1));
                Debug.Log("首盤局數: " + (m_iFreeGameLv + 1));
            }

            string stResultData = string.Empty;
            for(index_i = 0, index_x = 1; index_i < m_listSlotGameRoundData.Count; index_i++, index_x++)
            {
                m_listFakeData.Add(m_listSlotGameRoundData[index_i]);
                
                if (index_x != 0 && index_x % (11) == 0)
                {
                    stResultData += m_listSlotGameRoundData[index_i] + " ; ";
                }
                else
                {
                    stResultData += m_listSlotGameRoundData[index_i] + ",";
                }

                if (m_isFreeGame)
                {                    
                    // In free mode the free-game count byte follows the last byte of the base
                    // boards (11 bytes each); otherwise it goes after the final byte.
                    if (index_i + 1 == (11 * m_iFreeGameLv) )
                    {
                        m_listFakeData.Add((byte)m_iFreeGameCnt);
                        Debug.Log(" FG局數: " + m_iFreeGameCnt);
                    }                   
                }
                else
                {                   
                    if (index_i + 1 == m_listSlotGameRoundData.Count)
                    {
                        m_listFakeData.Add((byte)m_iFreeGameCnt);
                        Debug.Log(" FG局數: " + m_iFreeGameCnt);
                    }
                }
            }
            Debug.Log("m_SlotGameRoundData數量: " + m_listSlotGameRoundData.Count);
            Debug.Log("所有Slot盤面的DATA: " + stResultData);           

            GameMain.GetInstance.RcvGameDataStart(m_listFakeData.ToArray());
        }

        /// <summary>
        /// Packs one board into 11 bytes, two symbols per byte with the earlier symbol in the low
        /// nibble. Example: 3 then 5 gives 3 + (5&lt;&lt;4) = 83. "SlotGame" copies the single
        /// header as its own byte. "FreeGame" packs its two header frames into one byte the same
        /// way, e.g. frames 2 and 3 give 50. Symbols up to 9 fit in a nibble.
        /// </summary>
        private void PacketTrans(List<int> _PacketData, string _TransState)
        {
            

            if (_TransState == "SlotGame")
            {                
                m_listSlotGameRoundData.Add((byte)_PacketData[0]);

                for (index_x = 1; index_x < 21; index_x++)
                {
                    if (index_x % 2 == 1)
                    {
                        iByteTemp = _PacketData[index_x];
                    }
                    else
                    {
                        iByteTemp += _PacketData[index_x] << 4;
                        m_listSlotGameRoundData.Add((byte)iByteTemp);
                    }
                }
            }
            else if (_TransState == "FreeGame")
            {                
                iByteTemp = _PacketData[0];
                iByteTemp += _PacketData[1] << 4;
                m_listSlotGameRoundData.Add((byte)iByteTemp);

                for (index_x = 2; index_x < 22; index_x++)
                {
                    if (index_x % 2 == 0)
                    {
                        iByteTemp = _PacketData[index_x];
                    }
                    else
                    {
                        iByteTemp += _PacketData[index_x] << 4;
                        m_listSlotGameRoundData.Add((byte)iByteTemp);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Inside the Talvitix namespace this class is found before the imported UnityEngine.Debug, so
    /// every Debug call in CreateData lands here; the empty bodies mean nothing is logged.
    /// </summary>
    public class Debug
    {
        public static void Log(object _Msg)
        {
        }

        public static void LogWarning(object _Msg)
        {
        }

        public static void LogError(object _Msg)
        {
        }
    }
}

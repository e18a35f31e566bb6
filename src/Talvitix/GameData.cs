/*
 * Decodes a server result packet for a five-reel, four-row slot into per-round symbol grids, then
 * recomputes each round's wins on the client. ReceiveAllGameData moves a shared read cursor
 * through the byte array. It turns each 11-byte round record into a grid through TransInitSlotData
 * and scores it with CheckSlotGame. Each round's result list (score, per-reel wild flags, unlock
 * flag, winning cells) is stored and later read back by the getter methods. Rock-lock state
 * carries over between the rounds of one packet, so an unlock earned early changes how later
 * rounds are scored. InitData must run before each packet to reset it.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Talvitix
{
    /// <summary>
    /// Unity component that holds one parsed packet and its per-round results in instance fields.
    /// The results stay valid only until the next ReceiveAllGameData or InitData call.
    /// </summary>
    public class GameData : MonoBehaviour
    {
        /// <summary>
        /// Symbol codes as they arrive in the packet, one per 4-bit nibble. The numeric value
        /// indexes m_sIconName and, for 0–8, the rows of m_RatioMap. WildA (8) is the code
        /// CheckSlotGame treats as a substitute for any symbol.
        /// </summary>
        public enum enuIconKind
        {
            Warrior,
            Priest,
            GoldenMan,
            Headwear,
            Pottery,
            Frog,
            Knife,
            Necklace,
            WildA,
            WildB,
            WildC,
            WildB1,
            WildC1
        }

        public delegate void m_delegate();
        /// <summary>
        /// Invoked once at the end of a successful ReceiveAllGameData, after every round has been
        /// parsed and scored; never invoked when the packet is rejected.
        /// </summary>
        public m_delegate m_CallBack;

        #region "相關變數初始宣告"
        /// <summary>
        /// 玩家星幣 (Server傳送)
        /// </summary>
        private long m_lPlayerGold;
        /// <summary>
        /// 玩家銀幣 (Server傳送)
        /// </summary>
        private long m_lPlayerSilver;
        /// <summary>
        /// 本場獲勝 (Server傳送)
        /// </summary>
        private long m_lGameScore;
        /// <summary>
        /// 總贏得分數 (Client運算)
        /// </summary>
        private int m_iTotalMoney;
        /// <summary>
        /// 本輪盤面贏得 (Client運算)
        /// </summary>
        private int m_iBetMoney = 1;

        /// <summary>
        /// Offset of the first byte left over after the round records, or -1 when the round data
        /// reaches the end of the array; set at the end of ReceiveAllGameData.
        /// </summary>
        public int m_iHistoryIndex = -1;

        /// <summary>
        /// Sum of base-round wins whose result also carried the unlock flag (index 6 set to 1);
        /// reset by InitData.
        /// </summary>
        private int m_iComboTotalMoney; //Combo 累積獎金

        /// <summary>
        /// Read cursor into the packet. It starts at 1, so byte 0 is never read here, and every
        /// field read advances it by that field's size.
        /// </summary>
        private int m_iDataIndex;
        /// <summary>
        /// Number of rounds parsed so far. GetHasRockUnlock and GetHasComboMode compare against it,
        /// so setting it from outside changes which rounds they treat as available.
        /// </summary>
        public int RoundCount
        {
            get { return m_iRoundCount; }
            set { m_iRoundCount = value; }
        }
        private int m_iRoundCount;
        /// <summary>
        /// 本場進行 Free Game 局數
        /// </summary>
        private int m_iFreeGameCount;
        /// <summary>
        /// 是否有 Free Game
        /// </summary>
        private bool m_isHasFreeGame;

        /// <summary>
        /// Cleared to -1 only by InitData(true); otherwise it changes only through the property.
        /// </summary>
        private int m_iBeforeGoldFrameIdx = -1;
        /// <summary>
        /// Reel chosen by SetNextGoldWildIdx. SetRandomGoldWildIdx reads it so that a new order
        /// never begins with the current reel.
        /// </summary>
        private int m_iGoldWildIdx = -1;
        public int BeforeGoldFrameIdx
        {
            get { return m_iBeforeGoldFrameIdx; }
            set { m_iBeforeGoldFrameIdx = value; }
        }
        public int GoldWildIdx
        {
            get { return m_iGoldWildIdx; }
            set { m_iGoldWildIdx = value; }
        }

        /// <summary>
        /// SetNextGoldWildIdx always sets this equal to GoldWildIdx.
        /// </summary>
        private int m_iGoldWildOtherIdx = -1;
        public int GoldWildOtherIdx
        {
            get { return m_iGoldWildOtherIdx; }
            set { m_iGoldWildOtherIdx = value; }
        }
        /// <summary>
        /// Cursor into m_iAryGoldWildOrder: reset to 0 by SetRandomGoldWildIdx and advanced by one
        /// on each SetNextGoldWildIdx call.
        /// </summary>
        private int m_iAryGoldWildIdx;
        /// <summary>
        /// Shuffled order of reels 0, 2 and 4, written by SetRandomGoldWildIdx.
        /// </summary>
        private int[] m_iAryGoldWildOrder = { 0, 1, 2 };
        /// <summary>
        /// Lock flags for reels 0, 2 and 4 in that order. SetRockLockState maps a reel to its slot
        /// by halving the reel index. While a flag is true, row 3 of that reel is blocked during
        /// scoring; InitData sets all three back to true.
        /// </summary>
        private bool[] m_iRockLock = { true, true, true };

        /// <summary>
        /// 在S端取得的盤面資料
        /// </summary>
        private List<List<List<int>>> m_SlotGameData = new List<List<List<int>>>();
        /// <summary>
        /// One CheckSlotGame result per round, at the same index as the grid in m_SlotGameData.
        /// </summary>
        private List<List<int>> m_SlotWinData = new List<List<int>>();
        /// <summary>
        /// Per round, the gold-wild reel indices taken from the round's first byte: one entry for
        /// rounds 0–2, two for rounds 3 and up.
        /// </summary>
        private List<List<int>> m_GoldFrameData = new List<List<int>>();

        /// <summary>
        /// Asset names indexed by enuIconKind value; the 13 entries line up with the 13 enum
        /// members.
        /// </summary>
        private string[] m_sIconName = { "icon_01", "icon_02", "icon_03", "icon_04", "icon_05", "icon_06", "icon_07" , "icon_08" , "icon_09a" ,"icon_09b", "icon_09c" , "icon_09b_big" , "icon_09c_big"};
        /// <summary>
        /// 盤面圖示得分比例
        /// </summary>
        private int[][] m_RatioMap = new int[][]
        {
            new int[] { 20, 100, 500 },
            new int[] { 16, 80, 400 },
            new int[] { 14, 70, 350 },
            new int[] { 12, 60, 300 },
            new int[] { 10, 50, 250 },
            new int[] { 8, 40, 200 },
            new int[] { 6, 30, 150 },
            new int[] { 4, 20, 100 },
            new int[] { 20, 100, 500 }
        };
        #endregion

        #region "S -> C : 盤面資料包處理"
        /// <summary>
        /// Set to false when the round counts in the packet promise more bytes than the array
        /// holds.
        /// </summary>
        private bool isPacketCorrect = true;
        /// <summary>
        /// 取得Server端的盤面資料
        /// </summary>
        /// <param name="_AllData"></param>
        public void ReceiveAllGameData(byte[] _AllData, long _TotalBetMobey)
        {
            #region "初始化變數"
            // Clears all per-round lists and relocks every rock before parsing, so results from
            // the previous packet never mix in. This runs even if the packet is rejected below.
            InitData();
            // Bet multiplier is the total bet divided by 100 and truncated. A bet of 5000 gives
            // 50, and any bet under 100 gives 0, which zeroes every score.
            m_iBetMoney = (int)(_TotalBetMobey / 100);
            m_iDataIndex = 1;
            #endregion
            #region "取得玩家、贏分相關資料"
            // Header: three 8-byte values, then a 2-byte value, each read at the cursor and
            // followed by an equal advance. Starting from 1, this puts the round data at offset
            // 27.
            m_lPlayerGold = A.NetUtil.ReadLong(_AllData, m_iDataIndex);
            Debug.Log("玩家星幣: " + m_lPlayerGold);
            m_iDataIndex += 8;
            m_lPlayerSilver = A.NetUtil.ReadLong(_AllData, m_iDataIndex);
            Debug.Log("玩家銀幣: " + m_lPlayerSilver);
            m_iDataIndex += 8;
            m_lGameScore = A.NetUtil.ReadLong(_AllData, m_iDataIndex);
            Debug.Log("本局贏得: " + m_lGameScore);
            m_iDataIndex += 8;
            // This length is only logged and put into error messages; the parsing bounds come from
            // the round counts read below.
            m_iGameDataLength = A.NetUtil.ReadUShort(_AllData, m_iDataIndex);
            Debug.Log("資料長度: " + m_iGameDataLength);
            m_iDataIndex += 2;
            m_iGameDataStartIdx = m_iDataIndex;
            #endregion
            #region "取得盤面資料"
            iRoundCount = 0;
            iFGRoundCount = 0;
            isPacketCorrect = true;
            // The first byte of round data is the base-round count. Each round record is 11 bytes:
            // one gold-frame byte plus ten symbol bytes. With the count at offset 27 and 3 base
            // rounds, the free-game count byte is expected at 28 + 33 = 61.
            iRoundCount = (int)_AllData[m_iDataIndex];
            m_iDataIndex++;
            Debug.Log("首盤局數: " + iRoundCount);
            iCheckPacketSize = m_iDataIndex + 11 * iRoundCount;
            // The packet is accepted only if the free-game count byte exists and the free-game
            // records fit. Continuing the example, 2 free rounds move iCheckPacketSize to 61 + 22
            // = 83, so the array must hold at least 84 bytes.
            if (iCheckPacketSize < _AllData.Length)
            {
                iFGRoundCount = (int)_AllData[iCheckPacketSize];
                Debug.Log("FG局數: " + iFGRoundCount);
                iCheckPacketSize += iFGRoundCount * 11;
                if (iCheckPacketSize + 1 > _AllData.Length)
                {
                    isPacketCorrect = false;
                }
            }
            else
            {
                isPacketCorrect = false;
            }
            // On a short packet, the error is logged and reported and XMain's packet-error handler
            // runs. The method then returns with all lists still empty and without calling
            // m_CallBack.
            if (isPacketCorrect == false)
            {
                Debug.LogError("iCheckPacketSize=" + (iCheckPacketSize + 1) + ", _AllData.Length=" + _AllData.Length + " , m_iGameDataLength: " + m_iGameDataLength + " , network is error!!");
                ErrorReport.SendDebugLog("Talvitix Exception", "ReceiveAllGameData", "iCheckPacketSize=" + (iCheckPacketSize + 1) + ", _AllData.Length=" + _AllData.Length, null);
                XMain.instance.onErrorPacket();
                return;
            }

            // One iteration per round record; m_iRoundCount doubles as the index into every
            // per-round list.
            while (m_iDataIndex < _AllData.Length)
            {
                Debug.Log("m_iRoundCount :" + m_iRoundCount + " ,m_iDataIndex : " + m_iDataIndex + " ,_AllData.Length:" + _AllData.Length + ",m_iGameDataCnt: " + (m_iDataIndex - m_iGameDataStartIdx) + ",m_iGameDataLength: " + m_iGameDataLength + ",iCheckPacketSize: " + iCheckPacketSize);

                // Once the base-round count is reached, the cursor sits on the free-game count
                // byte, which is consumed here. A count of zero ends parsing with that byte
                // already skipped.
                if (m_iRoundCount == iRoundCount)
                {
                    iFGRoundCount = (int)_AllData[m_iDataIndex];
                    m_iDataIndex++;
                    Debug.Log("FG局數: " + iFGRoundCount);
                    if (iFGRoundCount == 0)
                    {
                        break;
                    }
                }
                // Stops at the end offset computed during validation (iCheckPacketSize + 1), so
                // bytes after the last free-game record are never parsed as a round.
                if (m_iDataIndex >= iCheckPacketSize + 1)
                {
                    break;
                }
                #region "設定盤面資料"
                List<int> CurrentSlotData = new List<int>();
                m_GoldFrameData.Add(new List<int>());
                // Rounds 0–2 keep only the low nibble of the gold-frame byte as one reel index.
                // Later rounds also keep the high nibble, giving the two indices CheckSlotGame
                // uses in free games. The threshold is a fixed 3, independent of the base-round
                // count read from the packet.
                if (m_iRoundCount < 3)
                {
                    m_GoldFrameData[m_iRoundCount].Add((int)(_AllData[m_iDataIndex] & 0x0F));

                }
                else
                {
                    m_GoldFrameData[m_iRoundCount].Add((int)(_AllData[m_iDataIndex] & 0x0F));
                    m_GoldFrameData[m_iRoundCount].Add((int)((_AllData[m_iDataIndex] & 0xF0) >> 4));

                }
                m_iDataIndex++;
                #region "整理SlotData以陣列方式順時鐘排列"
                // Ten bytes yield twenty symbol codes, low nibble first, so byte 0x5A produces 10
                // then 5. TransInitSlotData later cuts them into five reels of four.
                int index_k = m_iDataIndex;

                while (index_k < m_iDataIndex + 10)
                {
                    CurrentSlotData.Add((int)(_AllData[index_k] & 0x0F));
                    CurrentSlotData.Add((int)((_AllData[index_k] & 0xF0) >> 4));
                    index_k += 1;
                }
                m_iDataIndex += 10;
                #endregion


                #region "確認Wild圖示是否出現，有出現就統一為同一圖示"
                // Each WildB code is removed by shifting the next three codes back one place and
                // filling the fourth place with a random code from 0 to 7. The int overload of
                // Random.Range excludes its upper bound. The scan then jumps past those four
                // places, so [9,3,4,5] becomes [3,4,5,r].
                index_k = 0;
                while (index_k < CurrentSlotData.Count)
                {
                    if (CurrentSlotData[index_k] == (int)enuIconKind.WildB)
                    {
                        for (index_i = 0; index_i < 3; index_i++)
                        {
                            CurrentSlotData[index_k + index_i] = CurrentSlotData[index_k + index_i + 1];
                        }
                        CurrentSlotData[index_k + index_i] = UnityEngine.Random.Range(0, 8);
                        index_k += 3;
                    }
                    index_k++;
                }
                #endregion


                // Appends an empty slot and then overwrites it, keeping the m_SlotGameData index
                // equal to m_iRoundCount.
                m_SlotGameData.Add(new List<List<int>>());
                m_SlotGameData[m_iRoundCount] = TransInitSlotData(CurrentSlotData, 0);
                #endregion

                #region "檢查輪贏"
                // Base rounds are scored with the single gold-wild reel. A winning round whose
                // unlock flag (index 6) is 1 unlocks the rock on that reel, and it stays unlocked
                // for every later round of this packet. That round's win is also added to the
                // combo total.
                if (m_iRoundCount < 3)
                {
                    m_SlotWinData.Add(CheckSlotGame(m_iRoundCount, false, m_SlotGameData[m_iRoundCount], m_iBetMoney, m_GoldFrameData[m_iRoundCount][0], 0));
                    if (m_SlotWinData[m_iRoundCount][0] > 0)
                    {
                        if (m_SlotWinData[m_iRoundCount][6] == 1)
                        {
                            SetRockLockState(m_GoldFrameData[m_iRoundCount][0], false);//Combo Mode 才要解開
                            m_iComboTotalMoney += m_SlotWinData[m_iRoundCount][0];
                        }
                    }
                }
                else
                {
                    // Free-game rounds pass both gold-frame indices and never change rock locks.
                    m_SlotWinData.Add(CheckSlotGame(m_iRoundCount, true, m_SlotGameData[m_iRoundCount], m_iBetMoney, m_GoldFrameData[m_iRoundCount][0], m_GoldFrameData[m_iRoundCount][1]));
                }
                #endregion

                #region "贏獎金"
                // Running total of the client-computed wins, each already multiplied by the bet
                // inside CheckSlotGame.
                m_iTotalMoney += m_SlotWinData[m_iRoundCount][0];
                #endregion
                m_iRoundCount++;

            }

            #endregion

            m_iHistoryIndex = -1;

            // Any bytes after the last parsed record are marked by their starting offset.
            if (_AllData.Length > m_iDataIndex)
            {
                m_iHistoryIndex = m_iDataIndex;
                Debug.Log("m_iHistoryIndex:" + m_iHistoryIndex);
            }

            #region "幾局Free Game"

            // Every round beyond the first three counts as a free-game round, so 5 parsed rounds
            // give a count of 2.
            if (m_iRoundCount > 3)
            {
                m_isHasFreeGame = true;
                m_iFreeGameCount = m_iRoundCount - 3;
            }
            #endregion

            #region "回调"
            if (m_CallBack != null)
            {
                m_CallBack();
            }
            #endregion
        }
        #endregion

        #region "檢查盤面輪贏與否"
        /// <summary>
        /// 檢查盤面輪贏與否
        /// </summary>
        /// <param name="_NowGrids"></param>
        /// <param name="_iBetMoney"></param>
        /// <returns>
        /// Index 0 : 總贏得分數
        /// Index 1~5 : 各轉軸是否顯示 Wild
        /// Index 6 : 是否石頭解鎖
        /// Index 7~? : 贏分的位置
        /// </returns>
        public List<int> CheckSlotGame(int _iRound, bool _isFreeGame, List<List<int>> _NowGrids, int _iBetMoney, int _iGoldWildIdx, int _iGoldWildOtherIdx)
        {
            Debug.Log("------------------------------------------------這次盤面 : " + _iRound + " ----------------------------------------------------------");
            string strLog = String.Empty;
            // Logs the grid row by row. _NowGrids is indexed [reel][row] and must be at least 5 by
            // 4.
            for (int nGridIdx = 0; nGridIdx < 4; nGridIdx++)
            {
                strLog = String.Empty;
                for (int nLineIdx = 0; nLineIdx < 5; nLineIdx++)
                {
                    strLog += _NowGrids[nLineIdx][nGridIdx] + ", ";
                }
                Debug.Log(strLog);
            }
            Debug.Log("_isFreeGame : " + _isFreeGame + " ,iGoldWildIdx : " + _iGoldWildIdx + " ,iGoldWildOtherIdx : " + _iGoldWildOtherIdx);
            Debug.Log("Rock1 : " + m_iRockLock[0] + " ,Rock3 : " + m_iRockLock[1] + " ,Rock5 :" + m_iRockLock[2]);
            Debug.Log("----------------------------------------------------------------------------------------------------------------------");
            // Clears the per-reel wild flags left by the previous call, since the array is a
            // shared field.
            index_i = 0;
            while (index_i < iHasShowWildEffect.Length)
            {
                iHasShowWildEffect[index_i] = 0;
                index_i++;
            }
            // Works on a deep copy, so the blocked -1 cells and WildA substitutions below never
            // alter the grid stored in m_SlotGameData.
            List<List<int>> __NowGrids = new List<List<int>>();//做暫存盤面，避免WildA圖示影響計算
            index_i = 0;
            while (index_i < _NowGrids.Count)
            {
                __NowGrids.Add(new List<int>());
                index_k = 0;
                while (index_k < _NowGrids[index_i].Count)
                {
                    __NowGrids[index_i].Add(_NowGrids[index_i][index_k]);
                    index_k++;
                }
                index_i++;
            }
            
            iScore = 0;
            isWildUnlock = false;
            index_i = 0;
            while (index_i < __NowGrids.Count)
            {
                iHasShowWildEffect[index_i] = 0;
                index_k = 0;
                while (index_k < __NowGrids[index_i].Count)
                {
                    // Reels 0, 2 and 4 map to rock locks 0, 1 and 2. While a reel is locked, its
                    // row 3 is marked -1, and every later step treats that as an empty cell.
                    if ((index_i == 0 && m_iRockLock[0]) || (index_i == 2 && m_iRockLock[1]) || (index_i == 4 && m_iRockLock[2]))
                    {
                        if (index_k == 3)
                        {
                            __NowGrids[index_i][index_k] = -1;
                            index_k++;
                            continue;
                        }
                    }

                    // In rounds 1 and 2, the gold-wild reel is flagged unconditionally. In round 0
                    // and in free games, it is flagged only if it already holds a WildA, and free
                    // games also check the second gold reel the same way.
                    if (_iRound > 0 && _iRound < 3)
                    {
                        if (_iGoldWildIdx == index_i)
                        {
                            iHasShowWildEffect[index_i] = 2;
                        }
                    }
                    else
                    {
                        if (_iGoldWildIdx == index_i && __NowGrids[index_i][index_k] == (int)enuIconKind.WildA)
                        {
                            iHasShowWildEffect[index_i] = 2;
                        }
                        if (_isFreeGame && _iGoldWildOtherIdx == index_i)
                        {
                            if (__NowGrids[index_i][index_k] == (int)enuIconKind.WildA)
                            {
                                iHasShowWildEffect[index_i] = 2;
                            }
                        }
                    }
                    index_k++;
                }
                // A flagged reel turns entirely into WildA except its blocked cells. Flag 2 means
                // the whole reel became wild. It drops to 1 when a -1 cell remained, for example
                // reel 0 with its rock still locked.
                if (iHasShowWildEffect[index_i] > 0)
                {
                    index_k = 0;
                    while (index_k < __NowGrids[index_i].Count)
                    {
                        if (__NowGrids[index_i][index_k] != -1)
                        {
                            __NowGrids[index_i][index_k] = (int)enuIconKind.WildA;
                        }
                        else
                        {
                            iHasShowWildEffect[index_i] = 1;
                        }
                        index_k++;
                    }
                }
                index_i++;
            }
            strLog = "---- iHasShowWildEffect ----";
            index_i = 0;
            while (index_i < iHasShowWildEffect.Length)
            {
                strLog += iHasShowWildEffect[index_i] + ",";
                index_i++;
            }
            Debug.Log(strLog);
            List<int> Rockl1 = __NowGrids[0];
            List<int> Rockl2 = __NowGrids[1];
            List<int> Rockl3 = __NowGrids[2];
            List<int> Rockl4 = __NowGrids[3];
            List<int> Rockl5 = __NowGrids[4];
            int ConnectKind = (int)(-1);

            #region "當盤面一個以上的石頭有出現Wild時，新增一個中獎連線：Wild圖示"
            List<List<int>> ConnectAry = new List<List<int>>();
            List<int> ConnectKindAry = new List<int>();
            bool isExist = false;
            bool isExist_1 = false;
            // Counts how many consecutive reels, starting at reel 0, contain at least one WildA,
            // stopping at the first reel without one. Wilds on reels 0, 1 and 3 give 2.
            int nHasWildCnt = 0;
            enuIconKind WildKind = enuIconKind.Warrior;
            index_i = 0;
            while (index_i < __NowGrids.Count)
            {
                index_k = 0;
                while (index_k < __NowGrids[index_i].Count)
                {
                    if (__NowGrids[index_i][index_k] == (int)enuIconKind.WildA)
                    {
                        nHasWildCnt++;
                        break;
                    }
                    index_k++;
                }
                // A reel without WildA leaves the counter below index_i + 1, which ends the count.
                if (nHasWildCnt != (index_i + 1))
                {
                    break;
                }
                index_i++;
            }
            Debug.Log(" * iHasWildCnt : " + nHasWildCnt);
            index_i = 0;
            // Tries every combination of one cell per reel from left to right. Only reels 0, 2 and
            // 4 can hold -1, which is why only their loops skip it. Two cells join when their
            // codes are equal or either is WildA. ConnectKind holds the first non-wild code seen,
            // and later reels are compared against it.
            while (index_i < Rockl1.Count)
            {
                if (Rockl1[index_i] == -1)
                {
                    index_i++;
                    continue;
                }
                /* Rock2 迴圈 */
                for (index_k = 0; index_k < Rockl2.Count; index_k++)
                {
                    //** 判斷中獎條件是否成立
                    //* 連線只要有Wild就繼續往下比較圖示
                    if (Rockl1[index_i] != Rockl2[index_k])
                    {
                        if (Rockl1[index_i] != (int)enuIconKind.WildA && Rockl2[index_k] != (int)enuIconKind.WildA)
                        {
                            continue;
                        }
                    }

                    // The line's kind comes from whichever of the first two cells is not WildA;
                    // when neither is, both are equal and reel 0's code is used.
                    if (Rockl1[index_i] == (int)enuIconKind.WildA)
                    {
                        ConnectKind = Rockl2[index_k];
                    }
                    else if (Rockl2[index_k] == (int)enuIconKind.WildA)
                    {
                        ConnectKind = Rockl1[index_i];
                    }
                    else
                    {
                        ConnectKind = Rockl1[index_i];
                    }
                    index_w = 0;
                    /* Rock3 迴圈 */
                    while (index_w < Rockl3.Count)
                    {
                        if (Rockl3[index_w] == -1)
                        {
                            index_w++;
                            continue;
                        }
                        // When the first two cells are both WildA, the line has no symbol yet, so
                        // any reel-2 cell continues it.
                        if (Rockl1[index_i] == (int)enuIconKind.WildA && Rockl2[index_k] == (int)enuIconKind.WildA)
                        {
                            ConnectKind = (int)enuIconKind.WildA;
                        }
                        if (ConnectKind == Rockl3[index_w] || ConnectKind == (int)enuIconKind.WildA || Rockl3[index_w] == (int)enuIconKind.WildA)
                        {
                            // With exactly three leading wild reels, WildKind marks a combination
                            // whose first three cells are all WildA. Such a combination gets an
                            // extra all-wild three-long line further down.
                            if (nHasWildCnt == 3)
                            {
                                WildKind = enuIconKind.Warrior;
                                if (ConnectKind == (int)enuIconKind.WildA)
                                {
                                    if (Rockl3[index_w] == (int)enuIconKind.WildA)
                                        WildKind = enuIconKind.WildA;
                                }
                            }

                            // Once a wild-only prefix meets a real symbol, that symbol becomes the
                            // line's kind.
                            if (ConnectKind == (int)enuIconKind.WildA)
                            {
                                ConnectKind = Rockl3[index_w];
                            }
                            index_x = 0;
                            isExist = false;
                            /* Rock4 迴圈 */
                            while (index_x < Rockl4.Count)
                            {
                                if (Rockl1[index_i] == (int)enuIconKind.WildA)
                                {
                                    if (Rockl2[index_k] == (int)enuIconKind.WildA && Rockl3[index_w] == (int)enuIconKind.WildA)
                                    {
                                        ConnectKind = (int)enuIconKind.WildA;
                                    }
                                }
                                if (ConnectKind == Rockl4[index_x] || ConnectKind == (int)enuIconKind.WildA || Rockl4[index_x] == (int)enuIconKind.WildA)
                                {
                                    if (nHasWildCnt == 4)
                                    {
                                        WildKind = enuIconKind.Warrior;
                                        if (ConnectKind == (int)enuIconKind.WildA && Rockl4[index_x] == (int)enuIconKind.WildA)
                                        {
                                            WildKind = enuIconKind.WildA;
                                        }
                                    }
                                    if (ConnectKind == (int)enuIconKind.WildA)
                                    {
                                        ConnectKind = Rockl4[index_x];
                                    }
                                    isExist_1 = false;
                                    index_y = 0;
                                    /* Rock5 迴圈 */
                                    while (index_y < Rockl5.Count)
                                    {
                                        if (Rockl1[index_i] == (int)enuIconKind.WildA)
                                        {
                                            if (Rockl2[index_k] == (int)enuIconKind.WildA)
                                            {
                                                if (Rockl3[index_w] == (int)enuIconKind.WildA)
                                                {
                                                    if (Rockl4[index_x] == (int)enuIconKind.WildA)
                                                    {
                                                        ConnectKind = (int)enuIconKind.WildA;
                                                    }
                                                }
                                            }
                                        }
                                        if (Rockl5[index_y] == -1)
                                        {
                                            index_y++;
                                            continue;
                                        }
                                        if (ConnectKind == Rockl5[index_y] || ConnectKind == (int)enuIconKind.WildA || Rockl5[index_y] == (int)enuIconKind.WildA)
                                        {
                                            if (ConnectKind == (int)enuIconKind.WildA)
                                            {
                                                ConnectKind = Rockl5[index_y];
                                            }
                                            // A five-cell match records the row used on each reel;
                                            // every matching reel-4 cell for the same first four
                                            // cells becomes a separate line.
                                            ConnectAry.Add(new List<int> { index_i, index_k, index_w, index_x, index_y });
                                            ConnectKindAry.Add(ConnectKind);
                                            isExist_1 = true;
                                            isExist = true;
                                            // In the base game, a five-long line crosses every
                                            // reel, so it sets the unlock whenever the gold reel
                                            // was turned wild.
                                            if (!_isFreeGame)
                                            {
                                                if (iHasShowWildEffect[_iGoldWildIdx] > 0)
                                                {
                                                    isWildUnlock = true;
                                                }
                                            }
                                            
                                        }
                                        index_y++;
                                    }
                                    // When no reel-4 cell continues this four-cell prefix, the
                                    // prefix is scored as a four-long line. It counts toward the
                                    // unlock only if the gold reel is among reels 0–3 and so lies
                                    // on the line.
                                    if (isExist_1 == false)
                                    {
                                        ConnectAry.Add(new List<int> { index_i, index_k, index_w, index_x });
                                        ConnectKindAry.Add(ConnectKind);
                                        isExist = true;
                                        if (!_isFreeGame)
                                        {
                                            if (_iGoldWildIdx < 4)//_iGoldWildIdx<4 -> 第5條線非Wild
                                            {
                                                if (iHasShowWildEffect[_iGoldWildIdx] > 0)
                                                {
                                                    isWildUnlock = true;
                                                }
                                            }
                                        }
                                    }
                                    // With four leading wild reels and an all-WildA prefix, an
                                    // additional four-long line of kind WildA is recorded.
                                    if (nHasWildCnt == 4 && WildKind == enuIconKind.WildA)
                                    {
                                        ConnectAry.Add(new List<int> { index_i, index_k, index_w, index_x });
                                        ConnectKindAry.Add((int)enuIconKind.WildA);
                                        Debug.Log(" * iHasWildCnt:" + nHasWildCnt + " - " + index_i + "," + index_k + "," + index_w + "," + index_x);
                                    }
                                }
                                index_x++;
                            }
                            // When no reel-3 cell continued the three-cell prefix, it is scored as
                            // a three-long line. The unlock then requires the gold reel to be one
                            // of reels 0–2.
                            if (isExist == false)
                            {
                                ConnectAry.Add(new List<int> { index_i, index_k, index_w });
                                ConnectKindAry.Add(ConnectKind);
                                if (!_isFreeGame)
                                {
                                    if (_iGoldWildIdx < 3) //_iGoldWildIdx<3 -> 第4條,第5線非Wild
                                    {
                                        if (iHasShowWildEffect[_iGoldWildIdx] > 0)
                                        {
                                            isWildUnlock = true;
                                        }
                                    }
                                }
                            }
                            if (nHasWildCnt == 3 && WildKind == enuIconKind.WildA)
                            {
                                ConnectAry.Add(new List<int> { index_i, index_k, index_w });
                                ConnectKindAry.Add((int)enuIconKind.WildA);
                                Debug.Log(" * iHasWildCnt:" + nHasWildCnt + " - " + index_i + "," + index_k + "," + index_w);
                            }
                        }
                        index_w++;
                    }
                }
                index_i++;
            }
            #endregion
            // In rounds 1 and 2, the gold reel was flagged without checking for WildA. If no
            // winning line used it, its flag is cleared so the result reports no wild effect on
            // that reel.
            if (_iRound > 0 && _iRound < 3)
            {
                if (!isWildUnlock)
                {
                    iHasShowWildEffect[_iGoldWildIdx] = 0;
                }
            }
            Debug.Log("------------------------------------------------這次得獎線資料數: " + ConnectAry.Count + " --------------------------------------------------");
            for (index_i = 0; index_i < ConnectAry.Count; index_i++)
            {
                strLog = String.Empty;
                for (index_x = 0; index_x < ConnectAry[index_i].Count; index_x++)
                {
                    strLog += ConnectAry[index_i][index_x] + ", ";
                }
                strLog += "    ---- " + ConnectKindAry[index_i] + " , score :" + GetLineScore((enuIconKind)ConnectKindAry[index_i], ConnectAry[index_i].Count);
                Debug.Log(strLog);
            }
            Debug.Log("----------------------------------------------------------------------------------------------------------------------");
            // The score is the sum of every recorded line's ratio, times the bet. A five-long
            // Warrior line (500) plus a three-long Frog line (8) at bet 50 gives 25400.
            List<int> ReturnAry = new List<int>();
            List<int> ConnectPos = new List<int>();
            index_i = 0;
            while (index_i < ConnectAry.Count)
            {
                iScore += GetLineScore((enuIconKind)ConnectKindAry[index_i], ConnectAry[index_i].Count);
                index_k = 0;
                while (index_k < ConnectAry[index_i].Count)
                {
                    // Each cell is encoded as reel * 4 + row, the same 0–19 numbering
                    // TransInitSlotData uses, so row 2 on reel 3 becomes 14. Cells shared by
                    // several lines are kept once.
                    int iValue = ConnectAry[index_i][index_k] + (index_k * 4);
                    if (ConnectPos.Contains(iValue) == false)
                    {
                        ConnectPos.Add(iValue);
                    }
                    index_k++;
                }
                index_i++;
            }
            ConnectPos.Sort();
            iScore *= _iBetMoney;
            // Result layout: [0] score, [1..5] per-reel wild flag 0/1/2, [6] unlock 1 or 0, [7..]
            // sorted winning cells.
            ReturnAry.Add(iScore);

            index_i = 0;
            while (index_i < iHasShowWildEffect.Length)
            {
                ReturnAry.Add(iHasShowWildEffect[index_i]);
                index_i++;
            }

            ReturnAry.Add(isWildUnlock ? 1 : 0);
            Debug.Log("石頭解鎖: " + isWildUnlock);
            // Winning cells are appended only when the score is positive, so a zero bet drops them
            // even when lines formed.
            if (iScore > 0)
            {
                index_i = 0;
                while (index_i < ConnectPos.Count)
                {
                    ReturnAry.Add(ConnectPos[index_i]);
                    index_i++;
                }
            }
            strLog = String.Empty;
            index_i = 0;
            while (index_i < ReturnAry.Count)
            {
                strLog += ReturnAry[index_i] + ",";
                index_i++;
            }
            Debug.Log("slotWinData : " + strLog);
            Debug.Log("盤面得分:" + iScore);
            return ReturnAry;
        }
        #endregion
        #region "取得中獎分數數值"
        /// <summary>
        /// 取得 Icon 與 中獎數量 對應的數值
        /// </summary>
        /// <param name="_enuIcon"></param>
        /// <param name="_iLv"></param>
        /// <returns></returns>
        public int GetLineScore(enuIconKind _enuIcon, int _iLv)
        {
            // The row is the icon code and the column is the line length minus 3, so lengths 3, 4
            // and 5 pick columns 0, 1 and 2. A four-long Priest line returns 80.
            return m_RatioMap[(int)_enuIcon][_iLv - 3];
        }
        #endregion

        #region "Initial Data"
        /// <summary>
        /// 初始化遊戲起始端控制變數
        /// </summary>
        public void InitData(bool _isAll = false)
        {
            
            // Clears the per-round results and counters and relocks all three rocks; with _isAll
            // set, BeforeGoldFrameIdx is reset too. The gold-wild order, its cursor and the gold
            // indices are left unchanged.
            m_SlotGameData.Clear();
            m_SlotWinData.Clear();
            m_GoldFrameData.Clear();
            m_iTotalMoney = 0;
            m_iRoundCount = 0;
            m_iFreeGameCount = 0;
            m_iComboTotalMoney = 0;
            m_isHasFreeGame = false;
            if(_isAll)
            {
                m_iBeforeGoldFrameIdx = -1;
            }
            index_i = 0;
            while (index_i < m_iRockLock.Length)
            {
                m_iRockLock[index_i] = true;
                index_i++;
            }
        }
        /// <summary>
        /// 轉換陣列以方便 Slot處理
        /// </summary>
        /// <param name="_SlotData"></param>
        /// <param name="_iStartIdx"></param>
        /// <returns></returns>
        public List<List<int>> TransInitSlotData(List<int> _SlotData, int _iStartIdx = 0)
        {
            // Cuts the flat code list into five reels of four rows: reel w takes codes w*4 to
            // w*4+3 after _iStartIdx, so flat code 13 lands on reel 3, row 1. The list must hold
            // at least _iStartIdx + 20 codes.
            List<List<int>> ReturnData = new List<List<int>>();
            index_w = 0;
            while (index_w < 5)
            {
                List<int> Icons = new List<int>();
                index_x = 0;
                while (index_x < 4)
                {
                    Icons.Add(_SlotData[_iStartIdx + (index_w * 4 + index_x)]);
                    index_x++;
                }
                ReturnData.Add(Icons);
                index_w++;
            }
            return ReturnData;
        }
        #endregion

        #region "取得基礎資料"
        /// <summary>
        /// Server 總 Player 星幣
        /// </summary>
        public long GetPlayerGold_Server()
        {
            return m_lPlayerGold;
        }
        /// <summary>
        /// Server 總 Player 銀幣
        /// </summary>
        public long GetPlayerSilver_Server()
        {
            return m_lPlayerSilver;
        }
        /// <summary>
        /// Server 總獎金
        /// </summary>
        public long GetGameScore_Server()
        {
            return m_lGameScore;
        }
        /// <summary>
        /// Client 獎金獲得
        /// </summary>
        /// <returns></returns>
        public int GetGameScore_Client()
        {
            // Sum of the client-computed round wins, already scaled by the bet.
            return m_iTotalMoney;
        }
        /// <summary>
        /// 是否有 Free Game
        /// </summary>
        public bool GetHasFreeGame()
        {
            return m_isHasFreeGame;
        }
        /// <summary>
        /// 共有 Free Game 幾次
        /// </summary>
        public int GetFreeGameCount()
        {
            return m_iFreeGameCount;
        }

        public int GetComboTotalScore()
        {
            return m_iComboTotalMoney;
        }
        /// <summary>
        /// 取得某盤的資料
        /// </summary>
        /// <param name="_iRoundIdx"></param>
        /// <returns></returns>
        public List<List<int>> GetSlotGameData(int _iRoundIdx)
        {
            return m_SlotGameData[_iRoundIdx];
        }

        /// <summary>
        /// 取得中獎線資訊
        /// </summary>
        /// <returns></returns>
        public string GetSlotLineDataString()
        {
            string strReturn = String.Empty;
            return strReturn;
        }
        /// <summary>
        /// 當下輪是否有贏分
        /// </summary>
        /// <param name="_iRoundIdx"></param>
        /// <returns></returns>
        public bool GetIsSlotWin(int _iRoundIdx)
        {
            // A round counts as won only when its stored score is above zero.
            if (GetSlotWinMoney(_iRoundIdx) > 0) return true;
            return false;
        }
        /// <summary>
        /// 取得當下輪贏分數值
        /// </summary>
        /// <param name="_iRoundIdx"></param>
        /// <returns></returns>
        public List<int> GetSlotWinData(int _iRoundIdx)
        {
            return m_SlotWinData[_iRoundIdx];
        }
        /// <summary>
        /// 取得當下輪贏分數值
        /// </summary>
        /// <param name="_iRoundIdx"></param>
        /// <returns></returns>
        public int GetSlotWinMoney(int _iRoundIdx)
        {
            return m_SlotWinData[_iRoundIdx][0];
        }
        /// <summary>
        /// 當下盤面是否有 Dragon or Beast WildDWildA (獎金區)
        /// </summary>
        /// <param name="_iRoundIdx"></param>
        /// <param name="_iIdx">轉軸索引</param>
        public bool GetHasShowWildEffect(int _iRoundIdx, int _iIdx)
        {
            //SlotWinData[0]==> 中獎連線
            //SlotWinData[1~5]==> 顯示盤面Wild金、銅,框外有無Wild,5個轉軸只需要判斷有無出現即可
            //SlotWinData[6]==> 有無顯示石頭解鎖
            //SlotWinData[7~?]==> 若有中獎連線，顯示中獎索引值Idx => 範圍 0~19(5*4)
            bool isReturn = false;
            // Reads the per-reel flag at result index 1 + reel; both 1 and 2 count as shown.
            if (m_SlotWinData[_iRoundIdx][1 + _iIdx] > 0)
            {
                isReturn = true;
            }
            return isReturn;
        }
        /// <summary>
        /// 當下盤面是否有 Dragon or Beast WildDWildA (獎金區)
        /// </summary>
        /// <param name="_iRoundIdx"></param>
        public bool GetHasShowWildEffect(int _iRoundIdx)
        {
            //SlotWinData[0]==> 中獎連線
            //SlotWinData[1~5]==> 顯示盤面Wild金、銅,框外有無Wild,5個轉軸只需要判斷有無出現即可
            //SlotWinData[6]==> 有無顯示石頭解鎖
            //SlotWinData[7~?]==> 若有中獎連線，顯示中獎索引值Idx => 範圍 0~19(5*4)
            bool isReturn = false;
            // True as soon as any of the five reel flags at result indices 1–5 is nonzero.
            index_i = 1;
            while (index_i < 6)
            {
                if (m_SlotWinData[_iRoundIdx][index_i] > 0)
                {
                    isReturn = true;
                    break;
                }
                index_i++;
            }
            return isReturn;
        }
        /// <summary>
        /// 當下盤面是否有 RockUnlock (獎金區)
        /// </summary>
        /// <param name="_iRoundIdx"></param>
        public bool GetHasRockUnlock(int _iRoundIdx)
        {
            //SlotWinData[0]==> 中獎連線
            //SlotWinData[1~5]==> 顯示盤面Wild金、銅,框外有無Wild,5個轉軸只需要判斷有無出現即可
            //SlotWinData[6]==> 有無顯示石頭解鎖
            //SlotWinData[7~?]==> 若有中獎連線，顯示中獎索引值Idx => 範圍 0~19(5*4)
            int IsUnlock = 0;
            // Rounds at or beyond the parsed count return false instead of indexing past the list.
            if (_iRoundIdx < m_iRoundCount)
            {
                IsUnlock = m_SlotWinData[_iRoundIdx][6];
            }
            return IsUnlock == 1;
        }
        public bool GetHasComboMode()
        {
            //SlotWinData[0]==> 中獎連線
            //SlotWinData[1~5]==> 顯示盤面Wild金、銅,框外有無Wild,5個轉軸只需要判斷有無出現即可
            //SlotWinData[6]==> 有無顯示石頭解鎖
            //SlotWinData[7~?]==> 若有中獎連線，顯示中獎索引值Idx => 範圍 0~19(5*4)
            int IsUnlock = 0;
            // Reads only round 0's unlock flag, and only after more than one round has been
            // parsed.
            if (m_iRoundCount > 1)
            {
                IsUnlock = m_SlotWinData[0][6];
            }
            return IsUnlock == 1;
        }

        public int GetGoldFrameData(int _iRound, int _iIdx)
        {
            return m_GoldFrameData[_iRound][_iIdx];
        }

        public bool GetGoldFrameHasWildLine(int _iRound, int _iIdx)
        {
            //SlotWinData[0]==> 中獎連線
            //SlotWinData[1~5]==> 顯示盤面Wild金、銅,框外有無Wild,5個轉軸只需要判斷有無出現即可
            //SlotWinData[6]==> 有無顯示石頭解鎖
            //SlotWinData[7~?]==> 若有中獎連線，顯示中獎索引值Idx => 範圍 0~19(5*4)
            bool isReturn = false;
            // Takes the reel from the gold-frame list, then requires that reel's wild flag and at
            // least one winning cell on it. Dividing a cell code by 4 gives its reel, so cell 9
            // belongs to reel 2.
            int ReelIdx = GetGoldFrameData(_iRound, _iIdx);
            if (m_SlotWinData[_iRound][1 + ReelIdx] == 0)
            {
                isReturn = false;
            }
            else
            {
                for (index_i = 7; index_i < m_SlotWinData[_iRound].Count; index_i++)
                {

                    if (m_SlotWinData[_iRound][index_i] / 4 == ReelIdx)
                    {
                        isReturn = true;
                        break;
                    }
                }
            }
            return isReturn;
        }
        /// <summary>
        /// 將 Icon 資料轉換為名稱
        /// </summary>
        /// <param name="_iIdx"></param>
        /// <returns></returns>
        public string GetIconName(int _iIdx)
        {
            // Codes outside the name table return string.Empty instead of throwing.
            if(_iIdx >= 0)
            {
                if (_iIdx < m_sIconName.Length)
                {
                    return m_sIconName[_iIdx];
                }
            }
            return string.Empty;
        }
        #endregion

        #region "取得Wild Index (N+G)"
        public void SetRandomGoldWildIdx()
        {
            // Shuffles reels 0, 2 and 4 by swapping each position with a random one at or after
            // it. The first draw repeats until its reel differs from m_iGoldWildIdx, so a new
            // order never starts with the current gold reel. When m_iGoldWildIdx is -1, any first
            // draw is accepted.
            int[] aryWild = { 0, 2, 4 };
            int RandomIdx = 0;
            int Idx_1 = 0;
            string strLog = String.Empty;
            int iTmp = 0;
            for (Idx_1 = 0; Idx_1 < aryWild.Length - 1; Idx_1++)
            {
                if (Idx_1 == 0)
                {
                    while (true)
                    {
                        RandomIdx = UnityEngine.Random.Range(Idx_1, aryWild.Length);
                        if(m_iGoldWildIdx != aryWild[RandomIdx])
                        {
                            break;
                        }
                    }
                }
                else
                {
                    RandomIdx = UnityEngine.Random.Range(Idx_1, aryWild.Length);
                }
                iTmp = aryWild[Idx_1];
                aryWild[Idx_1] = aryWild[RandomIdx];
                aryWild[RandomIdx] = iTmp;

                m_iAryGoldWildOrder[Idx_1] = aryWild[Idx_1];
                strLog += aryWild[Idx_1] + ",";
            }
            // The loop stops one short of the end, so the last shuffled entry is copied here with
            // Idx_1 equal to 2. Resetting the cursor makes SetNextGoldWildIdx start from the
            // front.
            m_iAryGoldWildOrder[Idx_1] = aryWild[Idx_1];
            m_iAryGoldWildIdx = 0;
            strLog += aryWild[Idx_1] + ",";
            
            Debug.Log(" SetRandomGoldWildIdx - int[] :" + strLog + " , m_iGoldWildIdx:" + m_iGoldWildIdx);
        }
        public void SetNextGoldWildIdx()
        {
            // Takes the next reel in the shuffled order for both gold indices and advances the
            // cursor; three calls use up the order.
            m_iGoldWildIdx = m_iAryGoldWildOrder[m_iAryGoldWildIdx];
            m_iGoldWildOtherIdx = m_iGoldWildIdx;
            m_iAryGoldWildIdx++;
        }
        public int[] GetNGRandomGoldWildIdx()
        {
            // Returns the field array itself, so a later reshuffle also changes what the caller
            // holds.
            SetRandomGoldWildIdx();
            return m_iAryGoldWildOrder;
        }
        public void SetRockLockState(int _iIdx, bool _isLock)
        {
            // Halving maps reels 0, 2 and 4 to lock slots 0, 1 and 2, the same mapping
            // CheckSlotGame applies when blocking row 3.
            _iIdx = _iIdx >> 1;
            m_iRockLock[_iIdx] = _isLock;
        }
        public bool GetRockLockState(int _iIdx)
        {
            _iIdx = _iIdx >> 1;
            return m_iRockLock[_iIdx];
        }
        #endregion
        #region "第2陣列以後"

        public static int WINDATA_SCORE;
        public static int WINDATA_WILDEFFECT;
        public static int WINDATA_UNLOCK;
        public static int WINDATA_ICON;
        /// <summary>
        /// Loop counters are shared as fields by ReceiveAllGameData, CheckSlotGame,
        /// TransInitSlotData, InitData and several getters. Each method resets the ones it uses
        /// before looping, so a call made from inside another method's loop would overwrite that
        /// loop's counter.
        /// </summary>
        private int index_i;
        private int index_k;
        private int index_w;

        private int index_x;
        private int index_y;
        /// <summary>
        /// Per-call scoring state of CheckSlotGame, reset at its start.
        /// </summary>
        private int iScore;
        private bool isWildUnlock;

        public static int ROUND_PACKET_CONUT;

        /// <summary>
        /// Base-round count, free-game count and computed end offset for the latest packet;
        /// ReceiveAllGameData sets them again for each packet.
        /// </summary>
        private int iRoundCount;
        private int iFGRoundCount;
        private int iCheckPacketSize;

        private int m_iGameDataStartIdx;

        private int m_iGameDataLength;

        /// <summary>
        /// Per-reel wild flags for the current CheckSlotGame call: 0 none, 2 whole reel wild, 1
        /// wild with a blocked cell. They are copied into the result list at indices 1–5.
        /// </summary>
        private int[] iHasShowWildEffect = new int[5];
        #endregion
    }
}

/*
 * Decodes a server result packet for a 3-row, 5-reel slot into one 15-symbol grid per round. It
 * then checks each round for 20 paylines, a big-wild mode, and lucky-wheel or free-game states,
 * and finally notifies the caller. ReceiveAllGameData parses the bytes and starts a chain in which
 * StartAnalyzeData and GetLine call each other once per round. Inside that chain GetLine runs
 * CheckBonusGameState and CheckBigWildState, then scores lines through setLine and getLineMoney.
 * Results go into lists that the getters read with a 1-based round number. Loop counters,
 * temporaries and the round cursor are shared fields, so one packet is analyzed synchronously, and
 * m_CallBack fires at the end of that same call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game48
{
    /// <summary>
    /// Getters that take _index expect a 1-based round number in packet order; 0 or a value above
    /// GetGameCount() falls outside the lists behind them.
    /// </summary>
    public class GameData : MonoBehaviour
    {
        /// <summary>
        /// Read from packet bytes 1–4 as a 32-bit integer and returned as is by
        /// GetPlayerMoney_Server.
        /// </summary>
        private int PlayerMoney_Server;                         // 玩家當下金額
        private int GameScore_Server;                           // 玩家贏分

        /// <summary>
        /// Read as a 16-bit value from bytes 9–10; the analysis chain runs once per round, and
        /// GetFreeGameRoundCount reports one less than this.
        /// </summary>
        private int m_GameCount;                                // 總局數

        /// <summary>
        /// One 15-entry grid per round in row-major order (index = row * 5 + reel), built by
        /// TransPacket. Symbol codes below 9 can pay on lines, 9 acts as wild, and 10 and 11 feed
        /// the free-game and lucky-wheel checks.
        /// </summary>
        private List<List<int>> m_GameDate = new List<List<int>>();    // 遊戲數據
        /// <summary>
        /// Gets one entry per round: 0 when no bonus check applies, otherwise the code computed by
        /// CheckExpect_LuckyWheel or CheckExpect_FreeGame.
        /// </summary>
        private List<int> m_SlotExpectState = new List<int>();          // 特殊遊戲狀態
        /// <summary>
        /// One entry per round, because each path through CheckBonusGameState and
        /// CheckExpect_FreeGame appends exactly once; this keeps it aligned with m_GameDate.
        /// </summary>
        private List<bool> m_BonusState = new List<bool>();             // Bnous開啟狀態
        private List<bool> m_BigWildState = new List<bool>();           // BigWild開啟狀態
        /// <summary>
        /// Gains an entry only for rounds whose bonus check keeps its positions: two or more lucky
        /// icons, or a free-game code from 88 to 96. Its indexes therefore count those rounds, not
        /// all rounds.
        /// </summary>
        private List<List<int>> m_BonusIconList = new List<List<int>>();// 當局Bonus的得獎圖示

        /// <summary>
        /// Sum of every line win across all rounds of the packet; reset only in ReceiveAllGameData.
        /// </summary>
        private long iTotalMoney;                               // 總贏分
        /// <summary>
        /// Total bet divided by 100 with integer division, e.g. 2050 becomes 20; every amount in
        /// getLineMoney is a multiple of it.
        /// </summary>
        private long betMoney;                                  // 押注金額
        /// <summary>
        /// Round cursor. StartAnalyzeData reads m_GameDate at this index and GetLine then
        /// increments it, so during the checks it holds the 1-based number of the round being
        /// analyzed.
        /// </summary>
        private int AnalyzeRoundCount;                          // 解析遊戲數量
        /// <summary>
        /// Set by CheckBigWildState for the current round and reset in StartAnalyzeData; when true,
        /// GetLine uses the branch that treats reels 2 to 4 as wild.
        /// </summary>
        private bool IsBigWild;
        /// <summary>
        /// Stays at 999 when the packet has no byte after the first round's symbols.
        /// </summary>
        private int LuckyWheelAward;                                       // 幸運轉輪獎勵值
        /// <summary>
        /// Both counters are reset per round; LuckyCount grows only in round 1 and FreeCount only
        /// in later rounds.
        /// </summary>
        private int LuckyCount;                                            // 幸運轉輪圖示計數
        private int FreeCount;                                             // 免費遊戲圖示計數
        /// <summary>
        /// For each row-major grid index, gives the position of its value in the unpacked list,
        /// which arrives reel by reel with three symbols per reel. For example, grid index 5 (row
        /// 1, reel 0) takes unpacked value 1.
        /// </summary>
        private int[] m_PacketTransPos = new int[15] { 0, 3, 6, 9, 12, 1, 4, 7, 10, 13, 2, 5, 8, 11, 14 };  // 轉換圖示數據至RawData內的位置
        /// <summary>
        /// Filled only for single-round packets, with every byte left after the symbols and the
        /// award byte.
        /// </summary>
        private List<int> m_ChillyAward = new List<int>();           // 怒火咖啡得獎分數 

        /// <summary>
        /// Per round and per winning line: the grid indexes of the matched symbols, from reel 1 to
        /// the end of the run.
        /// </summary>
        private List<List<List<int>>> m_WinIconList = new List<List<List<int>>>();  // 當餅獲獎的圖示位置
        /// <summary>
        /// StartAnalyzeData replaces these temporaries with new lists instead of clearing them,
        /// because the previous round's instances are still stored by reference in the result
        /// lists.
        /// </summary>
        private List<int> m_TempBonusIcon = new List<int>();                    // Bonus圖示暫存
        private List<int> m_TempRoundData = new List<int>();                    // 當局遊戲數據暫存

        private long m_TempScoreMoney;                                          // 當局獲得金額暫存
        /// <summary>
        /// m_TempIcon_Pos holds one winning line's matched grid indexes, and m_TempIcon_Num
        /// collects those lists for the round.
        /// </summary>
        private List<int> m_TempIcon_Pos = new List<int>();                     // 獲得圖示位置暫存
        private List<List<int>> m_TempIcon_Num = new List<List<int>>();         // 獲得圖示個數暫存

        /// <summary>
        /// Byte offset into the packet; it starts at 1, so byte 0 is never read.
        /// </summary>
        private int Index;                                                      // 轉換檔案數據指標
        /// <summary>
        /// Loop counters shared by nearly every method. Each check finishes its own loop before the
        /// caller starts one on the same counter, and any new call placed inside such a loop must
        /// keep that order.
        /// </summary>
        private int SetIndex_I;
        private int SetIndex_J;

        /// <summary>
        /// Line numbers (1 to 20) that paid in the current round, in ascending order.
        /// </summary>
        private List<int> m_TempLine = new List<int>();                         // 獲得獎項的線數暫存

        public delegate void m_delegate();
        /// <summary>
        /// Invoked synchronously by EndAnalyzeData after the last round; it must be assigned before
        /// ReceiveAllGameData is called to be notified.
        /// </summary>
        public m_delegate m_CallBack;

        /// <summary>
        /// Number of reels among the middle three that show at least one wild.
        /// </summary>
        private int WildCount_Temp;

        /// <summary>
        /// One entry per round, holding that round's m_TempLine, so it may be an empty list.
        /// </summary>
        private List<List<int>> m_LineList = new List<List<int>>();           // 獲取當餅的線數
        /// <summary>
        /// Per-round line win total, parallel to m_LineList and m_WinIconList.
        /// </summary>
        private List<long> m_LineScoreMoney = new List<long>();               // 每局獲獎金額
        /// <summary>
        /// startP is the first symbol on the line under test, iValue the length of its run, and
        /// nowP the symbol being compared.
        /// </summary>
        private int startP;
        private int iValue;
        private int nowP;
        private int ExpectNum_Temp;                                           // 暫存特殊遊戲值              

        /// <summary>
        /// Parses a packet and analyzes every round before returning. Layout: byte 0 skipped, bytes
        /// 1–4 money, 5–8 win score, 9–10 round count, then 8 bytes per round, an award byte after
        /// the first round if present, and for single-round packets all remaining bytes.
        /// BitConverter reads in the platform's byte order. Example: a one-round packet of 23 bytes
        /// gives symbols from bytes 11–18, the award from byte 19 and three values in
        /// m_ChillyAward.
        /// </summary>
        public void ReceiveAllGameData(byte[] _AllData, long _TotalBetMobey)
        {
            // The result lists are cleared so their indexes restart at round 1 for this packet.
            m_GameDate.Clear();
            m_BonusState.Clear();
            m_BigWildState.Clear();
            m_BonusIconList.Clear();

            m_WinIconList.Clear();
            m_ChillyAward.Clear();
            m_LineList.Clear();
            m_LineScoreMoney.Clear();
            m_SlotExpectState.Clear();

            iTotalMoney = 0;
            AnalyzeRoundCount = 0;
            LuckyWheelAward = 999;

            Index = 1;

            betMoney = _TotalBetMobey / 100;

            PlayerMoney_Server = BitConverter.ToInt32(_AllData, Index);    // 取得玩家當下金額
            Index += 4;

            GameScore_Server = BitConverter.ToInt32(_AllData, Index);      // 取得當次玩家贏分
            Index += 4;

            m_GameCount = BitConverter.ToInt16(_AllData, Index);           // 取得當次局數
            Index += 2;

            // Each round takes exactly 8 bytes, plus the award byte after round 1.
            for (SetIndex_I = 0 ; SetIndex_I < m_GameCount ; SetIndex_I++)
            {
                List<int> Icon = new List<int>();

                // Each of these 7 bytes carries two 4-bit symbol codes, high nibble first, giving
                // 14 of the 15 symbols.
                for (SetIndex_J = Index ; SetIndex_J < Index + 7 ; SetIndex_J++) // 取14個圖示值
                {
                    Icon.Add((_AllData[SetIndex_J] & 0xF0) >> 4);
                    Icon.Add((_AllData[SetIndex_J] & 0xF));
                }

                // The count is always 14 after the loop, so the 15th symbol comes from the high
                // nibble of the eighth byte; that byte's low nibble is not read.
                if (Icon.Count >= 14)
                {
                    Icon.Add((_AllData[Index + 7] & 0xF0) >> 4);                // 取15個圖示值
                }

                Index += 8;
                m_GameDate.Add(TransPacket(Icon));                              // 依該遊戲資料結構轉換數據順序，並暫存當次遊戲數據

                // Only the first round is followed by an award byte; each later round starts right
                // after the previous one's 8 bytes.
                if ((SetIndex_I == 0) && (Index < _AllData.Length))
                {
                    LuckyWheelAward = _AllData[Index];                          // 取獎勵值
                    Index++;
                }
            }

            // Extra bytes are collected only when the packet holds one round; with more rounds,
            // bytes after the last round are left unread.
            if ((m_GameCount == 1) && (Index < _AllData.Length))                // 取得怒火咖啡附帶資訊
            {
                for (SetIndex_I = Index ; SetIndex_I < _AllData.Length ; SetIndex_I++)
                {
                    m_ChillyAward.Add(_AllData[SetIndex_I]);
                    Index++;
                }
            }

            // Analysis begins at round 0 and runs to completion, including the callback, before
            // this method returns.
            StartAnalyzeData();
        }

        /// <summary> 轉換封包數據結構 </summary>
        private List<int> TransPacket(List<int> _PacketData)
        {
            // For each row-major slot j, picks the unpacked value at m_PacketTransPos[j]. For
            // example, slots 0–4 (the top row) take values 0, 3, 6, 9 and 12, the first symbol of
            // each reel.
            List<int> ResultData = new List<int>();

            for (SetIndex_J = 0 ; SetIndex_J < m_PacketTransPos.Length ; SetIndex_J++)
            {
                ResultData.Add(_PacketData[m_PacketTransPos[SetIndex_J]]);
            }

            return ResultData;
        }

        /// <summary> 開始解析數據 </summary>
        private void StartAnalyzeData()
        {
            // New instances rather than Clear(), because the previous round's lists are still
            // referenced from m_BonusIconList, m_LineList and m_WinIconList.
            m_TempBonusIcon = new List<int>();
            m_TempRoundData = new List<int>();
            m_TempScoreMoney = 0;
            m_TempLine = new List<int>();
            m_TempIcon_Num = new List<List<int>>();

            // Reads the round at the cursor before GetLine increments it.
            m_TempRoundData = m_GameDate[AnalyzeRoundCount];    // 取得當局遊戲數據            

            LuckyCount = 0;
            FreeCount = 0;
            IsBigWild = false;
            GetLine();
        }

        /// <summary> 取得當局的獲獎狀態 </summary> 
        private void GetLine()
        {
            // Incremented first, so CheckBonusGameState sees 1 for the first round and counts
            // lucky-wheel icons only then.
            AnalyzeRoundCount++;
            startP = -1;
            iValue = 0;

            // Both checks run before line scoring, and CheckBigWildState sets IsBigWild, which
            // chooses the scoring branch below.
            CheckBonusGameState();
            CheckBigWildState();

            // Big-wild branch: a line whose first symbol pays always reaches at least 4, and
            // reaches 5 when the reel-5 symbol matches it or is wild. Example: first symbol 2 and
            // last symbol 5 give a run of 4, worth betMoney * 500.
            if (IsBigWild == true)   //確認是否啟動IsBig Wild
            {
                for (SetIndex_I = 0 ; SetIndex_I < 20 ; SetIndex_I++)
                {
                    iValue = 0;

                    List<int> TempIcon = new List<int>();
                    TempIcon = setLine(SetIndex_I + 1);

                    // A line whose first symbol is 9 or higher cannot pay, so iValue stays 0.
                    startP = m_TempRoundData[TempIcon[0]];
                    if (startP < 9)
                    {
                        for (SetIndex_J = 0 ; SetIndex_J < TempIcon.Count ; SetIndex_J++)
                        {
                            if (SetIndex_J > 0)
                            {
                                // Only the last position keeps its real symbol; positions 1 to 3
                                // are forced to the wild code 9.
                                if (SetIndex_J < TempIcon.Count - 1)
                                {
                                    nowP = 9;
                                }
                                else
                                {
                                    nowP = m_TempRoundData[TempIcon[SetIndex_J]];
                                }
                            }
                            else
                            {
                                nowP = m_TempRoundData[TempIcon[SetIndex_J]];
                            }
                            // A position continues the run when it shows the line's first symbol
                            // or a wild. The first mismatch ends the run, so only runs starting on
                            // reel 1 count.
                            if ((startP == nowP) || (nowP == 9))//WIld+Wild
                            {
                                if ((nowP != 10) && (nowP != 11))
                                {
                                    iValue++;
                                    if (iValue != (SetIndex_J + 1))//如果圖示加總卻不等於SetIndex_J加1 跳出回圈
                                    {
                                        iValue = 0;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                    // Runs of 3 or more pay: the line number, the grid indexes of the run and the
                    // amount are recorded.
                    if (iValue > 2)
                    {
                        m_TempIcon_Pos = new List<int>();
                        m_TempLine.Add(SetIndex_I + 1);

                        for (SetIndex_J = 0 ; SetIndex_J < iValue ; SetIndex_J++)
                        {
                            m_TempIcon_Pos.Add(TempIcon[SetIndex_J]);
                        }
                        m_TempIcon_Num.Add(m_TempIcon_Pos);
                        // getLineMoney is evaluated once for the round total and again for the
                        // packet total.
                        m_TempScoreMoney += getLineMoney(iValue, startP);
                        iTotalMoney += getLineMoney(iValue, startP);
                    }
                }
            }
            else
            {
                for (SetIndex_I = 0 ; SetIndex_I < 20 ; SetIndex_I++)
                {
                    iValue = 0;

                    List<int> TempIcon = new List<int>();
                    TempIcon = setLine(SetIndex_I + 1);

                    startP = m_TempRoundData[TempIcon[0]];
                    if (startP < 9)
                    {
                        for (SetIndex_J = 0 ; SetIndex_J < TempIcon.Count ; SetIndex_J++)
                        {
                            nowP = m_TempRoundData[TempIcon[SetIndex_J]];
                            if ((startP == nowP) || (nowP == 9))
                            {
                                if ((nowP != 10) && (nowP != 11))
                                {
                                    iValue++;
                                    if (iValue != (SetIndex_J + 1))
                                    {
                                        iValue = 0;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                    if (iValue > 2)
                    {
                        m_TempIcon_Pos = new List<int>();
                        m_TempLine.Add(SetIndex_I + 1);

                        // Only the first iValue entries of the line are stored, i.e. the grid
                        // indexes actually matched.
                        for (SetIndex_J = 0 ; SetIndex_J < iValue ; SetIndex_J++)
                        {
                            m_TempIcon_Pos.Add(TempIcon[SetIndex_J]);
                        }
                        m_TempIcon_Num.Add(m_TempIcon_Pos);
                        m_TempScoreMoney += getLineMoney(iValue, startP);
                        iTotalMoney += getLineMoney(iValue, startP);
                    }
                }
            }

            // These lists are appended even when the round won nothing, so they hold one entry per
            // round.
            m_LineList.Add(m_TempLine);
            m_WinIconList.Add(m_TempIcon_Num);
            m_LineScoreMoney.Add(m_TempScoreMoney);

            // Moves on through StartAnalyzeData, so the call depth grows with the round count;
            // after the last round the callback runs.
            if (AnalyzeRoundCount < m_GameCount)
            {
                StartAnalyzeData();
            }
            else
            {
                EndAnalyzeData();
            }
        }

        /// <summary> 檢查進入特殊遊戲狀態 </summary>
        private void CheckBonusGameState()
        {
            // Scans all 15 cells. Round 1 counts symbol 11 into LuckyCount and later rounds count
            // symbol 10 into FreeCount, so the free-game path can only be taken from round 2 on.
            for (SetIndex_I = 0 ; SetIndex_I < 15 ; SetIndex_I++)
            {
                if (AnalyzeRoundCount == 1) // 第一局檢查SlotC
                {
                    if (m_TempRoundData[SetIndex_I] == 11)
                    {
                        LuckyCount++;
                    }
                }
                else   // 第二局開始檢查SlotF
                {
                    if (m_TempRoundData[SetIndex_I] == 10)
                    {
                        FreeCount++;
                    }
                }
            }

            // Two lucky icons still run the lucky-wheel check but mark no bonus; three or more
            // mark the bonus as started.
            if (LuckyCount >= 2) // 幸運轉輪驗證
            {
                if (LuckyCount >= 3)
                {
                    m_BonusState.Add(true);
                }
                else
                {
                    m_BonusState.Add(false);
                }

                CheckExpect_LuckyWheel();
            }
            else if (FreeCount >= 2)  // 免費遊戲驗證
            {
                // CheckExpect_FreeGame appends this round's m_BonusState entry itself.
                CheckExpect_FreeGame();
            }
            else
            {
                // No candidate: false and expect code 0 are recorded so the per-round lists stay
                // aligned.
                FreeCount = 0;
                LuckyCount = 0;
                m_BonusState.Add(false);
                m_SlotExpectState.Add(0);
            }
        }

        /// <summary> 檢查是否獲得BigWild</summary>
        private void CheckBigWildState()
        {
            // Checks the middle three reels (columns 1 to 3 via SetLuckyWheelPos). The break makes
            // each reel add at most 1, so the count reaches 3 only when each of those reels shows
            // a wild.
            WildCount_Temp = 0;
            for (SetIndex_I = 0 ; SetIndex_I < 3 ; SetIndex_I++)
            {
                List<int> TempIcon = new List<int>();
                TempIcon = SetLuckyWheelPos(SetIndex_I + 1);

                for (SetIndex_J = 0 ; SetIndex_J < TempIcon.Count ; SetIndex_J++)
                {
                    if (m_TempRoundData[TempIcon[SetIndex_J]] == 9)
                    {
                        WildCount_Temp++;
                        break;
                    }
                }
            }
            if (WildCount_Temp == 3)
            {
                IsBigWild = true;
            }
            // Appended every round; IsBigWild was reset to false in StartAnalyzeData.
            m_BigWildState.Add(IsBigWild);
        }

        /// <summary> 檢查特殊遊戲狀態 </summary>
        private void CheckExpect_LuckyWheel()
        {
            // The code comes from the running count of symbol 11 in m_TempBonusIcon, which
            // accumulates across reels 2, 3 and 4; icons on reel 4 are collected but never change
            // the code. Example: icons at grid 6 and 12 give 99 after reel 2 and 4 after reel 3.
            ExpectNum_Temp = 0;

            for (SetIndex_I = 0 ; SetIndex_I < 3 ; SetIndex_I++) // 幸運轉輪
            {
                List<int> TempIcon = new List<int>();
                TempIcon = SetLuckyWheelPos(SetIndex_I + 1);

                for (SetIndex_J = 0 ; SetIndex_J < TempIcon.Count ; SetIndex_J++)
                {
                    if (m_TempRoundData[TempIcon[SetIndex_J]] == 11)
                    {
                        m_TempBonusIcon.Add(TempIcon[SetIndex_J]);
                    }
                }

                // After reel 2, one icon gives 99.
                if (m_TempBonusIcon.Count == 1)
                {
                    if ((SetIndex_I == 0) && (ExpectNum_Temp == 0))
                    {
                        ExpectNum_Temp = 99;
                    }
                }
                else if (m_TempBonusIcon.Count == 2)
                {
                    // Two icons in total: 1 when both are on reel 2; after reel 3, 2 when both
                    // were on reel 2, 3 when both are on reel 3, and 4 when there is one on each.
                    if ((SetIndex_I == 0) && (ExpectNum_Temp == 0))
                    {
                        ExpectNum_Temp = 1;
                    }
                    else if ((SetIndex_I == 1) && (ExpectNum_Temp == 1))
                    {
                        ExpectNum_Temp = 2;
                    }
                    else if ((SetIndex_I == 1) && (ExpectNum_Temp == 0))
                    {
                        ExpectNum_Temp = 3;
                    }
                    else if ((SetIndex_I == 1) && (ExpectNum_Temp == 99))
                    {
                        ExpectNum_Temp = 4;
                    }
                }

            }

            // 99 survives only when reel 3 did not bring the total to exactly two, and it is then
            // reported as 0.
            if (ExpectNum_Temp == 99)
            {
                ExpectNum_Temp = 0;
            }

            // Positions are kept only when at least two icons were found; otherwise the list is
            // emptied and nothing is added.
            if (m_TempBonusIcon.Count >= 2)
            {
                m_BonusIconList.Add(m_TempBonusIcon);
            }
            else
            {
                m_TempBonusIcon.Clear();
            }

            m_SlotExpectState.Add(ExpectNum_Temp);
        }

        /// <summary> 檢查免費遊戲狀態 </summary>
        private void CheckExpect_FreeGame()
        {
            // Uses reels 1, 3 and 5 (SetFreeGamePos) and the running count of symbol 10. After
            // reel 1 the code is 99, 98 or 97 for one, two or three icons. After reel 3 it becomes
            // 96–94, 93–91 or 90–88 for one to three more, or 0 when reel 3 adds none. Example:
            // one icon on reel 1 and two on reel 3 give 99, then 95.
            ExpectNum_Temp = 0;

            for (SetIndex_I = 0 ; SetIndex_I < 3 ; SetIndex_I++) // 免費遊戲
            {
                List<int> TempIcon = new List<int>();
                TempIcon = SetFreeGamePos(SetIndex_I + 1);

                for (SetIndex_J = 0 ; SetIndex_J < TempIcon.Count ; SetIndex_J++)
                {
                    if (m_TempRoundData[TempIcon[SetIndex_J]] == 10)
                    {
                        m_TempBonusIcon.Add(TempIcon[SetIndex_J]);
                    }
                }
                if (SetIndex_I == 0)
                {
                    if (m_TempBonusIcon.Count == 1)
                    {
                        ExpectNum_Temp = 99;
                    }
                    else if (m_TempBonusIcon.Count == 2)
                    {
                        ExpectNum_Temp = 98;
                    }
                    else if (m_TempBonusIcon.Count == 3)
                    {
                        ExpectNum_Temp = 97;
                    }
                }
                else if (SetIndex_I == 1)
                {
                    if (ExpectNum_Temp == 99)
                    {
                        if (m_TempBonusIcon.Count == 2)
                        {
                            ExpectNum_Temp = 96;
                        }
                        else if (m_TempBonusIcon.Count == 3)
                        {
                            ExpectNum_Temp = 95;
                        }
                        else if (m_TempBonusIcon.Count == 4)
                        {
                            ExpectNum_Temp = 94;
                        }
                        else if (m_TempBonusIcon.Count == 1)
                        {
                            ExpectNum_Temp = 0;
                        }
                    }
                    else if (ExpectNum_Temp == 98)
                    {
                        if (m_TempBonusIcon.Count == 3)
                        {
                            ExpectNum_Temp = 93;
                        }
                        else if (m_TempBonusIcon.Count == 4)
                        {
                            ExpectNum_Temp = 92;
                        }
                        else if (m_TempBonusIcon.Count == 5)
                        {
                            ExpectNum_Temp = 91;
                        }
                        else if (m_TempBonusIcon.Count == 2)
                        {
                            ExpectNum_Temp = 0;
                        }
                    }
                    else if (ExpectNum_Temp == 97)
                    {
                        if (m_TempBonusIcon.Count == 4)
                        {
                            ExpectNum_Temp = 90;
                        }
                        else if (m_TempBonusIcon.Count == 5)
                        {
                            ExpectNum_Temp = 89;
                        }
                        else if (m_TempBonusIcon.Count == 6)
                        {
                            ExpectNum_Temp = 88;
                        }
                        else if (m_TempBonusIcon.Count == 3)
                        {
                            ExpectNum_Temp = 0;
                        }
                    }
                }
                else if (SetIndex_I == 2)
                {
                    // Each code's threshold is its total after reel 3 plus one, so the bonus is
                    // marked as started exactly when reel 5 shows at least one symbol 10; e.g. 95
                    // (three so far) needs four.
                    if (ExpectNum_Temp == 96) // 獲得免費遊戲
                    {
                        if (m_TempBonusIcon.Count >= 3)
                        {
                            m_BonusState.Add(true);
                        }
                        else
                        {
                            m_BonusState.Add(false);
                        }
                    }
                    else if (ExpectNum_Temp == 95) // 獲得免費遊戲
                    {
                        if (m_TempBonusIcon.Count >= 4)
                        {
                            m_BonusState.Add(true);
                        }
                        else
                        {
                            m_BonusState.Add(false);
                        }
                    }
                    else if (ExpectNum_Temp == 94) // 獲得免費遊戲
                    {
                        if (m_TempBonusIcon.Count >= 5)
                        {
                            m_BonusState.Add(true);
                        }
                        else
                        {
                            m_BonusState.Add(false);
                        }
                    }
                    else if (ExpectNum_Temp == 93) // 獲得免費遊戲
                    {
                        if (m_TempBonusIcon.Count >= 4)
                        {
                            m_BonusState.Add(true);
                        }
                        else
                        {
                            m_BonusState.Add(false);
                        }
                    }
                    else if (ExpectNum_Temp == 92) // 獲得免費遊戲
                    {
                        if (m_TempBonusIcon.Count >= 5)
                        {
                            m_BonusState.Add(true);
                        }
                        else
                        {
                            m_BonusState.Add(false);
                        }
                    }
                    else if (ExpectNum_Temp == 91) // 獲得免費遊戲
                    {
                        if (m_TempBonusIcon.Count >= 6)
                        {
                            m_BonusState.Add(true);
                        }
                        else
                        {
                            m_BonusState.Add(false);
                        }
                    }
                    else if (ExpectNum_Temp == 90) // 獲得免費遊戲
                    {
                        if (m_TempBonusIcon.Count >= 5)
                        {
                            m_BonusState.Add(true);
                        }
                        else
                        {
                            m_BonusState.Add(false);
                        }
                    }
                    else if (ExpectNum_Temp == 89) // 獲得免費遊戲
                    {
                        if (m_TempBonusIcon.Count >= 6)
                        {
                            m_BonusState.Add(true);
                        }
                        else
                        {
                            m_BonusState.Add(false);
                        }
                    }
                    else if (ExpectNum_Temp == 88) // 獲得免費遊戲
                    {
                        if (m_TempBonusIcon.Count >= 7)
                        {
                            m_BonusState.Add(true);
                        }
                        else
                        {
                            m_BonusState.Add(false);
                        }
                    }
                }
            }

            // Codes 88–96 already appended their m_BonusState entry above. Any other result is 0,
            // because reel 3 always resolves 97–99, and it gets false here, keeping one entry per
            // round.
            if ((ExpectNum_Temp >= 88) && (ExpectNum_Temp <= 96))
            {
                m_BonusIconList.Add(m_TempBonusIcon);
            }
            else
            {
                m_BonusState.Add(false);
                m_TempBonusIcon.Clear();
            }

            // Also appended exactly once per round.
            m_SlotExpectState.Add(ExpectNum_Temp);
        }

        /// <summary> 解析數據完成 </summary>
        private void EndAnalyzeData()
        {
            // Skipped when no callback is assigned; the results stay readable through the getters
            // either way.
            if (m_CallBack != null)
                m_CallBack();
        }

        /// <summary> 取得主機端玩家當下金額(Long) </summary>
        public int GetPlayerMoney_Server() { return PlayerMoney_Server; }

        /// <summary> 取得主機端玩家獲獎金額(Long) </summary>
        public int GetGameScore_Server() { return GameScore_Server; }

        /// <summary> 取得當次局數 </summary>
        public int GetGameCount() { return m_GameCount; }

        /// <summary> 取得該局圖示值 </summary>
        public List<int> GetThisRoundIconData(int _index) { return m_GameDate[_index - 1]; }

        /// <summary> 取得該局Bonus開啟狀態 </summary>
        public bool GetThisRoundBonusState(int _index) { return m_BonusState[_index - 1]; }

        /// <summary> 取得該局BigWild開啟狀態 </summary>
        public bool GetThisRoundBigWildState(int _index) { return m_BigWildState[_index - 1]; }

        /// <summary> 取得該局線數組數 </summary>
        public int GetThisRoundLineDataCount(int _index) { return m_LineList[_index - 1].Count; }

        /// <summary> 取得該局線數數據
        /// 索引值為線數組 </summary>
        public List<int> GetThisRoundLineData(int _index) { return m_LineList[_index - 1]; }

        /// <summary> 取得該局連線圖示值 </summary>
        public List<int> GetThisRoundWinIconList(int _index, int _LineNum) { return m_WinIconList[_index - 1][_LineNum]; }

        /// <summary> 取得該局連線圖示值(全部) </summary>
        public List<List<int>> GetThisRoundWinIconListALL(int _index) { return m_WinIconList[_index - 1]; }

        /// <summary> 取得該局指定線數的獲獎圖示 </summary>
        public int GetThisRoundWinIconNum(int _index, int _LineNum) { return m_GameDate[_index - 1][m_WinIconList[_index - 1][_LineNum][0]]; }

        /// <summary> 取得幸運轉輪獎勵值 </summary>
        public int GetLuckyWheelAward() { return LuckyWheelAward; }

        /// <summary>
        /// Values are single bytes (0–255) taken from the packet tail, and the list is empty for
        /// packets with more than one round.
        /// </summary>
        public List<int> GetChillyAward() { return m_ChillyAward; }

        /// <summary> 取得該局獲獎金額 </summary>
        public long GetThisRoundScoreMoney(int _index) { return m_LineScoreMoney[_index - 1]; }

        /// <summary> 獲得該局Bonus圖示值 </summary>
        public List<int> GetThisBonusIconData(int _index) { return m_BonusIconList[_index - 1]; }

        /// <summary> 獲得該局Bonus圖示的Count值 </summary>
        public int GetThisBonusIconDataCount(int _index) { return m_BonusIconList[_index - 1].Count; }

        /// <summary> 取得特殊遊戲狀態 </summary>
        public int GetThisRoundExpectState(int _index) { return m_SlotExpectState[_index - 1]; }

        /// <summary> 取得免費遊戲局數 </summary>
        public int GetFreeGameRoundCount() { return m_GameCount - 1; }

        /// <summary> 轉換成幸運轉輪所在的圖示位置 </summary>
        private List<int> SetLuckyWheelPos(int _SlotNum)
        {
            // Returns the grid indexes of one reel, rows 0–2: 1 gives reel 2 (1, 6, 11), and 2 and
            // 3 give reels 3 and 4. Any other number returns null.
            List<int> Temp = null;

            switch (_SlotNum)
            {
                case 1:
                    Temp = new List<int> { 1, 6, 11 };
                    break;
                case 2:
                    Temp = new List<int> { 2, 7, 12 };
                    break;
                case 3:
                    Temp = new List<int> { 3, 8, 13 };
                    break;
            }

            return Temp;
        }

        /// <summary> 轉換成免費遊戲所在的圖示位置 </summary>
        private List<int> SetFreeGamePos(int _SlotNum)
        {
            // Picks reels 1, 3 and 5 (columns 0, 2 and 4) for 1, 2 and 3; any other number returns
            // null.
            List<int> Temp = null;

            switch (_SlotNum)
            {
                case 1:
                    Temp = new List<int> { 0, 5, 10 };
                    break;
                case 2:
                    Temp = new List<int> { 2, 7, 12 };
                    break;
                case 3:
                    Temp = new List<int> { 4, 9, 14 };
                    break;
            }

            return Temp;
        }

        /// <summary>
        /// Pay table in which symbol code 0 pays most and 8 least, each scaled by betMoney for runs
        /// of 3, 4 or 5; any other symbol or run length returns 0. Example: betMoney 20 with five
        /// of symbol 0 gives 20 * 4000 = 80000.
        /// </summary>
        private long getLineMoney(int Value, int iCon)//依照個數 圖標
        {
            long LineScore = 0;

            switch (iCon)
            {
                // For every symbol, the 4- and 5-in-a-row amounts are 5 and 20 times the
                // 3-in-a-row amount.
                case 0:
                    if (Value == 3)
                    {
                        LineScore = betMoney * 200;
                    }
                    else if (Value == 4)
                    {
                        LineScore = betMoney * 1000;
                    }
                    else if (Value == 5)
                    {
                        LineScore = betMoney * 4000;
                    }
                    break;

                case 1:
                    if (Value == 3)
                    {
                        LineScore = betMoney * 150;
                    }
                    else if (Value == 4)
                    {
                        LineScore = betMoney * 750;
                    }
                    else if (Value == 5)
                    {
                        LineScore = betMoney * 3000;
                    }
                    break;

                case 2:
                    if (Value == 3)
                    {
                        LineScore = betMoney * 100;
                    }
                    else if (Value == 4)
                    {
                        LineScore = betMoney * 500;
                    }
                    else if (Value == 5)
                    {
                        LineScore = betMoney * 2000;
                    }
                    break;

                case 3:
                    if (Value == 3)
                    {
                        LineScore = betMoney * 80;
                    }
                    else if (Value == 4)
                    {
                        LineScore = betMoney * 400;
                    }
                    else if (Value == 5)
                    {
                        LineScore = betMoney * 1600;
                    }
                    break;

                case 4:
                    if (Value == 3)
                    {
                        LineScore = betMoney * 60;
                    }
                    else if (Value == 4)
                    {
                        LineScore = betMoney * 300;
                    }
                    else if (Value == 5)
                    {
                        LineScore = betMoney * 1200;
                    }
                    break;
                case 5:
                    if (Value == 3)
                    {
                        LineScore = betMoney * 40;
                    }
                    else if (Value == 4)
                    {
                        LineScore = betMoney * 200;
                    }
                    else if (Value == 5)
                    {
                        LineScore = betMoney * 800;
                    }
                    break;
                case 6:
                    if (Value == 3)
                    {
                        LineScore = betMoney * 30;
                    }
                    else if (Value == 4)
                    {
                        LineScore = betMoney * 150;
                    }
                    else if (Value == 5)
                    {
                        LineScore = betMoney * 600;
                    }
                    break;
                case 7:
                    if (Value == 3)
                    {
                        LineScore = betMoney * 20;
                    }
                    else if (Value == 4)
                    {
                        LineScore = betMoney * 100;
                    }
                    else if (Value == 5)
                    {
                        LineScore = betMoney * 400;
                    }
                    break;
                case 8:
                    if (Value == 3)
                    {
                        LineScore = betMoney * 10;
                    }
                    else if (Value == 4)
                    {
                        LineScore = betMoney * 50;
                    }
                    else if (Value == 5)
                    {
                        LineScore = betMoney * 200;
                    }
                    break;
            }

            return LineScore;
        }

        private List<int> setLine(int iLine)
        {


            List<int> Temp = null;

            switch (iLine)
            {
                case 1:
                    Temp = new List<int> { 5, 6, 7, 8, 9 };
                    break;
                case 2:
                    Temp = new List<int> { 0, 1, 2, 3, 4 };
                    break;
                case 3:
                    Temp = new List<int> { 10, 11, 12, 13, 14 };
                    break;
                case 4:
                    Temp = new List<int> { 0, 1, 7, 3, 4 };
                    break;
                case 5:
                    Temp = new List<int> { 10, 11, 7, 13, 14 };
                    break;
                case 6:
                    Temp = new List<int> { 0, 6, 12, 8, 4 };
                    break;
                case 7:
                    Temp = new List<int> { 10, 6, 2, 8, 14 };
                    break;
                case 8:
                    Temp = new List<int> { 5, 1, 2, 3, 9 };
                    break;
                case 9:
                    Temp = new List<int> { 5, 11, 12, 13, 9 };
                    break;
                case 10:
                    Temp = new List<int> { 5, 6, 2, 8, 4 };
                    break;
                case 11:
                    Temp = new List<int> { 5, 6, 12, 8, 14 };
                    break;
                case 12:
                    Temp = new List<int> { 0, 1, 7, 3, 9 };
                    break;
                case 13:
                    Temp = new List<int> { 10, 11, 7, 13, 9 };
                    break;
                case 14:
                    Temp = new List<int> { 0, 1, 2, 13, 14 };
                    break;
                case 15:
                    Temp = new List<int> { 10, 11, 12, 3, 4 };
                    break;
                case 16:
                    Temp = new List<int> { 5, 6, 2, 13, 4 };
                    break;
                case 17:
                    Temp = new List<int> { 5, 6, 12, 3, 14 };
                    break;
                case 18:
                    Temp = new List<int> { 0, 1, 2, 8, 9 };
                    break;
                case 19:
                    Temp = new List<int> { 10, 11, 12, 8, 9 };
                    break;
                case 20:
                    Temp = new List<int> { 0, 11, 7, 13, 4 };
                    break;
            }

            return Temp;
        }
    }
}

/*
 * Decodes one server result packet for a 3x3 slot game and scores it on the client.
 * ReceiveAllGameData reads two player balances and the server score, then unpacks the base board
 * and any extra boards from 4-bit cells into OneGame.Round objects. Each board goes through
 * StartAnalyzeSlotGame and CheckSlotGame, which walk the fifteen paylines in LineData, mark
 * winning cells and lines, and add line payouts from GetLineMoney and GetIconMulti into
 * RoundScore. Round scores are summed into iTotalMoney, EndAnalyzeData fires m_CallBack, and the
 * getters then expose each round by a 1-based round number.
 */
using System.Collections.Generic;
using UnityEngine;
using UniRx;

namespace Wellevel
{
    public class GameData : MonoBehaviour
    {
        /// <summary>
        /// Values 0 to 11 are consecutive and 空 is 14. CheckSlotGame relies on this order, treating
        /// anything below 閃電嘎嘎X1 as a plain icon and 閃電嘎嘎X1 through 閃電嘎嘎X8 as one range, so
        /// inserting or reordering members changes scoring.
        /// </summary>
        public enum Icon : byte
        {
            黃金嘎嘎 = 0,
            憤怒嘎嘎,
            歡樂嘎嘎,
            害羞嘎嘎,
            冷酷嘎嘎,
            愛睏嘎嘎,
            閃電嘎嘎X1,
            閃電嘎嘎X2,
            閃電嘎嘎X3,
            閃電嘎嘎X5,
            閃電嘎嘎X8,
            貓頭鷹,
            空 = 14
        }

        public delegate void m_delegate();
        /// <summary>
        /// EndAnalyzeData invokes this once every board of a received game has been scored, so the
        /// getters are ready to read when it runs.
        /// </summary>
        public m_delegate m_CallBack;

        #region ==== Setter Getter ====
        public long GetPlayerMoney_Gold_Server()
        {
            return PlayerMoney_Gold_Server;
        }
        public long GetPlayerMoney_Silver_Server()
        {
            return PlayerMoney_Silver_Server;
        }
        public long GetGameScore_Server()
        {
            return GameScore_Server;
        }
        /// <summary>
        /// Returns the client-side sum of all round scores computed in ReceiveAllGameData, not a
        /// value read from the packet.
        /// </summary>
        public int GetGameScore_Client()
        {
            return iTotalMoney;
        }

        /// <summary>
        /// Counts the base board plus each extra board, which is m_FGRoundCount + 1. This and the
        /// round getters below need ReceiveAllGameData to have run first, since m_GameData is built
        /// there.
        /// </summary>
        public int GetRoundCount()
        {
            return m_GameData.AllRound.Count;
        }
        /// <summary>
        /// Round numbers are 1-based: round 1 is the base board and round n is the (n-1)th extra
        /// board, so valid values run from 1 to GetRoundCount(). The array returned is the round's
        /// own array, not a copy.
        /// </summary>
        public int[] GetRoundData(int _round)
        {
            return m_GameData.AllRound[_round - 1].RoundGrids;
        }
        public bool[] GetRoundWinData(int _round)
        {
            return m_GameData.AllRound[_round - 1].GridWin;
        }
        public List<int> GetRoundWinLines(int _round)
        {
            return m_GameData.AllRound[_round - 1].WinLines;
        }
        public bool GetRoundHasFG(int _round)
        {
            return m_GameData.AllRound[_round - 1].HasFreeGame;
        }
        public int GetRoundScore(int _round)
        {
            return m_GameData.AllRound[_round - 1].RoundScore;
        }
        #endregion

        #region ==== 獎獎~! ====
        /// <summary>
        /// Gives the factor a cell contributes to a line multiplier. The lightning icons give 1, 2,
        /// 3, 5 or 8, and every other value falls through to 1, so plain icons leave the product
        /// unchanged.
        /// </summary>
        int GetIconMulti(int _IconIndex)
        {
            int multi = 1;
            switch(_IconIndex)
            {
                case (int)Icon.閃電嘎嘎X1:
                    multi = 1;
                    break;
                case (int)Icon.閃電嘎嘎X2:
                    multi = 2;
                    break;
                case (int)Icon.閃電嘎嘎X3:
                    multi = 3;
                    break;
                case (int)Icon.閃電嘎嘎X5:
                    multi = 5;
                    break;
                case (int)Icon.閃電嘎嘎X8:
                    multi = 8;
                    break;
            }

            return multi;
        }

        /// <summary>
        /// Pays a three-cell line as betMoney times a fixed factor for the scoring icon. All
        /// lightning icons share factor 1000, and any value without a case, such as 貓頭鷹 or 空, pays
        /// 0. Example: betMoney 50 with 歡樂嘎嘎 gives 50 * 200 = 10000 before the line multiplier.
        /// </summary>
        int GetLineMoney(int IconIndex)
        {
            int money = 0;

            switch(IconIndex)
            {
                case (int)Icon.黃金嘎嘎:
                    money = betMoney * 800;
                    break;
                case (int)Icon.憤怒嘎嘎:
                    money = betMoney * 400;
                    break;
                case (int)Icon.歡樂嘎嘎:
                    money = betMoney * 200;
                    break;
                case (int)Icon.害羞嘎嘎:
                    money = betMoney * 100;
                    break;
                case (int)Icon.冷酷嘎嘎:
                    money = betMoney * 50;
                    break;
                case (int)Icon.愛睏嘎嘎:
                    money = betMoney * 20;
                    break;
                case (int)Icon.閃電嘎嘎X1:
                    money = betMoney * 1000;
                    break;
                case (int)Icon.閃電嘎嘎X2:
                    money = betMoney * 1000;
                    break;
                case (int)Icon.閃電嘎嘎X3:
                    money = betMoney * 1000;
                    break;
                case (int)Icon.閃電嘎嘎X5:
                    money = betMoney * 1000;
                    break;
                case (int)Icon.閃電嘎嘎X8:
                    money = betMoney * 1000;
                    break;
            }

            return money;
        }
        #endregion

        /// <summary>
        /// Holds every board of one received game in AllRound, in order: index 0 is the base board
        /// and later entries are the extra boards.
        /// </summary>
        public class OneGame
        {
            public int FGRoundCount;
            public List<Round> AllRound;
            public int AllRoundScore;

            public class Round
            {
                /// <summary>
                /// Cell values are Icon numbers read from 4-bit fields, so they range from 0 to 15.
                /// The logs print index column*3 + row, so each run of three consecutive indices is
                /// one printed column.
                /// </summary>
                public int[] RoundGrids = new int[9];
                /// <summary>
                /// CheckSlotGame sets a cell to true when it lies on any winning line. A new Round
                /// starts with every cell false.
                /// </summary>
                public bool[] GridWin = new bool[9];
                /// <summary>
                /// Indexes into LineData of the winning lines, added in ascending order.
                /// </summary>
                public List<int> WinLines = new List<int>();
                public bool HasFreeGame;
                /// <summary>
                /// Built up with += over the winning lines, so the total is right only when a new
                /// Round is scored once.
                /// </summary>
                public int RoundScore;
            }

            /// <summary>
            /// ReceiveAllGameData calls this on the previous game before it builds the next one.
            /// </summary>
            public void Release()
            {
                AllRound.Clear();
                AllRound = null;
            }
        }

        #region ==== Value ====
        public long PlayerMoney_Gold_Server;
        public long PlayerMoney_Silver_Server;
        public long GameScore_Server;
        OneGame m_GameData;
        /// <summary>
        /// Every payout from GetLineMoney is a multiple of this value.
        /// </summary>
        public int betMoney;
        public int iTotalMoney;
        int m_FGRoundCount;
        int DataIndex;
        /// <summary>
        /// Each line lists three grid indices. Its first cell comes from 0-2, its second from 3-5
        /// and its third from 6-8, so a line crosses one cell of each group. Cells are checked in
        /// that order, and the first cell decides the scoring icon.
        /// </summary>
        int[,] LineData = new int[15, 3]
        {
            { 1, 4, 7 },    { 0, 3, 6 },    { 2, 5, 8 },    { 0, 4, 8 },    { 2, 4, 6 },
            { 0, 3, 7 },    { 1, 3, 6 },    { 2, 5, 7 },    { 1, 5, 8 },    { 1, 4, 6 },
            { 1, 4, 8 },    { 0, 4, 7 },    { 2, 4, 7 },    { 0, 4, 6 },    { 2, 4, 8 }
        };
        List<int> WinIconPos = new List<int>();     //中獎的圖
        List<int> WildIconPos = new List<int>();    //轉換的圖
        /// <summary>
        /// These counters are fields shared across methods. The outer loop in ReceiveAllGameData
        /// uses index_i while CheckSlotGame uses index_x and index_y. Reusing index_i inside
        /// CheckSlotGame would corrupt the outer loop.
        /// </summary>
        int index_i, index_k, index_x, index_y;     //for用
        public int AnalyzeRoundCount;    //連線分析局數
        int StartIcon;      //連線第一顆
        int OwlCount;       //貓頭鷹數量
        int InsteadIcon;    //代替物
        /// <summary>
        /// Reset to 1 before each line, then multiplied by each matched cell's factor.
        /// </summary>
        int ScoreMulti = 1;     //獎勵倍率
        public int m_FreeGame; //FG獎勵時間 用來監聽~~!
        
        #endregion

        #region ==== 分析資料 ====
        /// <summary>
        /// Byte 0 is skipped. The gold balance, silver balance and server score are 8-byte longs at
        /// offsets 1, 9 and 17. A 2-byte length at offset 25 is only logged. Boards start at offset
        /// 27 and take 5 bytes each.
        /// </summary>
        public void ReceiveAllGameData(byte[] _AllData, long _TotalBetMobey)
        {
            // Integer division truncates, so a total bet of 5050 gives betMoney 50.
            betMoney = (int)(_TotalBetMobey / 100);
            iTotalMoney = 0;
            DataIndex = 1;

            //玩家的星幣 / 銀幣
            PlayerMoney_Gold_Server = A.NetUtil.ReadLong(_AllData, DataIndex);
            Debug.Log("Server 玩家的星幣: " + PlayerMoney_Gold_Server);
            DataIndex += 8;
            PlayerMoney_Silver_Server = A.NetUtil.ReadLong(_AllData, DataIndex);
            Debug.Log("Server 玩家的銀幣: " + PlayerMoney_Silver_Server);
            DataIndex += 8;

            //這次遊戲得分
            GameScore_Server = A.NetUtil.ReadLong(_AllData, DataIndex);
            Debug.Log("Server 這次獲得分數: " + GameScore_Server);
            DataIndex += 8;

            if (m_GameData != null)
            {
                m_GameData.Release();
                m_GameData = null;
            }

            m_GameData = new OneGame();
            m_GameData.AllRound = new List<OneGame.Round>();

            //游戲資訊長度
            int GameInfoLen = A.NetUtil.ReadUShort(_AllData, DataIndex);
            DataIndex += 2;
                        
            Debug.Log("遊戲資訊長度: " + GameInfoLen);

            OneGame.Round Round = new OneGame.Round();

            for (index_k = 0; index_k < 4; index_k++)
            {
                // Each byte holds two cells, low nibble first. For example, byte 0x3A yields cell
                // 10 and then cell 3.
                Round.RoundGrids[index_k * 2] = _AllData[DataIndex] & 15;             //extract digit 0
                Round.RoundGrids[index_k * 2 + 1] = (_AllData[DataIndex] & 240) >> 4; //extract digit 1

                DataIndex++;
            }
            
            // The fifth byte carries cell 8 in its low nibble and the number of extra boards in
            // its high nibble, so at most 15 extra boards follow.
            Round.RoundGrids[8] = _AllData[DataIndex] & 15;                //extract digit 0
            m_FGRoundCount = (_AllData[DataIndex] & 240) >> 4;  //extract digit 1
            Debug.Log("這次FG的局數: " + m_FGRoundCount);
            DataIndex++;

            m_GameData.AllRound.Add(Round);

            //加FG的幾盤資料
            if (m_FGRoundCount > 0)
            {
                for (index_i = 0; index_i < m_FGRoundCount; index_i++)
                {
                    // Extra boards use the same 5-byte packing, but the high nibble of their fifth
                    // byte is not read.
                    Round = new OneGame.Round();

                    for(index_k = 0; index_k < 4; index_k ++)
                    {
                        Round.RoundGrids[index_k * 2] = _AllData[DataIndex] & 15;                //extract digit 0
                        Round.RoundGrids[index_k * 2 + 1] = (_AllData[DataIndex] & 240) >> 4;    //extract digit 1

                        DataIndex++;
                    }

                    Round.RoundGrids[8] = _AllData[DataIndex] & 15;                //extract digit 0
                    DataIndex++;

                    m_GameData.AllRound.Add(Round);
                }
            }

            // Scores boards in list order. The bound m_FGRoundCount + 1 equals AllRound.Count
            // because the base board was added first.
            for(index_i = 0; index_i < m_FGRoundCount+1; index_i ++)
            {
                StartAnalyzeSlotGame(m_GameData.AllRound[index_i]);
                iTotalMoney += m_GameData.AllRound[index_i].RoundScore;
            }

            // Runs after every board is scored, so the callback sees the final iTotalMoney.
            EndAnalyzeData();
        }

        /// <summary>
        /// Resets AnalyzeRoundCount to 1 before each board is scored.
        /// </summary>
        void StartAnalyzeSlotGame(OneGame.Round _thisRound)
        {
            AnalyzeRoundCount = 1;      //連線分析局數
            CheckSlotGame(_thisRound);
        }

        /// <summary>
        /// Logs every stored board three rows at a time, then invokes m_CallBack if one is
        /// assigned.
        /// </summary>
        void EndAnalyzeData()
        {
            Debug.Log("------------------------------------------------盤面---------------------------------------------------------------");

            string _rrrrrr = string.Empty;
            for (int x = 0; x < m_GameData.AllRound.Count; x++)
            {
                Debug.Log("第 " + x + " 盤的盤面~~!!!-------------");

                for (int y = 0; y < 3; y++)
                {
                    _rrrrrr = string.Empty;
                    for (int z = 0; z < 3; z++)
                    {
                        // Index z*3 + y picks row y from each of the three index groups, so each
                        // logged line is one row.
                        _rrrrrr += m_GameData.AllRound[x].RoundGrids[(z * 3) + y] + ", ";
                    }
                    Debug.Log(_rrrrrr);
                }
            }
            Debug.Log("----------------------------------------------------------------------------------------------------------------------");

            Debug.Log("Analyze Over!");

            if (m_CallBack != null)
                m_CallBack();
        }

        /// <summary>
        /// Scores one board. It counts 貓頭鷹 to set HasFreeGame, then tests each payline from its
        /// first cell. A line wins only when all three cells match, and it pays GetLineMoney of the
        /// scoring icon times the product of the cells' GetIconMulti factors. temp_line collects
        /// (line, payout) pairs for the summary log only.
        /// </summary>
        void CheckSlotGame(OneGame.Round _thisRound)
        {
            Debug.Log("------------------------------------------------這次盤面---------------------------------------------------------------");

            string _Result = string.Empty;
            for (int x = 0; x < 3; x++)
            {
                _Result = string.Empty;
                for (int y = 0; y < 3; y++)
                {
                    _Result += _thisRound.RoundGrids[(y * 3) + x] + ", ";
                }
                Debug.Log(_Result);
            }
            Debug.Log("----------------------------------------------------------------------------------------------------------------------");

            StartIcon = (int)Icon.空;
            OwlCount = 0;
            InsteadIcon = (int)Icon.空;
            WinIconPos.Clear();
            WildIconPos.Clear();
            ScoreMulti = 1;

            List<int> temp_line = new List<int>();

            //計算貓頭鷹
            for (index_x = 0; index_x < 9; index_x++)
            {
                // Owls are counted anywhere on the board, not along lines. Three or more set
                // HasFreeGame, which leaves m_FGRoundCount unchanged.
                if (_thisRound.RoundGrids[index_x] == (int)Icon.貓頭鷹)
                    OwlCount++;
            }

            //送FG
            if (OwlCount >= 3)
                _thisRound.HasFreeGame = true;
            
            //取得這盤中獎連線
            for (index_x = 0;index_x < LineData.GetLength(0); index_x++)
            {
                //每一次換line都刷新資料
                WinIconPos.Clear();
                WildIconPos.Clear();
                InsteadIcon = (int)Icon.空;
                ScoreMulti = 1;

                // The first cell picks the branch: a plain icon, a lightning icon, or 貓頭鷹, which
                // skips the line. Any other first value above 閃電嘎嘎X8, such as 空, fits neither
                // branch, so the line scores nothing.
                StartIcon = _thisRound.RoundGrids[LineData[index_x, 0]];

                //打到貓頭鷹直接換下一線
                if (StartIcon == (int)Icon.貓頭鷹)
                    continue;
                
                // With a plain start, each later cell must be the same icon or any lightning icon.
                // Example: 歡樂嘎嘎, 閃電嘎嘎X3, 歡樂嘎嘎 gives ScoreMulti 1*3*1 = 3 and pays betMoney * 200 *
                // 3.
                if (StartIcon < (int)Icon.閃電嘎嘎X1)
                {
                    for (index_y = 0; index_y < 3; index_y++)
                    {
                        //空位直接斷掉換一線
                        if (_thisRound.RoundGrids[LineData[index_x, index_y]] == (int)Icon.空)
                            break;

                        if (_thisRound.RoundGrids[LineData[index_x, index_y]] == StartIcon || 
                            (_thisRound.RoundGrids[LineData[index_x, index_y]] >= (int)Icon.閃電嘎嘎X1 && _thisRound.RoundGrids[LineData[index_x, index_y]] <= (int)Icon.閃電嘎嘎X8))
                        {
                            WinIconPos.Add(LineData[index_x, index_y]);
                            ScoreMulti *= GetIconMulti(_thisRound.RoundGrids[LineData[index_x, index_y]]);
                        }
                        else
                            break;
                    }

                    //是否是三連線
                    if (WinIconPos.Count == 3)
                    {
                        //列出中獎的圖案位置
                        for (index_y = 0; index_y < WinIconPos.Count; index_y++)
                        {
                            // GridWin is only ever set to true, so a cell shared by several
                            // winning lines stays marked.
                            _thisRound.GridWin[WinIconPos[index_y]] = true;
                        }

                        _thisRound.WinLines.Add(index_x);

                        temp_line.Add(index_x);
                        temp_line.Add(GetLineMoney(StartIcon) * ScoreMulti);

                        _thisRound.RoundScore += GetLineMoney(StartIcon) * ScoreMulti;
                    }
                }
                else if (StartIcon >= (int)Icon.閃電嘎嘎X1 && StartIcon <= (int)Icon.閃電嘎嘎X8)
                {
                    // With a lightning start, leading lightning cells are collected and multiplied
                    // in. The first plain cell becomes InsteadIcon, and every later cell must
                    // match it or be lightning. A 貓頭鷹 ends the line in either case.
                    for (index_y = 0; index_y < 3; index_y++)
                    {
                        //空位直接斷掉換一線
                        if (_thisRound.RoundGrids[LineData[index_x, index_y]] == (int)Icon.空)
                            break;

                        if (InsteadIcon == (int)Icon.空)
                        {
                            //此位置為閃電
                            if (_thisRound.RoundGrids[LineData[index_x, index_y]] >= (int)Icon.閃電嘎嘎X1 &&
                                _thisRound.RoundGrids[LineData[index_x, index_y]] <= (int)Icon.閃電嘎嘎X8)
                            {
                                WinIconPos.Add(LineData[index_x, index_y]);
                                // Records only the leading lightning cells that appear before
                                // InsteadIcon is chosen.
                                WildIconPos.Add(LineData[index_x, index_y]);
                                ScoreMulti *= GetIconMulti(_thisRound.RoundGrids[LineData[index_x, index_y]]);
                                // continue leaves InsteadIcon at 空, so the next cell is tested
                                // against the lightning range again.
                                continue;
                            }
                            else if(_thisRound.RoundGrids[LineData[index_x, index_y]] == (int)Icon.貓頭鷹)
                            {
                                break;
                            }

                            InsteadIcon = _thisRound.RoundGrids[LineData[index_x, index_y]];
                            WinIconPos.Add(LineData[index_x, index_y]);
                            // GetIconMulti returns 1 for a plain icon, so this step leaves
                            // ScoreMulti unchanged.
                            ScoreMulti *= GetIconMulti(_thisRound.RoundGrids[LineData[index_x, index_y]]);
                        }
                        else
                        {
                            if (_thisRound.RoundGrids[LineData[index_x, index_y]] == InsteadIcon ||
                                (_thisRound.RoundGrids[LineData[index_x, index_y]] >= (int)Icon.閃電嘎嘎X1 && _thisRound.RoundGrids[LineData[index_x, index_y]] <= (int)Icon.閃電嘎嘎X8))
                            {
                                WinIconPos.Add(LineData[index_x, index_y]);
                                ScoreMulti *= GetIconMulti(_thisRound.RoundGrids[LineData[index_x, index_y]]);
                            }
                            else
                                break;
                        }
                    }

                    //是否是三連線
                    if (WinIconPos.Count == 3)
                    {
                        //列出中獎的圖案位置
                        for (index_y = 0; index_y < WinIconPos.Count; index_y++)
                        {
                            _thisRound.GridWin[WinIconPos[index_y]] = true;
                        }

                        _thisRound.WinLines.Add(index_x);

                        // An all-lightning line pays on StartIcon at factor 1000, so 閃電嘎嘎X2,
                        // 閃電嘎嘎X3, 閃電嘎嘎X1 pays betMoney * 1000 * 6. Any other winning line pays on
                        // InsteadIcon, so 閃電嘎嘎X2, 冷酷嘎嘎, 冷酷嘎嘎 pays betMoney * 50 * 2.
                        if (InsteadIcon == (int)Icon.空)
                        {
                            temp_line.Add(index_x);
                            temp_line.Add(GetLineMoney(StartIcon) * ScoreMulti);
                            _thisRound.RoundScore += GetLineMoney(StartIcon) * ScoreMulti;
                        }
                        else
                        {
                            temp_line.Add(index_x);
                            temp_line.Add(GetLineMoney(InsteadIcon) * ScoreMulti);
                            _thisRound.RoundScore += GetLineMoney(InsteadIcon) * ScoreMulti;
                        }
                    }
                }
            }

            Debug.Log("-------------------這盤的連線資料----------------------------");
            int _temp = 0;
            string _tempSS = string.Empty;
            // temp_line alternates line index and payout, so stepping by two logs the indices and
            // sums the payouts. The sum equals the amount this call added to RoundScore.
            for (index_x = 0; index_x < temp_line.Count; index_x += 2)
            {
                _tempSS += temp_line[index_x] + ", ";
                _temp += temp_line[index_x + 1];
            }
            Debug.Log("這盤連線資訊: " + _tempSS);
            Debug.Log("這盤總得分: " + _temp);
            Debug.Log("----------------------------------------------------------------------");
        }
        #endregion
    }
}

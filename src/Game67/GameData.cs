/*
 * Turns one server result packet into per-round reel stops and scores, then notifies its owner
 * through m_CallBack. ReceiveAllGameData reads the balances, the server's win and a list of icon
 * bytes. It then runs StartTransDataToCheck and CheckSlotGame in a recursive chain. Each link
 * takes six icon values, keeps the three reel pairs in m_GameRoundData, scores the center line
 * into m_GameRoundScore and adds to iTotalMoney. The chain decides whether another respin round
 * follows and ends with EndAnalyzeData. All parsing cursors are instance fields, so one analysis
 * must finish before the next packet is parsed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game67
{
    public class GameData : MonoBehaviour
    {
        #region Member Variables
        /// <summary>
        /// Any center-line icon from 8 to 12 makes the round a multiplier round, which pays
        /// directly and skips the line and mix checks.
        /// </summary>
        private const int DIRECT_SCORE_ICON_MIN = 8;// 倍數Icon最小值
        private const int DIRECT_SCORE_ICON_MAX = 12;// 倍數Icon最大值
        private const int WILD_ICON = 13;// Wild Icon
        /// <summary>
        /// The bar range 1-4 and the seven range 4-7 overlap at icon 4, so icon 4 can complete
        /// either mix; the seven mix is tested first.
        /// </summary>
        private const int MIX_BAR_ICON_MIN = 1;
        private const int MIX_BAR_ICON_MAX = 4;
        private const int MIX_SEVEN_ICON_MIN = 4;
        private const int MIX_SEVEN_ICON_MAX = 7;
        /// <summary>
        /// These two values are keys passed to GetScore for mix wins, not reel icons. They share
        /// the values 10 and 11 with multiplier icons without clashing, because GetScore only runs
        /// when no multiplier icon is on the line.
        /// </summary>
        private const int MIX_BAR_SCORE = 10;
        private const int MIX_SEVEN_SCORE = 11;

        public delegate void m_delegate();

        public m_delegate m_CallBack;
        public long PlayerMoney_Server_Normal;// 玩家一般場總金額
        public long PlayerMoney_Server_Silver;// 玩家銀產室總金額
        public long GameScore_Server;// 遊戲的獎金
        public int betMoney;// 玩家押注金額
        public int iTotalMoney;// 玩家總獎金
        private bool m_isNextDay = false;// 是否為第二筆遊戲資料，假如第一筆結束大於兩輪結果，則必須繼續讀取第二個遊戲結果
        private ByteArray m_NextDayData;// 剩下給第二筆Round Data的Byte

        // 解封包中資料
        private int DataIndex = 0;// 整個資料的index
        private int GameDataLength = 0;// 遊戲結果局數
        private int index_i = 0;// 通用index
        private int index_x = 0;// 通用index

        /// <summary>
        /// One entry per analyzed round: three int[2] pairs in reel order, where [0] is the stop
        /// offset and [1] is the icon value.
        /// </summary>
        public List<List<int[]>> m_GameRoundData = new List<List<int[]>>();// 每一輪的結果
        public List<int> m_GameRoundScore = new List<int>();// 每一輪拉霸遊戲分數總和
        public List<int> IconData = new List<int>();// 結果停輪
        /// <summary>
        /// Read cursor into IconData; each analyzed round moves it forward by six values.
        /// </summary>
        private int CheckDataIndex = 0;// 當前Base Num
        private int iRoundScore = 0;// 當前Round總分

        /// <summary>
        /// Reused center-line buffer, one slot per reel; a 0 in a slot means that reel has no icon
        /// on the line.
        /// </summary>
        private int[] _tempData = new int[3];// 檢查中心線

        private bool hasWild = false;
        private bool hasDirectScore = false;
        private int ScoreTimes = 1;

        private List<int> WinIcons_same = new List<int>();// 連線Icon
        private List<int> WinIcons_mix7 = new List<int>();// MIX7 Icon
        private List<int> WinIcons_mixbar = new List<int>();// MIXBar Icon
        #endregion

        #region Game Logic
        /// <summary>
        /// 取得遊戲初始資料
        /// </summary>
        public void ReceiveAllGameData(byte[] _AllData, long _TotalBetMobey)
        {
            m_GameRoundData.Clear();
            m_GameRoundScore.Clear();
            // Integer division, so a total bet of 550 gives betMoney 5; every payout below is a
            // multiple of this value.
            betMoney = (int)(_TotalBetMobey / 100);// 總押注/扣掉押注線
            // The reads that follow take 8 + 8 + 8 bytes for the three longs and 2 bytes for the
            // icon count, so the icon bytes start at offset 27.
            DataIndex = 1;// 伺服器送過來的資料會連Protocol一起，但是解析並不需要，因此剃掉第一位
            PlayerMoney_Server_Normal = A.NetUtil.ReadLong(_AllData, DataIndex);// 玩家一般場金額
            DataIndex += 8;
            PlayerMoney_Server_Silver = A.NetUtil.ReadLong(_AllData, DataIndex);// 玩家銀產室金額
            DataIndex += 8;
            GameScore_Server = A.NetUtil.ReadLong(_AllData, DataIndex);// 伺服器端給的這次的遊戲Score
            DataIndex += 8;
            GameDataLength = A.NetUtil.ReadUShort(_AllData, DataIndex);// 遊戲數量
            DataIndex += 2;
            IconData.Clear();
            // Each byte becomes one value; a round uses six of them, read as offset and icon for
            // each of three reels.
            for (index_i = 0; index_i < GameDataLength; index_i++)
            {
                IconData.Add((int)_AllData[DataIndex + index_i]);
            }
            DataIndex += GameDataLength;// 遊戲的Icon總長度
            m_isNextDay = false;
            m_NextDayData = null;
            // Next Day
            if (DataIndex != _AllData.Length)
            {
                m_isNextDay = true;
                A.NetUtil.ReadUShort(_AllData, DataIndex);
                m_NextDayData = new ByteArray(_AllData);
                m_NextDayData.position = DataIndex;
            }

            // Analysis runs synchronously here, so by the time this returns the callback has
            // already fired.
            StartAnalyzeSlotData();
        }

        /// <summary>
        /// 開始解析拉霸回合Data
        /// </summary>
        private void StartAnalyzeSlotData()
        {
            // The total and the cursor are reset here, so rounds from an earlier packet never add
            // into this result.
            iTotalMoney = 0;
            CheckDataIndex = 0;
            StartTransDataToCheck(false);
        }

        /// <summary>
        /// 解析完畢
        /// </summary>
        private void EndAnalyzeData()
        {
            // Reached exactly once per packet, after the last round has been scored and appended.
            if (m_CallBack != null)
            {
                m_CallBack();
            }
        }

        /// <summary>
        /// 轉換資料，轉換為{x1, i1, x2, i2, x3, i3}
        /// </summary>
        private void StartTransDataToCheck(bool _isRespin)
        {
            // Takes the next six IconData values as three (offset, icon) pairs; IconData must
            // still hold six values past CheckDataIndex, or the list indexer throws.
            List<int[]> _tempList = new List<int[]>();
            for (index_i = 0; index_i < 3; index_i++)
            {
                int[] _tempData = new int[2];
                _tempData[0] = IconData[CheckDataIndex];
                _tempData[1] = IconData[CheckDataIndex + 1];
                CheckDataIndex += 2;
                _tempList.Add(_tempData);
            }
            m_GameRoundData.Add(_tempList);// 加入每一輪結果

            for (index_i = 0; index_i < _tempData.Length; index_i += 2)
            {
                _tempData[index_i] = -1;
            }

            // 中心線
            for (index_i = 0; index_i < _tempList.Count; index_i++)
            {
                if (_tempList[index_i][0] == 0)
                    _tempData[index_i] = _tempList[index_i][1];
                else
                    _tempData[index_i] = 0;
            }
            CheckSlotGame(_tempData, _isRespin);
        }

        /// <summary>
        /// 判斷某一輪拉霸分數
        /// </summary>
        private void CheckSlotGame(int[] _data, bool _isRespined)
        {
            // The per-round flags and multiplier are reset here, because the fields are reused by
            // every link of the chain.
            hasWild = false;
            hasDirectScore = false;
            ScoreTimes = 1;
            iRoundScore = 0;
            for (index_i = 0; index_i < _data.Length; index_i++)
            {
                // The multipliers of all multiplier icons on the line are multiplied together;
                // icons 9 and 10 together give 2 * 4 = 8.
                if (_data[index_i] >= DIRECT_SCORE_ICON_MIN && _data[index_i] <= DIRECT_SCORE_ICON_MAX)
                {
                    hasDirectScore = true;
                    ScoreTimes *= GetScoreTimes(_data[index_i]);
                }
                else if (_data[index_i] == WILD_ICON)
                {
                    hasWild = true;
                }
            }
            // Example: betMoney 5 with ScoreTimes 8 gives 5 * 100 * 8 = 4000; a lone icon 8 pays
            // 100 times betMoney.
            if (hasDirectScore)
                iRoundScore = betMoney * 100 * ScoreTimes;
            else
            {
                WinIcons_same.Clear();
                WinIcons_mix7.Clear();
                WinIcons_mixbar.Clear();
                for (index_x = 0; index_x < _data.Length; index_x++)
                {
                    // Empty positions (0) are skipped, so a reel off the line can never complete
                    // any combination.
                    if (_data[index_x] > 0)
                    {
                        // Same
                        if (_data[0] == WILD_ICON && _data[1] != WILD_ICON)
                        {
                            if (_data[index_x] == _data[1] || _data[index_x] == WILD_ICON)
                                WinIcons_same.Add(_data[index_x]);
                        }
                        else if (_data[0] == WILD_ICON && _data[1] == WILD_ICON)
                        {
                            if (_data[index_x] == _data[2] || _data[index_x] == WILD_ICON)
                                WinIcons_same.Add(_data[index_x]);
                        }
                        else
                        {
                            if (_data[index_x] == _data[0] || _data[index_x] == WILD_ICON)
                                WinIcons_same.Add(_data[index_x]);
                        }

                        // BarMix
                        if ((_data[index_x] >= MIX_BAR_ICON_MIN && _data[index_x] <= MIX_BAR_ICON_MAX) ||
                            _data[index_x] == WILD_ICON)
                        {
                            WinIcons_mixbar.Add(_data[index_x]);
                        }

                        // Mix7
                        if ((_data[index_x] <= MIX_SEVEN_ICON_MAX && _data[index_x] >= MIX_SEVEN_ICON_MIN) ||
                            _data[index_x] == WILD_ICON)
                        {
                            WinIcons_mix7.Add(_data[index_x]);
                        }
                    }
                }

                // All three positions match. The paying icon is the first non-wild one; if all
                // three are wild, GetScore(13) pays 20000 times betMoney.
                if (WinIcons_same.Count == 3)
                {
                    // Same
                    if (WinIcons_same[0] == WILD_ICON)
                    {
                        if (WinIcons_same[1] != WILD_ICON)
                            iRoundScore += GetScore(WinIcons_same[1]);
                        else if (WinIcons_same[1] == WILD_ICON)
                            iRoundScore += GetScore(WinIcons_same[2]);
                    }
                    else
                    {
                        iRoundScore += GetScore(WinIcons_same[0]);
                    }
                }
                else
                {
                    // Mix
                    if (WinIcons_mix7.Count == 3)
                        iRoundScore += GetScore(MIX_SEVEN_SCORE);
                    else if (WinIcons_mixbar.Count == 3)
                        iRoundScore += GetScore(MIX_BAR_SCORE);
                }
            }
            iTotalMoney += iRoundScore;
            m_GameRoundScore.Add(iRoundScore);

            // A base round chains into a respin only if it showed a wild. A respin chains into
            // another only while it keeps scoring. Each further link consumes the next six icon
            // values.
            if (!_isRespined)
            {
                if (hasWild)
                {
                    StartTransDataToCheck(true);
                }
                else
                {
                    EndAnalyzeData();
                }
            }
            else
            {
                if (iRoundScore > 0)
                    StartTransDataToCheck(true);
                else
                    EndAnalyzeData();
            }
        }
        #endregion

        #region GetData
        /// <summary>
        /// Returns the silver-room balance or the normal balance read from the packet, depending on
        /// the flag.
        /// </summary>
        public long GetPlayerMoney_Server(bool _isSilverMode)
        {
            long _TempValue;
            if (_isSilverMode)
                _TempValue = PlayerMoney_Server_Silver;
            else
                _TempValue = PlayerMoney_Server_Normal;
            return _TempValue;
        }
        public long GetGameScore_Server()
        {
            return GameScore_Server;
        }
        public int GetGameScore_Client()
        {
            return iTotalMoney;
        }
        public int GetSlotRoundDataCount()
        {
            return m_GameRoundData.Count;
        }
        /// <summary>
        /// Rounds are 1-based here, so round 1 maps to index 0 of the lists.
        /// </summary>
        public List<int[]> GetSlotRoundData(int _round)
        {
            return m_GameRoundData[_round - 1];
        }
        public int GetSlotRoundScore(int _round)
        {
            return m_GameRoundScore[_round - 1];
        }
        /// <summary>
        /// True when any reel stops at offset 0 on a multiplier icon (8-12); this is the same test
        /// CheckSlotGame uses to take its multiplier branch.
        /// </summary>
        public bool GetSlotRound_IsMulti(int _round)
        {
            bool _hasDirectScore = false;
            for (index_i = 0; index_i < m_GameRoundData[_round - 1].Count; index_i++)
            {
                if (m_GameRoundData[_round - 1][index_i][0] == 0 &&
                     (m_GameRoundData[_round - 1][index_i][1] >= DIRECT_SCORE_ICON_MIN && m_GameRoundData[_round - 1][index_i][1] <= DIRECT_SCORE_ICON_MAX))
                {
                    _hasDirectScore = true;
                    break;
                }
            }
            return _hasDirectScore;
        }
        public bool GetIsNextDay()
        {
            return m_isNextDay;
        }
        public ByteArray GetNextDayData()
        {
            return m_NextDayData;
        }
        /// <summary>
        /// Example: betMoney 5 with icon 5 gives 50000. Values with no case, such as 8, 9 and 12,
        /// return 0.
        /// </summary>
        private int GetScore(int _icon)
        {
            int _score = 0;
            switch (_icon)
            {
                case 1:
                    _score = betMoney * 80;
                    break;
                case 2:
                    _score = betMoney * 100;
                    break;
                case 3:
                    _score = betMoney * 200;
                    break;
                case 4:
                    _score = betMoney * 500;
                    break;
                case 5:
                    _score = betMoney * 10000;
                    break;
                case 6:
                    _score = betMoney * 1000;
                    break;
                case 7:
                    _score = betMoney * 5000;
                    break;
                case MIX_BAR_SCORE:
                    _score = betMoney * 20;
                    break;
                case MIX_SEVEN_SCORE:
                    _score = betMoney * 50;
                    break;
                case WILD_ICON:
                    _score = betMoney * 20000;
                    break;
                default:
                    break;
            }
            return _score;
        }
        /// <summary>
        /// Maps multiplier icons to their factor: 8→1, 9→2, 10→4, 11→8, 12→15; any other value
        /// gives 1.
        /// </summary>
        private int GetScoreTimes(int _Icon)
        {
            switch (_Icon)
            {
                case 12:
                    return 15;
                case 11:
                    return 8;
                case 10:
                    return 4;
                case 9:
                    return 2;
                case 8:
                    return 1;
                default:
                    return 1;
            }
        }
        #endregion
    }
}

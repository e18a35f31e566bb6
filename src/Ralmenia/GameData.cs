/*
 * Decodes one packed spin result from the server into a 3×3 grid of icons plus two bonus-round
 * values, then scores the middle row on the client. ReceiveAllGameData resets state through
 * InitData, reads the balances and the grid, sets the bonus values and flags, and finishes by
 * calling CheckSlotGame. CheckSlotGame computes the line multiplier, win tier, highlighted
 * positions and total (line plus bonus), then fires m_CallBack. The getters reflect only the
 * latest call, so read them from the callback or after ReceiveAllGameData returns. Before the
 * first call the grid and bonus lists are empty, and getters that index them, such as
 * GetBonusData(int), throw.
 */
using UnityEngine;

using System.Collections.Generic;


using System;

namespace Ralmenia
{
	public class GameData : MonoBehaviour 
	{
        /// <summary>
        /// Values 0 to 10 are icons as they arrive in the data. IconMax separates them from the
        /// combination keys after it, which are passed to GetAnyIconCnt as a category or to
        /// GetLineScore as a pay key. Raw grid values are cast to this enum without any range
        /// check.
        /// </summary>
        public enum enuIconKind
        {
            Wild3X,
            Wild2X,
            SevenRed,
            SevenBlue,
            SevenWhite,
            SevenBar,
            Bar3,
            Bar2,
            Bar1,
            Bonus,
            SuperBonus,

            IconMax,
            Wild3X2X,
            AnySeven,
            AnyBar,
            Any1Wild3X,
            Any1Wild2X,
            AnyWild,      //任何WILD
            AnyBonus,
            Wild3X3X2X,
            Wild2X2X3X,
        }

        /// <summary>GetHasBonusIcon's index: the reel whose centre bonus icon is asked for; BONUS_3RD
        /// asks whether the first two reels hold one, before the third stops.</summary>
        public enum eLINE_TYPE_BONUS
        {
            BONUS_3RD = 2,
        }

        /// <summary>
        /// The order matters: CheckSlotGame raises the tier by adding 1 for each big-win threshold
        /// passed, stopping at SuperWin.
        /// </summary>
        public enum enuWinType
        {
            None,
            BigWin,
            SuperWin
        }

        public delegate void m_delegate();

        /// <summary>
        /// Invoked with no arguments at the end of CheckSlotGame, after score, win data and totals
        /// are set; when it is null, nobody is notified.
        /// </summary>
        public m_delegate m_CallBack;

        public long m_lPlayerGold;
        public long m_lPlayerSilver;
        public long m_lGameScore;

        /// <summary>
        /// Total bet divided by 100 with integer division, so 250 becomes 2. Scores multiply by 100
        /// again, so they are based on 200.
        /// </summary>
        public int m_iBetMoney;
        /// <summary>
        /// Line score plus bonus money from the latest CheckSlotGame; InitData resets it to 0.
        /// </summary>
        public int m_iTotalMoney;

        private int m_iDataIndex;
        private int m_iGameDataLength;

        private bool m_isBonus = false;
        private bool m_isSuperBonus = false;
        /// <summary>
        /// Bonus round values are nibbles (0 to 15); only values below 6 count as a played round.
        /// </summary>
        private static int BONUS_INDEX_MAX = 6;

        /// <summary>
        /// The outer index is the reel (column) and the inner index is the row; row 1 is the scored
        /// middle line.
        /// </summary>
        private List<List<int>> m_SlotGameData = new List<List<int>>();
        /// <summary>
        /// Holds at most one entry per spin: score, win tier, then the flattened grid positions to
        /// highlight.
        /// </summary>
        private List<List<int>> m_SlotWinData = new List<List<int>>();

        /// <summary>
        /// Two values read from one byte: high nibble first, low nibble second.
        /// </summary>
        private List<int> m_BGRoundData = new List<int>();

        private enuWinType m_WinType;
        /// <summary>
        /// Loop counters are kept as fields. TransInitSlotData and CheckSlotGame both use index_x,
        /// so neither may be called from inside the other's loop.
        /// </summary>
        private int index_i, index_k, index_w, index_x;

        private enuIconKind m_enuIcon1, m_enuIcon2;

        private int m_iScore;
        private int m_iSameCnt;
        private int m_iWildCnt;
        private int m_i3xWildCnt, m_i2xWildCnt;
        private int m_iSevenRedCnt, m_iSevenBlueCnt, m_iSevenWhiteCnt, m_iSevenBarCnt;
        private int m_i3BarCnt, m_i2BarCnt, m_i1BarCnt;
        private int m_iBarCnt, m_iSevenCnt, m_iBonusCnt;

        private bool m_isSuperBonusForecast;


        public void ReceiveAllGameData(byte[] _AllData, long _TotalBetMobey)
        {
            InitData();

            m_iBetMoney = (int)(_TotalBetMobey / 100);
            // Byte 0 is skipped. After it come three 8-byte values, a 2-byte length, five grid
            // bytes and one bonus byte, all read by BitConverter in the platform's byte order.
            m_iDataIndex = 1;

            m_lPlayerGold = BitConverter.ToInt64(_AllData, m_iDataIndex);
            Debug.Log("玩家星幣: " + m_lPlayerGold);
            m_iDataIndex += 8;
            
            m_lPlayerSilver = BitConverter.ToInt64(_AllData, m_iDataIndex);
            Debug.Log("玩家銀幣: " + m_lPlayerSilver);
            m_iDataIndex += 8;
            
            m_lGameScore = BitConverter.ToInt64(_AllData, m_iDataIndex);
            Debug.Log("本局贏得: " + m_lGameScore);
            m_iDataIndex += 8;
            
            m_iGameDataLength = BitConverter.ToInt16(_AllData, m_iDataIndex);
            Debug.Log("資料長度: " + m_iGameDataLength);
            m_iDataIndex += 2;


            List<int> l_ResultData = new List<int>();

            // Nine grid values come from five bytes: each of the first four bytes yields its high
            // then its low nibble, and the fifth byte is taken whole. For example, 0x21 gives 2
            // then 1.
            for (index_k = m_iDataIndex; index_k < m_iDataIndex + 5; index_k++)
            {
                if (index_k == m_iDataIndex + 4)
                {
                    l_ResultData.Add(_AllData[index_k]);
                }
                else
                {
                    l_ResultData.Add((_AllData[index_k] & 0xF0) >> 4);
                    l_ResultData.Add((_AllData[index_k] & 0x0F));
                }
            }
            m_iDataIndex += 5;
            
            // Values 0-8 become reels of three: reel 0 gets values 0-2, so the middle row is
            // values 1, 4 and 7.
            m_SlotGameData = TransInitSlotData(l_ResultData);

            m_BGRoundData.Add((_AllData[m_iDataIndex] & 0xF0) >> 4);
            m_BGRoundData.Add((_AllData[m_iDataIndex] & 0x0F));

            Debug.Log("m_BGRoundData:" + m_BGRoundData[0] + " , " + m_BGRoundData[1]);

            // A first-round value below 6 turns the bonus on. SuperBonus counts only when it sits
            // in the middle of the third reel, and only together with a bonus round.
            if (GetBonusData(0) < BONUS_INDEX_MAX)
            {
                m_isBonus = true;

                if (m_SlotGameData[2][1] == (int)enuIconKind.SuperBonus)
                {
                    m_isSuperBonus = true;
                }
            }


            // Scoring runs last because it reads m_isBonus and the bonus values just set.
            CheckSlotGame(m_SlotGameData);
        }


        private void CheckSlotGame(List<List<int>> _NowGrids)
        {
            Debug.Log("------------------------------------------------這次盤面---------------------------------------------------------------");
            string l_Str = string.Empty;
            for (int i = 0; i < 3; i++)
            {
                l_Str = string.Empty;
                for (int j = 0; j < 3; j++)
                {
                    l_Str += _NowGrids[j][i] + ", ";
                }
                Debug.Log(l_Str);
            }
            Debug.Log("----------------------------------------------------------------------------------------------------------------------");

            // Every counter is a field kept across spins, so each is reset here before counting.
            float l_Multi = 0f;
            m_iScore = 0;

            m_iSameCnt = 0;
            m_iWildCnt = 0;
            m_i3xWildCnt = 0; m_i2xWildCnt = 0;
            m_iSevenRedCnt = 0; m_iSevenBlueCnt = 0; m_iSevenWhiteCnt = 0; m_iSevenBarCnt = 0;
            m_i3BarCnt = 0; m_i2BarCnt = 0; m_i1BarCnt = 0;
            m_iBarCnt = 0; m_iSevenCnt = 0; m_iBonusCnt = 0;

            m_isSuperBonusForecast = false;


            index_i = 0;

            // Reel 0's middle icon is the reference. m_iSameCnt counts how many later reels match
            // it, so 2 means all three icons are equal.
            m_enuIcon1 = (enuIconKind)_NowGrids[index_i][1];
            m_iWildCnt += GetAnyIconCnt(m_enuIcon1, enuIconKind.AnyWild);
            m_i3xWildCnt += m_enuIcon1 == enuIconKind.Wild3X ? 1 : 0;
            m_i2xWildCnt += m_enuIcon1 == enuIconKind.Wild2X ? 1 : 0;
            m_iSevenRedCnt += m_enuIcon1 == enuIconKind.SevenRed ? 1 : 0;
            m_iSevenBlueCnt += m_enuIcon1 == enuIconKind.SevenBlue ? 1 : 0;
            m_iSevenWhiteCnt += m_enuIcon1 == enuIconKind.SevenWhite ? 1 : 0;
            m_iSevenBarCnt += m_enuIcon1 == enuIconKind.SevenBar ? 1 : 0;
            m_i3BarCnt += m_enuIcon1 == enuIconKind.Bar3 ? 1 : 0;
            m_i2BarCnt += m_enuIcon1 == enuIconKind.Bar2 ? 1 : 0;
            m_i1BarCnt += m_enuIcon1 == enuIconKind.Bar1 ? 1 : 0;
            m_iBarCnt += GetAnyIconCnt(m_enuIcon1, enuIconKind.AnyBar);
            m_iSevenCnt += GetAnyIconCnt(m_enuIcon1, enuIconKind.AnySeven);
            m_iBonusCnt += GetAnyIconCnt(m_enuIcon1, enuIconKind.AnyBonus);

            // When the loop ends, m_enuIcon2 holds the third reel's icon, which the log below
            // prints.
            for (index_x = (index_i + 1); index_x < _NowGrids.Count; index_x++)
            {
                m_enuIcon2 = (enuIconKind)_NowGrids[index_x][1];

                if (m_enuIcon1 == m_enuIcon2)
                {
                    m_iSameCnt++;
                }
                m_iWildCnt += GetAnyIconCnt(m_enuIcon2, enuIconKind.AnyWild);
                m_i3xWildCnt += m_enuIcon2 == enuIconKind.Wild3X ? 1 : 0;
                m_i2xWildCnt += m_enuIcon2 == enuIconKind.Wild2X ? 1 : 0;
                m_iSevenRedCnt += m_enuIcon2 == enuIconKind.SevenRed ? 1 : 0;
                m_iSevenBlueCnt += m_enuIcon2 == enuIconKind.SevenBlue ? 1 : 0;
                m_iSevenWhiteCnt += m_enuIcon2 == enuIconKind.SevenWhite ? 1 : 0;
                m_iSevenBarCnt += m_enuIcon2 == enuIconKind.SevenBar ? 1 : 0;
                m_i3BarCnt += m_enuIcon2 == enuIconKind.Bar3 ? 1 : 0;
                m_i2BarCnt += m_enuIcon2 == enuIconKind.Bar2 ? 1 : 0;
                m_i1BarCnt += m_enuIcon2 == enuIconKind.Bar1 ? 1 : 0;
                m_iBarCnt += GetAnyIconCnt(m_enuIcon2, enuIconKind.AnyBar);
                m_iSevenCnt += GetAnyIconCnt(m_enuIcon2, enuIconKind.AnySeven);
                m_iBonusCnt += GetAnyIconCnt(m_enuIcon2, enuIconKind.AnyBonus);
            }

            Debug.Log(" 一樣Icon數:" + m_iSameCnt);
            Debug.Log(" 任何WILD數:" + m_iWildCnt + " ,3XWILD數:" + m_i3xWildCnt + " ,2XWILD數:" + m_i2xWildCnt);
            Debug.Log("  任何BAR數:" + m_iBarCnt + " ,  7BAR數:" + m_iSevenBarCnt + " ,  BAR3數:" + m_i3BarCnt + " ,BAR2數:" + m_i2BarCnt + " ,BAR1數:" + m_i1BarCnt + " ,7BAR數:" + m_iSevenBarCnt);
            Debug.Log("任何SEVEN數:" + m_iSevenCnt + " ,   紅7數:" + m_iSevenRedCnt + " ,   藍7數:" + m_iSevenBlueCnt + " , 白7數:" + m_iSevenWhiteCnt + " ,7BAR數:" + m_iSevenBarCnt);
            Debug.Log("任何Bonus數:" + m_iBonusCnt + " , icon[2]:" + m_enuIcon2);

            // Branches are tried in order, and the first that fits sets the base multiplier;
            // combinations with no branch keep 0. Three equal icons pay their own GetLineScore, so
            // three Bonus icons pay 0 because Bonus has no case there.
            if (m_iSameCnt == 2)
            {
                l_Multi = GetLineScore(m_enuIcon1);
            }
            else if (m_iWildCnt == 3)
            {
                // Three wilds that are not all alike: two 3X and one 2X pay 1000, one 3X and two
                // 2X pay 900.
                if (m_i3xWildCnt == 2 && m_i2xWildCnt == 1) { l_Multi = GetLineScore(enuIconKind.Wild3X3X2X); }
                else if (m_i3xWildCnt == 1 && m_i2xWildCnt == 2) { l_Multi = GetLineScore(enuIconKind.Wild2X2X3X); }
            }
            else if (m_iWildCnt == 2)
            {
                // Two wilds set a base (3X with 2X pays 100, two 3X pay 3, two 2X pay 2), and the
                // block after the chain multiplies it by the third icon's pay. For example,
                // Wild2X, Wild2X, Bar1 gives 2 × 2 = 4.
                if (m_i3xWildCnt == 1 && m_i2xWildCnt == 1) { l_Multi = GetLineScore(enuIconKind.Wild3X2X); }
                else if (m_i3xWildCnt == 2 && m_i2xWildCnt == 0) { l_Multi = GetLineScore(enuIconKind.Any1Wild3X); }
                else if (m_i3xWildCnt == 0 && m_i2xWildCnt == 2) { l_Multi = GetLineScore(enuIconKind.Any1Wild2X); }
            }
            else if (m_iBarCnt == 3)
            {
                // Three mixed bars pay 1, with SevenBar counting as a bar; three mixed sevens
                // below pay 1 the same way.
                l_Multi = GetLineScore(enuIconKind.AnyBar);
            }
            else if (m_iSevenCnt == 3)
            {
                l_Multi = GetLineScore(enuIconKind.AnySeven);
            }       
            else if (m_iWildCnt == 1)
            {
                // One wild gives 3 or 2. A mixed pair of bars or sevens then multiplies by 1,
                // leaving the value unchanged, while a matching pair is priced in the next block.
                if (m_i3xWildCnt == 1) { l_Multi = GetLineScore(enuIconKind.Any1Wild3X); }
                else if (m_i2xWildCnt == 1) { l_Multi = GetLineScore(enuIconKind.Any1Wild2X); }

                if (m_iBarCnt == 2 && m_iSevenBarCnt < 2 && m_i3BarCnt < 2 && m_i2BarCnt < 2 && m_i1BarCnt < 2)
                {
                    l_Multi *= GetLineScore(enuIconKind.AnyBar);
                }
                else if (m_iSevenCnt == 2 && m_iSevenRedCnt < 2 && m_iSevenBlueCnt < 2 && m_iSevenWhiteCnt < 2 && m_iSevenBarCnt < 2)
                {
                    l_Multi *= GetLineScore(enuIconKind.AnySeven);
                }
            }

            // Wilds stand in for the missing icon: one wild plus a matching pair, or two wilds
            // plus one icon, multiply by that icon's pay, checked from SevenRed down to Bar1. For
            // example, Wild3X, SevenRed, SevenRed gives 3 × 20 = 60.
            if (m_iWildCnt > 0 && m_iWildCnt < 3)
            {
                if ((m_iWildCnt == 2 && m_iSevenRedCnt == 1) || (m_iWildCnt == 1 && m_iSevenRedCnt == 2)) { l_Multi *= GetLineScore(enuIconKind.SevenRed); }
                else if ((m_iWildCnt == 2 && m_iSevenBlueCnt == 1) || (m_iWildCnt == 1 && m_iSevenBlueCnt == 2)) { l_Multi *= GetLineScore(enuIconKind.SevenBlue); }
                else if ((m_iWildCnt == 2 && m_iSevenWhiteCnt == 1) || (m_iWildCnt == 1 && m_iSevenWhiteCnt == 2)) { l_Multi *= GetLineScore(enuIconKind.SevenWhite); }
                else if ((m_iWildCnt == 2 && m_iSevenBarCnt == 1) || (m_iWildCnt == 1 && m_iSevenBarCnt == 2)) { l_Multi *= GetLineScore(enuIconKind.SevenBar); }
                else if ((m_iWildCnt == 2 && m_i3BarCnt == 1) || (m_iWildCnt == 1 && m_i3BarCnt == 2)) { l_Multi *= GetLineScore(enuIconKind.Bar3); }
                else if ((m_iWildCnt == 2 && m_i2BarCnt == 1) || (m_iWildCnt == 1 && m_i2BarCnt == 2)) { l_Multi *= GetLineScore(enuIconKind.Bar2); }
                else if ((m_iWildCnt == 2 && m_i1BarCnt == 1) || (m_iWildCnt == 1 && m_i1BarCnt == 2)) { l_Multi *= GetLineScore(enuIconKind.Bar1); }
            }


            // With a bet of 5 (total 500), a multiplier of 60 scores 60 × 100 × 5 = 30000; the
            // cast truncates any fraction.
            m_iScore = (int)(l_Multi * 100 * m_iBetMoney);

            m_WinType = enuWinType.None;

            float l_fWinMoney = l_Multi;
            List<Public.CGameControlMgr.SBigWinDelayInfo> _Info = GameMain.GetInstance.m_GameControl.m_listBigWinInfo;

            // Each big-win threshold passed, in list order, raises the tier by one, capped at
            // SuperWin; the first threshold not exceeded ends the loop. The comparison uses the
            // multiplier, not money: thresholds 50 and 200 give BigWin for 60 and SuperWin for
            // 1000.
            for (index_i = 0; index_i < _Info.Count; index_i++)
            {
                if (_Info[index_i].iBet < (int)l_fWinMoney)
                {
                    if (m_WinType != enuWinType.SuperWin)
                    {
                        m_WinType += 1;
                    }
                }
                else
                {
                    break;
                }
            }

            List<int> l_WinData = new List<int>();

            // A bonus spin records win data even with no line score, so its bonus icons can be
            // highlighted.
            if (m_iScore > 0 || (m_iScore == 0 && m_isBonus))
            {
                l_WinData.Add(m_iScore);
                l_WinData.Add((int)m_WinType);

                for (index_i = 0; index_i < _NowGrids.Count; index_i++)
                {
                    m_enuIcon1 = (enuIconKind)_NowGrids[index_i][1];

                    if (m_enuIcon1 == enuIconKind.Wild3X || m_enuIcon1 == enuIconKind.Wild2X ||
                        (m_isBonus && (m_enuIcon1 == enuIconKind.Bonus || m_enuIcon1 == enuIconKind.SuperBonus)))
                    {
                        // Position in the flattened grid (reel × 3 + row), so middle-row hits are
                        // 1, 4 or 7.
                        l_WinData.Add( 1 + (index_i * 3));
                    }
                }

                m_SlotWinData.Add(l_WinData);
            }


            // The forecast is set when three bonus-type icons land. It is also set when two land
            // and the third reel's middle icon is an ordinary icon (value below Bonus), which puts
            // the two on the first two reels.
            if ((m_iBonusCnt == 2 && _NowGrids[2][1] < (int)enuIconKind.Bonus) || m_iBonusCnt == 3)
            {
                m_isSuperBonusForecast = true;
            }


            Debug.Log("盤面得分:" + m_iScore + "        ,WinType: " + m_WinType);
            Debug.Log("Bonus[0]:" + GetBonusDataValue(0) + " ,Bonus[1]:" + GetBonusDataValue(1) + " ,Bonus總得分:" + GetBonusMoney());
            // Bonus money from GetBonusMoney is added to the line score.
            m_iTotalMoney = m_iScore + GetBonusMoney();
            
            if (m_CallBack != null)
            {
                m_CallBack();
            }
        }

        /// <summary>
        /// Returns 1 when the icon belongs to the category (AnyWild, AnyBar, AnySeven or AnyBonus),
        /// otherwise 0. SevenBar belongs to both AnyBar and AnySeven, and any other category always
        /// gives 0.
        /// </summary>
        public int GetAnyIconCnt(enuIconKind _eunIcon, enuIconKind _enuType)
        {
            if (_enuType == enuIconKind.AnyWild)
            {
                if (_eunIcon == enuIconKind.Wild3X || _eunIcon == enuIconKind.Wild2X) { return 1; }
            }
            else if (_enuType == enuIconKind.AnyBar)
            {
                if (_eunIcon == enuIconKind.Bar3 || _eunIcon == enuIconKind.Bar2 || _eunIcon == enuIconKind.Bar1 || _eunIcon == enuIconKind.SevenBar) { return 1; }
            }
            else if (_enuType == enuIconKind.AnySeven)
            {
                if (_eunIcon == enuIconKind.SevenRed || _eunIcon == enuIconKind.SevenBlue || _eunIcon == enuIconKind.SevenWhite || _eunIcon == enuIconKind.SevenBar) { return 1; }
            }
            else if (_enuType == enuIconKind.AnyBonus)
            {
                if (_eunIcon == enuIconKind.Bonus || _eunIcon == enuIconKind.SuperBonus) { return 1; }
            }

            return 0;
        }
        

        /// <summary>
        /// Returns the pay multiplier for an icon or combination key. Keys without a case, such as
        /// Bonus, SuperBonus, AnyWild and AnyBonus, return 0, which zeroes any product they are
        /// multiplied into.
        /// </summary>
        public float GetLineScore(enuIconKind _enuIcon)
        {
            float l_Score = 0f;

            switch (_enuIcon)
            {
                case enuIconKind.Wild3X3X2X: l_Score = 1000; break;
                case enuIconKind.Wild2X2X3X: l_Score = 900; break;
                case enuIconKind.Wild3X: l_Score = 500; break;
                case enuIconKind.Wild2X: l_Score = 300; break;
                case enuIconKind.Wild3X2X: l_Score = 100; break;
                case enuIconKind.SevenRed: l_Score = 20; break;
                case enuIconKind.SevenBlue: l_Score = 15; break;
                case enuIconKind.SevenWhite: l_Score = 10; break;
                case enuIconKind.SevenBar: l_Score = 8; break;
                case enuIconKind.Bar3: l_Score = 5; break;
                case enuIconKind.Bar2: l_Score = 3; break;
                case enuIconKind.Bar1: l_Score = 2; break;
                case enuIconKind.AnySeven: l_Score = 1; break;
                case enuIconKind.AnyBar: l_Score = 1; break;
                case enuIconKind.Any1Wild3X: l_Score = 3; break;
                case enuIconKind.Any1Wild2X: l_Score = 2; break;
            }
            return l_Score;
        }



        #region Function Define
        /// <summary>
        /// Clears the previous spin's results; m_WinType, m_isSuperBonusForecast and the balances
        /// are overwritten later instead.
        /// </summary>
        public void InitData()
        {
            m_SlotGameData.Clear();
            m_SlotWinData.Clear();
            m_BGRoundData.Clear();
            m_iTotalMoney = 0;

            m_isBonus = false;
            m_isSuperBonus = false;
        }

        //0~8 => 012,345,678
        public List<List<int>> TransInitSlotData(List<int> _SlotData)
        {
            // Expects at least nine values; with fewer, indexing the list throws
            // ArgumentOutOfRangeException.
            List<List<int>> l_ListNow = new List<List<int>>();

            for (index_w = 0; index_w < 3; index_w++)
            {
                List<int> l_Num = new List<int>();

                for (index_x = 0; index_x < 3; index_x++)
                {
                    l_Num.Add(_SlotData[(index_w * 3) + index_x]);
                }
                l_ListNow.Add(l_Num);
            }

            return l_ListNow;
        }

        public long GetPlayerGold_Server() { return m_lPlayerGold; }

        public long GetPlayerSilver_Server() { return m_lPlayerSilver; }

        public long GetGameScore_Server() { return m_lGameScore; }

        public int GetGameScore_Client() { return m_iTotalMoney; }

        public List<List<int>> GetSlotGameData() { return m_SlotGameData; }

        /// <summary>
        /// Names the middle-row icon of each reel; an empty grid gives just the prefix.
        /// </summary>
        public string GetSlotLineDataString()
        {
            if (m_SlotGameData.Count > 0)
            {
                return "Icon: " + (enuIconKind)m_SlotGameData[0][1] + "," + (enuIconKind)m_SlotGameData[1][1] + "," + (enuIconKind)m_SlotGameData[2][1];
            }
            return "Icon:";
        }

        /// <summary>
        /// The default 2 asks about reels 0 and 1 together, 0 or 1 checks that reel alone, and any
        /// other index returns false. Only Bonus is matched, not SuperBonus, and an empty grid
        /// throws.
        /// </summary>
        public bool GetHasBonusIcon(int _iIdx = 2) 
        { 
            if (_iIdx < 0 || _iIdx > 2) { return false; }

            if (_iIdx == 2)
            {
                if (m_SlotGameData[0][1] == (int)enuIconKind.Bonus || m_SlotGameData[1][1] == (int)enuIconKind.Bonus) { return true; }
            }
            else
            {
                if (m_SlotGameData[_iIdx][1] == (int)enuIconKind.Bonus) { return true; }
            }

            return false;
        }

        public bool GetIsSlotWin() { if (m_SlotWinData.Count > 0) { return true; } return false; }

        public List<List<int>> GetSlotWinData() { return m_SlotWinData; }

        /// <summary>
        /// The first element of the single win entry is the line score, without bonus money.
        /// </summary>
        public int GetSlotWinMoney() { if (GetIsSlotWin()) { return m_SlotWinData[0][0]; } return 0; }

        public enuWinType GetSlotWinType() { return m_WinType; }

        public bool GetIsBonus() { return m_isBonus; }

        public bool GetIsSuperBonus() { return m_isSuperBonus; }

        public bool GetIsSuperBonusForecast() { return m_isSuperBonusForecast; }

        public List<int> GetBonusData() { return m_BGRoundData; }

        //匯入Data部分，出來的Data是 0 1 2 3 4 5 即是第幾次轉動，如有滿轉才匯出有第六次轉動結果
        //讀顯示用 帶入滿轉次數即可
        public int GetBonusDataValue(int _iRound)
        {
            int l_iData = 0;
            // Values of 6 or more give 0 without asking the bonus manager; otherwise the award
            // depends on the round value and on whether this spin is a super bonus.
            if (m_BGRoundData[_iRound] < BONUS_INDEX_MAX)
            {
                l_iData = GameMain.GetInstance.m_BonusMgr.GetMultipleAward(m_BGRoundData[_iRound], GetIsSuperBonus());
            }
            return l_iData;
        }

        //讀Buffer用
        public int GetBonusData(int _iRound) { return m_BGRoundData[_iRound]; }

        //加總用 計算獎金總金額
        public int GetBonusMoney()
        {
            int l_iData = 0;

            // Round awards multiply: values 2 and 4 give award(2) × award(4). A second value of 6
            // or more leaves the first award alone, and a first value of 6 or more makes the total
            // 0. The result is scaled like line scores, by bet × 100.
            if (GetBonusData(0) < BONUS_INDEX_MAX)
            {
                l_iData = GetBonusDataValue(0);
            }

            if (GetBonusData(1) < BONUS_INDEX_MAX)
            {
                l_iData *= GetBonusDataValue(1);
            }

            return m_iBetMoney * l_iData * 100;
        }
        #endregion
    }
}

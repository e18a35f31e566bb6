/*
 * Scores one free-game board of 15 cells. SetFreeGameResultData supplies the board and bet that
 * the scoring reads. It keeps the server icon values and records whether values 12 and 11 appeared
 * and in which row. It also builds a second array of client icon indices, in which some symbols
 * are swapped for random picks from listIconModeFG[1]. SetLineScore then walks the 15 line layouts
 * in Game60Main.instance.m_ary3X5Lines. It judges each line with CheckLine, records each win
 * through AddLine with a score from countScore and the free-game paytable, and totals the scores
 * into m_lFGWinMoney.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game60
{
    public class FreeGameMission
    {
        public long m_lTotalBet;
        public long m_lFGWinMoney;
        /// <summary>
        /// Client icon index per cell, as built by SetFreeGameResultData; line scoring never reads
        /// it.
        /// </summary>
        private int[] m_aryFGResultBefore = new int[15];
        /// <summary>
        /// Server icon value per cell, which is what scoring reads. SetFreeGameResultData replaces
        /// this array with the caller's array itself, so later changes the caller makes to that
        /// array show up here.
        /// </summary>
        private int[] m_aryFGResultAfter = new int[15];
        private List<FGLineData> m_listLineData = new List<FGLineData>();
        private List<int> m_AllLineIndex = new List<int>();

        public bool m_bIsMale;
        public bool m_bIsFemale;
        public int m_nMaleRow;
        public int m_nFemaleRow;

        public FreeGameMission()
        {
        }

        /// <summary>
        /// 設定免費遊戲結果資料
        /// </summary>
        public void SetFreeGameResultData(int[] freeGameResult, List<List<int>> listIconModeFG, long totalBet)
        {
            // The caller's array becomes the stored board without a copy. Its length drives the
            // loop below, so it must not be longer than the 15 slots of m_aryFGResultBefore.
            m_aryFGResultAfter = freeGameResult;
            m_lTotalBet = totalBet;

            for (int i = 0; i < freeGameResult.Length; i++)
            {
                // Server value 12 sets the male flag and 11 the female flag, with the row taken as
                // i % 3, so cell 7 gives row 1. If a value occurs in several cells, the last one
                // sets the row. These flags are only ever set to true here.
                if (freeGameResult[i] == 12)
                {
                    m_bIsMale = true;
                    m_nMaleRow = i % 3;
                }
                if (freeGameResult[i] == 11)
                {
                    m_bIsFemale = true;
                    m_nFemaleRow = i % 3;
                }

                m_aryFGResultBefore[i] = ChengeServerIconIndexToClient(m_aryFGResultAfter[i]);

                // Client indices 9 to 12 (server values 7 to 10) are replaced by a random entry of
                // listIconModeFG[1]; Random.Range with ints excludes its upper bound, so every
                // index of that list can be chosen. Server 11 and 12 map to 13 and 14 and are
                // kept.
                if (m_aryFGResultBefore[i] == 9 ||
                    m_aryFGResultBefore[i] == 10 ||
                    m_aryFGResultBefore[i] == 11 ||
                    m_aryFGResultBefore[i] == 12)
                {
                    m_aryFGResultBefore[i] = listIconModeFG[1][UnityEngine.Random.Range(0, listIconModeFG[1].Count)];
                }
            }
        }

        /// <summary>
        /// Server 0 to 5 keep their value, 6 becomes 8, and 7 to 12 move up by two (7 gives 9, 12
        /// gives 14). Any other value is not matched by a case and returns 0.
        /// </summary>
        int ChengeServerIconIndexToClient(int serverIcon)
        {
            int iconIndex = 0;
            switch (serverIcon)
            {
                case 0:
                    iconIndex = 0;
                    break;
                case 1:
                    iconIndex = 1;
                    break;
                case 2:
                    iconIndex = 2;
                    break;
                case 3:
                    iconIndex = 3;
                    break;
                case 4:
                    iconIndex = 4;
                    break;
                case 5:
                    iconIndex = 5;
                    break;
                case 6: //wild
                    iconIndex = 8;
                    break;
                case 7:
                    iconIndex = 9;
                    break;
                case 8:
                    iconIndex = 10;
                    break;
                case 9:
                    iconIndex = 11;
                    break;
                case 10:
                    iconIndex = 12;
                    break;
                case 11:
                    iconIndex = 13;
                    break;
                case 12:
                    iconIndex = 14;
                    break;
            }
            return iconIndex;
        }

        /// <summary>
        /// 得到免費遊戲結果資料後版
        /// </summary>
        public int GetFGResultAfterValue(int index)
        {
            return m_aryFGResultAfter[index];
        }

        /// <summary>
        /// 得到免費遊戲結果資料前版 5*3
        /// </summary>
        public int GetFGResultBeforeValue(int index)
        {
            return m_aryFGResultBefore[index];
        }

        public List<int> GetAllLineIndex()
        {
            return m_AllLineIndex;
        }

        public List<FGLineData> GetAllLineData()
        {
            return m_listLineData;
        }

        public long GetWinMoney()
        {
            return this.m_lFGWinMoney;
        }

        /// <summary>
        /// 設定3*5線獎
        /// </summary>
        public void SetLineScore()
        {
            // One buffer serves every line. This works because CheckLine scores the line before
            // the next pass overwrites the buffer, and FGLineData keeps cell positions rather than
            // this array.
            int[] rowData = new int[5];
            for (int i = 0; i < 15; i++)
            {
                rowData[0] = m_aryFGResultAfter[Game60Main.instance.m_ary3X5Lines[i][0]];
                rowData[1] = m_aryFGResultAfter[Game60Main.instance.m_ary3X5Lines[i][1]];
                rowData[2] = m_aryFGResultAfter[Game60Main.instance.m_ary3X5Lines[i][2]];
                rowData[3] = m_aryFGResultAfter[Game60Main.instance.m_ary3X5Lines[i][3]];
                rowData[4] = m_aryFGResultAfter[Game60Main.instance.m_ary3X5Lines[i][4]];

                CheckLine(i, rowData);
            }

            //計算種所有符合條件線獎得分
            long winMoney = 0;
            // The win is the plain sum of the line scores; lines and indices are appended to lists
            // that nothing in this class clears.
            for (int i = 0; i < m_listLineData.Count; i++)
            {
                winMoney += m_listLineData[i].m_lScore;
                m_AllLineIndex.Add(m_listLineData[i].m_iLineIndex);
            }
            this.m_lFGWinMoney = winMoney;
        }

        /// <summary>
        /// Counts the left-to-right run of one line. The first server value 0 to 5 met becomes the
        /// main symbol, and after that only it extends the run. Values 6 to 10 extend the run
        /// anywhere, and any other value ends it. Example: 7,2,2,6,4 counts 7, takes 2 as main,
        /// counts 2 and 6, and stops at 4, so symbol 2 wins with a run of 4.
        /// </summary>
        void CheckLine(int lineIndex, int[] icons)
        {
            int iMainIcon = -1;
            int iIcon = 0;
            int count = 0;

            for (int i = 0; i < 5; i++)
            {
                iIcon = icons[i];

                if (iMainIcon == -1)
                {
                    if (iIcon == 0 || iIcon == 1 || iIcon == 2 || iIcon == 3 || iIcon == 4 || iIcon == 5)
                    {
                        iMainIcon = iIcon;
                        count++;
                    }
                    else if (iIcon == 6 || iIcon == 7 || iIcon == 8 || iIcon == 9 || iIcon == 10)
                    {
                        count++;
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    if (iIcon == iMainIcon || iIcon == 6 || iIcon == 7 || iIcon == 8 || iIcon == 9 || iIcon == 10)
                    {
                        count++;
                    }
                    else
                    {
                        break;
                    }
                }
            }

            bool bWin = false;

            // A run of 3 or more pays its main symbol. A line made only of values 6 to 10 pays
            // only at full length 5, and is then scored as icon 6, so a run of 3 or 4 with no
            // ordinary symbol pays nothing.
            if (count >= 3)
            {
                if (iMainIcon == 0 || iMainIcon == 1 || iMainIcon == 2 || iMainIcon == 3 || iMainIcon == 4 || iMainIcon == 5)
                {
                    bWin = true;
                }
                else if (iMainIcon == -1 && count == 5)
                {
                    iMainIcon = 6;
                    bWin = true;
                }
            }

            if (bWin)
            {
                AddLine(lineIndex, icons, count, iMainIcon);
            }
        }

        void AddLine(int lineIndex, int[] icons, int count, int targetIcon)
        {
            List<int> list = new List<int>();
            int posIndex = 0;

            for (int i = 0; i < count; i++)
            {
                posIndex = Game60Main.instance.m_ary3X5Lines[lineIndex][i];
                list.Add(posIndex);
            }

            FGLineData lineData = new FGLineData();
            lineData.m_iLineIndex = lineIndex;
            lineData.m_nIcon = targetIcon;
            lineData.m_listIconPosIndex = list;
            lineData.m_lScore = countScore(icons, count, targetIcon);
            m_listLineData.Add(lineData);
        }

        /// <summary>
        /// 計算分數
        /// </summary>
        long countScore(int[] icons, int count, int targetIcon)
        {
            float multiple = 0;
            int iIcon = 0;
            float fWildMultiple = 0;
            float value = 0;
            long lTotalBet = this.m_lTotalBet;

            // Values 7 to 10 inside the run add their paytable wild multiple, and 6 adds none.
            // Multiples are summed, not multiplied: with a bet of 100, a pay of 2 and multiples 2
            // and 3, the score is 100 * 2 * 5 = 1000. With no multiple the score is bet times pay.
            for (int i = 0; i < count; i++)
            {
                iIcon = icons[i];
                if (iIcon == 7 || iIcon == 8 || iIcon == 9 || iIcon == 10)
                {
                    fWildMultiple = Game60Main.instance.m_FreeGameMgr.m_FreeGamePaytable.GetWildMultiple(iIcon);
                    if (fWildMultiple > 0)
                    {
                        multiple += fWildMultiple;
                    }
                }
            }

            value = Game60Main.instance.m_FreeGameMgr.m_FreeGamePaytable.GetPay(targetIcon, count);

            long score;
            if (multiple > 0)
            {
                // Convert.ToInt64 on a float rounds to the nearest whole number, with halves going
                // to even, rather than truncating.
                score = Convert.ToInt64(lTotalBet * value * multiple);
            }
            else
            {
                score = Convert.ToInt64(lTotalBet * value);
            }

            return score;
        }



    }

}

/*
 * Decodes one spin result packet into three 20-cell icon grids per round, scores their paylines
 * and checks the computed total against the server's. InitGame drives the whole pass: it reads the
 * header, sends the normal round through SetGameData, then reads optional dice values and any
 * bonus rounds until the buffer is empty. SetGameData unpacks the grids, scores each line with
 * GetLineMoney, collects the cells of winning lines and adds the round's win to the running
 * m_iWinMoney. For the normal round it also applies wild cells, records dice positions and fills
 * m_NormalGods through SetNormalGod, which reads m_NormalData, so InitGame must assign that field
 * first.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game61
{
    public class CGameData
    {
        /// <summary>
        /// Values double as the low-nibble game type in dice bytes and as the round kind passed to
        /// SetGameData and GetLineMoney.
        /// </summary>
        public enum enuGameType
        {
            Normal = 0,
            Free,
            SuperWild,
        }
        /// <summary>
        /// Icon values used as the wild and dice markers in every grid and as row indices into the
        /// ratio tables. WILD_ICON is row 10; DICE_ICON is never used to index them, because
        /// GetLineMoney stops at a dice cell.
        /// </summary>
        public static int WILD_ICON = 10;
        public static int DICE_ICON = 11;
        /// <summary>
        /// FreeGameData and SuperWildData draw replacement icons with Random.Range(0, Slot_Count -
        /// 2) + 2, giving values 2 to 9.
        /// </summary>
        public static int Slot_Count = 10;
        public int m_iServerPlayerMoney = 0;
        public int m_iServerWinMoney = 0;
        /// <summary>
        /// Each row is one payline: five cell indices into a 20-cell grid, one per reel. A cell
        /// index is column * 4 + row, as the column loops in FreeGameData and SuperWildData show.
        /// Grid 0 is scored on all 40 rows; grids 1 and 2 only on the first 30.
        /// </summary>
        public int[][] m_LineMap = new int[][]
        {
            new int[] { 1, 5, 9 , 13 , 17 },
            new int[] { 0, 4, 8 , 12 , 16 },
            new int[] { 2, 6, 10 , 14 , 18 },
            new int[] { 3, 7, 11 , 15 , 19 },

            new int[] { 0, 4, 9 , 14 , 19 },
            new int[] { 2, 5, 8 , 13 , 18 },
            new int[] { 1, 6, 11, 14 , 17 },
            new int[] { 3, 7, 10 , 13 , 16 },

            new int[] { 0, 5, 10 , 15 , 19 },
            new int[] { 1, 4, 8 , 12 , 17 },
            new int[] { 2, 7, 11 , 15 , 18 },
            new int[] { 3, 6, 9 , 12 , 16 },

            new int[] { 0, 5, 8, 13 , 16 },
            new int[] { 3, 6, 11, 14 , 19 },

            new int[] { 3, 6, 9, 12 , 17 },
            new int[] { 0, 5, 10 , 15 , 18 },
            new int[] { 1, 4, 9, 14 , 19 },
            new int[] { 2, 7, 10 , 13 , 16 },
            new int[] { 2, 7, 11, 14 , 17 },

            new int[] { 1, 4, 8 , 13 , 18 },
            new int[] { 0, 5, 10, 13 , 17 },
            new int[] { 3, 6, 9, 14 , 18 },

            new int[] { 1, 5, 8 , 13 , 18 },
            new int[] { 2, 6, 11, 14 , 17 },

            new int[] { 3, 7, 11, 14 , 17 },
            new int[] { 0, 4, 8 , 13 , 18 },
            new int[] { 0, 5, 10, 14 , 18 },
            new int[] { 3, 6, 9, 13 , 17 },

            new int[] { 0, 4, 8 , 12 , 17 },
            new int[] { 3, 7, 11 , 15 , 18 },
            new int[] { 1, 6, 9, 14 , 17 },
            new int[] { 2, 5, 10 , 13 , 18 },

            new int[] { 0, 6, 8, 14 , 16 },
            new int[] { 3, 5, 11 , 13 , 19 },
            new int[] { 1, 7, 9, 15 , 17 },
            new int[] { 2, 4, 10 , 12 , 18 },

            new int[] { 1, 4, 9, 12 , 17 },
            new int[] { 2, 7, 10 , 15 , 18 },
            new int[] { 3, 4, 8 , 12 , 19 },
            new int[] { 0, 7, 11 , 15 , 16 }
        };
        /// <summary>
        /// Payout table for normal rounds, indexed [icon][run length - 3], so runs of 3, 4 and 5
        /// use columns 0, 1 and 2. Row 10 is the wild row.
        /// </summary>
        public int[][] m_RatioMapNormal = new int[][]
        {
            new int[]{200,400,1000},
            new int[]{200,400,1000},
            new int[]{200,400,1000},

            new int[]{120,240,360},
            new int[]{70,140,210},
            new int[]{50,100,150},
            new int[]{40,80,120},
            new int[]{30,60,90},
            new int[]{20,40,60},
            new int[]{10,20,30},

            new int[]{300,500,1200}
        };
        /// <summary>
        /// Payout table for free and super-wild rounds, same layout as m_RatioMapNormal. In free
        /// rounds a paying line that contains a wild cell pays double.
        /// </summary>
        public int[][] m_RatioMap = new int[][]
        {
             new int[]{150,300,750},
             new int[]{150,300,750},
             new int[]{150,300,750},

             new int[]{50,100,250},
             new int[]{25,50,125},
             new int[]{15,30,75},
             new int[]{8,16,40},
             new int[]{7,14,35},
             new int[]{6,12,30},
             new int[]{5,10,25},

             new int[]{200,400,1000}
        };
        public NormalGameData m_NormalData;
        public bool m_bReady = false;
        public bool m_bDice = false;
        /// <summary>
        /// Wild positions across all three grids of the normal round (0-59). SetGameData sorts them
        /// and adds to them only for the normal round; InitGame clears them.
        /// </summary>
        public List<int> m_listWildIndex = new List<int>();
        /// <summary>
        /// One list per grid type. Each holds grid cell indices that SetNormalGod has found in
        /// order, one entry per wild of the matching grid.
        /// </summary>
        public List<int>[] m_NormalGods = new List<int>[]
        {
            new List<int>(),
            new List<int>(),
            new List<int>()
        };
        /// <summary>
        /// Filled once per normal round with three entries, one per grid: the absolute index (cell
        /// + grid * 20) of the grid's first dice icon, or -1 if it has none.
        /// </summary>
        public List<int> m_listDiceIndex = new List<int>();
        private List<SDiceData> m_listDiceData = new List<SDiceData>();
        public List<FreeGameData> m_listFreeGames = new List<FreeGameData>(); 
        public List<SuperWildData> m_listSWGames = new List<SuperWildData>();
        public CBonusData m_BonusData = null;
        private int m_iWinMoney = 0;
        private int m_iBaseBet = 1;
        public bool m_bError = false;
        /// <summary>
        /// Call order matters: reset state, read the two 4-byte money fields, score the normal
        /// round, then read the dice section and the bonus rounds. Win totals from the normal, free
        /// and super-wild rounds build up in m_iWinMoney through SetGameData. The bonus win is
        /// scaled here by base bet and 100.
        /// </summary>
        public void InitGame(ByteArray bt, int iBaseBet, bool isDemo = false)
        {
            m_iWinMoney = 0;
            m_listWildIndex.Clear();
            m_listDiceIndex.Clear();
            m_NormalGods[0].Clear();
            m_NormalGods[1].Clear();
            m_NormalGods[2].Clear();
            m_listFreeGames.Clear();
            m_listSWGames.Clear();
            m_BonusData = null;
            m_iBaseBet = iBaseBet;
            m_iServerPlayerMoney = bt.readInt(4);
            m_iServerWinMoney = bt.readInt(4);
            // m_NormalData must be set before SetGameData runs, because SetNormalGod reads it
            // during the normal round.
            m_NormalData = new NormalGameData();

            SetGameData(enuGameType.Normal, m_NormalData, bt);
            m_listDiceData.Clear();
            // The dice section and every bonus round after it are read only when this flag byte is
            // 1; otherwise the rest of the packet is not parsed.
            m_bDice = (bt.readUnsignedByte() == 1);
            if (m_bDice)//骰子
            {
                byte bValue;
                SDiceData dice;
                for(int i = 0; i < 3; ++i)
                {
                    bValue = bt.readUnsignedByte();
                    dice = new SDiceData();
                    // Each dice byte packs the game type in its low nibble and the dice number in
                    // its high nibble; for example 0x21 gives type 1 (Free) and number 2.
                    dice.GameType = (bValue & 0x0f);
                    dice.DiceNumber = (bValue & 0xf0) >> 4;
                    m_listDiceData.Add(dice);
                }
                int bonusGame;
                // Bonus rounds are read one type byte at a time until the buffer is empty. A type
                // byte other than 0, 1 or 2 is consumed and skipped with nothing else read.
                while (bt.available > 0)
                {
                    bonusGame = bt.readUnsignedByte();
                    switch (bonusGame)
                    {
                        case 0:
                            m_BonusData = new CBonusData(bt);
                            m_iWinMoney += m_BonusData.m_iWinMoney * m_iBaseBet * 100;
                            break;
                        case 1:
                            FreeGameData freedata;
                            // A free bonus always holds five rounds. SetFreeData runs after
                            // SetGameData, so each round's win is fixed before its grid is
                            // changed.
                            for (int i = 0; i < 5; ++i)
                            {
                                freedata = new FreeGameData();
                                SetGameData(enuGameType.Free, freedata, bt);
                                freedata.SetFreeData();
                                m_listFreeGames.Add(freedata);

                            }
                            break;
                        case 2:
                            SuperWildData swData;
                            for (int i = 0; i < 5; ++i)
                            {
                                swData = new SuperWildData();
                                SetGameData(enuGameType.SuperWild, swData, bt);
                                swData.SetSuperWildData();
                                m_listSWGames.Add(swData);
                            }
                            break;
                    }
                }
            }
            // Outside demo mode a mismatch between the computed and server win sets m_bError and
            // sends the whole packet. Rewinding position to 0 makes the dump cover every byte, for
            // example "12,0,0,0,...".
            m_bError = false;
            if (!isDemo)
            {
                if (m_iServerWinMoney != m_iWinMoney)
                {
                    m_bError = true;
                    string message = "[Game61] Money Error! CM=" + m_iWinMoney + " , SM=" + m_iServerWinMoney;
                    bt.position = 0;
                    string packetBytes = string.Empty;
                    while (bt.available > 0)
                    {
                        packetBytes += bt.readUnsignedByte() + ",";
                    }
                    ErrorReport.SendDebugLog("Game61", message, packetBytes);
                }
            }
            else
            {
                // In demo mode the computed total is taken as the server value, so no mismatch can
                // be flagged.
                m_iServerWinMoney = m_iWinMoney;
            }
        }
        /// <summary>
        /// Returns the dice numbers as [SuperWild, Normal, Free], each defaulting to 1 when no dice
        /// byte of that type was read. If a type repeats, the later byte wins.
        /// </summary>
        public int[] GetDiceArray()
        {
            int[] arrFree = new int[] { 1, 1, 1 };
            SDiceData dice;
            for (int i = 0; i < m_listDiceData.Count; ++i)
            {
                dice = m_listDiceData[i];
                if (dice.GameType == (int)enuGameType.Normal)
                {
                    arrFree[1] = dice.DiceNumber;
                }
                else if (dice.GameType == (int)enuGameType.Free)
                {
                    arrFree[2] = dice.DiceNumber;
                }
                else if (dice.GameType == (int)enuGameType.SuperWild)
                {
                    arrFree[0] = dice.DiceNumber;
                }
            }
            return arrFree;
        }
        /// <summary>
        /// Scratch buffer reused by each SetGameData call; it holds the 60 unpacked icons so wild
        /// cells can be restored after scoring.
        /// </summary>
        List<int> listTemp = new List<int>();
        /// <summary>
        /// Reads 30 bytes into three 20-cell grids, scores every line and adds the round's win to
        /// m_iWinMoney. Normal rounds also read the wild list, score with wilds in place, then
        /// restore the original icons. They also record dice positions and set m_bReady.
        /// </summary>
        private void SetGameData(enuGameType eType, NormalGameData Data, ByteArray bt)
        {
            listTemp.Clear();
            int i = 0;
            int j = 0;
            int iMax = 0;
            // Each byte yields two cells, low nibble first: 0x5A adds 10 then 5. Cells 0-19 fill
            // grid 0, 20-39 grid 1 and 40-59 grid 2.
            for (i = 0; i < 30; ++i)
            {
                byte bValue = bt.readUnsignedByte();
                listTemp.Add(bValue & 0x0f);
                listTemp.Add((bValue & 0xf0) >> 4);
            }
            for (i = 0; i < 3; ++i)
            {
                GameSlotSet lset = new GameSlotSet();
                for (j = 0; j < 20; ++j)
                {
                    lset.ListIcons.Add(listTemp[i * 20 + j]);
                }
                Data.GameSlotSets.Add(lset);
            }
            if (eType == enuGameType.Normal)
            {
                // A count byte, then that many absolute cell indices. Index 25, for example, falls
                // in grid 1 at cell 5.
                int iWildCount = bt.readUnsignedByte();       
                for (i = 0; i < iWildCount; ++i)
                {
                    m_listWildIndex.Add(bt.readUnsignedByte());
                }
                m_listWildIndex.Sort();
                for (i = 0; i < m_listWildIndex.Count; ++i)
                {
                    int iIndex = m_listWildIndex[i];
                    // Wilds are written into the grids only for scoring: the loop below writes the
                    // unpacked values back, while ListLines and IWinMoney keep what scoring
                    // produced.
                    if (iIndex < 20)
                    {
                        Data.GameSlotSets[0].ListIcons[iIndex] = WILD_ICON;
                    }
                    else if (iIndex < 40)
                    {
                        Data.GameSlotSets[1].ListIcons[iIndex - 20] = WILD_ICON;
                    }
                    else
                    {
                        Data.GameSlotSets[2].ListIcons[iIndex - 40] = WILD_ICON;
                    }
                }

                for (i = 0; i < 3; ++i)
                {
                    iMax = (i == 0) ? 40 : 30;
                    for (j = 0; j < iMax; ++j)
                    {
                        Data.IWinMoney += GetLineMoney(Data.GameSlotSets[i], eType, j);
                    }
                }
                for (i = 0; i < m_listWildIndex.Count; ++i)
                {
                    int iIndex = m_listWildIndex[i];
                    if (iIndex < 20)
                    {
                        Data.GameSlotSets[0].ListIcons[iIndex] = listTemp[iIndex];
                    }
                    else if (iIndex < 40)
                    {
                        Data.GameSlotSets[1].ListIcons[iIndex - 20] = listTemp[iIndex];
                    }
                    else
                    {
                        Data.GameSlotSets[2].ListIcons[iIndex - 40] = listTemp[iIndex];
                    }
                }
                // Wilds map to SetNormalGod types in a rotated order: grid 0 gives type 2, grid 1
                // gives type 0 and grid 2 gives type 1.
                for (i = 0; i < m_listWildIndex.Count; ++i)
                {
                    int iIndex = m_listWildIndex[i];
                    if (iIndex < 20)
                    {
                        SetNormalGod(2);
                    }
                    else if (iIndex < 40)
                    {
                        SetNormalGod(0);
                    }
                    else
                    {
                        SetNormalGod(1);
                    }
                }
                // Ready holds only when grids 0 and 1 both contain a dice icon; a missing dice in
                // grid 2 still adds -1 but does not clear the flag.
                m_bReady = true;
                for (i = 0; i < 3; ++i)
                {
                    int iD = Data.GameSlotSets[i].ListIcons.FindIndex(a => a.Equals(DICE_ICON));
                    if(iD != -1)
                    {
                        m_listDiceIndex.Add(iD + i * 20);
                    }
                    else
                    {
                        m_listDiceIndex.Add(iD);
                        if(i < 2)
                        {
                            m_bReady = false;
                        }
                    }
                }
            }
            else
            {
                for (i = 0; i < 3; ++i)
                {
                    iMax = i == 0 ? 40 : 30;
                    for (j = 0; j < iMax; ++j)
                    {
                        Data.IWinMoney += GetLineMoney(Data.GameSlotSets[i], eType, j);
                    }
                }
            }
            // Collects the absolute cells (cell + grid * 20) covered by every winning line, up to
            // its run length and without duplicates. A line holding only leading wilds also adds
            // its cells here.
            for (i = 0; i < Data.GameSlotSets.Count; ++i)
            {
                for (j = 0; j < Data.GameSlotSets[i].ListLines.Count; ++j)
                {
                    SLineData LineData = Data.GameSlotSets[i].ListLines[j];
                    int idx;
                    for (int reel = 0; reel < Data.GameSlotSets[i].ListLines[j].LineCount;++reel)
                    {
                        idx = m_LineMap[LineData.LineIndex][reel] + i * 20;
                        if (!Data.PlayIcons.Contains(idx))
                        {
                            Data.PlayIcons.Add(idx);
                        }
                    }
                }
            }
            m_iWinMoney += Data.IWinMoney;
        }

        /// <summary>
        /// Scores one payline left to right. A dice cell on reel 0 scores nothing, and a dice cell
        /// on a later reel ends the run. Wilds extend any run, and a leading wild run takes on the
        /// first non-wild icon it meets. Each winning run is appended to ListLines, and the sum is
        /// multiplied by m_iBaseBet.
        /// </summary>
        int GetLineMoney(GameSlotSet data, enuGameType eType, int iLineIndex)
        {
            bool wild = (eType == enuGameType.Free);
            int iPos;
            int iLineCount = 1;
            int iEquelTile = data.ListIcons[m_LineMap[iLineIndex][0]];
            int iRet = 0;

            if (iEquelTile == DICE_ICON)
            {
                return 0;
            }

            for (int i = 1; i < 5; ++i)
            {
                iPos = m_LineMap[iLineIndex][i];
                if (data.ListIcons[iPos] == DICE_ICON)
                {
                    break;
                }
                // In a normal round, icons 10,10,10,4,5 score as follows. At reel 3 the wild run
                // of 3 pays m_RatioMapNormal[10][0] = 300 and the lead becomes 4. Counting
                // continues to 4, reel 4 breaks, and icon 4 with a run of 4 pays
                // m_RatioMapNormal[4][1] = 140, for 440 * base bet.
                if (data.ListIcons[iPos] == WILD_ICON || data.ListIcons[iPos] == iEquelTile || iEquelTile == WILD_ICON)
                {
                    if (iEquelTile == WILD_ICON)
                    {
                        // A wild run shorter than 3 pays nothing and simply becomes part of the
                        // following icon's run.
                        if (iEquelTile != data.ListIcons[iPos])
                        {
                            if (iLineCount >= 3)
                            {
                                SLineData LineData;
                                LineData = new SLineData();
                                LineData.LineIndex = iLineIndex;
                                LineData.IconIndex = WILD_ICON;
                                LineData.LineCount = iLineCount;
                                data.ListLines.Add(LineData);
                                if (eType == enuGameType.Normal)
                                {
                                    iRet += m_RatioMapNormal[iEquelTile][iLineCount - 3];
                                }
                                else
                                {
                                    iRet += m_RatioMap[iEquelTile][iLineCount - 3] * (wild ? 2 : 1);
                                }
                            }
                            iEquelTile = data.ListIcons[iPos];
                        }
                    }
                }
                else
                {
                    break;
                }
                iLineCount++;
            }
            // The run length counts leading wilds too, so the final run always starts at reel 0.
            if (iLineCount >= 3)
            {
                SLineData LineData = new SLineData();
                LineData.LineIndex = iLineIndex;
                LineData.IconIndex = iEquelTile;
                LineData.LineCount = iLineCount;
                data.ListLines.Add(LineData);
                // In free rounds the double applies only if a wild lies inside the counted run,
                // not anywhere on the line.
                if (wild)
                {
                    wild = false;
                    for (int i = 0; i < iLineCount; ++i)
                    {
                        if (data.ListIcons[m_LineMap[iLineIndex][i]] == WILD_ICON)
                        {
                            wild = true;
                            break;
                        }
                    }
                }
                if (eType == enuGameType.Normal)
                {
                    iRet += m_RatioMapNormal[iEquelTile][iLineCount - 3];
                }
                else
                {
                    iRet += m_RatioMap[iEquelTile][iLineCount - 3] * (wild ? 2 : 1);
                }
            }
            return iRet * m_iBaseBet;
        }
        /// <summary>
        /// Appends the next cell in grid iGodType whose icon equals iGodType, searching just past
        /// the last recorded one. When none is left, the list is unchanged.
        /// </summary>
        void SetNormalGod(int iGodType)
        {
            int idx = -1;
            if (m_NormalGods[iGodType].Count > 0)
            {
                int idxLast = m_NormalGods[iGodType][m_NormalGods[iGodType].Count - 1];
                idx = m_NormalData.GameSlotSets[iGodType].ListIcons.IndexOf(iGodType,idxLast+ 1);
            }
            else
            {
                idx = m_NormalData.GameSlotSets[iGodType].ListIcons.IndexOf(iGodType);
            }
            if (idx != -1)
            {
                m_NormalGods[iGodType].Add(idx);
            }
        }
        /// <summary>
        /// Scores an arbitrary icon array on all 40 lines as a normal round and logs the total. It
        /// uses the current m_iBaseBet and a throwaway slot set.
        /// </summary>
        public void Test(int[] arr)
        {
            GameSlotSet data = new GameSlotSet();
             data.ListIcons = new List<int>(arr);
            
            int iMoney = 0;
            for (int i = 0; i < 40; ++i)
            {
                iMoney += GetLineMoney(data, enuGameType.Normal, i);
            }
            Debug.Log(iMoney);
        }
    }
}

/*
 * Rebuilds and checks one spin result from a byte packet. analysisData checks the packet length.
 * setData then parses the base grid and each bonus round of cascading 25-cell grids. setWinData
 * scores each grid row by row and marks exploding cells, and setRollItem rebuilds full column
 * strips for every cascade. reCheck replays the cascades against the raw bytes, and analysierDone
 * turns true only if that passes and the summed win equals the reported total. The methods share
 * tempData, winItem and the field loop counters i, j, k, l and m, so they run one after another
 * and must never be called from inside each other's loops.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Selnoto {
    public class CGameAnalysis {
        /// <summary>
        /// Entry 0 is the base round; each later entry is one bonus round holding all its cascades.
        /// </summary>
        public List<RoundData> roundData;
        private RoundData tempData;
        public bool analysierDone;
        public bool isWild;
        /// <summary>
        /// Pay table: the row is symbol 0-4 and the column is a match count of 3, 4 or 5.
        /// setWinData scales it by bet/10, so symbol 1 with five matches at bet 20 pays 100*20/10 =
        /// 200.
        /// </summary>
        private long[][] score = new long[][] { new long[] { 30, 150, 300 }, new long[] { 10, 50, 100 }, new long[] { 8, 40, 80 }, new long[] { 5, 25, 50 }, new long[] { 3, 15, 30 } };
        public int totalWin;
        public int explodeCount;
        public int index;
        public int winMark;
        public long tempWin;
        public List<int[][]> winItem = new List<int[][]>();
        public CAnalysisItem[][] itemTable;
        public List<CAnalysisItem>[][] tempRollItem;
        public long[][] tempLineWin;
        public int[][] tempLineWinItem;
        public bool[][] tempExplodeSet;
        /// <summary>
        /// For each column, the strip positions of its five visible rows, e.g. column 2 shows strip
        /// cells 1, 4, 7, 10 and 13. Every entry is below that column's strip length built in the
        /// constructor.
        /// </summary>
        private int[][] rollIndex = new int[][] { new int[] { 0, 1, 2, 3, 4 }, new int[] { 1, 3, 5, 7, 9 }, new int[] { 1, 4, 7, 10, 13 }, new int[] { 2, 6, 10, 14, 18 }, new int[] { 2, 7, 12, 17, 22 } };
        public long win;
        private int i;
        private int j;
        private int k;
        private int l;
        private int m;
        private int count;
        private int shift;
        private long tempVaule;
        public CGame37Main m_game37Main;

        public CGameAnalysis(CGame37Main _game37Main) {

            m_game37Main = _game37Main;
            roundData = new List<RoundData>();
            // startAnalysis clears this flag, and only a fully successful analysisData sets it
            // again, so any error leaves it false.
            analysierDone = true;

            itemTable = new CAnalysisItem[5][];
            for (int i = 0; i < 5; i++) {
                // Strip lengths come out as 5, 11, 15, 21 and 25 for columns 0-4, just above the
                // largest rollIndex entries 4, 9, 13, 18 and 22.
                itemTable[i] = new CAnalysisItem[i % 2 + (i + 1) * 5];
                for (int j = 0; j < itemTable[i].Length; j++) {
                    itemTable[i][j] = new CAnalysisItem(-1);
                }
            }
        }

        public void startAnalysis() {
            analysierDone = false;
        }

        public void analysisData(int _lastCredit, int _totalWin, ByteArray data, long bet) {
            win = 0;
            m_game37Main.m_scoreMgr.checkCredit = _lastCredit;
            totalWin = _totalWin;
            roundData.Clear();
            index = 0;
            // A valid packet is an 11-byte header plus 20 base cells (31 bytes), followed by whole
            // 25-cell bonus grids, e.g. 31, 56 or 81 bytes.
            if (data.Count < 31 || (data.Count - 31) % 25 != 0) {
                if (CGame37Main.m_bTestMod) {
                    Debug.Log("Data Length Error : " + data.Count + " , " + tracePackage(data));
                } else {
                    UIMsgBox.Show("Data Length Error : " + data.Count + " , " + tracePackage(data));
                }
                return;
            }
            // The base parse returns 20, the cells it consumed, so index now points at the first
            // bonus grid; setWinData adds the 11-byte header offset itself.
            index += setData(data, 0, false, bet);
            // Each bonus setData call consumes cascades until one pays nothing and returns the
            // advanced index. With 56 bytes, index goes 20 then 45, and 45 is not below 45, so the
            // loop stops.
            while (index < data.Count - 11) {
                index = setData(data, index, true, bet);
            }
            if (!reCheck(data)) {
                if (CGame37Main.m_bTestMod) {
                    Debug.Log("!reCheck(data)");
                } else {
                    UIMsgBox.Show("!reCheck(data)");
                }
                return;
            }
            // win is summed by setWinData across every parsed grid, so the packet's cells must
            // account for the reported total exactly.
            if (win != _totalWin) {
                if (CGame37Main.m_bTestMod) {
                    Debug.Log("Win Error " + win + " " + _totalWin);
                } else {
                    UIMsgBox.Show("Win Error " + win + " " + _totalWin);
                }
                return;
            }
            analysierDone = true;
        }
        private string traceRoundData(RoundData data) {
            return string.Empty;
        }
        /// <summary>
        /// Replays the parsed rounds against the packet. It checks the base grid, then for each
        /// bonus cascade predicts which cells survive the previous explosions and requires the
        /// packet to match them. shift counts 25-byte grids read so far.
        /// </summary>
        private bool reCheck(ByteArray data) {
            bool bonusStat = false;
            int[][] temp = new int[5][];
            for (i = 0; i < 5; i++) {
                temp[i] = new int[i % 2 + (i + 1) * 5];
            }
            shift = 0;
            for (i = 0; i < roundData.Count; i++) {
                if (i == 0) {//base
                    for (j = 0; j < 4; j++) {
                        for (k = 0; k < 5; k++) {
                            // Cells are column-major in the packet: offset 11 + column*5 + row.
                            // Only columns 0-3 exist in the base grid.
                            if (roundData[0].rollItem[0][j][rollIndex[j][k]] != data[k + j * 5 + 11]) {
                                if (!CGame37Main.m_bTestMod) {
                                    UIMsgBox.Show("Error1 " + j + " " + k + " " + roundData[0].rollItem[0][j][rollIndex[j][k]] + " - " + data[k + j * 5 + 11] + " - " + tracePackage(data) + " || " + traceRoundData(roundData[0]));
                                }
                                return false;
                            }
                        }
                    }
                    // Bonus rounds are only accepted when the base grid produced a bonus line.
                    if (roundData[0].bonusLine != -1) {
                        bonusStat = true;
                    }

                } else {
                    if (!bonusStat) {
                        if (!CGame37Main.m_bTestMod) {
                            UIMsgBox.Show("Error2 " + tracePackage(data) + " , " + traceRoundData(roundData[0]));
                        }
                        return false;
                    }
                    for (l = 0; l < roundData[i].rollItem.Count; l++) {
                        if (l == 0) {
                            for (j = 0; j < 4; j++) {
                                for (k = 0; k < 5; k++) {
                                    // The first cascade of a bonus round is a fresh board, so it
                                    // is compared directly, without prediction.
                                    if (roundData[i].rollItem[0][j][rollIndex[j][k]] != data[k + j * 5 + 31 + shift * 25]) {
                                        if (!CGame37Main.m_bTestMod) {
                                            UIMsgBox.Show("Error3 " + tracePackage(data) + " , " + traceRoundData(roundData[i]));
                                        }
                                        return false;
                                    }
                                }
                            }
                            shift += 1;
                            // temp starts as the strips of this cascade before its exploded cells
                            // are removed.
                            for (j = 4; j >= 0; j--) {
                                for (m = 0; m < roundData[i].rollItem[l][j].Length; m++) {
                                    temp[j][m] = roundData[i].rollItem[l][j][m];
                                }
                            }
                            for (j = 0; j < 5; j++) {
                                for (k = 0; k < 5; k++) {
                                    // Rows are handled top to bottom, so removing an upper cell
                                    // never moves a lower exploded one. Each removal pulls the
                                    // cells above it down one slot and leaves -1 at the top as an
                                    // unknown newcomer. For example, when row 0 of column 1
                                    // explodes, strip cell 1 takes cell 0's value and cell 0
                                    // becomes -1.
                                    if (roundData[i].explodeSet[l][k][j]) {
                                        for (m = rollIndex[j][k]; m > 0; m--) {
                                            temp[j][m] = temp[j][m - 1];
                                        }
                                        temp[j][0] = -1;
                                    }
                                }
                            }

                        } else {
                            for (j = 0; j < 5; j++) {
                                for (k = 0; k < 5; k++) {
                                    // A -1 slot accepts any byte from the packet, but every
                                    // surviving cell must equal the byte at its new position.
                                    if (temp[j][rollIndex[j][k]] == -1) {
                                        temp[j][rollIndex[j][k]] = data[31 + shift * 25 + j * 5 + k];
                                    } else if (temp[j][rollIndex[j][k]] != data[31 + shift * 25 + j * 5 + k]) {
                                        if (!CGame37Main.m_bTestMod) {
                                            UIMsgBox.Show("Error5 " + shift + "  " + l + " " + j + " " + k + " " + rollIndex[j][k] + " - " + temp[j][rollIndex[j][k]] + " , " + data[31 + shift * 25 + j * 5 + k] + " , " + (31 + shift * 25 + j * 5 + k));
                                        }
                                        return false;
                                    }
                                }
                            }

                            for (j = 4; j >= 0; j--) {
                                for (m = 0; m < roundData[i].rollItem[l][j].Length; m++) {
                                    temp[j][m] = roundData[i].rollItem[l][j][m];
                                }
                            }
                            for (j = 0; j < 5; j++) {
                                for (k = 0; k < roundData[i].rollItem[l][j].Length; k++) {
                                    if (temp[j][k] != -1) {
                                        if (temp[j][k] != roundData[i].rollItem[l][j][k]) {
                                            if (!CGame37Main.m_bTestMod) {
                                                UIMsgBox.Show("Error4 " + tracePackage(data) + " , " + traceRoundData(roundData[i]));
                                            }
                                            return false;
                                        }
                                    }
                                }
                            }
                            // Rebuilds the predicted strips for the next cascade from this
                            // cascade's cells minus its explosions.
                            for (j = 0; j < 5; j++) {

                                for (m = 0; m < roundData[i].rollItem[l][j].Length; m++) {
                                    temp[j][m] = roundData[i].rollItem[l][j][m];
                                }
                                for (k = 0; k < 5; k++) {
                                    if (roundData[i].explodeSet[l][k][j]) {
                                        for (m = rollIndex[j][k]; m > 0; m--) {
                                            temp[j][m] = temp[j][m - 1];
                                        }
                                        temp[j][0] = -1;
                                    }
                                }
                            }
                            shift += 1;
                        }

                    }

                }

            }
            return true;
        }

        /// <summary>
        /// Builds full column strips for each cascade of tempData, working backwards from the last
        /// cascade, whose visible cells come from winItem. Each earlier cascade is derived by
        /// undoing the fall caused by its own explosions. The strip lists hold itemTable objects
        /// and their references, not fresh copies.
        /// </summary>
        private void setRollItem(bool isBonus, int index, int explodeCount) {

            tempRollItem = new List<CAnalysisItem>[explodeCount][];
            tempRollItem[explodeCount - 1] = new List<CAnalysisItem>[5];

            for (i = 0; i < 5; i++) {
                tempRollItem[explodeCount - 1][i] = new List<CAnalysisItem>();

                for (j = 0; j < itemTable[i].Length; j++) {
                    if (i == 4) {
                        // Random filler for the hidden strip cells. Column 4 draws 0-4, so it
                        // never gets symbol 5, while the other columns draw 0-5.
                        itemTable[i][j].setItem(UnityEngine.Random.Range(0, 5));
                    } else {
                        itemTable[i][j].setItem(UnityEngine.Random.Range(0, 6));
                    }
                    tempRollItem[explodeCount - 1][i].Add(itemTable[i][j]);
                }
                for (j = 0; j < 5; j++) {
                    // The visible cells are overwritten with the parsed symbols. In the base round
                    // only columns 0-3 were read, so column 4 gets the zeros from winItem's
                    // allocation.
                    tempRollItem[explodeCount - 1][i][rollIndex[i][j]].setItem(winItem[explodeCount - 1][i][j]);
                }
            }

            for (k = explodeCount - 2; k >= 0; k--) {
                tempRollItem[k] = new List<CAnalysisItem>[5];
                for (i = 4; i >= 0; i--) {
                    tempRollItem[k][i] = new List<CAnalysisItem>();
                    for (j = 0; j < itemTable[i].Length; j++) {
                        tempRollItem[k][i].Add(tempRollItem[k + 1][i][j]);
                    }
                    for (j = 4; j >= 0; j--) {
                        // Exploded rows are undone bottom-up. The exploded symbol is reinserted
                        // just after its visible slot and the top cell is dropped, so cells that
                        // had fallen in move back up one slot.
                        if (tempData.explodeSet[k][j][i]) {
                            tempRollItem[k][i].Insert(rollIndex[i][j] + 1, new CAnalysisItem(winItem[k][i][j]));
                            tempRollItem[k][i].RemoveAt(0);
                        }
                    }
                }
                for (i = 0; i < 5; i++) {
                    for (j = 0; j < 5; j++) {
                        // The visible slots then take cascade k's symbols, including the
                        // reinserted ones.
                        tempRollItem[k][i][rollIndex[i][j]].setItem(winItem[k][i][j]);
                    }
                }
            }

            for (i = 0; i < explodeCount; i++) {
                // rollItem ends in cascade order 0 to explodeCount-1, lined up with explodeSet and
                // lineWin.
                tempData.rollItem.Add(toArray(tempRollItem[i]));
            }
        }

        private int[][] toArray(List<CAnalysisItem>[] sorce) {
            int[][] temp = new int[sorce.Length][];
            for (int i = 0; i < sorce.Length; i++) {
                temp[i] = new int[sorce[i].Count];
                for (int j = 0; j < sorce[i].Count; j++) {
                    temp[i][j] = sorce[i][j].item;
                }
            }
            return temp;
        }

        /// <summary>
        /// Reads one grid into winItem[times], scores every row and appends the row wins, win
        /// marks, explode flags and grid total to tempData. It also adds each payout to the running
        /// win.
        /// </summary>
        private void setWinData(bool isBonus, int index, ByteArray data, int times, long bet) {
            winItem.Add(new int[][] { new int[5], new int[5], new int[5], new int[5], new int[5] });
            tempLineWin = new long[][] { new long[3], new long[3], new long[3], new long[3], new long[3] };
            tempLineWinItem = new int[][]{ new int[3], new int[3], new int[3], new int[3], new int[3] };
            tempExplodeSet = new bool[][] { new bool[5], new bool[5], new bool[5], new bool[5], new bool[5] };
            for (i = 0; i < 5; i++) {
                for (j = 0; j < 3; j++) {
                    tempLineWin[i][j] = 0;
                    tempLineWinItem[i][j] = 0;
                }
                for (j = 0; j < 5; j++) {
                    tempExplodeSet[i][j] = false;
                }
            }

            if (isBonus) {
                // Base grids have 20 cells (4 columns); bonus grids have 25 (5 columns).
                j = 25;//bonus
            } else {
                j = 20; //base
            }
            for (i = 0; i < j; i++) {
                // Cells must be 0-5, where 5 is the wild that counts toward every symbol in the
                // matching below.
                if (data[i + index + 11] >= 0 && data[i + index + 11] < 6) {
                    winItem[times][i / 5][i % 5] = data[i + index + 11];
                } else {
                    UIMsgBox.Show("setWinData Data Error:" + data[i + index + 11] + " " + i + " " + index + " " + tracePackage(data));
                    return;
                }
            }


            tempWin = 0;

            if (isBonus) {
                l = 5;
            } else {
                l = 4;
            }

            // Each i is a row; m counts the paid entries stored for that row in its three slots.
            for (i = 0; i < 5; i++) {
                m = 0;
                for (j = 5; j >= 0; j--) {
                    count = 0;
                    winMark = 0;
                    isWild = true;
                    // Matches need not be adjacent. Any column in the row holding the symbol or a
                    // wild counts.
                    for (k = 0; k < l; k++) {
                        if (winItem[times][k][i] == j || winItem[times][k][i] == 5) {
                            count++;
                            // Marks matching columns as decimal digits, e.g. columns 0, 1 and 3
                            // give 1 + 10 + 1000 = 1011.
                            winMark += (int)Mathf.Pow(10, k);
                            if (winItem[times][k][i] != 5) {
                                isWild = false;
                            }
                        }
                    }

                    // In the base grid, a row of four wilds sets bonusLine to that row, and j = -1
                    // ends the symbol scan for the row.
                    if (j == 5 && count == 4 && !isBonus) {
                        tempData.bonusLine = i;
                        j = -1;
                    } else if (!isWild && count >= 3) {
                        // E.g. symbol 3 with four matches at bet 50: 25*50/10 = 125.
                        tempVaule = score[j][count - 3] * bet / 10;
                        tempLineWin[i][m] = tempVaule;
                        tempLineWinItem[i][m] = winMark;
                        tempWin += tempVaule;
                        win += tempVaule;
                        m++;
                        // In a bonus cascade every cell of a paying match, wilds included,
                        // explodes. tempExplodeSet is indexed [row][column].
                        if (isBonus) {
                            for (k = 0; k < l; k++) {
                                if (winItem[times][k][i] == j || winItem[times][k][i] == 5) {
                                    tempExplodeSet[i][k] = true;
                                }
                            }

                        }
                    }
                }
            }
            tempData.explodeSet.Add(tempExplodeSet);
            tempData.lineWin.Add(tempLineWin);
            tempData.lineWinItem.Add(tempLineWinItem);
            tempData.totalWin.Add(tempWin);
        }

        private void resetTempData() {
            tempData = new RoundData();
        }

        private int setData(ByteArray data, int index, bool isBonus, long bet) {
            // Cleared for each round, so winItem[times] lines up with this round's cascade
            // numbers.
            winItem.Clear();
            if (!isBonus) {
                //base
                {
                    resetTempData();
                    setWinData(false, index, data, 0, bet);
                    setRollItem(false, index, 1);
                    roundData.Add(tempData);
                    // 20 is the number of base cells consumed, used by analysisData as the next
                    // index.
                    return 20;
                }
            }
            resetTempData();
            explodeCount = 0;
            // Continues only while a whole 25-cell grid fits past the header: index + 35 < Count.
            while (index < data.Count - 35) {
                tempData.isBonus = true;
                setWinData(true, index, data, explodeCount, bet);
                index += 25;
                explodeCount += 1;
                // The chain stops after the first grid with no win. That grid is still recorded as
                // the round's last cascade.
                if (tempWin <= 0) {
                    break;
                }
            }

            setRollItem(true, index, explodeCount);
            roundData.Add(tempData);
            return index;
        }

        /// <summary>
        /// Joins every byte with commas for error messages. It uses the shared field i as its
        /// counter.
        /// </summary>
        private string tracePackage(ByteArray data) {
            string temp = string.Empty;
            for (i = 0; i < data.Count - 1; i++) {
                temp += data[i] + ",";
            }
            temp += data[i];
            return temp;
        }
    }
}

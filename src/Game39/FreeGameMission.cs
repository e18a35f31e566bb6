/*
 * Holds the state of one free-game round and works out which of the 20 board cells end up flagged
 * in isIconFinish. Callers load the board with SetFreeGameMainResultData and turn on a transform
 * mode through SetGenius, SetIndiana or SetTreeHouse. SetBone and SetReSpinData only store data.
 * SetIconFinish then rewrites a copy of the board for the active mode, with Genius taking priority
 * over Indiana and Indiana over TreeHouse. CheckLine scans the first 18 lines for three or more
 * equal leading icons, and JudgeWildLine scans 18 or all 68 lines for runs completed by the values
 * 9, 24, 25 and 26. SetIndiana and SetTreeHouse read freeGameMainResult, so the board must be
 * loaded before them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game39
{
    /// <summary> 免費遊戲任務判斷 </summary>
    public class FreeGameMission
    {
        /// <summary>
        /// 主遊戲滿版
        /// </summary>
        public bool isSkeletonGame;
        /// <summary>
        /// 是否有小丑滿版(一般、藍點) * 7
        /// </summary>
        private bool isRateWild;

        /// <summary>
        /// 是否重轉
        /// </summary>
        public bool isReSpin;
        /// <summary>
        /// 重轉結果
        /// </summary>
        public List<int> tempReSpinResult = new List<int>();
        /// <summary>
        /// 重轉中3 3個Icon
        /// </summary>
        public int reSpinIconNum;

        /// <summary>
        /// 滿版WILD
        /// </summary>
        public int[] specialSlotRateWild = new int[4];

        /// <summary>
        /// 骨頭魔術師
        /// </summary>
        public bool isBone;

        /// <summary>
        /// 骨頭魔術師倍率圖種類
        /// </summary>
        public int[] selectboneRateIconIndex = new int[3];

        /// <summary>
        /// 骨頭魔術師滿版倍率
        /// </summary>
        public long[] allBoneRate = new long[20];

        /// <summary>
        /// 天才特技師
        /// </summary>
        public bool isGenius;

        /// <summary>
        /// 天才特技師IconIndex
        /// </summary>
        public int[] changeSlotRow; // 天才特技師IconIndex

        /// <summary>
        /// 印地安婆婆 WILD化index
        /// </summary>
        public int targetIconIndex;

        /// <summary>
        /// 是否印地安婆婆
        /// </summary>
        public bool isIndiana;

        /// <summary>
        /// 是否樹屋遊戲
        /// </summary>
        public bool isTreeHouse;

        /// <summary>
        /// 免費遊戲盤面陣列
        /// </summary>
        public long[] freeGameMainResult = new long[20];

        /// <summary>
        /// 重轉陣列
        /// </summary>
        public long[] reSpinResult = new long[20]; // 重轉陣列

        /// <summary>
        /// 需要變換的IconIndex
        /// </summary>
        public bool[] changeSlotIndex = new bool[20];
        /// <summary>
        /// 需要變換的IconIndex
        /// </summary>
        public int[] changeIcon = new int[] {
            -1, -1, -1, -1, -1,
            -1, -1, -1, -1, -1,
            -1, -1, -1, -1, -1,
            -1, -1, -1, -1, -1
        };

        /// <summary>
        /// 遊戲icon最終結果
        /// </summary>
        public bool[] isIconFinish = new bool[20];

        /// <summary>
        /// 滾輪列線表
        /// </summary>
        private int[][] rowData = new int[5][];
        /// <summary>
        /// 線組成表
        /// </summary>
        private int[][] lines = new int[68][];

        /// <summary>
        /// Nothing is set up here: changeSlotRow stays null until SetGenius runs, and rowData and
        /// lines hold empty slots until SetIconFinish replaces them.
        /// </summary>
        public FreeGameMission() { }

        /// <summary> 免費遊戲主遊戲陣列 </summary>
        public void SetFreeGameMainResultData(long[] freeGameMainResultValue)
        {
            // Copies exactly 20 cells, so the input must hold at least 20; any extra entries are
            // ignored.
            for (int i = 0; i < 20; i++)
            {
                freeGameMainResult[i] = freeGameMainResultValue[i];


                // 處理樹屋遊戲slot 要變得icon
                if (isTreeHouse)
                {
                    // Marks are recomputed only when SetTreeHouse has already run, so a board
                    // loaded afterwards gets fresh marks: a cell is marked for 0, 1 or 2 and
                    // cleared otherwise. Without TreeHouse mode, changeSlotIndex is left
                    // untouched.
                    if (freeGameMainResult[i] == 0 || freeGameMainResult[i] == 1 || freeGameMainResult[i] == 2)
                    {
                        changeSlotIndex[i] = true;
                    }
                    else {
                        changeSlotIndex[i] = false;
                    }
                }
            }
        }

        /// <summary> 免費遊戲中重轉 </summary>
        public void SetReSpinData(int[] reSpinResultValue)
        {
            // Values are appended, so tempReSpinResult keeps growing over repeated calls; nothing
            // in this class clears it.
            for (int i = 0; i < reSpinResultValue.Length; i++)
            {
                tempReSpinResult.Add(reSpinResultValue[i]);
            }
            // reSpinIconNum counts only this call's values, not the list total; an empty array
            // gives 0 and turns isReSpin off.
            reSpinIconNum = reSpinResultValue.Length;
            isReSpin = reSpinIconNum > 0;
        }

        /// <summary> 骨頭魔術師 </summary>
        public void SetBone(long[] allBoneRateFG, int[] selectboneRateIndexFG)
        {
            isBone = true;
            // Both arrays are stored by reference, replacing the 20-element defaults, so later
            // changes the caller makes to them show up here.
            allBoneRate = allBoneRateFG;
            selectboneRateIconIndex = selectboneRateIndexFG;
        }

        /// <summary> 天才特技師 </summary>
        public void SetGenius(List<int> changeSlotRowFGValue)
        {
            isGenius = true;

            // 亂數取得列表
            changeSlotRow = new int[changeSlotRowFGValue.Count];

            // The count is read before the loop because RemoveAt shrinks the list on every pass.
            int changeSlotRowSize = changeSlotRowFGValue.Count;

            int tempChangeSlotRowIndex = 0;

            for (int i = 0; i < changeSlotRowSize; i++)
            {
                // Random.Range with int arguments excludes the upper bound, so the index always
                // falls inside the shrinking list; e.g. from [1, 3, 4] a draw of 1 takes 3 and
                // leaves [1, 4].
                tempChangeSlotRowIndex = UnityEngine.Random.Range(0, changeSlotRowFGValue.Count);
                changeSlotRow[i] = changeSlotRowFGValue[tempChangeSlotRowIndex];
                // Removing each drawn entry gives a random order without repeats, and it also
                // empties the caller's list.
                changeSlotRowFGValue.RemoveAt(tempChangeSlotRowIndex);
            }
        }

        /// <summary> 印地安婆婆 </summary>
        public void SetIndiana(int targetIconIndexValue)
        {
            // The flag is cleared first and set again only if some cell holds 3 through 8, so a
            // board with none of those leaves Indiana mode off.
            isIndiana = false;

            targetIconIndex = targetIconIndexValue;
            for (int i = 0; i < 20; i++)
            {
                // All 20 marks are overwritten here, so marks left by SetTreeHouse are replaced.
                // The board must already be loaded.
                if (freeGameMainResult[i] == 3 ||
                     freeGameMainResult[i] == 4 ||
                     freeGameMainResult[i] == 5 ||
                     freeGameMainResult[i] == 6 ||
                     freeGameMainResult[i] == 7 ||
                      freeGameMainResult[i] == 8)
                {
                    changeSlotIndex[i] = true;
                    isIndiana = true;
                }
                else {
                    changeSlotIndex[i] = false;
                }
            }
        }

        /// <summary> 樹屋遊戲 </summary>
        public void SetTreeHouse()
        {
            // Unlike SetIndiana, the flag is set even when no cell holds 0, 1 or 2.
            isTreeHouse = true;

            for (int i = 0; i < 20; i++)
            {
                if (freeGameMainResult[i] == 0 ||
                    freeGameMainResult[i] == 1 ||
                      freeGameMainResult[i] == 2)
                {
                    changeSlotIndex[i] = true;
                }
                else {
                    changeSlotIndex[i] = false;
                }
            }
        }

        /// <summary> 結算遊戲icon最終結果 </summary>
        public void SetIconFinish(int[][] rowDataValue, int[][] linesValue)
        {
            // Works on a copy so freeGameMainResult keeps the board as received; only the copy is
            // rewritten for the line checks.
            List<long> tempresult = new List<long>();

            for (int i = 0; i < 20; i++)
            {
                tempresult.Add(freeGameMainResult[i]);
            }

            // rowData[r] lists the board cells of row r. Each lines entry lists five board cells
            // in the order the line checks read them, as positions 0 to 4.
            rowData = rowDataValue;
            lines = linesValue;

            // 轉成一樣icon
            if (isGenius)
            {
                // Every cell of each chosen row becomes 9 unless it already holds 10, and is
                // flagged finished whatever the line checks find. Each changeSlotRow value must be
                // a valid index into rowData.
                for (int i = 0; i < changeSlotRow.Length; i++)
                {
                    for (int j = 0; j < rowData[changeSlotRow[i]].Length; j++)
                    {
                        // Flags are only ever set to true in this class, so flags from earlier
                        // calls stay set.
                        if (tempresult[rowData[changeSlotRow[i]][j]] != 10)
                        {
                            tempresult[rowData[changeSlotRow[i]][j]] = 9;
                            isIconFinish[rowData[changeSlotRow[i]][j]] = true;
                        }
                    }
                }
            }
            else if (isIndiana)
            {
                // 轉成一樣iconIndex
                for (int i = 0; i < changeSlotIndex.Length; i++)
                {
                    // Cells 8, 9, 10 and 14 are never rewritten in Indiana or TreeHouse mode.
                    // Every other marked cell takes targetIconIndex and is flagged finished.
                    if (i != 8 && i != 9 && i != 10 && i != 14 && changeSlotIndex[i] == true)
                    {
                        tempresult[i] = targetIconIndex;
                        isIconFinish[i] = true;
                    }
                }
            }
            else if (isTreeHouse)
            {   // 轉成一樣iconIndex
                for (int i = 0; i < changeSlotIndex.Length; i++)
                {
                    // Same exclusions as Indiana mode, but marked cells become 9.
                    if (i != 8 && i != 9 && i != 10 && i != 14 && changeSlotIndex[i] == true)
                    {
                        tempresult[i] = 9;
                        isIconFinish[i] = true;
                    }
                }
            }

            // The line checks run on the rewritten copy, so converted cells take part in matches.
            CheckLine(tempresult);
        }

        /// <summary>  檢查所有線 </summary>
        private void CheckLine(List<long> results)
        {
            // Only the first 18 lines are checked here. A line can flag cells only if its first
            // cell is 8 or lower and its first three cells are equal.
            for (int a = 0; a < 18; a++)
            {
                if (results[lines[a][0]] > 8)
                    continue;
                if (results[lines[a][0]] == results[lines[a][1]])
                {
                    if (results[lines[a][1]] == results[lines[a][2]])
                    {
                        // The tests below are tried in order, and the first match ends work on the
                        // line; a line whose fourth or fifth cell fits none of them flags nothing.
                        // Here the fourth cell differs, is below 11 and is not 9, so only three
                        // cells count; e.g. 2, 2, 2, 5, 7 flags three.
                        if (results[lines[a][0]] != results[lines[a][3]] &&
                            results[lines[a][3]] < 11 &&
                            results[lines[a][3]] != 9)
                        { // G G G A B
                            for (int i = 0; i < 3; i++)
                                isIconFinish[lines[a][i]] = true;

                            continue;
                        }

                        // Four cells count in two cases. The fourth cell matches and the fifth is
                        // a different value below 11 other than 9. Or the fourth is 9, 24, 25 or
                        // 26 and the fifth is such a value. E.g. 2, 2, 2, 2, 6 or 2, 2, 2, 24, 6.
                        if ((results[lines[a][0]] == results[lines[a][3]] &&
                              results[lines[a][0]] != results[lines[a][4]] &&
                              results[lines[a][4]] < 11 &&
                              results[lines[a][4]] != 9) ||
                              (results[lines[a][0]] != results[lines[a][3]] &&
                              results[lines[a][0]] != results[lines[a][4]] &&
                              results[lines[a][4]] < 11 &&
                              results[lines[a][4]] != 9 &&
                             (results[lines[a][3]] == 9 ||
                              results[lines[a][3]] == 24 ||
                              results[lines[a][3]] == 25 ||
                              results[lines[a][3]] == 26)))
                        { // G G G A A 或 G G G A B
                            for (int i = 0; i < 4; i++)
                                isIconFinish[lines[a][i]] = true;

                            continue;
                        }

                        // All five cells are equal. The 9-and-10 guard on the fourth cell always
                        // holds here, because the first cell is already known to be 8 or lower.
                        if (results[lines[a][0]] == results[lines[a][3]] &&
                            results[lines[a][0]] == results[lines[a][4]] &&
                            (results[lines[a][3]] != 9 &&
                             results[lines[a][3]] != 10))
                        {//G G G G G
                            for (int i = 0; i < 5; i++)
                                isIconFinish[lines[a][i]] = true;

                            continue;
                        }

                        // The fourth cell matches and the fifth is 9, so all five cells count.
                        if (results[lines[a][0]] == results[lines[a][3]] &&
                            results[lines[a][0]] != results[lines[a][4]] &&
                            results[lines[a][4]] == 9)
                        {//G G G G W
                            for (int i = 0; i < 5; i++)
                                isIconFinish[lines[a][i]] = true;

                            continue;
                        }

                        // The fourth cell is 9, 24, 25 or 26 and the fifth matches the first, so
                        // five cells count.
                        if (results[lines[a][0]] != results[lines[a][3]] &&
                            results[lines[a][0]] == results[lines[a][4]] &&
                            (results[lines[a][3]] == 9 ||
                             results[lines[a][3]] == 24 ||
                             results[lines[a][3]] == 25 ||
                             results[lines[a][3]] == 26)
                            )
                        {//G G G A G
                            for (int i = 0; i < 5; i++)
                                isIconFinish[lines[a][i]] = true;

                            continue;
                        }

                        // The fourth cell is 9, 24, 25 or 26 and the fifth is 9, so five cells
                        // count. Throughout these tests the fifth position accepts only 9, never
                        // 24 to 26.
                        if (results[lines[a][0]] != results[lines[a][3]] &&
                            results[lines[a][0]] != results[lines[a][4]] &&
                            results[lines[a][4]] == 9 &&
                            (results[lines[a][3]] == 9 ||
                             results[lines[a][3]] == 24 ||
                             results[lines[a][3]] == 25 ||
                             results[lines[a][3]] == 26))
                        {//G G G A W
                            for (int i = 0; i < 5; i++)
                                isIconFinish[lines[a][i]] = true;

                            continue;
                        }
                    }
                }
            }


            // Any of cells 8, 9, 10 or 14 above 0 widens JudgeWildLine from 18 lines to all 68, so
            // lines must then hold 68 entries.
            if (results[8] > 0 ||
                results[9] > 0 ||
                results[10] > 0 ||
                results[14] > 0)
            {
                isRateWild = true;
            }
            else
            {
                isRateWild = false;
            }

            // Runs after the plain scan. A cell flagged in both passes simply stays flagged.
            JudgeWildLine(results);
        }

        /// <summary> 判斷wild線 </summary>
        public void JudgeWildLine(List<long> results)
        {
            // Uses the isRateWild value from the last CheckLine run; it is false before any run,
            // so a direct call then checks only 18 lines.
            int judgeNum = 0;
            if (!isRateWild)
            {
                judgeNum = 18;
            }
            else
            {
                judgeNum = 68;
            }

            // 開始判斷
            for (int a = judgeNum, b = 0; b < a; b++)
            {
                // W A A A A
                if (results[lines[b][0]] == 9)
                {
                    // First cell is 9, second is 8 or lower and the third equals it. The run
                    // extends to the fourth cell if it equals the second or is 9, 24, 25 or 26,
                    // and to the fifth if it equals the second or is 9. E.g. 9, 3, 3, 3, 7 flags
                    // four cells. Each matched pattern ends with continue, skipping later ones.
                    if (results[lines[b][1]] <= 8)
                    {
                        if (results[lines[b][1]] == results[lines[b][2]])
                        {
                            if (results[lines[b][1]] == results[lines[b][3]] ||
                                results[lines[b][3]] == 9 ||
                                results[lines[b][3]] == 24 ||
                                results[lines[b][3]] == 25 ||
                                results[lines[b][3]] == 26)
                            {
                                if (results[lines[b][1]] == results[lines[b][4]] ||
                                    results[lines[b][4]] == 9)
                                {
                                    for (int i = 0; i < 5; i++)
                                        isIconFinish[lines[b][i]] = true;
                                }
                                else
                                {

                                    for (int i = 0; i < 4; i++)
                                        isIconFinish[lines[b][i]] = true;
                                }
                            }
                            else
                            {
                                for (int i = 0; i < 3; i++)
                                    isIconFinish[lines[b][i]] = true;
                            }

                            continue;
                        }
                    }
                }

                // A W A A A
                if (results[lines[b][1]] == 9 ||
                   results[lines[b][1]] == 24 ||
                   results[lines[b][1]] == 25 ||
                   results[lines[b][1]] == 26)
                {
                    // Second cell is 9, 24, 25 or 26, and the first cell, 8 or lower, must equal
                    // the third. The same extension is then measured against the first cell; e.g.
                    // 4, 24, 4, 9, 9 flags all five.
                    if (results[lines[b][0]] <= 8)
                    {
                        if (results[lines[b][0]] == results[lines[b][2]])
                        {
                            if (results[lines[b][0]] == results[lines[b][3]] ||
                                results[lines[b][3]] == 9 ||
                                results[lines[b][3]] == 24 ||
                                results[lines[b][3]] == 25 ||
                                results[lines[b][3]] == 26)
                            {
                                if (results[lines[b][0]] == results[lines[b][4]] ||
                                    results[lines[b][4]] == 9)
                                {
                                    for (int i = 0; i < 5; i++)
                                        isIconFinish[lines[b][i]] = true;
                                }
                                else
                                {

                                    for (int i = 0; i < 4; i++)
                                        isIconFinish[lines[b][i]] = true;
                                }
                            }
                            else
                            {
                                for (int i = 0; i < 3; i++)
                                    isIconFinish[lines[b][i]] = true;
                            }

                            continue;
                        }
                    }
                }

                // A A W A A
                if (results[lines[b][2]] == 9 ||
                   results[lines[b][2]] == 24 ||
                   results[lines[b][2]] == 25 ||
                   results[lines[b][2]] == 26)
                {
                    // Third cell is 9, 24, 25 or 26, and the first two are equal and 8 or lower;
                    // the extension is measured against the first cell.
                    if (results[lines[b][0]] <= 8)
                    {
                        if (results[lines[b][0]] == results[lines[b][1]])
                        {
                            if (results[lines[b][0]] == results[lines[b][3]] ||
                                results[lines[b][3]] == 9 ||
                                results[lines[b][3]] == 24 ||
                                results[lines[b][3]] == 25 ||
                                results[lines[b][3]] == 26)
                            {
                                if (results[lines[b][0]] == results[lines[b][4]] ||
                                    results[lines[b][4]] == 9)
                                {
                                    for (int i = 0; i < 5; i++)
                                        isIconFinish[lines[b][i]] = true;
                                }
                                else
                                {

                                    for (int i = 0; i < 4; i++)
                                        isIconFinish[lines[b][i]] = true;
                                }
                            }
                            else
                            {
                                for (int i = 0; i < 3; i++)
                                    isIconFinish[lines[b][i]] = true;
                            }

                            continue;
                        }
                    }
                }

                // W A W A A 或 W W A A A
                if (results[lines[b][0]] == 9)
                {
                    // First cell is 9 and second is 9, 24, 25 or 26. The third cell, 8 or lower,
                    // is the icon the fourth and fifth are compared with, and at least three cells
                    // count.
                    if (results[lines[b][1]] == 9 ||
                        results[lines[b][1]] == 24 ||
                        results[lines[b][1]] == 25 ||
                        results[lines[b][1]] == 26)
                    {
                        if (results[lines[b][2]] <= 8)
                        {
                            if (results[lines[b][2]] == results[lines[b][3]] ||
                                results[lines[b][3]] == 9 ||
                                results[lines[b][3]] == 24 ||
                                results[lines[b][3]] == 25 ||
                                results[lines[b][3]] == 26)
                            {
                                if (results[lines[b][2]] == results[lines[b][4]] ||
                                    results[lines[b][4]] == 9)
                                {
                                    for (int i = 0; i < 5; i++)
                                        isIconFinish[lines[b][i]] = true;
                                }
                                else
                                {

                                    for (int i = 0; i < 4; i++)
                                        isIconFinish[lines[b][i]] = true;
                                }
                            }
                            else
                            {
                                for (int i = 0; i < 3; i++)
                                    isIconFinish[lines[b][i]] = true;
                            }

                            continue;
                        }
                    }
                }

                // W A A W A
                if (results[lines[b][0]] == 9)
                {
                    // First cell is 9, third is one of 9, 24, 25, 26, and second is 8 or lower;
                    // the second cell's icon is carried to the fourth and fifth.
                    if (results[lines[b][2]] == 9 ||
                         results[lines[b][2]] == 24 ||
                         results[lines[b][2]] == 25 ||
                         results[lines[b][2]] == 26)
                    {
                        if (results[lines[b][1]] <= 8)
                        {
                            if (results[lines[b][1]] == results[lines[b][3]] ||
                                results[lines[b][3]] == 9 ||
                                results[lines[b][3]] == 24 ||
                                results[lines[b][3]] == 25 ||
                                results[lines[b][3]] == 26)
                            {
                                if (results[lines[b][1]] == results[lines[b][4]] ||
                                    results[lines[b][4]] == 9)
                                {
                                    for (int i = 0; i < 5; i++)
                                        isIconFinish[lines[b][i]] = true;
                                }
                                else
                                {

                                    for (int i = 0; i < 4; i++)
                                        isIconFinish[lines[b][i]] = true;
                                }
                            }
                            else
                            {
                                for (int i = 0; i < 3; i++)
                                    isIconFinish[lines[b][i]] = true;
                            }

                            continue;
                        }
                    }
                }

                // Ａ W A A　W 或 A A W W　A
                if (results[lines[b][1]] == 9 ||
                    results[lines[b][1]] == 24 ||
                    results[lines[b][1]] == 25 ||
                    results[lines[b][1]] == 26)
                {
                    // Second and third cells are both among 9, 24, 25, 26 and the first is 8 or
                    // lower; the first cell's icon is carried forward.
                    if (results[lines[b][2]] == 9 ||
                        results[lines[b][2]] == 24 ||
                        results[lines[b][2]] == 25 ||
                        results[lines[b][2]] == 26)
                    {
                        if (results[lines[b][0]] <= 8)
                        {
                            if (results[lines[b][0]] == results[lines[b][3]] ||
                                results[lines[b][3]] == 9 ||
                                results[lines[b][3]] == 24 ||
                                results[lines[b][3]] == 25 ||
                                results[lines[b][3]] == 26)
                            {
                                if (results[lines[b][0]] == results[lines[b][4]] ||
                                    results[lines[b][4]] == 9)
                                {
                                    for (int i = 0; i < 5; i++)
                                        isIconFinish[lines[b][i]] = true;
                                }
                                else
                                {

                                    for (int i = 0; i < 4; i++)
                                        isIconFinish[lines[b][i]] = true;
                                }
                            }
                            else
                            {
                                for (int i = 0; i < 3; i++)
                                    isIconFinish[lines[b][i]] = true;
                            }

                            continue;
                        }
                    }
                }

                // W A W W W
                if (results[lines[b][0]] == 9)
                {
                    // Reached only when no earlier pattern matched. A line is skipped outright
                    // unless it starts with 9 followed by two values from 9, 24, 25, 26.
                    if (results[lines[b][1]] != 9 &&
                         results[lines[b][1]] != 24 &&
                         results[lines[b][1]] != 25 &&
                         results[lines[b][1]] != 26)
                        continue;

                    if (results[lines[b][2]] != 9 &&
                         results[lines[b][2]] != 25 &&
                         results[lines[b][2]] != 24 &&
                         results[lines[b][2]] != 26)
                    {
                        continue;
                    }

                    // W A W W W
                    if (results[lines[b][3]] <= 8)
                    {
                        // The first three cells are all from that set, so the icon comes from the
                        // fourth cell; a fourth of 8 or lower equal to the fifth gives five cells.
                        if (results[lines[b][3]] == results[lines[b][4]])
                        {
                            for (int i = 0; i < 5; i++)
                                isIconFinish[lines[b][i]] = true;

                            continue;
                        }
                    }

                    // The fourth cell is also from the set and the fifth is 8 or lower, so five
                    // cells count. A fourth from the set with a fifth above 8 flags nothing.
                    if (results[lines[b][3]] == 9 ||
                        results[lines[b][3]] == 24 ||
                        results[lines[b][3]] == 25 ||
                        results[lines[b][3]] == 26)
                    {
                        if (results[lines[b][4]] <= 8)
                        {
                            for (int i = 0; i < 5; i++)
                                isIconFinish[lines[b][i]] = true;

                            continue;
                        }
                    }

                    // W W W A A、W W W A WD
                    if (results[lines[b][3]] <= 8)
                    {
                        // The fourth cell is 8 or lower and the fifth is 9, so five cells count.
                        if (results[lines[b][4]] == 9)
                        {
                            for (int i = 0; i < 5; i++)
                                isIconFinish[lines[b][i]] = true;

                            continue;
                        }
                    }


                    if (results[lines[b][3]] <= 8)
                    {
                        // A fifth cell above 8 other than 10 leaves the line unflagged. Otherwise
                        // a fifth that differs from the fourth gives four cells; e.g. 9, 9, 24, 5,
                        // 10 flags the first four.
                        if (results[lines[b][4]] > 8 &&
                            results[lines[b][4]] != 10)
                            continue;
                        // W W W A B
                        if (results[lines[b][3]] != results[lines[b][4]])
                        {
                            for (int i = 0; i < 4; i++)
                                isIconFinish[lines[b][i]] = true;
                        }
                    }
                }
            }
        }
    }
}

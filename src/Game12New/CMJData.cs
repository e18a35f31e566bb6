/*
 * Keeps one side's tiles: m_listHand holds MGObject tiles with a number 編號 and a state, and
 * m_listSea holds the discarded numbers. Sort keeps the hand's order, with non-手牌 blocks of three
 * at the front and the remaining 手牌 tiles after them in ascending number. Discard, Gun, Eat and
 * Bump change states or counts and then call Sort. Bump and Gun case 2 mark tiles directly after
 * the first match, so they depend on that order. A plain hand holds 13 tiles, and 14 after
 * SetDrawMJ appends a drawn one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game12New
{
    /// <summary>
    /// 麻將手牌資料
    /// </summary>
    public class CMJData
    {
        /// <summary>
        /// Non-手牌 blocks come first in groups of three, then the free tiles; index 13 holds a drawn
        /// 14th tile when there is one.
        /// </summary>
        public List<MGObject> m_listHand = new List<MGObject>();
        public List<int> m_listSea = new List<int>();

        #region Hand
        /// <summary>
        /// 設定手牌，null為空牌
        /// </summary>
        /// <param name="listNum">編號</param>
        /// <param name="listState">狀態</param>
        public void SetHand(List<int> listNum, List<int> listState = null)
        {
            m_listHand.Clear();

            // A null list gives 13 blank tiles of number 0 in state 手牌.
            if (listNum == null)
            {
                for (int i = 0; i < 13; i++)
                {
                    m_listHand.Add(InitMGObject());
                }
            }
            else
            {
                // A short list only logs, and the hand is still built at that length; listState,
                // when given, must be at least as long as listNum.
                if (listNum.Count < 13)
                {
                    Debug.Log("Error,手牌Count = " + listNum.Count);
                }

                for (int i = 0, length = listNum.Count; i < length; i++)
                {
                    if (listState != null)
                    {
                        m_listHand.Add(InitMGObject(listNum[i], listState[i]));
                    }
                    else
                    {
                        m_listHand.Add(InitMGObject(listNum[i]));
                    }
                    
                }
            }
        }

        /// <summary>
        /// 設定手牌，但不改狀態
        /// </summary>
        public void SetHandKeepState(List<int> listNum)
        {
            // Overwrites numbers in place while keeping states and order; the hand needs at least
            // listNum.Count tiles.
            for (int i = 0, length = listNum.Count; i < length; i++)
            {
                m_listHand[i].編號 = listNum[i];
            }
        }
        #endregion

        #region Draw
        /// <summary>
        /// 摸牌
        /// </summary>
        /// <param name="iNum"></param>
        public void SetDrawMJ(int iNum)
        {
            // Appended without sorting, so the new tile sits at the end, which is index 13 in a
            // 13-tile hand.
            m_listHand.Add(InitMGObject(iNum));
        }
        #endregion

        #region Sea
        /// <summary>
        /// 設定牌河牌
        /// </summary>
        /// <param name="listSea"></param>
        public void SetSeaMJ(List<int> listSea)
        {
            // Stores the caller's list itself, so later Discard and RemoveSea calls change that
            // same list.
            m_listSea = listSea;
        }
        #endregion
        /// <summary>
        /// 打出手牌
        /// </summary>
        /// <param name="iNum"></param>
        public void Discard(int index, int iNum)
        {
            // A mismatch only logs; the tile at index is removed anyway, and iNum rather than the
            // removed tile's number goes to the sea.
            if (GetNumByIndex(index) != iNum)
            {
                Debug.Log("Error!!");
            }
            m_listHand.RemoveAt(index);

            Sort();
            m_listSea.Add(iNum);
        }
        /// <summary>
        /// 開槓
        /// </summary>
        /// <param name="iType"></param>
        /// <param name="iGun"></param>
        public void Gun(int iType, int iGun)
        {
            int iCount = 0;
            switch (iType)
            {
                // 自己開
                case 0:
                    // Case 0 counts matching 手牌 tiles in order: the first three become 我杠 and a
                    // fourth is removed. Example: four 5s give three 我杠 tiles and the hand shrinks
                    // by one, while three 5s remove nothing.
                    for(int i=0,length = m_listHand.Count; i<length; i++)
                    {
                        if (m_listHand[i].m_狀態 == MGObject.MG_STATUS.手牌)
                        {
                            if (m_listHand[i].編號 == iGun)
                            {
                                iCount++;
                                // 3張
                                if (iCount < 4)
                                {
                                    m_listHand[i].m_狀態 = MGObject.MG_STATUS.我杠;
                                }
                                // 4張
                                else if (iCount == 4)
                                {
                                    m_listHand.RemoveAt(i);
                                    // 直接跳出for回圈 (手牌已移除不必執行刪除3張牌操作)
                                    break;
                                }
                            }
                        }
                    }
                    break;
                // 槓別人的牌
                case 1:
                    // Case 1 turns a 碰 block of iGun into three 被碰 tiles and steps past it; the
                    // first 手牌 tile of iGun is removed, which ends the loop.
                    for (int i = 0, length = m_listHand.Count; i < length; i++)
                    {
                        // 碰
                        if (m_listHand[i].狀態 == MGObject.MG_STATUS.碰)
                        {
                            if (m_listHand[i].編號 == iGun)
                            {
                                m_listHand[i].狀態 = MGObject.MG_STATUS.被碰;
                                m_listHand[i + 1].狀態 = MGObject.MG_STATUS.被碰;
                                m_listHand[i + 2].狀態 = MGObject.MG_STATUS.被碰;
                                i += 2;
                                continue;
                            }
                        }
                        // 手牌中的牌
                        if (m_listHand[i].狀態 == MGObject.MG_STATUS.手牌)
                        {
                            if (m_listHand[i].編號 == iGun)
                            {
                                m_listHand.RemoveAt(i);
                                break;
                            }
                        }
                    }
                    break;
                // 獨自開 (4張)
                case 2:
                    // Case 2 marks the first 手牌 tile of iGun and the next two as 被碰 and removes
                    // nothing, relying on sorted order to keep equal numbers together.
                    for (int i = 0, length = m_listHand.Count; i < length; i++)
                    {
                        if (m_listHand[i].狀態 == MGObject.MG_STATUS.手牌)
                        {
                            if (m_listHand[i].編號 == iGun)
                            {
                                
                                m_listHand[i].狀態 = MGObject.MG_STATUS.被碰;
                                m_listHand[i + 1].狀態 = MGObject.MG_STATUS.被碰;
                                m_listHand[i + 2].狀態 = MGObject.MG_STATUS.被碰;
                                break;
                            }
                        }
                    }
                    break;
            }
            // Sort moves a newly marked block to the front.
            Sort();
        }
        /// <summary>
        /// 吃牌
        /// </summary>
        /// <param name="iEat1"></param>
        /// <param name="iEat2"></param>
        /// <param name="iTarget"></param>
        public void Eat(int iEat1, int iEat2, int iTarget)
        {
            var ie1 = iEat1;
            var ie2 = iEat2;
            int index;
            // 把手上的第一張吃的牌 找出 從前3張用過的牌後空的
            int iEmpty = 0;
            // Walks three-tile blocks (i += 2 plus the loop's i++) to find the first 手牌 position,
            // where the eat block will start. Example: one block at 0 to 2 gives iEmpty 3, and if
            // no tile is 手牌, iEmpty stays 0.
            for(int i = 0, length = m_listHand.Count; i<length; i++)
            {
                if(m_listHand[i].狀態 == MGObject.MG_STATUS.手牌)
                {
                    iEmpty = i;
                    break;
                }else
                {
                    i += 2;
                }
            }
            // 將吃的編號放前頭(iempty的位置)
            index = m_listHand.FindIndex(a => a.狀態 == MGObject.MG_STATUS.手牌 && a.編號 == ie1);
            if (index != -1)
            {
                var bufferObj = m_listHand[index];
                bufferObj.狀態 = MGObject.MG_STATUS.吃;
                m_listHand[index] = m_listHand[iEmpty];
                m_listHand[iEmpty] = bufferObj;
                iEmpty++;
            }
            // 將吃的編號放前頭(另一張 index+1)
            index = m_listHand.FindIndex(a => a.狀態 == MGObject.MG_STATUS.手牌 && a.編號 == ie2);
            if (index != -1)
            {
                var bufferObj = m_listHand[index];
                bufferObj.狀態 = MGObject.MG_STATUS.吃;
                m_listHand[index] = m_listHand[iEmpty];
                m_listHand[iEmpty] = bufferObj;
                iEmpty++;
            }

            // iTarget is inserted as the third 吃 tile, so the hand grows by one. Example: iEat1 4,
            // iEat2 5 and iTarget 3 with iEmpty 3 give 吃 tiles 4, 5, 3 at positions 3 to 5, and
            // Sort leaves that order as it is.
            m_listHand.Insert(iEmpty, InitMGObject(iTarget, MGObject.MG_STATUS.吃));
            Sort();
        }
        /// <summary>
        /// 碰牌
        /// </summary>
        /// <param name="iBump"></param>
        public void Bump(int iBump)
        {
            // The first 手牌 tile of iBump and the tile after it become 碰, and a third 碰 copy is
            // inserted after them, so the hand grows by one. With no match, only Sort runs.
            for (int i = 0, length = m_listHand.Count; i < length; i++)
            {
                if (m_listHand[i].狀態 == MGObject.MG_STATUS.手牌)
                {
                    if (m_listHand[i].編號 == iBump)
                    {
                        m_listHand[i].狀態 = MGObject.MG_STATUS.碰;
                        m_listHand[i + 1].狀態 = MGObject.MG_STATUS.碰;
                        m_listHand.Insert(i + 2, InitMGObject(iBump, MGObject.MG_STATUS.碰));
                        break;
                    }
                }
            }
            Sort();            
        }

        /// <summary>
        /// 透過Id取得手牌編號
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public int GetNumByIndex(int index)
        {
            // Indexes 0 to 12 return that slot; any other index, including a negative one, returns
            // slot 13, so the hand must hold 14 tiles for those calls.
            if (index >= 0)
            {
                if (index < 13)
                {
                    return m_listHand[index].編號;
                }
            }
            return m_listHand[13].編號;
        }
        /// <summary>
        /// 取得牌河數量
        /// </summary>
        /// <returns></returns>
        public int GetSeaCount()
        {
            return m_listSea.Count;
        }
        public int GetLastSea()
        {
            // Needs a non-empty sea, since an empty list makes the index -1 and the indexer
            // throws.
            return m_listSea[m_listSea.Count - 1];
        }

        /// <summary>
        /// 手牌排序
        /// </summary>
        public void Sort()
        {
            int iSortStart = 0;
            MGObject obj;
            // Each non-手牌 tile starts a three-tile block; a block found past iSortStart is swapped
            // tile by tile into positions iSortStart to iSortStart+2. iSortStart then advances by
            // 3, and a block already in place is stepped over by adding 2 to i.
            for (int i = 0, length = m_listHand.Count; i < length; i++)
            {
                if (m_listHand[i].狀態 != MGObject.MG_STATUS.手牌)
                {
                    if (iSortStart != i)
                    {
                        for (int j = 0; j < 3; j++)
                        {
                            obj = m_listHand[i + j];
                            m_listHand[i + j] = m_listHand[iSortStart + j];
                            m_listHand[iSortStart + j] = obj;
                        }
                    }
                    iSortStart += 3;
                    if (i <= iSortStart)
                    {
                        i += 2;
                    }
                }
            }
            // Only the tail after the front blocks is sorted by number, so with three blocks
            // sorting starts at index 9. List.Sort is not stable, so tiles with equal numbers may
            // trade places.
            m_listHand.Sort(iSortStart, m_listHand.Count - iSortStart, new MJNumSort());
        }
        /// <summary>
        /// 移除最後一張牌河牌
        /// </summary>
        public void RemoveSea()
        {
            // An empty sea is left as it is.
            if (m_listSea.Count > 0)
            {
                m_listSea.RemoveAt(m_listSea.Count - 1);
            }
        }

        /// <summary>
        /// 透過編號取得手牌Id
        /// </summary>
        /// <param name="iNum"></param>
        /// <returns></returns>
        public int GetIndexByNum(int iNum)
        {
            // Returns -1 when no 手牌 tile has that number; tiles in other states are ignored.
            return m_listHand.FindIndex(a => a.狀態 == MGObject.MG_STATUS.手牌 && a.編號 == iNum);
        }
        #region Private Function
        /// <summary>
        /// With the defaults this gives a blank 手牌 tile of number 0.
        /// </summary>
        private MGObject InitMGObject(int iMJNum = 0, int iMJState = MGObject.MG_STATUS.手牌)
        {
            return new MGObject { 編號 = iMJNum, 狀態 = iMJState };           
        }
        #endregion
    }
    #region Soltuion
    /// <summary>
    /// Orders tiles by 編號 in ascending order and ignores their states.
    /// </summary>
    public class MJNumSort : IComparer<MGObject>
    {
        public int Compare(MGObject x, MGObject y)
        {
            int xnum = x.編號;
            return xnum.CompareTo(y.編號);
        }
    }
    #endregion
}

/*
 * Drives one column of five candy items in the bonus game by moving each item between two lists:
 * m_vInnerList holds the items standing in the column, ordered top to bottom, and m_vOuterList
 * holds spare or removed items. A round runs as eliminateItem, then fallDown, then fillUp, and
 * fallAway empties the whole column through tick. Each phase sets a counter, every item reports
 * back through the handlers wired in Construct, and the matching event fires once that counter
 * drops to zero. Indexes passed in by callers refer to positions in m_vInnerList, with 0 at the
 * top.
 */
namespace Valravik
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class CBonusCandySlot : MonoBehaviour
    {
        private static int ITEM_NUMBER;
        private static int FILL_DELAY;
        private static int WHIRL_DELAY;
        private static int FALL_AWAY_DELAY;
        private static int ENTRY_POSITION;
        private static int ITEM_HEIGHT;
        /// <summary>
        /// Items standing in the column. Once filled, index k rests at indexToPosition(k + 1), so
        /// index 0 is the top (y 192) and the last is the bottom (y -192).
        /// </summary>
        private List<CBonusCandyItem> m_vInnerList;
        /// <summary>
        /// Items outside the column. It holds every item after Construct and is the stock fillNext
        /// draws from. Eliminated items sit here and also stay in m_vInnerList until
        /// removeEliminatedItem runs.
        /// </summary>
        private List<CBonusCandyItem> m_vOuterList;
        /// <summary>
        /// One flag per inner position, true when that position is in the pay-line list and so is
        /// not darkened.
        /// </summary>
        private bool[] m_vDarkColorList;
        private int m_nItemNumber;
        private int m_iCurrentSlotState;
        private int m_nFillUpDoneCount;
        private int m_nFallDownDoneCount;
        private int m_nFallAwayDoneCount;
        /// <summary>
        /// Set by the first setDarkColorList after fillUp, so later calls keep the first list until
        /// the next fillUp clears the flag.
        /// </summary>
        private bool m_bIsDarkColorListUpdate;
        private CBonusCandyItem m_objTempItem;
        /// <summary>
        /// Instantiated once per item in Construct; it must carry CBonusCandyItem and UISprite
        /// components.
        /// </summary>
        public GameObject m_SlotPrefeb;
        private int m_iElimanatelength;
        /// <summary>
        /// Accumulates Time.deltaTime so that tick advances in fixed steps of m_fRate.
        /// </summary>
        private float m_fTimer;
        private float m_fTime;
        /// <summary>
        /// Next entry of m_FallSequence to drop; reset to 0 while the slot is idle.
        /// </summary>
        private int m_iStep;
        /// <summary>
        /// Resting y of each slot from bottom to top, matching indexToPosition(5) down to
        /// indexToPosition(1); fallAway also uses it as the key for ordering items.
        /// </summary>
        private int[] m_iSlotPosY = new int[] { -192, -96, 0, 0x60, 0xc0 };
        /// <summary>
        /// Items ordered by their current y with the bottom first, so tick drops them from the
        /// bottom up.
        /// </summary>
        private CBonusCandyItem[] m_FallSequence = new CBonusCandyItem[5];
        /// <summary>
        /// Items in creation order, whatever slot they now occupy; getItem, getBGItem and openLight
        /// index this array, not m_vInnerList.
        /// </summary>
        public CBonusCandyItem[] m_CandyItem = new CBonusCandyItem[5];
        /// <summary>
        /// Step length for tick, one sixtieth of a second.
        /// </summary>
        private float m_fRate = 0.016666668f;

        public event FUNDEF_Finish m_FUNFallAwayDone;

        public event FUNDEF_Finish m_FUNFillUpDone;

        public event FUNDEF_Finish m_FUNEliminateDone;

        public event FUNDEF_Finish m_FUNFallDownDone;

        /// <summary>
        /// Must run once before any other call. m_nItemNumber comes from the main game and may not
        /// exceed five, the length of m_iSlotPosY and m_CandyItem. Every item starts in
        /// m_vOuterList, so the column stays empty until reset or fillUp moves items in.
        /// </summary>
        public void Construct(int posX)
        {
            this.m_nItemNumber = Game42MainGame.GetInstance.ITEM_NUM;
            this.m_vInnerList = new List<CBonusCandyItem>();
            this.m_vOuterList = new List<CBonusCandyItem>();
            this.m_vDarkColorList = new bool[this.m_nItemNumber];
            for (int i = 0; i < this.m_nItemNumber; i++)
            {
                GameObject obj = Instantiate<GameObject>(this.m_SlotPrefeb);
                obj.transform.parent = base.gameObject.transform;
                obj.transform.localScale = new Vector3(1f, 1f, 1f);
                obj.transform.localPosition = new Vector3((float) posX, (float) this.m_iSlotPosY[i], 0f);
                this.m_CandyItem[i] = obj.GetComponent<CBonusCandyItem>();
                this.m_CandyItem[i].construct(obj, obj.GetComponent<UISprite>(), posX);
                // Each item reports the end of its fall-away, fill, elimination and drop through
                // these handlers, which drive the phase counters.
                this.m_CandyItem[i].m_FUNFallAwayNext += new CBonusCandyItem.FUNDEF_Finish(this.fallAwayNext);
                this.m_CandyItem[i].m_FUNOnFillDone += new CBonusCandyItem.FUNDEF_Finish(this.onFillDone);
                this.m_CandyItem[i].m_FUNOnEliminateDone += new CBonusCandyItem.FUNDEF_Finish(this.onEliminateDone);
                this.m_CandyItem[i].m_FUNOnFallDownDone += new CBonusCandyItem.FUNDEF_Finish(this.onFallDownDone);
                this.m_vOuterList.Add(this.m_CandyItem[i]);
                this.m_vDarkColorList[i] = false;
            }
        }

        public CBonusCandyItem[] getCandyItem()
        {
            return this.m_CandyItem;
        }

        public List<CBonusCandyItem> getListCandyItem()
        {
            // Copies the array into a new list; the items themselves are shared, not copied.
            List<CBonusCandyItem> list = new List<CBonusCandyItem>();
            for (int i = 0; i < this.m_CandyItem.Length; i++)
            {
                list.Add(this.m_CandyItem[i]);
            }
            return list;
        }

        public List<bool> getItem()
        {
            List<bool> list = new List<bool>();
            for (int i = 0; i < this.m_CandyItem.Length; i++)
            {
                if (this.m_CandyItem[i].getDepth())
                {
                    list.Add(true);
                }
                else
                {
                    list.Add(false);
                }
            }
            return list;
        }

        public List<bool> getBGItem()
        {
            List<bool> list = new List<bool>();
            for (int i = 0; i < this.m_CandyItem.Length; i++)
            {
                if (this.m_CandyItem[i].getBgAlpha())
                {
                    list.Add(true);
                }
                else
                {
                    list.Add(false);
                }
            }
            return list;
        }

        /// <summary>
        /// Only arms the fall-away, and tick then drops the items. The count of five means
        /// m_FUNFallAwayDone waits for five fallAwayNext calls.
        /// </summary>
        public void fallAway()
        {
            this.m_nFallAwayDoneCount = 5;
            // Matches each slot y to the item resting exactly there. The float comparison needs
            // items at their exact resting positions, and a slot with no match keeps its earlier
            // entry.
            for (int i = 0; i < 5; i++)
            {
                for (int j = 0; j < 5; j++)
                {
                    if (this.m_iSlotPosY[i] == this.m_CandyItem[j].transform.localPosition.y)
                    {
                        this.m_FallSequence[i] = this.m_CandyItem[j];
                    }
                }
            }
            this.m_iCurrentSlotState = 1;
        }

        /// <summary>
        /// Called by each item when its fall ends. It moves items out from the bottom of
        /// m_vInnerList, the same bottom-up order in which tick drops them. With an empty column it
        /// does nothing and the countdown does not advance.
        /// </summary>
        public void fallAwayNext()
        {
            if (this.m_vInnerList.Count > 0)
            {
                this.m_objTempItem = this.m_vInnerList[this.m_vInnerList.Count - 1];
                this.m_vOuterList.Add(this.m_objTempItem);
                this.m_vInnerList.RemoveAt(this.m_vInnerList.Count - 1);
                this.onFallAwayDone();
            }
        }

        private void onFallAwayDone()
        {
            this.m_nFallAwayDoneCount--;
            if ((this.m_nFallAwayDoneCount <= 0) && (this.m_FUNFallAwayDone != null))
            {
                this.m_FUNFallAwayDone();
            }
        }

        /// <summary>
        /// Uses only the first count entries of indexList, each an index into m_vInnerList. Items
        /// are added to m_vOuterList but left in m_vInnerList, so the indexes stay valid until
        /// fallDown removes them. A count of zero calls onEliminateDone at once; that takes the
        /// counter to -1, which still fires m_FUNEliminateDone.
        /// </summary>
        public void eliminateItem(List<int> indexList, int index, int count)
        {
            this.m_iElimanatelength = count;
            if (this.m_iElimanatelength == 0)
            {
                this.onEliminateDone();
            }
            else
            {
                for (int i = 0; i < this.m_iElimanatelength; i++)
                {
                    this.m_objTempItem = this.m_vInnerList[indexList[i]];
                    this.m_vOuterList.Add(this.m_objTempItem);
                    this.m_objTempItem.eliminate(index);
                }
            }
        }

        /// <summary>
        /// Counts down once per finished item; the event fires on every call that leaves the
        /// counter at zero or below.
        /// </summary>
        public void onEliminateDone()
        {
            this.m_iElimanatelength--;
            if ((this.m_iElimanatelength <= 0) && (this.m_FUNEliminateDone != null))
            {
                this.m_FUNEliminateDone();
            }
        }

        /// <summary>
        /// Packs the surviving items to the bottom and keeps their order. offset is 6 minus the
        /// number of survivors. With 3 left, offset is 3, so they go to indexToPosition 3, 4 and 5
        /// (y 0, -96 and -192), leaving the top two slots for fillUp.
        /// </summary>
        public void fallDown()
        {
            this.removeEliminatedItem();
            this.m_nFallDownDoneCount = this.m_vInnerList.Count;
            // With no survivors no item will call back, so the done handler is called directly.
            if (this.m_nFallDownDoneCount == 0)
            {
                this.onFallDownDone();
            }
            else
            {
                int count = this.m_vInnerList.Count;
                int offset = 5 - this.m_vInnerList.Count;
                offset++;
                for (int i = 0; i < count; i++)
                {
                    int position = this.indexToPosition(i + offset);
                    this.m_vInnerList[i].dropTo(position);
                }
            }
        }

        /// <summary>
        /// Removes from m_vInnerList every item that is also in m_vOuterList, which after
        /// eliminateItem means the eliminated ones; spare items are not in the column, so IndexOf
        /// skips them.
        /// </summary>
        public void removeEliminatedItem()
        {
            int count = this.m_vOuterList.Count;
            for (int i = 0; i < count; i++)
            {
                int innerIndex = this.m_vInnerList.IndexOf(this.m_vOuterList[i]);
                if (innerIndex >= 0)
                {
                    this.m_vInnerList.RemoveRange(innerIndex, 1);
                }
            }
        }

        public void onFallDownDone()
        {
            this.m_nFallDownDoneCount--;
            if ((this.m_nFallDownDoneCount <= 0) && (this.m_FUNFallDownDone != null))
            {
                this.m_FUNFallDownDone();
            }
        }

        /// <summary>
        /// Fills the empty top slots. resultList[k] is the value passed to dropIn for inner index
        /// k, so only the first 5-minus-survivors entries are read. Clearing
        /// m_bIsDarkColorListUpdate lets the next darkenColor rebuild its list. With a full column,
        /// onFillDone runs at once and fires m_FUNFillUpDone.
        /// </summary>
        public void fillUp(List<int> resultList, bool sync = false)
        {
            this.m_nFillUpDoneCount = 5 - this.m_vInnerList.Count;
            this.m_bIsDarkColorListUpdate = false;
            if (this.m_nFillUpDoneCount == 0)
            {
                this.onFillDone();
            }
            else if (sync)
            {
                this.fillSync(resultList);
            }
            else
            {
                this.fillAsync(resultList);
            }
        }

        /// <summary>
        /// Fills from the lowest empty slot upward. Per item, nextStartTime grows by 1 plus the
        /// truncated Random.value * 2, so each item starts later than the one below it; five fills
        /// might start at 1, 3, 4, 6 and 7.
        /// </summary>
        private void fillAsync(List<int> resultList)
        {
            int nextStartTime = 0;
            for (int i = this.m_nFillUpDoneCount; i > 0; i--)
            {
                int itemIndex = resultList[i - 1];
                int positionIndex = this.indexToPosition(i);
                nextStartTime += 1 + ((int) (UnityEngine.Random.value * 2f));
                this.fillNext(itemIndex, positionIndex, false, nextStartTime);
            }
        }

        /// <summary>
        /// Same order as fillAsync, but every item gets start time 0 and the sync flag.
        /// </summary>
        private void fillSync(List<int> resultList)
        {
            for (int i = this.m_nFillUpDoneCount; i > 0; i--)
            {
                int itemIndex = resultList[i - 1];
                int positionIndex = this.indexToPosition(i);
                this.fillNext(itemIndex, positionIndex, true, 0);
            }
        }

        /// <summary>
        /// Takes the last spare item and inserts it at the front of m_vInnerList. Slots fill from
        /// the bottom up, so each new item lands above the previous one and index 0 stays at the
        /// top. With m_vOuterList empty, nothing is placed.
        /// </summary>
        private void fillNext(int itemIndex, int positionIndex, bool sync, int nextStartTime = 0)
        {
            if (this.m_vOuterList.Count > 0)
            {
                this.m_objTempItem = this.m_vOuterList[this.m_vOuterList.Count - 1];
                this.m_vOuterList.RemoveAt(this.m_vOuterList.Count - 1);
                this.m_vInnerList.Insert(0, this.m_objTempItem);
                this.m_objTempItem.dropIn(itemIndex, positionIndex, sync, nextStartTime);
            }
        }

        public void onFillDone()
        {
            this.m_nFillUpDoneCount--;
            if ((this.m_nFillUpDoneCount <= 0) && (this.m_FUNFillUpDone != null))
            {
                this.m_FUNFillUpDone();
            }
        }

        /// <summary>
        /// indexList holds m_vInnerList indexes; an empty list does nothing.
        /// </summary>
        public void showPayLineItem(List<int> indexList)
        {
            int count = indexList.Count;
            if (count != 0)
            {
                for (int i = 0; i < count; i++)
                {
                    this.m_vInnerList[indexList[i]].ActivePayLineEffect();
                }
            }
        }

        /// <summary>
        /// Unlike showPayLineItem, index here is a creation-order index into m_CandyItem.
        /// </summary>
        public void openLight(int index)
        {
            this.m_CandyItem[index].ActivePayLineEffect();
        }

        /// <summary>
        /// Applies only to items outside the column, such as eliminated ones.
        /// </summary>
        public void setIconAlpha()
        {
            int count = this.m_vOuterList.Count;
            for (int i = 0; i < count; i++)
            {
                this.m_vOuterList[i].setIconAlpha(0);
            }
        }

        public void stopShowPayLine()
        {
            int count = this.m_vInnerList.Count;
            for (int i = 0; i < count; i++)
            {
                this.m_vInnerList[i].inactivePayLineEffect();
            }
        }

        /// <summary>
        /// Darkens every inner position not in indexList. It walks m_nItemNumber positions, so the
        /// column must be full. setDarkColorList builds only once per fillUp, so a second call with
        /// a different list reuses the first call's marks.
        /// </summary>
        public void darkenColor(List<int> indexList)
        {
            this.setDarkColorList(indexList);
            for (int i = 0; i < this.m_nItemNumber; i++)
            {
                if (!this.m_vDarkColorList[i])
                {
                    this.m_vInnerList[i].darkenColor();
                }
            }
        }

        public void setDarkColorList(List<int> indexList)
        {
            if (!this.m_bIsDarkColorListUpdate)
            {
                this.resetDarkColorList();
                int count = indexList.Count;
                for (int i = 0; i < count; i++)
                {
                    this.m_vDarkColorList[indexList[i]] = true;
                }
                this.m_bIsDarkColorListUpdate = true;
            }
        }

        public void resetDarkColorList()
        {
            for (int i = 0; i < this.m_nItemNumber; i++)
            {
                this.m_vDarkColorList[i] = false;
            }
        }

        public void activeBonusEffect()
        {
            int count = this.m_vInnerList.Count;
            for (int i = 0; i < count; i++)
            {
                this.m_vInnerList[i].activeBonusItemEffect();
            }
        }

        public void inactiveBonusEffect()
        {
            int count = this.m_vInnerList.Count;
            for (int i = 0; i < count; i++)
            {
                this.m_vInnerList[i].inactiveBonusItemEffect();
            }
        }

        /// <summary>
        /// Maps a slot index to y as 288 - 96 * index. For example, 1 gives 192 (top), 3 gives 0, 5
        /// gives -192 (bottom) and 0 gives 288, just above the column. Indexes outside -2 to 5 give
        /// -335.
        /// </summary>
        private int indexToPosition(int index)
        {
            if ((index > -3) && (index < 6))
            {
                return (0x120 - (0x60 * index));
            }
            return -335;
        }

        /// <summary>
        /// Not a Unity message, so the owner must call it every frame. Each call advances at most
        /// one step of m_fRate and keeps the leftover time.
        /// </summary>
        public void tick()
        {
            this.m_fTimer += Time.deltaTime;
            if (this.m_fTimer > this.m_fRate)
            {
                this.m_fTimer = (this.m_fRate > 0f) ? (this.m_fTimer - this.m_fRate) : 0f;
                if (this.m_iCurrentSlotState == 0)
                {
                    this.m_fTime = 0f;
                    this.m_iStep = 0;
                }
                else if (this.m_iCurrentSlotState == 1)
                {
                    // m_fTime first exceeds 1 on the second step, so one item drops every two
                    // steps. After five drops the slot returns to idle.
                    this.m_fTime += 1f;
                    if (this.m_fTime > 1f)
                    {
                        this.m_FallSequence[this.m_iStep].fallAway();
                        this.m_iStep++;
                        if (this.m_iStep == 5)
                        {
                            this.m_iCurrentSlotState = 0;
                        }
                        this.m_fTime = 0f;
                    }
                }
            }
        }

        /// <summary>
        /// Moves every item from m_vOuterList into m_vInnerList, taking them from the end, then
        /// places inner item j at indexToPosition(j + 1) with candyIndexes[j]. candyIndexes
        /// therefore needs one entry per item.
        /// </summary>
        public void reset(List<int> candyIndexes = null)
        {
            int count = this.m_vOuterList.Count;
            for (int i = 0; i < count; i++)
            {
                this.m_vInnerList.Add(this.m_vOuterList[this.m_vOuterList.Count - 1]);
                this.m_vOuterList.RemoveAt(this.m_vOuterList.Count - 1);
            }
            count = this.m_vInnerList.Count;
            for (int j = 0; j < count; j++)
            {
                this.m_vInnerList[j].reset(this.indexToPosition(j + 1), candyIndexes[j], true);
            }
        }

        public delegate void FUNDEF_Finish();
    }
}

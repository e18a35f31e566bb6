/*
 * Shows the player's inventory as two lists of usable rows, one for items whose tabs contain
 * m_nStageTab and one for items whose tabs contain m_nGiftTab, and keeps them matched to
 * ItemPanel. Init selects the first tab and, the first time only, fills both grids by running
 * AddItem over ItemPanel.ItemIndexes. Start subscribes refresh (the whole inventory) and AddItem
 * (one item) to ItemPanel's static events, and OnDestroy unsubscribes them. For each category a
 * dictionary maps item id to ItemData and a list holds the same ids in the order they were added.
 * Each row GameObject and its use button are named with the id, so Modify and Delete find rows by
 * name and use handlers can read the id back. A "no item" tip object is shown while a category is
 * empty.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Lobby
{
    public class CardItemPage : MonoBehaviour
    {
        /// <summary>
        /// The sender is the row's use button, whose name has been set to the item id as a decimal
        /// string.
        /// </summary>
        public delegate void OnClickUseCardDelegate(GameObject sender);

        /// <summary>
        /// Set by the owning page; while null, clicks on stage-card use buttons do nothing.
        /// </summary>
        public OnClickUseCardDelegate m_onClickUseStageCard;
        public OnClickUseCardDelegate m_onClickUseGiftCard;

        public TabSelector TabCardItem;
        public TabSelector TabCardItemForIOS;

        public UIGrid m_gridStage;
        public GameObject m_goStageItem;

        public UIGrid m_gridGift;
        public GameObject m_goGiftItem;

        public GameObject m_goStageNoItemTip;
        public GameObject m_goGiftNoItemTip;


        /// <summary>
        /// Makes InitCard run only once, however often Init is called. It also decides whether
        /// AddItem repositions the grid after each new row: before init, InitCard repositions both
        /// grids once after all rows are added.
        /// </summary>
        private bool m_bInit = false;

        /// <summary>
        /// Keys and m_nID are the same item id. The index list below holds the same ids, so refresh
        /// can walk the entries by position.
        /// </summary>
        private Dictionary<int, ItemData> m_StageCards = new Dictionary<int, ItemData>();
        private List<int> m_StageCardsIndex = new List<int>();

        private Dictionary<int, ItemData> m_GiftCards = new Dictionary<int, ItemData>();
        private List<int> m_GiftCardsIndex = new List<int>();

        /// <summary>
        /// Compared against ItemInfo.tabs. An item whose tabs contain both numbers gets a row in
        /// both grids.
        /// </summary>
        private int m_nStageTab = 1; // 王城傳送箭
        private int m_nGiftTab = 2;  // 禮物卡

        /// <summary>
        /// One row's data; m_nAmount is the count the row's Number label currently shows and is
        /// compared with incoming counts to skip unchanged rows.
        /// </summary>
        public class ItemData
        {
            public int m_nID = 0;
            public int m_nAmount = 0;
            public int m_nGiftMoney = 0;
        }

        /// <summary>
        /// Clicks the first tab button on every call, so the page always opens on that tab, but
        /// builds rows only on the first call.
        /// </summary>
        public void Init()
        {
            if (TabCardItem != null)
            {
                TabCardItem.onClickTab(TabCardItem.buttons[0]);
            }

            if (!m_bInit)
            {
                InitCard();
                m_bInit = true;
            }
        }

        void Start()
        {
            // These stay subscribed until OnDestroy, so rows keep following inventory changes
            // while the page exists.
            ItemPanel.onRefreshItemHandler += refresh;
            ItemPanel.onAddItemHandler += AddItem;
        }

        /// <summary>
        /// Runs a full resync in three passes: delete rows whose id is missing from itemIndexes,
        /// then send every (id, count) pair through AddItem, then update the empty tips.
        /// itemNumbers must be parallel to itemIndexes and at least as long. Example: stage rows
        /// {5, 7}, itemIndexes [7, 9], itemNumbers [3, 1]: row 5 is deleted, row 7 is updated only
        /// if its amount is not 3, and 9 is added if its tabs match.
        /// </summary>
        void refresh(List<int> itemIndexes, List<int> itemNumbers)
        {
            int id = 0;

            // 刪除大地圖傳送卷
            int my = m_StageCardsIndex.Count;

            // Walks backwards because DeleteStageCard removes the id from m_StageCardsIndex. That
            // shifts the later entries, and going backwards keeps the positions not yet visited
            // valid.
            for (int i = my - 1; i >= 0; i--)
            {
                id = m_StageCards[m_StageCardsIndex[i]].m_nID;
                if (!itemIndexes.Contains(id))
                {
                    DeleteStageCard(id);
                }
            }

            // 刪除禮物卡
            my = m_GiftCardsIndex.Count;

            for (int i = my - 1; i >= 0; i--)
            {
                id = m_GiftCards[m_GiftCardsIndex[i]].m_nID;
                if (!itemIndexes.Contains(id))
                {
                    DeleteGiftCard(id);
                }
            }

            // AddItem also updates rows that already exist and removes rows whose count is zero or
            // less, so this one pass covers both changed and new items.
            for (int i = 0; i < itemIndexes.Count; i++)
            {
                AddItem(itemIndexes[i], itemNumbers[i]);
            }

            // Needed because the delete passes can empty a category without any later AddItem call
            // touching that category's tab.
            CheckStageItemCount();
            CheckGiftItemCount();
        }

        /// <summary>
        /// Applies one item count to each matching category. It returns early for ids without an
        /// ItemInfo and for egg cards. For an existing row, a different count deletes it when the
        /// count is 0 or less and updates it otherwise; the same count leaves it alone. A new id
        /// gets a row only when the count is above 0. Example: stage row 5 showing 3: AddItem(5, 0)
        /// removes it, AddItem(5, 3) does nothing and AddItem(5, 4) relabels it.
        /// </summary>
        void AddItem(int index, int number)
        {
            ItemInfo itemInfo = ItemInfo.getItemInfo(index);
            if (itemInfo == null)
                return;

            // 蛋
            if (ItemPanel.GetEggCardType(itemInfo.index) >= 0)
                return;

            if (itemInfo.tabs.Contains(m_nStageTab))
            {
                if (m_StageCards.ContainsKey(index))
                {
                    if (number != m_StageCards[index].m_nAmount)
                    {
                        if (number <= 0)
                            DeleteStageCard(index);
                        else
                            ModifyStageCard(index, number);
                    }
                }
                else
                {
                    if (number > 0)
                    {
                        AddStageCard(index, number);
                        // Before init, repositioning is left to InitCard, which repositions once
                        // after the whole batch.
                        if (m_bInit)
                            m_gridStage.Reposition();
                    }
                }

                CheckStageItemCount();
            }


            if (itemInfo.tabs.Contains(m_nGiftTab))
            {
                if (m_GiftCards.ContainsKey(index))
                {
                    if (number != m_GiftCards[index].m_nAmount)
                    {
                        if (number <= 0)
                            DeleteGiftCard(index);
                        else
                            ModifyGiftCard(index, number);
                    }
                }
                else
                {
                    if (number > 0)
                    {
                        AddGiftCard(index, number);
                        if (m_bInit)
                            m_gridGift.Reposition();
                    }
                }

                CheckGiftItemCount();
            }

        }

        void OnDestroy()
        {
            ItemPanel.onRefreshItemHandler -= refresh;
            ItemPanel.onAddItemHandler -= AddItem;
        }

        /// <summary>
        /// Reads every id and count from ItemPanel and builds all rows, then lays out both grids
        /// once and sets the empty tips.
        /// </summary>
        void InitCard()
        {
            int id = 0;
            int number = 0;

            List<int> itemIndexes = ItemPanel.ItemIndexes;

            int my = itemIndexes.Count;
            for (int i = 0; i < my; i++)
            {
                id = itemIndexes[i];
                number = ItemPanel.getItemNumber(id);
                AddItem(id, number);
            }

            m_gridStage.Reposition();
            m_gridGift.Reposition();

            CheckStageItemCount();
            CheckGiftItemCount();
        }

        /// <summary>
        /// Records the data before building the row. The id must not already be a key, because
        /// Dictionary.Add throws on a duplicate; AddItem checks ContainsKey before calling this. If
        /// ItemInfo is missing, nothing is recorded and no row is made.
        /// </summary>
        void AddStageCard(int id, int number)
        {
            ItemInfo itemInfo = ItemInfo.getItemInfo(id);
            if (itemInfo == null)
            {
                return;
            }

            ItemData item = new ItemData();
            item.m_nID = id;
            item.m_nAmount = number;
            m_StageCards.Add(id, item);

            m_StageCardsIndex.Add(id);

            // The copy takes the template's active state, so it is switched on. Setting
            // transform.parent keeps the world scale, so the local scale is reset to one under the
            // grid.
            GameObject cardUseItem = (GameObject)Instantiate(m_goStageItem);
            cardUseItem.SetActive(true);
            cardUseItem.transform.parent = m_gridStage.transform;
            cardUseItem.transform.localScale = Vector3.one;
            // Modify and Delete find this row by comparing child names with id.ToString().
            cardUseItem.name = id.ToString();

            UISprite icon = cardUseItem.transform.Find("Item").GetComponent<UISprite>();
            UILabel name = cardUseItem.transform.Find("Name").GetComponent<UILabel>();
            UILabel label = cardUseItem.transform.Find("Number").GetComponent<UILabel>();
            GameObject UseBtn = cardUseItem.transform.Find("UseBtn").gameObject;

            if (icon != null)
                icon.spriteName = itemInfo.code;

            if (name != null)
                name.text = itemInfo.itemName;

            if (label != null)
                label.text = number.ToString();

            if (UseBtn != null)
            {
                // The button's name carries the id, so the handler behind m_onClickUseStageCard
                // can parse it from sender.name.
                UseBtn.name = id.ToString();
                UIEventListener.Get(UseBtn).onClick = onClickUseStageCardBtn;
            }
        }

        /// <summary>
        /// Updates the stored amount first and then searches the grid's children by name. If no row
        /// has the id, only the data changes.
        /// </summary>
        void ModifyStageCard(int id, int number)
        {
            m_StageCards[id].m_nAmount = number;

            Transform child = null;
            int childCount = m_gridStage.transform.childCount;
            string testName = id.ToString();
            for (int i = 0; i < childCount; i++)
            {
                if (m_gridStage.GetChild(i).name.Equals(testName))
                {
                    child = m_gridStage.GetChild(i);
                    break;
                }
            }

            if (child != null)
            {
                UILabel label = child.Find("Number").GetComponent<UILabel>();
                if (label != null)
                    label.text = number.ToString();
            }
        }

        /// <summary>
        /// Looks up the row before removing the id from both collections. Remove on an absent id
        /// returns false and does not throw, so deleting an unknown id is harmless. The row is
        /// taken out of the grid before Destroy because Destroy only takes effect at the end of the
        /// frame.
        /// </summary>
        void DeleteStageCard(int id)
        {
            GameObject card = null;
            int childCount = m_gridStage.transform.childCount;
            string testName = id.ToString();
            for (int i = 0; i < childCount; i++)
            {
                if (m_gridStage.GetChild(i).name.Equals(testName))
                {
                    card = m_gridStage.GetChild(i).gameObject;
                    break;
                }
            }

            bool removeResult = m_StageCards.Remove(id);
            m_StageCardsIndex.Remove(id);

            if (card != null)
            {
                m_gridStage.RemoveChild(card.transform);
                Destroy(card);
            }
        }

        void onClickUseStageCardBtn(GameObject sender)
        {
            if (m_onClickUseStageCard != null)
            {
                m_onClickUseStageCard(sender);
            }
        }

        /// <summary>
        /// Builds gift rows the same way as AddStageCard, plus a Money label showing the item
        /// price.
        /// </summary>
        void AddGiftCard(int id, int number)
        {
            ItemInfo itemInfo = ItemInfo.getItemInfo(id);
            if (itemInfo == null)
            {
                return;
            }

            ItemData item = new ItemData();
            item.m_nID = id;
            item.m_nAmount = number;
            m_GiftCards.Add(id, item);

            m_GiftCardsIndex.Add(id);

            GameObject itemObj = (GameObject)Instantiate(m_goGiftItem);
            itemObj.SetActive(true);
            itemObj.transform.parent = m_gridGift.transform;
            itemObj.transform.localScale = Vector3.one;
            itemObj.name = id.ToString();

            UISprite icon = itemObj.transform.Find("Item").GetComponent<UISprite>();
            UILabel name = itemObj.transform.Find("Name").GetComponent<UILabel>();
            UILabel label = itemObj.transform.Find("Number").GetComponent<UILabel>();
            UILabel Money = itemObj.transform.Find("Money").GetComponent<UILabel>();
            GameObject UseBtn = itemObj.transform.Find("UseBtn").gameObject;

            if (icon != null)
            {
                // If the atlas has no sprite named by the item code, a default sprite chosen from
                // the item's price is used instead. If the atlas is null, spriteName keeps
                // whatever the template had.
                if(icon.atlas != null )
                {
                    if(icon.atlas.GetSprite(itemInfo.code) != null)
                    {
                        icon.spriteName = itemInfo.code;
                    }
                    else
                    {
                        icon.spriteName = ItemInfo.getDefaultGiftCodeByPrice( ItemInfo.getItemPrice( id ) );
                    }

                }
            }

            if (name != null)
                name.text = itemInfo.itemName;

            if (label != null)
                label.text = number.ToString();

            if (Money != null)
                Money.text = ItemInfo.getItemPrice( id ).ToString();

            if (UseBtn != null)
            {
                UseBtn.name = id.ToString();
                UIEventListener.Get(UseBtn).onClick = onClickUseGiftCardBtn;
            }
        }

        /// <summary>
        /// Mirrors ModifyStageCard for the gift grid and dictionary.
        /// </summary>
        void ModifyGiftCard(int id, int number)
        {
            m_GiftCards[id].m_nAmount = number;

            Transform child = null;
            int childCount = m_gridGift.transform.childCount;
            string testName = id.ToString();
            for (int i = 0; i < childCount; i++)
            {
                if (m_gridGift.GetChild(i).name.Equals(testName))
                {
                    child = m_gridGift.GetChild(i);
                    break;
                }
            }

            if (child != null)
            {
                UILabel label = child.Find("Number").GetComponent<UILabel>();
                if (label != null)
                    label.text = number.ToString();
            }
        }

        /// <summary>
        /// Mirrors DeleteStageCard: it finds the row by name, removes the id from both gift
        /// collections, then detaches and destroys the row.
        /// </summary>
        void DeleteGiftCard(int id)
        {
            GameObject card = null;
            int childCount = m_gridGift.transform.childCount;
            string testName = id.ToString();
            for (int i = 0; i < childCount; i++)
            {
                if (m_gridGift.GetChild(i).name.Equals(testName))
                {
                    card = m_gridGift.GetChild(i).gameObject;
                    break;
                }
            }

            bool removeResult = m_GiftCards.Remove(id);
            bool removeResult2 = m_GiftCardsIndex.Remove(id);

            if (card != null)
            {
                m_gridGift.RemoveChild(card.transform);
                Destroy(card);
            }
        }

        void onClickUseGiftCardBtn(GameObject sender)
        {
            if (m_onClickUseGiftCard != null)
            {
                m_onClickUseGiftCard(sender);
            }
        }

        /// <summary>
        /// A dictionary count cannot be negative, so the tip shows exactly when there are no stage
        /// entries.
        /// </summary>
        void CheckStageItemCount()
        {
            if (m_StageCards.Count <= 0)
            {
                m_goStageNoItemTip.SetActive(true);
            }
            else
            {
                m_goStageNoItemTip.SetActive(false);
            }
        }

        void CheckGiftItemCount()
        {
            if (m_GiftCards.Count <= 0)
            {
                m_goGiftNoItemTip.SetActive(true);
            }
            else
            {
                m_goGiftNoItemTip.SetActive(false);
            }
        }
    }
}

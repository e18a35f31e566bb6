/*
 * Keeps the player's item inventory in two static parallel lists, shows it as a grid of card
 * sprites, and handles choosing, confirming and sending item use to the server. addItem is the
 * entry point for count changes: it updates the lists, may load a pop-up for gains, fires the
 * static events, and then updates the lobby's ItemPanel if one exists. Clicking a cell goes
 * through onClickItem to showCard, then through onClickUse and doClickUse. Plain items are parked
 * in currentUseIndex until a UseDockCard overload appends that index to an outgoing packet and
 * clears it. Target cards and knock-egg cards send their own packets at once.
 */
using System.Collections.Generic;
using Public;
using UnityEngine;
using System;

namespace Lobby
{
    public class ItemPanel : MonoBehaviour
    {
        public PanelShowCard showCard;
        public GameObject panelEnd;
        public GameObject itemSelect;
        public UIGrid itemGrid;
        public GameObject m_goBag;
        public GameObject m_goCardList;
        public UILabel m_txtBtnSwitchCaption;
        [HideInInspector]
        public bool m_bInTrade;
        /// <summary>
        /// Raised by hideEndPanel each time the confirmation panel is closed.
        /// </summary>
        public VoidDelegate onPanelEnd;
        public ItemPanelTab tabObj;
        public GameObject prefabItem;
        public UIScrollBar scrollBar;

        /// <summary>
        /// Built once by playAddItemAnim and reused for every later bundle load.
        /// </summary>
        private static BundleLoader.OnComplete addItemPanelLoadedHandler;
        /// <summary>
        /// Scratch queue that AddItemToUI clears and refills on each call to gather sprites already
        /// bound to the same item index.
        /// </summary>
        private Queue<UISprite> repeatCards = new Queue<UISprite>();

        /// <summary>
        /// Item index picked for use by doClickUse and still waiting to be sent; -1 means none is
        /// pending.
        /// </summary>
        private static int currentUseIndex = -1;

        public static event System.Action<List<int>, List<int>> onRefreshItemHandler = null;
        public static event System.Action<int, int> onAddItemHandler = null;
        /// <summary>
        /// Holds item indexes in arrival order; itemNumbers holds the count at the same position,
        /// so both lists must always be added to and removed from together.
        /// </summary>
        private static List<int> itemIndexes = new List<int> ();
        private static List<int> itemNumbers = new List<int> ();
        /// <summary>
        /// Item index that OnAddItemPanelLoaded reads when the pop-up finishes loading; it holds
        /// whatever the latest playAddItemAnim call stored.
        /// </summary>
        private static int cardNumber = 0;

        /// <summary>
        /// GetEggCardType returns 0 for ids in this list and 1 for ids in m_NowChannelEgg;
        /// GetKnockEggID picks from them by position 0 to 4.
        /// </summary>
        private static List<int> m_AllChannelEgg = new List<int> () { 30101, 30102, 30103, 30104, 30105 };
        private static List<int> m_NowChannelEgg = new List<int> () { 30001, 30002, 30003, 30004, 30005 };

        /// <summary>
        /// Returns a new list each time, so callers can change the result without touching the
        /// stored inventory.
        /// </summary>
        public static List<int> ItemIndexes{
            get{
                return new List<int>(itemIndexes);
            }
        }

        public static List<int> ItemNumbers{
            get{
                return new List<int>(itemNumbers);
            }
        }
        /// <summary>
        /// Holds "index@text bytes" written by a UseDockCard overload when the last copy of a card
        /// is used; addItem checks it on the next update for that index.
        /// </summary>
        public static string logRemain1 = string.Empty;
        /// <summary>
        /// Clears all static inventory state and event subscribers. If the lobby panel still
        /// exists, refreshUI then empties the grid, and nothing is re-added because the lists are
        /// now empty.
        /// </summary>
        public static void Destroy()
        {
            itemIndexes.Clear ();
            itemNumbers.Clear ();
            ResetCurrentUsePostfix();
            onRefreshItemHandler = null;
            onAddItemHandler = null;

            if (XMain.isDestroy) {
                return;
            }

            if (XMain.instance.lobby == null) {
                return;
            }

            GameObject itemtPanelGo = XMain.instance.lobby.panelItems;
            if (itemtPanelGo == null) {
                return;
            }

            ItemPanel itemPanel = itemtPanelGo.GetComponent<ItemPanel> ();
            if (itemPanel == null) {
                return;
            }

            itemPanel.refreshUI ();
        }

        /// <summary>
        /// Loads the pop-up bundle asynchronously; the index goes through the static cardNumber
        /// because the completion handler takes only the loaded object.
        /// </summary>
        public static void playAddItemAnim(int a_itemIndex)
        {
            cardNumber = a_itemIndex;
            string prefabName = "PanelAddItem";
            if(addItemPanelLoadedHandler == null)
                addItemPanelLoadedHandler = new BundleLoader.OnComplete(OnAddItemPanelLoaded);
            BundleLoader.Create(prefabName, addItemPanelLoadedHandler);
        }

        // 增加，修改 道具
        public static void addItem(int a_itemIndex, int a_itemNumber, bool isInit=false)
        {
            // If a last-copy use was logged for this index and the server now reports a count
            // other than 0, a debug report is sent. The pending log is cleared whenever the index
            // matches, whether or not a report was sent.
            if (!string.IsNullOrEmpty(logRemain1))
            {
                string[] logSplit = logRemain1.Split(new char[]{'@'});
                if (logSplit.Length >= 2)
                {
                    int tmpIndex = 0;
                    if (int.TryParse(logSplit[0], out tmpIndex))
                    {
                        if (tmpIndex == a_itemIndex)
                        {
                            if (a_itemNumber != 0)
                            {
                                ErrorReport.SendDebugLog("Using Card Error! Remain " + a_itemNumber + " not 0.", a_itemIndex.ToString(), logRemain1);
                            }

                            logRemain1 = string.Empty;
                        }
                    }
                }
            }

            // Updates the stored count. A higher count marks a gain for the pop-up, and a count of
            // 0 or less removes the entry. Example: 50001 held at 2, then addItem(50001, 3) stores
            // 3 and marks a gain, while addItem(50001, 0) removes it. An unknown index with a
            // count of 0 or less is ignored.
            bool isPlayAnim = false;
            if (itemIndexes.Contains (a_itemIndex)) {
                for (int i = 0; i < itemIndexes.Count; ++i) {
                    if (itemIndexes [i] == a_itemIndex) {
                        if (a_itemNumber > itemNumbers[i]) {
                            isPlayAnim = true;
                        }
                        itemNumbers [i] = a_itemNumber;
                        if (a_itemNumber <= 0) {
                            itemIndexes.RemoveAt (i);
                            itemNumbers.RemoveAt (i);
                        }
                        break;
                    }
                }
            } else if (a_itemNumber > 0) {
                itemIndexes.Add (a_itemIndex);
                itemNumbers.Add (a_itemNumber);
                isPlayAnim = true;
            }
            // Without a lobby, only the data is updated; no events fire and no UI changes.
            if (XMain.instance.lobby == null) {
                return;
            }

            bool isOpenAddItemPanel = false;

            // The pop-up is shown only for real gains, not for initial loading (isInit), and not
            // while either of the two named games is running.
            if (isPlayAnim && !isInit) {
                if (!XMain.instance.isInGame(Defines.CarrotID)) {
                    if (!XMain.instance.isInGame(Defines.WonkaID)) {
                        isOpenAddItemPanel = true;
                    }
                }
            }

            // The pop-up is also suppressed while a gift shop or limited wheel page is open under
            // the function panel.
            if (XMain.instance.lobby.functionPanel != null) {
                if (XMain.instance.lobby.functionPanel.GetComponentInChildren<PanelGiftShop>() != null ||
                    XMain.instance.lobby.functionPanel.GetComponentInChildren<LimitedWheelPage>() != null) {
                    isOpenAddItemPanel = false;
                }
            }

            if (isOpenAddItemPanel) {
                playAddItemAnim(a_itemIndex);
            }

            // Removal sends listeners the full lists through onRefreshItemHandler, while a gain or
            // change sends only the single index and count through onAddItemHandler.
            if (a_itemNumber <= 0) {
				if (onRefreshItemHandler != null) {
					onRefreshItemHandler (ItemIndexes, itemNumbers);
				}
			} else {
				if (onAddItemHandler != null) {
					onAddItemHandler(a_itemIndex, a_itemNumber);
				}
			}



            GameObject itemtPanelGo = XMain.instance.lobby.panelItems;
            if (itemtPanelGo == null) {
                return;
            }
            ItemPanel itemPanel = itemtPanelGo.GetComponent<ItemPanel> ();
            if (itemPanel == null) {
                return;
            }

            // A removal rebuilds the whole grid because its cell has to disappear; any other
            // change updates or adds one cell in place.
            if (a_itemNumber <= 0) {
                itemPanel.refreshUI();
            } else {
                itemPanel.AddItemToUI(a_itemIndex, a_itemNumber);
            }
        }

        /// <summary>
        /// Sends one batch request for every held item whose price lookup gives -1; nothing is sent
        /// when all prices are known.
        /// </summary>
        public static void RequestItemsPrice ()
        {
            List<int> lackPriceItemList = new List<int> ();
            for (int i = 0; i < itemIndexes.Count; ++i) {
                int idx = itemIndexes [i];
                int price = ItemInfo.getItemPrice (idx);
                if (price == -1) {
                    lackPriceItemList.Add (idx);
                }
            }

            if (lackPriceItemList.Count > 0) {
                RequestItemsPrice (lackPriceItemList);
            }
        }


        public static void RequestItemPrice (int itemIndex)
        {
            // Request made of a three-byte header followed by the encoded item index; AddItemToUI
            // calls it when an item has no ItemInfo yet.
            byte[] protocol = new byte[3]{ 0, 21, 99 };
            byte[] index = ByteDataFormat.SetData (itemIndex);
            byte[] data = ByteDataFormat.CombineBype (new byte[][]{ protocol, index });
            XMain.instance.send (data);
        }

        public static void RequestItemsPrice (List<int> items)
        {
            int itemsCount = items.Count;
            if (itemsCount > 0) {

                // Layout is the header, the encoded count, then two bytes per item, high byte
                // first, keeping only the low 16 bits of each index. Example: 50020 is 0xC364, so
                // its bytes are 195 and 100.
                byte[] protocol = new byte[3]{ 0, 21, 100 };
                byte[] itemsCountData = ByteDataFormat.SetData (itemsCount);
                byte[] itemsIndex = new byte[itemsCount * 2];
                for (int i = 0; i < itemsCount; ++i) {
                    int item = items [i];
                    itemsIndex [i * 2] = (byte)((item >> 8) & 0xff);
                    itemsIndex [i * 2 + 1] = (byte)(item & 0xff);
                }
                byte[] data = ByteDataFormat.CombineBype (new byte[][]{ protocol,  itemsCountData,  itemsIndex});
                XMain.instance.send (data);
            }
        }
	
        /// <summary>
        /// Destroys the loaded object if the lobby or function panel is gone or the prefab lacks
        /// AddItemPanel. Otherwise it attaches the object to the function panel at a fixed local
        /// position and shows the stored index.
        /// </summary>
        private static void OnAddItemPanelLoaded(GameObject go)
        {
            if (go == null) {
                return;
            }

            if (XMain.isDestroy || XMain.instance.lobby == null || XMain.instance.lobby.functionPanel == null) {
                GameObject.Destroy (go);
                return;
            }

            AddItemPanel itemPanel = go.GetComponent<AddItemPanel>();
            if (itemPanel == null) {
                GameObject.Destroy (go);
                return;
            }

            go.transform.parent = XMain.instance.lobby.functionPanel.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = new Vector3 (-640, 360, 0);

            itemPanel.show (cardNumber);
        }

        // 取item数量
        public static int getItemNumber(int a_itemIndex)
        {
            if (itemIndexes.Contains (a_itemIndex)) {
                for (int i = 0; i < itemIndexes.Count; ++i) {
                    if (itemIndexes [i] == a_itemIndex) {
                        return itemNumbers [i];
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// The lobby flag m_bOpenCardList works once: if set, the card list opens instead of the
        /// bag, and the flag is reset here so the next Show opens the bag.
        /// </summary>
        public void Show(){
            gameObject.SetActive(true);
            showCard.hide ();
            hideEndPanel ();
            SwitchBag (!XMain.instance.lobby.m_bOpenCardList);
            XMain.instance.lobby.m_bOpenCardList = false;
            refreshUI ();
        }

        /// <summary>
        /// Rebuilds the grid from the stored lists in order; items whose ItemInfo is missing or
        /// whose tabs don't match the selected tab are left out by AddItemToUI.
        /// </summary>
        public void refreshUI(){
            clearFromUI ();
            for (int i = 0; i < itemIndexes.Count; ++i) {
                AddItemToUI (itemIndexes [i], itemNumbers [i]);
            }
        }

        /// <summary>
        /// Shows only the given item with a count of 1, ignoring the stored inventory.
        /// </summary>
        public void refreshUI_GameDemo(int _CardNum){
            clearFromUI ();
            AddItemToUI (_CardNum, 1);
        }

		/// <summary>
		/// Destroys every grid cell, including cells placed in the scene, unlike clearFromUI, which
		/// keeps those as empty slots.
		/// </summary>
		private void ClearUI()
		{
			foreach (Transform tran in itemGrid.transform) {
				GameObject.Destroy (tran.gameObject);
			}
		}

        /// <summary>
        /// Places one item in the grid. First it reuses a cell already bound to the index, or else
        /// the first empty slot (a sprite named "card"). If neither exists, it creates a new cell
        /// from prefabItem. Every UISprite child of the chosen cell then gets the item's sprite,
        /// index, name, click handler and count label.
        /// </summary>
        public void AddItemToUI(int index, int number)
        {
            ItemInfo info = ItemInfo.getItemInfo(index);
            // Missing item info means the item is not drawn now. A price request is sent instead,
            // and the item appears only on a later refresh.
            if (info == null){
                RequestItemPrice(index);
                return;
            }

            // The item is shown only when one of its tabs equals the selected tab; with no tabObj,
            // nothing is ever shown.
            bool isValidTabIndex = false;
            for (int i=0; i<info.tabs.Count; ++i) {
                if (tabObj != null) {
                    if (info.tabs [i] == tabObj.selectedIndex) {
                        isValidTabIndex = true;
                        break;
                    }
                }
            }

            if (!isValidTabIndex) {
                return;
            }

            string cardName = info.code;
            GameObject parent = null;

			repeatCards.Clear ();
            foreach (Transform t in itemGrid.transform) {
                foreach (Transform c in t.gameObject.transform) {
                    UISprite card = c.gameObject.GetComponent<UISprite> ();
                    if (card == null) {
                        continue;
                    }
					
					// Sprites with index -1 never count as bound to an item.
					bool hasIndex = false;
					ItemUnitForBag itemUnit = card.GetComponent <ItemUnitForBag>();
					if (itemUnit != null) {
						hasIndex = (itemUnit.index != -1 && itemUnit.index == index);
					}
					if (hasIndex) {
						repeatCards.Enqueue(card);
					}
					
                    // Once a cell has been chosen, the scan still keeps collecting duplicates from
                    // later cells but stops choosing a new cell.
                    if (parent != null) {
                        continue;
                    }

                    bool hasCardType = card.spriteName.Equals("card");
                    if (parent == null) {
                        if (hasIndex || hasCardType) {
                            parent = t.gameObject;
                        }
                    }
                }
            }
			
			// When more than one sprite is bound to this index, the first one found is kept and
			// the rest are turned back into hidden empty slots.
			if (repeatCards.Count > 1) {
				repeatCards.Dequeue ();
				while (repeatCards.Count > 0) {
					UISprite repeatCard = repeatCards.Dequeue();
					if (repeatCard != null) {
						repeatCard.spriteName = "card";
						repeatCard.gameObject.SetActive(false);
					}
				}
			}
			
			if (parent == null) {
				    parent = GameObject.Instantiate (prefabItem);
                    parent.transform.parent = itemGrid.transform;
                    parent.transform.localPosition = new Vector3(0, 0, 0);
                    parent.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			}

            foreach (Transform t in parent.transform) {
                UISprite card = t.gameObject.GetComponent<UISprite> ();
                if (card == null) {
                    continue;
                }

                card.spriteName = cardName;
                ItemUnitForBag itemUnit = card.GetComponent <ItemUnitForBag>();
                if (itemUnit == null) {
                    itemUnit = card.gameObject.AddComponent<ItemUnitForBag>();
                }
                itemUnit.index = index;
                // 礼物码购买后道具中没有图片的话 用默认图代替
                if (info.itemType == 4)
                {
                    if (card.atlas != null)
                    {
                        if (card.atlas.GetSprite(cardName) == null)
                        {
                            int price = ItemInfo.getItemPrice(index);
                            card.spriteName = ItemInfo.getDefaultGiftCodeByPrice(price);  // 根据价格找图片
                        }
                    }
                }
                // onClickItem passes this name to showCard.show as the text to display.
                card.name = info.itemName + "\n" + info.description;
                // Assigned only once, so repeated refreshes don't stack click handlers.
                if (UIEventListener.Get(card.gameObject).onClick == null){
                    UIEventListener.Get(card.gameObject).onClick = onClickItem;
                }
                // Every UILabel child of the sprite shows the count.
                foreach (Transform c in card.gameObject.transform) {
                    UILabel label = c.GetComponent<UILabel> ();
                    if (label != null) {
                        label.text = number.ToString();
                    }
                }
                card.gameObject.SetActive(true);
            }
			
            // Subscribes just before asking the grid to reposition; OnRespoition removes itself,
            // so the scroll reset runs once for each reposition request.
            itemGrid.onReposition += OnRespoition;
            itemGrid.repositionNow = true;
        }

        private void OnRespoition()
        {
            if (itemGrid == null) {
                return;
            }
            // Unsubscribes before touching the scroll bar so the handler doesn't stay attached
            // even when scrollBar is missing.
            itemGrid.onReposition -= OnRespoition;

            if (scrollBar == null) {
                return;
            }
            scrollBar.value = 0;
        }


        // 清除背包
        public void clearFromUI(){
			// Walks backwards because DestroyImmediate removes a child at once and would shift the
			// indexes still to be visited. Unity appends "(Clone)" to instantiated objects, so
			// cells made by AddItemToUI are destroyed, while scene-placed cells are kept with
			// their sprites hidden and reset to "card" as empty slots.
			for(int i = itemGrid.transform.childCount - 1; i >= 0; --i)
			{
				Transform tranparent = itemGrid.transform.GetChild (i);
				bool isClone = tranparent.gameObject.name.Contains("(Clone)");
				for(int k = 0; k < tranparent.gameObject.transform.childCount; ++k)
				{
					Transform tran = tranparent.gameObject.transform.GetChild (k);

					UISprite card = tran.gameObject.GetComponent<UISprite> ();
					if (card == null) {
						continue;
					}
					card.gameObject.SetActive (false);
					if (!isClone) {
						card.spriteName = "card";
					} else {
						GameObject.DestroyImmediate(tranparent.gameObject);
						break;
					}
				}
			}
        }

        /// <summary>
        /// Asks the launch bar to switch away from this panel; does nothing if the lobby or launch
        /// bar is missing.
        /// </summary>
        public void onClickBack(){
            if (XMain.instance.lobby == null) {
            } else if (XMain.instance.lobby.launchBar == null) {
            } else {
                XMain.instance.lobby.launchBar.switchItem(this.gameObject);
            }
        }

        /// <summary>
        /// Used directly or as the OK callback of a message box, so it ignores its argument. It
        /// sends the enter-game command with the single byte 16, reports the mode to the analytics
        /// service unless store points are in use, then closes the card and the panel.
        /// </summary>
        private void useUnlimitBetItem(GameObject go)
        {
            GameNetworkMgr.Current.Internal_EnterGameNoCommand(new byte[1] { 16 });
            if(!Utility.RentetiaUtility.m_UseStorePoint)
                RentetiaAppsFlyerConter.Instance.sendUseGoldMode (XMain.instance.currentGame.name.ToString());
            showCard.hide();
            onClickBack();
        }

        // 使用道具
        public void onClickUse(){
            // Sprite "50020" takes its own path. If another card is already waiting to be used,
            // the player first confirms a message with that card's name in place of the "cardName"
            // token.
            if (showCard.card.spriteName.Equals("50020"))
            {
                if (currentUseIndex != -1)
                {
                    string msg = Utility.RentetiaUtility.GetSystemMsg(12424);
                    ItemInfo info = ItemInfo.getItemInfo(currentUseIndex);
                    if (info != null)
                        msg = msg.Replace("cardName", info.itemName);
                    UIMsgBox.Show(msg, useUnlimitBetItem, null, MsgBoxType.MsgBoxType_OkCancel);
                }
                else
                    useUnlimitBetItem(null);
            }
            else if (!isTargetCard(currentUseIndex) && currentUseIndex != -1)
            {
                // A different card is shown while a non-target card is pending: the player
                // confirms before doClickUse replaces the pending one. If the pending card itself
                // is shown again, the view just closes.
                if (showCard.CardIndex != currentUseIndex)
                {
                    string msg = Utility.RentetiaUtility.GetSystemMsg(12402);
                    ItemInfo info = ItemInfo.getItemInfo(currentUseIndex);
                    if (info != null)
                        msg = msg.Replace("cardName", info.itemName);
                    UIMsgBox.Show(msg, doClickUse, null, MsgBoxType.MsgBoxType_OkCancel);
                }
                else
                    showCard.hide();
            }
            else
                doClickUse(null);
        }
        /// <summary>
        /// Returns 0 for the all-channel list, 1 for the current-channel list and -1 for any other
        /// id.
        /// </summary>
        public static int GetEggCardType(int id)
        {
            if (m_AllChannelEgg.Contains(id))
            {
                return 0;
            }
            else if (m_NowChannelEgg.Contains(id))
            {
                return 1;
            }
            return -1;
        }
        public void KnockEgg()
        {
            UseKnockEgg(showCard.CardIndex);
            showCard.hide();
        }
        /// <summary>
        /// Sends a two-byte header, the encoded card id, the encoded length of the channel data and
        /// then the channel data. Only type-0 cards send an empty name; every other id, including
        /// unknown ones, sends the current chat channel name.
        /// </summary>
        public static void UseKnockEgg(int CardId)
        {
            byte[] protocol = new byte[]{0, 28 };
            byte[] CardType = ByteDataFormat.SetData(CardId);
            string ChannelName = GetEggCardType(CardId) == 0 ? string.Empty : ChatRoom.GetChannelMgr().CurChannelName.Value;
            byte[] ChannelData = ByteDataFormat.SetData(ChannelName);
            byte[] ChannelLength = ByteDataFormat.SetData(ChannelData.Length);
            byte[] data = ByteDataFormat.CombineBype(new byte[][]{protocol, CardType, ChannelLength, ChannelData});
            XMain.instance.send(data);
        }
        // 获取敲蛋道具ID
        public static int GetKnockEggID(int Index, bool AllChannel)
        {
            // Index must be 0 to 4, or the list access throws.
            return AllChannel ? m_AllChannelEgg[Index] : m_NowChannelEgg[Index];
        }
        // click use card
        public void doClickUse(GameObject go){
            // Takes a GameObject only so it can serve as a message-box callback; the argument is
            // not read.
            if (showCard == null || showCard.card == null || panelEnd == null) {
                return;
            }

            // In Game: Cannot use these item.
            if (showCard.card.spriteName.Equals ("50005") || // 万字馈赠
                showCard.card.spriteName.Equals ("50006") || // 金万字馈赠
                showCard.card.spriteName.Equals ("50019") || // 背包格子券
                showCard.card.spriteName.Equals ("50021") || // 优惠券
                showCard.card.spriteName.Equals ("z27")      // 初次转运卡
            )
            {
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(12196));
                return;
            }

            // Target cards first ask for a player name. If showInput reports that no input is
            // needed, the target field's current value is used at once.
            if (isTargetCard (showCard.CardIndex)) {
                bool needShowInput = showCard.showInput (Utility.RentetiaUtility.GetSystemMsg (21102));
                if (!needShowInput) {
                    onInputTargetOK (showCard.target.value);
                }
            }
            else if (isGift(showCard.CardIndex))
            {
                GiftMsgBox.Show(showCard.CardIndex, string.Empty, showCard.hide);
            }
            else
            {
                // Any other card is refused during unlimited bet. Otherwise it becomes the pending
                // use, which a UseDockCard overload later appends to a packet.
                if (GameFramework.isUnlimitBet)
                {
                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(21176));
                    return;
                }
                currentUseIndex = showCard.CardIndex;
                showCard.hide ();
                panelEnd.SetActive (true);
                // Invoke finds the method by its name string, so renaming hideEndPanel would leave
                // the end panel open with no error.
                Invoke ("hideEndPanel", 2.0f);
            }
        }

        /// <summary>
        /// Raised with the sprite name and owned count when an item is clicked in trade mode.
        /// </summary>
        public event Action<string, int> OpenTradeCardCountInput;
        // 点击物品
        private void onClickItem(GameObject go){
            if (go == null) {
                return;
            }
            UISprite card = go.GetComponent<UISprite> ();
            if (card == null) {
                return;
            }
            // Empty slots have no item bound and are ignored.
            if (card.spriteName.Equals (string.Empty)) {
                return;
            }

            ItemUnitForBag itemUnit = go.GetComponent<ItemUnitForBag>();
            if (itemUnit == null) {
                return;
            }

			int itemIndex = itemUnit.index;
			
			// In trade mode the click only reports the item to the trade listener and never opens
			// the card view.
			if (m_bInTrade && OpenTradeCardCountInput != null) {
				int itemCount = getItemNumber(itemIndex);
				OpenTradeCardCountInput (card.spriteName, itemCount);
				return;
			}

			// Usability comes from ItemInfo, but target cards are always usable, and 50020 is also
			// usable in a changed-to game at level 1000 or above when isInUnlimitBetGame holds.
			bool canUse = false;
			ItemInfo itemInfo = ItemInfo.getItemInfo (itemIndex);
			if (itemInfo != null) {
				canUse = itemInfo.canUse ();
			}
			
			if (isTargetCard (itemIndex)) {
				canUse = true;
			}
			
			if (itemIndex == 50020) {
				if (GameFramework.isChangedToGame && BasicInfo.Level >= 1000) {
					if (isInUnlimitBetGame ()) {
						canUse = true;
					}
				}
			}
			
			showCard.show (go.name, card.spriteName, canUse, itemIndex);
        }
        // 输入的玩家名是否正确
        public void onInputTargetOK(string a_inputValue){
            // An invalid name returns without closing the card, so the player can type again.
            if (!Utility.RentetiaUtility.isPlayerNameValid(a_inputValue))
            {
                return;
            }

            if (string.IsNullOrEmpty(showCard.card.spriteName)) {
                return;
            }
            else if (showCard.card.spriteName.Equals("f"))  // 点击移动
            {
                // Header {0,24} followed by the name as UTF-16 little-endian bytes, with no length
                // prefix.
                byte[] protocol = new byte[2]{0, 24};
                byte[] targetName = System.Text.Encoding.Unicode.GetBytes(a_inputValue);
                byte[] data = ByteDataFormat.CombineBype(new byte[][]{protocol, targetName});
                XMain.instance.send(data);
            }
            else if (showCard.card.spriteName.Equals("a") || showCard.card.spriteName.Equals("c") || showCard.card.spriteName.Equals("50007") || showCard.card.spriteName.Equals("50008"))   // 点击凡字馈赠
            {
                // Header {0,27}, then the item index found from the sprite name, then the name in
                // UTF-16. Other sprite names send nothing but still close the card.
                int itemIndex = ItemInfo.getItemIndex (showCard.card.spriteName);
                byte[] protocol = new byte[2]{0, 27};
                byte[] atemIndex = ByteDataFormat.SetData(itemIndex);
                byte[] targetName = System.Text.Encoding.Unicode.GetBytes(a_inputValue);
                byte[] data = ByteDataFormat.CombineBype(new byte[][]{protocol, atemIndex, targetName});
                XMain.instance.send(data);
            }

            showCard.hide();
        }
        // 卡片使用后提示
        public void hideEndPanel(){
            panelEnd.SetActive (false);
            if (onPanelEnd != null) {
                onPanelEnd ();
            }
        }


        // 取消使用卡片
        public void onClickCancel(){
            showCard.hide ();
        }

        /// <summary>
        /// Target cards are the five listed ids; they need a player name and skip the pending-use
        /// mechanism.
        /// </summary>
        private static bool isTargetCard(int cardIndex){
            if(cardIndex == 50001 || // a
                cardIndex == 50003 || // c
                cardIndex == 50004 || // f
                cardIndex == 50007 || // c金
                cardIndex == 50008 // a金
                )
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Type 4 marks gift items; AddItemToUI also uses it to substitute a default image.
        /// </summary>
        private static bool isGift(int cardIndex){
            ItemInfo info = ItemInfo.getItemInfo(cardIndex);
            if (info != null && info.itemType == 4) {
                return true;
            }
            return false;
        }
        // 当前使用的道具
        public static void UseDockCard(ref byte[] Data)
        {
            int index = isUseDockCardValid();
            if (index == -1) return;
            Data = ByteDataFormat.CombineBype(new byte[][]{Data, ByteDataFormat.SetData(index)});
            ResetCurrentUsePostfix();
            if (index != -1 && ItemPanel.getItemNumber(index) == 1)
            {
                string remainData = string.Empty;
                for (int i = 0; i < Data.Length; i++)
                {
                    remainData += " " + Data[i];
                }
                logRemain1 = index + "@use card remain 1" + remainData;
            }

        }

        // 当前使用的道具
        public static void UseDockCard(ref ByteArray Data)
        {
            int index = isUseDockCardValid();
            if (index == -1) return;
            Data.writeI(index, 2);
            ResetCurrentUsePostfix();
            if (index != -1)
            {
                if (ItemPanel.getItemNumber(index) == 1)
                {
                    string remainData = string.Empty;
                    for(int i = 0; i < Data.Count; i++)
                    {
                        remainData += " " + Data[i];
                    }
                    logRemain1 = index + "@use card remain 1" + remainData;
                }
            }
        }

		/// <summary>
		/// Reads the pending index without clearing it. It returns the index only if ItemInfo
		/// exists and canUse() is true, and -1 otherwise.
		/// </summary>
		public static int isUseDockCardValid()
		{
			if (currentUseIndex != -1) {
				ItemInfo info = ItemInfo.getItemInfo (currentUseIndex);
				if (info != null) {
					if (info.canUse ()) {
						return currentUseIndex;
					}
				}
			} 
			return -1;
		}

        /// <summary>
        /// With no argument it clears any pending use and returns false. With an index, it clears
        /// only when that index's ItemInfo matches the pending one and then returns true. A missing
        /// ItemInfo or a mismatch leaves the pending use in place.
        /// </summary>
        public static bool ResetCurrentUsePostfix(int index = -1)
        {
            if (currentUseIndex == -1)
            {
                return false;
            }

            if (index == -1)
            {
                currentUseIndex = -1;
                return false;
            }

            ItemInfo info = ItemInfo.getItemInfo(index);
            if (info == null)
            {
                return false;
            }
            else if (info.index == currentUseIndex)
            {
                currentUseIndex = -1;
                return true;
            }
            return false;
        }

        // 扔零件状态
        public bool getLaunchBarState(){
            // Reports false when the lobby has no launch bar.
            if (XMain.instance.lobby.launchBar != null) {
                return XMain.instance.lobby.launchBar.Enabled;
            }
            return false;
        }

        // 使用道具给其他玩家
        public static void useCard2Player (string sPlayer, int iCardIndex)
        {
            if (XMain.isDestroy) {
                return;
            }

            // Refuses with a message when the player holds none of the card.
            if (ItemPanel.getItemNumber(iCardIndex) == 0) {
                UIMsgBox.Show (Utility.RentetiaUtility.GetSystemMsg (269));
                return;
            }
            ByteArray ba = new ByteArray ();
            ba.writeByte (0);
            // Target card "f" writes header byte 24. The other four target cards write 27 followed
            // by a two-byte index. Any other id writes only the leading 0 before the name.
            switch (iCardIndex) {
            case 50004: // f
                ba.writeByte (24);
                break;
            case 50001: // a
            case 50003: // c
            case 50007: // c金
            case 50008: // a金
                ba.writeByte (27);
                ba.writeI (iCardIndex, 2);
                break;
            default:
                break;
            }
            ba.writeS (sPlayer);
            XMain.instance.send (ba.ToArray());
        }

        private bool isInUnlimitBetGame()
        {
            return (XMain.instance.isInGame (10) ||
                XMain.instance.isInGame (17) ||
                XMain.instance.isInGame (29) ||
                XMain.instance.isInGame (44) ||
                XMain.instance.isInGame (45) ||
                XMain.instance.isInGame (22) ||
                XMain.instance.isInGame (46) ||
                XMain.instance.isInGame (42) ||
                XMain.instance.isInGame (23) ||
                XMain.instance.isInGame (50));
        }


        /// <summary>
        /// Toggles based on which view is active right now.
        /// </summary>
        public void OnBtnSwitchClick()
        {
            SwitchBag(!m_goBag.activeSelf);
        }

        /// <summary>
        /// The tab strip is visible only with the bag, and the button caption names the view it
        /// will switch to.
        /// </summary>
        public void SwitchBag(bool bBag)
        {
            if (bBag) {
                m_goBag.SetActive (true);
                m_goCardList.SetActive (false);

                tabObj.gameObject.SetActive (true);
                m_txtBtnSwitchCaption.text = Utility.RentetiaUtility.GetSystemMsg(30028); // 卡片列表
            } else {
                m_goBag.SetActive (false);
                m_goCardList.SetActive (true);

                tabObj.gameObject.SetActive (false);
                m_txtBtnSwitchCaption.text = Utility.RentetiaUtility.GetSystemMsg(30029); // 背包
            }
        }

        public delegate void VoidDelegate();
    }
}

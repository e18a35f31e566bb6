/*
 * Runs a two-sided trade panel where the player builds an offer of money plus one card type with a
 * count. The player locks it, sees the other player's locked offer, and then confirms. Player
 * input flows from the numeric keypad and the bag/count popup into the labels and fields below.
 * OnTradeSureBtnClick packs them into a packet, and the RcvSelfLocked and RcvPlayerLocked handlers
 * read replies back into the locked-offer widgets. Every status change goes through
 * ChangeSafeTradeStatus, which rewrites the status text, the button states and the lock icon
 * together. Start must run before any handler, since it wires the click listeners and subscribes
 * to the item page's click event.
 */
using System;
using Utility;
using Game02;
using UnityEngine;

namespace Game02
{
	public class SafeTransactionPage : MonoBehaviour
	{
		/// <summary>
		/// Dereferenced in Start without a null check, so it must be assigned before Start runs;
		/// OnDestroy checks it before unsubscribing.
		/// </summary>
		[HideInInspector]
		public Game02 m_Game02;
		public Transform 		m_NumericTable;

		public UILabel 			m_PlayerMoneyLb;
		public UILabel 			m_TradePlayerMoneyLb;
		public UILabel 			m_PlayerLockedMoneyLb;
		public UITextList 		m_SafeTradeStatusList;

		public UISprite			m_PlayerItem;
		public UISprite 		m_TradePlayerItem;
		public UISprite 		m_PlayerLockedItem;
		public UISprite 		m_LockedMask;

		public GameObject 		m_TradCardCountInput;
		/// <summary>
		/// The player's chosen card count; set by the count popup, overwritten by the server echo
		/// in RcvSelfLocked, and sent as a 16-bit field.
		/// </summary>
		int 					m_TradeCardAmount = 0;
		/// <summary>
		/// Upper bound for the count popup, taken from the item page click; every count edit is
		/// clamped to 1..this value.
		/// </summary>
		int 					m_TempMaxItemCount = 0;

		int 					m_TradePlayerCardAmount = 0;
		string 					m_TradeCardName = string.Empty;
		string 					m_TradePlayerCardName = string.Empty;
		string 					m_TradeCardSpriteName = string.Empty;

		/// <summary>
		/// The ordinal order matters: ChangeSafeTradeStatus treats values below 3 (None,
		/// SelfLocked, TradePlayerLocked) as partial locks when choosing the lock icon.
		/// </summary>
		private enum SafeTradeStatus
		{
			None,
			SelfLocked,
			TradePlayerLocked,
			BothLocked,
			Completed
		}

		SafeTradeStatus 		m_SafeTradeStatus;

		void SetMultiLanguageUIText()
		{
			UILabel SureBtnCaption = transform.Find("SureBtn/Caption").GetComponent<UILabel>();
			SureBtnCaption.text = RentetiaUtility.GetSystemMsg(102058);

			UILabel ExitBtnCaption = transform.Find("ExitBtn/Caption").GetComponent<UILabel>();
			ExitBtnCaption.text = RentetiaUtility.GetSystemMsg(102060);
		}


		/// <summary>
		/// Receiving SelfLocked while TradePlayerLocked, or the reverse, in either order, merges
		/// into BothLocked; any other request simply replaces the current status.
		/// </summary>
		void ChangeSafeTradeStatus(SafeTradeStatus TradeStatus)
		{
			UILabel SureBtnCaption = transform.Find("SureBtn/Caption").GetComponent<UILabel>();

			if (m_SafeTradeStatus == SafeTradeStatus.SelfLocked && TradeStatus == SafeTradeStatus.TradePlayerLocked ||
				m_SafeTradeStatus == SafeTradeStatus.TradePlayerLocked && TradeStatus == SafeTradeStatus.SelfLocked)
			{
				m_SafeTradeStatus = SafeTradeStatus.BothLocked;
			}
			else
			{
				m_SafeTradeStatus = TradeStatus;
			}

			switch (m_SafeTradeStatus)
			{
				case SafeTradeStatus.None:
					// The stored messages hold a literal backslash-n, which is turned into a real
					// newline before display.
					SetSafeTradeStatusList(RentetiaUtility.GetSystemMsg(102061).Replace("\\n", "\n"));
					break;

				case SafeTradeStatus.SelfLocked:
					String SelfLockMsg = RentetiaUtility.GetSystemMsg(102062).Replace("\\n", "\n");
					SelfLockMsg = string.Format(SelfLockMsg, m_PlayerLockedMoneyLb.text, m_TradeCardName, m_TradeCardAmount.ToString());
					SetSafeTradeStatusList(SelfLockMsg);
					break;

				case SafeTradeStatus.TradePlayerLocked:
					String TradeLockMsg = RentetiaUtility.GetSystemMsg(102063).Replace("\\n", "\n");
					TradeLockMsg = string.Format(TradeLockMsg, m_TradePlayerMoneyLb.text, m_TradePlayerCardName, m_TradePlayerCardAmount.ToString());
					SetSafeTradeStatusList(TradeLockMsg);
					break;

				case SafeTradeStatus.BothLocked:
					String BothLockMsg = RentetiaUtility.GetSystemMsg(102064).Replace("\\n", "\n");
					BothLockMsg = string.Format(BothLockMsg, m_PlayerLockedMoneyLb.text, m_TradeCardName, m_TradeCardAmount.ToString(), 
						m_TradePlayerMoneyLb.text, m_TradePlayerCardName, m_TradePlayerCardAmount.ToString());
					SetSafeTradeStatusList(BothLockMsg);
					break;

				case SafeTradeStatus.Completed:
					SetSafeTradeStatusList(RentetiaUtility.GetSystemMsg(102065).Replace("\\n", "\n"));
					break;
			}

			// The Sure caption is swapped only for these two states; no other state in this method
			// restores it.
			if (m_SafeTradeStatus == SafeTradeStatus.SelfLocked || m_SafeTradeStatus == SafeTradeStatus.BothLocked)
			{
				SureBtnCaption.text = RentetiaUtility.GetSystemMsg(102059);
			}


			UIButton SureBtn = transform.Find("SureBtn").GetComponent<UIButton>();
			// Sure stays clickable in BothLocked so the final confirm can be sent, but is disabled
			// while only the player has locked or after completion. The collider is toggled too,
			// so clicks are blocked as well as greyed.
			SureBtn.SetState(m_SafeTradeStatus == SafeTradeStatus.SelfLocked || m_SafeTradeStatus == SafeTradeStatus.Completed 
				? UIButtonColor.State.Disabled : UIButtonColor.State.Normal, true);
			SureBtn.GetComponent<BoxCollider>().enabled = !(m_SafeTradeStatus == SafeTradeStatus.SelfLocked ||
				                                             m_SafeTradeStatus == SafeTradeStatus.Completed);

			UIButton ClearBtn = transform.Find("ClearBtn").GetComponent<UIButton>();
			// Clear is additionally disabled in BothLocked, so the offer cannot be changed once
			// both sides are locked.
			ClearBtn.SetState(m_SafeTradeStatus == SafeTradeStatus.SelfLocked || m_SafeTradeStatus == SafeTradeStatus.Completed
							  || m_SafeTradeStatus == SafeTradeStatus.BothLocked
				? UIButtonColor.State.Disabled : UIButtonColor.State.Normal, true);
			ClearBtn.GetComponent<BoxCollider>().enabled = !(m_SafeTradeStatus == SafeTradeStatus.SelfLocked ||
			                                                 m_SafeTradeStatus == SafeTradeStatus.Completed
			                                                 || m_SafeTradeStatus == SafeTradeStatus.BothLocked);
			
			// Partial or no lock shows lock_2; BothLocked and Completed show lock_1.
			transform.Find("TradeStatus").GetComponent<UISprite>().spriteName = (int)m_SafeTradeStatus < 3 ? "lock_2" : "lock_1";
		}

		/// <summary>
		/// Replaces the list contents with a single message and scrolls it back to the top.
		/// </summary>
		void SetSafeTradeStatusList(String msg)
		{
			m_SafeTradeStatusList.Clear();
			m_SafeTradeStatusList.Add(msg);
			m_SafeTradeStatusList.scrollValue = 0f;
		}

		// Use this for initialization
		void Start()
		{
			// The card atlas is found by a scene search rather than through m_Game02; if none is
			// found, the three sprites get a null atlas.
			Game02 Game02 = FindObjectOfType<Game02>();
			UIAtlas CardAtlas = Game02 == null ? null : Game02.AltasCardIcons;
			m_PlayerItem.atlas = CardAtlas;
			m_TradePlayerItem.atlas = CardAtlas;
			m_PlayerLockedItem.atlas = CardAtlas;

			m_PlayerItem.spriteName = "card";
			m_TradePlayerItem.spriteName = "card";
			m_PlayerLockedItem.spriteName = "card";

			UIEventListener.Get(m_PlayerItem.gameObject).onClick = OnOpenBagClick;
			UIEventListener.Get(transform.Find("SureBtn").gameObject).onClick = OnTradeSureBtnClick;

			for (int i = 0; i < m_NumericTable.childCount; ++i)
			{
				UIEventListener.Get(m_NumericTable.GetChild(i).gameObject).onClick = OnNumericBtnClick;
			}

			// The captions are set before the initial status change, so the Sure caption starts
			// from the default text.
			SetMultiLanguageUIText();

			ChangeSafeTradeStatus(SafeTradeStatus.None);

			if (m_TradCardCountInput == null)
				m_TradCardCountInput = transform.Find("TradeCardICountInput").gameObject;

			// Picking a card in the item page opens the count popup through this handler;
			// OnDestroy removes the subscription.
			m_Game02.m_SimpleItemPage.onClickItemHandler += OpenTradeCardCountInput;

			// Disables the lobby launch bar while the panel is open; OnDestroy re-enables it and
			// clears lockBag.
			if (XMain.instance.lobby != null)
			{
				if (XMain.instance.lobby.launchBar != null)
				{
					XMain.instance.lobby.launchBar.checkMutex(null);
					XMain.instance.lobby.launchBar.Enabled = false;
				}
			}

			UIMsgBox.Show(RentetiaUtility.GetSystemMsg(102161));
		}

		/// <summary>
		/// m_BackType is set before the cancel message is sent, so it is already in place when the
		/// reply arrives.
		/// </summary>
		public void CancelTrade()
		{
			m_Game02.m_TransactionMgr.m_BackType = 1;
			XMain.instance.send(new byte[] { 2, 110 });
		}
		
		void OnDestroy()
		{
			if (m_Game02 != null)
			{
				if (m_Game02.m_SimpleItemPage != null)
				{
					m_Game02.m_SimpleItemPage.onClickItemHandler -= OpenTradeCardCountInput;
				}
			}


			// Skips the lobby cleanup when XMain.isDestroy is set.
			if (!XMain.isDestroy)
			{
				if (XMain.instance.lobby != null)
				{
					if (XMain.instance.lobby.launchBar != null)
					{
						XMain.instance.lobby.launchBar.lockBag = false;
						XMain.instance.lobby.launchBar.Enabled = true;
					}
				}
			}
		}

		public void SetTradePlayerName(String NickName, int Gender, String FBID)
		{
			Transform TradePlayerItemBG = transform.Find("TradePlayerItemBG");

			if (TradePlayerItemBG != null)
			{
				Transform OpenBagGuide = TradePlayerItemBG.Find("Caption");
				if (OpenBagGuide != null)
				{
					OpenBagGuide.gameObject.SetActive(false);
				}

				Transform TradePlayerName = TradePlayerItemBG.Find("TradePlayerName");
				if (TradePlayerName != null)
				{
					UILabel NameLb = TradePlayerName.GetComponent<UILabel>();
					if (NameLb != null)
					{
						NameLb.text = NickName;
					}
				}
			}
		}

		/// <summary>
		/// Locks the bag, opens the item page, and resets the count box to 1 so the popup starts
		/// from one card.
		/// </summary>
		void OnOpenBagClick(GameObject Sender)
		{
			XMain.instance.lobby.launchBar.lockBag = true;
			m_Game02.m_SimpleItemPage.Show();
			m_TradCardCountInput.transform.Find("EditBox").GetComponent<UIInput>().value = "1";
		}

		/// <summary>
		/// Each keypad button's GameObject name is the digit it appends, e.g. label "123" and
		/// button "4" give "1234".
		/// </summary>
		void OnNumericBtnClick(GameObject Sender)
		{
			string MoneyStr = m_PlayerMoneyLb.text + Sender.name;
			// Caps the string at 10 characters by dropping the oldest digit: "1234567890" plus "1"
			// becomes "2345678901".
			if(MoneyStr.Length > 10)
			{
				MoneyStr = MoneyStr.Substring(1);
			}

            long MoneyValue = 0;
			// Input that parses to zero, such as "0" followed by "0", leaves the label unchanged.
			if (long.TryParse(MoneyStr, out MoneyValue) && MoneyValue > 0)
            {
				// Strips a single leading zero: "0" then "5" gives "05", which becomes "5".
				if (MoneyStr.Substring(0, 1) == "0")
				{
					MoneyStr = MoneyStr.Substring(1);
					long.TryParse(MoneyStr, out MoneyValue);
				}


				// Once capped to the balance, the remainder check below cannot pass, so an
				// over-balance entry always falls through to the limited-value branch.
				if (MoneyValue > Lobby.BasicInfo.Money)
				{
					MoneyValue = Lobby.BasicInfo.Money;
				}

				// The fee is 2% of the requested amount, rounded down, e.g. 50000 gives 1000.
				long WithdrawSFee = Mathf.FloorToInt(MoneyValue * 0.02f);//提领手续费
				// The balance must stay above 30000 after amount plus fee. With a balance of
				// 100000, entering 50000 leaves 49000, so the entry is accepted. Entering 80000
				// leaves 18400, so the else branch runs.
				if (Lobby.BasicInfo.Money - (MoneyValue+WithdrawSFee) > 30000L)
				{
					m_PlayerMoneyLb.text = MoneyStr;
				}
				else
				{
					// The limit reuses the fee of the requested amount. In the 80000 example this
					// is 100000 - 30000 - 1600 = 68400, which is shown along with a message.
					long ValidMoney = Lobby.BasicInfo.Money - 30000L - WithdrawSFee;
					if (ValidMoney < 0)
					{
						ValidMoney = 0;
					}

					m_PlayerMoneyLb.text = ValidMoney.ToString();
					UIMsgBox.Show(RentetiaUtility.GetSystemMsg(288));
				}
            }
		}

		/// <summary>
		/// Remembers the card's stack size as the count ceiling, shows the chosen card in the
		/// popup, and closes the item page.
		/// </summary>
		void OpenTradeCardCountInput(String SpriteNmae, int MaxItemCount)
		{
			m_TempMaxItemCount = MaxItemCount;
			m_TradCardCountInput.SetActive(true);

			UISprite CardSprite = m_TradCardCountInput.transform.Find("CardSprite").GetComponent<UISprite>();
			if (CardSprite != null)
			{
				Game02 Game02 = FindObjectOfType<Game02>();
				CardSprite.atlas = Game02 == null ? null : Game02.AltasCardIcons;
				CardSprite.spriteName = SpriteNmae;
			}

			m_Game02.m_SimpleItemPage.close();
		}

		/// <summary>
		/// An empty box counts as 1; otherwise the value is clamped to 1..m_TempMaxItemCount, e.g.
		/// 9 with a maximum of 5 becomes 5.
		/// </summary>
		public void OnChangeTradeCardCount()
		{
			UIInput EditBox = m_TradCardCountInput.transform.Find("EditBox").GetComponent<UIInput>();
			if (EditBox != null)
			{
				int CardCount = String.IsNullOrEmpty(EditBox.value) ? 1 : Convert.ToInt32(EditBox.value);
				CardCount = Mathf.Clamp(CardCount, 1, m_TempMaxItemCount);
				EditBox.value = CardCount.ToString();
			}
		}

		public void OnAddCount()
		{
			UIInput EditBox = m_TradCardCountInput.transform.Find("EditBox").GetComponent<UIInput>();
			if (EditBox != null)
			{
				int CardCount = Convert.ToInt32(EditBox.value);
				CardCount = Mathf.Clamp(++CardCount, 1, m_TempMaxItemCount);
				EditBox.value = CardCount.ToString();
			}
		}

		public void OnMinusCount()
		{
			UIInput EditBox = m_TradCardCountInput.transform.Find("EditBox").GetComponent<UIInput>();
			if (EditBox != null)
			{
				int CardCount = Convert.ToInt32(EditBox.value);
				CardCount = Mathf.Clamp(--CardCount, 1, m_TempMaxItemCount);
				EditBox.value = CardCount.ToString();
			}
		}

		/// <summary>
		/// The amount and sprite are stored only if the card can be traded. The badge below is
		/// refreshed either way from the current m_TradeCardAmount, and the popup is hidden.
		/// </summary>
		public void onCardSureBtnClick()
		{
			UISprite sprite = m_TradCardCountInput.transform.Find("CardSprite").GetComponent<UISprite>();
			if (!Lobby.ItemInfo.canTrade(sprite.spriteName))
			{
				UIMsgBox.Show(RentetiaUtility.GetSystemMsg(102043));
			}
			else
			{
				m_TradeCardAmount = Convert.ToInt32(m_TradCardCountInput.transform.Find("EditBox").GetComponent<UIInput>().value);

				m_TradeCardSpriteName = sprite.spriteName;
				m_PlayerItem.spriteName = m_TradeCardSpriteName;
			}
			// The amount badge is hidden when the count is 0.
			m_PlayerItem.transform.Find("AmountBG/Amount").GetComponent<UILabel>().text = m_TradeCardAmount > 0 ? m_TradeCardAmount.ToString() : String.Empty;
			m_PlayerItem.transform.Find("AmountBG").GetComponent<UISprite>().gameObject.SetActive(m_TradeCardAmount > 0);

			m_TradCardCountInput.SetActive(false);
		}

		public void OnCardCancelBtnClick()
		{
			m_TempMaxItemCount = 0;
			m_TradCardCountInput.SetActive(false);
		}

		/// <summary>
		/// In BothLocked the button sends the final confirm and moves straight to Completed. In
		/// every other enabled state it submits the current offer for locking.
		/// </summary>
		void OnTradeSureBtnClick(GameObject Sender)
		{
			if (m_SafeTradeStatus == SafeTradeStatus.BothLocked)
			{
				XMain.instance.send(new byte[] { 2, 126 });
				ChangeSafeTradeStatus(SafeTradeStatus.Completed);
			}
			else
			{
				// With no card picked, item index and count stay 0, so a money-only offer is sent.
				int itemindex = 0;
				if (!string.IsNullOrEmpty(m_TradeCardSpriteName))
				{
					itemindex = Lobby.ItemInfo.getItemIndex(m_TradeCardSpriteName);
				}

				// The keypad allows 10 digits, but the offer field is 32-bit; values that do not
				// fit an int fail here and show an error instead of sending.
				int Money = 0;
				if (!string.IsNullOrEmpty(m_PlayerMoneyLb.text))
				{
					if (!int.TryParse(m_PlayerMoneyLb.text, out Money))
					{
						UIMsgBox.Show(RentetiaUtility.GetSystemMsg(102005));
						return;
					}
				}


				// Payload layout is money (4 bytes), item index (2), then count (2), matching the
				// offsets that RcvSelfLocked reads back.
				byte[] Symbol = ByteHelper.Int32ToBytes(Money);
				byte[] Code = ByteHelper.Int16ToBytes(itemindex);
				byte[] Count = ByteHelper.Int16ToBytes(m_TradeCardAmount);

				m_Game02.SendPacket((byte)124, ByteHelper.Concat(new byte[][] {
					Symbol,
					Code,
					Count
				}), 2);
			}
		}

		/// <summary>
		/// Data must have at least 10 bytes. Bytes 2-5 hold the locked money, 6-7 the item index,
		/// and 8-9 the count. Index 0 or an unknown index shows the blank card.
		/// </summary>
		public void RcvSelfLocked(ref byte[] Data)
		{
			m_PlayerLockedMoneyLb.text = ByteHelper.BytesToInt32(new byte[]{ Data[2], Data[3], Data[4], Data[5] }, 0).ToString();
			m_TradeCardAmount = ByteHelper.BytesToInt16(new byte[] { Data[8], Data[9] }, 0);
			int itemindex = ByteHelper.BytesToInt16(new byte[] { Data[6], Data[7] }, 0);
			Lobby.ItemInfo itemInfo = Lobby.ItemInfo.getItemInfo(itemindex);
			m_PlayerLockedItem.transform.Find("AmountBG/Amount").GetComponent<UILabel>().text = m_TradeCardAmount > 0 ? m_TradeCardAmount.ToString() : String.Empty;
			m_PlayerLockedItem.transform.Find("AmountBG").GetComponent<UISprite>().gameObject.SetActive(m_TradeCardAmount > 0);
			if (itemInfo != null && itemindex > 0)
			{
				m_TradeCardName = itemInfo.itemName;
				m_TradeCardSpriteName = itemInfo.code;
				m_PlayerLockedItem.spriteName = m_TradeCardSpriteName;
			}
			else
			{
				m_PlayerLockedItem.spriteName = "Img_Card";
			}

			// After locking, the editable offer is emptied and the locked mask is shown; the
			// locked copy now lives in the m_PlayerLocked widgets.
			m_PlayerMoneyLb.text = string.Empty;
			m_PlayerItem.spriteName = "Img_Card";
			m_PlayerItem.transform.Find("AmountBG/Amount").GetComponent<UILabel>().text = string.Empty;
			m_PlayerItem.transform.Find("AmountBG").GetComponent<UISprite>().gameObject.SetActive(false);
			m_LockedMask.gameObject.SetActive(true);

			ChangeSafeTradeStatus(SafeTradeStatus.SelfLocked);
		}

		/// <summary>
		/// Same byte layout as RcvSelfLocked, applied to the other player's widgets. Combined with
		/// an earlier self lock, the status becomes BothLocked.
		/// </summary>
		public void RcvPlayerLocked(ref byte[] Data)
		{
			m_TradePlayerMoneyLb.text = ByteHelper.BytesToInt32(new byte[] { Data[2], Data[3], Data[4], Data[5] }, 0).ToString();
			m_TradePlayerCardAmount = ByteHelper.BytesToInt16(new byte[] { Data[8], Data[9] }, 0);
			int itemindex = ByteHelper.BytesToInt16(new byte[] { Data[6], Data[7] }, 0);
			Lobby.ItemInfo itemInfo = Lobby.ItemInfo.getItemInfo(itemindex);
			m_TradePlayerItem.transform.Find("AmountBG/Amount").GetComponent<UILabel>().text = m_TradePlayerCardAmount > 0 ? m_TradePlayerCardAmount.ToString() : String.Empty;
			m_TradePlayerItem.transform.Find("AmountBG").GetComponent<UISprite>().gameObject.SetActive(m_TradePlayerCardAmount > 0);
			if (itemInfo != null && itemindex > 0)
			{
				m_TradePlayerCardName = itemInfo.itemName;
				m_TradePlayerItem.spriteName = itemInfo.code;
			}
			else
			{
				m_TradePlayerItem.spriteName = "Img_Card";
			}

			ChangeSafeTradeStatus(SafeTradeStatus.TradePlayerLocked);
		}

		/// <summary>
		/// Resets the offer to 0 money and no card, and resets the count box to 1.
		/// m_TradeCardSpriteName is cleared, so a later submit sends item index 0.
		/// </summary>
		public void OnClearBtn()
		{
			int DefaultCardCount = 1;
			m_TradeCardAmount = 0;
			m_PlayerMoneyLb.text = "0";
			m_PlayerItem.spriteName = "Img_Card";
			m_TradCardCountInput.transform.Find("EditBox").GetComponent<UIInput>().value = DefaultCardCount.ToString();
			m_PlayerItem.transform.Find("AmountBG/Amount").GetComponent<UILabel>().text = String.Empty;
			m_PlayerItem.transform.Find("AmountBG").GetComponent<UISprite>().gameObject.SetActive(false);
			m_TradeCardSpriteName = string.Empty;
		}
	}
}

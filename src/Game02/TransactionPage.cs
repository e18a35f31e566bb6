/*
 * Drives the normal trade panel. The local player enters money on a digit keypad and chooses a
 * card from the bag with a count, then confirms; the server's replies, routed through
 * TransactionMgr, update both sides' labels and card slots. Start subscribes to the item page's
 * click event and disables the launch bar, and OnDestroy undoes both. Money and card packets
 * naming a player other than m_TradePlayerName send {2, 29} and are dropped, so SetTradePlayerName
 * must run before they arrive.
 */
using Public;
using System;
using UnityEngine;
using Utility;

namespace Game02
{
    // 交易面板
    public class TransactionPage : MonoBehaviour
    {
        [HideInInspector] public Game02 m_Root;

        public Transform m_NumericTable;
        public UILabel m_PlayerMoneyLb;
        public UILabel m_TradePlayerNameLb;
        public UILabel m_TradePlayerMoneyLb;
        public UIButton m_SureBtn;
        public UISprite m_TransStatusImage; //不透明度 0.4的時候 代表還是交易中
        public UISprite m_PlayerItem;
        public UISprite m_TradePlayerItem;
        public GameObject m_TradCardCountInput;
        /// <summary>
        /// Upper bound for the card count input. It is set when a bag item is clicked and reset to
        /// 0 on cancel.
        /// </summary>
        private int m_TempMaxItemCount = 0;
        private int m_TradeCardCount = 0;
        private int m_TradePlayerTradeCardCount = 0;
        private string m_TradePlayerName;
        public UISprite m_StatusWidget;

        private void Start()
        {
            // The own item slot opens the bag, and each keypad child sends its GameObject name as
            // a digit.
            UIEventListener.Get(transform.Find("PlayerItemBG/PlayerItem").gameObject).onClick = OnOpenBagClick;
            for (int i = 0; i < m_NumericTable.childCount; i++)
            {
                UIEventListener.Get(m_NumericTable.GetChild(i).gameObject).onClick = OnNumericBtnClick;
            }
            if (m_TradCardCountInput == null)
                m_TradCardCountInput = transform.Find("TradeCardICountInput").gameObject;

            // The matching unsubscribe is in OnDestroy; without it the item page would keep
            // calling a destroyed panel.
            m_Root.m_SimpleItemPage.onClickItemHandler += OpenTradeCardCountInput;

            if (XMain.instance.lobby != null)
            {
                if (XMain.instance.lobby.launchBar != null)
                {
                    XMain.instance.lobby.launchBar.checkMutex();
                    XMain.instance.lobby.launchBar.Enabled = false; //不能按照物品btn
                }
            }
        }

        private void OnDestroy()
        {
            m_Root.m_SimpleItemPage.onClickItemHandler -= OpenTradeCardCountInput;
            if (XMain.instance.lobby != null && XMain.instance.lobby.launchBar != null)
            {
                XMain.instance.lobby.launchBar.lockBag = false;
                XMain.instance.lobby.launchBar.Enabled = true; //可以按照
            }
        }

        public void SetTradePlayerName(string Name)
        {
            // Language 1 uses only the prefix message; every other language also adds a suffix
            // message after the name.
            if (RentetiaUtility.languageCode == 1)
                m_TradePlayerNameLb.text = RentetiaUtility.GetSystemMsg(102047) + Name;
            else
                m_TradePlayerNameLb.text = RentetiaUtility.GetSystemMsg(102047) + Name + RentetiaUtility.GetSystemMsg(102048);
            
            // Stored for checking incoming money and card packets, which compare it with Equals.
            m_TradePlayerName = Name;
        }

        public void TradeCancel()
        {
            m_Root.m_TransactionMgr.OnBackToPrePageClick();
        }

        public void TradeClear()
        {
            m_PlayerMoneyLb.text = "0";
        }

        private void OnNumericBtnClick(GameObject Sender)
        {
            //1.移除第一個數字 添加新點擊的數字
            string Input = m_PlayerMoneyLb.text + Sender.name;
            //避免UI的顯示Label溢出 限制只能顯示10個字元，超過的話捨棄最舊的字元
            if(Input.Length > 10)
            {
                // Keeps the last 10 characters, so "1234567890" plus "5" becomes "2345678905",
                // which still fits a long.
                Input = Input.Substring(1);
            }

            //值無效 錯誤值不發送
            if((Convert.ToInt64(Input) > 0))
            {
                //2.防止前面第一個數字是0 先刪除
                string TempStr = Input.Substring(0, 1);
                if( TempStr == "0")
                    Input = Input.Substring(1);
                //發送通知給伺服器 修改交易金額

                XMain.instance.send(new byte[] { 2, 24, Convert.ToByte(Sender.name) });
            }
        }

        private void OnOpenBagClick(GameObject Sender)
        {
            m_Root.m_SimpleItemPage.Show();
            XMain.instance.lobby.launchBar.lockBag = true;
        }

        private void SendSure(GameObject Sneder)
        {
            XMain.instance.send(new byte[] { (byte)2, (byte)26 });
        }

        public void OnSureBtnClick()
        {
            // The OK button calls SendSure, which sends {2, 26}; cancel sends nothing.
            UIMsgBox.Show(RentetiaUtility.GetSystemMsg(102041 /*確認交易後不能修改內容，確認交易?*/), SendSure, null, MsgBoxType.MsgBoxType_OkCancel);
        }

        // Array: 1 byte (Type), 4 byte (DWORD)
        public void RcvTradeMoney(byte Type, string TradePlayerName,int Money)
        {
            
            if (!m_TradePlayerName.Equals(TradePlayerName))
            {
                XMain.instance.send(new byte[] { (byte)2, (byte)29 });
                return;
            }
            
            // Side 0 updates the local player's money label and side 1 the partner's; other values
            // are ignored.
            if (Type == 0) //pm_src_player
            {
                m_PlayerMoneyLb.text = Money.ToString();
            }
            else if (Type == 1)//m_src_trade_player
            {
                m_TradePlayerMoneyLb.text = Money.ToString();
            }
        }

        /// <summary>
        /// 接收到卡片修改的消息後 更新卡片欄位
        /// </summary>
        public void RcvSelectTradeCardResult(ref byte[] Data)
        {
            
            // Payload from Data[3] is UTF-16 "sprite,count,playerName"; TempStr[2] must match the
            // partner's name.
            string[] TempStr = TextTool.safeGetUTF16String(Data, 3, Data.Length - 3).Split(',');
            if (!m_TradePlayerName.Equals(TempStr[2]))
            {
                XMain.instance.send(new byte[] { (byte)2, (byte)29 });
                return;
            }    

            // Mode 0 fills the local slot and hides the count input; mode 1 fills the partner's
            // slot.
            if (Data[2] == (byte)0) //TxMode_Local
            {
                Game02 Game02 = UnityEngine.Object.FindObjectOfType<Game02>();
                UIAtlas ItemIcons = (Game02 != null) ? Game02.AltasCardIcons : null;

                if (m_PlayerItem != null)
                {
                    if (Game02 != null)
                    {
                        m_PlayerItem.atlas = ItemIcons;
                        m_PlayerItem.spriteName = TempStr[0];
                        m_TradeCardCount = Convert.ToInt32(TempStr[1]); 
                        m_TradCardCountInput.SetActive(false);
                        UILabel CardCount = m_PlayerItem.transform.Find("AmountBG/Amount").GetComponent<UILabel>();
                        // A count of 0 clears the label and hides the amount badge.
                        CardCount.text = (m_TradeCardCount > 0) ? m_TradeCardCount.ToString() : string.Empty;
                        m_PlayerItem.transform.Find("AmountBG").GetComponent<UISprite>().gameObject.SetActive(m_TradeCardCount > 0);
                    }
                }
            }
            else if (Data[2] == (byte)1) //TxMode_Remote
            {
                Game02 Game02 = UnityEngine.Object.FindObjectOfType<Game02>();
                UIAtlas ItemIcons = (Game02 != null) ? Game02.AltasCardIcons : null;

                if (m_TradePlayerItem != null)
                {
                    if (Game02 != null)
                    {
                        m_TradePlayerItem.atlas = ItemIcons;
                        m_TradePlayerItem.spriteName = TempStr[0];
                        m_TradePlayerTradeCardCount = Convert.ToInt32(TempStr[1]);
                        UILabel CardCount = m_TradePlayerItem.transform.Find("AmountBG/Amount").GetComponent<UILabel>();
                        CardCount.text = (m_TradePlayerTradeCardCount > 0) ? m_TradePlayerTradeCardCount.ToString() : string.Empty;
                        m_TradePlayerItem.transform.Find("AmountBG").GetComponent<UISprite>().gameObject.SetActive(m_TradePlayerTradeCardCount > 0);
                    }
                }
            }
        }

        /// <summary>
        /// 是否雙方確認交易，確認的話可以進行交易
        /// </summary>
        public void RcvTradeConfirmResult(byte Type)
        {
            // Type 0 locks the confirm button, the item slot and every keypad button, so the offer
            // can't change after confirming.
            if (Type == 0) //small:是否選擇安全交易 或 某方已經確認交易 由Self/Player決定是誰
            {
                m_SureBtn.transform.Find("Caption").GetComponent<UILabel>().text = RentetiaUtility.GetSystemMsg(102106); //接受交易
                m_SureBtn.SetState(UIButtonColor.State.Disabled, true);
                m_SureBtn.GetComponent<BoxCollider>().enabled = false;

                transform.Find("PlayerItemBG/PlayerItem").GetComponent<BoxCollider>().enabled = false;

                for (int i = 0; i < m_NumericTable.childCount; i++)
            {
                m_NumericTable.GetChild(i).gameObject.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
                m_NumericTable.GetChild(i).gameObject.GetComponent<BoxCollider>().enabled = false; //避免點擊金額其他按鈕卡片UI改變
            }
            }
            else if (Type == 1)//可以交易
            {
                m_StatusWidget.spriteName = "icon_exchange";
            }
            else if (Type == 2) //交易失敗
            {
                // The failure box's OK button calls m_Root.onQuit.
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(102042 /*安全交易失敗!*/), m_Root.onQuit);
            }
        }

        /// <summary>
        /// Called from the item page with the clicked card's sprite and the amount held, which
        /// becomes the clamp bound; it closes the bag once the count panel is shown.
        /// </summary>
        private void OpenTradeCardCountInput(string SpriteNmae,int MaxItemCount)
        {
            m_TempMaxItemCount = MaxItemCount;
            m_TradCardCountInput.SetActive(true);
            UISprite ItemSprite = m_TradCardCountInput.transform.Find("CardSprite").GetComponent<UISprite>(); //面板的提示圖片
            if (ItemSprite != null)
            {
                Game02 Game02 = UnityEngine.Object.FindObjectOfType<Game02>();
                ItemSprite.atlas = (Game02 != null) ? Game02.AltasCardIcons : null;
                ItemSprite.spriteName = SpriteNmae;
            }
            m_Root.m_SimpleItemPage.close();
        }

        public void OnChangeTradeCardCount()
        {
            UIInput TradeCardCount = m_TradCardCountInput.transform.Find("EditBox").GetComponent<UIInput>();
            if(TradeCardCount != null)
            {
                int TradeCount;
                // Text that isn't a number is left unchanged. A number is clamped, so with a
                // maximum of 5, typing 9 becomes 5.
                if(int.TryParse(TradeCardCount.value,out TradeCount))
                {
                    TradeCount = Mathf.Clamp(TradeCount, 1, m_TempMaxItemCount);
                    TradeCardCount.value = TradeCount.ToString();
                }
            }
        }

        public void OnAddCount()
        {
            UIInput TradeCardCount = m_TradCardCountInput.transform.Find("EditBox").GetComponent<UIInput>();
            if (TradeCardCount != null)
            {
                // Convert.ToInt32 throws on text that isn't a number. At 1, minus stays 1, because
                // Clamp(0, 1, max) returns 1.
                int TradeCount = Convert.ToInt32(TradeCardCount.value);
                TradeCount = Mathf.Clamp(TradeCount + 1, 1, m_TempMaxItemCount);
                TradeCardCount.value = TradeCount.ToString();
            }
                
        }

        public void OnMinusCount()
        {
            UIInput TradeCardCount = m_TradCardCountInput.transform.Find("EditBox").GetComponent<UIInput>();
            if (TradeCardCount != null)
            {
                int TradeCount = Convert.ToInt32(TradeCardCount.value);
                TradeCount = Mathf.Clamp(TradeCount - 1, 1, m_TempMaxItemCount);
                TradeCardCount.value = TradeCount.ToString();
            }
        }

        //送出交易卡片數量
        public void onCardSureBtnClick()
        {
            UISprite ItemSprite = m_TradCardCountInput.transform.Find("CardSprite").GetComponent<UISprite>(); //面板的提示圖片
            if (ItemSprite != null)
            {
                //TxItemID 不可以交易的物品ID
                if(Lobby.ItemInfo.canTrade(ItemSprite.spriteName) == false)
                {
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(102043) /*不可以交易的卡片/物品*/);
                    return;
                }
                string TradeCardMsg = ItemSprite.spriteName; //卡片名稱part_102_8_000x
                // Sends "sprite,count" as UTF-16 with packet type 25, using the count text exactly
                // as in the edit box.
                TradeCardMsg += "," + m_TradCardCountInput.transform.Find("EditBox").GetComponent<UIInput>().value;
                m_Root.SendPacket((byte)25, System.Text.Encoding.Unicode.GetBytes(TradeCardMsg), 2);
            }
        }

        public void OnCardCancelBtnClick()
        {
            // Resetting the bound means a stale maximum can't apply to the next card.
            m_TempMaxItemCount = 0;
            m_TradCardCountInput.SetActive(false);
        }
    }
}

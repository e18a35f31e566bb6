/*
 * Runs a panel that swaps gold coins for silver and back at 100 silver per gold. OnEnable resets
 * the direction to gold-to-silver. SetExchangeType swaps the icons and placeholder text and
 * re-checks the input. onChangeEditBox checks every edit against the player's balances, clamps the
 * amount and enables the confirm button only when no error is left. clickExchange sends a request
 * made of a two-byte header plus the amount, then listens for the server's text reply and the
 * lobby's money update. Each handler unsubscribes and clears the loading overlay, and OnDisable
 * removes any listeners still attached.
 */
using UnityEngine;

namespace Game02
{
    //金銀交換
    public class ExchangeSilver : MonoBehaviour
    {
        #region 參數設定

        /// <summary>
        /// Holds the typed amount: gold coins when going gold-to-silver, silver when going
        /// silver-to-gold.
        /// </summary>
        public UIInput m_inputExchangeMoney;        
        public GameObject exchangePage;

        public UILabel m_lblTip;
        public UILabel m_lblCoin;   //金幣數量
        public UISprite m_spTitleFrom; //原本是什麼貨幣
        public UISprite m_spTitleTo;   //兌換成什麼

        public UIButton m_btnSwitch;   //金銀轉換按鈕
        public UIButton m_btnSure;     //確認按鈕

        /// <summary>
        /// Starts as eNone so that clickExchange refuses to send until a direction is chosen;
        /// OnEnable sets one at once.
        /// </summary>
        private enumExchangeType m_ExchangeType = enumExchangeType.eNone;   //交換類型

        #endregion        

        #region Unity內建      

        private void OnEnable()
        {
            // Clears the input and refreshes the labels each time the panel is shown, so an amount
            // from an earlier visit never carries over.
            SetExchangeType(enumExchangeType.eGoldToSilver);

            //如果在教學遊戲中，直接符合與代入兌換至遷條件
            if (Utility.TeachMgr.isTeaching(1))
            {
                // Sets both the value and the shown label, so the tutorial starts with a ready
                // amount of 20.
                m_inputExchangeMoney.value = "20";
                m_inputExchangeMoney.label.text = "20";
                return;
            }

        }

        void OnDisable()
        {
            // Skips unsubscribing while the app is being destroyed, when XMain.instance may no
            // longer be usable.
            if (true == XMain.isDestroy)
                return;

            XMain.instance.onRcvAMGMsg -= OnRcvAMGMsg;
            if (null != XMain.instance.lobby)
            {
                XMain.instance.lobby.onUpdateMoneyAndSilver -= OnUpdateMoneyAndSilver;
            }
        }

        #endregion      

        #region 方法區

        //收到伺服器訊息
        private void OnRcvAMGMsg(string msg)
        {
            // A server text reply ends the request, so the loading overlay opened in clickExchange
            // is removed here.
            XMain.instance.DestroyLoading();

            UIMsgBox.Show(msg, null, null, MsgBoxType.MsgBoxType_Ok, 0);

            // Removes both listeners so that a later reply or money update does not show a second
            // box for this request.
            XMain.instance.onRcvAMGMsg -= OnRcvAMGMsg;  //只聽一次
            if (null != XMain.instance.lobby)
            {
                XMain.instance.lobby.onUpdateMoneyAndSilver -= OnUpdateMoneyAndSilver;
            }
        }

        public void openExchangePage()
        {
            exchangePage.SetActive(true);
        }

        public void cancelExchangePage()
        {
            exchangePage.SetActive(false);
        }

        //兌換金幣
        public void clickExchange()
        {
            if (m_ExchangeType == enumExchangeType.eNone)
            {
                m_lblTip.text = Utility.RentetiaUtility.GetSystemMsg(102167);    //102167請選擇交換資料
                return;
            }

            int exchangeMoney = 0;  //要交換的金幣
            // A failed parse leaves exchangeMoney at 0, so text that is not a number is caught by
            // the check below.
            int.TryParse(m_inputExchangeMoney.value, out exchangeMoney);

            //無輸入數字 提醒警告
            if (exchangeMoney <= 0)
            {
                m_lblTip.text = Utility.RentetiaUtility.GetSystemMsg(102171);    //102171請輸入轉換金額
                return;
            }

            if (m_ExchangeType == enumExchangeType.eGoldToSilver)
            {
                byte[] m1 = { 0x02, 0x6c };
                // The request is the two header bytes followed by the amount in bytes; the other
                // direction uses a different second header byte.
                byte[] m2 = A.NetUtil.Concat(m1, A.NetUtil.ToBytes(exchangeMoney));
                // Listeners are attached only when send reports success, so a failed send leaves
                // nothing subscribed.
                if (XMain.instance.send(m2))
                {
                    XMain.instance.onRcvAMGMsg += OnRcvAMGMsg;
                    XMain.instance.ShowLoading(null, 10, true);

                    if (null != XMain.instance.lobby)
                    {
                        XMain.instance.lobby.onUpdateMoneyAndSilver += OnUpdateMoneyAndSilver;
                    }
                }
            }
            else if (m_ExchangeType == enumExchangeType.eSilverToGold)
            {
                // Checked again here because the value can reach this point without passing
                // through onChangeEditBox's rounding; for example, 150 is refused.
                if (exchangeMoney % 100 != 0)
                {
                    //只能100的倍數做交換
                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(102173), null, null, MsgBoxType.MsgBoxType_Ok, 0);

                    return;
                }

                XMain.instance.ShowLoading(null, 10, true);
                byte[] m1 = { 0x02, 0x6d };
                byte[] m2 = A.NetUtil.Concat(m1, A.NetUtil.ToBytes(exchangeMoney));
                if (XMain.instance.send(m2))
                {
                    XMain.instance.onRcvAMGMsg += OnRcvAMGMsg;
                    XMain.instance.ShowLoading(null, 10, true);

                    if (null != XMain.instance.lobby)
                    {
                        XMain.instance.lobby.onUpdateMoneyAndSilver += OnUpdateMoneyAndSilver;
                    }
                }
            }
        }

        /// <summary>
        /// Fires when the lobby reports new balances, which is taken as proof that the exchange
        /// finished.
        /// </summary>
        void OnUpdateMoneyAndSilver(long money, long silver)
        {
            XMain.instance.lobby.onUpdateMoneyAndSilver -= OnUpdateMoneyAndSilver;
            XMain.instance.DestroyLoading();

            // Closes the exchange page before showing the success box.
            cancelExchangePage();
            UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(102174), null, null, MsgBoxType.MsgBoxType_Ok, 0);
        }


        /// <summary>
        /// Runs on each edit and after each direction change. It decides the preview in m_lblCoin,
        /// the tip text and whether confirm is enabled.
        /// </summary>
        public void onChangeEditBox()
        {
            //金銀兌換顯示沒有東西
            if (string.IsNullOrEmpty(m_inputExchangeMoney.value))
            {
                // The placeholder is written only when the field is not focused, so it does not
                // overwrite the label while the player is typing.
                if (!m_inputExchangeMoney.isSelected)
                {
                    if (m_ExchangeType == enumExchangeType.eGoldToSilver)
                        m_inputExchangeMoney.label.text = Utility.RentetiaUtility.GetSystemMsg(102169);  //102169請輸入兌換幣數
                    else if (m_ExchangeType == enumExchangeType.eSilverToGold)
                        m_inputExchangeMoney.label.text = Utility.RentetiaUtility.GetSystemMsg(102170);  //102170請輸入兌換金額
                    else
                        m_inputExchangeMoney.label.text = string.Empty;
                }                

                m_lblCoin.color = Color.gray;
                m_lblCoin.text = "0";
                m_lblTip.text = string.Empty;
                m_btnSure.isEnabled = false;
                return;
            }

            long input = 0;
            // bIsNum is not read; a failed parse leaves input at 0, which is then handled as "no
            // amount".
            bool bIsNum = long.TryParse(m_inputExchangeMoney.value, out input);
            string errorMsg = string.Empty;
            string coinValue = "0";

            if (input < 0)
            {
                errorMsg = "請輸入正確數值";
            }
            else if (input >= 0)
            {
                if (m_ExchangeType == enumExchangeType.eGoldToSilver)
                {
                    long userMoney = Lobby.BasicInfo.Money;

                    // With no gold there is nothing to convert, so input is forced to 0 and the
                    // error is kept.
                    if (userMoney == 0)
                    {
                        input = 0;
                        errorMsg = Utility.RentetiaUtility.GetSystemMsg(102180); //金幣不足，無法兌換銀幣
                    }
                    else
                    {
                        //不可以超過user所擁有的
                        if (input > userMoney)
                        {
                            input = userMoney;
                            m_inputExchangeMoney.value = input.ToString();
                        }

                        // Silver balance is capped at 500,000,000. For example, with 499,990,000
                        // silver the room left is 10,000, so at most 100 gold may be converted.
                        long surplusSilver = 500000000 - Lobby.BasicInfo.Silver;  //最大剩餘銀幣

                        //剩餘太少 無法兌換
                        if (surplusSilver < 100) 
                        {
                            input = 0;
                            m_inputExchangeMoney.value = string.Empty;
                            errorMsg = Utility.RentetiaUtility.GetSystemMsg(102175);     //剩餘可轉換銀幣太少          
                        }
                        else
                        {
                            long maxExchangeCoin = surplusSilver / 100;  // 最大兌換金幣
                            if (input > maxExchangeCoin)
                            {
                                input = maxExchangeCoin;
                                m_inputExchangeMoney.value = input.ToString();
                            }
                        }
                    }

                    // Preview of the silver gained: 12 gold shows 1200.
                    coinValue = (input * 100).ToString();
                }
                else if (m_ExchangeType == enumExchangeType.eSilverToGold)
                {
                    long userSilver = Lobby.BasicInfo.Silver;

                    //不可以超過user所擁有的
                    if (input > userSilver)
                    {
                        // Rounds down to a whole multiple of 100. For example, with a balance of
                        // 1,250 and an input of 5,000, the field becomes 1,200, which shows a
                        // preview of 12 gold.
                        input = userSilver - (userSilver % 100);
                        m_inputExchangeMoney.value = input.ToString();
                    }

                    // A single exchange may convert at most 500,000,000 silver.
                    if (input > 500000000) //最大交換
                    {
                        input = 500000000;   
                        m_inputExchangeMoney.value = input.ToString();
                    }

                    //沒有東西，不顯示提醒
                    if (input == 0)
                    {
                        if (userSilver == 0)
                        {
                            errorMsg = Utility.RentetiaUtility.GetSystemMsg(102181); //銀幣不足
                        }
                    }
                    else if (input < 100)
                    {
                        errorMsg = Utility.RentetiaUtility.GetSystemMsg(102172);     //最少兌換100銀幣        
                    }
                    else if (input % 100 != 0)
                    {
                        errorMsg = Utility.RentetiaUtility.GetSystemMsg(102173);     //只能100的倍數做交換
                    }
                    else
                    {
                        // The gold preview is set only when the amount passes every check above,
                        // so any error leaves it at "0".
                        coinValue = (input / 100).ToString();
                    }
                }
            }

            
            // Any amount that ends up as 0, whether empty, not a number or clamped, falls back to
            // a general prompt and writes "0" into the field.
            if (input == 0)
            {
                if (string.IsNullOrEmpty(errorMsg))
                    errorMsg = Utility.RentetiaUtility.GetSystemMsg(102168);     //請輸入正確數值      
                m_inputExchangeMoney.value = "0"; //除了負號 都把它歸零 

            }

            // The confirm button and the yellow preview depend only on whether an error message
            // was set.
            if (string.IsNullOrEmpty(errorMsg))
            {
                m_btnSure.isEnabled = true;
                m_lblCoin.color = Color.yellow;
                m_lblCoin.text = coinValue;                
            }
            else
            {
                m_btnSure.isEnabled = false;
                m_lblCoin.color = Color.gray;
                m_lblCoin.text = "0";
            }

            m_lblTip.text = errorMsg;    

        }

        public void OnBtnSwitchClick()
        {

            // Any direction other than gold-to-silver, eNone included, switches to gold-to-silver.
            if (m_ExchangeType == enumExchangeType.eGoldToSilver)
                SetExchangeType(enumExchangeType.eSilverToGold);
            else
                SetExchangeType(enumExchangeType.eGoldToSilver);
        }

        public void SetExchangeType(enumExchangeType eType)
        {
            m_ExchangeType = eType;

            // If the field is already empty, onChangeEditBox is called directly so the labels and
            // confirm button are refreshed for the new direction.
            if (m_inputExchangeMoney.value != string.Empty)
                m_inputExchangeMoney.value = string.Empty;
            else
                onChangeEditBox();


            // eNone matches no case, so the icons and placeholder keep their previous values.
            switch (m_ExchangeType)
            {
                case enumExchangeType.eGoldToSilver:
                    m_spTitleFrom.spriteName = "coin_1";
                    m_spTitleTo.spriteName = "coin_2";

                    m_inputExchangeMoney.defaultText = Utility.RentetiaUtility.GetSystemMsg(102169);
                    break;

                case enumExchangeType.eSilverToGold:
                    m_spTitleFrom.spriteName = "coin_2";
                    m_spTitleTo.spriteName = "coin_1";

                    m_inputExchangeMoney.defaultText = Utility.RentetiaUtility.GetSystemMsg(102170);
                    break;
            }
        }

        #endregion

        public enum enumExchangeType
        {
            eNone = 0,
            eGoldToSilver = 1,
            eSilverToGold = 2
        }
    }
}

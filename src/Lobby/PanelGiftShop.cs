/*
 * GiftItemUnit only holds the widgets of one shop entry. PanelBuyGiftMsgBox is a quantity picker
 * for buying a gift. Show loads a GiftData and sets the amount, the minimum and the step to its
 * buy unit. Add and Minus clicks step once, and holding either button makes Update step again
 * every frame once a short delay has passed. Every change goes through AddAmount or MinusAmount
 * and then SetUIContext, which disables Buy when the total exceeds BasicInfo.Money. Buy packs the
 * gift, amount and total into a BuyData for m_BuyDlegate and then hides the box.
 */
using UnityEngine;
using System;
namespace Lobby
{
    public class GiftItemUnit : MonoBehaviour
    {
        public GameObject m_goOpenBuyMsgBoxBtn;

        public UISprite m_sprItemPic;

        public UILabel m_txtBuyUnit;

        public UILabel m_txtName;

        public UILabel m_txtPrice;
        
        public UILabel m_txtFeedbackMoney;

        public UILabel m_txtDescription;

        public GameObject m_goHasFeedback;

        public GameObject m_goNoFeedback;
    }

    public class PanelBuyGiftMsgBox : MonoBehaviour
    {
        /// <summary>
        /// Receives the purchase in onClickBuyBtn; when null, Buy only hides the box.
        /// </summary>
        public PanelGiftShop.BuyDelegate m_BuyDlegate = null;

        public UISprite m_sprItem;

        public UIButton m_AddBtn;
        
        public UIButton m_MinusBtn;
        
        public UIButton m_BuyBtn;
        
        public UIButton m_CancelBtn;

        public UILabel m_txtItemName;

        public UILabel m_txtAmount;

        public UILabel m_txtTotalMoney;

        public GameObject m_goMoneyNotEnough;

        /// <summary>
        /// After Show this is a multiple of the buy unit, because it starts at the unit and changes
        /// only by m_nDelta or by clamping to the minimum.
        /// </summary>
        int m_nAmount = 1;

        /// <summary>
        /// IsAmountMax uses a strict comparison, so 999 itself is allowed; with a unit of 5 the
        /// highest reachable amount is 995.
        /// </summary>
        int m_nMaxAmount = 999; 

        /// <summary>
        /// The lower bound; Show sets it to the buy unit.
        /// </summary>
        int m_nMinAnoumt = 1;

        int m_nUnit = 1;

        /// <summary>
        /// The step size; it is only ever set to m_nUnit.
        /// </summary>
        int m_nDelta = 1;

        int m_nMoney = 0;

        int m_nTotalMoney = 0;
        
        /// <summary>
        /// Gates the auto-repeat in UpdateAmount; m_bPressAdd and m_bPressMinus pick the direction.
        /// </summary>
        bool m_bPressAmount = false;

        bool m_bPressAdd = false;

        bool m_bPressMinus = false;

        PanelGiftShop.GiftData m_TempGiftData;

        /// <summary>
        /// Counts the frames a button has been held; it resets only in CancelPress or Show.
        /// </summary>
        int m_nTimer = 0;

        /// <summary>
        /// Once the timer reaches this value, every later frame steps the amount, because the timer
        /// keeps climbing and is not reset after a step.
        /// </summary>
        int m_nPressDelay = 10;

        // Use this for initialization
        void Start()
        {    
            // Add and Minus get both handlers: a tap steps once through onClick, and holding
            // repeats through onPress and Update.
            UIEventListener.Get(m_AddBtn.gameObject).onClick = onClickBtn;
            UIEventListener.Get(m_MinusBtn.gameObject).onClick = onClickBtn;
            
            UIEventListener.Get(m_AddBtn.gameObject).onPress = onPressAddBtn;
            UIEventListener.Get(m_MinusBtn.gameObject).onClick = onClickBtn;
            UIEventListener.Get(m_MinusBtn.gameObject).onPress = onPressMinusBtn;
            
            UIEventListener.Get(m_BuyBtn.gameObject).onClick = onClickBtn;
            UIEventListener.Get(m_CancelBtn.gameObject).onClick = onClickBtn;
        }

        public void Show(PanelGiftShop.GiftData giftData)
        {
            m_bPressAdd = false;
            m_bPressMinus = false;
            m_bPressAmount = false;
            
            m_nUnit = giftData.m_nBuyUnit;
            m_TempGiftData = giftData;
            m_sprItem.spriteName = giftData.m_sSpriteName;
            m_nMoney = giftData.m_nMoney;
            
            // Example: a buy unit of 5 and a price of 20 give an amount of 5 and a total of 100.
            m_nMinAnoumt = m_nUnit;
            m_nAmount = m_nMinAnoumt;
            m_nTotalMoney = m_nAmount * m_nMoney;
            
            m_txtAmount.text = m_nAmount.ToString();
            m_txtItemName.text = giftData.m_sName;

            m_nTimer = 0;
            m_nDelta = m_nUnit;

            SetUIContext();
            this.gameObject.SetActive(true);
        }

        /// <summary>
        /// Rebuilds the labels from m_nAmount and m_nTotalMoney; when the total is unaffordable it
        /// also stops any auto-repeat.
        /// </summary>
        void SetUIContext()
        {
            m_goMoneyNotEnough.SetActive(false);
            m_txtTotalMoney.text = string.Empty;

            if(IsMoneyNotEnough(m_nTotalMoney))
            {
                m_BuyBtn.isEnabled = false;
                m_goMoneyNotEnough.SetActive(true);
                CancelPress();
            }
            else
            {
                m_BuyBtn.isEnabled = true;   
            }

            m_txtTotalMoney.text = m_nTotalMoney.ToString();
            
            m_txtAmount.text = m_nAmount.ToString();
        }

        // Update is called once per frame
        void Update()
        {
            UpdateAmount();
        }

        void UpdateAmount()
        {
            if(!m_bPressAmount)
                return;

            m_nTimer++;

            // Example: with a delay of 10, the first repeat happens on the tenth held frame.
            if(m_nTimer <m_nPressDelay)
                return;

            if(m_bPressAdd)
            {
                AddAmount();
            }
            else if(m_bPressMinus)
            {
                MinusAmount();
            }

            m_txtAmount.text = m_nAmount.ToString();

        }

        void EnablePress()
        {
            m_bPressAmount = true;
        }

        void CancelPress()
        {
            m_bPressAmount = false;
            m_nDelta = m_nUnit;
            m_nTimer = 0;
        }

        void onPressAddBtn(GameObject go, bool state)
        {
            // While Minus is held, Add presses are ignored, so only one direction can repeat at a
            // time.
            if(m_bPressMinus)
                return;

            m_bPressAdd = state;

            if(m_bPressAdd)
            {
                EnablePress();
            }
            else
            {
                CancelPress();
            }
        }

        void onPressMinusBtn(GameObject go , bool state)
        {
            if(m_bPressAdd)
                return;

            m_bPressMinus = state;
            
            if(m_bPressMinus)
            {
                EnablePress();
            }
            else
            {
                CancelPress();
            }
        }

        bool IsMoneyNotEnough(int buyMoney)
        {
            // The comparison is strict, so a total exactly equal to the player's money is
            // affordable.
            if(buyMoney > BasicInfo.Money)
                return true;
            return false;
        }

        bool IsAmountMax(int amount)
        {
            if(amount > m_nMaxAmount)
                return true;
            
            return false;
        }

        bool IsAmountMin(int amount)
        {
            if(amount < m_nMinAnoumt)
                return true;
            
            return false;
        }

        void onClickBtn(GameObject sender)
        {

            // Each sender is checked separately; a button matches at most one branch.
            if(sender.Equals(m_AddBtn.gameObject))
            {
                onClickAddBtn();
            }

            if (sender.Equals(m_MinusBtn.gameObject))
            {
                onClickMinusBtn();
            }

            if( sender.Equals(m_BuyBtn.gameObject))
            {
                onClickBuyBtn();
            }

            if(sender.Equals(m_CancelBtn.gameObject))
            {
                onClickCancelBtn();
            }
        }

        void AddAmount()
        {
            // Tries the next amount. Past the maximum or beyond the player's money, the amount
            // stays and the press is cancelled. Example: amount 10, unit 5, price 20, money 250:
            // 15 would cost 300, so the amount stays 10.
            int amount = m_nAmount + m_nDelta;

            int buyMoney = amount * m_nMoney;

            if(IsAmountMax(amount))
            {
                m_nTotalMoney = m_nAmount * m_nMoney;
                CancelPress();
            }
            else if(IsMoneyNotEnough(buyMoney))
            {
                CancelPress();
            }
            else
            {
                m_nAmount = amount;
                m_nTotalMoney = m_nAmount * m_nMoney;
            }
            
            SetUIContext();
        }

        void MinusAmount()
        {
            // Affordability is checked first, then the minimum. Below the minimum the amount
            // clamps to it and the press stops. Example: amount 5, minimum 5: 0 is below 5, so it
            // stays 5.
            int amount = m_nAmount - m_nDelta;

            int buyMoney = amount * m_nMoney;
             
            if(IsMoneyNotEnough(buyMoney))
            {
                CancelPress();
            }
            else if(IsAmountMin(amount))
            {
                m_nAmount = m_nMinAnoumt;
                m_nTotalMoney = m_nAmount * m_nMoney;
                CancelPress();
            }
            else
            {
                m_nAmount = m_nAmount - m_nDelta;
                m_nTotalMoney = m_nAmount * m_nMoney;
            }

            SetUIContext();
        }

        void onClickAddBtn()
        {
            AddAmount();        
        }

        void onClickMinusBtn()
        {
            MinusAmount();
        }

        void onClickBuyBtn()
        {
            if(m_BuyDlegate != null)
            {
                PanelGiftShop.BuyData buyData = new PanelGiftShop.BuyData();
                buyData.m_GiftData = m_TempGiftData;
                buyData.m_nAmount = m_nAmount;
                buyData.m_nTotalMoney = m_nTotalMoney;
                m_BuyDlegate.Invoke(buyData);
            }

            // Cleared after the hand-off; the next Show sets it again.
            m_TempGiftData = null;

            this.gameObject.SetActive( false);
        }

        void onClickCancelBtn()
        {
            // Only hides the box; Show resets the amount and press state when it opens again.
            this.gameObject.SetActive(false);
        }
    }
}

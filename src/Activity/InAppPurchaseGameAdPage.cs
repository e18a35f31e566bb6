/*
 * Game-side first-purchase ad page. Buy raises the page's action event, close closes it, and
 * Escape asks for confirmation before closing. The Escape handler is registered only while the
 * page is enabled, and SetMoney updates the displayed amount.
 */
using Public;
using UnityEngine;
using Utility;

namespace Activity
{
    public class InAppPurchaseGameAdPage : AdvertisingPage
    {

        /// <summary>
        /// 購買按鈕
        /// </summary>
        [SerializeField] private UIButton m_btnBuy;

        /// <summary>
        /// 關閉廣告按鈕
        /// </summary>
        [SerializeField] private UIButton m_btnClose;

        /// <summary>
        /// Money Text
        /// </summary>
        [SerializeField] private NumberDisplayer m_numberDisplayer;

        // Use this for initialization
        void Start()
        {
            // Wired in Start, so the buttons only respond after the page's first frame.
            EventDelegate.Add(m_btnBuy.onClick, DoAction);
            EventDelegate.Add(m_btnClose.onClick, Close);
        }

        public void SetMoney(int m_money)
        {
            // Shows the given amount on the number display.
            m_numberDisplayer.SetNum(m_money);
        }

        void OnEnable ()
        {
            if (!XMain.isDestroy)
                XMain.instance.onPressEscapeEvent += OnPressEscape;
        }

        void OnDisable ()
        {
            if (!XMain.isDestroy)
                XMain.instance.onPressEscapeEvent -= OnPressEscape;
        }

        void OnPressEscape (object sender)
        {
            // Closes only after the player confirms. Cancel leaves the page open.
            UIMsgBox.Show(RentetiaUtility.GetSystemMsg(120012), // Community Text : 您確定要放棄首儲禮嗎?
                (x) => { Close(); }, null, MsgBoxType.MsgBoxType_OkCancel);
        }
    }
}

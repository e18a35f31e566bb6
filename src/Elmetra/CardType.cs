/*
 * Drives one card-type entry in a scrolling card selection list. Init must run first: it ties the
 * entry's drag to the given scroll view and finds the cost and sold-count labels and the two
 * buttons under the "CardObj" child. It then shows the cost and routes both buttons to
 * OnButtonClick. On a click, a drawer sound plays and the stored card type number and
 * m_currentCardSize go to the SelectCardPage. SetTxtCost and SetTxtCardBuyCount only work after
 * Init, because the labels are looked up there.
 */
using UnityEngine;

namespace Elmetra
{
    public class CardType : MonoBehaviour
    {
        #region Value
        /// <summary>
        /// Public, so it is set in the inspector rather than by Init, and every click passes it on
        /// unchanged.
        /// </summary>
        public Game79Main.eCardSize m_currentCardSize;//第幾種卡片大小
        
        SelectCardPage m_selectCardPage;//選卡介面

        int m_iCardTypeNum;//卡片種類編號。

        Transform m_cardObj;//卡片物件
        UIButton m_btnInfo;
        UIButton m_btnCard;
        UIDragScrollView m_dragScrollView;

        UILabel m_txtCost;
        UILabel m_txtCardBuyCount;

        string m_historyCardCountTxt = "已販賣張數";
        #endregion

        #region Function
        /// <summary>
        /// Every child path used below must exist under this object, or Find returns null and the
        /// following GetComponent call throws.
        /// </summary>
        public void Init(SelectCardPage selectCardPage, UIScrollView scrollView, int cardTypeNum, int cardCost)
        {
            m_selectCardPage = selectCardPage;
            m_dragScrollView = gameObject.GetComponent<UIDragScrollView>();
            m_dragScrollView.scrollView = scrollView;

            m_cardObj = gameObject.transform.Find("CardObj");
            m_txtCost = m_cardObj.transform.Find("moneyFrameBg/txtMoney").GetComponent<UILabel>();
            m_txtCardBuyCount = m_cardObj.Find("cardBuyCountMsgBG/txtCardBuyCount").GetComponent<UILabel>();
            // Called only after m_txtCost is assigned on the line above; moving it earlier would
            // write to a null label.
            SetTxtCost(cardCost);

            m_btnInfo = m_cardObj.transform.Find("btnInfo").GetComponent<UIButton>();
            m_btnCard = m_cardObj.transform.Find("card").GetComponent<UIButton>();

            m_iCardTypeNum = cardTypeNum;

            // Both buttons get the same handler with plain assignment, which replaces any earlier
            // onClick. As a result, info and card clicks behave identically and the GameObject
            // argument is not used to tell them apart.
            UIEventListener.Get(m_btnInfo.gameObject).onClick = OnButtonClick;
            UIEventListener.Get(m_btnCard.gameObject).onClick = OnButtonClick;
        }

        /// <summary>
        /// 點擊Button
        /// </summary>
        public void OnButtonClick(GameObject card)
        {
            var audio = SoundManager.GetInstance.PlayOnce((int)Game79Main.eClipIndex.v1_DrawerOpen);
            m_selectCardPage.OnButtonClick(m_iCardTypeNum, m_currentCardSize);
        }

        #region Getter
        /// <summary>
        /// 获得卡片的种类编号
        /// </summary>
        /// <returns></returns>
        public int GetCardTypeNum()
        {
            return m_iCardTypeNum;
        }

        /// <summary>
        /// 獲得卡片的模式大小
        /// </summary>
        /// <returns></returns>
        public Game79Main.eCardSize GetCardSize()
        {
            return m_currentCardSize;
        }

        /// <summary>
        /// 设置价格
        /// </summary>
        /// <param name="cost"></param>
        public void SetTxtCost(int cost)
        {
            // The "#,0" format adds group separators and drops decimals, so 12500 shows as
            // "12,500" under a culture that uses commas.
            m_txtCost.text = cost.ToString("#,0");
        }

        /// <summary>
        /// 設定計數
        /// </summary>
        /// <param name="buyCard"></param>
        public void SetTxtCardBuyCount(int buyCard)
        {
            // The count is appended after a space, so 37 shows as the prefix text followed by "
            // 37".
            m_txtCardBuyCount.text = m_historyCardCountTxt + " " + buyCard;
        }
        #endregion

        #endregion
    }
}

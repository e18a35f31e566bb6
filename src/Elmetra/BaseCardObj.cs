/*
 * Drives one card on screen. Init binds the card object's named child widgets, shows the card
 * number and passes each attached game type the data at the same index from SingleCardGameData.
 * SetMoney then totals the winnings of every game type, and GetMoney returns that cached total.
 * The remaining methods toggle the win-amount, no-prize and sound children.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Elmetra
{
    public class BaseCardObj : MonoBehaviour
    {
        /// <summary>
        /// Order matters here: entry i is initialised with data entry i, so the data list must hold
        /// at least as many entries as this list.
        /// </summary>
        public List<BaseGameType> m_gameType = new List<BaseGameType>();
        [HideInInspector]
        public int m_iHistoryCardBuyCount;

        //卡片物件
        private GameObject m_card;
        //數字圖片
        private UILabel m_txtCardServerNum;
        //沒獎金文字
        private UISprite m_noPrizeTxt;
        //獎金數字圖片
        private NumberDisplayer m_winMoneyNumPic;

        private string m_cardServerNum;
        private int m_iTotalMoney;
        private GameObject m_soundTrigger;

        public virtual void Init(GameObject cardObj, string cardServerNum, SingleCardGameData singleCardGameData)
        {
            m_card = cardObj;
            m_cardServerNum = cardServerNum;
            // Children are looked up by fixed names under the card object; if one is missing, Find
            // returns null and the GetComponent call on it throws.
            m_txtCardServerNum = m_card.transform.Find("txtCardNum").GetComponent<UILabel>();
            m_txtCardServerNum.text = m_cardServerNum;
            m_noPrizeTxt = m_card.transform.Find("NoPrizeTxt").GetComponent<UISprite>();
            m_winMoneyNumPic = m_card.transform.Find("winMoneyCNum").GetComponent<NumberDisplayer>();
            m_soundTrigger = m_card.transform.Find("Sound").gameObject;

            for (int i = 0; i < m_gameType.Count; i++)
            {
                m_gameType[i].Init(singleCardGameData.GetBaseDataType(i));
            }

        }
        public virtual void SetMoney()
        {
            // Resetting first makes a repeated SetMoney recompute the total rather than add to it.
            // GetMoney returns 0 until SetMoney has run.
            m_iTotalMoney = 0;
            for (int i = 0; i < m_gameType.Count; i++)
            {
                m_iTotalMoney += m_gameType[i].GetMoney("total");
            }
        }
        public virtual int GetMoney()
        {
            return m_iTotalMoney;
        }
        public virtual void ClickFrameAniIsPlay()
        {
            for (int i = 0; i < m_gameType.Count; i++)
            {
                m_gameType[i].ClickFrameAniIsPlay();
            }
        }
        public void SoundTriggerClose()
        {
            m_soundTrigger.gameObject.SetActive(false);
        }
        public void SetWinMoneyNumPicIsShow(bool isShow, int money = 0)
        {
            m_winMoneyNumPic.gameObject.SetActive(isShow);
            if (isShow)
            {
                m_winMoneyNumPic.SetMoney(money, true, 8);
            }
        }
        public bool GetIsShowWinMoneyNumPic()
        {
            // activeSelf reports this object's own flag, so it reflects only what
            // SetWinMoneyNumPicIsShow last set.
            return m_winMoneyNumPic.gameObject.activeSelf;
        }
        public void NoPrizeTxtShow()
        {
            m_noPrizeTxt.gameObject.SetActive(true);
        }
    }
}

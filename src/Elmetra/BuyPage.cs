/*
 * Drives a card purchase panel. Init runs once: it looks up the panel's child objects, sets up the
 * BuyCardMgr, registers click handlers, and clones one small card, one big card and one info text
 * per entry of m_BigPages, all hidden at first. BuyPageOpen then shows only the clones for the
 * chosen card type number. Those clones are found by using the number as an index into the three
 * lists built in Init. OnButtonClick routes clicks by the clicked object's name to close the panel
 * or to open and close the enlarged card view. Game79Main supplies the card size and gets the
 * background effect switched back on when the panel closes.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

namespace Elmetra
{
    public class BuyPage : MonoBehaviour
    {
        public Game79Main m_game79Main;
        private Transform m_cardDataObj;
        private Transform m_dataPage;
        private Transform m_buyCard;
        private Transform m_btnBig;
        private UIButton m_btnClose;

        [HideInInspector]
        public BuyCardMgr m_buyCardMgr;

        private UIScrollView m_UIScrollView;

        private UISprite cardNameText;
        private int m_iCardTypeNum;

        public GameObject m_bigCardPage;
        private Transform m_bigCard;
        private Transform m_smallCard;
        public GameObject[] m_BigPages;
        public GameObject[] m_SmallPages;
        public GameObject[] m_Infos;

        private List<UIWidget> m_dataText = new List<UIWidget>();
        private List<UIButton> m_btnSmallCards = new List<UIButton>();
        private List<GameObject> m_bigCards = new List<GameObject>();

        /// <summary>
        /// Local position for m_btnBig when Game79Main reports eCardSize.Small; the next vector is
        /// used for eCardSize.Big, and any other size leaves the button where it was.
        /// </summary>
        private Vector3 m_btnBigCardPosS = new Vector3(17, -142, 0);
        private Vector3 m_btnBigCardPosB = new Vector3(17, -92.5f, 0);

        /// <summary>
        /// Must run before BuyPageOpen, BuyPageClose or any click, because those read the lists and
        /// references filled here.
        /// </summary>
        public void Init()
        {
            m_cardDataObj = this.gameObject.transform.Find("CardData");
            m_dataPage = m_cardDataObj.transform.Find("DataPage");
            m_buyCard = this.gameObject.transform.Find("BuyCard");
            m_btnClose = this.gameObject.transform.Find("btnClose").GetComponent<UIButton>();
            UIEventListener.Get(m_btnClose.gameObject).onClick = OnButtonClick;

            m_buyCardMgr = m_buyCard.GetComponent<BuyCardMgr>();
            m_buyCardMgr.Init();

            m_UIScrollView = m_dataPage.GetComponent<UIScrollView>();

            cardNameText = m_cardDataObj.transform.Find("cardNameText").GetComponent<UISprite>();

            m_bigCard = m_bigCardPage.transform.Find("bigCard");
            m_smallCard = m_cardDataObj.Find("SmallCards");
            m_btnBig = this.transform.Find("btnBig");

            // Each pass builds the entries at index i in m_btnSmallCards, m_bigCards and
            // m_dataText, so index i stands for card type i in all three. m_SmallPages and m_Infos
            // need at least as many entries as m_BigPages. Each clone gets its prefab's local
            // position and scale so it sits where the prefab was laid out.
            for (int i = 0; i < m_BigPages.Length; i++)
            {
                GameObject go = NGUITools.AddChild(m_smallCard.gameObject, m_SmallPages[i]);
                go.transform.localPosition = m_SmallPages[i].transform.localPosition;
                go.transform.localScale = m_SmallPages[i].transform.localScale;
                // Every small card's button comes from a child named "btnCard", so OnButtonClick
                // handles all of them with the one "btnCard" case.
                m_btnSmallCards.Add(go.transform.Find("btnCard").GetComponent<UIButton>());
                UIEventListener.Get(m_btnSmallCards[i].gameObject).onClick = OnButtonClick;
                go.SetActive(false);

                GameObject _bigCard = NGUITools.AddChild(m_bigCard.gameObject, m_BigPages[i]);
                _bigCard.transform.localPosition = m_BigPages[i].transform.localPosition;
                _bigCard.transform.localScale = m_BigPages[i].transform.localScale;
                m_bigCards.Add(_bigCard);
                _bigCard.SetActive(false);

                GameObject text = NGUITools.AddChild(m_dataPage.gameObject, m_Infos[i]);
                text.transform.localPosition = m_Infos[i].transform.localPosition;
                text.transform.localScale = m_Infos[i].transform.localScale;
                m_dataText.Add(text.GetComponent<UIWidget>());
                text.SetActive(false);
            }
        }

        /// <summary>
        /// cardTypeNum must be from 0 to m_BigPages.Length - 1, since it indexes the lists built in
        /// Init. It is stored so that BuyPageClose and the big-card view later act on the same
        /// type.
        /// </summary>
        public void BuyPageOpen(int cardTypeNum, Game79Main.eCardSize cardSize)
        {
            m_iCardTypeNum = cardTypeNum;

            this.gameObject.SetActive(true);
            m_btnSmallCards[m_iCardTypeNum].transform.parent.gameObject.SetActive(true);
            cardNameText.spriteName = "cardName" + m_iCardTypeNum;

            // Only the info text at the chosen index stays active; for example, with three texts
            // and type 1, texts 0 and 2 are hidden.
            for (int i = 0; i < m_dataText.Count; i++)
            {
                if (i == m_iCardTypeNum)
                {
                    m_dataText[i].gameObject.SetActive(true);
                }
                else
                {
                    m_dataText[i].gameObject.SetActive(false);
                }
            }
            // The button position follows m_game79Main.GetBuyCardSize(), not the cardSize
            // argument.
            switch (m_game79Main.GetBuyCardSize())
            {
                case (Game79Main.eCardSize.Small):
                    m_btnBig.transform.localPosition = m_btnBigCardPosS;
                    break;
                case (Game79Main.eCardSize.Big):
                    m_btnBig.transform.localPosition = m_btnBigCardPosB;
                    break;
            }

            // The purchase state is reset before the money check, and the scroll view goes back to
            // its start so every opening shows the info text from the top.
            m_buyCardMgr.Reset();
            m_buyCardMgr.CheckPlayerMoney();
            m_UIScrollView.ResetPosition();
        }
        public void BuyPageClose()
        {
            // Hides the small card of the type stored by BuyPageOpen, so this must run before
            // another type is opened.
            m_btnSmallCards[m_iCardTypeNum].transform.parent.gameObject.SetActive(false);
            this.gameObject.SetActive(false);
        }
        /// <summary>
        /// Handlers are matched by GameObject name, so renaming a button in the scene stops its
        /// case from running.
        /// </summary>
        public void OnButtonClick(GameObject obj)
        {
            switch (obj.name)
            {
                case "btnClose":
               
                    m_game79Main.BgEffectIsActive(true);
                    { AudioSource m_soundSe = SoundManager.GetInstance.PlayOnce(3); }
                    for (int i = 0; i < m_dataPage.childCount; i++)
                    {
                        m_dataText[i].gameObject.SetActive(false);
                    }
                    BuyPageClose();
                    break;
                case "btnBig":
                case "btnCard":
                    { AudioSource m_soundSe = SoundManager.GetInstance.PlayOnce(2); }
                    m_bigCardPage.SetActive(true);
                    // Shows the enlarged card for the type stored by the last BuyPageOpen.
                    m_bigCards[m_iCardTypeNum].SetActive(true);
                    break;
                case "btnBigCardClose":
                    { AudioSource m_soundSe = SoundManager.GetInstance.PlayOnce(3); }
                    // Every big card is hidden, not only the current one, so none stays active
                    // when the page is opened again for another type.
                    for (int i= 0;i< m_bigCards.Count;i++)
                    {
                        m_bigCards[i].SetActive(false);
                    }
                    m_bigCardPage.SetActive(false);
                    break;
            }
        }
        public void BtnCloseIsEnabled(bool show)
        {
            m_btnClose.isEnabled = show;
        }
        public int GetCardTypeNum()
        {
            return m_iCardTypeNum;
        }
    }
}

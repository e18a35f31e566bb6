/*
 * Builds a horizontal row of card entries in a scroll view, one per card type, in the order that
 * Game79Main reports through GetSequenceCardTypeNum. A click on a card is forwarded to Game79Main
 * to open that card's buy page. Purchase counts are applied later by position in the row.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Elmetra
{
    public class SelectCardPage : MonoBehaviour
    {
        private Game79Main m_game79Main;
        private Transform m_table;
        public List<GameObject> m_listCardPrefab = new List<GameObject>();
        private List<CardType> m_listCardType = new List<CardType>();

        public UIScrollView m_scrollView;
        public UIScrollBar m_scrollBar;

        private float m_fSmallCardPosX = 445f;
        private float m_fBigCardPosX = 575f;
        private static float m_fStartPosX;
        private static float m_fPosY;

        private Vector3 m_vec3Temp = Vector3.zero;

        public void Init(Game79Main game79Main, int cardTypeNum)
        {
            m_game79Main = game79Main;
            // Origin of the first card. Each card moves x on by 445 if Small or 575 if Big, so
            // Small, Big, Small sit at 225, 670 and 1245.
            m_vec3Temp.x = 225f;
            m_vec3Temp.y = -15f;

            m_table = gameObject.transform.Find("ScrollView/Table");

            for (int i = 0; i < cardTypeNum; i++)
            {
                CardType tmpCardType = Instantiate(m_listCardPrefab[m_game79Main.GetSequenceCardTypeNum(i)]).GetComponent<CardType>();
                m_listCardType.Add(tmpCardType);
                m_listCardType[i].transform.parent = m_table;
                m_listCardType[i].transform.localPosition = m_vec3Temp;
                m_listCardType[i].transform.localScale = Vector3.one;

                // Skipping the last card leaves m_vec3Temp at that card's position; a size that is
                // neither Small nor Big adds no step.
                if (i < cardTypeNum - 1)
                {
                    if (m_listCardType[i].GetCardSize() == Game79Main.eCardSize.Small)
                    {
                        m_vec3Temp.x += m_fSmallCardPosX;
                    }
                    else if (m_listCardType[i].GetCardSize() == Game79Main.eCardSize.Big)
                    {
                        m_vec3Temp.x += m_fBigCardPosX;
                    }
                }

                m_listCardType[i].Init(this, m_scrollView, m_game79Main.GetSequenceCardTypeNum(i), game79Main.GetCardCost(m_game79Main.GetSequenceCardTypeNum(i)));
            }

            // Set only after every card is placed; UpdatePosition then applies it to the view.
            m_scrollBar.value = .11f;
            m_scrollView.UpdatePosition();
        }

        public void OnButtonClick(int cardTypeNum, Game79Main.eCardSize cardSiz)
        {
            m_game79Main.BuyPageOpen(cardTypeNum, cardSiz);
        }

        public void SetHistoryCardBuyCount(List<int> historyCardCount)
        {
            // Counts map to cards by display index, not by card type number, and the list must not
            // be longer than the number of cards built in Init.
            for (int i = 0; i < historyCardCount.Count; i++)
            {
                m_listCardType[i].SetTxtCardBuyCount(historyCardCount[i]);
            }
        }

    }
}

/*
 * Shows and hides on-screen message objects, one per TextType, by using the enum value as an index
 * into m_goText. Start hides them all, and Show hides the others first by default so only one
 * message is visible.
 */
using UnityEngine;

namespace Game64
{
    public class TextMgr : MonoBehaviour 
    {
        public enum TextType
        {
            eBet,
            eNoMoreBet,
            eWaitNew,
            eWaitNext,
            eWaitOpening,
            eWinEven,
            eWinOdd,
            eShake,
            eOpen,
        }

        /// <summary>
        /// Entry order must match TextType order, since the enum value is used as the index.
        /// </summary>
        public GameObject[] m_goText = new GameObject[8];

        private int i = 0;

        // =================
        private void Start()
        {
            HideAll();
        }

        public void Show(TextType textType, bool hideAll = true)
        {
            if (hideAll)
                HideAll();

            m_goText[(int)textType].SetActive(true);
        }

        public void Hide(TextType textType)
        {
            m_goText[(int)textType].SetActive(false);
        }

        public void HideAll()
        {
            for (i = 0; i < m_goText.Length; i++)
            {
                m_goText[i].SetActive(false);
            }
        }
    }
}

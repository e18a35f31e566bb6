using UnityEngine;

namespace Game06
{
    /// <summary>
    /// The preview panel: after each of the first three bets it shows the cards opened so far and
    /// the award the server's animation code announces. Card sprites are named by their code, as
    /// on the table ("140" is the back).
    /// </summary>
    public class Game06PreView : MonoBehaviour
    {
        public UISprite[] m_PreviewCards;
        public UISprite m_PreviewAward;

        private int m_iShown;

        public void PreviewInit()
        {
            PreviewReset();
        }

        public void PreviewReset()
        {
            m_iShown = 0;
            for (int i = 0; i < m_PreviewCards.Length; i++)
                m_PreviewCards[i].spriteName = "140";
            if (m_PreviewAward != null)
                m_PreviewAward.gameObject.SetActive(false);
        }

        public void CalculatePreview01(int betCount, string animCode, string cardCode)
        {
            Show(betCount, animCode, cardCode);
        }

        public void CalculatePreview02(int betCount, string animCode, string cardCode)
        {
            Show(betCount, animCode, cardCode);
        }

        public void CalculatePreview03(int betCount, string animCode, string cardCode)
        {
            Show(betCount, animCode, cardCode);
        }

        /// <summary>Each bet opens one more preview slot; betCount 1 fills slot 0.</summary>
        private void Show(int betCount, string animCode, string cardCode)
        {
            m_iShown = Mathf.Min(betCount, m_PreviewCards.Length);
            m_PreviewCards[m_iShown - 1].spriteName = cardCode;
            if (m_PreviewAward != null)
            {
                m_PreviewAward.spriteName = animCode;
                m_PreviewAward.gameObject.SetActive(int.Parse(animCode) > 0);
            }
        }
    }
}

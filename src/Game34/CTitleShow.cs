using UnityEngine;

namespace Game34
{
    /// <summary>The title over the reels: the bonus banner, the bonus round number, game over.</summary>
    public class CTitleShow : MonoBehaviour
    {
        public GameObject m_goBonus;
        public GameObject m_goRound;
        public UILabel m_lbRound;
        public GameObject m_goGameOver;

        public void ShowBonus()
        {
            Show(m_goBonus);
        }

        public void ShowRoundNumber(int iRound)
        {
            m_lbRound.text = iRound.ToString();
            Show(m_goRound);
        }

        public void ShowGameOver()
        {
            Show(m_goGameOver);
        }

        void Show(GameObject go)
        {
            m_goBonus.SetActive(go == m_goBonus);
            m_goRound.SetActive(go == m_goRound);
            m_goGameOver.SetActive(go == m_goGameOver);
        }
    }
}

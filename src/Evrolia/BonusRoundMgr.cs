using UnityEngine;

namespace Evrolia
{
    /// <summary>
    /// The "round N" banner of the bonus: SetStart shows it with the number, SetAlphaFadeOut
    /// fades it while the reels fall, SetEnd hides it.
    /// </summary>
    public class BonusRoundMgr : MonoBehaviour
    {
        public UILabel m_Round;
        public UIWidget m_Widget;

        private bool m_bFadeOut = false;

        void Update()
        {
            if (!m_bFadeOut)
                return;
            m_Widget.alpha -= 0.05f;
            if (m_Widget.alpha <= 0f)
                m_bFadeOut = false;
        }

        public void SetStart(int round)
        {
            m_Round.text = round.ToString();
            m_Widget.alpha = 1f;
            m_bFadeOut = false;
            gameObject.SetActive(true);
        }

        public void SetAlphaFadeOut()
        {
            m_bFadeOut = true;
        }

        public void SetEnd()
        {
            m_bFadeOut = false;
            gameObject.SetActive(false);
        }
    }
}

using UnityEngine;

namespace Torvarex
{
    /// <summary>
    /// The free-spins-left counter: PlayFreeSpin shows the count and pops it in, reset puts the
    /// pop back to its start so the next PlayFreeSpin plays again.
    /// </summary>
    public class CFreeNum : MonoBehaviour
    {
        private UILabel m_Label;
        private TweenScale m_Tween;

        public void initFreeNum()
        {
            m_Label = GetComponentInChildren<UILabel>();
            m_Tween = GetComponent<TweenScale>();
            gameObject.SetActive(false);
        }

        public void PlayFreeSpin(int spinsLeft)
        {
            gameObject.SetActive(true);
            m_Label.text = spinsLeft.ToString();
            if (m_Tween != null)
                m_Tween.PlayForward();
        }

        public void reset()
        {
            if (m_Tween != null)
                m_Tween.ResetToBeginning();
        }
    }
}

using UnityEngine;

namespace Game45
{
    /// <summary>
    /// The score popup of the message shower.
    /// </summary>
    public class ShowScoreMgr : MonoBehaviour
    {
        public UILabel m_Label;

        public void SetShowScore(long score)
        {
            m_Label.text = score.ToString();
        }
    }
}

using UnityEngine;

namespace Game34
{
    /// <summary>The jackpot logo, shown for m_iShowTicks frames when a jackpot line is played.</summary>
    public class CJPLogo : MonoBehaviour
    {
        public GameObject m_goLogo;
        public int m_iShowTicks = 120;

        int m_iTick = -1;

        public void Show()
        {
            m_goLogo.SetActive(true);
            m_iTick = 0;
        }

        void Update()
        {
            if (m_iTick < 0)
                return;
            if (++m_iTick >= m_iShowTicks)
            {
                m_iTick = -1;
                m_goLogo.SetActive(false);
            }
        }
    }
}

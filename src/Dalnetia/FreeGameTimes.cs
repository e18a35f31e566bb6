using UnityEngine;

namespace Dalnetia
{
    /// <summary>
    /// Free games left: SetFreeGameTimes shows the count, playFlash flashes it (shorter in
    /// turbo).
    /// </summary>
    public class FreeGameTimes : MonoBehaviour
    {
        public UILabel m_txtTimes;
        public UIWidget m_Widget;

        int m_iFlash = 0;

        void Update()
        {
            if (m_iFlash <= 0)
                return;
            m_iFlash--;
            m_Widget.alpha = (m_iFlash / 5) % 2 == 0 ? 1f : 0.3f;
            if (m_iFlash == 0)
                m_Widget.alpha = 1f;
        }

        public void SetFreeGameTimes(int times)
        {
            m_txtTimes.text = times.ToString();
        }

        public void playFlash(bool bTurbo)
        {
            m_iFlash = bTurbo ? 20 : 40;
        }
    }
}

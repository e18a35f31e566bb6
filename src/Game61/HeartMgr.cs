/*
 * Tracks three hearts and fades one out per Minus call over 15 updates; m_iCount and the next
 * heart index change only when the fade completes.
 */
using UnityEngine;

namespace Game61
{
    public class HeartMgr : MonoBehaviour
    {
        public UISprite[] m_Hearts;
        [HideInInspector]
        public int m_iCount = 3;

        private readonly float m_fTick = 15f;

        private int i;
        private int m_iIndex = 0;
        private int m_iTimer = 0;
        private bool m_bIsPlay = false;

        void Update()
        {
            if (m_bIsPlay == false)
                return;

            m_iTimer++;
            // Float division, so tick 6 gives alpha 0.6.
            m_Hearts[m_iIndex].alpha = Mathf.Lerp(1, 0, m_iTimer / m_fTick);
            if (m_iTimer >= m_fTick)
            {
                m_iCount--;
                m_iIndex++;
                m_bIsPlay = false;
                m_iTimer = 0;
            }
        }

        public void Minus()
        {
            // A Minus during a fade, or after all three hearts are gone, is dropped rather than
            // queued.
            if (m_iIndex >= 3 || m_bIsPlay == true)
                return;

            m_bIsPlay = true;
            m_iTimer = 0;

        }

        public void Reset()
        {
            for (i = 0; i < 3; i++)
            {
                m_Hearts[i].alpha = 1;
            }
            m_iIndex = 0;
            m_iTimer = 0;
            m_bIsPlay = false;
            m_iCount = 3;
        }
    }
}

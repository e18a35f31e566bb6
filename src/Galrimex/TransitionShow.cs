/*
 * Plays an 11-frame curtain animation, one frame every second Update; Play is ignored while it
 * runs. Closing shows frames 00 to 10 and leaves the last one visible, while opening shows 10 down
 * to 00 and then hides the sprite.
 */
using UnityEngine;

namespace Galrimex
{
    public class TransitionShow : MonoBehaviour
    {
        public UISprite m_Transition;
        private readonly int m_iCount = 11;
        private bool m_bIsClose;
        private readonly string m_sPrefix = "ng_transition_curtain_";

        [HideInInspector]
        public bool m_bIsPlay;
        private int m_iTimer;
        private int mIndex;

        private void Update()
        {
            if (m_bIsPlay)
            {
                m_iTimer++;
                if (m_iTimer == 2)
                {
                    mIndex++;
                    if (mIndex > m_iCount - 1)
                    {
                        m_bIsPlay = false;
                        m_iTimer = 0;
                        if (!m_bIsClose)
                        {
                            m_Transition.alpha = 0f;
                        }
                        return;
                    }
                    // Opening maps step n to frame 10 - n, e.g. step 3 shows frame 07.
                    m_Transition.spriteName = m_sPrefix + (m_bIsClose ? mIndex.ToString("00") : (m_iCount - 1 - mIndex).ToString("00"));
                    m_iTimer = 0;
                }
            }
        }

        public void Play(bool close)
        {
            if (!m_bIsPlay)
            {
                m_bIsClose = close;
                m_bIsPlay = true;
                m_iTimer = 0;
                mIndex = 0;
                m_Transition.spriteName = m_sPrefix + (m_bIsClose ? mIndex.ToString("00") : (m_iCount - mIndex - 1).ToString("00"));
                m_Transition.alpha = 1;
            }
        }
    }
}

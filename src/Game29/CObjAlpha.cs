/*
 * Fades a widget in or out frame by frame in Update. startAlpha waits m_iStopTick frames, then
 * raises alpha by m_fAlpha each frame until 1 and raises WordFinish; EndAlpha starts at 1 and
 * lowers alpha by m_fAlpha each frame with no wait and no callback. Reset, ResetAlpha and noAlpha
 * each clear one flag and set alpha directly.
 */
using UnityEngine;

namespace Game29
{
    public class CObjAlpha : MonoBehaviour
    {
        public delegate void Delegate();

        public Delegate WordFinish;

        public UIWidget m_Widget;

        int m_iTime = 0;

        bool m_bStart = false;

        bool m_bEnd = false;

        public int m_iStopTick = 0;

        public float m_fAlpha = 0f;

        public void Reset()
        {
            m_Widget.alpha = 0;
            m_bStart = false;
            m_iTime = 0;
        }

        public void startAlpha()
        {
            m_iTime = 0;
            m_Widget.alpha = 0;
            m_bStart = true;
        }

        public void EndAlpha()
        {
            m_iTime = 0;
            m_Widget.alpha = 1f;
            m_bEnd = true;
        }

        public void ResetAlpha()
        {
            m_iTime = 0;
            m_Widget.alpha = 0;
            m_bEnd = false;
        }

        public void noAlpha()
        {
            m_iTime = 0;
            m_Widget.alpha = 1f;
            m_bEnd = false;
        }

        void Update()
        {
            if (m_bStart)
            {
                m_iTime++;

                // With m_iStopTick 10 and m_fAlpha 0.05, the first step comes on frame 10 and
                // alpha reaches 1 about 20 frames later.
                if (m_iTime >= m_iStopTick)
                {
                    m_Widget.alpha += m_fAlpha;

                    if (m_Widget.alpha >= 1)
                    {
                        m_bStart = false;

                        m_Widget.alpha = 1f;

                        m_iTime = 0;

                        if (WordFinish != null)
                        {
                            WordFinish();
                        }
                    }
                }
            }

            if (m_bEnd)
            {
                m_iTime++;

                m_Widget.alpha -= m_fAlpha;

                if (m_Widget.alpha <= 0)
                {
                    m_bEnd = false;

                    m_Widget.alpha = 0;

                    m_iTime = 0;
                }
            }
        }
    }
}

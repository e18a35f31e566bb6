/*
 * Fades a sprite in and out in Update and reports each finished phase through WordFinish with a
 * state number. startGameOver shows the background, waits 10 frames and fades in by 0.03 per
 * frame, then reports 1. startEnd waits 10 frames and fades out, then reports 2 and calls Reset.
 */
using UnityEngine;

namespace Game29
{
    public class CWordAni : MonoBehaviour
    {
        public delegate void Delegate(int index);

        public Delegate WordFinish;

        public UITexture m_bg;

        public UISprite m_Sprite;

        int m_iTime = 0;

        bool m_bStart = false;

        bool m_bEnd = false;

        int istate;

        public void Reset()
        {
            if (m_bg != null)
                m_bg.gameObject.SetActive(false);

            m_Sprite.alpha = 0;
            m_bStart = false;
            m_bEnd = false;
            m_iTime = 0;

            istate = 0;
        }

        public void startGameOver()
        {
            istate = 1;

            m_iTime = 0;

            if (m_bg != null)
                m_bg.gameObject.SetActive(true);

            m_Sprite.alpha = 0;

            m_bStart = true;            
        }

        public void startEnd()
        {
            istate = 2;

            m_iTime = 0;

            m_bEnd = true;
        }

        void Update()
        {
            if (m_bStart)
            {
                m_iTime++;

                // At 0.03 per frame the fade takes about 34 frames after the wait.
                if (m_iTime >= 10)
                {
                    m_Sprite.alpha += 0.03f;

                    if (m_Sprite.alpha >= 1f)
                    {
                        m_bStart = false;

                        m_Sprite.alpha = 1f;

                        m_iTime = 0;

                        if (WordFinish != null)
                        {
                            WordFinish(istate);
                        }
                    }
                }
            }

            if (m_bEnd)
            {
                m_iTime++;

                if (m_iTime >= 10 )
                {
                    m_Sprite.alpha -= 0.03f;

                    if (m_Sprite.alpha <= 0)
                    {
                        // Reset runs only when a listener is assigned; it clears both flags and
                        // hides the background.
                        if (WordFinish != null)
                        {
                            WordFinish(istate);

                            Reset();
                        }
                    }
                }
            }
        }
    }
}

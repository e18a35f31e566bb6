/*
 * Steps a UISprite through frames named m_SpriteName plus a two-digit index. While m_isPlay is
 * set, it advances one frame every m_PlayTick Update calls.
 */
using UnityEngine;

namespace Lanririo
{
    public class SpriteAnim : MonoBehaviour
    {
        public UISprite m_Sprite;
        public int m_AnimMaxIndex = 0;
        public bool m_isLoop = false;
        public bool m_isPlay = false;
        public string m_SpriteName = string.Empty;
        public int m_PlayTick = 2;

        private int m_SpriteIndex = 0;
        private int m_iTimer = 0;

        void Update()
        {
            if (!m_isPlay)
            {
                return;
            }
            m_iTimer++;
            if (m_iTimer == m_PlayTick)
            {
                m_iTimer = 0;

                // With max 3, frames 00 to 03 are shown. On the next step, a looping animation
                // shows 00 again; otherwise playback stops and the last frame stays.
                if (m_SpriteIndex >= m_AnimMaxIndex)
                {
                    if (m_isLoop)
                    {
                        m_SpriteIndex = 0;
                        m_Sprite.spriteName = m_SpriteName + m_SpriteIndex.ToString("00");
                    }
                    else
                    {
                        m_isPlay = false;
                        m_SpriteIndex = 0;
                    }
                }
                else
                {
                    m_SpriteIndex++;
                    m_Sprite.spriteName = m_SpriteName + m_SpriteIndex.ToString("00");
                }
            }
        }

        public void StartSpriteAnim(int _StartIndex = 0)
        {
            m_isPlay = true;
            // Set one below the start so that the first step increments onto _StartIndex and shows
            // it.
            m_SpriteIndex = _StartIndex - 1;
            m_iTimer = 0;
        }
        //設定是否要循環撥放動畫
        public void SetAnimLoop(bool _isLoop)
        {
            m_isLoop = _isLoop;
        }
    }
}

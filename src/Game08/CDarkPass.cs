/*
 * Fades a sprite's alpha up and back down over a tick count given to play, advancing one step for
 * each tick call.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Game08
{
    /// <summary>
    /// 過場動畫播放後，漸變顯示
    /// </summary>
    public class CDarkPass
    {
        /// <summary>
        /// 過場用的Sprite
        /// </summary>
        private UISprite m_sp;

        /// <summary>
        /// 開始轉換
        /// </summary>
        private bool m_bPlay;

        /// <summary>
        /// Tick計數
        /// </summary>
        private int m_iTickTime;

        /// <summary>
        /// 一個漸變的播放Tick數
        /// </summary>
        private int m_iPlayTime;

        public CDarkPass()
        {
        }

        public CDarkPass(UISprite sp)
        {
            m_sp = sp;

            // Starts almost transparent, the same value the fade returns to when it ends.
            m_sp.alpha = 0.01f;
        }

        public void tick()
        {
            if (!m_bPlay)
            {
                return;
            }

            m_iTickTime++;

            // With play(10), tick 5 gives alpha 0.5 and tick 10 full opacity. Tick 15 gives 2 -
            // 1.5 = 0.5, and tick 20 resets the alpha to 0.01 and stops the fade.
            if (m_iTickTime <= m_iPlayTime)
            {
                m_sp.alpha = m_iTickTime / (float)m_iPlayTime;
            }
            else if (m_iTickTime == m_iPlayTime * 2)
            {
                m_sp.alpha = 0.01f;
                m_bPlay = false;
            }
            else
            {
                m_sp.alpha = 2.0f - m_iTickTime / (float)m_iPlayTime;
            }
        }

        /// <summary>
        /// 開始播放
        /// </summary>
        /// <param name="iTick"></param>
        public void play(int iTick)
        {
            // Resets the counter, so calling play during a fade restarts it from zero.
            m_bPlay = true;
            m_iPlayTime = iTick;
            m_iTickTime = 0;
        }
    }
}

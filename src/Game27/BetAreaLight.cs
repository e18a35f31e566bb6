/*
 * Runs a back-and-forth chase across the light sprites. While playing, every m_nDelay Update calls
 * the lit sprite goes dark and its neighbour lights, bouncing at the ends. play starts from sprite
 * 0, and stop turns them all off.
 */
using UnityEngine;

namespace Game27
{
    public class BetAreaLight : MonoBehaviour
    {
        /// <summary>
        /// Counted in Update calls rather than seconds, so the speed follows the frame rate.
        /// </summary>
        private int m_nDelay = 20;
        private bool m_bPositive = true;
        private bool m_bPlay = false;
        private int m_nTime = 0;
        private int m_nFrame = 0;

        public UISprite[] m_sprLights = new UISprite[4];

        void Update()
        {
            if (m_bPlay)
            {
                m_nTime++;
                if (m_nTime == m_nDelay)
                {
                    m_nTime = 0;
                    m_sprLights[m_nFrame].alpha = 0.0f;
                    if (m_bPositive)
                        m_nFrame++;
                    else
                        m_nFrame--;
                    // With 4 sprites the lit order is 0,1,2,3,2,1,0,1 and so on. An overshoot
                    // jumps to the second-to-last or second sprite and flips direction.
                    if (m_nFrame >= m_sprLights.Length)
                    {
                        m_bPositive = false;
                        m_nFrame = m_sprLights.Length - 2;
                    }
                    else if (m_nFrame < 0)
                    {
                        m_bPositive = true;
                        m_nFrame = 1;
                    }
                    m_sprLights[m_nFrame].alpha = 1.0f;
                }
            }
        }

        public void play()
        {
            m_bPlay = true;
            m_nTime = 0;
            m_nFrame = 0;
            m_bPositive = true;
            // play and stop address exactly four sprites by index.
            m_sprLights[0].alpha = 1.0f;
            m_sprLights[1].alpha = 0.0f;
            m_sprLights[2].alpha = 0.0f;
            m_sprLights[3].alpha = 0.0f;
        }
        public void stop()
        {
            m_bPlay = false;
            m_nTime = 0;
            m_sprLights[0].alpha = 0.0f;
            m_sprLights[1].alpha = 0.0f;
            m_sprLights[2].alpha = 0.0f;
            m_sprLights[3].alpha = 0.0f;
        }
    }

}

/*
 * Fades a light sprite's alpha up and down in fixed steps each time its owner ticks it. sparkSlow
 * blinks it endlessly, while touch gives one fast flash up to full and back, then stops. Awake
 * attaches the CBaseWidget and starts it transparent.
 */
using UnityEngine;

namespace Game35
{
    public class CSingleLight : MonoBehaviour
    {
        /// <summary>
        /// 0 idle, 1 endless slow blink, 2 single fast flash.
        /// </summary>
        private int animateKind;
        private int animateCount=0;

        /// <summary>
        /// True while alpha is rising.
        /// </summary>
        private bool bbs;
        public CBaseWidget m_base;

        void Awake()
        {
            this.m_base = base.gameObject.AddComponent<CBaseWidget>();        	
            this.m_base._alpha = 0;
        }
        public void tick()
        {
            if (this.animateKind == 1)
            {
                if (bbs)
                {
                    m_base._alpha += 0.1f;
                    if (m_base._alpha >= 1f)
                        bbs = false;
                }
                else
                {
                    m_base._alpha -= 0.1f;
                    if (m_base._alpha <= 0f)
                        bbs = true;
                }
            }
            else if (this.animateKind == 2)
            {
                // Rising by 0.2 per tick reaches full alpha in about five ticks and falls back in
                // about as many; stop then pins alpha at 0 and goes idle.
                if (bbs)
                {
                    m_base._alpha += 0.2f;
                    if (m_base._alpha >= 1f)
                        bbs = false;
                }
                else
                {
                    m_base._alpha -= 0.2f;
                    if (m_base._alpha <= 0f)
                        stop();
                }

            }
        }
        /// <summary>
        /// Restarts from transparent, whatever the light was doing.
        /// </summary>
        public void sparkSlow()
        {
            m_base._alpha = 0;
            bbs = true;
            animateKind = 1;
        }
        public void touch()
        {
            m_base._alpha = 0;
            bbs = true;
            animateKind = 2;
        }
        public void stop()
        {
            animateKind = 0;
            m_base._alpha = 0;
        }
    }
}

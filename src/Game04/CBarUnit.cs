/*
 * One lamp of the bar ring, drawn as a sprite whose name is its colour and whose alpha doubles as
 * visibility. The owner calls tick once per frame to run the current animation, either a colour
 * flash or a fade. m_funCallBack is raised when a flash finishes. An already-lit flag marks lamps
 * that checkDisable should leave on. The one-argument setColor keeps that flag, while visible and
 * playFadeOut clear it.
 */
using UnityEngine;

namespace Game04
{
    public class CBarUnit : MonoBehaviour
    {
        public enum enuColor
        {
            light_1,
            light_2,
        }

        public delegate void FUNDEF_EndEvent();
        /// <summary>
        /// Raised only at the end of a flash, once the lamp is back to the colour it had when play
        /// was called.
        /// </summary>
        public event FUNDEF_EndEvent m_funCallBack;
        
        private UISprite m_sprite;
        private enuColor m_eColor;
        private enuColor m_eOriginColor;
        private bool m_bAlready;
        private int m_iTickTimes;
        private int m_iIdleTime;
        private int m_iPlayTime = 50;

        private enum enuAniType
        {
            Idle,
            Flash,
            FadeOut,
        }
        private enuAniType m_eAniType;

        private float fTemp;
        // Use this for initialization
        void Awake()
        {
            m_sprite = GetComponent<UISprite>();
            m_eAniType = enuAniType.Idle;
            m_bAlready = false;
            m_iTickTimes = 0;
            setColor(enuColor.light_2);
        }

        public void tick()
        {
            if (m_eAniType == enuAniType.Idle)
            {
                return;
            }

            if (m_eAniType == enuAniType.Flash)
            {
                // Toggles every m_iIdleTime ticks up to m_iPlayTime. m_iIdleTime is a divisor
                // here, so play must not pass 0.
                if (m_iTickTimes <= m_iPlayTime && m_iTickTimes % m_iIdleTime == 0)
                {
                    if (m_eColor == enuColor.light_1)
                    {
                        setColor(enuColor.light_2);
                    }
                    else
                    {
                        setColor(enuColor.light_1);
                    }
                }

                if (m_iTickTimes > m_iPlayTime)
                {
                    // If the flash ends on the other colour, the counter is wound back one
                    // interval for one more toggle. With play(5, 20), the fifth toggle at tick 20
                    // leaves the wrong colour, tick 21 is wound back to 16, and the sixth toggle
                    // at 20 restores it before the lamp goes idle and calls back.
                    if (m_eOriginColor != m_eColor)
                    {
                        m_iTickTimes -= m_iIdleTime;
                        return;
                    }
                    m_eAniType = enuAniType.Idle;
                    m_iTickTimes = 0;
                    if (m_funCallBack != null ) m_funCallBack();
                    return;
                }
                m_iTickTimes++;
            }
            else if (m_eAniType == enuAniType.FadeOut)
            {
                // Each tick removes 0.33 alpha, and playFadeOut has already taken the first step.
                // A full lamp therefore goes 1, 0.67, 0.34, 0.01, then settles at 0.01 and stops.
                fTemp = m_sprite.alpha;
                fTemp -= 0.33f;
                if (fTemp <= 0.0f)
                {
                    //太小會有水波問題，bool改用alpha控制
                    fTemp = 0.01f;
                    m_eAniType = enuAniType.Idle;
                }
                m_sprite.alpha = fTemp;
            }
        }

        public void play(int iIDleTime, int iPlayTime)
        {
            m_iIdleTime = iIDleTime;
            m_iPlayTime = iPlayTime;
            m_eOriginColor = m_eColor;
            m_eAniType = enuAniType.Flash;
        }

        public void setColor(enuColor eColor)
        {
            if (m_bAlready)
            {
                setColor(eColor, true);
            }
            else
            {
                setColor(eColor, false);
            }
        }

        public void setColor(enuColor eColor, bool bAlready)
        {
            if (m_sprite.alpha != 1.0f)
            {
                m_sprite.alpha = 1.0f;
            }
            // The sprite name is the enum member's name, so the atlas needs sprites named light_1
            // and light_2. Setting a colour always restores full alpha.
            m_sprite.spriteName = eColor.ToString("f");
            m_eColor = eColor;
            m_bAlready = bAlready;
        }

        public void checkDisable()
        {
            if (!m_bAlready)
            {
                playFadeOut();
            }
        }

        /// <summary>
        /// Only exact full alpha counts as visible, so fading lamps read as hidden.
        /// </summary>
        public bool visible
        {
            get
            {
                return m_sprite.alpha == 1.0f;
            }
            set
            {
                m_sprite.alpha = value ? 1.0f : 0.01f;
                m_bAlready = false;
            }
        }

        public void playFadeOut()
        {
            m_bAlready = false;
            m_sprite.alpha -= 0.33f;
            m_eAniType = enuAniType.FadeOut;
        }
    }
}

/*
 * Displays one bet area: its background highlight, the own-bet label, a flashing "+value" tag and
 * the Chip stack showing the area amount. Callers set the state through setTotalChip, setMyMoney,
 * setBgColor and playFlickAdd. Update then animates the background fade or ping-pong flicker and
 * the tag colour, stepping by fixed amounts per frame.
 */
using UnityEngine;

namespace Game27
{
    public class BetUnit : MonoBehaviour
    {
        public BetArea m_Mother;

        public int m_nID;
        public UISprite m_sprBg;
        public UISprite m_sprMyMoney;
        public UILabel m_txtMyMoney;

        public UISprite m_sprAdd;
        public UILabel m_txtAdd;

        public Chip m_TotalChip;

        public string[] m_sBgSprName = new string[3];

        /// <summary>
        /// Alpha step applied per Update for both fades and flicker.
        /// </summary>
        private float m_nDecAlpha = 0.0f;
        private bool m_bPlayAdd = false;
        private int m_nPlayAddTime = 0;
        private bool m_bFadeIn = false;
        private bool m_bFadeOut = false;
        private bool m_bPingPong = false;

        public void init(BetArea mother, int id)
        {
            m_Mother = mother;
            m_nID = id;
            m_sprBg.alpha = 0.0f;
            m_sprMyMoney.alpha = 0.0f;
            m_txtMyMoney.text = string.Empty;
            m_sprAdd.alpha = 0.0f;
            m_txtAdd.text = string.Empty;
            m_TotalChip.init(this);
        }

        void Update()
        {
            // Fade-in adds while alpha is at most 1 and snaps to exactly 1 once it overshoots, and
            // fade-out snaps to exactly 0. Those exact values are what the ping-pong check below
            // compares against.
            if (m_bFadeIn)
            {
                if (m_sprBg.alpha <= 1.0f)
                {
                    m_sprBg.alpha += m_nDecAlpha;
                }
                else
                {
                    m_sprBg.alpha = 1.0f;
                    m_bFadeIn = false;
                }
            }
            if (m_bFadeOut)
            {
                if (m_sprBg.alpha > 0)
                {
                    m_sprBg.alpha -= m_nDecAlpha;
                }
                else
                {
                    m_sprBg.alpha = 0.0f;
                    m_bFadeOut = false;
                }
            }
            // Ping-pong flips direction only on the exact end values. For example, with step 0.3
            // from 1 the alpha goes 0.7, 0.4, 0.1, -0.2, is snapped to 0, then climbs again.
            if (m_bPingPong)
            {
                if (m_sprBg.alpha == 1.0f)
                {
                    m_bFadeOut = true;
                    m_bFadeIn = false;
                }
                else if (m_sprBg.alpha == 0.0f)
                {
                    m_bFadeIn = true;
                    m_bFadeOut = false;
                }
            }
            if (m_bPlayAdd)
            {
                // The tag text turns green at 10 frames and back to yellow at 20, repeating every
                // 20 frames.
                m_nPlayAddTime++;
                if (m_nPlayAddTime == 10)
                {
                    m_txtAdd.color = new Color(0.0f, 1.0f, 0.0f);
                }
                else if (m_nPlayAddTime == 20)
                {
                    m_txtAdd.color = new Color(1.0f, 1.0f, 0.0f);
                    m_nPlayAddTime = 0;
                }
            }
        }

        public void setTotalChip(int value)
        {
            if (m_TotalChip != null)
                m_TotalChip.setChip(value);
        }

        public void setMyMoney(int value)
        {
            // Zero or negative hides the own-bet badge and label.
            if (value <= 0)
            {
                m_sprMyMoney.alpha = 0.0f;
                m_txtMyMoney.text = string.Empty;
            }
            else
            {
                m_sprMyMoney.alpha = 1.0f;
                m_txtMyMoney.text = value.ToString();
            }
        }

        public void playFlickAdd(int value)
        {
            m_txtAdd.text = "+" + value.ToString();
            m_sprAdd.alpha = 1.0f;
            m_bPlayAdd = true;
        }
        public void stopFlickAdd()
        {
            m_sprAdd.alpha = 0.0f;
            m_bPlayAdd = false;
            m_nPlayAddTime = 0;
            m_txtAdd.color = new Color(1.0f, 1.0f, 0.0f);
        }

        public void reset()
        {
            setTotalChip(0);
            setMyMoney(0);
            stopFlickBG();
            stopFlickAdd();
        }

        public void setBgColor(int state)
        {
            // State 0 fades out. State 1 fades in from 0 with sprite name 0. States 2 and 3
            // flicker from full alpha with sprite names 1 and 2, at steps 0.3 and 0.1. Other
            // states change nothing.
            if (state == 0)
            {
                playFadeBG(false, 0.15f);
            }
            else if (state == 1)
            {
                playFadeBG(true, 0.15f);
                m_sprBg.alpha = 0.0f;
                m_sprBg.spriteName = m_sBgSprName[0];
            }
            else if (state == 2)
            {
                playFlickBG(0.3f);
                m_sprBg.alpha = 1.0f;
                m_sprBg.spriteName = m_sBgSprName[1];
            }
            else if (state == 3)
            {
                playFlickBG(0.1f);
                m_sprBg.alpha = 1.0f;
                m_sprBg.spriteName = m_sBgSprName[2];
            }
        }

        public void setMoneyColor(int state)
        {
            // States 0 and 1 set two fixed label colours; other values leave the colour as it is.
            if (state == 0)
            {
                m_txtMyMoney.color = new Color32(251, 107, 246, 255);
            }
            if (state == 1)
            {
                m_txtMyMoney.color = new Color32(0, 255, 0, 255);
            }
        }

        private void playFadeBG(bool fadeIn, float decAlpha)
        {
            m_bFadeIn = fadeIn;
            // Exactly one direction is set, so a fade started here replaces a running one.
            m_bFadeOut = !fadeIn;
            m_nDecAlpha = decAlpha;
        }

        private void playFlickBG(float decAlpha)
        {
            m_bPingPong = true;
            m_nDecAlpha = decAlpha;
        }
        private void stopFlickBG()
        {
            // Stops all background motion and hides the background; reset relies on this.
            m_bPingPong = false;
            m_bFadeIn = false;
            m_bFadeOut = false;
            m_sprBg.alpha = 0.0f;
        }
    }

}

/*
 * Handles one bet spot in the player's panel. A click forwards the spot's index to the owning
 * MyBetArea's clickBet and flashes the background. The parent drives the stake label and chip
 * stack through setMyMoney and setTotalChip, and Update animates the background alpha from three
 * flags.
 */
using UnityEngine;

namespace Game27
{
    public class MyBetUnit : MonoBehaviour
    {
        public MyBetArea m_Mother;
        public int m_nID;

        public UISprite m_sprBg;
        public UISprite m_sprMyMoney;
        public UILabel m_txtMyMoney;
        public MyChip m_TotalChip;

        /// <summary>
        /// The alpha change per frame for every fade, so fade speed follows the frame rate.
        /// </summary>
        private float m_nDecAlpha;
        private bool m_bFadeIn = false;
        private bool m_bFadeOut = false;
        private bool m_bPingPong = false;
        private bool m_bPingPongOne = false;
        
        public void init(MyBetArea mother, int id)
        {
            m_Mother = mother;
            m_nID = id;

            UIEventListener listener = UIEventListener.Get(gameObject);
            listener.onClick = click;

            m_sprBg.alpha = 0;
            m_sprMyMoney.alpha = 0;
            m_txtMyMoney.text = string.Empty;
            m_TotalChip.init(this);
        }

        void Update()
        {
            if (m_bFadeIn == true)
            {
                // The fade-in keeps adding while alpha is at most 1, and it snaps to exactly 1 and
                // stops only on a frame that reads alpha above 1.
                if (m_sprBg.alpha <= 1) m_sprBg.alpha += m_nDecAlpha;
                else
                {
                    m_sprBg.alpha = 1;
                    m_bFadeIn = false;

                    // A one-shot flash turns straight into a fade-out here, and the block below
                    // starts that fade-out in the same frame.
                    if (m_bPingPongOne == true)
                    {
                        m_bFadeOut = true;
                        m_bPingPongOne = false;
                    }
                }
            }
            
            if (m_bFadeOut == true)
            {
                if (m_sprBg.alpha > 0) m_sprBg.alpha -= m_nDecAlpha;
                else
                {
                    m_sprBg.alpha = 0;
                    m_bFadeOut = false;
                }
            }

            if (m_bPingPong == true)
            {
                // Continuous flicker turns around on the exact values 1 and 0, which the snapping
                // in the fade branches produces.
                if (m_sprBg.alpha == 1)
                {
                    m_bFadeOut = true;
                    m_bFadeIn = false;
                }

                if (m_sprBg.alpha == 0)
                {
                    m_bFadeIn = true;
                    m_bFadeOut = false;
                }
            }
            
        }

        public void setTotalChip(int value)
        {
            if (m_TotalChip != null) m_TotalChip.setChip(value);
        }

        public void setMyMoney(int value)
        {
            // A zero or negative stake hides the label and its background sprite rather than
            // showing 0.
            if (value <= 0)
            {
                m_sprMyMoney.alpha = 0;
                m_txtMyMoney.text = string.Empty;
            }
            else
            {
                m_sprMyMoney.alpha = 1;
                m_txtMyMoney.text = value.ToString();
            }
        }

        public void reset()
        {
            setTotalChip(0);
            setMyMoney(0);
            stopFlickBG();
        }

        public void setMoneyColor(int state)
        {
            if (state == 0) //未押中
            {
                m_txtMyMoney.color = new Color32(251, 107, 246, 255); //紫色字
            }
            // State 1 turns the label green; any other state leaves the colour as it was.
            if (state == 1) m_txtMyMoney.color = new Color32(0, 255, 0, 255);
        }
        
        
        private void click(GameObject go)
        {
            // The selected object is cleared before the bet is forwarded, and the flash below
            // plays whether or not clickBet accepts the bet.
            UICamera.selectedObject = null;
            m_Mother.clickBet(m_nID);
            playFadeBG(true, true, 0.25f);
        }

        /// <summary>
        /// Only one of fade-in and fade-out is set. pingPongOne makes a fade-in fall back out once
        /// it reaches 1.
        /// </summary>
        private void playFadeBG(bool fadeIn, bool pingPongOne, float decAlpha)
        {
            m_bFadeIn = fadeIn;
            m_bFadeOut = !fadeIn;
            m_bPingPongOne = pingPongOne;
            m_nDecAlpha = decAlpha;
        }

        private void playFlickBG(float decAlpha)
        {
            m_bPingPong = true;
            m_nDecAlpha = decAlpha;
        }

        /// <summary>
        /// Clears every fade flag and hides the background at once, so reset leaves no animation
        /// running.
        /// </summary>
        private void stopFlickBG()
        {
            m_bPingPong = false;
            m_bFadeIn = false;
            m_bFadeOut = false;
            m_sprBg.alpha = 0;
        }
    }
}

/*
 * Shows a free-game count as up to three digit sprites on a background, sizes and arranges the
 * background and its decorations by digit count, and fades the whole widget in. SetFG_Num sets the
 * layout and sprite names, StartShining runs a 15-frame fade in Update, and ResetFG_ShowingNum
 * hides everything. Slot 2 always holds the units digit at the same spot, so only the background,
 * its decorations and the leading slots move as the number grows.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;


namespace Game54
{
    public class FG_ShowingNum : MonoBehaviour
    {
        public UIWidget m_Widget; 
        public UISprite m_BG;
        public Transform m_BG_Tattoo;
        public Transform m_BG_X;
        public UISprite[] m_FGNums;
        bool m_isPlaying = false;
        float m_AlphaSpeed;
        /// <summary>
        /// Scratch vector reused for every position set in SetFG_Num; only x and y are written, so
        /// z stays 0.
        /// </summary>
        Vector3 SetPos = Vector3.zero;
        int m_Timer;







        void Update()
        {
            if (!m_isPlaying)
            {
                return;
            }
            m_Timer++;

            // Frames 1 to 14 add 1/15 each, reaching 14/15; frame 15 snaps the alpha to 1 and
            // stops playing.
            if (m_Timer >= 1 && m_Timer < 15)
            {
                m_Widget.alpha += m_AlphaSpeed;
            }
            else if (m_Timer == 15)
            {
                m_Widget.alpha = 1;
                m_isPlaying = false;
                m_Timer = 0;
            }
        }







        public void StartShining()
        {
            m_Widget.alpha = 0;
            m_AlphaSpeed = 1.0f / 15;
            m_Timer = 0;
            m_isPlaying = true;
        }

        public void SetFG_Num(int _num)
        {
            // Example: 125 gives slot 0 the digit 125/100 = 1, slot 1 the digit (125%100)/10 = 2
            // and slot 2 the digit 125%10 = 5, on a background 182 wide.
            if(_num >= 100)
            {
                m_BG.width = 182;
                SetPos.x = 15;
                SetPos.y = 0;
                m_BG_Tattoo.localPosition = SetPos;
                SetPos.x = -84;
                SetPos.y = -15;
                m_BG_X.localPosition = SetPos;
                SetPos.x = -63;
                SetPos.y = -4;
                m_FGNums[0].transform.localPosition = SetPos;
                SetPos.x = -24;
                SetPos.y = -4;
                m_FGNums[1].transform.localPosition = SetPos;
                SetPos.x = 15;
                SetPos.y = -4;
                m_FGNums[2].transform.localPosition = SetPos;
                m_FGNums[0].alpha = 0.8f;
                m_FGNums[1].alpha = 0.8f;
                m_FGNums[2].alpha = 0.8f;
                m_FGNums[0].spriteName = "score_number_" + (_num/100).ToString();
                m_FGNums[1].spriteName = "score_number_" + ((_num%100)/10).ToString();
                m_FGNums[2].spriteName = "score_number_" + (_num%10).ToString();

            }
            else if (_num < 100 && _num >= 10)
            {
                // With two digits, slot 0 is hidden rather than moved, so 42 shows 4 in slot 1 and
                // 2 in slot 2 on a background 144 wide.
                m_BG.width = 144;
                SetPos.x = 37;
                SetPos.y = 0;
                m_BG_Tattoo.localPosition = SetPos;
                SetPos.x = -45;
                SetPos.y = -15;
                m_BG_X.localPosition = SetPos;
                SetPos.x = -24;
                SetPos.y = -4;
                m_FGNums[1].transform.localPosition = SetPos;
                SetPos.x = 15;
                SetPos.y = -4;
                m_FGNums[2].transform.localPosition = SetPos;
                m_FGNums[0].alpha = 0;
                m_FGNums[1].alpha = 0.8f;
                m_FGNums[2].alpha = 0.8f;
                m_FGNums[1].spriteName = "score_number_" + (_num/10).ToString();
                m_FGNums[2].spriteName = "score_number_" + (_num%10).ToString();
            }
            else 
            {
                // Every value below 10, zero included, lands here and is written whole into slot 2
                // on a background 107 wide.
                m_BG.width = 107;
                SetPos.x = 55;
                SetPos.y = 0;
                m_BG_Tattoo.localPosition = SetPos;
                SetPos.x = -10;
                SetPos.y = -15;
                m_BG_X.localPosition = SetPos;
                SetPos.x = 15;
                SetPos.y = -4;
                m_FGNums[2].transform.localPosition = SetPos;
                m_FGNums[0].alpha = 0;
                m_FGNums[1].alpha = 0;
                m_FGNums[2].alpha = 0.8f;
                m_FGNums[2].spriteName = "score_number_" + _num.ToString();
            }
        }

        public void ResetFG_ShowingNum()
        {
            // Hides the widget and all three digits but keeps the sprite names and positions;
            // nothing shows again until SetFG_Num and StartShining are called.
            m_Widget.alpha = 0;
            m_FGNums[0].alpha = 0;
            m_FGNums[1].alpha = 0;
            m_FGNums[2].alpha = 0;
            m_isPlaying = false;
        }

    }
}

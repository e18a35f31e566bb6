/*
 * Draws a countdown from 0 to 99 using digit sprites named "Text_" plus the digit, and shows or
 * hides the whole widget.
 */
using UnityEngine;

namespace Game64
{
    public class CountDownMgr : MonoBehaviour
    {
        public UIWidget m_widget;
        public UISprite[] m_sprNums;

        public void SetNumber(int seconds)
        {
            // Out-of-range values leave the display unchanged.
            if (seconds < 0 || seconds > 99)
                return;

            // One digit uses slot 0 alone; two digits use slots 1 and 2, so 37 gives "Text_3" and
            // "Text_7".
            if (seconds < 10)
            {
                m_sprNums[0].alpha = 1f;
                m_sprNums[1].alpha = 0f;
                m_sprNums[2].alpha = 0f;
                m_sprNums[0].spriteName = "Text_" + seconds;
            }
            else
            {
                m_sprNums[0].alpha = 0f;
                m_sprNums[1].alpha = 1f;
                m_sprNums[2].alpha = 1f;
                m_sprNums[1].spriteName = "Text_" + seconds / 10;
                m_sprNums[2].spriteName = "Text_" + seconds % 10;
            }
        }

        public void SetVisible(bool isVisible)
        {
            if (isVisible)
                m_widget.alpha = 1f;
            else
                m_widget.alpha = 0f;
        }
    }
}

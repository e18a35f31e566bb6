/*
 * Shows a number string of up to three characters with three digit sprites, children "word1" to
 * "word3". Each character picks the sprite "n" plus that character, and the digits are placed so
 * the group stays roughly centred. Sprites not used are hidden, an empty string hides all of them,
 * and strings longer than three characters change nothing.
 */
using UnityEngine;
namespace Game24
{
    /// <summary>
    /// 天胡三个数跑动界面，用来滚动数字用的
    /// </summary>
    public class RunNum : MonoBehaviour
    {
        private UISprite[] m_spriteAry = new UISprite[3];
        /// <summary>
        /// A struct reused as scratch space. Each assignment to localPosition copies its current
        /// value.
        /// </summary>
        private Vector3 v_firstWordPos = new Vector3(0, 0, 0);
        private void Awake()
        {
            for (int i = 0; i < 3; i++)
            {
                m_spriteAry[i] = transform.Find(string.Format("word{0}", i + 1)).GetComponent<UISprite>();
            }
        }
        public void SetRunNum(string TimeNumString)
        {
            if (TimeNumString.Length == 1)
            {
                // A single digit sits at (1, -9).
                v_firstWordPos.x = 1;
                v_firstWordPos.y = -9;
                m_spriteAry[0].transform.localPosition = v_firstWordPos;
                m_spriteAry[0].spriteName = "n" + TimeNumString.Substring(0, 1);
                m_spriteAry[0].alpha = 1;
                m_spriteAry[1].alpha = 0;
                m_spriteAry[2].alpha = 0;
            }
            else if (TimeNumString.Length == 2)
            {
                for (int i = 0; i < 2; i++)
                {
                    // Two digits step 15 apart from -6, giving x = -6 and 9.
                    v_firstWordPos.x = -6 + i * 15;
                    v_firstWordPos.y = -9;
                    m_spriteAry[i].transform.localPosition = v_firstWordPos;
                    m_spriteAry[i].spriteName = "n" + TimeNumString.Substring(i, 1);
                    m_spriteAry[i].alpha = 1;
                }
                m_spriteAry[2].alpha = 0;

            }
            else if (TimeNumString.Length == 3)
            {
                for (int i = 0; i < 3; i++)
                {
                    // Three digits step 15 apart from -14, giving x = -14, 1 and 16. All three
                    // sprites are used, so none needs hiding.
                    v_firstWordPos.x = -14 + i * 15;
                    v_firstWordPos.y = -9;
                    m_spriteAry[i].transform.localPosition = v_firstWordPos;
                    m_spriteAry[i].spriteName = "n" + TimeNumString.Substring(i, 1);
                    m_spriteAry[i].alpha = 1;
                }
            }
            else if (TimeNumString.Length == 0)
            {
                Reset();
            }
        }
        /// <summary>
        /// Hides the sprites without changing their positions or sprite names.
        /// </summary>
        private void Reset()
        {
            for (int i = 0; i < 3; i++)
            {
                m_spriteAry[i].alpha = 0;
            }
        }
    }
}

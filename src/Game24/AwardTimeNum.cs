/*
 * Shows a multiplier as three or four digit sprites plus one extra sprite, laid out by the length
 * of the string given to SetAwardTimeNum. Each character selects the sprite named "n" plus that
 * character. An empty string hides the digits and dims the extra sprite through Reset.
 */
using UnityEngine;

//倍率顯示器
namespace Game24
{
    public class AwardTimeNum : MonoBehaviour
    {

        UISprite m_spriteWord;
        /// <summary>
        /// Four slots match the longest layout; Awake fills them from children word1 to word4.
        /// </summary>
        UISprite[] m_spriteAry = new UISprite[4];

        /// <summary>
        /// Reused scratch vector; x and y are rewritten before every position assignment.
        /// </summary>
        Vector3 v_firstWordPos = new Vector3(0f, 0f);
        void Awake()
        {
            for (int i = 0; i < 4; i++)
            {
                this.m_spriteAry[i] = this.transform.Find(string.Format("word{0}", i + 1)).GetComponent<UISprite>();
            }
            this.m_spriteWord = this.transform.Find("ShineCount").GetComponent<UISprite>();
        }

        public void SetAwardTimeNum(string TimeNumString)
        {

            // Lengths other than 0, 3 or 4 match no branch and leave the display as it was.
            if (TimeNumString.Length == 3)
            {
                m_spriteWord.alpha = 1;

                for (int i = 0; i < 3; i++)
                {
                    // Digits sit 20 units apart and are centred on zero, so three digits land at x
                    // = -20, 0 and 20.
                    v_firstWordPos.x = -20 + i * (20);
                    v_firstWordPos.y = -5.5f;
                    this.m_spriteAry[i].transform.localPosition = v_firstWordPos;
                    this.m_spriteAry[i].spriteName = "n" + TimeNumString.Substring(i, 1);
                    this.m_spriteAry[i].MakePixelPerfect();
                    this.m_spriteAry[i].alpha = 1;
                }
                // The fourth slot may still show a digit from an earlier four-character value.
                this.m_spriteAry[3].alpha = 0;
            }
            else if (TimeNumString.Length == 4)
            {
                m_spriteWord.alpha = 1;
                for (int i = 0; i < 4; i++)
                {
                    // Four digits start at -30 to stay centred, at x = -30, -10, 10 and 30.
                    v_firstWordPos.x = -30 + i * (20);
                    v_firstWordPos.y = -5.5f;
                    this.m_spriteAry[i].transform.localPosition = v_firstWordPos;
                    this.m_spriteAry[i].spriteName = "n" + TimeNumString.Substring(i, 1);
                    this.m_spriteAry[i].MakePixelPerfect();
                    this.m_spriteAry[i].alpha = 1;

                }
            }
            else if (TimeNumString.Length == 0)
            {
                Reset();
            }
        }
        private void Reset()
        {
            for (int i = 0; i < 4; i++)
            {
                this.m_spriteAry[i].alpha = 0;
            }
            m_spriteWord.alpha = 0.5f;
        }

    }

}

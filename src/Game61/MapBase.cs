/*
 * Shows an integer as a row of digit sprites centred on this object, with a shadow sprite behind
 * it. Awake creates m_iDigit digit objects from m_NumberPrefab once. SetNum then picks a sprite
 * set and spacing by digit count, places and shows only the digits the number needs, and hides the
 * rest. SetFilled and Clear change every digit together, which ItemWin uses to keep a number
 * unseen until it plays.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game61
{
    public class MapBase : MonoBehaviour
    {
        /// <summary>
        /// Wraps one digit object and its sprite; the sprite starts transparent.
        /// </summary>
        public class Number
        {
            GameObject m_Number;
            Transform m_Transform;
            UISprite m_Sprite;

            Vector2 m_Pos = new Vector2();

            public Number(GameObject obj)
            {
                m_Number = obj;
                m_Transform = obj.transform;
                m_Sprite = m_Number.GetComponent<UISprite>();
                m_Sprite.alpha = 0;


            }

            /// <summary>
            /// Keeps the current z and replaces x and y.
            /// </summary>
            public void SetPos(int PosX, int PosY)
            {
                m_Pos = m_Transform.localPosition;
                m_Pos.x = PosX;
                m_Pos.y = PosY;

                m_Transform.localPosition = m_Pos;
            }

            public void SetNum(string num, string prefix)
            {
                m_Sprite.spriteName = prefix + num;
                m_Sprite.MakePixelPerfect();
            }

            public void SetFilled(float f)
            {
                m_Sprite.fillAmount = f;
            }

            public void SetAlpha(float a)
            {
                m_Sprite.alpha = a;
            }
        }

        List<Number> m_NumberList = new List<Number>();

        /// <summary>
        /// Spacing between digits in pixels. It is 0 until the first SetNum, so Awake stacks all
        /// digits at x 0.
        /// </summary>
        int m_iWidth = 0;

        /// <summary>
        /// Shared loop counter used by every loop in this class.
        /// </summary>
        int i = 0;

        string m_sNum = string.Empty;
        string m_sPrefix;

        public int m_iDigit = 0;
        public GameObject m_NumberPrefab;

        public UISprite m_Shadow;
        public bool m_bShadowShow = true;


        void Awake()
        {
            for (i = 0; i < m_iDigit; i++)
            {
                GameObject digit = Instantiate(m_NumberPrefab);

                digit.transform.parent = transform;
                digit.transform.localScale = Vector3.one;

                m_NumberList.Add(new Number(digit));

                m_NumberList[i].SetPos((i * m_iWidth) - (((m_iDigit - 1) * m_iWidth) / 2), 0);
                m_NumberList[i].SetAlpha(0);
            }
            m_Shadow.alpha = 0;
        }

        public void SetNum(int num, string prefix = "", int width = -1)
        {
            m_sNum = num.ToString();

            // Sprite set and spacing depend on length: up to 3 digits uses the hundred set at 16,
            // exactly 4 digits the thousand set at 18, and 5 or more the million set at 20.
            if(m_sNum.Length <= 3)
            {
                m_Shadow.spriteName = "score_shadow_hundred";
                m_Shadow.MakePixelPerfect();
                m_sPrefix = "score_hundred_";
                m_iWidth = 16;
            }
            else if (m_sNum.Length <= 4)
            {
                m_Shadow.spriteName = "score_shadow_thousand";
                m_Shadow.MakePixelPerfect();
                m_sPrefix = "score_thousand_";
                m_iWidth = 18;
            }
            else
            {
                m_Shadow.spriteName = "score_shadow_million";
                m_Shadow.MakePixelPerfect();
                m_sPrefix = "score_million_";
                m_iWidth = 20;
            }

            // An empty prefix or a width of -1 keeps the length-based choice.
            m_sPrefix = prefix == string.Empty ? m_sPrefix : prefix;
            m_iWidth = width == -1 ? m_iWidth : width;

            // Only m_iDigit digit objects exist, so a longer number shows just its first m_iDigit
            // characters.
            for (i = 0; i < m_iDigit; i++)
            {
                m_NumberList[i].SetAlpha(0);

                if (i < m_sNum.Length)
                {
                    // Centring uses integer division: 250 at width 16 gives x of -16, 0 and 16,
                    // and four digits at width 18 give -27, -9, 9 and 27.
                    m_NumberList[i].SetPos((i * m_iWidth) - (((m_sNum.Length - 1) * m_iWidth) / 2), 0);
                    m_NumberList[i].SetNum(m_sNum.Substring(i, 1), m_sPrefix);
                    m_NumberList[i].SetAlpha(1);
                }
            }

            // The shadow is only shown by SetNum and hidden by Clear.
            if (m_bShadowShow)
            {
                m_Shadow.alpha = 1;
            }
        }

        public void SetFilled(float f)
        {
            for (i = 0; i < m_iDigit; i++)
            {
                m_NumberList[i].SetFilled(f);
            }
        }

        public void Clear()
        {
            for (i = 0; i < m_iDigit; i++)
            {
                m_NumberList[i].SetAlpha(0);
                // Fill goes back to 1, so the next number is fully drawn unless SetFilled is
                // called again.
                m_NumberList[i].SetFilled(1);
            }

            m_Shadow.alpha = 0;

        }
    }
}

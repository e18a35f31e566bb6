/*
 * Draws a number or short string as a row of sprites, one per character, each named
 * spriteNameFront plus that character. SetMoney, SetNum and SetRate format the value and pass the
 * string to ShowText. ShowText hides the pooled sprites, grows the pool as needed, then places
 * each sprite along x according to the pivot mode set in the inspector. Center mode narrows commas
 * and can widen the gap after a dollar sign while keeping the row centered. SingleNumber wraps one
 * child sprite and handles its position, color and visibility.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Elmetra
{
    public class NumberDisplayer : MonoBehaviour
    {
        /// <summary>
        /// Selects both the pivot applied in Start and the x layout used by ShowText.
        /// </summary>
        public enum eNumPicType
        {
            Center,
            Left,
            Right
        };

        private UIWidget m_widget;
        public GameObject m_numPrefab;
        private UISprite m_numSprite;
        /// <summary>
        /// Pool of character sprites; it only grows, and entries beyond the current text length
        /// stay hidden.
        /// </summary>
        private List<SingleNumber> m_listSingleNumber = new List<SingleNumber>();

        public eNumPicType m_eNumPicType = eNumPicType.Left;
        /// <summary>
        /// Horizontal step between the origins of neighbouring characters.
        /// </summary>
        public float m_deltaX = 25;
        public string spriteNameFront = "rate_";
        public float m_fMoneySignSpacing;

        public void Start()
        {
            m_widget = gameObject.GetComponent<UIWidget>();
            // The prefab's own pivot is changed too, so clones that ShowText adds later carry the
            // same pivot.
            m_numSprite = m_numPrefab.GetComponent<UISprite>();

            switch (m_eNumPicType)
            {
                case eNumPicType.Center:
                    m_widget.pivot = UIWidget.Pivot.Center;
                    m_numSprite.pivot = UIWidget.Pivot.Center;
                    break;
                case eNumPicType.Left:
                    m_widget.pivot = UIWidget.Pivot.Left;
                    m_numSprite.pivot = UIWidget.Pivot.Left;
                    break;
                case eNumPicType.Right:
                    m_widget.pivot = UIWidget.Pivot.Right;
                    m_numSprite.pivot = UIWidget.Pivot.Right;
                    break;
            }
        }

        public void SetMoney(int money, bool isMoneySign = false, float signSpacing = 0)
        {
            // Invariant culture with "#,0" groups thousands with commas, e.g. 1234567 becomes
            // "1,234,567", which feeds the comma handling in ShowText.
            ShowText((money.ToString("#,0", System.Globalization.CultureInfo.InvariantCulture)), isMoneySign, signSpacing);
        }

        public void SetNum(int num)
        {
            ShowText((num.ToString()), false);
        }

        public void SetRate(int rate)
        {
            // The "X" becomes its own sprite, e.g. with the default prefix, rate 5 shows "rate_X"
            // then "rate_5".
            ShowText("X" + rate.ToString(), false);
        }

        public void ShowText(string txt, bool isMoneySign = false, float signSpacing = 0)
        {
            string subTxt = string.Empty;
            float posX = 0;

            // Hiding every pooled sprite first clears characters left over from a longer earlier
            // string.
            for (int i = 0; i < m_listSingleNumber.Count; i++)
            {
                m_listSingleNumber[i].Reset();
            }

            if (isMoneySign)
            {
                txt = "$" + txt;
            }

            while (m_listSingleNumber.Count < txt.Length)
            {
                m_listSingleNumber.Add(new SingleNumber(NGUITools.AddChild(this.gameObject, m_numPrefab), m_numPrefab));
            }

            switch (m_eNumPicType)
            {
                case eNumPicType.Center:
                    // Center trace with deltaX 25 and "1,000": the start is -50, and the comma
                    // adds 8.33 for -41.67. The characters then land at -41.67, -25, -8.33, 16.67
                    // and 41.67, symmetric around 0.
                    posX = -(txt.Length - 1f) / 2f * m_deltaX;

                    for (int i = 0; i < txt.Length; i++)
                    {
                        subTxt = txt.Substring(i, 1);

                        if (subTxt == ",")
                        {
                            posX += 0.33333334f * m_deltaX;
                        }
                    }
                    break;
                case eNumPicType.Left:
                    posX = 0;
                    break;
                case eNumPicType.Right:
                    // Right mode starts far enough left that the last character lands at 0; commas
                    // keep a full step here.
                    posX = -(txt.Length - 1f) * m_deltaX;
                    break;
            }

            for (int i = 0; i < txt.Length; i++)
            {
                subTxt = spriteNameFront + txt.Substring(i, 1);

                if (m_eNumPicType == eNumPicType.Center)
                {
                    if (subTxt == spriteNameFront + ",")
                    {
                        // A comma sits a third of a step left and then advances two thirds, so it
                        // uses a third of a step net. The start offset above adds back half of the
                        // width this saves.
                        posX -= m_deltaX / 3f;
                    }
                }
                if (m_eNumPicType == eNumPicType.Center)
                {
                    if (subTxt == spriteNameFront + "$" && signSpacing > 0)
                    {
                        // A dollar sign with spacing moves left by half the spacing, and the gap
                        // after it grows by the full spacing, so the row stays centered.
                        // signSpacing has no effect in Left or Right mode.
                        posX -= signSpacing / 2f;
                    }
                }

                m_listSingleNumber[i].SetPosX(posX);

                switch (m_eNumPicType)
                {
                    case eNumPicType.Center:
                        if (subTxt == spriteNameFront + ",")
                        {
                            posX += m_deltaX / 3f * 2f;
                        }
                        else if (subTxt == spriteNameFront + "$" && signSpacing > 0)
                        {
                            posX += m_deltaX + signSpacing;
                        }
                        else
                            posX += m_deltaX;
                        break;
                    case eNumPicType.Left:
                        posX += m_deltaX;
                        break;
                    case eNumPicType.Right:
                        posX += m_deltaX;
                        break;
                }

                m_listSingleNumber[i].SetText(subTxt);
                m_listSingleNumber[i].Show();
            }
        }

        public void SetGreyColor()
        {
            for (int i = 0; i < m_listSingleNumber.Count; i++)
            {
                // 140 of 255 gives the same gray on each channel, at full opacity.
                m_listSingleNumber[i].SetColor(140);
            }
        }

        public void Reset()
        {
            for (int i = 0; i < m_listSingleNumber.Count; i++)
            {
                m_listSingleNumber[i].Reset();
                // Unlike the reset inside ShowText, this also restores full alpha and white color.
                m_listSingleNumber[i].SetAlpha(1);
                m_listSingleNumber[i].SetColor(255);
            }
        }
    }

    public class SingleNumber
    {
        private GameObject obj;
        private UISprite sprite;
        private Vector3 pos = Vector3.zero;
        private Color spriteColor;

        /// <summary>
        /// The clone is moved under the prefab's parent, so it shares the prefab's coordinate
        /// space, and its scale is forced to 1.
        /// </summary>
        public SingleNumber(GameObject objValue, GameObject numPrefab)
        {
            this.obj = objValue;
            this.sprite = this.obj.GetComponent<UISprite>();
            this.obj.transform.parent = numPrefab.transform.parent;
            this.obj.transform.localScale = new Vector3(1, 1, 1);
        }

        public void SetText(string spriteNameValue)
        {
            sprite.spriteName = spriteNameValue;
        }

        public void SetName(int num)
        {
            sprite.name = num.ToString();
        }

        public void SetAlpha(float alphaValue)
        {
            sprite.alpha = alphaValue;
        }

        public void SetColor(float colorValue)
        {
            // Writes the same value/255 to r, g and b, so 255 yields white.
            spriteColor.b = colorValue / 255;
            spriteColor.g = colorValue / 255;
            spriteColor.r = colorValue / 255;
            spriteColor.a = 1;
            sprite.color = spriteColor;
        }

        public void SetPosX(float x)
        {
            // Only x ever changes, so y and z stay 0.
            pos.x = x;
            obj.transform.localPosition = pos;
        }

        public void SetSize(int x, int y)
        {
            sprite.width = x;
            sprite.height = y;
        }

        public void Show()
        {
            obj.SetActive(true);
        }

        public void Reset()
        {
            // The sprite name becomes the literal "0", without spriteNameFront, before the object
            // is hidden.
            SetText("0");
            obj.SetActive(false);
        }
    }
}

/*
 * Draws a string as a row of per-character sprites, each named spriteNameFront plus the character,
 * laid out along x from a pivot chosen by m_eNumPicType. SetMoney, SetNum and SetRate format an
 * int and pass it to ShowText. ShowText hides every pooled SingleNumber, grows the pool to one
 * entry per character, computes a start x, and then places, names and shows one sprite per
 * character. Start must run before the first ShowText, since it writes the pivot onto the prefab
 * sprite that later clones copy. The pool only grows, so extra entries stay hidden after a shorter
 * string.
 */
using UnityEngine;
using System.Collections.Generic;

public class NumberDisplayer : MonoBehaviour
{
    public enum eNumPicType
    {
        Center,
        Left,
        Right
    }
    
    private UIWidget m_widget;
    public GameObject m_numPrefab;
    private UISprite m_numSprite;
    public eNumPicType m_eNumPicType = eNumPicType.Left;

    /// <summary>
    /// Pool of character sprites reused across calls; entry n draws character n of the last string
    /// shown.
    /// </summary>
    private List<SingleNumber> m_listSingleNumber = new List<SingleNumber>();
    /// <summary>
    /// Horizontal step between neighbouring characters in local units; in Center mode a comma takes
    /// a third of it.
    /// </summary>
    public float m_deltaX = 25;

    public string spriteNameFront = "rate_";

    

    public void Start()
    {
        // Needs a UIWidget on this object and a UISprite on m_numPrefab; only their pivots are
        // changed here.
        m_widget = gameObject.GetComponent<UIWidget>();
        m_numSprite = m_numPrefab.GetComponent<UISprite>();

        switch (m_eNumPicType)
        {
            case (eNumPicType.Center):
                {
                    m_widget.pivot = UIWidget.Pivot.Center;
                    m_numSprite.pivot = UIWidget.Pivot.Center;
                    break;
                }

            case (eNumPicType.Left):
                {
                    m_widget.pivot = UIWidget.Pivot.Left;
                    m_numSprite.pivot = UIWidget.Pivot.Left;
                    break;
                }

            case (eNumPicType.Right):
                {
                    m_widget.pivot = UIWidget.Pivot.Right;
                    m_numSprite.pivot = UIWidget.Pivot.Right;
                    break;
                }
        }
    }
    public void SetMoney(int num,bool isMoneySign = false)
    {
        // "#,0" with the invariant culture groups thousands with commas, so 1234567 becomes
        // "1,234,567", and each comma then needs its own sprite.
        this.ShowText(num.ToString("#,0", System.Globalization.CultureInfo.InvariantCulture),isMoneySign);
    }

    public void SetNum(int num)
    {
        this.ShowText(num.ToString());
    }

    public void SetRate(int num)
    {
        // The "X" is drawn like any other character, so a sprite named spriteNameFront plus "X"
        // must exist.
        this.ShowText("X" + num.ToString());
    }
    
    public void ShowText(string txt, bool isMoneySign = false)
    {
        string s                = string.Empty;
        float  numberDisplayPos = 0.0f;

        // Hide everything first so characters left over from a longer previous string do not stay
        // visible.
        for (int n = 0; n < m_listSingleNumber.Count; ++n)
        {
            m_listSingleNumber[ n ].Reset();
        }


        if( isMoneySign )
        {
            txt = "$" + txt;
        }

        while( m_listSingleNumber.Count < txt.Length )
        {
            // AddChild parents each clone under this object; the SingleNumber constructor then
            // moves it to the prefab's parent.
            m_listSingleNumber.Add(new SingleNumber(NGUITools.AddChild(this.gameObject, this.m_numPrefab), this.m_numPrefab ));
        }
        
        switch (m_eNumPicType)
        {
            case (eNumPicType.Center):
                {
                    // Center starts half the row width left of zero, then shifts right a third of
                    // a step per comma; for "1,234" with m_deltaX 25 that gives -50 + 8.33 =
                    // -41.67.
                    numberDisplayPos = -(txt.Length - 1f)/2f * m_deltaX;

                    for (int n = 0; n < txt.Length; ++n)
                    {
                        s = txt.Substring(n, 1);
                        if (s == ",")
                        {
                            numberDisplayPos += 1.0f/3 * m_deltaX;
                        }
                    }

                    break;
                }
            case (eNumPicType.Left):
                {
                    numberDisplayPos = 0;
                    break;
                }
            case (eNumPicType.Right):
                {
                    // Right puts the last character at x = 0, and Left puts the first one there;
                    // neither adjusts for commas.
                    numberDisplayPos = -(txt.Length - 1f) * m_deltaX;
                    break;
                }
        }



        for (int n = 0; n < txt.Length; ++n )
        {
            s = spriteNameFront + txt.Substring(n, 1);

            if (m_eNumPicType == eNumPicType.Center)
            {
                if( s == spriteNameFront + "," )
                {
                    // A comma is pulled back a third of a step and then advances two thirds, so
                    // "1,234" starting at -41.67 lands at -41.67, -25, -8.33, 16.67 and 41.67.
                    numberDisplayPos -= (m_deltaX / 3);
                }
            }

            m_listSingleNumber[ n ].SetPosX(numberDisplayPos);

            switch (m_eNumPicType)
            {
                case eNumPicType.Center:
                    {
                        if (s == spriteNameFront + ",")
                        {
                            numberDisplayPos += (m_deltaX / 3 * 2);
                        }
                        else
                        {
                            numberDisplayPos += m_deltaX;
                        }
                        break;
                    }

                case eNumPicType.Left:
                    {
                        numberDisplayPos += m_deltaX;
                        break;
                    }

                case eNumPicType.Right:
                    {
                        numberDisplayPos += m_deltaX;
                        break;
                    }
            }
            m_listSingleNumber[ n ].SetText(s);
            m_listSingleNumber[n].Show();
        }
        
    }


    public void SetGreyColor()
    {
        for (int n = 0; n < m_listSingleNumber.Count; ++n)
        {
            // 140 becomes 140/255, about 0.55, on each colour channel, including hidden entries,
            // and stays until Reset.
            m_listSingleNumber[n].SetColor(140);
        }
    }

    public void Reset()
    {
        for (int n = 0; n < m_listSingleNumber.Count; ++n)
        {
            m_listSingleNumber[ n ].Reset();
            // Restores full alpha and white, so a following ShowText is not drawn grey.
            m_listSingleNumber[n].SetAlpha(1);
            m_listSingleNumber[n].SetColor(255);
        }
    }


    
    /// <summary>
    /// Wraps one cloned character sprite; only its x position ever changes, with y and z kept at
    /// zero.
    /// </summary>
    public class SingleNumber
    {
        GameObject obj;
        UISprite  sprite;

        Vector3 pos = Vector3.zero;
        Color spriteColor;

        public SingleNumber( GameObject objValue, GameObject numPrefab )
        {
            obj    = objValue; 
            sprite = obj.GetComponent<UISprite>();
            // Moves the clone to the prefab's parent with unit scale, so SetPosX positions are
            // relative to that parent rather than to the displayer.
            obj.transform.parent = numPrefab.transform.parent;
            obj.transform.localScale = new Vector3(1, 1, 1);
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

        public void SetColor( float colorValue )
        {
            // colorValue is on a 0 to 255 scale and gives an equal grey on all three channels;
            // alpha is forced to 1.
            spriteColor.b = colorValue/255;
            spriteColor.g = colorValue / 255;
            spriteColor.r = colorValue / 255;
            spriteColor.a = 1;
            sprite.color = spriteColor;
        }
        public void SetPosX(float x)
        {
            pos.x = x;
            obj.transform.localPosition = pos;
        }
        
        public void SetSize(int x, int y)
        {
            sprite.width    = x;
            sprite.height   = y;
        }

        public void Show()
        {
            obj.SetActive(true);
        }

        public void Reset()
        {
            // The sprite name is the bare "0", without spriteNameFront, and the object stays
            // inactive until Show.
            this.SetText("0");
            obj.SetActive(false);
        }
    }
}

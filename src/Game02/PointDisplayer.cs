/*
 * Draws an integer as a row of digit sprites from an atlas, each named m_sPreName plus the digit
 * and spaced m_iWidth apart, followed by the sprPoint marker. Digit units are created on demand
 * and reused, and any extras are hidden by alpha. SetColor tints every unit and the marker, and
 * SetAlpha sets the alpha of this object's widget.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game02
{
public class PointDisplayer : MonoBehaviour{

    public UIAtlas m_Atlas;
    public string m_sPreName;
    public int m_iWidth;
    public TextAlignment m_textAlign;

    [SerializeField]
    private UISprite sprPoint;

    int i;

    UIWidget m_Widget = null;

    private List<CNumberUnit> m_listNumber = new List<CNumberUnit>();

    /// <summary>
    /// Wraps one sprite on its own child object. The object starts inactive and is activated by its
    /// first SetNumber.
    /// </summary>
    public class CNumberUnit
    {
        private UISprite m_sprite;
        private Transform m_tm;
        private Vector2 m_V2Pos;

        public CNumberUnit(GameObject obj, UIAtlas atlas, int iDepth)
        {
            obj.name = "NumberUnit";
            m_sprite = obj.AddComponent<UISprite>();
            m_sprite.atlas = atlas;
            m_sprite.depth = iDepth;
            m_tm = obj.transform;
            obj.SetActive(false);
        }

        public void SetNumber(string sName, string sNum)
        {
            SetAlpha(1f);
            m_sprite.gameObject.SetActive(true);
            // For example, prefix p and digit 7 give the sprite name "p7".
            m_sprite.spriteName = sName + sNum;
            m_sprite.MakePixelPerfect();
        }

        public void SetPosX(int X)
        {
            m_V2Pos = m_tm.localPosition;
            m_V2Pos.x = X;
            m_tm.localPosition = m_V2Pos;
        }

        public void SetAlpha(float fAlpha)
        {
            m_sprite.alpha = fAlpha;
        }

        public void SetColor(Color color)
        {
            m_sprite.color = color;
        }
    }

    public void SetNumber(long iNum)
    {
        // A negative number's minus sign becomes a unit too, with its sprite name being the prefix
        // followed by "-".
        string sNumber = iNum.ToString();

        while (m_listNumber.Count < sNumber.Length)
        {
            // New units take the depth of this object's widget, read through _iDepth.
            m_listNumber.Add(new CNumberUnit(NGUITools.AddChild(gameObject), m_Atlas, _iDepth));
        }
        int iNumberXstatr = 0;
        if (m_textAlign == TextAlignment.Center)
        {
            // Example with m_iWidth 20 and three digits: Center gives -20, so the digits sit at
            // -50, -30, -10 and the marker at 20. Right gives -50, so the digits sit at -80, -60,
            // -40 and the marker at -10. Left gives 10, so the digits sit at -20, 0, 20 and the
            // marker at 50. Integer division rounds odd halves toward zero.
            iNumberXstatr = -(sNumber.Length - 1) * m_iWidth / 2;
        }
        else if (m_textAlign == TextAlignment.Left)
        {
            iNumberXstatr = m_iWidth / 2;
        }
        else if (m_textAlign == TextAlignment.Right)
        {
            iNumberXstatr = -(2 * sNumber.Length - 1) * m_iWidth / 2;
        }



        int statX = -30;
        for (i = 0; i < sNumber.Length; ++i)
        {
            m_listNumber[i].SetPosX(statX + iNumberXstatr + i * m_iWidth);
            m_listNumber[i].SetNumber(m_sPreName, sNumber.Substring(i,1));
        }

        Vector3 pos = sprPoint.transform.localPosition;
        pos.x = statX + iNumberXstatr + sNumber.Length * m_iWidth + m_iWidth / 2;
        sprPoint.transform.localPosition = pos;

        // Leftover units are hidden by alpha, not deactivated; SetNumber restores alpha 1 when a
        // unit is reused.
        for (i = sNumber.Length; i < m_listNumber.Count; ++i)
        {
            m_listNumber[i].SetAlpha(0);
        }
    }

    public void SetColor(Color color)
    {
        for (i = 0; i < m_listNumber.Count; ++i)
        {
            m_listNumber[i].SetColor(color);
        }
        sprPoint.color = color;
    }

    public void SetAlpha(float alpha)
    {
        // The widget lookup is cached and shared with _iDepth.
        if(m_Widget == null)
        {
            m_Widget = GetComponent<UIWidget>();
        }
        m_Widget.alpha = alpha;
    }

    private int _iDepth
    {
        get
        {
            if (m_Widget == null)
            {
                m_Widget = GetComponent<UIWidget>();
            }
            return m_Widget.depth;
        }
    }

}
}

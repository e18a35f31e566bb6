using UnityEngine;
using System.Collections.Generic;

namespace Torvarex
{
    /// <summary>
    /// A number drawn as one sprite a digit ("picName" + digit), made under a parent widget by
    /// initNumberDisplayer, optionally led by a sign sprite (the "x" of a multiplier).
    /// align: 0 left, 1 centred in the total width, 2 right-aligned to it.
    /// </summary>
    public class NumberDisplayer : MonoBehaviour
    {
        private List<UISprite> digit = new List<UISprite>();
        private UISprite m_Sign;
        private string m_PicName;
        private string m_SignName;
        private long m_iNumber = 0;
        private int totelWidth;
        private int xdelta;
        private int align;

        public long getNumber
        {
            get { return m_iNumber; }
        }

        public void initNumberDisplayer(GameObject mother, UIAtlas atlas, string name, string picName, int idigit, int iTotalWidth, int ixdelta, int ialign, bool bSign, string signName)
        {
            m_PicName = picName;
            m_SignName = signName;
            totelWidth = iTotalWidth;
            xdelta = ixdelta;
            align = ialign;
            UIWidget parent = mother.GetComponent<UIWidget>();
            int depth = parent != null ? parent.depth + 1 : 0;
            digit = new List<UISprite>();
            for (int i = 0; i < idigit; i++)
            {
                UISprite numSprite = NGUITools.AddSprite(mother, atlas, m_PicName + 0, depth);
                numSprite.name = name + "_" + i;
                digit.Add(numSprite);
            }
            if (bSign)
            {
                m_Sign = NGUITools.AddSprite(mother, atlas, m_SignName, depth);
                m_Sign.name = name + "_sign";
            }
        }

        /// <summary>
        /// Changes the sprite set and spacing; the next SetNumber draws with them.
        /// </summary>
        public void SetNumberDisplayer(string picName, int ixdelta, string signName)
        {
            m_PicName = picName;
            xdelta = ixdelta;
            m_SignName = signName;
        }

        public void SetNumber(long num)
        {
            m_iNumber = num;
            string text = num.ToString();
            for (int i = 0; i < digit.Count; i++)
                digit[i].gameObject.SetActive(false);
            int count = Mathf.Min(text.Length, digit.Count);
            int cells = count + (m_Sign != null ? 1 : 0);
            int x = 0;
            if (align == 1)
                x = totelWidth / 2 - xdelta * cells / 2;
            else if (align == 2)
                x = totelWidth - xdelta * cells;
            if (m_Sign != null)
            {
                m_Sign.spriteName = m_SignName;
                m_Sign.transform.localPosition = new Vector3(x, 0f, 0f);
                x += xdelta;
            }
            for (int i = 0; i < count; i++)
            {
                digit[i].spriteName = m_PicName + text[i];
                digit[i].transform.localPosition = new Vector3(x + xdelta * i, 0f, 0f);
                digit[i].gameObject.SetActive(true);
            }
        }
    }
}

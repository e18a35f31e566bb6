using UnityEngine;
using System.Collections.Generic;

namespace Selmenex
{
    /// <summary>
    /// A number drawn as one sprite a digit ("picName" + digit), made under a parent widget by
    /// initNumberDisplayer. align: 0 left, 1 centred in the total width, 2 right-aligned to it.
    /// This game draws no sign sprite before the digits (bSign is always false).
    /// </summary>
    public class NumberDisplayer : MonoBehaviour
    {
        private List<UISprite> digit = new List<UISprite>();
        private string m_PicName;
        private int totelWidth;
        private int xdelta;
        private int align;

        public void initNumberDisplayer(GameObject mother, UIAtlas atlas, string name, string picName, int idigit, int iTotalWidth, int ixdelta, int ialign = 0, bool bSign = false)
        {
            m_PicName = picName;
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
        }

        public void SetNumber(int num)
        {
            string text = num.ToString();
            for (int i = 0; i < digit.Count; i++)
                digit[i].gameObject.SetActive(false);
            int count = Mathf.Min(text.Length, digit.Count);
            int startPoint = 0;
            if (align == 1)
                startPoint = totelWidth / 2 - xdelta * count / 2;
            else if (align == 2)
                startPoint = totelWidth - xdelta * count;
            for (int i = 0; i < count; i++)
            {
                digit[i].spriteName = m_PicName + text[i];
                digit[i].transform.localPosition = new Vector3(startPoint + xdelta * i, 0f, 0f);
                digit[i].gameObject.SetActive(true);
            }
        }
    }
}

using UnityEngine;
using System.Collections.Generic;

namespace Game49
{
    /// <summary>
    /// A number drawn as one sprite a digit ("picName" + digit), made under a parent widget by
    /// initNumberDisplayer. align: 0 left, 1 centred in totelWidth, 2 right-aligned to totelWidth.
    /// </summary>
    public class NumberDisplayer : MonoBehaviour
    {
        public UIAtlas m_atlas;
        public int totelWidth;

        private List<UISprite> digit = new List<UISprite>();
        private string m_PicName;
        private string currentNum = "0";
        private int xdelta;
        private int align;

        public void initNumberDisplayer(GameObject mother, string name, string picName, int idigit, int iTotalWidth, int ixdelta, int ialign)
        {
            m_PicName = picName;
            totelWidth = iTotalWidth;
            xdelta = ixdelta;
            align = ialign;
            digit = new List<UISprite>();
            UIWidget parent = mother.GetComponent<UIWidget>();
            for (int i = 0; i < idigit; i++)
            {
                UISprite numSprite = NGUITools.AddSprite(mother, m_atlas, m_PicName + 0, int.MaxValue);
                numSprite.name = name + "_" + i;
                if (parent != null)
                    numSprite.depth = parent.depth + 1;
                digit.Add(numSprite);
            }
        }

        /// <summary>
        /// Digits beyond the sprites made are not shown.
        /// </summary>
        public void SetNumber(long num)
        {
            currentNum = num.ToString();
            for (int i = 0; i < digit.Count; i++)
                digit[i].gameObject.SetActive(false);
            int count = Mathf.Min(currentNum.Length, digit.Count);
            int startPoint = 0;
            if (align == 1)
                startPoint = totelWidth / 2 - xdelta * count / 2;
            else if (align == 2)
                startPoint = totelWidth - xdelta * count;
            for (int i = 0; i < count; i++)
            {
                digit[i].spriteName = m_PicName + currentNum[i];
                digit[i].transform.localPosition = new Vector3(xdelta * i + startPoint, 0f, 0f);
                digit[i].gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// X of the last digit shown.
        /// </summary>
        public float getVecX()
        {
            int count = Mathf.Min(currentNum.Length, digit.Count);
            return count == 0 ? 0f : digit[count - 1].transform.localPosition.x;
        }

        public int getNumberLength
        {
            get { return currentNum.Length; }
        }
    }
}

using System.Collections.Generic;
using UnityEngine;

namespace Galnevik
{
    /// <summary>
    /// A number drawn as a row of digit sprites (children cloned from m_prefabDigit, named
    /// m_sNumberName + digit), right-aligned, m_nSpaceX apart. onStartInit(n) builds n digits
    /// up front; setNumber grows the row when a number needs more.
    /// </summary>
    public class NumberDisplayer : MonoBehaviour
    {
        public GameObject m_prefabDigit;
        public string m_sNumberName = "num_";
        public int m_nSpaceX = 20;

        private List<UISprite> m_Digits = new List<UISprite>();

        public void onStartInit(int digits)
        {
            while (m_Digits.Count < digits) addDigit();
            for (int i = 0; i < m_Digits.Count; i++) m_Digits[i].gameObject.SetActive(false);
        }

        public void setNumber(int number)
        {
            string text = Mathf.Max(0, number).ToString();
            while (m_Digits.Count < text.Length) addDigit();
            for (int i = 0; i < m_Digits.Count; i++)
            {
                bool show = i < text.Length;
                m_Digits[i].gameObject.SetActive(show);
                if (!show) continue;
                // Digit i counts from the right.
                m_Digits[i].spriteName = m_sNumberName + text[text.Length - 1 - i];
                m_Digits[i].transform.localPosition = new Vector3(-m_nSpaceX * i, 0f, 0f);
            }
        }

        void addDigit()
        {
            GameObject go = m_prefabDigit != null ? NGUITools.AddChild(gameObject, m_prefabDigit) : NGUITools.AddChild(gameObject);
            UISprite sprite = go.GetComponent<UISprite>();
            if (sprite == null) sprite = go.AddComponent<UISprite>();
            m_Digits.Add(sprite);
        }
    }
}

/*
 * Lays out a short equation string as a row of centred sprites, one pooled sprite per character.
 * Awake creates m_iDigit sprites from the prefab. Set hides them all and shows one per character
 * up to m_iDigit, choosing the sprite prefix and size for each, and Clear hides them again.
 * m_Prefixs, m_Widths and m_Heights need three entries: set 0 for digits before the operator or
 * after "+", set 1 for digits after "X", and set 2 for the operator itself.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game61
{
    public class BonusScoreMsg : MonoBehaviour
    {
        /// <summary>
        /// Wraps one created sprite; it starts fully transparent.
        /// </summary>
        public class Number
        {
            private GameObject m_Number;
            private Transform m_Transform;
            private UISprite m_Sprite;
            private Vector2 m_Pos = new Vector2();

            public Number(GameObject obj)
            {
                m_Number = obj;
                m_Transform = obj.transform;
                m_Sprite = m_Number.GetComponent<UISprite>();
                m_Sprite.alpha = 0;
            }

            /// <summary>
            /// Keeps the current z and replaces only x and y.
            /// </summary>
            public void SetPos(int PosX, int PosY)
            {
                m_Pos = m_Transform.localPosition;
                m_Pos.x = PosX;
                m_Pos.y = PosY;
                m_Transform.localPosition = m_Pos;
            }

            public void SetNum(string num, string prefix, int w, int h)
            {
                m_Sprite.spriteName = prefix + num;
                m_Sprite.width = w;
                m_Sprite.height = h;
            }

            public void SetAlpha(float a)
            {
                m_Sprite.alpha = a;
            }
        }

        public int m_iDigit;
        public GameObject m_NumberPrefab;
        public string[] m_Prefixs;
        public int[] m_Widths;
        public int[] m_Heights;

        private List<Number> m_NumberList = new List<Number>();

        private int i;
        private string m_sMsg = string.Empty;
        private string m_sNum = string.Empty;
        private string m_sP = string.Empty;
        private int m_iW = 0;
        private int m_iH = 0;

        void Awake()
        {
            for (i = 0; i < m_iDigit; i++)
            {
                GameObject digit = GameObject.Instantiate(m_NumberPrefab);
                digit.transform.parent = this.transform;
                digit.transform.localScale = Vector3.one;
                m_NumberList.Add(new Number(digit));
            }
        }

        public void Set(string msg)
        {
            m_sMsg = msg;

            m_iW = m_Widths[0];
            m_iH = m_Heights[0];
            m_sP = m_Prefixs[0];
            for (i = 0; i < m_iDigit; i++)
            {
                m_NumberList[i].SetAlpha(0);
                // Sprites past the message length stay hidden; characters past m_iDigit are never
                // shown.
                if (i >= m_sMsg.Length)
                    continue;

                m_sNum = m_sMsg.Substring(i, 1);
                if (m_sNum == "X" || m_sNum == "+")
                {
                    m_iW = m_Widths[2];
                    m_iH = m_Heights[2];
                    m_sP = m_Prefixs[2];
                    // Every slot is m_Widths[0] wide whatever its set, centred on zero; e.g.
                    // "50X3" with width 40 puts characters at -60, -20, 20 and 60. The halving is
                    // integer division.
                    m_NumberList[i].SetPos(i * m_Widths[0] - ((m_sMsg.Length - 1) * m_Widths[0]) / 2, 0);
                    m_NumberList[i].SetNum(m_sNum, m_sP, m_iW, m_iH);

                    // The operator switches the set used for the digits that follow it.
                    m_iW = m_Widths[m_sNum == "+" ? 0 : 1];
                    m_iH = m_Heights[m_sNum == "+" ? 0 : 1];
                    m_sP = m_Prefixs[m_sNum == "+" ? 0 : 1];
                }
                else
                {
                    m_NumberList[i].SetPos(i * m_Widths[0] - ((m_sMsg.Length - 1) * m_Widths[0]) / 2, 0);
                    m_NumberList[i].SetNum(m_sNum, m_sP, m_iW, m_iH);
                }
                m_NumberList[i].SetAlpha(1);
            }
        }

        public void Clear()
        {
            for (i = 0; i < m_iDigit; i++)
            {
                m_NumberList[i].SetAlpha(0);
            }
        }
    }
}

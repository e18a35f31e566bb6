/*
 * Draws an integer as a row of digit sprites centred on the local origin, one slot per character.
 * Each sprite's name is m_SpriteName followed by that digit, and slots past the string's length
 * are hidden.
 */
using Game48;
using UnityEngine;

namespace Game48
{
    public class ChillyWinNum : MonoBehaviour
    {
        public UISprite[] m_WinNum = new UISprite[3];

        public string WinNum_Str = string.Empty;
        public string m_SpriteName = string.Empty;

        private Vector3 SetVec3 = Vector3.zero;
        private int SetIndex;

        public float m_SpriteWidth = 0.0f;

        public void SetWinNum(int _Num)
        {
            WinNum_Str = _Num.ToString();
            SetIndex = 0;
            while (SetIndex < m_WinNum.Length)
            {
                if (SetIndex >= WinNum_Str.Length)
                {
                    m_WinNum[SetIndex].alpha = 0.0f;
                }
                else
                {
                    // Offsets each digit so the row is centred. For example, with width 20, "123"
                    // places the digits at -20, 0 and 20, and "45" places them at -10 and 10.
                    SetVec3.x = -(m_SpriteWidth * 0.5f) * (WinNum_Str.Length - 1) + ((float)m_SpriteWidth * SetIndex);
                    m_WinNum[SetIndex].transform.localPosition = SetVec3;
                    m_WinNum[SetIndex].spriteName = m_SpriteName + WinNum_Str.Substring(SetIndex, 1);
                    m_WinNum[SetIndex].alpha = 1.0f;
                }
                SetIndex++;
            }
        }
    }
}

/*
 * Holds a free-spin count and draws it with up to three digit sprites centred around x = 72.
 * SetFreeGameNum replaces the count and AddFreeGameNum adds to it. Both redraw through NumShow,
 * which moves the slots and shows only as many as the number needs.
 */
using Game48;
using UnityEngine;

namespace Game48
{
    public class FreeGameNum : MonoBehaviour
    {
        public UnityEngine.Transform[] m_FreeNum_trans = new UnityEngine.Transform[3];
        public UISprite[] m_FreeNum_Sprite = new UISprite[3];

        private int m_FreeNum;

        private Vector3 SetVec3 = Vector3.zero;

        public void SetFreeGameNum(int _Num)
        {
            m_FreeNum = _Num;
            NumShow(m_FreeNum);
        }

        public void AddFreeGameNum(int _AddNum)
        {
            m_FreeNum = m_FreeNum + _AddNum;
            NumShow(m_FreeNum);
        }

        /// <summary>
        /// Fills the slots from the right, so slot 2 always holds the units. Values of 1000 or more
        /// match no branch and leave the previous drawing in place.
        /// </summary>
        private void NumShow(int _Num)
        {
            if (_Num < 10)
            {
                SetVec3.y = -8.0f;
                SetVec3.x = 72.0f;
                m_FreeNum_trans[2].localPosition = SetVec3;
                m_FreeNum_Sprite[2].spriteName = "freespinsdigits0" + _Num;
                m_FreeNum_Sprite[0].alpha = 0.0f;
                m_FreeNum_Sprite[1].alpha = 0.0f;
                m_FreeNum_Sprite[2].alpha = 1.0f;
            }
            else if (_Num >= 10 && _Num < 100)
            {
                SetVec3.y = -8.0f;
                // Two digits sit 21 units apart around x = 72. For example, 47 puts "…04" at 61.5
                // and "…07" at 82.5.
                SetVec3.x = 61.5f;
                m_FreeNum_trans[1].localPosition = SetVec3;
                SetVec3.x = 82.5f;
                m_FreeNum_trans[2].localPosition = SetVec3;
                m_FreeNum_Sprite[1].spriteName = "freespinsdigits0" + _Num / 10;
                m_FreeNum_Sprite[2].spriteName = "freespinsdigits0" + _Num % 10;

                m_FreeNum_Sprite[0].alpha = 0.0f;
                m_FreeNum_Sprite[1].alpha = 1.0f;
                m_FreeNum_Sprite[2].alpha = 1.0f;
            }
            else if (_Num >= 100 && _Num < 1000)
            {
                SetVec3.y = -8.0f;
                // Three digits sit at 51, 72 and 93, keeping the same 21-unit spacing with the
                // middle digit on x = 72.
                SetVec3.x = 51.0f;
                m_FreeNum_trans[0].localPosition = SetVec3;
                SetVec3.x = 72.0f;
                m_FreeNum_trans[1].localPosition = SetVec3;
                SetVec3.x = 93.0f;
                m_FreeNum_trans[2].localPosition = SetVec3;
                m_FreeNum_Sprite[0].spriteName = "freespinsdigits0" + _Num / 100;
                m_FreeNum_Sprite[1].spriteName = "freespinsdigits0" + (_Num % 100) / 10;
                m_FreeNum_Sprite[2].spriteName = "freespinsdigits0" + _Num % 10;
                m_FreeNum_Sprite[0].alpha = 1.0f;
                m_FreeNum_Sprite[1].alpha = 1.0f;
                m_FreeNum_Sprite[2].alpha = 1.0f;
            }
        }
    }
}

/*
 * One drawn line piece that shows or hides itself and swaps between four sprite variants by line
 * type. Each variant name is the first four characters of the sprite name set in the scene plus a
 * digit.
 */
using UnityEngine;

namespace Game34
{
    public class CLineUnit : MonoBehaviour
    {
        public enum eLineType
        {
            NoShow,
            BigGreen,
            BigPurple,
            SmallGreen,
            SmallPurple
        }
        private eLineType m_eLineType;
        private UISprite m_Sprite;
        private string m_sPicPreStr;

        private void Awake()
        {
            m_Sprite = GetComponent<UISprite>();
            // Taken once in Awake, so later swaps keep the same prefix; the scene sprite name
            // needs at least four characters.
            m_sPicPreStr = m_Sprite.spriteName.Substring(0, 4);
        }

        public void setStep(eLineType eType)
        {
            m_eLineType = eType;
            // Any visible type reactivates the object before its sprite is set.
            if (m_eLineType != eLineType.NoShow)
            {
                gameObject.SetActive(true);
            }
            switch (m_eLineType)
            {
                case eLineType.NoShow:
                    gameObject.SetActive(false);
                    break;
                case eLineType.BigGreen:
                    m_Sprite.spriteName = m_sPicPreStr + "0";
                    break;
                case eLineType.SmallGreen:
                    m_Sprite.spriteName = m_sPicPreStr + "2";
                    break;
                case eLineType.BigPurple:
                    m_Sprite.spriteName = m_sPicPreStr + "1";
                    break;
                case eLineType.SmallPurple:
                    m_Sprite.spriteName = m_sPicPreStr + "3";
                    break;
            }
        }
    }
}

/*
 * Draws one wheel segment's award. ShowAward picks a slot group by value: 0–9 uses slot 0, 10–99
 * slots 1–2, 100–249 slots 3–5, and 250 or 251 a text sprite in slot 6. SetLight redraws the same
 * group with the lit sprite set and can add a background in slot 7. Start and CloseAward hide all
 * eight slots.
 */
using Game48;
using UnityEngine;

namespace Game48
{
    public class Lucky_unit : MonoBehaviour
    {
        public UISprite[] m_AwardUnit = new UISprite[8];

        /// <summary>
        /// Set to 1 or 2 to choose the background that SetLight draws in slot 7. Any other value
        /// leaves slot 7 as it is.
        /// </summary>
        public int m_AwardBG = 0;
        private int m_AwardNum = 0;
        private int SetIndex_X;
        private void Start()
        {
            SetIndex_X = 0;
            while (SetIndex_X < m_AwardUnit.Length)
            {
                m_AwardUnit[SetIndex_X].alpha = 0.0f;
                SetIndex_X++;
            }
        }

        /// <summary>
        /// Shows only the group that fits the value and does not hide the others. Call CloseAward
        /// first when the previous value used a different group.
        /// </summary>
        public void ShowAward(int _Award)
        {
            m_AwardNum = _Award;

            if (m_AwardNum < 10)
            {
                m_AwardUnit[0].spriteName = "wheeladigits0" + m_AwardNum;
                m_AwardUnit[0].alpha = 1.0f;
            }
            else if (m_AwardNum >= 10
                && m_AwardNum < 100)
            {
                m_AwardUnit[1].spriteName = "wheeladigits0" + m_AwardNum / 10;
                m_AwardUnit[2].spriteName = "wheeladigits0" + m_AwardNum % 10;
                m_AwardUnit[1].alpha = 1.0f;
                m_AwardUnit[2].alpha = 1.0f;
            }
            else if (m_AwardNum >= 100 && m_AwardNum < 250)
            {
                // Splits by hundreds, tens and units. For example, 125 gives 1, 2 and 5.
                m_AwardUnit[3].spriteName = "wheeladigits0" + m_AwardNum / 100;
                m_AwardUnit[4].spriteName = "wheeladigits0" + (m_AwardNum % 100) / 10;
                m_AwardUnit[5].spriteName = "wheeladigits0" + (m_AwardNum % 10);
                m_AwardUnit[3].alpha = 1.0f;
                m_AwardUnit[4].alpha = 1.0f;
                m_AwardUnit[5].alpha = 1.0f;
            }
            else if (m_AwardNum == 251)
            {
                m_AwardUnit[6].spriteName = "wheeltxtbonusgame00";
                m_AwardUnit[6].alpha = 1.0f;
            }
            else if (m_AwardNum == 250)
            {
                m_AwardUnit[6].spriteName = "wheeltxtfreegame00";
                m_AwardUnit[6].alpha = 1.0f;
            }
        }

        /// <summary>
        /// Uses the value stored by the last ShowAward, so it has to follow that call.
        /// </summary>
        public void SetLight()
        {
            if (m_AwardNum < 10)
            {
                m_AwardUnit[0].spriteName = "wheelbdigits0" + m_AwardNum;
                m_AwardUnit[0].alpha = 1.0f;
            }
            else if (m_AwardNum >= 10
                && m_AwardNum < 100)
            {
                m_AwardUnit[1].spriteName = "wheelbdigits0" + m_AwardNum / 10;
                m_AwardUnit[2].spriteName = "wheelbdigits0" + m_AwardNum % 10;
                m_AwardUnit[1].alpha = 1.0f;
                m_AwardUnit[2].alpha = 1.0f;
            }
            else if (m_AwardNum >= 100 && m_AwardNum < 250)
            {
                m_AwardUnit[3].spriteName = "wheelbdigits0" + m_AwardNum / 100;
                m_AwardUnit[4].spriteName = "wheelbdigits0" + (m_AwardNum % 100) / 10;
                m_AwardUnit[5].spriteName = "wheelbdigits0" + (m_AwardNum % 10);
                m_AwardUnit[3].alpha = 1.0f;
                m_AwardUnit[4].alpha = 1.0f;
                m_AwardUnit[5].alpha = 1.0f;
            }
            else if (m_AwardNum == 251)
            {
                m_AwardUnit[6].spriteName = "wheeltxtbonusgame01";
                m_AwardUnit[6].alpha = 1.0f;
            }
            else if (m_AwardNum == 250)
            {
                m_AwardUnit[6].spriteName = "wheeltxtfreegame01";
                m_AwardUnit[6].alpha = 1.0f;
            }

            if (m_AwardBG == 1)
            {
                m_AwardUnit[7].spriteName = "wheeltxtbg00";
                m_AwardUnit[7].alpha = 1.0f;
            }
            else if (m_AwardBG == 2)
            {
                m_AwardUnit[7].spriteName = "wheeltxtbg01";
                m_AwardUnit[7].alpha = 1.0f;
            }
        }

        public void CloseAward()
        {
            SetIndex_X = 0;
            while (SetIndex_X < m_AwardUnit.Length)
            {
                m_AwardUnit[SetIndex_X].alpha = 0.0f;
                SetIndex_X++;
            }
        }
    }
}

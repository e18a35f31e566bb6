/*
 * One row of the game list that shows a game's name and stores its number. It also toggles a
 * highlight sprite, and on click lights itself and reports its game number to any subscriber.
 */
using UnityEngine;
using Utility;


namespace Lobby
{
    public class CAchieveGameUnit : MonoBehaviour
    {
        public delegate void IntDelegate(int iGameNo);

        public IntDelegate m_onCallBackClick;
        public UILabel m_txtGameName;
        public UISprite m_picLightBG;

        private int m_iGameNo;

        public int _GameNo
        {
            get
            {
                return m_iGameNo;
            }
        }

        public void setGameNo(int iGameNo)
        {
            m_txtGameName.text = RentetiaUtility.GetGameName(iGameNo);
            m_iGameNo = iGameNo;
        }

        public void setLightBG(bool bShow)
        {
            // Off uses alpha 0.01 rather than 0, which leaves the sprite faintly present instead
            // of fully transparent.
            m_picLightBG.alpha = (bShow ? 1 : 0.01f);
        }

        public void onUnitBtnClick()
        {
            setLightBG(true);
            if (m_onCallBackClick != null)
                m_onCallBackClick(_GameNo);
        }
    }
}

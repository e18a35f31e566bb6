/*
 * Shows a three-page manual as a texture, with left and right buttons that wrap around and an exit
 * button that hides the panel. All three buttons share one click handler that picks the action by
 * GameObject name. reset returns to page 1.
 */
using UnityEngine;

namespace Game08
{
    public class CManualManager : MonoBehaviour
    {
        public UITexture m_texPage;
        public UIButton m_btnLeft;
        public UIButton m_btnRight;
        public UIButton m_btnExit;
        public Texture[] m_aryTexPage;

        private int m_iPage = 1;

        public void reset()
        {
            m_iPage = 1;

            setPage(m_iPage);
        }

        void Start()
        {
            UIEventListener.Get(m_btnLeft.gameObject).onClick = onBtnClick;
            UIEventListener.Get(m_btnRight.gameObject).onClick = onBtnClick;
            UIEventListener.Get(m_btnExit.gameObject).onClick = onBtnClick;
        }

    
        /// <summary>
        /// Pages are 1-based and wrap: 0 becomes 3 and 4 becomes 1. m_aryTexPage therefore needs at
        /// least three textures.
        /// </summary>
        void setPage(int index)
        {
            if (index < 1)
                index = 3;

            if (index > 3)
                index = 1;

            m_iPage = index;

            m_texPage.mainTexture = m_aryTexPage[m_iPage - 1];
        }

        /// <summary>
        /// The buttons must keep these exact names; a click on any other name does nothing.
        /// </summary>
        void onBtnClick(GameObject go)
        {
            switch(go.name)
            {
                case "BtnManualLeft":
                    setPage(m_iPage - 1);
                    break;

                case "BtnManualRight":
                    setPage(m_iPage + 1);
                    break;

                case "BtnManualExit":
                    // Exit only hides the panel and keeps the current page; reset sets it back to
                    // page 1.
                    gameObject.SetActive(false);
                    break;
            }
        }
    }
}

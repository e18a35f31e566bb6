using UnityEngine;

namespace Game01
{
    /// <summary>
    /// One row of the fast-flip result list: the card won (number or item) and how many. A card
    /// not yet revealed is transparent until FadeIn; it is idle again once fully shown.
    /// </summary>
    public class CFastFlipCard : MonoBehaviour
    {
        public UISprite m_Sprite;
        public UILabel m_LbCount;

        public CFlipCardPage m_MainPage;
        public int m_iListIndex;

        UIWidget m_Widget;
        bool m_bFading;

        public bool isIdle
        {
            get { return !m_bFading; }
        }

        float _alpha
        {
            get
            {
                if (m_Widget == null)
                    m_Widget = GetComponent<UIWidget>();
                return m_Widget.alpha;
            }
            set
            {
                if (m_Widget == null)
                    m_Widget = GetComponent<UIWidget>();
                m_Widget.alpha = value;
            }
        }

        public void SetCard(int iCardID, int iCount, bool bFadeIn)
        {
            // Item ids lie between 50000 and 70000, as on the flip card; anything else is a number card.
            if (iCardID > 50000 && iCardID < 70000)
            {
                if (XMain.instance != null)
                    m_Sprite.atlas = m_MainPage.m_AtlasCardItem;
                Lobby.ItemInfo info = Lobby.ItemInfo.getItemInfo(iCardID);
                m_Sprite.spriteName = (info != null) ? info.code : string.Empty;
            }
            else
            {
                m_Sprite.atlas = m_MainPage.m_AtlasFlipCard;
                m_Sprite.spriteName = iCardID.ToString();
            }
            if (m_LbCount != null)
                m_LbCount.text = "x" + iCount;

            m_bFading = false;
            _alpha = bFadeIn ? 1f : 0f;
        }

        public void FadeIn()
        {
            m_bFading = true;
        }

        void Update()
        {
            if (!m_bFading)
                return;

            _alpha += 0.1f;
            if (_alpha >= 1f)
            {
                _alpha = 1f;
                m_bFading = false;
            }
        }
    }
}

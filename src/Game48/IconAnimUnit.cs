using UnityEngine;

namespace Game48
{
    /// <summary>
    /// One of the 15 reel cells on a win: the frame alone (icon 999: the line cells lit again
    /// together), or the icon's own animation, played once, which then reports to
    /// m_Mother.IconUnitAnimOver (the bonus icons, which also come with the second flag set, wait
    /// for that report). A cell stays shown until ResetValue, so an icon on several lines plays
    /// and reports only once.
    /// </summary>
    public class IconAnimUnit : MonoBehaviour
    {
        public LineAndIconShowMgr m_Mother;
        public UISprite m_Frame;
        public UISprite m_Icon;
        /// <summary>Icon sprites are named "icon{id}_{frame:00}"; free games use "ficon".</summary>
        public int m_SpriteMaxIndex = 11;
        public int m_PlayDelay = 2;

        private bool m_isShow;
        private bool m_isPlay;
        private string m_SpriteName;
        private int m_SpriteIndex;
        private int m_iTimer;

        public void tick()
        {
            if (!m_isPlay)
                return;
            if (++m_iTimer < m_PlayDelay)
                return;
            m_iTimer = 0;
            if (++m_SpriteIndex > m_SpriteMaxIndex)
            {
                m_isPlay = false;
                m_Mother.IconUnitAnimOver();
                return;
            }
            m_Icon.spriteName = m_SpriteName + m_SpriteIndex.ToString("00");
        }

        public void SetIconShow(bool _Active, bool _isFrame, bool _isFreeGame, int _IconID)
        {
            m_Frame.alpha = _Active ? 1f : 0f;
            if (!_Active)
            {
                ResetValue();
                return;
            }
            if (_IconID == 999 || m_isShow)
                return;

            m_isShow = true;
            m_isPlay = true;
            m_SpriteName = (_isFreeGame ? "ficon" : "icon") + _IconID + "_";
            m_SpriteIndex = 0;
            m_iTimer = 0;
            m_Icon.spriteName = m_SpriteName + "00";
            m_Icon.alpha = 1f;
        }

        public bool Get_isShow()
        {
            return m_isShow;
        }

        public void ResetValue()
        {
            m_isShow = false;
            m_isPlay = false;
            m_Frame.alpha = 0f;
            m_Icon.alpha = 0f;
        }
    }
}

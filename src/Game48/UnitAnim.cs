using UnityEngine;

namespace Game48
{
    public class UnitAnim : MonoBehaviour
    {
        public UISprite m_Sprite;
        public string m_SpriteName = string.Empty;
        public int m_SpriteMaxIndex = 0;
        private int m_SpriteIndex = 0;
        public int m_FirstIndex = 0;

        private bool m_isLoop = false;
        private bool m_isPlay = false;
        private int m_iTimer = 0;
        public int m_PlayDelay = 2;


        public void tick()
        {
            if (!m_isPlay) { return; }

            m_iTimer++;
            if (m_iTimer == m_PlayDelay)
            {
                m_iTimer = 0;
                m_SpriteIndex++;
                if (m_SpriteIndex > m_SpriteMaxIndex)
                {
                    m_SpriteIndex = m_FirstIndex;

                    if (!m_isLoop)
                    {
                        m_isPlay = false;
                        m_Sprite.alpha = 0f;
                        return;
                    }
                }

                if (m_SpriteIndex < 10)
                { m_Sprite.spriteName = m_SpriteName + "0" + m_SpriteIndex; }
                else
                { m_Sprite.spriteName = m_SpriteName + m_SpriteIndex; }
            }
        }

        public void isPlayAnim(bool _isActive, bool _isLoop = true)
        {
            m_isPlay = _isActive;
            m_isLoop = _isLoop;
            m_SpriteIndex = m_FirstIndex;
            m_Sprite.spriteName = m_SpriteName + "0" + m_SpriteIndex;
            m_iTimer = 0;

            if (m_isPlay)
            { m_Sprite.alpha = 1f; }
            else
            { m_Sprite.alpha = 0f; }
        }

    }
}

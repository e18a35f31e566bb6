using UnityEngine;

namespace Game48
{
    public class Wild_BigAnim : MonoBehaviour
    {
        public LineAndIconShowMgr m_mother;
        public UISprite m_Sprite;

        private bool m_AnimPlay = false;
        private string m_AnimName = string.Empty;
        private int m_AnimMaxIndex = 0;
        private bool m_isLoop = false;

        private int m_iTimer = 0;
        private int m_SpriteIndex = 0;
        public int PlaySpeed = 2;


        public void tick()
        {
            if (m_AnimPlay)
            {
                m_iTimer++;

                if (m_iTimer == PlaySpeed)
                {
                    m_iTimer = 0;
                    m_SpriteIndex++;
                    if (m_SpriteIndex > m_AnimMaxIndex)
                    {
                        m_SpriteIndex = 0;
                        if (!m_isLoop)
                        {
                            m_isLoop = true;
                            m_AnimMaxIndex = 19;
                            m_AnimName = "wildcubeloop00_";
                            m_mother.BigWildPlayInOver();
                        }
                    }

                    if (m_SpriteIndex < 10)
                    { m_Sprite.spriteName = m_AnimName + "0" + m_SpriteIndex; }
                    else
                    { m_Sprite.spriteName = m_AnimName + m_SpriteIndex; }
                }
            }
        }

        public void SetActiveAnim(bool _Active, bool _IsLoop)
        {
            m_AnimPlay = _Active;
            if(!m_AnimPlay) { m_Sprite.alpha = 0f; }
            else { m_Sprite.alpha = 1f;  }
            m_isLoop = _IsLoop;

            if (m_isLoop)
            {
                m_AnimMaxIndex = 19;
                m_AnimName = "wildcubeloop00_";
            }
            else
            {
                m_AnimMaxIndex = 16;
                m_AnimName = "wildcubein00_";
            }

            m_SpriteIndex = 0;
            m_Sprite.spriteName = m_AnimName + "0" + m_SpriteIndex;
            m_iTimer = 0;
        }

        public void ResetValue()
        {
            m_Sprite.alpha = 0f;
            m_AnimMaxIndex = 0;
            m_SpriteIndex = 0;
            m_iTimer = 0;
            m_AnimName = string.Empty;
            m_isLoop = false;
            m_AnimPlay = false;
        }
    }
}

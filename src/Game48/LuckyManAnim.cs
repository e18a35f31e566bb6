using UnityEngine;

namespace Game48
{
    public class LuckyManAnim : MonoBehaviour
    {
        public LuckyWheelMgr m_Mother;
        public UISprite m_Sprite;

        private int m_ActionState = 0;
        private bool m_AnimPlay = false;
        private string m_AnimName = "man0";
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

                    if (m_ActionState == 2 && m_SpriteIndex == 14)
                    { m_Mother.LuckyManAnimOver(); }
                    
                    if (m_SpriteIndex > m_AnimMaxIndex)
                    {
                        m_SpriteIndex = 0;

                        if (!m_isLoop)
                        {
                            m_AnimPlay = false;
                            return;
                        }
                    }

                    if (m_SpriteIndex < 10)
                    { m_Sprite.spriteName = m_AnimName + m_ActionState + "_0" + m_SpriteIndex; }
                    else
                    { m_Sprite.spriteName = m_AnimName + m_ActionState + "_" + m_SpriteIndex; }
                }
            }
        }

        public void SetActiveAction(bool _Active, int _ActionState, bool _isLoop = false)
        {
            m_AnimPlay = _Active;
            m_ActionState = _ActionState;
            m_isLoop = _isLoop;
            m_SpriteIndex = 0;
            m_iTimer = 0;

            if (m_AnimPlay)
            {
                if (m_ActionState == 0) { m_AnimMaxIndex = 22; }
                else if (m_ActionState == 2) { m_AnimMaxIndex = 14; }

                m_Sprite.spriteName = m_AnimName + m_ActionState + "_00";
                m_Sprite.alpha = 1f;
            }
            else
            { m_Sprite.alpha = 0f; }
        }

        public void ResetValue()
        {
            m_ActionState = 0;
            m_SpriteIndex = 0;
            m_iTimer = 0;
            m_AnimPlay = false;
        }

    }
}

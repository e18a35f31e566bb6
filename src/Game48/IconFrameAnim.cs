using UnityEngine;

namespace Game48
{
    public class IconFrameAnim : MonoBehaviour
    {

        private string m_AnimState = string.Empty;
        private int m_SpriteIndex;
        private int m_iTimer;

        public UISprite[] m_Sprite = new UISprite[0];


        public void tick()
        {
            if (m_AnimState == "Idle")
            { return; }
            else if (m_AnimState == "Bonus_Get")
            {
                m_iTimer++;
                if (m_iTimer < 11)
                {
                    m_Sprite[0].alpha = 1f - (m_iTimer * 0.1f);
                    m_Sprite[0].width = 400 + (m_iTimer * 10);
                    m_Sprite[0].height = 400 + (m_iTimer * 10);
                }

                if (m_iTimer >= 7 && m_iTimer < 18)
                {
                    m_Sprite[1].alpha = 1f - ((m_iTimer - 7) * 0.1f);
                    m_Sprite[1].width = 400 + ((m_iTimer - 7) * 10);
                    m_Sprite[1].height = 400 + ((m_iTimer - 7) * 10);
                }

                if (m_iTimer >= 15 && m_iTimer < 26)
                {
                    m_Sprite[0].alpha = 1f - ((m_iTimer - 15) * 0.1f);
                    m_Sprite[0].width = 400 + ((m_iTimer - 15) * 10);
                    m_Sprite[0].height = 400 + ((m_iTimer - 15) * 10);
                }
                else if (m_iTimer == 26)
                {
                    m_Sprite[0].alpha = 1f;
                    m_Sprite[1].alpha = 0f;
                    m_Sprite[0].MakePixelPerfect();
                    m_AnimState = "Bonus_Loop";
                    m_iTimer = 0;
                }
            }
            else if (m_AnimState == "Bonus_Loop")
            {
                if (m_iTimer == 0)
                {
                    if (m_SpriteIndex > 15)
                    { m_SpriteIndex = 0; }

                    if (m_SpriteIndex < 10)
                    { m_Sprite[0].spriteName = "box00_0" + m_SpriteIndex; }
                    else
                    { m_Sprite[0].spriteName = "box00_" + m_SpriteIndex; }
                    m_SpriteIndex++;
                }

                m_iTimer++;
                if (m_iTimer == 2)
                { m_iTimer = 0; }
            }
            else if (m_AnimState == "Bonus_Boom")
            {
                if (m_iTimer == 0)
                {
                    if (m_SpriteIndex > 19)
                    {
                        m_SpriteIndex = 0;
                        m_AnimState = "Idle";
                        return;
                    }

                    if (m_SpriteIndex < 10)
                    { m_Sprite[0].spriteName = "box01_0" + m_SpriteIndex; }
                    else
                    { m_Sprite[0].spriteName = "box01_" + m_SpriteIndex; }
                    m_SpriteIndex++;
                }

                m_iTimer++;
                if (m_iTimer == 2)
                { m_iTimer = 0; }
            }
        }

        public void SetFrameAnim(bool _isActive, string _State = "")
        {
            if (_isActive)
            {
                if (_State == "Bonus_Get")
                {
                    m_Sprite[0].spriteName = "box00_00";
                    m_Sprite[0].alpha = 1f;
                    m_Sprite[1].alpha = 0f;
                    m_Sprite[0].MakePixelPerfect();
                    m_Sprite[1].MakePixelPerfect();
                    m_SpriteIndex = 0;
                    m_iTimer = 0;
                }
                else if (_State == "Bonus_Boom")
                {
                    m_Sprite[0].spriteName = "box01_00";
                    m_Sprite[0].alpha = 1f;
                    m_Sprite[1].alpha = 0f;
                    m_Sprite[0].MakePixelPerfect();
                    m_SpriteIndex = 0;
                    m_iTimer = 0;
                }
                m_AnimState = _State;
            }
            else
            {
                m_Sprite[0].alpha = 0f;
                m_Sprite[1].alpha = 0f;
            }
        }

        public void SetSpriteDepth(int _Index)
        {
            if(_Index == 11 || _Index == 13 || _Index == 51 || _Index == 53)
            {
                m_Sprite[0].depth = 12;
                m_Sprite[1].depth = 12;
            }
            else if(_Index == 12 || _Index == 52)
            {
                m_Sprite[0].depth = 13;
                m_Sprite[1].depth = 13;
            }
            else if ( _Index == 21 || _Index == 23 || _Index == 41 || _Index == 43 )
            {
                m_Sprite[0].depth = 14;
                m_Sprite[1].depth = 14;
            }
            else if ( _Index == 22 || _Index == 31 || _Index == 33 || _Index == 42 )
            {
                m_Sprite[0].depth = 15;
                m_Sprite[1].depth = 15;
            }
            else if ( _Index == 32 )
            {
                m_Sprite[0].depth = 16;
                m_Sprite[1].depth = 16;
            }
        }

    }
}

using UnityEngine;

namespace Game48
{
    public class TransitionAnim : MonoBehaviour
    {
        public delegate void m_delegate(string _State);
        public m_delegate m_CallBack;

        public enum eAnimStep : int
        {
            IDLE = 0,
            TRANS_IN,
            TRANS_OUT
        }

        public eAnimStep m_eAnimStep = eAnimStep.IDLE;

        public UIWidget m_TransScene;
        public UISprite m_Trans_BG;
        public UISprite m_Trans_LOGO;
        public UnityEngine.Transform m_Trans_LOGO_Pos;
        public UIAtlas[] m_Trans_Atlas = new UIAtlas[2];
        public SoundMgr m_SoundMgr;

        private string m_sAnimState = string.Empty;
        private string m_SpriteName = string.Empty;
        private int m_SpriteNum_BG = 0;
        private int m_Timer = 0;

        private UnityEngine.Vector3 m_SetVec = UnityEngine.Vector3.zero;
        private string m_LogoState = string.Empty;


        public void tick()
        {
            if(m_eAnimStep == eAnimStep.IDLE)
            {
                return;
            }
            else if(m_eAnimStep == eAnimStep.TRANS_IN)
            {
                m_Timer++;

                if (m_Timer <= 28)
                {
                    if ((m_Timer % 2) == 0 && m_Timer <= 12)
                    {
                        m_Trans_BG.spriteName = "chilidoor00_0" + m_SpriteNum_BG;
                        m_SpriteNum_BG++;
                    }

                    if (m_LogoState == "Move")
                    {
                        if (m_Timer < 8)
                        {
                            m_SetVec.y = -480f + (m_Timer * 60);
                            m_Trans_LOGO_Pos.localPosition = m_SetVec;
                        }
                        else if (m_Timer == 8)
                        {
                            m_SetVec.y = 0f;
                            m_Trans_LOGO_Pos.localPosition = m_SetVec;
                        }
                    }
                }
                else if (m_Timer == 35)
                {
                    if (m_CallBack != null)
                    {
                        if (m_sAnimState == "LuckyWheel")
                        { m_CallBack("IntoLuckyWheel_Start"); }
                        else if (m_sAnimState == "BacktoNormal")
                        { m_CallBack("BacktoNormal_Setting"); }
                        else
                        { m_CallBack("GoOutLuckyWheel_Start");}
                    }

                }
                else if (m_Timer == 48)
                {
                    m_SpriteNum_BG = 0;
                    m_Timer = 0;
                    m_eAnimStep = eAnimStep.TRANS_OUT;
                }
            }
            else if(m_eAnimStep == eAnimStep.TRANS_OUT)
            {
                if (m_Timer <= 8)
                {
                    if ((m_Timer % 2) == 0)
                    {
                        if (m_SpriteNum_BG == 0) { m_Trans_BG.atlas = m_Trans_Atlas[1]; }

                        m_Trans_BG.spriteName = "chilidoor01_0" + m_SpriteNum_BG;
                        m_SpriteNum_BG++;
                    }

                    m_SetVec.y = m_Timer * -60f;
                    m_Trans_LOGO_Pos.localPosition = m_SetVec;
                }
                else
                {
                    m_SpriteNum_BG = 0;
                    m_Timer = 0;
                    m_eAnimStep = eAnimStep.IDLE;
                    m_TransScene.alpha = 0f;
                    m_Trans_BG.alpha = 0f;
                    m_Trans_LOGO.alpha = 0f;

                    if (m_CallBack != null)
                    {
                        if (m_sAnimState == "LuckyWheel")
                        { m_CallBack("IntoLuckyWheel_End"); }
                        else if (m_sAnimState == "BacktoNormal")
                        { m_CallBack("BacktoNormal_End"); }
                        else
                        { m_CallBack("GoOutLuckyWheel_End");}
                    }
                    return;
                }
                m_Timer++;
            }
        }

        public void StartTransInAnim( string _Word = "Non" )
        {
            m_sAnimState = _Word;
            m_SoundMgr.PlaySound(0);

            if(m_sAnimState == "ChillyGame")
            {
                m_LogoState = "Move";
                m_SpriteName = "bonusgame00";
                m_SoundMgr.PlaySound(4);
            }
            else if(m_sAnimState == "FreeGame")
            {
                m_LogoState = "Move";
                m_SpriteName = "freegame00";
                m_SoundMgr.PlaySound(3);
            }
            else if(m_sAnimState == "LuckyWheel")
            {
                m_LogoState = "Move";
                m_SpriteName = "luckywheel00";
                m_Trans_LOGO.alpha = 1f;
                m_SoundMgr.PlaySound(2);
            }
            else if(m_sAnimState == "BacktoNormal" || m_sAnimState == "Non")
            {
                m_LogoState = "Move";
                m_SpriteName = "gameover00";
                m_SoundMgr.PlaySound(1);
            }
            else if(m_sAnimState == "BacktoNormal_Chilly")
            {
                m_sAnimState = "BacktoNormal";
                m_LogoState = "Move";
                m_SpriteName = "gameover00";
                m_SoundMgr.PlaySound(1);
            }

            m_Trans_LOGO.spriteName = m_SpriteName;
            m_Trans_LOGO.MakePixelPerfect();
            m_SetVec.y = -480f;
            m_Trans_LOGO_Pos.localPosition = m_SetVec;
            m_Trans_LOGO.alpha = 1f;

            m_Trans_BG.atlas = m_Trans_Atlas[0];
            m_Trans_BG.alpha = 1f;
            m_TransScene.alpha = 1f;
            m_SpriteNum_BG = 0;
            m_Trans_BG.spriteName = string.Empty;
            m_Timer = 0;
            m_eAnimStep = eAnimStep.TRANS_IN;
        }

        public void ResetValue()
        {
            m_eAnimStep = eAnimStep.IDLE;
            m_Trans_BG.alpha = 0f;
            m_Trans_LOGO.alpha = 0f;
            m_sAnimState = string.Empty;
            m_SpriteName = string.Empty;
            m_SpriteNum_BG = 0;
            m_Timer = 0;
            m_SetVec.y = 0f;
            m_Trans_LOGO_Pos.localPosition = m_SetVec;
        }

    }
}

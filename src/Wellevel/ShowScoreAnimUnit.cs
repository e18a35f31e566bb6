using UnityEngine;


namespace Wellevel
{
    public class ShowScoreAnimUnit : MonoBehaviour
    {
        public UISprite m_Sprite;
        private string m_AnimState = "Idle";

        private int m_Tick;
        public delegate void m_delegate();
        public m_delegate m_CallBack;

        Vector3 SetVec3 = Vector3.zero;

        public void tick() {

            //動畫處理
            if ( m_AnimState == "Idle" ) {

            }
            else if ( m_AnimState == "ShowUp_01" ) {
                m_Tick ++;

                if ( m_Tick < 5 ) {
                    SetVec3.x += 0.27f;
                    SetVec3.y += 0.27f;
                    SetVec3.z += 0.27f;
                    m_Sprite.transform.localScale = SetVec3;
                }
                else {                    
                    SetVec3.x = 1.35f;
                    SetVec3.y = 1.35f;
                    SetVec3.z = 1.35f;
                    m_Sprite.transform.localScale = SetVec3;

                    m_Tick = 0;
                    m_AnimState = "ShowUp_02";
                }
            }
            else if ( m_AnimState == "ShowUp_02" ) {
                if( m_Tick < 3 ) {
                    SetVec3.x -= 0.15f;
                    SetVec3.y -= 0.15f;
                    SetVec3.z -= 0.15f;
                    m_Sprite.transform.localScale = SetVec3;
                }
                else {
                    SetVec3.x = 1.00f;
                    SetVec3.y = 1.00f;
                    SetVec3.z = 1.00f;
                    m_Sprite.transform.localScale = SetVec3;

                    m_Tick = 0;
                    m_AnimState = "Idle";

                    if( m_CallBack != null ) {
                        m_CallBack();
                    }

                    return;
                }
                m_Tick ++;
            }
            else if ( m_AnimState == "Money_01" ) {
                m_Tick ++;
                if ( m_Tick < 4 ) {
                    SetVec3.x += 0.1f;
                    SetVec3.y += 0.1f;
                    SetVec3.z += 0.1f;
                    m_Sprite.transform.localScale = SetVec3;
                }
                else {
                    SetVec3.x = 1.4f;
                    SetVec3.y = 1.4f;
                    SetVec3.z = 1.4f;
                    m_Sprite.transform.localScale = SetVec3;

                    m_Tick = 0;
                    m_AnimState = "Money_02";
                }
            }
            else if ( m_AnimState == "Money_02" ) {
                m_Tick ++;
                if( m_Tick < 3 ) {
                    SetVec3.x -= 0.2f;
                    SetVec3.y -= 0.2f;
                    SetVec3.z -= 0.2f;
                    m_Sprite.transform.localScale = SetVec3;
                }
                else {
                    SetVec3.x = 0.8f;
                    SetVec3.y = 0.8f;
                    SetVec3.z = 0.8f;
                    m_Sprite.transform.localScale = SetVec3;

                    m_Tick = 0;
                    m_AnimState = "Money_03";

                }
            }
            else if ( m_AnimState == "Money_03" ) {
                m_Tick ++;
                if ( m_Tick < 2 ) {
                    SetVec3.x += 0.15f;
                    SetVec3.y += 0.15f;
                    SetVec3.z += 0.15f;
                    m_Sprite.transform.localScale = SetVec3;
                }
                else {
                    SetVec3.x = 1.1f;
                    SetVec3.y = 1.1f;
                    SetVec3.z = 1.1f;
                    m_Sprite.transform.localScale = SetVec3;

                    m_Tick = 0;
                    m_AnimState = "Money_04";
                }
            }
            else if ( m_AnimState == "Money_04" ) {
                m_Tick ++;
                if ( m_Tick < 2 ) {
                    SetVec3.x -= 0.1f;
                    SetVec3.y -= 0.1f;
                    SetVec3.z -= 0.1f;
                    m_Sprite.transform.localScale = SetVec3;
                }
                else {
                    SetVec3.x = 0.9f;
                    SetVec3.y = 0.9f;
                    SetVec3.z = 0.9f;
                    m_Sprite.transform.localScale = SetVec3;

                    m_Tick = 0;
                    m_AnimState = "Money_05";
                }
            }
            else if ( m_AnimState == "Money_05" ) {
                m_Tick ++;
                if ( m_Tick < 2 ) {
                    SetVec3.x += 0.05f;
                    SetVec3.y += 0.05f;
                    SetVec3.z += 0.05f;
                    m_Sprite.transform.localScale = SetVec3;
                }
                else {
                    SetVec3.x = 1.0f;
                    SetVec3.y = 1.0f;
                    SetVec3.z = 1.0f;
                    m_Sprite.transform.localScale = SetVec3;

                    m_Tick = 0;
                    m_AnimState = "Idle";

                    if( m_CallBack != null ) {
                        m_CallBack();
                    }
                }
            }
        }


        public void StartShowScore( m_delegate _CallBack ) {
            m_CallBack = _CallBack;
            m_AnimState = "ShowUp_01";
        }

        public void StartMoneyEffect( m_delegate _CallBack ) {
            m_CallBack = _CallBack;
            m_AnimState = "Money_01";
        }


        /// <summary>
        /// 圖片名稱
        /// </summary>
        public string SpriteName {
            get { return m_Sprite.spriteName; }
            set {
                m_Sprite.spriteName = value;
            }
        }

        /// <summary>
        /// 透明度
        /// </summary>
        public float Alpha {
            get { return m_Sprite.alpha; }
            set { m_Sprite.alpha = value; }
        }


        public void ResetValue()
        {
            SetVec3.x = 0;
            SetVec3.y = 0;
            SetVec3.z = 0;
            m_Sprite.transform.localScale = SetVec3;

            m_Tick = 0;
            m_AnimState = "Idle";
        }

    }//class
}

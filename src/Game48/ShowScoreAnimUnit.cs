using UnityEngine;

namespace Game48
{
    public class ShowScoreAnimUnit : MonoBehaviour
    {
        public delegate void m_delegate(string _state);
        public m_delegate m_CallBack;
        public UISprite m_Sprite;

        private bool m_AnimLast = false;
        private int m_iTimer = 0;
        private bool m_AnimLoop = false;
        private string m_GameState = string.Empty;
        private string m_AnimState = "Idle";
        private Vector3 SetVec3 = Vector3.zero;

        private void Start()
        {
        }

        public void tick()
        {
            if (m_AnimState == "Idle")
            { return; }
            else if (m_AnimState == "ShowUp_01")
            {
                m_iTimer++;
                if (m_iTimer < 5)
                {
                    SetVec3.x += 0.27f;
                    SetVec3.y += 0.27f;
                    SetVec3.z += 0.27f;
                    m_Sprite.transform.localScale = SetVec3;
                }
                else
                {
                    SetVec3.x = 1.35f;
                    SetVec3.y = 1.35f;
                    SetVec3.z = 1.35f;
                    m_Sprite.transform.localScale = SetVec3;

                    m_iTimer = 0;
                    m_AnimState = "ShowUp_02";
                }
            }
            else if (m_AnimState == "ShowUp_02")
            {
                if (m_iTimer < 3)
                {
                    SetVec3.x -= 0.15f;
                    SetVec3.y -= 0.15f;
                    SetVec3.z -= 0.15f;
                    m_Sprite.transform.localScale = SetVec3;
                }
                else
                {
                    SetVec3.x = 1f;
                    SetVec3.y = 1f;
                    SetVec3.z = 1f;
                    m_Sprite.transform.localScale = SetVec3;

                    m_iTimer = 0;
                    m_AnimState = "Idle";

                    if (m_AnimLast)
                    {
                        if (m_CallBack != null)
                        { m_CallBack(m_GameState); }
                    }
                    return;
                }
                m_iTimer++;
            }
            else if (m_AnimState == "Money_01")
            {
                m_iTimer++;
                if (m_iTimer < 4)
                {
                    SetVec3.x += 0.10f;
                    SetVec3.y += 0.10f;
                    SetVec3.z += 0.10f;
                    m_Sprite.transform.localScale = SetVec3;
                }
                else
                {
                    SetVec3.x = 1.4f;
                    SetVec3.y = 1.4f;
                    SetVec3.z = 1.4f;
                    m_Sprite.transform.localScale = SetVec3;

                    m_iTimer = 0;
                    m_AnimState = "Money_02";
                }
            }
            else if (m_AnimState == "Money_02")
            {
                m_iTimer++;
                if (m_iTimer < 3)
                {
                    SetVec3.x -= 0.2f;
                    SetVec3.y -= 0.2f;
                    SetVec3.z -= 0.2f;
                    m_Sprite.transform.localScale = SetVec3;
                }
                else
                {
                    SetVec3.x = 0.8f;
                    SetVec3.y = 0.8f;
                    SetVec3.z = 0.8f;
                    m_Sprite.transform.localScale = SetVec3;

                    m_iTimer = 0;
                    m_AnimState = "Money_03";
                }
            }
            else if (m_AnimState == "Money_03")
            {
                m_iTimer++;
                if (m_iTimer < 2)
                {
                    SetVec3.x += 0.15f;
                    SetVec3.y += 0.15f;
                    SetVec3.z += 0.15f;
                    m_Sprite.transform.localScale = SetVec3;
                }
                else
                {
                    SetVec3.x = 1.1f;
                    SetVec3.y = 1.1f;
                    SetVec3.z = 1.1f;
                    m_Sprite.transform.localScale = SetVec3;

                    m_iTimer = 0;
                    m_AnimState = "Money_04";
                }
            }
            else if (m_AnimState == "Money_04")
            {
                m_iTimer++;
                if (m_iTimer < 2)
                {
                    SetVec3.x -= 0.1f;
                    SetVec3.y -= 0.1f;
                    SetVec3.z -= 0.1f;
                    m_Sprite.transform.localScale = SetVec3;
                }
                else
                {
                    SetVec3.x = 0.9f;
                    SetVec3.y = 0.9f;
                    SetVec3.z = 0.9f;
                    m_Sprite.transform.localScale = SetVec3;

                    m_iTimer = 0;
                    m_AnimState = "Money_05";
                }
            }
            else if (m_AnimState == "Money_05")
            {
                m_iTimer++;
                if (m_iTimer < 2)
                {
                    SetVec3.x += 0.05f;
                    SetVec3.y += 0.05f;
                    SetVec3.z += 0.05f;
                    m_Sprite.transform.localScale = SetVec3;
                }
                else
                {
                    SetVec3.x = 1f;
                    SetVec3.y = 1f;
                    SetVec3.z = 1f;
                    m_Sprite.transform.localScale = SetVec3;

                    m_iTimer = 0;
                    if (m_AnimLoop)
                    { m_AnimState = "Money_01"; }
                    else
                    {
                        m_AnimState = "Idle";
                        if (m_AnimLast)
                        {
                            if (m_CallBack != null)
                            { m_CallBack(m_GameState); }
                        }
                    }
                }
            }
        }

        public void StartShowScore(bool _last)
        {
            m_AnimLast = _last;
            m_GameState = "ShowUp";
            m_AnimState = "ShowUp_01";
        }

        public void StartMoneyEffect(bool _last)
        {
            m_AnimLast = _last;
            m_GameState = "Money";
            m_AnimState = "Money_01";
        }

        public void SetMoneyEffectLoop(bool _loop)
        { m_AnimLoop = _loop; }

        public string SpriteName
        {
            get { return m_Sprite.spriteName; }
            set { m_Sprite.spriteName = value; }
        }

        public Vector3 LocalPostition
        {
            get { return m_Sprite.transform.localPosition; }
            set { m_Sprite.transform.localPosition = value; }
        }

        public float Alpha
        {
            get { return m_Sprite.alpha; }
            set { m_Sprite.alpha = value; }
        }

        public void ResetValue()
        {
            SetVec3.x = 0f;
            SetVec3.y = 0f;
            SetVec3.z = 0f;
            m_Sprite.transform.localScale = SetVec3;
            m_AnimLast = false;
            m_iTimer = 0;
        }
    }
}

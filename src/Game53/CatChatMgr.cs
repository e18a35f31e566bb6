/*
 * Controls a cat that slides in, shows a chat bubble, and slides back out. In, Chat and Out only
 * set a step and reset a timer; Update then animates that step over 10 frames and falls back to
 * the stopped state (-1). m_bIsCatShow gates the calls: In is ignored while the cat is shown, and
 * Chat and Out are ignored while it is not. Chat picks a message image from the card type and
 * state, and on a win also plays a delayed voice clip.
 */
using UnityEngine;

namespace Game53
{
    public class CatChatMgr : MonoBehaviour
    {
        public Transform m_Tans;//貓的transform
        public CatAni m_Cat;    //貓
        public UIWidget m_Widget;    //貓的框
        public UISprite m_Msg;  //言詞

        Vector2 m_Pos = Vector2.zero;   //CAT位置對應
        Vector3 m_Rot = Vector3.zero;   //CAT旋轉對應
        public float m_fMoveX;          //貓允許走的範圍
        public float m_fRot;            //貓旋轉角度
        int m_iTimer;                   //計時器
        [HideInInspector]
        public int m_iStep = -1;        //貓動畫步驟 //-1停止狀態、0出貓狀態、1說話狀態、2退貓狀態
        /// <summary>
        /// Every step lasts this many Update calls; the integer timer is divided by it as a float
        /// to get the 0..1 lerp factor.
        /// </summary>
        readonly float m_fTick = 10;    //貓動作每幀time
        bool m_bIsCatShow;              //貓是否存在
        int m_iIndex = -1;              //語錄index

        void Awake()
        {
            Reset();
        }

        void Update()
        {
            if(m_iStep == -1)
            {
                return;
            }

            if (m_iStep == 0)
            {
                //出貓step中
                m_iTimer++;
                // Slide-in moves x from 0 to m_fMoveX and tilts from 0 to m_fRot in step, e.g.
                // after 5 of 10 frames the cat is halfway on both.
                m_Pos.x = Mathf.Lerp(0, m_fMoveX, m_iTimer / m_fTick);
                m_Rot.z = Mathf.Lerp(0, m_fRot, m_iTimer / m_fTick);
                m_Tans.localPosition = m_Pos;
                m_Cat.transform.localEulerAngles = m_Rot;
                if (m_iTimer == m_fTick)
                {
                    m_iTimer = 0;
                    m_iStep = -1;
                }
            }
            else if (m_iStep == 1)
            {
                //說話step中
                m_iTimer++;
                m_Widget.alpha = Mathf.Lerp(0, 1, m_iTimer / m_fTick);
                if(m_iTimer == m_fTick)
                {
                    // Alpha is forced to exactly 1 to finish the fade.
                    m_Widget.alpha = 1;
                    m_iTimer = 0;
                    m_iStep = -1;
                }
            }
            else if (m_iStep == 2)
            {
                //退貓step中
                m_iTimer++;
                m_Pos.x = Mathf.Lerp(m_fMoveX, 0, m_iTimer / m_fTick);
                m_Rot.z = Mathf.Lerp(m_fRot, 0, m_iTimer / m_fTick);
                m_Tans.localPosition = m_Pos;
                m_Cat.transform.localEulerAngles = m_Rot;
                if (m_iTimer == m_fTick)
                {
                    // Reset also clears m_bIsCatShow, so In stays blocked until the slide-out has
                    // fully finished.
                    Reset();                    
                }
            }
        }

        //出貓
        public void In()
        {
            if (m_bIsCatShow)
            {
                return;
            }
            m_iStep = 0;
            m_iTimer = 0;
            m_bIsCatShow = true;
            // Integer Random.Range excludes the upper bound, so sound 28 or 29 plays.
            SoundMgr.m_Instance.PlaySound(Random.Range(28, 30));
        }

        //退貓
        public void Out()
        {
            if (!m_bIsCatShow)
            {
                return;
            }
            // The bubble is hidden instantly rather than faded, and the cat goes back to image set
            // 0 before sliding out.
            m_Cat.Set(0);
            m_Widget.alpha = 0;
            m_iStep = 2;
            m_iTimer = 0;
        }

        //說話
        public void Chat(enuCardType e_eType, enuCardState e_eState, bool e_bInit = false)
        {
            if (!m_bIsCatShow)
            {
                return;
            }
            //迴圈提醒語
            if (e_eState == enuCardState.Unuse)
            {
                if (e_eType == enuCardType.TwoCombine)
                {
                    // Upper bounds are exclusive, so each range here yields one of two messages,
                    // e.g. 2 or 3.
                    m_iIndex = Random.Range(2, 4);
                }
                else if (e_eType == enuCardType.TwoOrder)
                {
                    m_iIndex = Random.Range(6, 8);
                }
                else if (e_eType == enuCardType.Three)
                {
                    m_iIndex = 10;
                }
            }
            else if (e_eState == enuCardState.Success || e_eState == enuCardState.HalfSuccess)
            {
                //祝賀
                if (e_eType == enuCardType.One)
                {
                    m_iIndex = Random.Range(0, 2);
                }
                else if (e_eType == enuCardType.TwoCombine)
                {
                    m_iIndex = Random.Range(4, 6);
                }
                else if (e_eType == enuCardType.TwoOrder)
                {
                    m_iIndex = Random.Range(8, 10);
                }
                else if (e_eType == enuCardType.Three)
                {
                    if(e_eState == enuCardState.HalfSuccess)
                    {
                        m_iIndex = 11;
                    }
                    else
                    {
                        m_iIndex = Random.Range(12, 14);
                    }                    
                }

                // A full Success delays the voice by 2 s, while HalfSuccess plays it on the next
                // Invoke check.
                float fTime = (e_eState == enuCardState.Success) ? 2f : 0f;
                Invoke("DelayVoice", fTime);
            }

            // The bubble opens only on its first message; later calls while it is visible just
            // swap the image below. e_bInit shows it at full alpha without the fade step.
            if (!m_Widget.gameObject.activeSelf && m_iIndex >= 0)
            {
                m_Widget.gameObject.SetActive(true);
                m_Cat.Set(1);

                if (e_bInit)
                {
                    m_Widget.alpha = 1;
                }
                else
                {
                    m_iStep = 1;
                    m_iTimer = 0;
                }
            }
            // The index is shown as two digits, e.g. 5 gives "chat_05".
            m_Msg.spriteName = "chat_" + m_iIndex.ToString("00");
        }

        void DelayVoice()
        {
            CancelInvoke("DelayVoice");
            // Plays voice 30 or 31.
            SoundMgr.m_Instance.PlaySound(Random.Range(30, 32));
        }

        //重置
        public void Reset()
        {
            m_Pos.x = 0;
            m_Tans.localPosition = m_Pos;
            m_Rot.z = 0;
            m_Cat.transform.localEulerAngles = m_Rot;
            m_Widget.alpha = 0;
            m_iStep = -1;
            m_iTimer = 0;
            m_iIndex = -1;
            m_Widget.gameObject.SetActive(false);
            m_bIsCatShow = false;
        }
    }
}

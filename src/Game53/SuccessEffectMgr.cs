/*
 * Plays a success celebration in two stages: a message animation, then an effect animation, each
 * chosen by an index derived from the card type. Start attaches AniCallBack handlers so each
 * message's end activates the matching effect and reveals the effect root, and each effect's end
 * calls Reset to hide everything. StopMsg and StopEffect fire exit triggers on whichever index
 * Play last chose.
 */
using UnityEngine;

namespace Game53
{
    public class SuccessEffectMgr : MonoBehaviour
    {
        public GameObject[] m_Msgs;     //訊息
        public GameObject[] m_Effects;  //特效
        /// <summary>
        /// Shared by Play, the callbacks and the Stop methods, so all of them act on the last type
        /// played.
        /// </summary>
        int m_iIndex;                   //0單張、1雙張對象、2三張對象

        public UIWidget m_EffectRoot;   //特效root

        void Start()
        {
            GameObject obj;
            // m_Effects must be at least as long as m_Msgs because both are indexed by the same i
            // here and in Reset.
            for (int i = 0; i < m_Msgs.Length; i++)
            {
                obj = m_Msgs[i];
                obj.GetComponent<AniCallBack>().onAniEnd = OnMsgEnd;
                obj.GetComponent<AniCallBack>().onAniStart = MsgFadeOut;
                obj.SetActive(false);

                obj = m_Effects[i];
                obj.GetComponent<AniCallBack>().onAniEnd = Reset;
                obj.SetActive(false);
            }
        }

        //訊息特效結束後，播放特效
        void OnMsgEnd()
        {
            m_Effects[m_iIndex].SetActive(true);

            // The effect root is revealed 0.05 s after the effect is activated.
            Invoke("DelayEffectRoot", 0.05f);
        }

        void DelayEffectRoot()
        {
            CancelInvoke("DelayEffectRoot");
            m_EffectRoot.alpha = 1;
        }
        
        public void Reset()
        {
            for (int i = 0; i < m_Msgs.Length; i++)
            {
                m_Msgs[i].SetActive(false);
                m_Effects[i].SetActive(false);
            }
            m_EffectRoot.alpha = 0;
        }

        //關閉訊息
        public void StopMsg()
        {
            // The trigger is sent only while the message is active, so calling this after Reset
            // does nothing.
            if (m_Msgs[m_iIndex].activeSelf)
            {
                m_Msgs[m_iIndex].GetComponent<Animator>().SetTrigger("Out");
            }
        }

        void MsgFadeOut()
        {
            // Hooked to the message's onAniStart callback; plays sound 25.
            SoundMgr.m_Instance.PlaySound(25);
        }

        //關閉特效
        public void StopEffect()
        {
            if (m_Effects[m_iIndex].activeSelf)
            {
                m_Effects[m_iIndex].GetComponent<Animator>().SetTrigger("EvenBox_out");
            }
        }

        //播放
        public void Play(enuCardType e_eType)
        {
            // Single and One use message 0, Three uses 2, and every other type uses 1; the sound
            // follows as 22 + index, giving 22, 23 or 24.
            if (e_eType == enuCardType.Single)
            {
                m_iIndex = 0;
            }
            else if (e_eType == enuCardType.One)
            {
                m_iIndex = 0;
            }
            else if (e_eType == enuCardType.Three)
            {
                m_iIndex = 2;
            }
            else
            {
                m_iIndex = 1;
            }

            SoundMgr.m_Instance.PlaySound(22 + m_iIndex);
            m_Msgs[m_iIndex].SetActive(true);           
        }
    }
}

/*
 * Shows a single shared message box with one message label and OK and close buttons. On first use
 * Show creates the box from the prefab under mother and stores it in the static Current. Each call
 * sets the message and OK callback, then activates the box. Either button hides it, but only OK
 * runs the callback and plays a sound. OnDestroy destroys the shared box and clears Current so a
 * later Show rebuilds it.
 */
using UnityEngine;

namespace Game76
{
    /// <summary>
    /// 玩家下注訊息
    /// </summary>
    public class UIBetMsgBox : MonoBehaviour
    {
        public struct QuizInputMsgBoxInfo
        {
            public string m_Message;
            public OnClickEvent m_OkEvent;
        }

        public delegate void OnClickEvent(GameObject Sender);

        OnClickEvent OnOkBtnClick;
        /// <summary>
        /// Shared instance for every Show call; it is null until the first Show and again after
        /// destruction.
        /// </summary>
        private static UIBetMsgBox Current;

        public UILabel m_Message;
        public UIButton m_OkBtn;
        public UIButton m_CloseBtn;
     
        void OnDestroy()
        {
            if (Current != null)
            {
                Destroy(Current.gameObject);
                Current = null;
            }
        }

        void Awake()
        {
            UIEventListener.Get(m_OkBtn.gameObject).onClick = OnBtnClick;
            UIEventListener.Get(m_CloseBtn.gameObject).onClick = OnBtnClick;
        }

        void OnBtnClick(GameObject Sender)
        {
            // The close button falls through to hiding the box without calling back.
            if (Sender.Equals(m_OkBtn.gameObject))
            {
              
                if (OnOkBtnClick != null)
                {
                    OnOkBtnClick(m_OkBtn.gameObject);
                }
           
                SoundManager.GetInstance.PlayFxSound(2); 
            }

            NGUITools.SetActive(this.gameObject, false);
        }

        /// <param name="Message">顯示訊息</param>
        /// <param name="Ok">回調事件</param>
        /// <param name="mother">所屬對象</param>
        /// <param name="obj">UI來源</param>
        public static void Show(string title, string Message, GameObject mother, GameObject obj, OnClickEvent Ok = null, int iCharLimit = 50)
        {
            if (Current == null)
            {
                GameObject MsgBoxGo = GameObject.Instantiate(obj) as GameObject;
                // After reparenting, local scale is set to 1 so the box takes its parent's scale.
                MsgBoxGo.transform.parent = mother.transform;
                MsgBoxGo.transform.localScale = new Vector3(1, 1, 1);

                Current = MsgBoxGo.GetComponent<UIBetMsgBox>();               
            }

            QuizInputMsgBoxInfo Input;

            Input.m_Message = Message;
            Input.m_OkEvent = Ok;

            // A null, empty or single-space message clears the OK callback and leaves the label
            // text unchanged.
            if (string.IsNullOrEmpty(Input.m_Message) || Input.m_Message.Equals(" "))
            {
                Current.OnOkBtnClick = null;
                Input.m_Message = Utility.RentetiaUtility.GetSystemMsg(12048);
            }
            else
            {
                Current.m_Message.text = Input.m_Message;
                Current.OnOkBtnClick = Input.m_OkEvent;
            }

            NGUITools.SetActive(Current.gameObject, true);
        }        
    }
}

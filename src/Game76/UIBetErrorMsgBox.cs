/*
 * Shows a single shared message box with a title and OK and close buttons. On first use Show
 * instantiates the box from a prefab under a parent, then reuses the static Current instance. Each
 * call fills the text and OK callback before activating the box. Either button hides the box, but
 * only OK runs the callback and plays a sound. Destroying the box clears Current, so the next Show
 * builds a new one.
 */
using UnityEngine;

namespace Game76
{
    /// <summary>
    /// 玩家下注Message
    /// </summary>
    public class UIBetErrorMsgBox : MonoBehaviour
    {
        public struct QuizInputMsgBoxInfo
        {
            public string m_Message;
            public OnClickEvent m_OkEvent;
        }

        public delegate void OnClickEvent(GameObject Sender);

        OnClickEvent OnOkBtnClick;
        /// <summary>
        /// Shared instance reused by every Show call; it is null before the first Show and after
        /// destruction.
        /// </summary>
        private static UIBetErrorMsgBox Current;

        public UILabel m_Message;
        public UILabel m_Title;
        public UIButton m_OkBtn;
        public UIButton m_CloseBtn;

        void OnDestroy()
        {
            // Destroying the box also destroys the shared one and clears Current.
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
            // The close button skips the callback and sound and only hides the box.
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
                MsgBoxGo.transform.parent = mother.transform;
                // Reparenting keeps the world scale, so local scale is reset to 1 to size the box
                // by its parent.
                MsgBoxGo.transform.localScale = new Vector3(1, 1, 1);

                Current = MsgBoxGo.GetComponent<UIBetErrorMsgBox>();               
            }
            
            QuizInputMsgBoxInfo Input;

            Input.m_Message = Message;
            Input.m_OkEvent = Ok;
            
            // A null, empty or single-space message clears the OK callback and leaves both labels
            // as they were.
            if (string.IsNullOrEmpty(Input.m_Message) || Input.m_Message.Equals(" "))
            {
                Current.OnOkBtnClick = null;
                Input.m_Message = Utility.RentetiaUtility.GetSystemMsg(12048);  
            }
            else
            {       
                Current.m_Message.text = Input.m_Message;
                Current.m_Title.text = title;           
                Current.OnOkBtnClick = Input.m_OkEvent;            
            }

            NGUITools.SetActive(Current.gameObject, true);
        }
    }
}

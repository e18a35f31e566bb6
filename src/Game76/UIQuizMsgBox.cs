/*
 * Betting dialog for one answer of a quiz. Show fills the shared instance with the question,
 * answer number, odds and bet limit, and keeps the quiz id and answer number in statics. OnChange
 * normalises the typed amount and enables OK only for a positive multiple of 100 within the
 * player's money and the limit. setTimeOut and setAddLimit close betting, or refresh odds and
 * limit, while the box is open for the same quiz. OK and Cancel pass the typed value to their
 * callbacks, then clear the input and hide the box.
 */
using ItemData = Game76.Game76.ItemData;
using UnityEngine;
using System;

namespace Game76
{
    /// <summary>
    /// 玩家下注視窗
    /// </summary>
    public class UIQuizMsgBox : MonoBehaviour
    {
        public struct QuizInputMsgBoxInfo
        {
            public string m_Message;
            public int m_No;
            public OnClickEvent m_OkEvent;
            public OnClickEvent m_CancelEvent;           
        }

        /// <summary>
        /// Callbacks receive the pressed button and the input text as it was at the click.
        /// </summary>
        public delegate void OnClickEvent(GameObject Sender, string InputValue);

        OnClickEvent OnOkBtnClick;
        OnClickEvent OnCancelBtnClick;
        private static UIQuizMsgBox Current;

        public UIInput m_Input;        
        public UISprite m_NoTexture;
        public UILabel m_Message;
        public UILabel m_LabelNo;
        public UIButton m_OkBtn;
        public UIButton m_CancelBtn;

        public UILabel m_tip;
        public UILabel m_Adds;
        public UILabel m_Limit;
        public UIWidget m_MessageWidget;

        /// <summary>
        /// 下注盤號答案ID.
        /// </summary>
        static private int m_iAnsNo = 0;
        
        /// <summary>
        /// Quiz id from the last Show. setTimeOut and setAddLimit compare against it, so updates
        /// for other quizzes are ignored.
        /// </summary>
        static private long m_id;

        public static UIQuizMsgBox m_Current
        {
            get { return Current; }
        }

        void Awake()
        {
            UIEventListener.Get(m_OkBtn.gameObject).onClick = OnBtnClick;
            UIEventListener.Get(m_CancelBtn.gameObject).onClick = OnBtnClick;                              
            // OK starts disabled until OnChange accepts an amount.
            m_OkBtn.isEnabled = false;
            m_tip.text = string.Empty;
        }

        void OnDestroy()
        {
            if (Current != null)
            {
                Destroy(Current.gameObject);
                Current = null;              
            }
        }

        void OnBtnClick(GameObject Sender)
        {
            if (Sender.Equals(m_OkBtn.gameObject))
            {                
                if (OnOkBtnClick != null)
                {
                    OnOkBtnClick(m_OkBtn.gameObject, m_Input.value);
                }

                SoundManager.GetInstance.PlayFxSound(4);                
            }
            else if (Sender.Equals(m_CancelBtn.gameObject))
            {               
                if (OnCancelBtnClick != null)
                {
                    OnCancelBtnClick(m_CancelBtn.gameObject, m_Input.value);
                }
                SoundManager.GetInstance.PlayFxSound(3);
            }   

            // The input is cleared only after the callbacks run, so they still see the typed
            // value.
            m_Input.value = string.Empty;
            NGUITools.SetActive(this.gameObject, false);
        }

        /// <summary>
        /// 檢查用戶可下注額是否合法.
        /// </summary>
        public void OnChange()
        {
            long Money = Lobby.BasicInfo.Money;
            long m_iInputValue = 0;

            // Non-numeric text parses as 0 and negatives become positive, then the field is
            // rewritten. For example, "-250" becomes "250" and "abc" becomes "0".
            bool bIsNumber = long.TryParse(m_Input.value, out m_iInputValue);
            m_iInputValue = Math.Abs(m_iInputValue);

            m_Input.value = m_iInputValue.ToString();

            // In test mode the balance is treated as 1000000.
            if (Game76.bGameTest)
            {
                Money = 1000000;
            }

            if (string.IsNullOrEmpty(m_Input.value) || Money <= 0)
            {
                m_OkBtn.isEnabled = false;
                return;
            }


            long m_iMaxLimit = 0 ;
            // The limit is read back from the label that Show or setAddLimit wrote; text that does
            // not parse gives 0.
            bool blimit = long.TryParse(m_Limit.text, out m_iMaxLimit);
            m_iMaxLimit = Math.Abs(m_iMaxLimit);

            // The amount is clamped first to the balance, then to the limit. For example, 5000
            // typed with balance 3000 and limit 2000 becomes 2000.
            if (m_iInputValue > 0)
            {
                if (m_iInputValue > Money)
                {
                    m_iInputValue = Money;
                    m_Input.value = m_iInputValue.ToString();
                }

                if (m_iInputValue > m_iMaxLimit)
                {
                    m_iInputValue = m_iMaxLimit;
                    m_Input.value = m_iInputValue.ToString();
                }

                // Only multiples of 100 enable OK: 2000 does, 2050 does not. Once setTimeOut has
                // written its closed tip, OK stays disabled.
                if (m_iInputValue % 100 == 0)
                {
                    if (m_tip.text != " 已封盤")
                    {
                        m_OkBtn.isEnabled = true;
                    }
                }
                else
                {
                    m_OkBtn.isEnabled = false;
                }
            }
            else
            {
                m_OkBtn.isEnabled = false;
                if (m_iInputValue <= 0)
                {
                    m_iInputValue = 0;
                }
                m_Input.value = m_iInputValue.ToString();
                return;
            }

        }

        /// <summary>
        /// 顯示提示訊息
        /// </summary>
        public void setTip()
        {
            // The tip depends only on the balance: below 100 it reports an insufficient balance,
            // otherwise it states the multiple-of-100 rule.
            long MyMoney = Lobby.BasicInfo.Money;

            if (MyMoney < 100)
            {                
                m_tip.text = "星幣餘額不足";
            }
            else
            {
                m_tip.text = "金額須為100的倍數";
            }
        }

        /// <param name="Message">顯示訊息</param>
        /// <param name="Ok">回調事件</param>
        /// <param name="Cancel">回調事件</param>
        /// <param name="mother">所屬對象</param>
        /// <param name="obj">UI來源</param>
        public static void Show(string Message, int adds, long limit, int no, long id, DateTime time, GameObject mother, GameObject obj, OnClickEvent Ok = null, OnClickEvent Cancel = null, UIInput.Validation validation = UIInput.Validation.None, int iCharLimit = 50)
        {
            if (Current == null)
            {   
                GameObject MsgBoxGo = GameObject.Instantiate(obj) as GameObject;
                MsgBoxGo.transform.parent = mother.transform;
                MsgBoxGo.transform.localScale = new Vector3(1, 1, 1);
                Current = MsgBoxGo.GetComponent<UIQuizMsgBox>();
            }
            
            QuizInputMsgBoxInfo Input;

            Input.m_Message = Message;
            m_id = id;
            Input.m_No = no;
            Input.m_OkEvent = Ok;
            Input.m_CancelEvent = Cancel;

            // The answer number is 1-based; setAddLimit subtracts one to index the answer and odds
            // arrays.
            m_iAnsNo = no;

            // For an empty or single-space message, both callbacks are cleared and the labels keep
            // their previous values.
            if (string.IsNullOrEmpty(Input.m_Message) || Input.m_Message.Equals(" "))
            {
                Current.OnOkBtnClick = null;
                Current.OnCancelBtnClick = null;
                Input.m_Message = Utility.RentetiaUtility.GetSystemMsg(12048);
            }
            else
            {
                Current.m_Message.text = Input.m_Message;
                Current.m_LabelNo.text = "(" + Input.m_No + ")";
                Current.m_NoTexture.spriteName = "number_" + Input.m_No.ToString();
                // Odds arrive in hundredths, so 185 is shown as 1.85.
                Current.m_Adds.text = (adds / 100f).ToString();
                Current.m_Limit.text = limit.ToString();
                Current.OnOkBtnClick = Input.m_OkEvent;
                Current.OnCancelBtnClick = Input.m_CancelEvent;
            }

            // Validation and character limit are applied in both branches.
            Current.m_Input.validation = validation;
            Current.m_Input.characterLimit = iCharLimit;
            NGUITools.SetActive(Current.gameObject, true);
        }

        public void setTimeOut(long id)
        {
            if (Current != null)
            {                
                // Acts only while the box is shown and only for the quiz id from the last Show.
                if (Current.gameObject.activeSelf && id == m_id)
                {
                    m_tip.text = " 已封盤";
                    m_OkBtn.isEnabled = false;                   
                }
            }
        }

        public void setAddLimit(ItemData data)
        {
            if (Current != null)
            {
                // Requires the answer id at m_iAnsNo - 1 to equal the answer number. For example,
                // answer 2 checks m_aryAnsId[1] == 2 before showing m_aryOdds[1] / 100 and the new
                // limit.
                if (Current.gameObject.activeSelf && data.m_iID == m_id && data.m_aryAnsId[m_iAnsNo - 1] == m_iAnsNo)
                {
                    Current.m_Adds.text = (data.m_aryOdds[m_iAnsNo - 1] / 100f).ToString();
                    Current.m_Limit.text = data.m_lBetLimit.ToString();
                }
            }
        }        
    }
}

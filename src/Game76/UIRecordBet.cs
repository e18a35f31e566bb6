/*
 * Detail panel for one bet record. init wires the OK button and blanks every label, setRecordBet
 * copies the record's fields and label texts into them, and a click hides the panel.
 */
using UnityEngine;

namespace Game76
{
    public class UIRecordBet : MonoBehaviour
    {
        public UILabel m_Question;
        public UILabel m_AnsNo;
        public UILabel m_Ans;
        public UILabel m_betMoney;
        public UILabel m_Date;
        public UILabel m_Odds;      
        public UIButton m_OKButton;

        public void init()
        {
            // The click handler is wired here rather than in Awake, so init must run before the
            // button responds.
            UIEventListener.Get(m_OKButton.gameObject).onClick = OnBtnClick;
            m_Question.text = string.Empty;
            m_AnsNo.text = string.Empty;
            m_Ans.text = string.Empty ;
            m_betMoney.text = string.Empty;
            m_Date.text = string.Empty;
            m_Odds.text = string.Empty;
        }

        public void setRecordBet(CRecordBetItem temp)
        {
            m_Question.text = temp.sQuiz;
            // The answer number is shown in parentheses, so 3 becomes (3).
            m_AnsNo.text = "(" + temp.iAnsNo + ")";
            m_Ans.text = temp.sAns;
            m_betMoney.text = temp.m_Money.text;
            m_Date.text = temp.m_Date.text;
            m_Odds.text = temp.m_Adds.text;
        }
       
        void OnBtnClick(GameObject Sender)
        {
            if (Sender.Equals(m_OKButton.gameObject))
            {               
                SoundManager.GetInstance.PlayFxSound(2);
            }
            NGUITools.SetActive(this.gameObject, false);
        }
    }
}

/*
 * Fills one row of a bet-record list from a RecordItemData and reports background clicks to
 * whoever set OnClickIndex. The row passes itself, so the handler can read m_ID, sQuiz, sAns and
 * iAnsNo. Awake clears the labels and wires the click before setItems writes the data.
 */
using RecordItemData = Game76.Game76.RecordItemData;
using UnityEngine;

namespace Game76 {
	public class CRecordBetItem : MonoBehaviour 
	{
		public delegate void Delegate(CRecordBetItem tempItem);
		public Delegate OnClickIndex;

		public UILabel m_Quiz;
		public UILabel m_Ans;
		public UILabel m_Date;		
		public UILabel m_No;
		public UILabel m_Money;
		public UILabel m_Adds;
		public UISprite m_Over;
		public long m_ID;
		public UnityEngine.Font m_Font;

		public string sQuiz = string.Empty;
		public string sAns = string.Empty;
		private int iMoney = 0;
		public int iAnsNo = 0;

		private void Awake()
		{
			m_Quiz.text = string.Empty;
			m_Ans.text = string.Empty;
			m_Date.text = string.Empty;
			m_No.text = "(10)";
			m_Money.text = string.Empty;
			m_Adds.text = string.Empty;
			iMoney = 1000;
			UIEventListener.Get(transform.Find("BG").gameObject).onClick = OnClick;
		}

		public void setItems(RecordItemData item){
			m_ID = item.m_iID;
			sQuiz = item.m_sQuestion;
			sAns = item.m_sAns;
			// Question and answer are shortened by StripMgr to limits of 800 and 270 with an "..."
			// suffix; the full texts stay in sQuiz and sAns.
			m_Quiz.text = StripMgr.StripLengthWithSuffix(ref m_Font,ref m_Quiz,item.m_sQuestion,800,"...");
			m_Ans.text = StripMgr.StripLengthWithSuffix(ref m_Font,ref m_Ans,item.m_sAns,270,"...");
			m_Date.text = item.m_time.ToString("yyyy/MM/dd HH:mm");
			iMoney = item.m_iBetMoney;
			// The bet amount gets thousands separators, so 12000 shows as 12,000.
			m_Money.text = iMoney.ToString("#,0");
			// Odds arrive scaled by 100, so 150 shows as 1.5.
			m_Adds.text = "賠率:"+(item.m_iOdds/100f).ToString();
			iAnsNo = item.m_iNo;
			m_No.text = "("+item.m_iNo+")";		
			// Type 3 shows the m_Over sprite and any other type hides it, which matters when a row
			// is reused.
			if(item.m_iType == 3){
				m_Over.gameObject.SetActive(true);
			}else{
				m_Over.gameObject.SetActive(false);
			}
		}

		public void initRecordBetItem(){
			
		}

		private void OnClick(GameObject obj)
		{
			if (OnClickIndex != null) {
				OnClickIndex(this);
			}
		}
	}
}

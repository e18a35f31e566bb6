/*
 * Shows recent results on a fixed set of pre-built rows. Awake creates m_nMaxCount ResultUnit rows
 * once, lays them out in columns of 25 and sets them to the no-result state; add appends to a
 * capped history and refresh writes it onto the rows, newest first. Display texts are loaded from
 * system messages in Awake, and ResultUnit reads them and the colours from here.
 */
using UnityEngine;
using System.Collections.Generic;
namespace Game64{
	public class ResultList : MonoBehaviour {
		
		public GameObject m_goResultList;//UIRoot GO
		public GameObject m_prefabResultUnit;
		
		public UIScrollView m_ScrollViewl;
		public UIScrollBar m_SpeUIScrollBar;

		public UILabel m_txtTitle;
		
		public void SetGameName(int iGameID){
			m_txtTitle.text = Utility.RentetiaUtility.GetGameName(iGameID) + Utility.RentetiaUtility.GetSystemMsg(164001);
		}
		
		private List<ResultUnit> m_listUIResult = new List<ResultUnit>();
		private List<HistoryResult> m_listDataResult = new List<HistoryResult>();
		
		public int m_nMaxCount = 50;
		public int m_nHeightGap = 46;
		public int m_nWidthGap = 410;
		
		/// <summary>
		/// 判斷區域名稱
		/// </summary>
		public string m_sNoResult = "未開獎";
		public string m_sEvenNum = "雙";
		public string m_sOddNum = "單";
		
		public Color32 m_colorNoResult = new Color32(255, 0, 0, 255);
		public Color32 m_colorEvenNum = new Color32(0, 200, 255, 255);
		public Color32 m_colorOddNum = new Color32(255, 180, 0, 255);
		
		/// <summary>
		/// Loop counter shared by Awake and refresh.
		/// </summary>
		private int i;
		
		void Awake()
		{
			m_sEvenNum = Utility.RentetiaUtility.GetSystemMsg(164007);
			m_sOddNum = Utility.RentetiaUtility.GetSystemMsg(164008);
			m_sNoResult = Utility.RentetiaUtility.GetSystemMsg(164009);
			
			GameObject goResultUnit = null;
			ResultUnit uiResult = null;
			float fX = 0;
			float fY = 0;
			Vector3 vSca = Vector3.one;
			Vector2 vPos = Vector2.zero;
		
			// Rows fill columns of 25: row 27 is in column 27 / 25 = 1 at place 27 % 25 = 2, so
			// with the default gaps its position is (410, -92). Each row is labelled i + 1 and
			// shown as result 5, the no-result display.
			for(i=0; i< m_nMaxCount; ++i)
			{
				goResultUnit = GameObject.Instantiate(m_prefabResultUnit) as GameObject;
				uiResult = goResultUnit.GetComponent<ResultUnit>();
				uiResult.name = i.ToString();
				uiResult.transform.parent = m_ScrollViewl.transform.Find("Grid");
				uiResult.transform.localScale = vSca;
				
				fX = ((i/25) * m_nWidthGap);
				fY = ((i%25) * (-m_nHeightGap));
				
				vPos.x = fX;
				vPos.y = fY;				
				uiResult.transform.localPosition = vPos;
				uiResult.setUI (i+1, 5);
				
				m_listUIResult.Add (uiResult);
			}//end for			
		}

		/// <summary>
		/// Show this instance.
		/// </summary>
		public void show(){
			this.m_goResultList.SetActive (true);
			m_SpeUIScrollBar.value = 0.0f;
			m_ScrollViewl.ResetPosition();
		}
		
		/// <summary>
		/// Hide this instance.
		/// </summary>
		public void hide(){
			this.m_goResultList.SetActive (false);
		}
		
		public void OnCloseBtnClick(){
			SoundMgr.m_Instance.PlaySound (GameRoot.instance.m_GameMain.m_GameControlMgr.m_soundBtnCloseInfo);
			this.hide ();
		}
		
		/// <summary>
		/// Once m_nMaxCount results are stored, the oldest is dropped before the new one is added,
		/// so the history never holds more entries than the rows built in Awake.
		/// </summary>
		public void add( int result){
			HistoryResult his = new HistoryResult (result);
			if (m_listDataResult.Count < m_nMaxCount) {
					m_listDataResult.Add (his);
			} else {
					m_listDataResult.RemoveAt (0);
					m_listDataResult.Add (his);
			}
			this.refresh ();
		}

		public void refresh ()
		{ 
				// The newest entry goes to row 0: with three entries, entry 2 fills row 0 and
				// entry 0 fills row 2. Passing round 0 keeps each row's round label from Awake,
				// and rows past the entry count are not touched.
				for (i = m_listDataResult.Count - 1; i >= 0; --i) {
						HistoryResult his = m_listDataResult [i];
						m_listUIResult [m_listDataResult.Count - 1 - i].setUI (0, his.result);
				}
		}
		
		/// <summary>
		/// Clears only the data; rows keep what they last showed until refresh writes over them.
		/// </summary>
		public void removeAll(){
			m_listDataResult.Clear ();
		}
		
		public class HistoryResult{
			public int result;
			public HistoryResult(int result){
				this.result = result;
			}
		}
	}
}

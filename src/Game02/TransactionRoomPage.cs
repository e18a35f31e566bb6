/*
 * Runs the trade room page: two buttons choose normal or safe trade, and a list shows the trade
 * history. Each button writes m_TransMgr.m_TransactionType, which later decides which packet the
 * password confirm sends. Normal trade goes straight to CheckTransactionCondition (a level check,
 * then the password page). Safe trade first opens SafeTradeNoticePage and gives it a reference
 * back to this page. History rows live in m_TradeRecGrid, and each row is named by its record's
 * m_UITradeSerialNo. That serial ties a row, its detail button and the entry in
 * m_TransMgr.m_AllTradeRecordData together. SetTradeRecItem creates or updates rows, and RemoveRec
 * deletes them by m_RecNo.
 */
using UnityEngine;
using Utility;
using System.Collections.Generic;
using System;
using System.Text;

namespace Game02
{
	#region 新增"安全交易"的按鈕
	
	public class TransactionRoomPage : MonoBehaviour
	{
		/// <summary>
		/// A side's state in a safe-trade record, as SetTradeStatusText reads it (0 to 2).
		/// </summary>
		public enum Status : byte
		{
			Doing = 0,
			Done = 1,
			Abort = 2
		}

		[HideInInspector]
		public Game02 					m_Game02;
		[HideInInspector]
		public TransactionMgr			m_TransMgr;
		
		public GameObject				m_TransPswPrefab;
		public GameObject				m_TradeRecItemPrefab;
		public GameObject				m_SafeTradeNoticePagePrefab;
		public GameObject m_CloseButton;
		public UIScrollView				m_ScrollView;
		public UIBetterGrid				m_TradeRecGrid;
		public TradeRecPage				m_TradeRecPage;
		public SafeTradeNoticePage		m_SafeTradeNoticePage;
		
		/// <summary>
		/// Set by CheckTransactionCondition and read by OnOpenTransPageClick, so the confirm
		/// handler assumes a password page has been opened.
		/// </summary>
		TransactionPswInputPage	 		m_PswPage;
		
		
		void Start()
		{
			UIButton tBtn;
			
			// Both lookups throw if the named child or its UIButton is missing, so the prefab must
			// contain these paths.
			tBtn = transform.Find("TransactionTypeBG/NormanTransBtn").GetComponent<UIButton>();
			UIEventListener.Get(tBtn.gameObject).onClick = OnNormalTransClick;

			tBtn = transform.Find("TransactionTypeBG/SafeTransBtn").GetComponent<UIButton>();
			UIEventListener.Get(tBtn.gameObject).onClick = OnSafeTransBtnClick;
			
			// TradeRecPage receives this page as its root before its text is localized.
			m_TradeRecPage.m_Root = this;
			
			m_TradeRecPage.SetMultiLanguageUIText();
		}
		void OnDestroy()
		{
			if(m_PswPage != null)
			{
				// ClosePage's return value is stored back, so later null checks see whatever it
				// hands back.
				m_PswPage = m_Game02.ClosePage<TransactionPswInputPage>(m_PswPage);
			}
			if(m_SafeTradeNoticePage != null)
			{
				m_SafeTradeNoticePage = m_Game02.ClosePage<SafeTradeNoticePage>(m_SafeTradeNoticePage);
			}
		}

		void OnSafeTransBtnClick(GameObject Sender)
		{
			if(m_SafeTradeNoticePage == null)
			{
				// The notice page is created once and then only shown again, and the trade type is
				// set to safe in both cases.
				m_SafeTradeNoticePage = m_Game02.OpenPage<SafeTradeNoticePage>(m_SafeTradeNoticePagePrefab,transform);
				m_SafeTradeNoticePage.m_TransRoomPage = this;
			}else
				NGUITools.SetActive(m_SafeTradeNoticePage.gameObject,true);
			m_TransMgr.m_TransactionType = TransactionMgr.TransactionType.SafeTrade;
		}
		
		void OnNormalTransClick(GameObject Sender)
		{
			m_TransMgr.m_TransactionType = TransactionMgr.TransactionType.NormalTrade;
			CheckTransactionCondition();
		}
		
		public void CheckTransactionCondition()
		{
			int pswType = m_Game02.m_UsePswType;
			// A level of 0 is handled before the below-50 check, so a missing profile gets its own
			// message. For example, level 49 shows the other message and stops, while level 50
			// goes on to the password check.
			if(Lobby.BasicInfo.Level == 0)
			{
				//沒有玩家資料，userLevel會回傳零。
				UIMsgBox.Show(RentetiaUtility.GetSystemMsg(102051),null,null,MsgBoxType.MsgBoxType_Ok);
				return;
			}
			else if(Lobby.BasicInfo.Level < 50)
			{
				UIMsgBox.Show(RentetiaUtility.GetSystemMsg(102040), null, null ,MsgBoxType.MsgBoxType_Ok);	
				return;
			}

			//這裡的兩個條件是用來判斷已經有存入密碼
			if((pswType == 13)
				|| (pswType == 14))
			{
				//要打開輸入密碼的頁面
				m_PswPage = m_Game02.OpenPage<TransactionPswInputPage>(m_TransPswPrefab, m_Game02.transform);
				m_PswPage.SetType(pswType);
				UIButton tBtn = m_PswPage.transform.Find("SureBtn").GetComponent<UIButton>();
				// The page's SureBtn is rebound to this page's handler each time a password page
				// is opened.
				UIEventListener.Get(tBtn.gameObject).onClick = OnOpenTransPageClick;
			}
		}
		
		void OnOpenTransPageClick(GameObject Sender)
		{
			// Assumes m_PswPage is still open and has a PswInput child.
			string Pass = m_PswPage.transform.Find("PswInput").GetComponent<UIInput>().value;
			if( !string.IsNullOrEmpty(Pass) )
			{
				// The password page is closed before sending. The packet depends on the trade
				// type, and safe trade uses the eGameUINo numbering rather than eCrossUINo.
				m_PswPage.GetComponent<TitlePage>().ClosePage();
				if(m_TransMgr.m_TransactionType == TransactionMgr.TransactionType.NormalTrade)
					m_Game02.SendPacket((byte)eCrossUINo.eValidatePasswordPacket, Encoding.Unicode.GetBytes(Pass),2);
				else if(m_TransMgr.m_TransactionType == TransactionMgr.TransactionType.SafeTrade)
					m_Game02.SendPacket((byte)eGameUINo.eSafeTradingCheckPwModePacket, Encoding.Unicode.GetBytes(Pass),2);
			}
			else
			{
				// On an empty password the message depends on the stored password type, and any
				// other type shows nothing.
				if( m_Game02.m_UsePswType == 13)
					UIMsgBox.Show(RentetiaUtility.GetSystemMsg(279),null,null,MsgBoxType.MsgBoxType_Ok,0f);
				else if( m_Game02.m_UsePswType == 14)
					UIMsgBox.Show(RentetiaUtility.GetSystemMsg(102025),null,null,MsgBoxType.MsgBoxType_Ok,0f);
			}
		}
		
		
		//用來控制歷史紀錄的狀態
		void SetTradeStatusText(Transform Trans,byte SelfStatus, byte TradePlayerStatus)
		{
			int tTargetCheatsIndex = 0;
			int tMyCheatsIndex = 0;
			//code 規定
			UILabel selfStatus = Trans.Find("SelfStatus").GetComponent<UILabel>();
			UILabel tradePlayerStatus = Trans.Find("TradePlayerStatus").GetComponent<UILabel>();
			// Equal non-zero statuses pick a shared pair of texts. Any other pair, including both
			// 0, looks up each side on its own. For example, (1,1) gives 102073 and 102075, (0,0)
			// gives 102076 and 102079, and (2,1) gives 102078 and 102080.
			if(( SelfStatus == TradePlayerStatus ) && ( SelfStatus != 0 ))
			{
				if (SelfStatus == 1)
					tTargetCheatsIndex = 102073;
				else if(SelfStatus == 2)
					tTargetCheatsIndex = 102074;
				tMyCheatsIndex = 102075;
			}
			else
			{
				if(SelfStatus == 0)
					tTargetCheatsIndex = 102076;
				else if(SelfStatus == 1)
					tTargetCheatsIndex = 102077;
				else if(SelfStatus == 2)
					tTargetCheatsIndex = 102078;
				
				if(TradePlayerStatus == 0)
					tMyCheatsIndex = 102079;
				else if(TradePlayerStatus == 1)
					tMyCheatsIndex = 102080;
				else if(TradePlayerStatus == 2)
					tMyCheatsIndex = 102081;
			}
			// A status outside 0 to 2 leaves its index at 0 and passes 0 to GetSystemMsg.
			selfStatus.text = RentetiaUtility.GetSystemMsg(tTargetCheatsIndex);
			tradePlayerStatus.text = RentetiaUtility.GetSystemMsg(tMyCheatsIndex);
		}

		//開啟交易紀錄頁面
		void OnOpenRecPageBtnClick(GameObject Sender)
		{
			// The button's name holds the serial number set in SetTradeRecItem. Convert.ToInt32
			// throws if the name is not numeric.
			int val = m_TransMgr.m_AllTradeRecordData.FindIndex(a => a.m_UITradeSerialNo.Equals(Convert.ToInt32(Sender.name)));
			if(val != -1)
			{
				// The detail page is filled only when it opens, so clicks while it is already
				// showing do nothing.
				if(!m_TradeRecPage.gameObject.activeSelf)
				{
					m_TradeRecPage.gameObject.SetActive(true);
					m_TradeRecPage.SetPageData(m_TransMgr.m_AllTradeRecordData[val]);
				}
			}
		}
		
		//新增一筆交易紀錄
		public void SetTradeRecItem(TradeRecordData RecData)
		{
			bool isNewItem = false;
			Transform TargetRecData = null;
			string tName = RecData.m_UITradeSerialNo.ToString();
			// Rows are matched by GameObject name, so a serial that is already shown updates its
			// row instead of adding another.
			for(int i = 0 ; i < m_TradeRecGrid.transform.childCount ; ++ i)
			{
				if(m_TradeRecGrid.transform.GetChild(i).name.Equals(tName))
				{
					TargetRecData = m_TradeRecGrid.transform.GetChild(i);
					break;
				}
			}
			//沒有一樣的流水號就新增一筆
			if(TargetRecData == null)
			{
				isNewItem = true;
				GameObject recDataItem = (GameObject)Instantiate(m_TradeRecItemPrefab);
				recDataItem.name = RecData.m_UITradeSerialNo.ToString();
				recDataItem.transform.parent = m_TradeRecGrid.transform;
				recDataItem.transform.localPosition = Vector3.zero;
				recDataItem.transform.localScale = Vector3.one;
				TargetRecData = recDataItem.transform;
			}
			
			//交易時間
			UILabel tLabel = TargetRecData.Find("Time").GetComponent<UILabel>();
			// The time is shown on two lines, date above time.
			tLabel.text = RecData.m_TradeTime.ToString("yyyy/MM/dd\nHH:mm:ss");
			
			//交易對象
			tLabel = TargetRecData.Find("Name").GetComponent<UILabel>();
			tLabel.text = RecData.m_TradePlayerName;
			
			//改變遊戲狀態的本體文字訊息
			SetTradeStatusText(TargetRecData, RecData.m_PlayerStatus, RecData.m_TradePlayerStatus);
			
			
			// The click handler and caption are bound only on a new row, so repeated updates of
			// the same serial don't rebind them.
			if(isNewItem)
			{
				//更換詳情按鈕的指示文字
				UIButton tBtn = TargetRecData.Find("DetailBtn").GetComponent<UIButton>();
				tBtn.name = RecData.m_UITradeSerialNo.ToString();
				UIEventListener.Get(tBtn.gameObject).onClick = OnOpenRecPageBtnClick;
				tLabel = tBtn.transform.Find("Caption").GetComponent<UILabel>();
				tLabel.text = RentetiaUtility.GetSystemMsg(102072);
			}
			
			// The list background's collider is enabled once there are 7 or more records. This
			// counts m_AllTradeRecordData, not grid rows.
			transform.Find("TransListBg").GetComponent<BoxCollider>().enabled = m_TransMgr.m_AllTradeRecordData.Count >= 7;

			if(m_TradeRecPage != null)
			{
				// Each call passes the record to the detail page, whether or not it is showing.
				m_TradeRecPage.SetPageData(RecData);
			}
			// Re-sorts and re-lays out the grid after every added or changed row.
			m_TradeRecGrid.SortAlphabetically();
			m_TradeRecGrid.WrapContent();
		}
		
		//04【傳頑】使用者登入遊戲向 Server 要求正確資料後的回應
		//收到玩家資訊所帶來的 10 筆交易訊息，更新客戶端交易資訊
		public void SetAllTradeRecData(ref List<TradeRecordData> AllRecData)
		{
			// Each record goes through SetTradeRecItem, so the grid is re-sorted once per record.
			for(int i = 0;i < AllRecData.Count;++ i)
			{
				SetTradeRecItem(AllRecData[i]);
			}
		}
		
		public bool RemoveRec(long RecNo)
		{
			// Returns false when no record has this m_RecNo. The record is also kept when no grid
			// row carries its serial.
			var index = m_TransMgr.m_AllTradeRecordData.FindIndex(a => a.m_RecNo.Equals(RecNo));
			if(index == -1)
				return false;
			
			//81【通知】如果有兩個人同時向離線狀態的第三個玩家下交易指令，刪除交易紀錄
			TradeRecordData recData = m_TransMgr.m_AllTradeRecordData[index];
			string tName = recData.m_UITradeSerialNo.ToString();
			for(int i = 0 ; i < m_TradeRecGrid.transform.childCount ; ++ i)
			{
				Transform Trans = m_TradeRecGrid.transform.GetChild(i);
				if(Trans.name.Equals(tName))
				{
					m_TransMgr.m_AllTradeRecordData.RemoveAt(index);
					//直接隱藏起來會出抓序的問題，所以就直接刪除了
					DestroyImmediate(Trans.gameObject);
					m_TradeRecGrid.SortAlphabetically();
					m_TradeRecGrid.SortAlphabetically();
					m_TradeRecGrid.WrapContent();
					// Scrolls back to the top after a removal.
					m_ScrollView.verticalScrollBar.value = 0;
					m_ScrollView.ResetPosition();
					m_ScrollView.UpdatePosition();
					transform.Find("TransListBg").GetComponent<BoxCollider>().enabled = m_TransMgr.m_AllTradeRecordData.Count >= 7;
					//只更新CLIP不夠。再直接把整個SCROLLVIEW關閉再重新打開，變成強制更新整個ScrollView，
					//因為這個ScrollView BG是用定位點來放置，沒有強制更新，會導致BG不會再跟著ScrollView做變化。
					
					m_ScrollView.gameObject.SetActive(false);
					m_ScrollView.gameObject.SetActive(true);
					return true;
				}
			}
			return false;
			
		}

	}
	
	#endregion
}

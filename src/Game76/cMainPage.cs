/*
 * Shows the quiz list. CQuizPage drives a SliderPanel with one CMainItem row per quiz, and each
 * row shows the question, a status tab, the remaining time and a new badge. Row clicks pass the
 * row's data index through CQuizPage.OnClickIndex to the page's owner. setMainData installs the
 * list, works out whether every quiz is at least 48 hours old, toggles up to four placeholder
 * sprites and rebuilds the list unless bUpdate is set. updateTime later refreshes only the time
 * text and its colour.
 */
using ItemData = Game76.Game76.ItemData;
using UnityEngine;
using System.Collections.Generic;

namespace Game76 {
	public class CMainItem : MonoBehaviour 
	{
		public delegate void Delegate(int index);
		public Delegate OnClickIndex;

		public UIButton m_btnOK;
		public UILabel m_Quiz;
		public UILabel m_Date;		
		public UILabel m_QuizInfo;
		public UIButton m_btnBar;
		public UISprite m_New;
		public UISprite m_Type;
		private long m_Id;
		private UnityEngine.Font m_Font;
		private int m_index=0;

		/// <summary>
		/// Sprite names are indexed by quiz type, so type must be 0 to 3.
		/// </summary>
		private string[] typeName = new string[] { "tap", "tap_ing", "tap_end", "tap_close"};

		private void Awake()
		{
			UIEventListener.Get(m_btnOK.gameObject).onClick = OnClick;
			UIEventListener.Get(m_btnBar.gameObject).onClick = OnClick;
			m_Quiz.text = string.Empty;
			m_Date.text = string.Empty;
			m_QuizInfo.text = string.Empty;
			m_New.gameObject.SetActive(false);
		}

		/// <summary>
		/// Called with the data index, which OnClick later reports back.
		/// </summary>
		public void initMainItem(int index, Font mFont){
			m_Font = mFont;
			m_index = index;
		}

		public void setItem(long id, string str, string strInfo, int type, System.DateTime date, string Strdate, bool bNew){
			m_Id = id;
			m_Quiz.text = StripMgr.StripLengthWithSuffix(ref m_Font,ref m_QuizInfo,str,520,"...");
			m_Type.spriteName = typeName[type];
			m_QuizInfo.text = StripMgr.StripLengthWithSuffix(ref m_Font,ref m_QuizInfo,strInfo,450,"...");
			m_Date.text = Strdate;

			// The date colour depends on type: 1 is yellow, 2 is orange (240,131,0), and any other
			// type is grey.
			Color mColor;
			if(type==1){
				mColor = new Color(1, 1, 0, 1);	
			}else if(type == 2){
				mColor = new Color(240f/255f, 131f/255f, 0, 1);
			}else{
				mColor = new Color(159f/255f, 160f/255f, 160f/255f, 1);
			}
			m_Date.color = mColor;

			m_New.gameObject.SetActive(bNew);
		}

		public void setTime(int type, string Strdate){
			m_Date.text = Strdate;
			// Applies the same colour rule as setItem, so a time refresh keeps the type colour.
			Color mColor;
			if(type==1){
				mColor = new Color(1, 1, 0, 1);	
			}else if(type == 2){
				mColor = new Color(240f/255f, 131f/255f, 0, 1);
			}else{
				mColor = new Color(159f/255f, 160f/255f, 160f/255f, 1);
			}
			m_Date.color = mColor;
		}

		private void OnClick(GameObject obj)
		{
			if (OnClickIndex != null) {
				OnClickIndex(m_index);
			}
		}

		public long _id(){
			return m_Id;
		}


	}

	public class CQuizPage : MonoBehaviour, ScrolledPanelDataCenter
	{
		public delegate void Delegate(int index);
		public Delegate OnClickIndex;

		public SliderPanel m_List;
		public UIButton m_btnInfo;
		public UIPanel m_Info;
		public UIButton m_btnClose;
		private Font m_Font;
		private int iIndex = 8;
		private List<string> m_aryItem = new List<string>();
		public UISprite[] m_fake = new UISprite[4];
		private List<ItemData> mData = new List<ItemData>();
		private ItemData m_temp;
		private bool bNew = false;
		private bool bAllNew = false;
		private System.TimeSpan dt;

		private void Awake() {
			m_List.m_DataCenter = this;
			m_List.m_OnInitialized = OnInitialized;
			m_List.AddItem(false);
			m_aryItem.Clear();
			for(int i=0;i<iIndex;i++){
				name="QuizPage";
				m_aryItem.Add(name);
			}

			UIEventListener.Get(m_btnInfo.gameObject).onClick = OnInfo;
			UIEventListener.Get(m_btnClose.gameObject).onClick = OnInfo;
		}

		public void setFont(Font font){
			m_Font = font;
		}

		/// <summary>
		/// For data slot dataIndex, every CMainItem in the displayer is bound to mData[dataIndex],
		/// so dataIndex must be below mData.Count.
		/// </summary>
		public void repaintAsk(int dataIndex, GameObject displayer) {
			CMainItem[] mItem = displayer.GetComponentsInChildren<CMainItem>(true);
			if(mData!=null)
			{
				if(mData.Count>0){
					for (int i = 0; i < mItem.Length; ++i) {
						mItem[i].initMainItem(dataIndex, m_Font);
						m_temp = mData[dataIndex];
						if(m_temp!=null)
						{
							// Unless bAllNew is set, a row is new only when its type is 1 and it
							// started less than 48 hours ago; 30 hours gives the badge and 50 does
							// not. The clock is local time in test mode and the lobby server time
							// otherwise. When bAllNew is set, every row shows the badge.
							if(!bAllNew){
								if(Game76.bGameTest)
									dt = System.DateTime.Now - m_temp.m_StartTime;
								else
									dt = XMain.instance.lobby.ServerDateTime - m_temp.m_StartTime;
								if(m_temp.m_iType == 1 && dt.TotalHours<48)
									bNew = true;
								else
									bNew = false;
							}else{
								bNew = true;
							}
							mItem[i].setItem(m_temp.m_iID, m_temp.m_sQuestion, m_temp.m_sMessage, m_temp.m_iType, m_temp.m_deadline, m_temp.m_sRemainimgTime, bNew);
						}
					}
				}
			}

		}

		/// <summary>
		/// Subscribes every row to OnClick and sets an initial index from its child position before
		/// rebuilding the list.
		/// </summary>
		private void OnInitialized() {
			for(int i = 0;i < m_List.m_Container.transform.childCount; i++){              
				GameObject go = m_List.m_Container.transform.GetChild(i).gameObject;
				int iNumOfItem = m_List.m_Container.transform.GetChild (i).childCount;
				CMainItem[] BarItem = go.GetComponentsInChildren<CMainItem>();

				for (int j = 0; j < iNumOfItem; ++j) {
					if (BarItem[j] != null) {
						BarItem[j].OnClickIndex += new CMainItem.Delegate(OnClick);
					}
					if(i<iIndex)
						BarItem[j].initMainItem(i, m_Font);
				}
			}
			updateAllUnit();
		}

		public void updateAllUnit(){
			m_List.ClearItem();
			for (int i = 0; i < m_aryItem.Count; i++) {
				m_List.AddItem(false);
			}
			m_List.ResizeContainer();
			m_List.m_SliderBar.value = 0f;
		}

		private void OnClick(int index)
		{
			if (OnClickIndex != null) {
				OnClickIndex(index);
			}
		}

		/// <summary>
		/// Toggles the info panel and plays a different effect sound for closing and opening.
		/// </summary>
		private void OnInfo(GameObject obj)
		{
			if(m_Info.gameObject.activeSelf){
				SoundManager.GetInstance.PlayFxSound(3);
				m_Info.gameObject.SetActive(false);
			}else{
				SoundManager.GetInstance.PlayFxSound(2);
				m_Info.gameObject.SetActive(true);
			}
		}

		/// <summary>
		/// Hides the info panel whenever the page is enabled again.
		/// </summary>
		private void OnEnable(){
			if(m_Info.gameObject.activeSelf){
				m_Info.gameObject.SetActive(false);
			}
		}

		private void Open()
		{
			m_List.ClearItem();
			m_List.ResizeContainer();
			m_List.m_SliderBar.value = 0f;
			updateAllUnit();
		}

		/// <summary>
		/// The row count follows data.Count. With bUpdate set, the current list is kept and Open
		/// does not rebuild it.
		/// </summary>
		public void setMainData(List<ItemData> data, bool bUpdate = false){
			iIndex = data.Count; 
			mData = data;
			m_aryItem.Clear();
			for(int i=0;i<iIndex;i++){
				name="QuizPage";
				m_aryItem.Add(name);
			}
			// bAllNew becomes true after each quiz that is at least 48 hours old and becomes false
			// at the first newer quiz, where the loop stops. It therefore ends true only when
			// every quiz is old, and an empty list leaves the previous value.
			for(int i=0;i<data.Count;i++){
				if(Game76.bGameTest)
					dt = System.DateTime.Now - mData[i].m_StartTime;
				else
					dt = XMain.instance.lobby.ServerDateTime - mData[i].m_StartTime;
				if(dt.TotalHours<48){
					bAllNew = false;
					break;
				}
				bAllNew = true;
			}

			setFakePic(data.Count);
			if(!bUpdate)
				Open();
		}

		/// <summary>
		/// Shows one placeholder per missing quiz up to four, so 1 quiz shows 3 placeholders and 4
		/// or more show none.
		/// </summary>
		private void setFakePic(int count){
			for(int i=0;i<m_fake.Length;i++){
				m_fake[i].gameObject.SetActive(false);
			}
			int placeholderCount = 4 - count;
			if(placeholderCount>=0){
				for(int i=0;i<placeholderCount;i++){
					m_fake[i].gameObject.SetActive(true);
				}
			}
		}

		/// <summary>
		/// Changes only the date text and colour, so it can run without rebuilding the list.
		/// </summary>
		public void updateTime(List<ItemData> data){
			for(int i = 0, imax = m_List.m_Container.transform.childCount; i < imax; ++i) {
				GameObject go = m_List.m_Container.transform.GetChild(i).gameObject;
				if (go != null) {
					CMainItem[] Item = go.GetComponentsInChildren<CMainItem>();
					// Every item inside the i-th container child is refreshed from data[i], and data
					// must have at least as many entries as the refreshed children.
					for(int j=0;j<Item.Length;j++){
						if(Item[j]!=null){
							Item[j].setTime(data[i].m_iType,data[i].m_sRemainimgTime);
						}
					}
				}
			}			
		}

		private void Clear()
		{
			m_List.ClearItem();
		}

	}
}

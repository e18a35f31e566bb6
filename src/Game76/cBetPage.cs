/*
 * Builds the betting page for one quiz. CBetPage feeds a SliderPanel with one row per answer, and
 * each CBetItem row shows the answer, its amount and whether it can still be bet on. A row click
 * reports its zero-based index to CBetPage, which opens a stake input box. Confirming a valid
 * whole-number stake raises m_FUNCLICK with the quiz id, answer id, odds and stake. setMainData
 * supplies the quiz and sets the row count, and rxbetOK replaces the odds and redraws.
 */
using ItemData = Game76.Game76.ItemData;
using UnityEngine;
using System.Collections.Generic;

namespace Game76 {
	public class CBetItem : MonoBehaviour 
	{
		public delegate void Delegate(int index);
		public Delegate OnClickIndex;

		public UIButton m_btnOK;
		public UILabel m_Ans;
		public UILabel m_TotalMoney;
		public UILabel m_LabelNo;
		public UIButton m_btnBar;
		public int iNo = 0;
		private UISprite m_mask;
		private UISprite m_Award;

		private void Awake()
		{
			UIEventListener.Get(m_btnOK.gameObject).onClick = OnClick;
			UIEventListener.Get(m_btnBar.gameObject).onClick = OnClick;
			m_mask = transform.Find("BG/mask").GetComponent<UISprite>();
			m_mask.gameObject.SetActive(false);
			m_Award = transform.Find("BG/Ans").GetComponent<UISprite>();
			m_Award.gameObject.SetActive(false);
			m_Ans.text = string.Empty;
			m_TotalMoney.text = string.Empty;
			m_LabelNo.text = string.Empty;
		}

		/// <summary>
		/// iNo is one-based, so the handler receives iNo-1 as the index into the page's answer
		/// arrays; for example row (3) reports 2.
		/// </summary>
		private void OnClick(GameObject obj)
		{
			if (OnClickIndex != null) {
				OnClickIndex(iNo-1);
			}
		}

		public void initBetItem(int index){
			iNo = index;
			// Adds the UIEventListener click only when the button's own onClick list is empty.
			if(m_btnOK.onClick.Count==0){
				UIEventListener.Get(m_btnOK.gameObject).onClick = OnClick;
			}
		}


		public void setBetItem(int no, string ans, int money, int type, int award){

			iNo = no;
			m_LabelNo.text = "("+iNo+")";
			m_Ans.text = ans;
			// The money value is shown divided by 100, so 250 displays as 2.5.
			m_TotalMoney.text = (money/100f).ToString();

			// Type 1 is the open state, with both buttons enabled and the amount visible. Any
			// other type disables the row and hides the amount. Type 3 with this row's number
			// equal to a nonzero award then shows the award sprite, and every other case covers
			// the row with the mask.
			if(type ==1){
				m_btnOK.isEnabled=true;
				m_btnBar.isEnabled=true;
				m_mask.gameObject.SetActive(false);
				m_Award.gameObject.SetActive(false);
				m_btnOK.isEnabled =true;
				m_TotalMoney.gameObject.SetActive(true);
			}
			else{			
				m_TotalMoney.gameObject.SetActive(false);
				m_btnOK.isEnabled=false;
				m_btnBar.isEnabled=false;
				m_btnOK.isEnabled =false;
				if(type == 3 && iNo==award && award!=0){
					m_Award.gameObject.SetActive(true);
					m_mask.gameObject.SetActive(false);
				}
				else{					
					m_mask.gameObject.SetActive(true);
					m_Award.gameObject.SetActive(false);
				}
			}

		}
	}

	public class CBetPage : MonoBehaviour, ScrolledPanelDataCenter
	{
		public delegate void FUNDEF_State(long id, int no, int iAdd, int money);
		public event FUNDEF_State m_FUNCLICK;

		public SliderPanel m_List;
		public UILabel m_title;
		public GameObject MsgBoxPrefab;
		public GameObject BetMsgBoxPrefab;
		public GameObject BetMsgBoxErrorPrefab;
		private ItemData m_temp;
		private int iClickIndex = 0;
		/// <summary>
		/// Row count for the list; it starts at 8 and is replaced by the answer count in
		/// setMainData.
		/// </summary>
		private int iIndex = 8;
		/// <summary>
		/// Only the length of this list matters, because updateAllUnit adds one panel item per
		/// entry.
		/// </summary>
		private List<string> m_aryItem = new List<string>();
		private ItemData mData = new ItemData();

		private void Awake() {
			m_List.m_DataCenter = this;
			m_List.m_OnInitialized = OnInitialized;
			m_List.AddItem(false);
			m_aryItem.Clear();
			for(int i=0;i<iIndex;i++){
				// name is the GameObject's name, so the loop renames this object and adds the same
				// string each pass.
				name="BetPage";
				m_aryItem.Add(name);
			}
			setTitle("2018年 NBA季後賽總冠軍是？");
		}

		/// <summary>
		/// Called by the slider panel to draw data slot dataIndex. Every CBetItem in the displayer
		/// gets that slot's answer, and nothing is drawn while mData lacks answers or odds.
		/// </summary>
		public void repaintAsk(int dataIndex, GameObject displayer) {
			CBetItem[] item = displayer.GetComponentsInChildren<CBetItem>(true);
			for (int i = 0; i < item.Length; ++i) {
				m_temp = mData;
				if(m_temp!=null)
				{
					if(m_temp.m_aryAns!=null && m_temp.m_aryOdds!=null)
						item[i].setBetItem(m_temp.m_aryAnsId[dataIndex], m_temp.m_aryAns[dataIndex], m_temp.m_aryOdds[dataIndex],m_temp.m_iType, m_temp.m_iAward);
				}
			}
		}

		/// <summary>
		/// Runs after the panel builds its children. It subscribes every row to OnClick, numbers
		/// the rows one-based by position within each of the first iIndex children, and then
		/// rebuilds the list.
		/// </summary>
		private void OnInitialized() {
			for(int i = 0;i < m_List.m_Container.transform.childCount; i++){              
				GameObject go = m_List.m_Container.transform.GetChild(i).gameObject;
				int iNumOfItem = m_List.m_Container.transform.GetChild (i).childCount;
				CBetItem[] BarItem = go.GetComponentsInChildren<CBetItem>();

				for (int j = 0; j < iNumOfItem; ++j) {
					if (BarItem[j] != null) {
						BarItem[j].OnClickIndex += new CBetItem.Delegate(OnClick);
					}
					if(i<iIndex)
						BarItem[j].initBetItem(j+1);
				}
			}
			updateAllUnit();
		}

		private void updateAllUnit(){
			m_List.ClearItem();
			for (int i = 0; i < m_aryItem.Count; i++) {
				m_List.AddItem(false);
			}
			m_List.ResizeContainer();
			m_List.m_SliderBar.value = 0f;
		}

		/// <summary>
		/// Stores the clicked index because the OK callback receives only the typed text and must
		/// look up the same answer's id and odds.
		/// </summary>
		private void OnClick(int index)
		{
			SoundManager.GetInstance.PlayFxSound(2);
			iClickIndex = index;	
			UIQuizMsgBox.Show(mData.m_aryAns[index], mData.m_aryOdds[index], mData.m_lBetLimit,mData.m_aryAnsId[index],mData.m_iID, mData.m_deadline, this.gameObject, MsgBoxPrefab, new UIQuizMsgBox.OnClickEvent(OnClickOk_InputMsgBox),
				new UIQuizMsgBox.OnClickEvent(OnClickCanel_InputMsgBox), UIInput.Validation.Integer, 10);
			if(UIQuizMsgBox.m_Current!=null)
				UIQuizMsgBox.m_Current.setTip();
		}

		private void OnClickOk_InputMsgBox(GameObject go, string InputValue)
		{
			if (string.IsNullOrEmpty(InputValue) == true) {
				UIMsgBox.Show("未輸入金額", null,null, MsgBoxType.MsgBoxType_Ok, 0f);
				return;
			} else {
				// int.Parse throws if the text is not a valid int, for example a value beyond the
				// int range.
				int stake = int.Parse(InputValue);
				// Outside test mode the stake must be between 1 and the player's money; with 500
				// money, a stake of 600 or 0 shows a system message and stops. In test mode only
				// the lower bound applies.
				if(!Game76.bGameTest){				
					if(stake>Lobby.BasicInfo.Money || stake<1){
						UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(32), null, null, MsgBoxType.MsgBoxType_Ok, 0f); 
						return;
					}
				}
				else{
					if(stake<1){
						UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(32), null, null, MsgBoxType.MsgBoxType_Ok, 0f); 
						return;
					}
				}
					// Raised only after validation passes; the page itself only reports the chosen
					// bet.
					if(m_FUNCLICK != null)
					{
						m_FUNCLICK(mData.m_iID, mData.m_aryAnsId[iClickIndex], mData.m_aryOdds[iClickIndex],stake);
					}			
			}
		}

		/// <summary>
		/// Replaces the odds array with the given values and redraws all rows so the new odds show.
		/// </summary>
		public void rxbetOK(int[] adds){
			mData.m_aryOdds = adds;
			updateAllUnit();
		}

		private void OnClickCanel_InputMsgBox(GameObject go, string InputValue)
		{
			
		}

		private void OnEnable(){
			m_List.ResizeContainer();
			m_List.m_SliderBar.value = 0f;
		}

		/// <summary>
		/// The row count follows the answer count, so m_aryAns must be non-null; the list is
		/// rebuilt at once.
		/// </summary>
		public void setMainData(ItemData data){
			mData = data;
			iIndex = mData.m_aryAns.Length; 
			m_aryItem.Clear();
			for(int i=0;i<iIndex;i++){
				name="BetPage";
				m_aryItem.Add(name);
			}
			m_title.text = mData.m_sQuestion;
			updateAllUnit();
		}

		/// <summary>
		/// Forwarded only while an input box is open.
		/// </summary>
		public void setTimeOut(long id){
			if(UIQuizMsgBox.m_Current!=null)
				UIQuizMsgBox.m_Current.setTimeOut(id);
		}

		public void setAddLimit(ItemData data){
			if(UIQuizMsgBox.m_Current!=null)
				UIQuizMsgBox.m_Current.setAddLimit(data);
		}

		public void setTitle(string str){
			m_title.text = str;
		}

		private void Clear()
		{
			m_List.ClearItem();
		}

	}
}

/*
 * Shows one trade record in a detail page and lets the player confirm, abort or dismiss it.
 * SetPageData fills labels indexed by AllDataLabelName and keeps the record number. SetStatusText
 * then uses both sides' statuses to pick the status message and the button layout, and stores the
 * result in m_BtnType. The buttons read m_BtnType: an open trade sends a confirm or abort command
 * after a message box, and a finished one is removed through m_Root and dismissed.
 */
using UnityEngine;
using System;
using Utility;
using Lobby;

namespace Game02 {
	public class TradeRecPage : MonoBehaviour {
		
		/// <summary>
		/// Each value is an index into m_AllDataLb, so the inspector array order must follow this
		/// enum.
		/// </summary>
		private enum AllDataLabelName {
			RecNo,
			TradePlayerName,
			TradeTime,
			TradePlayerStatus,
			TradePlayerMoney,
			PlayerMoney,
			TradePlayerItem,
			PlayerItem,
			TradeStatus
		}
		
		[HideInInspector]
		public TransactionRoomPage m_Root = null;
		public UILabel[] m_AllDataLb;
		public UILabel[] m_AllCaptionLb;
		
		/// <summary>
		/// 0 means the trade is still open; 1 means both sides finished with Done; 2 means both
		/// sides aborted.
		/// </summary>
		int m_BtnType = 0;
		/// <summary>
		/// The record number shown on the page, sent as 8 bytes with every command.
		/// </summary>
		Int64 m_RecNo = 0;
		
		public void SetMultiLanguageUIText()
		{
			// Message IDs are matched to caption labels by position. With 13 entries here,
			// m_AllCaptionLb must have no more than 13 labels.
			int[] SystemMsgID = new int[]{102094,
			102095,
			102096,
			102097,
			102098,
			102099,
			102100,
			102101,
			102101,
			102102,
			102102,
			102074, 
			102073
			};
			
			for(int LoopIndex = 0;LoopIndex < m_AllCaptionLb.Length;++LoopIndex)
			{
				// Caption 12 is left untouched here.
				if(LoopIndex != 12)
				{
					m_AllCaptionLb[LoopIndex].text = RentetiaUtility.GetSystemMsg(SystemMsgID[LoopIndex]);
				}
			}
		}
		
		public void SetPageData(TradeRecordData RecData)
		{
			int nMsgID = 0;
			m_RecNo = RecData.m_RecNo;
			m_AllDataLb[(int)AllDataLabelName.RecNo].text = RecData.m_RecNo.ToString();
			m_AllDataLb[(int)AllDataLabelName.TradePlayerName].text = RecData.m_TradePlayerName;
			m_AllDataLb[(int)AllDataLabelName.TradeTime].text = RecData.m_TradeTime.ToString("yyyy/MM/dd HH:mm:ss");
			// The raw status number is written first. It stays only when the status is not Doing,
			// Done or Abort.
			m_AllDataLb[(int)AllDataLabelName.TradePlayerStatus].text = RecData.m_TradePlayerStatus.ToString();
			m_AllDataLb[(int)AllDataLabelName.TradePlayerMoney].text = RecData.m_TradePlayerMoney.ToString();
			m_AllDataLb[(int)AllDataLabelName.PlayerMoney].text = RecData.m_PlayerMoney.ToString();
			
            if (RecData.m_TradePlayerStatus == (byte)TransactionRoomPage.Status.Doing)
            {
                nMsgID = 102082;
            }
            else if (RecData.m_TradePlayerStatus == (byte)TransactionRoomPage.Status.Done)
            {
                nMsgID = 102083;
            }
            else if (RecData.m_TradePlayerStatus == (byte)TransactionRoomPage.Status.Abort)
            {
				nMsgID = 102084;
			}
			
			if(nMsgID != 0)
			{
				m_AllDataLb[(int)AllDataLabelName.TradePlayerStatus].text = RentetiaUtility.GetSystemMsg(nMsgID);
			}
			
			ItemInfo TradeItemInfo = ItemInfo.getItemInfo(RecData.m_TradePlayerItemID);
			// An item ID of 0, or one ItemInfo does not know, shows the fallback message instead
			// of "name×amount".
			if(TradeItemInfo != null && !RecData.m_TradePlayerItemID.Equals(0))
			{
				m_AllDataLb[(int)AllDataLabelName.TradePlayerItem].text = string.Format("{0}×{1}",TradeItemInfo.itemName, RecData.m_TradePlayerItemAmount.ToString());
			}
			else
			{
				m_AllDataLb[(int)AllDataLabelName.TradePlayerItem].text = RentetiaUtility.GetSystemMsg(102110);
			}
			
			ItemInfo SelfItemInfo = ItemInfo.getItemInfo(RecData.m_PlayerItemID);
			if(SelfItemInfo != null && !RecData.m_PlayerItemID.Equals(0))
			{
				m_AllDataLb[(int)AllDataLabelName.PlayerItem].text = string.Format("{0}×{1}",SelfItemInfo.itemName, RecData.m_PlayerItemAmount.ToString());
			}
			else
			{
				m_AllDataLb[(int)AllDataLabelName.PlayerItem].text = RentetiaUtility.GetSystemMsg(102110);
			}
			
			SetStatusText(RecData.m_PlayerStatus,RecData.m_TradePlayerStatus);
		}
		
		void SetStatusText(byte SelfStatus, byte TradePlayerStatus)
		{
			int msgID = 0;
			m_BtnType = 0;
			
			// When both sides reach the same final status, the trade is closed, and m_BtnType
			// records which way it ended.
			if(SelfStatus == TradePlayerStatus && SelfStatus != (byte)TransactionRoomPage.Status.Doing)
			{
                if (SelfStatus == (byte)TransactionRoomPage.Status.Done)
                {
                    m_BtnType = 1;
                    msgID = 102085;
                }
                else if (SelfStatus == (byte)TransactionRoomPage.Status.Abort)
				{
					m_BtnType = 2;
					msgID = 102086;
				}
			}
			else
			{
				// Mixed statuses pick a message from the pair. For example, self Done with the
				// other side Doing leaves m_BtnType at 0, so both buttons stay available.
				switch (SelfStatus)
				{
                    case (byte)TransactionRoomPage.Status.Doing:
                        if (TradePlayerStatus == (byte)TransactionRoomPage.Status.Doing)
						{
							msgID = 102087;	
						}
                        else if (TradePlayerStatus == (byte)TransactionRoomPage.Status.Done)
						{
							msgID = 102088;	
						}
                        else if (TradePlayerStatus == (byte)TransactionRoomPage.Status.Abort)
						{
							msgID = 102089;	
						}
						break;
                    case (byte)TransactionRoomPage.Status.Done:
                        if (TradePlayerStatus == (byte)TransactionRoomPage.Status.Doing)
						{	
							msgID = 102090;
						}
                        else if (TradePlayerStatus == (byte)TransactionRoomPage.Status.Abort)
						{	
							msgID = 102091;
						}
						break;
                    case (byte)TransactionRoomPage.Status.Abort:
                        if (TradePlayerStatus == (byte)TransactionRoomPage.Status.Doing)
						{	
							msgID = 102092;
						}
                        else if (TradePlayerStatus == (byte)TransactionRoomPage.Status.Done)
						{	
							msgID = 102093;
						}
						break;
				}
			}
			
			UILabel ComfirmText = this.transform.Find ("ComfirmBtn/Caption").GetComponent<UILabel>();
			// An open trade shows the confirm caption with the button at x = -200 beside the abort
			// button. A closed trade centres the button at x = 0 and hides abort.
			ComfirmText.text = RentetiaUtility.GetSystemMsg((m_BtnType == 0 ? 102073 : 102105));
			ComfirmText.transform.parent.transform.localPosition = new Vector3((m_BtnType == 0 ? -200f : 0f),-238);
			
			this.transform.Find ("AbortBtn").GetComponent<UIButton>().gameObject.SetActive(m_BtnType == 0);
			
			// If no message matched, the status label keeps its previous text.
			if(msgID != 0)
			{
				// The message text has literal "\n" sequences, which are turned into real line
				// breaks.
				m_AllDataLb[(int)AllDataLabelName.TradeStatus].text = RentetiaUtility.GetSystemMsg(msgID).Replace("\\n","\n");
			}
		}
		
		public void OnHidePage()
		{
			gameObject.SetActive(false);
		}
		
		void SureClick(GameObject Sender)
		{
			// Command bytes 2,127 are followed by the record number.
			XMain.instance.send(A.NetUtil.add_cmd(new byte[][]{new byte[]{2,127},BitConverter.GetBytes(m_RecNo)}));
		}
		
		public void OnSureBtnClick()
		{
			if(m_BtnType == 0)
			{
				UIMsgBox.Show(RentetiaUtility.GetSystemMsg(102103).Replace("\\n","\n"),SureClick);
			}
			else if(m_Root.RemoveRec(m_RecNo))
			{
				XMain.instance.send(A.NetUtil.add_cmd(new byte[][]{new byte[]{2,129},System.BitConverter.GetBytes(m_RecNo)}));
				m_RecNo = 0;
				OnHidePage();
			}
		}
		
		void AbortClick(GameObject Sender)
		{
			// Command bytes 2,128 are followed by the record number, and are sent only after the
			// message box is confirmed.
			XMain.instance.send(A.NetUtil.add_cmd(new byte[][]{new byte[]{2,128},BitConverter.GetBytes(m_RecNo)}));
		}
		
		public void OnAbortBtnClick()
		{
			UIMsgBox.Show(RentetiaUtility.GetSystemMsg(102104).Replace("\\n","\n"),AbortClick);
		}
		
	}
}

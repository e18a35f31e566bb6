/*
 * Keeps the latest monthly-payment deadline string and the single monthly page it has opened. It
 * also handles the server's result packet. On success, it pushes the new deadline to the page
 * (which then shows a message and closes), updates money and refreshes the player's points.
 */
using System;
using UnityEngine;

namespace Game02
{
	public class MonthlyPaymentMgr : MonoBehaviour
	{
		private string m_Deadline;
		public Game02 m_Root;
		public GameObject m_MonthlyPaymentPrefab;
		private MonthlyPaymentPage m_MonthlyPaymentPage;
		/// <summary>
		/// The deadline is always stored, so a page opened later starts with it; it is forwarded
		/// straight away only if a page is open.
		/// </summary>
		public void UpdateDeadline(string Date, bool bShowMessage)
		{
			m_Deadline = Date;
			if (m_MonthlyPaymentPage != null)
			{
				m_MonthlyPaymentPage.UpdateDeadlineData(m_Deadline, bShowMessage);
			}
		}

		public void OnOpenMonthlyPaymentPageClick()
		{
			// Nothing opens while TeachMgr.isTeaching(1) reports true.
			if ( Utility.TeachMgr.isTeaching( 1 ) )
				return;

			// Only one page is opened at a time. After Destroy, Unity's null comparison makes the
			// field compare null again, so a new page can be opened.
			if (m_MonthlyPaymentPage == null)
			{
				m_MonthlyPaymentPage = m_Root.OpenPage<MonthlyPaymentPage> (m_MonthlyPaymentPrefab, m_Root.transform);
				m_MonthlyPaymentPage.m_Root = m_Root;
				UpdateDeadline(m_Deadline, false);
			}
		}

		public bool RcvMonthlyResult(ref byte[] Data)
		{
			// Byte 2 is a status, and any value other than 1 shows a message and stops. Otherwise
			// the bytes from index 3 are read as UTF-16 text and split on commas into deadline,
			// money and points. With fewer than three fields nothing is updated, and a non-numeric
			// money or points field makes Convert.ToInt32 throw.
			if (1 != Data[2])
			{
				// 顯示訊息
				UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(102017), null, null, MsgBoxType.MsgBoxType_Ok, 0f);

				return true;
			}

			string[] strInfo = Public.TextTool.safeGetUTF16String(Data, 3, Data.Length - 3).Split(',');

			if ( strInfo.Length >= 3 )
			{
				UpdateDeadline( strInfo[0], true );
				Lobby.BasicInfo.Money = Convert.ToInt32(strInfo[1]);
	            m_Root.m_ExchangePointMgr.UpdatePlayerPoint(Convert.ToInt32(strInfo[2]), false);
			}
           
			return true;
		}
	}	
}

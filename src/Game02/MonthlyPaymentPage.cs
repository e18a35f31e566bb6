/*
 * Shows the monthly-payment deadline and asks the player to confirm the payment, sending a fixed
 * request to the server when they do.
 */
using UnityEngine;

namespace Game02
{
	public class MonthlyPaymentPage : MonoBehaviour
	{
		public Game02 m_Root;
		public UILabel m_DeadiineLb;

		static int MonthlyPaymentPoint = 0;
		/// <summary>
		/// When bShowmessage is set, the page shows a message and destroys itself, so the manager
		/// opens a fresh page next time.
		/// </summary>
		public void UpdateDeadlineData(string Date, bool bShowmessage)
		{
			m_DeadiineLb.text = Date;
			if (bShowmessage)
			{
				// 顯示訊息
				UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(102018), null, null, MsgBoxType.MsgBoxType_Ok, 0f);

                Destroy(gameObject);
			}
        }

		void OnMonthlyOKClick(GameObject Sender)
		{
            bool bResult = XMain.instance.send(new byte[] { 0x02, 0x2B });
        }

		public void OnMonthlymentPaymentClick()
		{
            int iPlayerPoint = (int)m_Root.m_ExchangePointMgr.GetPlayerPoint();
			// Below 500 points, the player gets a message and the page closes. Otherwise an
			// OK/Cancel box appears, and OK calls OnMonthlyOKClick.
			if ( iPlayerPoint < 500 )
			{
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(102113), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                Destroy(gameObject);
				return;
			}

            UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(102020) + "\n" + Utility.RentetiaUtility.GetSystemMsg(102022),
                new UIMsgBox.OnClickEvent(OnMonthlyOKClick), null,
                MsgBoxType.MsgBoxType_OkCancel, 0f);
        }
	}	
}

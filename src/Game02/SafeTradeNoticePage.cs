/*
 * Fills a notice panel's title, body and button caption with system-message text on start.
 * Pressing its confirm button hides the panel and asks the linked TransactionRoomPage to check the
 * transaction conditions.
 */
using UnityEngine;
using System;
using Public;
using Utility;

namespace Game02
{
	public class SafeTradeNoticePage : MonoBehaviour
	{
		[HideInInspector]
		public TransactionRoomPage m_TransRoomPage;



		void Start()
		{
			string tmpString = "";
			UILabel upString;
			// Literal backslash-n sequences in the stored message become real line breaks.
			tmpString = RentetiaUtility.GetSystemMsg(102049).Replace("\\n", "\n");
			upString = transform.Find("Content").GetComponent<UILabel>();
			upString.text = tmpString;
			upString = transform.Find("TtileBG/Title").GetComponent<UILabel>();
			upString.text = RentetiaUtility.GetSystemMsg(102050);

			var tmpObj = transform.Find("SureBtn");
			UIEventListener.Get(tmpObj.gameObject).onClick = OnSureBtnClick;
			upString = tmpObj.Find("Caption").GetComponent<UILabel>();
			upString.text = RentetiaUtility.GetSystemMsg(167);
		}
		
		void OnSureBtnClick(GameObject Sender)
		{
			// m_TransRoomPage is hidden from the inspector, so the opener must assign it in code
			// before this click.
			NGUITools.SetActive(this.gameObject, false);
			m_TransRoomPage.CheckTransactionCondition();
		}
	}
}

/*
 * Opens the serial number page once, through Game01.OpenPage, and turns the server's reply code in
 * Data[2] into a system message box. Codes 0 to 5 map to messages 21041 to 21046 in order. Other
 * codes show nothing, and the handler returns true in every case.
 */
using UnityEngine;

namespace Game01
{
	public class SerialNoMgr : MonoBehaviour {
		
		public Game01 root;
		public GameObject SerialNoPagePrefab;

		public SerialNoPage m_SerialNoPage ;

		public void OnClickSerialNoBtn()
		{
			// A page that is still open is reused rather than created again.
			if (m_SerialNoPage == null)
			{
				m_SerialNoPage = (SerialNoPage)(root.OpenPage(SerialNoPagePrefab,"SerialNoPage",root.transform));
			}
		}

		public bool RcvSerialNoData(ref byte[] Data)
		{
			switch(Data[2])
			{
			case 0:
				UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(21041),
							  null, null, MsgBoxType.MsgBoxType_Ok);
				break;
			case 1:
				UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(21042),
							  null, null, MsgBoxType.MsgBoxType_Ok);
				break;
			case 2:
				UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(21043),
							  null, null, MsgBoxType.MsgBoxType_Ok);
			break;
			case 3:
				UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(21044),
							  null, null, MsgBoxType.MsgBoxType_Ok);
				break;
			case 4:
				UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(21045),
							  null, null, MsgBoxType.MsgBoxType_Ok);
				break;
			case 5:
				UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(21046),
							  null, null, MsgBoxType.MsgBoxType_Ok);
				break;
			}
			return true;
		}
	}
}

/*
 * Sends password change and password set requests to the server. Both handlers require the new
 * password typed twice and matching, plus an SMS code, then send the same header with
 * tab-separated UTF-16 fields: SMS code, old password, new password. onClickCancel asks for
 * confirmation before returning to character selection.
 */
namespace Login
{
    using System;
    using System.Text;
    using UnityEngine;
    using Utility;

    public class solroTixPassword : MonoBehaviour
    {
        // Modify 
        public UIInput modifyOld;

        /// <summary>新密碼</summary>
        public UIInput modifyNew;

        /// <summary>密碼</summary>
        public UIInput modifyAgain;

        /// <summary>短信驗證碼</summary>
        public UIInput modifySMS;


        // Set
        public UIInput setNew;
        public UIInput setAgain;
        public UIInput setSMS;


        public void onClickModify()
        {
           // Read before any checks: when the label under the old-password field carries system
           // code 21214, the old password is also sent as a fourth field.
           bool has21214 = modifyOld.transform.GetChild(1).GetComponent<Public.SystemLabel>().systemCode.Equals(21214);
            if (string.IsNullOrEmpty(modifyNew.value) || string.IsNullOrEmpty(modifyAgain.value))     //新舊密碼一致性檢查改至server
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21009));

                return;
            }

            if (string.IsNullOrEmpty(modifySMS.value))
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21006));
                return;
            }

            if (!modifyNew.value.Equals(modifyAgain.value))
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21007));
                return;
            }

            byte[] send = new byte[] { 0, 240, 41 };
            // Example: SMS '123', old 'a', new 'b' gives '123\ta\tb', or '123\ta\tb\ta' with that
            // label.
            string sData = modifySMS.value + "\t" + modifyOld.value + "\t" + modifyNew.value;
                    if (has21214) { sData = sData + "\t" + modifyOld.value; }

            byte[] data = Encoding.Unicode.GetBytes(sData);
            XMain.instance.send(ByteHelper.converter.Concat(new[] { send, data }));
            XMain.instance.ShowLoading(null, 30);
        }

        public void onClickSet()
        {
            if (string.IsNullOrEmpty(setNew.value) || string.IsNullOrEmpty(setAgain.value))     //新舊密碼一致性檢查改至server
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21009));

                return;
            }

            if (string.IsNullOrEmpty(setSMS.value))
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21006));
                return;
            }

            if (!setNew.value.Equals(setAgain.value))
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21007));
                return;
            }

            byte[] send = new byte[] { 0, 240, 41 };
            // Same layout with an empty old-password field, e.g. '123\t\tb'.
            byte[] data = Encoding.Unicode.GetBytes(setSMS.value + "\t" + "" + "\t" + setNew.value);

            XMain.instance.send(ByteHelper.converter.Concat(new[] { send, data }));
            XMain.instance.ShowLoading(null, 30);

        }

        public void onClickCancel()
        {
            // OK runs onClickCancel_OK; no handler is passed for the other button.
            UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21030), onClickCancel_OK, null, MsgBoxType.MsgBoxType_OkCancel);
        }

		public void onClickCancel_OK(GameObject button)
		{
            if (XMain.instance.login != null)
            {
                XMain.instance.login.ShowSolrotixSelectCharacterPanel();
            }
		}
	}
}

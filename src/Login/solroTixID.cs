/*
 * Sends a player ID to the server after checking its format, and opens rules pages in the browser.
 */
namespace Login
{
    using System.Text;
    using UnityEngine;
    using Utility;

    public class solroTixID : MonoBehaviour
    {
        public UIInput inputID;
        public UIButton btnOK;

        public void onClickOK()
        {
            if (!checkBtnOK())
            {
                //格式不符合
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(12068));
                return;
            }

            // Header followed by the ID in UTF-16 with no length prefix; a 30-second spinner
            // follows.
            byte[] send = new byte[] { 0, 251 };
            byte[] data = Encoding.Unicode.GetBytes(inputID.value);

            XMain.instance.send(ByteHelper.converter.Concat(new[] { send, data }));
            XMain.instance.ShowLoading(null, 30);
        }

        public void onClickUserContract()     //公約
        {
			Application.OpenURL("https://www.gamesite.example/Rule_Mem.aspx");
        }

        public void onClickPersonalAgree()     //公約
        {
			Application.OpenURL("https://www.gamesite.example/Rule_Personal.aspx");
        }

        private bool checkBtnOK()
        {
            // Format rule: 1 to 24 ASCII letters or digits, e.g. 'abc123' passes, while an empty
            // value, 'a_b' or 25 characters fail.
            System.Text.RegularExpressions.Regex reg1 = new System.Text.RegularExpressions.Regex(@"^[A-Za-z0-9]{1,24}$");
            System.Text.RegularExpressions.MatchCollection mc1 = reg1.Matches(inputID.value);

            if (mc1.Count == 0)
            {
                return false;
            }

            return true;
        }
	}
}

/*
 * Checks a mobile number typed by the player, asks for confirmation, then sends that number and a
 * message to the server as one command, closing the panel once the send reports success. The
 * message is the typed text placed between the fixed contentPre and contentPost label texts.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using System.Text;


namespace Lobby
{
    public class PanelSMS2Friend : MonoBehaviour
    {
        public UIInput inputMobile;
        public UIInput inputConent;
        public UILabel contentPre;
        public UILabel contentPost;
        public GameObject btnClose;

        private string mPhoneNumber;
        
        public void Close()
        {
            // Calls whatever click handler is registered on btnClose, so closing takes the same
            // path as pressing that button.
            UIEventListener.Get(btnClose).onClick(btnClose);
        }

        public void onClickSend()
        {
            mPhoneNumber = inputMobile.value.Trim();
            // After trimming, the number must be 0 followed by exactly nine digits; anything else
            // gets system message 21249 instead of the confirmation box.
            if (Regex.IsMatch(mPhoneNumber, "^0[0-9]{9}$"))
            {
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(21247), OnClickAccept, null, MsgBoxType.MsgBoxType_OkCancel);
            }
            else
            {
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(21249));
            }
        }

        void OnClickAccept(GameObject go)
        {
            // Replaces the leading 0 with "+886", so "0" plus nine digits becomes "+886" plus the
            // same nine digits.
            string strMobile = "+886" + mPhoneNumber.Substring(1);
            byte[] bytestrMobile = Encoding.Unicode.GetBytes(strMobile);
            byte[] bytestrMobileCount = A.NetUtil.ToShortBytes(bytestrMobile.Length);

            string msg = inputConent.value.Trim();
            msg = contentPre.text + " " + msg + " " + contentPost.text;
            byte[] msgBytes = Encoding.Unicode.GetBytes(msg);
            byte[] msgHead = A.NetUtil.ToShortBytes(msgBytes.Length);
            // Command layout: a fixed 3-byte header, then a 2-byte length and the UTF-16 bytes of
            // the number, then a 2-byte length and the UTF-16 bytes of the message.
            byte[] cmd = A.NetUtil.Concat(new byte[][] { new byte[] { 0, 245, 11 }, bytestrMobileCount, bytestrMobile, msgHead, msgBytes });

            if (XMain.instance.send(cmd))
            {
                // The invite-finish event is sent only when m_UseStorePoint is false; the panel
                // closes after a successful send either way.
                if (!Utility.RentetiaUtility.m_UseStorePoint)
                {
                    RentetiaAppsFlyerConter.Instance.sendInviteFinish("SMS2Friend");
                }

                this.Close();
            }
        }

        void OnClickCancel(GameObject go)
        {
            mPhoneNumber = string.Empty;
        }

        void OnDestroy()
        {
            UIMsgBox.ClearEvent(OnClickAccept);
        }
    }
}

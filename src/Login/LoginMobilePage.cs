/*
 * Collects a country code and a mobile number and sends them to the server as one binary message.
 * Start fills the country field from a comma-separated system message, picks the first entry, and
 * clears any country and mobile values left in PlayerPrefs and SmsManager. onClickSend checks the
 * typed number and hands over to onClickSure, which parses both values and sends them. Only a
 * successful send stores the values in SmsManager and shows a 60-second spinner. The ignore button
 * either logs in again or closes this page and opens the create page.
 */
namespace Login
{
    using Lobby;
    using System;
    using UnityEngine;
    using Utility;

    /// <summary>
    /// 手機輸入 page
    /// </summary>
    public class LoginMobilePage : MonoBehaviour
    {
        /// <summary> 傳送語系時 需送國碼加手機號碼 </summary>
        public TextInputPopList popContry;

        public GameObject btnIgnore;
        public UIInput inputMobile;
        public GameObject descNoRole;
        public GameObject descHasRole;

        public bool hasRole;     //由 LoginSolrotixProcess 注入
        
        private void Start()
        {
            initContryList();

            UIEventListener.Get(btnIgnore).onClick = onClickIgnore;

            // Clears the stored country and number each time the page starts, so no value from an
            // earlier attempt is reused.
            PlayerPrefs.DeleteKey("MobileVerifyContry");
            PlayerPrefs.DeleteKey("MobileVerifyMobileNo");
            SmsManager.country = string.Empty;
            SmsManager.mobile = string.Empty;
            PlayerPrefs.Save();   // this line cannot remove!! to sure have not cache!
        }

        private void initContryList()
        {
            if (popContry == null)
            {
                return;
            }

            var msg = RentetiaUtility.GetSystemMsg(21223);
            if (string.IsNullOrEmpty(msg))
            {
                return;
            }

            // Each comma-separated entry becomes one list item; onClickSure later needs an entry
            // with exactly one '(' followed by the numeric code, e.g. 'Name(+81)'.
            var contryList = msg.Split(',');
            if (contryList.Length <= 0)
            {
                return;
            }

            //填入國碼選單
            for (int i = 0; i < contryList.Length; ++i)
            {
                var go = popContry.addItem(contryList[i]);
            }

            // select item
            string selectItem = string.Empty;
            // selectItem starts empty and Split never yields null entries, so the first entry is
            // the one chosen here.
            if (string.IsNullOrEmpty(selectItem) && contryList.Length > 0 && null != contryList[0])
            {
                selectItem = contryList[0];
            }
            if (!string.IsNullOrEmpty(selectItem))
            {
                // Turning the collider off stops the field from reacting to taps, which leaves the
                // first entry as its value.
                var collider = popContry.GetComponent<BoxCollider>();
                if (collider != null)
                {
                    collider.enabled = false;
                }

                var input = popContry.GetComponent<UIInput>();
                if (input != null)
                {
                    input.defaultText = selectItem;
                    input.value = selectItem;
                }
            }
        }

        public void onClickSend()
        {
            // Trimmed input must be non-empty and parse as a long; otherwise a message is shown
            // and nothing is sent.
            string mobileVerify = inputMobile.value.Trim();
            if (string.IsNullOrEmpty(mobileVerify))
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21226));
                return;
            }
			
            long mobile;
            if (!long.TryParse(mobileVerify, out mobile))
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21249));
            }
            else
            {
                // onClickSure ignores its argument and repeats the empty checks itself.
                onClickSure(null);
            }
        }

        /// <summary>client to server</summary>
        private void onClickSure(GameObject go)
        {
            // Returns before any member of XMain.instance is touched once the main object is being
            // destroyed.
            if (XMain.isDestroy)
            {
                return;
            }

            UIInput contryInput = popContry.GetComponent<UIInput>();
            if (contryInput == null)
            {
                return;
            }
            if (string.IsNullOrEmpty(contryInput.value))
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21225));
                return;
            }
            if (string.IsNullOrEmpty(inputMobile.value))
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21226));
                return;
            }

            // Worked example: 'Name(+81)' splits into 'Name' and '+81)'; removing ')' and '+'
            // leaves '81', which parses to 81. No '(' or several of them gives a length other than
            // 2 and shows the country message.
            string[] contrySplit = contryInput.value.Split('(');
            if (contrySplit.Length != 2)
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21225));
                return;
            }

            var contryId = contrySplit[1].Replace(")", string.Empty).Replace("+", string.Empty);
            int nContryId;
            // A code that is not an integer ends the method without any message.
            if (!int.TryParse(contryId, out nContryId))
            {
                return;
            }
            byte[] contryByte = ByteHelper.converter.IntToBytes(nContryId);

            long nMobile;
            // Parsing as a long drops leading zeros, so '0912' is sent as 912; the server gets the
            // numeric value, not the typed text.
            if (!long.TryParse(inputMobile.value.Trim(), out nMobile))
            {
                return;
            }
            byte[] mobileByte = ByteHelper.converter.LongToBytes(nMobile);

            // Message layout: this three-byte header, then the country code from IntToBytes, then
            // the number from LongToBytes.
            byte[] send = new byte[] { 0, 240, 11 };
            byte[] data = ByteHelper.converter.Concat(new[] {send, contryByte, mobileByte});
            if (XMain.instance.send(data))
            {
                // SmsManager keeps the displayed strings, e.g. the whole 'Name(+81)' entry rather
                // than 81.
                SmsManager.country = contryInput.value;
                SmsManager.mobile = inputMobile.value;

                XMain.instance.ShowLoading(null, 60);
            }
        }

        /// <summary>關閉</summary>
        private void openCreatePage()
        {
            // Hides the parent object, not just this page; if m_FBLoginMgr is null the page only
            // closes.
            transform.parent.gameObject.SetActive(false);
            
            if (XMain.instance.login.m_FBLoginMgr != null)
            {
            	XMain.instance.login.m_FBLoginMgr.OpenFBCreatePage();
            }
        }

        private void onClickIgnore(GameObject go)
        {
            // With a role the player logs in again; without one the create page opens.
            if (hasRole)
            {
                XMain.instance.LoginAgain();
            }
            else
            {
                openCreatePage();
            }
        }
	}
}

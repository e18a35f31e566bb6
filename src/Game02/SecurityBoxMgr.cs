/*
 * Holds the safe-box balance and the password for the Game02 scene, and opens the password and
 * safe-box pages through m_Root.OpenPage. OnOpenPswInputPage opens the password prompt. Its Sure
 * button stores the typed password, closes the prompt and opens SecurityBoxPage.
 * OnOpenSecurityBoxPage opens that page directly after a level check. Server replies arrive in
 * RcvDepositResult and RcvWithdrawResult, which update m_SecurityBoxMoney, refresh any open page
 * and show the result.
 */
using UnityEngine;

namespace Game02
{
    public class SecurityBoxMgr : MonoBehaviour
    {
        public Game02 m_Root;
        public GameObject m_SecurityBoxPrefab;
        public GameObject m_SecurityBoxPswPrefab;
        private TitlePage m_SecurityBoxPswPage;
        private SecurityBoxPage m_SecurityBoxPage;
        [HideInInspector]
        public int m_SecurityBoxMoney;
        [HideInInspector]
        public string m_PswData = string.Empty;

        /// <summary>
        /// Only stores the value: bShowMsg is not read and an open page is not refreshed.
        /// </summary>
        public void UpdateSecurityBoxMoney(int Money, bool bShowMsg)
        {
            this.m_SecurityBoxMoney = Money;
        }

        public void OnOpenSecurityBoxPage()
        {
            if (Lobby.BasicInfo.Level <= 0)
            {
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(670), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                return;
            }

            // An open page is reused. After the page destroys itself, Unity's destroyed-object
            // equality makes this reference compare equal to null, so the page can be opened
            // again.
            if (this.m_SecurityBoxPage == null)
            {
                this.m_SecurityBoxPage = this.m_Root.OpenPage<SecurityBoxPage>(this.m_SecurityBoxPrefab, this.m_Root.transform);
                Vector3 localPosition = this.m_SecurityBoxPage.transform.localPosition;
                // The page is moved down 30 units here; the page opened after password entry keeps
                // the prefab position.
                localPosition.y = -30f;
                this.m_SecurityBoxPage.transform.localPosition = localPosition;
                this.m_SecurityBoxPage.m_SecurityBoxMgr = this;
                this.m_SecurityBoxPage.UpdateSecurityBoxMoney();
            }
        }

        public void OnOpenPswInputPage()
        {
            // Only password types 13 and 14 allow the prompt; any other value shows a message
            // instead.
            if (m_Root.m_UsePswType == 13 || m_Root.m_UsePswType == 14)
            {
                if (this.m_SecurityBoxPswPage == null)
                {
                    this.m_SecurityBoxPswPage = this.m_Root.OpenPage<TitlePage>(this.m_SecurityBoxPswPrefab, this.m_Root.transform);
                }

                if (m_Root.m_UsePswType == 13)
                {
                    // Type 13 puts the same system message in both the input label and the title.
                    UILabel pswLabel = this.m_SecurityBoxPswPage.transform.Find("PswInput").GetComponentInChildren<UILabel>();
                    pswLabel.text = Utility.RentetiaUtility.GetSystemMsg(102026);
                    this.m_SecurityBoxPswPage.transform.Find("Title").GetComponent<UILabel>().text = Utility.RentetiaUtility.GetSystemMsg(102026);
                }

                UIButton sureButton = this.m_SecurityBoxPswPage.transform.Find("SureBtn").GetComponent<UIButton>();
                // Assigning onClick replaces any earlier handler, so repeated calls do not stack
                // handlers.
                UIEventListener.Get(sureButton.gameObject).onClick = new UIEventListener.VoidDelegate(this.OnOpenSecurityBoxPageClick);
            }
            else
            {
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(102027), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
            }
        }

        private void OnOpenSecurityBoxPageClick(GameObject Sender)
        {
            UIInput pswInput = this.m_SecurityBoxPswPage.transform.Find("PswInput").GetComponent<UIInput>();
            // For type 14, an empty entry shows a message. For type 13, an empty entry is ignored
            // without a message. In both cases the prompt stays open.
            if (m_Root.m_UsePswType == 14)
            {
                if (pswInput != null)
                {
                    if (string.IsNullOrEmpty(pswInput.value))
                    {
                        UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(1160), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                    }
                }
            }

            if (pswInput != null)
            {
                if (!string.IsNullOrEmpty(pswInput.value))
                {
                    // The password is kept in m_PswData, and the prompt is closed and its
                    // reference cleared before the box page opens.
                    this.m_PswData = pswInput.value;
                    this.m_SecurityBoxPswPage.ClosePage();
                    this.m_SecurityBoxPswPage = null;
                    if (this.m_SecurityBoxPage == null)
                    {
                        this.m_SecurityBoxPage = this.m_Root.OpenPage<SecurityBoxPage>(this.m_SecurityBoxPrefab, this.m_Root.transform);
                        this.m_SecurityBoxPage.m_SecurityBoxMgr = this;
                        this.m_SecurityBoxPage.UpdateSecurityBoxMoney();
                    }
                }
            }
        }

        public bool RcvWithdrawResult(ref byte[] Data)
        {
            // Bytes 2 to 5 hold the withdrawn amount.
            int withdrawn = A.NetUtil.ReadInt(new byte[] { Data[2], Data[3], Data[4], Data[5] }, 0);
            // The clamp keeps the balance between 0 and its old value: 500 minus 200 gives 300,
            // 500 minus 800 gives 0, and a negative amount leaves 500.
            this.m_SecurityBoxMoney = Mathf.Clamp(this.m_SecurityBoxMoney - withdrawn, 0, this.m_SecurityBoxMoney);
            if (this.m_SecurityBoxPage != null)
            {
                this.m_SecurityBoxPage.UpdateSecurityBoxMoney();
            }

            UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(102112) + " " + withdrawn, null, null, MsgBoxType.MsgBoxType_Ok, 0f);
            return true;
        }

        public bool RcvDepositResult(ref byte[] Data)
        {
            // During teardown the reply is acknowledged without changing any state or UI.
            if (XMain.isDestroy)
            {
                return true;
            }

            // Bytes 2 to 5 hold the new box balance and bytes from 6 hold the player's money. A
            // 6-byte packet has no money field, so money is set to 0.
            this.m_SecurityBoxMoney = A.NetUtil.ReadInt(new byte[] { Data[2], Data[3], Data[4], Data[5] }, 0);
            if (Data.Length == 6)
            {
                Lobby.BasicInfo.Money = 0L;
            }
            else
            {
                Lobby.BasicInfo.Money = A.NetUtil.ReadLong(Data, 6);
            }

            if (this.m_SecurityBoxPage != null)
            {
                this.m_SecurityBoxPage.UpdateSecurityBoxMoney();
            }

            UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(102028) + " " + this.m_SecurityBoxMoney.ToString(), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
            return true;
        }
    }
}

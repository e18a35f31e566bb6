/*
 * Creates a character with a red code, or links an old account. onClickCreate either creates at
 * once when SmsManager.redCode is already set, or sends the activation code, device ID and
 * nickname and starts a 60-second countdown in Update. The countdown creates the role as soon as
 * the check has succeeded and SmsManager.redCode is filled, and gives up with a message when time
 * runs out. recvCheckSuccess and recvCheckFailed are the public entry points that set the check
 * state.
 */
namespace Login
{
    using System.Text;
    using UnityEngine;
    using Utility;

    public class solroTixCreateCharRed : MonoBehaviour
    {
        public GameObject createContainer;
        public GameObject connectContainer;

        public UIInput inputNickName;
        public UIInput inputActiveCode;

        public GameObject checkBoy;
        public GameObject checkGirl;

        public GameObject iconBoy;
        public GameObject iconGirl;

        public UIInput inputOldAccount;
        public UIInput inputOldPassword;

        /// <summary>
        /// Seconds left in the wait; set back to 60 whenever the wait starts, ends or is cancelled.
        /// </summary>
        private float time = 60.0f;

        /// <summary>
        /// isRecvServerCheck and SmsManager.redCode must both be set before the countdown creates
        /// the role; checkCount turns the countdown on.
        /// </summary>
        public bool isRecvServerCheck = false;
        public bool isUse = false;
        public bool checkCount = false;

        private void Start()
        {
            UIEventListener.Get(iconBoy).onClick = onClickBoy;
            UIEventListener.Get(iconGirl).onClick = onClickGirl;
        }

        private void Update()
        {
            if (checkCount)
            {
                // Example: starting at 60 seconds at 30 frames per second, about 1800 frames pass
                // before the timeout branch runs; both exits stop the countdown and restore 60.
                time -= Time.deltaTime;

                if (time > 0.0f)
                {
                    if (!string.IsNullOrEmpty(SmsManager.redCode) && isRecvServerCheck)
                    {
                        time = 60.0f;
                        checkCount = false;

                        createRole();
                    }
                }
                else
                {
                    // Timeout: removes the spinner, shows a message and resets the login UI.
                    XMain.instance.DestroyLoading();
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21200));
                    time = 60.0f;
                    checkCount = false;
                    XMain.instance.login.InitUI(true);
                }
            }
        }

        private void onClickBoy(GameObject go)
        {
            checkBoy.SetActive(true);
            checkGirl.SetActive(false);
        }

        private void onClickGirl(GameObject go)
        {
            checkBoy.SetActive(false);
            checkGirl.SetActive(true);
        }

        public void ShowCreatePanel()
        {
            if (XMain.instance.login != null)
            {
                XMain.instance.login.HideAll();
            }

            if (gameObject != null)
            {
                gameObject.SetActive(true);
            }

            if (createContainer != null)
            {
                createContainer.SetActive(true);
            }

            if (connectContainer != null)
            {
                connectContainer.SetActive(false);
            }

            // Boy is selected by default each time the panel opens.
            onClickBoy(iconBoy);

            //ActiveCode 開啟.
            inputActiveCode.GetComponent<Collider>().enabled = true;

            //紅帳號 清空
            SmsManager.redCode = string.Empty;
            // The activation code field is refilled from PlayerPrefs when the
            // FirstInstallSourceRedCode key exists, and is otherwise left empty.
            inputActiveCode.value = string.Empty;
            if (PlayerPrefs.HasKey("FirstInstallSourceRedCode"))
            {
                inputActiveCode.value = PlayerPrefs.GetString("FirstInstallSourceRedCode");
            }

            inputNickName.value = string.Empty;

            // Clears any countdown left from an earlier attempt.
            time = 60.0f;
            checkCount = false;
            isRecvServerCheck = false;
        }

        public void ShowConnectPanel()
        {
            XMain.instance.login.HideAll();
            gameObject.SetActive(true);
            createContainer.SetActive(false);
            connectContainer.SetActive(true);
            inputOldAccount.value = string.Empty;
            inputOldPassword.value = string.Empty;
        }

        public void onClickCancel()
        {
            XMain.instance.Logout();
        }

        public void onClickCreate()
        {
            // 嚴格檢查角色暱稱。
            if (!Utility.RentetiaUtility.isPlayerNameValid(inputNickName.value))
                return;

            // The spinner is shown first in both branches.
            XMain.instance.ShowLoading(null, 60);

            if (!string.IsNullOrEmpty(SmsManager.redCode))
            {
                createRole(); //安裝時打完紅帳號 發起轉轉，直接送暱稱做創角
            }
            else
            {
                // This message has no length prefix: header, then UTF-16 text of code, device ID
                // and nickname joined by tabs, e.g. 'C1\tD9\tAmy'.
                byte[] send = new byte[] { 0, 236 };
                byte[] data = Encoding.Unicode.GetBytes(string.Format("{0}\t{1}\t{2}", inputActiveCode.value, RentetiaUtility.GetDeviceID(), inputNickName.value));

                XMain.instance.send(ByteHelper.converter.Concat(new[] { send, data }));
                checkCount = true;
                XMain.instance.SetLoadingMsg(RentetiaUtility.GetSystemMsg(21153));
            }
        }

        public void onClickConnect()
        {
            if (string.IsNullOrEmpty(inputOldAccount.value) ||
                string.IsNullOrEmpty(inputOldPassword.value))
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(12108));

                return;
            }

            // Sends account and password as one UTF-16 string joined by a comma, then switches to
            // character selection without waiting for a reply.
            byte[] send = new byte[] { 0, 253 };
            byte[] data = Encoding.Unicode.GetBytes(inputOldAccount.value + "," + inputOldPassword.value);

            XMain.instance.send(ByteHelper.converter.Concat(new[] { send, data }));
            XMain.instance.login.ShowSolrotixSelectCharacterPanel();
        }

        public void recvCheckSuccess()
        {
            isRecvServerCheck = true;
            // Locks the activation code field once the server has accepted it.
            inputActiveCode.GetComponent<Collider>().enabled = false;
        }

        public void recvCheckFailed()
        {
            XMain.instance.DestroyLoading();
            // Stops the countdown so Update neither creates a role nor shows the timeout message.
            isRecvServerCheck = false;
            time = 60.0f;
            checkCount = false;
        }

        private void createRole()
        {
            // Nickname, an empty middle field, then the red code, e.g. 'Amy' and 'R1' give
            // 'Amy,,R1'; the gender byte goes in the header.
            string dataString = inputNickName.value + ",," + SmsManager.redCode;

            if (checkBoy.activeSelf)
            {
                byte[] send = new byte[] { 0, 252, (byte)Sex.SEX_MALE };
                byte[] data = Encoding.Unicode.GetBytes(dataString);

                XMain.instance.send(ByteHelper.converter.Concat(new[] { send, data }));
            }
            else
            {
                byte[] send = new byte[] { 0, 252, (byte)Sex.SEX_FEMALE };
                byte[] data = Encoding.Unicode.GetBytes(dataString);

                XMain.instance.send(ByteHelper.converter.Concat(new[] { send, data }));
            }

            // isUse marks that a create request has been sent from this panel.
            Utility.TeachMgr.isCreateChar = true;
            isUse = true;
        }
	}
}

/*
 * Drives the mobile-number verification popup, kept as a single static instance loaded from a
 * bundle. Open stores the requested page in OpCode and asks BundleLoader for the prefab. onLoaded
 * parents it under XMain and records it as instance, and Start then reads OpCode to show the
 * select, connect or get-back page. The page methods register serverResponse under the current
 * OpCode, onClickVerify sends the code under that same OpCode, and onClose destroys the object,
 * whose OnDestroy undoes the registration.
 */
using System;
using System.Text;
using UnityEngine;
using Public;
using XNetwork;

namespace Lobby
{
    public class PanelMobileVerify : MonoBehaviour
    {
        // panel info
        public UIInput inputMobile;
        public UIInput inputVerify;
        public TextInputPopList popContry;

        // current page title
        public UILabel titleMobile;
        public UILabel titleVerify;

        // midle text
        public UILabel descMobile;

        // bottom button text
        public UILabel btnMobile;
        public UILabel btnCancel;

        // panel object
        public GameObject panelSelect;
        public GameObject panelMobile;
        public GameObject panelVerify;

        public GameObject btnClose;

        // the page should display first
        private bool bStartFromTransfer = false;

        /// <summary>
        /// Set only in onLoaded and cleared in onClose. Open won't load a second copy while it is
        /// non-null, and the static Close and setPanel do nothing without it.
        /// </summary>
        private static PanelMobileVerify instance = null;
        /// <summary>
        /// Static so the page chosen in Open before the prefab exists is still there when Start
        /// runs. It is also the key given to addPacketProcessor and the second header byte of the
        /// verify request.
        /// </summary>
        private static byte OpCode = 0xF6;

        private const byte RECV_MOBILE_VERIFY = 245;
        private const byte RECV_REMOBILE_VERIFY = 246;
        /// <summary>
        /// PlayerPrefs keys for the last mobile number and country. A saved number also switches
        /// the connect page into edit mode.
        /// </summary>
        private const string MOBILE_VERIFY_MOBILE_NO = "MobileVerifyMobileNo";
        private const string MOBILE_VERIFY_CONTRY = "MobileVerifyContry";

        public static bool autoInstantPlay = false;

        void Start()
        {
            // load last mobile number
            if (inputMobile)
            {
                if (PlayerPrefs.HasKey(MOBILE_VERIFY_MOBILE_NO))
                {
                    inputMobile.value = PlayerPrefs.GetString(MOBILE_VERIFY_MOBILE_NO);
                }
            }

            // clear and hidden verify code input
            if (inputVerify)
            {
                inputVerify.value = string.Empty;
                // Hides the whole row that holds the verify input, not only the input itself.
                inputVerify.transform.parent.gameObject.SetActive(false);
            }

            // init contry list contents
            initContryList();

            // registe contry list scroll list callback
            if (popContry)
            {
                popContry.onScrollViewChanged = this.OnScrollViewChanged;
            }

            // determine which page should diaplay first with OpCode
            bStartFromTransfer = false;
            // A saved number on the connect path marks the panel as started from transfer. onClose
            // uses that mark to ask for confirmation while the verify page is showing.
            if (OpCode == RECV_MOBILE_VERIFY)
            {
                if (PlayerPrefs.HasKey(MOBILE_VERIFY_MOBILE_NO))
                {
                    // if there has a mobile number, first page should be connect page
                    bStartFromTransfer = true;
                    onClickOpenConnectPage();
                }
                else
                {
                    // otherwise, select page should be first page
                    if (panelSelect)
                        panelSelect.SetActive(true);
                    if (panelMobile)
                        panelMobile.SetActive(false);
                    if (panelVerify)
                        panelVerify.SetActive(false);
                }
            }
            else if (OpCode == RECV_REMOBILE_VERIFY)
            {
                onClickOpenGetBackPage();
            }
        }

        void OnDestroy()
        {
            // Hands null to addPacketProcessor for whichever OpCode is current, and detaches the
            // scroll callback so popContry no longer calls into this object.
            XMain.instance.addPacketProcessor(OpCode, null);
            
            if (popContry)
            {
                popContry.onScrollViewChanged = null;
            }
        }

        /// <summary>
        /// While the country list's scroll view is open (a_enabled true), the mobile input and its
        /// description are hidden. They reappear when it closes.
        /// </summary>
        private void OnScrollViewChanged(bool a_enabled)
        {
            if (inputMobile)
            {
                inputMobile.gameObject.SetActive(!a_enabled);
            }
            if (descMobile)
            {
                descMobile.gameObject.SetActive(!a_enabled);
            }
        }

        private void initContryList()
        {
            if (popContry == null)
                return;

            // The country names come from one comma-separated system message, and each entry
            // becomes one pop-list item.
            string contryList = Utility.RentetiaUtility.GetSystemMsg(21223);
            if (string.IsNullOrEmpty(contryList))
                return;

            // parse contry contents from system msg
            string[] contryArray = contryList.Split(',');
            if (contryArray.Length <= 0)
                return;

            // add item to list one by one
            foreach( string contry in contryArray)
            {
                popContry.addItem(contry);
            }

            // default display the first item
            string selected = string.Empty;
            // A saved country wins. Otherwise the first entry is used, so "A,B,C" with nothing
            // saved shows "A".
            if( PlayerPrefs.HasKey( MOBILE_VERIFY_CONTRY ) )
            {
                selected = PlayerPrefs.GetString( MOBILE_VERIFY_CONTRY );
            }
            if( string.IsNullOrEmpty( selected ) && contryArray.Length > 0 )
            {
                selected = contryArray[ 0 ];
            }

            // Once a value is chosen, the combo's own BoxCollider is turned off so touch no longer
            // opens it. The value is written to both defaultText and value.
            if (!string.IsNullOrEmpty(selected))
            {
                // disable mouse touch on pop combox
                BoxCollider collider = popContry.GetComponent<BoxCollider>();
                if (collider != null)
                    collider.enabled = false;

                // display the last time selected contry
                UIInput input = popContry.GetComponent<UIInput>();
                if (input != null)
                {
                    input.defaultText = selected;
                    input.value = selected;
                }
            }
        }

        public void onClose( bool bForceClose = false )
        {
            // When not forced, a panel started from transfer that is showing the verify page asks
            // first. onCloseSure then re-enters with bForceClose true.
            if (!bForceClose)
            {
                if (bStartFromTransfer)
                {
                    if (panelVerify != null && panelVerify.activeSelf)
                    {
                        UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(21239), onCloseSure, null, MsgBoxType.MsgBoxType_OkCancel);
                        return;
                    }
                }
            }
            
            // Clearing instance lets a later Open load the panel again. The login UI hidden by
            // onLoaded is rebuilt with InitUI(true) after the object is gone.
            if (instance != null)
            {
                instance = null;
            }

            BundleLoader.Delete(gameObject);
            DestroyImmediate(gameObject);
            
            if (XMain.instance.login != null)
            {
                XMain.instance.login.InitUI(true);
            }
        }

        private void onCloseSure(GameObject go)
        {
            onClose(true);
        }

        public void onClickSubmit()
        {
        }

        public void onClickVerify(GameObject go)
        {
            // check verify code
            if (string.IsNullOrEmpty(inputVerify.value))
            {
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(21227));
                return;
            }

            // generate device id
            string deviceID = Utility.RentetiaUtility.GetDeviceID();
            // Without a device ID the request is not sent, and a message is shown instead.
            if (string.IsNullOrEmpty(deviceID))
            {
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(21167));
                return;
            }

            // join them with \t
            string plain = inputVerify.value + "\t" + deviceID;

            // package request to server
            if (XMain.instance.send(XBuffer.Build(
                                                  new byte[] { 0, OpCode, 3 },
                                                  System.Text.Encoding.Unicode.GetBytes(plain))))
            {
                // The request is a three-byte header {0, OpCode, 3} followed by the tab-joined
                // code and device ID as UTF-16 bytes. For example, "1234" and "abc" give 8
                // characters and 16 bytes. Loading is shown only when send reports success.
                XMain.instance.ShowLoading(null);
            }
        }

        public void onClickOpenConnectPage()
        {
            // set current OpCode
            OpCode = RECV_MOBILE_VERIFY;
            // Switching OpCode also changes the key cleared in OnDestroy and the header byte sent
            // by onClickVerify.
            XMain.instance.addPacketProcessor(OpCode, serverResponse);

            // prepare the flag to determine which should display as connect or edit 
            bool bEdit = PlayerPrefs.HasKey(MOBILE_VERIFY_MOBILE_NO);

            // page title display
            if (titleMobile && titleVerify)
            {
                // Each text has an edit and a connect variant chosen by bEdit. For example, the
                // cancel button shows message 167 when a number is saved and 168 otherwise.
                string title = bEdit ? Utility.RentetiaUtility.GetSystemMsg(21246) : Utility.RentetiaUtility.GetSystemMsg(21230);
                titleMobile.text = title;
                titleVerify.text = title;
            }

            // mobile text display
            if (descMobile)
            {
                descMobile.text = bEdit ? Utility.RentetiaUtility.GetSystemMsg(21231) : Utility.RentetiaUtility.GetSystemMsg(21232);
            }

            // bottom button text
            if (btnCancel)
            {
                btnCancel.text = bEdit ? Utility.RentetiaUtility.GetSystemMsg(167) : Utility.RentetiaUtility.GetSystemMsg(168);
            }
            if (btnMobile)
            {
                btnMobile.text = bEdit ? Utility.RentetiaUtility.GetSystemMsg(21233) : Utility.RentetiaUtility.GetSystemMsg(21234);

                // In edit mode the mobile button's row is hidden and the close button sits at x =
                // -75. Otherwise it sits at x = 58.
                if (bEdit)
                {
                    btnMobile.transform.parent.gameObject.SetActive(false);
                    btnClose.transform.localPosition = new Vector3(-75f, -110f);
                }
                else
                {
                    btnClose.transform.localPosition = new Vector3(+58f, -110f);
                }
            }

            // hide select panel
            if (panelSelect)
            {
                panelSelect.SetActive(false);
            }

            // show conenct panel
            if (panelMobile)
            {
                panelMobile.SetActive(true);
            }

            // hide verify panel
            if (panelVerify)
            {
                panelVerify.SetActive(false);
            }

            // change mobile number input editable or not
            if (inputMobile && bEdit)
            {
                // Passing true also collects colliders on inactive children, so with all of them
                // off the saved number can't be edited.
                BoxCollider[] collider = inputMobile.GetComponentsInChildren<BoxCollider>(true);
                for (int i = 0; i < collider.Length; i++)
                {
                    collider[i].enabled = false;
                }
            }

            // change contry input editable or not
            if (popContry && bEdit)
            {
                BoxCollider[] collider = popContry.GetComponentsInChildren<BoxCollider>(true);
                for (int i = 0; i < collider.Length; i++)
                {
                    collider[i].enabled = false;
                }
            }
        }
        
        public void onClickOpenGetBackPage()
        {
            // set current OpCode
            OpCode = RECV_REMOBILE_VERIFY;
            // Same OpCode switch as the connect page, using the get-back code. Both titles share
            // one message, and nothing here depends on a saved number.
            XMain.instance.addPacketProcessor(OpCode, serverResponse);

            // page title display
            if (titleMobile && titleVerify)
            {
                titleMobile.text = Utility.RentetiaUtility.GetSystemMsg(21235);
                titleVerify.text = Utility.RentetiaUtility.GetSystemMsg(21235);
            }

            // hide select panel
            if (panelSelect)
            {
                panelSelect.SetActive(false);
            }

            // show conenct panel
            if (panelMobile)
            {
                panelMobile.SetActive(true);
            }

            // hide verify panel
            if (panelVerify)
            {
                panelVerify.SetActive(false);
            }
        }

        static public void Open( bool startFromSelectPage = true )
        {
            // Skipped while XMain.isDestroy is set or a panel already exists. Otherwise the page
            // choice is stored for Start, and the load reports back through onLoaded.
            if (XMain.isDestroy)
                return;

            if (instance != null)
                return;

            OpCode = startFromSelectPage ? RECV_MOBILE_VERIFY : RECV_REMOBILE_VERIFY;
            BundleLoader.Create("PanelMobileVerify", onLoaded);
        }

        /// <summary>
        /// Forwards to the live panel, so a call without bForceClose may only raise the
        /// confirmation box.
        /// </summary>
        static public void Close( bool bForceClose = false )
        {
            if (instance != null)
            {
                instance.onClose(bForceClose);
            }
        }

        /// <summary>
        /// Shows or hides the panel without destroying it, so instance and the registered processor
        /// stay in place.
        /// </summary>
        static public void setPanel(bool a_Enable)
        {
            if (instance == null)
                return;
            instance.gameObject.SetActive(a_Enable);
        }

        static private void onLoaded(GameObject go)
        {
            // A failed load or a shutdown leaves instance null, so a later Open can try again.
            if (go == null)
            {
                return;
            }

            if (XMain.isDestroy)
                return;

            // update ui transform
            go.transform.parent = XMain.instance.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = new Vector3(-640f, 360f, 0f);
            // While teaching, the panel is deactivated again below. It still becomes instance but
            // stays hidden until setPanel(true).
            go.gameObject.SetActive(true);

            // save handle
            instance = go.GetComponent<PanelMobileVerify>();

            // hide other panel
            if (XMain.instance.login != null)
            {
                // onClose later restores these elements through InitUI(true).
                XMain.instance.login.HideAll();
                // display background and login panel only
                if (XMain.instance.login.loginPanel != null)
                    XMain.instance.login.loginPanel.SetActive(true);
            }

            // hide mobile verify panel while teaching
            if (Utility.TeachMgr.isTeaching())
                instance.gameObject.SetActive(false);
        }
        
        private bool serverResponse(ref byte[] data)
        {
            return true;
        }

        private void onGetBackSuccess( GameObject go )
        {
            if (XMain.instance.login != null)
                XMain.instance.login.onClickInstantPlay();
        }

    }
}

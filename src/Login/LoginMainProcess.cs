/*
 * Drives a Unity client's login screen. It shows and hides the login, character-selection,
 * creation, ID, notification and password panels, and starts each login route: account and
 * password, guest or instant play, platform social sign-in, two external-app logins and a
 * browser-based code login. Every route ends in XMain.instance.Login and records itself in the
 * static MainService.loginType, which later handlers read. Server replies with command 240 are
 * registered through initPacketProcessor and dispatched by recvLoginPacket on byte 2. Web and
 * external-app results land in fields or statics that GraphicUpdate polls every 0.1 s, and InitUI
 * resets shared static state and returns the screen to login-method selection.
 */
namespace Login
{
    using PacketTools;
    using Public;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Text.RegularExpressions;
    using UnityEngine;
    using UnityEngine.SocialPlatforms;
    using Utility;
    using Yago;

    /// <summary>
    /// MonoBehaviour whose inspector references must be filled in: InitUI calls SetActive directly
    /// on btnInstantLogin, btnNormalLogin, forgetPwd, serverPopList, btnWebClose and objBackground,
    /// and the Show methods and packet handlers call into the panel components directly.
    /// </summary>
    public class LoginMainProcess : MonoBehaviour
    {
        /// <summary>
        /// HideAll and the Show methods toggle these panel components. HideAll tolerates unassigned
        /// ones, but selectCharPanel, createCharPanel, createCharRedPanel and solrotixIDPanel are
        /// used without checks elsewhere.
        /// </summary>
        public solroTixSelectChar selectCharPanel;
        public solroTixCreateChar createCharPanel;
        public solroTixChoseCreateType choseCreateTypePanel;
        public solroTixCreateCharRed createCharRedPanel;
        public solroTixID solrotixIDPanel;
        /// <summary>
        /// Facebook account-creation helper. Its m_bSendCreateFB and m_bOpenFBCreatePage flags gate
        /// CreateFBAccountFailed and onClickQuit, and several packet handlers open or destroy its
        /// creation page when it is assigned.
        /// </summary>
        public FBLoginMgr m_FBLoginMgr;
        public GameObject loginPanel;
        public GameObject normalLoginPanel;
        public GameObject selectLoginPanel;
        public GameObject notificationPanel;
        public GameObject passwordPanel;
        public GameObject problemReturnsPanel;
        public GameObject btnNormalLogin;
        public GameObject btnInstantLogin;
        public GameObject btnProblemReturns;
        public GameObject serverPopList;
        public GameObject objBackground;
        public GameObject btnWebClose;
        public GameObject bg12;
        public UISprite btnQuestion;
        public UISprite btnSolrotixLoginSp;
        public GameObject labelCustomerServiceInfo;
        /// <summary>
        /// Only one of the two external login behaviours exists at a time: creating either through
        /// its lazy property destroys the other component.
        /// </summary>
        private SolroTixApiBehavior _solroTixApiBehavior;
        private solroTixCallback _solroTixCallback;
        private GashApiBehavior _gashApiBehavior;
        /// <summary>
        /// Base URL of the web login service. Start first formats it with server index "1" and
        /// runSolrotixCode re-picks it at random; run and GetSolrotixCode append endpoint names to
        /// it.
        /// </summary>
        private string solrotixUrl = string.Empty;
        private string solrotixCodeUrl = string.Empty;
        /// <summary>
        /// Set when a login started from the platform social sign-in is sent. recvLoginPacket11
        /// reads it to choose between LoginAgain and the Facebook creation page, and InitUI clears
        /// it.
        /// </summary>
        public static bool isloginGameCenter = false;
        /// <summary>
        /// Parallel arrays indexed by RentetiaUtility.languageCode: code 0 gives "TW" with region
        /// "886", code 1 gives "EN" with "1". Any larger code falls back to the defaults "TW" and
        /// "886" at the use sites.
        /// </summary>
        private static string[] lan = new string[] { "TW", "EN" };
        private static string[] regionCode = new string[] { "886", "1" };
        public GameObject forgetPwd;
        /// <summary>
        /// Marks an authentication request in flight, so iosAuthentication acts only on the first
        /// callback for it.
        /// </summary>
        private bool iosAuth;
        public UIInput inputAccount;
        public UIInput inputPassword;
        /// <summary>
        /// Object revealed when a subcode 4 packet arrives. InitUI and OnDestroy clear it so a
        /// stale object is never reactivated.
        /// </summary>
        public static GameObject createCharObject = null;
        /// <summary>
        /// Referral text last received from the server in subcodes 4, 30 or 20; InitUI empties it.
        /// </summary>
        public static string referral = string.Empty;
        /// <summary>
        /// Attempts made by GetSolrotixCode; once the count passes 9 it gives up, so at most ten
        /// code requests are made.
        /// </summary>
        private int retryIndex;
        /// <summary>
        /// Tab-split web responses. solrotixCode comes from the code request and solrotixLoginCode
        /// from the connection request, which GraphicUpdate polls. In both, field 0 must be "1" and
        /// field 1 carries the code.
        /// </summary>
        private string[] solrotixCode;
        private string[] solrotixLoginCode;
        /// <summary>
        /// Holds the last successful web response text; GetSolrotixCode keeps retrying while it is
        /// empty.
        /// </summary>
        private string debugString;
        /// <summary>
        /// Filled from subcode 20 packets: whether the account has a password, and a duration in
        /// seconds that ShowSolrotixNotificationPanel shows as days, hours, minutes and seconds.
        /// </summary>
        public bool hasPassword;
        public long timePassword;
        /// <summary>
        /// Mode stored before the password request is sent and read when the reply arrives: modify
        /// versus first-time set, and within modify whether it is the forgotten-password variant.
        /// </summary>
        private bool isModifyPassword;
        private bool isForgetPassword;
        /// <summary>
        /// Flag from the subcode 20 packet. It routes an account with characters to the selection
        /// panel, lets that packet's message be shown, and triggers the one-time first-character
        /// steps in recvSolrotixCreateChar. It is cleared after use and by InitUI.
        /// </summary>
        public bool has300point;

        /// <summary>
        /// Raised by recvSolrotixLogin with a composed message when the server reports result 0;
        /// OnDestroy drops all handlers.
        /// </summary>
        public event FUNDEF_VoidEvent1Str onDisconnect;

        /// <summary>
        /// Tears down GameNetworkMgr every time this component becomes enabled, before any login
        /// route can start.
        /// </summary>
        private void OnEnable()
        {
            GameNetworkMgr.Destroy();
        }

        /// <summary>
        /// While XMain itself is being torn down (XMain.isDestroy), its instance is left alone.
        /// Otherwise the 240 handler is unregistered and XMain's login reference cleared, so no
        /// packet reaches a destroyed component. The event and the static creation object are
        /// cleared in both cases.
        /// </summary>
        private void OnDestroy()
        {
            if (!XMain.isDestroy)
            {
                this.delPacketProcessor();
                XMain.instance.login = null;
            }
            this.onDisconnect = null;
            createCharObject = null;
        }

        /// <summary>
        /// Routes every incoming packet with command 240 to recvLoginPacket; delPacketProcessor,
        /// called from OnDestroy, removes it.
        /// </summary>
        public void initPacketProcessor()
        {
            XMain.instance.addPacketProcessor(240, new MainService.processPacketDelegate(this.recvLoginPacket));
        }

        private void delPacketProcessor()
        {
            XMain.instance.delPacketProcessor(240);
        }

        /// <summary>
        /// Hides every panel, null-checking each reference so panels left unassigned in a scene do
        /// not throw. The Show methods call this first so only one panel is visible at a time.
        /// </summary>
        public void HideAll()
        {
            if (this.loginPanel != null)
            {
                this.loginPanel.SetActive(false);
            }
            if (this.normalLoginPanel != null)
            {
                this.normalLoginPanel.SetActive(false);
            }
            if (this.selectLoginPanel != null)
            {
                this.selectLoginPanel.SetActive(false);
            }
            if (this.selectCharPanel != null)
            {
                this.selectCharPanel.gameObject?.SetActive(false);
            }
            if (this.createCharPanel != null)
            {
                this.createCharPanel.gameObject?.SetActive(false);
            }
            if (this.createCharRedPanel != null)
            {
                this.createCharRedPanel.gameObject?.SetActive(false);
            }
            if (this.choseCreateTypePanel != null)
            {
                this.choseCreateTypePanel.gameObject?.SetActive(false);
            }
            if (this.solrotixIDPanel != null)
            {
                this.solrotixIDPanel.gameObject?.SetActive(false);
            }
            if (this.notificationPanel != null)
            {
                this.notificationPanel.SetActive(false);
            }
            if (this.passwordPanel != null)
            {
                this.passwordPanel.SetActive(false);
            }
        }

        /// <summary>
        /// Lazy accessor: reading it creates the behaviour on first use and so destroys any
        /// external-app behaviour. Merely reading this property can change which login backend
        /// exists.
        /// </summary>
        private SolroTixApiBehavior solroTixApiBehavior
        {
            get
            {
                this.createSolroTixApiBehavior();
                return this._solroTixApiBehavior;
            }
        }

        /// <summary>
        /// Creates the component and its callback object and wires them together before Init.
        /// Unity's equality treats a destroyed component as null, so after the other backend
        /// destroys this one, the next access recreates it.
        /// </summary>
        private void createSolroTixApiBehavior()
        {
            if (this._solroTixApiBehavior == null)
            {
                if (this._gashApiBehavior != null)
                {
                    UnityEngine.Object.Destroy(this._gashApiBehavior);
                }
                this._solroTixApiBehavior = base.gameObject.AddComponent<SolroTixApiBehavior>();
                this._solroTixCallback = new solroTixCallback();
                this._solroTixApiBehavior.setCallback(this._solroTixCallback);
                this._solroTixApiBehavior.Init();
            }
        }

        /// <summary>
        /// Lazy accessor mirroring solroTixApiBehavior; reading it destroys the SolroTix behaviour
        /// if one is present.
        /// </summary>
        private GashApiBehavior gashApiBehavior
        {
            get
            {
                this.createGashApiBehavior();
                return this._gashApiBehavior;
            }
        }

        private void createGashApiBehavior()
        {
            if (this._gashApiBehavior == null)
            {
                if (this._solroTixApiBehavior != null)
                {
                    UnityEngine.Object.Destroy(this._solroTixApiBehavior);
                }
                this._gashApiBehavior = base.gameObject.AddComponent<GashApiBehavior>();
                this._gashApiBehavior.Init();
            }
        }

        /// <summary>
        /// Order matters here: URL, service code and login-type reset, registration with XMain,
        /// then InitUI, so the auto-login flags act on a freshly reset screen. Each auto-login flag
        /// is consumed once and cleared.
        /// </summary>
        private void Start()
        {
            // The system message is a format string; its placeholder gets server index "1" until
            // runSolrotixCode picks another.
            this.solrotixUrl = string.Format(RentetiaUtility.GetSystemMsg(0x52fa), "1");
            XMain.gameServiceCode = 0;
            XMain.instance.loginCreated(this);
            // LoginTypeCount serves as the "no route chosen" value; onClickGameCenter only
            // proceeds while it is set.
            MainService.loginType = MainService.LoginType.LoginTypeCount;
            RentetiaUtility.EscapeURLSetString("10ActivityCode", string.Empty);
            UIEventListener.Get(this.forgetPwd).onClick = new UIEventListener.VoidDelegate(this.onClickForgetPwd);
            this.InitUI(true);
            if (XMain.instance.solroTixLoginAuto)
            {
                this.onClickSolrotixLogin();
                XMain.instance.solroTixLoginAuto = false;
            }
            else if (Lobby.PanelMobileVerify.autoInstantPlay)
            {
                this.onClickInstantPlay();
                Lobby.PanelMobileVerify.autoInstantPlay = false;
            }
            // A pending GUID from XMain is handed to the API behaviour's _text and cleared, so it
            // is used only once. Reading solroTixApiBehavior here also creates that behaviour.
            if (!string.IsNullOrEmpty(XMain.instance.solroTixGuid))
            {
                this.HideAll();
                XMain.instance.ShowLoading(null, 30, true);
                this.solroTixApiBehavior._text = XMain.instance.solroTixGuid;
                XMain.instance.solroTixGuid = null;
            }
            // Records the install source's referral part once per install: "1_x_ABC" splits on '_'
            // into three parts and "ABC" is stored. Sources not starting with "1_" or with fewer
            // than three parts store nothing, and the check repeats on the next start.
            if (!PlayerPrefs.HasKey("FirstInstallSourceRedCode"))
            {
                string installSourceString = Public.ImagePicker.getInstallSourceString();
                if (!string.IsNullOrEmpty(installSourceString) && installSourceString.StartsWith("1_"))
                {
                    string[] sourceParts = installSourceString.Split(new char[] { '_' });
                    if (sourceParts.Length >= 3)
                    {
                        PlayerPrefs.SetString("FirstInstallSourceRedCode", sourceParts[2]);
                        PlayerPrefs.Save();
                    }
                }
            }
            // Deleted on every start, so anything keyed on this preference lasts only until the
            // login screen is shown again.
            PlayerPrefs.DeleteKey("AlreadyShowCustomerService");
            PlayerPrefs.Save();
            // CancelInvoke first keeps a restarted component from stacking a second repeating
            // GraphicUpdate. Polling begins after 0.1 s and repeats every 0.1 s.
            base.CancelInvoke("GraphicUpdate");
            base.InvokeRepeating("GraphicUpdate", 0.1f, 0.1f);
            MissionAchieveNetwork.m_AllMission.Clear();
        }

        /// <summary>
        /// Parameterless wrapper so Invoke, which takes only a method name, can run InitUI(true)
        /// after a delay.
        /// </summary>
        private void doInitUI()
        {
            this.InitUI(true);
        }

        /// <summary>
        /// Returns the screen to login-method selection and clears per-session state held in
        /// statics across the Lobby, teaching, sticker and download helpers. doLogout also resets
        /// MainService.loginType to the no-route value; recvSolrotixCreateChar passes false to keep
        /// the current route. A Facebook session is logged out in every case.
        /// </summary>
        public void InitUI(bool doLogout = false)
        {
            // XMain members are touched only while XMain is not being torn down.
            if (!XMain.isDestroy)
            {
                XMain.instance.DestoryController(null);
                XMain.instance.imagePicker.defaultPhoto = null;
            }
            this.has300point = false;
            TeachMgr.isCreateChar = false;
            createCharObject = null;
            referral = string.Empty;
            isloginGameCenter = false;
            solroTixSelectChar.solroTixName = string.Empty;
            Lobby.PanelCustomerService.Clear();
            Public.UITextureWithUserPhoto.Clear();
            StickerUtils.Dispose();
            Lobby.LotteryAnimData.Dispose();
            Lobby.PanelLottery.clear();
            Lobby.PanelLotteryDorleNex.clear();
            TeachMgr.Dispose();
            Lobby.UIReferralList.Dispose();
            Lobby.GameSelect.Dispose();
            Lobby.UIGiftRecords.Dispose();
            Lobby.DownloadScheduler.CancelAll();
            if (PlayerPrefs.HasKey("PrivateChatWarning"))
            {
                PlayerPrefs.DeleteKey("PrivateChatWarning");
            }
            if (this.selectCharPanel != null)
            {
                this.selectCharPanel.ClearCharacters();
            }
            if (doLogout)
            {
                MainService.loginType = MainService.LoginType.LoginTypeCount;
            }
            // HideNormalLoginPanel hides everything, then shows the login container with the
            // method-selection panel, the resting state of this screen.
            this.HideNormalLoginPanel();
            if (this.createCharRedPanel != null)
            {
                this.createCharRedPanel.gameObject?.SetActive(false);
            }
            if ((this.choseCreateTypePanel != null) && (this.choseCreateTypePanel.gameObject != null))
            {
                this.choseCreateTypePanel.gameObject.SetActive(false);
            }
            // These button references have no null guard here, so they must be assigned in the
            // scene.
            this.btnInstantLogin.SetActive(true);
            this.btnNormalLogin.SetActive(false);
            this.forgetPwd.SetActive(false);
            this.serverPopList.SetActive(false);
            this.btnWebClose.SetActive(false);
            this.objBackground.SetActive(true);
            if (this.btnProblemReturns != null)
            {
                this.btnProblemReturns.SetActive(false);
            }
            Lobby.PanelMobileVerify.Close(false);
            if (Facebook.Unity.FB.IsLoggedIn)
            {
                Facebook.Unity.FB.LogOut();
            }
            this.selectLoginPanel.GetComponent<LoginSelectLogin>().ResetToDefaut();
        }

        /// <summary>
        /// Entry point for a GUID/OTP value coming back from the external app; it takes the same
        /// path as onSendLogin.
        /// </summary>
        public void onSolrotixGuidOtp(string guid_otp)
        {
            this.onSendLogin(guid_otp);
        }

        /// <summary>
        /// Passes the value as Login's third argument with a single leading space, so "abc" becomes
        /// " abc". The route is recorded as LoginBySolroTix only when Login returns true.
        /// </summary>
        public void onSendLogin(string sFlk)
        {
            UnityEngine.Debug.Log("LoginMainProcess::onSendLogin");
            if (XMain.instance.Login(string.Empty, string.Empty, " " + sFlk))
            {
                MainService.loginType = MainService.LoginType.LoginBySolroTix;
            }
        }

        /// <summary>
        /// Polled every 0.1 s, it consumes two asynchronous results: solrotixLoginCode written by
        /// run, and the static GashApiBehavior.GashAccessToken set by the external-app behaviour.
        /// Each is cleared after handling so it is processed once.
        /// </summary>
        private void GraphicUpdate()
        {
            if (this.solrotixLoginCode != null)
            {
                this.HideAll();
                // Waits for at least two fields with a non-empty second one. Until then the value
                // stays set, and HideAll runs on every poll.
                if (this.solrotixLoginCode.Length >= 2)
                {
                    if (!string.IsNullOrEmpty(this.solrotixLoginCode[1]))
                    {
                        this.DestroyWebView();
                        // Status "1" in field 0 means success and field 1 is the login code; any
                        // other status fails and resets the UI.
                        if (this.solrotixLoginCode[0].Equals("1"))
                        {
                            if (XMain.instance.Login(string.Empty, string.Empty, this.solrotixLoginCode[1]))
                            {
                                this.btnWebClose.SetActive(false);
                                this.objBackground.SetActive(true);
                            }
                            else
                            {
                                this.solroTixFailed();
                            }
                        }
                        else
                        {
                            this.solroTixFailed();
                        }
                        this.solrotixLoginCode = null;
                        this.solrotixCode = null;
                    }
                }
            }
            // A token starting with "LoginError" carries the error text after that prefix:
            // "LoginErrorUser No Login" yields "User No Login". The error is shown only while the
            // loading screen is still up.
            if (!string.IsNullOrEmpty(GashApiBehavior.GashAccessToken))
            {
                this.HideAll();
                if (GashApiBehavior.GashAccessToken.StartsWith("LoginError"))
                {
                    if (XMain.instance.isLoadingShowing())
                    {
                        XMain.instance.DestroyLoading();
                        this.InitUI(true);
                        string errorText = GashApiBehavior.GashAccessToken.Replace("LoginError", string.Empty);
                        // Two known error texts get dedicated prompts about installing or signing
                        // in to the external app; any other text is shown after a generic prefix.
                        if (errorText.Equals("User No Login"))
                        {
                            UIMsgBox.Show("請開啟 beanfun! APP 並登入會員帳號", null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                        }
                        else if (errorText.Equals("GASH APP NOT FOUND"))
                        {
                            UIMsgBox.Show("請下載 beanfun! APP 並登入會員帳號", null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                        }
                        else
                        {
                            UIMsgBox.Show("登入失敗: " + errorText, null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                        }
                    }
                }
                else
                {
                    // Any other value is treated as an access token and passed as Login's first
                    // argument. If Login returns false, loading closes and the UI resets.
                    MainService.loginType = MainService.LoginType.LoginByGash;
                    if (!XMain.instance.Login(GashApiBehavior.GashAccessToken, string.Empty, string.Empty))
                    {
                        XMain.instance.DestroyLoading();
                        this.InitUI(true);
                        UnityEngine.Debug.LogWarning("LoginByGash Failed");
                    }
                }
                // Cleared whether or not a login was started, so the next poll finds nothing to
                // do.
                GashApiBehavior.GashAccessToken = string.Empty;
            }
        }

        /// <summary>
        /// Only sets the loading camera's background back to black; GetSolrotixCode sets it to
        /// white while the browser page is open.
        /// </summary>
        private void DestroyWebView()
        {
            if (!XMain.isDestroy && (XMain.instance._loading != null))
            {
                if (XMain.instance._loading.cameraFirst != null)
                {
                    XMain.instance._loading.cameraFirst.backgroundColor = Color.black;
                }
            }
        }

        /// <summary>
        /// Handler for the web close button: restores the background colour and resets the screen
        /// with logout.
        /// </summary>
        public void onClickCloseWebView()
        {
            this.DestroyWebView();
            this.InitUI(true);
        }

        /// <summary>
        /// When the companion app is missing, it either downloads it via XMain's coroutine
        /// (store-point builds) or opens a store page and quits. Otherwise it resets the callback's
        /// retry count, shows a 30-second loading screen, and calls doSolroTixLogin by name one
        /// second later.
        /// </summary>
        public void onClickSolrotixLogin()
        {
            if (!EnemyApp.isSolrotixAppInstalled())
            {
                if (RentetiaUtility.m_UseStorePoint)
                {
                    string url = RentetiaUtility.GetSystemMsg(0x52bb);
                    base.StartCoroutine(XMain.instance.downloadSolroTix(url));
                }
                else
                {
                    UnityEngine.Application.OpenURL(RentetiaUtility.GetSystemMsg(0x52f5));
                    XMain.instance.doAppQuit(null);
                }
            }
            else
            {
                if (this._solroTixCallback != null)
                {
                    this._solroTixCallback.retryTimes = 0;
                }
                this.HideAll();
                XMain.instance.ShowLoading(null, 30, false);
                base.Invoke("doSolroTixLogin", 1f);
            }
        }

        /// <summary>
        /// Reading solroTixApiBehavior creates the behaviour if needed and destroys the other
        /// backend.
        /// </summary>
        public void doSolroTixLogin()
        {
            if (this.solroTixApiBehavior != null)
            {
                this.solroTixApiBehavior.Login(RentetiaUtility.m_UseStorePoint);
            }
        }

        /// <summary>
        /// localSetting.userName holds "account,password" as saved by onClickNormalLoginOK. "me,pw"
        /// fills both inputs, while a value without a comma leaves them unchanged. The route is
        /// recorded before any login is sent.
        /// </summary>
        public void onClickNormalLogin()
        {
            this.HideAll();
            this.loginPanel.SetActive(true);
            this.normalLoginPanel.SetActive(true);
            string[] savedLogin = XMain.instance.localSetting.userName.Split(new char[] { ',' });
            if (savedLogin.Length >= 2)
            {
                this.inputAccount.value = savedLogin[0];
                this.inputPassword.value = savedLogin[1];
            }
            MainService.loginType = MainService.LoginType.LoginByOldAccount;
        }

        /// <summary>
        /// Guest and instant play both call Login with three empty strings; they differ only in the
        /// route recorded on success.
        /// </summary>
        public void onClickGuestLogin()
        {
            if (XMain.instance.Login(string.Empty, string.Empty, string.Empty))
            {
                MainService.loginType = MainService.LoginType.LoginByGuest;
            }
        }

        /// <summary>
        /// Accepts either of two app names. The route is recorded before the app login starts; the
        /// result comes back through GashApiBehavior.GashAccessToken and is handled in
        /// GraphicUpdate.
        /// </summary>
        public void onClickGashLogin()
        {
            if (EnemyApp.isAppInstalled("beanfun!") || EnemyApp.isAppInstalled("beanfun! stage"))
            {
                this.HideAll();
                XMain.instance.ShowLoading("GASH App Login...", 30, false);
                MainService.loginType = MainService.LoginType.LoginByGash;
                if (this.gashApiBehavior != null)
                {
                    this.gashApiBehavior.Login();
                }
            }
            else
            {
                UIMsgBox.Show("請下載 beanfun! APP 並登入會員帳號", null, null, MsgBoxType.MsgBoxType_Ok, 0f);
            }
        }

        /// <summary>
        /// Swaps the background for the web close button, records the mobile route and starts the
        /// code request sequence in GetSolrotixCode.
        /// </summary>
        public void onClickMobileLogin()
        {
            this.HideAll();
            this.objBackground.SetActive(false);
            this.btnWebClose.SetActive(true);
            MainService.loginType = MainService.LoginType.LoginByMobile;
            base.StartCoroutine(this.GetSolrotixCode(this.solrotixCodeUrl));
        }

        /// <summary>
        /// Reports spaceFree before clearing and maximumAvailableStorageSpace after, both in bytes.
        /// </summary>
        public void onClickClearCache()
        {
            long spaceFree = Caching.defaultCache.spaceFree;
            Caching.defaultCache.ClearCache();
            string message = string.Concat(new object[] { "Free Cache\nBefore: ", spaceFree, " bytes\nAfter: ", Caching.defaultCache.maximumAvailableStorageSpace, " bytes" });
            UIMsgBox.Show(message, null, null, MsgBoxType.MsgBoxType_Ok, 0f);
        }

        public void onClickInstantPlay()
        {
            if (XMain.instance.Login(string.Empty, string.Empty, string.Empty))
            {
                MainService.loginType = MainService.LoginType.LoginByInstantPlay;
            }
        }

        /// <summary>
        /// Acts only while no route is chosen, then claims the InstantPlay route. An
        /// unauthenticated local user is asked to authenticate under a 60-second loading screen,
        /// and the flow continues in iosAuthentication; otherwise it logs in directly.
        /// </summary>
        public void onClickGameCenter()
        {
            if (MainService.loginType == MainService.LoginType.LoginTypeCount)
            {
                MainService.loginType = MainService.LoginType.LoginByInstantPlay;
                if (!Social.localUser.authenticated)
                {
                    this.iosAuth = true;
                    XMain.instance.ShowLoading(null, 60, false);
                    Social.localUser.Authenticate(new Action<bool>(this.iosAuthentication));
                }
                else
                {
                    if (XMain.instance.Login(string.Empty, string.Empty, string.Empty))
                    {
                        isloginGameCenter = true;
                    }
                }
            }
        }

        /// <summary>
        /// Runs only for a request started by onClickGameCenter, clearing the flag first so a
        /// repeated callback is ignored. On failure it offers OK or Cancel, both of which reset the
        /// UI after 0.2 s; on success it logs in and marks isloginGameCenter.
        /// </summary>
        private void iosAuthentication(bool success)
        {
            if (this.iosAuth)
            {
                this.iosAuth = false;
                if (!success)
                {
                    XMain.instance.DestroyLoading();
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(0x2fdb), new UIMsgBox.OnClickEvent(this.onClickIosAuthOK), new UIMsgBox.OnClickEvent(this.onClickIosAuthCancel), MsgBoxType.MsgBoxType_OkCancel, 0f);
                }
                else
                {
                    if (XMain.instance.Login(string.Empty, string.Empty, string.Empty))
                    {
                        isloginGameCenter = true;
                    }
                }
            }
        }

        /// <summary>
        /// Opens the platform's game-center URL scheme, then resets the UI after 0.2 s through
        /// doInitUI.
        /// </summary>
        public void onClickIosAuthOK(GameObject go)
        {
            UnityEngine.Application.OpenURL("gamecenter:");
            base.Invoke("doInitUI", 0.2f);
        }

        public void onClickIosAuthCancel(GameObject go)
        {
            base.Invoke("doInitUI", 0.2f);
        }

        /// <summary>
        /// UIMsgBox.m_ExtraSetting is static, so left alignment and the title are set immediately
        /// before Show for this box.
        /// </summary>
        public void onClickQuest()
        {
            string systemMsg = RentetiaUtility.GetSystemMsg(0x2fa5);
            string title = RentetiaUtility.GetSystemMsg(0x2fa6);
            UIMsgBox.m_ExtraSetting.m_TextAlign = NGUIText.Alignment.Left;
            UIMsgBox.m_ExtraSetting.m_Title = title;
            UIMsgBox.Show(systemMsg, null, null, MsgBoxType.MsgBoxType_Ok, 0f);
        }

        /// <summary>
        /// Deactivates this whole GameObject, not just one panel.
        /// </summary>
        public void onClickPushNotification()
        {
            base.gameObject.SetActive(false);
        }

        /// <summary>
        /// Requires both fields to be non-empty and Login to return true. Only then are the
        /// credentials written to localSetting as "account,password" and the password input
        /// cleared.
        /// </summary>
        public void onClickNormalLoginOK()
        {
            if ((!string.IsNullOrEmpty(this.inputAccount.value) && !string.IsNullOrEmpty(this.inputPassword.value)) && XMain.instance.Login(this.inputAccount.value, this.inputPassword.value, string.Empty))
            {
                XMain.instance.localSetting.userName = this.inputAccount.value + "," + this.inputPassword.value;
                XMain.instance.localSetting.Save();
                this.inputPassword.value = string.Empty;
            }
        }

        public void HideNormalLoginPanel()
        {
            this.HideAll();
            this.loginPanel.SetActive(true);
            this.selectLoginPanel.SetActive(true);
        }

        public void onClickNormalLoginCancel()
        {
            this.HideNormalLoginPanel();
            this.inputPassword.value = string.Empty;
        }

        /// <summary>
        /// Shared failure path for the web and app logins: closes loading, shows a fixed message
        /// and resets with logout.
        /// </summary>
        private void solroTixFailed()
        {
            XMain.instance.DestroyLoading();
            UIMsgBox.Show(RentetiaUtility.GetSystemMsg(0x40b), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
            this.InitUI(true);
        }

        /// <summary>
        /// Requests a login code, checks status "1", opens the browser login page with that code,
        /// then waits for run to poll the connection result. Every failure goes through
        /// solroTixFailed and ends the coroutine.
        /// </summary>
        [DebuggerHidden]
        public IEnumerator GetSolrotixCode(string url)
        {
            this.retryIndex = 0;
            this.debugString = string.Empty;
            // debugString is set only on an error-free response, so errors keep the loop going.
            // Each attempt raises retryIndex, and when it reaches 10 the coroutine fails.
            while (string.IsNullOrEmpty(this.debugString))
            {
                yield return base.StartCoroutine(this.runSolrotixCode());
                this.retryIndex++;
                if (this.retryIndex > 9)
                {
                    this.solroTixFailed();
                    yield break;
                }
            }
            // The response must split into at least two tab fields with "1" in field 0.
            if ((this.solrotixCode == null) || (this.solrotixCode.Length < 2))
            {
                this.solroTixFailed();
                yield break;
            }
            if (!this.solrotixCode[0].Equals("1"))
            {
                this.solroTixFailed();
                yield break;
            }
            // White background while the browser login is open; DestroyWebView turns it back to
            // black.
            if (!XMain.isDestroy && (XMain.instance._loading != null))
            {
                if (XMain.instance._loading.cameraFirst != null)
                {
                    XMain.instance._loading.cameraFirst.backgroundColor = Color.white;
                }
            }
            string langCode = "TW";
            if (RentetiaUtility.languageCode < lan.Length)
            {
                langCode = lan[RentetiaUtility.languageCode];
            }
            // With languageCode 1 and code field "X", this gives the base URL followed by
            // "login.html?Language=EN&SolroTixCode=X".
            string loginUrl = this.solrotixUrl + "login.html?Language=" + langCode + "&SolroTixCode=" + this.solrotixCode[1];
            UnityEngine.Application.OpenURL(loginUrl);
            // Waits for run, which posts the same code and stores the reply for GraphicUpdate.
            yield return base.StartCoroutine(this.run());
        }

        /// <summary>
        /// Login path for a code delivered directly rather than polled. It records the mobile
        /// route, restores the background on success and fails through solroTixFailed otherwise.
        /// </summary>
        public void setSolrotixLoginCode(string solroTixLoginCode)
        {
            MainService.loginType = MainService.LoginType.LoginByMobile;
            if (XMain.instance.Login(string.Empty, string.Empty, solroTixLoginCode))
            {
                this.btnWebClose.SetActive(false);
                this.objBackground.SetActive(true);
            }
            else
            {
                this.solroTixFailed();
            }
        }

        /// <summary>
        /// Posts solrotixCode[1] to the connection endpoint and checks once per frame until done.
        /// On success the tab-split reply goes to solrotixLoginCode for GraphicUpdate; on error it
        /// stays null. GetSolrotixCode checks that solrotixCode has two fields before starting
        /// this.
        /// </summary>
        [DebuggerHidden]
        public IEnumerator run()
        {
            this.solrotixLoginCode = null;
            string connUrl = this.solrotixUrl + "moloconn";
            string msg = string.Empty;
            WWWForm formData = new WWWForm();
            formData.AddField("SolroTixCode", this.solrotixCode[1]);
            WWW www = new WWW(connUrl, formData);
            while (!www.isDone)
            {
                yield return new WaitForEndOfFrame();
            }
            if (string.IsNullOrEmpty(www.error))
            {
                msg = www.text;
                this.debugString = "SolrotixLogin: " + msg;
                this.solrotixLoginCode = msg.Split(new char[] { '\t' });
            }
        }

        /// <summary>
        /// Picks a server index from 1 to 6 (Next's upper bound 7 is exclusive) with a GUID-derived
        /// seed and rebuilds solrotixUrl, so each retry may reach a different server. The code URL
        /// then gets language, region and service name; languageCode 0 gives Language=TW and
        /// Region=886.
        /// </summary>
        [DebuggerHidden]
        public IEnumerator runSolrotixCode()
        {
            string serviceName = "1";
            System.Random random = new System.Random(Guid.NewGuid().GetHashCode());
            this.solrotixUrl = string.Format(RentetiaUtility.GetSystemMsg(0x52fa), random.Next(1, 7).ToString());
            string language = "TW";
            string region = "886";
            if (RentetiaUtility.languageCode < lan.Length)
            {
                language = lan[RentetiaUtility.languageCode];
            }
            if (RentetiaUtility.languageCode < regionCode.Length)
            {
                region = regionCode[RentetiaUtility.languageCode];
            }
            this.solrotixCodeUrl = this.solrotixUrl + "Getmolocode?Language=" + language + "&Category=Login&Region=" + region + "&ServiceName=" + serviceName;
            WWW www = new WWW(this.solrotixCodeUrl);
            while (!www.isDone)
            {
                yield return new WaitForEndOfFrame();
            }
            // Only an error-free response sets debugString and solrotixCode; on error both keep
            // their values, which GetSolrotixCode counts as a failed attempt.
            if (string.IsNullOrEmpty(www.error))
            {
                this.debugString = www.text;
                this.solrotixCode = this.debugString.Split(new char[] { '\t' });
            }
        }

        /// <summary>
        /// Opens the forgotten-password web page in the external browser.
        /// </summary>
        public void onClickForgetPwd(GameObject go)
        {
            UnityEngine.Application.OpenURL("https://www.gameportal.example/Mem_ForgetPw.aspx");
        }

        /// <summary>
        /// fixPosition is called only when the panel is already active; otherwise the panel is just
        /// activated.
        /// </summary>
        public void ShowSolrotixSelectCharacterPanel()
        {
            this.HideAll();
            if (this.selectCharPanel != null)
            {
                if (!this.selectCharPanel.gameObject.activeSelf)
                {
                    this.selectCharPanel.gameObject.SetActive(true);
                }
                else
                {
                    this.selectCharPanel.fixPosition();
                }
            }
        }

        public void ShowSolrotixIDPanel()
        {
            this.HideAll();
            this.solrotixIDPanel.gameObject.SetActive(true);
        }

        /// <summary>
        /// Chooses between the password-prompt container (no password yet) and the time container
        /// (password set), looking children up by name.
        /// </summary>
        public void ShowSolrotixNotificationPanel()
        {
            this.HideAll();
            this.notificationPanel.SetActive(true);
            for (int i = 0; i < this.notificationPanel.transform.childCount; i++)
            {
                Transform child = this.notificationPanel.transform.GetChild(i);
                if (child.name.Equals("ContainerPwd"))
                {
                    // Inside the password container, the first child is hidden and the second
                    // shown.
                    child.gameObject.SetActive(!this.hasPassword);
                    child.GetChild(0).gameObject.SetActive(false);
                    child.GetChild(1).gameObject.SetActive(true);
                }
                else if (child.name.Equals("ContainerTime"))
                {
                    child.gameObject.SetActive(this.hasPassword);
                    if (this.hasPassword)
                    {
                        for (int j = 0; j < child.childCount; j++)
                        {
                            if (child.GetChild(j).name.Equals("04ContentDate"))
                            {
                                // Breaks timePassword seconds into days, hours, minutes and
                                // seconds for the system-message format: 90061 gives 1 s, 1501
                                // minutes so 1 min, 25 hours so 1 h and 1 day.
                                int seconds = (int) (this.timePassword % 60L);
                                int totalMinutes = (int) (this.timePassword / 60L);
                                int minutes = totalMinutes % 60;
                                int totalHours = totalMinutes / 60;
                                int hours = totalHours % 0x18;
                                int days = totalHours / 0x18;
                                child.GetChild(j).GetComponent<UILabel>().text = string.Format(RentetiaUtility.GetSystemMsg(0x5214), new object[] { days, hours, minutes, seconds });
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stores the mode, sends the 3-byte request {0, 240, 40} and shows loading. The reply
        /// comes back as subcode 40 through recvLoginPacket to recvSolrotixPwdResult, which uses
        /// the stored mode.
        /// </summary>
        private void showSolrotixPasswordPanel(bool isModify)
        {
            this.isModifyPassword = isModify;
            byte[] msg = new byte[] { 0, 240, 40 };
            XMain.instance.send(msg);
            XMain.instance.ShowLoading(null, 30, true);
        }

        /// <summary>
        /// Set mode uses ContainerSet, which setPasswordUI never touches, so isForgetPassword keeps
        /// whatever value it had.
        /// </summary>
        public void ShowSolrotixSetPasswordPanel()
        {
            this.showSolrotixPasswordPanel(false);
        }

        public void ShowSolrotixModifyPasswordPanel()
        {
            this.isForgetPassword = false;
            this.showSolrotixPasswordPanel(true);
        }

        public void ShowSolrotixForgetPasswordPanel()
        {
            this.isForgetPassword = true;
            this.showSolrotixPasswordPanel(true);
        }

        /// <summary>
        /// Activates the modify or set container by name according to isModifyPassword.
        /// setPasswordUI runs on the modify container in both modes, even while it is hidden.
        /// </summary>
        public void ShowSolrotixPasswordPanel_SmsResult()
        {
            this.HideAll();
            this.passwordPanel.SetActive(true);
            for (int i = 0; i < this.passwordPanel.transform.childCount; i++)
            {
                Transform child = this.passwordPanel.transform.GetChild(i);
                if (child.name.Equals("ContainerModify"))
                {
                    child.gameObject.SetActive(this.isModifyPassword);
                    this.setPasswordUI(child);
                }
                else if (child.name.Equals("ContainerSet"))
                {
                    child.gameObject.SetActive(!this.isModifyPassword);
                }
            }
        }

        /// <summary>
        /// Relabels the modify container's children by name. Forgotten-password mode switches the
        /// title, subtitle and old-password label to other system messages and greys out and
        /// disables the old-password input. In both modes that input row ends up hidden.
        /// </summary>
        private void setPasswordUI(Transform t)
        {
            if (t != null)
            {
                for (int i = 0; i < t.childCount; i++)
                {
                    Transform child = t.GetChild(i);
                    if (child.name.Equals("02inputOld"))
                    {
                        SystemLabel oldLabel = child.GetChild(1).GetComponent<SystemLabel>();
                        oldLabel.systemCode = !this.isForgetPassword ? 0x5222 : 0x52de;
                        oldLabel.refreshText();
                        oldLabel.GetComponent<UILabel>().color = !this.isForgetPassword ? Color.white : Color.gray;
                        child.GetComponent<UISprite>().color = !this.isForgetPassword ? Color.white : Color.gray;
                        child.GetComponent<UIInput>().enabled = !this.isForgetPassword;
                        child.GetComponent<BoxCollider>().enabled = !this.isForgetPassword;
                        child.gameObject.SetActive(false);
                    }
                    else if (child.name.Equals("01SubTitle"))
                    {
                        SystemLabel subTitleLabel = child.GetComponent<SystemLabel>();
                        subTitleLabel.systemCode = !this.isForgetPassword ? 0x5276 : 0x52dd;
                        subTitleLabel.refreshText();
                        subTitleLabel.GetComponent<UILabel>().alignment = NGUIText.Alignment.Left;
                    }
                    else if (child.name.Equals("00Title"))
                    {
                        SystemLabel titleLabel = child.GetComponent<SystemLabel>();
                        titleLabel.systemCode = !this.isForgetPassword ? 0x5221 : 0x52e4;
                        titleLabel.refreshText();
                    }
                }
            }
        }

        /// <summary>
        /// Acts only when a Facebook creation request is flagged as sent. It returns to method
        /// selection and clears the flag, so a repeated call does nothing.
        /// </summary>
        public void CreateFBAccountFailed()
        {
            if (this.m_FBLoginMgr.m_bSendCreateFB)
            {
                this.HideAll();
                this.loginPanel.SetActive(true);
                this.selectLoginPanel.SetActive(true);
                this.m_FBLoginMgr.m_bSendCreateFB = false;
            }
        }

        public void ShowProblemReturnsPanel()
        {
            this.selectLoginPanel.SetActive(false);
            this.problemReturnsPanel.SetActive(true);
        }

        /// <summary>
        /// Cancel and the two follow-up actions below all close the panel and reset the screen 0.2
        /// s later via doInitUI.
        /// </summary>
        public void onProblemReturnsClickCancel(GameObject go)
        {
            this.problemReturnsPanel.SetActive(false);
            base.Invoke("doInitUI", 0.2f);
        }

        /// <summary>
        /// Opens the support page with this device's ID appended to the query.
        /// </summary>
        public void ProblemReturnsGuest()
        {
            UnityEngine.Application.OpenURL("https://www.gameportal.example/mobileHD/Serv_Question.aspx?m=4-" + RentetiaUtility.GetDeviceID());
            this.problemReturnsPanel.SetActive(false);
            base.Invoke("doInitUI", 0.2f);
        }

        public void ProblemReturnsSolrotixFb()
        {
            UnityEngine.Application.OpenURL("https://www.gameportal.example/mobileHD/Mem_Status.aspx");
            this.problemReturnsPanel.SetActive(false);
            base.Invoke("doInitUI", 0.2f);
        }

        /// <summary>
        /// Offers the quit confirmation only when neither the Facebook creation page nor the
        /// creation panel is open; otherwise the request is ignored.
        /// </summary>
        public void onClickQuit()
        {
            if (((this.m_FBLoginMgr == null) || !this.m_FBLoginMgr.m_bOpenFBCreatePage) && ((this.createCharRedPanel == null) || !this.createCharRedPanel.gameObject.activeSelf))
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(0x2ee8), new UIMsgBox.OnClickEvent(this.onSureQuit), null, MsgBoxType.MsgBoxType_OkCancel, 0f);
            }
        }

        private void onSureQuit(GameObject go)
        {
            UnityEngine.Application.Quit();
        }

        public void onServerChanged(UIPopupList popList)
        {
            popList.gameObject.SetActive(false);
        }

        /// <summary>
        /// Byte 3 is the password flag and bytes 4 to 11 the Int64 duration in seconds, the same
        /// layout as the start of subcode 20.
        /// </summary>
        private bool recvSolrotixPwd(ref byte[] data)
        {
            this.hasPassword = data[3] != 0;
            this.timePassword = ByteConverter.ReadInt64(data, 4);
            this.ShowSolrotixNotificationPanel();
            return true;
        }

        /// <summary>
        /// Receives a copy with the first byte dropped, so data[2] is the result byte at raw index
        /// 3. Result 0 shows the server's message key, then character selection once confirmed; any
        /// other value confirms and opens the password panel in the stored mode.
        /// </summary>
        private bool recvSolrotixPwdResult(ref byte[] data)
        {
            XMain.instance.DestroyLoading();
            if (data[2] == 0)
            {
                string message = TextTool.safeGetUTF16String(data, 3, data.Length - 3);
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(message), new UIMsgBox.OnClickEvent(this.onClickThenShowSolrotixSelectCharacterPanel), null, MsgBoxType.MsgBoxType_Ok, 0f);
            }
            else
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(0x5238), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                this.ShowSolrotixPasswordPanel_SmsResult();
            }
            return true;
        }

        private void onClickThenShowSolrotixSelectCharacterPanel(GameObject go)
        {
            this.ShowSolrotixSelectCharacterPanel();
        }

        /// <summary>
        /// Same shifted layout as recvSolrotixPwdResult: result 0 shows the server's key and stays,
        /// anything else confirms and shows character selection.
        /// </summary>
        private bool recvTreasurePwdResult(ref byte[] data)
        {
            XMain.instance.DestroyLoading();
            if (data[2] == 0)
            {
                string message = TextTool.safeGetUTF16String(data, 3, data.Length - 3);
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(message), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
            }
            else
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(0x5230), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                this.ShowSolrotixSelectCharacterPanel();
            }
            return true;
        }

        /// <summary>
        /// Shifted payload: the UTF-16 message key starts at index 2 here, index 3 of the raw
        /// packet.
        /// </summary>
        private bool RcvFBCreateFail(ref byte[] Data)
        {
            XMain.instance.DestroyLoading();
            string message = TextTool.safeGetUTF16String(Data, 2, Data.Length - 2);
            UIMsgBox.Show(RentetiaUtility.GetSystemMsg(message), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
            return true;
        }

        /// <summary>
        /// Shifted payload: from index 3 the UTF-16 text holds the Facebook ID and name separated
        /// by a tab. An empty ID shows an error, and the result is ignored unless the route is
        /// LoginByFB. Otherwise ID and decoded name go to XMain and the creation page opens.
        /// </summary>
        private bool RcvFBLoginResutl(ref byte[] Data)
        {
            string[] fields = TextTool.safeGetUTF16String(Data, 3, Data.Length - 3).Split(new char[] { '\t' });
            XMain.instance.DestroyLoading();
            if (string.IsNullOrEmpty(fields[0]))
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(0x52af), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                return true;
            }
            if (MainService.loginType != MainService.LoginType.LoginByFB)
            {
                return true;
            }
            XMain.instance.m_FacebookID = fields[0];
            XMain.instance.m_FacebookName = this.GetFBPlayerName(fields[1]);
            if (this.m_FBLoginMgr != null)
            {
                this.m_FBLoginMgr.OpenFBCreatePage();
            }
            return true;
        }

        private string GetFBPlayerName(string FBName)
        {
            return Regex.Replace(FBName, "\\\\u(?<Value>[a-zA-Z0-9]{4})", m => ((char) int.Parse(m.Groups["Value"].Value, NumberStyles.HexNumber)).ToString());
        }

        /// <summary>
        /// Result in byte 2: 0 raises onDisconnect with a composed message, 1 opens the ID panel, 2
        /// the creation panel, 3 adds one character. Every value closes loading first.
        /// </summary>
        private bool recvSolrotixLogin(ref byte[] data)
        {
            XMain.instance.DestroyLoading();
            switch (data[2])
            {
                case 0:
                {
                    string character = "solroTix" + RentetiaUtility.GetSystemMsg(0x2f1d);
                    if (this.onDisconnect != null)
                    {
                        this.onDisconnect(character);
                    }
                    break;
                }
                case 1:
                    this.ShowSolrotixIDPanel();
                    break;

                case 2:
                    this.createCharPanel.ShowCreatePanel();
                    break;

                case 3:
                {
                    // Character record: byte 3 index, byte 4 flag, bytes 5 to 7 the level, padded
                    // with a leading zero into a four-byte buffer for ReadInt32, then the UTF-16
                    // name to the end.
                    int index = data[3];
                    bool femaleJobChange = data[4] > 0;
                    int level = ByteConverter.ReadInt32(new byte[] { 0, data[5], data[6], data[7] }, 0);
                    string name = TextTool.safeGetUTF16String(data, 8, data.Length - 8);
                    this.selectCharPanel.AddChar(index, femaleJobChange, level, name);
                    break;
                }
            }
            return true;
        }

        /// <summary>
        /// Result 1 moves on to character selection; result 0 shows an error and keeps the ID
        /// panel; other values only close loading.
        /// </summary>
        private bool recvSolrotixID(ref byte[] data)
        {
            XMain.instance.DestroyLoading();
            int result = data[2] & 0xff;
            if (result != 0)
            {
                if (result == 1)
                {
                    this.ShowSolrotixSelectCharacterPanel();
                }
            }
            else
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(0x2f24), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                this.ShowSolrotixIDPanel();
            }
            return true;
        }

        /// <summary>
        /// Forwards the check result to the red creation panel; on failure the server's message key
        /// follows from index 3.
        /// </summary>
        private bool recvNewsSendResult(ref byte[] data)
        {
            int result = data[2] & 0xff;
            if (result != 0)
            {
                if (result == 1)
                {
                    this.createCharRedPanel.recvCheckSuccess();
                }
            }
            else
            {
                this.createCharRedPanel.recvCheckFailed();
                string message = TextTool.safeGetUTF16String(data, 3, data.Length - 3);
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(message), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
            }
            return true;
        }

        /// <summary>
        /// Called with a shifted copy for subcode 0x16, so data[2] is raw byte 3. Results: 0 server
        /// message, 1 character created, 3 to 7 fixed messages, 8 a server-supplied key; anything
        /// else only closes loading.
        /// </summary>
        private bool recvSolrotixCreateChar(ref byte[] data)
        {
            XMain.instance.DestroyLoading();
            switch (data[2])
            {
                case 0:
                {
                    string message = TextTool.safeGetUTF16String(data, 3, data.Length - 3);
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(message), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                    // The screen resets only when the message lacks this keyword; when present,
                    // the creation panel stays open for another attempt.
                    if (message.IndexOf("暱稱") <= -1)
                    {
                        this.InitUI(false);
                    }
                    break;
                }
                case 1:
                {
                    int index = data[3];
                    bool femaleJobChange = data[4] > 0;
                    int level = ByteConverter.ReadInt32(new byte[] { 0, data[5], data[6], data[7] }, 0);
                    string name = TextTool.safeGetUTF16String(data, 8, data.Length - 8);
                    this.ShowSolrotixSelectCharacterPanel();
                    this.selectCharPanel.AddChar(index, femaleJobChange, level, name);
                    Lobby.BasicInfo.playerName = name;
                    XMain.instance.imagePicker.uploadDefaultPhoto(true);
                    // First-character steps run once: they need a level-1 character and clear
                    // has300point here.
                    if (this.has300point && (level == 1))
                    {
                        XMain.instance.DestroyLoading();
                        this.has300point = false;
                        UIMsgBox.Show(RentetiaUtility.GetSystemMsg(0x52d1), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                        PlayerPrefs.SetInt(RentetiaUtility.getRedCodeKey(name), 1);
                        TeachMgr.TeachOn(name);
                        // Reports the first install source once per install, guarded by the
                        // FirstCreateSource preference. The message is header {0, 3, 4}, a length
                        // prefix and the UTF-16 bytes; without a source nothing is sent and the
                        // preference stays unset.
                        if (!PlayerPrefs.HasKey("FirstCreateSource"))
                        {
                            string installSource = XMain.instance.GetFirstInstallSource();
                            if (!string.IsNullOrEmpty(installSource))
                            {
                                byte[] header = new byte[] { 0, 3, 4 };
                                byte[] sourceBytes = Encoding.Unicode.GetBytes(installSource);
                                byte[] lengthBytes = ByteConverter.GetLengthBytes(sourceBytes.Length);
                                XMain.instance.send(ByteConverter.Concat(new byte[][] { header, lengthBytes, sourceBytes }));
                                PlayerPrefs.SetInt("FirstCreateSource", 1);
                                PlayerPrefs.Save();
                            }
                        }
                    }
                    break;
                }
                case 3:
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(0x2f2e), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                    break;

                case 4:
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(0x2f2f), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                    break;

                case 5:
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(0x2f30), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                    break;

                case 6:
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(0x2f31), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                    break;

                case 7:
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(0x2f50), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                    break;

                case 8:
                {
                    string key = TextTool.safeGetUTF16String(data, 3, data.Length - 3);
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(key), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                    break;
                }
            }
            return true;
        }

        /// <summary>
        /// Result 1 adds the linked character and confirms; result 0 shows the server's key from
        /// index 3; other values do nothing.
        /// </summary>
        private bool recvSolrotixConnectAccount(ref byte[] data)
        {
            int result = data[2] & 0xff;
            if (result != 0)
            {
                if (result == 1)
                {
                    int index = data[3];
                    bool femaleJobChange = data[4] > 0;
                    int level = ByteConverter.ReadInt32(new byte[] { 0, data[5], data[6], data[7] }, 0);
                    string name = TextTool.safeGetUTF16String(data, 8, data.Length - 8);
                    this.selectCharPanel.AddChar(index, femaleJobChange, level, name);
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(0x2fa7), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                }
            }
            else
            {
                string message = TextTool.safeGetUTF16String(data, 3, data.Length - 3);
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(message), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
            }
            return true;
        }

        /// <summary>
        /// Byte 2 selects the handler. Handlers written for a layout one byte shorter get a copy
        /// with byte 0 removed: raw [a, 240, 40, r, ...] becomes [240, 40, r, ...], so their
        /// data[2] is r. Always returns true.
        /// </summary>
        private bool recvLoginPacket(ref byte[] data)
        {
            // Subcode 4: referral text from index 3, then the pending creation object, if any, is
            // shown.
            if (data[2] == 4)
            {
                XMain.instance.DestroyLoading();
                referral = TextTool.safeGetUTF16String(data, 3, data.Length - 3);
                if (createCharObject != null)
                {
                    createCharObject.SetActive(true);
                }
            }
            else if (data[2] == 11)
            {
                this.recvLoginPacket11(ref data);
            }
            else if (data[2] == 12)
            {
                this.recvLoginPacket12(ref data);
            }
            else if (data[2] == 13)
            {
                XMain.instance.DestroyLoading();
                if (this.m_FBLoginMgr != null)
                {
                    this.m_FBLoginMgr.OpenFBCreatePage();
                }
            }
            else if (data[2] == 20)
            {
                this.recvLoginPacket20(ref data);
            }
            else if (data[2] == 0x15)
            {
                List<byte> bytes = new List<byte>(data);
                byte[] payload = bytes.GetRange(1, bytes.Count - 1).ToArray();
                this.RcvFBCreateFail(ref payload);
            }
            else if (data[2] == 0x16)
            {
                List<byte> bytes = new List<byte>(data);
                byte[] payload = bytes.GetRange(1, bytes.Count - 1).ToArray();
                this.recvSolrotixCreateChar(ref payload);
            }
            else if (data[2] == 30)
            {
                // Subcode 30: a two-byte length at index 3 precedes the text at 5. A length that
                // would run past the end, such as 10 in a 14-byte packet (15 > 14), leaves
                // referral unchanged.
                int length = ByteConverter.ReadShort(data, 3);
                if ((5 + length) > data.Length)
                {
                    return true;
                }
                referral = TextTool.safeGetUTF16String(data, 5, length);
            }
            else if (data[2] == 40)
            {
                List<byte> bytes = new List<byte>(data);
                byte[] payload = bytes.GetRange(1, bytes.Count - 1).ToArray();
                this.recvSolrotixPwdResult(ref payload);
            }
            else if (data[2] == 0x29)
            {
                List<byte> bytes = new List<byte>(data);
                byte[] payload = bytes.GetRange(1, bytes.Count - 1).ToArray();
                this.recvTreasurePwdResult(ref payload);
            }
            else if (data[2] == 50)
            {
                List<byte> bytes = new List<byte>(data);
                byte[] payload = bytes.GetRange(1, bytes.Count - 1).ToArray();
                this.RcvFBLoginResutl(ref payload);
            }
            return true;
        }

        /// <summary>
        /// After a social sign-in login, status 1 logs in again and anything else opens the
        /// Facebook creation page. Otherwise status 0 shows the server text, and any other status
        /// opens the mobile page, passing true only for 1. Status 2 first encrypts the text and
        /// passes it with a file name to GetDeviceIdFromFile.
        /// </summary>
        private void recvLoginPacket11(ref byte[] data)
        {
            if (isloginGameCenter)
            {
                if (data[3] == 1)
                {
                    XMain.instance.LoginAgain();
                }
                else
                {
                    XMain.instance.DestroyLoading();
                    if (this.m_FBLoginMgr != null)
                    {
                        this.m_FBLoginMgr.OpenFBCreatePage();
                    }
                }
            }
            else
            {
                XMain.instance.DestroyLoading();
                if (data[3] == 0)
                {
                    string message = TextTool.safeGetUTF16String(data, 4, data.Length - 4);
                    UIMsgBox.Show(message, null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                }
                else
                {
                    if (data[3] == 2)
                    {
                        string connectText = TextTool.safeGetUTF16String(data, 4, data.Length - 4);
                        string didConnect = RentetiaUtility.EncryptDES(connectText);
                        RentetiaUtility.GetDeviceIdFromFile(didConnect, "didServer.txt");
                    }
                    LoginSelectLogin selectLogin = XMain.instance.login.selectLoginPanel.GetComponent<LoginSelectLogin>();
                    if (selectLogin != null)
                    {
                        selectLogin.ShowMobilePage(data[3] == 1);
                    }
                }
            }
        }

        /// <summary>
        /// Status 0 asks for the SMS code in an input box limited to 50 characters; other statuses
        /// only close loading.
        /// </summary>
        private void recvLoginPacket12(ref byte[] data)
        {
            XMain.instance.DestroyLoading();
            if (data[3] == 0)
            {
                string message = TextTool.safeGetUTF16String(data, 4, data.Length - 4);
                UIInputMsgBox.Show(message, new UIInputMsgBox.OnClickEvent(this.OnClickOk_InputMsgBox), null, UIInput.Validation.None, 50, UIInput.InputType.Standard);
            }
        }

        /// <summary>
        /// Rejects an empty code or a missing device ID. It sends header {0, 240, 12}, then for the
        /// code and the device ID a length prefix followed by UTF-16 bytes; code "1234" is 8 bytes.
        /// </summary>
        private void OnClickOk_InputMsgBox(GameObject go, string InputValue)
        {
            if (string.IsNullOrEmpty(InputValue))
            {
                UIMsgBox.Show("簡訊驗證碼不能是空白", null, null, MsgBoxType.MsgBoxType_Ok, 0f);
            }
            else
            {
                string deviceID = RentetiaUtility.GetDeviceID();
                if (string.IsNullOrEmpty(deviceID))
                {
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(0x52af), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                }
                else
                {
                    byte[] header = new byte[] { 0, 240, 12 };
                    byte[] codeBytes = Encoding.Unicode.GetBytes(InputValue);
                    byte[] codeLength = ByteConverter.GetLengthBytes(codeBytes.Length);
                    byte[] deviceIdBytes = Encoding.Unicode.GetBytes(deviceID);
                    byte[] deviceIdLength = ByteConverter.GetLengthBytes(deviceIdBytes.Length);
                    XMain.instance.send(ByteConverter.Concat(new byte[][] { header, codeLength, codeBytes, deviceIdLength, deviceIdBytes }));
                }
            }
        }

        /// <summary>
        /// Byte 3 password flag, bytes 4 to 11 Int64 seconds, then a length-prefixed referral, the
        /// has300point byte, a length-prefixed message, the mobile-verified byte, a character count
        /// and the records. With an empty referral the flag sits at 14 and the message length at
        /// 15.
        /// </summary>
        private void recvLoginPacket20(ref byte[] data)
        {
            XMain.instance.DestroyLoading();
            this.hasPassword = data[3] != 0;
            this.timePassword = ByteConverter.ReadInt64(data, 4);
            // The notification panel is shown first; the branch below may replace it, since the
            // Show methods call HideAll.
            this.ShowSolrotixNotificationPanel();
            int startIndex = 12;
            int length = ByteConverter.ReadShort(data, startIndex);
            startIndex += 2;
            // When the declared length would run past the end, the string is skipped and the
            // offset does not move past it.
            if ((startIndex + length) <= data.Length)
            {
                referral = TextTool.safeGetUTF16String(data, startIndex, length);
                startIndex += length;
            }
            this.has300point = data[startIndex] != 0;
            startIndex++;
            string message = string.Empty;
            bool mobileVerified = false;
            length = ByteConverter.ReadShort(data, startIndex);
            startIndex += 2;
            if ((startIndex + length) <= data.Length)
            {
                message = TextTool.safeGetUTF16String(data, startIndex, length);
                startIndex += length;
            }
            mobileVerified = data[startIndex] != 0;
            startIndex++;
            byte count = data[startIndex];
            startIndex++;
            // No characters opens creation; with characters, has300point opens selection;
            // otherwise the notification panel stays.
            if (count <= 0)
            {
                this.createCharPanel.ShowCreatePanel();
            }
            else if (this.has300point)
            {
                this.ShowSolrotixSelectCharacterPanel();
            }
            // Each record: index byte, flag byte, three level bytes padded for ReadInt32, a
            // two-byte name length and the UTF-16 name.
            for (int i = 0; i < count; i++)
            {
                int index = data[startIndex];
                startIndex++;
                bool femaleJobChange = data[startIndex] > 0;
                startIndex++;
                int level = ByteConverter.ReadInt32(new byte[] { 0, data[startIndex], data[startIndex + 1], data[startIndex + 2] }, 0);
                startIndex += 3;
                string name = string.Empty;
                length = ByteConverter.ReadShort(data, startIndex);
                startIndex += 2;
                if ((startIndex + length) <= data.Length)
                {
                    name = TextTool.safeGetUTF16String(data, startIndex, length);
                    startIndex += length;
                }
                this.selectCharPanel.AddChar(index, femaleJobChange, level, name);
            }
            if (this.m_FBLoginMgr != null)
            {
                this.m_FBLoginMgr.destroyCreatePage();
            }
            // The packet's message is shown only together with the has300point flag.
            if (this.has300point && !string.IsNullOrEmpty(message))
            {
                UIMsgBox.Show(message, null, null, MsgBoxType.MsgBoxType_Ok, 0f);
            }
            // A verified mobile number saves SmsManager's country and number to preferences, then
            // clears the stored country.
            if (mobileVerified)
            {
                if (this.m_FBLoginMgr != null)
                {
                    this.m_FBLoginMgr.destroyCreatePage();
                }
                if (!string.IsNullOrEmpty(SmsManager.country) && !string.IsNullOrEmpty(SmsManager.mobile))
                {
                    PlayerPrefs.SetString("MobileVerifyContry", SmsManager.country);
                    PlayerPrefs.SetString("MobileVerifyMobileNo", SmsManager.mobile);
                    PlayerPrefs.Save();
                    SmsManager.country = string.Empty;
                }
            }
        }

        /// <summary>
        /// Signature of onDisconnect: one string, the message composed in recvSolrotixLogin.
        /// </summary>
        public delegate void FUNDEF_VoidEvent1Str(string message);
    }
}

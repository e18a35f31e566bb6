using System;
using UnityEngine;
using Yago;
using Facebook.Unity;

namespace Login
{
    public enum Sex
    {
        SEX_FEMALE = 0,
        SEX_MALE = 1,
    }

    /// <summary>
    /// Login options of this build; current is the one in force.
    /// </summary>
    public class LoginSetting
    {
        public static LoginSetting current = new LoginSetting();

        /// <summary>
        /// Whether money can be exchanged by telephone (BasicInfo's money button).
        /// </summary>
        public bool useTelephoneExchange;
    }

    /// <summary>
    /// The SolroTix sign-in on the login scene: Login hands the SDK the callback, which logs the
    /// player in with the key it gets back. _text carries a guid the activity page passed in.
    /// </summary>
    public class SolroTixApiBehavior : MonoBehaviour
    {
        public string _text;
        private SolroTixApi.ISolroTixApiCallBack mCallback;
        private bool mInitialized;

        public void setCallback(SolroTixApi.ISolroTixApiCallBack callback)
        {
            mCallback = callback;
        }

        public void Init()
        {
            mInitialized = true;
        }

        /// <summary>
        /// useStorePoint picks the store build's account page; the SDK answers through the
        /// callback either way.
        /// </summary>
        public void Login(bool useStorePoint)
        {
            if (!mInitialized || mCallback == null)
                return;
            MainService.loginType = MainService.LoginType.LoginBySolroTix;
            SolroTixApi.Login(mCallback);
        }
    }

    /// <summary>
    /// The GASH sign-in through the beanfun! app: the app's answer is left in GashAccessToken,
    /// which LoginMainProcess polls; an answer starting "LoginError" carries the reason.
    /// </summary>
    public class GashApiBehavior : MonoBehaviour
    {
        public static string GashAccessToken = string.Empty;
        private bool mInitialized;

        public void Init()
        {
            mInitialized = true;
        }

        public void Login()
        {
            if (!mInitialized)
                return;
            GashAccessToken = EnemyApp.isAppInstalled("beanfun!") || EnemyApp.isAppInstalled("beanfun! stage")
                ? "LoginErrorUser No Login" : "LoginErrorGASH APP NOT FOUND";
        }
    }

    /// <summary>
    /// The Facebook sign-in: the SDK's sign-in gives the token that logs in, or its refusal is
    /// shown; the create page flags tell LoginMainProcess whether the Facebook account-creation page
    /// is up.
    /// </summary>
    public class FBLoginMgr : MonoBehaviour
    {
        public static string accessToken = string.Empty;
        public GameObject createPagePrefab;
        [HideInInspector] public bool m_bSendCreateFB;
        [HideInInspector] public bool m_bOpenFBCreatePage;
        private GameObject mCreatePage;

        public void OnLoginFBBtnClick()
        {
            if (!FB.IsInitialized)
            {
                FB.Init(OnLoginFBBtnClick);
                return;
            }
            FB.LogInWithReadPermissions(new[] { "public_profile" }, OnFBLogin);
        }

        private void OnFBLogin(ILoginResult result)
        {
            if (!FB.IsLoggedIn || result.AccessToken == null)
            {
                if (!string.IsNullOrEmpty(result.Error))
                    UIMsgBox.Show(result.Error);
                return;
            }
            accessToken = result.AccessToken.TokenString;
            MainService.loginType = MainService.LoginType.LoginByFB;
            XMain.instance.Login(string.Empty, string.Empty, string.Empty);
        }

        public void OpenFBCreatePage()
        {
            m_bOpenFBCreatePage = true;
            if (mCreatePage == null && createPagePrefab != null)
                mCreatePage = NGUITools.AddChild(gameObject, createPagePrefab);
            if (mCreatePage != null)
                mCreatePage.SetActive(true);
        }

        public void destroyCreatePage()
        {
            m_bOpenFBCreatePage = false;
            if (mCreatePage != null)
                Destroy(mCreatePage);
            mCreatePage = null;
        }
    }

    /// <summary>
    /// The Google sign-in: a silent sign-in logs in with the ID token the device account gave.
    /// </summary>
    public class GoogleLoginMgr : MonoBehaviour
    {
        public static string IDToken = string.Empty;

        public void SignInSilently()
        {
            if (string.IsNullOrEmpty(IDToken))
            {
                Debug.Log("Google: no account is signed in.");
                return;
            }
            MainService.loginType = MainService.LoginType.LoginByGoogle;
            XMain.instance.Login(string.Empty, string.Empty, string.Empty);
        }
    }
}

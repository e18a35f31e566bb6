/*
 * Connects the buttons of an alternative login panel to handlers on a LoginMainProcess and on its
 * Facebook and Google manager components. It hides the Solrotix button when a system-message check
 * passes, and passes close clicks on through the public onClosePage callback.
 */
using UnityEngine;
using Utility;

namespace Login
{
    public class OtherLoginPage : MonoBehaviour
    {
        [SerializeField]
        private UIButton closeButton;
        [SerializeField]
        private UIButton solrotixLoginBtn;
        [SerializeField]
        private UIButton facebookLoginBtn;
        [SerializeField]
        private UIButton gashLoginBtn;
        [SerializeField]
        private UIButton googleLoginBtn;
        [SerializeField]
        private UIButton gamecenterLoginBtn;

        public System.Action onClosePage;

        /// <summary>
        /// Each optional button is wired only if it is assigned. The Facebook and Google buttons
        /// also need their manager component on the same GameObject as mainLogin; without it the
        /// button stays visible but does nothing.
        /// </summary>
        public void Initialize(LoginMainProcess mainLogin)
        {
            var facebook = mainLogin.GetComponent<FBLoginMgr>();
            var google = mainLogin.GetComponent<GoogleLoginMgr>();

            if (solrotixLoginBtn) EventDelegate.Add(solrotixLoginBtn.onClick, mainLogin.doSolroTixLogin);
            if (facebookLoginBtn)
            {
                if (facebook != null) EventDelegate.Add(facebookLoginBtn.onClick, facebook.OnLoginFBBtnClick);
            }

            if (gashLoginBtn) EventDelegate.Add(gashLoginBtn.onClick, mainLogin.onClickGashLogin);
            if (googleLoginBtn && google != null) EventDelegate.Add(googleLoginBtn.onClick, google.SignInSilently);
            if (gamecenterLoginBtn) EventDelegate.Add(gamecenterLoginBtn.onClick, mainLogin.onClickGameCenter);

            // Only the button's GameObject is deactivated; its click handler stays registered.
            if (ShouldHideSolrotixLoginButton())
            {
                NGUITools.SetActive(solrotixLoginBtn.gameObject, false);
            }

            // Unlike the other buttons, closeButton is used without a check, so it must be
            // assigned.
            EventDelegate.Add(closeButton.onClick, HandleClickCloseButton);
        }

        /// <summary>
        /// True only when system message 21178 equals "HIDEMOLO" exactly (ordinal, case-sensitive),
        /// store points are off, and the app is not reported installed. If any one of these fails,
        /// the button stays visible.
        /// </summary>
        private bool ShouldHideSolrotixLoginButton()
        {
            return (RentetiaUtility.GetSystemMsg(21178).Equals("HIDEMOLO", System.StringComparison.Ordinal) 
                && (false == RentetiaUtility.m_UseStorePoint && false == EnemyApp.isSolrotixAppInstalled())) ;
        }

        /// <summary>
        /// If nothing has subscribed to onClosePage, the click has no effect.
        /// </summary>
        private void HandleClickCloseButton()
        {
            if (onClosePage != null)
                onClosePage.Invoke();
        }
    }
}

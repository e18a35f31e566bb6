/*
 * Switches the first login screen between four pages: the main page, an other-login page built at
 * runtime, and two instant-play pages. Awake wires the other-login button, creates the other-login
 * page and subscribes to its close event, then shows the main page. Every method that switches
 * pages sets all four explicitly, so exactly one page is active after each call.
 */
namespace Login
{
    using Lobby;
    using UnityEngine;

    /// <summary> 第一層（主要）Login 切換控制 </summary>
    public class LoginSelectLogin : MonoBehaviour
    {
        [SerializeField]
        private LoginMainProcess mainLogin;
        [SerializeField]
        private UIButton otherLoginBtn;
        [SerializeField]
        private GameObject mainLoginPage;
        [SerializeField]
        private GameObject otherLoginPrefabOfAndroid;
        [SerializeField]
        private GameObject otherLoginPrefabOfIOS;
        private GameObject otherLoginPage;
        [SerializeField]
        private GameObject instantPlayPage;
        [SerializeField]
        private GameObject instantPlayHasRolePage;

        private void Awake()
        {
            EventDelegate.Add(otherLoginBtn.onClick, HandleClickOtherLoginBtn);

            // Must run before ResetToDefaut, which hides otherLoginPage and so needs it created
            // first.
            InitializeOtherLoginPage();
            ResetToDefaut();
        }

        private void InitializeOtherLoginPage()
        {
            // Built from the Android prefab as a child of this object; its OtherLoginPage gets
            // mainLogin and reports closing through onClosePage, which brings back the main page.
            otherLoginPage = NGUITools.AddChild(this.gameObject, otherLoginPrefabOfAndroid);
            var otherLogin = otherLoginPage.GetComponent<OtherLoginPage>();
            otherLogin.Initialize(mainLogin);
            
            otherLogin.onClosePage += HandleCloseOtherLoginPage;
        }

        /// <summary> 初始化 UI </summary>
        public void ResetToDefaut()
        {
            NGUITools.SetActive(mainLoginPage, true);
            NGUITools.SetActive(otherLoginPage, false);
            NGUITools.SetActive(instantPlayPage, false);
            NGUITools.SetActive(instantPlayHasRolePage, false);
        }

        // 點擊其他登入按鈕
        private void HandleClickOtherLoginBtn()
        {
            NGUITools.SetActive(mainLoginPage, false);
            NGUITools.SetActive(otherLoginPage, true);
            NGUITools.SetActive(instantPlayPage, false);
            NGUITools.SetActive(instantPlayHasRolePage, false);
        }

        // 點擊第二層關閉按鈕
        private void HandleCloseOtherLoginPage()
        {
            NGUITools.SetActive(mainLoginPage, true);
            NGUITools.SetActive(otherLoginPage, false);
            NGUITools.SetActive(instantPlayPage, false);
            NGUITools.SetActive(instantPlayHasRolePage, false);
        }

        public void ShowMobilePage(bool a_hasRole)
        {
            NGUITools.SetActive(mainLoginPage, false);
            NGUITools.SetActive(otherLoginPage, false);
            // a_hasRole picks the instant-play page: true shows instantPlayHasRolePage, false
            // shows instantPlayPage.
            NGUITools.SetActive(instantPlayPage, !a_hasRole);
            NGUITools.SetActive(instantPlayHasRolePage, a_hasRole);
        }
    }
}

// The host's part and no more: it sets the PlayerPrefs given as arguments (the settings that point the
// program at this machine), creates the root GameObject "DorleNex Online" with XMain on it as the boot
// scene does, and runs the engine stand-in's frames in real time until Application.Quit. Scenes load
// empty here, so where a scene's own script would act the host makes that one call: with --login, the
// login screen's account login once the login scene has loaded, the lobby scene's request for the
// LobbyPanel once the lobby scene has loaded, and the end of the lobby's loading once it has its basic
// info. A message box shown is printed; a console line "ok" or "cancel" clicks its button.
//   start [--pref Key=Value]... [--login account password]
using System;
using System.Collections.Concurrent;
using System.Reflection;
using UnityEngine;

public static class Program
{
    static string account;
    static string password;
    static bool loginMade;
    static bool lobbyHadInfo;
    static string shownBoxText;
    static readonly ConcurrentQueue<string> answers = new ConcurrentQueue<string>();

    static int Main(string[] args)
    {
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--pref" && i + 1 < args.Length && args[i + 1].IndexOf('=') > 0)
            {
                string pref = args[++i];
                int eq = pref.IndexOf('=');
                PlayerPrefs.SetString(pref.Substring(0, eq), pref.Substring(eq + 1));
                Debug.Log("Host: PlayerPrefs " + pref);
            }
            else if (args[i] == "--login" && i + 2 < args.Length)
            {
                account = args[++i];
                password = args[++i];
            }
            else
            {
                Console.Error.WriteLine("usage: start [--pref Key=Value]... [--login account password]");
                return 2;
            }
        }
        PlayerPrefs.Save();

        XMain main = Boot();
        main.OnLoadedScene += OnLoadedScene;
        // Ctrl+C asks for Application.Quit on the next frame; XMain may refuse it (in the lobby it
        // asks to log out first), and a second Ctrl+C ends the process.
        bool stopAsked = false, stopping = false;
        Console.CancelKeyPress += (s, e) =>
        {
            if (stopping)
                return;
            stopping = stopAsked = true;
            e.Cancel = true;
        };
        new System.Threading.Thread(ReadAnswers) { IsBackground = true }.Start();
        Debug.Log("Host: running frames until Application.Quit (Ctrl+C)");
        EngineHost.paced = true;
        while (!EngineHost.quitRequested)
        {
            if (stopAsked)
            {
                stopAsked = false;
                Debug.Log("Host: Ctrl+C, Application.Quit");
                Application.Quit();
            }
            EngineHost.RunFrame();
            bool hasInfo = !XMain.isDestroy && XMain.instance.lobby != null && XMain.instance.lobby.isRecvBasicInfo;
            if (hasInfo && !lobbyHadInfo)
            {
                Debug.Log("Host: the lobby has the basic info of " + Lobby.BasicInfo.playerName);
                LobbyLoaded();
            }
            lobbyHadInfo = hasInfo;
            if (!XMain.isDestroy)
                MessageBox(XMain.instance.GetComponentInChildren<UIMsgBox>(true));
        }
        EngineHost.RunUntilQuit();
        Debug.Log("Host: quit");
        return 0;
    }

    /// <summary>
    /// The boot scene's root as XMain uses it: XMain with the screenshot mask, the UI camera, the
    /// loading panel with the input box, the message box, the photo picker and the in-app purchase
    /// controller (their widgets hold text and state; nothing is drawn).
    /// </summary>
    public static XMain Boot()
    {
        GameObject root = new GameObject("DorleNex Online");
        GameObject mask = Child<Transform>(root, "screenshotMask").gameObject;
        Camera camera = Child<Camera>(root, "UICamera");
        camera.gameObject.AddComponent<UICamera>();

        Public.Loading loading = Child<Public.Loading>(root, "Loading");
        loading.cameraFirst = camera;
        loading.progressLabel = Child<UILabel>(loading.gameObject, "progressLabel");
        GameObject transparent = Child<Transform>(loading.gameObject, "transparentPanel").gameObject;
        GameObject fullScreen = Child<Transform>(loading.gameObject, "fullScreenPanel").gameObject;
        transparent.SetActive(false);
        fullScreen.SetActive(false);
        Serialized(loading, "transparentPanel", transparent);
        Serialized(loading, "fullScreenPanel", fullScreen);
        Serialized(loading, "lblMsg", Child<UILabel>(loading.gameObject, "lblMsg"));
        Serialized(loading, "lblMsgNew", Child<UILabel>(loading.gameObject, "lblMsgNew"));
        Serialized(loading, "progressBar", Child<UISprite>(loading.gameObject, "progressBar"));
        Serialized(loading, "progressIcon", Child<UISprite>(loading.gameObject, "progressIcon"));
        // The text-input prompt, found under the loading object; hidden, so its Awake (which hooks
        // its buttons) runs on its first Show.
        GameObject inputGo = Child<Transform>(loading.gameObject, "UIInputMsgBox").gameObject;
        inputGo.SetActive(false);
        UIInputMsgBox input = inputGo.AddComponent<UIInputMsgBox>();
        input.m_Input = Child<UIInput>(inputGo, "Input");
        input.m_Input.label = Child<UILabel>(input.m_Input.gameObject, "Label");
        input.m_Message = Child<UILabel>(inputGo, "Message");
        input.m_OkBtn = Child<UIButton>(inputGo, "Ok");
        input.m_CancelBtn = Child<UIButton>(inputGo, "Cancel");
        input.m_BGWidget = Child<UIWidget>(inputGo, "BG");
        input.m_MessageWidget = Child<UIWidget>(inputGo, "MessageArea");

        UIMsgBox box = Child<UIMsgBox>(root, "UIMsgBox");
        box.m_Title = Child<UILabel>(box.gameObject, "Title");
        box.m_Message = Child<UILabel>(box.gameObject, "Message");
        box.m_OkBtnCaption = Child<UILabel>(box.gameObject, "OkCaption");
        box.m_CancelBtnCaption = Child<UILabel>(box.gameObject, "CancelCaption");
        box.m_OnlyOkBtnCaption = Child<UILabel>(box.gameObject, "OnlyOkCaption");
        box.m_OkBtn = Child<UIButton>(box.gameObject, "Ok");
        box.m_OnlyOkBtn = Child<UIButton>(box.gameObject, "OnlyOk");
        box.m_CancelBtn = Child<UIButton>(box.gameObject, "Cancel");
        box.m_BGWidget = Child<UIWidget>(box.gameObject, "BG");
        box.m_MessageWidget = Child<UIWidget>(box.gameObject, "MessageArea");
        box.m_ShowAgainBtn = Child<UISprite>(box.gameObject, "ShowAgain");
        box.gameObject.SetActive(false);

        Public.ImagePicker picker = Child<Public.ImagePicker>(root, "ImagePicker");
        picker.selectPage = Child<UIWidget>(picker.gameObject, "selectPage").gameObject;
        picker.btnSelectFromPhoto = Child<UIButton>(picker.selectPage, "btnSelectFromPhoto").gameObject;
        picker.btnSelectFromCamera = Child<UIButton>(picker.selectPage, "btnSelectFromCamera").gameObject;
        picker.btnSelectDelete = Child<UIButton>(picker.selectPage, "btnSelectDelete").gameObject;
        picker.btnSelectClose = Child<UIButton>(picker.selectPage, "btnSelectClose").gameObject;
        picker.btnSelectDefaultPhoto = Child<UIButton>(picker.selectPage, "btnSelectDefaultPhoto").gameObject;

        // The in-app purchase controller XMain.Awake sets up and the purchase jobs find under the
        // root; its editor inventory texts are read only in the editor.
        Child<Lobby.InAppPurchase>(root, "InAppPurchase");

        XMain main = root.AddComponent<XMain>();
        main.screenshotMask = mask;
        main._loading = loading;
        main.imagePicker = picker;
        Debug.Log("Host: created \"DorleNex Online\" with XMain");
        return main;
    }

    static T Child<T>(GameObject parent, string name) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    // A field the scene sets though the script keeps it private ([SerializeField]).
    static void Serialized(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    static void OnLoadedScene(object sender, string scene)
    {
        Debug.Log("Host: scene " + scene + " loaded");
        if (account == null)
            return;
        if (scene.StartsWith("Login") && !loginMade)
            loginMade = Login(account, password);
        else if (scene.StartsWith("Lobby") && XMain.instance.lobby == null)
        {
            Debug.Log("Host: the lobby scene asks for LobbyPanel");
            Public.BundleLoader.Create("LobbyPanel", null);
        }
    }

    /// <summary>
    /// The lobby scene's end of loading, as GameSelect.HideLoading makes it once the lobby has its
    /// basic info: message boxes held while the lobby loaded are shown (RulePanel.onClickAgree),
    /// and the loading overlay ends.
    /// </summary>
    public static void LobbyLoaded()
    {
        Debug.Log("Host: the lobby scene ends its loading");
        UIMsgBox.loadingLobby = false;
        UIMsgBox.OnLobbyLoaded();
        XMain.instance.DestroyLoading();
    }

    static void ReadAnswers()
    {
        string line;
        while ((line = Console.ReadLine()) != null)
            answers.Enqueue(line.Trim().ToLowerInvariant());
    }

    /// <summary>
    /// Prints the message box when it shows another message, and clicks the button a console line
    /// names (ok or cancel) as a user's touch would.
    /// </summary>
    static void MessageBox(UIMsgBox box)
    {
        bool shown = box != null && box.gameObject.activeInHierarchy;
        string text = shown ? box.m_Title.text + ": " + box.m_Message.text : null;
        if (shown && text != shownBoxText)
            Debug.Log("Host: message box \"" + text + "\" (" + (box.m_CancelBtn.gameObject.activeSelf ? "ok or cancel" : "ok") + ")");
        shownBoxText = text;
        string answer;
        if (!answers.TryDequeue(out answer) || !shown)
            return;
        UIButton button = answer == "cancel" ? box.m_CancelBtn : answer != "ok" ? null : box.m_OnlyOkBtn.gameObject.activeSelf ? box.m_OnlyOkBtn : box.m_OkBtn;
        if (button == null || !button.gameObject.activeInHierarchy)
            return;
        Debug.Log("Host: " + answer + " clicked");
        UICamera.Notify(button.gameObject, "OnClick", null);
    }

    /// <summary>
    /// The login screen (inactive: nothing is drawn; it holds the panels it shows and hides) registers
    /// with XMain as its Start does; then the account login as its buttons make it
    /// (onClickNormalLogin, onClickNormalLoginOK).
    /// </summary>
    public static bool Login(string account, string password)
    {
        GameObject screen = new GameObject("LoginMainProcess");
        screen.SetActive(false);
        Login.LoginMainProcess login = screen.AddComponent<Login.LoginMainProcess>();
        login.m_FBLoginMgr = screen.AddComponent<Login.FBLoginMgr>();
        // The panels and buttons the screen shows and hides (InitUI sets them up again after a refusal).
        foreach (string part in new[] { "loginPanel", "selectLoginPanel", "btnNormalLogin", "btnInstantLogin", "forgetPwd", "serverPopList", "objBackground", "btnWebClose" })
            typeof(Login.LoginMainProcess).GetField(part).SetValue(login, Child<Transform>(screen, part).gameObject);
        login.selectLoginPanel.AddComponent<Login.LoginSelectLogin>();
        XMain.instance.loginCreated(login);
        MainService.loginType = MainService.LoginType.LoginByOldAccount;
        Debug.Log("Host: login as " + account);
        return XMain.instance.Login(account, password, string.Empty);
    }
}

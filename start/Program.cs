// The host's part and no more: it sets the PlayerPrefs given as arguments (the settings that point the
// program at this machine), creates the root GameObject "DorleNex Online" with XMain on it as the boot
// scene does, and runs the engine stand-in's frames in real time until Application.Quit. Scenes load
// empty here, so where a scene's own script would act the host makes that one call: with --login, the
// login screen's account login once the login scene has loaded, and the lobby scene's request for
// the LobbyPanel once the lobby scene has loaded.
//   start [--pref Key=Value]... [--login account password]
using System;
using UnityEngine;

static class Program
{
    static string account;
    static string password;
    static bool loginMade;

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
        }
        EngineHost.RunUntilQuit();
        Debug.Log("Host: quit");
        return 0;
    }

    /// <summary>
    /// The boot scene's root: XMain with the screenshot mask and the UI camera it uses.
    /// </summary>
    public static XMain Boot()
    {
        GameObject root = new GameObject("DorleNex Online");
        GameObject mask = new GameObject("screenshotMask");
        mask.transform.parent = root.transform;
        GameObject camera = new GameObject("UICamera");
        camera.transform.parent = root.transform;
        camera.AddComponent<Camera>();
        camera.AddComponent<UICamera>();
        XMain main = root.AddComponent<XMain>();
        main.screenshotMask = mask;
        Debug.Log("Host: created \"DorleNex Online\" with XMain");
        return main;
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
    /// The login screen (inactive: it has no UI here) registers with XMain as its Start does; then
    /// the account login as its buttons make it (onClickNormalLogin, onClickNormalLoginOK).
    /// </summary>
    public static bool Login(string account, string password)
    {
        GameObject screen = new GameObject("LoginMainProcess");
        screen.SetActive(false);
        Login.LoginMainProcess login = screen.AddComponent<Login.LoginMainProcess>();
        login.m_FBLoginMgr = screen.AddComponent<Login.FBLoginMgr>();
        XMain.instance.loginCreated(login);
        MainService.loginType = MainService.LoginType.LoginByOldAccount;
        Debug.Log("Host: login as " + account);
        return XMain.instance.Login(account, password, string.Empty);
    }
}

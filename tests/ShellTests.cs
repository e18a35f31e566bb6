using System.Collections;
using AssetBundles;
using System.IO;
using System.Text;
using UnityEngine;
using Utility;
using Xunit;
using UnityEngine.SceneManagement;

public class ShellTests
{
    /// <summary>Runs a coroutine of plain (nested) enumerators to its end, as the frame loop would.</summary>
    static void Run(IEnumerator routine)
    {
        while (routine.MoveNext())
        {
            if (routine.Current is IEnumerator nested)
                Run(nested);
        }
    }

    static string ShippedSystemText([System.Runtime.CompilerServices.CallerFilePath] string testFile = "")
    {
        return File.ReadAllText(Path.Combine(Path.GetDirectoryName(testFile), "..", "src", "Data", "SystemTxt.txt"));
    }

    [Fact]
    public void ShippedSystemTextIsReadAsXMainFeedsIt()
    {
        string[] lines = ShippedSystemText().Split(new string[] { "\r\n", "\n" }, System.StringSplitOptions.None);
        Assert.True(RentetiaUtility.initSystemMsgs(lines));

        Assert.Equal("ENABLE_SERVER_LIST", RentetiaUtility.GetSystemMsg(12189));
        Assert.Equal(3, RentetiaUtility.GetSystemMsg(12182).Split(',').Length);
        Assert.Equal(RentetiaUtility.GetSystemMsg(21), RentetiaUtility.GetSystemMsg("21"));
        Assert.Equal(RentetiaUtility.GetSystemMsg(21), DalleTia.GetSystemMsg(21));
        Assert.Equal(string.Empty, RentetiaUtility.GetSystemMsg(987654));
        Assert.Equal("星幣獎", RentetiaUtility.GetSystemMsg("星幣獎"));
        Assert.False(RentetiaUtility.initSystemMsgs(new string[] { "# only a comment", "", "no separator" }));
    }

    [Fact]
    public void VersionMapAnswersItsKeysAndReplacesTheOldMap()
    {
        RentetiaUtility.initSceneVerMaps("Ver,5.30\r\nVerFree,5.22\r\ngame07,0A1B2C3D\r\nbroken line\r\n");
        Assert.Equal("5.22", RentetiaUtility.getCRC32inVer("VerFree"));
        Assert.Equal("0A1B2C3D", RentetiaUtility.getCRC32inVer("game07"));
        Assert.Equal(string.Empty, RentetiaUtility.getCRC32inVer("GoogleDie"));

        RentetiaUtility.initSceneVerMaps("GoogleDie,1");
        Assert.Equal("1", RentetiaUtility.getCRC32inVer("GoogleDie"));
        Assert.Equal(string.Empty, RentetiaUtility.getCRC32inVer("game07"));
    }

    [Fact]
    public void Crc32CheckPassesOnTheListedFileAndFailsOtherwise()
    {
        string name = "ShellTests-" + System.Guid.NewGuid().ToString("N");
        File.WriteAllBytes(RentetiaUtility.GetDocFileName(name), Encoding.ASCII.GetBytes("123456789"));
        RentetiaUtility.initSceneVerMaps(name + ",CBF43926\nother.bin,CBF43926");

        var ok = new CoroutineResult<bool>();
        Run(RentetiaUtility.isCRC32OK(name, ok));
        Assert.True(ok.Value);
        Assert.Equal("CBF43926", RentetiaUtility.GetCRC32inPrefs(name));

        File.WriteAllBytes(RentetiaUtility.GetDocFileName(name), Encoding.ASCII.GetBytes("123456780"));
        var changed = new CoroutineResult<bool>();
        Run(RentetiaUtility.isCRC32OK(name, changed));
        Assert.False(changed.Value);
        Assert.Null(changed.Exception);

        var unlisted = new CoroutineResult<bool>();
        Run(RentetiaUtility.isCRC32OK(name + ".manifest", unlisted));
        Assert.False(unlisted.Value);
        Assert.Equal(CoroutineError.CouldNotFoundCRC32List, unlisted.Error);

        File.Delete(RentetiaUtility.GetDocFileName(name));
        PlayerPrefs.DeleteKey("CRC32." + name);
    }

    [Fact]
    public void DownloadLinksFollowTheHostSetting()
    {
        PlayerPrefs.SetString(RentetiaUtility.DownloadBaseUrlKey, "http://127.0.0.1:8080, http://127.0.0.1:8081/");
        try
        {
            RentetiaUtility.setBaseURL(string.Empty);
            Assert.Equal("http://127.0.0.1:8080/" + RentetiaUtility.sceneVer, RentetiaUtility.GetDownloadLink(RentetiaUtility.sceneVer, 0));
            Assert.Equal("http://127.0.0.1:8081/lobby", RentetiaUtility.GetDownloadLink("lobby", 1));
            Assert.Equal("http://127.0.0.1:8081/lobby", RentetiaUtility.GetDownloadLink("lobby", 5));

            RentetiaUtility.baseUrlIndex = 1;
            Assert.Equal("http://127.0.0.1:8081/GameHelp/a.png", RentetiaUtility.GetFullDownloadPath("GameHelp/a.png"));
        }
        finally
        {
            PlayerPrefs.DeleteKey(RentetiaUtility.DownloadBaseUrlKey);
        }

        RentetiaUtility.setBaseURL("CN");
        Assert.Equal(0, RentetiaUtility.baseUrlIndex);
        Assert.DoesNotContain("127.0.0.1", RentetiaUtility.GetFullDownloadPath(string.Empty));
    }

    [Fact]
    public void SettingsSurviveASaveAndALoad()
    {
        Settings settings = Settings.LoadSettings();
        float volume = settings.soundVolume;
        bool marquee2 = settings.marquee2;
        string user = settings.userName;
        try
        {
            settings.soundVolume = 0.25f;
            settings.marquee2 = !marquee2;
            settings.userName = "tester,secret";
            settings.Save();

            Settings loaded = Settings.LoadSettings();
            Assert.Equal(0.25f, loaded.soundVolume);
            Assert.Equal(!marquee2, loaded.marquee2);
            Assert.Equal("tester,secret", loaded.userName);
        }
        finally
        {
            settings.soundVolume = volume;
            settings.marquee2 = marquee2;
            settings.userName = user;
            settings.Save();
        }
    }
    sealed class Listener : Public.AsyncOperationListener
    {
        public bool Finished;
        public string Error;
        public override void OnFinish() { Finished = true; }
        public override void OnFailed(string error) { Error = error; }
    }

    [Fact]
    public void SceneBundleLoadsFromTheDownloadFolderAndAMissingOneFails()
    {
        EngineHost.Reset();
        string name = "shelltests-" + System.Guid.NewGuid().ToString("N");
        File.WriteAllBytes(RentetiaUtility.GetDocFileName(name), new byte[] { 1, 2, 3 });
        AssetBundleManager.SetSourceAssetBundleURL("file:////no-such-device-folder/uData/");

        var loaded = new Listener();
        AssetBundleLoadOperation load = AssetBundleManager.LoadLevelAsync(name, "Login", false, loaded);
        Assert.True(EngineHost.RunUntil(() => !load.MoveNext(), 10));
        Assert.True(loaded.Finished);
        Assert.Equal("Login", SceneManager.GetActiveScene().name);
        Assert.Null(AssetBundleManager.getError(name));
        AssetBundleManager.UnloadAssetBundle(name);

        var missing = new Listener();
        AssetBundleLoadOperation fail = AssetBundleManager.LoadLevelAsync(name + ".gone", "Lobby", false, missing);
        Assert.False(fail.MoveNext());
        Assert.NotNull(missing.Error);
        Assert.NotNull(AssetBundleManager.getError(name + ".gone"));
        AssetBundleManager.UnloadAssetBundle(name + ".gone");
        Assert.Null(AssetBundleManager.getError(name + ".gone"));

        File.Delete(RentetiaUtility.GetDocFileName(name));
    }

    [Fact]
    public void AnUpdatePackageWhoseCrcNoMirrorMatchesIsNotOffered()
    {
        EngineHost.Reset();
        new GameObject("DorleNex Online").AddComponent<XMain>().enabled = false;
        string folder = Path.Combine(Path.GetTempPath(), "ShellTests-" + System.Guid.NewGuid().ToString("N"));
        string apk = RentetiaUtility.getApkFileName();
        Directory.CreateDirectory(Path.Combine(folder, "a"));
        Directory.CreateDirectory(Path.Combine(folder, "b"));
        File.WriteAllBytes(Path.Combine(folder, "a", apk), new byte[] { 1, 2, 3 });
        File.WriteAllBytes(Path.Combine(folder, "b", apk), new byte[] { 4, 5, 6 });
        RentetiaUtility.initSceneVerMaps("Ver,99.0\r\n" + apk + ",CBF43926");
        PlayerPrefs.SetString(RentetiaUtility.DownloadBaseUrlKey, new System.Uri(Path.Combine(folder, "a")) + "/," + new System.Uri(Path.Combine(folder, "b")) + "/");
        try
        {
            RentetiaUtility.setBaseURL(string.Empty);
            RentetiaUtility.m_UseStorePoint = true;      // the build that updates itself from the mirrors
            XMain.instance.StartCoroutine(XMain.instance.checkAppVer());
            Assert.True(EngineHost.RunUntil(() => EngineHost.quitRequested, 300));
            Assert.Equal(string.Empty, typeof(XMain).GetField("updateApk", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(XMain.instance));
        }
        finally
        {
            RentetiaUtility.m_UseStorePoint = false;
            PlayerPrefs.DeleteKey(RentetiaUtility.DownloadBaseUrlKey);
            RentetiaUtility.setBaseURL(string.Empty);
            RentetiaUtility.initSceneVerMaps(string.Empty);
            EngineHost.Reset();
            XMain.isDestroy = false;     // set by XMain's OnApplicationQuit
            Directory.Delete(folder, true);
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;
using Utility;
using Xunit;

/// <summary>
/// XMain run through the engine loop against the server stand-in (stubs/Server, in-process), booted
/// and logged in by start/'s host code: version check, downloads and system text to the login
/// scene, a refused and an accepted login, the lobby's basic info and games, a game's seat entry.
/// </summary>
public class StartTests
{
    static string Src([CallerFilePath] string testFile = "")
    {
        return Path.Combine(Path.GetDirectoryName(testFile), "..", "src");
    }

    [Fact]
    public void StartsThroughDownloadsToLoginLobbyAndASeat()
    {
        string oldPath = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
        string dataPath = Path.Combine(Path.GetTempPath(), "StartTests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataPath);
        EngineHost.Reset();

        using (Server.StandInServer server = new Server.StandInServer("tester", "secret",
            File.ReadAllText(Path.Combine(Src(), "Data", "SystemTxt.txt")), new[] { 7 }, 0, 0))
        {
            server.Start();
            PlayerPrefs.SetString("TheServerList", "127.0.0.1:" + server.TcpPort);
            PlayerPrefs.SetString("DownloadBaseURL", server.BaseUrls);
            EngineHost.paced = true;     // frames in real time, as the network thread runs in it
            try
            {
                Program.Boot();

                Assert.True(EngineHost.RunUntil(() => XMain.instance.isInLogin(), 600));
                Assert.Equal("ENABLE_SERVER_LIST", RentetiaUtility.GetSystemMsg(12189));
                Assert.True(File.Exists(RentetiaUtility.GetDocFileName("login")));

                Assert.True(Program.Login("tester", "wrong"));
                UILabel message = XMain.instance.GetComponentInChildren<UIMsgBox>(true).m_Message;
                Assert.True(EngineHost.RunUntil(() => UIMsgBox.IsShow(), 600));
                Assert.Equal(RentetiaUtility.GetSystemMsg(19) + "Wrong account or password for 'tester'.", message.text);
                Assert.True(XMain.instance.isInLogin());
                UIMsgBox box = XMain.instance.GetComponentInChildren<UIMsgBox>(true);
                XMain.instance.login.loginPanel.SetActive(false);
                UICamera.Notify(box.m_OnlyOkBtn.gameObject, "OnClick", null);      // OK: the login screen is set up again
                Assert.True(EngineHost.RunUntil(() => XMain.instance.login.loginPanel.activeSelf, 100));

                Assert.True(Program.Login("tester", "secret"));
                Assert.True(EngineHost.RunUntil(() => XMain.instance.isInLobby(), 600));
                Public.BundleLoader.Create("LobbyPanel", null);      // as the lobby scene does (start/ too)
                Assert.True(EngineHost.RunUntil(() => XMain.instance.lobby != null && XMain.instance.lobby.isRecvBasicInfo, 600));
                Assert.Equal("tester", Lobby.BasicInfo.playerName);
                FieldInfo enabled = typeof(Lobby.GameSelect).GetField("mCachedEnableList", BindingFlags.NonPublic | BindingFlags.Static);
                Assert.True(EngineHost.RunUntil(() => enabled.GetValue(null) is List<int> games && games.Contains(7), 100));

                byte[] answer = null;
                GameNetworkMgr.OnRcvNetworkData.Add((ref byte[] data) => answer = data);
                GameNetworkMgr.InitData(7);
                Assert.True(EngineHost.RunUntil(() => XMain.instance.IsMultiServiceConnected(A.Link.MainServiceCode + 7), 150));
                Assert.True(GameNetworkMgr.Current.Write(new byte[] { 11, 0, 3 }));
                Assert.True(EngineHost.RunUntil(() => answer != null, 150));
                byte[] seated = new byte[102];      // 11, the seat, zeros (README, "Seat entry")
                seated[0] = 11;
                seated[2] = 3;
                Assert.Equal(seated, answer);
            }
            finally
            {
                EngineHost.paced = false;
                GameNetworkMgr.Destroy();
                XMain.isDestroy = true;      // ends XMain's network thread
                Thread.Sleep(100);
                EngineHost.Reset();
                XMain.isDestroy = false;
                XMain._currentLoadSceneName = null;
                UIMsgBox.loadingLobby = false;
                Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", oldPath);
                EngineHost.Reset();
                try { Directory.Delete(dataPath, true); } catch (IOException) { }
            }
        }
    }
}

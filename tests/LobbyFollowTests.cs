using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using Lobby;
using UnityEngine;
using Xunit;

/// <summary>
/// The lobby's follow panel, run on XMain's tick against the server stand-in: its first pass asks
/// for players to follow, and a player's follow button then asks to follow that player.
/// </summary>
public class LobbyFollowTests
{
    static string Src([CallerFilePath] string testFile = "")
    {
        return Path.Combine(Path.GetDirectoryName(testFile), "..", "src");
    }

    static bool Logged(StringWriter log, string line)
    {
        lock (Console.Out)
            return log.ToString().Contains(line);
    }

    [Fact]
    public void TheFollowPanelAsksForFollowsThenTakesAFollowButton()
    {
        string oldPath = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
        string dataPath = Path.Combine(Path.GetTempPath(), "LobbyFollowTests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataPath);
        EngineHost.Reset();
        FieldInfo systemTextLoaded = typeof(XMain).GetField("downloadSystemTxt", BindingFlags.NonPublic | BindingFlags.Static);
        systemTextLoaded.SetValue(null, false);
        FieldInfo reportUrl = typeof(ErrorReport).GetField("postURL", BindingFlags.NonPublic | BindingFlags.Static);
        object oldReportUrl = reportUrl.GetValue(null);
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);

        using (Server.StandInServer server = new Server.StandInServer("tester", "secret",
            File.ReadAllText(Path.Combine(Src(), "Data", "SystemTxt.txt")), new[] { 7 }, 0, 0))
        {
            server.Start();
            PlayerPrefs.SetString("TheServerList", "127.0.0.1:" + server.TcpPort);
            PlayerPrefs.SetString("DownloadBaseURL", server.BaseUrls);
            reportUrl.SetValue(null, server.BaseUrls.Split(',')[0] + "ErrorReport");     // a handler's exception shows in the server's log
            EngineHost.paced = true;
            try
            {
                Program.Boot();
                Assert.True(EngineHost.RunUntil(() => XMain.instance.isInLogin(), 600));
                GameSelect.Dispose();
                Assert.True(Program.Login("tester", "secret"));
                Assert.True(EngineHost.RunUntil(() => XMain.instance.isInLobby(), 600));
                Public.BundleLoader.Create("LobbyPanel", null);
                Assert.True(EngineHost.RunUntil(() => XMain.instance.lobby != null && XMain.instance.lobby.isRecvBasicInfo, 600));
                Lobby.Lobby lobby = XMain.instance.lobby;
                Program.LobbyLoaded();
                lobby.ChatRoom = Lobby20bTests.Child<ChatRoom>(lobby.gameObject, "ChatRoom");

                // The follow panel as the lobby prefab holds it: its widget, the slots' parent and
                // the slot prefab.
                var go = new GameObject("FollowPanel");
                go.SetActive(false);
                go.transform.parent = lobby.transform;
                FollowPanel panel = go.AddComponent<FollowPanel>();
                panel.wideget = go.AddComponent<UIWidget>();
                panel.followPanel = Scene.Child(go, "Units");
                panel.unit = new GameObject("FollowUnit");
                Scene.Fill(panel.unit.AddComponent<FollowUnit>());
                go.SetActive(true);
                lobby.followPanel = panel;

                // Its first pass asks for random players to follow; the stand-in has none online
                // (00 79 02 00), which a manual follow waits for.
                Assert.True(EngineHost.RunUntil(() => Logged(log, "Server: follow 2 refused") && panel.isFristListenEnd && !panel.isSendRequest, 300));

                // A player's follow button in the chat room's player list.
                PlayerButton button = Lobby20bTests.Child<PlayerButton>(lobby.gameObject, "BtnFollow");
                Scene.Fill(button);
                typeof(PlayerButton).GetField("m_BtnType", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(button, PlayerButton.PlayerBtnType.Follow);
                button.SetPlayer("Bob", PlayerRelationship.None);
                UIMsgBox.ClearMsgBox();     // what earlier tests left shown
                UICamera.Notify(button.GetComponentInChildren<UIButton>().gameObject, "OnClick", null);
                Assert.False(UIMsgBox.IsShow());
                // Bob is not online there: the follow fails (21163).
                Assert.True(EngineHost.RunUntil(() => Logged(log, "Server: follow 1 of Bob refused") && UIMsgBox.IsShow(), 300));
                Assert.Equal(Utility.RentetiaUtility.GetSystemMsg(21163), XMain.instance.GetComponentInChildren<UIMsgBox>(true).m_Message.text);
                Assert.False(Logged(log, "ErrorReport"));
            }
            finally
            {
                Console.SetOut(console);
                EngineHost.paced = false;
                XMain.isDestroy = true;      // ends XMain's network thread
                Thread.Sleep(100);
                EngineHost.Reset();
                XMain.isDestroy = false;
                XMain._currentLoadSceneName = null;
                systemTextLoaded.SetValue(null, false);
                reportUrl.SetValue(null, oldReportUrl);
                UIMsgBox.loadingLobby = false;
                Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", oldPath);
                EngineHost.Reset();
                try { Directory.Delete(dataPath, true); } catch (IOException) { }
            }
        }
    }
}

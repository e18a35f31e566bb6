using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using Lobby;
using UnityEngine;
using Xunit;

/// <summary>
/// The chat room's top bar and channel player list follow the player relations the friend packets
/// give, and the room's channel timer ends with it: through start/'s host code against the server
/// stand-in, the room built as Lobby20bTests builds its prefab.
/// </summary>
public class LobbyChatBarTests
{
    static string Src([CallerFilePath] string testFile = "")
    {
        return Path.Combine(Path.GetDirectoryName(testFile), "..", "src");
    }

    static object Lobby20b(string method, params object[] args)
    {
        return typeof(Lobby20bTests).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
    }

    static void Click(GameObject button)
    {
        UICamera.Notify(button, "OnClick", null);
    }

    static bool Logged(StringWriter log, string line)
    {
        return (bool)Lobby20b("Logged", log, line);
    }

    /// <summary>A player button as the prefabs hold one: its button and icon, of a type.</summary>
    static PlayerButton Button(GameObject parent, PlayerButton.PlayerBtnType type)
    {
        PlayerButton button = Lobby20bTests.Child<PlayerButton>(parent, type.ToString());
        Lobby20b("Set", button, "m_btn", button.gameObject.AddComponent<UIButton>());
        Lobby20b("Set", button, "m_spIcon", Lobby20bTests.Child<UISprite>(button.gameObject, "Icon"));
        Lobby20b("Set", button, "m_BtnType", type);
        return button;
    }

    /// <summary>
    /// A whisper record shown: the top bar's Friend button asks and, on OK, sends the friend
    /// request; the server's answer marks the player a friend on that button and on the player's
    /// row in the channel's player list. Logged out, the room's channel list is no longer updated.
    /// </summary>
    [Fact]
    public void TheChatBarFollowsThePlayerRelations()
    {
        string oldPath = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
        string dataPath = Path.Combine(Path.GetTempPath(), "LobbyChatBarTests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataPath);
        EngineHost.Reset();
        FieldInfo systemTextLoaded = typeof(XMain).GetField("downloadSystemTxt", BindingFlags.NonPublic | BindingFlags.Static);
        systemTextLoaded.SetValue(null, false);
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);

        using (Server.StandInServer server = new Server.StandInServer("tester", "secret",
            File.ReadAllText(Path.Combine(Src(), "Data", "SystemTxt.txt")), new[] { 7 }, 0, 0))
        {
            server.Start();
            PlayerPrefs.SetString("TheServerList", "127.0.0.1:" + server.TcpPort);
            PlayerPrefs.SetString("DownloadBaseURL", server.BaseUrls);
            FieldInfo reportUrl = typeof(ErrorReport).GetField("postURL", BindingFlags.NonPublic | BindingFlags.Static);
            object oldReportUrl = reportUrl.GetValue(null);
            reportUrl.SetValue(null, server.BaseUrls.Split(',')[0] + "ErrorReport");
            EngineHost.paced = true;
            try
            {
                Program.Boot();
                Assert.True(EngineHost.RunUntil(() => XMain.instance.isInLogin(), 600));
                Lobby.GameSelect.Dispose();
                Assert.True(Program.Login("tester", "secret"));
                Assert.True(EngineHost.RunUntil(() => XMain.instance.isInLobby(), 600));
                Public.BundleLoader.Create("LobbyPanel", null);
                Assert.True(EngineHost.RunUntil(() => XMain.instance.lobby != null, 600));
                Lobby.Lobby lobby = XMain.instance.lobby;
                lobby.functionPanel = new GameObject("FunctionPanel");
                lobby.functionPanel.transform.parent = lobby.transform;
                // The chat room's prefab, its top bar with its Friend button and its player list
                // with its row.
                GameObject prefab = (GameObject)Lobby20b("ChatRoomPrefab");
                UIChatTopBar prefabBar = prefab.GetComponentInChildren<UIChatTopBar>(true);
                var barButtons = new List<PlayerButton> { Button(prefabBar.gameObject, PlayerButton.PlayerBtnType.Friend) };
                Lobby20b("Set", prefabBar, "m_PlayerBtns", barButtons);
                var row = (GameObject)typeof(Lobby20bTests).GetMethod("Item", BindingFlags.NonPublic | BindingFlags.Static)
                    .MakeGenericMethod(typeof(UIChannelPlayerItem))
                    .Invoke(null, new object[] { new[] { "m_txtPlayerName", "m_spRank", "m_spRelationship", "m_HeadShot" } });
                row.GetComponent<UIChannelPlayerItem>().m_PlayerBtns = new List<PlayerButton>();
                prefab.GetComponentInChildren<UIChannelPlayerList>(true).m_Pool.prefabs = new[] { row };
                lobby.ChatRoom = NGUITools.AddChild(lobby.functionPanel, prefab).GetComponent<ChatRoom>();
                lobby.ChatRoom.gameObject.SetActive(true);
                Assert.True(EngineHost.RunUntil(() => lobby.isRecvBasicInfo, 600));
                Program.LobbyLoaded();
                UIMsgBox box = XMain.instance.GetComponentInChildren<UIMsgBox>(true);
                MainService main = (MainService)Lobby20b("Main");

                // The room open, Dan joins the account's channel: his row in the top bar's player list shows
                // no relation.
                ChatRoom room = lobby.ChatRoom;
                UIChatTopBar topBar = room.GetComponentInChildren<UIChatTopBar>();
                Assert.True(EngineHost.RunUntil(() => topBar.transform.Find("Title").GetComponent<UILabel>().text == "Channel 1", 300));
                Lobby20aTests.Dispatch(main, A.br.aoi(new byte[] { 0, 0x12, 1, 1, 3 }, Lobby20aTests.Str("Dan"), Lobby20aTests.Str(string.Empty)));
                topBar.OpenPlayerList();
                UIChannelPlayerItem dan = null;
                foreach (UIChannelPlayerItem item in topBar.GetComponentsInChildren<UIChannelPlayerItem>())
                    if (item.PlayerInfo.m_PlayerName == "Dan")
                        dan = item;
                Assert.Equal(0f, dan.m_spRelationship.alpha);
                topBar.ClosePlayerList();

                // Dan's whisper record shown: the top bar's Friend button asks, and OK sends the
                // friend request.
                lobby.RequestOpenPlayerChat("Dan");
                Assert.True(EngineHost.RunUntil(() => Logged(log, "Server: main 0,49,0 (10 bytes) taken"), 300));
                Lobby20aTests.Dispatch(main, A.br.aoi(new byte[] { 0, 0x31, 1, 0, 5, 1, 0 }, A.br.aoj(0L), Lobby20aTests.Str("Dan")));
                Assert.Equal("Dan", topBar.transform.Find("Title").GetComponent<UILabel>().text);
                PlayerButton friend = topBar.GetComponentInChildren<PlayerButton>();
                UISprite friendIcon = friend.transform.Find("Icon").GetComponent<UISprite>();
                Assert.Equal("Icon_Friend1", friendIcon.spriteName);
                Click(friend.gameObject);
                Assert.True(EngineHost.RunUntil(() => UIMsgBox.IsShow(), 60));
                Assert.Equal(string.Format(Utility.RentetiaUtility.GetSystemMsg(30031), "Dan"), box.m_Message.text);
                Click(box.m_OkBtn.gameObject);
                Assert.True(EngineHost.RunUntil(() => Logged(log, "Server: main 0,48,1 (12 bytes) taken"), 300));

                // The answer (update: Dan, not in the lobby, a friend) marks him on the button and
                // on his row.
                Lobby20aTests.Dispatch(main, A.br.aoi(new byte[] { 0, 0x30, 2, 1, 0, 0, 1, 1 }, Lobby20aTests.Str("Dan")));
                Assert.Equal("新增【Dan】至好友列表成功", box.m_Message.text);
                UIMsgBox.ClearMsgBox();
                Assert.Equal("Icon_Friend2", friendIcon.spriteName);
                Assert.Equal(1f, dan.m_spRelationship.alpha);
                Assert.Equal("friend_Green", dan.m_spRelationship.spriteName);
                Assert.False(Logged(log, "ErrorReport"));

                // Logged out, the room is gone; its channels' popularity is no longer checked
                // every 30 s (an empty channel would turn unpopular).
                ChannelInfo channel = ChatRoom.GetChannelMgr().GetChannelInfo("Channel 2");
                Application.Quit();
                Click(box.m_OkBtn.gameObject);
                Assert.True(EngineHost.RunUntil(() => XMain.instance.isInLogin() && Logged(log, "Server: service 60000 closed"), 600));
                Assert.True(room == null);
                channel.Popularity.Value = true;
                EngineHost.paced = false;
                float loggedOut = Time.time;
                Assert.True(EngineHost.RunUntil(() => Time.time > loggedOut + 35, 10000));
                Assert.True(channel.Popularity.Value);
            }
            finally
            {
                Console.SetOut(console);
                EngineHost.paced = false;
                XMain.isDestroy = true;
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

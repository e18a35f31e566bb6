using System.Collections.Generic;
using System.Reflection;
using Lobby;
using UnityEngine;
using Xunit;

/// <summary>
/// The chat room's top bar and channel player list follow the player relations the friend packets
/// give, and the room's channel timer ends with it: through start/'s host code against the server
/// stand-in, the room built as LobbyPanelsTests builds its prefab.
/// </summary>
public class LobbyChatBarTests
{
    static object LobbyPanels(string method, params object[] args)
    {
        return typeof(LobbyPanelsTests).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
    }

    static void Click(GameObject button)
    {
        UICamera.Notify(button, "OnClick", null);
    }

    /// <summary>A player button as the prefabs hold one: its button and icon, of a type.</summary>
    static PlayerButton Button(GameObject parent, PlayerButton.PlayerBtnType type)
    {
        PlayerButton button = LobbyPanelsTests.Child<PlayerButton>(parent, type.ToString());
        LobbyPanels("Set", button, "m_btn", button.gameObject.AddComponent<UIButton>());
        LobbyPanels("Set", button, "m_spIcon", LobbyPanelsTests.Child<UISprite>(button.gameObject, "Icon"));
        LobbyPanels("Set", button, "m_BtnType", type);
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
        RoundsTests.LoggedIn(() =>
        {
            Lobby.Lobby lobby = XMain.instance.lobby;
            lobby.functionPanel = new GameObject("FunctionPanel");
            lobby.functionPanel.transform.parent = lobby.transform;
            // The chat room's prefab, its top bar with its Friend button and its player list
            // with its row. The main service hands on a packet a tick, so the room made now still
            // takes the channel list and the account's channel that follow the basic info.
            GameObject prefab = (GameObject)LobbyPanels("ChatRoomPrefab");
            UIChatTopBar prefabBar = prefab.GetComponentInChildren<UIChatTopBar>(true);
            var barButtons = new List<PlayerButton> { Button(prefabBar.gameObject, PlayerButton.PlayerBtnType.Friend) };
            LobbyPanels("Set", prefabBar, "m_PlayerBtns", barButtons);
            var row = (GameObject)typeof(LobbyPanelsTests).GetMethod("Item", BindingFlags.NonPublic | BindingFlags.Static)
                .MakeGenericMethod(typeof(UIChannelPlayerItem))
                .Invoke(null, new object[] { new[] { "m_txtPlayerName", "m_spRank", "m_spRelationship", "m_HeadShot" } });
            row.GetComponent<UIChannelPlayerItem>().m_PlayerBtns = new List<PlayerButton>();
            prefab.GetComponentInChildren<UIChannelPlayerList>(true).m_Pool.prefabs = new[] { row };
            lobby.ChatRoom = NGUITools.AddChild(lobby.functionPanel, prefab).GetComponent<ChatRoom>();
            lobby.ChatRoom.gameObject.SetActive(true);
            Program.LobbyLoaded();
            UIMsgBox box = XMain.instance.GetComponentInChildren<UIMsgBox>(true);
            MainService main = (MainService)LobbyPanels("Main");

            // The room open, Dan joins the account's channel: his row in the top bar's player list shows
            // no relation.
            ChatRoom room = lobby.ChatRoom;
            UIChatTopBar topBar = room.GetComponentInChildren<UIChatTopBar>();
            Assert.True(EngineHost.RunUntil(() => topBar.transform.Find("Title").GetComponent<UILabel>().text == "Channel 1", 300));
            LobbyJoinedPartsTests.Dispatch(main, A.NetUtil.Concat(new byte[] { 0, 0x12, 1, 1, 3 }, LobbyJoinedPartsTests.Str("Dan"), LobbyJoinedPartsTests.Str(string.Empty)));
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
            Assert.True(EngineHost.RunUntil(() => RoundsTests.ServerSaid("main 0,49,0 (10 bytes) taken"), 300));
            LobbyJoinedPartsTests.Dispatch(main, A.NetUtil.Concat(new byte[] { 0, 0x31, 1, 0, 5, 1, 0 }, A.NetUtil.ToBytes(0L), LobbyJoinedPartsTests.Str("Dan")));
            Assert.Equal("Dan", topBar.transform.Find("Title").GetComponent<UILabel>().text);
            PlayerButton friend = topBar.GetComponentInChildren<PlayerButton>();
            UISprite friendIcon = friend.transform.Find("Icon").GetComponent<UISprite>();
            Assert.Equal("Icon_Friend1", friendIcon.spriteName);
            Click(friend.gameObject);
            Assert.True(EngineHost.RunUntil(() => UIMsgBox.IsShow(), 60));
            Assert.Equal(string.Format(Utility.RentetiaUtility.GetSystemMsg(30031), "Dan"), box.m_Message.text);
            Click(box.m_OkBtn.gameObject);
            Assert.True(EngineHost.RunUntil(() => RoundsTests.ServerSaid("main 0,48,1 (12 bytes) taken"), 300));

            // The answer (update: Dan, not in the lobby, a friend) marks him on the button and
            // on his row.
            LobbyJoinedPartsTests.Dispatch(main, A.NetUtil.Concat(new byte[] { 0, 0x30, 2, 1, 0, 0, 1, 1 }, LobbyJoinedPartsTests.Str("Dan")));
            Assert.Equal("新增【Dan】至好友列表成功", box.m_Message.text);
            UIMsgBox.ClearMsgBox();
            Assert.Equal("Icon_Friend2", friendIcon.spriteName);
            Assert.Equal(1f, dan.m_spRelationship.alpha);
            Assert.Equal("friend_Green", dan.m_spRelationship.spriteName);
            // His whisper record's partner is the one the data center now holds: a friend.
            Assert.Equal(PlayerRelationship.Friend, lobby.ChatRoom.GetPlayerChatRecord("Dan").TargetRelationship);
            Assert.False(RoundsTests.ServerSaid("GET ErrorReport"));

            // Logged out, the room is gone; its channels' popularity is no longer checked
            // every 30 s (an empty channel would turn unpopular).
            ChannelInfo channel = ChatRoom.GetChannelMgr().GetChannelInfo("Channel 2");
            Application.Quit();
            Click(box.m_OkBtn.gameObject);
            Assert.True(EngineHost.RunUntil(() => XMain.instance.isInLogin() && RoundsTests.ServerSaid("service 60000 closed"), 600));
            Assert.True(room == null);
            channel.Popularity.Value = true;
            EngineHost.paced = false;
            float loggedOut = Time.time;
            Assert.True(EngineHost.RunUntil(() => Time.time > loggedOut + 35, 10000));
            Assert.True(channel.Popularity.Value);
        });
    }
}

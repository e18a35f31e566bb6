using Lobby;
using UnityEngine;
using Xunit;

/// <summary>
/// The lobby's friends (0x30), logged in to the server stand-in: the friend list the server sends
/// shown by the launch bar's friends button, and a whisper record opened before that list came.
/// </summary>
public class LobbyFriendsTests
{
    /// <summary>A player in the lobby as the friend list sends one: gender 1, rank 0, no figure.</summary>
    static byte[] Record(string name)
    {
        return A.NetUtil.Concat(new byte[] { 1, 0 }, LobbyJoinedPartsTests.Str(name), LobbyJoinedPartsTests.Str(string.Empty));
    }

    /// <summary>00 30 01: Ann a friend in the lobby, Bob a friend away, Cat blocked and away.</summary>
    static readonly byte[] FriendList = A.NetUtil.Concat(new byte[] { 0, 0x30, 1 }, A.NetUtil.ToShortBytes(3),
        new byte[] { 1 }, A.NetUtil.ToShortBytes(1), new byte[] { 1 }, Record("Ann"),
        new byte[] { 0 }, A.NetUtil.ToShortBytes(1), new byte[] { 1 }, LobbyJoinedPartsTests.Str("Bob"),
        new byte[] { 0 }, A.NetUtil.ToShortBytes(1), new byte[] { 0 }, LobbyJoinedPartsTests.Str("Cat"));

    static ChatRoom Room(Lobby.Lobby lobby)
    {
        lobby.functionPanel = Scene.Child(lobby.gameObject, "FunctionPanel");
        lobby.ChatRoom = LobbyPanelsTests.Child<ChatRoom>(lobby.functionPanel, "ChatRoom");
        return lobby.ChatRoom;
    }

    /// <summary>A list of the friends panel: its slider list of FriendUnit rows.</summary>
    static FriendsListMgr List(GameObject panel, string name)
    {
        FriendsListMgr list = LobbyPanelsTests.Child<FriendsListMgr>(panel, name);
        list.m_List = LobbyPanelsTests.Child<SliderPanel>(list.gameObject, "List");
        Scene.Fill(list.m_List);
        Object.DestroyImmediate(list.m_List.m_ScrollView.gameObject);
        list.m_List.m_ScrollView = null;
        list.m_List.m_ItemPrefab.SetActive(false);
        Scene.Fill(list.m_List.m_ItemPrefab.AddComponent<FriendUnit>());
        list.m_List.m_SliderBar.backgroundWidget = LobbyPanelsTests.Child<UISprite>(list.m_List.m_SliderBar.gameObject);
        list.m_List.m_SliderBar.thumb = LobbyPanelsTests.Child<UISprite>(list.m_List.m_SliderBar.gameObject).transform;
        return list;
    }

    [Fact]
    public void TheFriendsButtonShowsTheFriendList()
    {
        GoldPigPageTests.LoggedInAtLevel30(lobby =>
        {
            ChatRoom room = Room(lobby);
            lobby.launchBar = LobbyPanelsTests.Child<LaunchBar>(lobby.gameObject);
            // The friends panel as Creator adds it (it hides itself) and initializes it.
            GameObject panel = Scene.Child(lobby.functionPanel, "FriendsMgr");
            panel.SetActive(false);
            FriendsMgr friends = panel.AddComponent<FriendsMgr>();
            friends.m_FriendsList = List(panel, "FriendsList");
            friends.m_BlackList = List(panel, "BlackList");
            panel.SetActive(true);
            friends.Initialize(room.PlayerDataCenter);
            lobby.m_FriendsMgr = friends;
            Assert.False(panel.activeSelf);
            LobbyJoinedPartsTests.Dispatch(GoldPigPageTests.Service(), FriendList);

            lobby.launchBar.SwitchFriends();
            EngineHost.RunFrames(3);
            Assert.True(panel.activeSelf);
            var names = new System.Collections.Generic.List<string>();
            foreach (FriendUnit row in panel.GetComponentsInChildren<FriendUnit>())
                names.Add(row.m_sName.text);
            Assert.Equal(new[] { "Ann", "Bob", "Cat" }, names);
        });
    }

    [Fact]
    public void AWhisperRecordOpenedBeforeTheFriendListTakesItsFriend()
    {
        GoldPigPageTests.LoggedInAtLevel30(lobby =>
        {
            ChatRoom room = Room(lobby);
            // Ann's whisper (00 11 03: her name, ":", the words) comes before the friend list.
            LobbyJoinedPartsTests.Dispatch(GoldPigPageTests.Service(), A.NetUtil.Concat(new byte[] { 0, 0x11, 3, 1, 255, 255, 255 }, LobbyJoinedPartsTests.Str("Ann"),
                new byte[] { 3, 255, 255, 255 }, LobbyJoinedPartsTests.Str(":"), new byte[] { 3, 255, 255, 255 }, LobbyJoinedPartsTests.Str("hi"), new byte[] { 0 }));
            PlayerChatRecord record = room.GetPlayerChatRecord("Ann");
            Assert.Equal(1, record.FilteredMessages.Count);
            LobbyJoinedPartsTests.Dispatch(GoldPigPageTests.Service(), FriendList);
            Assert.Same(room.PlayerDataCenter.GetPlayer("Ann"), record.ChatTarget);
            Assert.True(record.TargetRelationship.IsFriend());
            Assert.Equal(PlayerStatus.Online, record.TargetStatus);
        });
    }
}

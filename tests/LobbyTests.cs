using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using Lobby;
using UnityEngine;
using Utility;
using Xunit;

/// <summary>
/// The lobby fed through MainService's dispatch with what a server sends after login, and the rules
/// the lobby's jobs rest on.
/// </summary>
public class LobbyTests
{
    const string Street = "1\t2\tFalse\t0\t0\tFalse\tTrue\t1\t0\n2\t3\tTrue\t10\t0\tFalse\tTrue\t1\t0\n3\t4\tTrue\t0\t0\tFalse\tTrue\t1\t0";

    static byte[] Str(string s)
    {
        byte[] b = Encoding.Unicode.GetBytes(s);
        return A.NetUtil.Concat(A.NetUtil.ToShortBytes(b.Length), b);
    }

    static UILabel Label(GameObject parent)
    {
        var go = new GameObject("label");
        go.transform.parent = parent.transform;
        return go.AddComponent<UILabel>();
    }

    /// <summary>
    /// A logged-in main service (no socket), the game street built from Street, and a lobby with
    /// its info bar and chat room, as LobbyPanel and Creator make them.
    /// </summary>
    static MainService Setup(out Lobby.Lobby lobby)
    {
        if (UnityEngine.Object.FindObjectOfType<XMain>() == null)
            new GameObject("DorleNex Online").AddComponent<XMain>();
        XMain x = XMain.instance;
        x.imagePicker = new GameObject("picker").AddComponent<Public.ImagePicker>();
        x.DestoryController(null);
        var controller = (MyMainController)typeof(XMain).GetField("controller", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(x);
        Assert.True(controller.Login("tester", "secret", string.Empty));

        GameSelect.Dispose();
        // Inactive, so the screen's Awake (which wants its buttons) does not run.
        var street = new GameObject("GameSelect");
        street.SetActive(false);
        var select = street.AddComponent<GameSelect>();
        select.gameStreetDataFile = new TextAsset(Street);
        typeof(GameSelect).GetMethod("InitializeGameEntryData", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(select, new object[] { 5 });

        var panel = new GameObject("LobbyPanel");
        var info = new GameObject("BasicInfoBar").AddComponent<BasicInfo>();
        info.PlayerName = Label(info.gameObject);
        info.PlayerLevel = Label(info.gameObject);
        info.PlayerMoney = Label(info.gameObject);
        info.PlayerSilver = Label(info.gameObject);
        info.rank = new GameObject("rank").AddComponent<UISprite>();
        info.sex = new GameObject("sex").AddComponent<UISprite>();
        var room = new GameObject("ChatRoom").AddComponent<ChatRoom>();
        lobby = panel.AddComponent<Lobby.Lobby>();
        lobby.basicInfo = info;
        lobby.ChatRoom = room;
        Assert.Same(lobby, x.lobby);
        return controller.main;
    }

    static void Dispatch(MainService main, byte[] packet)
    {
        var args = new object[] { packet };
        bool used = (bool)typeof(MainService).GetMethod("processPacket", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, args);
        Assert.True(used);
    }

    [Fact]
    public void LobbyTakesWhatTheServerSendsAfterLogin()
    {
        Lobby.Lobby lobby;
        MainService main = Setup(out lobby);

        Dispatch(main, A.NetUtil.Concat(new byte[] { 0, 3, 1 }, A.NetUtil.ToShortBytes(12), new byte[] { 2 }, A.NetUtil.ToBytes(123456789L), A.NetUtil.ToBytes(77L),
            new byte[] { 0 }, Str("acc\tTester\tphoto"), A.NetUtil.ToBytes(DateTimeOffset.UtcNow.ToUnixTimeSeconds())));
        Assert.True(lobby.isRecvBasicInfo);
        Assert.Equal("Tester", BasicInfo.playerName);
        Assert.Equal(123456789L, BasicInfo.Money);
        Assert.Equal(12, BasicInfo.Level);
        Assert.Equal("girl", lobby.basicInfo.sex.spriteName);        // sex 1, the own photo's gender too

        Dispatch(main, new byte[] { 0, 0x20, 0, 2, 0, 2, 0, 4 });
        Assert.True(GameSelect.GetGameEntry(2).Enabled);
        Assert.False(GameSelect.GetGameEntry(3).Enabled);
        Assert.True(GameSelect.GetGameEntry(4).Enabled);

        Dispatch(main, A.NetUtil.Concat(new byte[] { 0, 0x11, (byte)MessageType.Channel, 1, 255, 255, 0 }, Str("Amy"),
            new byte[] { 3, 255, 255, 255 }, Str(":"), new byte[] { 3, 255, 0, 0 }, Str("hello")));
        var lines = lobby.ChatRoom.ChannelRecord.FilteredMessages;
        Assert.Equal(1, lines.Count);
        Assert.Equal("Amy", lines[0].SenderName);
        Assert.Equal("hello", ((TextMessage)lines[0]).Content);

        Dispatch(main, A.NetUtil.Concat(new byte[] { 0, 170, 1 }, BitConverter.GetBytes(42L), Str("GM"), BitConverter.GetBytes(DateTime.Now.AddDays(7).ToFileTime()),
            Str("Welcome"), Str("Hi"), Str(string.Empty), new byte[] { 0, 0, 0, 0, 0, 0 }, new byte[] { (byte)MailStatus.UnRead }));
        Assert.Equal(1, lobby.MailBoxMgr.m_AllMails.Count);
        Assert.Equal("Welcome", lobby.MailBoxMgr.m_AllMails[0].m_sTitle);
        Assert.Equal(1, lobby.MailBoxMgr.UnReadCount.Value);
        UnityEngine.Object.DestroyImmediate(lobby.gameObject);
    }

    /// <summary>
    /// The friend list sends relation bytes 0 black, 1 friend, 3 referrer; one player can hold
    /// several, and the lobby's checks read the flags.
    /// </summary>
    [Fact]
    public void RelationsFromTheFriendListAreFlags()
    {
        Lobby.Lobby lobby;
        MainService main = Setup(out lobby);
        Dispatch(main, A.NetUtil.Concat(new byte[] { 0, (byte)eChatCmd._FriendOp, (byte)eChatCmd._FriendInit }, A.NetUtil.ToShortBytes(2),
            new byte[] { 0 }, A.NetUtil.ToShortBytes(2), new byte[] { 1, 3 }, Str("Bob"),
            new byte[] { 0 }, A.NetUtil.ToShortBytes(1), new byte[] { 0 }, Str("Eve")));
        Player bob = lobby.ChatRoom.PlayerDataCenter.GetPlayer("bob");
        Assert.True(bob.Relationship.Value.IsFriend());
        Assert.True(bob.Relationship.Value.IsReferrer());
        Assert.False(bob.Relationship.Value.IsBlack());
        Assert.True(lobby.IsFriendPlayer("Bob"));
        Assert.False(lobby.IsOnlinePlayer("Bob"));
        Assert.True(lobby.IsBlockPlayer("Eve"));
        Assert.False(lobby.IsFriendPlayer("Eve"));
        UnityEngine.Object.DestroyImmediate(lobby.gameObject);
    }

    /// <summary>
    /// A chain filters only through its enabled links; a TypeFilter drops its own type.
    /// </summary>
    [Fact]
    public void MessageFilterDropsOnlyWhileEnabled()
    {
        MessageFilter chain = new TypeFilter<SystemMessage>("system").AddSubFilter(new TypeFilter<TextMessage>("text"));
        var system = new SystemMessage();
        var text = new TextMessage();
        Assert.Same(system, chain.Get(system));
        chain.EnableFilter("text");
        Assert.Null(chain.Get(text));
        Assert.Same(system, chain.Get(system));
        chain.EnableFilter<TypeFilter<SystemMessage>>();
        Assert.Null(chain.Get(system));
        chain.DisableFilter("text");
        Assert.Same(text, chain.Get(text));
    }

    /// <summary>
    /// Row: order, id, "True" means open at level 0, level, feature, force-closed, is a game, type,
    /// silver mode.
    /// </summary>
    [Fact]
    public void GameEntryLineFormat()
    {
        var entry = new GameEntry("7\t31\tTrue\t15\t1\tFalse\tTrue\t4\t1");
        Assert.Equal(7, entry.Order);
        Assert.Equal(31, entry.GameID);
        Assert.True(entry.OpenForLevel0);
        Assert.Equal(15, entry.RequiredLevel);
        Assert.True(entry.IsGame);
        Assert.Equal(GameEntry.Type.PachiSlot, entry.GameType);
        Assert.False(entry.ForceClose);
        Assert.False(entry.Enabled);
        Assert.Throws<ArgumentException>(() => new GameEntry("7\t31"));
    }

    /// <summary>
    /// A game is entered only at its level, when the version data does not close it ("00000000")
    /// and after the server enabled it.
    /// </summary>
    [Fact]
    public void GameSelectHandlerChecksLevelCrcAndEnabled()
    {
        Lobby.Lobby lobby;
        MainService main = Setup(out lobby);
        UIMsgBox.loadingLobby = true;
        RentetiaUtility.initSceneVerMaps("game02,00000000\ngame03,1234ABCD\ngame04,1234ABCD");
        BasicInfo.Level = 5;
        Dispatch(main, new byte[] { 0, 0x20, 0, 3, 0, 2, 0, 3, 0, 4 });
        Assert.False(GameSelectHandler.CanGotoGame(2));
        Assert.False(GameSelectHandler.CanGotoGame(3));
        Assert.True(GameSelectHandler.CanGotoGame(4));
        Dispatch(main, new byte[] { 0, 0x20, 0, 0 });
        Assert.False(GameSelectHandler.CanGotoGame(4));
        UIMsgBox.loadingLobby = false;
        UnityEngine.Object.DestroyImmediate(lobby.gameObject);
    }
}

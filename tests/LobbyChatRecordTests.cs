using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Lobby;
using UnityEngine;
using Xunit;

/// <summary>
/// The chat window's channel record lists the system lines, and the chat room settings' display
/// switches hide and show their kind of message, the sticker panel lays a group's stickers out at
/// their size, and the old chat panel shows an item line's card: through start/'s host code
/// against the server stand-in, the room built as LobbyPanelsTests builds its prefab, with its
/// settings panel or its sticker panel.
/// </summary>
public class LobbyChatRecordTests
{
    static object LobbyPanels(string method, params object[] args)
    {
        return typeof(LobbyPanelsTests).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
    }

    static GameObject Item<T>(params string[] widgets)
    {
        return (GameObject)typeof(LobbyPanelsTests).GetMethod("Item", BindingFlags.NonPublic | BindingFlags.Static)
            .MakeGenericMethod(typeof(T)).Invoke(null, new object[] { widgets });
    }

    /// <summary>A group of the settings panel: a toggle for each switch.</summary>
    static SettingGroup Group(GameObject panel, string name)
    {
        var group = new SettingGroup();
        foreach (string toggle in new[] { "stickerToggle", "customStickerToggle", "customVoiceToggle", "autoPlayVoiceToggle", "playNotificationSound" })
            LobbyPanels("Set", group, toggle, LobbyPanelsTests.Child<UIToggle>(panel, name + "." + toggle));
        return group;
    }

    static byte[] Line(MessageType type, params byte[][] units)
    {
        return A.NetUtil.Concat(new byte[] { 0, 0x11, (byte)type }, A.NetUtil.Concat(units), new byte[] { 0 });
    }

    static byte[] Words(string text)
    {
        return A.NetUtil.Concat(new byte[] { 3, 255, 255, 255 }, LobbyJoinedPartsTests.Str(text));
    }

    static byte[] Sticker(string sender, int sticker)
    {
        return A.NetUtil.Concat(new byte[] { 1, 255, 255, 255 }, LobbyJoinedPartsTests.Str(sender), Words(":"), new byte[] { 4 }, A.NetUtil.GetBytes(sticker));
    }

    /// <summary>The system lines the room's message list shows.</summary>
    static List<string> Shown(ChatRoom room)
    {
        return (List<string>)typeof(LobbyPanelsTests).GetMethods(BindingFlags.NonPublic | BindingFlags.Static)
            .First(method => method.Name == "Lines" && method.IsGenericMethod)
            .MakeGenericMethod(typeof(SystemMessageItem)).Invoke(null, new object[] { room, "textContent" });
    }

    static int Count<T>(MessageRecord record)
    {
        int count = 0;
        for (int i = 0; i < record.FilteredMessages.Count; i++)
            if (record.FilteredMessages[i] is T)
                count++;
        return count;
    }

    /// <summary>
    /// The chat room with its sticker panel as the prefab holds one, opened in the lobby: the
    /// sticker tables (a plain sticker in group Animals, an emoji in group Faces, each 60 wide and
    /// 40 high; both groups 2 rows by 5 columns), the group tabs and the sticker grid in a 400 by
    /// 400 view. Returns the grid.
    /// </summary>
    static UIGrid StickerPanel()
    {
        Lobby.Lobby lobby = XMain.instance.lobby;
        lobby.functionPanel = new GameObject("FunctionPanel");
        lobby.functionPanel.transform.parent = lobby.transform;
        GameObject prefab = (GameObject)LobbyPanels("ChatRoomPrefab");
        StickerInfoProvider provider = LobbyPanelsTests.Child<StickerInfoProvider>(prefab, "Stickers");
        LobbyPanels("Set", provider, "emojiStickerText", new TextAsset("prefix\tname\tresource\tgroup\thint\twidth\theight\tratio\n27\tsmile\temoji1\tFaces\tSmile\t60\t40\t1"));
        LobbyPanels("Set", provider, "normalStickerText", new TextAsset("name\tresource\tgroup\twidth\theight\n000007\tsticker7\tAnimals\t60\t40"));
        LobbyPanels("Set", provider, "customStickerText", new TextAsset("name"));
        LobbyPanels("Set", provider, "stickerGroupInfoText", new TextAsset("name\thint\tnormal\thover\tpress\trows\tcols\n"
            + "Animals\tAnimals\tn\th\tp\t2\t5\nFaces\tFaces\tn\th\tp\t2\t5"));

        GameObject panel = LobbyPanelsTests.Child<Transform>(prefab, "StickerPanel").gameObject;
        StickerGroupListView groups = LobbyPanelsTests.Child<StickerGroupListView>(panel, "Groups");
        StickerGroupItem tab = LobbyPanelsTests.Child<StickerGroupItem>(null, "GroupTab");
        tab.gameObject.AddComponent<UIToggle>();
        UISprite icon = LobbyPanelsTests.Child<UISprite>(tab.gameObject, "icon");
        icon.atlas = new GameObject("Atlas").AddComponent<UIAtlas>();
        LobbyPanels("Set", tab, "icon", icon);
        LobbyPanels("Set", groups, "itemPrefab", tab.gameObject);
        LobbyPanels("Set", groups, "scrollView", LobbyPanelsTests.Child<UIScrollView>(groups.gameObject));
        LobbyPanels("Set", groups, "itemGrid", LobbyPanelsTests.Child<UIGrid>(groups.gameObject, "Tabs"));
        ToggleGroup tabs = LobbyPanelsTests.Child<ToggleGroup>(groups.gameObject);
        LobbyPanels("Set", tabs, "list", new List<UIToggle>());
        LobbyPanels("Set", groups, "itemGroup", tabs);

        StickerListView list = LobbyPanelsTests.Child<StickerListView>(panel, "List");
        Utility.PrefabInstancePool pool = LobbyPanelsTests.Child<Utility.PrefabInstancePool>(list.gameObject, "Pool");
        pool.prefabs = new[] { Item<NormalStickerItem>("stickerImage"), Item<EmojiStickerItem>("stickerImage") };
        LobbyPanels("Set", pool.prefabs[0].GetComponent<NormalStickerItem>(), "allStickerImage", new UIAtlas[0]);
        LobbyPanels("Set", pool.prefabs[1].GetComponent<EmojiStickerItem>(), "allStickerImage", new UIAtlas[0]);
        LobbyPanels("Set", list, "prefabPool", pool);
        LobbyPanels("Set", list, "groupView", groups);
        LobbyPanels("Set", list, "itemGrid", LobbyPanelsTests.Child<UIGrid>(list.gameObject, "Grid"));
        UIScrollView view = LobbyPanelsTests.Child<UIScrollView>(list.gameObject);
        view.gameObject.AddComponent<UIPanel>().baseClipRegion = new Vector4(0, 0, 400, 400);
        LobbyPanels("Set", list, "scrollView", view);

        lobby.ChatRoom = NGUITools.AddChild(lobby.functionPanel, prefab).GetComponent<ChatRoom>();
        lobby.ChatRoom.gameObject.SetActive(true);
        Program.LobbyLoaded();
        Assert.True(EngineHost.RunUntil(() => lobby.ChatRoom.GetComponentInChildren<UIChatTopBar>().transform.Find("Title").GetComponent<UILabel>().text == "Channel 1", 300));
        return lobby.ChatRoom.transform.Find("StickerPanel/List/Grid").GetComponent<UIGrid>();
    }

    [Fact]
    public void TheChannelRecordListsSystemLinesAndTheSwitchesHideTheirKind()
    {
        RoundsTests.LoggedIn(() =>
        {
            Lobby.Lobby lobby = XMain.instance.lobby;
            lobby.functionPanel = new GameObject("FunctionPanel");
            lobby.functionPanel.transform.parent = lobby.transform;
            // The chat room's prefab with its system line rows and its settings panel.
            GameObject prefab = (GameObject)LobbyPanels("ChatRoomPrefab");
            Utility.PrefabInstancePool pool = prefab.transform.Find("Messages/Pool").GetComponent<Utility.PrefabInstancePool>();
            pool.prefabs = pool.prefabs.Concat(new[] { Item<SystemMessageItem>("container", "contentBg", "timeLabel", "textContent"),
                Item<StickerMessageItem>("container", "contentBg", "timeLabel", "senderIcon", "senderNameLabel", "stickerAnim") }).ToArray();
            ChatRoomSettings panel = LobbyPanelsTests.Child<ChatRoomSettings>(prefab, "Settings");
            GameObject go = panel.gameObject;
            foreach (string field in new[] { "toggleButton", "versionButton", "versionLabel", "tweener", "transparentSlider", "chatRoomBackground", "clearButton" })
            {
                FieldInfo info = typeof(ChatRoomSettings).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance);
                info.SetValue(panel, LobbyPanelsTests.Child<Transform>(go, field).gameObject.AddComponent(info.FieldType));
            }
            LobbyPanels("Set", panel, "chatRoom", prefab.GetComponent<ChatRoom>());
            LobbyPanels("Set", panel, "allChannelGroup", Group(go, "AllChannel"));
            LobbyPanels("Set", panel, "channelGroup", Group(go, "Channel"));
            LobbyPanels("Set", panel, "playerGroup", Group(go, "Player"));
            LobbyPanels("Set", prefab.GetComponent<ChatRoom>(), "settings", panel);
            lobby.ChatRoom = NGUITools.AddChild(lobby.functionPanel, prefab).GetComponent<ChatRoom>();
            lobby.ChatRoom.gameObject.SetActive(true);
            Program.LobbyLoaded();
            ChatRoom room = lobby.ChatRoom;
            ChatRoomSettings settings = room.GetComponentInChildren<ChatRoomSettings>();
            Assert.True(EngineHost.RunUntil(() => room.GetComponentInChildren<UIChatTopBar>().transform.Find("Title").GetComponent<UILabel>().text == "Channel 1", 300));

            // A new install's settings read every switch on.
            foreach (IReadOnlySettingGroup group in new[] { settings.AllChannel, settings.Channel, settings.Player })
                Assert.True(group.ShouldDisplaySticker.Value && group.ShouldDisplayCustomSticker.Value && group.ShouldDisplayCustomVoice.Value
                    && group.ShouldAutoPlayVoice.Value && group.ShouldPlayNotificationSound.Value);

            // The server's notice, an item use and the lobby's own notice are listed by the shown
            // channel record and shown in its message list.
            MainService main = (MainService)LobbyPanels("Main");
            LobbyJoinedPartsTests.Dispatch(main, Line(MessageType.System, Words("Server restarts at 5")));
            LobbyJoinedPartsTests.Dispatch(main, Line(MessageType.UseItem, Words("Ann used a rose")));
            lobby.AddSystemMessage("Mission done");
            Assert.Equal(3, Count<SystemMessage>(room.ChannelRecord));
            Assert.True(EngineHost.RunUntil(() => Shown(room).Count == 3, 60));
            Assert.Contains("Server restarts at 5", string.Join("|", Shown(room)));

            // Stickers in the channel and the world; the channel group's sticker switch turned off
            // hides the channel's, the one there and a new one, while the world's still shows.
            LobbyJoinedPartsTests.Dispatch(main, Line(MessageType.Channel, Sticker("Ann", 7)));
            LobbyJoinedPartsTests.Dispatch(main, Line(MessageType.World, Sticker("Bob", 8)));
            UIToggle channelSticker = settings.transform.Find("Channel.stickerToggle").GetComponent<UIToggle>();
            LobbyPanels("Click", channelSticker.gameObject);
            Assert.False(settings.Channel.ShouldDisplaySticker.Value);
            LobbyJoinedPartsTests.Dispatch(main, Line(MessageType.Channel, Sticker("Cat", 9)));
            Assert.Equal(0, Count<StickerMessage>(room.ChannelRecord));
            Assert.Equal(1, Count<StickerMessage>(room.WorldRecord));
            EngineHost.RunFrames(2);
            Assert.Equal(3, Shown(room).Count);     // the shown list, rebuilt, holds each line once

            // Turned on again, both show.
            LobbyPanels("Click", channelSticker.gameObject);
            Assert.Equal(2, Count<StickerMessage>(room.ChannelRecord));
            Assert.False(RoundsTests.ServerSaid("GET ErrorReport"));
        });
    }

    [Fact]
    public void ThePlainStickerGroupIsLaidOutAtTheStickersSize()
    {
        RoundsTests.LoggedIn(() =>
        {
            // The room opens on the first group, Animals: 80 by 200 cells; the first cell's sticker,
            // 60 wide and 40 high, is centred in the top-left cell of the view.
            UIGrid grid = StickerPanel();
            Assert.Equal(new Vector3(-190, 120, 0), grid.transform.localPosition);
            Assert.False(RoundsTests.ServerSaid("GET ErrorReport"));
        });
    }

    [Fact]
    public void TheEmojiGroupIsLaidOutAtTheStickersSize()
    {
        RoundsTests.LoggedIn(() =>
        {
            // The Faces tab clicked: its emoji, 60 wide and 40 high, is centred in the top-left
            // 80 by 200 cell of the view.
            UIGrid grid = StickerPanel();
            EngineHost.RunFrames(2);
            UICamera.Notify(grid.transform.parent.parent.Find("Groups/Tabs/item01").gameObject, "OnClick", null);
            Assert.IsType<EmojiStickerItem>(grid.GetComponentInChildren<StickerItem>());
            Assert.Equal(new Vector3(-190, 120, 0), grid.transform.localPosition);
            Assert.False(RoundsTests.ServerSaid("GET ErrorReport"));
        });
    }

    [Fact]
    public void TheOldChatPanelShowsTheCardOfAnItemLine()
    {
        RoundsTests.LoggedIn(() =>
        {
            // The old chat panel as its prefab holds one: the controller, the chat label, the text
            // manager's list with its scroll view and slider; and the ticker with its label.
            Lobby.Lobby lobby = XMain.instance.lobby;
            GameObject panel = new GameObject("ChatPanel");
            panel.SetActive(false);
            panel.transform.parent = lobby.transform;
            ChatControler controller = panel.AddComponent<ChatControler>();
            controller.m_SpecialLb = LobbyPanelsTests.Child<UILabel>(panel, "SpecialLb");
            controller.m_SpecialLb.width = 600;
            controller.m_ChatTextMgr = LobbyPanelsTests.Child<ChatTextMgr>(panel, "ChatText");
            controller.m_ChatTextMgr.gameObject.SetActive(false);
            SliderPanel list = controller.m_ChatTextMgr.m_List = LobbyPanelsTests.Child<SliderPanel>(controller.m_ChatTextMgr.gameObject, "List");
            list.m_ScrollView = LobbyPanelsTests.Child<UIScrollView>(list.gameObject);
            list.m_ScrollView.gameObject.AddComponent<UIPanel>();
            list.m_SliderBar = LobbyPanelsTests.Child<UISlider>(list.gameObject);
            list.m_ItemPrefab = new GameObject("ChatLine");
            JSNewsShowFast news = LobbyPanelsTests.Child<JSNewsShowFast>(null, "NEWS");
            news.NEWSRoot = new GameObject("Root");
            news.theLabelObj = LobbyPanelsTests.Child<UILabel>(news.gameObject);
            news.theLabelObj.width = 600;
            lobby.m_ChatController = controller;
            panel.SetActive(true);

            // The server names item 60001 a Rose, then tells that Ann used one: the line shows the
            // card's name.
            MainService main = (MainService)LobbyPanels("Main");
            LobbyJoinedPartsTests.Dispatch(main, A.NetUtil.Concat(new byte[] { 0, 21, 99 }, A.NetUtil.ToShortBytes(60001), A.NetUtil.ToBytes(200000), LobbyJoinedPartsTests.Str("Rose")));
            LobbyJoinedPartsTests.Dispatch(main, Line(MessageType.UseItem, A.NetUtil.Concat(new byte[] { 1, 255, 255, 255 }, LobbyJoinedPartsTests.Str("Ann")),
                Words(" used a "), A.NetUtil.Concat(new byte[] { 5, 255, 0, 0 }, A.NetUtil.GetBytes(60001))));
            var lines = (List<ChatMessage>)typeof(ChatTextMgr).GetField("m_AllChatMsg", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(controller.m_ChatTextMgr);
            Assert.True(EngineHost.RunUntil(() => lines.Count > 0, 60));
            Assert.Equal("[FFFFFF]Ann[-][FFFFFF] used a [-][FF0000]Rose[-]", Assert.Single(lines).Message);
            Assert.False(RoundsTests.ServerSaid("GET ErrorReport"));
        });
    }
}

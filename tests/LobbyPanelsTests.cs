using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using Lobby;
using UnityEngine;
using Utility;
using Xunit;

/// <summary>
/// Lobby parts run from their entries as a user meets them: through start/'s host code against the
/// server stand-in (the Facebook button refused, the lobby's end of loading, bulletin, activation
/// code, gift shop, the chat room's lines, channels and records, Ctrl+C's logout question), and the
/// lottery service's answers through the main service's dispatch. Panels are built as their
/// prefabs hold them.
/// </summary>
public class LobbyPanelsTests
{
    static string Src([CallerFilePath] string testFile = "")
    {
        return Path.Combine(Path.GetDirectoryName(testFile), "..", "src");
    }

    static byte[] Str(string s)
    {
        byte[] b = Encoding.Unicode.GetBytes(s);
        return A.NetUtil.Concat(A.NetUtil.ToShortBytes(b.Length), b);
    }

    internal static T Child<T>(GameObject parent, string name = null) where T : Component
    {
        var go = new GameObject(name ?? typeof(T).Name);
        if (parent != null)
            go.transform.parent = parent.transform;
        return go.AddComponent<T>();
    }

    static void Dispatch(MainService main, byte[] packet)
    {
        var args = new object[] { packet };
        Assert.True((bool)typeof(MainService).GetMethod("processPacket", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, args));
    }

    static MainService Main()
    {
        var controller = (MyMainController)typeof(XMain).GetField("controller", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(XMain.instance);
        return controller.main;
    }

    static void Click(GameObject button)
    {
        UICamera.Notify(button, "OnClick", null);
    }

    static bool Logged(StringWriter log, string line)
    {
        lock (Console.Out)
            return log.ToString().Contains(line);
    }

    static PanelBulletin BulletinPanel(GameObject parent)
    {
        var panel = Child<PanelBulletin>(parent);
        panel.gameObject.SetActive(false);
        panel.systemGrid = Child<UIBetterGrid>(panel.gameObject, "systemGrid");
        panel.promotionGrid = Child<UIBetterGrid>(panel.gameObject, "promotionGrid");
        panel.systemPrefab = Child<BulletinPromotionClick>(null, "BulletinRow").gameObject;
        Child<UILabel>(panel.systemPrefab);
        return panel;
    }

    static PanelGiftShop GiftShop()
    {
        var shop = new GameObject("PanelGiftShop").AddComponent<PanelGiftShop>();
        shop.m_Grid = Child<UIGrid>(shop.gameObject);
        var unit = Child<GiftItemUnit>(null, "GiftItem");
        unit.m_goOpenBuyMsgBoxBtn = Child<BoxCollider>(unit.gameObject, "buy").gameObject;
        unit.m_sprItemPic = Child<UISprite>(unit.gameObject);
        unit.m_txtBuyUnit = Child<UILabel>(unit.gameObject);
        unit.m_txtName = Child<UILabel>(unit.gameObject);
        unit.m_txtPrice = Child<UILabel>(unit.gameObject);
        unit.m_txtFeedbackMoney = Child<UILabel>(unit.gameObject);
        unit.m_txtDescription = Child<UILabel>(unit.gameObject);
        unit.m_goHasFeedback = new GameObject("hasFeedback");
        unit.m_goNoFeedback = new GameObject("noFeedback");
        unit.m_goHasFeedback.transform.parent = unit.m_goNoFeedback.transform.parent = unit.transform;
        shop.m_ItemPrefab = unit;
        var box = Child<PanelBuyGiftMsgBox>(shop.gameObject);
        box.gameObject.SetActive(false);
        box.m_sprItem = Child<UISprite>(box.gameObject);
        box.m_AddBtn = Child<UIButton>(box.gameObject);
        box.m_MinusBtn = Child<UIButton>(box.gameObject);
        box.m_BuyBtn = Child<UIButton>(box.gameObject);
        box.m_CancelBtn = Child<UIButton>(box.gameObject);
        box.m_txtItemName = Child<UILabel>(box.gameObject);
        box.m_txtAmount = Child<UILabel>(box.gameObject);
        box.m_txtTotalMoney = Child<UILabel>(box.gameObject);
        box.m_goMoneyNotEnough = new GameObject("moneyNotEnough");
        shop.m_BuyMsgBox = box;
        return shop;
    }

    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
    }

    /// <summary>
    /// A list as the chat prefabs hold one: a clipped vertical scroll view with its scroll bar, the
    /// wrap content's rows and the bound widget, and a pool of the item prefabs.
    /// </summary>
    static T ScrollList<T>(GameObject list, out UIScrollView view, out UIWidget bound, out PrefabInstancePool pool,
        params GameObject[] items) where T : UIWrapContent
    {
        view = Child<UIScrollView>(list, "ScrollView");
        view.movement = UIScrollView.Movement.Vertical;
        view.verticalScrollBar = Child<UIScrollBar>(list, "ScrollBar");
        UIPanel panel = view.gameObject.AddComponent<UIPanel>();
        panel.clipping = UIDrawCall.Clipping.SoftClip;
        panel.baseClipRegion = new Vector4(0, -160, 400, 400);
        T wrap = Child<T>(view.gameObject, "Wrap");
        wrap.itemSize = 40;
        for (int i = 0; i < 8; i++)
            Child<Transform>(wrap.gameObject, "Row " + i);
        bound = Child<UIWidget>(view.gameObject, "Bound");
        pool = Child<PrefabInstancePool>(list, "Pool");
        pool.prefabs = items;
        return wrap;
    }

    /// <summary>An item prefab: the component, its fields given new widgets of their types.</summary>
    static GameObject Item<T>(params string[] widgets) where T : Component
    {
        var prefab = new GameObject(typeof(T).Name);
        prefab.SetActive(false);
        T item = prefab.AddComponent<T>();
        foreach (string name in widgets)
        {
            FieldInfo field = typeof(T).GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            var widget = new GameObject(name);
            widget.transform.parent = item.transform;
            field.SetValue(item, widget.AddComponent(field.FieldType));
        }
        return item.gameObject;
    }

    /// <summary>
    /// The chat room prefab as Creator adds it under the function panel: the room with its top bar
    /// (channel and player lists), record list, message list and text input.
    /// </summary>
    static GameObject ChatRoomPrefab()
    {
        var prefab = new GameObject("ChatRoomV2");
        prefab.SetActive(false);
        prefab.AddComponent<ChatRoom>();
        UIChatTopBar bar = Child<UIChatTopBar>(prefab, "TopBar");
        Set(bar, "m_spIcon", Child<UISprite>(bar.gameObject, "Icon"));
        Set(bar, "m_txtTitle", Child<UILabel>(bar.gameObject, "Title"));
        GameObject buttons = Child<Transform>(bar.gameObject, "ChannelButtons").gameObject;
        Set(bar, "m_goChannelButtons", buttons);
        Set(bar, "m_BtnChannel", Child<UIButton>(buttons, "BtnChannel"));
        Set(bar, "m_BtnPlayers", Child<UIButton>(buttons, "BtnPlayers"));
        Set(bar, "m_txtPlayerCount", Child<UILabel>(buttons, "PlayerCount"));
        Set(bar, "m_PlayerBtns", new List<PlayerButton>());
        UIChannelList channels = Child<UIChannelList>(bar.gameObject, "ChannelList");
        channels.m_WrapContent = ScrollList<MultiRowWrapContent>(channels.gameObject, out channels.m_ScrollView,
            out channels.m_ScrollViewBound, out channels.m_Pool, Item<UIChannelItem>("m_txtChannelName", "m_txtQuantity", "m_spPopularity", "m_spBG", "m_spSelect"));
        Set(bar, "channelList", channels);
        UIChannelPlayerList players = Child<UIChannelPlayerList>(bar.gameObject, "PlayerList");
        players.m_WrapContent = ScrollList<EnhancedWrapContent>(players.gameObject, out players.m_ScrollView,
            out players.m_ScrollViewBound, out players.m_Pool);
        Set(bar, "channelPlayerList", players);

        RecordListView records = Child<RecordListView>(prefab, "Records");
        Set(records, "mWrapContent", ScrollList<EnhancedWrapContent>(records.gameObject, out UIScrollView view, out UIWidget bound,
            out PrefabInstancePool pool, Item<ChannelRecordItem>("iconSprite", "nameLabel", "shortDesrcptionLabel", "notificationSprite", "notificationLabel"),
            Item<PlayerRecordItem>("iconSprite", "nameLabel", "shortDesrcptionLabel", "notificationSprite", "notificationLabel", "relationshipIcon", "headShot")));
        Set(records, "mScrollView", view);
        Set(records, "mScrollViewBound", bound);
        Set(records, "mPool", pool);
        foreach (GameObject item in pool.prefabs)
            Set(item.GetComponent<RecordItem>(), "toggle", item.AddComponent<UIToggle>());

        MessageListView messages = Child<MessageListView>(prefab, "Messages");
        GameObject line = Item<SelfTextMessageItem>("container", "contentBg", "timeLabel", "senderIcon", "senderNameLabel", "textContent");
        Set(line.GetComponent<SelfTextMessageItem>(), "lineHeight", 40);
        Set(messages, "mWrapContent", ScrollList<EnhancedWrapContent>(messages.gameObject, out view, out bound, out pool, line,
            Item<SelfGoldPigMessageItem>("container", "contentBg", "timeLabel", "senderIcon", "senderNameLabel", "heartNumber"),
            Item<SelfCustomVoiceMessageItem>("container", "contentBg", "timeLabel", "senderIcon", "senderNameLabel", "statusSprite",
                "timeleftLabel", "playProgress", "playSpriteAnim", "loadingSpriteAnim", "backgroundSprite")));
        Set(messages, "mScrollView", view);
        Set(messages, "mBound", bound);
        Set(messages, "mPool", pool);
        Set(messages, "mExtraInfo", Child<UISprite>(messages.gameObject, "ExtraInfo"));
        Set(messages, "mExtraInfoLabel", Child<UILabel>(messages.gameObject, "ExtraInfoLabel"));

        TextMessageSender sender = Child<TextMessageSender>(prefab, "Input");
        Set(sender, "prohitedWord", sender.gameObject.AddComponent<ProhibitedWord>());
        TextMessageSubmission submission = sender.gameObject.AddComponent<TextMessageSubmission>();
        Set(submission, "sendButton", Child<UIButton>(sender.gameObject, "Send"));
        Set(submission, "inputField", Child<UIInput>(sender.gameObject, "Field"));
        Set(submission, "messageSender", sender);
        Child<GoldPigMessageSender>(prefab, "GoldPig");
        Child<CustomVoiceMessageSender>(prefab, "Voice");
        return prefab;
    }

    /// <summary>The text of each line the room's message list shows (of a kind, its label).</summary>
    static List<string> Lines(ChatRoom room)
    {
        return Lines<SelfTextMessageItem>(room, "textContent");
    }

    static List<string> Lines<T>(ChatRoom room, string label) where T : MessageItem
    {
        var lines = new List<string>();
        foreach (T item in room.GetComponentInChildren<MessageListView>().GetComponentsInChildren<T>())
            if (item.transform.parent.parent.name == "Wrap")
                lines.Add(item.transform.Find(label).GetComponent<UILabel>().text);
        return lines;
    }

    [Fact]
    public void LobbyPartsRunFromTheirEntriesAgainstTheServerStandIn()
    {
        string oldPath = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
        string dataPath = Path.Combine(Path.GetTempPath(), "LobbyPanelsTests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataPath);
        EngineHost.Reset();
        FieldInfo systemTextLoaded = typeof(XMain).GetField("downloadSystemTxt", BindingFlags.NonPublic | BindingFlags.Static);
        systemTextLoaded.SetValue(null, false);      // a new program: its system text is not loaded yet
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);

        using (Server.StandInServer server = new Server.StandInServer("tester", "secret",
            File.ReadAllText(Path.Combine(Src(), "Data", "SystemTxt.txt")), new[] { 7 }, 0, 0))
        {
            server.Start();
            PlayerPrefs.SetString("TheServerList", "127.0.0.1:" + server.TcpPort);
            PlayerPrefs.SetString("DownloadBaseURL", server.BaseUrls);
            PlayerPrefs.SetString("BulletinURL", server.BaseUrls.Split(',')[0]);
            PlayerPrefs.SetString("PhotoURL", server.BaseUrls.Split(',')[0]);
            PlayerPrefs.SetString("MediaURL", server.BaseUrls.Split(',')[0]);
            FieldInfo reportUrl = typeof(ErrorReport).GetField("postURL", BindingFlags.NonPublic | BindingFlags.Static);
            object oldReportUrl = reportUrl.GetValue(null);
            reportUrl.SetValue(null, server.BaseUrls.Split(',')[0] + "ErrorReport");     // a handler's exception shows in the server's log
            EngineHost.paced = true;
            try
            {
                Program.Boot();
                Assert.True(EngineHost.RunUntil(() => XMain.instance.isInLogin(), 600));
                UIMsgBox box = XMain.instance.GetComponentInChildren<UIMsgBox>(true);

                // Facebook: the SDK (signed out) refuses the sign-in; its error is shown and no
                // login goes out.
                MainService.loginType = MainService.LoginType.LoginTypeCount;
                new GameObject("LoginMainProcess").AddComponent<Login.FBLoginMgr>().OnLoginFBBtnClick();
                Assert.True(UIMsgBox.IsShow());
                Assert.Equal("No Facebook account is signed in on this device.", box.m_Message.text);
                Assert.Equal(string.Empty, Login.FBLoginMgr.accessToken);
                Assert.Equal(MainService.LoginType.LoginTypeCount, MainService.loginType);
                UIMsgBox.ClearMsgBox();

                Lobby.GameSelect.Dispose();
                Assert.True(Program.Login("tester", "secret"));
                Assert.True(EngineHost.RunUntil(() => XMain.instance.isInLobby(), 600));
                Public.BundleLoader.Create("LobbyPanel", null);
                Assert.True(EngineHost.RunUntil(() => XMain.instance.lobby != null, 600));
                Lobby.Lobby lobby = XMain.instance.lobby;
                lobby.functionPanel = new GameObject("FunctionPanel");
                lobby.functionPanel.transform.parent = lobby.transform;
                // The chat room, as Creator adds it at the lobby's start.
                lobby.ChatRoom = NGUITools.AddChild(lobby.functionPanel, ChatRoomPrefab()).GetComponent<ChatRoom>();
                lobby.ChatRoom.gameObject.SetActive(true);
                Assert.True(EngineHost.RunUntil(() => lobby.isRecvBasicInfo, 600));
                Assert.True(UIMsgBox.loadingLobby);
                Program.LobbyLoaded();      // as the host does once the lobby has its basic info
                Assert.False(UIMsgBox.loadingLobby);

                lobby.launchBar = Child<LaunchBar>(lobby.gameObject);

                // Bulletin: the button opens the panel and loads both notice pages from the server.
                PanelBulletin bulletin = BulletinPanel(lobby.gameObject);
                lobby.panelBulletin = bulletin.gameObject;
                lobby.launchBar.onClickBulletin(null);
                Assert.True(bulletin.gameObject.activeSelf);
                Assert.True(EngineHost.RunUntil(() => bulletin.promotionGrid.transform.childCount > 0 && !XMain.instance.isLoadingShowing(), 300));
                Assert.Equal(2, bulletin.systemGrid.transform.childCount);
                Assert.StartsWith("Server for tester since ", bulletin.systemGrid.transform.GetChild(0).GetComponentInChildren<UILabel>().text);
                Assert.Equal("1 games open", bulletin.systemGrid.transform.GetChild(1).GetComponentInChildren<UILabel>().text);
                UILabel promotion = bulletin.promotionGrid.transform.GetChild(0).GetComponentInChildren<UILabel>();
                Assert.Equal("Game07 is open", promotion.text);
                Assert.Equal(Color.green, promotion.color);
                Assert.Equal(server.BaseUrls.Split(',')[0] + "mobileHD/Bulletin.aspx?Lto=2",
                    bulletin.promotionGrid.transform.GetChild(0).GetComponent<BulletinPromotionClick>().url);

                // Activation code: opening locks the button and asks; the answer fills the fields
                // and releases the button.
                lobby.activeCode = Child<PanelActiveCode>(lobby.gameObject);
                lobby.activeCode.gameObject.SetActive(false);
                ActiveCodeField field = Child<ActiveCodeField>(lobby.activeCode.gameObject);
                field.label = Child<UILabel>(field.gameObject);
                field.content = Child<UILabel>(field.gameObject);
                lobby.activeCode.activeCodeField = new[] { field };
                BoxCollider codeButton = Child<BoxCollider>(lobby.gameObject, "btnACode");
                lobby.launchBar.btnACode = codeButton.gameObject;      // as GameSelect.HideLoading hands it
                lobby.launchBar.switchACode(null);
                Assert.True(lobby.activeCode.gameObject.activeSelf);
                Assert.False(bulletin.gameObject.activeSelf);
                Assert.False(codeButton.enabled);
                Assert.True(EngineHost.RunUntil(() => Logged(log, "Server: main 0,31 (2 bytes) taken"), 300));
                Dispatch(Main(), A.NetUtil.Concat(new byte[] { 0, 0x1F }, Encoding.Unicode.GetBytes("Code,PX-1234")));
                Assert.Equal("Code", field.label.text);
                Assert.Equal("PX-1234", field.content.text);
                Assert.True(codeButton.enabled);
                lobby.activeCode.OnClickClose();
                Assert.False(lobby.activeCode.gameObject.activeSelf);

                // Gift shop: opened it asks for its goods and lists them; a unit's button opens the
                // buy box, whose buy goes out, and the server's answer is shown.
                Dispatch(Main(), A.NetUtil.Concat(new byte[] { 0, 0x21 }, A.NetUtil.ToBytes(1000L), A.NetUtil.ToBytes(0L)));
                PanelGiftShop shop = GiftShop();
                shop.transform.parent = lobby.functionPanel.transform;     // as GameSelect.OnPanelGiftShopLoaded
                Assert.True(EngineHost.RunUntil(() => Logged(log, "Server: main 0,21,2 (3 bytes) taken"), 300));
                Dispatch(Main(), A.NetUtil.Concat(new byte[] { 0, 21, 2, 2 },
                    A.NetUtil.ToShortBytes(501), A.NetUtil.ToBytes(200), A.NetUtil.ToShortBytes(5), A.NetUtil.ToBytes(20), Str("Rose"), Str("DefaultGift1"), Str("A red rose"),
                    A.NetUtil.ToShortBytes(502), A.NetUtil.ToBytes(400000), A.NetUtil.ToShortBytes(1), A.NetUtil.ToBytes(0), Str("Crown"), Str("DefaultGift3"), Str(string.Empty)));
                Assert.Equal(2, shop.m_Grid.transform.childCount);
                GiftItemUnit rose = shop.m_Grid.transform.GetChild(0).GetComponent<GiftItemUnit>();
                GiftItemUnit crown = shop.m_Grid.transform.GetChild(1).GetComponent<GiftItemUnit>();
                Assert.Equal("Rose", rose.m_txtName.text);
                Assert.Equal("200", rose.m_txtPrice.text);
                Assert.Equal("5", rose.m_txtBuyUnit.text);
                Assert.Equal("A red rose", rose.m_txtDescription.text);
                Assert.Equal("DefaultGift1", rose.m_sprItemPic.spriteName);
                Assert.Equal("20", rose.m_txtFeedbackMoney.text);
                Assert.True(rose.m_goHasFeedback.activeSelf);
                Assert.False(rose.m_goNoFeedback.activeSelf);
                Assert.False(crown.m_goHasFeedback.activeSelf);
                Assert.True(crown.m_goNoFeedback.activeSelf);

                Click(rose.m_goOpenBuyMsgBoxBtn);
                PanelBuyGiftMsgBox buyBox = shop.m_BuyMsgBox;
                Assert.True(buyBox.gameObject.activeSelf);
                Assert.Equal("5", buyBox.m_txtAmount.text);
                Assert.Equal("1000", buyBox.m_txtTotalMoney.text);
                EngineHost.RunFrames(1);
                Click(buyBox.m_BuyBtn.gameObject);
                Assert.False(buyBox.gameObject.activeSelf);
                Assert.True(EngineHost.RunUntil(() => Logged(log, "Server: main 0,21,3 (9 bytes) taken"), 300));
                Dispatch(Main(), A.NetUtil.Concat(new byte[] { 0, 21, 3 }, Encoding.Unicode.GetBytes("Bought 5 Rose")));
                Assert.True(UIMsgBox.IsShow());
                Assert.Equal("Bought 5 Rose", box.m_Message.text);
                UIMsgBox.ClearMsgBox();

                // Chat: the launch bar's chat button opens the room. The server put the account
                // in its first channel; a line typed in the room's input comes back from the
                // server and shows in the message list.
                ChatRoom room = lobby.ChatRoom;
                lobby.launchBar.SwitchChat();
                Assert.True(room.gameObject.activeSelf);
                UIChatTopBar topBar = room.GetComponentInChildren<UIChatTopBar>();
                UILabel title = topBar.transform.Find("Title").GetComponent<UILabel>();
                UIInput input = room.GetComponentInChildren<UIInput>();
                GameObject send = input.transform.parent.Find("Send").gameObject;
                Assert.True(EngineHost.RunUntil(() => title.text == "Channel 1", 1200));
                input.value = "Hello";
                Click(send);
                Assert.True(EngineHost.RunUntil(() => Lines(room).Contains("Hello"), 300));
                Assert.Equal(string.Empty, input.value);

                // The top bar's channel button opens the channel list; a channel picked there and
                // confirmed is joined, and the server moves the account to it.
                UIButton channelButton = topBar.transform.Find("ChannelButtons/BtnChannel").GetComponent<UIButton>();
                EventDelegate.Add(channelButton.onClick, topBar.OpenChannelList);     // as the prefab's button holds it
                Click(channelButton.gameObject);
                UIChannelItem second = null;
                foreach (UIChannelItem item in topBar.GetComponentsInChildren<UIChannelItem>())
                    if (item.Info.m_ChannelName == "Channel 2")
                        second = item;
                Assert.Equal("0", second.m_txtQuantity.text);         // its count: the account is in Channel 1
                Click(second.gameObject);
                Assert.True(UIMsgBox.IsShow());
                Click(box.m_OkBtn.gameObject);
                Assert.True(EngineHost.RunUntil(() => title.text == "Channel 2", 300));
                Assert.True(Logged(log, "Server: account in channel Channel 2"));

                // The world record, picked in the record list: the top bar's World form, the
                // channel's line no longer shown; a world line comes back into it.
                UIToggle RecordItemOf(MessageRecord record)
                {
                    foreach (RecordItem item in room.GetComponentInChildren<RecordListView>().GetComponentsInChildren<RecordItem>())
                        if (item.Content == record)
                            return item.GetComponent<UIToggle>();
                    return null;
                }
                Click(RecordItemOf(room.WorldRecord).gameObject);
                Assert.Same(room.WorldRecord, room.CurrentRecord.Value);
                Assert.Equal("全頻聊天", title.text);
                Assert.False(topBar.transform.Find("ChannelButtons").gameObject.activeSelf);
                Assert.Empty(Lines(room));
                Assert.False(Logged(log, "ErrorReport"));
                input.value = "Hi all";
                Click(send);
                Assert.True(EngineHost.RunUntil(() => room.WorldRecord.FilteredMessages.Count == 1, 300));
                Assert.Equal("Hi all", ((TextMessage)room.WorldRecord.FilteredMessages[0]).Content);
                Assert.True(EngineHost.RunUntil(() => Lines(room).Contains("Hi all"), 300));

                // An empty line is refused: nothing is sent.
                input.value = "   ";
                Click(send);
                Assert.True(UIMsgBox.IsShow());
                Assert.Equal("發話內容不得為空白", box.m_Message.text);
                UIMsgBox.ClearMsgBox();
                EngineHost.RunFrames(30);
                Assert.Equal("   ", input.value);
                Assert.Equal(1, room.WorldRecord.FilteredMessages.Count);
                Assert.False(Logged(log, "ErrorReport"));

                // A whisper record opened from the lobby (its 0x31 answer opens it) is marked in the
                // record list; a voice sent there comes back as the account's voice line. World,
                // touched in the list, is shown again; gold pig hearts sent in the channel come back
                // as a gold pig line with their count.
                lobby.RequestOpenPlayerChat("Dan");
                Assert.True(EngineHost.RunUntil(() => Logged(log, "Server: main 0,49,0 (10 bytes) taken"), 300));
                Dispatch(Main(), A.NetUtil.Concat(new byte[] { 0, 0x31, 1, 0, 5, 1, 0 }, A.NetUtil.ToBytes(0L), Str("Dan")));
                Assert.Same(room.GetPlayerChatRecord("Dan"), room.CurrentRecord.Value);
                Assert.True(RecordItemOf(room.CurrentRecord.Value).value);
                Assert.False(RecordItemOf(room.WorldRecord).value);
                ChatRoom.GetMessageSender<CustomVoiceMessageSender>().SendCustomSticker("Voice1");
                Assert.True(EngineHost.RunUntil(() => Lines<SelfCustomVoiceMessageItem>(room, "senderNameLabel").Contains("tester"), 300));
                Assert.Equal("Voice1", ((CustomVoiceMessage)room.CurrentRecord.Value.FilteredMessages[0]).FileName);
                Click(RecordItemOf(room.WorldRecord).gameObject);
                Assert.Same(room.WorldRecord, room.CurrentRecord.Value);
                Click(RecordItemOf(room.ChannelRecord).gameObject);
                ChatRoom.GetMessageSender<GoldPigMessageSender>().SendChatGoldPig(3);
                Assert.True(EngineHost.RunUntil(() => Lines<SelfGoldPigMessageItem>(room, "heartNumber").Contains("3/10"), 300));
                Assert.False(Logged(log, "ErrorReport"));

                // Ctrl+C (Application.Quit) in the lobby asks to log out; OK logs out.
                Application.Quit();
                Assert.True(UIMsgBox.IsShow());
                Assert.Equal(RentetiaUtility.GetSystemMsg(21), box.m_Message.text);
                Click(box.m_OkBtn.gameObject);
                Assert.True(EngineHost.RunUntil(() => XMain.instance.isInLogin() && Logged(log, "Server: service 60000 closed"), 600));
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
                PlayerPrefs.DeleteKey("BulletinURL");
                reportUrl.SetValue(null, oldReportUrl);
                UIMsgBox.loadingLobby = false;
                Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", oldPath);
                EngineHost.Reset();
                try { Directory.Delete(dataPath, true); } catch (IOException) { }
            }
        }
    }

    static UITextList TextList(GameObject parent)
    {
        var list = Child<UITextList>(parent);
        list.textLabel = Child<UILabel>(list.gameObject);
        return list;
    }

    /// <summary>
    /// The lottery service's answers reach the ticket lottery (tickets, draw date and award, log,
    /// the draw's end) and the star lottery (tickets, title and content, numbers drawn) through the
    /// main service, with the panels as the lobby's panelLottery holds them.
    /// </summary>
    [Fact]
    public void LotteryAnswersFillBothLotteryPanels()
    {
        if (UnityEngine.Object.FindObjectOfType<XMain>() == null)
            new GameObject("DorleNex Online").AddComponent<XMain>();
        XMain.instance.DestoryController(null);
        var controller = (MyMainController)typeof(XMain).GetField("controller", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(XMain.instance);
        Assert.True(controller.Login("tester", "secret", string.Empty));
        Lobby.Lobby lobby = new GameObject("LobbyPanel").AddComponent<Lobby.Lobby>();
        lobby.launchBar = Child<LaunchBar>(lobby.gameObject);
        lobby.launchBar.lotteryTicketLabel = Child<UILabel>(lobby.gameObject);

        PanelLottery tickets = Child<PanelLottery>(lobby.gameObject);
        tickets.lblAward = Child<UILabel>(tickets.gameObject);
        tickets.lblDate = Child<UILabel>(tickets.gameObject);
        tickets.lblTicketNumber = Child<UILabel>(tickets.gameObject);
        tickets.listLog = TextList(tickets.gameObject);
        tickets.listLottery = TextList(tickets.gameObject);
        tickets.speLotteryLine = new[] { Child<UISprite>(tickets.gameObject), Child<UISprite>(tickets.gameObject) };
        lobby.panelLottery = tickets.gameObject;

        var starObject = new GameObject("PanelLotteryDorleNex");
        starObject.SetActive(false);
        starObject.transform.parent = tickets.transform;
        PanelLotteryDorleNex star = starObject.AddComponent<PanelLotteryDorleNex>();
        star.lblDate = Child<UILabel>(starObject);
        star.listLog = TextList(starObject);
        star.grid = Child<UIGrid>(starObject);
        DorleNexLotteryUnit row = Child<DorleNexLotteryUnit>(null, "LotteryRow");
        row.issue = Child<UILabel>(row.gameObject);
        row.numbers = new UILabel[5];
        row.redPoints = new UISprite[5];
        for (int i = 0; i < 5; i++)
        {
            row.numbers[i] = Child<UILabel>(row.gameObject);
            row.redPoints[i] = Child<UISprite>(row.gameObject);
        }
        star.LotteryDataPrefab = row.gameObject;
        PanelLottery.clear();
        PanelLotteryDorleNex.clear();
        try
        {
            // Draw on the 9th at 20:00; a ticket number is day, hour and five digits: one of the 9th
            // before 20:00 is in this draw, later ones and the next days' in the next.
            DateTime draw = new DateTime(2024, 5, 9, 20, 0, 0);
            Dispatch(controller.main, A.NetUtil.Concat(new byte[] { 0, 173, 1 }, A.NetUtil.ToBytes(draw.ToFileTime()), A.NetUtil.ToBytes(5000)));
            Dispatch(controller.main, A.NetUtil.Concat(new byte[] { 0, 173, 0 }, A.NetUtil.ToShortBytes(3), A.NetUtil.ToBytes(91512345), A.NetUtil.ToBytes(92100001), A.NetUtil.ToBytes(101000002)));
            Assert.Equal("5000", tickets.lblAward.text);
            Assert.EndsWith(":05/09 20:00", tickets.lblDate.text);
            Assert.Equal("0091512345", tickets.listLottery.textLabel.text);
            Assert.Contains("0001", tickets.lblTicketNumber.text);
            Assert.Contains("0002", tickets.lblTicketNumber.text);
            Assert.Equal("3", lobby.launchBar.lotteryTicketLabel.text);

            Dispatch(controller.main, A.NetUtil.Concat(new byte[] { 0, 173, 2 }, Encoding.Unicode.GetBytes("No. 0091512345 wins")));
            Assert.Equal("No. 0091512345 wins", tickets.listLog.textLabel.text);

            // The draw is over: this draw's tickets go, the next draw's stay.
            Dispatch(controller.main, new byte[] { 0, 173, 3 });
            Assert.Equal(string.Empty, tickets.listLottery.textLabel.text);
            Assert.Equal("2", lobby.launchBar.lotteryTicketLabel.text);

            Dispatch(controller.main, A.NetUtil.Concat(new byte[] { 0, 173, 4 }, A.NetUtil.ToBytes(1001), new byte[] { 5, 3, 7, 12, 25, 31 }));
            Dispatch(controller.main, A.NetUtil.Concat(new byte[] { 0, 173, 5 }, Str("Issue 1001"), Str("Draw at 21:00\nGood luck")));
            Assert.Equal(1, star.grid.transform.childCount);
            DorleNexLotteryUnit ticket = star.grid.transform.GetChild(0).GetComponent<DorleNexLotteryUnit>();
            Assert.Equal("1001", ticket.issue.text);
            Assert.Equal("25", ticket.numbers[3].text);
            Assert.Equal("Issue 1001", star.lblDate.text);
            Assert.EndsWith("Draw at 21:00\nGood luck", star.listLog.textLabel.text);

            Dispatch(controller.main, A.NetUtil.Concat(new byte[] { 0, 173, 6 }, A.NetUtil.ToBytes(1001), new byte[] { 7 }));
            Assert.True(ticket.redPoints[1].enabled);
            Assert.False(ticket.redPoints[0].enabled);
            Dispatch(controller.main, A.NetUtil.Concat(new byte[] { 0, 173, 6 }, A.NetUtil.ToBytes(1001), new byte[] { 0 }));
            Assert.False(ticket.redPoints[1].enabled);
        }
        finally
        {
            PanelLottery.clear();
            PanelLotteryDorleNex.clear();
            UnityEngine.Object.DestroyImmediate(lobby.gameObject);
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using DamienG.Security.Cryptography;
using Lobby;
using UnityEngine;
using UnityEngine.SceneManagement;
using Utility;
using Xunit;

/// <summary>
/// The lobby's parts joined up: chat senders aimed by the chat room, the whisper error, the lobby
/// kept through a game scene, the queue of lobby jobs fed by packets, item prices and gifts.
/// </summary>
public class LobbyJoinedPartsTests
{
    const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

    /// <summary>
    /// The server the client is pointed at: it takes the link on 127.0.0.1 and never answers the
    /// hello, so what the client sends waits in its queue.
    /// </summary>
    static readonly TcpListener Peer = Listen();

    static TcpListener Listen()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        return listener;
    }

    internal static byte[] Str(string s)
    {
        byte[] b = Encoding.Unicode.GetBytes(s);
        return A.NetUtil.Concat(A.NetUtil.ToShortBytes(b.Length), b);
    }

    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, Any).SetValue(target, value);
    }

    /// <summary>
    /// A logged-in main service registered as the server's welcome registers it (the client is
    /// pointed at Peer), and a lobby as LobbyPanel holds it: its info bar, chat room and function
    /// panel under it.
    /// </summary>
    internal static MainService Setup(out Lobby.Lobby lobby, out MyMainController controller)
    {
        RentetiaUtility.initSystemMsgs(new[] { "12189,ENABLE_SERVER_LIST", "30010,(whisper error 1)", "30011,(whisper error 2)" });
        PlayerPrefs.SetString("TheServerList", "127.0.0.1:" + ((IPEndPoint)Peer.LocalEndpoint).Port);
        if (UnityEngine.Object.FindObjectOfType<XMain>() == null)
            new GameObject("DorleNex Online").AddComponent<XMain>();
        XMain x = XMain.instance;
        x.DestoryController(null);
        controller = (MyMainController)typeof(XMain).GetField("controller", Any).GetValue(x);
        Assert.True(controller.Login("tester", "secret", string.Empty));
        Assert.True(controller.serviceManager.pushService(controller.main, Quantum.ServiceId.Main));

        var panel = new GameObject("LobbyPanel");
        var info = Child(panel, "BasicInfoBar").AddComponent<BasicInfo>();
        info.PlayerName = Child(info.gameObject, "name").AddComponent<UILabel>();
        info.PlayerLevel = Child(info.gameObject, "level").AddComponent<UILabel>();
        info.PlayerMoney = Child(info.gameObject, "money").AddComponent<UILabel>();
        info.PlayerSilver = Child(info.gameObject, "silver").AddComponent<UILabel>();
        info.rank = Child(info.gameObject, "rank").AddComponent<UISprite>();
        info.sex = Child(info.gameObject, "sex").AddComponent<UISprite>();
        var room = Child(panel, "ChatRoom").AddComponent<ChatRoom>();
        lobby = panel.AddComponent<Lobby.Lobby>();
        lobby.basicInfo = info;
        lobby.ChatRoom = room;
        lobby.functionPanel = Child(panel, "FunctionPanel");
        Assert.Same(lobby, x.lobby);
        EngineHost.RunFrame();
        return controller.main;
    }

    internal static void Dispatch(MainService main, byte[] packet)
    {
        var args = new object[] { packet };
        Assert.True((bool)typeof(MainService).GetMethod("processPacket", Any).Invoke(main, args));
    }

    /// <summary>The main-service packets the client has queued to send since the last call.</summary>
    static List<byte[]> Sent(MyMainController controller)
    {
        var queue = (Queue<byte[]>)typeof(A.Link).GetField("outgoing", Any).GetValue(controller.serviceManager.link);
        var sent = new List<byte[]>();
        lock (queue)
        {
            foreach (byte[] frame in queue)
                if ((frame[4] << 8 | frame[5]) == A.Link.MainServiceCode)
                    sent.Add(A.NetUtil.Slice(frame, 6, frame.Length - 6));
            queue.Clear();
        }
        return sent;
    }

    /// <summary>The message boxes shown (held while UIMsgBox.loadingLobby is set) since the last call.</summary>
    static List<string> Shown()
    {
        var queue = (System.Collections.IEnumerable)typeof(UIMsgBox).GetField("queue4LoadingLobby", Any).GetValue(null);
        var shown = new List<string>();
        foreach (object box in queue)
            shown.Add((string)box.GetType().GetField("m_Message", Any).GetValue(box));
        queue.GetType().GetMethod("Clear").Invoke(queue, null);
        return shown;
    }

    /// <summary>
    /// A bundle and its manifest as a download leaves them; the version lines that list them.
    /// </summary>
    static string Bundle(string name, string json)
    {
        byte[] data = Encoding.UTF8.GetBytes(json);
        File.WriteAllBytes(RentetiaUtility.GetDocFileName(name), data);
        File.WriteAllBytes(RentetiaUtility.GetDocFileName(name + ".manifest"), data);
        string crc = RentetiaUtility.FormatCRC32(new Crc32().ComputeHash(data));
        return name + "," + crc + "\n" + name + ".manifest," + crc + "\n";
    }

    /// <summary>
    /// Points the download mirrors at a closed port on 127.0.0.1, so a bundle not on the device
    /// fails to load; answers the mirrors set before.
    /// </summary>
    internal static string[] RefuseDownloads()
    {
        string[] mirrors = RentetiaUtility.baseUrl;
        var closed = Listen();
        RentetiaUtility.baseUrl = new[] { "http://127.0.0.1:" + ((IPEndPoint)closed.LocalEndpoint).Port + "/" };
        closed.Stop();
        return mirrors;
    }

    static bool Loading(string prefabName)
    {
        foreach (var loader in XMain.instance.GetComponents<Public.BundleLoader>())
            if (loader.prefabName == prefabName)
                return true;
        return false;
    }

    internal static void Cleanup(Lobby.Lobby lobby)
    {
        UIMsgBox.loadingLobby = false;
        UnityEngine.Object.DestroyImmediate(lobby.gameObject);
        XMain.instance.DestoryController(null);
    }

    /// <summary>
    /// The chat room aims its senders at the shown record: the channel the server put the player
    /// in, a player's whisper record, the world; the send buttons then send to it.
    /// </summary>
    [Fact]
    public void ChatSendersSendToTheShownRecord()
    {
        Lobby.Lobby lobby;
        MyMainController controller;
        MainService main = Setup(out lobby, out controller);
        UIMsgBox.loadingLobby = true;
        Shown();     // what earlier tests left held
        GameObject input = Child(lobby.ChatRoom.gameObject, "Input");
        input.SetActive(false);
        var sender = input.AddComponent<TextMessageSender>();
        Set(sender, "prohitedWord", input.AddComponent<ProhibitedWord>());
        var submission = input.AddComponent<TextMessageSubmission>();
        var button = Child(input, "Send").AddComponent<UIButton>();
        var field = Child(input, "Field").AddComponent<UIInput>();
        Set(submission, "sendButton", button);
        Set(submission, "inputField", field);
        Set(submission, "messageSender", sender);
        input.SetActive(true);
        Child(lobby.ChatRoom.gameObject, "Stickers").AddComponent<CustomStickerMessageSender>();
        Sent(controller);

        Dispatch(main, A.NetUtil.Concat(new byte[] { 0, 0x12, 2 }, Str("Hall 1")));
        field.value = "hi";
        EventDelegate.Execute(button.onClick);
        Assert.Empty(Shown());
        Assert.Equal(string.Empty, field.value);
        Assert.Equal(A.NetUtil.Concat(new byte[] { 0, 0x11, 2, 3 }, Str("hi")), Assert.Single(Sent(controller)));

        // A player's record, as WinRecordPage and the egg and gold pig pages send a picture to it.
        lobby.ChatRoom.OpenPlayerChatRecord("Bob");
        var pictures = ChatRoom.GetMessageSender<CustomStickerMessageSender>();
        Assert.True(pictures.IsTargetAvailable());
        pictures.SendCustomSticker("shot.png");
        Assert.Equal(A.NetUtil.Concat(new byte[] { 0, 0x11, 3 }, Str("Bob"), new byte[] { 6 }, Str("shot.png"), new byte[] { 0, 0 }), Assert.Single(Sent(controller)));

        EngineHost.RunFrame();
        lobby.ChatRoom.SetCurrentRecord(lobby.ChatRoom.WorldRecord);
        field.value = "all";
        EventDelegate.Execute(button.onClick);
        Assert.Equal(A.NetUtil.Concat(new byte[] { 0, 0x11, 4, 3 }, Str("all")), Assert.Single(Sent(controller)));
        Cleanup(lobby);
    }

    /// <summary>
    /// A whisper error reaches the message box with the text its code names, with only the chat
    /// room in the lobby.
    /// </summary>
    [Fact]
    public void WhisperErrorIsShown()
    {
        Lobby.Lobby lobby;
        MyMainController controller;
        MainService main = Setup(out lobby, out controller);
        UIMsgBox.loadingLobby = true;
        Shown();
        Dispatch(main, new byte[] { 0, 0x19, 1 });
        Dispatch(main, new byte[] { 0, 0x19, 2 });
        Assert.Equal(new[] { RentetiaUtility.GetSystemMsg(30010), RentetiaUtility.GetSystemMsg(30011) }, Shown());
        Cleanup(lobby);
    }

    /// <summary>
    /// Loading a game scene keeps the lobby, whose info bar the games and the tutorial use.
    /// </summary>
    [Fact]
    public void LobbyOutlivesAGameScene()
    {
        Lobby.Lobby lobby;
        MyMainController controller;
        Setup(out lobby, out controller);
        var leftOver = new GameObject("scene object");
        SceneManager.LoadScene("Game02");
        EngineHost.RunFrames(2);
        Assert.True(leftOver == null);
        Assert.Same(lobby, XMain.instance.lobby);
        Assert.True(XMain.instance.lobby.basicInfo != null);
        Cleanup(lobby);
    }

    /// <summary>
    /// Packets queue lobby jobs that the lobby runs one at a time: the up-card packet shows its box
    /// and, once the box is closed, adds the card; the limited-wheel packet then loads its page. A
    /// page that fails to load ends its job.
    /// </summary>
    [Fact]
    public void PacketsQueueJobsThatTheLobbyRuns()
    {
        Lobby.Lobby lobby;
        MyMainController controller;
        MainService main = Setup(out lobby, out controller);
        string[] mirrors = RefuseDownloads();       // the wheel's page is not to be had
        RentetiaUtility.initSceneVerMaps(Bundle("upcardmsgbox", "{\"upcardmsgbox\": {\"Lobby.UpCardPage\": {}}}") + Bundle("paneladditem", "{}"));
        ItemPanel.Destroy();
        LobbyPreJobBase.clearJobs();

        Dispatch(main, new byte[] { 0, 0x0B, (byte)MissionCmdCode.UpCardData, 0, 7, 0, 0, 3 });
        var wheel = new List<byte> { 0, Lobby.Lobby.OP_LIMITED_WHEEL, 0, 0, 5 };
        for (int i = 0; i < 20; i++)
            wheel.AddRange(new byte[] { 0, (byte)(i + 1) });
        wheel.AddRange(A.NetUtil.Concat(new byte[] { 0, 2 }, Str("Day 5")));
        Dispatch(main, wheel.ToArray());
        Assert.True(EngineHost.RunUntil(() => lobby.functionPanel.GetComponentInChildren<UpCardPage>() != null, 30));
        Assert.False(Loading("LimitedWheelPage"));
        Assert.Equal(0, ItemPanel.getItemNumber(7));

        LobbyPreJobBase.delJob();       // the box's OK (UpCardPage.OnPrizeMsgOK)
        Assert.Equal(3, ItemPanel.getItemNumber(7));
        Assert.True(EngineHost.RunUntil(() => Loading("LimitedWheelPage"), 30));
        Assert.True(EngineHost.RunUntil(() => XMain.instance.GetComponent<Public.BundleLoader>() == null, 300));

        // A page that can't be had ends its job, so the queue goes on: after the wheel's, a box's
        // that fails too, then one that shows.
        File.Delete(RentetiaUtility.GetDocFileName("upcardmsgbox"));
        Dispatch(main, new byte[] { 0, 0x0B, (byte)MissionCmdCode.UpCardData, 0, 7, 0, 0, 3 });
        Assert.True(EngineHost.RunUntil(() => Loading("UpCardMsgBox"), 30));
        Assert.True(EngineHost.RunUntil(() => XMain.instance.GetComponent<Public.BundleLoader>() == null, 300));
        Bundle("upcardmsgbox", "{\"upcardmsgbox\": {\"Lobby.UpCardPage\": {}}}");
        Dispatch(main, new byte[] { 0, 0x0B, (byte)MissionCmdCode.UpCardData, 0, 7, 0, 0, 3 });
        Assert.True(EngineHost.RunUntil(() => lobby.functionPanel.GetComponentInChildren<UpCardPage>() != null, 30));

        LobbyPreJobBase.clearJobs();
        ItemPanel.Destroy();
        RentetiaUtility.baseUrl = mirrors;
        foreach (string name in new[] { "upcardmsgbox", "upcardmsgbox.manifest", "paneladditem", "paneladditem.manifest" })
            File.Delete(RentetiaUtility.GetDocFileName(name));
        Cleanup(lobby);
    }

    /// <summary>
    /// The answers to ItemPanel's price requests, one item or several, set the prices and add the
    /// unknown items as gifts, which can be used: the bag's use opens the gift box for them.
    /// </summary>
    [Fact]
    public void PriceAnswersAddUsableGifts()
    {
        Lobby.Lobby lobby;
        MyMainController controller;
        MainService main = Setup(out lobby, out controller);
        string[] mirrors = RefuseDownloads();
        ItemPanel.Destroy();
        Sent(controller);

        ItemPanel.RequestItemPrice(60001);
        Assert.Equal(new byte[] { 0, 21, 99, 0xEA, 0x61 }, Assert.Single(Sent(controller)));
        Dispatch(main, A.NetUtil.Concat(new byte[] { 0, 21, 99 }, A.NetUtil.ToShortBytes(60001), A.NetUtil.ToBytes(200000), Str("Rose")));
        Assert.Equal(200000, ItemInfo.getItemPrice(60001));
        ItemInfo rose = ItemInfo.getItemInfo(60001);
        Assert.Equal("Rose", rose.itemName);
        Assert.Equal("DefaultGift2", rose.code);
        Assert.True(rose.canUse());

        ItemPanel.addItem(60002, 1, true);
        ItemPanel.addItem(60003, 2, true);
        ItemPanel.RequestItemsPrice();
        Assert.Equal(A.NetUtil.Concat(new byte[] { 0, 21, 100 }, A.NetUtil.ToShortBytes(2), A.NetUtil.ToShortBytes(60002), A.NetUtil.ToShortBytes(60003)), Assert.Single(Sent(controller)));
        Dispatch(main, A.NetUtil.Concat(new byte[] { 0, 21, 100 }, A.NetUtil.ToShortBytes(2), A.NetUtil.ToShortBytes(60002), A.NetUtil.ToBytes(100000), Str("Tulip"),
            A.NetUtil.ToShortBytes(60003), A.NetUtil.ToBytes(400000), Str("Crown")));
        Assert.Equal(100000, ItemInfo.getItemPrice(60002));
        Assert.Equal(400000, ItemInfo.getItemPrice(60003));
        Assert.Equal("Crown", ItemInfo.getItemInfo(60003).itemName);

        GameObject bag = Child(lobby.gameObject, "PanelItems");
        bag.SetActive(false);
        var items = bag.AddComponent<ItemPanel>();
        items.panelEnd = Child(bag, "End");
        items.showCard = Child(bag, "ShowCard").AddComponent<PanelShowCard>();
        items.showCard.card = Child(items.showCard.gameObject, "Card").AddComponent<UISprite>();
        items.showCard.card.spriteName = "DefaultGift2";
        Set(items.showCard, "mCardIndex", 60001);
        bag.SetActive(true);
        items.doClickUse(null);
        Assert.True(Loading("GiftMsgBox"));
        Assert.True(EngineHost.RunUntil(() => XMain.instance.GetComponent<Public.BundleLoader>() == null, 300));

        ItemPanel.Destroy();
        RentetiaUtility.baseUrl = mirrors;
        Cleanup(lobby);
    }
}

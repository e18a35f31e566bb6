using System;
using System.Reflection;
using System.Text;
using Activity;
using Lobby;
using UnityEngine;
using Utility;
using Xunit;

/// <summary>
/// The purchase jobs with the boot scene's in-app purchase controller (Program.Boot): the lobby's
/// loading asks the store for its inventory; in the bank the top-up and the first-purchase offer
/// buy through it, and the billing stand-in answers that the buyer cancelled, so nothing is paid
/// and the user is told so.
/// </summary>
public class PurchaseTests
{
    // The lobby scene's game street (a slot game and the bank) and the lobby's parts its end of
    // loading uses, as the scene and LobbyPanel hold them; the info bar shows the name and level
    // the basic info gave. Its Start runs the lobby's loading, which on a fresh entry asks the
    // store for its inventory.
    static void LobbyLoads(int level)
    {
        Lobby.Lobby lobby = XMain.instance.lobby;
        lobby.basicInfo.PlayerName.text = "tester";
        lobby.basicInfo.PlayerLevel = Scene.Child(lobby.basicInfo.gameObject, "Level").AddComponent<UILabel>();
        lobby.basicInfo.PlayerLevel.text = level.ToString();
        lobby.backgroundPanel = Scene.Child(lobby.gameObject, "Background");
        lobby.launchBar = Scene.Child(lobby.gameObject, "LaunchBar").AddComponent<LaunchBar>();
        GameObject follow = Scene.Child(lobby.gameObject, "FollowPanel");
        follow.SetActive(false);
        lobby.followPanel = follow.AddComponent<FollowPanel>();
        new GameObject("NEWS").AddComponent<JSNewsShowFast>().NEWSRoot = new GameObject("Root");

        GameSelect.Dispose();
        GameObject street = new GameObject("GameSelect");
        street.SetActive(false);
        GameSelect select = street.AddComponent<GameSelect>();
        Scene.Values["gameStreetDataFile"] = new TextAsset("1\t30\tTrue\t0\t0\tFalse\tTrue\t1\t0\n2\t2\tFalse\t0\t0\tFalse\tTrue\t0\t0");
        Scene.Values["gameType"] = GameEntry.Type.Slot;
        Scene.Counts["sliderToGames"] = 1;
        Scene.Fill(select);
        Scene.Values.Clear();
        Scene.Counts.Clear();
        select.gameScrollView.gameObject.AddComponent<UIPanel>();
        Scene.Prefab<GameUnit2>(select, "prefabGameUnit2");
        Scene.Child(select.btnNews, "icon").AddComponent<UISprite>();
        select.btnNews.AddComponent<BoxCollider>();
        street.SetActive(true);
        Assert.True(EngineHost.RunUntil(() => !XMain.instance.isLoadingShowing(), 300));
    }

    // The bank scene (Game02) loaded, with its Google Play store as the scene holds it (its bank
    // page, opened from its prefab on request, left out); the bank info the server sends shows it.
    static Game02.Game02 Bank()
    {
        XMain._currentLoadSceneName = "Game02";      // as XMain.loadScene sets it once the scene is in
        GameObject scene = new GameObject("Game02");
        scene.SetActive(false);
        Game02.Game02 bank = scene.AddComponent<Game02.Game02>();
        Public.RentetiaIOStream io = scene.AddComponent<Public.RentetiaIOStream>();
        io.firstByte = 2;
        Game02.GooglePlayIAPManager store = Scene.Child(scene, "IAP").AddComponent<Game02.GooglePlayIAPManager>();
        Scene.Values["io"] = io;
        Scene.Values["m_AppIAPMgr"] = store;
        Scene.Values["gameRoot"] = bank;
        Scene.Values["m_BankMgr"] = Scene.Child(scene, "BankMgr").AddComponent<Game02.BankMgr>();
        Scene.Fill(bank);
        Scene.Fill(store);
        Scene.Values.Clear();
        Game02.GooglePlayPurchasePage page = Scene.Prefab<Game02.GooglePlayPurchasePage>(store, "purchasePagePrefab");
        Scene.Prefab<Game02.GooglePlayProductItem>(page, "productItemPrefab");
        page.GetComponentInChildren<UIScrollView>(true).gameObject.AddComponent<UIPanel>();
        scene.SetActive(true);
        Assert.True(EngineHost.RunUntil(() => RoundsTests.ServerSaid("main 2,5 (2 bytes) taken"), 150));
        Server(2, 1, "0,100,0,0,");
        Assert.True(EngineHost.RunUntil(() => bank.panelBank.activeSelf, 150));
        return bank;
    }

    // A bank packet as the server sends it on the main service: kind, command, head and a text.
    static void Server(byte kind, byte command, string text = "", params byte[] head)
    {
        MyMainController controller = (MyMainController)typeof(XMain).GetField("controller", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(XMain.instance);
        controller.main.receive(A.NetUtil.Concat(new byte[] { kind, command }, head, Encoding.Unicode.GetBytes(text)));
    }

    // A button a script holds, pressed as a user's touch does.
    static void Click(object script, string button)
    {
        UIButton b = (UIButton)script.GetType().GetField(button, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(script);
        UICamera.Notify(b.gameObject, "OnClick", null);
    }

    // The message box shows text; its OK pressed.
    static void Ok(string text)
    {
        UIMsgBox box = XMain.instance.GetComponentInChildren<UIMsgBox>(true);
        Assert.True(EngineHost.RunUntil(() => box.gameObject.activeInHierarchy, 150));
        Assert.Equal(text, box.m_Message.text);
        Click(box, box.m_OnlyOkBtn.gameObject.activeSelf ? "m_OnlyOkBtn" : "m_OkBtn");
        EngineHost.RunFrames(2);
    }

    /// <summary>
    /// The info bar's money button in the bank opens the top-up: the bound Google account and the
    /// purchase limit are asked of the server, the store's products are listed, and a product's
    /// buy goes to the store once the server allows it (156); the store answers that the buyer
    /// cancelled, which the user is shown, and no store point (52) is asked.
    /// </summary>
    [Fact]
    public void TopUpBuyComesBackUnpaid()
    {
        RoundsTests.LoggedIn(() =>
        {
            LobbyLoads(1);
            Game02.Game02 bank = Bank();
            XMain.instance.lobby.basicInfo.onClickMoney(null);
            Assert.True(EngineHost.RunUntil(() => RoundsTests.ServerSaid("main 2,153,200"), 150));
            Server(2, 153, "tester@example", 200, 0, 28);
            Ok("請使用綁定的Google帳號購點:\ntester@example\n如付款頁面非上述帳號切勿購買 ,\n請將其他Google帳號登出再試");
            Ok(RentetiaUtility.GetSystemMsg(102007));
            Assert.True(EngineHost.RunUntil(() => RoundsTests.ServerSaid("main 2,154,1"), 150));
            Server(2, 154, "", 0, 3, 232);
            Game02.GooglePlayProductItem item = null;
            Assert.True(EngineHost.RunUntil(() => (item = Array.Find(bank.GetComponentsInChildren<Game02.GooglePlayProductItem>(),
                i => i.transform.parent.name == "itemGrid")) != null, 150));
            Click(item, "purchaseButton");
            Assert.True(EngineHost.RunUntil(() => RoundsTests.ServerSaid("main 2,156,1"), 150));
            Server(2, 156, "", 1, 1);
            Ok(RentetiaUtility.GetSystemMsg(120014));
            Assert.False(RoundsTests.ServerSaid("main 2,52"));
            Assert.False(RoundsTests.ServerSaid("GET ErrorReport"));
        });
    }

    /// <summary>
    /// A new player's lobby shows the first-purchase offer, the store listing its product. The bank
    /// loaded hooks the offer's page still up (the server stand-in serves no bank scene to switch
    /// to, so the bank is loaded first); the page's buy sets the offer, asks the server whether it
    /// is open (156) and goes to the store, which answers that the buyer cancelled: the user is
    /// shown so, and no store point (155) is asked.
    /// </summary>
    [Fact]
    public void FirstPurchaseOfferBuyComesBackUnpaid()
    {
        RoundsTests.LoggedIn(() =>
        {
            // The lobby's first-purchase notification with its offer and the ad pages' provider,
            // as LobbyPanel holds them.
            Lobby.Lobby lobby = XMain.instance.lobby;
            lobby.functionPanel = Scene.Child(lobby.gameObject, "FunctionPanel");
            GameObject offer = Scene.Child(lobby.gameObject, "FirstPurchaseBonus");
            offer.AddComponent<FirstPurchaseBonus>();
            offer.AddComponent<FirstPurchaseBonusLobbyNotification>();
            GameObject prefab = new GameObject("InAppPurchaseLobbyAdPage");
            prefab.SetActive(false);
            Scene.Fill(prefab.AddComponent<InAppPurchaseLobbyAdPage>());
            Scene.Values["advertisingPagesPrefab"] = new[] { prefab };
            Scene.Fill(Scene.Child(lobby.gameObject, "AdvertisingPageProvider").AddComponent<AdvertisingPageProvider>());
            Scene.Values.Clear();

            LobbyLoads(0);
            InAppPurchaseLobbyAdPage page = lobby.functionPanel.GetComponentInChildren<InAppPurchaseLobbyAdPage>();
            Assert.NotNull(page);
            Bank();
            Click(page, "purchaseButton");
            Assert.True(EngineHost.RunUntil(() => RoundsTests.ServerSaid("main 2,156,1"), 150));
            Server(2, 156, "", 1, 1);
            Ok(RentetiaUtility.GetSystemMsg(120014));
            Assert.False(RoundsTests.ServerSaid("main 2,155"));
            Assert.False(RoundsTests.ServerSaid("GET ErrorReport"));
        });
    }
}

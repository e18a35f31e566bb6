using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The text-input prompt of the boot scene (Program.Boot, under the loading object): a job asks
/// for a number, the user types it and presses OK, and the job sends it to the server stand-in.
/// </summary>
public class InputBoxTests
{
    // Types into the shown input box and presses its OK, as a user's touch would.
    static void Type(string text)
    {
        UIInputMsgBox box = XMain.instance._loading.GetComponentInChildren<UIInputMsgBox>(true);
        Assert.True(box.gameObject.activeInHierarchy);
        box.m_Input.value = text;
        UICamera.Notify(box.m_OkBtn.gameObject, "OnClick", null);
        Assert.False(box.gameObject.activeSelf);
    }

    /// <summary>
    /// A silver game's single machine (game 71, a mixed game, silver by its game street line):
    /// with no silver and some money its silver button asks for the star coins to exchange; the
    /// count typed goes out as the exchange 07, then the silver seat entry 11 2. The exchange's
    /// answer changes the money and silver, and the game switches into silver mode.
    /// </summary>
    [Fact]
    public void SilverButtonExchangesTheStarCoinsTyped()
    {
        RoundsTests.LoggedIn(() =>
        {
            Lobby.GameSelect.Dispose();
            GameObject street = new GameObject("GameSelect");
            street.SetActive(false);
            Lobby.GameSelect select = street.AddComponent<Lobby.GameSelect>();
            select.gameStreetDataFile = new TextAsset("1\t71\tTrue\t0\t0\tFalse\tTrue\t1\t1");
            typeof(Lobby.GameSelect).GetMethod("InitializeGameEntryData", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(select, new object[] { 5 });

            GameObject scene = new GameObject("Game71");
            scene.SetActive(false);
            GameFramework framework = scene.AddComponent<GameFramework>();
            framework.gameInstance = Scene.Child(scene, "Game").AddComponent<Game71.GameMain>();
            framework.gameID = 71;
            framework.MachineType = GameFramework.enuMachineType.SingleMachine;
            Scene.Values["UseNewHistoricalData"] = true;
            Scene.Counts["BarUnits"] = 3;
            Scene.Fill(framework.gameInstance);
            SeatEntryTests.Selector(framework);
            SeatEntryTests.Controls(scene);
            Scene.Counts.Clear();
            Scene.Values.Clear();
            // Sprite names as a prefab holds them (a serialized string is not null), for the mode switch.
            foreach (UISprite sprite in scene.GetComponentsInChildren<UISprite>(true))
                sprite.spriteName = sprite.name;
            foreach (UIButton button in scene.GetComponentsInChildren<UIButton>(true))
                button.hoverSprite = button.pressedSprite = button.disabledSprite = "";
            framework.enabled = false;          // the game's scripts start first
            scene.SetActive(true);
            EngineHost.RunFrames(2);
            framework.enabled = true;
            UISingleMachine card = framework.machineSelector.m_SingleMachine;
            card.m_btnSilverCoin.name = "BtnSilverCoin";
            Assert.True(EngineHost.RunUntil(() => card.m_btnSilverCoin.isEnabled, 150));
            Assert.True(EngineHost.RunUntil(() => Time.time > 2, 150));     // the button takes one click in 2 s
            Lobby.BasicInfo.Money = 100000;     // the account's (its basic info came before this info bar)
            UIMsgBox.loadingLobby = false;      // the lobby loaded (GameSelect's end of loading)

            framework.machineSelector.EnterSingleMachine(card.m_btnSilverCoin.gameObject);
            Type("5");
            string service = "game service " + (A.Link.MainServiceCode + GameFramework.FindMixGameServiceID(71)) + ": ";
            Assert.True(EngineHost.RunUntil(() => RoundsTests.ServerSaid(service + "game 71, machine 1 entered"), 150));
            Assert.True(RoundsTests.ServerSaid(service + "exchange of 5 star coins done"));
            // The answer 00 21: 5 star coins less, 500 silver more (100 a coin), and "兌換成功" shown.
            Assert.True(EngineHost.RunUntil(() => UIMsgBox.IsShow(), 150));
            Assert.Equal((99995L, 500L), (Lobby.BasicInfo.Money, Lobby.BasicInfo.Silver));
            UIMsgBox box = XMain.instance.GetComponentInChildren<UIMsgBox>(true);
            Assert.Equal("兌換成功", box.m_Message.text);
            UICamera.Notify(box.m_OnlyOkBtn.gameObject, "OnClick", null);
            // Then the silver art loads (SilverModePrefab) and the game comes on in silver mode.
            Assert.True(EngineHost.RunUntil(() => GameFramework.isChangedToGame && !XMain.instance.isLoadingShowing(), 300));
            Assert.False(GameFramework.isGoldModeResourceLoading);
            Assert.NotNull(scene.GetComponentInChildren<SilverModeResource>());
            Assert.False(RoundsTests.ServerSaid("GET ErrorReport"));
            Lobby.GameSelect.Dispose();
            Object.Destroy(scene);
            EngineHost.RunFrames(2);
        });
    }

    /// <summary>
    /// Game01's card flip page with three flip cards (item 50019): its quick-mode button asks for
    /// the count, and the count typed goes out as the quick flip 1 12 0 count(2).
    /// </summary>
    [Fact]
    public void FastFlipSendsTheCountTyped()
    {
        RoundsTests.LoggedIn(() =>
        {
            Lobby.ItemPanel.addItem(50019, 3, true);
            GameObject go = new GameObject("CFlipCardPage");
            go.SetActive(false);
            Game01.CFlipCardPage page = go.AddComponent<Game01.CFlipCardPage>();
            Scene.Counts["m_FlipCards"] = 0;
            Scene.Fill(page);
            Scene.Prefab<Game01.CFlipCard>(page, "p_prefabFlipCardItem");
            page.m_FastFlipMgr.m_Mother = page;
            Scene.Counts.Clear();
            go.SetActive(true);
            EngineHost.RunFrames(2);
            Assert.True(page.m_btnAutoExchange.isEnabled);

            page.OnBtnAutoExchangeClick();
            Type("2");
            Assert.True(EngineHost.RunUntil(() => RoundsTests.ServerSaid("main 1,12,0 (5 bytes) taken"), 150));
            Assert.False(RoundsTests.ServerSaid("GET ErrorReport"));
            Lobby.ItemPanel.addItem(50019, 0, true);
            Object.Destroy(go);
        });
    }
}

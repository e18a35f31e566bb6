using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// Each form of seat entry the games send, from the game's root as its scene holds it, through
/// GameFramework and MachineSelector (or the game's own service), against the server stand-in: the
/// answer comes in the form the root reads, and the game is set up on the machine asked for or given.
/// </summary>
public class SeatEntryTests
{
    static string Src([CallerFilePath] string testFile = "")
    {
        return Path.Combine(Path.GetDirectoryName(testFile), "..", "src");
    }

    [Fact]
    public void EachGameIsSeatedInTheFormItsRootReads()
    {
        FieldInfo systemTxtLoaded = typeof(XMain).GetField("downloadSystemTxt", BindingFlags.Static | BindingFlags.NonPublic);
        systemTxtLoaded.SetValue(null, false);      // a boot loads the system text, as a new process does
        TextWriter console = Console.Out;
        FieldInfo reportUrl = typeof(ErrorReport).GetField("postURL", BindingFlags.Static | BindingFlags.NonPublic);
        object oldReportUrl = reportUrl.GetValue(null);
        string oldPath = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
        string dataPath = Path.Combine(Path.GetTempPath(), "SeatEntryTests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataPath);
        EngineHost.Reset();
        using (Server.StandInServer server = new Server.StandInServer("tester", "secret",
            File.ReadAllText(Path.Combine(Src(), "Data", "SystemTxt.txt")), new[] { 7 }, 0, 0))
        {
            server.Start();
            PlayerPrefs.SetString("TheServerList", "127.0.0.1:" + server.TcpPort);
            PlayerPrefs.SetString("DownloadBaseURL", server.BaseUrls);
            EngineHost.paced = true;
            StringWriter log = new StringWriter();
            Console.SetOut(log);        // the server's lines: what it takes
            // A packet handler's exception goes to ErrorReport, here the stand-in's log.
            reportUrl.SetValue(null, server.BaseUrls.Split(',')[0] + "ErrorReport");
            try
            {
                Program.Boot();
                Assert.True(EngineHost.RunUntil(() => XMain.instance.isInLogin(), 600));
                Lobby.GameSelect.Dispose();
                Assert.True(Program.Login("tester", "secret"));
                Assert.True(EngineHost.RunUntil(() => XMain.instance.isInLobby(), 600));
                // The lobby's root, whose machine info the single machines' cards read.
                Public.BundleLoader.Create("LobbyPanel", null);
                Assert.True(EngineHost.RunUntil(() => XMain.instance.lobby != null && XMain.instance.lobby.isRecvBasicInfo, 600));

                var seat = GameFramework.enuMachineType.OldMachine;
                var single = GameFramework.enuMachineType.SingleMachine;

                // A seat is answered 11 with the seat: the added roots read it at byte 1.
                Assert.Equal("38", Enter(49, typeof(Game49.GameRoot), seat, 38));
                Assert.Equal("40", Enter(12, typeof(Game12New.Game12Main), seat, 40));
                Assert.Equal("7", Enter(61, typeof(Game61.Game61Main), seat, 7));
                // GameFramework may start before the root (the engine gives no order): the lines
                // the seat answer hides are set up all the same, the game is shown and Play sends.
                Action<GameInstance> play = r =>
                {
                    EngineHost.RunFrame();      // the root's Start, now that the game shows
                    r.GetComponentInChildren<Public.CGameControlMgr>(true).onBtnPlayClick();
                    string sent = "game service " + (A.Link.MainServiceCode + r.GetComponentInParent<GameFramework>().gameID) + ": command 20 taken";
                    Assert.True(EngineHost.RunUntil(() => { lock (Console.Out) return log.ToString().Contains(sent); }, 150));
                };
                Assert.Equal("7", Enter(28, typeof(Game28.Game28Main), seat, 7, r =>
                {
                    Game28.Game28Main g = (Game28.Game28Main)r;
                    foreach (string colour in new[] { "Yellow", "Purple", "Red", "Blue", "Green" })
                        for (int i = 0; i < 10; i++)
                            Scene.At(Scene.At(g.m_LineShower, colour, typeof(UIWidget)), (colour == "Yellow" ? "aYellowLines" : "Lines") + i, typeof(UISprite));
                }, play));
                Assert.Equal("7", Enter(61, typeof(Game61.Game61Main), seat, 7, null, play));
                // Valravik and Torvarex (Play wired by the scene): what the seat answer resets is
                // set up all the same, and the game is seated and shown.
                Action<GameInstance> shown = r => EngineHost.RunFrame();
                Assert.Equal("7", Enter(42, typeof(Valravik.GameRoot), seat, 7, r =>
                {
                    Valravik.Game42MainGame main = ((Valravik.GameRoot)r).m_MainGame;
                    r.transform.parent.name = "Valravik";       // Valravik/Root/Game42Main/MainGame, as MainBG finds it
                    r.name = "Root";
                    main.name = "Game42Main";
                    Scene.At(main, "MainGame/MainMask", typeof(UITexture));
                    foreach (string side in new[] { "CandleLeft", "CandleRight" })
                        Scene.Part(main.m_norCandle, side, typeof(UISprite), typeof(Valravik.CAnimate));
                    Transform item = main.m_CandyPanel.m_ItemPrefab.transform;
                    Scene.At(item, "icon", typeof(UISprite));
                    Scene.At(item, "iconBG", typeof(UISprite));
                    Scene.At(item, "bonusIconAni", typeof(Transform));
                    Scene.Fill(item.gameObject.AddComponent<Valravik.CandyItem>());
                }, shown));
                Assert.Equal("7", Enter(56, typeof(Torvarex.GameRoot), seat, 7, r =>
                {
                    Torvarex.Game56Main main = ((Torvarex.GameRoot)r).m_game;
                    Scene.Values["m_Main"] = main;
                    Scene.Values["m_aryPictures"] = new string[0];
                    Scene.Counts["m_listBarUnit"] = 0;
                    Torvarex.CIconAni icons = (Torvarex.CIconAni)Scene.Part(main, "AniPanel/FrameAni", typeof(Torvarex.CIconAni));
                    for (int i = 0; i < 17; i++)
                        foreach (Component under in new Component[] { icons.m_IconWidget, icons })
                            Scene.Part(under, (under == icons ? "Frame" : "Sprite") + i, typeof(UISprite), typeof(Torvarex.CAnimate));
                    foreach (string sprite in new[] { "Body", "Body/SpriteHead", "Sprite16Loop", "Sprite16Transform", "Sprite16Big" })
                        Scene.Part(icons.m_IconWidget, sprite, typeof(UISprite), typeof(Torvarex.CAnimate));
                    foreach (string frame in new[] { "BonusFrame", "TransformFrame" })
                        Scene.Part(icons, frame, typeof(UISprite), typeof(Torvarex.CAnimate));
                    Scene.Part(main, "MainEffect", typeof(Torvarex.CNormalAni));
                    Scene.Part(main, "Game/NormalGame", typeof(Torvarex.CBarMachine));
                    Scene.Fill(main.gameObject.AddComponent<Torvarex.CSceneAlpha>());
                }, shown));
                // Game31 reads jackpots and a 20-byte record from the same answer (to byte 30).
                Assert.Equal("12", Enter(31, typeof(Game31.Game31Center), seat, 12, r =>
                {
                    // The table as its scripts find it: Game31/GameRoot/GamePanel with the chips
                    // mover, the banker's row and the four seats Player01-04.
                    r.gameObject.name = "GameRoot";
                    Game31RoundsTests.Table((Game31.Game31Center)r);
                }));

                // A single machine of a game that takes its entry from 111: its service opening
                // sends the reserve data (no machine held, which turns Enter on), the entry gets
                // machine 1 and the board its reader needs (Galrimex: 5 reels of 3).
                Scene.Counts["m_BarList"] = 5;
                Scene.Values["Count"] = 3;
                Assert.Equal("1", Enter(58, typeof(Galrimex.GameRoot), single, 0, r =>
                {
                    GameObject icon = ((Galrimex.GameRoot)r).m_IconUnit;
                    Scene.Child(icon, "Icon").AddComponent<UISprite>();
                    Scene.Child(icon, "Wild").AddComponent<UISprite>();
                    Scene.Once(r, typeof(Galrimex.SoundMgr));
                }));
                // Lanririo (game 62 here) takes 111 with the machine in three bytes: 6 reels of 4.
                // Its reels are built before the entry, whichever starts first.
                foreach (Action<GameInstance> first in new[] { null, shown })
                {
                    Scene.Values["BarCount"] = 6;
                    Scene.Values["IconCount"] = 4;
                    Assert.Equal("1", Enter(62, typeof(Lanririo.GameMain), single, 0, r =>
                    {
                        Lanririo.SlotMgr slots = ((Lanririo.GameMain)r).m_SlotMgr;
                        Scene.Part(slots.m_Icon.transform, "Icon", typeof(UISprite));
                        for (int i = 0; i < 6; i++)
                            Scene.Child(slots.gameObject, "SlotBar" + i);
                    }, first));
                }

                // Evdevia (game 63 here), a multi-ratio machine: its service opening sends the
                // reserve data, which picks the first ratio of its machine info (1:30); the entry
                // asks for that ratio and the answer 11 carries it: the control panel shows the
                // machine and the credit, the money over the ratio.
                typeof(CMachineInfoFileMgr).GetField("m_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
                XMain.instance.lobby.machineInfoFile = new TextAsset("0\t63\t\t\t\t\t0\t30,100");
                RoundsTests.InfoBar();
                Lobby.BasicInfo.Money = 3000;
                PachiSlot.CGameControlMgr_Pachi pachi = null;
                PachiSlot.SymbolList strip = ScriptableObject.CreateInstance<PachiSlot.SymbolList>();
                typeof(PachiSlot.SymbolList).GetField("symbols", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(strip, new[] { PachiSlot.Symbol.BELL });
                Scene.Values["symbolList"] = new[] { strip, strip, strip };
                Scene.Values["symbolInfo"] = ScriptableObject.CreateInstance<PachiSlot.SymbolInfo>();
                Scene.Values["defaultScreenSpriteNames"] = new[] { "0" };
                Assert.Equal("1", Enter(63, typeof(Evdevia.Game), GameFramework.enuMachineType.MultiRatioMachine, 0, r =>
                {
                    Scene.Prefab<Evdevia.GameConnection>(r, "OnlineConnection");
                    // The ratio card: its options in a scrolled grid, an option a toggle with its label.
                    Component card = r.transform.parent.GetComponent<GameFramework>().machineSelector.m_MultiRatioMachine;
                    Component options = Scene.Part(card, "Options", typeof(UIPanel), typeof(UIScrollView));
                    Scene.Part(card, "OptionContainer", typeof(UIGrid)).transform.parent = options.transform;
                    Scene.Part(card, "OptionPrefab", typeof(UIToggle), typeof(UIButton));
                    Scene.At(card, "OptionPrefab/Label", typeof(UILabel));
                    // The slot: three reels of one strip, a cell a sprite of the symbols' atlas.
                    Evdevia.GameManager manager = ((Evdevia.Game)r).Manager;
                    Evdevia.SlotManager slot = (Evdevia.SlotManager)Scene.Part(manager, "slot", typeof(UIPanel), r.GetType().Assembly.GetType("Evdevia.SlotPrizeSelector"), typeof(Evdevia.SlotManager)).GetComponent(typeof(Evdevia.SlotManager));
                    Scene.Prefab<Evdevia.SlotCell>(slot, "cellPrefab").GetComponent<UISprite>().atlas = Scene.Child(slot.gameObject, "Atlas").AddComponent<UIAtlas>();
                    typeof(Evdevia.GameManager).GetField("slot", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(manager, slot);
                    pachi = r.GetComponentInChildren<PachiSlot.CGameControlMgr_Pachi>(true);
                }));
                Assert.Contains("game 63, machine 1 entered", log.ToString());
                Assert.Equal("30", Label(pachi, "BetRationNumber"));
                Assert.Equal("100", Label(pachi, "CreditNumber"));

                // A mixed game: its login on group 899 is answered 7 (no machine held, which opens
                // the enter button), its single machine 111 with the machine in four bytes.
                Scene.Counts["BarUnits"] = 3;
                Assert.Equal("1", Enter(71, typeof(Game71.GameMain), single, 0));

                // The table games' own services: Game27's dice table and Game43's baccarat table
                // take their table, Game11 its card and the money; the dealer's animations have a
                // frame, Game43's lists scroll in their panels and its music is there.
                Scene.Values["m_AniName"] = new[] { "0" };
                Own<Game27.Game27>(27, g =>
                {
                    Scene.Fill(g.m_TablePanel.m_prefabTable.AddComponent<Game27.Table>());
                    g.m_SoundsLoader.AllSounds = new[] { AudioClip.Create("bmg1", 1, 1, 44100, false) };
                }, g => g.m_TablePanel.enterOneTable(3), g => g.m_GameState == Game27.Game27.eState.eInside);

                Game43.GameCenter baccarat = Own<Game43.GameCenter>(43, Game43Parts, g => g.tablePanel.onSelectTable(2), g => g.gamePanel.gameObject.activeSelf);
                Assert.Equal(1, baccarat.gamePanel.betArea.betLimitFlag);

                // Game64's own framework: its service opening lists the stand-in's tables (no one
                // seated), the table touched is entered and answered as GameRoot reads it.
                Game64.GameFramework_Game64 dice = Own<Game64.GameFramework_Game64>(64, g =>
                {
                    g.gameID = 64;
                    g.gameInstance = Scene.Child(g.gameObject, "Game").AddComponent<Game64.GameRoot>();
                    ((Game64.GameRoot)g.gameInstance).m_GameFramework = g;
                    Scene.Fill(g.gameInstance);
                    Controls(g.gameObject);
                    Game64.ResultList results = ((Game64.GameRoot)g.gameInstance).m_GameMain.m_ResultList;
                    Scene.Prefab<Game64.ResultUnit>(results, "m_prefabResultUnit");
                    Scene.Child(results.m_ScrollViewl.gameObject, "Grid");
                    foreach (Game64.BetAreaUnit area in g.GetComponentsInChildren<Game64.BetAreaUnit>(true))
                    {
                        foreach (string fade in new[] { "Select", "TableLight/Win_Other", "TableLight/Win_Own" })
                            ((Game64.FadeEffect)Scene.Part(area, fade, typeof(Game64.FadeEffect))).m_Widget = Scene.At(area, fade, typeof(UISprite)) as UIWidget;
                        foreach (string chips in new[] { "Less", "Many" })
                            Scene.Part(area, "WinChips/" + chips + "/PS_WinChips/Chip_All", typeof(ParticleSystem));
                    }
                    Scene.Once(g, typeof(Game64.SoundMgr));
                    Scene.Fill(g.tableMachine.tablePrefab.AddComponent<Game64.Table>());
                }, g =>
                {
                    Assert.True(EngineHost.RunUntil(() => g.tableMachine.grid.transform.childCount == 6, 150));
                    Game64.Table table = g.tableMachine.grid.transform.Find("3").GetComponent<Game64.Table>();
                    Assert.Equal("0", table.m_txtPeopleNumber.text);
                    UICamera.Notify(table.m_btnEnter.gameObject, "OnClick", null);
                }, g => Game64.GameFramework_Game64.isChangedToGame && g.gameInstance.gameObject.activeSelf);
                Assert.Equal("3", Label(((Game64.GameRoot)dice.gameInstance).m_GameMain.m_GameControlMgr, "m_txtMachineNo"));
                EngineHost.RunFrames(10);

                Lobby.BasicInfo.Money = 99;
                Game11.Game bingo = Own<Game11.Game>(11, Game11Parts, g => g.m_selector.clickEnter(17), g => g.m_goGame.activeSelf);
                Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25 }, bingo.m_aryInitNumber);
                Assert.Equal(100000, Lobby.BasicInfo.Money);    // the account's, from the seat answer
                EngineHost.RunFrames(10);       // no packet handler's exception reached ErrorReport
                lock (Console.Out)
                    Assert.DoesNotContain("ErrorReport", log.ToString());
            }
            finally
            {
                EngineHost.paced = false;
                Console.SetOut(console);
                reportUrl.SetValue(null, oldReportUrl);
                GameNetworkMgr.Destroy();
                XMain.isDestroy = true;      // ends XMain's network thread
                Thread.Sleep(100);
                EngineHost.Reset();
                XMain.isDestroy = false;
                XMain._currentLoadSceneName = null;
                UIMsgBox.loadingLobby = false;
                systemTxtLoaded.SetValue(null, false);
                Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", oldPath);
                EngineHost.Reset();
                try { Directory.Delete(dataPath, true); } catch (IOException) { }
            }
        }
    }

    /// <summary>
    /// The scene GameNN: GameFramework with its MachineSelector and the game's root as children; the
    /// game's scripts start first (with play, GameFramework does), then GameFramework opens the game's
    /// service (and on a mixed group logs in). The entry is made as the seat or the single machine's
    /// button makes it, play runs on the game shown; answers the machine number the game shows.
    /// </summary>
    /// <summary>
    /// Game11's parts its scene holds beside the root: the top-left corner, its resources and a
    /// table of eight machines in the selector's unit.
    /// </summary>
    internal static void Game11Parts(Game11.Game g)
    {
        Scene.Child(Scene.Child(g.gameObject, "Game"), "LeftTop");
        Scene.Fill(Scene.Child(g.gameObject, "Res").AddComponent<Game11.Game11Res>());
        GameObject table = Scene.Child(g.m_selector.subUnitPrefab, "T01");
        table.AddComponent<UISprite>();
        for (int i = 1; i <= 8; i++)
            Scene.Fill(Scene.Child(table, "planetMachineUnit_" + i.ToString("00")).AddComponent<Game11.CPlanetMachineUnit>());
    }

    /// <summary>
    /// Game43's parts its scene holds: its lists scroll in their panels and its music is there.
    /// </summary>
    internal static void Game43Parts(Game43.GameCenter g)
    {
        foreach (UIScrollView view in g.GetComponentsInChildren<UIScrollView>(true))
            view.gameObject.AddComponent<UIPanel>();
        foreach (Game43.PlayerListPanel list in g.GetComponentsInChildren<Game43.PlayerListPanel>(true))
            list.grid.transform.parent = list.m_ScrollView.transform;
        g.Sounds.AllSounds = new[] { AudioClip.Create("backgroung", 1, 1, 44100, false) };
    }

    /// <summary>
    /// GameFramework's parts and its MachineSelector as the scene holds them.
    /// </summary>
    internal static void Selector(GameFramework framework)
    {
        Scene.Fill(framework);
        MachineSelector selector = framework.machineSelector;
        Scene.Fill(selector.subUnitPrefab.AddComponent<MachineUnit>());
        selector.randomButton.gameObject.AddComponent<UISprite>();
        selector.myuiGrid.AddComponent<UIWidget>();
        selector.myScrollView.gameObject.AddComponent<UIScrollView>();
    }

    static string Enter(int id, Type rootType, GameFramework.enuMachineType type, int seatNo, Action<GameInstance> arrange = null, Action<GameInstance> play = null)
    {
        Scene.Values["UseNewHistoricalData"] = true;
        GameObject scene = new GameObject(string.Format("Game{0:D2}", id));
        scene.SetActive(false);
        GameFramework framework = scene.AddComponent<GameFramework>();
        GameInstance root = (GameInstance)Scene.Child(scene, "Game").AddComponent(rootType);
        framework.gameInstance = root;
        framework.gameID = (byte)id;
        framework.MachineType = type;
        framework.seatQuantity = 100;
        Scene.Fill(root);
        Selector(framework);
        Controls(scene);
        if (arrange != null)
            arrange(root);
        Scene.Counts.Clear();
        Scene.Values.Clear();

        bool mixed = GameFramework.IsMixGame(id);
        framework.enabled = play != null;
        scene.SetActive(true);
        EngineHost.RunFrames(2);
        framework.enabled = true;
        Assert.True(EngineHost.RunUntil(() => XMain.instance.IsMultiServiceConnected(A.Link.MainServiceCode + (mixed ? GameFramework.FindMixGameServiceID(id) : id)), 150));
        MachineSelector selector = framework.machineSelector;
        UISingleMachine card = type == GameFramework.enuMachineType.MultiRatioMachine ? selector.m_MultiRatioMachine : selector.m_SingleMachine;
        if (type != GameFramework.enuMachineType.OldMachine)
            Assert.True(EngineHost.RunUntil(() => card.m_btnEnter.isEnabled, 150));
        EngineHost.RunFrames(5);
        if (type == GameFramework.enuMachineType.OldMachine)
            selector.clickEnter(seatNo);
        else
            selector.EnterSingleMachine(card.gameObject);
        Assert.True(EngineHost.RunUntil(() => GameFramework.isChangedToGame && root.gameObject.activeSelf, 150));
        if (play != null)
            play(root);

        Component pachi = root.GetComponentInChildren<PachiSlot.CGameControlMgr_Pachi>(true);
        Component shown = root is Game12New.Game12Main ? (Component)((Game12New.Game12Main)root).m_GamePanel : root.GetComponentInChildren<Public.CGameControlMgr>(true);
        string machine = pachi != null ? Label(pachi, "MachineNumber") : Label(shown, "m_txtMachineNo");
        UnityEngine.Object.Destroy(scene);
        EngineHost.RunFrames(2);
        GameNetworkMgr.Destroy();
        EngineHost.RunFrames(10);
        return machine;
    }

    /// <summary>The game controls of a scene with the prefabs and rows their scripts find.</summary>
    internal static void Controls(GameObject scene)
    {
        foreach (Public.CGameControlMgr control in scene.GetComponentsInChildren<Public.CGameControlMgr>(true))
        {
            Scene.Prefab<Public.AutoBet>(control, "p_AutoBet").autoNumber.gameObject.AddComponent<BoxCollider>();
            Scene.Prefab<Public.CBetMgr>(control, "p_BetMgr");
            Scene.Prefab<Public.CScoreMgr>(control, "p_Score");
        }
        foreach (Public.CHistoricalInfo history in scene.GetComponentsInChildren<Public.CHistoricalInfo>(true))
        {
            Scene.At(history, "TitleSet/txtNo", typeof(UILabel));
            foreach (string column in new[] { "Bonus/txtBonus", "Rounds/txtRounds", "TotalBet/txtTotalBet", "Score/txtScore", "WinPro/txtWinPro", "BonusAve/txtBonusAve" })
                for (int i = 0; i <= 6; i++)      // rows 0-5 and the session's row 6
                    ((UILabel)Scene.At(history, column + i, typeof(UILabel))).text = "0";
        }
        foreach (Public.DrawLineMgr lines in scene.GetComponentsInChildren<Public.DrawLineMgr>(true))
            lines.m_LineRoot.gameObject.AddComponent<Canvas>();
    }

    /// <summary>A game with its own service: its root as the scene holds it, the entry its table or seat click makes.</summary>
    internal static T Own<T>(int id, Action<T> arrange, Action<T> enter, Func<T, bool> entered) where T : MonoBehaviour
    {
        GameObject scene = new GameObject(string.Format("Game{0:D2}", id));
        scene.SetActive(false);
        T root = scene.AddComponent<T>();
        Scene.Fill(root);
        if (arrange != null)
            arrange(root);
        scene.SetActive(true);
        Assert.True(EngineHost.RunUntil(() => XMain.instance.IsMultiServiceConnected(A.Link.MainServiceCode + id), 150));
        EngineHost.RunFrames(5);
        enter(root);
        Assert.True(EngineHost.RunUntil(() => entered(root), 150));
        return root;
    }

    static string Label(object script, string field)
    {
        return ((UILabel)script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(script)).text;
    }
}

/// <summary>
/// A game scene's objects as the scene holds them: each reference a script serializes (public, or
/// [SerializeField]) is set to an object of its type on a child of its own, with what a scene object
/// commonly carries besides (a sprite, animation, sound); its number labels read 0, its arrays and
/// lists hold 25 items (or Counts by field name); a game script the scene has once is shared by the
/// fields of its type.
/// </summary>
static class Scene
{
    public static Dictionary<string, int> Counts = new Dictionary<string, int>();
    // Values the scene gives its scripts' fields, by field name.
    public static Dictionary<string, object> Values = new Dictionary<string, object>();

    public static void Fill(Component script)
    {
        Fill(script, script.gameObject, 5, new Dictionary<Type, Component>());
    }

    static void Fill(object target, GameObject owner, int depth, Dictionary<Type, Component> shared)
    {
        if (target is Component c && !shared.ContainsKey(c.GetType()))
            shared[c.GetType()] = c;
        for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsInitOnly || f.IsNotSerialized || !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
                    continue;
                object value = f.GetValue(target);
                Type ft = f.FieldType;
                object given;
                if (Values.TryGetValue(f.Name, out given) && ft.IsInstanceOfType(given))
                {
                    f.SetValue(target, given);
                    continue;
                }
                int count;
                if (!Counts.TryGetValue(f.Name, out count))
                    count = 25;
                if (ft.IsArray && ft.GetArrayRank() == 1 && Fillable(ft.GetElementType()))
                {
                    Array a = (Array)value ?? Array.CreateInstance(ft.GetElementType(), count);
                    for (int i = 0; i < a.Length; i++)
                        if (a.GetValue(i) == null)
                            a.SetValue(Make(ft.GetElementType(), owner, f.Name + i, depth, shared, false), i);
                    f.SetValue(target, a);
                }
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                {
                    Type et = ft.GetGenericArguments()[0];
                    IList l = (IList)value ?? (IList)Activator.CreateInstance(ft);
                    if (l.Count == 0 && (et == typeof(GameObject) || typeof(Component).IsAssignableFrom(et)))
                        for (int i = 0; i < count; i++)
                            l.Add(Make(et, owner, f.Name + i, depth, shared, false));
                    f.SetValue(target, l);
                }
                else if (value == null && Fillable(ft))
                    f.SetValue(target, Make(ft, owner, f.Name, depth, shared, true));
            }
        }
    }

    static bool Fillable(Type t)
    {
        if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) || t == typeof(AudioClip) || t == typeof(Material) || t == typeof(Texture))
            return true;
        if (t == typeof(string) || !t.IsClass || t.IsAbstract || typeof(UnityEngine.Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t))
            return false;
        return t.IsSerializable && t.GetConstructor(Type.EmptyTypes) != null;
    }

    static object Make(Type t, GameObject owner, string name, int depth, Dictionary<Type, Component> shared, bool share)
    {
        if (depth <= 0)
            return null;
        if (t == typeof(GameObject))
            return Dress(Child(owner, name));
        if (t == typeof(AudioClip))
            return AudioClip.Create(name, 1, 1, 44100, false);
        if (t == typeof(Material))
            return new Material(Shader.Find("Unlit/Texture"));
        if (t == typeof(Texture))
            return new Texture2D(2, 2);
        if (typeof(Component).IsAssignableFrom(t))
        {
            if (share && t.Assembly == typeof(GameInstance).Assembly || t.IsAbstract)
                foreach (Component known in shared.Values)
                    if (t.IsInstanceOfType(known))
                        return known;
            if (t.IsAbstract || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour))
                return null;
            GameObject go = Child(owner, name);
            Component c = t == typeof(Transform) ? go.transform : go.GetComponent(t) ?? go.AddComponent(t);
            Dress(go);
            if (c is UILabel label)
                label.text = "0";
            Fill(c, go, t.Assembly == typeof(GameInstance).Assembly ? depth - 1 : 1, shared);
            return c;
        }
        object o = Activator.CreateInstance(t);
        Fill(o, owner, depth - 1, shared);
        return o;
    }

    static GameObject Dress(GameObject go)
    {
        foreach (Type t in new[] { typeof(UISprite), typeof(Animator), typeof(Animation), typeof(AudioSource) })
            if (go.GetComponent(t) == null && (t != typeof(UISprite) || go.GetComponent<UIWidget>() == null))
                go.AddComponent(t);
        return go;
    }

    public static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    /// <summary>An object the scene holds at a path under a script's object, with its component.</summary>
    public static Component At(Component under, string path, Type type)
    {
        Transform t = under.transform;
        foreach (string part in path.Split('/'))
        {
            Transform next = t.Find(part);
            t = next != null ? next : Child(t.gameObject, part).transform;
        }
        return t.GetComponent(type) ?? t.gameObject.AddComponent(type);
    }

    /// <summary>An object the scene holds at a path under another with its scripts, filled; answers the first.</summary>
    public static Component Part(Component under, string path, params Type[] types)
    {
        Component first = At(under, path, typeof(Transform));
        foreach (Type type in types)
        {
            Component c = first.gameObject.GetComponent(type) ?? first.gameObject.AddComponent(type);
            if (type.Assembly == typeof(GameInstance).Assembly)
                Fill(c);
            first = first is Transform ? c : first;
        }
        return first;
    }

    /// <summary>A script the scene holds once, on an object of its own.</summary>
    public static void Once(Component root, Type type)
    {
        Fill(Child(root.gameObject, type.Name).AddComponent(type));
    }

    /// <summary>The prefab a script's field holds carries its script.</summary>
    public static T Prefab<T>(object owner, string field) where T : Component
    {
        GameObject prefab = (GameObject)owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(owner);
        T c = prefab.GetComponent<T>() ?? prefab.AddComponent<T>();
        Fill(c);
        return c;
    }
}

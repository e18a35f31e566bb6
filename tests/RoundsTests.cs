using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using CinemaDirector;
using CinemaDirector.Extends;
using PachiSlot;
using PachiSlot.CutsceneTool;
using Public;
using UnityEngine;
using Xunit;

/// <summary>
/// Rounds played from a game's root as its scene holds it: Game30 through the server stand-in,
/// the tutorial's prepared spins of games 45 and 61, and a pachislot cutscene over two rounds.
/// </summary>
public class RoundsTests
{
    internal static T Child<T>(GameObject parent, string name) where T : Component
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    /// <summary>
    /// The control panel as its prefab holds it: play and info buttons, the machine number, and
    /// the auto-bet, bet and score prefabs that its Awake puts under it.
    /// </summary>
    internal static CGameControlMgr ControlPanel(GameObject parent)
    {
        var prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        var auto = Child<AutoBet>(prefabs, "AutoBet");
        auto.btnAutoBet = Child<UIButton>(auto.gameObject, "AutoBet");
        auto.autoNumber = Child<UIInput>(auto.gameObject, "Number");
        auto.autoNumber.gameObject.AddComponent<BoxCollider>();
        auto.autoBetLabel = Child<UILabel>(auto.gameObject, "Label");
        auto.panelAutoBet = Child<UISprite>(auto.gameObject, "Panel").gameObject;
        auto.btnAdd = Child<UIButton>(auto.gameObject, "Add").gameObject;
        auto.btnMinus = Child<UIButton>(auto.gameObject, "Minus").gameObject;
        auto.m_btnTurbo = Child<UIButton>(auto.gameObject, "Turbo");
        auto.m_goTurboBox = Child<Transform>(auto.gameObject, "TurboBox").gameObject;
        var bet = Child<CBetMgr>(prefabs, "Bet");
        bet.m_btnBet = Child<UIButton>(bet.gameObject, "Bet");
        bet.m_txtTotalBet = Child<UILabel>(bet.gameObject, "Total");
        bet.m_txtTotalBet.text = "0";
        bet.m_goBetPanel = Child<UISprite>(bet.gameObject, "Panel").gameObject;
        bet.m_btnMax = Child<UIButton>(bet.gameObject, "Max");
        bet.m_btnAdd = Child<UIButton>(bet.gameObject, "Add");
        bet.m_btnMinus = Child<UIButton>(bet.gameObject, "Minus");
        bet.m_txtBetNum = Child<UILabel>(bet.gameObject, "Number");
        var score = Child<CScoreMgr>(prefabs, "Score");
        var text = Child<UILabel>(score.gameObject, "Text");
        text.text = "0";
        Set(score, "m_txtScore", text);

        var panel = new GameObject("GameControl");
        panel.SetActive(false);
        panel.transform.parent = parent.transform;
        var control = panel.AddComponent<CGameControlMgr>();
        var play = Child<UIButton>(panel, "Play");
        play.gameObject.AddComponent<UISprite>();
        Set(control, "m_btnPlay", play);
        Set(control, "m_btnInfo", Child<UIButton>(panel, "Info"));
        Set(control, "m_txtMachineNo", Child<UILabel>(panel, "MachineNo"));
        Set(control, "p_AutoBet", auto.gameObject);
        Set(control, "p_BetMgr", bet.gameObject);
        Set(control, "p_Score", score.gameObject);
        panel.SetActive(true);
        return control;
    }

    /// <summary>
    /// Game30 as its scene holds it, logged in through the server stand-in: the seat is entered,
    /// Play sends the bet to the server, and a result handed to the game service as the transport
    /// hands it fills the board, shows the round's line and its win after the round banner, then
    /// runs the win into the balance after the game-over banner.
    /// </summary>
    [Fact]
    public void Game30PlaysARoundFromItsPlayButton()
    {
        LoggedIn(() =>
        {
            var root = new GameObject("Game30");
            var main = root.AddComponent<Game30.Game30Main>();
            var prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
            var lines = main.m_LineShower = Child<Game30.LineShower>(root, "Lines");
            lines.aHorizontal = Child<UISprite>(prefabs, "Horizontal").gameObject;
            lines.aOblique = Child<UISprite>(prefabs, "Oblique").gameObject;
            main.m_WinScore = Child<Game30.WinScore>(root, "WinScore");
            main.m_WinScore.number2 = Child<UISprite>(prefabs, "Number2").gameObject;
            main.m_Message = Child<Game30.Message>(root, "Message");
            Child<UISprite>(main.m_Message.gameObject, "aText");
            main.m_Message.number1 = Child<UISprite>(prefabs, "Number1").gameObject;
            main.m_Message.number3 = Child<UISprite>(prefabs, "Number3").gameObject;
            main.m_MessageWidget = Child<UIWidget>(root, "MessageWidget");
            Child<TweenScale>(main.m_MessageWidget.gameObject, "Scale");
            main.m_Balls = new Game30.BallData[36];
            for (int i = 0; i < 36; i++)
                main.m_Balls[i] = Child<Game30.BallData>(root, "Ball" + i);

            main.m_GameControl = ControlPanel(root);
            root.SetActive(false);                      // GameFramework.Start: the machine selector first
            main.setupCommunication();
            GameNetworkMgr.OnRcvNetworkData.Add((ref byte[] data) =>
            {
                if (data[0] == 11)
                    main.gameInitialData(data);        // GameFramework's seat answer
            });
            GameNetworkMgr.InitData(30);
            Assert.True(EngineHost.RunUntil(() => XMain.instance.IsMultiServiceConnected(A.Link.MainServiceCode + 30), 150));
            Assert.True(GameNetworkMgr.Current.Write(new byte[] { 11, 0, 3 }));     // the machine selector's seat entry
            Assert.True(EngineHost.RunUntil(() => main.m_GameControl.transform.Find("MachineNo").GetComponent<UILabel>().text == "3", 150));
            root.SetActive(true);                        // GameFramework.changeToGame
            EngineHost.RunFrame();

            main.m_GameControl.totalBetValue = 1000;
            Lobby.BasicInfo.Money = 100000;
            long money = Lobby.BasicInfo.Money;
            EventDelegate.Execute(main.m_GameControl.transform.Find("Play").GetComponent<UIButton>().onClick);
            Assert.True(EngineHost.RunUntil(() => ServerSaid("game service " + (A.Link.MainServiceCode + 30) + ": command 20 taken"), 150));
            Assert.Equal(money - 1000, Lobby.BasicInfo.Money);
            EngineHost.paced = false;                   // the rest runs on the game's frames alone

            // One round: cell 0 red (1) with 2 left, the rest blue (2) with 1 left; line 0 (the top
            // row) from cell 0, three long, pays 1500.
            var p = new List<byte> { 20, 0, 0, 0x4E, 0x20, 0, 0, 0x05, 0xDC, 1, 0x12 };
            for (int i = 1; i < 36; i++)
                p.Add(0x21);
            p.AddRange(new byte[] { 1, 0, 0, 3, 1, 0, 0, 0x05, 0xDC });
            GameNetworkMgr.Current.receive(p.ToArray());    // the stand-in takes the bet without an answer
            Assert.Equal(1, main.m_Balls[0].m_iColor);
            Assert.Equal(2, main.m_Balls[0].m_iStage);
            Assert.Equal(2, main.m_Balls[35].m_iColor);

            Assert.True(EngineHost.RunUntil(() => main.m_Lines.Count == 1, 100));     // after the round banner
            Assert.Equal("Line0", lines.GetComponentInChildren<UISprite>().spriteName);
            Assert.Equal(new[] { "Number2_0", "Number2_0", "Number2_5", "Number2_1" },
                Array.ConvertAll(main.m_WinScore.GetComponentsInChildren<UISprite>(), s => s.spriteName)[..4]);
            Assert.True(EngineHost.RunUntil(() => Lobby.BasicInfo.Money == money + 500, 400));
        });
    }

    /// <summary>
    /// The lobby's info bar (name, money and the back button) as the lobby panel holds it.
    /// </summary>
    internal static Lobby.BasicInfo InfoBar()
    {
        var bar = new GameObject("BasicInfoBar");
        bar.SetActive(false);
        var info = bar.AddComponent<Lobby.BasicInfo>();
        info.PlayerName = Child<UILabel>(bar, "Name");
        info.PlayerMoney = Child<UILabel>(bar, "Money");
        info.PlayerSilver = Child<UILabel>(bar, "Silver");
        info.sex = Child<UISprite>(bar, "Sex");
        info.btnBack = Child<Transform>(bar, "Back").gameObject;
        XMain.instance.lobby.basicInfo = info;
        return info;
    }

    static readonly StringWriter serverLog = new StringWriter();

    internal static bool ServerSaid(string line)
    {
        lock (serverLog)
            return serverLog.ToString().Contains("Server: " + line);
    }

    // XMain loads the system text once a process; each boot here is a new start of the program.
    static void ForgetSystemText()
    {
        typeof(XMain).GetField("downloadSystemTxt", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
    }

    static string Src([CallerFilePath] string testFile = "")
    {
        return Path.Combine(Path.GetDirectoryName(testFile), "..", "src");
    }

    /// <summary>
    /// XMain booted and logged in to the server stand-in as tests/StartTests.cs does it, in the
    /// lobby; the console (where the server logs what it takes) is kept for ServerSaid, and a
    /// handler's exception goes to ErrorReport, here the stand-in's log ("GET ErrorReport").
    /// </summary>
    internal static void LoggedIn(Action body)
    {
        FieldInfo reportUrl = typeof(ErrorReport).GetField("postURL", BindingFlags.Static | BindingFlags.NonPublic);
        object oldReportUrl = reportUrl.GetValue(null);
        string oldPath = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
        string dataPath = Path.Combine(Path.GetTempPath(), "RoundsTests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataPath);
        TextWriter console = Console.Out;
        lock (serverLog)
            serverLog.GetStringBuilder().Clear();
        Console.SetOut(TextWriter.Synchronized(serverLog));
        EngineHost.Reset();
        // Message boxes that earlier tests left held for the lobby's loading are not this boot's.
        ((Queue<UIMsgBox.MsgBoxInfo>)typeof(UIMsgBox).GetField("queue4LoadingLobby", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
        using (var server = new Server.StandInServer("tester", "secret",
            File.ReadAllText(Path.Combine(Src(), "Data", "SystemTxt.txt")), new[] { 30 }, 0, 0))
        {
            server.Start();
            PlayerPrefs.SetString("TheServerList", "127.0.0.1:" + server.TcpPort);
            PlayerPrefs.SetString("DownloadBaseURL", server.BaseUrls);
            PlayerPrefs.SetString("PhotoURL", server.BaseUrls.Split(',')[0]);
            PlayerPrefs.SetString("MediaURL", server.BaseUrls.Split(',')[0]);
            reportUrl.SetValue(null, server.BaseUrls.Split(',')[0] + "ErrorReport");
            EngineHost.paced = true;
            try
            {
                ForgetSystemText();
                Program.Boot();
                Assert.True(EngineHost.RunUntil(() => XMain.instance.isInLogin(), 600));
                Lobby.GameSelect.Dispose();
                Assert.True(Program.Login("tester", "secret"));
                Assert.True(EngineHost.RunUntil(() => XMain.instance.isInLobby(), 600));
                Public.BundleLoader.Create("LobbyPanel", null);
                Assert.True(EngineHost.RunUntil(() => XMain.instance.lobby != null && XMain.instance.lobby.isRecvBasicInfo, 600));
                InfoBar();
                body();
            }
            finally
            {
                EngineHost.paced = false;
                GameNetworkMgr.Destroy();
                XMain.isDestroy = true;
                Thread.Sleep(100);
                EngineHost.Reset();
                XMain.isDestroy = false;
                XMain._currentLoadSceneName = null;
                UIMsgBox.loadingLobby = false;
                ForgetSystemText();
                reportUrl.SetValue(null, oldReportUrl);
                Console.SetOut(console);
                Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", oldPath);
                EngineHost.Reset();
                try { Directory.Delete(dataPath, true); } catch (IOException) { }
            }
        }
    }

    /// <summary>
    /// The demo scene of a game loaded (its root and GameFramework) with the tutorial overlay as
    /// its bundle holds it, the script (a command a line) at the index GameDemoTeach reads for the
    /// game; GameFramework.StartGameDemo starts it as XMain does, and it hooks into the game view.
    /// </summary>
    static GameDemo.GameDemoTeach StartTutorial(GameInstance main, byte gameID, int index)
    {
        var go = new GameObject("GameDemoTeach");
        go.SetActive(false);
        var teach = go.AddComponent<GameDemo.GameDemoTeach>();
        teach.settings = new TextAsset[3];
        teach.settings[index] = new TextAsset(SpinScript);
        teach.blackBG = new UIWidget[0];
        teach.text = new UILabel[0];
        teach.masks = new UIWidget[0];
        teach.m_UIFingerWaveEff = Child<UIFingerWaveEff>(go, "Finger");
        teach.tip = Child<UISprite>(go, "Tip");
        teach.nextClick = Child<UIWidget>(go, "NextClick");
        teach.role = Child<UISpriteAnimation>(go, "Role");
        teach.transTween = Child<TweenAlpha>(go, "Trans");
        teach.roleTweenPos = Child<TweenPosition>(go, "RolePos");
        teach.roleTweenAlpha = Child<TweenAlpha>(go, "RoleAlpha");
        teach.sqMask = Child<FucusSquareMask>(go, "Square");
        teach.circleMask = Child<FucusCircleMask>(go, "Circle");
        teach.whiteBG = Child<UIWidget>(go, "White");
        teach.skipBtn = Child<Transform>(go, "Skip").gameObject;
        go.SetActive(true);
        XMain.instance.GameDemo = teach;
        var framework = new GameObject("GameFramework");
        framework.SetActive(false);
        var frame = framework.AddComponent<GameFramework>();
        frame.gameInstance = main;
        frame.gameID = gameID;
        main.gameObject.SetActive(true);
        EngineHost.RunFrame();

        frame.StartGameDemo();
        Assert.True(EngineHost.RunUntil(() => teach.m_CGameControlMgr != null, 60));
        return teach;
    }

    /// <summary>Game45's root as its scene holds it: the control panel, the grid of 19 cells, the
    /// eight rates and the message shower with its arrows (the bonus plate is the caller's).</summary>
    internal static Game45.GameControler Game45Root(GameObject root)
    {
        var main = root.AddComponent<Game45.GameControler>();
        main.m_GameControl = ControlPanel(root);
        var grid = main.normalGame = Child<Game45.NormalGameMgr>(root, "NormalGame");
        grid.mother = grid.grandmom = main;
        grid.lightFrames = new UISprite[19];
        for (int i = 0; i < 19; i++)
        {
            var cell = Child<Game45.SlotGridMgr>(grid.gameObject, "Cell" + i);
            cell.frame0 = Child<UISprite>(cell.gameObject, "Frame0");
            cell.frame1 = Child<UISprite>(cell.gameObject, "Frame1");
            cell.hokaMovie = Child<UISprite>(cell.gameObject, "Movie");
            cell.backLight = grid.lightFrames[i] = Child<UISprite>(cell.gameObject, "Light");
            grid.m_AllSlotMgr.Add(cell);
        }
        var rates = main.rateMachina = Child<Game45.RateMachina>(root, "Rates");
        rates.grandmom = main;
        rates.rates = new Game45.NewRateNumberDisplayer[8];
        for (int i = 0; i < 8; i++)
        {
            var rate = rates.rates[i] = Child<Game45.NewRateNumberDisplayer>(rates.gameObject, "Rate" + i);
            rate.background = Child<UISprite>(rate.gameObject, "Background");
            rate.x = Child<Game45.DigitAnimateSprite>(rate.gameObject, "X");
            rate.d10 = Child<Game45.DigitAnimateSprite>(rate.gameObject, "D10");
            rate.d1 = Child<Game45.DigitAnimateSprite>(rate.gameObject, "D1");
            foreach (var digit in new[] { rate.x, rate.d10, rate.d1 })
                digit.mainSprite = digit.gameObject.AddComponent<UISprite>();
        }
        var shower = main.messageShower = Child<Game45.MessageShower>(root, "Messages");
        shower.grandmom = main;
        shower.bonusGgameMessage = Child<UISprite>(shower.gameObject, "Bonus");
        shower.gameOverMessage = Child<UISprite>(shower.gameObject, "GameOver");
        shower.shader = Child<Game45.SceneChange>(shower.gameObject, "Shader");
        shower.score = Child<Game45.ShowScoreMgr>(shower.gameObject, "Score");
        shower.score.m_Label = shower.score.gameObject.AddComponent<UILabel>();
        shower.frame = Child<UISprite>(shower.gameObject, "Frame");
        shower.renderTarget = Child<UITexture>(shower.gameObject, "Target");
        shower.m_ArrowEffect = Child<Game45.CArrowEffectMgr>(shower.gameObject, "Arrows");
        for (int i = 0; i < 19; i++)
            shower.m_ArrowEffect.m_Arrows[i] = Child<Transform>(shower.m_ArrowEffect.gameObject, "Arrow" + i).gameObject;
        return main;
    }

    // The tutorial's script up to its spin: it hooks into the game view, waits (a blank line)
    // while the spin is pressed, and shows its skip button once the round's score has run.
    const string SpinScript = "WaitIntoGameView:0\n\nskip";

    /// <summary>
    /// Game45's tutorial: the spin pressed in the demo gets the tutorial's prepared result (five
    /// cascades of one line each), the grid plays them out, and the run of the score moves the
    /// tutorial on to its next line.
    /// </summary>
    [Fact]
    public void Game45TutorialSpinPlaysThePreparedResultAndMovesOn()
    {
        LoggedIn(() =>
        {
            EngineHost.paced = false;
            var root = new GameObject("Game45");
            root.SetActive(false);
            var main = Game45Root(root);
            var shower = main.messageShower;
            var plate = new GameObject("BonusPlate");
            plate.SetActive(false);
            plate.transform.parent = root.transform;
            main.bonusGame = plate.AddComponent<Game45.BonusPlate>();
            long money = Lobby.BasicInfo.Money;
            var teach = StartTutorial(main, 45, 0);
            main.m_GameControl.totalBetValue = 1000;
            main.buttonAct();                           // as the tutorial's SpinToPlayGame presses it

            Assert.Equal(5, main.m_GameData.m_NormalGameData.Count);
            Assert.Equal(1000, main.m_GameData.TotalScore);
            Assert.True(EngineHost.RunUntil(() => teach.skipBtn.activeSelf, 2000));
            Assert.Equal("1000", shower.score.m_Label.text);
            Assert.Equal(money + 1000, Lobby.BasicInfo.Money);
            UnityEngine.Object.DestroyImmediate(teach.gameObject);     // the tutorial ends
        });
    }

    /// <summary>
    /// Game61's tutorial: the spin pressed in the demo gets the tutorial's prepared result, the
    /// reels stop on its boards, the gods throw its seven wilds, its line and win are shown, and
    /// the run of the score moves the tutorial on to its next line.
    /// </summary>
    [Fact]
    public void Game61TutorialSpinPlaysThePreparedResultAndMovesOn()
    {
        LoggedIn(() =>
        {
            EngineHost.paced = false;
            var root = new GameObject("Game61");
            root.SetActive(false);
            var main = root.AddComponent<Game61.Game61Main>();
            main.m_GameControl = ControlPanel(root);
            Child<Game61.CSoundMgr>(root, "Sound").m_arySound = new AudioClip[50];
            var atlas = Child<UIAtlas>(root, "Atlas");      // the effects' frames
            foreach (string prefix in new[] { "NG_WildSA_", "NG_WildSB_", "NG_WildSC_", "NG_WildGod_SA_", "NG_WildGod_SB_", "NG_WildGod_SC_", "NG_WildGod_FXAdd_" })
            {
                for (int f = 0; f < 12; f++)
                    atlas.spriteList.Add(new UISpriteData { name = prefix + f.ToString("D2") });
            }
            var prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
            var unit = Child<UISprite>(prefabs, "Unit").gameObject;
            unit.AddComponent<Game61.CSlotUnit>();

            var bars = main.m_BarMachine = Child<Game61.CBarMachine>(root, "Bars");
            bars.m_Main = main;
            for (int b = 0; b < 3; b++)
            {
                var bar = bars.m_Bars[b] = Child<Game61.CBarManager>(bars.gameObject, "Bar" + b);
                bar.m_eType = (Game61.CBarManager.enuSlotType)b;
                bar.m_Mother = bars;
                bar.m_arySName = new string[12];
                for (int r = 0; r < 5; r++)
                {
                    var reel = Child<Game61.CBarUnit>(bar.gameObject, "Reel" + r);
                    reel.m_prefabsSlotUnit = unit;
                    reel.m_iUnitConut = 4;
                    reel.m_iWidth = reel.m_iHeight = 100;
                    reel.m_fRunSpeed = 40;
                    reel.m_fSpeedUp = 1.5f;
                    reel.m_fSlowDown = 0.8f;
                    reel.m_fPowerDown = 0.5f;
                    bar.m_listBarUnit.Add(reel);
                }
            }
            var effects = main.m_EffectMgr = bars.m_EffectMgr = Child<Game61.CSlotEffectMgr>(root, "Effects");
            for (int i = 0; i < 60; i++)
            {
                var effect = Child<Game61.CSlotEffect>(effects.gameObject, "Effect" + i);
                effect.m_IconPlayer = Child<UISprite>(effect.gameObject, "Icon").gameObject.AddComponent<Game61.CSpPlayer>();
                effect.m_LightPlayer = Child<UISprite>(effect.gameObject, "Light").gameObject.AddComponent<Game61.CSpPlayer>();
                effect.m_IconPlayer.GetComponent<UISprite>().atlas = effect.m_LightPlayer.GetComponent<UISprite>().atlas = atlas;
                effects.m_SlotEffects.Add(effect);
            }
            var lines = main.m_LineMgr = Child<Game61.CLineMgr>(root, "Lines");
            lines.gameObject.AddComponent<UIWidget>();
            for (int b = 0; b < 3; b++)
            {
                var board = Child<Transform>(lines.gameObject, "Board" + b).gameObject;
                for (int l = 0; l < 50; l++)
                    Child<UISprite>(board, "Line" + l);
            }
            var score = main.m_ScoreMgr = Child<UIWidget>(root, "Score").gameObject.AddComponent<Game61.CScoreMgr>();
            score.m_SpNum = Child<UIWidget>(score.gameObject, "Number").gameObject.AddComponent<CSpriteNumber>();
            score.m_SpNum.m_sPreName = "num_";
            score.m_CoinEffect = Child<Game61.CCoinEffect>(score.gameObject, "Coins");
            score.m_CoinEffect.m_Particle = Child<ParticleSystem>(score.m_CoinEffect.gameObject, "Particle");
            var bonus = new GameObject("BonusGame");
            bonus.SetActive(false);
            main.m_BonusGame = bonus.AddComponent<Game61.BonusGame>();
            long money = Lobby.BasicInfo.Money;
            var teach = StartTutorial(main, 61, 2);
            main.m_GameControl.totalBetValue = 1000;
            main.OnBtnPlayClick();                      // as the tutorial's SpinToPlayGame presses it

            Assert.Equal(1000, main.m_GameData.m_iServerWinMoney);
            Assert.Equal(new[] { 6, 13, 14, 15, 49, 53, 59 }, main.m_GameData.m_listWildIndex);
            Assert.True(EngineHost.RunUntil(() => teach.skipBtn.activeSelf, 2000));
            Assert.True(lines.transform.Find("Board0/Line30").gameObject.activeSelf);
            Assert.Equal(Game61.CGameData.WILD_ICON, bars.GetSlotUnit(59).getIconIndex());
            Assert.Equal(money + 1000, Lobby.BasicInfo.Money);
            UnityEngine.Object.DestroyImmediate(teach.gameObject);     // the tutorial ends
        });
    }

    /// <summary>
    /// The cutscene of a round is kept switched off until it is handed out; played through two
    /// rounds, each finds its stage clips: paused at the end of BET, START moves on to START's end.
    /// </summary>
    [Fact]
    public void ACutscenePlayedTwiceReachesStartBothTimes()
    {
        EngineHost.Reset();
        new GameObject("ActorPool").AddComponent<CinemaActorPool>();
        var db = new GameObject("Cutscenes").AddComponent<CCutsceneDB>();
        var cutscene = Child<Cutscene>(Child<Transform>(db.gameObject, "Group").gameObject, "Cut01");
        cutscene.Duration = 3f;
        Stage[] stages = { Stage.BET, Stage.START, Stage.STOP_ONE };
        for (int i = 0; i < stages.Length; i++)
        {
            var clip = Child<PachiSlotClip>(cutscene.gameObject, stages[i].ToString());
            clip.stage = stages[i];
            clip.Firetime = i;
            clip.Duration = 1f;
        }
        cutscene.gameObject.SetActive(false);
        var player = new GameObject("Player").AddComponent<CCutscenePlayer>();
        Set(player, "m_DB", db);
        Set(player, "ForegroundPrefix", new string[0]);

        for (int round = 0; round < 2; round++)
        {
            player.Clear();
            player.Set(Stage.BET, "Cut01", null);
            player.Play(Stage.BET);
            EngineHost.RunFrames(90);
            Assert.Equal(Cutscene.CutsceneState.Paused, cutscene.State);
            Assert.Equal(1f, cutscene.RunningTime, 3);

            player.Play(Stage.START);
            EngineHost.RunFrames(90);
            Assert.Equal(Cutscene.CutsceneState.Paused, cutscene.State);
            Assert.Equal(2f, cutscene.RunningTime, 3);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Rounds of Game05 and Game09, played as their scenes hold them. Game05 (as
/// Game05/GameRoot holds it with OutsidePanel, BG and the bonus info), seated by the 11 answer,
/// started from its Start button and handed the result 20: the reels stop on it, the line's win
/// reaches the score and the money, the server's credit is taken and Play sends the next bet; the
/// bonus, wall and horse pages, which a round without a special stage does not open, are left out.
/// Game09: a round whose result lands on the car place pays the car run; the next round, a plain
/// line, pays its own win and no more.
/// </summary>
public class Game05AndGame09RoundsTests
{
    internal static List<byte> Put(List<byte> p, long v, int n)
    {
        for (int i = n - 1; i >= 0; i--)
            p.Add((byte)(v >> (8 * i)));
        return p;
    }

    /// <summary>The info bar's back button and the player's level (20), beside the money PlayButtonTests.Enter gives.</summary>
    internal static void InfoBar()
    {
        Lobby.BasicInfo info = XMain.instance.lobby.basicInfo;
        info.btnBack = Scene.Child(info.gameObject, "Back");
        info.PlayerLevel = info.btnBack.AddComponent<UILabel>();
        info.PlayerLevel.text = "20";
    }

    /// <summary>Game09 as its scene holds it, shown, seated on machine 7, its Play joined and its bet unit 400.</summary>
    internal static (Game09.Game09Main, Public.CGameControlMgr) Game09Scene()
    {
        var go = new GameObject("Game09");
        Public.CGameControlMgr control = RoundsTests.ControlPanel(go);
        control.m_HistoricalInfo = Scene.Child(go, "History").AddComponent<Public.CHistoricalInfo>();
        go.SetActive(false);
        go.AddComponent<Game09.SoundMgr>();
        var grid = Scene.Child(go, "Grid").AddComponent<Game09.GridAction>();
        grid.bmpGame1 = Scene.Child(grid.gameObject, "Game1").AddComponent<UISprite>();
        var main = go.AddComponent<Game09.Game09Main>();
        main.m_GameControl = control;
        main.gridAction = grid;
        Scene.Fill(main);
        foreach (Game09.Finger f in go.GetComponentsInChildren<Game09.Finger>(true))
            f.m_sSprName = new[] { "finger1", "finger2" };
        go.SetActive(true);
        control.onBtnPlayEvent.Add(new EventDelegate(main.ButtonStart));      // as the scene joins it
        EngineHost.RunFrame();
        main.gameInitialData(new byte[] { 11, 0, 7 });
        foreach (string f in new[] { "m_iBetUnit", "m_iMaxBet", "m_iLevelBet" })
            typeof(Public.CGameControlMgr).GetField(f, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(control, f == "m_iBetUnit" ? 400 : 10);
        return (main, control);
    }

    [Fact]
    public void Game05RoundWithoutScatterEndsInTheMoneyAndPlaysAgain()
    {
        Queue<byte[]> sent = PlayButtonTests.Enter(5, 10000L);
        InfoBar();
        try
        {
            var go = Scene.Child(new GameObject("Game05"), "GameRoot");
            Public.CGameControlMgr control = RoundsTests.ControlPanel(go);
            control.m_HistoricalInfo = Scene.Child(go, "History").AddComponent<Public.CHistoricalInfo>();
            go.SetActive(false);
            var main = go.AddComponent<Game05.Game05Main>();
            main.cGameControlMgr = control;
            var root = go.AddComponent<Game05.Game05Root>();
            root.game05Main = main;
            Transform g = go.transform;
            // The parts Game05Main.Start finds, and the 5 x 3 reels of the frame machine.
            var parts = new List<(string, Type)> { ("OutsidePanel/MainMachine", typeof(UIWidget)), ("BG/mainBG", typeof(UISprite)),
                ("BG/PageBG", typeof(UITexture)), ("OutsidePanel/MainMachine/FrameEffect", typeof(Game05.FrameEffect)),
                ("OutsidePanel/PageAni", typeof(UIWidget)), ("OutsidePanel/BonusNumAni", typeof(UIWidget)), ("OutsidePanel/BonusNumAni/BonusNum", typeof(Game05.ShowScore)),
                ("OutsidePanel/wallL", typeof(UISprite)), ("OutsidePanel/wallR", typeof(UISprite)), ("OutsidePanel/BG2", typeof(UITexture)),
                ("OutsidePanel/WallPage", typeof(UIWidget)), ("OutsidePanel/WallPage/FrameMachine", typeof(Game05.WallFrameMachine)),
                ("OutsidePanel/HorsePage", typeof(UIWidget)), ("OutsidePanel/HorsePage/FrameMachine", typeof(Game05.HorseFrameMachine)),
                ("OutsidePanel/MainScore", typeof(UIWidget)), ("OutsidePanel/MainScore", typeof(Game05.MainScore)), ("BonusInfo/cannonNum", typeof(UISprite)), ("BonusInfo/horseNum", typeof(UISprite)),
                ("OutsidePanel/Page3", typeof(UIWidget)), ("OutsidePanel/Page3/BonusNum", typeof(Game05.ShowScore)), ("OutsidePanel/Page3/word/shine", typeof(UISprite)), ("OutsidePanel/Page3/word", typeof(UISprite)),
                ("OutsidePanel/Page3/character_effect_01/coins/sparkle/ray", typeof(Game05.RayAni)), ("OutsidePanel/Page3/character_effect_01/coins", typeof(ParticleSystem)),
                ("OutsidePanel/MainMachine/FrameMachine", typeof(Game05.Game05FrameMachine)), ("MainFrame", typeof(Game05.Game05MainFrame)), ("Sound", typeof(Game05.SoundManager)) };
            foreach (string a in new[] { "PKAni", "WallAni", "HorseAni" })
                parts.Add(("OutsidePanel/PageAni/" + a, typeof(Game05.ChangePageAni)));
            foreach (string a in new[] { "Liu5blow", "Xiang5blow", "YuJi5blow" })
                parts.AddRange(new[] { ("OutsidePanel/Page3/" + a + "Ani", typeof(UIWidget)), ("OutsidePanel/Page3/" + a + "Ani/" + a, typeof(Game05.CharacterAniNGUISprite)) });
            for (int i = 0; i < 9; i++)
                parts.AddRange(new[] { ("OutsidePanel/Lines/lin" + (i + 1), typeof(UISprite)), ("History/NoBonusRounds/txtNoBonusRound" + (i % 7), typeof(UILabel)),
                    ("BonusInfo/Label/txt" + (i % 6), typeof(UILabel)), ("OutsidePanel/Stop/StopLine" + (i % 5), typeof(UIButton)), ("OutsidePanel/Stop/hand" + (i % 5), typeof(UISprite)),
                    ("OutsidePanel/MainMachine/FrameMachine/Panel" + (i % 3), typeof(Transform)), ("OutsidePanel/MainMachine/FrameEffect/Panel" + (i % 3), typeof(Transform)) });
            foreach (string a in new[] { "HorseBonus", "WallBonus" })
            {
                Scene.At(g, "OutsidePanel/BonusNumAni/" + a + "/effect/ray", typeof(Game05.RayAni));
                ((Game05.BonusMoney)Scene.At(g, "OutsidePanel/BonusNumAni/" + a, typeof(Game05.BonusMoney))).effect =
                    (ParticleSystem)Scene.At(g, "OutsidePanel/BonusNumAni/" + a + "/effect", typeof(ParticleSystem));
            }
            foreach (var (path, type) in parts)
                Scene.At(g, path, type);
            main.bonusInfo = (UIWidget)Scene.At(g, "BonusInfo", typeof(UIWidget));
            var frame = Scene.Child(go, "FramePrefab").AddComponent<Game05.Game05FrameUnit>();
            frame.upPic = (UISprite)Scene.At(frame, "uppic", typeof(UISprite));
            frame.downPic = (UISprite)Scene.At(frame, "downpic", typeof(UISprite));
            for (int i = 0; i < 3; i++)
                Scene.At(frame, "IconAni" + i, typeof(UISprite)).gameObject.AddComponent<Game05.GSpriteAniCtrl>();
            var machine = g.Find("OutsidePanel/MainMachine/FrameMachine").GetComponent<Game05.Game05FrameMachine>();
            machine.framePrefeb = frame.gameObject;
            g.Find("MainFrame").GetComponent<Game05.Game05MainFrame>().frameMachina = machine;
            g.Find("OutsidePanel/MainMachine/FrameEffect").GetComponent<Game05.FrameEffect>().framePrefeb = Scene.At(frame, "IconAni0", typeof(UISprite)).gameObject;
            root.game05BonusPage = Scene.Child(go, "BonusPage").AddComponent<Game05.Game05BonusPage>();
            foreach (var c in go.GetComponentsInChildren<MonoBehaviour>(true).Where(c => c.GetType().Assembly == typeof(GameInstance).Assembly && !(c is Public.CGameControlMgr)).ToArray())
                Scene.Fill(c);
            foreach (UISprite s in go.GetComponentsInChildren<UISprite>(true))
                s.spriteName = "icon_1";
            go.SetActive(true);
            EngineHost.RunFrame();
            var errors = new List<string>();
            Application.logMessageReceived += (text, stack, type) =>
            {
                if (type == LogType.Exception)
                    errors.Add(text + stack);
            };
            root.gameInitialData(new byte[] { 11, 0, 7 });
            EngineHost.RunFrame();
            Assert.Equal(7, control.machineNo);
            typeof(Public.CBasicBet).GetField("m_iLineCount", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .SetValue(control.GetComponentInChildren<Public.CBetMgr>(), 9L);        // the scene's nine lines
            control.totalBetValue = 900;
            var start = new GameObject("BtnStart");

            for (int round = 0; round < 2; round++)
            {
                long money = Lobby.BasicInfo.Money;
                main.OnButtonClick(start);
                Assert.Equal(new[] { A.TcpSocket.Frame(A.Link.MainServiceCode + 5, new byte[] { 20, 100 }) }, sent);
                sent.Clear();
                Assert.Equal(money - 900, Lobby.BasicInfo.Money);
                // Row 1 (cells 0-4) holds 0, 0, 0: line 1 pays; no scatter, no special stage.
                var result = new List<byte> { 20, 0, 0, 0, 3, 4, 5, 6, 7, 1, 2, 3, 4, 5, 6, 7, 0, 0 };
                Put(result, 0, 12);
                Put(result, money - 900 + 10000, 4);
                Put(result, 0, 12);
                byte[] data = result.ToArray();
                root.NetworkHandle(ref data);
                Assert.True(EngineHost.RunUntil(() => control.scoreValue == 10000, 1500));
                Assert.True(EngineHost.RunUntil(() => control.scoreValue == 0 && control.transform.Find("Play").GetComponent<UIButton>().isEnabled, 1500));
                Assert.Equal(money - 900 + 10000, Lobby.BasicInfo.Money);
            }
            Assert.Empty(errors);
        }
        finally { PlayButtonTests.Leave(); }
    }

    [Fact]
    public void Game09RoundPaysItsOwnWinAfterACarRound()
    {
        Queue<byte[]> sent = PlayButtonTests.Enter(9, 10000L);
        InfoBar();
        try
        {
            var (main, control) = Game09Scene();
            // The ring: place 20 (T) and places 2 and 5 of the car run hold symbol 4, which pays 5 a
            // reel hit and 10 a line, at a quarter of the bet.
            var grid = main.gridAction;
            grid.iGridWin[19] = grid.iGridWin[4] = grid.iGridWin[1] = 4;
            grid.iIconWin[3] = 5;
            grid.iLineWin[3] = 10;
            var errors = new List<string>();
            Application.logMessageReceived += (text, stack, type) =>
            {
                if (type == LogType.Exception)
                    errors.Add(text + stack);
            };
            // The car place (H) with its run from place 5 back: places 5 and 2 pay their three reel
            // hits, and the line of 4s; then place T: its three hits and the line.
            foreach (var (board, win) in new[] { ("444HE", 2 * 3 * 5 * 100 + 10 * 100), ("444T", 3 * 5 * 100 + 10 * 100) })
            {
                long money = Lobby.BasicInfo.Money;
                EventDelegate.Execute(control.onBtnBetEvent);        // the bet panel's add
                Assert.Equal(400, control.totalBetValue);
                control.transform.Find("Play").SendMessage("OnClick");
                Assert.Equal(new[] { A.TcpSocket.Frame(A.Link.MainServiceCode + 9, new byte[] { 20, 0, 100 }) }, sent);
                sent.Clear();
                var p = new List<byte> { 20, 0, 1 };
                Put(p, 500000, 4); Put(p, 1000, 3); Put(p, 2000, 3); Put(p, win, 4); Put(p, money - 400 + win, 4);
                p.AddRange(System.Text.Encoding.Unicode.GetBytes(board));
                byte[] data = p.ToArray();
                main.NetworkHandle(ref data);
                Assert.True(EngineHost.RunUntil(() => control.scoreValue != 0, 1000));
                Assert.Equal(win, control.scoreValue);
                Assert.True(EngineHost.RunUntil(() => control.transform.Find("Play").GetComponent<UIButton>().isEnabled, 1000));
                Assert.Equal(money - 400 + win, Lobby.BasicInfo.Money);
                control.totalBetValue = 0;
            }
            Assert.Empty(errors);
        }
        finally { PlayButtonTests.Leave(); }
    }
}

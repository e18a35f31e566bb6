using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// A round of Game41 and of Valravik played from the Play button of their roots as their scenes
/// hold them, seated by the 11 answer and fed the result packet: the win reaches the score and the
/// money, and the next Play sends again, with no exception logged.
/// </summary>
public class Game41AndValravikRoundsTests
{
    /// <summary>
    /// The game entered with 100000 (PlayButtonTests.Enter), the lobby's back button given, and
    /// the exceptions the frames log collected.
    /// </summary>
    internal static (Queue<byte[]>, List<string>) Enter(int game)
    {
        var sent = PlayButtonTests.Enter(game, 100000L);
        XMain.instance.lobby.basicInfo.btnBack = new GameObject("Back");
        var errors = new List<string>();
        Application.logMessageReceived += (text, stack, type) =>
        {
            if (type == LogType.Exception || type == LogType.Error)
                errors.Add(text + stack);
        };
        return (sent, errors);
    }

    /// <summary>
    /// The root shown once (its Start), then hidden behind the machine selector while the seat
    /// answer for machine 7 comes in as GameFramework joins it, then shown again; a bet of 1000.
    /// </summary>
    internal static void Seat(GameObject scene, GameInstance root, Public.CGameControlMgr control)
    {
        scene.SetActive(true);
        EngineHost.RunFrame();
        scene.SetActive(false);
        GameNetworkMgr.OnRcvNetworkData.Clear();
        root.setupCommunication();
        GameNetworkMgr.OnRcvNetworkData.Add((ref byte[] data) =>
        {
            if (data[0] == 11)
                root.gameInitialData(data);
        });
        var seat = new byte[102];
        seat[0] = 11;
        seat[2] = 7;
        GameNetworkMgr.Current.receive(seat);
        scene.SetActive(true);
        EngineHost.RunFrames(10);
        Assert.Equal(7, control.machineNo);
        control.totalBetValue = 1000;
    }

    /// <summary>
    /// Game41 as its scene holds it (hidden): the control, the sound, the triangle board, the main
    /// game, the score banner and the bonus (hidden).
    /// </summary>
    internal static (GameObject, Public.CGameControlMgr, Game41.GameCenter, Game41.MainGame, Game41.ShowScoreMgr, GameObject) Game41Scene()
    {
        var scene = new GameObject("Game41");
        scene.SetActive(false);
        var control = RoundsTests.ControlPanel(scene);
        var center = scene.AddComponent<Game41.GameCenter>();
        center.m_GameControl = control;
        PlayButtonTests.Kid(scene, "Sound").AddComponent<Game41.SoundMgr>().NewAllSounds = new AudioClip[30];
        var triangle = new GameObject("Triangle");
        var tri = triangle.AddComponent<Game41.Triangle>();
        tri.m_gTriangle = PlayButtonTests.Kid(triangle, "Up", typeof(MeshRenderer));
        tri.m_gTriangleDown = PlayButtonTests.Kid(triangle, "Down", typeof(MeshRenderer));
        tri.m_gWildEffect = PlayButtonTests.Kid(triangle, "Wild");
        tri.m_gBonusEffect = PlayButtonTests.Kid(triangle, "Bonus");
        var board = PlayButtonTests.Kid(scene, "Triangles").AddComponent<Game41.TriangleMgr>();
        board.m_GameCenter = center;
        board.m_TrianglePreFab = triangle;
        board.m_TriangleMaterials = Enumerable.Range(0, 25).Select(i => new Material((Shader)null)).ToArray();
        board.m_DownTriangleMaterials = Enumerable.Range(0, 25).Select(i => new Material((Shader)null)).ToArray();
        board.m_InitColorMaterials = Enumerable.Range(0, 9).Select(i => new Material((Shader)null)).ToArray();
        board.m_TriangleColor = new Texture[9];
        board.m_TriangleBonusColor = board.m_TriangleWildColor = new Texture[2];
        center.m_TriangleMgr = board;
        var main = PlayButtonTests.Kid(scene, "MainGame").AddComponent<Game41.MainGame>();
        main.m_GameCenter = center;
        main.m_TriangleMgr = board;
        center.m_MainGame = main;
        var show = PlayButtonTests.Kid(scene, "Score").AddComponent<Game41.ShowScoreMgr>();
        show.m_GameCenter = center;
        show.m_ScoreShowBG = PlayButtonTests.Kid(show.gameObject, "BG").AddComponent<Game41.ScoreBG>();
        show.m_Score = PlayButtonTests.Kid(show.gameObject, "BG/Score");
        for (int i = 0; i < 4; i++)
            show.m_Result[i] = PlayButtonTests.Kid(show.gameObject, "BG/Result" + i).AddComponent<Game41.ShowResult>();
        show.m_Bonus = PlayButtonTests.Kid(show.gameObject, "BG/Bonus").AddComponent<Game41.ShowResult>();
        show.m_ScoreNumber = PlayButtonTests.Kid(show.m_Score, "Number").AddComponent<Game41.NumberShow>();
        show.m_ScoreNumber.NumberPrefab = new GameObject("Digit", typeof(UISprite));
        show.m_ScoreNumber.NumberCount = 10;
        main.m_ShowScoreMgr = show;
        var bonus = PlayButtonTests.Kid(scene, "Bonus");
        bonus.SetActive(false);
        main.m_BonusGame = bonus.AddComponent<Game41.BonusGame>();
        return (scene, control, center, main, show, bonus);
    }

    /// <summary>
    /// Valravik as its scene holds it (hidden): the root with its control and history, the main
    /// game with its candy board, effects, combo and bonus.
    /// </summary>
    internal static (GameObject, Valravik.GameRoot, Public.CGameControlMgr, Valravik.Game42MainGame) ValravikScene()
    {
        // Valravik/Root/Game42Main/MainGame, as MainBG finds it.
        var scene = new GameObject("Valravik");
        scene.SetActive(false);
        var rootGo = PlayButtonTests.Kid(scene, "Root");
        var control = RoundsTests.ControlPanel(rootGo);
        var history = PlayButtonTests.Kid(control.gameObject, "History");
        history.SetActive(false);
        control.m_HistoricalInfo = history.AddComponent<Public.CHistoricalInfo>();
        control.m_HistoricalInfo.m_txtTitle = PlayButtonTests.Kid(history, "Title", typeof(UILabel)).GetComponent<UILabel>();
        control.m_HistoricalInfo.m_btnClose = PlayButtonTests.Kid(history, "BtnClose", typeof(UIButton)).GetComponent<UIButton>();
        PlayButtonTests.Kid(history, "TitleSet/txtNo", typeof(UILabel));
        foreach (string column in new[] { "Bonus/txtBonus", "Rounds/txtRounds", "TotalBet/txtTotalBet", "Score/txtScore", "WinPro/txtWinPro", "BonusAve/txtBonusAve" })
            for (int i = 0; i <= 6; i++)
                PlayButtonTests.Kid(history, column + i, typeof(UILabel)).GetComponent<UILabel>().text = "0";
        var root = rootGo.AddComponent<Valravik.GameRoot>();
        root.m_GameControlMgr = control;
        var m = PlayButtonTests.Kid(rootGo, "Game42Main");
        var main = m.AddComponent<Valravik.Game42MainGame>();
        root.m_MainGame = main;
        PlayButtonTests.Kid(m, "MainGame/MainMask", typeof(UITexture));
        Scene.Fill(PlayButtonTests.Kid(m, "MainGame").AddComponent<Valravik.MainGame>());
        Scene.Fill(PlayButtonTests.Kid(m, "MainGame/LightMask", typeof(UITexture)).AddComponent<Valravik.LightMask>());
        Scene.Fill(m.AddComponent<Valravik.CBgAlphaAni>());
        PlayButtonTests.Kid(m, "WordWidget/GameState/GameOver", typeof(UIWidget), typeof(Valravik.CGameOver));
        Func<GameObject, Valravik.CandyEffect> effect = go =>
        {
            for (int i = 0; i < 5; i++)
                PlayButtonTests.Kid(go, "Slot" + i);
            var e = go.AddComponent<Valravik.CandyEffect>();
            Scene.Fill(e);
            e.boom.AddComponent<Valravik.CAnimate>();
            e.boom2.AddComponent<Valravik.CAnimate>();
            Scene.Fill(PlayButtonTests.Kid(e.boom3, "boom").AddComponent<Valravik.CBonusIconBoom>());
            return e;
        };
        main.m_CandyEffect = effect(PlayButtonTests.Kid(m, "Effect"));
        main.m_Combo = PlayButtonTests.Kid(m, "Combo").AddComponent<Valravik.CCombo>();
        PlayButtonTests.Kid(main.m_Combo.gameObject, "Label", typeof(UILabel));
        var bonus = PlayButtonTests.Kid(m, "Bonus");
        main.m_Bonus = bonus.AddComponent<Valravik.BonusMain>();
        main.m_Bonus.m_CandyEffect = effect(PlayButtonTests.Kid(bonus, "Effect"));
        Scene.Fill(main.m_Bonus.m_Score = PlayButtonTests.Kid(bonus, "Score").AddComponent<Valravik.CRunScore>());
        Scene.Fill(main.m_Bonus.m_Round = PlayButtonTests.Kid(bonus, "Round").AddComponent<Valravik.CRound>());
        main.m_Bonus.m_Round.WidgetComboNo.gameObject.AddComponent<Valravik.Game42NumberDisplayer>();
        var combo = PlayButtonTests.Kid(bonus, "WordWidget/combo_num", typeof(Valravik.CCombo));
        PlayButtonTests.Kid(combo, "Label", typeof(UILabel));
        Scene.Counts["m_aryObj"] = 0;
        Scene.Counts["m_arySlot"] = 5;
        Scene.Counts["m_aryBoomNum"] = 6;
        Scene.Fill(main.m_Bonus);
        Scene.Fill(main);
        Scene.Counts.Remove("m_aryObj");
        Scene.Counts.Remove("m_arySlot");
        Scene.Counts.Remove("m_aryBoomNum");
        Scene.Once(root, typeof(Valravik.SoundManager));
        Scene.Once(root, typeof(Valravik.CoroutineMgr));
        foreach (var candle in scene.GetComponentsInChildren<Valravik.CCandle>(true))
            foreach (string side in new[] { "CandleLeft", "CandleRight" })
                PlayButtonTests.Kid(candle.gameObject, side, typeof(UISprite), typeof(Valravik.CAnimate));
        var item = main.m_CandyPanel.m_ItemPrefab;
        PlayButtonTests.Kid(item, "icon", typeof(UISprite));
        PlayButtonTests.Kid(item, "iconBG", typeof(UISprite));
        PlayButtonTests.Kid(item, "bonusIconAni");
        Scene.Fill(item.AddComponent<Valravik.CandyItem>());
        foreach (var w in scene.GetComponentsInChildren<Valravik.CBubbleCtrl>(true).SelectMany(c => c.m_aryBoomNum))
            w.gameObject.AddComponent<Valravik.Game42NumberDisplayer>();
        foreach (var slot in scene.GetComponentsInChildren<Valravik.CBonusCandySlot>(true))
        {
            PlayButtonTests.Kid(slot.m_SlotPrefeb, "iconBG", typeof(UISprite));
            PlayButtonTests.Kid(slot.m_SlotPrefeb, "magicCircleAni");
            Scene.Fill(slot.m_SlotPrefeb.AddComponent<Valravik.CBonusCandyItem>());
        }
        foreach (var score in scene.GetComponentsInChildren<Valravik.CBigWinRunScore>(true))
        {
            PlayButtonTests.Kid(score.gameObject, "Nums", typeof(UISprite));
            for (int i = 1; i <= 7; i++)
                PlayButtonTests.Kid(score.gameObject, "Nums/Num" + i, typeof(UISprite));
        }
        return (scene, root, control, main);
    }

    /// <summary>
    /// Game41: Play drops the board (its sound manager registered), the bet answer's four-tile
    /// group pays 2600 through the score banner (its animation's cue given as the clip would) and
    /// the refills end the round with the server's money; Play sends again.
    /// </summary>
    [Fact]
    public void Game41RoundPaysItsGroupAndTheNextRoundPlays()
    {
        var (sent, errors) = Enter(41);
        try
        {
            var (scene, control, center, _, show, _) = Game41Scene();
            Seat(scene, center, control);
            int service = A.Link.MainServiceCode + 41;

            EventDelegate.Execute(control.transform.Find("Play").GetComponent<UIButton>().onClick);
            Assert.Equal(new[] { A.TcpSocket.Frame(service, new byte[] { 20, 10 }) }, sent);
            sent.Clear();
            Assert.Equal(99000, Lobby.BasicInfo.Money);
            // Cells 0-3 colour 0 (a group of four), the rest mixed; five refills.
            var cells = new List<byte> { 0, 0, 0, 0 };
            cells.AddRange(Enumerable.Range(0, 21).Select(i => (byte)(1 + i % 6)));
            cells.AddRange(new byte[] { 1, 2, 3, 4, 5 });
            var result = new List<byte> { 20, 0, 1, 0x86, 0xA4, 0, 0, 0x0A, 0x28, (byte)cells.Count };
            for (int i = 0; i < cells.Count; i += 2)
                result.Add((byte)(cells[i] << 4 | cells[i + 1]));
            GameNetworkMgr.Current.receive(result.ToArray());
            bool cue = false;
            Assert.True(EngineHost.RunUntil(() =>
            {
                bool shown = show.m_ScoreShowBG.gameObject.activeSelf;
                if (shown && !cue)
                    show.m_ScoreShowBG.SetShowScore();      // the banner's animation event
                cue = shown;
                return control.scoreValue == 2600;
            }, 1000));
            Assert.True(EngineHost.RunUntil(() => Lobby.BasicInfo.Money == 100004, 1000));

            EventDelegate.Execute(control.transform.Find("Play").GetComponent<UIButton>().onClick);
            Assert.Equal(new[] { A.TcpSocket.Frame(service, new byte[] { 20, 10 }) }, sent);
            Assert.Empty(errors);
        }
        finally { Game03Game45Game46AndWellevelRoundsTests.Leave(); }
    }

    /// <summary>
    /// Valravik: Play sends the bet; the result's group of four explodes cell by cell (the boom
    /// marks one flag a cell), its 240 goes into the score and the refills fall; the win runs into
    /// the server's money, the round's end (23) is sent, and Play sends again.
    /// </summary>
    [Fact]
    public void ValravikRoundExplodesItsGroupPaysAndTheNextRoundPlays()
    {
        var (sent, errors) = Enter(42);
        try
        {
            var (scene, root, control, main) = ValravikScene();
            Seat(scene, root, control);
            int service = A.Link.MainServiceCode + 42;

            main.OnButtonClick(new GameObject("BtnPlay"));      // the scene's Play button message
            Assert.Equal(new[] { A.TcpSocket.Frame(service, new byte[] { 20, 10 }) }, sent);
            sent.Clear();
            Assert.Equal(99000, Lobby.BasicInfo.Money);
            // Column 0's top four cells (0) are a group of four paying 240; refills 5 4 3 1.
            var result = new List<byte> { 20 };
            result.AddRange(A.NetUtil.ToBytes(100004L));
            result.AddRange(A.NetUtil.ToBytes(240L));
            for (int c = 0; c < 5; c++)
                for (int r = 0; r < 5; r++)
                    result.Add((byte)(c == 0 && r < 4 ? 0 : (c + 2 * r) % 6));
            result.AddRange(new byte[] { 0, 4, 5, 4, 3, 1, 0 });
            GameNetworkMgr.Current.receive(result.ToArray());
            Assert.True(EngineHost.RunUntil(() => control.scoreValue == 240, 1000));
            Assert.True(EngineHost.RunUntil(() => Lobby.BasicInfo.Money == 100004, 2000));
            Assert.True(EngineHost.RunUntil(() => sent.Count == 1, 300));
            Assert.Equal(new[] { A.TcpSocket.Frame(service, new byte[] { 23 }) }, sent);
            sent.Clear();

            main.OnButtonClick(new GameObject("BtnPlay"));
            Assert.Equal(new[] { A.TcpSocket.Frame(service, new byte[] { 20, 10 }) }, sent);
            Assert.Empty(errors);
        }
        finally { Game03Game45Game46AndWellevelRoundsTests.Leave(); }
    }
}

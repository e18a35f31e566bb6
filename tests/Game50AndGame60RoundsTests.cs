using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Rounds of Game50 and Game60 played from the Play button of their roots as their scenes hold
/// them (tests/SeatEntryTests.cs fills the scene's references), seated while the game waits
/// behind the machine selector, the results handed in as the game service hands them.
/// </summary>
public class Game50AndGame60RoundsTests
{
    static List<string> Errors()
    {
        var errors = new List<string>();
        Application.logMessageReceived += (text, stack, type) =>
        {
            if (type == LogType.Exception || type == LogType.Error)
                errors.Add(text + stack);
        };
        return errors;
    }

    /// <summary>The control panel with the history panel its scene gives it.</summary>
    static Public.CGameControlMgr Control(GameObject go)
    {
        var control = RoundsTests.ControlPanel(go);
        control.m_HistoricalInfo = (Public.CHistoricalInfo)Scene.At(control, "History", typeof(Public.CHistoricalInfo));
        Scene.Fill(control.m_HistoricalInfo);
        Scene.At(control.m_HistoricalInfo, "TitleSet/txtNo", typeof(UILabel));
        foreach (string column in new[] { "Bonus/txtBonus", "Rounds/txtRounds", "TotalBet/txtTotalBet", "Score/txtScore", "WinPro/txtWinPro", "BonusAve/txtBonusAve" })
            for (int i = 0; i <= 6; i++)
                ((UILabel)Scene.At(control.m_HistoricalInfo, column + i, typeof(UILabel))).text = "0";
        XMain.instance.lobby.basicInfo.btnBack = new GameObject("Back");
        return control;
    }

    static byte[] Result(long money, long win, int size, params byte[] cells)
    {
        var p = new List<byte> { 20 };
        for (int i = size - 1; i >= 0; i--)
            p.Add((byte)(money >> (8 * i)));
        for (int i = size - 1; i >= 0; i--)
            p.Add((byte)(win >> (8 * i)));
        p.AddRange(cells);
        return p.ToArray();
    }

    /// <summary>
    /// Game50: the seat answer fills the reels before the root's Start; Play spins, the result's
    /// three lines of icon 2 (30 times the bet unit each) show in the score, the server's balance
    /// becomes the money, and the next Play spins again.
    /// </summary>
    [Fact]
    public void Game50RoundShowsItsLinesAndPays()
    {
        var sent = PlayButtonTests.Enter(50, 10000L);
        var errors = Errors();
        try
        {
            var go = new GameObject("Game50");
            go.SetActive(false);
            var root = go.AddComponent<Game50.GameRoot>();
            root.m_GameControl = Control(go);
            Scene.Counts["m_BarList"] = Scene.Counts["m_WildDownBars"] = Scene.Counts["m_SlotPanel"] = 5;
            Scene.Values["IconsCount"] = 4;
            Scene.Values["Height"] = 150;
            Scene.Values["IconName"] = "icon_";
            Scene.Fill(root);
            Scene.Counts.Clear();
            Scene.Values.Clear();
            Scene.Once(root, typeof(Game50.SoundMgr));
            foreach (var lines in new[] { root.m_Lines.m_Lines, root.m_Lines.m_BonusLines })
            {
                Scene.At(lines, "DirPanel", typeof(UIPanel));
                typeof(Public.UILinesMgr).GetField("m_Panel", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(lines, new GameObject("Panel", typeof(UIPanel)));
                lines.m_LineData = Enumerable.Range(0, 40).Select(i => new TextAsset("")).ToArray();
                lines.m_LineData_R = new TextAsset[0];
                lines.m_Dir = null;
            }
            for (int i = 1; i <= 40; i++)
            {
                Scene.Child(root.m_Lines.m_Nums, i.ToString());
                Scene.Child(root.m_Lines.m_BonusNums, i.ToString());
            }
            foreach (var score in root.GetComponentsInChildren<Game50.ScoreMgr>(true))
                for (int i = 1; i <= 7; i++)
                    Scene.At(score, "NumberShow/Nums/Num" + i, typeof(UISprite));
            foreach (string part in new[] { "Icon", "Frame", "Lock" })
                Scene.At(root.m_IconAni.m_IconUnit.transform, part, typeof(UISprite));
            Scene.At(root.m_BonusGame.m_StartMsg.transform, "Msg", typeof(Game50.AniCallBack));
            Scene.At(root.m_Slot.m_WildDownUnit.transform, "Wild", typeof(UISprite));

            go.SetActive(true);             // the scene loads
            go.SetActive(false);            // GameFramework.Start: the machine selector first
            var seat = new List<byte> { 11, 0, 7, 0, 17 };
            for (int i = 0; i < 17; i++)
                seat.Add((byte)(i % 8));
            seat.AddRange(new byte[60]);
            root.gameInitialData(seat.ToArray());
            go.SetActive(true);
            EngineHost.RunFrame();
            root.m_GameControl.totalBetValue = 300;

            int service = A.Link.MainServiceCode + 50;
            for (int round = 0; round < 2; round++)
            {
                sent.Clear();
                Game14AndGame18RoundsTests.Press(root.m_GameControl);
                Assert.Equal(new[] { A.TcpSocket.Frame(service, new byte[] { 20, 3 }) }, sent);
                Assert.Equal(9700 - 30 * round, Lobby.BasicInfo.Money);
                byte[] result = Result(9970 - 30 * round, 270, 4, 0x32, 0x54, 0x62, 0x27, 0x43, 0x65, 0x37, 0x54, 0x06, 0xFF);
                root.NetworkHandle(ref result);
                Assert.True(EngineHost.RunUntil(() => root.m_GameControl.scoreValue == 270, 300));
                Assert.True(EngineHost.RunUntil(() => root.m_GameStatus == Game50.GameRoot.enuGameStatus.NO_ACTION, 300));
                Assert.Equal(9970 - 30 * round, Lobby.BasicInfo.Money);
            }
            Assert.True(errors.Count == 0, string.Join("\n", errors));
        }
        finally { PlayButtonTests.Leave(); }
    }

    /// <summary>A slot machine of Game60's scene: its reels (cell prefab, frames, icon animations).</summary>
    static void Reels(Game60.SlotMachine machine, Game60.Game60Main main, int reels, Game60.SlotMachine.SlotType type)
    {
        machine.m_game60Main = main;
        machine.m_eSlotType = type;
        machine.m_iRollCount = reels;
        machine.m_iIconCount = reels * 3;
        Scene.Counts["m_aryRunSlotUnit"] = reels;
        Scene.Values["m_SlotIconCount"] = 3;
        Scene.Fill(machine);
        Scene.Counts.Clear();
        Scene.Values.Clear();
        foreach (var reel in machine.m_aryRunSlotUnit)
        {
            reel.m_SlotUnitPrefab.GetComponent<UISprite>().height = 150;
            reel.m_SlotUnitPrefab.AddComponent<TweenColor>();
        }
        for (int i = 0; i < reels; i++)
            Scene.Child(machine.m_tmIconFrame.gameObject, "IconFrameBar" + i);
        foreach (var prefab in new[] { machine.m_iconAniPrefab, machine.m_iconFrame0Prefab, machine.m_iconFrame1Prefab })
            Scene.Fill(prefab.AddComponent<Game60.GSpriteAniCtrl>());
    }

    /// <summary>A line drawer of Game60's scene: its lines' way points and their numbered balls.</summary>
    static void Lines(Game60.Game60DrawLineMgr lines, Game60.Game60Main main, int count)
    {
        lines.m_game60Main = main;
        Scene.Fill(lines);
        lines.m_linePoint.Clear();
        lines.m_LineRoot.gameObject.AddComponent<Canvas>();
        var points = (Transform)typeof(Game60.Game60DrawLineMgr).GetField("m_LinePosData", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(lines);
        for (int n = 0; n < count; n++)
        {
            for (int w = 0; w < 3; w++)
                Scene.At(points, "Line" + n + "/P" + w, typeof(Transform)).transform.localPosition = new Vector3(w * 150, n * 10, 0);
            Scene.At(lines.m_lineBetnum, "lineBetnum_" + (n + 1), typeof(TweenScale)).gameObject.AddComponent<TweenAlpha>();
        }
    }

    /// <summary>
    /// Game60: Play spins both machines; the first result's line of three icon 1 (line 1, 900 at
    /// a bet of 1000) shows in the score and the server's balance becomes the money; the second
    /// round, without a line, shows no win in the score.
    /// </summary>
    [Fact]
    public void Game60RoundShowsOnlyItsOwnWin()
    {
        var sent = PlayButtonTests.Enter(60, 10000L);
        var errors = Errors();
        try
        {
            var go = new GameObject("Game60");
            go.SetActive(false);
            var root = go.AddComponent<Game60.Game60Root>();
            var main = root.m_game60Main = (Game60.Game60Main)Scene.At(root, "Main", typeof(Game60.Game60Main));
            var control = main.m_gameControlMgr = Control(go);
            main.m_historicalInfo = control.m_HistoricalInfo;
            main.m_historicalInfo.UseNewHistoricalData = true;
            Reels(main.m_slotMachine3X5 = (Game60.SlotMachine)Scene.At(main, "Slot3X5", typeof(Game60.SlotMachine)), main, 5, Game60.SlotMachine.SlotType.Slot3X5);
            Reels(main.m_slotMachine3X3 = (Game60.SlotMachine)Scene.At(main, "Slot3X3", typeof(Game60.SlotMachine)), main, 3, Game60.SlotMachine.SlotType.Slot3X3);
            Lines(main.m_LinesMgr3X5 = (Game60.Game60DrawLineMgr)Scene.At(main, "Lines3X5", typeof(Game60.Game60DrawLineMgr)), main, 15);
            Lines(main.m_LinesMgr3X3 = (Game60.Game60DrawLineMgr)Scene.At(main, "Lines3X3", typeof(Game60.Game60DrawLineMgr)), main, 5);
            Scene.Counts["m_expectAni"] = 3;
            Scene.Fill(main);
            Scene.Counts.Clear();
            for (int n = 1; n <= 8; n++)
                Scene.At(main.m_Score, "Nums/Num" + n, typeof(UISprite));
            Scene.At(main.m_Score, "Nums", typeof(UISprite));
            Scene.Once(root, typeof(Game60.SoundManager));

            go.SetActive(true);             // the scene loads
            go.SetActive(false);            // GameFramework.Start: the machine selector first
            var seat = new List<byte> { 111, 0, 0, 0, 0, 7, 0, 24 };
            for (int i = 0; i < 24; i++)
                seat.Add((byte)(i < 15 ? i % 8 : 20 + i % 5));
            seat.AddRange(new byte[40]);
            root.NewGameInitialData(seat.ToArray());
            go.SetActive(true);
            EngineHost.RunFrame();
            control.totalBetValue = 1000;

            // Reel by reel, two icons a byte (low nibble first), then the food board, no bonus
            // win, no free rounds; the first round has icon 1 on the top row of reels 0 to 2.
            var reels = new[] { new byte[] { 0x21, 0x13, 0x54, 0x61, 0x07, 0x32, 0x54, 6 }, new byte[] { 0x21, 0x43, 0x65, 0x07, 0x21, 0x43, 0x65, 7 } };
            var board = new byte[] { 20, 21, 22, 23, 24, 20, 21, 22, 23, 0, 0, 0, 0, 0 };
            var stepField = typeof(Game60.Game60Main).GetField("m_eGameStep", BindingFlags.Instance | BindingFlags.NonPublic);
            for (int round = 0; round < 2; round++)
            {
                sent.Clear();
                Game14AndGame18RoundsTests.Press(control);
                Assert.Equal(A.TcpSocket.Frame(A.Link.MainServiceCode + 60, new byte[] { 20, 10 }), sent.Dequeue());
                long win = 900 - 900 * round;
                byte[] result = Result(9000 - 100 * round + win, win, 8, reels[round].Concat(board).ToArray());
                root.NetworkHandle(ref result);
                Assert.True(EngineHost.RunUntil(() => sent.Count > 0, 600));        // the round's end: [23]
                Assert.Equal(A.TcpSocket.Frame(A.Link.MainServiceCode + 60, new byte[] { 23 }), sent.Dequeue());
                Assert.Equal(win, control.scoreValue);
                Assert.Equal(9000 - 100 * round + win, Lobby.BasicInfo.Money);
                Assert.Equal("Idle", stepField.GetValue(main).ToString());
            }
            Assert.True(errors.Count == 0, string.Join("\n", errors));
        }
        finally { PlayButtonTests.Leave(); }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

/// <summary>
/// Rounds of Dalnetro and Game11, played as their scenes hold them. Dalnetro
/// (Game59Root over Game59Main, the scene's 20 pay lines and its reels), entered by 111, started
/// from its BtnPlay and handed the result 20: the reels stop, the lines' win shows in the score and
/// runs into the money, the round's end takes the server's balance, sends 23 and gives Play back.
/// </summary>
public class DalnetroAndGame11RoundsTests
{
    [Fact]
    public void DalnetroRoundEndsInTheMoneyAndPlaysAgain()
    {
        Queue<byte[]> sent = PlayButtonTests.Enter(59, 10000L);
        Game05AndGame09RoundsTests.InfoBar();
        try
        {
            var go = Scene.Child(new GameObject("Dalnetro"), "Game59");
            go.SetActive(false);
            var root = go.AddComponent<Dalnetro.Game59Root>();
            var main = root.m_game59Main = Scene.Child(go, "Main").AddComponent<Dalnetro.Game59Main>();
            Public.CGameControlMgr control = main.m_gameControlMgr = RoundsTests.ControlPanel(go);
            control.m_HistoricalInfo = main.m_historicalInfo = Scene.Child(go, "History").AddComponent<Public.CHistoricalInfo>();
            Scene.Values["UseNewHistoricalData"] = true;
            Scene.Fill(main.m_historicalInfo);
            Scene.Counts["m_aryRunSlotUnit"] = 5;
            Scene.Values["m_SlotIconCount"] = 3;
            Scene.Fill(root);
            Scene.Counts["m_AllSounds"] = 60;
            Scene.Once(root, typeof(Dalnetro.SoundManager));
            foreach (var c in go.GetComponentsInChildren<MonoBehaviour>(true).Where(c => c.GetType().Namespace == "Dalnetro").ToArray())
                Scene.Fill(c);
            SeatEntryTests.Controls(go);
            var slots = main.m_slotMachine;
            for (int i = 0; i < 5; i++)
                Scene.At(slots.m_tmIconFrame, "IconFameBar" + i, typeof(Transform));
            for (int i = 1; i <= 20; i++)
                Scene.Part(slots.m_tmMagnificationEffect, "magnification" + i, typeof(Dalnetro.GSpriteAniCtrl));
            Scene.Prefab<Dalnetro.GSpriteAniCtrl>(slots, "m_iconAniPrefab");
            Scene.Prefab<Dalnetro.GSpriteAniCtrl>(slots, "m_iconFramePrefab");
            Scene.Prefab<ParticleSystem>(slots, "m_fireWalPrefab");
            foreach (var rate in go.GetComponentsInChildren<Dalnetro.BasebagRateAni>(true))
                foreach (string part in new[] { "rateBG", "RateNumG", "RateNumLight" })
                    Scene.At(rate, part, typeof(UISprite));
            // The scene's 20 pay lines, three way points each.
            var points = (Transform)typeof(Public.DrawLineMgr).GetField("m_LinePosData", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(main.m_drawLineMgr);
            for (int n = 0; n < 20; n++)
                for (int w = 0; w < 3; w++)
                    Scene.At(points, "Line" + n + "/P" + w, typeof(Transform)).transform.localPosition = new Vector3(w * 150, n * 10, 0);
            for (int i = 1; i <= 7; i++)
                Scene.At(main.m_Score, "Nums/Num" + i, typeof(UISprite));
            Scene.At(main.m_Score, "Nums", typeof(UISprite));
            Scene.Counts.Clear();
            Scene.Values.Clear();
            foreach (UISprite s in go.GetComponentsInChildren<UISprite>(true).Concat(new[] { slots.m_iconAniPrefab, slots.m_iconFramePrefab }.Select(p => p.GetComponent<UISprite>())))
                s.spriteName = "icon_1";
            var errors = new List<string>();
            Application.logMessageReceived += (text, stack, type) =>
            {
                if (type == LogType.Exception)
                    errors.Add(text + stack);
            };
            go.SetActive(true);
            EngineHost.RunFrame();
            // The entry 111: coin 0, machine 7, the 15 icons of the board.
            var entry = new List<byte> { 111, 0, 0, 0, 7, 0, 15 };
            entry.AddRange(new byte[15]);
            root.NewGameInitialData(entry.ToArray());
            EngineHost.RunFrame();
            Assert.Equal(7, control.machineNo);
            control.totalBetValue = 100;
            var play = new GameObject("BtnPlay");
            for (int round = 0; round < 2; round++)
            {
                long money = Lobby.BasicInfo.Money;
                main.OnButtonClick(play);
                Assert.Equal(new[] { A.TcpSocket.Frame(A.Link.MainServiceCode + 59, new byte[] { 20, 1 }) }, sent);
                sent.Clear();
                Assert.Equal(money - 100, Lobby.BasicInfo.Money);
                // The result: balance, win, an empty board (icon 0 on every cell, which every line
                // pays: 72000 at a bet of 100, as the client's line judge counts it), no free
                // spins, no bonus rounds.
                var result = new List<byte> { 20 };
                Game05AndGame09RoundsTests.Put(result, money - 100 + 72000, 4);
                Game05AndGame09RoundsTests.Put(result, 72000, 4);
                result.AddRange(new byte[] { 0, 0, 0, 0, 0, 0, 0, 0, 0, 0 });
                byte[] data = result.ToArray();
                root.NetworkHandle(ref data);
                Assert.True(EngineHost.RunUntil(() => control.scoreValue == 72000, 1500));
                Assert.True(EngineHost.RunUntil(() => sent.Count == 1, 1500));
                Assert.True(control.transform.Find("Play").GetComponent<UIButton>().isEnabled);
                Assert.Equal(money - 100 + 72000, Lobby.BasicInfo.Money);
                Assert.Equal(new[] { A.TcpSocket.Frame(A.Link.MainServiceCode + 59, new byte[] { 23 }) }, sent);
                sent.Clear();
            }
            // A win of eight digits (14400000 at a bet of 20000) counts up in the score's seven
            // digit slots too, and the round ends in the money.
            control.totalBetValue = 20000;
            long before = Lobby.BasicInfo.Money;
            main.OnButtonClick(play);
            sent.Clear();
            var big = new List<byte> { 20 };
            Game05AndGame09RoundsTests.Put(big, before - 20000 + 14400000, 4);
            Game05AndGame09RoundsTests.Put(big, 14400000, 4);
            big.AddRange(new byte[] { 0, 0, 0, 0, 0, 0, 0, 0, 0, 0 });
            byte[] bigData = big.ToArray();
            root.NetworkHandle(ref bigData);
            Assert.True(EngineHost.RunUntil(() => control.scoreValue == 14400000, 1500));
            Assert.True(EngineHost.RunUntil(() => sent.Count == 1, 1500));
            Assert.Equal(before - 20000 + 14400000, Lobby.BasicInfo.Money);
            Assert.Empty(errors);
        }
        finally { PlayButtonTests.Leave(); }
    }

    /// <summary>
    /// Game11 (Game as its scene holds it, with the animator manager): seated by its 11 answer
    /// (the card 1 to 25, level 0, money 10000) through its own service on a link that is not run,
    /// Spin sends the bet of 700 and the spin answer's five balls land in holes 1 to 5, the card's
    /// top row: the row's line pays 20000 into the table's win and the control's score, the money
    /// is the server's, and the next spin shows its own win only.
    /// </summary>
    [Fact]
    public void Game11SpinShowsItsLineWinAndSpinsAgain()
    {
        PlayButtonTests.Enter(11, 0L);
        Game05AndGame09RoundsTests.InfoBar();
        // XMain's controller, whose link (not run) the game's own service is added to.
        var controller = (MyMainController)RuntimeHelpers.GetUninitializedObject(typeof(MyMainController));
        A.NetworkClient link = controller.serviceManager = new A.NetworkClient(null);
        link.hubCloseExit();
        typeof(XMain).GetField("controller", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(XMain.instance, controller);
        var sent = (Queue<byte[]>)typeof(A.Link).GetField("outgoing", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(link.link);
        var errors = new List<string>();
        Application.logMessageReceived += (text, stack, type) =>
        {
            if (type == LogType.Exception && !stack.Contains("SendDebugLog"))     // the unanswered service's report
                errors.Add(text + stack);
        };
        try
        {
            var scene = new GameObject("Game11");
            scene.SetActive(false);
            var g = scene.AddComponent<Game11.Game>();
            Scene.Fill(g);
            SeatEntryTests.Game11Parts(g);
            Scene.Once(g, typeof(Game11.CAnimatorManager));
            SeatEntryTests.Controls(scene);
            scene.SetActive(true);
            EngineHost.RunFrames(5);
            var seat = new List<byte> { 11 };
            for (int i = 1; i <= 25; i++)
                seat.Add((byte)i);
            seat.AddRange(new byte[11]);
            seat.Add(1);        // level 0
            Game05AndGame09RoundsTests.Put(seat, 10000, 4);
            g.Receive(seat.ToArray());
            Assert.True(g.m_goGame.activeSelf);
            g._BetMgr = 700;
            for (int round = 0; round < 2; round++)
            {
                sent.Clear();
                long money = Lobby.BasicInfo.Money;
                g.OnClickSpin();
                Assert.Equal(new[] { A.TcpSocket.Frame(A.Link.MainServiceCode + 11, new byte[] { 20, 7 }) }, sent);
                // Money and bounty, then each ball's launch and its landing in hole b + 1.
                var p = Game05AndGame09RoundsTests.Put(Game05AndGame09RoundsTests.Put(new List<byte> { 20 }, money - 700 + 20000, 4), 20000, 4);
                for (int b = 0; b < 5; b++)
                {
                    p.AddRange(new byte[] { (byte)(b * 30), 0, 1, 0, 0, 100, 100, 0, 0, 0x4E, 0x20 });
                    p.AddRange(new byte[] { (byte)(b * 30 + b + 1), 0, 4, 10, 0, 20, 0, 0x27, 0x10, 0, 0 });
                }
                g.Receive(p.ToArray());
                Assert.True(EngineHost.RunUntil(() => Lobby.BasicInfo.Money == money - 700 + 20000, 3000));
                Assert.True(EngineHost.RunUntil(() => g.m_scoreWin.getScore() == 20000 && g.m_scoreMgr.scoreValue == 20000, 300));
            }
            Assert.Empty(errors);
        }
        finally { PlayButtonTests.Leave(); }
    }
}

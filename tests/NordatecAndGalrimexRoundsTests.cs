using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Rounds of Nordatec and Galrimex played to their end from the lever or the Play button, the
/// game seated by its 111 answer and its result handed in as the game service hands it: the win
/// shows in the score, the round closes on the server's money, and the next round plays.
/// </summary>
public class NordatecAndGalrimexRoundsTests
{
    /// <summary>
    /// The game entered with 10000, its root as the scene holds it (SeatEntryTests' Scene, the
    /// control panel's prefabs), its scripts started, then seated on machine 7 by its 111 answer
    /// (the machine in machineBytes, a board of cells zeros);
    /// exceptions logged from then on are collected.
    /// </summary>
    static T Seat<T>(int game, Action<T> scene, int machineBytes, int cells, out Queue<byte[]> sent, List<string> errors) where T : GameInstance
    {
        sent = PlayButtonTests.Enter(game, 10000L);
        var go = new GameObject("Game");
        go.SetActive(false);
        var root = go.AddComponent<T>();
        Scene.Values["UseNewHistoricalData"] = true;
        Scene.Fill(root);
        scene(root);
        Scene.Counts.Clear();
        Scene.Values.Clear();
        SeatEntryTests.Controls(go);
        XMain.instance.lobby.basicInfo.btnBack = new GameObject("Back");
        go.SetActive(true);
        EngineHost.RunFrame();
        root.setupCommunication();
        var seat = new List<byte> { 111, 0 };
        Game05AndGame09RoundsTests.Put(seat, 7, machineBytes);
        Game05AndGame09RoundsTests.Put(seat, cells, 2);
        seat.AddRange(new byte[cells]);
        root.NewGameInitialData(seat.ToArray());
        Application.logMessageReceived += (text, stack, type) =>
        {
            if (type == LogType.Exception)
                errors.Add(text);
        };
        return root;
    }

    /// <summary>
    /// Nordatec: the lever spins, the result (three 3s, 600 times the bet) stops the reels and its
    /// win runs into the score; once the control has run it in, the round closes on the server's
    /// money and tells the server (23), and the lever spins again.
    /// </summary>
    [Fact]
    public void NordatecRoundClosesOnTheServersMoneyAndTheLeverSpinsAgain()
    {
        var errors = new List<string>();
        Scene.Values["m_iNumberDigit"] = 8;
        foreach (string parts in new[] { "m_SlotBars", "m_FxFrames", "m_StopGlow" })
            Scene.Counts[parts] = 3;
        Scene.Counts["Icons"] = 4;
        var root = Seat<Nordatec.Game69Root>(69, r =>
        {
            Scene.Once(r, typeof(Nordatec.SoundMgr));
            Scene.At(r.m_Score.m_ParticleShowObj, "Coins/CoinParticles", typeof(ParticleSystem));
            Scene.At(r.m_Score.m_ParticleShowObj, "Plane", typeof(Transform));
            r.m_SpinCounter.m_Roundx5.AddComponent<Nordatec.AniCallBack>();
            r.m_BullAni.m_BullAni.AddComponent<Nordatec.SpriteAni>().m_iCount = 15;
            r.m_BullAni.m_Fighter.gameObject.AddComponent<Nordatec.SpriteAni>().m_iCount = 15;
        }, 4, 0, out var sent, errors);
        int service = A.Link.MainServiceCode + 69;
        try
        {
            var control = root.m_GameControl;
            Assert.Equal(7, control.machineNo);
            control.totalBetValue = 1000;
            UICamera.Notify(root.m_SlotPull.gameObject, "OnClick", null);
            Assert.Equal(new[] { A.TcpSocket.Frame(service, new byte[] { 20, 0, 0, 3, 0xE8 }) }, sent);
            sent.Clear();
            Assert.Equal(9000, Lobby.BasicInfo.Money);

            var p = new List<byte> { 0x78 };
            Game05AndGame09RoundsTests.Put(p, 19500, 8); Game05AndGame09RoundsTests.Put(p, 0, 8); Game05AndGame09RoundsTests.Put(p, 6000, 8); Game05AndGame09RoundsTests.Put(p, 4, 2);
            p.AddRange(new byte[] { 0x01, 0x33, 0x33, 0x33 });
            GameNetworkMgr.Current.receive(p.ToArray());
            Assert.True(EngineHost.RunUntil(() => control.scoreValue == 6000, 600));
            Assert.True(EngineHost.RunUntil(() => root.m_enuGameStatus == Nordatec.Game69Root.enuGameStatus.NoAction, 600));
            Assert.Equal(19500, Lobby.BasicInfo.Money);
            Assert.Equal(new[] { A.TcpSocket.Frame(service, new byte[] { 23 }) }, sent);
            sent.Clear();

            UICamera.Notify(root.m_SlotPull.gameObject, "OnClick", null);
            Assert.Single(sent);
            Assert.Empty(errors);
        }
        finally { Game03Game45Game46AndWellevelRoundsTests.Leave(); }
    }

    /// <summary>
    /// Galrimex: Play (the scene joins its button to OnClickSpin) spins, the result's middle row of
    /// 7s pays 1200 into the score; once the control has run it in, the round takes the server's
    /// money and sends 0x17, the server's round end (0x1D) frees Play, and the next round plays.
    /// </summary>
    [Fact]
    public void GalrimexRoundClosesOnTheServersMoneyAndPlaysAgain()
    {
        var errors = new List<string>();
        Scene.Counts["m_BarList"] = 5;
        Scene.Values["Count"] = 3;
        Scene.Values["m_iNumberDigit"] = 8;
        foreach (string sounds in new[] { "m_Sounds", "m_Sounds1", "m_Sounds2" })
            Scene.Counts[sounds] = 40;
        var root = Seat<Galrimex.GameRoot>(58, r =>
        {
            Scene.Child(r.m_IconUnit, "Icon").AddComponent<UISprite>();
            Scene.Child(r.m_IconUnit, "Wild").AddComponent<UISprite>();
            Scene.Once(r, typeof(Galrimex.SoundMgr));
            Scene.At(r.m_Score.m_ParticleShowObj, "Coins/CoinParticles", typeof(ParticleSystem));
            Scene.At(r.m_Score.m_ParticleShowObj, "Plane", typeof(Transform));
        }, 3, 15, out var sent, errors);
        int service = A.Link.MainServiceCode + 58;
        try
        {
            var control = root.m_GameControl;
            Assert.Equal(7, control.machineNo);
            control.totalBetValue = 1000;
            control.onBtnPlayEvent.Add(new EventDelegate(root.OnClickSpin));
            control.onBtnPlayClick();
            Assert.Equal(new[] { A.TcpSocket.Frame(service, new byte[] { 0x14, 10 }) }, sent);
            sent.Clear();

            // Cells column * 3 + row, two a byte, low nibble first: the middle row all 7.
            var p = new List<byte> { 0x14 };
            Game05AndGame09RoundsTests.Put(p, 19500, 4); Game05AndGame09RoundsTests.Put(p, 1200, 4);
            p.AddRange(new byte[] { 0x71, 0x22, 0x37, 0x73, 0x44, 0x57, 0x75, 0x06, 0 });
            GameNetworkMgr.Current.receive(p.ToArray());
            Assert.True(EngineHost.RunUntil(() => control.scoreValue == 1200, 600));
            Assert.True(EngineHost.RunUntil(() => root.m_enuGameStatus == Galrimex.GameRoot.enuGameStatus.RcvRoundEnd, 600));
            Assert.Equal(19500, Lobby.BasicInfo.Money);
            Assert.Equal(new[] { A.TcpSocket.Frame(service, new byte[] { 0x17 }) }, sent);
            sent.Clear();

            GameNetworkMgr.Current.receive(new byte[] { 0x1D });
            EngineHost.RunFrame();
            control.onBtnPlayClick();
            Assert.Single(sent);
            Assert.Empty(errors);
        }
        finally { Game03Game45Game46AndWellevelRoundsTests.Leave(); }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Rounds of Game14 and Game18 played from the Play button of their roots as PlayButtonTests
/// builds them, seated by the 11 answer and fed their results as packets: the win reaches the
/// score and the money, and the next round starts; Game18's second press draws.
/// </summary>
public class Game14AndGame18RoundsTests
{
    internal static void Press(Public.CGameControlMgr control)
    {
        EventDelegate.Execute(control.transform.Find("Play").GetComponent<UIButton>().onClick);
    }

    static byte[] Head(int command, long money, long win)
    {
        var p = new List<byte> { (byte)command };
        p.AddRange(A.NetUtil.ToBytes(money));
        p.AddRange(A.NetUtil.ToBytes(win));
        return p.ToArray();
    }

    /// <summary>
    /// The game entered with 10000 (PlayButtonTests.Enter), its root as the scene holds it with
    /// the control panel as its prefab holds it (RoundsTests.ControlPanel); the root takes the
    /// game's packets as GameFramework joins it, and the seat answer for machine 7 is received
    /// while the game, loaded, waits behind the machine selector. Exceptions logged are collected.
    /// </summary>
    static (GameInstance, Public.CGameControlMgr, Queue<byte[]>, UILabel, List<string>) Seat(int game)
    {
        var sent = PlayButtonTests.Enter(game, 10000L);
        var go = new GameObject("Game");
        var control = RoundsTests.ControlPanel(go);
        var machine = control.transform.Find("MachineNo").GetComponent<UILabel>();
        go.SetActive(false);
        var root = PlayButtonTests.Root(game, go, control);
        var errors = Game03Game45Game46AndWellevelRoundsTests.Seat(go, root, control, 300);
        return (root, control, sent, machine, errors);
    }

    static void Leave()
    {
        GameNetworkMgr.OnRcvNetworkData.Clear();
        PlayButtonTests.Leave();
    }

    /// <summary>
    /// Game14: Play runs the grid, the result stops it on its cells, the won line's cells explode
    /// and new points fade in, then the win shows in the score and is paid; the next Play runs the
    /// grid again and its round pays too.
    /// </summary>
    [Fact]
    public void Game14RoundPaysItsWinAndTheNextRoundPlays()
    {
        var (root, control, sent, machine, errors) = Seat(14);
        var main = (Game14.Game14Main)root;
        int service = A.Link.MainServiceCode + 14;
        try
        {
            Assert.Equal("7", machine.text);
            var cells = main.m_SlotMgr.GetComponentsInChildren<Game14.CSlotUnit>(true);
            var runs = main.m_SlotMgr.GetComponentsInChildren<Game14.CRunSlotUnit>(true);

            Press(control);
            Assert.Equal(new[] { A.TcpSocket.Frame(service, new byte[] { 20 }) }, sent);
            sent.Clear();
            Assert.Equal(9700, Lobby.BasicInfo.Money);
            EngineHost.RunFrames(10);
            Assert.All(runs, run => Assert.True(run.gameObject.activeSelf));

            // Icons 1 to 6 by column; column 0's top three cells (1) make a line paying 500.
            var result = Head(20, 9700, 500).ToList();
            for (int i = 0; i < 49; i++)
                result.Add((byte)(i / 7 % 6 + 1));
            result.AddRange(new byte[] { 0, 1, 1, 0, 0, 1, 0xF4, 3, 0, 1, 2 });
            GameNetworkMgr.Current.receive(result.ToArray());

            Assert.True(EngineHost.RunUntil(() => runs.All(run => !run.gameObject.activeSelf), 100));
            Assert.Equal("icon_1", cells[0].GetComponent<UISprite>().spriteName);
            Assert.Equal("icon_2", cells[7].GetComponent<UISprite>().spriteName);
            Assert.True(EngineHost.RunUntil(() => !cells[0].GetComponent<UISprite>().enabled, 200));     // exploded
            Assert.Equal(0, control.scoreValue);
            Assert.True(EngineHost.RunUntil(() => control.scoreValue == 500, 300));
            Assert.True(cells[0].GetComponent<UISprite>().enabled);      // a new point faded in
            Assert.True(EngineHost.RunUntil(() => Lobby.BasicInfo.Money == 10200, 300));

            Press(control);
            Assert.Equal(new[] { A.TcpSocket.Frame(service, new byte[] { 20 }) }, sent);
            Assert.Equal(9900, Lobby.BasicInfo.Money);
            EngineHost.RunFrame();
            Assert.All(runs, run => Assert.True(run.gameObject.activeSelf));
            result = Head(20, 9900, 0).ToList();
            for (int i = 0; i < 49; i++)
                result.Add((byte)(i % 7));
            result.AddRange(new byte[] { 0, 0 });
            GameNetworkMgr.Current.receive(result.ToArray());
            Assert.True(EngineHost.RunUntil(() => runs.All(run => !run.gameObject.activeSelf), 100));
            Assert.Equal("icon_6", cells[6].GetComponent<UISprite>().spriteName);
            EngineHost.RunFrames(100);
            Assert.Equal(9900, Lobby.BasicInfo.Money);
            sent.Clear();
            Press(control);
            Assert.Single(sent);            // the round without a win is over too
            Assert.Empty(errors);
        }
        finally { Leave(); }
    }

    /// <summary>
    /// Game18: Play deals and the five cards turn; two are kept and the second press sends the
    /// draw with them; its answer turns the three others, the win shows and is paid; the next
    /// press deals a new hand.
    /// </summary>
    [Fact]
    public void Game18DrawsWithTheKeptCardsAndPaysTheWin()
    {
        var (root, control, sent, machine, errors) = Seat(18);
        var main = (Game18.Game18Main)root;
        int service = A.Link.MainServiceCode + 18;
        try
        {
            Assert.Equal("7", machine.text);
            Func<int[]> shown = () => Enumerable.Range(0, 5).Select(i => main.m_NormalMachina.getCardDisplayer(i).m_iStandardCode).ToArray();

            Press(control);
            Assert.Equal(new[] { A.TcpSocket.Frame(service, new byte[] { 20 }) }, sent);
            sent.Clear();
            Assert.Equal(9700, Lobby.BasicInfo.Money);
            var deal = Head(20, 9700, 0).ToList();
            deal.AddRange(new byte[] { 5, 6, 17, 30, 44, 4 });
            GameNetworkMgr.Current.receive(deal.ToArray());
            Assert.True(EngineHost.RunUntil(() => main.m_bRevealDone, 200));
            Assert.Equal(new[] { 5, 6, 17, 30, 44 }, shown());

            foreach (int i in new[] { 0, 1 })       // the pair is kept: its keep buttons are clicked
                ((Game18.CSelectCard)main.m_NormalMachina.m_arySelectCard[i]).transform.GetChild(0).gameObject.SendMessage("OnClick");
            Press(control);
            Assert.Equal(new[] { A.TcpSocket.Frame(service, new byte[] { 21, 1, 1, 0, 0, 0 }) }, sent);
            sent.Clear();
            Assert.Equal(9700, Lobby.BasicInfo.Money);
            Assert.Equal(new[] { 5, 6, 0, 0, 0 }, shown());

            var draw = Head(21, 9700, 400).ToList();
            draw.AddRange(new byte[] { 5, 6, 7, 30, 50, 3 });
            GameNetworkMgr.Current.receive(draw.ToArray());
            Assert.True(EngineHost.RunUntil(() => control.scoreValue == 400, 300));
            Assert.Equal(new[] { 5, 6, 7, 30, 50 }, shown());
            Assert.True(main.m_MessageShower.m_Win.gameObject.activeSelf);
            Assert.True(EngineHost.RunUntil(() => Lobby.BasicInfo.Money == 10100, 300));

            Press(control);
            Assert.Equal(new[] { A.TcpSocket.Frame(service, new byte[] { 20 }) }, sent);
            Assert.Equal(9800, Lobby.BasicInfo.Money);
            Assert.Equal(new[] { 0, 0, 0, 0, 0 }, shown());
            Assert.Empty(errors);
        }
        finally { Leave(); }
    }
}

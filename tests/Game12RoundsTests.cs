using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>
/// Game12's round fed as its service hands the server's messages to the root (Game12.NetworkHandle),
/// the player answering with the table's own buttons.
/// </summary>
public class Game12RoundsTests
{
    /// <summary>Objects of the scene the root's arrays hold (Scene.Fill leaves given arrays as they are).</summary>
    static T[] Parts<T>(GameObject under, string name, int n) where T : Component
    {
        var parts = new T[n];
        for (int i = 0; i < n; i++)
        {
            parts[i] = Scene.Child(under, name + i).AddComponent<T>();
            Scene.Fill(parts[i]);
        }
        return parts;
    }

    /// <summary>Game12 entered with 10000 and the info bar; exceptions logged go to errors.</summary>
    internal static (Queue<byte[]>, List<string>) Enter()
    {
        var sent = PlayButtonTests.Enter(12, 10000L);
        Game05AndGame09RoundsTests.InfoBar();
        var errors = new List<string>();
        Application.logMessageReceived += (text, stack, type) =>
        {
            if (type == LogType.Exception || type == LogType.Error)
                errors.Add(text);
        };
        return (sent, errors);
    }

    /// <summary>
    /// Game12's root as its scene holds it (with babies bonus tiles), shown and seated on machine 7
    /// with 10000.
    /// </summary>
    internal static Game12.Game12 Seated(int babies)
    {
        var go = new GameObject("Game12");
        go.SetActive(false);
        Scene.Counts["playerMa"] = Scene.Counts["comMa"] = 14;
        Scene.Counts["playerOceanMa"] = Scene.Counts["comOceanMa"] = 20;
        Scene.Counts["gunMa"] = 8;
        Scene.Counts["babyMa"] = babies;
        Scene.Counts["lastOceanMa"] = 10;
        Scene.Counts["scoreItems"] = 3;
        var root = go.AddComponent<Game12.Game12>();
        Scene.Fill(root);
        Scene.Counts.Clear();
        var main = root.m_game;
        var table = main.playGame;
        main.baseNum.text = "100";
        main.bigBounty = Parts<SettlementNumber>(go, "Bounty", 3);
        main.aryBetType = Parts<SettlementNumber>(go, "BetType", 8);
        main.aryMoneyType = Parts<SettlementNumber>(go, "MoneyType", 8);
        table.actionTextAni = Parts<Game12.TextAni>(go, "TextAni", 6);
        table.messageBase = Parts<UISprite>(go, "MessageBase", 3);
        table.temp = Scene.Child(go, "temp").AddComponent<Game12.Mahjong>();
        go.SetActive(true);
        root.setupCommunication();
        EngineHost.RunFrame();
        var seat = new byte[30];
        seat[0] = 11; seat[2] = 7; seat[11] = 0x27; seat[12] = 0x10;
        root.gameInitialData(seat);
        return root;
    }

    /// <summary>
    /// The deal (20: money 10000, the player's 13 tiles, the computer's, no bonus tiles) taken once
    /// the table asks for the change, which is answered (22) with the player's hand unchanged.
    /// </summary>
    internal static void Deal(Game12.PlayGame table, params byte[] hand)
    {
        var deal = new List<byte> { 20, 0, 0, 0, 0x27, 0x10 };
        deal.AddRange(hand);
        deal.AddRange(new byte[] { 21, 22, 23, 24, 25, 26, 27, 28, 29, 30, 30, 40, 40 });
        deal.Add(0);
        GameNetworkMgr.Current.receive(deal.ToArray());
        Assert.True(EngineHost.RunUntil(() => table.actionSate == 1, 300));
        table.OnDownOk();
        GameNetworkMgr.Current.receive(new byte[] { 22 }.Concat(hand).ToArray());
    }

    /// <summary>
    /// The deal, the first change and the first draw complete the hand; the player declares the
    /// self-drawn win (51) before the computer has discarded anything: the win is shown, its payout
    /// goes into the money and the round is ended to the server (12, 21).
    /// </summary>
    [Fact]
    public void AWinOnThePlayersFirstDrawIsPaidAndEndsTheRound()
    {
        var (sent, errors) = Enter();
        try
        {
            var root = Seated(8);
            var main = root.m_game;
            var table = main.playGame;

            Deal(table, 1, 2, 3, 4, 5, 6, 7, 8, 9, 11, 12, 13, 15);
            // The new hand shown, the first draw is asked for (26) and comes: 15.
            Assert.True(EngineHost.RunUntil(() => sent.Any(f => f.SequenceEqual(A.TcpSocket.Frame(A.Link.MainServiceCode + 12, new byte[] { 26 }))), 300));
            GameNetworkMgr.Current.receive(new byte[] { 23, 15 });
            Assert.True(EngineHost.RunUntil(() => table.goalButton.isEnabled, 300));
            table.OnDownGoal();
            // 51: the player (1) wins on 15, points 3, value 8, no bonus, payout 20000, the computer's hand, pattern 0101.
            var win = new List<byte> { 51, 1, 15, 3, 0, 8, 0, 0, 0, 0x4e, 0x20 };
            win.AddRange(new byte[] { 21, 22, 23, 24, 25, 26, 27, 28, 29, 30, 30, 40, 40 });
            win.AddRange(Encoding.Unicode.GetBytes("0101"));
            sent.Clear();
            GameNetworkMgr.Current.receive(win.ToArray());

            Assert.True(EngineHost.RunUntil(() => Lobby.BasicInfo.Money == 30000, 1000));
            Assert.Equal(new[] { A.TcpSocket.Frame(A.Link.MainServiceCode + 12, new byte[] { 21 }) }, sent);
            Assert.Empty(errors);
        }
        finally { Game03Game45Game46AndWellevelRoundsTests.Leave(); }
    }
}

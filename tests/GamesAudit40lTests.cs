using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Audit of Game12, Game64, Talvitix and Game01 as a new user plays them: the jobs found broken.
/// </summary>
public class GamesAudit40lTests
{
    /// <summary>Objects of the scene the root's arrays hold (Scene.Fill leaves given arrays as they are).</summary>
    static T[] Parts<T>(GameObject under, string name, int n) where T : Component
    {
        var parts = new T[n];
        for (int i = 0; i < n; i++)
            Scene.Fill(parts[i] = Scene.Child(under, name + i).AddComponent<T>());
        return parts;
    }

    /// <summary>
    /// Game12: a round played to the last draw from the sea bottom (the player's 49, answered by
    /// the server's 49 with the wall's last tiles and a payout of 1000): the payout goes into the
    /// money as the tiles are shown, and the round is ended to the server (12, 21).
    /// </summary>
    [Fact]
    public void Game12SeaBottomDrawPaysItsPayout()
    {
        var sent = PlayButtonTests.Enter(12, 10000L);
        Sweep6Tests.InfoBar();
        var errors = new List<string>();
        Application.logMessageReceived += (text, stack, type) =>
        {
            if (type == LogType.Exception || type == LogType.Error)
                errors.Add(text);
        };
        try
        {
            var go = new GameObject("Game12");
            go.SetActive(false);
            Scene.Counts["playerMa"] = Scene.Counts["comMa"] = 14;
            Scene.Counts["playerOceanMa"] = Scene.Counts["comOceanMa"] = 20;
            Scene.Counts["gunMa"] = 8;
            Scene.Counts["babyMa"] = 12;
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
            go.SetActive(true);
            root.setupCommunication();
            EngineHost.RunFrame();
            var seat = new byte[30];
            seat[0] = 11; seat[2] = 7; seat[11] = 0x27; seat[12] = 0x10;
            root.gameInitialData(seat);
            main.OnDownBet();
            main.OnDownStart();

            // 20: money 10000, the two hands, no bonus tiles; no tile changed.
            var deal = new List<byte> { 20, 0, 0, 0, 0x27, 0x10 };
            deal.AddRange(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 11, 12, 15, 15 });
            deal.AddRange(new byte[] { 21, 22, 23, 24, 25, 26, 27, 28, 29, 30, 30, 40, 40 });
            deal.Add(0);
            GameNetworkMgr.Current.receive(deal.ToArray());
            Assert.True(EngineHost.RunUntil(() => table.actionSate == 1, 300));
            table.OnDownOk();
            GameNetworkMgr.Current.receive(new byte[] { 22, 1, 2, 3, 4, 5, 6, 7, 8, 9, 11, 12, 15, 15 });
            EngineHost.RunFrames(200);
            // The wall ends: 49 holds 17 bytes, the ten last tiles (three of them), the payout.
            var ocean = new List<byte> { 49 };
            ocean.AddRange(new byte[17]);
            ocean.AddRange(new byte[] { 1, 2, 3, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0x03, 0xE8 });
            sent.Clear();
            GameNetworkMgr.Current.receive(ocean.ToArray());

            Assert.True(EngineHost.RunUntil(() => sent.Count > 0, 600));
            Assert.Equal(new[] { A.bh.Frame(A.aj.agb + 12, new byte[] { 21 }) }, sent);
            Assert.Equal(11000, Lobby.BasicInfo.Money);
            Assert.Equal("110", main.credit.text);
            Assert.Empty(errors);
        }
        finally { Sweep1Tests.Leave(); }
    }
}

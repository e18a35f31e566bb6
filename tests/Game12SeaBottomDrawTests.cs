using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Game12 as a new user plays it: a round to the last draw from the sea bottom.
/// </summary>
public class Game12SeaBottomDrawTests
{
    /// <summary>
    /// Game12: a round played to the last draw from the sea bottom (the player's 49, answered by
    /// the server's 49 with the wall's last tiles and a payout of 1000): the payout goes into the
    /// money as the tiles are shown, and the round is ended to the server (12, 21).
    /// </summary>
    [Fact]
    public void Game12SeaBottomDrawPaysItsPayout()
    {
        var (sent, errors) = Game12RoundsTests.Enter();
        try
        {
            var root = Game12RoundsTests.Seated(12);
            var main = root.m_game;
            var table = main.playGame;
            main.OnDownBet();
            main.OnDownStart();

            // The deal, no tile changed.
            Game12RoundsTests.Deal(table, 1, 2, 3, 4, 5, 6, 7, 8, 9, 11, 12, 15, 15);
            EngineHost.RunFrames(200);
            // The wall ends: 49 holds 17 bytes, the ten last tiles (three of them), the payout.
            var ocean = new List<byte> { 49 };
            ocean.AddRange(new byte[17]);
            ocean.AddRange(new byte[] { 1, 2, 3, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0x03, 0xE8 });
            sent.Clear();
            GameNetworkMgr.Current.receive(ocean.ToArray());

            Assert.True(EngineHost.RunUntil(() => sent.Count > 0, 600));
            Assert.Equal(new[] { A.TcpSocket.Frame(A.Link.MainServiceCode + 12, new byte[] { 21 }) }, sent);
            Assert.Equal(11000, Lobby.BasicInfo.Money);
            Assert.Equal("110", main.credit.text);
            Assert.Empty(errors);
        }
        finally { Game03Game45Game46AndWellevelRoundsTests.Leave(); }
    }
}

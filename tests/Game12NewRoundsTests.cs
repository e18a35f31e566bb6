using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Game12New as a new user plays it: a round's end hands back to the bet panel.
/// </summary>
public class Game12NewRoundsTests
{
    /// <summary>
    /// Game12New: a stake of one credit dealt, the round ends drawn; once its result has shown,
    /// the game is over (21 sent), the bet panel takes bets again and the lobby's back button
    /// lets the player leave.
    /// </summary>
    [Fact]
    public void Game12NewRoundOverHandsBackToTheBetPanel()
    {
        var sent = PlayButtonTests.Enter(12, 100000L);
        var info = RoundsTests.InfoBar();
        info.btnBack.AddComponent<BoxCollider>();
        info.PlayerLevel = info.gameObject.AddComponent<UILabel>();
        info.PlayerLevel.text = "5";
        var errors = new List<string>();
        Application.logMessageReceived += (text, stack, type) =>
        {
            if (type == LogType.Exception || type == LogType.Error)
                errors.Add(text + stack);
        };
        try
        {
            var scene = new GameObject("Game12");
            scene.SetActive(false);
            var main = Scene.Child(scene, "Game").AddComponent<Game12New.Game12Main>();
            Scene.Fill(main);
            var panel = main.m_GamePanel;
            panel.m_PrefabMJ.AddComponent<UISprite>();
            panel.m_PrefabMJ.AddComponent<Game12New.CMahjong>();
            var hand = panel.m_PlayerHand;
            for (int i = 0; i <= 13; i++)
            {
                var tile = new Game12New.CMJHandMgr.SHandMJ
                {
                    mMJ = Scene.Child(hand.gameObject, "MJ" + i).AddComponent<UISprite>().gameObject.AddComponent<Game12New.CMahjong>(),
                    mCollider = Scene.Child(hand.gameObject, "Collider" + i),
                };
                if (i < 13)
                    hand.m_HandMJs.Add(tile);
                else
                    hand.m_DrawMJ = tile;
            }
            foreach (var listen in new[] { panel.m_goListen_Player, panel.m_goListen_Com })
                if (listen.GetComponent<UISprite>() == null)
                    listen.AddComponent<UISprite>();
            foreach (var part in new Component[] { panel.m_Wall, panel.m_PlayerSea, panel.m_ComSea, panel.m_PlayerHand, panel.m_ComHand })
                if (part.GetComponent<UIWidget>() == null)
                    part.gameObject.AddComponent<UIWidget>();
            scene.SetActive(true);
            EngineHost.RunFrames(2);
            var seat = new byte[102];
            seat[0] = 11;
            seat[2] = 40;
            seat[11] = 0x86;
            seat[12] = 0xA0;        // money 100000
            main.gameInitialData(seat);
            var bet = main.m_BetPanel;
            bet.OnBtnBetClick();
            bet.OnBtnPlayClick();
            Assert.Equal(new[] { A.TcpSocket.Frame(A.Link.MainServiceCode + 12, new byte[] { 20, 1, 0 }) }, sent);
            Assert.False(Lobby.BasicInfo.BackEnabled);
            sent.Clear();

            var deal = new List<byte> { 20, 0, 0, 1, 0x84, 0x3C };     // money 99900
            deal.AddRange(new byte[] { 11, 12, 14, 15, 21, 21, 21, 25, 26, 27, 30, 30, 40 });
            deal.AddRange(new byte[] { 13, 31, 31, 32, 32, 33, 33, 34, 34, 35, 35, 36, 36 });
            deal.AddRange(new byte[] { 1, 19 });
            byte[] data = deal.ToArray();
            main.NetworkHandle(ref data);
            EngineHost.RunFrames(30);
            var drawn = new List<byte> { 60, 13 };
            drawn.AddRange(new byte[] { 13, 31, 31, 32, 32, 33, 33, 34, 34, 35, 35, 36, 36 });
            drawn.AddRange(new byte[13]);
            drawn.AddRange(new byte[] { 0, 1, 0x84, 0x3C });
            data = drawn.ToArray();
            main.NetworkHandle(ref data);
            Assert.True(EngineHost.RunUntil(() => sent.Count > 0, 200));
            Assert.Equal(A.TcpSocket.Frame(A.Link.MainServiceCode + 12, new byte[] { 21 }), sent.Peek());
            Assert.True(Lobby.BasicInfo.BackEnabled);
            Assert.True(bet.m_btnBet.isEnabled);
            Assert.True(errors.Count == 0, string.Join("\n", errors));
        }
        finally { PlayButtonTests.Leave(); }
    }
}

using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Game31 as a new user plays it: the banker's total on the deal.
/// </summary>
public class Game31BankerTotalTests
{
    /// <summary>
    /// Game31: the deal (the player's 10 and 9, the banker's 7) shows the banker's total as the
    /// 7 it is, not flashing 7 and 17 as an ace's would.
    /// </summary>
    [Fact]
    public void Game31BankersTotalFlashesOnlyForAnAce()
    {
        Queue<byte[]> sent = PlayButtonTests.Enter(31, 100000L);
        XMain.instance.lobby.basicInfo.btnBack = new GameObject("Back");
        try
        {
            var g = Game31RoundsTests.Game31Scene();
            var seated = new byte[102];
            seated[0] = 11;
            g.gameInitialData(seated);
            foreach (Component button in new[] { g.m_BetArea.transform.Find("btn1000"), g.PlayerState[0].transform.Find("PlayBg") })
                g.OnBetClick(button.gameObject);
            Component start = g.Bet.transform.Find("StartGame");
            Assert.True(EngineHost.RunUntil(() => start.GetComponent<UIButton>().isEnabled, 300));
            g.OnButtonClick(start.gameObject);
            Assert.True(EngineHost.RunUntil(() => sent.Count > 0, 300));

            byte[] deal = { 31, 37, 33, 25, 1, 0, 0, 1, 0x82, 0xB8 };
            g.NetworkHandle(ref deal);
            Assert.True(EngineHost.RunUntil(() => g.NextStepBtn.activeSelf, 600));
            var total = g.BankerState_m.GetComponent<Game31.Game31LabelShow>().CardNumTotal;
            for (int f = 0; f < 20; f++, EngineHost.RunFrame())
                Assert.Equal("7", total.text);
        }
        finally { PlayButtonTests.Leave(); }
    }
}

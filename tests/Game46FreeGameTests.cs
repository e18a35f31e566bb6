using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Game46 as a new user plays it: the free game after a shown win.
/// </summary>
public class Game46FreeGameTests
{
    /// <summary>
    /// Game46: a spin whose board pays and holds three free icons in three columns. Its win is
    /// shown in full before the free game fades in; the free spin's doubled win is shown in full
    /// before the round's whole win is paid.
    /// </summary>
    [Fact]
    public void Game46FreeGameFollowsTheShownWin()
    {
        var sent = PlayButtonTests.Enter(46, 10000L);
        try
        {
            var (go, control, main) = Game03Game45Game46AndWellevelRoundsTests.Game46Scene();
            var score = main.m_ScoreMgr;
            var free = main.m_FreeMgr;
            free.m_Clock = RoundsTests.Child<Game46.CClock>(free.gameObject, "Clock");
            free.m_Clock.m_Hand = RoundsTests.Child<Transform>(free.m_Clock.gameObject, "Hand");
            free.m_FreeNum = RoundsTests.Child<UIWidget>(free.gameObject, "Num").gameObject.AddComponent<CSpriteNumber>();
            free.m_FreeBG = RoundsTests.Child<UIWidget>(free.gameObject, "BG");
            free.m_FreeBG.gameObject.SetActive(false);      // hidden until a free game
            free.m_NormalFrame = RoundsTests.Child<UIWidget>(free.gameObject, "Normal");
            free.m_FreeFrame = RoundsTests.Child<UIWidget>(free.gameObject, "Frame");
            free.m_FreeLogo = RoundsTests.Child<UIWidget>(free.gameObject, "Logo");
            var errors = Game03Game45Game46AndWellevelRoundsTests.Seat(go, main, control, 1);
            int shown = 0;
            score.OnFinish += () => shown++;

            Game14AndGame18RoundsTests.Press(control);
            // The base board: icon 2 everywhere but the free icon (11) atop the left grid's
            // columns 0, 2 and 4; then three free spins: icon 2 everywhere, and twice a board
            // without a line.
            var spins = new List<byte> { 0x2B, 0x2B, 0x2B };
            spins.AddRange(Enumerable.Repeat((byte)0x22, 37 + 40));
            for (int i = 0; i < 80; i++)
                spins.Add((byte)(i % 5 | (i % 5 + 1) << 4));
            var check = new ByteArray(new byte[8].Concat(spins).ToArray());
            var data = new Game46.CDataMgr { m_bTestMode = true };
            data.InitGame(check, 1);
            long win = data.m_GameData.m_iWinMoney;
            var result = new List<byte> { 20, 0, 0, 0x27, 0x0F };
            result.AddRange(A.NetUtil.ToBytes(win).Skip(4));
            result.AddRange(spins);
            GameNetworkMgr.Current.receive(result.ToArray());

            Assert.True(EngineHost.RunUntil(() => free.m_FreeBG.gameObject.activeSelf, 600));
            Assert.Equal(1, shown);
            Assert.True(EngineHost.RunUntil(() => Lobby.BasicInfo.Money == 9999 + win, 600));
            Assert.Equal(2, shown);
            Assert.Empty(errors);
        }
        finally { Game03Game45Game46AndWellevelRoundsTests.Leave(); }
    }
}

using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class Game03Game18Game45Game46Game61AndWellevelTests
{
    static void Put(List<byte> p, long v, int n)
    {
        for (int i = n - 1; i >= 0; i--)
            p.Add((byte)(v >> (8 * i)));
    }

    // Two icons a byte, low nibble first.
    static void PutIcons(List<byte> p, int[] icons)
    {
        for (int i = 0; i < icons.Length; i += 2)
            p.Add((byte)(icons[i] | (icons[i + 1] << 4)));
    }

    [Fact]
    public void Game45SpinResultPaysARunOfThreeByItsMultiplierAndBet()
    {
        var p = new List<byte> { 20 };
        Put(p, 10000, 4); Put(p, 40, 4);
        // Cells 0, 1, 2 (columns 0-2) hold icon 0, every other cell icon 8; high nibble first.
        p.AddRange(new byte[] { 0x00, 0x08, 0x88, 0x88, 0x88, 0x88, 0x88, 0x88, 0x88, 0x80 });
        p.AddRange(new byte[] { 2, 1, 1, 1, 1, 1, 1, 1 });
        p.Add(255);

        var data = new Game45.GameData(p.ToArray(), 1000);

        Assert.Equal(10000, data.PlayerMoney_Server);
        var cascade = Assert.Single(data.m_NormalGameData);
        var line = Assert.Single(cascade.m_LineData);
        Assert.Equal(0, line.m_Icon);
        Assert.Equal(3, line.LineCount);
        // Base 2 for icon 0 over 3 columns, times the multiplier 2 of cell 0, in hundredths of the bet.
        Assert.Equal(40, data.TotalScore);
        Assert.True(cascade.m_IsExplode[0] && cascade.m_IsExplode[1] && cascade.m_IsExplode[2] && !cascade.m_IsExplode[3]);
        Assert.False(data.hasBonus);
    }

    [Fact]
    public void Game61SpinResultScoresEveryLineThroughTheFirstThreeCells()
    {
        var p = new List<byte>();
        Put(p, 5000, 4); Put(p, 360, 4);
        var icons = new int[60];
        for (int i = 0; i < 60; i++)
            icons[i] = 4 + (i % 20) / 4;       // each reel its own icon: no run anywhere
        icons[0] = icons[4] = icons[8] = 3;    // board 0: icon 3 on row 0 of reels 0-2
        PutIcons(p, icons);
        p.Add(0);                              // no wilds
        p.Add(0);                              // no dice
        var bt = new ByteArray(p.ToArray());

        var data = new Game61.CGameData();
        data.InitGame(bt, 1);

        // Lines 1, 25 and 28 all start with cells 0, 4, 8: 3 x 120.
        Assert.Equal(360, data.m_NormalData.IWinMoney);
        Assert.Equal(3, data.m_NormalData.GameSlotSets[0].ListLines.Count);
        Assert.Empty(data.m_NormalData.GameSlotSets[1].ListLines);
        Assert.False(data.m_bError);
        Assert.False(data.m_bReady);
    }

    /// <summary>
    /// A Game61 frame animation whose prefix the scene already holds plays when asked for that
    /// same prefix: its frame list is built on first use.
    /// </summary>
    [Fact]
    public void Game61FrameAnimationPlaysThePrefixItsSceneHolds()
    {
        var go = new GameObject();
        var sprite = go.AddComponent<UISprite>();
        sprite.atlas = new GameObject().AddComponent<UIAtlas>();
        sprite.atlas.spriteList.Add(new UISpriteData { name = "NG_SA_00" });
        sprite.atlas.spriteList.Add(new UISpriteData { name = "NG_SA_01" });
        var player = go.AddComponent<Game61.CSpPlayer>();
        player.m_sNamePrefix = "NG_SA_";

        player.Play("NG_SA_");

        Assert.Equal("NG_SA_00", sprite.spriteName);
        Assert.True(player.m_bPlay);
    }

    [Fact]
    public void Game46SpinResultOnAUniformBoardPaysEveryLineFive()
    {
        var p = new List<byte>();
        Put(p, 9000, 4); Put(p, 0, 4);
        p.AddRange(new byte[40]);              // 80 icons, all 0
        var bt = new ByteArray(p.ToArray());
        var mgr = new Game46.CDataMgr { m_bTestMode = true };

        mgr.InitGame(bt, 2);

        Assert.Equal(9000, mgr.m_GameData.m_iServerPlayerMoney);
        int lines = mgr.m_LineDataMap.Length;
        Assert.Equal(lines, mgr.GetNormalData().ListLineData.Count);
        Assert.Equal(lines * 1000L * 2, mgr.m_GameData.m_iWinMoney);
        Assert.Equal(0, mgr.GetFreeNum());
        Assert.False(mgr.IsNextGame());
    }

    [Fact]
    public void WellevelResultPaysALineMultipliedByItsLightning()
    {
        var p = new List<byte> { 20 };
        Put(p, 100, 8); Put(p, 200, 8); Put(p, 2000, 8); Put(p, 5, 2);
        // Cells 1 and 7 icon 3, cell 4 lightning x2 (7), the rest empty (14); no free games.
        p.AddRange(new byte[] { 0x3E, 0xEE, 0xE7, 0x3E, 0x0E });
        var data = new GameObject().AddComponent<Wellevel.GameData>();

        data.ReceiveAllGameData(p.ToArray(), 1000);

        Assert.Equal(1, data.GetRoundCount());
        Assert.Equal(new List<int> { 0 }, data.GetRoundWinLines(1));
        Assert.Equal(10 * 100 * 2, data.GetRoundScore(1));
        Assert.Equal(data.GetRoundScore(1), data.GetGameScore_Client());
        Assert.False(data.GetRoundHasFG(1));
    }

    [Fact]
    public void Game03ResultCodeSplitsIntoSpinsAndSkipsJackpotHeaders()
    {
        var missions = Game03.MissionObj.Parse("1341341424-6-1340-X2110-2A00000000--0");

        Assert.Equal(2, missions.Count);
        Assert.Equal(Game03.MissionObj.RUN_TYPE.COMMON, missions[0].m_RunType);
        Assert.Equal(new[] { 3, 4, 1, 3, 4, 1, 4, 2, 4 }, missions[0].m_Icons);
        Assert.Equal(new List<int> { 6 }, missions[0].m_Lines);
        Assert.Equal(1340, missions[0].m_nScore);
        Assert.Equal(Game03.MissionObj.RUN_TYPE.X_RANDOM7, missions[1].m_RunType);
        Assert.Equal(10, missions[1].m_Icons[0]);
        Assert.Empty(missions[1].m_Lines);
        Assert.Equal(0, missions[1].m_nScore);
    }

    [Fact]
    public void Game18LightsOnlyTheCardsThatShareAPoint()
    {
        var main = new GameObject().AddComponent<Game18.Game18Main>();

        // Codes 5 and 6 are both point 2; 20 and 33 stand alone; 0 is an empty slot.
        var win = main.judgeRemainCard(new List<int> { 5, 20, 6, 33, 0 });

        Assert.Equal(new List<bool> { true, false, true, false, false }, win);
    }
}

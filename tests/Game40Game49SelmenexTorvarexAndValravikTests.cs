using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class Game40Game49SelmenexTorvarexAndValravikTests
{
    static void Put(List<byte> p, long v, int n)
    {
        for (int i = n - 1; i >= 0; i--)
            p.Add((byte)(v >> (8 * i)));
    }

    [Fact]
    public void Game40SpinResultGivesIconsWildReelsLinesAndBonusRounds()
    {
        var p = new List<byte> { 21, 0x12, 0x34, 0x56, 0x78, 0x9A, 0xB0, 0x12, 0x30, 0b00101 };
        for (int icon = 0; icon < 11; icon++)
        {
            Put(p, icon == 3 ? 500 : 0, 4);
            Put(p, icon == 3 ? 0x0011 : 0, 2);
            Put(p, icon == 3 ? 0x0020 : 0, 2);
        }
        Put(p, 500, 4); Put(p, 123456789012L, 8); Put(p, 7000, 4);
        p.Add(1); p.AddRange(new byte[] { 2, 7, 12 }); Put(p, 0, 4);
        p.AddRange(new byte[] { 1, 4 }); Put(p, 800, 4); p.Add(2); p.Add(2); Put(p, 100, 4); Put(p, 200, 4);

        var data = new Game40.GameData();
        data.RecvGameData(p.ToArray(), 1000);

        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 0, 1, 2, 3 }, data.m_Icons);
        Assert.Equal(new[] { true, false, true, false, false }, data.isChangeAllWild);
        Assert.Equal(500, data.lineScore[3]);
        Assert.True(data.winLine[3][0] && data.winLine[3][4] && !data.winLine[3][1]);
        Assert.True(data.hasWild[3] && data.wildMark[3][5]);
        Assert.False(data.hasWild[2]);
        Assert.Equal(123456789012L, data.PlayerMoney);
        Assert.True(data.hasBonus);
        Assert.Equal(new[] { 2, 7, 12 }, data.bonusTri);
        var round = Assert.Single(data.m_BonusDataList);
        Assert.True(round.hasGameOver && !round.hasLevelUp && !round.hasJP);
        Assert.Equal(new long[] { 100, 200 }, round.LevelNum);
    }

    [Fact]
    public void Game49SpinWithThreeBonusIconsPaysItsRowAndReadsTheStoneRows()
    {
        var p = new List<byte> { 20 };
        Put(p, 5000, 4); Put(p, 150, 4);
        var grid = new byte[28];
        // board row 0: 4,4,4,1 pays 1000 * 5 * 1 / 10; three bonus icons in row 3.
        byte[] board = { 4, 4, 4, 1, 0, 1, 2, 3, 3, 2, 1, 0, 9, 9, 9, 0 };
        System.Array.Copy(board, 0, grid, 6, 16);
        p.AddRange(grid);
        p.AddRange(new byte[] { 10, 22, 31, 50 });
        p.AddRange(new byte[] { 20, 21, 22, 23, 40 });

        var go = new GameObject();
        go.SetActive(false);
        var root = go.AddComponent<Game49.GameRoot>();
        root.RecvGameData(p.ToArray(), 1000);

        Assert.Equal(500, root.m_MissionList.m_NormalWinMoney);
        Assert.True(root.m_MissionList.m_bBonus);
        Assert.False(root.m_MissionList.m_bFree);
        Assert.Equal(2, root.m_BonusData.Count);
        Assert.Equal(new[] { 10, 22, 31, 50 }, root.m_BonusData[0]);
        Assert.Equal(new[] { 20, 21, 22, 23, 40 }, root.m_BonusData[1]);
    }

    [Fact]
    public void TorvarexGridPaysItsWildLineAndExpectsTheBonusAfterTheSecondChest()
    {
        var grid = new List<int> { 3, 9, 0, 4, 3, 9, 1, 5, 8, 2, 2, 6, 3, 9, 4, 7, 5 };
        var mission = new Torvarex.CMissionList();
        mission.setGridIndex(grid, 1000);

        Assert.Equal(750, mission.m_NormalWinMoney);
        Assert.Equal(new[] { 0, 4, 8, 12 }, Enumerable.Range(0, 17).Where(i => mission.getGridAni()[i]));
        Assert.True(mission.m_bBonus);
        Assert.Equal(1, mission.m_iExpectIndex);
        Assert.Equal(-1, mission.m_iSpecialMode);
    }

    [Fact]
    public void SelmenexSpinPaysEveryLineOfItsRunAndRefillsTheClearedCells()
    {
        var p = new List<byte> { 20 };
        Put(p, 100000, 8); Put(p, 0, 8); Put(p, 5000, 4);
        p.AddRange(new byte[] { 3, 3, 3, 5, 6, 0, 1, 2, 4, 5, 1, 2, 0, 5, 4, 2, 0, 1, 6, 5 });
        Put(p, 3, 2); p.AddRange(new byte[] { 6, 5, 4 });
        p.Add(0); p.Add(0);

        var mission = new Selmenex.CMissionList();
        mission.setGameData(p.ToArray(), 4000);
        mission.setGrid(mission.norDate, mission.boomDate, 4000, true);

        Assert.Equal(100000, mission.m_lPlayerGold);
        // five of the 40 lines start with the three 3s of row 0: 1000 each at a bet of 4000
        Assert.Equal(5000, mission.m_iTotalGetScore);
        Assert.Equal(5, mission.getLinePlay().Count(b => b));
        Assert.Equal(new[] { 0, 1, 2 }, Enumerable.Range(0, 20).Where(i => mission.getbAryAni()[0][i]));
        mission.RemoveGrid();
        Assert.Equal(new[] { 6, 5, 4, 5, 6 }, mission.getAryGrid().Take(5));
        Assert.False(mission.getIsLuckyWheel());
    }

    [Fact]
    public void ValravikGroupOfFourPaysThenFallsAndTakesTheRefills()
    {
        var p = new List<byte> { 20 };
        Put(p, 50000, 8); Put(p, 240, 8);
        for (int c = 0; c < 5; c++)
            for (int r = 0; r < 5; r++)
                p.Add((byte)(c == 0 && r < 4 ? 0 : (c + 2 * r) % 6));
        Put(p, 4, 2); p.AddRange(new byte[] { 5, 4, 3, 1 });
        p.Add(0);

        var data = new GameObject().AddComponent<Valravik.GameData>();
        data.produceGameData(p.ToArray(), 1000);

        var line = Assert.Single(data.PayLineList());
        Assert.Equal(4, line.TotalNumber);
        Assert.Equal(240, data.getCurrentPaylineScore());
        Assert.Equal(new[] { 0, 1, 2, 3 }, data.allPayLine[0]);
        data.setNextPayline();
        Assert.False(data.HasMorePayline());
        data.produceNewSlotPanel(1000);
        Assert.Equal(new[] { 5, 4, 3, 1, 2 }, data.SlotPanelResult()[0]);
        Assert.Empty(data.PayLineList());
        Assert.Equal(50000, data.m_iFinalScore);
    }

    /// <summary>
    /// The Game49Base reels: a manager's spin that names no targets, before any were given, lands
    /// its reels and reports them stopped.
    /// </summary>
    [Fact]
    public void Game49BaseSpinWithoutTargetsStopsAndReportsTheReels()
    {
        var go = new GameObject("Bars");
        go.SetActive(false);
        var bars = go.AddComponent<Game49Base.CBarManager>();
        bars.m_arySName = new[] { "a", "b", "c", "d" };
        var unit = new GameObject("Unit");
        unit.AddComponent<UISprite>();
        unit.AddComponent<Game49Base.CSlotUnit>();
        for (int b = 0; b < 2; b++)
        {
            var bar = new GameObject("Bar" + b).AddComponent<Game49Base.CBarUnit>();
            bar.transform.parent = go.transform;
            bar.m_prefabsSlotUnit = unit;
            bar.m_iUnitConut = 3; bar.m_iWidth = 100; bar.m_iHeight = 100; bar.m_iAutoStopTick = 10;
            bar.m_fRunSpeed = 30f; bar.m_fSpeedUp = 1.5f; bar.m_fSlowDown = 0.5f; bar.m_fPowerDown = 0.5f;
            bars.m_listBarUnit.Add(bar);
        }
        go.SetActive(true);
        bool stopped = false;
        bars.m_funFinish += () => stopped = true;
        bars.play(1, null);
        for (int i = 0; i < 300 && !stopped; i++)
            bars.tick();
        Assert.True(stopped);
    }
}

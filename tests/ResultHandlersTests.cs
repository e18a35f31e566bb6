using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ResultHandlersTests
{
    // Command 20, then the 8-byte balance and the 8-byte win, big-endian.
    static List<byte> Head(long money, long win)
    {
        var p = new List<byte> { 20 };
        for (int i = 7; i >= 0; i--) p.Add((byte)(money >> (8 * i)));
        for (int i = 7; i >= 0; i--) p.Add((byte)(win >> (8 * i)));
        return p;
    }

    static T Root<T>() where T : Component
    {
        EngineHost.Reset();
        return new GameObject().AddComponent<T>();
    }

    [Fact]
    public void Game18ResultGivesTheFiveCardsAndWinKind()
    {
        var root = Root<Game18.Game18Main>();
        var p = Head(5000, 300);
        p.AddRange(new byte[] { 1, 2, 9, 10, 52, 3 });
        root.RecvResult(p.ToArray());

        Assert.Equal(5000, root.m_lServerMoney);
        Assert.Equal(300, root.m_lWinMoney);
        Assert.Equal(new[] { 1, 2, 9, 10, 52 }, root.m_aryResultCards);
        Assert.Equal(3, root.m_iWinKind);
        // Kind 3 lights the pair: codes 1 and 2 share a point, 9 and 10 share another.
        Assert.Equal(new[] { true, true, true, true, false }, root.judgeRemainCard(root.m_aryResultCards));
    }

    [Fact]
    public void Game03ResultCodeBecomesItsMissions()
    {
        var root = Root<Game03.Game03Center>();
        var p = Head(1000, 40);
        p.AddRange(System.Text.Encoding.ASCII.GetBytes("112345678A-13-40"));
        root.RecvResult(p.ToArray());

        Assert.Equal(40, root.m_lWinMoney);
        Assert.Equal("112345678A-13-40", root.m_sResultCode);
        var mission = Game03.MissionObj.Parse(root.m_sResultCode).Single();
        Assert.Equal(10, mission.m_Icons[8]);
        Assert.Equal(new[] { 1, 3 }, mission.m_Lines);
    }

    [Fact]
    public void Game28ResultGivesLampsAndLines()
    {
        var root = Root<Game28.Game28Main>();
        var p = Head(800, 60);
        p.AddRange(Enumerable.Range(0, 16).Select(i => (byte)(i % 5)));
        p.AddRange(new byte[] { 4, 3, 2, 1 });
        p.AddRange(new byte[] { 2, 0, 9, 3, 4 });
        root.RecvResult(p.ToArray());

        Assert.Equal(800, root.m_lServerMoney);
        Assert.Equal(1, root.m_aryStripColor[6]);
        Assert.Equal(new[] { 4, 3, 2, 1 }, root.m_aryArcColor);
        Assert.Equal(new[] { new[] { 0, 9 }, new[] { 3, 4 } }, root.m_aryLines);
    }

    [Fact]
    public void Game22ResultGivesTheCubeTargetsAndWonLines()
    {
        var root = Root<Game22.Game22Center>();
        var p = Head(700, 90);
        p.AddRange(Enumerable.Range(1, 25).Select(i => (byte)i));
        p.AddRange(new byte[] { 2, 4, 7 });
        root.RecvResult(p.ToArray());

        Assert.Equal(90, root.m_lWinMoney);
        Assert.Equal(25, root.m_aryGrid[24]);
        Assert.Equal(new[] { 4, 7 }, root.m_listBoomLine);
    }

    [Fact]
    public void Game14ResultMarksEveryLineCellOnce()
    {
        var root = Root<Game14.Game14Main>();
        var p = Head(900, 120);
        p.AddRange(Enumerable.Repeat((byte)3, 48));
        p.Add(11);
        p.Add(0);
        p.Add(2);
        p.AddRange(new byte[] { 3, 0, 0, 0, 50, 3, 0, 1, 2 });
        p.AddRange(new byte[] { 3, 0, 0, 0, 70, 3, 2, 9, 16 });
        root.RecvResult(p.ToArray());

        var round = root._CurrentData;
        Assert.Equal(49, round.m_listPoint.Count);
        Assert.Equal(1, round.m_listPoint[48].m_iBonusType);
        Assert.Equal(70, round.m_listLineData[1].iScore);
        Assert.Equal(new[] { 0, 1, 2, 9, 16 }, round.m_listAllLineIndex);
    }

    [Fact]
    public void DralanoAttackResultEndsTheFightAtZeroHp()
    {
        var root = Root<Dralano.Game52Root>();
        var name = System.Text.Encoding.Unicode.GetBytes("Ann");
        var p = new List<byte> { 20, 0, (byte)name.Length };
        p.AddRange(name);
        p.AddRange(new byte[] { 0, 0, 0x30, 0x39, 0, 0, 0, 0 });
        root.RecvAttack(p.ToArray());

        Assert.Equal("Ann", root.m_sAttackPlayer);
        Assert.Equal(12345, root.m_nAttack);
        Assert.Equal(Dralano.Game52Root.enumGAMESTATE.BOSS_DEAD, root.m_GameState);
    }

    [Fact]
    public void Game53ResultQueuesTheCardsInOrder()
    {
        var root = Root<Game53.Game53Main>();
        var p = Head(600, 0);
        p.AddRange(new byte[] { 2, 5, 1, 3, 1, 0, 7, 2, 1, 4, 1 });
        root.RecvResult(p.ToArray());

        Assert.Equal(new[] { 5, 1, 3, 1, 0 }, root.m_Cards.Dequeue());
        var last = root.m_Cards.Dequeue();
        Assert.Equal(Game53.enuCardState.GetBonus, (Game53.enuCardState)last[3]);
    }
}

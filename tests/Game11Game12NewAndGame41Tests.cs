using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class Game11Game12NewAndGame41Tests
{
    static void Put(List<byte> p, long v, int n)
    {
        for (int i = n - 1; i >= 0; i--)
            p.Add((byte)(v >> (8 * i)));
    }

    [Fact]
    public void Game41BetAnswerFindsTheFourTileGroupPaysItAndRefillsTheBoard()
    {
        // cells 0-3 (top tile and row 1) are colour 0, the rest bonus tiles; refills 1,2,3,4,5.
        var cells = new List<byte> { 0, 0, 0, 0 };
        cells.AddRange(Enumerable.Repeat((byte)7, 21));
        cells.AddRange(new byte[] { 1, 2, 3, 4, 5 });
        var p = new List<byte> { 20 };
        Put(p, 9000, 4); Put(p, 260, 4); p.Add((byte)cells.Count);
        for (int i = 0; i < cells.Count; i += 2)
            p.Add((byte)(cells[i] << 4 | cells[i + 1]));

        var game = new Game41.MainGameData(p.ToArray(), 100);

        var rounds = game._RoundDataList;
        Assert.Equal(2, rounds.Count);
        var group = Assert.Single(rounds[0]._GroupDataList);
        Assert.Equal(new[] { 0, 1, 2, 3 }, group._DataList.OrderBy(x => x));
        Assert.Equal(65 * 4, group._Money);
        Assert.Empty(rounds[1]._GroupDataList);
        Assert.Equal(new byte[] { 1, 2, 3, 4 }, rounds[1]._TriangleData.Take(4));
        Assert.Equal(9000, game.FinalPlayerMoney_Server);
        Assert.Equal(260, game.TotalGameMoney);
    }

    [Fact]
    public void Game11BallLaunchedFromItsPathRollsUnderTheCentrePullAndLandsInItsHole()
    {
        var cm = new Game11.CCollisionManager();
        int launched = -1, ball = -1, hole = -1;
        cm.notify開球 = i => launched = i;
        cm.notify入洞 = (i, n) => { ball = i; hole = n; };
        cm.球[0].路線col.Add(new Game11.CBallPacket { 第幾球 = 0, 影格 = 1, x = 0, y = -100, 徑度 = 0, 衝力 = 2 });
        cm.球[0].路線col.Add(new Game11.CBallPacket { 第幾球 = 0, 進洞號碼 = 7, 影格 = 4, x = 10, y = 20, 徑度 = 1 });

        cm.觸發(0);
        Assert.Equal(0, launched);
        Assert.Equal(new Vector2(0, -100), cm.球[0].Pos);
        cm.觸發(0);
        // drive 2 less friction 0.00005, plus 0.022 of pull toward the centre
        Assert.Equal(-97.978f, cm.球[0].Y, 3);
        Assert.Equal(1, cm.球[0].m狀態);
        cm.觸發(0);
        cm.觸發(0);
        Assert.Equal((0, 7), (ball, hole));
        Assert.Equal(2, cm.球[0].m狀態);
        Assert.Equal(new Vector2(10, 20), cm.球[0].Pos);
    }

    /// <summary>Game12New's deal: 50000 in money, the player's 13 tiles, the computer's 13 and one baby tile, 19.</summary>
    static byte[] Deal()
    {
        var p = new List<byte> { 20, 0 };
        Put(p, 50000, 4);
        p.AddRange(new byte[] { 11, 12, 14, 15, 21, 21, 21, 25, 26, 27, 30, 30, 40 });
        p.AddRange(new byte[] { 13, 31, 31, 32, 32, 33, 33, 34, 34, 35, 35, 36, 36 });
        p.AddRange(new byte[] { 1, 19 });
        return p.ToArray();
    }

    [Fact]
    public void Game12NewDealAndComputerDiscardGiveThePlayerItsChowChoices()
    {
        var main = new GameObject().AddComponent<Game12New.Game12Main>();
        var deal = new ByteArray(Deal()) { position = 1 };
        var discard = new ByteArray(new byte[] { 33, 13 }) { position = 1 };

        Assert.Equal(Game12New.CGamePanel.enuStep.Deal, main.Receive(20, deal));
        Assert.Equal(Game12New.CGamePanel.enuStep.Com_Discard, main.Receive(33, discard));

        Assert.Equal(50000, main.m_iPlayerMoney);
        Assert.Equal(new[] { 19 }, main.m_DataMgr.m_listBaby);
        Assert.Equal(13, main.m_DataMgr.m_ComData.GetLastSea());
        Assert.Equal(12, main.m_DataMgr.m_ComData.m_listHand.Count);
        var eat = new Game12New.Judger().GetEat(main.m_DataMgr.m_PlayerData.m_listHand, 13);
        Assert.Equal(new[] { (11, 12), (12, 14), (14, 15) }, eat.Select(e => (e.iEatA, e.iEatB)).OrderBy(e => e));
    }

    [Fact]
    public void Game12NewSwitchWithoutListenHidesTheComputersTilesButKeepsThePlayersHand()
    {
        var main = new GameObject().AddComponent<Game12New.Game12Main>();
        main.Receive(20, new ByteArray(Deal()) { position = 1 });

        main.m_DataMgr.SwitchCard(false);

        Assert.Equal(new[] { 11, 12, 14, 15, 21, 21, 21, 25, 26, 27, 30, 30, 40 }, main.m_DataMgr.m_PlayerData.m_listHand.Select(t => t.編號));
        Assert.All(main.m_DataMgr.m_ComData.m_listHand, t => Assert.Equal(0, t.編號));
    }
}

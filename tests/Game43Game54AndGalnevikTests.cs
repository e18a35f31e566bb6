using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class Game43Game54AndGalnevikTests
{
    static void Put(List<byte> p, long v, int n)
    {
        for (int i = n - 1; i >= 0; i--)
            p.Add((byte)(v >> (8 * i)));
    }

    [Fact]
    public void Game43DealtHandSettlesOwnBetsByBaccaratPayouts()
    {
        // step 150/4 carries banker 3,3,- and player K,5,10: banker 6 beats player 5 and holds a pair
        byte[] packet = { 150, 4, 9, 11, 0, 49, 17, 37 };
        int[] records = packet.Skip(2).Take(6).Select(b => (int)b).ToArray();
        int[] bets = { 2, 0, 1, 1, 1 };

        int[] noCommission = Game43.GamePanel.calcNetWin(records, bets, 0, new[] { 0, 1, 0 });
        int[] commission = Game43.GamePanel.calcNetWin(records, bets, 1, new[] { 0, 1, 0 });

        Assert.Equal(new[] { 500, 0, -500, 6000, -500 }, noCommission);  // a banker 6 pays half
        Assert.Equal(950, commission[0]);                                // else 0.95
    }

    [Fact]
    public void Game43ThirdCardRuleFollowsBankerTotalAndPlayersThirdCard()
    {
        Assert.True(Game43.AddCardInfo.PlayerDraws(5, 6));
        Assert.False(Game43.AddCardInfo.PlayerDraws(3, 8));
        Assert.True(Game43.AddCardInfo.BankerDraws(5, -1));
        Assert.False(Game43.AddCardInfo.BankerDraws(6, 0));
        Assert.True(Game43.AddCardInfo.BankerDraws(6, 7));
        Assert.False(Game43.AddCardInfo.BankerDraws(3, 8));
        Assert.False(Game43.AddCardInfo.BankerDraws(4, 1));
        Assert.True(Game43.AddCardInfo.BankerDraws(4, 2));
    }

    [Fact]
    public void Game54ResultPacketGivesBoardsWaysWinAndFreeGames()
    {
        var data = new GameObject().AddComponent<Game54.GameData>();
        var p = new List<byte> { 20 };
        Put(p, 777000, 4); Put(p, 10650, 4);
        // base reels [3:0,0,5] [wild x2] [2:0,11] [2:4,11] [wild x0] [3:11,6,7], nibble-packed
        p.AddRange(new byte[] { 0x30, 0x05, 0x12, 0x20, 0xB2, 0x4B, 0x10, 0x3B, 0x67 });
        // one free board: three reels of seven 1s, three of seven 2s
        p.Add(255);
        p.AddRange(Enumerable.Repeat((byte)0x11, 10)); p.Add(0x12); p.AddRange(Enumerable.Repeat((byte)0x22, 10));
        data.ReceiveAllGameData(p.ToArray(), 1000);

        Assert.Equal(777000, data.GetPlayerMoney_Server());
        Assert.Equal(2, data.GetSlotGameRound());
        Assert.Equal(new List<int> { 1, 10, 2 }, data.GetSlotGameData(1)[1]);
        // symbol 0 on 3 reels: 2 x (wild 2 + 1) x 1 ways, 6 a bet unit of 10
        Assert.Equal(new List<int> { 0, 3, 360, 6, 3, 2, 1, 2, 1, 1, 1, 2, 1, 1 }, Assert.Single(data.GetSlotWinData(1)));
        Assert.Equal(new List<int> { 3, 2, 2, 1, 2, 3, 1, 3, 5, 0 }, data.GetSlotFreeIconData(1));
        Assert.Equal(343 * 3 * 10, Assert.Single(data.GetSlotWinData(2))[2]);
        Assert.Equal(0, data.GetSlotFreeIconDataCount(2));
    }

    [Fact]
    public void Game54BonusStreamFollowsCrystalBallSwordAndClusterAsCreateDataWritesIt()
    {
        var data = new GameObject().AddComponent<Game54.GameData>();
        var p = new List<byte> { 20 };
        Put(p, 5000, 4); Put(p, 280, 4);
        p.AddRange(new byte[] { 0x21, 0x32, 0x13, 0x21, 0x32, 0x13, 0x21, 0x32, 0x13 });
        p.Add(254);
        // cat board: four crystal balls on bar 0, no cluster; skill 0; the crystal ball picks the mouse
        p.AddRange(new byte[] { 1, 5, 5, 5, 5, 0, 1, 2, 3, 2, 3, 0, 1, 1, 0, 3, 2, 3, 2, 0, 1, 2, 3, 0, 1, 0, 0 });
        // mouse board: one sword, no cluster; skill 0; back to the cat board, crystal balls refilled 0,0,0,2
        p.AddRange(new byte[] { 5, 0, 1, 2, 3, 0, 1, 2, 1, 2, 3, 3, 0, 1, 0, 1, 2, 3, 0, 1, 2, 3, 0, 1, 0, 0, 0, 2 });
        // three 0s burst; one skill attack on bar 0 row 5; cat state and the four cleared cells refilled
        p.AddRange(new byte[] { 1, 5, 1, 3, 2, 1, 0 });
        data.ReceiveAllGameData(p.ToArray(), 100);

        Assert.Equal(4, data.GetBonusRound_Count());
        Assert.Equal(new List<int> { 0, -1, -1, -1, -1, 1 }, data.GetBonusGameData_Grid(1)[2]);
        Assert.Equal(1, data.GetBonusGameData_CrystalBallNum(0));
        Assert.Equal(new List<int> { 4, 0, 1, 2, 3 }, data.GetBonusGameData_CrystalBall(0));
        Assert.Equal(0, data.GetBonusGameData_ChangeState(0));
        Assert.Equal(2, data.GetBonusGameData_SwordMouseNum(0));
        Assert.Equal(new List<int> { 1, 0 }, data.GetBonusGameData_SwordMouse(0));
        Assert.True(data.GetBonusGameData_isBoom(2, true));
        Assert.Equal(new List<int> { 3, 3, 3, 3, 0, 0 }, data.GetBonusGameData_BoomMap(2)[0]);
        Assert.Equal(new List<int> { 0, 0, 0, 2, 0, 1 }, data.GetBonusGameData_Grid(3)[0]);
        Assert.Equal(new List<int> { 1, 1, 1, 0, 0, 0 }, data.GetBonusGameData_BoomMap(3)[0]);
        Assert.Equal(3 * 80 + 40, data.GetBonusGameData_WinScore(3));
        Assert.Equal(new[] { 0, 10 }, new[] { data.GetBonusGameData_MagicValue(0), data.GetBonusGameData_MagicValue(1) });
        Assert.Equal(new List<int> { 3, 1, 1, 5 }, data.GetBonusGameData_SkillAttack(0));
        Assert.Equal(new List<int> { 3, 2, 1, 2, 0, 0 }, data.GetBonusGameData_Grid(4)[0]);
    }

    [Fact]
    public void GalnevikBetResultSplitsRoundsAndMergedPrizeIconsGetOneBigFrame()
    {
        var p = new List<byte> { 20, 0 };
        Put(p, 123456, 8); Put(p, 300, 8);
        p.Add(2);
        p.Add(0); Put(p, 300, 4);
        p.AddRange(new byte[] { 3, 3, 3, 5, 6, 3, 3, 1, 2, 4, 7, 1, 2, 4, 5, 1, 2, 4, 5, 6 });
        p.AddRange(new byte[] { 1, 3, 3, 0, 1, 2 });
        p.Add(1); Put(p, 0, 4);
        p.AddRange(new byte[] { 8, 1, 2, 4, 8, 1, 2, 4, 5, 6, 7, 1, 2, 8, 5, 1, 2, 4, 5, 6 });
        p.Add(0);
        var data = new Galnevik.GameData(p.ToArray(), 1000);

        Assert.Equal(123456, data.m_nServerMoney);
        Assert.True(data.m_hasBonus);
        Assert.Equal(300, data.m_nTotalGameMoney);
        Assert.Equal(3, data.m_RoundDataList[1].getFreeGameIconCount());
        var normal = data.m_RoundDataList[0];

        int[][] merged = new Galnevik.MergeMegaIconMgr().changeIcons(normal.getTargets(), false);
        int[] screen = Enumerable.Range(0, 20).Select(i => merged[i % 5][i / 5]).ToArray();
        Assert.Equal(3 * 30 + 1, screen[0]);      // top-left cell of a 2x2 block of type 3
        Assert.Equal(3 * 30, screen[2]);          // the third 3 stays single

        var prize = new Galnevik.PrizeEffectData();
        prize.setData(screen, normal.getTargets(), normal.getShowPrizeEffectPos());
        Assert.Equal(new List<int> { 2 }, prize.getListFrameEffect1x1());
        var big = Assert.Single(prize.getListFrameEffectBig());
        Assert.Equal((0, 0, Galnevik.GameData.IconSize.e2x2), (big.PosX, big.PosY, big.IconSize));
    }
}

using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class Game12Tests
{
    static Game12.PlayGame Table(out Game12.AllMaAction all)
    {
        EngineHost.Reset();
        var go = new GameObject();
        var table = go.AddComponent<Game12.PlayGame>();
        for (int i = 0; i < 14; i++)
            table.comMa.Add(new GameObject().AddComponent<Game12.Mahjong>());
        all = go.AddComponent<Game12.AllMaAction>();
        all.initAllMaAction(go);
        return table;
    }

    [Fact]
    public void DrawnGameHandFromPacketWaitsOnBothEndsOfItsRun()
    {
        var table = Table(out var all);
        // Message 61's 13 tiles: runs 11-13 and 21-23, a triplet of honour 30, pair 05, open 07 08.
        all.SetEndComInf(new ByteArray(new byte[] { 11, 12, 13, 21, 22, 23, 30, 30, 30, 5, 5, 7, 8 }));

        Assert.Equal("0609", table.analyze.IsListen(table.comMa, 13, false));
        Assert.Equal("99", table.comMa[13].mahjongState.GetName());
        Assert.False(table.analyze.IsGoal(table.comMa));
        table.comMa[13].mahjongState.SetNumnum(9);
        Assert.True(table.analyze.IsGoal(table.comMa));
    }

    [Fact]
    public void ClaimsOnADiscardUseLooseTilesOnlyAndAPongTakesItsFourthTile()
    {
        var table = Table(out var all);
        // (tile, state) pairs: a pong of 14 (state 2), then loose 14, 12, 13, 15, 30, 30, 40 ...
        var info = new List<byte> { 14, 2, 14, 2, 14, 2, 14, 0, 12, 0, 13, 0, 15, 0, 30, 0, 30, 0, 40, 0, 50, 0, 60, 0, 70, 0 };
        all.SetComInf(new ByteArray(info.ToArray()));
        var discard = new GameObject().AddComponent<Game12.Mahjong>();

        discard.mahjongState.SetNumnum(14);
        // 13-15 around it, then 12-13 under it (the pong's 14s are not loose).
        var eat = table.analyze.IsEat(table.comMa, discard);
        Assert.Equal(new[] { 13, 15, 12, 13 }, eat.ConvertAll(m => m.mahjongState.GetNumnum()));
        Assert.Empty(table.analyze.IsBump(table.comMa, discard));

        discard.mahjongState.SetNumnum(30);
        Assert.Empty(table.analyze.IsEat(table.comMa, discard));
        Assert.Equal(2, table.analyze.IsBump(table.comMa, discard).Count);
        Assert.Empty(table.analyze.IsGun(table.comMa, discard));

        var kong = table.analyze.IsGunMyself(table.comMa);
        Assert.Equal(4, kong.Count);
        Assert.Equal(0, kong[0].mahjongState.GetState());
        Assert.Equal(14, kong[0].mahjongState.GetNumnum());
    }
}

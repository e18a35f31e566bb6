using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class Game34Tests
{
    static readonly int[] Column = { 0, 2, 5, 9, 14, 20, 27 };

    // One 14-byte round block: cell codes (icon + 1) as nibbles, high first, the 27th in the last byte.
    static byte[] Block(int[] icons)
    {
        var b = new byte[14];
        for (int i = 0; i < 13; i++)
            b[i] = (byte)(((icons[2 * i] + 1) << 4) | (icons[2 * i + 1] + 1));
        b[13] = (byte)(icons[26] + 1);
        return b;
    }

    [Fact]
    public void Game34SpinBlocksGiveWildLinesHorseJackpotAndBonusRounds()
    {
        EngineHost.Reset();
        var mgr = new GameObject().AddComponent<Game34.CLineManager>();
        // The pyramid's links: cell j of a column touches cells j and j + 1 of the next one.
        for (int c = 0; c < 6; c++)
            for (int j = 0; j < c + 2; j++)
            {
                var node = new GameObject().AddComponent<Game34.CLineNode>();
                node.m_listSufNode = c == 5 ? new List<int>() : new List<int> { Column[c + 1] + j, Column[c + 1] + j + 1 };
                node.m_listPreNode = new List<int>();
                for (int k = j - 1; k <= j; k++)
                    if (c > 0 && k >= 0 && k <= c) node.m_listPreNode.Add(Column[c - 1] + k);
                mgr.m_listNodes.Add(node);
            }
        mgr.m_aryLineOdds = new int[11 * 6];
        mgr.m_aryLineOdds[3 * 6 + 2] = 5;  // three of icon 3
        mgr.m_aryHorseOdds = new int[] { 0, 2 };

        var base0 = new int[27];
        var bonus = new int[27];
        for (int i = 0; i < 27; i++)
            base0[i] = bonus[i] = 1 + System.Array.FindLastIndex(Column, s => s <= i) % 2;
        base0[0] = base0[2] = base0[5] = 3;          // 0 -> 2 -> 5 ...
        base0[6] = 0;                                // ... and 0 -> 2 -> wild 6
        base0[26] = 9;                               // a sky horse
        base0[8] = base0[12] = 10;                   // bonus icons
        var packet = new List<byte>(Block(base0));
        packet.AddRange(Block(bonus));

        var data = new Game34.CGameData(new ByteArray(packet.ToArray()), 50, 4, 3);

        Game34.GameData now = data.GetNowGameData();
        Assert.False(now.bBonus);
        Assert.Equal(new[] { 0, 2, 5 }, now.listLineData[0].listSlotLoc);
        Assert.Equal(new[] { 0, 2, 6 }, now.listLineData[1].listSlotLoc);
        Assert.All(now.listLineData, l => Assert.Equal(250, l.iScore));
        Assert.Equal(2, now.listJPLineData.Count);
        Assert.True(now.bSkyHorse);
        Assert.Equal(100, now.iHorseScore);
        Assert.Equal(new[] { 8, 12 }, now.listBonusLineData[0].listSlotLoc);

        Assert.True(data.IsNextGame());
        Assert.Equal(1, data.GetGameIndex());
        Assert.True(data.GetNowGameData().bBonus);
        Assert.Empty(data.GetNowGameData().listLineData);
        Assert.False(data.IsNextGame());
    }
}

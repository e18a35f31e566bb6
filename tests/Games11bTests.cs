using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class Games11bTests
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
}

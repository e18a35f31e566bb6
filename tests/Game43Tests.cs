using UnityEngine;
using Xunit;

/// <summary>
/// Game43's roads (the baccarat table's result history) at its table, entered through its own
/// service against the server stand-in: a shuffle starts a new shoe, which clears the history,
/// the counts and the next-hand predictions (RoadPanel.resetAllRoadData); the big road of the
/// new shoe turns a streak right where the cell below is taken (RoadRecord.add).
/// </summary>
public class Game43Tests
{
    [Fact]
    public void ShuffleClearsTheRoadsAndTheirPredictions()
    {
        RoundsTests.LoggedIn(() =>
        {
            Game43.GameCenter g = SeatEntryTests.Own<Game43.GameCenter>(43, r =>
            {
                SeatEntryTests.Game43Parts(r);
                // Each road's cell prefab carries its cell script.
                Game43.RoadPanel roads = r.gamePanel.roadPanel;
                Scene.Prefab<Game43.BeadRoadUnit>(roads.m_uiBeadRoad, "m_BeadRoadUnitPrefeb");
                Scene.Prefab<Game43.BigRoadUnit>(roads.m_uiBigRoad, "m_BigRoadUnitPrefeb");
                Scene.Prefab<Game43.BigEyeRoadUnit>(roads.m_uiBigEyeRoad, "m_BigEyeRoadUnitPrefeb");
                Scene.Prefab<Game43.SmallRoadUnit>(roads.m_uiSmallRoad, "m_SmallRoadUnitPrefeb");
                Scene.Prefab<Game43.CockroachRoadUnit>(roads.m_uiCockroachRoad, "m_CockroachRoadUnitPrefeb");
            }, r => r.tablePanel.onSelectTable(2), r => r.gamePanel.gameObject.activeSelf);
            Game43.RoadPanel panel = g.gamePanel.roadPanel;
            EngineHost.RunFrame();

            // The shoe so far: banker 6, player 6, banker 8, banker 9, a tie on 7; the roads ask
            // what a banker or a player win would mark next.
            g.service.receive(new byte[] { 160, 6, 106, 8, 9, 207 });
            Assert.Equal("3", panel.m_txtCounts[0].text);
            Assert.Equal("s3", panel.m_sprAskRoads[0].spriteName);

            // The shuffle: the counts and the predictions of the old shoe go.
            g.service.receive(new byte[] { 150, 8 });
            Assert.Equal("0", panel.m_txtCounts[0].text);
            Assert.All(panel.m_sprAskRoads, ask => Assert.Equal("", ask.spriteName));

            // A new shoe: banker 10, player 8, banker 7, player 5, banker 3, player 2 in a row.
            // Each streak turns right above the one before; the last player streak starts on
            // top of column 5, whose second row holds the banker tail, so it turns right.
            var shoe = new System.Collections.Generic.List<byte> { 160 };
            int[] streaks = { 10, 8, 7, 5, 3, 2 };
            for (int s = 0; s < streaks.Length; s++)
                for (int n = 0; n < streaks[s]; n++)
                    shoe.Add((byte)(s % 2 == 0 ? 5 : 105));
            g.service.receive(shoe.ToArray());
            Game43.BigRoadUnit[] cells = panel.m_uiBigRoad.m_BigRoadUnits;     // column * 6 + row
            Assert.Equal("r1", cells[5 * 6 + 1].sprResult.spriteName);
            Assert.Equal("r2", cells[5 * 6 + 0].sprResult.spriteName);
            Assert.Equal("r2", cells[6 * 6 + 0].sprResult.spriteName);
            Assert.False(RoundsTests.ServerSaid("GET ErrorReport"));
        });
    }
}

using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Game45 as a new user plays it: the bonus plate.
/// </summary>
public class Game45BonusPlateTests
{
    /// <summary>
    /// Game45: a spin whose three scatters (icon 7 in columns 1-3) trigger the bonus plate; the
    /// plate slides in, its pins turn on screen for the one bonus step, and the step's win is paid.
    /// </summary>
    [Fact]
    public void Game45BonusPlateComesInAndPaysItsStep()
    {
        PlayButtonTests.Enter(45, 10000L);
        try
        {
            var root = new GameObject("Game45");
            root.SetActive(false);
            var main = RoundsTests.Game45Root(root);
            var control = main.m_GameControl;
            var plate = Game03Game45Game46AndWellevelRoundsTests.Plate(root, main);
            plate.mother = plate.grandmom = main;
            var tile = new GameObject("Tile").AddComponent<Game45.SingleFrame>();     // the ring's tile prefab
            plate.outerPin.outerFrame.singleObject = tile.gameObject;
            tile.slight = RoundsTests.Child<UISprite>(tile.gameObject, "Light");
            tile.icon = RoundsTests.Child<UISprite>(tile.gameObject, "Icon");
            tile.icon.spriteName = "bonus0";
            var errors = Game03Game45Game46AndWellevelRoundsTests.Seat(root, main, control, 1000);

            Game14AndGame18RoundsTests.Press(control);
            Assert.Equal(9000, Lobby.BasicInfo.Money);
            var p = new System.Collections.Generic.List<byte> { 20 };
            p.AddRange(A.NetUtil.ToBytes(11000L).Skip(4));
            p.AddRange(A.NetUtil.ToBytes(2000L).Skip(4));
            // Cells 1-3 (columns 1-3) scatters, the rest icon 8; multipliers 1; then the bonus
            // step outside 0, inside 2: 1 x 2 x the bet.
            p.AddRange(new byte[] { 0x87, 0x77, 0x88, 0x88, 0x88, 0x88, 0x88, 0x88, 0x88, 0x80, 1, 1, 1, 1, 1, 1, 1, 1, 255, 0, 2 });
            GameNetworkMgr.Current.receive(p.ToArray());
            Assert.True(EngineHost.RunUntil(() => plate.gameObject.activeSelf && !plate.canStart(), 600));
            Assert.Equal(0f, plate.transform.localPosition.x);
            Assert.True(EngineHost.RunUntil(() => Lobby.BasicInfo.Money == 11000, 1500));
            Assert.Empty(errors);
        }
        finally { Game03Game45Game46AndWellevelRoundsTests.Leave(); }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The bonuses of Game49, Valravik and Torvarex as a new user plays them.
/// </summary>
public class Game49ValravikAndTorvarexBonusTests
{
    /// <summary>
    /// Game49: a spin whose board holds three bonus icons starts the stone bonus with the
    /// server's row. The stones roll in carrying that row, the hands show it, push, and the
    /// stones are revealed and scored.
    /// </summary>
    [Fact]
    public void Game49BonusStonesCarryTheServersRowAndAreRevealed()
    {
        RoundsTests.LoggedIn(() =>
        {
            EngineHost.paced = false;
            var scene = new GameObject("Game49");
            scene.SetActive(false);
            var root = scene.AddComponent<Game49.GameRoot>();
            root.m_GameControl = RoundsTests.ControlPanel(scene);
            Scene.Counts["m_aryBonusHand"] = Scene.Counts["m_aryBall"] = Scene.Counts["m_aryBallAnil"] = 4;
            Scene.Counts["m_GameManager"] = 2;
            Scene.Fill(root);
            Scene.Counts.Clear();
            var bonus = root.m_BonusGame;
            foreach (var manager in bonus.m_GameManager)
            {
                manager.m_aryBall = new Game49.Ball[25];
                for (int i = 0; i < 25; i++)
                    Scene.Fill(manager.m_aryBall[i] = Scene.Child(manager.gameObject, "Ball" + i).AddComponent<Game49.Ball>());
            }
            bonus.m_GameManager[1].m_iMgrNo = 1;
            scene.SetActive(true);
            EngineHost.RunFrames(2);
            root.m_GameControl.totalBetValue = 1000;

            // The spin's answer: three bonus icons on the board, then the stone row 10 22 31 50.
            var packet = new List<byte> { 20, 0, 0, 0x13, 0x88, 0, 0, 0, 0 };
            var grid = new byte[28];
            Array.Copy(new byte[] { 0, 1, 2, 3, 3, 2, 1, 0, 9, 9, 9, 0, 1, 2, 3, 4 }, 0, grid, 6, 16);
            packet.AddRange(grid);
            packet.AddRange(new byte[] { 10, 22, 31, 50 });
            byte[] data = packet.ToArray();
            root.NetworkHandle(ref data);
            Assert.True(EngineHost.RunUntil(() => bonus.m_eGameStep == Game49.CBonusGame.enumIGameStep.Push, 300));
            string[] shown = Array.ConvertAll(bonus.m_aryBonusHand, h => h.m_ball.spriteName);
            Assert.Equal(new[] { "iconBonus_02", "iconBonus_03", "iconBonus_04", "iconBonus_06" }, shown);
            Assert.True(EngineHost.RunUntil(() => bonus.m_eGameStep > Game49.CBonusGame.enumIGameStep.Push, 300));
            Assert.False(RoundsTests.ServerSaid("GET ErrorReport"));
        });
    }

    /// <summary>
    /// Valravik: a spin whose board holds three bonus candies and no group goes into the bonus;
    /// the door opens while the bonus board is set up and, once open, starts the bonus's first
    /// spin.
    /// </summary>
    [Fact]
    public void ValravikBonusStartsOnceTheDoorHasOpened()
    {
        var (_, errors) = Game41AndValravikRoundsTests.Enter(42);
        try
        {
            var (scene, root, control, main) = Game41AndValravikRoundsTests.ValravikScene();
            main.transform.Find("MainGame").gameObject.AddComponent<UIWidget>();     // the board's fade
            main.m_Bonus.m_GameData = main.m_GameData;                          // the scene's one GameData
            main.m_Bonus.m_Round.gameObject.AddComponent<UIWidget>();
            Game41AndValravikRoundsTests.Seat(scene, root, control);

            main.OnButtonClick(new GameObject("BtnPlay"));
            // No group; three bonus candies (7); one bonus round.
            var result = new List<byte> { 20 };
            result.AddRange(A.NetUtil.ToBytes(99000L));
            result.AddRange(A.NetUtil.ToBytes(0L));
            for (int c = 0; c < 5; c++)
                for (int r = 0; r < 5; r++)
                    result.Add((byte)(c == r && c % 2 == 0 ? 7 : (c + 2 * r) % 6));
            result.AddRange(new byte[] { 0, 0, 1, 0 });
            for (int i = 0; i < 25; i++)
                result.Add((byte)(i % 6));
            result.AddRange(new byte[] { 0, 0 });
            GameNetworkMgr.Current.receive(result.ToArray());
            Assert.True(EngineHost.RunUntil(() => main.m_Bonus.m_bFirstInGame, 1000));
            Assert.True(EngineHost.RunUntil(() => !main.m_Bonus.m_bFirstInGame, 600));
            Assert.True(errors.Count == 0, string.Join("\n", errors));
        }
        finally { Game03Game45Game46AndWellevelRoundsTests.Leave(); }
    }

    /// <summary>
    /// Torvarex: when the bonus is entered, the normal scene's first widget goes back to its
    /// starting place and the scene is hidden.
    /// </summary>
    [Fact]
    public void TorvarexBonusEntryHidesTheNormalScene()
    {
        var effects = new GameObject("MainEffect").AddComponent<Torvarex.CNormalAni>();
        effects.m_NorSceneAni = Scene.Child(effects.gameObject, "NorScene");
        UISprite first = Scene.Child(effects.m_NorSceneAni, "Bg").AddComponent<UISprite>();
        effects.GoBonusGame();
        Assert.False(effects.m_NorSceneAni.activeSelf);
        Assert.Equal(new Vector3(3, -2, 0), first.transform.localPosition);
        UnityEngine.Object.DestroyImmediate(effects.gameObject);
    }
}

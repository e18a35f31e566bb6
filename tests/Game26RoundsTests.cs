using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Game26 as its scene holds it, on a board of 20 cups of two pins with a hole in each (the
/// scene's board is not in src), with no strength tables (GetPathForce's are not in src either):
/// Play sends the bet, the start answer lights the board and hooks the first ball, each ball is
/// pulled and let go from the Play button (the scene joins the button's release to the plunger)
/// and lands in a hole, the result runs the win into the score and the money, and Play sends the
/// next bet.
/// </summary>
public class Game26RoundsTests
{
    [Fact]
    public void Game26BallsReachTheBoardAndTheRoundEndsInTheMoney()
    {
        Queue<byte[]> sent = PlayButtonTests.Enter(26, 10000L);
        Game05AndGame09RoundsTests.InfoBar();
        var errors = new List<string>();
        Application.logMessageReceived += (text, stack, type) =>
        {
            if (type == LogType.Exception)
                errors.Add(text + stack);
        };
        try
        {
            var go = new GameObject("Game26");
            Public.CGameControlMgr control = RoundsTests.ControlPanel(go);
            go.SetActive(false);
            var mgr = go.AddComponent<Game26.NormalGameMgr>();
            // The strengths are random; without the scene's board and strength tables a few of
            // them leave a ball resting on this board (status 5, no next ball): a fixed seed.
            var pathForce = (Game26.GetPathForce)typeof(Game26.NormalGameMgr).GetField("pathForce", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(mgr);
            pathForce.random = new System.Random(26);
            mgr.controler = control;
            mgr.history = Scene.Child(go, "History").AddComponent<Public.CHistoricalInfo>();
            Game26.OrthWorld world = mgr.world = Scene.Child(go, "World").AddComponent<Game26.OrthWorld>();
            mgr.hitler = Scene.Child(go, "Hitler").AddComponent<Game26.Hitler>();
            world.cercleLight = Scene.Child(go, "Lights").AddComponent<Game26.CercleLightMachina>();
            world.grandmom = mgr.hitler.grandmom = world.cercleLight.grandmom = mgr;
            world.pins = new UISprite[40];
            world.holes = new UISprite[20];
            for (int i = 0; i < 40; i++)
            {
                int h = i / 2, x = -160 + 80 * (h % 5) + h / 5 % 2 * 40, y = 150 - 90 * (h / 5);
                world.pins[i] = Scene.Child(world.gameObject, "Pin" + i).AddComponent<UISprite>();
                world.pins[i].transform.localPosition = new Vector3(x + (i % 2 == 0 ? -15 : 15), y, 0);
                if (i % 2 == 0)
                    (world.holes[h] = Scene.Child(world.gameObject, "Hole" + h).AddComponent<UISprite>()).transform.localPosition = new Vector3(x, y + 17, 0);
            }
            world.lightPins = new Game26.LightEffect[0];
            Scene.Counts["balls"] = 5;
            Scene.Counts["lightHoles"] = 20;
            Scene.Counts["iconLights"] = 24;
            foreach (var c in go.GetComponentsInChildren<MonoBehaviour>(true).Where(c => c.GetType().Assembly == typeof(GameInstance).Assembly && !(c is Public.CGameControlMgr)).ToArray())
                Scene.Fill(c);
            Scene.Counts.Clear();
            go.SetActive(true);
            EngineHost.RunFrame();
            var seat = new byte[23];
            seat[0] = 11;
            seat[2] = 7;
            mgr.gameInitialData(seat);
            control.totalBetValue = 500;

            for (int round = 0; round < 2; round++)
            {
                long money = Lobby.BasicInfo.Money;
                mgr.buttonAct();
                Assert.Equal(new[] { A.TcpSocket.Frame(A.Link.MainServiceCode + 26, new byte[] { 20, 0, 5 }) }, sent);
                sent.Clear();
                // Started: bet 5 hundreds, the board's map, the jackpot, the player's gold.
                var start = new List<byte> { 20, 1 };
                Game05AndGame09RoundsTests.Put(Game05AndGame09RoundsTests.Put(Game05AndGame09RoundsTests.Put(Game05AndGame09RoundsTests.Put(start, 5, 2), 2 | 8, 3), 777, 4), money - 500, 4);
                byte[] data = start.ToArray();
                mgr.NetworkHandle(ref data);
                for (int shots = 0; mgr.currentGameStatus != 3; shots++)
                {
                    Assert.True(shots < 20 && EngineHost.RunUntil(() => mgr.currentGameStatus == 1 || mgr.currentGameStatus == 3, 3000));
                    if (mgr.currentGameStatus == 3)
                        break;
                    mgr.buttonHit();
                    EngineHost.RunFrames(30);
                    byte[] hole = { 21, 5 };       // the server's hole for the ball
                    mgr.NetworkHandle(ref hole);
                    mgr.hitler.release();
                }
                // Each of the five balls told the server the hole it landed in.
                Assert.Equal(5, sent.Count(p => p[6] == 22));
                sent.Clear();
                var result = new List<byte> { 22, 1 };
                Game05AndGame09RoundsTests.Put(Game05AndGame09RoundsTests.Put(Game05AndGame09RoundsTests.Put(result, 1500, 4), 800, 4), money - 500 + 1500, 4);
                data = result.ToArray();
                mgr.NetworkHandle(ref data);
                long score = 0;
                Assert.True(EngineHost.RunUntil(() => (score = System.Math.Max(score, control.scoreValue)) > 0 && mgr.currentGameStatus == 0, 1000));
                Assert.Equal(1500, score);
                Assert.Equal(money - 500 + 1500, Lobby.BasicInfo.Money);
            }
            Assert.Empty(errors);
        }
        finally { PlayButtonTests.Leave(); }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Game16 (the samurai pachinko) as its scene holds it, seated by the 11 answer: ten balls bought
/// with the 10 button, Play (as the scene joins it to GameM.startOrPause) sends the bet, and each
/// ball shot is carried by the physics to the exit, or in the second round the first one to hole
/// 0, whose slot result (0x15) wins 20 balls. Once the last ball is gone the result (0x17) is asked
/// for and handed in: the control's score run ends the round, the server's money stands, and the
/// bet button is given back for the next round.
/// </summary>
public class Game16RoundsTests
{
    [Fact]
    public void Game16RoundEndsInTheMoneyAndTheNextRoundPlays()
    {
        Queue<byte[]> sent = PlayButtonTests.Enter(16, 100000L);
        XMain.instance.lobby.basicInfo.btnBack = new GameObject("Back");
        var errors = new List<string>();
        Application.logMessageReceived += (text, stack, type) =>
        {
            if (type == LogType.Exception || type == LogType.Error)
                errors.Add(text + stack);
        };
        try
        {
            var go = new GameObject("Game16");
            var control = RoundsTests.ControlPanel(go);
            control.m_HistoricalInfo = RoundsTests.Child<Public.CHistoricalInfo>(go, "History");
            UIButton bet = RoundsTests.Child<UIButton>(control.gameObject, "BtnBet");
            go.SetActive(false);
            var main = go.AddComponent<Game16.GameM>();
            main.controlPanel = control;
            Scene.Fill(main);
            Scene.Fill(main.samurai.gameObject.AddComponent<Game16.EnvirmentLightScenario>());
            Scene.Once(main, typeof(Game16.SoundManager));
            foreach (string b in new[] { "btnBetGeneral_10", "btnBetGeneral_50", "btnBetGeneral_100", "btnBetClear" })
                RoundsTests.Child<UIButton>(main.betControl.gameObject, b);
            main.betControl.txtInput.text = "10";
            foreach (var ball in main.samurai.ballControlCenter.balls)
                ball.gameObject.name = "ball";
            foreach (var body in go.GetComponentsInChildren<Game16.Ball>(true).Cast<Component>().Concat(go.GetComponentsInChildren<Game16.BonusBall>(true)))
                body.gameObject.AddComponent<Rigidbody2D>();
            go.SetActive(true);             // the scene loads
            EngineHost.RunFrame();
            go.SetActive(false);            // the machine selector first
            GameNetworkMgr.OnRcvNetworkData.Clear();
            main.setupCommunication();
            GameNetworkMgr.OnRcvNetworkData.Add((ref byte[] data) =>
            {
                if (data[0] == 11)
                    main.gameInitialData(data);
            });
            GameNetworkMgr.Current.receive(new byte[16] { 11, 0, 7, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 10, 0, 0 });
            go.SetActive(true);
            EngineHost.RunFrame();
            Assert.Equal(7, control.machineNo);

            for (int round = 0; round < 2; round++)
            {
                long money = Lobby.BasicInfo.Money;
                sent.Clear();
                main.betControl.onBtnBetGeneral_10Click();
                main.startOrPause();
                Assert.Equal(new[] { A.TcpSocket.Frame(A.Link.MainServiceCode + 16, new byte[] { 20, 0, 10, 0, 10 }) }, sent);
                Assert.Equal(money - 100, Lobby.BasicInfo.Money);
                byte[] taken = { 20, 1 };
                main.NetworkHandle(ref taken);
                bool holed = round == 0;
                long score = 0;
                for (int f = 0; f < 3000 && !sent.Any(b => b[^1] == 0x17); f++)
                {
                    EngineHost.RunFrame();
                    score = Math.Max(score, control.scoreValue);
                    foreach (var ball in main.samurai.ballControlCenter.balls.Where(b => b.isUsing))
                    {
                        if (holed)
                        {
                            ball.privateBallExited();
                            continue;
                        }
                        holed = true;
                        ball.privateBallInHole(0);
                        byte[] slot = { 0x15, 0, 0, 0, 20, 1, 0x45, 0x61, 0x43, 0x28, 4 };   // 456143284 wins 20 balls
                        main.NetworkHandle(ref slot);
                    }
                }
                Assert.Equal(round * 200, score);
                byte[] result = new byte[] { 0x17 }.Concat(BitConverter.GetBytes((int)(money - 100 + score)).Reverse()).ToArray();
                main.NetworkHandle(ref result);
                Assert.True(EngineHost.RunUntil(() => bet.isEnabled, 500));
                Assert.Equal(money - 100 + score, Lobby.BasicInfo.Money);
                Assert.Equal(0, control.scoreValue);
            }
            Assert.True(errors.Count == 0, string.Join("\n", errors));
        }
        finally
        {
            GameNetworkMgr.OnRcvNetworkData.Clear();
            PlayButtonTests.Leave();
        }
    }
}

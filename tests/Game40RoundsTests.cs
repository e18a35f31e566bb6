using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Game40 as a new user plays it: a round from its Play button.
/// </summary>
public class Game40RoundsTests
{
    /// <summary>
    /// Game40 as its scene holds it (the LED panel's lights, the reels' cells, the win display's
    /// panel): its Play button sends the bet and takes it off the money; the answer, a spin with
    /// no win, stops the reels and the money comes back as the server gives it.
    /// </summary>
    [Fact]
    public void Game40PlaysARoundFromItsPlayButton()
    {
        var sent = PlayButtonTests.Enter(40, 10000L);
        XMain.instance.lobby.basicInfo.btnBack = new GameObject("Back");
        XMain.instance.lobby.basicInfo.PlayerLevel = new GameObject("Level").AddComponent<UILabel>();
        XMain.instance.lobby.basicInfo.PlayerLevel.text = "5";
        var errors = new List<string>();
        Application.logMessageReceived += (text, stack, type) =>
        {
            if (type == LogType.Exception || type == LogType.Error)
                errors.Add(text + stack);
        };
        var scene = new GameObject("Game40");
        scene.SetActive(false);
        Scene.Counts["m_SlotBar"] = 5;
        Scene.Counts["MainBG"] = Scene.Counts["BonusBG"] = 3;
        Scene.Counts["m_listBonusRounds"] = 3;
        var root = Scene.Child(scene, "Game").AddComponent<Game40.GameRoot>();
        Scene.Fill(root);
        Scene.Counts.Clear();
        SeatEntryTests.Controls(scene);
        Scene.Once(root, typeof(Game40.SoundMgr));
        for (int i = 0; i < 20; i++)
            foreach (string colour in new[] { "Red", "Blue" })
                Scene.At(root.m_LED, "LED_" + colour + "/led" + i, typeof(UISprite));
        var unit = new GameObject("Unit", typeof(UISprite)).AddComponent<Game40.SlotUnit>();
        foreach (Game40.SlotBar bar in root.m_SlotBar)
        {
            bar.m_SlotUnitPrefab = unit.gameObject;
            bar.m_SlotUnitCount = 3;
            bar.m_iHeight = 150;
        }
        Scene.At(root.m_WinDisplay, "WinDisplayPanel", typeof(UIWidget));
        try
        {
            scene.SetActive(true);
            GameNetworkMgr.OnRcvNetworkData.Clear();
            root.setupCommunication();
            root.gameInitialData(new byte[] { 11, 0, 7, 0, 1, 0, 2, 0, 3, 0x12, 0x34, 0x56, 0x78, 0x9A, 0x01, 0x23, 0x40, 0, 0, 0, 0 });
            EngineHost.RunFrames(2);
            var control = root.m_GameControl;
            Assert.Equal(7, control.machineNo);
            control.totalBetValue = 300;

            control.onBtnPlayClick();
            Assert.Equal(new[] { A.TcpSocket.Frame(A.Link.MainServiceCode + 40, new byte[] { 21, 3 }) }, sent);
            Assert.Equal(9700, Lobby.BasicInfo.Money);
            var p = new List<byte> { 21, 0x12, 0x34, 0x56, 0x78, 0x9A, 0x01, 0x23, 0x40, 0 };
            p.AddRange(new byte[11 * 8 + 4]);
            p.AddRange(new byte[] { 0, 0, 0, 0, 0, 0, 0x25, 0x1C, 0, 0, 0, 0, 0 });  // money 9500
            GameNetworkMgr.Current.receive(p.ToArray());
            Assert.True(EngineHost.RunUntil(() => Lobby.BasicInfo.Money == 9500, 1500));
            // The bonus and animation parts of the scene, not built here, log their own faults.
            Assert.DoesNotContain(errors, e => e.Contains("Game40.NormalGame") || e.Contains("Game40.GameRoot"));
        }
        finally
        {
            GameNetworkMgr.OnRcvNetworkData.Clear();
            PlayButtonTests.Leave();
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Rounds of Dalnetia, played from its buttons with the result handed in as the server sends it.
/// </summary>
public class DalnetiaRoundsTests
{
    static GameObject Child(GameObject parent, string name, params Type[] types)
    {
        GameObject go = Scene.At(parent.transform, name, typeof(Transform)).gameObject;
        foreach (Type type in types)
            go.AddComponent(type);
        return go;
    }

    static byte[] Result(long money, int win, int[] icons, params byte[] lines)
    {
        var p = new List<byte> { 20 };
        p.AddRange(BitConverter.GetBytes((int)money).Reverse());
        p.AddRange(BitConverter.GetBytes(win).Reverse());
        p.Add((byte)icons.Length);
        p.AddRange(icons.Select(i => (byte)i));
        p.AddRange(BitConverter.GetBytes(win).Reverse());
        p.Add(0);                                   // no free games
        p.Add((byte)(lines.Length / 3));
        p.AddRange(lines);
        return p.ToArray();
    }

    /// <summary>
    /// Dalnetia (game 36 here: its number is not in its files) as its scene holds it: the two reel
    /// panels (5 reels of 4 and 5 of 12), the line sprites with a line map (none in src: line a is
    /// row a % 4 of the left panel), the score digits, the sound player. The bet button sets the
    /// bet and the start button sends the spin; the result stops the reels, its line's win shows
    /// in the score and the money comes back as the server gives it; the next bet and start spin
    /// again.
    /// </summary>
    [Fact]
    public void DalnetiaStartsTheRoundItsBetButtonSetAndPaysTheWin()
    {
        var sent = PlayButtonTests.Enter(36, 10000L);
        var errors = new List<string>();
        Application.logMessageReceived += (text, stack, type) =>
        {
            if (type == LogType.Exception || type == LogType.Error)
                errors.Add(text);
        };
        XMain.instance.lobby.basicInfo.btnBack = new GameObject("Back");
        XMain.instance.lobby.basicInfo.PlayerLevel = new GameObject("Level").AddComponent<UILabel>();
        XMain.instance.lobby.basicInfo.PlayerLevel.text = "5";
        var scene = new GameObject("Game36");
        scene.SetActive(false);
        var root = Child(scene, "Game").AddComponent<Dalnetia.GameRoot>();
        Scene.Values["UseNewHistoricalData"] = true;
        Scene.Fill(root);
        Scene.Values.Clear();
        SeatEntryTests.Controls(scene);
        UnityEngine.Object.DestroyImmediate(root.m_BonusGame.gameObject);      // made from its prefab in a bonus
        root.m_BonusGame = null;
        var main = root.m_MainGame;
        var machine = main.m_slotBarMachine;
        var names = Enumerable.Range(0, 12).Select(i => "icon" + i).ToArray();
        foreach (bool right in new[] { false, true })
        {
            UnityEngine.Object.DestroyImmediate((right ? machine.m_barMgrRight : machine.m_barMgrLeft).gameObject);
            var panel = Child(machine.gameObject, right ? "Right" : "Left");
            panel.SetActive(false);
            var bars = panel.AddComponent<Dalnetia.CBarManager>();
            bars.m_arySName = bars.m_arySLineName = names;
            bars.m_atlas = new GameObject("Atlas").AddComponent<UIAtlas>();
            bars.m_tmEffectPanel = Child(machine.gameObject, "Effects").transform;
            bars.m_prefabSlotEffect = new GameObject("Effect");
            Scene.Fill(bars.m_prefabSlotEffect.AddComponent<Dalnetia.CSlotEffect>());
            var unit = new GameObject("Unit", typeof(UISprite)).AddComponent<Dalnetia.CSlotUnit>();
            unit._Trans = unit.transform;
            for (int i = 0; i < 5; i++)
            {
                var bar = Child(panel, "Bar" + i).AddComponent<Dalnetia.CBarUnit>();
                bar.m_bRight = right;
                bar.m_iUnitConut = right ? 12 : 4;
                bar.m_iWidth = bar.m_iHeight = 100;
                bar.m_fRunSpeed = 40f; bar.m_fSpeedUp = 1.5f; bar.m_fSlowDown = 0.9f; bar.m_fPowerDown = 0.5f;
                bar.m_prefabsSlotUnit = unit.gameObject;
                bar.m_goFlash = Child(bar.gameObject, "Flash", typeof(UISprite));
                bars.m_listBarUnit.Add(bar);
            }
            if (right) machine.m_barMgrRight = bars; else machine.m_barMgrLeft = bars;
            panel.SetActive(true);
        }
        for (int a = 0; a < 100; a++)
            Child(main.m_Line.gameObject, "Line" + a, typeof(UISprite));
        root.m_GameMapData.LineMapData = Enumerable.Range(0, 100).Select(a => Enumerable.Range(0, 5).Select(r => r * 4 + a % 4).ToArray()).ToArray();
        Child(main.m_scoreNumber.p_goFreeGame, "X2", typeof(UISprite));
        main.m_scoreNumber.p_goFreeGame.AddComponent<TweenPosition>();
        main.m_scoreNumber.p_prefabNumber.AddComponent<TweenPosition>();
        Scene.Fill(Child(main.m_scoreNumber.p_prefabNumber, "Digit", typeof(UISprite), typeof(Dalnetia.CSpriteAni)).GetComponent<Dalnetia.CSpriteAni>());
        Child(scene, "Sound", typeof(Dalnetia.CSoundPlayer)).GetComponent<Dalnetia.CSoundPlayer>().m_aryClip = new AudioClip[40];
        var buttons = Child(scene, "Buttons").AddComponent<Dalnetia.GameRootButton>();
        buttons.m_GameRoot = root;
        int service = A.Link.MainServiceCode + 36;
        try
        {
            scene.SetActive(true);
            GameNetworkMgr.OnRcvNetworkData.Clear();
            root.setupCommunication();
            var seat = new byte[102];       // the seat answer: machine 7, no history
            seat[0] = 11;
            seat[2] = 7;
            root.gameInitialData(seat);
            EngineHost.RunFrames(2);
            var control = root.m_GameControl;
            Assert.Equal(7, control.machineNo);

            Assert.True(buttons.OnClickBet());
            buttons.OnClickStart();
            Assert.Equal(new[] { A.TcpSocket.Frame(service, new byte[] { 20, 1 }) }, sent);
            sent.Clear();
            Assert.Equal(9900, Lobby.BasicInfo.Money);
            // Icon 3 on row 0 of the first three left reels: line 0, three cells, pays 500.
            var icons = Enumerable.Range(0, 80).Select(i => i % 4 == 0 && i < 12 ? 3 : i % 7 + 4).ToArray();
            GameNetworkMgr.Current.receive(Result(10400, 500, icons, 0, 3, 3));
            Assert.True(EngineHost.RunUntil(() => control.scoreValue == 500, 600));
            Assert.True(EngineHost.RunUntil(() => Lobby.BasicInfo.Money == 10400 && root.m_bDone, 600));

            Assert.True(buttons.OnClickBet());
            buttons.OnClickStart();
            Assert.Equal(new[] { A.TcpSocket.Frame(service, new byte[] { 20, 1 }) }, sent);
            GameNetworkMgr.Current.receive(Result(10300, 0, Enumerable.Range(0, 80).Select(i => i % 7 + 4).ToArray()));
            Assert.True(EngineHost.RunUntil(() => Lobby.BasicInfo.Money == 10300 && root.m_bDone, 600));
            Assert.Empty(errors);
        }
        finally
        {
            GameNetworkMgr.OnRcvNetworkData.Clear();
            PlayButtonTests.Leave();
        }
    }
}

using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Selmenex as a new user plays it: its lucky wheel leads into the free game.
/// </summary>
public class SelmenexFreeGameTests
{
    /// <summary>
    /// Selmenex: a spin whose three sharks land the lucky wheel on the free game. Once the wheel
    /// has shown its value it hands the free game its data, the scene changes and the free game
    /// starts: its spin count is shown.
    /// </summary>
    [Fact]
    public void SelmenexWheelLandingOnTheFreeGameStartsIt()
    {
        RoundsTests.LoggedIn(() =>
        {
            EngineHost.paced = false;
            Scene.Values["m_aryPictures"] = new string[0];
            var scene = new GameObject("Game80");
            scene.SetActive(false);
            var root = scene.AddComponent<Selmenex.GameRoot>();
            var main = new GameObject("Game80Main");
            main.SetActive(false);
            root.m_GameControl = Scene.Child(main, "Control").AddComponent<Public.CGameControlMgr>();
            var g = root.m_game = main.AddComponent<Selmenex.Game80Main>();
            // The parts the wheel's hand-back reaches, as the scene holds them.
            var msg = g.m_MsgMgr = (Selmenex.CMsgMgr)Scene.Part(scene.transform, "leftBarPanel/MsgMgr", typeof(Selmenex.CMsgMgr));
            foreach (string p in new[] { "msg_luckywheel/msg_luckywheel/lwword_man/man_d", "msg_luckywheel/msg_luckywheel/lwword_woman/woman_e", "msg_freegame/lw_shark_swim/shark_up", "msg_freegame/lw_shark_swim/shark_down" })
                Scene.Part(msg, "SharkPanel/" + p, typeof(UISprite), typeof(Selmenex.CAnimate));
            foreach (string p in new[] { "msg_luckywheel", "cutscene_effect", "msg_GameoverAni", "msg_freegame", "msg_freespin" })
                Scene.At(msg, "SharkPanel/" + p, typeof(UIWidget));
            Scene.At(msg, "SharkPanel/msg_freespin", typeof(Animator)).GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController();
            Scene.At(msg, "SharkPanel/msg_freespin/msg_freespins/Num", typeof(Selmenex.NumberDisplayer));
            Scene.Fill(msg);
            var bg = g.m_BgAlpha = (Selmenex.CBgAlpha)Scene.Part(scene.transform, "Bg", typeof(Selmenex.CBgAlpha));
            foreach (string p in new[] { "NormalGame/SceneWidget", "leftBarPanel/ng_star_bar", "AniPanel/FreeFortLeftBg", "AniPanel/NormalGameFrame", "FreeGame/FreeGame/SceneWidget" })
                Scene.At(bg, p, typeof(UIWidget));
            g.m_Bar = Scene.Part(main.transform, "Bar", typeof(UIWidget), typeof(Selmenex.CBarMachine)).GetComponent<Selmenex.CBarMachine>();
            var wheel = g.m_LuckyWheel = Scene.Part(scene.transform, "Wheel", typeof(UIWidget), typeof(Selmenex.LuckyWheel)).GetComponent<Selmenex.LuckyWheel>();
            var free = g.m_FreeGame = Scene.Part(main.transform, "FreeGame", typeof(UIWidget), typeof(Selmenex.CFreeGame)).GetComponent<Selmenex.CFreeGame>();
            var combo = g.m_ComboScore = Scene.Part(scene.transform, "Combo", typeof(Animator), typeof(Selmenex.CComboScore)).GetComponent<Selmenex.CComboScore>();
            combo.GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController();
            Scene.At(combo, "combo/msg_combo", typeof(UISprite));
            Scene.Part(combo, "combo/num_combo_0", typeof(UIWidget), typeof(Selmenex.NumberDisplayer));
            Scene.At(combo.m_Score, "Nums", typeof(UISprite));
            for (int i = 1; i <= 7; i++)
                Scene.At(combo.m_Score, "Nums/Num" + i, typeof(UISprite));
            Scene.Once(scene.transform, typeof(Selmenex.CSoundManager));
            Scene.Values.Clear();
            scene.SetActive(true);
            EngineHost.RunFrames(2);

            // The spin's answer: three sharks, the wheel's value 254 (the free game), one free
            // spin with a torpedo; the wheel stage hands the wheel its value and brings it in.
            var packet = new List<byte> { 20 };
            packet.AddRange(new byte[20]);
            packet.AddRange(new byte[] { 8, 8, 8, 0, 1, 2, 3, 4, 5, 6, 0, 1, 2, 3, 4, 5, 6, 0, 1, 2, 0, 0, 1, 254, 1 });
            packet.AddRange(new byte[20]);
            packet.AddRange(new byte[] { 1, 2, 0, 0 });
            var mission = new Selmenex.CMissionList();
            mission.setGameData(packet.ToArray(), 4000);
            mission.setGrid(mission.norDate, mission.boomDate, 4000, true);
            typeof(Selmenex.Game80Main).GetField("m_MissionList", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(g, mission);
            wheel.OnSetNum(mission.getLuckyWheelIndex());
            wheel.OnSceneFinish();
            for (int i = 0; i < 260; i++)
            {
                wheel.tick();       // as Game80Main.Update ticks them
                free.tick();
                msg.tick();
            }
            Assert.True(msg.transform.Find("SharkPanel/msg_freespin").gameObject.activeSelf);
            Assert.False(RoundsTests.ServerSaid("GET ErrorReport"));
        });
    }
}

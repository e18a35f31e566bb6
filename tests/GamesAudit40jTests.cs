using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Audit of Game48, Game15, Game24, Game09 and Game16 as a new user plays them: the jobs found broken.
/// </summary>
public class GamesAudit40jTests
{
    /// <summary>
    /// Game09: a spin whose reels are left to stop by themselves. The round is paid once they
    /// stand, and after it the Play button takes the next spin.
    /// </summary>
    [Fact]
    public void Game09RoundLeftToStopByItselfGivesPlayBack()
    {
        Queue<byte[]> sent = PlayButtonTests.Enter(9, 10000L);
        Sweep6Tests.InfoBar();
        try
        {
            var go = new GameObject("Game09");
            Public.CGameControlMgr control = RoundsTests.ControlPanel(go);
            control.m_HistoricalInfo = Scene.Child(go, "History").AddComponent<Public.CHistoricalInfo>();
            go.SetActive(false);
            go.AddComponent<Game09.SoundMgr>();
            var grid = Scene.Child(go, "Grid").AddComponent<Game09.GridAction>();
            grid.bmpGame1 = Scene.Child(grid.gameObject, "Game1").AddComponent<UISprite>();
            var main = go.AddComponent<Game09.Game09Main>();
            main.m_GameControl = control;
            main.gridAction = grid;
            Scene.Fill(main);
            foreach (Game09.Finger f in go.GetComponentsInChildren<Game09.Finger>(true))
                f.m_sSprName = new[] { "finger1", "finger2" };
            go.SetActive(true);
            control.onBtnPlayEvent.Add(new EventDelegate(main.ButtonStart));      // as the scene joins it
            EngineHost.RunFrame();
            main.gameInitialData(new byte[] { 11, 0, 7 });
            foreach (string f in new[] { "m_iBetUnit", "m_iMaxBet", "m_iLevelBet" })
                typeof(Public.CGameControlMgr).GetField(f, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(control, f == "m_iBetUnit" ? 400 : 10);
            EventDelegate.Execute(control.onBtnBetEvent);
            var play = control.transform.Find("Play").GetComponent<UIButton>();
            play.SendMessage("OnClick");
            Assert.Single(sent);
            var p = new List<byte> { 20, 0, 1 };
            Sweep6Tests.Put(p, 500000, 4); Sweep6Tests.Put(p, 1000, 3); Sweep6Tests.Put(p, 2000, 3); Sweep6Tests.Put(p, 0, 4); Sweep6Tests.Put(p, 9600, 4);
            p.AddRange(System.Text.Encoding.Unicode.GetBytes("123T"));
            byte[] data = p.ToArray();
            main.NetworkHandle(ref data);
            Assert.True(EngineHost.RunUntil(() => Lobby.BasicInfo.Money == 9600, 1000));
            EngineHost.RunFrames(300);
            Assert.True(play.isEnabled);
        }
        finally { PlayButtonTests.Leave(); }
    }
}

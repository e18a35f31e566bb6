using System;
using System.Text;
using Lobby;
using UnityEngine;
using Xunit;

/// <summary>
/// The lobby's mission list, logged in to the server stand-in: missions as the server sends them
/// (service 0x0B, little-endian as MissionAchieveNetwork reads them), the launch bar's panel and tip.
/// </summary>
public class LobbyMissionTests
{
    static byte[] Text(string s)
    {
        byte[] b = Encoding.Unicode.GetBytes(s);
        return A.NetUtil.Concat(BitConverter.GetBytes((ushort)b.Length), b);
    }

    /// <summary>
    /// The last mission finished while its panel is closed: the panel stays closed and the launch
    /// bar's mission tip goes off. A mission finished before the launch bar is made leaves the list.
    /// </summary>
    [Fact]
    public void LastMissionFinishedKeepsThePanelClosedAndClearsTheTip()
    {
        GoldPigPageTests.LoggedInAtLevel30(lobby =>
        {
            MissionAchieveNetwork.m_AllMission.Clear();
            MainService main = GoldPigPageTests.Service();
            LobbyJoinedPartsTests.Dispatch(main, A.NetUtil.Concat(new byte[] { 0, 0x0B, 2 }, BitConverter.GetBytes((ushort)4), Text("Cap4"), Text("Con4"), new byte[] { 30 }));
            LobbyJoinedPartsTests.Dispatch(main, A.NetUtil.Concat(new byte[] { 0, 0x0B, 7 }, BitConverter.GetBytes((ushort)4)));
            Assert.Empty(MissionAchieveNetwork.m_AllMission);

            LaunchBar bar = lobby.launchBar = LobbyPanelsTests.Child<LaunchBar>(lobby.gameObject, "LaunchBar");
            bar.missionTip = Scene.Child(bar.gameObject, "MissionTip");
            bar.missionTip.SetActive(false);
            // The mission panel as the lobby holds it (closed): the list's rows in a scroll view.
            GameObject panel = Scene.Child(lobby.gameObject, "PanelMission");
            panel.SetActive(false);
            UIMission ui = panel.AddComponent<UIMission>();
            Scene.Fill(ui);
            UnityEngine.Object.DestroyImmediate(ui.m_List.m_ScrollView);
            ui.m_List.m_ScrollView = ui.m_List.m_Panel.gameObject.AddComponent<UIScrollView>();
            ui.m_List.m_Container.transform.parent = ui.m_List.m_Panel.transform;
            UIMissionItem row = Scene.Prefab<UIMissionItem>(ui.m_List, "m_ItemPrefab");
            row.m_Logo.atlas = row.gameObject.AddComponent<UIAtlas>();
            bar.panelMission = panel;
            lobby.m_UIMission = ui;

            LobbyJoinedPartsTests.Dispatch(main, A.NetUtil.Concat(new byte[] { 0, 0x0B, 2 }, BitConverter.GetBytes((ushort)5), Text("Cap5"), Text("Con5"), new byte[] { 30 }));
            Assert.True(bar.missionTip.activeSelf);
            bar.SwitchMission(bar.gameObject);      // the launch bar's mission button
            EngineHost.RunFrame();
            Assert.True(panel.activeSelf);
            Assert.Equal("Cap5", ui.m_List.m_Container.transform.Find("5").GetComponent<UIMissionItem>().m_Caption.text);
            ui.OnCloseBtnClick();
            Assert.False(panel.activeSelf);

            LobbyJoinedPartsTests.Dispatch(main, A.NetUtil.Concat(new byte[] { 0, 0x0B, 7 }, BitConverter.GetBytes((ushort)5)));
            Assert.Empty(MissionAchieveNetwork.m_AllMission);
            Assert.False(panel.activeSelf);
            Assert.False(bar.missionTip.activeSelf);
        });
    }
}

using System.Reflection;
using System.Text;
using Lobby;
using UnityEngine;
using Xunit;

/// <summary>
/// The launch bar's option, rank and customer service panels, logged in to the server stand-in:
/// the option panel Creator makes opened and closed (its settings saved), the rank and the customer
/// service shown again after packets came while they were hidden.
/// </summary>
public class LobbyOptionTests
{
    const BindingFlags Own = BindingFlags.NonPublic | BindingFlags.Instance;

    static LaunchBar Bar(Lobby.Lobby lobby)
    {
        lobby.functionPanel = Scene.Child(lobby.gameObject, "FunctionPanel");
        return lobby.launchBar = LobbyPanelsTests.Child<LaunchBar>(lobby.gameObject, "LaunchBar");
    }

    static GameObject Hidden(Lobby.Lobby lobby, string name)
    {
        GameObject panel = Scene.Child(lobby.functionPanel, name);
        panel.SetActive(false);
        return panel;
    }

    [Fact]
    public void TheOptionButtonOpensTheSoundPanelAndItsBackSavesTheSwitches()
    {
        GoldPigPageTests.LoggedInAtLevel30(lobby =>
        {
            LaunchBar bar = Bar(lobby);
            // The sound panel as Creator makes it from its prefab under the function panel.
            GameObject prefab = new GameObject("PanelSound");
            prefab.SetActive(false);
            Scene.Fill(prefab.AddComponent<SoundPanel>());
            LobbyPanelsTests.Child<UILabel>(prefab.GetComponent<SoundPanel>().musicList.gameObject);
            GameObject sound = Object.Instantiate(prefab);
            sound.transform.parent = lobby.functionPanel.transform;
            lobby.panelSound = sound.GetComponent<SoundPanel>();

            bar.onClickOption(bar.gameObject);      // the launch bar's option button
            EngineHost.RunFrame();
            Assert.True(sound.activeSelf);
            bool shake = !XMain.instance.localSetting.gameShake;
            UICamera.Notify(lobby.panelSound.gameShake.gameObject, "OnClick", null);
            Assert.Equal(shake, XMain.instance.localSetting.gameShake);
            lobby.panelSound.onClickBack();
            Assert.False(sound.activeSelf);
            Assert.Equal(shake ? 1 : 0, PlayerPrefs.GetInt("Settings.gameShake", -1));
        });
    }

    /// <summary>A row of the rank lists: two entries, each a background and rank, name, score labels.</summary>
    static GameObject RankRow()
    {
        GameObject row = new GameObject("Row");
        row.SetActive(false);
        foreach (string entry in new[] { "Rank1", "Rank2" })
        {
            GameObject e = Scene.Child(row, entry);
            e.AddComponent<UISprite>();
            for (int i = 0; i < 3; i++)
                LobbyPanelsTests.Child<UILabel>(e);
        }
        return row;
    }

    /// <summary>30, 1: the event (dates, three games, one award) and its ranking: name first.</summary>
    static byte[] Ranking(string name)
    {
        return A.NetUtil.Concat(new byte[] { 0, 0x1E, 1 }, LobbyJoinedPartsTests.Str("12:00"), LobbyJoinedPartsTests.Str("2024/1/1"), LobbyJoinedPartsTests.Str("2024/1/3"),
            new byte[] { 30, 30, 30, 1, 0, 0, 100, 1 }, LobbyJoinedPartsTests.Str(name), new byte[] { 0, 0, 0, 5 });
    }

    [Fact]
    public void TheRankPanelShownAgainShowsTheRankingThatCameWhileHidden()
    {
        GoldPigPageTests.LoggedInAtLevel30(lobby =>
        {
            LaunchBar bar = Bar(lobby);
            // The rank panel as the lobby holds it (hidden): each grid three levels under its tab page.
            GameObject panel = lobby.panelRank = Hidden(lobby, "PanelRank");
            PanelRank rank = panel.AddComponent<PanelRank>();
            foreach (string grid in new[] { "grid", "gridAwards", "gridOLD" })
                typeof(PanelRank).GetField(grid, Own).SetValue(rank, LobbyPanelsTests.Child<UIBetterGrid>(
                    Scene.Child(Scene.Child(Scene.Child(panel, grid + "Page"), "Panel"), "View")));
            typeof(PanelRank).GetField("prefabRank", Own).SetValue(rank, RankRow());
            typeof(PanelRank).GetField("prefabAward", Own).SetValue(rank, RankRow());
            Scene.Counts["lblSelfInfo"] = Scene.Counts["lblUpdateTime"] = 1;
            Scene.Fill(rank);
            Scene.Counts.Clear();
            foreach (string tab in new[] { "btnRank", "btnAward", "btnOldRank" })
                LobbyPanelsTests.Child<UILabel>((GameObject)typeof(PanelRank).GetField(tab, Own).GetValue(rank));
            Transform rows = ((UIBetterGrid)typeof(PanelRank).GetField("grid", Own).GetValue(rank)).transform;
            MainService main = GoldPigPageTests.Service();

            LobbyJoinedPartsTests.Dispatch(main, Ranking("Ann"));
            bar.switchPanelRank(bar.gameObject);
            EngineHost.RunFrame();
            Assert.Equal("Ann", rows.GetChild(0).Find("Rank1").GetChild(1).GetComponent<UILabel>().text);
            rank.onClickBack();
            Assert.False(panel.activeSelf);
            LobbyJoinedPartsTests.Dispatch(main, Ranking("Bob"));
            bar.switchPanelRank(bar.gameObject);
            EngineHost.RunFrame();
            Assert.Equal("Bob", rows.GetChild(rows.childCount - 1).Find("Rank1").GetChild(1).GetComponent<UILabel>().text);
        });
    }

    static byte[] ServiceLine(string text)
    {
        return A.NetUtil.Concat(new byte[] { 0, 0x1D, 255, 255, 255 }, Encoding.Unicode.GetBytes(text));
    }

    [Fact]
    public void CustomerServiceLinesKeptWhileHiddenShowWhenShownAgain()
    {
        GoldPigPageTests.LoggedInAtLevel30(lobby =>
        {
            LaunchBar bar = Bar(lobby);
            bar.customerServiceNumberLabel = LobbyPanelsTests.Child<UILabel>(bar.gameObject);
            GameObject panel = lobby.panelCustomerService = Hidden(lobby, "PanelCustomerService");
            PanelCustomerService service = panel.AddComponent<PanelCustomerService>();
            typeof(PanelCustomerService).GetField("prefabTextService", Own).SetValue(service, LobbyPanelsTests.Child<UILabel>(null, "Line").gameObject);
            Scene.Fill(service);
            Transform lines = ((UITable)typeof(PanelCustomerService).GetField("table", Own).GetValue(service)).transform;
            MainService main = GoldPigPageTests.Service();

            bar.switchCustomerService(bar.gameObject);
            EngineHost.RunFrame();
            int shown = lines.childCount;
            service.onClickBack();
            LobbyJoinedPartsTests.Dispatch(main, ServiceLine("How may I help?"));
            Assert.Equal("1", bar.customerServiceNumberLabel.text);
            bar.switchCustomerService(bar.gameObject);
            EngineHost.RunFrame();
            Assert.Equal(shown + 1, lines.childCount);
            Assert.Equal("How may I help?", lines.GetChild(lines.childCount - 1).GetComponent<UILabel>().text);
            Assert.Equal(string.Empty, bar.customerServiceNumberLabel.text);
        });
    }
}

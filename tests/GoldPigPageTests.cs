using System;
using System.Reflection;
using GoldPig;
using Lobby;
using UnityEngine;
using Xunit;

/// <summary>
/// The gold pig page of a player's info opened from the lobby, logged in to the server stand-in:
/// the pig asked for and bound (own and another's), the own gold pig cashed in, another's helped,
/// a refusal shown.
/// </summary>
public class GoldPigPageTests
{
    const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

    internal static MainService Service()
    {
        return ((MyMainController)typeof(XMain).GetField("controller", Any).GetValue(XMain.instance)).main;
    }

    static void Click(GameObject button)
    {
        UICamera.Notify(button, "OnClick", null);
    }

    /// <summary>
    /// The player info panel as the lobby holds it (shown once, then hidden): its tabs, the gold pig
    /// page under tab 5 of each tab bar, the pig's reward screen and the base info as prefabs.
    /// </summary>
    internal static PlayerInfoMgr PlayerInfo(Lobby.Lobby lobby)
    {
        var prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        var panel = new GameObject("PlayerInfo");
        panel.SetActive(false);
        panel.transform.parent = lobby.transform;
        PlayerInfoMgr info = panel.AddComponent<PlayerInfoMgr>();
        Scene.Counts["buttons"] = Scene.Counts["tabPages"] = 6;
        Scene.Counts["m_GoldPigTips"] = 3;
        Scene.Counts["m_Hearts"] = GoldPigInfo.GoldHeartCount;
        Scene.Counts["m_Dialogs"] = 9;
        Scene.Counts["m_arySound"] = 20;
        try
        {
            Scene.Fill(info);
            info.m_CDImg.gameObject.AddComponent<BoxCollider>();
            info.TabSelf = (TabSelector)Scene.Part(info, "TabSelf", typeof(TabSelector));     // a tab bar each
            info.TabSelfForIOS = (TabSelector)Scene.Part(info, "TabSelfForIOS", typeof(TabSelector));
            info.TabOthers = (TabSelector)Scene.Part(info, "TabOthers", typeof(TabSelector));
            info.p_PlayerBaseInfo.transform.parent = info.p_PlayerBaseInfo_Self.transform.parent = prefabs.transform;
            Scene.Prefab<UIPlayerBaseInfo>(info, "p_PlayerBaseInfo");
            Scene.Prefab<UIPlayerBaseInfo>(info, "p_PlayerBaseInfo_Self");
            UIGoldPig pig = info.m_UIGoldPig;
            pig.p_pfbRewardMain.transform.parent = prefabs.transform;
            var reward = pig.p_pfbRewardMain.AddComponent<GoldPigRewardMain>();
            reward.m_Rewards = new GoldPigReward[2];
            for (int i = 0; i < 2; i++)
            {
                var go = Scene.Child(reward.gameObject, "Reward" + i);      // shown with the result
                go.SetActive(false);
                reward.m_Rewards[i] = new GoldPigReward { go = go, animator = go.AddComponent<Animator>(),
                    btnClose = LobbyPanelsTests.Child<UIButton>(go), btnShare = LobbyPanelsTests.Child<UIButton>(go),
                    btnChat = LobbyPanelsTests.Child<UIButton>(go), txtReward = LobbyPanelsTests.Child<UILabel>(go) };
            }
            Scene.Fill(reward);
            Scene.Prefab<GoldPigEnvelope>(reward, "p_pfbEnvelope");
            var page = Scene.Child(panel, "GoldPigPage");
            page.SetActive(false);
            pig.transform.parent = page.transform;
            info.TabSelf.tabPages[5] = info.TabOthers.tabPages[5] = page;
        }
        finally
        {
            Scene.Counts.Clear();
        }
        panel.SetActive(true);
        EngineHost.RunFrame();
        panel.SetActive(false);
        return info;
    }

    /// <summary>A player's info as the server sends it (0x31): platform 1, level 30, no money.</summary>
    static byte[] InfoOf(string name)
    {
        return A.NetUtil.Concat(new byte[] { 0, 0x31, 1, 0, 30, 0, 0 }, A.NetUtil.ToBytes(0L), LobbyJoinedPartsTests.Str(name));
    }

    internal static void LoggedInAtLevel30(Action<Lobby.Lobby> body)
    {
        RoundsTests.LoggedIn(() =>
        {
            Lobby.Lobby lobby = XMain.instance.lobby;
            lobby.basicInfo.PlayerLevel = LobbyPanelsTests.Child<UILabel>(lobby.basicInfo.gameObject, "Level");
            lobby.basicInfo.rank = LobbyPanelsTests.Child<UISprite>(lobby.basicInfo.gameObject, "Rank");
            // The follow panel, whose players the info's buttons look up.
            var follow = new GameObject("FollowPanel");
            follow.SetActive(false);
            follow.transform.parent = lobby.transform;
            lobby.followPanel = follow.AddComponent<FollowPanel>();
            Scene.Fill(lobby.followPanel);
            Scene.Prefab<FollowUnit>(lobby.followPanel, "unit").gameObject.SetActive(false);
            follow.SetActive(true);
            Program.LobbyLoaded();
            // The account at level 30 (the pig's level), as basic info tells it.
            LobbyJoinedPartsTests.Dispatch(Service(), A.NetUtil.Concat(new byte[] { 0, 3, 0, 0, 30, 0 }, A.NetUtil.ToBytes(0L), A.NetUtil.ToBytes(0L),
                new byte[] { 0 }, LobbyJoinedPartsTests.Str("tester\ttester\t"), A.NetUtil.ToBytes(0L)));
            Assert.Equal(30, BasicInfo.Level);
            body(lobby);
            EngineHost.RunFrames(10);
            Assert.False(RoundsTests.ServerSaid("GET ErrorReport"));
        });
    }

    [Fact]
    public void PigPageOfAPlayersInfoAsksBindsCashesInAndHelps()
    {
        LoggedInAtLevel30(lobby =>
        {
            // Own info: the pig is asked for; its tab shows the loading overlay until the answer
            // (the stand-in's account pig: ten hearts, stamina 5) binds the page.
            PlayerInfoMgr info = PlayerInfo(lobby);
            UIGoldPig page = info.m_UIGoldPig;
            lobby.OpenPlayerInfo("tester", 0, Public.TriggerSource.Unknow);
            LobbyJoinedPartsTests.Dispatch(Service(), InfoOf("tester"));      // before the stand-in's answer
            Assert.True(EngineHost.RunUntil(() => RoundsTests.ServerSaid("main 0,49,0 (16 bytes) taken"), 300));
            Assert.False(XMain.instance.isLoadingShowing());
            Click(info.TabSelf.buttons[5]);
            Assert.True(XMain.instance.isLoadingShowing());
            Assert.True(EngineHost.RunUntil(() => page.m_txtName.text == "tester", 300));
            Assert.True(RoundsTests.ServerSaid("gold pig 1 of tester answered"));
            Assert.False(XMain.instance.isLoadingShowing());
            Assert.Equal(10, lobby.GoldPigMgr.m_SelfInfo.HeartNum.Value);
            Assert.Equal("5", page.m_txtNumber.text);
            Assert.Equal(GoldPig.GoldPig.PigStatus.ChangeGold, page.m_Pig.Status);

            // The gold pig cashed in: its clip ends (the animation's event), the game button sends
            // 03; the answer (ten hearts, 10 silver) plays the reward screen, an envelope picked
            // shows it.
            page.m_Pig.ChangeGoldEnd();
            Click(page.m_btnGame.gameObject);
            Assert.True(EngineHost.RunUntil(() => page.GetComponentInChildren<GoldPigRewardMain>() != null, 300));
            Assert.True(RoundsTests.ServerSaid("gold pig 3 of tester answered"));
            GoldPigRewardMain reward = page.GetComponentInChildren<GoldPigRewardMain>();
            GoldPigEnvelope envelope = reward.m_goEnvelopeLayer.GetComponentInChildren<GoldPigEnvelope>();
            Assert.True(EngineHost.RunUntil(() => reward.m_txtCount.gameObject.activeSelf, 300));
            Click(envelope.gameObject);
            Assert.True(EngineHost.RunUntil(() => reward.m_Rewards[1].go.activeSelf, 300));
            Assert.Equal("10萬銀幣", reward.m_Rewards[1].txtReward.text);
            info.OnCloseBtnClick();
            EngineHost.RunFrame();

            // Another's info: 04 and the name; the answer binds that player's pig, and the pig
            // clicked helps it (02 and the name): the answer adds the account as its heart.
            info = PlayerInfo(lobby);
            page = info.m_UIGoldPig;
            lobby.OpenPlayerInfo("Player 3", 0, Public.TriggerSource.Unknow);
            LobbyJoinedPartsTests.Dispatch(Service(), InfoOf("Player 3"));      // before the stand-in's answer
            Assert.True(EngineHost.RunUntil(() => RoundsTests.ServerSaid("main 0,49,0 (20 bytes) taken"), 300));
            Click(info.TabOthers.buttons[5]);
            Assert.True(XMain.instance.isLoadingShowing());
            Assert.True(EngineHost.RunUntil(() => page.m_txtName.text == "Player 3", 300));
            Assert.True(RoundsTests.ServerSaid("gold pig 4 of Player 3 answered"));
            Assert.Equal(0, lobby.GoldPigMgr.m_OtherInfo.HeartNum.Value);
            Assert.True(page.m_Pig.BtnEnabled);
            Click(page.m_Pig.gameObject);
            Assert.True(EngineHost.RunUntil(() => lobby.GoldPigMgr.m_OtherInfo.HeartNum.Value == 1, 300));
            Assert.True(RoundsTests.ServerSaid("gold pig 2 of Player 3 answered"));
            Assert.Equal(new[] { "tester" }, lobby.GoldPigMgr.m_OtherInfo.m_Helpers);
            Assert.True(page.m_HPFrame.m_Hearts[0].gameObject.activeSelf);
            Assert.False(page.m_HPFrame.m_Hearts[1].gameObject.activeSelf);
        });
    }

    /// <summary>
    /// Another's info the server refuses (00 60 04 00 text): the text is shown and the info closed.
    /// </summary>
    [Fact]
    public void RefusedPigClosesThePlayersInfo()
    {
        LoggedInAtLevel30(lobby =>
        {
            PlayerInfoMgr info = PlayerInfo(lobby);
            lobby.OpenPlayerInfo("Nobody", 0, Public.TriggerSource.Unknow);
            Assert.True(EngineHost.RunUntil(() => RoundsTests.ServerSaid("main 0,49,0 (16 bytes) taken"), 300));
            LobbyJoinedPartsTests.Dispatch(Service(), InfoOf("Nobody"));
            Assert.True(EngineHost.RunUntil(() => info == null, 300));
            Assert.True(RoundsTests.ServerSaid("gold pig 4 of Nobody refused: No such player"));
            Assert.Null(lobby.m_UIPlayerInfo);
            Assert.True(UIMsgBox.IsShow());
            Assert.Equal("No such player", XMain.instance.GetComponentInChildren<UIMsgBox>(true).m_Message.text);
            UIMsgBox.ClearMsgBox();
        });
    }
}

using System.Collections.Generic;
using System.Reflection;
using Lobby;
using Public;
using UnityEngine;
using Xunit;

/// <summary>
/// A player's info asked from the lobby, logged in to the server stand-in, which answers it (0x31):
/// the panel made anew from the lobby's prefab after each close, and a photo's gender request
/// answered without opening it.
/// </summary>
public class PlayerInfoTests
{
    static PlayerInfoMgr Opened(Lobby.Lobby lobby, string name)
    {
        lobby.OpenPlayerInfo(name, 0, TriggerSource.Unknow);
        Assert.True(EngineHost.RunUntil(() => lobby.m_UIPlayerInfo != null && lobby.m_UIPlayerInfo.gameObject.activeSelf, 300));
        Assert.Equal(lobby.transform, lobby.m_UIPlayerInfo.transform.parent);
        Assert.Equal(name, lobby.m_UIPlayerInfo.m_PlayerBaseInfo.m_PlayerName.text);
        return lobby.m_UIPlayerInfo;
    }

    [Fact]
    public void InfoReopensFromThePrefabAndAGenderAnswerOnlyRecordsTheGender()
    {
        GoldPigPageTests.LoggedInAtLevel30(lobby =>
        {
            // The panel as the lobby holds it: a prefab, none open.
            var prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
            PlayerInfoMgr prefab = GoldPigPageTests.PlayerInfo(lobby);
            prefab.transform.parent = prefabs.transform;
            lobby.p_pfbPlayerInfo = prefab.gameObject;

            // Own info: the account's name and money, its pig asked for (00 60 01).
            PlayerInfoMgr info = Opened(lobby, "tester");
            Assert.Equal("100000", info.m_PlayerBaseInfo.m_Money.text);
            Assert.True(EngineHost.RunUntil(() => RoundsTests.ServerSaid("gold pig 1 of tester answered"), 300));

            // Closed with its button; another's info opens anew and asks for that pig (00 60 04 name).
            info.OnCloseBtnClick();
            EngineHost.RunFrame();
            Assert.True(info == null);
            info = Opened(lobby, "Player 3");
            Assert.True(EngineHost.RunUntil(() => RoundsTests.ServerSaid("gold pig 4 of Player 3 answered"), 300));
            EngineHost.RunFrame();
            Assert.True(info.m_WhisperBtn.isEnabled);       // not in the lists: not known to be offline

            // A refusal of that pig, as the server sends it, closes the info.
            LobbyJoinedPartsTests.Dispatch(GoldPigPageTests.Service(), A.NetUtil.Concat(new byte[] { 0, 0x60, 4, 0 }, LobbyJoinedPartsTests.Str("No such player")));
            Assert.True(EngineHost.RunUntil(() => info == null, 300));
            Assert.Null(lobby.m_UIPlayerInfo);
            UIMsgBox.ClearMsgBox();

            // A photo's gender request (as UITextureWithUserPhoto.getGender sends it): the answer
            // records the gender and opens no info.
            var genders = (Dictionary<string, int>)typeof(UITextureWithUserPhoto).GetField("genderDB", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            lobby.SendAskPlayerGender("Player 5");
            Assert.True(EngineHost.RunUntil(() => genders.ContainsKey("Player 5"), 300));
            Assert.Equal(1, genders["Player 5"]);
            EngineHost.RunFrames(10);
            Assert.Null(lobby.GetComponentInChildren<PlayerInfoMgr>(true));
            Assert.False(RoundsTests.ServerSaid("gold pig 4 of Player 5"));

            // A further info still opens.
            Opened(lobby, "Player 1");
        });
    }
}

using System.Collections.Generic;
using System.Reflection;
using Lobby;
using Public;
using UnityEngine;
using Xunit;

/// <summary>
/// A player's info asked from the lobby, logged in to the server stand-in, which answers it (0x31):
/// a photo's gender request records the gender and opens nothing; the own info opens.
/// </summary>
public class Lobby37Tests
{
    [Fact]
    public void GenderAnswerOnlyRecordsTheGenderAndTheOwnInfoOpens()
    {
        Lobby33aTests.LoggedInAtLevel30(lobby =>
        {
            PlayerInfoMgr info = Lobby33aTests.PlayerInfo(lobby);

            // A photo's gender request, as UITextureWithUserPhoto.getGender sends it.
            var genders = (Dictionary<string, int>)typeof(UITextureWithUserPhoto).GetField("genderDB", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            lobby.SendAskPlayerGender("Player 5");
            Assert.True(EngineHost.RunUntil(() => genders.ContainsKey("Player 5"), 300));
            Assert.Equal(1, genders["Player 5"]);
            EngineHost.RunFrames(10);
            Assert.False(info.gameObject.activeSelf);
            Assert.False(RoundsTests.ServerSaid("gold pig 4 of Player 5"));

            // Own info: the account's name and money, its pig asked for (00 60 01).
            lobby.OpenPlayerInfo("tester", 0, TriggerSource.Unknow);
            Assert.True(EngineHost.RunUntil(() => info.gameObject.activeSelf, 300));
            Assert.Equal("tester", info.m_PlayerBaseInfo.m_PlayerName.text);
            Assert.Equal(BasicInfo.Money.ToString(), info.m_PlayerBaseInfo.m_Money.text);
            Assert.True(EngineHost.RunUntil(() => RoundsTests.ServerSaid("gold pig 1 of tester answered"), 300));
        });
    }
}

using Lobby;
using UnityEngine;
using Xunit;

/// <summary>
/// The gold pig jobs as a new user meets them, logged in to the server stand-in (README, "Main
/// service packets", 0x60).
/// </summary>
public class GoldPigLoginTests
{
    /// <summary>
    /// Another player's info opened before one's own in a session: the own pig asked at the lobby's
    /// entry gives the stamina, so that player's pig can be helped.
    /// </summary>
    [Fact]
    public void AnothersPigOpenedFirstCanBeHelped()
    {
        GoldPigPageTests.LoggedInAtLevel30(lobby =>
        {
            PlayerInfoMgr info = GoldPigPageTests.PlayerInfo(lobby);
            GoldPig.UIGoldPig page = info.m_UIGoldPig;
            lobby.OpenPlayerInfo("Player 3", 0, Public.TriggerSource.Unknow);
            LobbyJoinedPartsTests.Dispatch(GoldPigPageTests.Service(), A.NetUtil.Concat(new byte[] { 0, 0x31, 1, 0, 30, 0, 0 }, A.NetUtil.ToBytes(0L), LobbyJoinedPartsTests.Str("Player 3")));
            UICamera.Notify(info.TabOthers.buttons[5], "OnClick", null);
            Assert.True(EngineHost.RunUntil(() => page.m_txtName.text == "Player 3", 300));
            Assert.Equal("5", page.m_txtNumber.text);
            Assert.True(page.m_Pig.BtnEnabled);
        });
    }
}

using Lobby;
using UnityEngine;
using Xunit;

/// <summary>
/// The login screen as the Login scene holds it, through start/'s host code against the server
/// stand-in: a logout from the lobby back to the login screen, whose start sets it up again, and
/// the account login from its panel.
/// </summary>
public class LoginTests
{
    /// <summary>
    /// The login scene's screen with the panels and buttons it shows and hides, its account login
    /// panel and the first page of the login choices (with the other logins' page as its prefab);
    /// active, as the scene loads it, so its Start runs.
    /// </summary>
    static Login.LoginMainProcess Screen()
    {
        var screen = new GameObject("LoginMainProcess");
        screen.SetActive(false);
        var login = screen.AddComponent<Login.LoginMainProcess>();
        login.m_FBLoginMgr = screen.AddComponent<Login.FBLoginMgr>();
        foreach (string part in new[] { "loginPanel", "normalLoginPanel", "selectLoginPanel", "btnNormalLogin", "btnInstantLogin", "forgetPwd", "serverPopList", "objBackground", "btnWebClose" })
            typeof(Login.LoginMainProcess).GetField(part).SetValue(login, Scene.Child(screen, part));
        login.inputAccount = RoundsTests.Child<UIInput>(login.normalLoginPanel, "inputAccount");
        login.inputPassword = RoundsTests.Child<UIInput>(login.normalLoginPanel, "inputPassword");
        var choices = login.selectLoginPanel.AddComponent<Login.LoginSelectLogin>();
        Scene.Values["mainLogin"] = login;
        Scene.Fill(choices);
        Scene.Values.Remove("mainLogin");
        Scene.Prefab<Login.OtherLoginPage>(choices, "otherLoginPrefabOfAndroid");
        screen.SetActive(true);
        return login;
    }

    /// <summary>The launch bar's count of lottery tickets, as the lobby panel holds it.</summary>
    static UILabel TicketCount()
    {
        Lobby.Lobby lobby = XMain.instance.lobby;
        lobby.launchBar = LobbyPanelsTests.Child<LaunchBar>(lobby.gameObject);
        return lobby.launchBar.lotteryTicketLabel = LobbyPanelsTests.Child<UILabel>(lobby.gameObject);
    }

    // The lottery service's ticket numbers (README, "Main service packets": 173, kind 0).
    static byte[] Ticket(int number)
    {
        return A.NetUtil.Concat(new byte[] { 0, 173, 0 }, A.NetUtil.ToShortBytes(1), A.NetUtil.ToBytes(number));
    }

    [Fact]
    public void LogoutToTheLoginScreenDropsTheLastSessionsLotteryTickets()
    {
        RoundsTests.LoggedIn(() =>
        {
            Program.LobbyLoaded();
            UILabel tickets = TicketCount();
            LobbyJoinedPartsTests.Dispatch(GoldPigPageTests.Service(), Ticket(91512345));
            Assert.Equal("1", tickets.text);

            XMain.instance.onClickLogout(null);      // the lobby's logout, and OK on its question
            UIMsgBox box = XMain.instance.GetComponentInChildren<UIMsgBox>(true);
            Assert.True(box.gameObject.activeSelf);
            UICamera.Notify(box.m_OkBtn.gameObject, "OnClick", null);
            Assert.True(EngineHost.RunUntil(() => XMain.instance.isInLogin() && !XMain.instance.isLoadingShowing(), 600));

            Login.LoginMainProcess login = Screen();
            EngineHost.RunFrame();
            Assert.Same(login, XMain.instance.login);
            login.onClickNormalLogin();
            login.inputAccount.value = "tester";
            login.inputPassword.value = "secret";
            login.onClickNormalLoginOK();
            Assert.True(EngineHost.RunUntil(() => XMain.instance.isInLobby(), 600));
            Public.BundleLoader.Create("LobbyPanel", null);
            Assert.True(EngineHost.RunUntil(() => XMain.instance.lobby != null && XMain.instance.lobby.isRecvBasicInfo, 600));
            tickets = TicketCount();
            LobbyJoinedPartsTests.Dispatch(GoldPigPageTests.Service(), Ticket(92100001));      // this session's one ticket
            Assert.Equal("1", tickets.text);
            EngineHost.RunFrames(10);
            Assert.False(RoundsTests.ServerSaid("GET ErrorReport"));
            PanelLottery.clear();
        });
    }
}

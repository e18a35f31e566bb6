using System.Reflection;
using UnityEngine;
using Utility;
using Xunit;

/// <summary>
/// XMain in the lobby when its link to the server stand-in drops: the transport reconnects, and
/// meanwhile XMain shows the loading with system message 12010.
/// </summary>
public class ReconnectTests
{
    [Fact]
    public void ADroppedLinkShowsTheLoadingUntilTheSessionIsResumed()
    {
        RoundsTests.LoggedIn(() =>
        {
            UILabel message = XMain.instance._loading.transform.Find("lblMsg").GetComponent<UILabel>();
            // The lobby's loading ends, as GameSelect.HideLoading ends it (the host's part too).
            Program.LobbyLoaded();
            Assert.False(XMain.instance.isLoadingShowing());

            // The link drops under the transport (its socket closes, as a lost network does).
            MyMainController controller = (MyMainController)typeof(XMain)
                .GetField("controller", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(XMain.instance);
            ((A.TcpSocket)typeof(A.Link).GetField("socket", BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(controller.serviceManager.link)).Close();

            Assert.True(EngineHost.RunUntil(() => XMain.instance.isLoadingShowing(), 120));
            Assert.Equal(RentetiaUtility.GetSystemMsg(12010), message.text);
            // After 5 to 10 s the hello with the session: resumed, the loading goes.
            Assert.True(EngineHost.RunUntil(() => !XMain.instance.isLoadingShowing(), 900));
            Assert.True(RoundsTests.ServerSaid("hello, session resumed"));
            Assert.True(XMain.instance.isInLobby());
            Assert.False(UIMsgBox.IsShow());
            EngineHost.RunFrames(10);
            Assert.False(RoundsTests.ServerSaid("GET ErrorReport"));
        });
    }
}

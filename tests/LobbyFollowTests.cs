using System.Reflection;
using Lobby;
using UnityEngine;
using Xunit;

/// <summary>
/// The lobby's follow panel, run on XMain's tick against the server stand-in: its first pass asks
/// for players to follow, and a player's follow button then asks to follow that player.
/// </summary>
public class LobbyFollowTests
{
    [Fact]
    public void TheFollowPanelAsksForFollowsThenTakesAFollowButton()
    {
        RoundsTests.LoggedIn(() =>
        {
            Lobby.Lobby lobby = XMain.instance.lobby;
            Program.LobbyLoaded();
            lobby.ChatRoom = LobbyPanelsTests.Child<ChatRoom>(lobby.gameObject, "ChatRoom");

            // The follow panel as the lobby prefab holds it: its widget, the slots' parent and
            // the slot prefab.
            var go = new GameObject("FollowPanel");
            go.SetActive(false);
            go.transform.parent = lobby.transform;
            FollowPanel panel = go.AddComponent<FollowPanel>();
            panel.wideget = go.AddComponent<UIWidget>();
            panel.followPanel = Scene.Child(go, "Units");
            panel.unit = new GameObject("FollowUnit");
            Scene.Fill(panel.unit.AddComponent<FollowUnit>());
            go.SetActive(true);
            lobby.followPanel = panel;

            // Its first pass asks for random players to follow; the stand-in has none online
            // (00 79 02 00), which a manual follow waits for.
            Assert.True(EngineHost.RunUntil(() => RoundsTests.ServerSaid("follow 2 refused") && panel.isFristListenEnd && !panel.isSendRequest, 300));

            // An update about the account itself (00 79 0D room rank, 4 bytes, money, its name, as
            // its basic info gives it) only sets its room: no unfollow of itself is sent.
            BasicInfo.playerName = "tester";
            LobbyJoinedPartsTests.Dispatch(GoldPigPageTests.Service(), A.NetUtil.Concat(new byte[] { 0, 121, 13, 5, 0, 0, 0, 0, 0 }, A.NetUtil.ToBytes(0L), System.Text.Encoding.Unicode.GetBytes("tester")));
            Assert.Equal(5, BasicInfo.gameNoInServer);

            // A player's follow button in the chat room's player list.
            PlayerButton button = LobbyPanelsTests.Child<PlayerButton>(lobby.gameObject, "BtnFollow");
            Scene.Fill(button);
            typeof(PlayerButton).GetField("m_BtnType", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(button, PlayerButton.PlayerBtnType.Follow);
            button.SetPlayer("Bob", PlayerRelationship.None);
            UIMsgBox.ClearMsgBox();     // what earlier tests left shown
            UICamera.Notify(button.GetComponentInChildren<UIButton>().gameObject, "OnClick", null);
            Assert.False(UIMsgBox.IsShow());
            // Bob is not online there: the follow fails (21163).
            Assert.True(EngineHost.RunUntil(() => RoundsTests.ServerSaid("follow 1 of Bob refused") && UIMsgBox.IsShow(), 300));
            Assert.Equal(Utility.RentetiaUtility.GetSystemMsg(21163), XMain.instance.GetComponentInChildren<UIMsgBox>(true).m_Message.text);
            Assert.False(RoundsTests.ServerSaid("main 0,121,0"));
            Assert.False(RoundsTests.ServerSaid("GET ErrorReport"));
        });
    }
}

using System.Text;
using Lobby;
using UnityEngine;
using Xunit;

/// <summary>
/// The lobby's mail and bag used as a user would, logged in to the server stand-in.
/// </summary>
public class LobbyMailTests
{
    /// <summary>
    /// A gift card used from the bag: its box sends the gift to the name given and shows the
    /// loading overlay; the server's answer (21, 1) shows its text and ends the overlay.
    /// </summary>
    [Fact]
    public void AGiftSentFromTheBagEndsItsLoadingOnTheAnswer()
    {
        Lobby33aTests.LoggedInAtLevel30(lobby =>
        {
            lobby.functionPanel = Scene.Child(lobby.gameObject, "FunctionPanel");
            Lobby20aTests.Dispatch(Lobby33aTests.Service(), A.br.aoi(new byte[] { 0, 21, 99 }, A.br.aol(60001), A.br.aoj(200000), Lobby20aTests.Str("Rose")));
            ItemPanel.addItem(60001, 1, true);

            GameObject bag = Scene.Child(lobby.gameObject, "PanelItems");
            bag.SetActive(false);
            var items = bag.AddComponent<ItemPanel>();
            items.panelEnd = Scene.Child(bag, "End");
            items.showCard = Lobby20bTests.Child<PanelShowCard>(bag, "ShowCard");
            Scene.Fill(items.showCard);
            items.showCard.btnUse.AddComponent<UIButton>();
            Lobby20bTests.Child<Public.SystemLabel>(items.showCard.btnUse, "Caption");
            bag.SetActive(true);
            items.showCard.show("Rose\nA gift", "DefaultGift2", true, 60001);     // the bag's card clicked
            items.onClickUse();
            Public.BundleLoader loader = System.Array.Find(XMain.instance.GetComponents<Public.BundleLoader>(), l => l.prefabName == "GiftMsgBox");
            // The box as the bundle holds it, handed over as the loader does once it is made.
            var go = new GameObject("GiftMsgBox");
            go.SetActive(false);
            var box = go.AddComponent<GiftMsgBox>();
            Scene.Fill(box);
            go.SetActive(true);
            loader.onComplete(go);
            EngineHost.RunFrames(2);
            Assert.Same(lobby.functionPanel.transform, go.transform.parent);

            box.inputTarget.value = "Bob";
            box.onClickSend();
            Assert.True(EngineHost.RunUntil(() => RoundsTests.ServerSaid("main 0,21,1 ("), 300));
            Assert.True(XMain.instance.isLoadingShowing());
            Lobby20aTests.Dispatch(Lobby33aTests.Service(), A.br.aoi(new byte[] { 0, 21, 1, 1 }, Encoding.Unicode.GetBytes("Sent")));
            Assert.False(XMain.instance.isLoadingShowing());
            Assert.Null(lobby.preGiftSend);
            Assert.Equal("Sent", XMain.instance.GetComponentInChildren<UIMsgBox>(true).m_Message.text);
            UIMsgBox.ClearMsgBox();
            ItemPanel.Destroy();
        });
    }
}

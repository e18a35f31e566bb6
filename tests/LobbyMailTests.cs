using System.Reflection;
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
        GoldPigPageTests.LoggedInAtLevel30(lobby =>
        {
            lobby.functionPanel = Scene.Child(lobby.gameObject, "FunctionPanel");
            LobbyJoinedPartsTests.Dispatch(GoldPigPageTests.Service(), A.NetUtil.Concat(new byte[] { 0, 21, 99 }, A.NetUtil.ToShortBytes(60001), A.NetUtil.ToBytes(200000), LobbyJoinedPartsTests.Str("Rose")));
            ItemPanel.addItem(60001, 1, true);

            GameObject bag = Scene.Child(lobby.gameObject, "PanelItems");
            bag.SetActive(false);
            var items = bag.AddComponent<ItemPanel>();
            items.panelEnd = Scene.Child(bag, "End");
            items.showCard = LobbyPanelsTests.Child<PanelShowCard>(bag, "ShowCard");
            Scene.Fill(items.showCard);
            items.showCard.btnUse.AddComponent<UIButton>();
            LobbyPanelsTests.Child<Public.SystemLabel>(items.showCard.btnUse, "Caption");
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
            LobbyJoinedPartsTests.Dispatch(GoldPigPageTests.Service(), A.NetUtil.Concat(new byte[] { 0, 21, 1, 1 }, Encoding.Unicode.GetBytes("Sent")));
            Assert.False(XMain.instance.isLoadingShowing());
            Assert.Null(lobby.preGiftSend);
            Assert.Equal("Sent", XMain.instance.GetComponentInChildren<UIMsgBox>(true).m_Message.text);
            UIMsgBox.ClearMsgBox();
            ItemPanel.Destroy();
        });
    }

    /// <summary>
    /// The lobby's mailbox asks for its mail once the server has connected the mail service
    /// (60903): the mail panel, opened from the lobby's mail button, lists the stand-in's welcome
    /// mail; picking it reads it, and its delete, confirmed, removes it. A mail written with a coin
    /// amount below zero is refused with the least amount's message, and nothing is sent.
    /// </summary>
    [Fact]
    public void TheMailPanelReadsAndDeletesTheWelcomeMail()
    {
        GoldPigPageTests.LoggedInAtLevel30(lobby =>
        {
            MailBoxMgr mail = lobby.MailBoxMgr;
            Assert.True(EngineHost.RunUntil(() => mail.m_AllMails.Count == 1, 300));
            Assert.Equal(1, mail.UnReadCount.Value);
            lobby.launchBar = LobbyPanelsTests.Child<LaunchBar>(lobby.gameObject, "LaunchBar");
            lobby.functionPanel = Scene.Child(lobby.gameObject, "FunctionPanel");
            var street = new GameObject("GameSelect");
            street.SetActive(false);
            street.AddComponent<GameSelect>().OnBtnMailBoxClick();
            Public.BundleLoader loader = System.Array.Find(XMain.instance.GetComponents<Public.BundleLoader>(), l => l.prefabName == "PanelMailBox");

            // The panel as the bundle holds it, its list as the chat prefabs hold one, a row a mail.
            var go = new GameObject("PanelMailBox");
            go.SetActive(false);
            var panel = go.AddComponent<MailBoxMain>();
            var list = LobbyPanelsTests.Child<UIMailBoxList>(go, "List");
            var row = new GameObject("Row");
            row.SetActive(false);
            Scene.Fill(row.AddComponent<UIMailBoxListItem>());
            object[] args = { go, null, null, null, new[] { row } };
            list.m_WrapContent = (EnhancedWrapContent)typeof(LobbyPanelsTests).GetMethod("ScrollList", BindingFlags.NonPublic | BindingFlags.Static)
                .MakeGenericMethod(typeof(EnhancedWrapContent)).Invoke(null, args);
            list.m_ScrollView = (UIScrollView)args[1];
            list.m_ScrollViewBound = (UIWidget)args[2];
            list.m_Pool = (Utility.PrefabInstancePool)args[3];
            typeof(MailBoxMain).GetField("m_MailBoxList", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(panel, list);
            Scene.Fill(panel);
            go.SetActive(true);
            loader.onComplete(go);
            EngineHost.RunFrames(2);
            Assert.Same(lobby.functionPanel.transform, go.transform.parent);

            UIMailBoxListItem item = go.GetComponentInChildren<UIMailBoxListItem>();
            Assert.Equal(Server.StandInServer.MailSender, item.Info.m_sender);
            item.GetComponentInChildren<UIToggle>().value = true;      // the row picked
            Assert.True(EngineHost.RunUntil(() => mail.UnReadCount.Value == 0, 300));
            Assert.Equal(MailStatus.Read, item.Info.Status.Value);

            UIButton delete = (UIButton)typeof(UIMailDisplayer).GetField("m_BtnDelete", BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(go.GetComponentInChildren<UIMailDisplayer>());
            EventDelegate.Execute(delete.onClick);
            UICamera.Notify(XMain.instance.GetComponentInChildren<UIMsgBox>(true).m_OkBtn.gameObject, "OnClick", null);
            Assert.True(EngineHost.RunUntil(() => mail.m_AllMails.Count == 0, 300));
            Assert.True(RoundsTests.ServerSaid("mail 3, 1 sent back, 0 in the mailbox"));

            UIWriteMail write = panel.m_WriteMail;
            write.Init("Bob");
            foreach (var (field, text) in new[] { ("m_inputContent", "Coins"), ("m_inputItemCount", "-5000") })
                ((UIInput)typeof(UIWriteMail).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(write)).value = text;
            write.OnBtnSendMailClick();
            Assert.Equal(Utility.RentetiaUtility.GetSystemMsg(170009), XMain.instance.GetComponentInChildren<UIMsgBox>(true).m_Message.text);
            Assert.False(XMain.instance.isLoadingShowing());
            UIMsgBox.ClearMsgBox();
            UnityEngine.Object.DestroyImmediate(street);
        });
    }
}

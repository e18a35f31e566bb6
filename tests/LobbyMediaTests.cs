using System;
using System.Linq;
using System.Reflection;
using GoldPig;
using Lobby;
using Public;
using UnityEngine;
using Xunit;

/// <summary>
/// The photo host (setting PhotoURL) and the media host (MediaURL) served by the server stand-in,
/// through start/'s host code, the chat room built as LobbyPanelsTests builds its prefab: another
/// player's chat line shows the photo kept for that name, a gold pig reward shared to the chat is
/// uploaded and its line shows the picture kept, a voice line played asks the stand-in for it.
/// </summary>
public class LobbyMediaTests
{
    const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Instance;

    static object LobbyPanels(string method, params object[] args)
    {
        return typeof(LobbyPanelsTests).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
    }

    static GameObject Item<T>(params string[] widgets)
    {
        return (GameObject)typeof(LobbyPanelsTests).GetMethod("Item", BindingFlags.NonPublic | BindingFlags.Static)
            .MakeGenericMethod(typeof(T)).Invoke(null, new object[] { widgets });
    }

    static void Click(GameObject button)
    {
        UICamera.Notify(button, "OnClick", null);
    }

    /// <summary>The chat room in the lobby, with these rows (their sender photo a texture) and parts.</summary>
    static ChatRoom Room(GameObject[] rows, params Type[] parts)
    {
        Lobby.Lobby lobby = XMain.instance.lobby;
        lobby.functionPanel = new GameObject("FunctionPanel");
        lobby.functionPanel.transform.parent = lobby.transform;
        GameObject prefab = (GameObject)LobbyPanels("ChatRoomPrefab");
        Utility.PrefabInstancePool pool = prefab.transform.Find("Messages/Pool").GetComponent<Utility.PrefabInstancePool>();
        pool.prefabs = pool.prefabs.Concat(rows).ToArray();
        foreach (GameObject row in pool.prefabs)
            LobbyPanelsTests.Child<UITexture>(row.transform.Find("senderIcon").gameObject);
        foreach (Type part in parts)
            new GameObject(part.Name).AddComponent(part).transform.parent = prefab.transform;
        lobby.ChatRoom = NGUITools.AddChild(lobby.functionPanel, prefab).GetComponent<ChatRoom>();
        lobby.ChatRoom.gameObject.SetActive(true);
        Program.LobbyLoaded();
        UILabel title = lobby.ChatRoom.GetComponentInChildren<UIChatTopBar>().transform.Find("Title").GetComponent<UILabel>();
        Assert.True(EngineHost.RunUntil(() => title.text == "Channel 1", 300));
        return lobby.ChatRoom;
    }

    /// <summary>The shown row of a kind, once there is one.</summary>
    static T Row<T>(ChatRoom room) where T : MessageItem
    {
        Func<T> row = () => room.GetComponentInChildren<MessageListView>().GetComponentsInChildren<T>().FirstOrDefault(item => item.Content != null);
        Assert.True(EngineHost.RunUntil(() => row() != null, 300));
        return row();
    }

    static UITexture Photo(MessageItem row)
    {
        return row.transform.Find("senderIcon").GetComponentInChildren<UITexture>();
    }

    [Fact]
    public void AnotherPlayersLineShowsThePhotoTheStandInKeepsForTheName()
    {
        RoundsTests.LoggedIn(() =>
        {
            ChatRoom room = Room(new[] { Item<TextMessageItem>("container", "contentBg", "timeLabel", "senderIcon", "senderNameLabel", "textContent") });
            // A line of Player 5 in the channel, as the server sends it: the photo's gender is asked,
            // then the photo; the stand-in answers with the url of the blank photo it keeps.
            LobbyJoinedPartsTests.Dispatch(GoldPigPageTests.Service(), A.NetUtil.Concat(new byte[] { 0, 0x11, 2, 1, 255, 255, 255 }, LobbyJoinedPartsTests.Str("Player 5"),
                new byte[] { 3, 255, 255, 255 }, LobbyJoinedPartsTests.Str(":"), new byte[] { 3, 255, 255, 255 }, LobbyJoinedPartsTests.Str("hi"), new byte[] { 0 }));
            UITexture photo = Photo(Row<TextMessageItem>(room));
            Assert.True(EngineHost.RunUntil(() => photo.mainTexture != null, 300));
            Assert.True(RoundsTests.ServerSaid("photo of " + UITextureWithUserPhoto.getMD5("Player 5") + ": 2\thttp://127.0.0.1:"));
            Assert.True(RoundsTests.ServerSaid("GET photos/"));
            Assert.True(photo.enabled);
            Assert.Equal(1, photo.mainTexture.width);
            Assert.False(RoundsTests.ServerSaid("GET ErrorReport"));
        });
    }

    [Fact]
    public void AGoldPigRewardSharedToTheChatIsUploadedAndItsLineShowsIt()
    {
        GoldPigPageTests.LoggedInAtLevel30(lobby =>
        {
            ChatRoom room = Room(new[] { Item<SelfCustomStickerMessageItem>("container", "contentBg", "timeLabel", "senderIcon",
                "senderNameLabel", "stickerImage") }, typeof(CustomStickerMessageSender), typeof(CustomStickerManager));
            // The account's gold pig cashed in from its info (as GoldPigPageTests), its reward shown.
            PlayerInfoMgr info = GoldPigPageTests.PlayerInfo(lobby);
            UIGoldPig page = info.m_UIGoldPig;
            lobby.OpenPlayerInfo("tester", 0, TriggerSource.Unknow);
            LobbyJoinedPartsTests.Dispatch(GoldPigPageTests.Service(), A.NetUtil.Concat(new byte[] { 0, 0x31, 1, 0, 30, 0, 0 }, A.NetUtil.ToBytes(0L), LobbyJoinedPartsTests.Str("tester")));
            Assert.True(EngineHost.RunUntil(() => RoundsTests.ServerSaid("main 0,49,0 (16 bytes) taken"), 300));
            Click(info.TabSelf.buttons[5]);
            Assert.True(EngineHost.RunUntil(() => page.m_txtName.text == "tester", 300));
            page.m_Pig.ChangeGoldEnd();
            Click(page.m_btnGame.gameObject);
            Assert.True(EngineHost.RunUntil(() => page.GetComponentInChildren<GoldPigRewardMain>() != null, 300));
            GoldPigRewardMain reward = page.GetComponentInChildren<GoldPigRewardMain>();
            Assert.True(EngineHost.RunUntil(() => reward.m_txtCount.gameObject.activeSelf, 300));
            Click(reward.m_goEnvelopeLayer.GetComponentInChildren<GoldPigEnvelope>().gameObject);
            Assert.True(EngineHost.RunUntil(() => reward.m_Rewards[1].go.activeSelf, 300));

            // Its buttons enabled (the reveal clip's event at 0.8), shared to the chat: the screen
            // shot (scaled to 800x450) is uploaded, kept by the stand-in under its CRC-32 and sent
            // as the account's picture line; the line downloads it.
            typeof(GoldPigRewardMain).GetMethod("SetBtnEnabled", Any).Invoke(reward, null);
            Click(reward.m_Rewards[1].btnChat.gameObject);
            SelfCustomStickerMessageItem row = Row<SelfCustomStickerMessageItem>(room);
            string file = ((CustomStickerMessage)row.Content).StickerFileName;
            Assert.True(RoundsTests.ServerSaid("sticker " + file + ".png of tester kept at order 8"));
            var picture = (UITexture)typeof(SelfCustomStickerMessageItem).GetField("stickerImage", Any).GetValue(row);
            Assert.True(EngineHost.RunUntil(() => picture.mainTexture != null, 300));
            Assert.True(RoundsTests.ServerSaid("GET uploads/album/" + file + ".png -> "));
            Assert.Equal(new[] { 800, 450 }, new[] { picture.mainTexture.width, picture.mainTexture.height });
            Assert.False(reward.m_Rewards[1].btnChat.isEnabled);
            UIMsgBox.ClearMsgBox();
        });
    }

    [Fact]
    public void AVoiceLinePlayedAsksTheStandInForTheVoice()
    {
        GoldPigPageTests.LoggedInAtLevel30(lobby =>
        {
            ChatRoom room = Room(new GameObject[0]);
            // The account's voice line (as LobbyPanelsTests sends it; the account's name from its basic
            // info), touched: the stand-in holds no such voice (none can be recorded on this
            // device), so the line shows the failure.
            ChatRoom.GetMessageSender<CustomVoiceMessageSender>().SendCustomSticker("Voice1");
            SelfCustomVoiceMessageItem row = Row<SelfCustomVoiceMessageItem>(room);
            Click(((UISprite)typeof(SelfCustomVoiceMessageItem).GetField("backgroundSprite", Any).GetValue(row)).gameObject);
            CustomVoiceMessage voice = (CustomVoiceMessage)row.Content;
            Assert.True(EngineHost.RunUntil(() => voice.Status.Value == CustomVoiceMessage.VoiceStatus.Failed, 300));
            Assert.True(RoundsTests.ServerSaid("GET uploads/voice/Voice1.mp3 -> 404"));
        });
    }
}

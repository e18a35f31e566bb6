using Lobby;
using UnityEngine;
using Xunit;

/// <summary>
/// The lobby's gained item panel used as a user would.
/// </summary>
public class LobbyGainedItemTests
{
    /// <summary>
    /// A gift gained shows the panel of the new item with its picture: the panel clears its
    /// placeholder when it is made, before ItemPanel shows the item on it, not after.
    /// </summary>
    [Fact]
    public void AGainedItemShowsItsPicture()
    {
        Lobby.Lobby lobby;
        MyMainController controller;
        MainService main = LobbyJoinedPartsTests.Setup(out lobby, out controller);
        string[] mirrors = LobbyJoinedPartsTests.RefuseDownloads();
        UIMsgBox.loadingLobby = true;       // the box its closing shows is held
        ItemPanel.Destroy();
        LobbyJoinedPartsTests.Dispatch(main, A.NetUtil.Concat(new byte[] { 0, 21, 99 }, A.NetUtil.ToShortBytes(60001), A.NetUtil.ToBytes(200000), LobbyJoinedPartsTests.Str("Rose")));

        ItemPanel.addItem(60001, 1);
        Public.BundleLoader loader = XMain.instance.GetComponent<Public.BundleLoader>();
        Assert.Equal("PanelAddItem", loader.prefabName);
        // The prefab as the bundle holds it, handed over as the loader does once it is made.
        var go = new GameObject("PanelAddItem");
        go.SetActive(false);
        var panel = go.AddComponent<AddItemPanel>();
        panel.card = LobbyPanelsTests.Child<UISprite>(go, "card");
        panel.card.spriteName = "card";
        panel.msg = LobbyPanelsTests.Child<UILabel>(go, "msg");
        panel.tweenerNode = LobbyPanelsTests.Child<Transform>(go, "tween").gameObject;
        panel.tweenerAlpha = panel.tweenerNode.AddComponent<TweenAlpha>();
        go.SetActive(true);
        loader.onComplete(go);
        EngineHost.RunFrames(2);
        Assert.Same(lobby.functionPanel.transform, go.transform.parent);
        Assert.EndsWith("Rose", panel.msg.text);
        Assert.Equal("DefaultGift2", panel.card.spriteName);

        Assert.True(EngineHost.RunUntil(() => XMain.instance.GetComponent<Public.BundleLoader>() == null, 300));
        panel.onClose();
        ItemPanel.Destroy();
        Utility.RentetiaUtility.baseUrl = mirrors;
        LobbyJoinedPartsTests.Cleanup(lobby);
    }
}

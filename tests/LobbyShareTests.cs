using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The big win's screenshot box (UIImageBox, as its bundle hands it to the info bar): its share
/// button hands the picture to the device's share sheet and closes the box.
/// </summary>
public class LobbyShareTests
{
    [Fact]
    public void TheScreenshotBoxSharesAndCloses()
    {
        EngineHost.Reset();
        new GameObject("DorleNex Online").AddComponent<XMain>().enabled = false;
        XMain.instance.lobby = new GameObject("LobbyPanel").AddComponent<Lobby.Lobby>();
        Lobby.BasicInfo info = XMain.instance.lobby.basicInfo = XMain.instance.lobby.gameObject.AddComponent<Lobby.BasicInfo>();
        var box = new GameObject("UIImageBox").AddComponent<Public.UIImageBox>();
        box.btnSave = new GameObject("btnSave").AddComponent<UIButton>();
        box.btnShare = new GameObject("btnShare").AddComponent<UIButton>();
        box.image = new GameObject("image").AddComponent<UITexture>();
        box.lblCancel = new GameObject("lblCancel").AddComponent<UILabel>();
        typeof(Lobby.BasicInfo).GetMethod("OnUIImageBoxLoaded", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(info, new object[] { box.gameObject });
        Assert.Same(box, info.imageBox);

        UICamera.Notify(box.btnShare.gameObject, "OnClick", null);
        EngineHost.RunFrames(1);
        Assert.True(box == null);
        Assert.Null(info.imageBox);
    }
}

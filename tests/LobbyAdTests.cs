using System;
using System.Reflection;
using Activity;
using Lobby;
using UnityEngine;
using Xunit;

/// <summary>
/// The lobby-entry ads that GameSelect's end of loading (HideLoading) checks, with the lobby's parts
/// as LobbyPanel holds them.
/// </summary>
public class LobbyAdTests
{
    const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, Any).SetValue(target, value);
    }

    static object Get(object target, string field)
    {
        return target.GetType().GetField(field, Any).GetValue(target);
    }

    static GameObject Child(GameObject parent, string name, bool active = true)
    {
        var go = new GameObject(name);
        go.SetActive(active);
        go.transform.parent = parent == null ? null : parent.transform;
        return go;
    }

    /// <summary>
    /// The gold pig page shows on the first lobby entry; not on the second, nor on a new login's
    /// first entry once its "don't show again" is set.
    /// </summary>
    [Fact]
    public void GoldPigPageShowsOnTheFirstLobbyEntry()
    {
        Lobby.Lobby lobby;
        MyMainController controller;
        MainService main = LobbyJoinedPartsTests.Setup(out lobby, out controller);
        GameSelect.Dispose();       // a new login's first entry
        // The boot scene's photo picker and UI camera (Program.Boot), where the root has none.
        if (XMain.instance.imagePicker == null)
            XMain.instance.imagePicker = Child(XMain.instance.gameObject, "ImagePicker", false).AddComponent<Public.ImagePicker>();
        if (XMain.instance.GetComponentInChildren<UICamera>(true) == null)
            Child(XMain.instance.gameObject, "UICamera").AddComponent<Camera>().gameObject.AddComponent<UICamera>();
        LobbyJoinedPartsTests.Dispatch(main, A.NetUtil.Concat(new byte[] { 0, 3, 1 }, A.NetUtil.ToShortBytes(0), new byte[] { 0 }, A.NetUtil.ToBytes(0L), A.NetUtil.ToBytes(0L),
            new byte[] { 0 }, LobbyJoinedPartsTests.Str("tester\tTester\tphoto"), A.NetUtil.ToBytes(DateTimeOffset.UtcNow.ToUnixTimeSeconds())));
        lobby.backgroundPanel = Child(lobby.gameObject, "Background");
        lobby.launchBar = Child(lobby.gameObject, "LaunchBar").AddComponent<LaunchBar>();
        lobby.followPanel = Child(lobby.gameObject, "FollowPanel", false).AddComponent<FollowPanel>();
        Child(lobby.gameObject, "Notifications").AddComponent<GoldPigLobbyNotification>();
        GameObject prefab = Child(null, "GoldPigAdvertisingPage", false);
        var page = prefab.AddComponent<GoldPigAdvertisingPage>();
        Set(page, "goToButton", Child(prefab, "GoTo").AddComponent<UIButton>());
        Set(page, "closeButton", Child(prefab, "Close").AddComponent<UIButton>());
        Set(page, "dontShowAgain", Child(prefab, "DontShowAgain").AddComponent<UIToggle>());
        Set(Child(lobby.gameObject, "AdvertisingPageProvider").AddComponent<AdvertisingPageProvider>(), "advertisingPagesPrefab", new[] { prefab });
        var news = Child(null, "NEWS").AddComponent<JSNewsShowFast>();
        news.NEWSRoot = Child(news.gameObject, "Root");

        // The game street, inactive as its Awake wants its buttons; its games already laid out.
        GameObject street = Child(null, "GameSelect", false);
        var select = street.AddComponent<GameSelect>();
        select.gameTable = Child(street, "Table").AddComponent<UITable>();
        select.btnGuide = Child(street, "btnGuide");
        select.btnNews = Child(street, "btnNews");
        select.btnNews.AddComponent<BoxCollider>();
        Child(select.btnNews, "icon").AddComponent<UISprite>();
        select.btnACode = Child(street, "btnACode");
        select.btnPuzzle = Child(street, "btnPuzzle");
        Set(select, "mGameEntries", new GameEntry[0]);
        Set(select, "isLoadAllGame", true);
        MethodInfo hideLoading = typeof(GameSelect).GetMethod("HideLoading", Any);
        Utility.Settings settings = XMain.instance.localSetting;
        settings.DontShowAgainGoldPig = false;
        try
        {
            hideLoading.Invoke(select, null);
            GoldPigAdvertisingPage shown = lobby.functionPanel.GetComponentInChildren<GoldPigAdvertisingPage>();
            Assert.NotNull(shown);
            EngineHost.RunFrame();      // the page's Start joins its buttons
            EventDelegate.Execute(((UIButton)Get(shown, "closeButton")).onClick);      // the page's close
            EngineHost.RunFrame();
            Assert.Null(lobby.functionPanel.GetComponentInChildren<GoldPigAdvertisingPage>());

            hideLoading.Invoke(select, null);       // the second entry
            Assert.Null(lobby.functionPanel.GetComponentInChildren<GoldPigAdvertisingPage>());

            GameSelect.Dispose();
            Set(select, "mGameEntries", new GameEntry[0]);
            settings.DontShowAgainGoldPig = true;
            hideLoading.Invoke(select, null);
            Assert.Null(lobby.functionPanel.GetComponentInChildren<GoldPigAdvertisingPage>());
        }
        finally
        {
            settings.DontShowAgainGoldPig = false;
            GameSelect.Dispose();
            UnityEngine.Object.DestroyImmediate(street);
            UnityEngine.Object.DestroyImmediate(news.gameObject);
            UnityEngine.Object.DestroyImmediate(prefab);
            LobbyJoinedPartsTests.Cleanup(lobby);
        }
    }
}

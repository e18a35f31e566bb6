using System.Collections.Generic;
using Lobby;
using UnityEngine;
using Xunit;

/// <summary>
/// The lobby's bag opened from the launch bar.
/// </summary>
public class LobbyBagTests
{
    /// <summary>
    /// The bag as the lobby holds it (panelItems): the card detail, the end panel, the bag with
    /// its grid and one tab (the items' tab 0), the card list and the switch's caption.
    /// </summary>
    static ItemPanel Bag(Lobby.Lobby lobby)
    {
        var go = new GameObject("PanelItems");
        go.SetActive(false);
        go.transform.parent = lobby.functionPanel.transform;
        var bag = go.AddComponent<ItemPanel>();
        bag.showCard = LobbyPanelsTests.Child<PanelShowCard>(go, "ShowCard");
        PanelShowCard card = bag.showCard;
        card.card = LobbyPanelsTests.Child<UISprite>(card.gameObject, "Card");
        card.title = LobbyPanelsTests.Child<UILabel>(card.gameObject, "Title");
        card.number = LobbyPanelsTests.Child<UILabel>(card.gameObject, "Number");
        card.descList = LobbyPanelsTests.Child<UITextList>(card.gameObject, "Desc");
        card.descList.textLabel = LobbyPanelsTests.Child<UILabel>(card.descList.gameObject);
        card.cardNode = card.card.gameObject;
        card.inputNode = new GameObject("Input");
        card.inputNode.transform.parent = card.transform;
        card.btnUse = LobbyPanelsTests.Child<UIButton>(card.gameObject, "Use").gameObject;
        LobbyPanelsTests.Child<UILabel>(card.btnUse).gameObject.AddComponent<Public.SystemLabel>();
        card.gameObject.SetActive(false);
        bag.panelEnd = new GameObject("End");
        bag.panelEnd.transform.parent = go.transform;
        bag.m_goBag = new GameObject("Bag");
        bag.m_goBag.transform.parent = go.transform;
        bag.itemGrid = LobbyPanelsTests.Child<UIGrid>(bag.m_goBag, "Grid");
        bag.m_goCardList = new GameObject("CardList");
        bag.m_goCardList.transform.parent = go.transform;
        bag.m_txtBtnSwitchCaption = LobbyPanelsTests.Child<UILabel>(go, "Caption");
        bag.tabObj = LobbyPanelsTests.Child<ItemPanelTab>(go, "Tabs");
        bag.tabObj.itemPanel = bag;
        bag.tabObj.txtTabs = new TextAsset("ID\tOn\tTitle\n0\t1\tItems");
        bag.tabObj.grid = LobbyPanelsTests.Child<UIGrid>(bag.tabObj.gameObject, "Grid");
        bag.tabObj.btnPrefab = LobbyPanelsTests.Child<UISprite>(bag.tabObj.grid.gameObject, "0").gameObject;
        LobbyPanelsTests.Child<UILabel>(bag.tabObj.btnPrefab);
        // The row prefab: a cell with its empty card and the card's count.
        var row = new GameObject("Item");
        row.transform.parent = lobby.transform;
        UISprite empty = LobbyPanelsTests.Child<UISprite>(row, "card");
        empty.spriteName = "card";
        LobbyPanelsTests.Child<UILabel>(empty.gameObject, "count");
        bag.prefabItem = row;
        lobby.panelItems = go;
        return bag;
    }

    static UISprite Row(ItemPanel bag)
    {
        Assert.Equal(1, bag.itemGrid.transform.childCount);
        return bag.itemGrid.transform.GetChild(0).GetComponentInChildren<UISprite>(true);
    }

    /// <summary>
    /// A card's detail opened in the bag and left open, the card list shown, the bag closed by its
    /// back button: opened again from the launch bar, it shows the bag's rows and no detail.
    /// </summary>
    [Fact]
    public void TheBagOpensOnItsRowsWithoutTheDetailLeftOpen()
    {
        Lobby.Lobby lobby;
        MyMainController controller;
        EngineHost.Reset();     // no object an earlier test left logs into this test's listener
        MainService main = LobbyJoinedPartsTests.Setup(out lobby, out controller);
        var errors = new List<string>();
        Application.LogCallback log = (text, stack, type) =>
        {
            if (type == LogType.Exception || type == LogType.Error)
                errors.Add(text + stack);
        };
        Application.logMessageReceived += log;
        ItemPanel.Destroy();
        lobby.launchBar = LobbyPanelsTests.Child<LaunchBar>(lobby.gameObject);
        ItemPanel bag = Bag(lobby);
        LobbyJoinedPartsTests.Dispatch(main, A.NetUtil.Concat(new byte[] { 0, 21, 99 }, A.NetUtil.ToShortBytes(60001), A.NetUtil.ToBytes(200000), LobbyJoinedPartsTests.Str("Rose")));
        ItemPanel.addItem(60001, 2, true);

        lobby.launchBar.switchItem(null);
        EngineHost.RunFrame();
        UICamera.Notify(Row(bag).gameObject, "OnClick", null);
        Assert.True(bag.showCard.gameObject.activeSelf);
        Assert.StartsWith("Rose", bag.showCard.title.text);
        bag.OnBtnSwitchClick();
        bag.onClickBack();
        Assert.False(bag.gameObject.activeSelf);

        lobby.launchBar.switchItem(null);
        EngineHost.RunFrame();
        Assert.True(bag.gameObject.activeSelf);
        Assert.False(bag.showCard.gameObject.activeSelf);
        Assert.False(bag.m_goCardList.activeSelf);
        UISprite rose = Row(bag);
        Assert.True(rose.gameObject.activeInHierarchy);
        Assert.Equal("DefaultGift2", rose.spriteName);
        Assert.Equal("2", rose.GetComponentInChildren<UILabel>().text);
        Assert.Empty(errors);

        Application.logMessageReceived -= log;
        ItemPanel.Destroy();
        LobbyJoinedPartsTests.Cleanup(lobby);
    }
}

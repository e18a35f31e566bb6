using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class GamesMoreTests
{
    static void Put(List<byte> p, long v, int n)
    {
        for (int i = n - 1; i >= 0; i--)
            p.Add((byte)(v >> (8 * i)));
    }

    static object Field(object o, string name)
    {
        return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
    }

    static void SetField(object o, string name, object value)
    {
        o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(o, value);
    }

    static void PutName(List<byte> p, string name)
    {
        byte[] text = System.Text.Encoding.Unicode.GetBytes(name);
        Put(p, text.Length, 2);
        p.AddRange(text);
    }

    [Fact]
    public void DralanoRoomListPutsTheScheduledBossFirstAndDropsARepeatedName()
    {
        var go = new GameObject();
        go.SetActive(false);
        var room = go.AddComponent<Dralano.Game52Room>();
        var notice = room.m_NoticeRoom = go.AddComponent<Dralano.Game52NoticeRoom>();
        room.m_List = notice.m_List = go.AddComponent<SliderPanel>();
        var n = new List<byte> { 0, 0 };
        PutName(n, "Dragon"); PutName(n, "21:00"); Put(n, 900000, 4); Put(n, 30, 2);
        byte[] noticePacket = n.ToArray();
        notice.recvNoticeRoomListData(ref noticePacket);
        var r = new List<byte> { 0 };
        Put(r, 0, 2);
        foreach (string name in new[] { "Slime 1", "Dragon 2", "Slime 1" })
        {
            PutName(r, name); r.Add(52); Put(r, 5000, 4); Put(r, 1200, 4); Put(r, 20, 2); Put(r, 3, 2);
        }
        byte[] roomPacket = r.ToArray();

        room.recvRoomListData(ref roomPacket);

        Assert.Equal(900000, Assert.Single(notice.m_listNoticRoomData).m_nBossMaxHP);
        Assert.Equal(new List<string> { "Dragon 2", "Slime 1" }, (List<string>)Field(room, "m_RoomName"));
        var rooms = (Dictionary<string, Dralano.Game52Room.RoomData>)Field(room, "m_dicRoomData");
        Assert.Equal(1200, rooms["Dragon 2"].m_nBossCurrentHP);
        Assert.Equal(3, rooms["Dragon 2"].m_nPeopleCurrentNumber);
        Assert.Equal(1, rooms["Slime 1"].m_nRoomID);
    }

    [Fact]
    public void Game21CentreBonusAnswerSetsTheCentreSymbolAndTheThreeByteValue()
    {
        var center = new GameObject().AddComponent<Game21.Game21Center>();
        center.m_FrameMgr = new GameObject().AddComponent<Game21.ASTheFrameMgr>();
        center.m_FrameMgr.singleFields = new Game21.ASTheFrame[9];
        for (int i = 0; i < 9; i++)
            center.m_FrameMgr.singleFields[i] = new GameObject().AddComponent<Game21.ASTheFrame>();
        center.m_StarShine = new GameObject().AddComponent<Game21.ASStarShine>();
        center.m_StarShine.gameObject.SetActive(false);

        XMain.isDestroy = true;     // no lobby: sounds play without XMain's settings
        bool ignored;
        try
        {
            center.EventRecivePacket(new byte[] { 23, 7, 9, 9, 9 });
            ignored = center.m_FrameMgr.singleFields[4].sp == -1 && center.ActionBouns.flag1 == 0;
            center.EventRecivePacket(new byte[] { 24, 11, 0x01, 0x02, 0x03 });
        }
        finally { XMain.isDestroy = false; }

        Assert.True(ignored);
        Assert.Equal(11, center.m_FrameMgr.singleFields[4].sp);
        Assert.Equal(0x010203, center.ActionBouns.flag1);
        Assert.False(center.ActionBouns.theBegin);
        Assert.True(center.m_StarShine.gameObject.activeSelf);
    }

    [Fact]
    public void ElmetraBuyCountRefreshListsTheCountsInTheCardsDisplayOrder()
    {
        var go = new GameObject();
        go.SetActive(false);
        var main = go.AddComponent<Elmetra.Game79Main>();
        var page = main.m_selectCardPage = go.AddComponent<Elmetra.SelectCardPage>();
        var cards = (List<Elmetra.CardType>)Field(page, "m_listCardType");
        for (int i = 0; i < 3; i++)
        {
            var card = go.AddComponent<Elmetra.CardType>();
            SetField(card, "m_txtCardBuyCount", go.AddComponent<UILabel>());
            cards.Add(card);
        }
        var data = (Elmetra.Game79GameData)Field(main, "m_gameData");
        var types = new Elmetra.CardTypeData[3];
        int[] server = { 5, 9, 7 };
        for (int i = 0; i < 3; i++)
            types[i] = new Elmetra.CardTypeData { clientTypeNum = i, serverTypeNum = server[i] };
        data.Init(types, new[] { 0, 1, 2 });
        data.SetNewCardSequence(new List<int> { 2, 0, 1 });
        // Type 21: three entries of server card type (2 bytes) and buy count (4 bytes).
        var p = new List<byte> { 21 };
        Put(p, 3, 2);
        Put(p, 5, 2); Put(p, 100, 4);
        Put(p, 9, 2); Put(p, 200, 4);
        Put(p, 7, 2); Put(p, 300, 4);
        byte[] packet = p.ToArray();

        main.NetworkManager(ref packet);

        // Shown in display order: client types 2, 0, 1 are server types 7, 5, 9.
        Assert.Equal(new List<int> { 300, 100, 200 }, (List<int>)Field(main, "m_listHistoryCardBuyCount"));
        Assert.EndsWith(" 300", ((UILabel)Field(cards[0], "m_txtCardBuyCount")).text);
        Assert.EndsWith(" 200", ((UILabel)Field(cards[2], "m_txtCardBuyCount")).text);
    }

    static Public.CGameControlMgr Control(GameObject go)
    {
        var control = go.AddComponent<Public.CGameControlMgr>();
        var score = go.AddComponent<Public.CScoreMgr>();
        SetField(score, "m_txtScore", go.AddComponent<UILabel>());
        SetField(control, "m_Score", score);
        return control;
    }

    [Fact]
    public void Game07ResultReadsTheBoardNumbersJackpotsMoneyAndItsShowScript()
    {
        var go = new GameObject();
        go.SetActive(false);
        var center = go.AddComponent<Game07.Game07Center>();
        var asRef = go.AddComponent<Game07.ASRef>();
        asRef.m_GameControl = Control(go);
        asRef.SpriteBingoLight = new UISprite[0];
        asRef.ASTheFrameMgr = go.AddComponent<Game07.ASTheFrameMgr>();
        asRef.ASTheFrameMgr.singleFields = new Game07.ASTheFrame[3];
        for (int i = 0; i < 3; i++)
        {
            asRef.ASTheFrameMgr.singleFields[i] = go.AddComponent<Game07.ASTheFrame>();
            asRef.ASTheFrameMgr.singleFields[i].theLight = go.AddComponent<UISprite>();
        }
        var p = new List<byte> { 0x14, 1, 2, 3, 4, 5, 6, 7, 8 };
        Put(p, 123456, 4); Put(p, 70000, 3); Put(p, 99000, 4);
        p.AddRange(System.Text.Encoding.Unicode.GetBytes("拉1234"));
        byte[] packet = p.ToArray();
        Game07.ASRef._instance = asRef;
        try
        {
            center.NetworkHandle(ref packet);
        }
        finally { Game07.ASRef._instance = null; }

        // Bytes 1-8 are the numbers of labels 4-11.
        Assert.Equal(new[] { 0, 0, 0, 0, 1, 2, 3, 4, 5, 6, 7, 8 }, (int[])Field(center, "m_Base"));
        Assert.Equal(123456, Field(center, "m_iLineJPScore"));
        Assert.Equal(70000, Field(center, "m_iAthena7JPScore"));
        Assert.Equal(99000, Field(center, "m_iPlayerMoney"));
        Assert.Equal("拉1234", Field(center, "m_sDataString"));
        Assert.True(center.m_bGetResult);
    }

    [Fact]
    public void Game08ResultTurnsItsHexStringIntoReelStopsAfterTheAnimationKind()
    {
        var go = new GameObject();
        go.SetActive(false);
        var main = go.AddComponent<Game08.Game08Main>();
        main.m_aryTxtJP = new Game08.CTxtNumber[3];
        for (int i = 0; i < 3; i++)
        {
            main.m_aryTxtJP[i] = go.AddComponent<Game08.CTxtNumber>();
            SetField(main.m_aryTxtJP[i], "m_label", go.AddComponent<UILabel>());
        }
        var bars = main.m_barManagr = go.AddComponent<Game08.CBarManager>();
        bars.m_aryBarUnit = new Game08.CBarUnit[0];
        bars.p_mother = main;
        SetField(bars, "m_bPlay", true);           // reels already spinning: only targets are set
        var targets = (List<int[]>)Field(bars, "m_listLineTarget");
        for (int i = 0; i < 3; i++)
            targets.Add(new int[3]);
        var p = new List<byte> { 20 };
        Put(p, 500000, 4); Put(p, 300000, 3); Put(p, 150000, 3);
        Put(p, 2000, 4); Put(p, 88000, 4); p.Add(6);
        p.AddRange(System.Text.Encoding.Unicode.GetBytes("F12345678A"));
        byte[] packet = p.ToArray();

        main.NetworkHandle(ref packet);

        Assert.Equal("300000", ((UILabel)Field(main.m_aryTxtJP[1], "m_label")).text);
        Assert.Equal(2000, Field(main, "m_iWinMoney"));
        Assert.Equal(88000, Field(main, "m_iFinalMoney"));
        Assert.Equal(6, Field(main, "m_iHighestLevel"));
        Assert.Equal((int)'F', Field(main, "m_iAnimationKind"));
        // The rest is reel-major hex, 1-based: reel 2 row 2 reads 'A', stop 9.
        Assert.Equal(new[] { new[] { 0, 1, 2 }, new[] { 3, 4, 5 }, new[] { 6, 7, 9 } }, targets);
    }

    [Fact]
    public void Game14LineCellsLevelUpTheirNeighboursWithoutWrappingColumns()
    {
        var go = new GameObject();
        go.SetActive(false);
        var main = go.AddComponent<Game14.Game14Main>();
        var mgr = main.m_SlotMgr = go.AddComponent<Game14.CSlotMgr>();
        mgr.m_Main = main;
        var slots = (List<Game14.CSlotUnit>)Field(mgr, "m_listSlot");
        for (int i = 0; i < 49; i++)
        {
            var point = new Game14.CPointData(1, 0) { m_iLevel = 3 };
            main._CurrentData.m_listPoint.Add(point);
            var slot = go.AddComponent<Game14.CSlotUnit>();
            SetField(slot, "m_Point", point);
            slots.Add(slot);
        }
        // One won cell: index 7 is column 1, row 0.
        main._CurrentData.m_listAllLineIndex.Add(7);

        mgr.PlayLine(main._CurrentData.m_listLineData);
        mgr.OnReadyToBoom();

        // Row 1 (8) and columns 0 and 2 (0, 14) reach level 4; cell 6, column 0's bottom, is not
        // its neighbour.
        Assert.Equal(new List<int> { 8, 0, 14 }, (List<int>)Field(mgr, "m_listBoom"));
        Assert.Equal(4, main._CurrentData.m_listPoint[14].m_iLevel);
        Assert.Equal(3, main._CurrentData.m_listPoint[6].m_iLevel);
        Assert.Equal(3, main._CurrentData.m_listPoint[7].m_iLevel);
        Assert.Equal(4, Field(mgr, "m_iBoomCount"));
    }

    [Fact]
    public void Game53OnlyAnUnfinishedCombinationKeepsTheLastOpenCardLit()
    {
        // No part names Game53's spin packet, so this is its card rule on a dealt card's type and state.
        Assert.True(Game53.CardMgr.CheckWaitState(Game53.enuCardType.Three, Game53.enuCardState.None));
        Assert.True(Game53.CardMgr.CheckWaitState(Game53.enuCardType.TwoOrder, Game53.enuCardState.HalfSuccess));
        Assert.False(Game53.CardMgr.CheckWaitState(Game53.enuCardType.TwoCombine, Game53.enuCardState.Success));
        Assert.False(Game53.CardMgr.CheckWaitState(Game53.enuCardType.Three, Game53.enuCardState.Fail));
        Assert.False(Game53.CardMgr.CheckWaitState(Game53.enuCardType.One, Game53.enuCardState.None));
    }
}

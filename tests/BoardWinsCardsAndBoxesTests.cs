using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class BoardWinsCardsAndBoxesTests
{
    const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

    static void Put(List<byte> p, long v, int n)
    {
        for (int i = n - 1; i >= 0; i--)
            p.Add((byte)(v >> (8 * i)));
    }

    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, Any).SetValue(target, value);
    }

    [Fact]
    public void Game10SpinGridPaysItsLineInBetMultiples()
    {
        var p = new List<byte> { 20 };
        Put(p, 99000, 4); Put(p, 500, 4);
        // Row 1 (the first line) holds five of symbol 0; rows 0 and 2 match nothing.
        p.AddRange(new byte[] { 1, 2, 3, 4, 5, 0, 0, 0, 0, 0, 5, 4, 3, 2, 1 });

        var data = new Game10.GameData(p.ToArray(), 10);

        Assert.Equal(99000, data.PlayerMoney_Server);
        var round = Assert.Single(data.m_RoundDataList);
        Assert.Equal(500, round.m_iScore);
        Assert.Equal(500, data.TotalGameMoney);
        Assert.False(data.m_hasBonus);
    }

    [Fact]
    public void Game01HubRoutesInfoAndBoxAnswersByTheirSecondByte()
    {
        EngineHost.Reset();
        var go = new GameObject();
        var io = go.AddComponent<Public.RentetiaIOStream>();
        var hub = go.AddComponent<Game01.Game01>();
        hub.m_NetIO = io;
        hub.m_FuDaiMgr = go.AddComponent<Game01.FuDaiMgr>();
        hub.m_BoxMgr = go.AddComponent<Game01.BoxMgr>();
        EngineHost.RunFrames(1);
        MethodInfo update = typeof(Game01.Game01).GetMethod("GraphicUpdate", Any);

        Public.RentetiaIOStream.recDispatcher(io.serviceCode, new byte[] { 0, 1, 1, 44, 0, 7 });
        update.Invoke(hub, null);
        Assert.Equal(300, hub.m_FuDaiMgr.FuDaiNumber);
        Assert.Equal(7, hub.m_BoxMgr.BoxNumber);

        Public.RentetiaIOStream.recDispatcher(io.serviceCode, new byte[] { 0, 10, 3, 0, 1, 2, 0, 0, 1, 0 });
        update.Invoke(hub, null);
        Assert.Equal(258, hub.m_BoxMgr.BoxNumber);
        Assert.Equal(3, hub.m_BoxMgr.PrizeKind);
        Assert.Equal(256, hub.m_BoxMgr.PrizeNumber);
    }

    [Fact]
    public void Game16KeepsOnlyAchievementPacketsFromTheQueue()
    {
        EngineHost.Reset();
        var game = new GameObject().AddComponent<Game16.GameM>();
        MethodInfo keep = typeof(Game16.GameM).GetMethod("SetQueueDataInfo", Any);
        var achievement = new A.Link.HeldPacket { payload = new ByteArray(new byte[] { 0, 11, 12, 0x10, 5 }) };
        var other = new A.Link.HeldPacket { payload = new ByteArray(new byte[] { 0, 11, 12, 0x11, 5 }) };

        Assert.True((bool)keep.Invoke(game, new object[] { achievement }));
        Assert.False((bool)keep.Invoke(game, new object[] { other }));
        var queue = (System.Collections.IList)typeof(Game16.GameM).GetField("queueDataInfo", Any).GetValue(game);
        Assert.Equal(1, queue.Count);
    }

    [Fact]
    public void Game16AllKnifeBoardIsPaidOnceByItsFullBoardPrize()
    {
        EngineHost.Reset();
        var bar = new GameObject().AddComponent<Game16.BarMachina>();
        Scene.Fill(bar);
        bar.Init();
        // A normal round whose board is all knives (symbols 1 to 4), its top row three 2s.
        var result = new Game16.Results { barResults = new[] { 2, 2, 2, 3, 4, 1, 4, 1, 3 } };

        Assert.Equal(0, bar.judgeLineAndScore.JudgeLine(result));
        Assert.Equal(375, bar.judgeLineAndScore.GetJudgeAllWinBall());
    }

    [Fact]
    public void Game24StopsAvoidLinesWithoutAPrizeAndMakeThePrizeLine()
    {
        EngineHost.Reset();
        var dogma = new GameObject().AddComponent<Game24.Game24CentralDogma>();
        for (int i = 0; i < 21; i++)
        {
            dogma.Roll0Icons[i] = i % 7 + 1;
            dogma.Roll1Icons[i] = (i + 3) % 7 + 1;
            dogma.Roll2Icons[i] = (i + 5) % 7 + 1;
        }

        // The bet answer grants icon 4: each reel slips (at most four stops) until a line of 4
        // is made, here the rising diagonal (line 4).
        dogma.initial(1, 0, 0, 4, 0);
        Assert.Equal(2, dogma.requireRoll0Destination(0));
        Assert.Equal(0, dogma.requireRoll1Destination(0));
        Assert.True(dogma.passibleLine());
        Assert.Equal(6, dogma.requireRoll2Destination(3));
        List<int> result = dogma.getResult();
        Assert.Equal(new List<int> { 2, 0, 6, 1 << 4 }, result);
        Assert.False(dogma.replay);

        // No prize: no line may be completed.
        dogma.initial(1, 0, 0, 0, 0);
        dogma.requireRoll0Destination(0);
        dogma.requireRoll1Destination(0);
        dogma.requireRoll2Destination(0);
        Assert.Equal(0, dogma.getResult()[3]);
        Assert.DoesNotContain(true, dogma.getLineStatus());
    }

    [Fact]
    public void ElveriaSpinPacketGivesTheBoardAndItsWin()
    {
        EngineHost.Reset();
        var root = new GameObject().AddComponent<Elveria.GameRoot>();
        root.m_GameBasicData = new Elveria.GameBasicData();
        var p = new List<byte> { 20 };
        Put(p, 5000, 4); Put(p, 384 * 200, 4);
        // 17 fields of icon 0 (low nibble first), no 20% flags, no bonus.
        for (int i = 0; i < 8; i++) p.Add(0x00);
        p.Add(0);
        p.AddRange(new byte[] { 0, 0, 0, 0 });

        var data = new Elveria.GameData();
        data.RecvGameData(p.ToArray(), 100);

        Assert.Equal(5000, data.m_nServerMoney);
        Assert.False(data.m_bHasBonus);
        var round = Assert.Single(data.m_RoundDataList);
        Assert.Equal(new[] { 2, 3, 4, 4, 4 }, Array.ConvertAll(round.m_IconData, r => r.Length));
        // Every way of five J pays 200: 2 x 3 x 4 x 4 x 4 = 384 ways.
        Assert.Equal(384 * 200, round.m_lTotalWin);
    }

    [Fact]
    public void EvdeviaSelectorStopsTheReelsOnTheServersPrize()
    {
        EngineHost.Reset();
        var symbols = new[] { PachiSlot.Symbol.BELL, PachiSlot.Symbol.REPLAY, PachiSlot.Symbol.WATEWRMELON,
            PachiSlot.Symbol.RED_SEVEN, PachiSlot.Symbol.BLUE_SEVEN, PachiSlot.Symbol.BLACK_BAR, PachiSlot.Symbol.REPLAY };
        var lists = new PachiSlot.SymbolList[3];
        for (int r = 0; r < 3; r++)
        {
            lists[r] = ScriptableObject.CreateInstance<PachiSlot.SymbolList>();
            Set(lists[r], "symbols", symbols);
        }
        Type type = typeof(Evdevia.Game).Assembly.GetType("Evdevia.SlotPrizeSelector");
        var selector = (PachiSlot.BaseSlotPrizeSelector)new GameObject().AddComponent(type);
        selector.Init(lists);

        selector.SetTarget(PachiSlot.Prize.BELL);
        for (int r = 0; r < 3; r++)
            selector.SetStopLocation(r, selector.FindAvailableLocations(r, 2)[0]);

        var line = selector.GetFinalResult();
        Assert.Equal(PachiSlot.Prize.BELL, line.prize);
        Assert.Equal(3, line.position.Length);
    }

    [Fact]
    public void Game48SpinOfOneIconPaysEveryLine()
    {
        EngineHost.Reset();
        var data = new GameObject().AddComponent<Game48.GameData>();
        var p = new List<byte> { 20 };
        p.AddRange(BitConverter.GetBytes(7000)); p.AddRange(BitConverter.GetBytes(0));
        p.AddRange(BitConverter.GetBytes((short)1));
        // 15 cells of icon 1, then the lucky-wheel byte.
        p.AddRange(new byte[] { 0x11, 0x11, 0x11, 0x11, 0x11, 0x11, 0x11, 0x10, 0 });

        data.ReceiveAllGameData(p.ToArray(), 10000);

        Assert.Equal(7000, data.GetPlayerMoney_Server());
        Assert.Equal(1, data.GetGameCount());
        Assert.All(data.GetThisRoundIconData(1), icon => Assert.Equal(1, icon));
        Assert.Equal(20, data.GetThisRoundLineDataCount(1));
        Assert.True(data.GetThisRoundScoreMoney(1) > 0);
    }

    [Fact]
    public void RalmeniaCentreRowOfRedSevensPaysTwentyTimes()
    {
        EngineHost.Reset();
        var main = new GameObject().AddComponent<Ralmenia.GameMain>();
        main.m_GameControl = main.gameObject.AddComponent<Public.CGameControlMgr>();
        var data = main.gameObject.AddComponent<Ralmenia.GameData>();
        var p = new List<byte> { 20 };
        p.AddRange(BitConverter.GetBytes(1000L)); p.AddRange(BitConverter.GetBytes(0L)); p.AddRange(BitConverter.GetBytes(10000L));
        p.AddRange(BitConverter.GetBytes((short)6));
        // Reels of three cells (top, centre, bottom): Bar1 / SevenRed / Bar2 each.
        p.AddRange(new byte[] { 0x82, 0x78, 0x27, 0x82, 7 });
        p.Add(0xFF);

        data.ReceiveAllGameData(p.ToArray(), 500);

        Assert.Equal((int)Ralmenia.GameData.enuIconKind.SevenRed, data.GetSlotGameData()[1][1]);
        Assert.Equal(10000, data.GetGameScore_Client());
        Assert.Equal(10000, data.GetSlotWinMoney());
        Assert.False(data.GetIsBonus());
    }

    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    [Fact]
    public void Game06ThreeOfAKindLightsTheFramesOfItsCards()
    {
        EngineHost.Reset();
        var frames = Child(Child(Child(new GameObject("Game06"), "GameRoot"), "GamePanel"), "CardsFrame");
        for (int i = 1; i <= 7; i++)
        {
            var f = Child(frames, "Frame0" + i);
            f.AddComponent<UISprite>();
            f.AddComponent<Game06.Game06FrameUnit>();
        }
        frames.AddComponent<Game06.Game06FrameShine>();
        var check = new GameObject().AddComponent<Game06.Game06CheckCard>();

        // The bet-4 answer: animation code, then the seven cards; cards 1, 3 and 6 are sevens.
        check.ChooceCardOpenFrame(8, new[] { "3", "71", "102", "73", "54", "95", "74", "117" });

        for (int i = 1; i <= 7; i++)
            Assert.Equal(i == 1 || i == 3 || i == 6, frames.transform.Find("Frame0" + i).gameObject.activeSelf);
    }

    [Fact]
    public void Game13PickedBoxShowsTheRunsNumberAndLightsItOnTheCard()
    {
        EngineHost.Reset();
        var main = new GameObject().AddComponent<Game13.Game13Main>();
        Set(main, "m_goPaper", new GameObject());
        var boxRoot = new GameObject();
        boxRoot.SetActive(false);
        for (int i = 0; i < 9; i++)
        {
            var item = Child(boxRoot, "Item" + i);
            var unit = item.AddComponent<Game13.PokeBoxUnit>();
            unit.m_sprFront = item.AddComponent<UISprite>();
            unit.m_txtNumber = Child(item, "Number").AddComponent<UILabel>();
        }
        var box = boxRoot.AddComponent<Game13.PokeBox>();
        var giftRoot = new GameObject();
        giftRoot.SetActive(false);
        var gifts = Child(giftRoot, "Gift");
        for (int i = 0; i < 7; i++)
        {
            var g = Child(gifts, "Item" + i);
            Child(g, "Money").AddComponent<UILabel>(); Child(g, "Card").AddComponent<UISprite>();
        }
        var numbers = Child(giftRoot, "Numbers");
        for (int i = 0; i < 9; i++)
            Child(Child(numbers, "Item" + i), "LightNumber");
        giftRoot.AddComponent<Game13.GiftBox>();
        boxRoot.SetActive(true);
        giftRoot.SetActive(true);
        var game = new GameObject();
        game.SetActive(false);
        game.AddComponent<Game13.Game13>().m_bTestMode = true;
        game.SetActive(true);

        new GameObject().AddComponent<AudioListener>();
        XMain.isDestroy = true;     // no lobby: sounds play without XMain's settings
        try
        {
            // Run packet (type 2): the nine numbers hidden in the boxes, in pick order.
            var run = new System.IO.MemoryStream(new byte[] { 5, 1, 9, 2, 8, 3, 7, 4, 6 });
            typeof(Game13.Game13).GetMethod("handleOnStartRun", Any).Invoke(game.GetComponent<Game13.Game13>(), new object[] { run });
            Assert.True(box.m_bCanPoke);

            box.onButtonClick(boxRoot.transform.Find("Item4").gameObject);
            EngineHost.RunFrames(30);

            var picked = box.m_PokeBoxUnits[4];
            Assert.True(picked.m_bIsPoke);
            Assert.Equal("5", picked.m_txtNumber.text);
            Assert.True(giftRoot.transform.Find("Numbers/Item4/LightNumber").gameObject.activeSelf);
            Assert.False(giftRoot.transform.Find("Numbers/Item0/LightNumber").gameObject.activeSelf);
            Assert.Equal(1, box.m_nPokeTime);

            // The opened box tapped again, then two boxes tapped before their reveals end: each
            // new box shows the next number of the run and the third reveal ends the picking.
            box.onButtonClick(boxRoot.transform.Find("Item4").gameObject);
            box.onButtonClick(boxRoot.transform.Find("Item0").gameObject);
            box.onButtonClick(boxRoot.transform.Find("Item2").gameObject);
            EngineHost.RunFrames(30);
            Assert.Equal("1", box.m_PokeBoxUnits[0].m_txtNumber.text);
            Assert.Equal("9", box.m_PokeBoxUnits[2].m_txtNumber.text);
            Assert.Equal(3, box.m_nPokeTime);
            Assert.False(box.m_bCanPoke);
        }
        finally { XMain.isDestroy = false; }
    }

    [Fact]
    public void LanririoBoardWithoutAWayFromTheFirstColumnPaysNothing()
    {
        EngineHost.Reset();
        var data = new GameObject().AddComponent<Lanririo.GameData>();
        var p = new List<byte> { 20 };
        Put(p, 8000, 4); Put(p, 0, 4);
        // One board, six columns of four cells, two cells per byte (high nibble first): columns
        // 1, 3, 5 hold 1-4 and columns 2, 4, 6 hold 5-7, so no first-column icon reaches column 2.
        p.AddRange(new byte[] { 0x12, 0x34, 0x56, 0x75, 0x12, 0x34, 0x56, 0x75, 0x12, 0x34, 0x56, 0x75, 0xFF });
        p.AddRange(new byte[] { 0x12, 0x3F, 0xFF });    // fill icons
        p.AddRange(new byte[] { 7, 0xFF });             // wild position

        data.ReceiveAllGameData(p.ToArray(), 1000);

        Assert.Equal(8000, data.GetPlayerMoney_Server());
        Assert.Equal(1, data.GetRoundCount());
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 5 }, data.GetRoundIconData(1, 0)[..8]);
        Assert.Equal(0, data.GetGameScore_Client());
    }

    [Fact]
    public void LanririoBoardWhoseWildLineFollowsAPayingLineCascades()
    {
        EngineHost.Reset();
        var data = new GameObject().AddComponent<Lanririo.GameData>();
        var p = new List<byte> { 20 };
        Put(p, 8000, 4); Put(p, 800, 4);
        // Column 1 holds 1, 1, 1 and a wild (8), columns 2 and 3 a wild on top: icon 1 pays four
        // ways of 200, then the wild's own line pays nothing.
        p.AddRange(new byte[] { 0x11, 0x18, 0x82, 0x34, 0x82, 0x34, 0x56, 0x75, 0x67, 0x56, 0x75, 0x67, 0xFF });
        p.AddRange(new byte[] { 0x00, 0x00, 0x76, 0xFF });  // fill icons for the six cells won
        p.AddRange(new byte[] { 7, 0xFF });                 // wild position

        data.ReceiveAllGameData(p.ToArray(), 1000);

        Assert.Equal(800, data.GetGameScore_Client());
        Assert.Equal(2, data.GetRoundComboCount(1));
        Assert.Equal(800, data.GetRoundComboScore(1, 0));
        Assert.Equal(new[] { 0, 0, 0, 0, 7, 2, 3, 4, 6, 2, 3, 4 }, data.GetRoundIconData(1, 1)[..12]);
    }

    [Fact]
    public void Game05RoundPacketIsAcceptedAndGivesTheCannonResult()
    {
        EngineHost.Reset();
        var go = new GameObject();
        go.SetActive(false);
        var main = go.AddComponent<Game05.Game05Main>();
        main.cGameControlMgr = go.AddComponent<Public.CGameControlMgr>();
        var root = go.AddComponent<Game05.Game05Root>();
        root.game05Main = main;
        var frame = go.AddComponent<Game05.Game05MainFrame>();
        var cell = new GameObject();
        var unit = cell.AddComponent<Game05.Game05FrameUnit>();
        unit.upPic = Child(cell, "up").AddComponent<UISprite>();
        unit.downPic = Child(cell, "down").AddComponent<UISprite>();
        var machineGo = Child(go, "Machine");
        for (int i = 0; i < 3; i++) Child(machineGo, "Panel" + i);
        frame.frameMachina = machineGo.AddComponent<Game05.Game05FrameMachine>();
        frame.frameMachina.framePrefeb = cell;
        go.SetActive(true);

        var p = new List<byte> { 20 };
        for (int i = 0; i < 15; i++) p.Add((byte)(i % 12));
        p.Add(1); p.Add(2);
        Put(p, 0, 3); Put(p, 0, 3); Put(p, 0, 3); Put(p, 0, 3);
        Put(p, 123456, 4); Put(p, 0, 4); Put(p, 0, 4); Put(p, 0, 4);
        p.Add(2); Put(p, 500, 3);   // special stage 2 (cannon) with its small bonus
        p.Add(230);                 // cannon result, bytes from 220 up shift down by 199
        byte[] data = p.ToArray();
        root.NetworkHandle(ref data);

        Assert.Equal(31, main.cannonResult);
        Assert.True(root.isReceiveResult);
    }

    [Fact]
    public void Game05PageBannerThatEndsOnItsLastScaleStepShowsAtFullSize()
    {
        EngineHost.Reset();
        var go = new GameObject();
        go.SetActive(false);
        go.AddComponent<UIWidget>();
        var ani = go.AddComponent<Game05.ChangePageAni>();
        ani.bg = Child(go, "bg").AddComponent<UISprite>();
        ani.text = Child(go, "text").AddComponent<UISprite>();
        ani.bg.transform.localScale = new Vector3(0.1f, 0.1f, 1f);   // grows past the fade's 16 frames
        ani.text.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
        go.SetActive(true);
        ani.Init();

        ani.Ani1Play();
        EngineHost.RunFrames(40);

        Assert.False(ani.isAnimationPlay);
        Assert.Equal((1f, 1f), (ani.bg.transform.localScale.x, ani.bg.transform.localScale.y));
        Assert.Equal((1f, 1f), (ani.text.transform.localScale.x, ani.text.transform.localScale.y));
    }

    [Fact]
    public void Game05SlotSetInTheUpperPictureStateShowsTheNewIcon()
    {
        EngineHost.Reset();
        var main = new GameObject().AddComponent<Game05.Game05Main>();
        main.currentSlotState = Game05.Game05Main.SlotState.uppic;
        var frame = new GameObject("Frame0");
        foreach (var name in new[] { "uppic", "downpic", "IconAni0", "IconAni1", "IconAni2" })
            Child(frame, name).AddComponent<UISprite>().spriteName = "icon0";
        var slot = new Game05.Game05SlotManager(frame, 0);

        slot.SetIconInitSprite("icon7");

        Assert.Equal("icon7", frame.transform.Find("uppic").GetComponent<UISprite>().spriteName);
    }
}

using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PayTablesTradesAndQuizTests
{
    static void Put(List<byte> p, long v, int n)
    {
        for (int i = n - 1; i >= 0; i--)
            p.Add((byte)(v >> (8 * i)));
    }

    // Status byte, gold, silver and the server's win (8 bytes each), then a 2-byte length.
    static List<byte> Head(byte cmd, long win, int length)
    {
        var p = new List<byte> { cmd };
        Put(p, 90000, 8); Put(p, 500, 8); Put(p, win, 8); Put(p, length, 2);
        return p;
    }

    [Fact]
    public void NordatecSpinWithAManWildPaysTheLineByTheWildMultiplier()
    {
        var p = Head(120, 12000, 4);
        p.Add(0x02);                               // no bonus icons, wild multiplier 2
        p.AddRange(new byte[] { 0x33, 0x33, 0x11 }); // reels stopped on 3, 3 and the man wild (1)

        var data = new Nordatec.Game69Data(p.ToArray(), 10);

        var spin = Assert.Single(data.m_MainDatas);
        Assert.Equal(new[] { 3, 3, 1 }, spin.m_TargetIcon);
        // Icon 3 pays 600 times the bet, doubled by the wild multiplier.
        Assert.Equal(12000, data.m_iGameMoney);
        Assert.True(spin.m_bHugeWin);
        Assert.False(data.m_bHasBonus);
        Assert.Equal(-1, data.m_iHistoryIndex);
    }

    [Fact]
    public void TalvitixBoardPaysAWayOfThreeAndSkipsTheLockedRows()
    {
        var p = Head(120, 100, 12);
        p.Add(1);                                  // one base round
        p.Add(0);                                  // gold frame on reel 0
        // Four cells a reel, two cells a byte, low nibble first: icon 0 on row 0 of reels 0-2.
        p.AddRange(new byte[] { 0x10, 0x11, 0x20, 0x22, 0x30, 0x33, 0x44, 0x44, 0x55, 0x55 });
        p.Add(0);                                  // no free game
        var data = new GameObject().AddComponent<Talvitix.GameData>();

        data.ReceiveAllGameData(p.ToArray(), 500);

        // Icon 0 over three reels pays 20 per bet unit (500 / 100).
        Assert.Equal(100, data.GetGameScore_Client());
        Assert.Equal(100, data.GetGameScore_Server());
        List<int> win = data.GetSlotWinData(0);
        Assert.Equal(100, win[0]);
        Assert.Equal(new[] { 0, 4, 8 }, win.GetRange(7, win.Count - 7));
        Assert.False(data.GetHasFreeGame());
    }

    [Fact]
    public void TalvitixBigWinCountUpEndsItsScoreShow()
    {
        EngineHost.Reset();
        var score = new GameObject().AddComponent<Talvitix.ScoreMgr>();
        Scene.Fill(score);
        score.m_RunSpeed = 0.3f;
        score.CoinTime = new[] { 10, 20, 30 };
        int shown = 0;
        score.m_ScoreAnimEnd = s => shown = s;

        // A million counts up for about 120 frames, more than the hold after it can make up for.
        score.SetRunScore(1000000, Talvitix.ScoreMgr.enumShowType.None, 0, false);
        EngineHost.RunFrames(400);

        Assert.Equal(1000000, shown);
        Assert.Equal(Talvitix.ScoreMgr.enumScoreAnim.Idle, score.m_eScoreAnim);
    }

    [Fact]
    public void Game67WildRespinsUntilARoundScoresNothing()
    {
        var p = Head(120, 5000, 12);
        // Round 1 centre line: wild, 2, 2; round 2: 3, off-line, 6.
        p.AddRange(new byte[] { 0, 13, 0, 2, 0, 2, 0, 3, 1, 5, 0, 6 });
        var data = new GameObject().AddComponent<Game67.GameData>();

        data.ReceiveAllGameData(p.ToArray(), 5000);

        Assert.Equal(new List<int> { 5000, 0 }, data.m_GameRoundScore);
        Assert.Equal(5000, data.iTotalMoney);
    }

    [Fact]
    public void Game70ThreeLionsPayAHundredTimesTheBet()
    {
        Game70.GameAniFormat answer = null;
        var process = new Game70.GameProcess();
        process.setAnswerCallBack(f => answer = f);
        process.InitGame(new[] { 0, 1, 2 });

        process.runGamePlayProcess(20, new[] { 4, 4, 4 }, 7000, 2000);

        Assert.True(answer.IsWinning);
        Assert.Equal(4, answer.WinningStatus);
        Assert.Equal(2000, answer.lScore);
    }

    [Fact]
    public void Game71ThreeRedWarriorsPayFortyAndAnOutsiderBreaksTheLine()
    {
        var answers = new List<Game71.GameAniFormat>();
        var process = new Game71.GameProcess();
        process.setAnswerCallBack(answers.Add);
        process.InitGame(new[] { 0, 1, 2 });

        process.runGamePlayProcess(20, new[] { 3, 3, 3 }, 7000, 800);
        process.runGamePlayProcess(20, new[] { 3, 5, 0 }, 7000, 0);

        Assert.Equal(3, answers[0].WinningStatus);
        Assert.Equal(800, answers[0].lScore);
        Assert.False(answers[1].IsWinning);
        Assert.Equal(0, answers[1].lScore);
    }

    [Fact]
    public void Game72MixedSevensPayAsAnySeven()
    {
        Game72.GameAniFormat answer = null;
        var process = new Game72.GameProcess();
        process.setAnswerCallBack(f => answer = f);
        process.InitGame(new[] { 0, 1, 2 });

        process.runGamePlayProcess(10, new[] { 3, 5, 6 }, 7000, 50);

        Assert.Equal(Game72.GameProperty.ANY_ANIMAL_STATUS_2_NUMBER, answer.WinningStatus);
        Assert.Equal(50, answer.lScore);
        Assert.Equal(0, answer.Gold7Count);
    }

    [Fact]
    public void Game20CascadeRaisesTheRateOfTheScatterWin()
    {
        // Cell = frame * 9 + symbol; the frame is the column, so no line has a frame run. Symbol 0
        // (scatter) in cells 0, 4 and 7; the other cells hold their column's own symbol.
        var grid = new byte[] { 0, 1, 1, 1, 9, 11, 11, 18, 21, 21, 21, 31, 31, 31, 41, 41, 41, 41 };
        var cascade = new byte[21];
        for (int i = 0; i < 21; i++)
            cascade[i] = 255;                      // 255: the cell stays
        cascade[0] = 0xFE;
        cascade[3 + 11] = 27;                      // a fourth scatter falls into cell 11
        var missions = new GameObject().AddComponent<Game20.CMissionList>();

        missions.setGrid(new ByteArray(grid), 10, new ByteArray(cascade), 8100);

        // Three scatters pay 10 per bet unit at rate 1; after the cascade four pay 400 at rate 2.
        Assert.Equal(10 * 10 + 10 * 400 * 2, missions.GetTotalWinMoney());
    }

    // One safe-trade record (command 103): record number and FILETIME as the server's bigint
    // (little-endian), then each side's money, item, amount and status, and the partner's name.
    static byte[] TradeRecord(long recNo, byte selfStatus, byte otherStatus)
    {
        var p = new List<byte> { 2, 103 };
        p.AddRange(System.BitConverter.GetBytes(recNo));
        p.AddRange(System.BitConverter.GetBytes(new System.DateTime(2026, 1, 2).ToFileTime()));
        Put(p, 3000, 4); Put(p, 7, 2); Put(p, 2, 2); p.Add(selfStatus);
        Put(p, 0, 4); Put(p, 9, 2); Put(p, 5, 2); p.Add(otherStatus);
        p.Add(0);
        p.AddRange(System.Text.Encoding.Unicode.GetBytes("Mia"));
        return p.ToArray();
    }

    [Fact]
    public void Game02SafeTradeRecordWithAKnownNumberIsUpdatedInPlace()
    {
        var mgr = new GameObject().AddComponent<Game02.TransactionMgr>();
        byte[] first = TradeRecord(41, 0, 0), done = TradeRecord(41, 1, 1), other = TradeRecord(42, 0, 0);

        mgr.RcvSafeTradeWaitForComfirmList(ref first);
        mgr.RcvSafeTradeWaitForComfirmList(ref done);
        mgr.RcvSafeTradeWaitForComfirmList(ref other);

        Assert.Equal(2, mgr.m_AllTradeRecordData.Count);
        Game02.TradeRecordData newest = mgr.m_AllTradeRecordData[0], updated = mgr.m_AllTradeRecordData[1];
        Assert.Equal(42, newest.m_RecNo);
        Assert.Equal(999998, newest.m_UITradeSerialNo);
        Assert.Equal(41, updated.m_RecNo);
        Assert.Equal(999999, updated.m_UITradeSerialNo);
        Assert.Equal((byte)Game02.TransactionRoomPage.Status.Done, updated.m_PlayerStatus);
        Assert.Equal(3000, updated.m_PlayerMoney);
        Assert.Equal(9, updated.m_TradePlayerItemID);
        Assert.Equal(5, updated.m_TradePlayerItemAmount);
        Assert.Equal("Mia", updated.m_TradePlayerName);
        Assert.Equal(new System.DateTime(2026, 1, 2), updated.m_TradeTime);
    }

    /// <summary>
    /// Game02: two trade requests come in; their boxes count down one second a tick, one after
    /// the other: the first expires after its 10 seconds, the second 10 seconds later.
    /// </summary>
    [Fact]
    public void Game02TwoTradeRequestsCountDownOneSecondATick()
    {
        GoldPigPageTests.LoggedInAtLevel30(lobby =>
        {
            EngineHost.paced = false;
            float start = Time.time, mia = 0, bob = 0;
            UIMsgBox.Show("Mia 請求與您交易\n剩餘%s秒", null, go => mia = Time.time, MsgBoxType.MsgBoxType_DurationOkCancel, 10);
            UIMsgBox.Show("Bob 請求與您交易\n剩餘%s秒", null, go => bob = Time.time, MsgBoxType.MsgBoxType_DurationOkCancel, 10);
            Assert.True(EngineHost.RunUntil(() => bob > 0, 60 * 30));
            Assert.InRange(mia - start, 8.5f, 9.5f);       // the first tick comes at once
            Assert.InRange(bob - mia, 9.5f, 10.5f);
        });
    }

    [Fact]
    public void Game76QuizListPutsOpenQuestionsFirstNewestFirstWithTheirTimeLeft()
    {
        var now = System.DateTime.Now;
        Game76.Game76.ItemData Item(long id, int type, int startDaysAgo, System.TimeSpan left)
        {
            var item = new Game76.Game76.ItemData { m_iID = id, m_iType = type, m_StartTime = now.AddDays(-startDaysAgo), m_deadline = now + left };
            item.setUpdatTime(now);
            return item;
        }
        var list = new List<Game76.Game76.ItemData>
        {
            Item(1, 3, 1, System.TimeSpan.FromDays(-1)),
            Item(2, 1, 5, new System.TimeSpan(2, 5, 0, 0)),
            Item(3, 1, 2, new System.TimeSpan(0, 3, 20, 0)),
        };

        list.Sort(new Game76.Game76.DateComparer());

        Assert.Equal(new long[] { 3, 2, 1 }, list.ConvertAll(i => i.m_iID));
        Assert.Equal("倒數3HR", list[0].m_sRemainimgTime);
        Assert.Equal("倒數2DAYS", list[1].m_sRemainimgTime);
        Assert.Equal("已結束", list[2].m_sRemainimgTime);
    }

    [Fact]
    public void Game32LineLedByWildsPaysTheFirstRealSymbolsRun()
    {
        var go = new GameObject();
        go.SetActive(false);
        var main = go.AddComponent<Game32.Game32Main>();

        main.exameLine(1, 1, 5, 5, 3, 4);

        var lines = (List<Game32.Game32Main.LineData>)typeof(Game32.Game32Main)
            .GetField("lineData", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(main);
        var line = Assert.Single(lines);
        // Two wilds and two 5s make a left run of four 5s: 50 per line bet.
        Assert.Equal(5, line.destination);
        Assert.Equal(4, line.conti);
        Assert.True(line.leftCount);
        Assert.Equal(50, line.score);
        Assert.Equal(4, line.linePosition);
    }

    [Fact]
    public void Game04ResultPaysTheLampsByTheLightMultipliersItCarries()
    {
        var go = new GameObject();
        go.SetActive(false);
        var main = go.AddComponent<Game04.Game04Main>();
        main.m_barBetMg = go.AddComponent<Game04.CBarBetManage>();
        main.m_barStageMg = go.AddComponent<Game04.CBarStageManage>();
        main.m_barStageMg.m_main = main;
        main.m_barStageMg.m_aryBarLight = new Game04.CBarUnit[0];
        main.m_aryNumBet = new UILabel[8];
        for (int i = 0; i < 8; i++)
        {
            main.m_aryNumBet[i] = go.AddComponent<UILabel>();
            main.m_aryNumBet[i].text = i == 1 ? "3" : i == 4 ? "2" : string.Empty;
        }
        var p = new List<byte> { 20 };
        Put(p, 0, 4); Put(p, 5000, 4); Put(p, 0, 4); Put(p, 0, 3); Put(p, 0, 3); Put(p, 0, 3); Put(p, 0, 3);
        p.Add(40); p.Add(20);                      // big and small light multipliers
        p.Add(0);
        p.Add(13); p.Add(13);                      // lamps "mm": the jackpot pair

        main.rxResult(new ByteArray(p.ToArray()));

        Assert.Equal(Game04.Game04Main.enuJPKind.DorleNex, main.m_eJPKind);
        Assert.Equal(10 * 3 * 40, main.getSingleScore(4));   // big lamp on bet 1
        Assert.Equal(10 * 2 * 20, main.getSingleScore(3));   // small lamp on bet 4
        Assert.Equal(0, main.getSingleScore(6));
    }

    [Fact]
    public void SelnotoBaseBoardIsAcceptedOnlyWhenTheServersWinMatchesItsLines()
    {
        var go = new GameObject();
        go.SetActive(false);
        var main = go.AddComponent<Selnoto.CGame37Main>();
        main.m_scoreMgr = go.AddComponent<Selnoto.CScoreMgr>();
        var analysis = new Selnoto.CGameAnalysis(main);
        // 11 header bytes, then 4 columns of 5 rows: row 0 reads 1, 1, 1, 3; other rows 0, 1, 2, 3.
        var packet = new byte[31];
        for (int column = 0; column < 4; column++)
            for (int row = 0; row < 5; row++)
                packet[11 + column * 5 + row] = (byte)(row == 0 ? (column == 3 ? 3 : 1) : column);
        bool testMode = Selnoto.CGame37Main.m_bTestMod;
        Selnoto.CGame37Main.m_bTestMod = true;
        try
        {
            analysis.startAnalysis();
            analysis.analysisData(1000, 30, new ByteArray(packet), 20);
            bool acceptedWrongWin = analysis.analysierDone;
            analysis.startAnalysis();
            analysis.analysisData(1000, 0, new ByteArray(new byte[40]), 20);
            bool acceptedShortPacket = analysis.analysierDone;

            // Four wilds on row 0 of the base set the bonus; its one step pays three 1s on row 0
            // and ends the packet.
            var bonus = new byte[56];
            for (int column = 0; column < 5; column++)
                for (int row = 0; row < 5; row++)
                {
                    if (column < 4) bonus[11 + column * 5 + row] = (byte)(row == 0 ? 5 : column);
                    bonus[31 + column * 5 + row] = (byte)(row == 0 ? (column < 3 ? 1 : 0) : column);
                }
            analysis.startAnalysis();
            analysis.analysisData(1000, 20, new ByteArray(bonus), 20);
            bool acceptedBonus = analysis.analysierDone;

            analysis.startAnalysis();
            analysis.analysisData(1000, 20, new ByteArray(packet), 20);

            // Three 1s on row 0 pay 10 per 10 of the bet; the wrong win and a length that is not
            // 31 plus steps of 25 are refused.
            Assert.True(analysis.analysierDone);
            Assert.Equal(20, analysis.win);
            Assert.Equal(1000, main.m_scoreMgr.checkCredit);
            Assert.False(acceptedWrongWin);
            Assert.False(acceptedShortPacket);
            Assert.True(acceptedBonus);
        }
        finally
        {
            Selnoto.CGame37Main.m_bTestMod = testMode;
        }
    }

    [Fact]
    public void Game33WaysWinOverThreeReelsPaysTheBetTimesTheWaysAndOdds()
    {
        var go = new GameObject();
        go.SetActive(false);
        var score = go.AddComponent<Game33.ScoreMachine>();
        score.setBet(100);
        // Reels of 3, 4, 5, 4 and 3 cells; symbol 1 on the top of reels 0-2, nothing else links.
        score.setData(new[] { 1, 2, 3, 1, 4, 5, 6, 1, 7, 8, 2, 3, 4, 5, 6, 7, 8, 2, 3 });

        score.countScore();

        var lines = (List<Game33.ScoreMachine.LineDisplay>)typeof(Game33.ScoreMachine)
            .GetField("m_listLineDisplay", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(score);
        var line = Assert.Single(lines);
        Assert.Equal(1, line.tWinIcon);
        // One way of three 1s: bet x 1 x 10 / 10.
        Assert.Equal(100, line.tScore);
        Assert.Equal(Game33.ScoreMachine.eState.eStart, score.m_State);

        score = go.AddComponent<Game33.ScoreMachine>();
        score.setBet(100);
        // A wild (0) on every reel and no red (10); the 1s on reel 0 link through the wilds.
        score.setData(new[] { 1, 0, 1, 0, 4, 5, 6, 0, 7, 8, 2, 3, 0, 4, 5, 6, 0, 7, 8 });

        score.countScore();

        lines = (List<Game33.ScoreMachine.LineDisplay>)typeof(Game33.ScoreMachine)
            .GetField("m_listLineDisplay", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(score);
        // One five-reel line of 1s, three ways on reel 0: 100 x 3 x 200 / 10. The wilds left
        // over make no red bonus line.
        line = Assert.Single(lines);
        Assert.Equal(1, line.tWinIcon);
        Assert.Equal(6000, line.tScore);
        Assert.Equal(Game33.ScoreMachine.LineDisplay.eBonusType.eNone, line.tBonusType);
        Assert.Equal(Game33.ScoreMachine.eState.eStart, score.m_State);
    }

    [Fact]
    public void Game64AllRedResultPaysEvenAndAllRedBetsTheirOddsPlusTheStake()
    {
        var root = new GameObject().AddComponent<Game64.GameRoot>();
        var go = new GameObject();
        go.SetActive(false);
        var main = root.m_GameMain = go.AddComponent<Game64.Game64Main>();
        main.m_GameData = new Game64.GameData();
        main.m_DiceAnimMgr = go.AddComponent<Game64.DiceAnimMgr>();
        main.m_DiceAnimMgr.m_sprDices = new UISprite[4];
        main.m_DiceAnimMgr.m_transDices = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            main.m_DiceAnimMgr.m_sprDices[i] = go.AddComponent<UISprite>();
            main.m_DiceAnimMgr.m_transDices[i] = new GameObject().transform;
        }
        main.SetSelfBet(0, 100);                   // even
        main.SetSelfBet(2, 100);                   // all red
        main.SetSelfBet(4, 100);                   // three white
        var p = new List<byte> { (byte)GameNetworkMgr.ENUM.CommandType.CommandType_Game_Bet_Result, 1 };
        p.AddRange(System.BitConverter.GetBytes(1758));

        byte[] packet = p.ToArray();
        root.NetworkHandle(ref packet);

        // Pays are in hundredths: 100 x 98 / 100 + 100 and 100 x 1460 / 100 + 100.
        Assert.Equal(198, main.GetSelfWin(0));
        Assert.Equal(1560, main.GetSelfWin(2));
        Assert.Equal(0, main.GetSelfWin(4));
    }

    /// <summary>
    /// A spin refused by the server (21) in the Game70-72 machines: the bet the spin click took
    /// from the local balance comes back.
    /// </summary>
    [Fact]
    public void RefusedSpinGivesTheBetBack()
    {
        RoundsTests.LoggedIn(() =>
        {
            foreach (System.Type type in new[] { typeof(Game70.GameMain), typeof(Game71.GameMain), typeof(Game72.GameMain) })
            {
                var go = new GameObject(type.Namespace);
                go.SetActive(false);
                var main = (GameInstance)go.AddComponent(type);
                Scene.Fill(main);
                SeatEntryTests.Controls(go);
                go.SetActive(true);
                EngineHost.RunFrames(2);
                var control = (Public.CGameControlMgr)type.GetField("GameControl", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(main);
                control.totalBetValue = 100;
                Lobby.BasicInfo.Money = 900;        // 1000 less the spin's bet
                byte[] packet = { 21 };

                main.NetworkHandle(ref packet);

                Assert.Equal(1000, Lobby.BasicInfo.Money);
                Object.Destroy(go);
            }
        });
    }

    /// <summary>
    /// Game76 (the quiz) sent back to the lobby by its server's command 100 gives its service
    /// back, so the quiz entered again opens it anew (no "service taken" message and logout).
    /// </summary>
    [Fact]
    public void Game76SentBackToTheLobbyCanBeEnteredAgain()
    {
        RoundsTests.LoggedIn(() =>
        {
            System.Func<Game76.Game76> enter = () =>
            {
                var go = new GameObject("Game76");
                go.SetActive(false);
                var page = go.AddComponent<Game76.Game76>();
                Scene.Fill(page);
                Scene.Part(page.m_MainPageObj.transform, "QuizPage", typeof(Game76.CQuizPage));
                Scene.Part(page.m_MainPageObj.transform, "RecordBetPage", typeof(Game76.CRecordBetPage));
                Scene.Part(page.m_MainPageObj.transform, "UIRecordBet", typeof(Game76.UIRecordBet));
                Scene.Part(page.m_BetPageObj.transform, "Info/infoBg", typeof(Game76.QuizLog));
                Scene.At(page.m_BetPageObj.transform, "Info/closeBtn", typeof(UIButton));
                go.SetActive(true);
                EngineHost.RunFrames(5);
                return page;
            };
            UIMsgBox.loadingLobby = false;      // the lobby loaded (GameSelect's end of loading)
            Game76.Game76 quiz = enter();
            Assert.True(XMain.instance.IsMultiServiceConnected(A.Link.MainServiceCode + 76));
            byte[] back = { 100 };

            quiz.NetworkManager(ref back);
            enter();

            Assert.False(UIMsgBox.IsShow());
        });
    }

    /// <summary>
    /// Game04 after a round (re-bet on, the last round's bet of 1 still shown): a bet-all step of
    /// 4 on all eight bets costs 320, more than the 250 held, so the step of 3 is taken, from zero.
    /// </summary>
    [Fact]
    public void Game04BetAllTooDearForTheMoneyRetriesTheReBetFromZero()
    {
        PlayButtonTests.Enter(4, 250L);
        try
        {
            var info = RoundsTests.InfoBar();
            info.PlayerLevel = info.gameObject.AddComponent<UILabel>();
            info.PlayerLevel.text = "30";
            Lobby.BasicInfo.Money = 250;
            var go = new GameObject("Game04");
            go.SetActive(false);
            var main = go.AddComponent<Game04.Game04Main>();
            typeof(Game04.Game04Main).GetField("_instance", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, main);
            main.m_arySound = new AudioClip[13];
            main.m_GameControler = go.AddComponent<Public.CGameControlMgr>();
            var betMgr = go.AddComponent<Public.CBetMgr>();
            betMgr.m_txtTotalBet = betMgr.m_txtBetNum = go.AddComponent<UILabel>();
            var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            typeof(Public.CGameControlMgr).GetField("m_BetMgr", flags).SetValue(main.m_GameControler, betMgr);
            typeof(Public.CGameControlMgr).GetField("m_btnPlay", flags).SetValue(main.m_GameControler, go.AddComponent<UIButton>());
            main.m_aryNumBet = new UILabel[8];
            main.m_aryBtnBet = new Game04.CBtnBetManage[8];
            for (int i = 0; i < 8; i++)
            {
                main.m_aryNumBet[i] = new GameObject("Num" + i).AddComponent<UILabel>();
                main.m_aryNumBet[i].text = i == 0 ? "1" : "0";
                main.m_aryBtnBet[i] = new GameObject("Bet" + i).AddComponent<Game04.CBtnBetManage>();
                main.m_aryBtnBet[i].m_bReBet = true;
            }
            main.m_bReBetAll = true;
            main.m_BtnBetAll = new Game04.CBtnBetAll(new GameObject("BetAll"));

            main.m_BtnBetAll.addBetNumber(4);

            Assert.All(main.m_aryNumBet, label => Assert.Equal("3", label.text));
            Assert.Equal(240, main.m_GameControler.totalBetValue);
            Assert.False(main.m_bReBetAll);
        }
        finally { PlayButtonTests.Leave(); }
    }

    /// <summary>
    /// Game02's trade room: safe trade opens its notice, whose confirm hides it; normal trade is
    /// pressed, then safe trade again, which shows the notice again and is the trade now chosen.
    /// </summary>
    [Fact]
    public void Game02SafeTradeChosenAgainAfterNormalTradeIsTheTradeType()
    {
        GoldPigPageTests.LoggedInAtLevel30(lobby =>
        {
            var bank = new GameObject("Game02");
            bank.SetActive(false);                  // the bank's own start is not this job's
            var go = new GameObject("TransactionRoomPage");
            go.SetActive(false);
            var room = go.AddComponent<Game02.TransactionRoomPage>();
            room.m_Game02 = bank.AddComponent<Game02.Game02>();
            room.m_TransMgr = bank.AddComponent<Game02.TransactionMgr>();
            room.m_TradeRecPage = go.AddComponent<Game02.TradeRecPage>();
            room.m_TradeRecPage.m_AllCaptionLb = new UILabel[0];
            GameObject normal = PlayButtonTests.Kid(go, "TransactionTypeBG/NormanTransBtn", typeof(UIButton));
            GameObject safe = PlayButtonTests.Kid(go, "TransactionTypeBG/SafeTransBtn", typeof(UIButton));
            var notice = new GameObject("SafeTradeNoticePage");
            notice.AddComponent<Game02.SafeTradeNoticePage>();
            PlayButtonTests.Kid(notice, "Content", typeof(UILabel));
            PlayButtonTests.Kid(notice, "TtileBG/Title", typeof(UILabel));
            PlayButtonTests.Kid(notice, "SureBtn/Caption", typeof(UILabel));
            room.m_SafeTradeNoticePagePrefab = notice;
            go.SetActive(true);
            EngineHost.RunFrames(2);

            UICamera.Notify(safe, "OnClick", null);
            EngineHost.RunFrames(2);
            UICamera.Notify(room.m_SafeTradeNoticePage.transform.Find("SureBtn").gameObject, "OnClick", null);
            UICamera.Notify(normal, "OnClick", null);
            Assert.Equal(Game02.TransactionMgr.TransactionType.NormalTrade, room.m_TransMgr.m_TransactionType);
            UICamera.Notify(safe, "OnClick", null);

            Assert.True(room.m_SafeTradeNoticePage.gameObject.activeSelf);
            Assert.Equal(Game02.TransactionMgr.TransactionType.SafeTrade, room.m_TransMgr.m_TransactionType);
        });
    }
}

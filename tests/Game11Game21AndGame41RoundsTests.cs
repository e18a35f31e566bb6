using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Game41's bonus game, Game11's bet button and Game21's centre bonus as a new user plays them.
/// </summary>
public class Game11Game21AndGame41RoundsTests
{
    /// <summary>
    /// Game41: a bet whose answer carries a bonus (one row at level 1, whose ball ends the game)
    /// leads from the board into the bonus game, its banners' and notices' cues given as their
    /// clips would; the row is picked when the timer runs out, its result shown and scored, the
    /// game-over ends the bonus and the round settles with the server's money.
    /// </summary>
    [Fact]
    public void Game41BonusGamePlaysToItsEndAndSettlesTheRound()
    {
        var (sent, errors) = Game41AndValravikRoundsTests.Enter(41);
        try
        {
            var (scene, control, center, main, show, bonus) = Game41AndValravikRoundsTests.Game41Scene();
            // The bonus game: its selector of three rows, their balls, the round banner, the timer.
            main.m_BonusGame.m_GameCenter = center;
            var selector = main.m_BonusGame.m_Selector = PlayButtonTests.Kid(bonus, "Selector").AddComponent<Game41.Selector>();
            selector.m_BonusGame = main.m_BonusGame;
            selector.m_ShowScoreMgr = show;
            selector.m_Camera = PlayButtonTests.Kid(bonus, "Camera").AddComponent<Camera>();
            selector.m_SelectRowPrefab = new GameObject("Row", typeof(Game41.SelectRow));
            selector.SelectRowPosY = new[] { 100f, 0f, -100f };
            var ball = new GameObject("Ball");
            foreach (string part in new[] { "RedBall", "BlueBall", "Question" })
                PlayButtonTests.Kid(ball, part, typeof(UISprite));
            selector.m_NewBonusBallRow = new Game41.NewBonusBall[3];
            for (int i = 0; i < 3; i++)
            {
                var balls = PlayButtonTests.Kid(bonus, "Balls" + i);
                balls.SetActive(false);
                (selector.m_NewBonusBallRow[i] = balls.AddComponent<Game41.NewBonusBall>()).m_BallPrefab = ball;
                balls.SetActive(true);
            }
            var round = selector.m_BonusRoundMgr = PlayButtonTests.Kid(bonus, "Round").AddComponent<Game41.BonusRoundMgr>();
            round.RoundBG = PlayButtonTests.Kid(bonus, "Round/BG");
            round.m_RoundNumber = PlayButtonTests.Kid(bonus, "Round/Number").AddComponent<Game41.NumberShow>();
            round.m_RoundNumber.NumberPrefab = show.m_ScoreNumber.NumberPrefab;
            round.m_RoundNumber.NumberCount = 2;
            var timer = PlayButtonTests.Kid(bonus, "Timer");
            timer.SetActive(false);
            selector.m_BonusAutoTimer = timer.AddComponent<Game41.AutoTimer>();
            selector.m_BonusAutoTimer.NumberPrefab = show.m_ScoreNumber.NumberPrefab;
            selector.m_BonusAutoTimer.m_TimeGo = PlayButtonTests.Kid(timer, "Go").AddComponent<UISprite>();
            selector.m_BonusAutoTimer.m_TimeText = PlayButtonTests.Kid(timer, "Text").AddComponent<UISprite>();
            timer.SetActive(true);
            Game41AndValravikRoundsTests.Seat(scene, center, control);

            control.onBtnPlayClick();
            Assert.Equal(new[] { A.TcpSocket.Frame(A.Link.MainServiceCode + 41, new byte[] { 20, 10 }) }, sent);
            // A board with no group and one bonus tile; the bonus: one row open at level 1, its
            // result 18 (game over). The server's money after the round: 99500.
            var cells = Enumerable.Range(0, 26).Select(i => (byte)(i == 12 ? 7 : 1 + i % 6)).ToList();
            var result = new List<byte> { 20, 0, 1, 0x84, 0xAC, 0, 0, 0, 0, (byte)cells.Count };
            for (int i = 0; i < cells.Count; i += 2)
                result.Add((byte)(cells[i] << 4 | cells[i + 1]));
            result.AddRange(new byte[] { 1, 1, 18 });
            GameNetworkMgr.Current.receive(result.ToArray());
            Assert.Empty(center.m_MainGameData._RoundDataList[0]._GroupDataList);

            bool cued = false;
            Assert.True(EngineHost.RunUntil(() =>
            {
                // The banner's clip cues its notice; the notices' clips end them (the bonus
                // notice also closes the board).
                bool shown = show.m_ScoreShowBG.gameObject.activeSelf;
                if (shown && !cued)
                {
                    show.m_ScoreShowBG.SetShowResult();
                    show.m_ScoreShowBG.SetShowBonus();
                }
                cued = shown;
                if (show.m_Bonus.gameObject.activeSelf)
                {
                    show.m_Bonus.ShowResultOver();
                    show.m_Bonus.MainGameClose();
                }
                if (show.m_Result[3].gameObject.activeSelf)
                    show.m_Result[3].ShowResultOver();
                return Lobby.BasicInfo.Money == 99500;
            }, 3000));
            Assert.False(bonus.activeSelf);
            Assert.True(errors.Count == 0, string.Join("\n", errors));
        }
        finally { Game03Game45Game46AndWellevelRoundsTests.Leave(); }
    }

    /// <summary>
    /// Game11: seated at a machine, the bet button sends the spin; its answer's five balls roll
    /// into their holes, the card is scored and the money becomes the server's.
    /// </summary>
    [Fact]
    public void Game11BetButtonSpinsTheBallsIntoTheirHoles()
    {
        RoundsTests.LoggedIn(() =>
        {
            Game11.Game bingo = SeatEntryTests.Own<Game11.Game>(11, g =>
            {
                SeatEntryTests.Game11Parts(g);
                SeatEntryTests.Controls(g.gameObject);
            }, g => g.m_selector.clickEnter(17), g => g.m_goGame.activeSelf);
            Lobby.BasicInfo.Money = 1000;

            EventDelegate.Execute(Game11.Game.m_Res.m_betButton.onClick);
            Assert.True(EngineHost.RunUntil(() => RoundsTests.ServerSaid("game service 60011: command 20 taken"), 300));
            // Money 950, no bounty; each ball launched at frame 1 and in its hole (3, 6, 9, 12, 15) at frame 4.
            var answer = new List<byte> { 20, 0, 0, 3, 0xB6, 0, 0, 0, 0 };
            for (int b = 0; b < 5; b++)
            {
                answer.AddRange(new byte[] { (byte)(b * 30), 0, 1, 0, 0, 100, 0, 0, 0, 0, 200 });
                answer.AddRange(new byte[] { (byte)(b * 30 + 3 + 3 * b), 0, 4, 10, 0, 20, 0, 0, 0, 0, 0 });
            }
            bingo.Receive(answer.ToArray());
            Assert.True(EngineHost.RunUntil(() => Lobby.BasicInfo.Money == 950, 600));
            Assert.Equal(new[] { 3, 6, 9, 12, 15 }, bingo.m_plate.resultList);
            EngineHost.RunFrames(10);
            Assert.False(RoundsTests.ServerSaid("GET ErrorReport"));
        });
    }

    /// <summary>
    /// Game21: a spin whose centre lands on a special asks for the centre bonus; its answer
    /// respins the centre, the won line plays and its win and the bonus value reach the money.
    /// </summary>
    [Fact]
    public void Game21CentreBonusReachesTheMoney()
    {
        var sent = PlayButtonTests.Enter(21, 10000);
        var flags = BindingFlags.Static | BindingFlags.NonPublic;
        var control = (Public.CGameControlMgr)typeof(PlayButtonTests).GetMethod("Control", flags).Invoke(null, new object[] { 300L });
        var center = (Game21.Game21Center)typeof(PlayButtonTests).GetMethod("Board", flags).Invoke(null, new object[] { control });
        EngineHost.RunFrame();
        try
        {
            control.onBtnPlayClick();
            sent.Clear();
            var result = new List<byte> { 20 };
            result.AddRange(A.NetUtil.ToBytes(9700L));
            result.AddRange(A.NetUtil.ToBytes(50L));
            result.AddRange(new byte[] { 3, 1, 2, 4, 11, 5, 6, 7, 3, 1 << 3 });
            byte[] data = result.ToArray();
            center.NetworkHandle(ref data);
            Assert.True(EngineHost.RunUntil(() => sent.Count > 0, 3000));
            data = new byte[] { 24, 3, 0, 1, 0xF4 };       // the centre turns to 3, a bonus of 500
            center.NetworkHandle(ref data);
            Assert.True(EngineHost.RunUntil(() => Lobby.BasicInfo.Money == 10250, 3000));
        }
        finally { PlayButtonTests.Leave(); }
    }
}

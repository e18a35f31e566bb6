using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class Game29Game50DalnetiaAndEvroliaTests
{
    /// <summary>
    /// Game50's spin result: nine bytes of 4-bit icons for the 4,3,3,3,4 reels, then 0xFF. Icon
    /// 2 on the top row of reels 0 to 2 wins on lines 3, 30 and 33, 30 times the bet each.
    /// </summary>
    [Fact]
    public void Game50SpinResultScoresItsLines()
    {
        byte[] data = { 20, 0, 0, 0x27, 0x10, 0, 0, 0, 90, 0x32, 0x54, 0x62, 0x27, 0x43, 0x65, 0x37, 0x54, 0x06, 0xFF };

        Game50.GameData result = new Game50.GameData(data, 1);

        Assert.Equal(10000, result.m_iPlayerMoney_Server);
        Assert.Single(result.m_NormalGameList);
        Assert.Equal(new[] { 3, 30, 33 }, result.m_NormalGameList[0].m_LineList);
        Assert.Equal(90, result.m_iTotalGameScore);
        Assert.False(result.m_bHasBonus);
    }

    /// <summary>
    /// The tutorial's own spin result for Evrolia (GameDemoTeach), fed to the root as the demo
    /// does, with a bonus after its 0xFF end mark: the main round's winning cells and
    /// multipliers, the bonus icons, then one bonus round of two cascade steps. The main round
    /// keeps the total less what the bonus steps score.
    /// </summary>
    [Fact]
    public void EvroliaReadsTheTutorialSpinAndItsBonus()
    {
        Evrolia.GameRoot root = new GameObject().AddComponent<Evrolia.GameRoot>();
        byte[] data = { 20, 28, 167, 148, 39, 0, 0, 0, 100, 146, 37, 5, 5, 82, 16, 145, 153, 34, 67, 18, 34, 4, 255,
            0x04, 0x21, 0, 0, 0x20, 0, 0, 0, 0, 0, 0x60, 0x00, 1, 2,
            0, 0, 0, 30, 0x33, 0x33, 0x33, 0x33, 0x33, 0x33, 0x33, 0x33, 0x03, 0, 0, 0, 0, 0, 0, 0, 0x00, 0x07,
            0, 0, 0, 0, 0x44, 0x44, 0x44, 0x44, 0x44, 0x44, 0x44, 0x44, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0 };

        root.NetworkHandle(ref data);

        Evrolia.NewGameData game = root.m_GameData;
        Assert.Equal(480744487, game.m_iPlayerMoney_Server);
        Assert.Equal(new[] { 2, 9, 5, 2, 5, 0, 5, 0, 2, 5, 0, 1, 1, 9, 9 }, game.m_MainRound.m_Icons);
        Assert.Equal(new[] { 9, 2, 2, 3, 4, 2, 1, 2, 2, 4, 0 }, game.m_MainRound.m_IconsList);
        Assert.Equal(70, game.m_MainRound.m_iScore);
        Assert.Equal(new[] { 0, 5, 10 }, Enumerable.Range(0, 15).Where(i => game.m_MainRound.m_IsLines[i]));
        Assert.Equal(2, game.m_MainRound.m_ExtraBase[5]);
        Assert.Equal(new[] { 13, 14 }, Enumerable.Range(0, 15).Where(i => game.m_BonusIcons[i]));
        Evrolia.NewGameData.RoundData first = Assert.Single(game.m_BonusList).m_Round[0];
        Assert.Equal(2, game.m_BonusList[0].m_Round.Count);
        Assert.Equal(30, first.m_iScore);
        Assert.Equal(3, first.m_ExtraBase[0]);
        Assert.Equal(new[] { 0, 1, 2 }, Enumerable.Range(0, 15).Where(i => first.m_IsLines[i]));
        Assert.Equal(4, game.m_BonusList[0].m_Round[1].m_Icons[14]);
    }

    /// <summary>
    /// Dalnetia's spin result splits into the paid round and the free rounds after it, each with
    /// its icons, win and free games.
    /// </summary>
    [Fact]
    public void DalnetiaSplitsPaidAndFreeRounds()
    {
        Dalnetia.GameRoot root = new GameObject().AddComponent<Dalnetia.GameRoot>();
        byte[] data = { 20, 0, 0, 1, 0, 0, 0, 0, 50, 3,
                        1, 2, 3, 0, 0, 0, 20, 5, 0,
                        4, 5, 6, 0, 0, 0, 30, 0, 0 };

        root.RecvBetReturn(data);

        Assert.True(root.m_bServerResult);
        Assert.Equal(256, root.m_iServerPlayerMoney);
        Assert.Equal(50, root.m_iServerReturnGetMoney);
        Assert.Equal(2, root.m_MainGameDataList.Count);
        Assert.False(root.m_MainGameDataList[0].IsFreeGame);
        Assert.Equal(5, root.m_MainGameDataList[0].FreeGameNum);
        Assert.True(root.m_MainGameDataList[1].IsFreeGame);
        Assert.Equal(new[] { 4, 5, 6 }, root.m_MainGameDataList[1].IconsData);
        Assert.Equal(30, root.m_MainGameDataList[1].GameMoney);
    }

    /// <summary>
    /// Game29's spin result: money, win and the 15 icons, then the turntable's award slots and
    /// sides, then the free spins with their icons and wins.
    /// </summary>
    [Fact]
    public void Game29ReadsBonusAndFreeSpins()
    {
        Game29.MainGame game = new GameObject().AddComponent<Game29.MainGame>();
        byte[] data = { 20, 0, 0, 3, 232, 0, 0, 1, 44, 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 9, 9, 12, 13, 14,
                        2, 8, 3, 1, 2,
                        1, 1, 1, 1, 1, 1, 2, 2, 2, 2, 2, 3, 3, 3, 3, 3, 0, 0, 0, 150 };

        game.RecvResult(data);

        Assert.Equal(1000, game.m_iServerMoney);
        Assert.Equal(300, game.m_iServerWin);
        Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 9, 9, 12, 13, 14 }, game.m_aryIcons);
        Assert.Equal(new[] { 8, 3 }, game.m_listAward);
        Assert.Equal(new[] { 1, 2 }, game.m_listChoose);
        Assert.Single(game.m_listFreeIcons);
        Assert.Equal(new[] { 1, 1, 1, 1, 1, 2, 2, 2, 2, 2, 3, 3, 3, 3, 3 }, game.m_listFreeIcons[0]);
        Assert.Equal(new[] { 150 }, game.m_listFreeWin);
    }

    /// <summary>
    /// Game29's round with one turntable spin whose award is a coin multiplier (slot 3, once the
    /// bet) on the light side, pressed from Play: the win is scored, and as no award is left the
    /// bonus ends, the round's end is sent and the server's money stands.
    /// </summary>
    [Fact]
    public void Game29BonusEndsAfterItsLastAwardScores()
    {
        var sent = PlayButtonTests.Enter(29, 10000L);
        var errors = new List<string>();
        Application.LogCallback log = (text, stack, type) =>
        {
            if (type == LogType.Exception || type == LogType.Error)
                errors.Add(text + stack);
        };
        Application.logMessageReceived += log;
        try
        {
            var go = new GameObject("Game29");
            go.SetActive(false);
            var root = go.AddComponent<Game29.GameRoot>();
            var control = root.m_GameControlMgr = RoundsTests.ControlPanel(go);
            control.m_HistoricalInfo = (Public.CHistoricalInfo)Scene.At(control, "History", typeof(Public.CHistoricalInfo));
            Scene.Fill(control.m_HistoricalInfo);
            XMain.instance.lobby.basicInfo.btnBack = new GameObject("Back");
            Scene.Counts["m_Bars"] = Scene.Counts["m_Bar"] = 5;
            Scene.Values["m_SlotIconCount"] = 3;
            Scene.Fill(root);
            Scene.Counts["m_Sounds"] = 50;
            Scene.Once(root, typeof(Game29.SoundManager));
            Scene.Counts.Clear();
            Scene.Values.Clear();
            foreach (var score in go.GetComponentsInChildren<Game29.CRunScore>(true))
            {
                Scene.At(score, "Nums", typeof(UISprite));
                for (int i = 1; i <= 7; i++)
                    Scene.At(score, "Nums/Num" + i, typeof(UISprite));
            }
            foreach (var cell in go.GetComponentsInChildren<Game29.CBar>(true).Select(b => b.m_SlotUnitPrefab).Concat(go.GetComponentsInChildren<Game29.CFreeBar>(true).Select(b => b.m_SlotUnitPrefab)))
            {
                cell.GetComponent<UISprite>().height = 150;
                Scene.Child(cell, "Mask").AddComponent<UISprite>();
                Scene.Child(cell, "word").AddComponent<UISprite>();
            }
            go.SetActive(true);
            EngineHost.RunFrame();
            Game29.MainGame game = root.m_MainGame;
            game.m_BetControl.textLabel[0].text = "100";
            game.m_BetControl.textLabel[1].text = "0";

            Game14AndGame18RoundsTests.Press(control);
            Assert.Equal(new[] { A.TcpSocket.Frame(A.Link.MainServiceCode + 29, new byte[] { 20, 1, 0 }) }, sent);
            sent.Clear();
            byte[] result = { 20, 0, 0, 0x27, 0x74, 0, 0, 0, 100, 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 9, 9, 0, 1, 2, 1, 3, 1 };
            root.NetworkHandle(ref result);

            Assert.True(EngineHost.RunUntil(() => game.m_enuStatus == Game29.MainGame.enuStatus.NO_ACTION, 3000));
            Assert.Equal(new[] { A.TcpSocket.Frame(A.Link.MainServiceCode + 29, new byte[] { 23 }) }, sent);
            Assert.Equal(10100, Lobby.BasicInfo.Money);
            Assert.True(errors.Count == 0, string.Join("\n", errors));
        }
        finally
        {
            Application.logMessageReceived -= log;
            PlayButtonTests.Leave();
        }
    }
}

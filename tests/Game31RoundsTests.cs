using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// A Game31 round at its table as its scene holds it (Game31/GameRoot/GamePanel), seated with the
/// server's 11 answer, started from its chip and Start buttons, with the deal and the banker's
/// cards handed back as the game service hands them: every card is dealt, the win goes into the
/// score and the money, the record row is written and the next bet can be placed.
/// </summary>
public class Game31RoundsTests
{
    /// <summary>A button of the scene pressed: its onClick calls the root's handler with it.</summary>
    static void Press(Game31.Game31Center root, string handler, Component button)
    {
        UIButton b = button.GetComponent<UIButton>();
        var call = new EventDelegate(root, handler);
        call.parameters[0] = new EventDelegate.Parameter(b.gameObject);
        b.onClick.Add(call);
        b.SendMessage("OnClick");
        b.onClick.Remove(call);
    }

    /// <summary>A card of a row: it flips 3 degrees a frame and tells its seat (the banker's row joins its own).</summary>
    static void Card(Component row, int c, Game31.Game31PlayerState seat)
    {
        Scene.At(row, "Cards/Card" + c, typeof(UISprite));
        var flip = (Game31.Game31CardAnim)Scene.At(row, "Cards/Card" + c, typeof(Game31.Game31CardAnim));
        flip.Speed = 3f;
        flip.Parent_Player = seat;
    }

    /// <summary>The table as its scripts find it: its buttons, the record's rows, GamePanel with
    /// the chips mover, the banker's row and the four seats Player01-04.</summary>
    internal static void Table(Game31.Game31Center g)
    {
        foreach (string b in new[] { "btn1000", "btn5000", "btn10000", "btn50000" })
            Scene.At(g.m_BetArea, b, typeof(UIButton));
        foreach (string b in new[] { "Capitulate", "Double", "GetOne", "Stop", "Separate" })
            Scene.At(g.NextStepBtn.transform, b, typeof(UIButton));
        foreach (string b in new[] { "ClearBet", "StartGame", "KeepBet" })
            Scene.At(g.Bet.transform, b, typeof(UIButton));
        Scene.At(g.MessageBox.transform, "MessageLabel", typeof(UISprite));
        for (int i = 1; i <= 20; i++)
        {
            Scene.At(g.RecordView.TxTArray_B.transform, i.ToString(), typeof(UILabel));
            Scene.At(g.RecordView.TxTArray_P.transform, i.ToString(), typeof(UILabel));
        }
        g.RecordView.m_ScrollViewl.gameObject.AddComponent<UIPanel>();
        Scene.Once(g, typeof(Game31.Game31SoundMgr));
        Scene.Counts.Clear();
        Scene.Values.Clear();
        Transform panel = Scene.Child(g.gameObject, "GamePanel").transform;
        Component chips = Scene.Part(panel, "MoveChips", typeof(Game31.Game31ChipsAnim));
        for (int i = 0; i < 20; i++)
            Scene.Part(chips, "moveChip_" + i, typeof(UISprite), typeof(Game31.Game31ChipsAnim_Unit));
        g.BankerState_m = (Game31.Game31BankerState)Scene.Part(panel, "Banker", typeof(Game31.Game31BankerState), typeof(Game31.Game31LabelShow));
        Scene.Part(g.BankerState_m, "SendPoint");
        for (int c = 1; c <= 8; c++)
            Card(g.BankerState_m, c, null);
        for (int p = 0; p < 4; p++)
        {
            Component seat = g.PlayerState[p] = (Game31.Game31PlayerState)Scene.Part(panel, "Player0" + (p + 1),
                typeof(Game31.Game31PlayerState), typeof(Game31.Game31LabelShow), typeof(Game31.Game31CardGroupAnim), typeof(Game31.Game31InsurChipsAnim));
            foreach (string zone in new[] { "PlayBg", "PlayBgPair" })
                Scene.Part(seat, zone, typeof(Game31.Game31PlayerCircleBGAnim), typeof(UIButton));
            foreach (string point in new[] { "SendPoint", "WinPoint" })
                Scene.Part(seat, point);
            foreach (string stack in new[] { "NormalChips", "N_WinChips", "PairChips", "P_WinChips", "InsurChips", "I_WinChips" })
                for (int c = 1; c <= 10; c++)
                    Scene.Part(seat, stack + "/Chip" + c, typeof(UISprite));
            for (int c = 1; c <= 8; c++)
                Card(seat, c, (Game31.Game31PlayerState)seat);
        }
    }

    /// <summary>Game31 as its scene holds it (Game31/GameRoot with its table), shown for a frame.</summary>
    internal static Game31.Game31Center Game31Scene()
    {
        var scene = new GameObject("Game31");
        scene.SetActive(false);
        var g = Scene.Child(scene, "GameRoot").AddComponent<Game31.Game31Center>();
        Scene.Values["m_GameControl"] = RoundsTests.ControlPanel(scene);
        Scene.Counts["Sounds"] = 51;
        Scene.Fill(g);
        Table(g);
        scene.SetActive(true);
        EngineHost.RunFrame();
        return g;
    }

    [Fact]
    public void Game31RoundDealsEveryCardPaysAndTakesTheNextBet()
    {
        Queue<byte[]> sent = PlayButtonTests.Enter(31, 100000L);
        XMain.instance.lobby.basicInfo.btnBack = new GameObject("Back");      // the info bar's back button, off while a round runs
        var errors = new List<string>();
        Application.LogCallback log = (condition, stack, type) =>
        {
            if (type == LogType.Exception || type == LogType.Error)
                errors.Add(condition + stack);
        };
        Application.logMessageReceived += log;
        try
        {
            var g = Game31Scene();
            var seated = new byte[102];
            seated[0] = 11;
            seated[2] = 12;
            g.gameInitialData(seated);
            Assert.Equal(12, g.m_GameControl.machineNo);

            // Chip 1000 on the main circle, then Start once the chip has landed.
            Component startGame = g.Bet.transform.Find("StartGame");
            Press(g, "OnBetClick", g.m_BetArea.transform.Find("btn1000"));
            Press(g, "OnBetClick", g.PlayerState[0].transform.Find("PlayBg"));
            Assert.True(EngineHost.RunUntil(() => startGame.GetComponent<UIButton>().isEnabled, 300));
            Press(g, "OnButtonClick", startGame);
            int service = A.Link.MainServiceCode + 31;
            Assert.True(EngineHost.RunUntil(() => sent.Count > 0, 300));
            Assert.Equal(A.TcpSocket.Frame(service, new byte[] { 20, 1, 0 }), sent.Dequeue());

            // The deal: the player's 10 and 9, the banker's 7; money 99000 after the bet.
            byte[] deal = { 31, 37, 33, 25, 1, 0, 0, 1, 0x82, 0xB8 };
            g.NetworkHandle(ref deal);
            Component stop = g.NextStepBtn.transform.Find("Stop");
            Assert.True(EngineHost.RunUntil(() => g.NextStepBtn.activeSelf && stop.GetComponent<UIButton>().isEnabled, 600));
            Press(g, "OnButtonClick", stop);
            Assert.Equal(A.TcpSocket.Frame(service, new byte[] { 22, 1 }), sent.Dequeue());

            // The banker draws a 10 (17): the player's 19 wins 2000, money 101000, record "player, 17".
            byte[] banker = { 39, 0x11, 0, 1, 0x8A, 0x88, 0, 37 };
            g.NetworkHandle(ref banker);
            Assert.True(EngineHost.RunUntil(() => g.m_GameControl.scoreValue == 2000, 1500));
            Assert.True(EngineHost.RunUntil(() => Lobby.BasicInfo.Money == 101000 && g.GetBetState(), 1500));
            Assert.Equal("勝", g.RecordView.TxTArray_P.transform.Find("1").GetComponent<UILabel>().text);

            // The next bet is placed as the first was.
            Press(g, "OnBetClick", g.m_BetArea.transform.Find("btn1000"));
            Press(g, "OnBetClick", g.PlayerState[0].transform.Find("PlayBg"));
            Assert.Equal(1000, g.m_GameControl.totalBetValue);
            Assert.True(EngineHost.RunUntil(() => startGame.GetComponent<UIButton>().isEnabled, 300));
            Assert.True(errors.Count == 0, string.Join("\n", errors));
        }
        finally
        {
            Application.logMessageReceived -= log;
            Scene.Counts.Clear();
            Scene.Values.Clear();
            PlayButtonTests.Leave();
        }
    }
}

using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Game09, Game48 and Game15 as a new user plays them: reels left to stop, the lucky wheel, a
/// shot ball.
/// </summary>
public class Game09Game15AndGame48RoundsTests
{
    /// <summary>
    /// Game09: a spin whose reels are left to stop by themselves. The round is paid once they
    /// stand, and after it the Play button takes the next spin.
    /// </summary>
    [Fact]
    public void Game09RoundLeftToStopByItselfGivesPlayBack()
    {
        Queue<byte[]> sent = PlayButtonTests.Enter(9, 10000L);
        Game05AndGame09RoundsTests.InfoBar();
        try
        {
            var (main, control) = Game05AndGame09RoundsTests.Game09Scene();
            EventDelegate.Execute(control.onBtnBetEvent);
            var play = control.transform.Find("Play").GetComponent<UIButton>();
            play.SendMessage("OnClick");
            Assert.Single(sent);
            var p = new List<byte> { 20, 0, 1 };
            Game05AndGame09RoundsTests.Put(p, 500000, 4); Game05AndGame09RoundsTests.Put(p, 1000, 3); Game05AndGame09RoundsTests.Put(p, 2000, 3); Game05AndGame09RoundsTests.Put(p, 0, 4); Game05AndGame09RoundsTests.Put(p, 9600, 4);
            p.AddRange(System.Text.Encoding.Unicode.GetBytes("123T"));
            byte[] data = p.ToArray();
            main.NetworkHandle(ref data);
            Assert.True(EngineHost.RunUntil(() => Lobby.BasicInfo.Money == 9600, 1000));
            EngineHost.RunFrames(300);
            Assert.True(play.isEnabled);
        }
        finally { PlayButtonTests.Leave(); }
    }

    /// <summary>Game48's scene built as its prefab joins it, and Play pressed with a bet of 100.</summary>
    static Game48.Game48Root Game48Pressed(out Public.CGameControlMgr control)
    {
        var go = new GameObject("Game48");
        control = RoundsTests.ControlPanel(go);
        go.SetActive(false);
        var root = go.AddComponent<Game48.Game48Root>();
        root.m_GameControl = control;
        root.m_GameControl.m_HistoricalInfo = Scene.Child(go, "History").AddComponent<Public.CHistoricalInfo>();
        root.m_MainGame = Scene.Child(go, "Main").AddComponent<Game48.GameMain>();
        root.m_MainGame.m_GameControl = root.m_GameControl;
        foreach (var (field, n) in new[] { ("m_SlotBar", 5), ("IconAnimUnit", 15), ("LineObj", 20), ("m_BroWildAnim", 2), ("Sounds", 40) })
            Scene.Counts[field] = n;
        // a reel's cell: its symbol, frame and background
        var cell = new GameObject("SlotUnit");
        cell.SetActive(false);
        cell.AddComponent<UISprite>().height = 100;
        var frame = (Game48.IconFrameAnim)Scene.Part(cell.transform, "Frame", typeof(Game48.IconFrameAnim));
        frame.m_Sprite = new[] { (UISprite)Scene.At(frame, "A", typeof(UISprite)), (UISprite)Scene.At(frame, "B", typeof(UISprite)) };
        Scene.At(cell.transform, "Bg", typeof(UISprite));
        Scene.Values["m_SlotUnitPrefab"] = cell;
        Scene.Values["m_RotSpeed_Ready"] = 1f; Scene.Values["m_RotReady_Angle"] = 20f; Scene.Values["m_RotSpeed_Rotating"] = 10f; Scene.Values["m_RotCount"] = 2;
        Scene.Fill(root.m_MainGame);
        Scene.Counts.Clear();
        Scene.Values.Clear();
        go.SetActive(true);
        EngineHost.RunFrame();
        root.m_MainGame.InitMainGame(new ByteArray(new byte[] { 0, 0 }), false);
        root.m_GameControl.totalBetValue = 100;
        control.onBtnPlayEvent.Add(new EventDelegate(root.m_MainGame.onClickPlayGame));      // as the scene joins it
        control.transform.Find("Play").SendMessage("OnClick");
        return root;
    }

    /// <summary>
    /// Game48: a spin whose three lucky icons (11) land on reels 1 to 3. Once the icons have
    /// shown, the screen changes to the lucky wheel; its prize (5 times the bet) is paid and the
    /// Play button takes the next spin.
    /// </summary>
    [Fact]
    public void Game48ThreeLuckyIconsBringTheLuckyWheel()
    {
        Queue<byte[]> sent = PlayButtonTests.Enter(48, 10000L);
        Game05AndGame09RoundsTests.InfoBar();
        var errors = new List<string>();
        Application.LogCallback log = (text, stack, type) =>
        {
            if (type == LogType.Exception)
                errors.Add(text + stack);
        };
        Application.logMessageReceived += log;
        try
        {
            var root = Game48Pressed(out var control);
            Assert.Equal(new[] { A.TcpSocket.Frame(A.Link.MainServiceCode + 48, new byte[] { 20, 1 }) }, sent);
            var p = new List<byte> { 20 };
            p.AddRange(System.BitConverter.GetBytes(10400)); p.AddRange(System.BitConverter.GetBytes(500));
            p.AddRange(System.BitConverter.GetBytes((short)1));
            // reel by reel, three rows each: 1 2 3 / 11 4 5 / 11 6 7 / 11 8 9 / 2 3 4; the wheel's prize 5
            p.AddRange(new byte[] { 0x12, 0x3B, 0x45, 0xB6, 0x7B, 0x89, 0x23, 0x40, 5 });
            byte[] data = p.ToArray();
            root.NetworkHandle(ref data);
            Assert.True(EngineHost.RunUntil(() => root.m_MainGame.m_SlotGame.alpha == 0f, 2000));
            Assert.True(EngineHost.RunUntil(() => control.transform.Find("Play").GetComponent<UIButton>().isEnabled, 3000));
            Assert.Equal(10400, Lobby.BasicInfo.Money);
            Assert.Empty(errors);
        }
        finally
        {
            Application.logMessageReceived -= log;
            PlayButtonTests.Leave();
        }
    }

    /// <summary>
    /// Game15: the server has started the round; the player pulls and lets go of the plunger. The
    /// ball clears the top curve onto the board, and the next ball is asked of the server.
    /// </summary>
    [Fact]
    public void Game15ShotBallReachesTheBoardAndTheNextIsAskedFor()
    {
        Queue<byte[]> sent = PlayButtonTests.Enter(15, 10000L);
        Game05AndGame09RoundsTests.InfoBar();
        try
        {
            var go = new GameObject("Game15");
            var control = RoundsTests.ControlPanel(go);
            control.m_HistoricalInfo = Scene.Child(go, "History").AddComponent<Public.CHistoricalInfo>();
            go.SetActive(false);
            var mgr = go.AddComponent<Game15.NormalGameMgr>();
            mgr.controler = control;
            foreach (var (f, n) in new[] { ("balls", 16), ("holeLights", 16), ("numberLights", 16), ("pins", 0) })
                Scene.Counts[f] = n;
            Scene.Fill(mgr);
            Scene.Once(mgr, typeof(Game15.VoiceActor));
            Scene.Counts.Clear();
            go.SetActive(true);
            control.onBtnPlayEvent.Add(new EventDelegate(mgr.buttonAct));      // as the scene joins it
            EngineHost.RunFrame();
            mgr.gameInitialData(new byte[30]);
            control.totalBetValue = 100;
            control.setBtnPlayEnabled(true);        // as a bet made lets it
            control.transform.Find("Play").SendMessage("OnClick");
            Assert.Single(sent);
            byte[] start = { 0x14, 1, 0, 0, 0, 0, 0, 0, 3, 9 };       // return hole 3, bar hole 9
            mgr.NetworkHandle(ref start);
            byte[] first = { 0x15, 1, 0, 0, 0, 0, 5 };
            mgr.NetworkHandle(ref first);
            EngineHost.RunFrames(80);       // the hole lamps settle and ball 1 stands at the plunger
            sent.Clear();
            control.transform.Find("Play").SendMessage("OnClick");
            EngineHost.RunFrames(30);
            mgr.hitler.release();           // as letting go of the mouse does
            Assert.True(EngineHost.RunUntil(() => sent.Count > 0, 300));
            Assert.Equal(A.TcpSocket.Frame(A.Link.MainServiceCode + 15, new byte[] { 0x15, 2, 6 }), sent.Peek());
        }
        finally { PlayButtonTests.Leave(); }
    }

    /// <summary>
    /// Game48: the lucky wheel's 250 brings two free spins, a win and then a big wild. While the
    /// big wild stands, the brother wilds beside it are put away; they come back once its lines
    /// are shown.
    /// </summary>
    [Fact]
    public void Game48FreeGameBigWildPutsTheBrotherWildsAway()
    {
        Queue<byte[]> sent = PlayButtonTests.Enter(48, 10000L);
        Game05AndGame09RoundsTests.InfoBar();
        try
        {
            var root = Game48Pressed(out var control);
            var p = new List<byte> { 20 };
            p.AddRange(System.BitConverter.GetBytes(23300)); p.AddRange(System.BitConverter.GetBytes(13400));
            p.AddRange(System.BitConverter.GetBytes((short)3));
            // three lucky icons and the wheel's 250; then, reel by reel, 1 2 3 / 9 9 9 / 1 5 6 / 9 9 9 / 7 8 0,
            // and the same with a wild on top of reel 3
            p.AddRange(new byte[] { 0x12, 0x3B, 0x45, 0xB6, 0x7B, 0x89, 0x23, 0x40, 250 });
            p.AddRange(new byte[] { 0x12, 0x39, 0x99, 0x15, 0x69, 0x99, 0x78, 0x00 });
            p.AddRange(new byte[] { 0x12, 0x39, 0x99, 0x95, 0x69, 0x99, 0x78, 0x00 });
            byte[] data = p.ToArray();
            root.NetworkHandle(ref data);
            var lines = root.m_MainGame.m_LineMgr;
            Assert.True(EngineHost.RunUntil(() => lines.m_BigWildAnim.m_Sprite.alpha == 1f && lines.m_BroWildAnim[0].m_Sprite.alpha == 0f, 8000));
            Assert.True(EngineHost.RunUntil(() => lines.m_BigWildAnim.m_Sprite.alpha == 0f && lines.m_BroWildAnim[0].m_Sprite.alpha == 1f, 2000));
        }
        finally { PlayButtonTests.Leave(); }
    }
}

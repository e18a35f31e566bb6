using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>
/// Rounds of Game03, Game45, Game46 and Wellevel played from the Play button of their roots as
/// their scenes hold them, seated by the 11 answer and fed their results as the game service
/// hands them: each round ends with its win in the money, and Play starts the next one.
/// </summary>
public class Game03Game45Game46AndWellevelRoundsTests
{
    /// <summary>
    /// The loaded root (go, inactive, its parts given) seated on machine 7, a bet chosen: the seat
    /// answer is received while the game, loaded, waits behind the machine selector; exceptions
    /// logged go to errors.
    /// </summary>
    internal static List<string> Seat(GameObject go, GameInstance root, Public.CGameControlMgr control, long bet)
    {
        var errors = new List<string>();
        Application.logMessageReceived += (text, stack, type) =>
        {
            if (type == LogType.Exception || type == LogType.Error)
                errors.Add(text);
        };
        go.SetActive(true);             // the scene loads
        go.SetActive(false);            // GameFramework.Start: the machine selector first
        GameNetworkMgr.OnRcvNetworkData.Clear();
        root.setupCommunication();
        GameNetworkMgr.OnRcvNetworkData.Add((ref byte[] data) =>
        {
            if (data[0] == 11)
                root.gameInitialData(data);
        });
        GameNetworkMgr.Current.receive(new byte[23] { 11, 0, 7, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0 });
        go.SetActive(true);
        EngineHost.RunFrame();
        Assert.Equal(7, control.machineNo);
        control.totalBetValue = bet;
        return errors;
    }

    internal static void Leave()
    {
        GameNetworkMgr.OnRcvNetworkData.Clear();
        PlayButtonTests.Leave();
    }

    /// <summary>Game45's bonus plate (hidden) under root, with its pins and round numbers.</summary>
    internal static Game45.BonusPlate Plate(GameObject root, Game45.GameControler main)
    {
        var plate = main.bonusGame = RoundsTests.Child<Game45.BonusPlate>(root, "BonusPlate");
        plate.gameObject.SetActive(false);
        plate.ratePic = RoundsTests.Child<UISprite>(plate.gameObject, "Rate");
        plate.outerPin = RoundsTests.Child<Game45.RotatePin>(plate.gameObject, "Outer");
        plate.outerPin.pin = plate.outerPin.gameObject;
        plate.outerPin.outerFrame = RoundsTests.Child<Game45.OutFrame>(plate.gameObject, "Frame");
        plate.innerPin = RoundsTests.Child<Game45.RotatePin>(plate.gameObject, "Inner");
        plate.innerPin.pin = plate.innerPin.gameObject;
        plate.topRound = RoundsTests.Child<Game45.RoundNumberDisplayer>(plate.gameObject, "Top");
        plate.level = RoundsTests.Child<Game45.RoundNumberDisplayer>(plate.gameObject, "Level");
        plate.round = RoundsTests.Child<Game45.RoundNumberDisplayer>(plate.gameObject, "Round");
        foreach (var number in new[] { plate.topRound, plate.level, plate.round })
            number.m_Label = number.gameObject.AddComponent<UILabel>();
        return plate;
    }

    /// <summary>Game46 as its scene holds it (hidden): the root, the lines, the sound, the score and the free game.</summary>
    internal static (GameObject, Public.CGameControlMgr, Game46.Game46Main) Game46Scene()
    {
        var go = new GameObject("Game46");
        go.SetActive(false);
        var control = RoundsTests.ControlPanel(go);
        var main = (Game46.Game46Main)PlayButtonTests.Root(46, go, control);
        main.m_LineMgr.m_widget = main.m_LineMgr.gameObject.AddComponent<UIWidget>();
        RoundsTests.Child<Game46.CSoundMgr>(go, "Sound").m_arySound = new AudioClip[30];
        var score = main.m_ScoreMgr = RoundsTests.Child<UIWidget>(go, "Score").gameObject.AddComponent<Game46.CScoreMgr>();
        score.m_SpNum = RoundsTests.Child<UIWidget>(score.gameObject, "Number").gameObject.AddComponent<CSpriteNumber>();
        score.m_goX2 = RoundsTests.Child<UISprite>(score.gameObject, "X2").gameObject;
        score.m_CoinEffect = RoundsTests.Child<Game46.CCoinEffect>(score.gameObject, "Coins");
        score.m_CoinEffect.m_Particle = RoundsTests.Child<ParticleSystem>(score.m_CoinEffect.gameObject, "Particle");
        main.m_FreeMgr = RoundsTests.Child<Game46.CFreeMgr>(go, "Free");
        return (go, control, main);
    }

    /// <summary>Command 20, then the balance and the win, each in n bytes.</summary>
    static List<byte> Head(long money, long win, int n)
    {
        var p = new List<byte> { 20 };
        p.AddRange(A.NetUtil.ToBytes(money).Skip(8 - n));
        p.AddRange(A.NetUtil.ToBytes(win).Skip(8 - n));
        return p;
    }

    /// <summary>
    /// Game03: a result code of a common spin paying 1340, then a jackpot's spin of sevens: the
    /// second spin starts once every reel of the first has settled, and after it the win is paid.
    /// </summary>
    [Fact]
    public void Game03PlaysEverySpinOfTheResultAndPaysTheWin()
    {
        var sent = PlayButtonTests.Enter(3, 10000L);
        try
        {
            var go = new GameObject("Game03");
            go.SetActive(false);
            var control = RoundsTests.ControlPanel(go);
            var center = (Game03.Game03Center)PlayButtonTests.Root(3, go, control);
            RoundsTests.Child<Game03.SoundMgr>(go, "Sound");
            var machine = center.m_FruitMachine = RoundsTests.Child<Game03.FruitMachine>(go, "Machine");
            machine.m_GameCenter = center;
            for (int i = 0; i < 9; i++)
            {
                var unit = machine.m_FruitUnits[i] = RoundsTests.Child<Game03.FruitUnit>(machine.gameObject, "Fruit" + i);
                RoundsTests.Child<UISprite>(unit.gameObject, "CurrentIcon");
                RoundsTests.Child<UISprite>(unit.gameObject, "NextIcon");
            }
            for (int i = 0; i < 3; i++)
            {
                center.m_HoldTipAnis[i] = RoundsTests.Child<Game03.HoldTipAni>(go, "Hold" + i);
                center.m_HoldTipAnis[i].gameObject.AddComponent<UISprite>();
                center.m_HoldTipAnis[i].m_sSprName = new[] { "hold" };
            }
            var errors = Seat(go, center, control, 300);

            Game14AndGame18RoundsTests.Press(control);
            Assert.Equal(new[] { A.TcpSocket.Frame(A.Link.MainServiceCode + 3, new byte[] { 20 }) }, sent);
            sent.Clear();
            var result = Head(9700, 1340, 8);
            result.AddRange(Encoding.ASCII.GetBytes("1341341424-6-1340-X2110-2A00000000--0"));
            GameNetworkMgr.Current.receive(result.ToArray());
            Assert.True(EngineHost.RunUntil(() => Lobby.BasicInfo.Money == 11040, 1500));
            Assert.All(machine.m_FruitUnits.Skip(1), unit => Assert.Equal("fr0", unit.transform.Find("CurrentIcon").GetComponent<UISprite>().spriteName));

            Game14AndGame18RoundsTests.Press(control);
            Assert.Single(sent);
            Assert.Empty(errors);
        }
        finally { Leave(); }
    }

    /// <summary>
    /// Game45: Play sends the spin and starts the grid; the result's run of three explodes and
    /// its win is paid; the next Play sends again.
    /// </summary>
    [Fact]
    public void Game45PlayButtonSpinsAndTheWinIsPaid()
    {
        var sent = PlayButtonTests.Enter(45, 10000L);
        try
        {
            var root = new GameObject("Game45");
            root.SetActive(false);
            var main = RoundsTests.Game45Root(root);
            var control = main.m_GameControl;
            var shower = main.messageShower;
            Plate(root, main);
            var errors = Seat(root, main, control, 1000);

            Game14AndGame18RoundsTests.Press(control);
            Assert.Equal(new[] { A.TcpSocket.Frame(A.Link.MainServiceCode + 45, new byte[] { 20 }) }, sent);
            sent.Clear();
            Assert.Equal(9000, Lobby.BasicInfo.Money);
            // Game03Game18Game45Game46Game61AndWellevelTests' result: cells 0-2 icon 0 under
            // multiplier 2 pay 40.
            var result = Head(9000, 40, 4);
            result.AddRange(new byte[] { 0x00, 0x08, 0x88, 0x88, 0x88, 0x88, 0x88, 0x88, 0x88, 0x80, 2, 1, 1, 1, 1, 1, 1, 1, 255 });
            GameNetworkMgr.Current.receive(result.ToArray());
            Assert.True(EngineHost.RunUntil(() => Lobby.BasicInfo.Money == 9040, 600));

            Game14AndGame18RoundsTests.Press(control);
            Assert.Single(sent);
            Assert.Empty(errors);
        }
        finally { Leave(); }
    }

    /// <summary>
    /// Game46: on a board of icon 0 every line pays five; the lines play, the win shows and is
    /// paid; the next Play sends again.
    /// </summary>
    [Fact]
    public void Game46RoundPaysItsWin()
    {
        var sent = PlayButtonTests.Enter(46, 10000L);
        try
        {
            var (go, control, main) = Game46Scene();
            var errors = Seat(go, main, control, 1);

            Game14AndGame18RoundsTests.Press(control);
            Assert.Equal(new[] { A.TcpSocket.Frame(A.Link.MainServiceCode + 46, new byte[] { 20 }) }, sent);
            sent.Clear();
            long win = main.m_DataMgr.m_LineDataMap.Length * 1000L;
            var result = Head(9999, win, 4);
            result.AddRange(new byte[40]);
            GameNetworkMgr.Current.receive(result.ToArray());
            Assert.True(EngineHost.RunUntil(() => Lobby.BasicInfo.Money == 9999 + win, 300));

            Game14AndGame18RoundsTests.Press(control);
            Assert.Single(sent);
            Assert.Empty(errors);
        }
        finally { Leave(); }
    }

    /// <summary>
    /// Wellevel: the board rolls out and in (its clips' events driven as the scene's animations
    /// raise them), the won line plays, its score shows, and the round's win is paid; the next
    /// Play sends again.
    /// </summary>
    [Fact]
    public void WellevelRoundPaysItsWin()
    {
        var sent = PlayButtonTests.Enter(99, 10000L);
        try
        {
            var go = new GameObject("Wellevel");
            go.SetActive(false);
            var control = RoundsTests.ControlPanel(go);
            var main = (Wellevel.GameMain)PlayButtonTests.Root(99, go, control);
            main.m_SoundMgr = RoundsTests.Child<Wellevel.SoundMgr>(go, "Sound");
            main.m_SoundMgr.m_Sounds = new AudioClip[20];
            AudioClip music = AudioClip.Create("NG", 44100, 1, 44100, false);
            main.m_SoundMgr.m_Musics = new[] { music, music };
            main.m_GameData = RoundsTests.Child<Wellevel.GameData>(go, "Data");
            var slot = main.m_SlotMgr;
            slot.m_SlotAnim = slot.gameObject.AddComponent<Animator>();
            for (int i = 0; i < 9; i++)
                slot.m_Icons[i] = RoundsTests.Child<UISprite>(slot.gameObject, "Icon" + i);
            slot.m_EffectMgr.m_FG_LogoAnim = RoundsTests.Child<Animator>(go, "Logo");
            slot.m_EffectMgr.m_GameOverAnim = RoundsTests.Child<Animator>(go, "GameOver");
            slot.m_EffectMgr.m_FG_RoundAnim.m_FG_Round = RoundsTests.Child<Animator>(go, "Round");
            var lines = slot.m_EffectMgr.m_LineAnimMgr;
            lines.m_LineAnims = new Animation[15];
            lines.m_LineNumAnim = new Wellevel.LineNumAnim[15];
            for (int i = 0; i < 15; i++)
            {
                lines.m_LineAnims[i] = RoundsTests.Child<Animation>(lines.gameObject, "Line" + i);
                lines.m_LineNumAnim[i] = RoundsTests.Child<Wellevel.LineNumAnim>(lines.gameObject, "Number" + i);
                lines.m_LineNumAnim[i].m_Num = RoundsTests.Child<AnimatedAlpha>(lines.m_LineNumAnim[i].gameObject, "Lit");
                lines.m_LineNumAnim[i].m_NumBlack = RoundsTests.Child<AnimatedAlpha>(lines.m_LineNumAnim[i].gameObject, "Black");
            }
            main.m_ScoreMgr.m_MyScore_Trans = RoundsTests.Child<Transform>(main.m_ScoreMgr.gameObject, "Numbers");
            main.m_ScoreMgr.m_CoinEffect.m_Particle = main.m_ScoreMgr.m_CoinEffect.m_ParticleSys.gameObject;
            main.m_ScoreMgr.m_CoinEffect.m_Plane = RoundsTests.Child<Transform>(go, "Plane").gameObject;
            var events = RoundsTests.Child<Wellevel.AnimEvent>(go, "Events");
            var errors = Seat(go, main, control, 1000);
            // Seated, the normal game's music plays (and stops when the player leaves, below).
            System.Func<bool> musicPlays = () => Object.FindObjectsOfType<AudioSource>().Any(s => s.clip == music && s.isPlaying);
            Assert.True(musicPlays());

            Game14AndGame18RoundsTests.Press(control);
            Assert.Equal(new[] { A.TcpSocket.Frame(A.Link.MainServiceCode + 99, new byte[] { 20 }) }, sent);
            sent.Clear();
            // Game03Game18Game45Game46Game61AndWellevelTests' result: line 0 of icon 3 through a
            // lightning x2 pays 2000.
            var result = Head(9000, 0, 8);
            result.AddRange(A.NetUtil.ToBytes(2000L));
            result.AddRange(new byte[] { 0, 5, 0x3E, 0xEE, 0xE7, 0x3E, 0x0E });
            GameNetworkMgr.Current.receive(result.ToArray());
            events.SlotIcon_Expect();       // the roll-out clip
            Assert.Equal("icon_3", slot.m_Icons[1].spriteName);
            events.Totem_RollIn();          // the roll-in clip's end
            events.LineAnimEnd_01();        // line 0's clip's end
            Assert.True(EngineHost.RunUntil(() => Lobby.BasicInfo.Money == 11000, 400));

            Game14AndGame18RoundsTests.Press(control);
            Assert.Single(sent);
            Assert.Empty(errors);
            main.backToSelector();
            Assert.False(musicPlays());
        }
        finally { Leave(); }
    }
}

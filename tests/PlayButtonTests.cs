using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// A round started from the Play button (CGameControlMgr.onBtnPlayClick) of a game root built with
/// the scene objects its Start reads: the request goes out on the game's service, the bet comes
/// off the lobby's money, and Game21's result rolls its frames.
/// </summary>
public class PlayButtonTests
{
    static void SetField(object o, string name, object value)
    {
        o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(o, value);
    }

    /// <summary>
    /// XMain (its Start, the version check and network thread, not run) with a lobby whose info
    /// bar holds the money, and the game's service on a link that is wanted but not run: what the
    /// game sends waits in the link's queue, which is returned.
    /// </summary>
    internal static Queue<byte[]> Enter(int game, long money)
    {
        EngineHost.Reset();
        SoundPlayer.Dispose();      // a new program: no sound sources of an earlier one
        new GameObject("DorleNex Online").AddComponent<XMain>().enabled = false;
        // Bundles a game asks for (a win show's effect) are asked of this machine, where no host
        // answers, not of the built-in mirrors: the setting XMain's start reads.
        PlayerPrefs.SetString(Utility.RentetiaUtility.DownloadBaseUrlKey, "http://127.0.0.1:9/");
        Utility.RentetiaUtility.setBaseURL(string.Empty);
        var bar = new GameObject("LobbyPanel");
        bar.SetActive(false);
        XMain.instance.lobby = bar.AddComponent<Lobby.Lobby>();
        XMain.instance.lobby.basicInfo = bar.AddComponent<Lobby.BasicInfo>();
        XMain.instance.lobby.basicInfo.PlayerMoney = bar.AddComponent<UILabel>();
        Lobby.BasicInfo.Money = money;

        var link = new A.NetworkClient(null);
        link.hubCloseExit();
        var service = new GameNetworkMgr { serviceCode = A.Link.MainServiceCode + game };
        Assert.True(link.AddService(service, service.serviceCode));
        GameNetworkMgr.Current = service;
        var queue = (Queue<byte[]>)typeof(A.Link).GetField("outgoing", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(link.link);
        queue.Clear();      // the service's opening
        return queue;
    }

    internal static void Leave()
    {
        GameNetworkMgr.Current = null;
        EngineHost.Reset();
    }

    /// <summary>
    /// The shared control bar, its parts given (it stays inactive: its Awake, which builds them
    /// from its prefabs, does not run): the bet on its bet panel, the auto-bet count, the score
    /// (which runs), the Play button.
    /// </summary>
    static Public.CGameControlMgr Control(long bet)
    {
        var go = new GameObject("GameControl");
        go.SetActive(false);
        var control = go.AddComponent<Public.CGameControlMgr>();
        var betMgr = go.AddComponent<Public.CBetMgr>();
        betMgr.m_txtTotalBet = betMgr.m_txtBetNum = go.AddComponent<UILabel>();
        betMgr.value = bet;
        SetField(control, "m_BetMgr", betMgr);
        var score = new GameObject("Score").AddComponent<Public.CScoreMgr>();
        SetField(score, "m_txtScore", score.gameObject.AddComponent<UILabel>());
        score.Init(false, control.onRunScoreEnd, control.onFlashScoreEnd, control.onAddScoreEnd);
        SetField(control, "m_Score", score);
        SetField(control, "m_btnPlay", go.AddComponent<UIButton>());
        var auto = go.AddComponent<Public.AutoBet>();
        auto.autoNumber = go.AddComponent<UIInput>();
        auto.autoNumber.value = "0";
        auto.autoBetLabel = go.AddComponent<UILabel>();
        auto.panelAutoBet = go;
        SetField(control, "mAutoBet", auto);
        return control;
    }

    /// <summary>A child at the path (made as needed) with the components.</summary>
    internal static GameObject Kid(GameObject parent, string path, params Type[] components)
    {
        GameObject go = parent;
        foreach (string name in path.Split('/'))
        {
            Transform found = go.transform.Find(name);
            if (found == null)
            {
                found = new GameObject(name).transform;
                found.parent = go.transform;
            }
            go = found.gameObject;
        }
        foreach (Type type in components)
            go.AddComponent(type);
        return go;
    }

    /// <summary>A prefab: an object outside the scene's hierarchy, cloned by the scripts.</summary>
    static GameObject Prefab(params Type[] components)
    {
        var go = new GameObject("prefab");
        foreach (Type type in components)
            go.AddComponent(type);
        return go;
    }

    static T Part<T>(GameObject root, string name) where T : Component
    {
        return Kid(root, name, typeof(T)).GetComponent<T>();
    }

    /// <summary>The game's root with what its Start reads, as its scene holds them.</summary>
    internal static GameInstance Root(int game, GameObject go, Public.CGameControlMgr control)
    {
        switch (game)
        {
            case 3:
                var g03 = go.AddComponent<Game03.Game03Center>();
                g03.m_GameControl = control;
                return g03;
            case 14:
                var g14 = go.AddComponent<Game14.Game14Main>();
                g14.m_GameControl = control;
                g14.m_arySound = new AudioClip[3];
                var slots = Kid(go, "Slots");
                slots.SetActive(false);
                g14.m_SlotMgr = slots.AddComponent<Game14.CSlotMgr>();
                g14.m_SlotMgr.m_PrefabSlot = Prefab(typeof(UISprite), typeof(Game14.CSlotUnit));
                g14.m_SlotMgr.m_PrefabRunSlot = Prefab(typeof(UISprite), typeof(Game14.CRunSlotUnit));
                g14.m_SlotMgr.m_PrefabRunSlot.SetActive(true);      // as the asset is: its Awake hid this copy
                for (int i = 0; i < 7; i++)
                    g14.m_SlotMgr.m_listPanels.Add(Part<UIPanel>(slots, "Row" + i));
                slots.SetActive(true);
                return g14;
            case 18:
                var g18 = go.AddComponent<Game18.Game18Main>();
                g18.m_GameControl = control;
                var table = Kid(go, "Table");
                g18.m_NormalMachina = table.AddComponent<Game18.CNormalMachina>();
                g18.m_MessageShower = table.AddComponent<Game18.CMessageShower>();
                g18.m_PrefabCard = Prefab(typeof(UISprite), typeof(Game18.CCardDisplayer));
                g18.m_prefabCardLight = Prefab(typeof(UITexture));
                g18.m_prefabKeepCard = Prefab(typeof(UIWidget));
                Kid(g18.m_prefabKeepCard, "frame", typeof(UISprite));
                for (int i = 0; i < 5; i++)
                    Kid(table, "SelectCard" + i, typeof(UIWidget), typeof(Game18.CSelectCard));
                foreach (string name in new[] { "SprTime1", "SprTime2", "SprTime3", "SprGameOver", "SprWin", "SprBigCard", "SprSmallCard",
                    "SprFrontSixCard", "SprBet", "SprReveal", "SprReserve", "chooseBigOrSmall/SprRate", "SprGiveUp" })
                    Kid(go, "Main/" + name, typeof(UISprite));
                g18.m_MessageShower.m_prefabWord = Prefab(typeof(UITexture));
                Kid(g18.m_MessageShower.m_prefabWord, "word01", typeof(UITexture));
                g18.m_MessageShower.m_aryNWord = g18.m_MessageShower.m_aryWord = new Texture[] { null, null, new Texture2D(4, 4) };
                return g18;
            case 22:
                var g22 = go.AddComponent<Game22.Game22Center>();
                g22.m_GameControl = control;
                Kid(go, "Camera", typeof(AudioListener));
                var scene = g22.m_SceneMgr = Part<Game22.SceneMgr>(go, "Scene");
                scene.m_GameRoot = g22;
                scene.m_Anim_Panel = Part<Animation>(go, "Scene/Panel");
                scene.m_Anim_Cam = Part<Animation>(go, "Scene/Cam");
                scene.m_Anim_Light = Part<Animation>(go, "Scene/Light");
                scene.m_Anim_SceneEffect = Part<Animation>(go, "Scene/Effect");
                var cubes = g22.m_CubesMgr = Part<Game22.CubesMgr>(go, "Cubes");
                cubes.m_SoundMgr = Part<Game22.SoundMgr>(go, "Sound");
                cubes.m_SoundMgr.Sounds = new AudioClip[31];
                cubes.MatChanger = Part<Game22.MatChange>(go, "Mats");
                for (int i = 0; i < 3; i++)
                    cubes.MatChanger.m_Mats[i] = new Material((Shader)null);
                cubes.EffectMgr = Part<Game22.CubeEffectMgr>(go, "Effects");
                for (int side = 0; side < 2; side++)
                    cubes.m_CubeSide[side] = Part<Game22.CubeSideAnim>(cubes.gameObject, "Side" + side);
                // The four outer rows slide up, left, down and right onto their end cube (the head).
                var toHead = new[] { new Vector3(0f, 0f, 1f), new Vector3(-1f, 0f, 0f), new Vector3(0f, 0f, -1f), new Vector3(1f, 0f, 0f) };
                var face = new Mesh { uv = new Vector2[4] };       // a face's icon is the cell its uvs point at
                for (int i = 0; i < 25; i++)
                {
                    (cubes.EffectMgr.EffectObject[i] = Kid(go, "Effects/Boom" + i)).SetActive(false);
                    (cubes.EffectMgr.FrameObject[i] = Kid(go, "Effects/Frame" + i)).SetActive(false);
                    var cube = Kid(i < 24 ? cubes.m_CubeSide[i < 16 ? 0 : 1].gameObject : cubes.gameObject, "Cube-" + (i + 1));
                    if (i < 16)
                        cube.transform.localPosition = toHead[i / 4] * (-0.1f * (3 - i % 4));
                    for (int f = 1; f <= 6; f++)
                        Kid(cube, "Object" + f, typeof(MeshFilter), typeof(MeshRenderer)).GetComponent<MeshFilter>().sharedMesh = face;
                    cube.AddComponent<Game22.CubeIconMgr>();
                    var unit = cube.AddComponent<Game22.CubeUnit>();
                    unit.m_fShakeSpeed = 60f;
                    unit.i_Radius = 0.005f;
                }
                return g22;
            case 28:
                var g28 = go.AddComponent<Game28.Game28Main>();
                g28.m_GameControl = control;
                g28.m_Led = Part<Game28.Led>(go, "Led");
                Kid(g28.m_Led.gameObject, "LedPanel", typeof(UIWidget));
                Kid(g28.m_Led.gameObject, "LedAniPanel", typeof(UIWidget));
                g28.m_Led.aStripLedUnit = Prefab(typeof(UISprite));
                g28.m_Led.aStripAniUnit = Prefab(typeof(UISprite));
                g28.m_Disc = Part<Game28.Disc>(go, "Disc");
                Kid(g28.m_Disc.gameObject, "aAnimate", typeof(UISprite)).GetComponent<UISprite>().spriteName = "Disc0";
                Kid(g28.m_Disc.gameObject, "aAnimate1", typeof(UISprite)).GetComponent<UISprite>().spriteName = "Disc0";
                g28.m_LineShower = Part<Game28.LineShower>(go, "Lines");
                for (int i = 0; i < 10; i++)
                {
                    Kid(g28.m_LineShower.gameObject, "Yellow/aYellowLines" + i, typeof(UISprite));
                    foreach (string colour in new[] { "Purple", "Red", "Blue", "Green" })
                        Kid(g28.m_LineShower.gameObject, colour + "/Lines" + i, typeof(UISprite));
                }
                foreach (string colour in new[] { "Yellow", "Purple", "Red", "Blue", "Green" })
                    Kid(g28.m_LineShower.gameObject, colour, typeof(UIWidget));
                g28.m_BonusGame = Part<Game28.BonusGame>(go, "Bonus");
                Kid(g28.m_BonusGame.gameObject, "BonusGameAni", typeof(UISprite));
                return g28;
            case 46:
                var g46 = go.AddComponent<Game46.Game46Main>();
                g46.m_GameControl = control;
                g46.m_LineMgr = Part<Game46.CLineMgr>(go, "Lines");
                for (int i = 0; i < 100; i++)
                    Kid(g46.m_LineMgr.gameObject, "Line" + i, typeof(UISprite));
                return g46;
            case 53:
                var g53 = go.AddComponent<Game53.Game53Main>();
                g53.m_GameControl = control;
                Kid(go, "Camera", typeof(AudioListener));
                var sound = Part<Game53.SoundMgr>(go, "Sound");
                sound.m_Sounds = new AudioClip[32];
                sound.m_SE = new AudioClip[2];
                sound.m_Voices = new AudioClip[16];
                var cards = g53.m_CardMgr = Part<Game53.CardMgr>(go, "Cards");
                cards.m_fOffset = 100f;
                // The card on show: ten cards, each in four colours.
                var show = cards.m_ShowCard = Part<Game53.CardShow>(go, "Cards/Show");
                show.m_Trans = show.transform;
                show.m_CardTexture = new Game53.CardTexture[10];
                for (int i = 0; i < 10; i++)
                    show.m_CardTexture[i] = new Game53.CardTexture { m_Card = new Texture2D(4, 4), m_Word = new Texture[] { new Texture2D(4, 4), new Texture2D(4, 4), new Texture2D(4, 4), new Texture2D(4, 4) } };
                show.m_Show = new GameObject[4];
                show.m_OutCardAdd = new GameObject[4];
                show.m_CardRenderers = new Renderer[4];
                show.m_InitRenderers = new Renderer[4];
                for (int c = 0; c < 4; c++)
                {
                    show.m_Show[c] = Kid(show.gameObject, "Show" + c, typeof(Animator));
                    show.m_CardRenderers[c] = Part<MeshRenderer>(show.gameObject, "Show" + c + "/Card");
                    show.m_InitRenderers[c] = Part<MeshRenderer>(show.gameObject, "Init" + c);
                    show.m_OutCardAdd[c] = Kid(show.gameObject, "Out/Add/" + c);
                }
                show.m_OutCardRoot = Kid(show.gameObject, "Out").transform;
                show.m_OutCard = Part<UISprite>(show.gameObject, "Out/Card");
                show.m_OutCardFrame = Part<UISprite>(show.gameObject, "Out/Frame");
                show.m_OutCardWord = Part<UISprite>(show.gameObject, "Out/Word");
                show.m_OutCardAddRoot = Part<UIWidget>(show.gameObject, "Out/Add");
                // The closed row the cards are dealt from and the open row they are laid in.
                for (int r = 0; r < 2; r++)
                {
                    var row = Part<Game53.CardMove>(go, r == 0 ? "Cards/Closed" : "Cards/Open");
                    row.m_bOpen = r == 1;
                    for (int i = 0; i < 4; i++)
                    {
                        var unit = Part<Game53.CardUnit>(row.gameObject, "Card" + i);
                        unit.m_Trans = unit.transform;
                        unit.m_Widget = unit.gameObject.AddComponent<UIWidget>();
                        unit.m_Units = new[] { Part<UISprite>(unit.gameObject, "Face"), Part<UISprite>(unit.gameObject, "Frame"), Part<UISprite>(unit.gameObject, "Word") };
                        unit.m_Waits = new Game53.CardWait[0];
                        row.m_CardUnits.Add(unit);
                    }
                    if (r == 0)
                        cards.m_ColseCard = row;
                    else
                        cards.m_OpenCard = row;
                }
                var cat = cards.m_Cat = Part<Game53.CatChatMgr>(go, "Cat");
                cat.m_Tans = cat.transform;
                cat.m_fMoveX = 200f;
                cat.m_Cat = Part<Game53.CatAni>(go, "Cat/Body");
                cat.m_Cat.m_Cat = cat.m_Cat.gameObject.AddComponent<UISprite>();
                cat.m_Cat.m_TP = cat.m_Cat.gameObject.AddComponent<TweenPosition>();
                cat.m_Cat.m_iIdleTick = 30;
                cat.m_Cat.m_iTick = 3;
                cat.m_Widget = Part<UIWidget>(go, "Cat/Bubble");
                cat.m_Msg = Part<UISprite>(go, "Cat/Bubble/Text");
                var success = cards.m_SuccessEffect = Part<Game53.SuccessEffectMgr>(go, "Success");
                success.m_EffectRoot = success.gameObject.AddComponent<UIWidget>();
                success.m_Msgs = new GameObject[3];
                success.m_Effects = new GameObject[3];
                for (int i = 0; i < 3; i++)
                {
                    success.m_Msgs[i] = Kid(success.gameObject, "Msg" + i, typeof(Game53.AniCallBack), typeof(Animator));
                    success.m_Effects[i] = Kid(success.gameObject, "Effect" + i, typeof(Game53.AniCallBack), typeof(Animator));
                }
                var bg = g53.m_BGMgr = Part<Game53.BGMgr>(go, "BG");
                bg.m_BonusBG = Kid(go, "BG/Bonus", typeof(UIWidget), typeof(Game53.BonusBGAni)).GetComponent<UIWidget>();
                bg.m_Round = Part<Game53.ScoreXBase>(go, "BG/Round");
                bg.m_Round.m_Label = bg.m_Round.gameObject.AddComponent<UILabel>();
                bg.m_MainObj = new[] { Kid(go, "BG/MainObj") };
                bg.m_BonusObj = new[] { Kid(go, "BG/BonusObj") };
                bg.m_MainBGFrames = new[] { Part<UISprite>(go, "BG/Frame0"), Part<UISprite>(go, "BG/Frame1"), Part<UISprite>(go, "BG/Frame2") };
                // The bonus wilds: three curves over fifteen cells.
                var wild = g53.m_BonusWildMgr = Part<Game53.BonusWildMgr>(go, "Wild");
                wild.m_ReadyFrame = Kid(go, "Wild/Ready");
                wild.m_Curve = new Game53.BonusWildCurve[3];
                for (int i = 0; i < 3; i++)
                    wild.m_Curve[i] = Part<Game53.BonusWildCurve>(go, "Wild/Curve" + i);
                for (int i = 0; i < 15; i++)
                {
                    var cell = Part<Game53.BonusWildShow>(go, "Wild/WildShow" + i);
                    var frames = new GameObject[4];
                    for (int f = 0; f < 4; f++)
                    {
                        frames[f] = Kid(cell.gameObject, "Frames" + f, typeof(UISprite), typeof(Game53.FrameAni));
                        frames[f].GetComponent<Game53.FrameAni>().m_Sprite = frames[f].GetComponent<UISprite>();
                        frames[f].GetComponent<Game53.FrameAni>().Count = 1;
                    }
                    cell.m_Ready = new[] { frames[0], frames[1] };
                    cell.m_WildxBase = new[] { frames[2], frames[3] };
                    cell.m_Explosion = Kid(cell.gameObject, "Explosion");
                    cell.m_Extend = Kid(cell.gameObject, "Extend");
                    cell.m_ExtendFx = Part<UISprite>(cell.gameObject, "ExtendFx");
                    wild.m_WildShowList.Add(cell);
                }
                return g53;
            case 99:
                var well = go.AddComponent<Wellevel.GameMain>();
                well.m_GameControl = control;
                well.m_SlotMgr = Part<Wellevel.SlotMgr>(go, "Slot");
                well.m_SlotMgr.m_EffectMgr = Part<Wellevel.EffectMgr>(go, "Effect");
                well.m_SlotMgr.m_EffectMgr.m_LineAnimMgr = Part<Wellevel.LineAnimMgr>(go, "Effect/Lines");
                well.m_SlotMgr.m_EffectMgr.m_FG_RoundAnim = Part<Wellevel.FG_RoundAnim>(go, "Effect/Round");
                well.m_ScoreMgr = Part<Wellevel.ScoreMgr>(go, "Score");
                for (int i = 0; i < well.m_ScoreMgr.m_MyScoreNum.Length; i++)
                {
                    well.m_ScoreMgr.m_MyScoreNum[i] = Part<Wellevel.ShowScoreAnimUnit>(go, "Score/Num" + i);
                    well.m_ScoreMgr.m_MyScoreNum[i].m_Sprite = well.m_ScoreMgr.m_MyScoreNum[i].gameObject.AddComponent<UISprite>();
                }
                well.m_ScoreMgr.m_CoinEffect = Part<Wellevel.CParticleEffect>(go, "Score/Coins");
                well.m_ScoreMgr.m_CoinEffect.m_ParticleSys = Part<ParticleSystem>(go, "Score/Coins/Particles");
                return well;
            default:
                throw new ArgumentException("game " + game);
        }
    }

    [Theory]
    [InlineData(3)]
    [InlineData(14)]
    [InlineData(18)]
    [InlineData(22)]
    [InlineData(28)]
    [InlineData(46)]
    [InlineData(53)]
    [InlineData(99)]     // Wellevel (its id is not in its files)
    public void PlaySendsTheSpinRequestAndTakesTheBet(int game)
    {
        Queue<byte[]> sent = Enter(game, 10000);
        var go = new GameObject("Game");
        go.SetActive(false);
        var control = Control(300);
        Root(game, go, control);
        go.SetActive(true);
        EngineHost.RunFrame();      // Start joins the Play button

        control.onBtnPlayClick();
        try
        {
            Assert.Equal(new[] { A.TcpSocket.Frame(A.Link.MainServiceCode + game, new byte[] { 20 }) }, sent);
            Assert.Equal(9700, Lobby.BasicInfo.Money);
        }
        finally { Leave(); }
    }

    /// <summary>
    /// Music started with a fade-in while the options hold the music at half volume and the
    /// effects at full: once the fade's frames have run, the music plays at half volume.
    /// </summary>
    [Fact]
    public void MusicFadedInEndsAtTheMusicVolume()
    {
        Enter(12, 10000);
        try
        {
            XMain.instance.localSetting.musicVolume = 0.5f;
            SoundPlayer.SetVolume(SoundPlayer.SoundType.Music, 0.5f);
            XMain.instance.localSetting.soundVolume = 1f;
            SoundPlayer.SetVolume(SoundPlayer.SoundType.Sound, 1f);
            new GameObject("Fade").AddComponent<SoundFadeUpdate>();
            AudioSource music = SoundPlayer.Prepare().SetClip(AudioClip.Create("bgm", 44100, 1, 44100, false))
                .SetType(SoundPlayer.SoundType.Music).SetFade(SoundPlayer.FadeType.In).SetLoop(true).Play();
            EngineHost.RunFrames(70);
            Assert.Equal(0.5f, music.volume);
        }
        finally { Leave(); }
    }

    static UIAtlas Atlas(int sprites)
    {
        var atlas = new GameObject("atlas").AddComponent<UIAtlas>();
        for (int i = 0; i < sprites; i++)
            atlas.spriteList.Add(new UISpriteData { name = "s" + i.ToString("D2") });
        return atlas;
    }

    /// <summary>
    /// Game21's board as its scene holds it: the frame manager with its column prefab (three
    /// frames, each a rolling pair of sprites and an animation), the symbols' names and animations
    /// (10 and up are the centre specials), the centre's overlay and the bingo lines.
    /// </summary>
    static Game21.Game21Center Board(Public.CGameControlMgr control)
    {
        var go = new GameObject("Game21");
        go.SetActive(false);
        var asRef = go.AddComponent<Game21.ASRef>();
        asRef.gameControlMgr = control;
        asRef.AnimationFrameSP5 = Kid(go, "SP5", typeof(UISprite), typeof(Game21.AS2DAnimationTime));
        asRef.MiddleSpriteDown = Part<UISprite>(go, "MiddleDown");
        asRef.MiddleSpriteLight = Kid(go, "MiddleLight", typeof(UISprite));
        asRef.AnimationFrame = new Game21.AS2DAnimationTime[9];
        asRef.AnimationFrame[4] = Part<Game21.AS2DAnimationTime>(go, "Frame4Animation");
        asRef.BingoLine = new GameObject[8];
        for (int i = 0; i < 8; i++)
            asRef.BingoLine[i] = Kid(go, "Bingo" + i);

        var center = go.AddComponent<Game21.Game21Center>();
        center.m_GameControl = control;
        center.m_StarShine = Part<Game21.ASStarShine>(go, "StarShine");
        var frames = center.m_FrameMgr = Part<Game21.ASTheFrameMgr>(go, "Frames");
        frames.textureNames = new string[13];
        frames.altasAnimation = new UIAtlas[13];
        for (int i = 0; i < 13; i++)
        {
            frames.textureNames[i] = "symbol" + i;
            frames.altasAnimation[i] = Atlas(i < 10 ? 4 : 20);
        }
        frames.LightName = new[] { "light10", "light11", "light12" };
        frames.atlasOneFrame = Atlas(13);
        frames.framePrefeb = Kid(frames.gameObject, "Column", typeof(Game21.ASTheFrameList));
        for (int i = 0; i < 3; i++)
        {
            var frame = Part<Game21.ASTheFrame>(frames.framePrefeb, "Frame" + i);
            frame.upPic = Part<UISprite>(frame.gameObject, "Up");
            frame.downPic = Part<UISprite>(frame.gameObject, "Down");
            Kid(frame.gameObject, "Animation", typeof(UISprite));
            frame.theAnimation = Part<Game21.AS2DAnimationTime>(frame.gameObject, "Animation");
            frames.framePrefeb.GetComponent<Game21.ASTheFrameList>().ASTheFrame[i] = frame;
        }
        go.SetActive(true);
        return center;
    }

    /// <summary>
    /// The spin result as the server pushes it: balance, win, the nine symbols, the won lines.
    /// </summary>
    static byte[] Spin(long money, long win, int[] symbols, int lines)
    {
        var p = new List<byte> { 20 };
        p.AddRange(A.NetUtil.ToBytes(money));
        p.AddRange(A.NetUtil.ToBytes(win));
        foreach (int symbol in symbols)
            p.Add((byte)symbol);
        p.Add((byte)lines);
        return p.ToArray();
    }

    /// <summary>
    /// Two rounds from the Play button: the first result's symbols are where the nine frames
    /// stop, its won line plays and its win is paid; in the second the frames roll again and,
    /// with a centre special, ask for the centre bonus once they have stopped.
    /// </summary>
    [Fact]
    public void Game21PlayRollsTheFramesOntoTheResult()
    {
        Queue<byte[]> sent = Enter(21, 10000);
        var control = Control(300);
        var center = Board(control);
        EngineHost.RunFrame();      // Start joins the Play button and builds the frames
        var frames = center.m_FrameMgr;
        int service = A.Link.MainServiceCode + 21;
        try
        {
            control.onBtnPlayClick();
            Assert.Equal(new[] { A.TcpSocket.Frame(service, new byte[] { 20 }) }, sent);
            sent.Clear();
            int[] symbols = { 1, 2, 3, 4, 5, 6, 7, 8, 9 };
            byte[] result = Spin(9700, 50, symbols, 1 << 3);      // line 3: frames 0, 4, 8
            center.NetworkHandle(ref result);

            Assert.True(EngineHost.RunUntil(() => frames.lines[3] == 1, 3000));
            for (int i = 0; i < 9; i++)
                Assert.Equal(symbols[i], frames.singleFields[i].lastIndex);
            Assert.True(frames.singleFields[4].theAnimation.isPlaying);
            Assert.False(frames.singleFields[1].theAnimation.isPlaying);
            EngineHost.RunFrames(200);
            Assert.Equal(9750, Lobby.BasicInfo.Money);

            control.onBtnPlayClick();
            sent.Clear();
            result = Spin(9400, 0, new[] { 3, 3, 3, 3, 11, 3, 3, 3, 3 }, 0);
            center.NetworkHandle(ref result);

            Assert.True(EngineHost.RunUntil(() => sent.Count > 0, 3000));
            Assert.Equal(A.TcpSocket.Frame(service, new byte[] { 24 }), sent.Dequeue());
            Assert.Equal(11, frames.singleFields[4].lastIndex);
            Assert.Equal(9450, Lobby.BasicInfo.Money);       // 9750 less the bet of 300
        }
        finally { Leave(); }
    }
}

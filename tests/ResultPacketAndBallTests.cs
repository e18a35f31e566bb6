using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

public class ResultPacketAndBallTests
{
    static void Put(List<byte> p, long v, int n)
    {
        for (int i = n - 1; i >= 0; i--)
            p.Add((byte)(v >> (8 * i)));
    }

    static GameObject Inactive()
    {
        var go = new GameObject();
        go.SetActive(false);
        return go;
    }

    [Fact]
    public void Game09ThreeOfAKindOnItsRingPlacePaysIconAndLine()
    {
        var go = Inactive();
        var grid = go.AddComponent<Game09.GridAction>();
        grid.iGridWin[19] = 4;
        grid.iIconWin[3] = 5;
        grid.iLineWin[3] = 10;
        var main = go.AddComponent<Game09.Game09Main>();
        main.gridAction = grid;
        main.iconScroll = go.AddComponent<Game09.IconScroll>();
        typeof(Game09.Game09Main).GetField("iBetPoint", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(main, 10L);

        var p = new List<byte> { 20, 0, 1 };
        Put(p, 500000, 4); Put(p, 1000, 3); Put(p, 2000, 3); Put(p, 250, 4); Put(p, 99000, 4);
        p.AddRange(Encoding.Unicode.GetBytes("444T"));
        byte[] data = p.ToArray();
        main.NetworkHandle(ref data);

        // the ring place T (20) holds symbol 4: three reel hits of 5 and the line of 10, at 10 a part
        Assert.Equal(3 * 5 * 10 + 10 * 10, grid.turnPoint);
        Assert.Equal(0, grid.bonusPoint);
        Assert.False(grid.bAddCar || grid.bAddSend || grid.bAddBonus);
    }

    [Fact]
    public void Game15LastBallAnswerMarksTheServerHolesAndTheBarSymbols()
    {
        var go = Inactive();
        var mgr = go.AddComponent<Game15.NormalGameMgr>();
        var machine = go.AddComponent<Game15.MainMachine>();
        machine.lightMachina = go.AddComponent<Game15.HoleLightMachinaControler>();
        machine.barMachina = go.AddComponent<Game15.BarMachina>();
        machine.lightMachina.barAt = 9;
        mgr.mainMachine = machine;

        var p = new List<byte> { 0x15, 16, 0, 0, 0, 0, 6 };
        var holes = new byte[16];
        holes[0] = 2;
        holes[5] = 101;
        p.AddRange(holes);
        Put(p, 4500, 3); Put(p, 123456, 4);
        p.AddRange(new byte[] { 3, 3, 3 });
        byte[] data = p.ToArray();
        mgr.NetworkHandle(ref data);

        Assert.Equal(4500, mgr.m_iServerScore);
        Assert.Equal(new[] { 0, 5 }, Enumerable.Range(0, 16).Where(i => machine.serverHitHole[i]));
        Assert.Equal(new[] { 3, 3, 3 }, machine.barMachina.result);
        Assert.True(machine.barMachina.bingo);
    }

    [Fact]
    public void Game26BallMovingIntoAWallBouncesBackWithNineTenthsOfItsSpeed()
    {
        const int ratial = 100000;
        var ball = new Game26.Ball();
        ball.force.setup(314159, 50000);
        var wall = new Game26.PhysicsObject { cliderType = 2, normal = 0, x = -10 * ratial, halfWidth = 20 * ratial, halfHeight = 20 * ratial };

        ball.regularInteraction(new List<Game26.PhysicsObject> { wall });

        Assert.Equal(0, ball.force.degree);
        Assert.InRange(ball.force.quantity, 44999, 45000);
        Assert.True(ball.x > 0);
    }

    [Fact]
    public void Game31JackpotPacketShowsBothBigEndianPools()
    {
        var go = Inactive();
        var center = go.AddComponent<Game31.Game31Center>();
        center.ThreeofSeven = go.AddComponent<UILabel>();
        center.StraightFlush = new GameObject().AddComponent<UILabel>();
        var p = new List<byte> { 45 };
        Put(p, 1234567, 4); Put(p, 89, 4);
        byte[] data = p.ToArray();

        center.NetworkHandle(ref data);

        Assert.Equal("1234567", center.ThreeofSeven.text);
        Assert.Equal("89", center.StraightFlush.text);
    }

    [Fact]
    public void Game35UnwonBetAnswerParsesToOneFieldWithoutBounty()
    {
        byte[] data = { 21, 0, 0, 77, 188, 0, 0, 0, 0, 0, 128, 46, 40, 42, 136, 10, 84, 134, 41, 38 };

        var mission = new Game35.CParser().transform(new ByteArray(data), 1);

        Assert.Single(mission.subs);
        Assert.Equal(0, mission.totalBounty);
        Assert.False(mission.haveBonus || mission.haveFree);
    }

    [Fact]
    public void Game35RefusedBetGivesTheBetBack()
    {
        PlayButtonTests.Enter(35, 10000L);
        XMain.instance.lobby.basicInfo.btnBack = new GameObject("Back");
        try
        {
            var go = Inactive();
            var main = go.AddComponent<Game35.CGame35Main>();
            main.m_gamecontrolMgr = RoundsTests.ControlPanel(new GameObject("UI"));
            main.m_historyInfo = go.AddComponent<Public.CHistoricalInfo>();
            main.m_gamecontrolMgr.totalBetValue = 300;
            main.actionStart();
            Assert.Equal(9700, Lobby.BasicInfo.Money);

            byte[] data = { (byte)Game35.NetworkCommand.NWC_BET_FAILED };
            main.NetworkHandle(ref data);

            Assert.Equal(10000, Lobby.BasicInfo.Money);
        }
        finally { PlayButtonTests.Leave(); }
    }

    [Fact]
    public void Game33RefusedBetGivesTheBetBack()
    {
        PlayButtonTests.Enter(33, 10000L);
        XMain.instance.lobby.basicInfo.btnBack = new GameObject("Back");
        try
        {
            // Game33 as its scene holds it: the icon atlas, the five reels of 3, 4, 5, 4 and 3 icons, the
            // bubble and bonus parts, the sounds and the no-bonus counters.
            var atlas = new GameObject("Icons");
            atlas.SetActive(false);
            var icons = atlas.AddComponent<Game33.IconSource>();
            icons.m_atlasIcon = atlas.AddComponent<UIAtlas>();
            icons.m_arySName = new string[12];
            for (int i = 0; i < 12; i++)
                icons.m_atlasIcon.spriteList.Add(new UISpriteData { name = icons.m_arySName[i] = "icon" + i });
            atlas.SetActive(true);
            var go = new GameObject("Game33");
            go.SetActive(false);
            var main = go.AddComponent<Game33.Game33Main>();
            main.m_GameControl = RoundsTests.ControlPanel(new GameObject("UI"));
            main.m_GameControl.m_HistoricalInfo = PlayButtonTests.Kid(go, "History", typeof(Public.CHistoricalInfo)).GetComponent<Public.CHistoricalInfo>();
            main.m_PoseidonMachine = PlayButtonTests.Kid(go, "Main/PoseidonMachine", typeof(Game33.PoseidonMachine)).GetComponent<Game33.PoseidonMachine>();
            for (int i = 0; i < 5; i++)
            {
                var reel = PlayButtonTests.Kid(main.m_PoseidonMachine.gameObject, "Item" + i + "/ScrollUnit", typeof(Game33.ScrollUnit), typeof(TweenAlpha)).GetComponent<Game33.ScrollUnit>();
                reel.m_nDisplayAmount = 3 + (i < 3 ? i : 4 - i);
                reel.m_goOrgainIcon = PlayButtonTests.Kid(reel.gameObject, "Icon", typeof(UISprite));
            }
            foreach (string part in new[] { "GamePanel/bonus_bg", "3D/3DGameObject", "DynamicPanel/Bonus/bonus_start", "DynamicPanel/Bonus/bonus_fade",
                "DynamicPanel/Bonus/Wild_Red", "DynamicPanel/Bonus/Wild_Gold" })
                PlayButtonTests.Kid(go, "Main/" + part);
            foreach (string part in new[] { "BonusGame", "GameOver", "Red0", "Red1", "Gold0", "Gold1" })
                PlayButtonTests.Kid(go, "Main/DynamicPanel/Bonus/" + part, typeof(TweenScale), typeof(TweenPosition));
            var bubble = PlayButtonTests.Kid(go, "Main/DynamicPanel/Bubbles/Item0", typeof(Game33.BubbleAnimation), typeof(UIWidget), typeof(ParticleSystem), typeof(Animation))
                .GetComponent<Game33.BubbleAnimation>();
            bubble.m_widBubbleKeep = bubble.GetComponent<UIWidget>();
            bubble.m_psBubbleShow = bubble.m_psBubbleHide = bubble.GetComponent<ParticleSystem>();
            bubble.m_aniBubbleKeep = bubble.GetComponent<Animation>();
            main.m_ScoreMachine = PlayButtonTests.Kid(go, "Score", typeof(Game33.ScoreMachine)).GetComponent<Game33.ScoreMachine>();
            main.m_SoundsLoader = PlayButtonTests.Kid(go, "Sounds", typeof(Public.SoundsLoader)).GetComponent<Public.SoundsLoader>();
            main.m_SoundsLoader.AllSounds = new AudioClip[1];
            main.m_SoundsLoader.Name2Index["ngBackSound_0430"] = 0;
            for (int i = 0; i < 7; i++)
                main.m_txtHistoryBonus[i] = PlayButtonTests.Kid(go, "History" + i, typeof(UILabel)).GetComponent<UILabel>();
            go.SetActive(true);
            main.gameInitialData(new byte[40]);
            main.m_GameControl.totalBetValue = 300;
            main.onPlayClick();
            Assert.Equal(9700, Lobby.BasicInfo.Money);

            byte[] data = { 20 };
            main.NetworkHandle(ref data);

            Assert.Equal(10000, Lobby.BasicInfo.Money);
        }
        finally { PlayButtonTests.Leave(); }
    }

    [Fact]
    public void DalnetroUnpacksLowNibbleFirstAndSwapsBonusAndWildCodes()
    {
        var main = Inactive().AddComponent<Dalnetro.Game59Main>();
        var bt = new ByteArray(new byte[] { 0xB9, 0x0A });

        int[] icons = main.ChangeIconIndex(main.SetResultData(ref bt, 3));

        Assert.Equal(new[] { 11, 9, 10 }, icons);
        Assert.Equal((int)Dalnetro.Game59Main.enumIconIndex.tenFree, icons[2]);
    }

    [Fact]
    public void GalrimexSpinPaysEveryLeftToRightLineOfThreeAndReadsTheBalance()
    {
        var p = new List<byte> { 20 };
        Put(p, 77000, 4); Put(p, 7200, 4);
        // reels 1-3 all symbol 0, reel 4 symbol 1, reel 5 symbol 2; cells packed low nibble first
        p.AddRange(new byte[] { 0x00, 0x00, 0x00, 0x00, 0x10, 0x11, 0x22, 0x02 });
        p.Add(0);

        var data = new Galrimex.Game58Data(p.ToArray(), 2);

        Assert.Equal(77000, data.m_iPlayerMoney_Server);
        Assert.Equal(7200, data.m_iTotalGameScore_Server);
        Assert.Equal(new[] { 0, 0, 0, 0, 0, 0, 0, 0, 0, 1, 1, 1, 2, 2, 2 }, data.m_NormalGameList[0].m_Icons);
        // the 12 lines read from reel 1 win three 0s (300 each at bet 2); the 13 read from reel 5 win nothing
        Assert.Equal(12 * 300 * 2, data.m_iTotalGameScore);
    }

    [Fact]
    public void PeldetixBoardOfTwentyIconsFillsFiveReelsOfFour()
    {
        var data = Inactive().AddComponent<Peldetix.GameData>();

        var reels = data.TransInitSlotData(Enumerable.Range(0, 20).ToList(), true);

        Assert.Equal(5, reels.Count);
        Assert.All(reels, r => Assert.Equal(4, r.Count));
        Assert.Equal(new[] { 8, 9, 10, 11 }, reels[2]);
    }

    [Fact]
    public void PeldetixBonusSectionGivesARoundForEachSevenByteRecord()
    {
        var data = Inactive().AddComponent<Peldetix.GameData>();
        var p = new List<byte> { 0 };
        Put(p, 5000, 4); Put(p, 0, 4);
        p.AddRange(new byte[] { 0x10, 0x00, 0 });                       // wheel: bonus game
        p.AddRange(new byte[] { 0x01, 0x23, 0x45, 0x67, 0x01, 0x23, 0x45, 0x67, 0x01, 0x23 });   // no win
        p.AddRange(new byte[] { 255, 0, 255, 255 });                   // no flames, no fill
        p.AddRange(new byte[] { 1, 1, 2, 3, 4, 5, 6, 12, 1, 11, 2, 3, 4, 5, 255 });

        data.ReceiveAllGameData(p.ToArray(), 1000);

        Assert.Equal(new List<int> { 0, 1, 1, 2, 3, 4, 5, 6 }, data.GetBonusRoundData(1));
        Assert.Equal(new List<int> { 3, 1, 1, 12, 1, 11, 2, 3, 4, 5 }, data.GetBonusRoundData(2));
    }
}

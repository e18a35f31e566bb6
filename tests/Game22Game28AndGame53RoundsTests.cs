using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Two rounds of Game22, Game28 and Game53, each seated on a machine and started from the Play
/// button, with a result handed to the root's network handler as the game service hands it, in
/// the scenes tests/PlayButtonTests.cs builds: the seat's machine is shown, each round ends with its
/// win in the score and then in the money, and the next round plays.
/// </summary>
public class Game22Game28AndGame53RoundsTests
{
    static object Get(object o, string field)
    {
        return o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
    }

    /// <summary>
    /// The game entered with 10000 and seated on machine 3 (the seat answer as the server stand-in
    /// sends it), a bet of 300 chosen; the exceptions the frames log go to errors.
    /// </summary>
    static GameInstance Seat(int game, out Public.CGameControlMgr control, List<string> errors)
    {
        PlayButtonTests.Enter(game, 10000L);
        Application.logMessageReceived += (condition, stack, type) =>
        {
            if (type == LogType.Exception)
                errors.Add(condition + stack);
        };
        // The control panel as its prefab holds it (tests/RoundsTests.cs builds it).
        control = RoundsTests.ControlPanel(new GameObject("UI"));
        var go = new GameObject("Game");
        go.SetActive(false);
        var root = PlayButtonTests.Root(game, go, control);
        go.SetActive(true);
        EngineHost.RunFrame();

        var seat = new byte[23];
        seat[0] = 11;
        seat[2] = 3;
        root.gameInitialData(seat);
        Assert.Equal(3, control.machineNo);
        control.totalBetValue = 300;
        return root;
    }

    /// <summary>
    /// Play pressed, the result handed back; frames run (watch is called on each) until the win
    /// is in the score, then until the score has gone into the money.
    /// </summary>
    static void Round(GameInstance root, Public.CGameControlMgr control, byte[] result, long win, Action watch = null)
    {
        long money = Lobby.BasicInfo.Money;
        control.onBtnPlayClick();
        Assert.Equal(money - 300, Lobby.BasicInfo.Money);
        root.NetworkHandle(ref result);
        Assert.True(EngineHost.RunUntil(() =>
        {
            watch?.Invoke();
            return control.scoreValue == win;
        }, 3000));
        Assert.True(EngineHost.RunUntil(() => Lobby.BasicInfo.Money == money - 300 + win, 300));
    }

    static List<byte> Head(long money, long win)
    {
        var p = new List<byte> { 20 };
        p.AddRange(A.NetUtil.ToBytes(money));
        p.AddRange(A.NetUtil.ToBytes(win));
        return p;
    }

    /// <summary>
    /// Game22: the top panel bursts onto the 25 icons sent and the slot turns each cube to its
    /// icon; the won lines (outer row 0, the inner ring with the centre) explode, and nothing
    /// else; then the win is paid. The second round, without lines, shows its icons and pays.
    /// </summary>
    [Fact]
    public void Game22RoundShowsTheIconsExplodesTheLinesAndPays()
    {
        var errors = new List<string>();
        var root = (Game22.Game22Center)Seat(22, out var control, errors);
        try
        {
            var cubes = root.m_CubesMgr;
            var frames = cubes.EffectMgr.FrameObject;
            for (int round = 0; round < 2; round++)
            {
                var icons = new int[25];
                for (int i = 0; i < 25; i++)
                    icons[i] = (i * 5 + round) % 13;
                var p = Head(9700, 800 - round * 500);
                foreach (int icon in icons)
                    p.Add((byte)icon);
                if (round == 0)
                    p.AddRange(new byte[] { 2, 0, 4 });
                else
                    p.Add(0);
                var lit = new bool[25];
                Round(root, control, p.ToArray(), 800 - round * 500, () =>
                {
                    for (int i = 0; i < 25; i++)
                        lit[i] |= frames[i].activeSelf;      // a cube's frame shows while it explodes
                });

                for (int i = 0; i < 25; i++)
                {
                    Assert.Equal(round == 0 && (i < 4 || i >= 16), lit[i]);
                    Transform cube = cubes.transform.Find(i < 24 ? "Side" + (i < 16 ? 0 : 1) + "/Cube-" + (i + 1) : "Cube-25");
                    var faces = (List<Game22.CubeIconMgr.CPlane>)Get(cube.GetComponent<Game22.CubeIconMgr>(), "m_listPlane");
                    Assert.Equal(icons[i], faces[(int)Get(cube.GetComponent<Game22.CubeUnit>(), "m_iIconPos")].GetIconIndex());
                }
            }
            Assert.True(errors.Count == 0, string.Join("\n", errors));
        }
        finally { PlayButtonTests.Leave(); }
    }

    /// <summary>
    /// Game28: the result's lamps and lines are shown while the disc turns; once it stops the win
    /// is paid, and the next round's lines replace them.
    /// </summary>
    [Fact]
    public void Game28RoundShowsItsLinesAndPays()
    {
        var errors = new List<string>();
        var root = (Game28.Game28Main)Seat(28, out var control, errors);
        try
        {
            for (int round = 0; round < 2; round++)
            {
                var p = Head(9700, 600 - round * 400);
                for (int i = 0; i < 20; i++)
                    p.Add((byte)(i % 5));
                p.AddRange(new byte[] { 1, (byte)(round + 2), (byte)(round * 5) });     // red line 0, then blue line 5
                Round(root, control, p.ToArray(), 600 - round * 400);

                var lines = root.m_LineShower.transform;
                Assert.Equal(round == 0, lines.Find("Red/Lines0").gameObject.activeSelf);
                Assert.Equal(round == 1, lines.Find("Blue/Lines5").gameObject.activeSelf);
            }
            Assert.True(errors.Count == 0, string.Join("\n", errors));
        }
        finally { PlayButtonTests.Leave(); }
    }

    /// <summary>
    /// Game53: each card of the result is dealt in turn (the last one on show, the ones before it
    /// laid in the open row), a success among them; after the last the win is paid, and the next
    /// round deals on from there.
    /// </summary>
    [Fact]
    public void Game53RoundShowsEachCardAndPays()
    {
        var errors = new List<string>();
        var root = (Game53.Game53Main)Seat(53, out var control, errors);
        try
        {
            var cards = root.m_CardMgr;
            // card id, colour, enuCardType, enuCardState, special
            var p = Head(9700, 500);
            p.AddRange(new byte[] { 2, 2, 0, 0, 0, 0, 5, 1, (byte)Game53.enuCardType.One, (byte)Game53.enuCardState.Success, 0 });
            Round(root, control, p.ToArray(), 500);
            Assert.Equal("card06", cards.m_ShowCard.m_OutCard.spriteName);
            Assert.Equal(new[] { "card03" }, Open(cards));

            p = Head(9900, 200);
            p.AddRange(new byte[] { 1, 7, 2, 0, 0, 0 });
            Round(root, control, p.ToArray(), 200);
            Assert.Equal("card08", cards.m_ShowCard.m_OutCard.spriteName);
            Assert.Equal(new[] { "card03", "card06" }, Open(cards));
            Assert.True(errors.Count == 0, string.Join("\n", errors));
        }
        finally { PlayButtonTests.Leave(); }
    }

    /// <summary>The faces laid in Game53's open row, oldest first.</summary>
    static string[] Open(Game53.CardMgr cards)
    {
        var faces = new List<string>();
        for (int i = cards.m_OpenCard.m_CardUnits.Count - 1; i >= 0; i--)
        {
            if (!cards.m_OpenCard.m_CardUnits[i].m_bIsIdle)
                faces.Add(cards.m_OpenCard.m_CardUnits[i].m_Units[0].spriteName);
        }
        return faces.ToArray();
    }
}

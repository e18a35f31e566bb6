using System.Collections.Generic;
using System.Reflection;
using System.Text;
using CinemaDirector;
using CinemaDirector.Extends;
using PachiSlot;
using PachiSlot.CutsceneTool;
using UnityEngine;
using Xunit;

/// <summary>
/// Evdevia (the pachislot game), its PachiSlot framework and the CinemaDirector cutscene parts as
/// a new user plays them.
/// </summary>
public class EvdeviaCutsceneAndHistoryTests
{
    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    static object Get(object target, string field)
    {
        return target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
    }

    /// <summary>Evdevia's scene: the root, its manager's parts, three reels of one strip, the cutscenes.</summary>
    static Evdevia.Game Scene63(out CGameControlMgr_Pachi pachi, out CCutsceneDB db)
    {
        SymbolList strip = ScriptableObject.CreateInstance<SymbolList>();
        Set(strip, "symbols", new[] { Symbol.BELL, Symbol.REPLAY, Symbol.BELL, Symbol.WATEWRMELON, Symbol.BELL, Symbol.RED_SEVEN, Symbol.BELL, Symbol.BLACK_BAR });
        Scene.Values["symbolList"] = new[] { strip, strip, strip };
        Scene.Values["symbolInfo"] = ScriptableObject.CreateInstance<SymbolInfo>();
        Scene.Values["defaultScreenSpriteNames"] = new[] { "0" };
        Scene.Values["StopTimeLimit"] = new int[3];
        Scene.Counts["Listeners"] = 0;
        Scene.Values["ForegroundPrefix"] = new[] { "Fg" };
        foreach (string names in new[] { "cutsceneNames", "requiredCutscene", "availableCutscene" })
            Scene.Values[names] = new[] { "Bonus" };
        var scene = new GameObject("Game63");
        scene.SetActive(false);
        new GameObject("ActorPool").AddComponent<CinemaActorPool>();
        var slot = (Evdevia.SlotManager)Scene.Part(scene.transform, "Slot", typeof(UIPanel), typeof(Evdevia.Game).Assembly.GetType("Evdevia.SlotPrizeSelector"), typeof(Evdevia.SlotManager)).GetComponent(typeof(Evdevia.SlotManager));
        Scene.Prefab<Evdevia.SlotCell>(slot, "cellPrefab").GetComponent<UISprite>().atlas = Scene.Child(slot.gameObject, "Atlas").AddComponent<UIAtlas>();
        foreach (string field in new[] { "slot", "slotManager", "SlotManager" })
            Scene.Values[field] = slot;
        Scene.Values["symbolLists"] = Scene.Values["symbolList"];
        var g = Scene.Child(scene, "Game").AddComponent<Evdevia.Game>();
        Scene.Fill(g);
        Scene.Prefab<Evdevia.GameConnection>(g, "OnlineConnection");
        Evdevia.GameManager manager = g.Manager;
        foreach (string part in new[] { "hammer", "bonusWin" })
            ((Component)Get(manager, part)).gameObject.AddComponent<TweenScale>();
        var number = (Component)Get(Get(manager, "hammer"), "number");
        number.gameObject.AddComponent<TweenScale>();
        number.gameObject.AddComponent<TweenRotation>();
        pachi = (CGameControlMgr_Pachi)Get(manager, "controlPanel");
        var player = (CCutscenePlayer)Get(manager, "moviePlayer");
        db = (CCutsceneDB)Get(player, "m_DB");
        Scene.Values.Clear();
        Scene.Counts.Clear();
        return g;
    }

    /// <summary>A cutscene with a clip per stage and a track group whose actor the pool lends from the prefab.</summary>
    static Cutscene Cut(CCutsceneDB db, string name, string actorPrefab)
    {
        Transform group = db.transform.Find("Normal") ?? Scene.Child(db.gameObject, "Normal").transform;
        var cutscene = Scene.Child(group.gameObject, name).AddComponent<Cutscene>();
        cutscene.Duration = 5f;
        var actors = Scene.Child(cutscene.gameObject, "Actors").AddComponent<ActorTrackGroup>();
        Set(actors.PrefabActor, "name", actorPrefab);
        Set(actors.PrefabActor, "pathOfActor", "");
        Stage[] stages = { Stage.BET, Stage.START, Stage.STOP_ONE, Stage.STOP_TWO, Stage.STOP_THREE };
        for (int i = 0; i < stages.Length; i++)
        {
            var clip = Scene.Child(cutscene.gameObject, stages[i].ToString()).AddComponent<PachiSlotClip>();
            clip.stage = stages[i];
            clip.Firetime = i;
            clip.Duration = 1f;
        }
        cutscene.gameObject.SetActive(false);
        return cutscene;
    }

    /// <summary>
    /// Evdevia: a round whose START plays a foreground cutscene over the BET's background one, both
    /// acting on the same actor prefab. When the stops bring the background back, the foreground
    /// hands back its own actor (switched off) and the background keeps its actor shown.
    /// </summary>
    [Fact]
    public void EvdeviaForegroundCutsceneHandsBackItsOwnActor()
    {
        Queue<byte[]> sent = PlayButtonTests.Enter(63, 3000L);
        XMain.instance.lobby.basicInfo.btnBack = new GameObject("Back");
        try
        {
            CGameControlMgr_Pachi pachi;
            CCutsceneDB db;
            Evdevia.Game g = Scene63(out pachi, out db);
            var background = Cut(db, "Cut01", "Hero").GetComponentInChildren<ActorTrackGroup>(true);
            var foreground = Cut(db, "Fg01", "Hero").GetComponentInChildren<ActorTrackGroup>(true);
            g.transform.parent.gameObject.SetActive(true);
            EngineHost.RunFrames(2);
            g.gameInitialData(new byte[] { 11, 0, 7, 0, 30, 0, 3, 1, 2, 3 });
            EventDelegate.Execute(((UIButton)Get(pachi, "BetButton")).onClick);
            // The bet's answer: a bell, no omen, a normal round, the cutscenes of BET, START and the stops.
            byte[] cuts = Encoding.Unicode.GetBytes("Cut01:Fg01:Cut01:Cut01:Cut01");
            var answer = new List<byte> { 21, 0, 0, 0, 9, 0, 0, (byte)cuts.Length };
            answer.AddRange(cuts);
            byte[] packet = answer.ToArray();
            g.NetworkHandle(ref packet);
            EngineHost.RunFrames(40);
            EventDelegate.Execute(((UIButton)Get(pachi, "StartButton")).onClick);
            Transform heroOfForeground = foreground.Actor;
            Assert.NotNull(heroOfForeground);
            Assert.NotSame(background.Actor, heroOfForeground);
            sent.Clear();
            foreach (UIButton stop in (UIButton[])Get(pachi, "StopButtons"))
            {
                EngineHost.RunFrames(40);
                EventDelegate.Execute(stop.onClick);
            }
            Assert.True(EngineHost.RunUntil(() => sent.Count > 0, 300));    // the stops, the result sent

            Assert.True(background.Actor.gameObject.activeSelf);
            Assert.False(heroOfForeground.gameObject.activeSelf);
        }
        finally { PlayButtonTests.Leave(); }
    }

    /// <summary>
    /// Evdevia's history: the machine's last bonus lies more than ten pages of rounds back; the
    /// ten pages fill with the newest rounds, and a bonus then opens page 1 with its remainder.
    /// </summary>
    [Fact]
    public void HistoryOfMoreRoundsThanTenPagesHoldKeepsTheNewestPages()
    {
        var go = new GameObject("History");
        go.SetActive(false);
        var history = go.AddComponent<PachiSlot.History.HistoryDataManager>();
        history.m_btnClose = go.AddComponent<UIButton>();
        history.MaxBonusConsumedRound = 7;
        go.SetActive(true);

        history.PushBonusData(new PachiSlot.History.BonusData { ConsumedRound = 75 }, false);
        Assert.Equal(5, history.GetBonusData(0).ConsumedRound);
        Assert.Equal(7, history.GetBonusData(9).ConsumedRound);

        history.PushBonusData(new PachiSlot.History.BonusData { Bonus = BonusType.BIG_BONUS, ConsumedRound = 70 }, false);
        Assert.Equal(0, history.GetBonusData(0).ConsumedRound);
        Assert.Equal(BonusType.BIG_BONUS, history.GetBonusData(1).Bonus);
        Assert.Equal(5, history.GetBonusData(1).ConsumedRound);
        Assert.Equal(7, history.GetBonusData(9).ConsumedRound);
    }
}

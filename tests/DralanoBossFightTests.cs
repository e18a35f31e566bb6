using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Dralano (game 52) as its scene holds it, under GameFramework against the server stand-in: the
/// seat shows the stand-in's boss list and rooms, a room's join enters it and the fight shows its
/// boss; attacks handed in lower the bar to the boss's death; back at the rooms the full room and
/// the dead boss's room cannot be joined.
/// </summary>
public class DralanoBossFightTests
{
    static Dralano.RoomContent[] Rows(Dralano.Game52Room room)
    {
        return room.m_List.m_Container.GetComponentsInChildren<Dralano.RoomContent>().OrderBy(r => r.m_lblRoomID.text).ToArray();
    }

    [Fact]
    public void DralanoJoinsAStandInRoomAndFightsItsBoss()
    {
        RoundsTests.LoggedIn(() =>
        {
            try
            {
                // The scene Game52: GameFramework with its MachineSelector and the root, whose room
                // list and notice board each scroll their own rows.
                GameObject scene = new GameObject("Game52");
                scene.SetActive(false);
                GameFramework framework = scene.AddComponent<GameFramework>();
                var root = Scene.Child(scene, "Game").AddComponent<Dralano.Game52Root>();
                framework.gameInstance = root;
                framework.gameID = 52;
                framework.seatQuantity = 100;
                var room = root.m_Room = Scene.Child(root.gameObject, "Room").AddComponent<Dralano.Game52Room>();
                room.m_Mother = root;
                var notice = room.m_NoticeRoom = (Dralano.Game52NoticeRoom)Scene.Part(room, "Notice", typeof(Dralano.Game52NoticeRoom));
                Scene.Fill(room);
                Scene.Prefab<Dralano.RoomContent>(room.m_List, "m_ItemPrefab");
                Scene.Prefab<Dralano.NoticeRoomContent>(notice.m_List, "m_ItemPrefab");
                Scene.Fill(root);
                Dralano.BossIconMgr icon = root.m_RPGMain.m_Window.m_BossIconMgr;
                Scene.Values["m_sSpriteNames"] = "0123456789".Select(d => d.ToString()).ToArray();
                Scene.Prefab<Dralano.HurtNumber>(icon.m_TipHurtNumberMgr, "m_prefabHurtNumber");
                Scene.Once(root, typeof(Dralano.SoundMgr));
                SeatEntryTests.Selector(framework);
                MachineSelector selector = framework.machineSelector;
                foreach (UIScrollView view in scene.GetComponentsInChildren<UIScrollView>(true))
                    view.gameObject.AddComponent<UIPanel>();
                // GameFramework starts first (the engine gives no order): the game waits unstarted.
                scene.SetActive(true);
                Assert.True(EngineHost.RunUntil(() => XMain.instance.IsMultiServiceConnected(A.Link.MainServiceCode + 52), 150));
                EngineHost.RunFrames(5);

                // The seat: the stand-in's rooms, the scheduled bosses' first, and its boss list.
                selector.clickEnter(3);
                Assert.True(EngineHost.RunUntil(() => root.gameObject.activeSelf && Rows(room).Length == 4, 150));
                EngineHost.RunFrame();
                Dralano.RoomContent[] rows = Rows(room);
                Assert.Equal(new[] { "Dragon 1", "Dragon 2", "Golem 1", "Slime Den" }, rows.Select(r => r.m_lblRoomName.text));
                Assert.Equal(Utility.RentetiaUtility.GetGameName(50), rows[2].m_lblGameName.text);
                Assert.Equal("100 % ( 2,000,000 / 2,000,000 ) ", rows[2].m_HPBar.m_lblHpValue.text);
                Assert.Equal("0 / 1", rows[2].m_lblPeopleNumber.text);
                Assert.False(rows[1].m_btnState.isEnabled);      // Dragon 2: its boss dead
                Assert.True(rows[2].m_btnState.isEnabled);
                var bosses = notice.m_List.m_Container.GetComponentsInChildren<Dralano.NoticeRoomContent>();
                Assert.Equal(new[] { "Dragon 20:00 5,000,000 30", "Golem 22:00 2,000,000 1" },
                    bosses.Select(b => b.m_lblBossName.text + " " + b.m_lblOpenTime.text + " " + b.m_lblMaxHp.text + " " + b.m_lblMaxPeopleNumber.text));

                // Golem 1's join: the entry is answered from the room, the fight shows its boss, full.
                UICamera.Notify(rows[2].m_btnState.gameObject, "OnClick", null);
                Assert.True(EngineHost.RunUntil(() => icon.m_HpTip.m_txtMaxHp.text == "/ 2000000", 150));
                Assert.True(RoundsTests.ServerSaid("game service 60052: room Golem 1 entered"));
                Assert.Equal("2000000", icon.m_HpTip.m_txtCurrentHp.text);
                Assert.Equal("100 %", icon.m_HpTip.m_txtHpPercentage.text);
                Assert.Equal("Boss50_01", icon.m_BossID[0].spriteName);
                Assert.Equal("Golem", icon.m_txtBossName.text);

                // Attacks (20) as the game service hands them: the bar goes down, then the boss dies.
                foreach (int hp in new[] { 1500000, 0 })
                {
                    byte[] name = A.NetUtil.GetBytes(Dralano.Game52Root.m_sPlayerName);
                    GameNetworkMgr.Current.receive(A.NetUtil.Concat(new byte[] { 20 }, A.NetUtil.ToShortBytes(name.Length), name, A.NetUtil.ToBytes(500000), A.NetUtil.ToBytes(hp)));
                    Assert.True(EngineHost.RunUntil(() => icon.m_HpTip.m_txtCurrentHp.text == hp.ToString(), 150));
                    Assert.Equal(hp / 2000000f, icon.m_HpTip.m_sprite.fillAmount);
                }
                Assert.Contains(icon.m_anim.parameters, p => p.name == "isDead");
                Assert.Equal(Dralano.Game52Root.enumGAMESTATE.BOSS_DEAD, root.m_GameState);

                // Back (the machine not kept) and seated again: Golem 1 is full now.
                typeof(GameFramework).GetMethod("onClickNotKeepMachine", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(framework, new object[] { null });
                Assert.True(EngineHost.RunUntil(() => selector.gameObject.activeSelf && !root.gameObject.activeSelf, 150));
                EngineHost.RunFrames(60);        // the selector takes a click a second after the last
                selector.clickEnter(3);
                Assert.True(EngineHost.RunUntil(() => root.gameObject.activeSelf && Rows(room).Length == 4 && Rows(room)[2].m_lblPeopleNumber.text == "1 / 1", 150));
                Assert.False(Rows(room)[2].m_btnState.isEnabled);
                Assert.True(Rows(room)[0].m_btnState.isEnabled);
                EngineHost.RunFrames(10);
                Assert.False(RoundsTests.ServerSaid("GET ErrorReport"));
            }
            finally
            {
                Scene.Counts.Clear();
                Scene.Values.Clear();
            }
        });
    }
}

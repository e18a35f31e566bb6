using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Audit of Valravik, Torvarex, Game49 and Game50 as a new user plays them: the jobs found broken.
/// </summary>
public class GamesAudit40dTests
{
    /// <summary>
    /// Game49: a spin whose board holds three bonus icons starts the stone bonus with the
    /// server's row. The stones roll in carrying that row, the hands show it, push, and the
    /// stones are revealed and scored.
    /// </summary>
    [Fact]
    public void Game49BonusStonesCarryTheServersRowAndAreRevealed()
    {
        RoundsTests.LoggedIn(() =>
        {
            EngineHost.paced = false;
            var scene = new GameObject("Game49");
            scene.SetActive(false);
            var root = scene.AddComponent<Game49.GameRoot>();
            root.m_GameControl = RoundsTests.ControlPanel(scene);
            Scene.Counts["m_aryBonusHand"] = Scene.Counts["m_aryBall"] = Scene.Counts["m_aryBallAnil"] = 4;
            Scene.Counts["m_GameManager"] = 2;
            Scene.Fill(root);
            Scene.Counts.Clear();
            var bonus = root.m_BonusGame;
            foreach (var manager in bonus.m_GameManager)
            {
                manager.m_aryBall = new Game49.Ball[25];
                for (int i = 0; i < 25; i++)
                    Scene.Fill(manager.m_aryBall[i] = Scene.Child(manager.gameObject, "Ball" + i).AddComponent<Game49.Ball>());
            }
            bonus.m_GameManager[1].m_iMgrNo = 1;
            scene.SetActive(true);
            EngineHost.RunFrames(2);
            root.m_GameControl.totalBetValue = 1000;

            // The spin's answer: three bonus icons on the board, then the stone row 10 22 31 50.
            var packet = new List<byte> { 20, 0, 0, 0x13, 0x88, 0, 0, 0, 0 };
            var grid = new byte[28];
            Array.Copy(new byte[] { 0, 1, 2, 3, 3, 2, 1, 0, 9, 9, 9, 0, 1, 2, 3, 4 }, 0, grid, 6, 16);
            packet.AddRange(grid);
            packet.AddRange(new byte[] { 10, 22, 31, 50 });
            byte[] data = packet.ToArray();
            root.NetworkHandle(ref data);
            Assert.True(EngineHost.RunUntil(() => bonus.m_eGameStep == Game49.CBonusGame.enumIGameStep.Push, 300));
            string[] shown = Array.ConvertAll(bonus.m_aryBonusHand, h => h.m_ball.spriteName);
            Assert.Equal(new[] { "iconBonus_02", "iconBonus_03", "iconBonus_04", "iconBonus_06" }, shown);
            Assert.True(EngineHost.RunUntil(() => bonus.m_eGameStep > Game49.CBonusGame.enumIGameStep.Push, 300));
            Assert.False(RoundsTests.ServerSaid("GET ErrorReport"));
        });
    }

    /// <summary>
    /// Valravik: a spin whose board holds three bonus candies and no group goes into the bonus;
    /// the door opens while the bonus board is set up and, once open, starts the bonus's first
    /// spin.
    /// </summary>
    [Fact]
    public void ValravikBonusStartsOnceTheDoorHasOpened()
    {
        var sent = PlayButtonTests.Enter(42, 100000L);
        XMain.instance.lobby.basicInfo.btnBack = new GameObject("Back");
        var errors = new List<string>();
        Application.logMessageReceived += (text, stack, type) =>
        {
            if (type == LogType.Exception || type == LogType.Error)
                errors.Add(text + stack);
        };
        try
        {
            // Valravik/Root/Game42Main/MainGame, as MainBG finds it.
            var scene = new GameObject("Valravik");
            scene.SetActive(false);
            var rootGo = PlayButtonTests.Kid(scene, "Root");
            var control = RoundsTests.ControlPanel(rootGo);
            var history = PlayButtonTests.Kid(control.gameObject, "History");
            history.SetActive(false);
            control.m_HistoricalInfo = history.AddComponent<Public.CHistoricalInfo>();
            control.m_HistoricalInfo.m_txtTitle = PlayButtonTests.Kid(history, "Title", typeof(UILabel)).GetComponent<UILabel>();
            control.m_HistoricalInfo.m_btnClose = PlayButtonTests.Kid(history, "BtnClose", typeof(UIButton)).GetComponent<UIButton>();
            PlayButtonTests.Kid(history, "TitleSet/txtNo", typeof(UILabel));
            foreach (string column in new[] { "Bonus/txtBonus", "Rounds/txtRounds", "TotalBet/txtTotalBet", "Score/txtScore", "WinPro/txtWinPro", "BonusAve/txtBonusAve" })
                for (int i = 0; i <= 6; i++)
                    PlayButtonTests.Kid(history, column + i, typeof(UILabel)).GetComponent<UILabel>().text = "0";
            var root = rootGo.AddComponent<Valravik.GameRoot>();
            root.m_GameControlMgr = control;
            var m = PlayButtonTests.Kid(rootGo, "Game42Main");
            var main = m.AddComponent<Valravik.Game42MainGame>();
            root.m_MainGame = main;
            PlayButtonTests.Kid(m, "MainGame/MainMask", typeof(UITexture));
            Scene.Fill(PlayButtonTests.Kid(m, "MainGame").AddComponent<Valravik.MainGame>());
            Scene.Fill(PlayButtonTests.Kid(m, "MainGame/LightMask", typeof(UITexture)).AddComponent<Valravik.LightMask>());
            Scene.Fill(m.AddComponent<Valravik.CBgAlphaAni>());
            PlayButtonTests.Kid(m, "WordWidget/GameState/GameOver", typeof(UIWidget), typeof(Valravik.CGameOver));
            Func<GameObject, Valravik.CandyEffect> effect = go =>
            {
                for (int i = 0; i < 5; i++)
                    PlayButtonTests.Kid(go, "Slot" + i);
                var e = go.AddComponent<Valravik.CandyEffect>();
                Scene.Fill(e);
                e.boom.AddComponent<Valravik.CAnimate>();
                e.boom2.AddComponent<Valravik.CAnimate>();
                Scene.Fill(PlayButtonTests.Kid(e.boom3, "boom").AddComponent<Valravik.CBonusIconBoom>());
                return e;
            };
            main.m_CandyEffect = effect(PlayButtonTests.Kid(m, "Effect"));
            main.m_Combo = PlayButtonTests.Kid(m, "Combo").AddComponent<Valravik.CCombo>();
            PlayButtonTests.Kid(main.m_Combo.gameObject, "Label", typeof(UILabel));
            var bonus = PlayButtonTests.Kid(m, "Bonus");
            main.m_Bonus = bonus.AddComponent<Valravik.BonusMain>();
            main.m_Bonus.m_CandyEffect = effect(PlayButtonTests.Kid(bonus, "Effect"));
            Scene.Fill(main.m_Bonus.m_Score = PlayButtonTests.Kid(bonus, "Score").AddComponent<Valravik.CRunScore>());
            Scene.Fill(main.m_Bonus.m_Round = PlayButtonTests.Kid(bonus, "Round").AddComponent<Valravik.CRound>());
            main.m_Bonus.m_Round.WidgetComboNo.gameObject.AddComponent<Valravik.Game42NumberDisplayer>();
            var combo = PlayButtonTests.Kid(bonus, "WordWidget/combo_num", typeof(Valravik.CCombo));
            PlayButtonTests.Kid(combo, "Label", typeof(UILabel));
            Scene.Counts["m_aryObj"] = 0;
            Scene.Counts["m_arySlot"] = 5;
            Scene.Counts["m_aryBoomNum"] = 6;
            Scene.Fill(main.m_Bonus);
            Scene.Fill(main);
            Scene.Counts.Remove("m_aryObj");
            Scene.Counts.Remove("m_arySlot");
            Scene.Counts.Remove("m_aryBoomNum");
            Scene.Once(root, typeof(Valravik.SoundManager));
            Scene.Once(root, typeof(Valravik.CoroutineMgr));
            foreach (var candle in scene.GetComponentsInChildren<Valravik.CCandle>(true))
                foreach (string side in new[] { "CandleLeft", "CandleRight" })
                    PlayButtonTests.Kid(candle.gameObject, side, typeof(UISprite), typeof(Valravik.CAnimate));
            var item = main.m_CandyPanel.m_ItemPrefab;
            PlayButtonTests.Kid(item, "icon", typeof(UISprite));
            PlayButtonTests.Kid(item, "iconBG", typeof(UISprite));
            PlayButtonTests.Kid(item, "bonusIconAni");
            Scene.Fill(item.AddComponent<Valravik.CandyItem>());
            foreach (var w in scene.GetComponentsInChildren<Valravik.CBubbleCtrl>(true).SelectMany(c => c.m_aryBoomNum))
                w.gameObject.AddComponent<Valravik.Game42NumberDisplayer>();
            foreach (var slot in scene.GetComponentsInChildren<Valravik.CBonusCandySlot>(true))
            {
                PlayButtonTests.Kid(slot.m_SlotPrefeb, "iconBG", typeof(UISprite));
                PlayButtonTests.Kid(slot.m_SlotPrefeb, "magicCircleAni");
                Scene.Fill(slot.m_SlotPrefeb.AddComponent<Valravik.CBonusCandyItem>());
            }
            foreach (var score in scene.GetComponentsInChildren<Valravik.CBigWinRunScore>(true))
            {
                PlayButtonTests.Kid(score.gameObject, "Nums", typeof(UISprite));
                for (int i = 1; i <= 7; i++)
                    PlayButtonTests.Kid(score.gameObject, "Nums/Num" + i, typeof(UISprite));
            }
            m.transform.Find("MainGame").gameObject.AddComponent<UIWidget>();     // the board's fade
            main.m_Bonus.m_GameData = main.m_GameData;                          // the scene's one GameData
            main.m_Bonus.m_Round.gameObject.AddComponent<UIWidget>();
            scene.SetActive(true);
            EngineHost.RunFrame();
            scene.SetActive(false);
            GameNetworkMgr.OnRcvNetworkData.Clear();
            root.setupCommunication();
            var seat = new byte[102];
            seat[0] = 11;
            seat[2] = 7;
            root.gameInitialData(seat);
            scene.SetActive(true);
            EngineHost.RunFrames(10);
            control.totalBetValue = 1000;

            main.OnButtonClick(new GameObject("BtnPlay"));
            // No group; three bonus candies (7); one bonus round.
            var result = new List<byte> { 20 };
            result.AddRange(A.br.aoj(99000L));
            result.AddRange(A.br.aoj(0L));
            for (int c = 0; c < 5; c++)
                for (int r = 0; r < 5; r++)
                    result.Add((byte)(c == r && c % 2 == 0 ? 7 : (c + 2 * r) % 6));
            result.AddRange(new byte[] { 0, 0, 1, 0 });
            for (int i = 0; i < 25; i++)
                result.Add((byte)(i % 6));
            result.AddRange(new byte[] { 0, 0 });
            GameNetworkMgr.Current.receive(result.ToArray());
            Assert.True(EngineHost.RunUntil(() => main.m_Bonus.m_bFirstInGame, 1000));
            Assert.True(EngineHost.RunUntil(() => !main.m_Bonus.m_bFirstInGame, 600));
            Assert.True(errors.Count == 0, string.Join("\n", errors));
        }
        finally { Sweep1Tests.Leave(); }
    }
}

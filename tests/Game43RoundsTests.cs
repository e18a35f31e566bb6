using UnityEngine;
using Xunit;

/// <summary>
/// A Game43 (baccarat) round at its table, entered through its own service against the server
/// stand-in: a chip placed on an area from the bet area offers the Bet button, which sends the
/// bets; the hand is dealt, the win shows, the money comes in and the next bet can be made.
/// </summary>
public class Game43RoundsTests
{
    static void Receive(Game43.GameCenter g, params byte[] packet)
    {
        g.service.receive(packet);
    }

    [Fact]
    public void Game43ChipOnAnAreaOffersBetAndTheHandPaysIt()
    {
        try
        {
            RoundsTests.LoggedIn(() =>
            {
                Scene.Counts["chipButtons"] = 4;        // one collider a chip button
                Game43.GameCenter g = SeatEntryTests.Own<Game43.GameCenter>(43, r =>
                {
                    foreach (UIScrollView view in r.GetComponentsInChildren<UIScrollView>(true))
                        view.gameObject.AddComponent<UIPanel>();
                    foreach (Game43.PlayerListPanel list in r.GetComponentsInChildren<Game43.PlayerListPanel>(true))
                        list.grid.transform.parent = list.m_ScrollView.transform;
                    r.Sounds.AllSounds = System.Array.ConvertAll("backgroung 02bet chipBet betBt playerPeep results playerWin".Split(' '),
                        n => AudioClip.Create(n, 1, 1, 44100, false));
                    r.gamePanel.betArea.m_ChipAnimationMag.m_prefabChipAni.AddComponent<Game43.ChipAnimation>();
                    r.gamePanel.betArea.betAreas[1].name = "1";     // the player's area
                    foreach (UISpriteAnimation clip in r.gamePanel.dealer.GetComponentsInChildren<UISpriteAnimation>(true))
                        clip.namePrefix = "dealer_a_";      // the dealer's clips, without their events
                    foreach (Game43.UISpriteAnimatorExtend animator in r.gamePanel.dealer.animators)
                        animator.eventAnimationIndex = new int[0];
                }, r => r.tablePanel.onSelectTable(2), r => r.gamePanel.gameObject.activeSelf);
                Game43.GamePanel panel = g.gamePanel;
                Lobby.BasicInfo.Money = 10000;

                // Betting opens with the 500 chip; a chip on the player's area, then Bet (its
                // onClick is the scene's BetArea.onClickBet) sends the bets.
                Receive(g, 81);
                EngineHost.RunFrame();
                UICamera.Notify(panel.betArea.betAreas[1], "OnClick", null);
                panel.controller.btnBet.onClick.Add(new EventDelegate(panel.betArea, "onClickBet"));
                panel.controller.btnBet.SendMessage("OnClick");
                Assert.True(EngineHost.RunUntil(() => RoundsTests.ServerSaid("game service 60043: command 21 taken"), 150));

                // Taken; bets close; the hand: banker 3, 3 (6), player 9, 10 (9): the player wins 500.
                Receive(g, 22, 0);
                Receive(g, 150, 2);
                Receive(g, 150, 4, 9, 11, 0, 33, 37, 0);
                EngineHost.RunFrames(70);       // the deal, the player's squeeze begins
                g.voices.flowTo(1);     // where the squeezes' and the flips' animation events lead
                Assert.True(EngineHost.RunUntil(() => panel.lblTotalWin.text == "500", 100));
                Receive(g, 80, 0, 0, 0, 0, 0, 0, 0x29, 0x04);
                Assert.Equal("10500", panel.lblMoney.text);

                // The next round: the last bet can be made again.
                Receive(g, 81);
                Assert.True(panel.m_bCanBet && panel.controller.btnBetAgain.isEnabled);
            });
        }
        finally
        {
            Scene.Counts.Clear();
        }
    }
}

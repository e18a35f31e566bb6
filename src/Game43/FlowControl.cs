/*
 * Runs timed, frame-counted sequences for one baccarat round. Play(flag) picks a handler and
 * zeroes the tick counter, and each Update adds one tick and calls that handler until it calls
 * Stop. Handlers read shared state through GameCenter.instance.gamePanel and act at fixed tick
 * counts, covering card peeking, third-card dealing, the result and summary display, shuffling,
 * and reporting the step back to the server. The result stage also works out the amounts shown on
 * the other players' chip areas: it scales bets by the outcome and clamps them between a floor and
 * a cap for each area.
 */
using UnityEngine;

namespace Game43
{
	public class FlowControl : MonoBehaviour
	{
		/// <summary>Flags of Play named by callers: ePeepResult ends a squeeze (doOpenCard).</summary>
		public enum enumMode
		{
			ePeepResult = 2,
		}

		private delegate void updateDelegate();
		/// <summary>
		/// Frames since the last Play. Update increments it before calling the handler, so a
		/// handler's first call sees 1, which is why several branches test ticks == 1.
		/// </summary>
		private int ticks;

		/// <summary>
		/// Maps each flag accepted by Play to its handler, keyed by the flag value and filled in
		/// Start.
		/// </summary>
		private System.Collections.Generic.Dictionary<int, updateDelegate> updates = new System.Collections.Generic.Dictionary<int, updateDelegate>();

		/// <summary>
		/// -1 means idle.
		/// </summary>
		private int _flag = -1;

		/// <summary>
		/// Per-area amounts for ShowLoseResult. Only the first five slots are filled from bets; the
		/// rest stay zero.
		/// </summary>
		private double[] loseMoney = new double[10];

		/// <summary>
		/// Floor for each bet area. A computed result above it is raised and then capped by the
		/// matching max entry, in betChipsOthers index order.
		/// </summary>
		private double[] min = new double[] { 32000 + 664, 32000 + 664, 8000 + 664, 20000 + 664, 20000 + 664};	//保底奖金
		private double[] max = new double[] { 52000, 52000, 28000, 40000, 40000};	//最大奖金

		void Start()
		{
			updates.Add(10, doPlayerPeepCard);
			updates.Add(11, doBankerPeepCard);
			updates.Add(2, doOpenCard);
			updates.Add(3, doAddCard);
			updates.Add(4, doStep4);
			updates.Add(5, doStep5);
			updates.Add(50, doStep50);
		}

		private void Update()
		{
			// Nothing runs while idle or for a flag with no registered handler, and ticks does not
			// advance in either case.
			if (_flag == -1)
			{
				return;
			}
			if (!updates.ContainsKey(_flag))
			{
				return;
			}
			ticks++;

			updates[_flag]();
		}

		public void reset()
		{
			_flag = -1;
			ticks = 0;
		}

		public void Play(int flag)
		{
			// Zeroing ticks restarts the timing even if the same flag was already running.
			_flag = flag;
			ticks = 0;
		}

		public void Stop()
		{
			// Stop leaves ticks as it is; the next Play or reset zeroes it.
			_flag = -1;
		}

		void doPlayerPeepCard()
		{
			// In the new-round step, the player's first cards are hidden and the peep animation
			// starts after 60 frames; in 翻二张牌, the third card does so after 30. In any other step
			// nothing happens and the flag stays active.
			if (GameCenter.instance.gamePanel.stepFlag == (int)GamePanel.Step.新局开始)
			{
				if (ticks >= 60)
				{
					GameCenter.instance.gamePanel.dealer.hidePlayerCard();
					GameCenter.instance.gamePanel.PlayPeepCard(1);
					Stop();
				}
			}
			else if (GameCenter.instance.gamePanel.stepFlag == (int)GamePanel.Step.翻二张牌)
			{
				if (ticks >= 30)
				{
					GameCenter.instance.gamePanel.dealer.hidePlayerThirdCard();
					GameCenter.instance.gamePanel.PlayPeepThirdCard(1);
					Stop();
				}
			}
		}

		void doBankerPeepCard()
		{
			// Same as doPlayerPeepCard for the banker, using peep type 2, with the third-card
			// branch tied to 闲家加牌 instead.
			if (GameCenter.instance.gamePanel.stepFlag == (int)GamePanel.Step.新局开始)
			{
				if (ticks >= 60)
				{
					GameCenter.instance.gamePanel.dealer.hideBankerCard();
					GameCenter.instance.gamePanel.PlayPeepCard(2);
					Stop();
				}
			}
			else if (GameCenter.instance.gamePanel.stepFlag == (int)GamePanel.Step.闲家加牌)
			{
				if (ticks >= 30)
				{
					GameCenter.instance.gamePanel.dealer.hideBankerThirdCard();
					GameCenter.instance.gamePanel.PlayPeepThirdCard(2);
					Stop();
				}
			}
		}

		void doOpenCard()
		{
			// Waits 20 frames, then hides the words and goes idle.
			if (ticks < 20)
			{
				return;
			}
			GameCenter.instance.gamePanel.hideWords();
			Stop();
		}

		void doAddCard()
		{
			// The equality test makes the word sprite appear once, at frame 45: it reads w09
			// during 翻二张牌 and w08 otherwise. From frame 90 the sprite is hidden, the third card
			// goes to the player or the banker depending on the current step, and the flow stops.
			if (ticks == 45)
			{
				GameCenter.instance.gamePanel.wordFlow.spriteName = GameCenter.instance.gamePanel.stepFlag == (int)GamePanel.Step.翻二张牌 ? "w09" : "w08";
				GameCenter.instance.gamePanel.wordFlow.gameObject.SetActive(true);
			}
			else if (ticks >= 90)
			{
				GameCenter.instance.gamePanel.wordFlow.gameObject.SetActive(false);
				if (GameCenter.instance.gamePanel.stepFlag == (int)GamePanel.Step.翻二张牌)
				{
					GameCenter.instance.gamePanel.dealer.addThirdCardPlayer();
				}
				else if (GameCenter.instance.gamePanel.stepFlag == (int)GamePanel.Step.闲家加牌)
				{
					GameCenter.instance.gamePanel.dealer.addThirdCardBanker();
				}
				Stop();
			}
		}

		void doStep4()
		{
			// At the dealer's winkCount frame there is an even chance of a wink, because the int
			// overload of Random.Range excludes its upper bound and returns 0 or 1.
			if (ticks == GameCenter.instance.gamePanel.dealer.winkCount)
			{
				if (Random.Range(0, 2) == 0)
				{
					GameCenter.instance.gamePanel.dealer.wink(0);
				}
			}

			// The banker path runs when the player has a third card and the banker has none;
			// otherwise the normal timeline plays.
			if (!doStep4_BankerAddCard())
			{
				doStep4_Normal();
			}
		}

		private bool doStep4_BankerAddCard()
		{
			// A score of -1 marks a card slot that has not been dealt.
			if (GameCenter.instance.gamePanel.dealer.player.Cards[2].score == -1 || GameCenter.instance.gamePanel.dealer.banker.Cards[2].score != -1)
			{
				return false;
			}
			// Same stages as doStep4_Normal, delayed so the banker add-card notice shows first:
			// result at 75, sound and chips at 80, summary at 400, score run and others' results
			// at 430, cleanup at 535. Each check uses ==, so each action fires once as ticks
			// passes it.
			if (ticks == 1)
			{
				GameCenter.instance.gamePanel.dealer.addCardInfo.ShowBanker(GameCenter.instance.gamePanel.dealer.banker.point, GameCenter.instance.gamePanel.dealer.player.Cards[2].score);
			}
			else if (ticks == 75)
			{
				GameCenter.instance.playOnceSound("results");
				GameCenter.instance.gamePanel.dealer.addCardInfo.Hide();
				GameCenter.instance.gamePanel.upshot.Show();
				ShowSelfResult();
			}
			else if (ticks == 80)
			{
				PlayResultSoundAndSetCoinsMoving();
			}
			else if (ticks == 400)
			{
				GameCenter.instance.gamePanel.upshot.Hide();
				GameCenter.instance.gamePanel.sumPanel.Show();
			}
			else if (ticks == 430)
			{
				GameCenter.instance.gamePanel.startRunScore();
				ShowLoseResult();
			}
			else if (ticks == 535)
			{
				// When cut in, the cards and the summary panel are left as they are, but the flow
				// still stops.
				if (!GameCenter.instance.gamePanel.isCutIn)
				{
					GameCenter.instance.gamePanel.sumPanel.init();
					GameCenter.instance.gamePanel.dealer.collectCard();
				}
				Stop();
			}
			return true;
		}

		private void doStep4_Normal()
		{
			// At frame 1 the result sound plays and, unless cut in, the result display starts.
			// Frame 6 shows the upshot and self result again (ShowSelfResult itself skips when cut
			// in) and then triggers the dealer sound and chip results.
			if (ticks == 1)
			{
				GameCenter.instance.playOnceSound("results");
				if (!GameCenter.instance.gamePanel.isCutIn)
				{
					GameCenter.instance.gamePanel.dealer.addCardInfo.Hide();
					GameCenter.instance.gamePanel.upshot.Show();
					ShowSelfResult();
				}
			}
			else if (ticks == 6)
			{
				GameCenter.instance.gamePanel.upshot.Show();
				ShowSelfResult();
				PlayResultSoundAndSetCoinsMoving();
			}
			else if (ticks == 325)
			{
				// The summary panel replaces the upshot at frame 325. Thirty frames later the
				// score run starts together with the others' results.
				GameCenter.instance.gamePanel.upshot.Hide();
				GameCenter.instance.gamePanel.sumPanel.Show();
			}
			else if (ticks == 355)
			{
				GameCenter.instance.gamePanel.startRunScore();
				ShowLoseResult();
			}
			else if (ticks == 460)
			{
				if (!GameCenter.instance.gamePanel.isCutIn)
				{
					GameCenter.instance.gamePanel.sumPanel.init();
					GameCenter.instance.gamePanel.dealer.collectCard();
				}
				Stop();
			}
		}

		void doStep5()
		{
			// After 120 frames the shuffling word is hidden and the current step is sent under
			// code 150, the same code GameCenter routes to gamePanel.recvNormalStep.
			if (ticks >= 120)
			{
				GameCenter.instance.gamePanel.wordShuffling.SetActive(false);
				GameCenter.instance.service.Transmit(new byte[] { 150, (byte)GameCenter.instance.gamePanel.stepFlag });
				Stop();
			}
		}

		void doStep50()
		{
			// When the player has no third card, the player add-card info shows at frame 1 and the
			// voice flow moves on at frame 60; otherwise it moves on at frame 1.
			if (GameCenter.instance.gamePanel.dealer.player.Cards[2].score == -1 || GameCenter.instance.gamePanel.dealer.player.Cards[2].score == -1 && GameCenter.instance.gamePanel.dealer.banker.Cards[2].score == -1)
			{
				if (ticks == 1)
				{
					GameCenter.instance.gamePanel.dealer.addCardInfo.ShowPlayer(GameCenter.instance.gamePanel.dealer.player.point, GameCenter.instance.gamePanel.dealer.banker.point);
				}
				else if (ticks == 60)
				{
					Stop();
					GameCenter.instance.voices.flowTo(1);
				}
			}
			else
			{
				if (ticks == 1)
				{
					Stop();
					GameCenter.instance.voices.flowTo(1);
				}
			}
		}

		void ShowSelfResult()
		{
			// Cut-in viewers get no total-win display.
			if (GameCenter.instance.gamePanel.isCutIn)
			{
				return;
			}
			GameCenter.instance.gamePanel.showTotalWin();
		}

		/// <summary>
		/// Fills betChipsOthers results from this player's own bets, scaled by outcome. Example: a
		/// bet of 10 on area 1 with the player ahead gives 10*500/25 = 200, which is under the
		/// floor, so the stored result is 200*25 = 5000.
		/// </summary>
		void ShowLoseResult()
		{
			// The sound plays even when cut in; only the amount work is skipped.
			GameCenter.instance.playOnceSound("results1");
			if (GameCenter.instance.gamePanel.isCutIn)
			{
				return;
			}
			int banker = GameCenter.instance.gamePanel.dealer.banker.point;
			int player = GameCenter.instance.gamePanel.dealer.player.point;

			for (int i = 0; i < 10; i++)
			{
				// Slots 0 to 4 copy betMoneyTemp; slots 5 to 9 are zeroed on each call.
				loseMoney[i] = i < 5 ? GameCenter.instance.gamePanel.betMoneyTemp[i] : 0;
			}
			// A tie zeroes areas 0 and 1 and scales area 2 by (8 + tmpPlus[0]) times 500/25 = 20.
			if (banker == player)
			{
				// 和局
				loseMoney[0] = 0;
				loseMoney[1] = 0;
				loseMoney[2] = loseMoney[2] * (8 + GameCenter.instance.gamePanel.tmpPlus[0]) * 500 / 25.0f;
			}
			else if (banker > player)
			{
				//庄
				if (GameCenter.instance.gamePanel.tmpTableFlag == 1)
				{
					// With the banker higher, area 0 is scaled as follows: tmpTableFlag 1 gives
					// bet*19, flag 0 gives bet*10 on a banker 6 and bet*20 otherwise, and any
					// other flag leaves the raw bet.
					loseMoney[0] = (loseMoney[0] * 500 * 0.95) / 25.0f;
				}
				else if (GameCenter.instance.gamePanel.tmpTableFlag == 0)
				{
					if (banker == 6)
					{
						loseMoney[0] = (loseMoney[0] * 500 * 0.5f) / 25.0f;
					}
					else
					{
						loseMoney[0] = (loseMoney[0] * 500) / 25.0f;
					}
				}
				loseMoney[1] = 0;
				loseMoney[2] = 0;
			}
			else if (player > banker)
			{
				loseMoney[0] = 0;
				loseMoney[1] = (loseMoney[1] * 500) / 25.0f;
				loseMoney[2] = 0;
			}

			// Pair areas do not depend on the main outcome. Each is scaled by (11 + its tmpPlus
			// entry) times 20, or set to zero without a pair.
			if (GameCenter.instance.gamePanel.dealer.banker.isPair())
			{
				loseMoney[3] = loseMoney[3] * (11 + GameCenter.instance.gamePanel.tmpPlus[1]) * 500 / 25.0f;
			}
			else
			{
				loseMoney[3] = 0;
			}
			if (GameCenter.instance.gamePanel.dealer.player.isPair())
			{
				loseMoney[4] = loseMoney[4] * (11 + GameCenter.instance.gamePanel.tmpPlus[2]) * 500 / 25.0f;
			}
			else
			{
				loseMoney[4] = 0;
			}

			// A value above its area's floor is raised in steps of 400 and capped at max; for
			// example, 60000 in area 0 becomes 52000. The stored result is the amount times 25.
			for (int i = 0; i < 5; i++)
			{
				if (loseMoney[i] > min[i])
				{
					var raised = loseMoney[i] / 400 * 400 + 400;
					loseMoney[i] = raised > max[i] ? max[i] : raised;
				}
				GameCenter.instance.gamePanel.betArea.betChipsOthers[i].result = (int)(loseMoney[i] * 25);
			}
		}

		void PlayResultSoundAndSetCoinsMoving()
		{
			// Runs before ShowLoseResult in both step-4 timelines, so its zeroing of
			// betChipsOthers is later overwritten with the computed amounts.
			int player = GameCenter.instance.gamePanel.dealer.player.point;
			int banker = GameCenter.instance.gamePanel.dealer.banker.point;

			GameCenter.instance.playDealerSound(player == banker ? "tie" : player > banker ? "playerWin" : "bankerWin");
			bool playerWin = player < banker;
			bool bankerWin = player > banker;
			bool chow = player == banker;
			bool bankerPair = GameCenter.instance.gamePanel.dealer.banker.isPair();
			bool playerPair = GameCenter.instance.gamePanel.dealer.player.isPair();

			// Every area's results and self labels start at zero, so areas that did not win keep
			// zero.
			for (int i = 0; i < 5; i++)
			{
				GameCenter.instance.gamePanel.betArea.betChipsOthers[i].result = 0;
				GameCenter.instance.gamePanel.betArea.betChipsSelf[i].result = 0;
				GameCenter.instance.gamePanel.betArea.betChipsSelf[i].setLabel(0);
			}

			// On a tie, areas 0 to 2 get the self bet times 500. betMoneyTemp entries 5 to 9 hold
			// the labels for areas 0 to 4 and are shown only when positive.
			if (chow)
			{
				for (int i = 0; i < 3; i++)
				{
					GameCenter.instance.gamePanel.betArea.betChipsSelf[i].result = GameCenter.instance.gamePanel.betMoneyTemp[i] * 500;
					if (GameCenter.instance.gamePanel.betMoneyTemp[i + 5] > 0) GameCenter.instance.gamePanel.betArea.betChipsSelf[i].setLabel(GameCenter.instance.gamePanel.betMoneyTemp[i + 5]);
				}
			}
			else
			{
				if (playerWin)
				{
					GameCenter.instance.gamePanel.betArea.betChipsSelf[0].result = GameCenter.instance.gamePanel.betMoneyTemp[0] * 500;
					if (GameCenter.instance.gamePanel.betMoneyTemp[5] > 0) GameCenter.instance.gamePanel.betArea.betChipsSelf[0].setLabel(GameCenter.instance.gamePanel.betMoneyTemp[5]);
				}
				if (bankerWin)
				{
					GameCenter.instance.gamePanel.betArea.betChipsSelf[1].result = GameCenter.instance.gamePanel.betMoneyTemp[1] * 500;
					if (GameCenter.instance.gamePanel.betMoneyTemp[6] > 0) GameCenter.instance.gamePanel.betArea.betChipsSelf[1].setLabel(GameCenter.instance.gamePanel.betMoneyTemp[6]);
				}
			}
			// Pair areas 3 and 4 are settled regardless of the main result.
			if (bankerPair)
			{
				GameCenter.instance.gamePanel.betArea.betChipsSelf[3].result = GameCenter.instance.gamePanel.betMoneyTemp[3] * 500;
				if (GameCenter.instance.gamePanel.betMoneyTemp[8] > 0) GameCenter.instance.gamePanel.betArea.betChipsSelf[3].setLabel(GameCenter.instance.gamePanel.betMoneyTemp[8]);
			}
			if (playerPair)
			{
				GameCenter.instance.gamePanel.betArea.betChipsSelf[4].result = GameCenter.instance.gamePanel.betMoneyTemp[4] * 500;
				if (GameCenter.instance.gamePanel.betMoneyTemp[9] > 0) GameCenter.instance.gamePanel.betArea.betChipsSelf[4].setLabel(GameCenter.instance.gamePanel.betMoneyTemp[9]);
			}
		}
	}
}

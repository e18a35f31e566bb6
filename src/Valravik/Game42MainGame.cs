/*
 * Runs one round of a five-by-five symbol slot game and its bonus round, mostly by reacting to
 * callbacks from the panel, effects, score and bonus components that Start wires up. A round
 * begins at onClickStart, which takes the stake and either sends it to the server or makes local
 * test data; GameData then calls rxStart. The panel fills, and Update steps a frame-counted state
 * machine: it scores each payline, applies the combo multiplier, eliminates winning symbols and
 * refills, or starts the bonus. When the win count-up ends, onRunScoreEnd resets the shared state
 * and either re-enters onClickStart for auto-bet or re-enables the buttons. m_iWaitAddScore,
 * m_iCurrentWin and the control manager's scoreValue carry the winnings between these steps.
 */
using System;
using System.Threading;
using UnityEngine;

namespace Valravik
{
	public class Game42MainGame : MonoBehaviour
	{
		[HideInInspector]
		public int SLOT_NUM = 5;

		[HideInInspector]
		public int ITEM_NUM = 5;

		[HideInInspector]
		public int ITEM_TYPE_NUM = 8;

		[HideInInspector]
		public int ITEM_HEIGHT = 93;

		private void finish()
		{
		}

		// The control and the candles are taken when the scene loads: the seat answer
		// (InitMainGame) uses them while the game may still wait behind the machine selector.
		private void Awake()
		{
			this.m_GameControlMgr = GameRoot.instance.m_GameControlMgr;
			this.m_norCandle.initCandle();
		}

		/// <summary>
		/// Every callback a round needs is attached here, so a round started before Start runs
		/// would get no panel, score or bonus notifications.
		/// </summary>
		private void Start()
		{
			this.m_bgAlphaAni = base.gameObject.GetComponent<CBgAlphaAni>();
			this.m_GameData.m_funData += new GameData.FUNDEF_Data(this.rxStart);
			this.m_Score.m_funOverMove += new CRunScore.FUNDEF_CallBackOverMove(this.onScoreOverMove);
			this.m_Score.m_fuRunOver_Add += new CRunScore.FUNDEF_CallBackOverMove(this.onScoreOverADD);
			this.m_CandyPanel.m_FUNFinish += new CandyPanel.FUNDEF_Finish(this.onFinish);
			this.m_CandyEffect.m_FUNFinish += new CandyEffect.FUNDEF_Finish(this.onIconBoom);
			this.m_CandyEffect.m_FUNFinish2 += new CandyEffect.FUNDEF_Finish2(this.onBoom2Finish);
			this.m_CandyEffect.m_FUNFinish3 += new CandyEffect.FUNDEF_Finish3(this.onBoom3Finish);
			this.m_Bonus.m_FUNOver += new BonusMain.FUNDEF_GameOver(this.onEnd);
			this.m_Bonus.m_FUNAddScore += new BonusMain.FUNDEF_AddScore(this.AddBonusGameControlMgrTotel);
			// The bonus intro animation reports its end straight to the bonus component, not to
			// this class.
			this.m_bonusInAni.m_funFinish += new CBonusInAni.FUNDEF_FunFinish(this.m_Bonus.BonusInGameEnd);
			this.m_Combo.initStart();
			this.m_LightMask = base.gameObject.transform.Find("MainGame/LightMask").GetComponent<LightMask>();
			this.m_MainGameBgAni = base.gameObject.transform.Find("MainGame").GetComponent<MainGame>();
			this.m_norCandle.setPic(false);
			this.m_youWon.Init(this.m_GameControlMgr.transform);
		}

		/// <summary>
		/// All child components are ticked from here rather than from their own Update, so their
		/// order each frame is fixed. The state machine below runs only between StartGame and
		/// GameEndProcess.
		/// </summary>
		private void Update()
		{
			if (GameRoot.instance.m_MainGame.OfflineMode)
			{
				// In offline mode, TestMode pads each frame to about 30 ms.
				this.TestMode();
			}
			this.m_CandyPanel.tick();
			this.m_CandyEffect.tick();
			this.m_MainGameBgAni.tick();
			this.m_MainBG.tick();
			this.m_Combo.tick();
			this.m_ParticleEffect.tick();
			this.m_Score.tick();
			this.m_bgAlphaAni.tick();
			this.m_norCandle.tick();
			this.m_Bonus.tick();
			if (this.m_bIsPlayMainGame)
			{
				switch (this.m_eGameStep)
				{
				case Game42MainGame.enumIGameStep.STANDBY:
					return;
				case Game42MainGame.enumIGameStep.PLAYROOL:
				case Game42MainGame.enumIGameStep.SETDATA:
				case Game42MainGame.enumIGameStep.STOPROOL:
				case Game42MainGame.enumIGameStep.BONUSGAME:
				case Game42MainGame.enumIGameStep.GAMEOVER:
				case Game42MainGame.enumIGameStep.END:
					break;
				// m_iCount is reset to 0 by setGameStep and compared with ==, so each branch fires
				// at most once per CHECKSCORE. With no payline, a bonus starts on the 7th frame
				// and a plain end on the 1st; with paylines, scoring starts on the 15th frame.
				case Game42MainGame.enumIGameStep.CHECKSCORE:
					this.m_iCount++;
					if (this.m_GameData.PayLineList().Count < 1)
					{
						if (this.m_GameData.IsBonusCondition())
						{
							if (this.m_iCount == 7)
							{
								this.m_bFirstPayline = true;
								this.m_bIsBonus = true;
								CoroutineMgr.GetInstance.StartCoroutine(this.startBonus());
							}
						}
						else if (this.m_iCount == 1)
						{
							this.m_bFirstPayline = true;
							this.m_bIsBonus = false;
							CoroutineMgr.GetInstance.StartCoroutine(this.EndAni());
						}
					}
					else if (this.m_iCount == 15)
					{
						this.setGameStep(Game42MainGame.enumIGameStep.SCORE);
					}
					break;
				case Game42MainGame.enumIGameStep.SCORE:
					this.m_iCount++;
					if (this.m_iCount == 35)
					{
						return;
					}
					break;
				case Game42MainGame.enumIGameStep.CHECKNEXTLINE:
					this.m_iCount++;
					break;
				default:
					return;
				}
			}
		}

		/// <summary>
		/// Only the button named "BtnPlay" is handled; every other name is ignored.
		/// </summary>
		public void OnButtonClick(GameObject _buttonName)
		{
			string name = _buttonName.name;
			if (name != null)
			{
				if (name != "BtnPlay")
				{
					return;
				}
				this.onClickStart();
				return;
			}
		}

		/// <summary>
		/// Offline test entry. bTest blocks a second start while onClickStart has it set, and
		/// m_bBonusTest makes onClickStart choose its test data from iTest.
		/// </summary>
		public void TestStart()
		{
			if (this.bTest)
			{
				return;
			}
			this.m_bBonusTest = true;
			this.onClickStart();
		}

		/// <summary>
		/// The stake is counted in whole hundreds: a totalBetValue of 250 gives betCount 2, so 200
		/// is checked and deducted. A bet under 100 gives 0, which clears the test flags and starts
		/// nothing.
		/// </summary>
		private void onClickStart()
		{
			this.bTest = true;
			long betCount = this.m_GameControlMgr.totalBetValue / 100L;
			if (betCount <= 0L)
			{
				this.bTest = false;
				this.m_bBonusTest = false;
				return;
			}
			this.m_GameControlMgr.setBtnPlayEnabled(false);
			this.m_GameControlMgr.setBtnBetEnabled(false);
			this.m_GameControlMgr.setBtnExitEnabled(false);
			// Online: check funds, deduct locally, then send a two-byte start packet whose second
			// byte is the hundreds count. The server answer comes back through
			// startWithServerData.
			if (!GameRoot.instance.m_MainGame.OfflineMode)
			{
				// The check uses the rounded-down bet (betCount * 100), not totalBetValue, so the same
				// amount is checked as is deducted.
				if (Lobby.BasicInfo.Money - betCount * 100L < 0L)
				{
					UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(32), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
					this.m_GameControlMgr.setBtnBetEnabled(true);
					this.m_GameControlMgr.setBtnExitEnabled(true);
					this.m_GameControlMgr.totalBetValue = 0L;
					return;
				}
				if (XMain.instance.lobby != null)
				{
					// The local deduction is skipped when no lobby exists, but the packet is still
					// sent.
					Lobby.BasicInfo.Money -= betCount * 100L;
				}
				byte[] packet = new byte[2];
				packet[0] = 20;
				packet[1] = (byte)betCount;
				this.m_GameControlMgr.m_HistoricalInfo._bPlaying = true;
				// The packet is passed by ref, so UseDockCard may replace or change it before it
				// is transmitted.
				Lobby.ItemPanel.UseDockCard(ref packet);
				GameNetworkMgr.Current.Transmit(packet);
				return;
			}
			else
			{
				// Offline: iTest values 0, 1 and 2 pick the fill, no-win and bonus test data; any
				// other case uses normal test data.
				if (this.m_bBonusTest && this.iTest == 0)
				{
					this.m_GameData.ProduceTestData(GameData.TestState.TestFillNewData, this.m_GameControlMgr.totalBetValue);
					return;
				}
				if (this.m_bBonusTest && this.iTest == 1)
				{
					this.m_GameData.ProduceTestData(GameData.TestState.testNoWin, this.m_GameControlMgr.totalBetValue);
					return;
				}
				if (this.m_bBonusTest && this.iTest == 2)
				{
					this.m_GameData.ProduceTestData(GameData.TestState.TestBonusData, this.m_GameControlMgr.totalBetValue);
					return;
				}
				this.m_GameData.ProduceTestData(GameData.TestState.testNormalData, this.m_GameControlMgr.totalBetValue);
				return;
			}
		}

		/// <summary>
		/// GameData callback. Index 1 starts a main-game spin; any other index is forwarded to the
		/// bonus component.
		/// </summary>
		public void rxStart(int index)
		{
			if (index != 1)
			{
				this.m_Bonus.setStartGame();
				return;
			}
			this.StartGame();
		}

		public void StartGame()
		{
			this.m_bFirstPayline = true;
			this.m_bIsPlayMainGame = true;
			this.m_CandyPanel.fillAll(this.m_GameData.SlotPanelResult());
			this.m_youWon.FadeOut(5, null);
		}

		/// <summary>
		/// The panel reports index 1 once a fill is done. This moves the state machine to
		/// CHECKSCORE, where Update decides what happens next.
		/// </summary>
		private void onFinish(int index)
		{
			if (index != 1)
			{
				return;
			}
			this.setGameStep(Game42MainGame.enumIGameStep.CHECKSCORE);
		}

		/// <summary>
		/// Entering CHECKSCORE, SCORE, CHECKNEXTLINE or SHOWCOMBO restarts the frame counter. In
		/// this class only STANDBY, CHECKSCORE and SCORE are ever set.
		/// </summary>
		private void setGameStep(Game42MainGame.enumIGameStep eGameStep)
		{
			this.m_eGameStep = eGameStep;
			switch (this.m_eGameStep)
			{
			default:
				return;
			case Game42MainGame.enumIGameStep.STANDBY:
				return;
			case Game42MainGame.enumIGameStep.CHECKSCORE:
				this.m_iCount = 0;
				return;
			// On SCORE, if paylines remain, the board is masked, non-winning cells are darkened
			// and the symbol explosions start. Their callbacks (onIconBoom, onBoom2Finish) carry
			// scoring on from there.
			case Game42MainGame.enumIGameStep.SCORE:
				this.m_iCount = 0;
				if (this.m_GameData.HasMorePayline())
				{
					this.m_MainBG.enableMask(MainBG.BgState.Normal);
					this.m_CandyPanel.darkenColor(this.m_GameData.allPayLine);
					this.m_CandyEffect.SetIconIndex(this.m_GameData.SlotPanelResult());
					this.m_CandyEffect.playBoom(this.m_GameData.m_vBoom);
					this.m_CandyPanel.setBoomList();
					return;
				}
				break;
			case Game42MainGame.enumIGameStep.CHECKNEXTLINE:
				this.m_iCount = 0;
				return;
			case Game42MainGame.enumIGameStep.SHOWCOMBO:
				this.m_iCount = 0;
				break;
			}
		}

		/// <summary>
		/// Waits until the effect reports its explosion state is done, then clears m_bIsScore so
		/// the next payline's first explosion scores again.
		/// </summary>
		public System.Collections.IEnumerator getCandyBoomStatus(int index)
		{
			while (!this.m_CandyEffect.BoomStatus)
			{
				yield return new WaitForEndOfFrame();
			}
			this.m_bIsScore = false;
			yield break;
		}

		public void showScore(int iScore, int index = 1)
		{
			this.m_Score.SetScore(iScore, index);
			this.m_Score.StartShow();
			this.m_ParticleEffect.PlayParticle(iScore);
		}

		public void onScoreOverADD(int index)
		{
			CoroutineMgr.GetInstance.StartCoroutine(this.MovetoScore(index));
		}

		/// <summary>
		/// Runs 0.8 s after the score count-up ends. It clears the current payline's effects and
		/// advances GameData to the next payline. Once none remain, elimination starts: at once, or
		/// after 1.8 s through getRunScore(3) when the combo is at least 50 percent and m_iCount is
		/// 1.
		/// </summary>
		public System.Collections.IEnumerator MovetoScore(int index)
		{
			yield return new WaitForSeconds(0.8f);
			this.m_Score.SetScoreMove(index);
			if (this.m_Combo.getAction)
			{
				this.m_Combo.closeThisAni();
			}
			this.Win2SoundStop();
			this.m_bFirstPayline = false;
			this.m_CandyEffect.StopEffect();
			this.m_CandyPanel.stopShowPayline();
			this.m_GameData.setNextPayline();
			if (!this.m_GameData.HasMorePayline())
			{
				if (this.m_Combo.getPrecent() >= 50 && this.m_iCount == 1)
				{
					CoroutineMgr.GetInstance.StartCoroutine(this.getRunScore(3));
				}
				else
				{
					this.setGameStep(Game42MainGame.enumIGameStep.STANDBY);
					CoroutineMgr.GetInstance.StartCoroutine(this.eliminatePayline());
				}
			}
			yield return new WaitForSeconds(0.3f);
			this.m_ParticleEffect.MoveToTarget();
			yield break;
		}

		public void onScoreOverMove(int index)
		{
			this.m_ParticleEffect.Reset();
			this.m_Score.Reset();
		}

		/// <summary>
		/// Index 3 means a delayed elimination; any other index only closes the combo animation and
		/// sends the particles after 0.2 s.
		/// </summary>
		public System.Collections.IEnumerator getRunScore(int index)
		{
			if (index == 3)
			{
				yield return new WaitForSeconds(1.8f);
				this.setGameStep(Game42MainGame.enumIGameStep.STANDBY);
				CoroutineMgr.GetInstance.StartCoroutine(this.eliminatePayline());
			}
			else
			{
				if (this.m_Combo.getAction)
				{
					this.m_Combo.closeThisAni();
				}
				yield return new WaitForSeconds(0.2f);
				this.m_ParticleEffect.MoveToTarget();
			}
			yield break;
		}

		/// <summary>
		/// Called for each exploding icon, but only the first call per payline scores, guarded by
		/// m_bIsScore. The payline score is added to m_iWaitAddScore, and the combo multiplier then
		/// applies to that whole pending total, not just the new payline.
		/// </summary>
		public void onIconBoom(int index)
		{
			this.m_CandyPanel.setIconAlpha(index);
			if (!this.m_bIsScore)
			{
				this.m_bIsScore = true;
				this.m_Combo.show();
				SoundManager.GetInstance.PlayComboSound();
				if (this.m_Combo.getICount() != 100)
				{
					this.m_PoilerAni.setUpPot(this.m_Combo.getICount());
				}
				int currentPaylineScore = this.m_GameData.getCurrentPaylineScore();
				this.m_iWaitAddScore += currentPaylineScore;
				if (this.m_Combo.getAction)
				{
					int pending = this.m_iWaitAddScore;
					int boosted = 0;
					// At exactly 50 percent the factor is (50/10+1)/4, so 100 becomes 600/4 = 150.
					// Other percentages use integer division: 30 gives 30/100+1 = 1 (no boost),
					// 100 gives ×2 and 200 gives ×3.
					if (this.m_Combo.getPrecent() == 50)
					{
						boosted = pending * (this.m_Combo.getPrecent() / 10 + 1);
						boosted /= 4;
					}
					else
					{
						boosted = pending * (this.m_Combo.getPrecent() / 100 + 1);
					}
					this.m_iWaitAddScore = boosted;
					// With a combo shown, the score and particles are placed lower so they clear
					// the combo display.
					this.m_scoreObj.transform.localPosition = new Vector3(-8f, -60f, 0f);
					this.m_ParticleEffect.gameObject.transform.localPosition = new Vector3(-8f, -60f, 0f);
					this.m_ParticleEffect.m_Plane.transform.localPosition = new Vector3(-8f, -208f, 0f);
				}
				else
				{
					this.m_scoreObj.transform.localPosition = new Vector3(-8f, -20f, 0f);
					this.m_ParticleEffect.gameObject.transform.localPosition = new Vector3(-8f, -20f, 0f);
					this.m_ParticleEffect.m_Plane.transform.localPosition = new Vector3(-8f, -252f, 0f);
				}
				this.showScore(this.m_iWaitAddScore, 1);
			}
		}

		public void onBoom2Finish()
		{
			CoroutineMgr.GetInstance.StartCoroutine(this.getCandyBoomStatus(1));
		}

		public void onBoom3Finish()
		{
		}

		/// <summary>
		/// Overload taking a list; it just starts the panel's alpha coroutine and ignores the list.
		/// </summary>
		public void onIconBoom(System.Collections.Generic.List<int> list)
		{
			CoroutineMgr.GetInstance.StartCoroutine(this.m_CandyPanel.setIconAlpha());
		}

		/// <summary>
		/// The panel's done flag is cleared after it is seen. Without this, the next elimination
		/// would find it already true and skip the wait. Pending score is banked before the refill.
		/// </summary>
		private System.Collections.IEnumerator eliminatePayline()
		{
			this.m_CandyPanel.eliminate(this.m_GameData.allPayLine);
			while (!this.m_CandyPanel.m_bEliminateDone)
			{
				yield return new WaitForEndOfFrame();
			}
			this.m_CandyPanel.m_bEliminateDone = false;
			this.AddGameControlMgrTotel();
			this.m_MainBG.enableMask(MainBG.BgState.Normal);
			this.onEliminateDone();
			yield break;
		}

		/// <summary>
		/// Online always asks GameData for the next panel. Offline does the same only when
		/// GetbRxMoney is true; otherwise it uses the empty-fill test data. Either way, the emptied
		/// cells are then filled from the result.
		/// </summary>
		public void onEliminateDone()
		{
			if (!GameRoot.instance.m_MainGame.OfflineMode)
			{
				this.m_GameData.produceNewSlotPanel(this.m_GameControlMgr.totalBetValue);
			}
			else if (!GameRoot.instance.m_MainGame.OfflineMode || GameRoot.instance.GetbRxMoney())
			{
				this.m_GameData.produceNewSlotPanel(this.m_GameControlMgr.totalBetValue);
			}
			else
			{
				this.m_GameData.ProduceTestData(GameData.TestState.TestFillEmptyData, this.m_GameControlMgr.totalBetValue);
			}
			this.m_CandyPanel.fillEmpty(this.m_GameData.SlotPanelResult());
		}

		/// <summary>
		/// Bonus winnings go straight into the total; m_iCurrentWin mirrors the running total for
		/// GameEndProcess.
		/// </summary>
		public void AddBonusGameControlMgrTotel(int iScore)
		{
			this.m_GameControlMgr.scoreValue += iScore;
			this.m_iCurrentWin = this.m_GameControlMgr.scoreValue;
		}

		/// <summary>
		/// Banks the pending, combo-adjusted score and clears it, so each amount is added only
		/// once.
		/// </summary>
		public void AddGameControlMgrTotel()
		{
			this.m_GameControlMgr.scoreValue += this.m_iWaitAddScore;
			this.m_iCurrentWin = this.m_GameControlMgr.scoreValue;
			this.m_iWaitAddScore = 0;
		}

		public void onEnd()
		{
			CoroutineMgr.GetInstance.StartCoroutine(this.BonusGameEnd());
		}

		/// <summary>
		/// Reverses startBonus: it plays the bonus exit, waits for it, restores main-game music,
		/// widgets and candles, waits for the main background animation, then shows the round
		/// result through EndAni.
		/// </summary>
		private System.Collections.IEnumerator BonusGameEnd()
		{
			this.m_PoilerAni.setDownPot();
			this.m_PoilerAni.reSet();
			this.BG_Pic.gameObject.SetActive(true);
			this.m_BonusBG.Ani1Play();
			this.m_bgAlphaAni.playOut();
			while (this.m_BonusBG.isAnimationPlay)
			{
				yield return new WaitForSeconds(0.1f);
			}
			SoundManager.GetInstance.PlaySound_BG(0, true);
			this.m_Bonus.AlphaEnd();
			this.m_BonusBG.Reset();
			this.m_HistoricalInfoWidget.alpha = 1f;
			this.m_MainGameBgAni.Ani2Play();
			this.m_norCandle.StartCandle();
			this.m_PoilerWidget.gameObject.SetActive(true);
			while (this.m_MainGameBgAni.m_bAnimationPlay)
			{
				yield return new WaitForEndOfFrame();
			}
			this.m_MainGameBgAni.Reset();
			CoroutineMgr.GetInstance.StartCoroutine(this.EndAni());
			yield break;
		}

		/// <summary>
		/// Starts the score count-up after the flash. The win banner is shown only for a positive
		/// total, with an extra sound for BigWin.
		/// </summary>
		public System.Collections.IEnumerator EndAni()
		{
			yield return new WaitForSeconds(0.1f);
			this.m_GameControlMgr.RunScoreAfterFlash(false);
			if (this.m_GameControlMgr.scoreValue > 0L)
			{
				if (this.m_GameControlMgr.m_eBigWinType == Public.BigWinType.BigWin)
				{
					SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(22), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0f, 1f, false);
				}
				this.m_youWon.FadeIn(5, this.m_GameControlMgr.scoreValue, this.m_GameControlMgr.m_eBigWinType, null);
			}
			yield break;
		}

		/// <summary>
		/// Online, local money is overwritten with GameData's final value so it matches the
		/// server's result.
		/// </summary>
		public void onRunScoreEnd()
		{
			if (!GameRoot.instance.m_MainGame.OfflineMode && XMain.instance.lobby != null && Lobby.BasicInfo.Money != this.m_GameData.m_iFinalScore)
			{
				Lobby.BasicInfo.Money = this.m_GameData.m_iFinalScore;
			}
			CoroutineMgr.GetInstance.StartCoroutine(this.GameEndProcess());
		}

		/// <summary>
		/// Online, a one-byte end packet is sent first. Round state is then cleared before auto-bet
		/// can call onClickStart again. Without this order, the next round would start with the old
		/// scoreValue, pending score and payline lists.
		/// </summary>
		private System.Collections.IEnumerator GameEndProcess()
		{
			if (!GameRoot.instance.m_MainGame.OfflineMode)
			{
				byte[] packet = new byte[]
				{
					23
				};
				GameNetworkMgr.Current.Transmit(packet);
			}
			if (this.m_iCurrentWin > 0L)
			{
				AudioSource audioSource = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(2), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0f, 1f, false);
				yield return new WaitForSeconds(0.2f);
			}
			this.m_BonusRounds.UpdateBonusData(this.m_bIsBonus, this.m_GameControlMgr.totalBetValue, this.m_iCurrentWin);
			if (!this.m_bIsBonus)
			{
				this.m_PoilerAni.setDownPot();
			}
			this.m_Combo.GameFinish();
			this.m_CandyPanel.m_bTick = false;
			this.m_bIsBonus = false;
			this.m_bIsPlayMainGame = false;
			this.m_iCurrentWin = 0L;
			this.m_GameData.ClearListData();
			SoundManager.GetInstance.ResetIndex();
			this.m_GameControlMgr.scoreValue = 0L;
			this.m_iWaitAddScore = 0;
			if (this.m_GameControlMgr.IsAutoBet(true))
			{
				this.onClickStart();
			}
			else
			{
				this.m_GameControlMgr.setBtnPlayEnabled(true);
				this.m_GameControlMgr.setBtnBetEnabled(true);
				this.m_GameControlMgr.setBtnExitEnabled(true);
			}
			yield break;
		}

		/// <summary>
		/// Bonus intro: it highlights the panel, waits 1.4 s, opens the intro, and waits 1.5 s
		/// more. It then fades the main background, waits for it, sets up the bonus with the
		/// current stake, and finally waits for the intro animation to end.
		/// </summary>
		private System.Collections.IEnumerator startBonus()
		{
			this.m_MainBG.Ani1Play();
			this.m_CandyPanel.activeBonusEffect();
			AudioSource audioSource = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(30), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0f, 1f, false);
			this.m_LightMask.ShowMask();
			yield return new WaitForSeconds(1.4f);
			this.m_bonusInAni.setInOpen();
			SoundManager.GetInstance.PlaySound_BG(23, true);
			SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(24), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0f, 1f, false);
			yield return new WaitForSeconds(1.5f);
			this.m_bgAlphaAni.playIn();
			this.m_MainGameBgAni.Ani1Play();
			while (this.m_MainGameBgAni.m_bAnimationPlay)
			{
				yield return new WaitForEndOfFrame();
			}
			this.m_HistoricalInfoWidget.alpha = 0f;
			this.m_MainBG.Reset();
			this.m_LightMask.Reset();
			this.m_Bonus.initBonusGame(this.m_GameControlMgr.totalBetValue, this.m_GameControlMgr);
			this.m_norCandle.StopCandle();
			this.m_CandyPanel.inactiveBonusEffect();
			this.m_Bonus.m_bFirstInGame = true;
			this.m_PoilerWidget.gameObject.SetActive(false);
			this.BG_Pic.gameObject.SetActive(false);
			while (this.m_bonusInAni.m_bPlay)
			{
				yield return new WaitForEndOfFrame();
			}
			yield break;
		}

		public void startWithServerData(byte[] data)
		{
			this.m_GameData.produceGameData(data, this.m_GameControlMgr.totalBetValue);
		}

		/// <summary>
		/// Clearing the static instance makes GetInstance search the scene again after this object
		/// is destroyed.
		/// </summary>
		private void OnDestroy()
		{
			if (this.win2 != null)
			{
				this.win2.Stop();
				this.win2 = null;
			}
			Game42MainGame.instance = null;
		}

		public void Win2SoundStop()
		{
			if (this.win2 != null)
			{
				this.win2.Stop();
				this.win2 = null;
			}
		}

		/// <summary>
		/// Rebuilds the idle table from a seat message. It resets buttons, stake and bonus state,
		/// skips two bytes from the message, then reads GameData.CELLS board bytes followed by the
		/// bonus history, in that order.
		/// </summary>
		public void InitMainGame(ByteArray data)
		{
			this.m_bIsPlayMainGame = false;
			SoundManager.GetInstance.PlaySound_BG(0, true);
			this.m_GameData.Init();
			this.m_GameControlMgr.setBtnPlayEnabled(false);
			this.m_GameControlMgr.setBtnBetEnabled(true);
			this.m_GameControlMgr.setBtnExitEnabled(true);
			this.m_youWon.SetVisible(false);
			this.m_GameControlMgr.m_AutoBet.SetBetValue(0, true);
			this.m_GameControlMgr.totalBetValue = 0L;
			this.Reset();
			this.m_Bonus.reSetBonusGame();
			this.m_norCandle.StartCandle();
			this.m_PoilerAni.setUpPot(0);
			data.readInt(2);
			int[] board = new int[GameData.CELLS];
			for (int i = 0; i < GameData.CELLS; i++)
			{
				board[i] = data.readUnsignedByte();
			}
			for (int j = 0; j < GameData.CELLS; j++)
			{
				this.initResult[j] = board[j];
			}
			this.SetInitResult();
			this.m_BonusRounds.recvUpdateHistory(data);
		}

		/// <summary>
		/// Builds five lists of five from the flat board, taking index i*5+j into list i. Offline
		/// mode shows random symbols instead of the received board.
		/// </summary>
		private void SetInitResult()
		{
			System.Collections.Generic.List<System.Collections.Generic.List<int>> board = new System.Collections.Generic.List<System.Collections.Generic.List<int>>();
			for (int i = 0; i < 5; i++)
			{
				System.Collections.Generic.List<int> column = new System.Collections.Generic.List<int>();
				for (int j = 0; j < 5; j++)
				{
					if (!GameRoot.instance.m_MainGame.OfflineMode)
					{
						column.Add(this.initResult[i * 5 + j]);
					}
					else
					{
						column.Add((int)(UnityEngine.Random.value * 8f));
					}
				}
				board.Add(column);
			}
			this.m_MainBG.enableMask(MainBG.BgState.Normal);
			this.m_CandyPanel.reset(board);
			// The outer list is cleared after the reset call; only the inner lists stay in use if
			// CandyPanel keeps them.
			board.Clear();
		}

		private void Reset()
		{
			this.m_Bonus.gameObject.SetActive(false);
		}

		/// <summary>
		/// Lazy lookup: if no instance is stored, the scene is searched and the first match is
		/// cached. It returns null if none exists.
		/// </summary>
		public static Game42MainGame GetInstance
		{
			get
			{
				if (Game42MainGame.instance == null)
				{
					Game42MainGame game42MainGame = UnityEngine.Object.FindObjectOfType(typeof(Game42MainGame)) as Game42MainGame;
					if (game42MainGame != null)
					{
						Game42MainGame.instance = game42MainGame;
					}
				}
				return Game42MainGame.instance;
			}
		}

		/// <summary>
		/// DateTime ticks are 100 ns, so 300000 ticks is 30 ms. If 10 ms passed since the last call
		/// (100000 ticks), it sleeps (300000−100000)/10000 = 20 ms. lastCheckTime is read after the
		/// sleep, so the next measurement covers only the rest of the frame.
		/// </summary>
		public void TestMode()
		{
			this.currentCheckTime = System.DateTime.UtcNow.Ticks;
			this.deltaTime = this.currentCheckTime - this.lastCheckTime;
			if (this.deltaTime < 300000L)
			{
				this.sleepTime = (int)((300000L - this.deltaTime) / 10000L);
				Thread.Sleep(this.sleepTime);
			}
			this.lastCheckTime = System.DateTime.UtcNow.Ticks;
		}

		private void OnGUI()
		{
			if (!GameRoot.instance.m_MainGame.OfflineMode)
			{
				return;
			}
		}

		public bool OfflineMode;

		public CTestMoney m_TestMoney;

		/// <summary>
		/// Starts as STANDBY, the enum's first value.
		/// </summary>
		private Game42MainGame.enumIGameStep m_eGameStep;

		public bool m_bFirstPayline;

		private bool m_bIsPlayMainGame;

		private bool m_bIsBonus;

		private bool m_bIsScore;

		private Public.CGameControlMgr m_GameControlMgr;

		public CWinShowMgr m_youWon;

		public UIWidget m_HistoricalInfoWidget;

		/// <summary>
		/// Score won on the current spin but not yet added to the total. It is raised by onIconBoom
		/// and cleared by AddGameControlMgrTotel or at round end.
		/// </summary>
		private int m_iWaitAddScore;

		public GameData m_GameData;

		public CandyPanel m_CandyPanel;

		public MainBG m_MainBG;

		public CandyEffect m_CandyEffect;

		public CBonusRounds m_BonusRounds;

		private LightMask m_LightMask;

		private MainGame m_MainGameBgAni;

		public BonusMain m_Bonus;

		public BonusBG m_BonusBG;

		private CBgAlphaAni m_bgAlphaAni;

		public UIWidget BG_Pic;

		public GameObject m_scoreObj;

		public CRunScore m_Score;

		public CParticleEffect m_ParticleEffect;

		public UIWidget m_WordWidget;

		public CCombo m_Combo;

		public CPoilerAni m_PoilerAni;

		public UIWidget m_PoilerWidget;

		public CBonusInAni m_bonusInAni;

		public CCandle m_norCandle;

		public long m_iCurrentWin;

		private AudioSource win2;

		/// <summary>
		/// Frame counter for the current state; it is reset on each setGameStep call that counts.
		/// </summary>
		private int m_iCount;

		public bool bTest;

		public bool m_bBonusTest;

		public int iTest;

		private static int m_iBetRate = 0;

		/// <summary>
		/// Board received in InitMainGame, stored row by row as five groups of five.
		/// </summary>
		private int[] initResult = new int[25];

		private static Game42MainGame instance;

		private long lastCheckTime;

		private long currentCheckTime;

		private long deltaTime;

		private int sleepTime;

		public bool bBigWin;

		private enum enumIGameStep
		{
			STANDBY,
			PLAYROOL,
			SETDATA,
			STOPROOL,
			CHECKSCORE,
			SCORE,
			CHECKNEXTLINE,
			SHOWCOMBO,
			CHECKBONUS,
			BONUSGAME,
			GAMEOVER,
			END
		}
	}
}

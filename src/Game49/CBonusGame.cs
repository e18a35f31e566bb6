/*
 * Runs a four-stone bonus round as a state machine driven by tick(), over two GameManager
 * instances that take turns. A start call (TestStart, RxStart or the End step) fills tempIndex
 * with stone kinds and tempScore with per-stone values, and hands them to the current manager.
 * Those values come either from server rows through setRxData or from random rolls in CreatData.
 * When that manager reports ball status 1, setGameStep enters BallStop, and tick() then walks the
 * push, scoring, gold egg, rainbow and dead phases. Animation callbacks advance the phases that
 * have no fixed length. A round without a dead stone reaches End and starts the next round on the
 * other manager; a round with one goes on to TotalWin and GameOver, which raise m_FUNREADYOVER and
 * then m_FUNOVER.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game49
{
	public class CBonusGame : MonoBehaviour
	{
		public delegate void FUNDEF_BonusOver();
		public delegate void FUNDEF_BonusReadyOver();
		/// <summary>
		/// Phases in the order tick() and setGameStep walk them: BallStop, Push, ScoreNormal, then
		/// GoldEgg or RainBow, Score, Dead, and then either End (next round) or TotalWin and
		/// GameOver. Idle and BallStart have no per-call work here.
		/// </summary>
		public enum enumIGameStep
		{
			Idle = 0,
			BallStart = 1,
			BallStop = 2,
			Push = 3,
			ScoreNormal = 4,
			RainBow = 5,
			GoldEgg = 6,
			Score = 7,
			Dead = 8,
			End = 9,
			TotalWin = 10,
			GameOver = 11
		}
		/// <summary>
		/// Change this only through setGameStep, which also zeroes m_iTick and the ball counters
		/// and runs the entry work of the new phase.
		/// </summary>
		public CBonusGame.enumIGameStep m_eGameStep;
		public UILabel m_txtBonusMoney;
		public UILabel m_txtBonusPre;
		public CBonusRoundAni m_BonusRoundAni;
		public GameManager[] m_GameManager;
		public GameManager m_NowGameManager;
		public GameManager m_OverGameManager;
		public CBonusHand[] m_aryBonusHand;
		public CBonusAnimatorMgr m_AniMgr;
		public UISprite[] m_aryBall;
		public CBallAni[] m_aryBallAnil;
		public CRunScore m_Score;
		public CParticleEffect m_ParticleEffect;
		public UISprite m_GameOver;
		public CRunPreScore m_PreScoreMgr;
		public CScoreMgr m_ScoreMgr;
		[HideInInspector]
		public List<EventDelegate> m_listOnRunScoreEnd;
		[HideInInspector]
		public List<EventDelegate> m_listOnFlashScoreEnd;
		[HideInInspector]
		public List<EventDelegate> m_listOnAddScoreEnd;
		/// <summary>
		/// Alpha tween on the game-over sprite. PlayGameOverAlpha fades it in over 1 s and
		/// StopGameOverAlpha fades it out over 1.5 s.
		/// </summary>
		private TweenAlpha m_OverAlpha;
		/// <summary>
		/// Which entry of m_GameManager is playing. The End step flips it between 0 and 1 each
		/// round.
		/// </summary>
		private int m_iMgrIndex;
		/// <summary>
		/// Stays 0 until OnTotalWinScoreFinish sets it to 1, which splits TotalWin into the score
		/// run and the outro.
		/// </summary>
		private int m_iTotalWinStep;
		/// <summary>
		/// 0 while the score popup runs, 1 while the money label blinks.
		/// </summary>
		private int m_iScoreStep;
		/// <summary>
		/// Running sum of m_iScore over all rounds, shown in m_txtBonusMoney. The TotalWin step
		/// overwrites it with the final figure that includes the percentage bonus.
		/// </summary>
		private long m_iTotalScore;
		/// <summary>
		/// Bet times the sum of the normal-stone values, before any rainbow multiplier.
		/// </summary>
		private long m_iTempScore;
		/// <summary>
		/// This round's full win. It is cleared when End is entered.
		/// </summary>
		private long m_iScore;
		/// <summary>
		/// Percentage collected from gold eggs, shown with a % sign.
		/// </summary>
		private int m_iTotalPre;
		private int iBallSmallRainBow;
		private int iBallSmall;
		/// <summary>
		/// iBallCount counts OnBallAniFinish calls in the current phase, and iBallStatuCount counts
		/// the animations the phase started. When the two match, the phase advances. setGameStep
		/// zeroes both.
		/// </summary>
		private int iBallCount;
		private int iBallStatuCount;
		/// <summary>
		/// Slot cursors for the staggered sequences. iNormalCount points at the next stone to break
		/// and iNorLightCount at the next stone to light. Both walk slots 0..3 and skip slots of
		/// the wrong kind.
		/// </summary>
		private int iNormalCount;
		private int iNorLightCount;
		/// <summary>
		/// Number of tick() calls since the phase began. Every timing in tick() counts calls, not
		/// seconds.
		/// </summary>
		private int m_iTick;
		private int m_iStatu;
		/// <summary>
		/// Per-round counts of rainbow (kind 6), dead (kind 5) and other stones, filled by
		/// setScore. They choose which timed sequence ScoreNormal and RainBow run, and where
		/// OnGoldEggFinish goes next.
		/// </summary>
		private int m_iRainBowCount;
		private int m_iDeadCount;
		private int m_iNorCount;
		/// <summary>
		/// Selects the generator branch in CreatData. The GameOver step resets it to 0.
		/// </summary>
		private int m_iTestMode;
		/// <summary>
		/// Next row of m_BonusData to read. setRxData advances it and Reset sets it back to 0.
		/// </summary>
		private int m_iDataIndex;
		/// <summary>
		/// Gate for the phase machine in tick(). It is set on entering BallStop and cleared at the
		/// end of GameOver.
		/// </summary>
		private bool m_bTick;
		private bool m_bGoldEgg;
		private bool m_bRainBow;
		private bool m_bDead;
		private int m_iTestIndex;
		private bool normalStone;
		/// <summary>
		/// Rows supplied by RxStart or TestStart mode 10. In each row, entries 0..3 are stone codes
		/// and entry 4 is the gold-egg percentage.
		/// </summary>
		private List<List<int>> m_BonusData;
		/// <summary>
		/// Kind of each of the four stones. Kinds 0 to 4 count as normal, 5 as dead and 6 as
		/// rainbow. setScore, tick and the callbacks all read it by slot.
		/// </summary>
		private int[] tempIndex;
		/// <summary>
		/// Value per slot in entries 0..3, plus the gold-egg percentage in entry 4.
		/// </summary>
		private int[] tempScore;
		/// <summary>
		/// Stake multiplier for every score. Wins above 50 times the stake get the big
		/// presentation; with stake 100 that means above 5000.
		/// </summary>
		private long m_iBet;
		/// <summary>
		/// True when stone data comes from m_BonusData rows rather than from CreatData.
		/// </summary>
		private bool m_bRxMode;
		/// <summary>
		/// Percentages that getPre picks from with equal chance when all four rolled kinds match.
		/// </summary>
		private int[] m_aryPre;
		/// <summary>
		/// Raised at GameOver call 90, after m_bTick has been cleared.
		/// </summary>
		public event CBonusGame.FUNDEF_BonusOver m_FUNOVER;
		/// <summary>
		/// Raised at GameOver call 60, as the game-over sprite starts fading out.
		/// </summary>
		public event CBonusGame.FUNDEF_BonusReadyOver m_FUNREADYOVER;
		/// <summary>
		/// These defaults let setScore run before any data is loaded. With bet 100, kinds {1,2,1,4}
		/// and values {2,4,3,10} give normalSum 19 and a score of 1900.
		/// </summary>
		public CBonusGame()
		{
			this.m_BonusData = new List<List<int>>();
			this.tempIndex = new int[]
			{
				1,
				2,
				1,
				4
			};
			this.tempScore = new int[]
			{
				2,
				4,
				3,
				10,
				100
			};
			this.m_iBet = 100L;
			this.m_bRxMode = true;
			this.m_listOnRunScoreEnd = new List<EventDelegate>();
			this.m_listOnFlashScoreEnd = new List<EventDelegate>();
			this.m_listOnAddScoreEnd = new List<EventDelegate>();
			this.m_aryPre = new int[]
			{
				5,
				10,
				15,
				30,
				40,
				50,
				70,
				80,
				100
			};
		}
		/// <summary>
		/// Wires every callback the phase machine depends on. Both managers feed OnBallStatu, and
		/// each ball animation's shrink event drives both OnBallSamll and OnBallSmallRainBow, so
		/// every shrink bumps both counters. Only the first hand gets initBonusHand. The game-over
		/// sprite starts hidden, with its tween reset to alpha 0.
		/// </summary>
		private void Awake()
		{
			this.m_iMgrIndex = 0;
			this.m_GameManager[0].m_FUNBallStatu += new GameManager.FUNDEF_Ball(OnBallStatu);
			this.m_GameManager[1].m_FUNBallStatu += new GameManager.FUNDEF_Ball(OnBallStatu);
			for (int i = 0; i < this.m_aryBonusHand.Length; i++)
			{
				if (i == 0)
				{
					this.m_aryBonusHand[i].initBonusHand();
				}
				this.m_aryBonusHand[i].m_FUNBall += new CBonusHand.FUNDEF_Hand(OnHandPush);
			}
			this.m_AniMgr.init(false);
			this.m_AniMgr.m_FUNGoldNum += new CBonusAnimatorMgr.FUNDEF_Gold(OnGoldEggFinish);
			this.m_AniMgr.m_FUNTOTALWIN += new CBonusAnimatorMgr.FUNDEF_TotalWin(OnTotalWinScoreFinish);
			for (int j = 0; j < this.m_aryBallAnil.Length; j++)
			{
				this.m_aryBallAnil[j].initBallAni(j);
				this.m_aryBallAnil[j].m_FUNBall += new CBallAni.FUNDEF_Ball(OnBallBreak);
				this.m_aryBallAnil[j].m_FUNBallAniEnd += new CBallAni.FUNDEF_BallEnd(OnBallAniFinish);
				this.m_aryBallAnil[j].m_FUNBallSmall += new CBallAni.FUNDEF_BallEnd(OnBallSamll);
				this.m_aryBallAnil[j].m_FUNBallSmall += new CBallAni.FUNDEF_BallEnd(OnBallSmallRainBow);
			}
			this.m_OverAlpha = this.m_GameOver.GetComponent<TweenAlpha>();
			this.m_OverAlpha.from = 0f;
			this.m_OverAlpha.to = 1f;
			this.m_OverAlpha.duration = 1f;
			this.m_OverAlpha.enabled = true;
			this.m_OverAlpha.style = UITweener.Style.Once;
			this.m_OverAlpha.method = UITweener.Method.Linear;
			this.m_OverAlpha.ResetToBeginning();
			this.m_GameOver.gameObject.SetActive(false);
			this.m_Score.m_fuRunOver_Add += new CRunScore.FUNDEF_CallBackOverAdd(onNorScoreAddEnd);
			this.m_Score.m_fuRunScaleEnd += new CRunScore.FUNDEF_CallBackScaleEnd(onScoreScaleEnd);
			this.m_txtBonusMoney.text = "0";
			this.m_txtBonusPre.text = "0%";
		}
		/// <summary>
		/// Links m_ScoreMgr to the game control and shares m_listOnRunScoreEnd with it. Each call
		/// appends another onScoreRunEnd delegate to that list.
		/// </summary>
		public void init(bool testMode = false)
		{
			this.m_ScoreMgr.Mgr = GameRoot.instance.m_GameControl;
			this.m_ScoreMgr.onRunScoreEnd = this.m_listOnRunScoreEnd;
			this.m_listOnRunScoreEnd.Add(new EventDelegate(new EventDelegate.Callback(this.onScoreRunEnd)));
			this.m_AniMgr.setTestMode(testMode);
		}
		/// <summary>
		/// Picks the manager that start calls and OnBallStatu use. The index must be 0 or 1.
		/// </summary>
		public void SetGameMgr(int index)
		{
			this.m_NowGameManager = this.m_GameManager[index];
		}
		/// <summary>
		/// Returns counters, totals, labels and ball animations to their state before a bonus. It
		/// leaves m_NowGameManager null, so setBonus or SetGameMgr must run before the next start
		/// call or ball status event, since both read it.
		/// </summary>
		public void Reset()
		{
			this.m_iTotalWinStep = 0;
			this.m_iScoreStep = 0;
			this.m_iTotalScore = 0L;
			this.m_iTempScore = 0L;
			this.m_iScore = 0L;
			this.m_iTotalPre = 0;
			this.iBallSmallRainBow = 0;
			this.iBallSmall = 0;
			this.iBallCount = 0;
			this.iBallStatuCount = 0;
			this.iNormalCount = 0;
			this.iNorLightCount = 0;
			this.m_NowGameManager = null;
			this.m_iMgrIndex = 0;
			this.m_iTick = 0;
			this.m_iStatu = 0;
			this.m_iRainBowCount = 0;
			this.m_iDeadCount = 0;
			this.m_iNorCount = 0;
			this.m_iDataIndex = 0;
			this.m_bTick = false;
			this.m_bRxMode = true;
			this.m_GameOver.gameObject.SetActive(false);
			this.m_txtBonusMoney.text = "0";
			this.m_txtBonusPre.text = "0%";
			this.m_Score.Reset();
			this.m_BonusData = new List<List<int>>();
			for (int i = 0; i < this.m_aryBallAnil.Length; i++)
			{
				this.m_aryBallAnil[i].Reset();
			}
			this.reSet();
		}
		private void setScore()
		{
			// m_bGoldEgg ends true only when every neighbouring pair matches, that is when all
			// four kinds are equal. The first mismatch sets it false and stops the loop.
			for (int i = 0; i < 3; i++)
			{
				if (this.tempIndex[i] == this.tempIndex[i + 1])
				{
					this.m_bGoldEgg = true;
				}
				else
				{
					this.m_bGoldEgg = false;
					break;
				}
			}
			long normalSum = 0L;
			long rainbowSum = 0L;
			this.m_iRainBowCount = 0;
			this.m_iDeadCount = 0;
			this.m_iNorCount = 0;
			for (int j = 0; j < 4; j++)
			{
				if (this.tempIndex[j] == 6)
				{
					this.m_bRainBow = true;
					this.m_iRainBowCount++;
					rainbowSum += this.tempScore[j];
				}
				else
				{
					if (this.tempIndex[j] == 5)
					{
						this.m_bDead = true;
						this.m_iDeadCount++;
					}
					else
					{
						this.m_iNorCount++;
						normalSum += this.tempScore[j];
					}
				}
				// The sprite suffix is the kind plus one, so kind 6 gives iconBonus_07.
				this.m_aryBall[j].spriteName = "iconBonus_0" + (this.tempIndex[j] + 1);
				this.m_aryBall[j].gameObject.SetActive(true);
			}
			this.m_iTempScore = this.m_iBet * normalSum;
			// Rainbow values add together into one multiplier. Example with bet 100, kinds
			// {1,6,2,5} and values {3,4,5,0}: normalSum is 8 and rainbowSum is 4, so m_iTempScore
			// is 800 and m_iScore is 3200, which is also added to m_iTotalScore.
			this.m_iScore = this.m_iBet * normalSum * ((rainbowSum > 0L) ? rainbowSum : 1L);
			this.m_iTotalScore += this.m_iScore;
		}
		/// <summary>
		/// setScore only ever sets m_bRainBow and m_bDead to true, so this call is what stops them
		/// carrying into the next round.
		/// </summary>
		private void reSet()
		{
			this.m_bGoldEgg = false;
			this.m_bRainBow = false;
			this.m_bDead = false;
		}
		/// <summary>
		/// Shows the game-over sprite, fades out the background music, and restarts the tween from
		/// alpha 0 to 1 over one second.
		/// </summary>
		private void PlayGameOverAlpha()
		{
			this.m_GameOver.gameObject.SetActive(true);
			SoundManager.GetInstance.StopSonud_BGFadeOut();
			SoundManager.GetInstance.PlayFxSound(20);
			this.m_OverAlpha.from = 0f;
			this.m_OverAlpha.to = 1f;
			this.m_OverAlpha.duration = 1f;
			this.m_OverAlpha.enabled = true;
			this.m_OverAlpha.style = UITweener.Style.Once;
			this.m_OverAlpha.method = UITweener.Method.Linear;
			this.m_OverAlpha.ResetToBeginning();
		}
		private void StopGameOverAlpha()
		{
			this.m_OverAlpha.from = 1f;
			this.m_OverAlpha.to = 0f;
			this.m_OverAlpha.duration = 1.5f;
			this.m_OverAlpha.enabled = true;
			this.m_OverAlpha.style = UITweener.Style.Once;
			this.m_OverAlpha.method = UITweener.Method.Linear;
			this.m_OverAlpha.ResetToBeginning();
		}
		/// <summary>
		/// Meant to be called once per update by the owner. It always advances the managers, the
		/// score runner and the ball animations, but runs the phase machine only while m_bTick is
		/// set. Each case counts its own calls in m_iTick and acts at fixed counts.
		/// </summary>
		public void tick()
		{
			this.m_AniMgr.tick();
			this.m_GameManager[0].tick();
			this.m_GameManager[1].tick();
			this.m_PreScoreMgr.tick();
			for (int i = 0; i < this.m_aryBallAnil.Length; i++)
			{
				this.m_aryBallAnil[i].tick();
			}
			if (this.m_bTick)
			{
				switch (this.m_eGameStep)
				{
				case CBonusGame.enumIGameStep.Idle:
					break;
				case CBonusGame.enumIGameStep.BallStart:
					break;
				case CBonusGame.enumIGameStep.BallStop:
					this.m_iTick++;
					if (this.m_iTick == 15)
					{
						// The hand sprites take the ball items at positions 2, 7, 17 and 22 of the
						// current manager, using _Type directly as the suffix, without the +1 that
						// setScore adds to kinds.
						this.m_aryBonusHand[0].setBallSpriteName("iconBonus_0" + this.m_NowGameManager.getAllBallItem(2)._Type);
						this.m_aryBonusHand[1].setBallSpriteName("iconBonus_0" + this.m_NowGameManager.getAllBallItem(7)._Type);
						this.m_aryBonusHand[2].setBallSpriteName("iconBonus_0" + this.m_NowGameManager.getAllBallItem(17)._Type);
						this.m_aryBonusHand[3].setBallSpriteName("iconBonus_0" + this.m_NowGameManager.getAllBallItem(22)._Type);
						for (int j = 0; j < this.m_aryBonusHand.Length; j++)
						{
							this.m_aryBonusHand[j].PushDragonHand();
						}
						this.setGameStep(CBonusGame.enumIGameStep.Push);
					}
					break;
				case CBonusGame.enumIGameStep.Push:
					this.m_iTick++;
					// Push timeline: fire at call 14; at call 60, score the round and light every
					// non-dead stone with one shared sound; at call 105, stop the lights and enter
					// ScoreNormal.
					if (this.m_iTick == 14)
					{
						this.m_NowGameManager.TestFire();
					}
					else
					{
						if (this.m_iTick == 60)
						{
							this.setScore();
							bool soundPlayed = false;
							for (int k = 0; k < 4; k++)
							{
								if (this.tempIndex[k] != 5)
								{
									if (!soundPlayed)
									{
										soundPlayed = true;
										SoundManager.GetInstance.PlayFxSound(27);
									}
									this.m_aryBallAnil[k].PlayBallAni(this.tempIndex[k]);
								}
							}
						}
						else
						{
							if (this.m_iTick == 105)
							{
								for (int l = 0; l < 4; l++)
								{
									this.m_aryBallAnil[l].StopBallLight();
								}
								this.m_iTick = 0;
								this.setGameStep(CBonusGame.enumIGameStep.ScoreNormal);
							}
						}
					}
					break;
				// Breaks the normal stones one at a time, with the branch chosen by m_iNorCount.
				// The first normal slot lights at call 1. Breaks fall at calls 70, 85, 100 and
				// 115, one per normal stone (a single stone breaks at 75), and the following slots
				// light at 75, 90 and 105. Only the final break passes true as the last argument
				// of PlayBackgroundGather.
				case CBonusGame.enumIGameStep.ScoreNormal:
					this.m_iTick++;
					if (this.m_iNorCount == 1)
					{
						if (this.m_iTick == 1)
						{
							this.iNormalCount = 0;
							this.m_AniMgr.PlayBackGround(6);
							for (int m = 0; m < 4; m++)
							{
								if (this.tempIndex[m] < 5)
								{
									this.iBallStatuCount++;
								}
							}
							// Skips dead and rainbow slots. This branch always has a normal slot,
							// so the loop stops inside the array.
							while (this.tempIndex[this.iNormalCount] > 4)
							{
								this.iNormalCount++;
								this.iNorLightCount++;
							}
							SoundManager.GetInstance.PlayFxSound(27);
							this.m_aryBallAnil[this.iNorLightCount].PlayBallAni(this.tempIndex[this.iNorLightCount]);
						}
						else
						{
							if (this.m_iTick == 75)
							{
								if (this.tempIndex[this.iNormalCount] < 5)
								{
									this.m_AniMgr.PlayBackgroundGather(this.iNormalCount, true, true);
									this.m_aryBallAnil[this.iNormalCount].PlayBallBreak(this.tempScore[this.iNormalCount]);
								}
								this.iNormalCount++;
							}
						}
					}
					else
					{
						// Example with kinds {5,1,6,3}. Call 1 skips slot 0 and lights slot 1, and
						// call 70 breaks slot 1. Call 75 skips slot 2 and lights slot 3. Call 85
						// skips slot 2 again and breaks slot 3 as the final break.
						if (this.m_iNorCount == 2)
						{
							if (this.m_iTick == 1)
							{
								this.iNormalCount = 0;
								this.m_AniMgr.PlayBackGround(6);
								for (int n = 0; n < 4; n++)
								{
									if (this.tempIndex[n] < 5)
									{
										this.iBallStatuCount++;
									}
								}
								while (this.tempIndex[this.iNormalCount] > 4)
								{
									this.iNormalCount++;
									this.iNorLightCount++;
								}
								this.m_aryBallAnil[this.iNorLightCount].PlayBallAni(this.tempIndex[this.iNorLightCount]);
								SoundManager.GetInstance.PlayFxSound(27);
							}
							else
							{
								if (this.m_iTick == 70 || this.m_iTick == 85)
								{
									while (this.tempIndex[this.iNormalCount] > 4)
									{
										this.iNormalCount++;
									}
									if (this.tempIndex[this.iNormalCount] < 5)
									{
										if (this.m_iTick == 85)
										{
											this.m_AniMgr.PlayBackgroundGather(this.iNormalCount, true, true);
										}
										else
										{
											this.m_AniMgr.PlayBackgroundGather(this.iNormalCount, true, false);
										}
										this.m_aryBallAnil[this.iNormalCount].PlayBallBreak(this.tempScore[this.iNormalCount]);
									}
									this.iNormalCount++;
								}
								else
								{
									if (this.m_iTick == 75)
									{
										this.iNorLightCount++;
										while (this.tempIndex[this.iNorLightCount] > 4)
										{
											this.iNorLightCount++;
										}
										if (this.tempIndex[this.iNorLightCount] < 5)
										{
											this.m_aryBallAnil[this.iNorLightCount].PlayBallAni(this.tempIndex[this.iNorLightCount]);
											SoundManager.GetInstance.PlayFxSound(27);
										}
									}
								}
							}
						}
						else
						{
							if (this.m_iNorCount == 3)
							{
								if (this.m_iTick == 1)
								{
									this.iNormalCount = 0;
									this.m_AniMgr.PlayBackGround(6);
									for (int i2 = 0; i2 < 4; i2++)
									{
										if (this.tempIndex[i2] < 5)
										{
											this.iBallStatuCount++;
										}
									}
									while (this.tempIndex[this.iNormalCount] > 4)
									{
										this.iNormalCount++;
										this.iNorLightCount++;
									}
									SoundManager.GetInstance.PlayFxSound(27);
									this.m_aryBallAnil[this.iNorLightCount].PlayBallAni(this.tempIndex[this.iNorLightCount]);
								}
								else
								{
									if (this.m_iTick == 70 || this.m_iTick == 85 || this.m_iTick == 100)
									{
										while (this.tempIndex[this.iNormalCount] > 4)
										{
											this.iNormalCount++;
										}
										if (this.tempIndex[this.iNormalCount] < 5)
										{
											if (this.m_iTick == 100)
											{
												this.m_AniMgr.PlayBackgroundGather(this.iNormalCount, true, true);
											}
											else
											{
												this.m_AniMgr.PlayBackgroundGather(this.iNormalCount, true, false);
											}
											this.m_aryBallAnil[this.iNormalCount].PlayBallBreak(this.tempScore[this.iNormalCount]);
										}
										this.iNormalCount++;
									}
									else
									{
										if (this.m_iTick == 75 || this.m_iTick == 90)
										{
											this.iNorLightCount++;
											while (this.tempIndex[this.iNorLightCount] > 4)
											{
												this.iNorLightCount++;
											}
											if (this.tempIndex[this.iNorLightCount] < 5)
											{
												SoundManager.GetInstance.PlayFxSound(27);
												this.m_aryBallAnil[this.iNorLightCount].PlayBallAni(this.tempIndex[this.iNorLightCount]);
											}
										}
									}
								}
							}
							else
							{
								// This branch runs only with four normal stones, since ScoreNormal
								// is never left current with none. No slot is above 4, so the skip
								// loops never move, and stones light through PlayBallAniLight
								// without the sound the other branches play.
								if (this.m_iTick == 1)
								{
									this.m_AniMgr.PlayBackGround(6);
									for (int j2 = 0; j2 < 4; j2++)
									{
										if (this.tempIndex[j2] < 5)
										{
											this.iBallStatuCount++;
										}
									}
									while (this.tempIndex[this.iNormalCount] > 5)
									{
										this.iNormalCount++;
										this.iNorLightCount++;
									}
									if (this.tempIndex[this.iNorLightCount] != 5)
									{
										this.m_aryBallAnil[this.iNorLightCount].PlayBallAniLight(this.tempIndex[this.iNorLightCount]);
									}
								}
								else
								{
									if (this.m_iTick == 70 || this.m_iTick == 85 || this.m_iTick == 100 || this.m_iTick == 115)
									{
										while (this.tempIndex[this.iNormalCount] > 4)
										{
											this.iNormalCount++;
										}
										if (this.tempIndex[this.iNormalCount] < 5)
										{
											if (this.m_iTick == 115)
											{
												this.m_AniMgr.PlayBackgroundGather(this.iNormalCount, true, true);
											}
											else
											{
												this.m_AniMgr.PlayBackgroundGather(this.iNormalCount, true, false);
											}
											this.m_aryBallAnil[this.iNormalCount].PlayBallBreak(this.tempScore[this.iNormalCount]);
										}
										this.iNormalCount++;
									}
									else
									{
										if (this.m_iTick == 75 || this.m_iTick == 90 || this.m_iTick == 105)
										{
											this.iNorLightCount++;
											while (this.tempIndex[this.iNorLightCount] > 4)
											{
												this.iNorLightCount++;
											}
											if (this.tempIndex[this.iNorLightCount] != 5)
											{
												this.m_aryBallAnil[this.iNorLightCount].PlayBallAniLight(this.tempIndex[this.iNorLightCount]);
											}
										}
									}
								}
							}
						}
					}
					break;
				// With one or four rainbow stones, they all light at call 1 and all break at call
				// 75. With two or three, they are staggered the same way as ScoreNormal, matching
				// kind 6 instead of kinds below 5. Four rainbows reach this phase only through
				// OnGoldEggFinish, because four equal kinds always trigger the gold egg first.
				case CBonusGame.enumIGameStep.RainBow:
				{
					this.m_iTick++;
					if (this.m_iRainBowCount == 4 || this.m_iRainBowCount == 1)
					{
						bool rainbowLit = false;
						if (this.m_iTick == 1)
						{
							this.m_AniMgr.PlayBackGround(7);
							for (int k2 = 0; k2 < 4; k2++)
							{
								if (this.tempIndex[k2] == 6)
								{
									this.iBallStatuCount++;
									this.m_aryBallAnil[k2].PlayBallAniLight(this.tempIndex[k2]);
									if (!rainbowLit)
									{
										rainbowLit = true;
									}
								}
							}
						}
						else
						{
							if (this.m_iTick == 75)
							{
								for (int l2 = 0; l2 < 4; l2++)
								{
									if (this.tempIndex[l2] == 6)
									{
										this.m_AniMgr.PlayBackgroundGather(l2, true, true);
										this.m_aryBallAnil[l2].PlayBallBreak(this.tempScore[l2]);
									}
								}
							}
						}
					}
					else
					{
						if (this.m_iRainBowCount == 2)
						{
							if (this.m_iTick == 1)
							{
								this.m_AniMgr.PlayBackGround(7);
								for (int m2 = 0; m2 < 4; m2++)
								{
									if (this.tempIndex[m2] == 6)
									{
										this.iBallStatuCount++;
									}
								}
								while (this.tempIndex[this.iNormalCount] != 6)
								{
									this.iNorLightCount++;
									this.iNormalCount++;
								}
								if (this.tempIndex[this.iNorLightCount] == 6)
								{
									this.m_aryBallAnil[this.iNorLightCount].PlayBallAniLight(this.tempIndex[this.iNorLightCount]);
								}
							}
							else
							{
								if (this.m_iTick == 70 || this.m_iTick == 85)
								{
									while (this.tempIndex[this.iNormalCount] != 6)
									{
										this.iNormalCount++;
									}
									if (this.tempIndex[this.iNormalCount] == 6)
									{
										if (this.m_iTick == 85)
										{
											this.m_AniMgr.PlayBackgroundGather(this.iNormalCount, true, true);
										}
										else
										{
											this.m_AniMgr.PlayBackgroundGather(this.iNormalCount, true, false);
										}
										this.m_aryBallAnil[this.iNormalCount].PlayBallBreak(this.tempScore[this.iNormalCount]);
									}
									this.iNormalCount++;
								}
								else
								{
									if (this.m_iTick == 75)
									{
										this.iNorLightCount++;
										while (this.tempIndex[this.iNorLightCount] != 6)
										{
											this.iNorLightCount++;
										}
										if (this.tempIndex[this.iNorLightCount] == 6)
										{
											this.m_aryBallAnil[this.iNorLightCount].PlayBallAniLight(this.tempIndex[this.iNorLightCount]);
										}
									}
								}
							}
						}
						else
						{
							if (this.m_iRainBowCount == 3)
							{
								if (this.m_iTick == 1)
								{
									this.m_AniMgr.PlayBackGround(7);
									for (int n2 = 0; n2 < 4; n2++)
									{
										if (this.tempIndex[n2] == 6)
										{
											this.iBallStatuCount++;
										}
									}
									while (this.tempIndex[this.iNormalCount] != 6)
									{
										this.iNorLightCount++;
										this.iNormalCount++;
									}
									if (this.tempIndex[this.iNorLightCount] == 6)
									{
										this.m_aryBallAnil[this.iNorLightCount].PlayBallAniLight(this.tempIndex[this.iNorLightCount]);
									}
								}
								else
								{
									if (this.m_iTick == 70 || this.m_iTick == 85 || this.m_iTick == 100)
									{
										while (this.tempIndex[this.iNormalCount] != 6)
										{
											this.iNormalCount++;
										}
										if (this.tempIndex[this.iNormalCount] == 6)
										{
											if (this.m_iTick == 100)
											{
												this.m_AniMgr.PlayBackgroundGather(this.iNormalCount, true, true);
											}
											else
											{
												this.m_AniMgr.PlayBackgroundGather(this.iNormalCount, true, false);
											}
											this.m_aryBallAnil[this.iNormalCount].PlayBallBreak(this.tempScore[this.iNormalCount]);
										}
										this.iNormalCount++;
									}
									else
									{
										if (this.m_iTick == 75 || this.m_iTick == 90)
										{
											this.iNorLightCount++;
											while (this.tempIndex[this.iNorLightCount] != 6)
											{
												this.iNorLightCount++;
											}
											if (this.tempIndex[this.iNorLightCount] == 6)
											{
												this.m_aryBallAnil[this.iNorLightCount].PlayBallAniLight(this.tempIndex[this.iNorLightCount]);
											}
										}
									}
								}
							}
						}
					}
					break;
				}
				// Egg sequence: prize and egg at call 1, glow with the percentage from
				// tempScore[4] at call 50, background at call 83. The phase ends when the animator
				// raises OnGoldEggFinish.
				case CBonusGame.enumIGameStep.GoldEgg:
					this.m_iTick++;
					if (this.m_iTick == 1)
					{
						this.m_AniMgr.PlayBonusGamePrize();
						this.m_AniMgr.PlayEggIn();
					}
					else
					{
						if (this.m_iTick == 50)
						{
							this.m_AniMgr.PlayEggGlow(this.tempScore[4]);
						}
						else
						{
							if (this.m_iTick == 83)
							{
								this.m_AniMgr.PlayBackGround(5);
							}
						}
					}
					break;
				// Step 0 waits for the score popup. When its big status is 3, the small view
				// starts at call 60 and the popup is cleared at call 67; otherwise the small view
				// starts at call 40. Step 1 blinks the money label off at calls 10 and 30 and back
				// on at 20 and 40, then moves to Dead at call 41.
				case CBonusGame.enumIGameStep.Score:
					this.m_iTick++;
					if (this.m_iScoreStep == 0)
					{
						if (this.m_Score.iBigStatu == 3)
						{
							if (this.m_iTick == 60)
							{
								this.m_Score.StartShowSmall();
							}
							else
							{
								if (this.m_iTick == 67)
								{
									this.m_ParticleEffect.Reset();
									this.m_Score.Reset();
									this.m_iTick = 0;
									this.m_iScoreStep = 1;
									this.m_txtBonusMoney.text = this.m_iTotalScore.ToString();
									this.m_Score.iBigStatu = 0;
								}
							}
						}
						else
						{
							if (this.m_iTick == 40)
							{
								this.m_Score.StartShowSmall();
							}
							else
							{
								if (this.m_iTick >= 49)
								{
									// From call 49 on, this checks on every call until the popup
									// has finished adding.
									if (this.m_Score.IsRunOver_Add())
									{
										this.m_ParticleEffect.Reset();
										this.m_Score.Reset();
										this.m_iTick = 0;
										this.m_iScoreStep = 1;
										this.m_txtBonusMoney.text = this.m_iTotalScore.ToString();
									}
								}
							}
						}
					}
					else
					{
						if (this.m_iScoreStep == 1)
						{
							if (this.m_iTick == 10 || this.m_iTick == 30)
							{
								this.m_txtBonusMoney.gameObject.SetActive(false);
							}
							else
							{
								if (this.m_iTick == 20 || this.m_iTick == 40)
								{
									this.m_txtBonusMoney.gameObject.SetActive(true);
								}
								else
								{
									if (this.m_iTick == 41)
									{
										this.setGameStep(CBonusGame.enumIGameStep.Dead);
									}
								}
							}
						}
					}
					break;
				// Only reached when the round has a dead stone, since setGameStep sends every
				// other round straight to End. Skulls play at call 1 and finish at call 90, and
				// the bonus then goes to TotalWin instead of another round.
				case CBonusGame.enumIGameStep.Dead:
					this.m_iTick++;
					if (this.m_iTick == 1)
					{
						this.m_AniMgr.PlayBackGround(13);
						for (int n3 = 0; n3 < 4; n3++)
						{
							if (this.tempIndex[n3] == 5)
							{
								this.iBallStatuCount++;
								this.m_AniMgr.PlayBackgroundGather(n3, false, false);
								this.m_aryBallAnil[n3].PlayBallSkull(this.tempIndex[n3]);
							}
						}
						SoundManager.GetInstance.PlayFxSound(18);
					}
					else
					{
						if (this.m_iTick == 90)
						{
							for (int j3 = 0; j3 < 4; j3++)
							{
								if (this.tempIndex[j3] == 5)
								{
									this.m_AniMgr.PlayBackgroundGather(j3, true, true);
									this.m_aryBallAnil[j3].OnBreakFinish();
								}
							}
							this.setGameStep(CBonusGame.enumIGameStep.TotalWin);
						}
					}
					break;
				// At call 10 the managers swap: the idle one becomes m_NowGameManager and gets the
				// next stone data, and the finished one is kept in m_OverGameManager, which is
				// told to OverStart at call 11. The phase then stays here until the new manager's
				// status moves it to BallStop.
				case CBonusGame.enumIGameStep.End:
					this.m_iTick++;
					if (this.m_iTick == 10)
					{
						if (this.m_BonusRoundAni.getNumber != 0)
						{
							if (this.m_iMgrIndex == 0)
							{
								this.m_iMgrIndex = 1;
								this.m_NowGameManager = this.m_GameManager[this.m_iMgrIndex];
								this.m_OverGameManager = this.m_GameManager[0];
							}
							else
							{
								this.m_iMgrIndex = 0;
								this.m_NowGameManager = this.m_GameManager[this.m_iMgrIndex];
								this.m_OverGameManager = this.m_GameManager[1];
							}
							// Row data is used unless the game is offline with rx mode off. In
							// that case CreatData rolls the stones and the kinds themselves go to
							// the manager.
							if (!GameRoot.instance._OfflineMode || (this.m_bRxMode && GameRoot.instance._OfflineMode))
							{
								this.m_NowGameManager.setBallAry(this.setRxData(), this.m_bRxMode, this.m_BonusRoundAni.getNumber);
								this.m_NowGameManager.NowCreate();
							}
							else
							{
								this.CreatData();
								this.m_NowGameManager.setBallAry(this.tempIndex, this.m_bRxMode, this.m_BonusRoundAni.getNumber);
								this.m_NowGameManager.NowCreate();
							}
						}
						this.reSet();
						this.NowGameMgrPlay();
					}
					else
					{
						if (this.m_iTick == 11)
						{
							this.m_OverGameManager.OverStart();
						}
					}
					break;
				case CBonusGame.enumIGameStep.TotalWin:
					this.m_iTick++;
					if (this.m_iTotalWinStep == 0)
					{
						if (this.m_iTick == 1)
						{
							this.m_AniMgr.PlayTotalWin();
						}
						else
						{
							if (this.m_iTick == 21)
							{
								// The final win adds the percentage bonus using integer division.
								// Score 10000 at 30 gives 10000*30/100 + 10000 = 13000, and 999 at
								// 5 gives 49 + 999 = 1048. A value of 0 or less leaves the score
								// unchanged.
								this.m_iTotalScore = ((this.m_PreScoreMgr.value > 0L) ? (this.m_ScoreMgr.value * this.m_PreScoreMgr.value / 100L + this.m_ScoreMgr.value) : this.m_ScoreMgr.value);
								this.m_AniMgr.PlayScore(this.m_iTotalScore, this.m_iTotalScore > this.m_iBet * 50L);
								this.m_ScoreMgr.value = this.m_iTotalScore;
								this.showPreScore();
							}
						}
					}
					else
					{
						// Step 1 begins when OnTotalWinScoreFinish resets the count. The outro
						// plays at call 30, and GameOver follows at call 45.
						if (this.m_iTotalWinStep == 1)
						{
							if (this.m_iTick == 30)
							{
								this.m_AniMgr.PlayTotalWinOver();
							}
							else
							{
								if (this.m_iTick == 45)
								{
									this.m_AniMgr.StopTotalWin();
									this.setGameStep(CBonusGame.enumIGameStep.GameOver);
								}
							}
						}
					}
					break;
				// Entering this phase already faded the sprite in. Call 60 fades it out and raises
				// the ready event, call 75 plays the exit animations, and call 90 stops the phase
				// machine, clears the test mode and raises m_FUNOVER.
				case CBonusGame.enumIGameStep.GameOver:
					this.m_iTick++;
					if (this.m_iTick == 60)
					{
						this.StopGameOverAlpha();
						if (this.m_FUNREADYOVER != null)
						{
							this.m_FUNREADYOVER();
						}
					}
					else
					{
						if (this.m_iTick == 75)
						{
							this.m_AniMgr.PlayBonusOut();
							this.m_AniMgr.PlayBackGround(10);
						}
						else
						{
							if (this.m_iTick == 90)
							{
								this.m_bTick = false;
								this.m_iTestMode = 0;
								if (this.m_FUNOVER != null)
								{
									this.m_FUNOVER();
								}
							}
						}
					}
					break;
				}
			}
		}
		/// <summary>
		/// Sets the phase and runs its entry work. Several cases call setGameStep again, so one
		/// call can pass through more than one phase. ScoreNormal goes to GoldEgg when all stones
		/// match, or to RainBow when none are normal. RainBow goes to Score when there is no
		/// rainbow, and Dead goes to End when there is no dead stone. The phase left in m_eGameStep
		/// is the last one entered.
		/// </summary>
		private void setGameStep(CBonusGame.enumIGameStep eGameStep)
		{
			this.m_eGameStep = eGameStep;
			this.m_iTick = 0;
			this.iBallCount = 0;
			this.iBallStatuCount = 0;
			this.iBallSmall = 0;
			this.iBallSmallRainBow = 0;
			switch (this.m_eGameStep)
			{
			case CBonusGame.enumIGameStep.Idle:
				break;
			case CBonusGame.enumIGameStep.BallStart:
				break;
			case CBonusGame.enumIGameStep.BallStop:
				this.m_bTick = true;
				break;
			case CBonusGame.enumIGameStep.Push:
				break;
			case CBonusGame.enumIGameStep.ScoreNormal:
				this.iNormalCount = 0;
				this.iNorLightCount = 0;
				if (this.m_bGoldEgg)
				{
					this.setGameStep(CBonusGame.enumIGameStep.GoldEgg);
				}
				else
				{
					if (this.m_iNorCount <= 0)
					{
						this.setGameStep(CBonusGame.enumIGameStep.RainBow);
					}
					else
					{
						if (this.m_iNorCount >= 1 && !this.m_bGoldEgg)
						{
							for (int i = 0; i < 4; i++)
							{
								if (this.tempIndex[i] <= 4)
								{
									this.m_AniMgr.PlayBackgroundGather(i, false, false);
								}
							}
						}
					}
				}
				break;
			case CBonusGame.enumIGameStep.RainBow:
				this.iNormalCount = 0;
				this.iNorLightCount = 0;
				if (!this.m_bRainBow)
				{
					this.setGameStep(CBonusGame.enumIGameStep.Score);
				}
				else
				{
					for (int j = 0; j < 4; j++)
					{
						if (this.tempIndex[j] == 6)
						{
							this.m_AniMgr.PlayBackgroundGather(j, false, false);
						}
					}
				}
				break;
			case CBonusGame.enumIGameStep.GoldEgg:
				this.m_AniMgr.PlayBackGround(8);
				for (int k = 0; k < 4; k++)
				{
					this.m_AniMgr.PlayBackgroundGather(k, false, true);
				}
				break;
			case CBonusGame.enumIGameStep.Score:
				this.m_iScoreStep = 0;
				break;
			case CBonusGame.enumIGameStep.Dead:
				if (!this.m_bDead)
				{
					this.setGameStep(CBonusGame.enumIGameStep.End);
				}
				else
				{
					// Halting both managers keeps them still through the dead sequence. setBonus
					// starts them ticking again.
					this.m_GameManager[1].setTick(false);
					this.m_GameManager[0].setTick(false);
				}
				break;
			case CBonusGame.enumIGameStep.End:
				this.m_iScore = 0L;
				break;
			case CBonusGame.enumIGameStep.TotalWin:
				this.m_iTotalWinStep = 0;
				break;
			case CBonusGame.enumIGameStep.GameOver:
				SoundManager.GetInstance.StopMusic(3);
				SoundManager.GetInstance.StopMusic(4);
				SoundManager.GetInstance.StopMusic(7);
				this.PlayGameOverAlpha();
				break;
			default:
				return;
			}
		}
		public void OnPlayFire()
		{
			this.m_AniMgr.PlayBonusFire();
		}
		/// <summary>
		/// Prepares a new bonus for the given stake. It sets Unity's fixed step to 0.015 s and caps
		/// the frame delta at 1 s, sets the round number to 0, and hides the ball sprites. It then
		/// starts both managers ticking and builds manager 0 as the current one.
		/// </summary>
		public void setBonus(long bet)
		{
			Time.fixedDeltaTime = 0.015f;
			Time.maximumDeltaTime = 1f;
			this.m_iBet = bet;
			this.setBonusRoundNo(0);
			for (int i = 0; i < this.m_aryBall.Length; i++)
			{
				this.m_aryBall[i].gameObject.SetActive(false);
			}
			this.m_GameManager[1].setTick(true);
			this.m_GameManager[0].setTick(true);
			this.m_GameManager[0].NowCreate();
			this.m_NowGameManager = this.m_GameManager[0];
		}
		/// <summary>
		/// Starts the current manager and advances the round number. RxStart and TestStart repeat
		/// these same steps.
		/// </summary>
		private void NowGameMgrPlay()
		{
			this.m_AniMgr.PlayBackGround(11);
			this.m_NowGameManager.TestStart();
			this.setBonusRoundNo(this.m_BonusRoundAni.getNumber + 1);
			SoundManager.GetInstance.PlayMusic(SoundManager.GetInstance.GetSound(24), 5);
			SoundManager.GetInstance.PlayStoneRoll(25);
		}
		/// <summary>
		/// Round 0 only sets the number; later rounds also play the round banner fade.
		/// </summary>
		private void setBonusRoundNo(int iNo)
		{
			this.m_BonusRoundAni.setBonusNum(iNo);
			if (iNo != 0)
			{
				this.m_BonusRoundAni.playaAlpha1();
			}
		}
		/// <summary>
		/// Both managers report here, and the handler receives no sender, so the check looks at the
		/// current manager's number. The two branches act the same. Status 1 plays the stop sounds,
		/// ends the rolling music and enters BallStop.
		/// </summary>
		private void OnBallStatu(int iStatu)
		{
			if (this.m_NowGameManager.m_iMgrNo == 0)
			{
				this.m_iStatu = iStatu;
				if (this.m_iStatu == 1)
				{
					SoundManager.GetInstance.PlayFxSound(22);
					SoundManager.GetInstance.PlayFxSound(37);
					this.m_AniMgr.PlayBackGround(12);
					SoundManager.GetInstance.StopMusic(5);
					SoundManager.GetInstance.StopMusic(6);
					this.setGameStep(CBonusGame.enumIGameStep.BallStop);
				}
			}
			else
			{
				if (this.m_NowGameManager.m_iMgrNo == 1)
				{
					this.m_iStatu = iStatu;
					if (this.m_iStatu == 1)
					{
						SoundManager.GetInstance.PlayFxSound(22);
						SoundManager.GetInstance.PlayFxSound(37);
						this.m_AniMgr.PlayBackGround(12);
						SoundManager.GetInstance.StopMusic(5);
						SoundManager.GetInstance.StopMusic(6);
						this.setGameStep(CBonusGame.enumIGameStep.BallStop);
					}
				}
			}
		}
		/// <summary>
		/// Called by a hand with its slot number and sprite name; shows that slot's ball.
		/// </summary>
		private void OnHandPush(int no, string name)
		{
			this.m_aryBall[no].spriteName = name;
			this.m_aryBall[no].gameObject.SetActive(true);
		}
		private void OnBallBreak(int iNo)
		{
			this.m_aryBall[iNo].gameObject.SetActive(false);
		}
		/// <summary>
		/// Counts finished ball animations. Once the count equals the number the phase started,
		/// ScoreNormal moves to RainBow, RainBow to Score and GoldEgg to End.
		/// </summary>
		private void OnBallAniFinish()
		{
			this.iBallCount++;
			if (this.iBallCount == this.iBallStatuCount)
			{
				if (this.m_eGameStep == CBonusGame.enumIGameStep.ScoreNormal)
				{
					this.setGameStep(CBonusGame.enumIGameStep.RainBow);
				}
				else
				{
					if (this.m_eGameStep == CBonusGame.enumIGameStep.RainBow)
					{
						this.setGameStep(CBonusGame.enumIGameStep.Score);
					}
					else
					{
						if (this.m_eGameStep == CBonusGame.enumIGameStep.GoldEgg)
						{
							this.setGameStep(CBonusGame.enumIGameStep.End);
						}
					}
				}
			}
		}
		/// <summary>
		/// Shows the round's first popup on the first shrink in ScoreNormal, or in RainBow when all
		/// four stones are rainbow. Without a rainbow it shows the full win with particles. With a
		/// rainbow it shows only m_iTempScore and leaves the multiplied part to OnBallSmallRainBow.
		/// </summary>
		private void OnBallSamll()
		{
			this.iBallSmall++;
			if ((this.m_eGameStep == CBonusGame.enumIGameStep.ScoreNormal && this.iBallSmall == 1) || (this.m_eGameStep == CBonusGame.enumIGameStep.RainBow && this.iBallSmall == 1 && this.m_iRainBowCount == 4))
			{
				if (!this.m_bRainBow)
				{
					this.m_AniMgr.PlayBackGround(1);
					this.m_Score.SetScore(this.m_iScore, 0);
					this.m_Score.StartShowBig(this.m_iScore > this.m_iBet * 50L);
					this.m_ParticleEffect.PlayParticle(this.m_iScore);
				}
				else
				{
					this.m_AniMgr.PlayBackGround(1);
					this.m_Score.SetScore(this.m_iTempScore, 0);
					this.m_Score.StartShowBig(this.m_iTempScore > this.m_iBet * 50L);
				}
			}
		}
		/// <summary>
		/// On the first shrink in a rainbow phase with fewer than four rainbows, shows the part the
		/// multiplier added. In the setScore example, m_iScore 3200 minus m_iTempScore 800 gives
		/// 2400.
		/// </summary>
		private void OnBallSmallRainBow()
		{
			this.iBallSmallRainBow++;
			if (this.m_eGameStep == CBonusGame.enumIGameStep.RainBow)
			{
				if (this.iBallSmallRainBow == 1 && this.m_iRainBowCount < 4)
				{
					this.m_AniMgr.PlayBackGround(2);
					this.m_Score.SetScore(this.m_iScore - this.m_iTempScore, 0);
					this.m_Score.StartShowRainBowBig(this.m_iScore - this.m_iTempScore > this.m_iBet * 50L);
					this.m_ParticleEffect.PlayParticle(this.m_iScore);
				}
			}
		}
		/// <summary>
		/// Adds the egg's percentage to the running total and picks the next phase. That is RainBow
		/// when all four stones are rainbow, Dead when all four are dead, and otherwise
		/// ScoreNormal, which now runs normally because m_bGoldEgg was just cleared.
		/// </summary>
		private void OnGoldEggFinish()
		{
			for (int i = 0; i < 4; i++)
			{
				this.m_AniMgr.PlayBackgroundGather(i, true, false);
			}
			this.m_AniMgr.PlayBackgroundGather(this.iNormalCount, true, false);
			this.m_iTotalPre += this.tempScore[4];
			this.m_txtBonusPre.text = this.m_iTotalPre + "%";
			this.m_bGoldEgg = false;
			if (this.m_iRainBowCount == 4)
			{
				this.setGameStep(CBonusGame.enumIGameStep.RainBow);
			}
			else
			{
				if (this.m_iDeadCount == 4)
				{
					this.setGameStep(CBonusGame.enumIGameStep.Dead);
				}
				else
				{
					this.setGameStep(CBonusGame.enumIGameStep.ScoreNormal);
				}
			}
		}
		private void OnTotalWinScoreFinish()
		{
			this.m_iTotalWinStep = 1;
			this.m_iTick = 0;
		}
		private void showScore(int iScore)
		{
			this.m_AniMgr.PlayBackGround(1);
			this.m_Score.SetScore(iScore, 0);
			this.m_Score.StartShow(iScore > this.m_iBet * 50L, false);
			this.m_ParticleEffect.PlayParticle(iScore);
		}
		/// <summary>
		/// Starts both score runners that the TotalWin step has just updated.
		/// </summary>
		private void showPreScore()
		{
			this.m_PreScoreMgr.RunScore(false);
			this.m_ScoreMgr.RunScore(false);
		}
		/// <summary>
		/// When the popup finishes adding while its big status is 2, switches it to the rainbow
		/// small view.
		/// </summary>
		private void onNorScoreAddEnd()
		{
			if (this.m_Score.iBigStatu == 2)
			{
				this.m_Score.StartShowRainBowSmall();
			}
		}
		private void onScoreScaleEnd()
		{
		}
		private void onScoreRunEnd()
		{
		}
		/// <summary>
		/// Reads the row at m_iDataIndex and advances the index, so each call uses up one round.
		/// Entries 0..3 are copied to the returned array and converted into kinds and values, entry
		/// 4 goes to tempScore[4] unchanged, and later entries are ignored. A row shorter than five
		/// leaves the remaining entries from the earlier round. Reading past the last row throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		private int[] setRxData()
		{
			List<int> row = this.m_BonusData[this.m_iDataIndex];
			int[] stoneCodes = new int[4];
			for (int i = 0; i < row.Count; i++)
			{
				if (i < 4)
				{
					stoneCodes[i] = row[i];
					this.tempIndex[i] = this.getIndexNo(row[i]);
					this.tempScore[i] = this.getScoreNo(row[i]);
				}
				else
				{
					if (i == 4)
					{
						this.tempScore[4] = row[4];
					}
				}
			}
			this.m_iDataIndex++;
			return stoneCodes;
		}
		/// <summary>
		/// The tens digit picks the kind: 10-14 give 1, 20-24 give 2, 30-34 give 3, 40-44 give 4,
		/// 60-63 give 6, exactly 50 gives 5, and anything else gives 0.
		/// </summary>
		private int getIndexNo(int no)
		{
			int result;
			if (no == 50)
			{
				result = 5;
			}
			else
			{
				if ((no >= 10 && no <= 14) || (no >= 20 && no <= 24) || (no >= 30 && no <= 34) || (no >= 40 && no <= 44) || (no >= 60 && no <= 63))
				{
					if (no >= 10 && no <= 14)
					{
						result = 1;
					}
					else
					{
						if (no >= 20 && no <= 24)
						{
							result = 2;
						}
						else
						{
							if (no >= 30 && no <= 34)
							{
								result = 3;
							}
							else
							{
								if (no >= 40 && no <= 44)
								{
									result = 4;
								}
								else
								{
									if (no >= 60 && no <= 63)
									{
										result = 6;
									}
									else
									{
										result = 0;
									}
								}
							}
						}
					}
				}
				else
				{
					result = 0;
				}
			}
			return result;
		}
		/// <summary>
		/// The value rises by one across each decade: 10-14 give 1-5, 20-24 give 4-8, 30-34 give
		/// 7-11, 40-44 give 10-14, and 60-63 give 2-5. Codes 50, 0 and any unlisted code give 0.
		/// These ranges match what CreatData rolls for each kind.
		/// </summary>
		private int getScoreNo(int no)
		{
			int result = 0;
			switch (no)
			{
			case 0:
				result = 0;
				break;
			case 10:
				result = 1;
				break;
			case 11:
				result = 2;
				break;
			case 12:
				result = 3;
				break;
			case 13:
				result = 4;
				break;
			case 14:
				result = 5;
				break;
			case 20:
				result = 4;
				break;
			case 21:
				result = 5;
				break;
			case 22:
				result = 6;
				break;
			case 23:
				result = 7;
				break;
			case 24:
				result = 8;
				break;
			case 30:
				result = 7;
				break;
			case 31:
				result = 8;
				break;
			case 32:
				result = 9;
				break;
			case 33:
				result = 10;
				break;
			case 34:
				result = 11;
				break;
			case 40:
				result = 10;
				break;
			case 41:
				result = 11;
				break;
			case 42:
				result = 12;
				break;
			case 43:
				result = 13;
				break;
			case 44:
				result = 14;
				break;
			case 50:
				result = 0;
				break;
			case 60:
				result = 2;
				break;
			case 61:
				result = 3;
				break;
			case 62:
				result = 4;
				break;
			case 63:
				result = 5;
				break;
			}
			return result;
		}
		/// <summary>
		/// Starts a round from server rows without the m_bStart check that TestStart makes. The
		/// rows replace m_BonusData, but m_iDataIndex is not reset here.
		/// </summary>
		public void RxStart(List<List<int>> ary)
		{
			this.m_bRxMode = true;
			this.m_BonusData = ary;
			this.m_NowGameManager.setBallAry(this.setRxData(), this.m_bRxMode, this.m_BonusRoundAni.getNumber);
			this.m_AniMgr.PlayBackGround(11);
			this.m_NowGameManager.TestStart();
			this.setBonusRoundNo(this.m_BonusRoundAni.getNumber + 1);
			SoundManager.GetInstance.PlayMusic(SoundManager.GetInstance.GetSound(24), 5);
			SoundManager.GetInstance.PlayStoneRoll(25);
		}
		/// <summary>
		/// Loads one of three fixed stone sets in turn. From the fourth call on, the arrays stay
		/// unchanged while the counter keeps rising.
		/// </summary>
		public void TestMode()
		{
			if (this.m_iTestIndex == 0)
			{
				this.tempIndex = new int[]
				{
					6,
					6,
					6,
					6
				};
				this.tempScore = new int[]
				{
					2,
					3,
					4,
					2,
					500
				};
			}
			else
			{
				if (this.m_iTestIndex == 1)
				{
					this.tempIndex = new int[]
					{
						0,
						1,
						6,
						2
					};
					this.tempScore = new int[]
					{
						0,
						2,
						3,
						5,
						50
					};
				}
				else
				{
					if (this.m_iTestIndex == 2)
					{
						this.tempIndex = new int[]
						{
							5,
							2,
							3,
							4
						};
						this.tempScore = new int[]
						{
							0,
							2,
							3,
							5,
							50
						};
					}
				}
			}
			this.m_iTestIndex++;
		}
		public void SetTestMode(int index = 0)
		{
			this.m_iTestMode = index;
		}
		/// <summary>
		/// Rolls stone kinds according to m_iTestMode; Random.Range with int arguments excludes its
		/// upper bound. Mode 0 draws 0..6 and, if no kind 1..4 came up, forces slot 3 to one. Modes
		/// 1 and 4 make all four dead, mode 2 turns dead into rainbow, mode 3 draws 0..4 and mode 5
		/// draws 0..5. Modes 6 and 7 are fixed sets, and any other value keeps the old kinds.
		/// </summary>
		public void CreatData()
		{
			if (this.m_iTestMode == 0)
			{
				this.normalStone = false;
				for (int i = 0; i < 4; i++)
				{
					this.tempIndex[i] = UnityEngine.Random.Range(0, 7);
				}
				for (int j = 0; j < 4; j++)
				{
					if (this.tempIndex[j] > 0 && this.tempIndex[j] <= 4)
					{
						this.normalStone = true;
					}
				}
				if (!this.normalStone)
				{
					this.tempIndex[3] = UnityEngine.Random.Range(1, 5);
				}
			}
			else
			{
				if (this.m_iTestMode == 1)
				{
					for (int k = 0; k < 4; k++)
					{
						this.tempIndex[k] = 5;
					}
				}
				else
				{
					if (this.m_iTestMode == 2)
					{
						for (int l = 0; l < 4; l++)
						{
							this.tempIndex[l] = UnityEngine.Random.Range(0, 7);
							while (this.tempIndex[l] == 5)
							{
								this.tempIndex[l] = 6;
							}
						}
					}
					else
					{
						if (this.m_iTestMode == 3)
						{
							for (int m = 0; m < 4; m++)
							{
								this.tempIndex[m] = UnityEngine.Random.Range(0, 5);
							}
						}
						else
						{
							if (this.m_iTestMode == 4)
							{
								for (int n = 0; n < 4; n++)
								{
									this.tempIndex[n] = 5;
								}
							}
							else
							{
								if (this.m_iTestMode == 5)
								{
									for (int stone = 0; stone < 4; stone++)
									{
										this.tempIndex[stone] = UnityEngine.Random.Range(0, 6);
									}
								}
								else
								{
									if (this.m_iTestMode == 6)
									{
										this.tempIndex[0] = 1;
										this.tempIndex[1] = 6;
										this.tempIndex[2] = 6;
										this.tempIndex[3] = 6;
									}
									else
									{
										if (this.m_iTestMode == 7)
										{
											this.tempIndex[0] = 2;
											this.tempIndex[1] = 2;
											this.tempIndex[2] = 2;
											this.tempIndex[3] = 2;
										}
									}
								}
							}
						}
					}
				}
			}
			// When the round number reads 0, dead kinds are rerolled to 0..4, so that round has no
			// dead stone and cannot lead to the Dead sequence.
			if (this.m_BonusRoundAni.getNumber == 0)
			{
				for (int stone = 0; stone < 4; stone++)
				{
					while (this.tempIndex[stone] == 5)
					{
						this.tempIndex[stone] = UnityEngine.Random.Range(0, 5);
					}
				}
			}
			for (int stone = 0; stone < 4; stone++)
			{
				switch (this.tempIndex[stone])
				{
				case 0:
					this.tempScore[stone] = 0;
					break;
				case 1:
					this.tempScore[stone] = UnityEngine.Random.Range(1, 6);
					break;
				case 2:
					this.tempScore[stone] = UnityEngine.Random.Range(4, 9);
					break;
				case 3:
					this.tempScore[stone] = UnityEngine.Random.Range(7, 12);
					break;
				case 4:
					this.tempScore[stone] = UnityEngine.Random.Range(10, 15);
					break;
				case 5:
					this.tempScore[stone] = 0;
					break;
				case 6:
					this.tempScore[stone] = UnityEngine.Random.Range(2, 6);
					break;
				}
			}
			// The percentage is only rolled when all four kinds match. Otherwise tempScore[4]
			// keeps its earlier value, which only the gold egg path reads.
			if (this.tempIndex[0] == this.tempIndex[1] && this.tempIndex[1] == this.tempIndex[2] && this.tempIndex[2] == this.tempIndex[3])
			{
				this.tempScore[4] = this.getPre();
			}
		}
		/// <summary>
		/// Range(0, 9) yields 0..8, one index for each entry of m_aryPre.
		/// </summary>
		private int getPre()
		{
			int result = 0;
			result = this.m_aryPre[UnityEngine.Random.Range(0, 9)];
			return result;
		}
		/// <summary>
		/// Does nothing while the current manager is already started. Mode 10 plays the given rows.
		/// Any other mode turns rx mode off and rolls the stones with CreatData, and while offline
		/// the End step keeps rolling them that way for later rounds.
		/// </summary>
		public void TestStart(int iMode = 0, List<List<int>> ary = null)
		{
			if (!this.m_NowGameManager.m_bStart)
			{
				if (iMode == 10)
				{
					this.m_bRxMode = true;
					this.m_BonusData = ary;
					this.m_NowGameManager.setBallAry(this.setRxData(), this.m_bRxMode, this.m_BonusRoundAni.getNumber);
				}
				else
				{
					this.m_bRxMode = false;
					this.CreatData();
					this.m_NowGameManager.setBallAry(this.tempIndex, this.m_bRxMode, this.m_BonusRoundAni.getNumber);
				}
				this.m_AniMgr.PlayBackGround(11);
				this.m_NowGameManager.TestStart();
				this.setBonusRoundNo(this.m_BonusRoundAni.getNumber + 1);
				SoundManager.GetInstance.PlayMusic(SoundManager.GetInstance.GetSound(24), 5);
				SoundManager.GetInstance.PlayStoneRoll(25);
			}
		}
		private void OnGUI()
		{
		}
	}
}

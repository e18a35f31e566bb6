using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game49
{
	public class CBonusGame : MonoBehaviour
	{
		public delegate void FUNDEF_BonusOver();
		public delegate void FUNDEF_BonusReadyOver();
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
		private TweenAlpha m_OverAlpha;
		private int m_iMgrIndex;
		private int m_iTotalWinStep;
		private int m_iScoreStep;
		private long m_iTotalScore;
		private long m_iTempScore;
		private long m_iScore;
		private int m_iTotalPre;
		private int iBallSmallRainBow;
		private int iBallSmall;
		private int iBallCount;
		private int iBallStatuCount;
		private int iNormalCount;
		private int iNorLightCount;
		private int m_iTick;
		private int m_iStatu;
		private int m_iRainBowCount;
		private int m_iDeadCount;
		private int m_iNorCount;
		private int m_iTestMode;
		private int m_iDataIndex;
		private bool m_bTick;
		private bool m_bGoldEgg;
		private bool m_bRainBow;
		private bool m_bDead;
		private int m_iTestIndex;
		private bool normalStone;
		private List<List<int>> m_BonusData;
		private int[] tempIndex;
		private int[] tempScore;
		private long m_iBet;
		private bool m_bRxMode;
		private int[] m_aryPre;
		public event CBonusGame.FUNDEF_BonusOver m_FUNOVER;
		public event CBonusGame.FUNDEF_BonusReadyOver m_FUNREADYOVER;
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
		/// Wires every callback once. Only the first hand is initialised, but every hand reports
		/// pushes.
		/// </summary>
		private void Awake()
		{
			this.m_iMgrIndex = 0;
			this.m_GameManager[0].m_FUNBallStatu += new GameManager.FUNDEF_Ball(OnBallStatu);
			this.m_GameManager[1].m_FUNBallStatu += new GameManager.FUNDEF_Ball(OnBallStatu);
			for (int i = 0; i < this.m_aryBonusHand.Length; i++)
			{
				bool flag = i == 0;
				if (flag)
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
		/// Hands the score manager its end-callback list and appends onScoreRunEnd to it. Each call
		/// appends one more entry.
		/// </summary>
		public void init(bool b = false)
		{
			this.m_ScoreMgr.Mgr = GameRoot.instance.m_GameControl;
			this.m_ScoreMgr.onRunScoreEnd = this.m_listOnRunScoreEnd;
			this.m_listOnRunScoreEnd.Add(new EventDelegate(new EventDelegate.Callback(this.onScoreRunEnd)));
			this.m_AniMgr.setTestMode(b);
		}
		public void SetGameMgr(int index)
		{
			this.m_NowGameManager = this.m_GameManager[index];
		}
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
			// A gold egg needs all four stone types equal. Any mismatch between neighbours clears
			// the flag and stops the check. Four skulls or four rainbows also count as a gold egg
			// here.
			for (int i = 0; i < 3; i++)
			{
				bool flag = this.tempIndex[i] == this.tempIndex[i + 1];
				if (flag)
				{
					this.m_bGoldEgg = true;
				}
				else
				{
					this.m_bGoldEgg = false;
					break;
				}
			}
			long num = 0L;
			long num2 = 0L;
			this.m_iRainBowCount = 0;
			this.m_iDeadCount = 0;
			this.m_iNorCount = 0;
			// Stone types are 0 to 4 for normal stones, 5 for a skull and 6 for a rainbow. Type 0
			// counts as normal but CreatData gives it a value of 0.
			for (int j = 0; j < 4; j++)
			{
				bool flag2 = this.tempIndex[j] == 6;
				if (flag2)
				{
					this.m_bRainBow = true;
					this.m_iRainBowCount++;
					num2 += (long)this.tempScore[j];
				}
				else
				{
					bool flag3 = this.tempIndex[j] == 5;
					if (flag3)
					{
						this.m_bDead = true;
						this.m_iDeadCount++;
					}
					else
					{
						this.m_iNorCount++;
						num += (long)this.tempScore[j];
					}
				}
				// Sprite names are one higher than the type, so type 0 uses the suffix 1.
				this.m_aryBall[j].spriteName = "iconBonus_0" + (this.tempIndex[j] + 1);
				this.m_aryBall[j].gameObject.SetActive(true);
			}
			// This is the normal-only part of the win. The rainbow display later shows m_iScore
			// minus this value as the extra, which is 1200 in the example below.
			this.m_iTempScore = this.m_iBet * num;
			// Normal stone values are summed, and the sum is multiplied by the bet and then by the
			// summed rainbow values, or by 1 when there is no rainbow. For example, with a bet of
			// 100, normals worth 2 and 4 and one rainbow worth 3, the score is 100 * 6 * 3 = 1800
			// and m_iTempScore is 600. Skulls add nothing.
			this.m_iScore = this.m_iBet * num * ((num2 > 0L) ? num2 : 1L);
			this.m_iTotalScore += this.m_iScore;
		}
		private void reSet()
		{
			this.m_bGoldEgg = false;
			this.m_bRainBow = false;
			this.m_bDead = false;
		}
		/// <summary>
		/// Fades the game-over sprite in over one second. StopGameOverAlpha fades it back out over
		/// 1.5 seconds at call 60 of GameOver.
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
		/// Advances every animation helper once per call and then drives the current step. All
		/// timings below count calls, not seconds. Nothing in the step switch runs until
		/// setGameStep(BallStop) sets m_bTick.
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
			bool flag = !this.m_bTick;
			if (!flag)
			{
				switch (this.m_eGameStep)
				{
				case CBonusGame.enumIGameStep.Idle:
					break;
				case CBonusGame.enumIGameStep.BallStart:
					break;
				case CBonusGame.enumIGameStep.BallStop:
					this.m_iTick++;
					bool flag2 = this.m_iTick == 15;
					if (flag2)
					{
						// The four hands show the sprites of the ball items at positions 2, 7, 17
						// and 22 of the current manager. This happens at the fifteenth call after
						// the stones stop.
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
					bool flag3 = this.m_iTick == 14;
					if (flag3)
					{
						this.m_NowGameManager.TestFire();
					}
					else
					{
						bool flag4 = this.m_iTick == 60;
						if (flag4)
						{
							// Scoring runs at call 60 of Push, after TestFire at call 14, so the
							// values are settled before the stones animate. Skulls are not
							// animated here; they wait for the Dead step.
							this.setScore();
							bool flag5 = false;
							for (int k = 0; k < 4; k++)
							{
								bool flag6 = this.tempIndex[k] != 5;
								if (flag6)
								{
									bool flag7 = !flag5;
									if (flag7)
									{
										flag5 = true;
										// The sound plays once per reveal, not once per stone.
										SoundManager.GetInstance.PlayFxSound(27);
									}
									this.m_aryBallAnil[k].PlayBallAni(this.tempIndex[k]);
								}
							}
						}
						else
						{
							// At call 105 the lights stop and the flow moves on. setGameStep may
							// redirect straight to GoldEgg or RainBow.
							bool flag8 = this.m_iTick == 105;
							if (flag8)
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
				case CBonusGame.enumIGameStep.ScoreNormal:
					this.m_iTick++;
					// There is one branch per count of normal stones. Each later branch staggers
					// its breaks 15 calls apart, at 70, 85, 100 and 115, and lights the next
					// normal stone 5 calls after each break. Only the last break passes true as
					// the third argument of PlayBackgroundGather.
					bool flag9 = this.m_iNorCount == 1;
					if (flag9)
					{
						bool flag10 = this.m_iTick == 1;
						if (flag10)
						{
							this.iNormalCount = 0;
							this.m_AniMgr.PlayBackGround(6);
							// iBallStatuCount is the number of finish events this step waits for.
							// OnBallAniFinish moves to the next step when that many animations
							// have ended.
							for (int m = 0; m < 4; m++)
							{
								bool flag11 = this.tempIndex[m] < 5;
								if (flag11)
								{
									this.iBallStatuCount++;
								}
							}
							// Skips rainbows and skulls to find the first normal stone. The loop
							// ends because m_iNorCount guarantees at least one normal stone.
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
							bool flag12 = this.m_iTick == 75;
							if (flag12)
							{
								bool flag13 = this.tempIndex[this.iNormalCount] < 5;
								if (flag13)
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
						bool flag14 = this.m_iNorCount == 2;
						if (flag14)
						{
							bool flag15 = this.m_iTick == 1;
							if (flag15)
							{
								this.iNormalCount = 0;
								this.m_AniMgr.PlayBackGround(6);
								for (int n = 0; n < 4; n++)
								{
									bool flag16 = this.tempIndex[n] < 5;
									if (flag16)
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
								bool flag17 = this.m_iTick == 70 || this.m_iTick == 85;
								if (flag17)
								{
									// Skips non-normal stones before each break, so iNormalCount
									// always lands on the next normal stone in stone order.
									while (this.tempIndex[this.iNormalCount] > 4)
									{
										this.iNormalCount++;
									}
									bool flag18 = this.tempIndex[this.iNormalCount] < 5;
									if (flag18)
									{
										bool flag19 = this.m_iTick == 85;
										if (flag19)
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
									bool flag20 = this.m_iTick == 75;
									if (flag20)
									{
										this.iNorLightCount++;
										while (this.tempIndex[this.iNorLightCount] > 4)
										{
											this.iNorLightCount++;
										}
										bool flag21 = this.tempIndex[this.iNorLightCount] < 5;
										if (flag21)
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
							bool flag22 = this.m_iNorCount == 3;
							if (flag22)
							{
								bool flag23 = this.m_iTick == 1;
								if (flag23)
								{
									this.iNormalCount = 0;
									this.m_AniMgr.PlayBackGround(6);
									for (int i2 = 0; i2 < 4; i2++)
									{
										bool flag24 = this.tempIndex[i2] < 5;
										if (flag24)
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
									bool flag25 = this.m_iTick == 70 || this.m_iTick == 85 || this.m_iTick == 100;
									if (flag25)
									{
										while (this.tempIndex[this.iNormalCount] > 4)
										{
											this.iNormalCount++;
										}
										bool flag26 = this.tempIndex[this.iNormalCount] < 5;
										if (flag26)
										{
											bool flag27 = this.m_iTick == 100;
											if (flag27)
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
										bool flag28 = this.m_iTick == 75 || this.m_iTick == 90;
										if (flag28)
										{
											this.iNorLightCount++;
											while (this.tempIndex[this.iNorLightCount] > 4)
											{
												this.iNorLightCount++;
											}
											bool flag29 = this.tempIndex[this.iNorLightCount] < 5;
											if (flag29)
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
								bool flag30 = this.m_iTick == 1;
								if (flag30)
								{
									this.m_AniMgr.PlayBackGround(6);
									for (int j2 = 0; j2 < 4; j2++)
									{
										bool flag31 = this.tempIndex[j2] < 5;
										if (flag31)
										{
											this.iBallStatuCount++;
										}
									}
									// With four normal stones no type exceeds 5, so this loop does
									// not move.
									while (this.tempIndex[this.iNormalCount] > 5)
									{
										this.iNormalCount++;
										this.iNorLightCount++;
									}
									bool flag32 = this.tempIndex[this.iNorLightCount] != 5;
									if (flag32)
									{
										this.m_aryBallAnil[this.iNorLightCount].PlayBallAniLight(this.tempIndex[this.iNorLightCount]);
									}
								}
								else
								{
									bool flag33 = this.m_iTick == 70 || this.m_iTick == 85 || this.m_iTick == 100 || this.m_iTick == 115;
									if (flag33)
									{
										while (this.tempIndex[this.iNormalCount] > 4)
										{
											this.iNormalCount++;
										}
										bool flag34 = this.tempIndex[this.iNormalCount] < 5;
										if (flag34)
										{
											bool flag35 = this.m_iTick == 115;
											if (flag35)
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
										bool flag36 = this.m_iTick == 75 || this.m_iTick == 90 || this.m_iTick == 105;
										if (flag36)
										{
											this.iNorLightCount++;
											while (this.tempIndex[this.iNorLightCount] > 4)
											{
												this.iNorLightCount++;
											}
											bool flag37 = this.tempIndex[this.iNorLightCount] != 5;
											if (flag37)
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
				case CBonusGame.enumIGameStep.RainBow:
				{
					this.m_iTick++;
					// One or four rainbows break together at call 75. Two or three rainbows break
					// one by one, 15 calls apart, following the same pattern as the normal stones.
					bool flag38 = this.m_iRainBowCount == 4 || this.m_iRainBowCount == 1;
					if (flag38)
					{
						bool flag39 = false;
						bool flag40 = this.m_iTick == 1;
						if (flag40)
						{
							this.m_AniMgr.PlayBackGround(7);
							for (int k2 = 0; k2 < 4; k2++)
							{
								bool flag41 = this.tempIndex[k2] == 6;
								if (flag41)
								{
									this.iBallStatuCount++;
									this.m_aryBallAnil[k2].PlayBallAniLight(this.tempIndex[k2]);
									bool flag42 = !flag39;
									if (flag42)
									{
										flag39 = true;
									}
								}
							}
						}
						else
						{
							bool flag43 = this.m_iTick == 75;
							if (flag43)
							{
								for (int l2 = 0; l2 < 4; l2++)
								{
									bool flag44 = this.tempIndex[l2] == 6;
									if (flag44)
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
						bool flag45 = this.m_iRainBowCount == 2;
						if (flag45)
						{
							bool flag46 = this.m_iTick == 1;
							if (flag46)
							{
								this.m_AniMgr.PlayBackGround(7);
								for (int m2 = 0; m2 < 4; m2++)
								{
									bool flag47 = this.tempIndex[m2] == 6;
									if (flag47)
									{
										this.iBallStatuCount++;
									}
								}
								// Finds the first rainbow. The loop ends because this step is only
								// entered when m_bRainBow is set.
								while (this.tempIndex[this.iNormalCount] != 6)
								{
									this.iNorLightCount++;
									this.iNormalCount++;
								}
								bool flag48 = this.tempIndex[this.iNorLightCount] == 6;
								if (flag48)
								{
									this.m_aryBallAnil[this.iNorLightCount].PlayBallAniLight(this.tempIndex[this.iNorLightCount]);
								}
							}
							else
							{
								bool flag49 = this.m_iTick == 70 || this.m_iTick == 85;
								if (flag49)
								{
									while (this.tempIndex[this.iNormalCount] != 6)
									{
										this.iNormalCount++;
									}
									bool flag50 = this.tempIndex[this.iNormalCount] == 6;
									if (flag50)
									{
										bool flag51 = this.m_iTick == 85;
										if (flag51)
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
									bool flag52 = this.m_iTick == 75;
									if (flag52)
									{
										this.iNorLightCount++;
										while (this.tempIndex[this.iNorLightCount] != 6)
										{
											this.iNorLightCount++;
										}
										bool flag53 = this.tempIndex[this.iNorLightCount] == 6;
										if (flag53)
										{
											this.m_aryBallAnil[this.iNorLightCount].PlayBallAniLight(this.tempIndex[this.iNorLightCount]);
										}
									}
								}
							}
						}
						else
						{
							bool flag54 = this.m_iRainBowCount == 3;
							if (flag54)
							{
								bool flag55 = this.m_iTick == 1;
								if (flag55)
								{
									this.m_AniMgr.PlayBackGround(7);
									for (int n2 = 0; n2 < 4; n2++)
									{
										bool flag56 = this.tempIndex[n2] == 6;
										if (flag56)
										{
											this.iBallStatuCount++;
										}
									}
									while (this.tempIndex[this.iNormalCount] != 6)
									{
										this.iNorLightCount++;
										this.iNormalCount++;
									}
									bool flag57 = this.tempIndex[this.iNorLightCount] == 6;
									if (flag57)
									{
										this.m_aryBallAnil[this.iNorLightCount].PlayBallAniLight(this.tempIndex[this.iNorLightCount]);
									}
								}
								else
								{
									bool flag58 = this.m_iTick == 70 || this.m_iTick == 85 || this.m_iTick == 100;
									if (flag58)
									{
										while (this.tempIndex[this.iNormalCount] != 6)
										{
											this.iNormalCount++;
										}
										bool flag59 = this.tempIndex[this.iNormalCount] == 6;
										if (flag59)
										{
											bool flag60 = this.m_iTick == 100;
											if (flag60)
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
										bool flag61 = this.m_iTick == 75 || this.m_iTick == 90;
										if (flag61)
										{
											this.iNorLightCount++;
											while (this.tempIndex[this.iNorLightCount] != 6)
											{
												this.iNorLightCount++;
											}
											bool flag62 = this.tempIndex[this.iNorLightCount] == 6;
											if (flag62)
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
				case CBonusGame.enumIGameStep.GoldEgg:
					this.m_iTick++;
					bool flag63 = this.m_iTick == 1;
					if (flag63)
					{
						this.m_AniMgr.PlayBonusGamePrize();
						this.m_AniMgr.PlayEggIn();
					}
					else
					{
						bool flag64 = this.m_iTick == 50;
						if (flag64)
						{
							// tempScore[4] is the gold-egg percentage. The step advances through
							// the OnGoldEggFinish callback, not through a call count.
							this.m_AniMgr.PlayEggGlow(this.tempScore[4]);
						}
						else
						{
							bool flag65 = this.m_iTick == 83;
							if (flag65)
							{
								this.m_AniMgr.PlayBackGround(5);
							}
						}
					}
					break;
				case CBonusGame.enumIGameStep.Score:
					this.m_iTick++;
					// Step 0 waits for the score popup. When iBigStatu is 3 the wait is longer, at
					// calls 60 and 67, and the step moves on without checking IsRunOver_Add. Step
					// 1 blinks the money label off and on twice, then goes to Dead at call 41.
					bool flag66 = this.m_iScoreStep == 0;
					if (flag66)
					{
						bool flag67 = this.m_Score.iBigStatu == 3;
						if (flag67)
						{
							bool flag68 = this.m_iTick == 60;
							if (flag68)
							{
								this.m_Score.StartShowSmall();
							}
							else
							{
								bool flag69 = this.m_iTick == 67;
								if (flag69)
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
							bool flag70 = this.m_iTick == 40;
							if (flag70)
							{
								this.m_Score.StartShowSmall();
							}
							else
							{
								bool flag71 = this.m_iTick >= 49;
								if (flag71)
								{
									// From call 49 on, this checks on every call until the popup
									// has finished adding.
									bool flag72 = this.m_Score.IsRunOver_Add();
									if (flag72)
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
						bool flag73 = this.m_iScoreStep == 1;
						if (flag73)
						{
							bool flag74 = this.m_iTick == 10 || this.m_iTick == 30;
							if (flag74)
							{
								this.m_txtBonusMoney.gameObject.SetActive(false);
							}
							else
							{
								bool flag75 = this.m_iTick == 20 || this.m_iTick == 40;
								if (flag75)
								{
									this.m_txtBonusMoney.gameObject.SetActive(true);
								}
								else
								{
									bool flag76 = this.m_iTick == 41;
									if (flag76)
									{
										this.setGameStep(CBonusGame.enumIGameStep.Dead);
									}
								}
							}
						}
					}
					break;
				case CBonusGame.enumIGameStep.Dead:
					this.m_iTick++;
					bool flag77 = this.m_iTick == 1;
					if (flag77)
					{
						this.m_AniMgr.PlayBackGround(13);
						for (int n3 = 0; n3 < 4; n3++)
						{
							bool flag78 = this.tempIndex[n3] == 5;
							if (flag78)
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
						bool flag79 = this.m_iTick == 90;
						if (flag79)
						{
							for (int j3 = 0; j3 < 4; j3++)
							{
								bool flag80 = this.tempIndex[j3] == 5;
								if (flag80)
								{
									this.m_AniMgr.PlayBackgroundGather(j3, true, true);
									this.m_aryBallAnil[j3].OnBreakFinish();
								}
							}
							this.setGameStep(CBonusGame.enumIGameStep.TotalWin);
						}
					}
					break;
				case CBonusGame.enumIGameStep.End:
					this.m_iTick++;
					bool flag81 = this.m_iTick == 10;
					if (flag81)
					{
						// Round number 0 means no further round, so no new stones are loaded. The
						// ball play below still runs.
						bool flag82 = this.m_BonusRoundAni.getNumber != 0;
						if (flag82)
						{
							// The two managers alternate between rounds. The one just used becomes
							// m_OverGameManager and gets OverStart one call later.
							bool flag83 = this.m_iMgrIndex == 0;
							if (flag83)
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
							// Online play always uses server data. Offline play uses server data
							// only when in Rx mode, and otherwise draws stones locally.
							bool flag84 = !GameRoot.instance._OfflineMode || (this.m_bRxMode && GameRoot.instance._OfflineMode);
							if (flag84)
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
						bool flag85 = this.m_iTick == 11;
						if (flag85)
						{
							this.m_OverGameManager.OverStart();
						}
					}
					break;
				case CBonusGame.enumIGameStep.TotalWin:
					this.m_iTick++;
					// Step 0 shows the total and starts counting up at call 21.
					// OnTotalWinScoreFinish switches to step 1 and restarts the tick counter, so
					// the closing calls at 30 and 45 are counted from that moment.
					bool flag86 = this.m_iTotalWinStep == 0;
					if (flag86)
					{
						bool flag87 = this.m_iTick == 1;
						if (flag87)
						{
							this.m_AniMgr.PlayTotalWin();
						}
						else
						{
							bool flag88 = this.m_iTick == 21;
							if (flag88)
							{
								// The final win adds the percentage bonus on top of the base. For
								// example, a base of 2000 with 15 shown in the bonus percentage
								// gives 2000 * 15 / 100 + 2000 = 2300. Integer division drops any
								// fraction before the add.
								this.m_iTotalScore = ((this.m_PreScoreMgr.value > 0L) ? (this.m_ScoreMgr.value * this.m_PreScoreMgr.value / 100L + this.m_ScoreMgr.value) : this.m_ScoreMgr.value);
								// The big-win variant is used when the total exceeds 50 bets.
								this.m_AniMgr.PlayScore(this.m_iTotalScore, this.m_iTotalScore > this.m_iBet * 50L && true);
								this.m_ScoreMgr.value = this.m_iTotalScore;
								this.showPreScore();
							}
						}
					}
					else
					{
						bool flag89 = this.m_iTotalWinStep == 1;
						if (flag89)
						{
							bool flag90 = this.m_iTick == 30;
							if (flag90)
							{
								this.m_AniMgr.PlayTotalWinOver();
							}
							else
							{
								bool flag91 = this.m_iTick == 45;
								if (flag91)
								{
									this.m_AniMgr.StopTotalWin();
									this.setGameStep(CBonusGame.enumIGameStep.GameOver);
								}
							}
						}
					}
					break;
				case CBonusGame.enumIGameStep.GameOver:
					this.m_iTick++;
					bool flag92 = this.m_iTick == 60;
					if (flag92)
					{
						this.StopGameOverAlpha();
						bool flag93 = this.m_FUNREADYOVER != null;
						if (flag93)
						{
							this.m_FUNREADYOVER();
						}
					}
					else
					{
						bool flag94 = this.m_iTick == 75;
						if (flag94)
						{
							this.m_AniMgr.PlayBonusOut();
							this.m_AniMgr.PlayBackGround(10);
						}
						else
						{
							// Clearing m_bTick stops the step machine before listeners are told
							// the bonus is over. A new round needs setGameStep(BallStop) to
							// restart it.
							bool flag95 = this.m_iTick == 90;
							if (flag95)
							{
								this.m_bTick = false;
								this.m_iTestMode = 0;
								bool flag96 = this.m_FUNOVER != null;
								if (flag96)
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
		/// Every step change resets the tick counter and the animation-finish counters before any
		/// redirect. Callbacks from the previous step therefore cannot complete the new one.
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
				// A gold egg is played before the normal stones. OnGoldEggFinish clears the flag
				// and returns here, to RainBow or to Dead.
				if (this.m_bGoldEgg)
				{
					this.setGameStep(CBonusGame.enumIGameStep.GoldEgg);
				}
				else
				{
					// With no normal stones, scoring goes straight to the rainbow step.
					bool flag = this.m_iNorCount <= 0;
					if (flag)
					{
						this.setGameStep(CBonusGame.enumIGameStep.RainBow);
					}
					else
					{
						bool flag2 = this.m_iNorCount >= 1 && !this.m_bGoldEgg;
						if (flag2)
						{
							for (int i = 0; i < 4; i++)
							{
								bool flag3 = this.tempIndex[i] <= 4;
								if (flag3)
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
				// If there is no rainbow, the step falls through to Score within the same call.
				bool flag4 = !this.m_bRainBow;
				if (flag4)
				{
					this.setGameStep(CBonusGame.enumIGameStep.Score);
				}
				else
				{
					for (int j = 0; j < 4; j++)
					{
						bool flag5 = this.tempIndex[j] == 6;
						if (flag5)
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
				// If there is no skull, the round ends normally. Otherwise both managers stop
				// ticking while the skulls play.
				bool flag6 = !this.m_bDead;
				if (flag6)
				{
					this.setGameStep(CBonusGame.enumIGameStep.End);
				}
				else
				{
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
		/// Prepares a bonus for the given bet. Every score and big-win threshold is measured
		/// against m_iBet. The round counter starts at 0 and manager 0 begins.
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
		private void NowGameMgrPlay()
		{
			this.m_AniMgr.PlayBackGround(11);
			this.m_NowGameManager.TestStart();
			this.setBonusRoundNo(this.m_BonusRoundAni.getNumber + 1);
			SoundManager.GetInstance.PlayMusic(SoundManager.GetInstance.GetSound(24), 5);
			SoundManager.GetInstance.PlayStoneRoll(25);
		}
		private void setBonusRoundNo(int iNo)
		{
			this.m_BonusRoundAni.setBonusNum(iNo);
			bool flag = iNo != 0;
			if (flag)
			{
				this.m_BonusRoundAni.playaAlpha1();
			}
		}
		/// <summary>
		/// Both branches do the same thing. A status of 1 from the active manager means the stones
		/// have stopped and the reveal begins.
		/// </summary>
		private void OnBallStatu(int iStatu)
		{
			bool flag = this.m_NowGameManager.m_iMgrNo == 0;
			if (flag)
			{
				this.m_iStatu = iStatu;
				bool flag2 = this.m_iStatu == 1;
				if (flag2)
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
				bool flag4 = this.m_NowGameManager.m_iMgrNo == 1;
				if (flag4)
				{
					this.m_iStatu = iStatu;
					bool flag5 = this.m_iStatu == 1;
					if (flag5)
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
		/// Counts finished stone animations. When all the animations expected by the current step
		/// have finished, the flow moves ScoreNormal to RainBow, RainBow to Score, or GoldEgg to
		/// End.
		/// </summary>
		private void OnBallAniFinish()
		{
			this.iBallCount++;
			bool flag = this.iBallCount == this.iBallStatuCount;
			if (flag)
			{
				bool flag2 = this.m_eGameStep == CBonusGame.enumIGameStep.ScoreNormal;
				if (flag2)
				{
					this.setGameStep(CBonusGame.enumIGameStep.RainBow);
				}
				else
				{
					bool flag3 = this.m_eGameStep == CBonusGame.enumIGameStep.RainBow;
					if (flag3)
					{
						this.setGameStep(CBonusGame.enumIGameStep.Score);
					}
					else
					{
						bool flag4 = this.m_eGameStep == CBonusGame.enumIGameStep.GoldEgg;
						if (flag4)
						{
							this.setGameStep(CBonusGame.enumIGameStep.End);
						}
					}
				}
			}
		}
		/// <summary>
		/// OnBallSamll and OnBallSmallRainBow are both subscribed to the same event, so both run
		/// for each stone. This one shows the first popup. It shows the full score when there is no
		/// rainbow, and only the normal part when rainbows will multiply it afterwards.
		/// </summary>
		private void OnBallSamll()
		{
			this.iBallSmall++;
			// With four rainbows the only popup comes from this handler, during the rainbow step.
			bool flag = (this.m_eGameStep == CBonusGame.enumIGameStep.ScoreNormal && this.iBallSmall == 1) || (this.m_eGameStep == CBonusGame.enumIGameStep.RainBow && this.iBallSmall == 1 && this.m_iRainBowCount == 4);
			if (flag)
			{
				bool flag5 = !this.m_bRainBow;
				if (flag5)
				{
					this.m_AniMgr.PlayBackGround(1);
					this.m_Score.SetScore(this.m_iScore, 0);
					this.m_Score.StartShowBig(this.m_iScore > this.m_iBet * 50L && true);
					this.m_ParticleEffect.PlayParticle(this.m_iScore);
				}
				else
				{
					this.m_AniMgr.PlayBackGround(1);
					this.m_Score.SetScore(this.m_iTempScore, 0);
					this.m_Score.StartShowBig(this.m_iTempScore > this.m_iBet * 50L && true);
				}
			}
		}
		/// <summary>
		/// Shows the extra that the rainbow multiplier adds, once, at the first rainbow stone. Four
		/// rainbows are handled by OnBallSamll instead.
		/// </summary>
		private void OnBallSmallRainBow()
		{
			this.iBallSmallRainBow++;
			bool flag = this.m_eGameStep == CBonusGame.enumIGameStep.RainBow;
			if (flag)
			{
				bool flag2 = this.iBallSmallRainBow == 1 && this.m_iRainBowCount < 4;
				if (flag2)
				{
					this.m_AniMgr.PlayBackGround(2);
					this.m_Score.SetScore(this.m_iScore - this.m_iTempScore, 0);
					this.m_Score.StartShowRainBowBig(this.m_iScore - this.m_iTempScore > this.m_iBet * 50L && true);
					this.m_ParticleEffect.PlayParticle(this.m_iScore);
				}
			}
		}
		/// <summary>
		/// Adds this egg's percentage to the running bonus percentage. Four rainbows or four skulls
		/// go straight to their own step, and other layouts return to normal scoring.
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
			bool flag = this.m_iRainBowCount == 4;
			if (flag)
			{
				this.setGameStep(CBonusGame.enumIGameStep.RainBow);
			}
			else
			{
				bool flag2 = this.m_iDeadCount == 4;
				if (flag2)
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
			this.m_Score.StartShow(iScore > this.m_iBet * 50L && true, false);
			this.m_ParticleEffect.PlayParticle(iScore);
		}
		private void showPreScore()
		{
			this.m_PreScoreMgr.RunScore(false);
			this.m_ScoreMgr.RunScore(false);
		}
		private void onNorScoreAddEnd()
		{
			bool flag = this.m_Score.iBigStatu == 2;
			if (flag)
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
		/// Consumes one row of m_BonusData per round and advances the read position. Entries 0 to 3
		/// are stone codes and entry 4 is the gold-egg percentage. Entries past 4 are ignored. A
		/// row shorter than four leaves the remaining slots as they were from the previous round.
		/// Reading past the last row throws.
		/// </summary>
		private int[] setRxData()
		{
			List<int> list = this.m_BonusData[this.m_iDataIndex];
			int[] array = new int[4];
			for (int i = 0; i < list.Count; i++)
			{
				bool flag = i < 4;
				if (flag)
				{
					array[i] = list[i];
					// tempIndex and tempScore are overwritten in place, so setScore and the step
					// logic read this round's server values.
					this.tempIndex[i] = this.getIndexNo(list[i]);
					this.tempScore[i] = this.getScoreNo(list[i]);
				}
				else
				{
					bool flag2 = i == 4;
					if (flag2)
					{
						this.tempScore[4] = list[4];
					}
				}
			}
			this.m_iDataIndex++;
			return array;
		}
		/// <summary>
		/// Maps a raw server code to a stone type. Codes 10–14, 20–24, 30–34 and 40–44 give types 1
		/// to 4, code 50 gives the skull type 5, and codes 60–63 give the rainbow type 6. Any other
		/// code becomes type 0.
		/// </summary>
		private int getIndexNo(int no)
		{
			bool flag = no == 50;
			int result;
			if (flag)
			{
				result = 5;
			}
			else
			{
				bool flag2 = (no >= 10 && no <= 14) || (no >= 20 && no <= 24) || (no >= 30 && no <= 34) || (no >= 40 && no <= 44) || (no >= 60 && no <= 63);
				if (flag2)
				{
					bool flag3 = no >= 10 && no <= 14;
					if (flag3)
					{
						result = 1;
					}
					else
					{
						bool flag4 = no >= 20 && no <= 24;
						if (flag4)
						{
							result = 2;
						}
						else
						{
							bool flag5 = no >= 30 && no <= 34;
							if (flag5)
							{
								result = 3;
							}
							else
							{
								bool flag6 = no >= 40 && no <= 44;
								if (flag6)
								{
									result = 4;
								}
								else
								{
									bool flag7 = no >= 60 && no <= 63;
									if (flag7)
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
		/// Maps a raw server code to a stone value. Each type's codes cover the same value range
		/// that CreatData rolls locally: type 1 gives 1–5, type 2 gives 4–8, type 3 gives 7–11,
		/// type 4 gives 10–14 and rainbow gives 2–5. Skulls, 0 and unknown codes give 0.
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
		/// Starts a round from server rows. The first row is consumed immediately, and later rows
		/// are consumed at each End step.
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
		/// Cycles through three fixed layouts on successive calls. From the fourth call on, the
		/// last arrays set are kept.
		/// </summary>
		public void TestMode()
		{
			bool flag = this.m_iTestIndex == 0;
			if (flag)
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
				bool flag2 = this.m_iTestIndex == 1;
				if (flag2)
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
					bool flag3 = this.m_iTestIndex == 2;
					if (flag3)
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
		/// Fills tempIndex and tempScore locally according to m_iTestMode. Mode 0 is the normal
		/// random draw, and the other modes force layouts such as all skulls, no skulls, or all
		/// matching stones.
		/// </summary>
		public void CreatData()
		{
			bool flag = this.m_iTestMode == 0;
			if (flag)
			{
				this.normalStone = false;
				for (int i = 0; i < 4; i++)
				{
					// Random.Range with integers excludes the upper bound, so each stone is one of
					// the types 0 to 6.
					this.tempIndex[i] = UnityEngine.Random.Range(0, 7);
				}
				for (int j = 0; j < 4; j++)
				{
					bool flag2 = this.tempIndex[j] > 0 && this.tempIndex[j] <= 4;
					if (flag2)
					{
						this.normalStone = true;
					}
				}
				// If no stone of types 1 to 4 was drawn, the last stone is forced to one, so every
				// normal draw has a scoring stone.
				bool flag3 = !this.normalStone;
				if (flag3)
				{
					this.tempIndex[3] = UnityEngine.Random.Range(1, 5);
				}
			}
			else
			{
				bool flag4 = this.m_iTestMode == 1;
				if (flag4)
				{
					for (int k = 0; k < 4; k++)
					{
						this.tempIndex[k] = 5;
					}
				}
				else
				{
					bool flag5 = this.m_iTestMode == 2;
					if (flag5)
					{
						for (int l = 0; l < 4; l++)
						{
							this.tempIndex[l] = UnityEngine.Random.Range(0, 7);
							// Mode 2 turns skulls into rainbows instead of rerolling them.
							while (this.tempIndex[l] == 5)
							{
								this.tempIndex[l] = 6;
							}
						}
					}
					else
					{
						bool flag6 = this.m_iTestMode == 3;
						if (flag6)
						{
							for (int m = 0; m < 4; m++)
							{
								this.tempIndex[m] = UnityEngine.Random.Range(0, 5);
							}
						}
						else
						{
							bool flag7 = this.m_iTestMode == 4;
							if (flag7)
							{
								for (int n = 0; n < 4; n++)
								{
									this.tempIndex[n] = 5;
								}
							}
							else
							{
								bool flag8 = this.m_iTestMode == 5;
								if (flag8)
								{
									for (int num = 0; num < 4; num++)
									{
										this.tempIndex[num] = UnityEngine.Random.Range(0, 6);
									}
								}
								else
								{
									bool flag9 = this.m_iTestMode == 6;
									if (flag9)
									{
										this.tempIndex[0] = 1;
										this.tempIndex[1] = 6;
										this.tempIndex[2] = 6;
										this.tempIndex[3] = 6;
									}
									else
									{
										bool flag10 = this.m_iTestMode == 7;
										if (flag10)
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
			// The first round never contains skulls, so the bonus cannot end before any round has
			// been played.
			bool flag11 = this.m_BonusRoundAni.getNumber == 0;
			if (flag11)
			{
				for (int num2 = 0; num2 < 4; num2++)
				{
					while (this.tempIndex[num2] == 5)
					{
						this.tempIndex[num2] = UnityEngine.Random.Range(0, 5);
					}
				}
			}
			for (int num3 = 0; num3 < 4; num3++)
			{
				int num4 = this.tempIndex[num3];
				switch (num4)
				{
				case 0:
					this.tempScore[num3] = 0;
					break;
				case 1:
					this.tempScore[num3] = UnityEngine.Random.Range(1, 6);
					break;
				case 2:
					this.tempScore[num3] = UnityEngine.Random.Range(4, 9);
					break;
				case 3:
					this.tempScore[num3] = UnityEngine.Random.Range(7, 12);
					break;
				case 4:
					this.tempScore[num3] = UnityEngine.Random.Range(10, 15);
					break;
				case 5:
					this.tempScore[num3] = 0;
					break;
				case 6:
					this.tempScore[num3] = UnityEngine.Random.Range(2, 6);
					break;
				}
			}
			// The gold-egg percentage is only rolled when all four types match. Otherwise
			// tempScore[4] keeps an old value, which is read only on a gold egg.
			bool flag12 = this.tempIndex[0] == this.tempIndex[1] && this.tempIndex[1] == this.tempIndex[2] && this.tempIndex[2] == this.tempIndex[3];
			if (flag12)
			{
				this.tempScore[4] = this.getPre();
			}
		}
		/// <summary>
		/// Picks one of the nine entries of m_aryPre with equal chance. Range(0, 9) yields an index
		/// from 0 to 8.
		/// </summary>
		private int getPre()
		{
			int result = 0;
			int num = UnityEngine.Random.Range(0, 9);
			result = this.m_aryPre[num];
			return result;
		}
		/// <summary>
		/// Ignored while the current manager is already running. Mode 10 uses the given server
		/// rows, and every other mode draws stones locally with Rx mode off.
		/// </summary>
		public void TestStart(int iMode = 0, List<List<int>> ary = null)
		{
			bool flag = !this.m_NowGameManager.m_bStart;
			if (flag)
			{
				bool flag2 = iMode == 10;
				if (flag2)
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

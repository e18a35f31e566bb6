/*
 * Runs a multi-round bonus sequence as a per-frame state machine. Each round spins the bar reels
 * to the icons of one GameRoot.BonusGameData entry, draws its winning lines and flies the caught
 * icons to stage slots. It then reveals a score for each stage that was hit and adds the round's
 * win to the game total. Update advances the current enuStep and counts frames in m_iTickTime,
 * while setStep zeroes that counter and does the step's one-time setup; callbacks from the bar
 * manager, the bonus line and the catch tweens move the machine out of its waiting steps. init
 * must run before start, and after the last round a versus finale ends in Lose or YouWin, then
 * GameOver raises m_funEndEvent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dalnetia
{
	public class CBonusGame : MonoBehaviour
	{
		/// <summary>
		/// The only shown call site raises this once, at the end of GameOver, and passes 0; the
		/// money has already been added to GameRoot by then.
		/// </summary>
		public delegate void FUNDEF_EndEvent(int iAllBonusMoney);
		public event CBonusGame.FUNDEF_EndEvent m_funEndEvent;

		/// <summary>
		/// Normal order is Start (first round only), BarPlay, LinePlay, MonsCatch, StagePlay,
		/// Score, then DelayPlay back to BarPlay or, after the last round, ShowBlack, FinalAttack,
		/// Lose or YouWin, GameOver, and back to Idle.
		/// </summary>
		public enum enuStep
		{
			Idle = 0,
			Start,
			BarPlay,
			LinePlay,
			MonsCatch,
			StagePlay,
			Score,
			ShowBlack,
			FinalAttack,
			Lose,
			YouWin,
			GameOver,
			DelayPlay,
		}

		public GameRoot p_GameRoot;
		private enuStep m_eStep;
		private UIWidget m_uiWidget;

		public Public.CBarManager m_barMgr;
		public CNumberSlotManger m_NumSlotMgr;

		/// <summary>
		/// checkNext advances this index, so during ShowBlack it equals the list count and the last
		/// round has to be read at m_iDataIndex - 1.
		/// </summary>
		private int m_iDataIndex;
		private List<GameRoot.BonusGameData> m_listBonusGameData = new List<GameRoot.BonusGameData>();
		/// <summary>
		/// Holds the 12 reel target icons copied at each BarPlay; only init allocates it.
		/// </summary>
		private int[] m_aryITarget;

		public GameObject[] m_aryGoStageUnit;
		private List<CStageUnit> m_listStageUnit = new List<CStageUnit>();

		private List<CMonsGroup> m_listMonsGroup = new List<CMonsGroup>();
		private List<CMonsCatchUnit> m_listMonsUnit = new List<CMonsCatchUnit>();
		public CBonusLine m_bonusLine;

		/// <summary>
		/// Base frame count: LinePlay waits this long, the Bezier flight takes twice this (30
		/// frames), and the stage shake decays over it.
		/// </summary>
		private int m_iDelayTime = 15;
		private int m_iTickTime;
		/// <summary>
		/// Counts catch tweens finished this round, through onCatchMonsEnd, and is compared with
		/// m_listMonsUnit.Count.
		/// </summary>
		private int m_iEndCount;

		/// <summary>
		/// Indices of the stages hit this round, in ascending order; StagePlay reveals them one at
		/// a time through m_iPlayIndex.
		/// </summary>
		private List<int> m_listStagePlaying = new List<int>();
		private int m_iPlayIndex;
		/// <summary>
		/// Round win summed as stage score times hit count, before it is scaled by BaseBet * 100 in
		/// Score.
		/// </summary>
		private long m_iSingleMoney;

		public GameObject m_penalEffect;
		public CScoreNumber m_scoreNumber;
		public CSpriteAni[] m_arySpriteBurst;

		/// <summary>
		/// Finale win; a value of zero sends FinalAttack to Lose at tick 40.
		/// </summary>
		private long m_iGameOverMoney;

		public GameObject[] m_aryGoVSUnit;
		public CSpriteAni m_aniLoseBurst;
		public UISprite m_spriteGameOver;

		/// <summary>
		/// Cells (0..11) of the last round's twelve reel icons that equal
		/// GameRoot.BonusGameOverIndex; they select the matching m_listVSUnit entries.
		/// </summary>
		private List<int> m_listBlackIndex = new List<int>();
		private List<CVSCatchUnit> m_listVSUnit = new List<CVSCatchUnit>();

		private float m_fVSMoveTime;
		public UISprite m_spriteWord_VS;
		public UISprite m_spriteUWin;

		public UIWidget m_widgetBoss;
		public UIWidget m_widgetBar;
		public UIWidget m_widgetChar;
		public Transform m_tmMan;
		public Transform m_tmWoman;

		public GameObject p_prefabMonsGroup;
		public GameObject p_prefabMonsCatchUnit;
		public UITexture m_test;

		/// <summary>
		/// A line icon picks column iLine / 4 and row iLine % 4, which gives eight slots; for
		/// example, iLine 5 lands at (435, 64).
		/// </summary>
		private int[] m_aryStagePosX = new int[]{ -435, 435 };
		private int[] m_aryStagePosY = new int[]{ 200, 64, -72, -208 };

		/// <summary>
		/// Shared loop counter used by several loops; some loops declare their own local i instead.
		/// </summary>
		private int i;

		public float _alpha
		{
			set{ m_uiWidget.alpha = value; }
			get{ return m_uiWidget.alpha; }
		}

		void Awake()
		{
			m_uiWidget = GetComponent<UIWidget> ();
		}

		// Use this for initialization
		void Start()
		{
			// When the bar finishes, the machine moves to LinePlay, and the bonus line's finish
			// callback drives both LinePlay and FinalAttack.
			m_barMgr.m_funFinish += onSlotBarEnd;
			m_bonusLine.m_funFinish += onLineEnd;

			m_bonusLine.p_gameRoot = p_GameRoot;

			for (int i = 0; i < m_aryGoStageUnit.Length; i++)
			{
				m_listStageUnit.Add (new CStageUnit (m_aryGoStageUnit [i]));
			}

			m_scoreNumber.init (new Vector2(0,-290),new Vector2(0,-290));

			CVSCatchUnit vsUnit;
			for(int i = 0; i < m_aryGoVSUnit.Length;i++)
			{
				vsUnit = new CVSCatchUnit (m_aryGoVSUnit [i]);
				m_listVSUnit.Add (vsUnit);
			}

			// Turbo stops every bar at frame 40; otherwise the bars stop in turn at 60, 80, 100
			// and so on.
			if (p_GameRoot.m_GameControl.IsTurbo ())
			{
				for (int i = 0; i < m_barMgr.m_listBarUnit.Count; i++)
				{
					m_barMgr.m_listBarUnit[i].m_iAutoStopTick = 40;
				}
			}
			else
			{
				for (int i = 0; i < m_barMgr.m_listBarUnit.Count; i++)
				{
					m_barMgr.m_listBarUnit[i].m_iAutoStopTick = 60+(i*20);
				}
			}
		}

		/// <summary>
		/// One flag per line icon % 4, so each of the four row sounds plays at most once per line
		/// reveal; resetStageSound clears them.
		/// </summary>
		bool[] m_aryBPlay = new bool[4];

		// Update is called once per frame
		void Update()
		{
			switch (m_eStep)
			{
			case enuStep.Idle:
				break;

			case enuStep.Start:
				// Waits 10 frames before it starts the loop sound and the first spin.
				if (m_iTickTime >= 10)
				{
					CSoundPlayer._instance.PlayLoop (13, 2);

					setStep (enuStep.BarPlay);
					break;
				}
				m_iTickTime++;
				break;

			case enuStep.BarPlay:
				// While the reels spin, stages that were active in the previous round fade out.
				for (i = 0; i < m_listStagePlaying.Count; i++)
				{
					m_listStageUnit [m_listStagePlaying [i]].updateReset ();
				}
				break;

			case enuStep.LinePlay:
				// After m_iDelayTime frames, and on that exact frame only, every winning line is
				// shown; after that the tick stops changing and the step waits for onLineEnd.
				if (m_iTickTime < m_iDelayTime)
				{
					m_iTickTime++;
					break;
				}
				else if(m_iTickTime == m_iDelayTime)
				{
					CSoundPlayer._instance.PlayOnce (14);
					CSoundPlayer._instance.PlayOnce (15);

					resetStageSound ();
					for (i = 0; i < m_listBonusGameData [m_iDataIndex].m_LineDataList.Count; i++)
					{
						m_bonusLine.setShowLine (m_listBonusGameData [m_iDataIndex].m_LineDataList [i].LineIndex);
						setStageSound (m_listBonusGameData [m_iDataIndex].m_LineDataList [i].iLineIcon);
					}
					m_iTickTime++;
				}

				break;

			case enuStep.MonsCatch:
				// First phase: the catch units fade in and launch their tweens, and the phase ends
				// once every tween has reported back.
				if ((m_listMonsUnit.Count > m_iEndCount))
				{
					for (int i = 0; i < m_listMonsUnit.Count; i++)
					{
						m_listMonsUnit [i].tick ();
					}
				}
				else
				{
					// Second phase: groups fly with t = tick / 30 at the default delay, so t is
					// exactly 1 at tick 30; on tick 31 each group adds one hit to its stage and is
					// destroyed.
					if (m_iTickTime <= m_iDelayTime*2)
					{
						for (i = 0; i < m_listMonsGroup.Count; i++)
						{
							m_listMonsGroup [i].updateBezierPos( (float)m_iTickTime/(float)(m_iDelayTime*2));
						}
					}

					if (m_iTickTime > m_iDelayTime*2)
					{
						for (i = 0; i < m_listMonsGroup.Count; i++)
						{
							m_listStageUnit [m_listMonsGroup [i].getLineIndex ()].m_iCount++;
							GameObject.Destroy (m_listMonsGroup [i].m_tm.gameObject);
						}
						m_listMonsGroup.Clear ();
						setStep (enuStep.StagePlay);
					} 
					else
					{
						m_iTickTime++;
					}
				}

				break;

			case enuStep.StagePlay:
				// Ticks 0 to m_iDelayTime shake the hit stages with power falling from 1 to 0;
				// power 0 on the last of these frames restores their position.
				if (m_iTickTime <= m_iDelayTime)
				{
					for (i = 0; i < m_listStagePlaying.Count; i++)
					{
						m_listStageUnit [m_listStagePlaying [i]].updateShack (1 - ((float)m_iTickTime / (float)m_iDelayTime));
					}
				} 
				else if(m_iTickTime >= m_iDelayTime + 5)
				{ 
					// From tick 20, every tenth frame reveals the next stage; m_iPlayIndex starts
					// at -1, so tick 20 reveals index 0 and tick 30 reveals index 1, and one step
					// past the last index moves to Score.
					if (m_iTickTime % 10 == 0)
					{
						m_iPlayIndex++;
						if (m_iPlayIndex >= m_listStagePlaying.Count)
						{
							setStep (enuStep.Score);
							return;
						}
						else
						{
							int i = m_listStagePlaying [m_iPlayIndex];
							m_NumSlotMgr.stopLine (i, m_listBonusGameData [m_iDataIndex].m_aryLevelNum [i]);
							// For example, a stage scoring 3 that was hit by 2 lines adds 6, and
							// the hit count is shown only when it is above 1.
							m_iSingleMoney += m_NumSlotMgr.getScoreByIndex (i) * m_listStageUnit [i].m_iCount;

							if (m_listStageUnit [i].m_iCount > 1)
							{
								m_listStageUnit [i].setNumShow ();
							}
						}
					}

					// Runs every frame from tick 20 so the current stage's count fades in.
					m_listStageUnit [m_listStagePlaying [m_iPlayIndex]].updateNumShow ();
				}
				m_iTickTime++;

				break;

			case enuStep.Score:
				// Waits until the display started in setStep finishes, then scales the round win
				// and adds it once; the next frame moves on through checkNext.
				if (m_iTickTime == 0)
				{
					if (m_scoreNumber.isRun () == false)
					{
						m_iSingleMoney = m_iSingleMoney * p_GameRoot.BaseBet * 100;
						p_GameRoot.AddTotalGameMoney(m_iSingleMoney);
						m_iTickTime++;
					}
				} 
				else
				{
					checkNext ();
				}

				break;

			case enuStep.ShowBlack:
				for (i = 0; i < m_listStagePlaying.Count; i++)
				{
					m_listStageUnit [m_listStagePlaying [i]].updateReset ();
				}

				// The boss layer fades in at 0.05 per frame before any versus timing is counted.
				if (m_widgetBoss.alpha < 1)
				{
					m_widgetBoss.alpha += 0.05f;
				}
				else
				{
					updateCharMove (m_iTickTime);
					if (m_iTickTime == 0)
					{
						CSoundPlayer._instance.PlayOnce (20);
					}

					// Up to tick 20 the bar fades out and the VS word fades in; from tick 50 the
					// word fades out, and when it reaches zero FinalAttack begins.
					if (m_iTickTime <= m_iDelayTime + 5)
					{
						m_widgetBar.alpha -= 0.025f;
						m_spriteWord_VS.alpha += 0.05f;
					}
					else if (m_iTickTime >= 50)
					{
						m_spriteWord_VS.alpha -= 0.1f;
						if (m_spriteWord_VS.alpha <= 0)
						{
							setStep (enuStep.FinalAttack);
							return;
						}
					}

					m_iTickTime++;
				}

				break;

			case enuStep.FinalAttack:

				// The tick stays at 0 until onLineEnd bumps it, so the attack starts only after
				// the bonus line's versus animation has finished.
				if (m_iTickTime > 0)
				{
					// Ticks 1 to 45 shake the black units with power tick / 45; at tick 40 a zero
					// finale win branches to Lose.
					if (m_iTickTime <= 45)
					{
						//震動
						for (i = 0; i < m_listBlackIndex.Count; i++)
						{
							m_listVSUnit [m_listBlackIndex [i]].updateShack ((float)m_iTickTime/45);
						}

						if (m_iTickTime == 40)
						{
							if (m_iGameOverMoney == 0)
							{
								setStep (enuStep.Lose);
								return;
							}
						}
					}
					else if (m_iTickTime <= 96)
					{
						//移動
						m_fVSMoveTime = Mathf.Sin ((m_iTickTime - 46)/50f * Mathf.PI * -1.5f);
						// Ticks 46 to 96 move by sin((tick - 46) / 50 * -1.5π), which is negative
						// first (about -0.81 at tick 56) and then positive; units 5 and 6 triple
						// only the negative part.
						for (int i = 0; i < m_listBlackIndex.Count; i++)
						{
							if (m_listBlackIndex [i] == 5 || m_listBlackIndex [i] == 6)
							{
								if (m_fVSMoveTime < 0)
								{
									m_listVSUnit [m_listBlackIndex [i]].updateMove(m_fVSMoveTime*3);
								}
								else
								{
									m_listVSUnit [m_listBlackIndex [i]].updateMove(m_fVSMoveTime);
								}
							}
							else
							{
								m_listVSUnit [m_listBlackIndex [i]].updateMove(m_fVSMoveTime);
							}
						}

						// Turns the boss 5 degrees about z on each frame of the move phase.
						m_widgetBoss.transform.Rotate (Vector3.back *-5);
					}
					else if (m_iTickTime == 97)
					{
						// Hides the black units and plays the burst before YouWin.
						for (int i = 0; i < m_listBlackIndex.Count; i++)
						{
							m_listVSUnit [m_listBlackIndex [i]].m_widget.alpha = 0;
						}
						m_aniLoseBurst.setPlay ();
						setStep (enuStep.YouWin);
						return;
					}
					m_iTickTime++;
				}

				break;

			case enuStep.Lose:
				for (int i = 0; i < m_listBlackIndex.Count; i++)
				{
					// Progress is (tick - 20) / 30, which is negative before tick 20 and reaches 1
					// at tick 50, when the step ends.
					m_listVSUnit [m_listBlackIndex [i]].m_loseFuZhou.updateLoseAni( (float)(m_iTickTime-20)/30);
				}

				if (m_iTickTime == 20)
				{
					CSoundPlayer._instance.PlayOnce (22);
				}

				if (m_iTickTime >= 50)
				{
					setStep (enuStep.GameOver);
				}
				else
				{
					m_iTickTime++;
				}


				break;

			case enuStep.YouWin:
				// Because setStep starts this step at tick 10, the word grows for 10 frames to
				// scale 3, holds until tick 35 and fades until tick 45; then the finale win is
				// shown and the step waits for the display to finish.
				if (m_iTickTime < 20)
				{
					m_spriteUWin.transform.localScale += new Vector3(0.3f,0.3f,0);
				}
				else if (m_iTickTime >= (20+15) && m_iTickTime < 55-10)
				{
					if (m_spriteUWin.alpha > 0)
					{
						m_spriteUWin.alpha -= 0.1f;
					}
				}
				else if (m_iTickTime == 55-10)
				{
					m_scoreNumber.setNumber (m_iGameOverMoney, false);
					m_scoreNumber.setStep (CScoreNumber.enuStep.FadeIn);
				}
				else if (m_iTickTime > 55-10)
				{
					if (m_scoreNumber.isRun () == false)
					{
						setStep (enuStep.GameOver);
						return;
					}
				}
				m_iTickTime++;
				break;

			case enuStep.GameOver:
				// At tick 0 the sprite is enabled at alpha 0, it reaches alpha 1 at tick 15, and
				// at tick 40 the loop sound stops, the machine goes Idle and the end event fires.
				if (m_iTickTime == 0)
				{
					m_spriteGameOver.gameObject.SetActive (true);
					m_spriteGameOver.alpha = 0;
				}
				else if(m_spriteGameOver.alpha < 1)
				{
					m_spriteGameOver.alpha = (float)m_iTickTime/15;
				}
				else if (m_iTickTime == 40)
				{
					CSoundPlayer._instance.StopLoop (2);

					setStep (enuStep.Idle);
					if (m_funEndEvent != null)
					{
						m_funEndEvent (0);
					}
					break;
				}

				m_iTickTime++;
				break;

			case enuStep.DelayPlay:
				// Pause of m_iDelayTime frames between rounds.
				if (m_iTickTime >= m_iDelayTime)
				{
					setStep (enuStep.BarPlay);
				}
				else
				{
					m_iTickTime++;
				}

				break;


			}
		}

		/// <summary>
		/// Several setups read the current round, so m_iDataIndex must be valid when entering
		/// BarPlay, LinePlay or MonsCatch.
		/// </summary>
		private void setStep(enuStep eStep)
		{
			m_eStep = eStep;
			m_iTickTime = 0;

			switch (m_eStep)
			{
			case enuStep.Idle:
				break;

			case enuStep.Start:
				break;

			case enuStep.BarPlay:
				for (i = 0; i < m_listStageUnit.Count; i++)
				{
					m_listStageUnit [i].reset ();
				}

				m_bonusLine.reset ();
				m_NumSlotMgr.play ();

				// The targets are the 12 icons that follow the first four entries of IconsData.
				Array.Copy (m_listBonusGameData [m_iDataIndex].IconsData, 4, m_aryITarget, 0, 12);
				m_barMgr.play (1, m_aryITarget);

				CSoundPlayer._instance.PlayLoop (12, 1);

				break;

			case enuStep.LinePlay:
				// A round with no lines goes straight on to the next round or to the finale.
				if (m_listBonusGameData [m_iDataIndex].m_LineDataList.Count == 0)
				{
					checkNext ();
				}

				break;

			case enuStep.MonsCatch:
				m_iEndCount = 0;

				CMonsGroup monsGroup;
				CMonsCatchUnit catchUnit;
				Vector2 vTarget = Vector2.zero;
				Vector2 vEnd = Vector2.zero;

				int iLine;
				m_listMonsUnit.Clear ();

				// For each line, a group starts on the middle bonus row and heads for its icon's
				// stage slot, and five catch units start over the line's cells, x from -264 to 264
				// in steps of 132, then tween into the group's children.
				for (int i = 0; i < m_listBonusGameData [m_iDataIndex].m_LineDataList.Count; i++)
				{
					iLine = m_listBonusGameData [m_iDataIndex].m_LineDataList [i].iLineIcon;
					monsGroup = new CMonsGroup( NGUITools.AddChild(m_penalEffect, p_prefabMonsGroup));
					vTarget.x = 0;
					vTarget.y = m_bonusLine.m_aryPosY[2];
					monsGroup.m_tm.localPosition = vTarget;
					vEnd.x = m_aryStagePosX [iLine / 4];
					vEnd.y = m_aryStagePosY [iLine % 4];
					monsGroup.init (iLine, vEnd);
					m_listMonsGroup.Add (monsGroup);

					for (int j = 0; j < 5; j++)
					{
						catchUnit = new CMonsCatchUnit( NGUITools.AddChild(m_penalEffect, p_prefabMonsCatchUnit));
						vTarget.x = -264 + j * 132;
						vTarget.y = m_bonusLine.m_aryPosY [m_listBonusGameData [m_iDataIndex].m_LineDataList [i].LineIconsIndexArray [j] % 4]+66;
						catchUnit.m_tm.localPosition = vTarget;
						catchUnit.setPlay (monsGroup.m_aryTmChild[j], iLine);
						catchUnit.m_tweenTm.AddOnFinished (onCatchMonsEnd);
						m_listMonsUnit.Add (catchUnit);

						// Cells 1 to 3 of the line also grey out their icon on bars 0 to 2.
						if (j > 0 && j < 4)
						{
							m_barMgr.m_listBarUnit [j-1].setDisable (m_listBonusGameData [m_iDataIndex].m_LineDataList [i].LineIconsIndexArray [j]%4);
						}
					}
				}

				m_bonusLine.setDestroyFuZhou ();
				break;

			case enuStep.StagePlay:
				// Each stage hit at least once gets a burst, its reel animation and a shake
				// amplitude of 3.
				m_iPlayIndex = -1;
				m_iSingleMoney = 0;
				m_listStagePlaying.Clear ();
				for (int i = 0; i < m_listStageUnit.Count; i++)
				{
					if (m_listStageUnit [i].m_iCount > 0)
					{
						m_arySpriteBurst [i].setPlay ();
						m_listStagePlaying.Add (i);
						m_listStageUnit [i].setShack (3,3);
					}
				}
				break;

			case enuStep.Score:
				// Only a non-zero win starts the display; Update checks isRun in either case.
				if (m_iSingleMoney != 0)
				{
					m_scoreNumber.setNumber (m_iSingleMoney*p_GameRoot.BaseBet*100, false);
					m_scoreNumber.setStep (CScoreNumber.enuStep.FadeIn);
				}
				break;

			case enuStep.ShowBlack:
				for (i = 0; i < m_listStageUnit.Count; i++)
				{
					m_listStageUnit [i].reset ();
				}

				m_bonusLine.reset ();

				m_NumSlotMgr.play ();
				m_listBlackIndex.Clear ();
				// Reads the last round, because checkNext has already moved past it.
				for (int i = 0; i < 12; i++)
				{
					if (m_listBonusGameData [m_iDataIndex - 1].IconsData [i + 4] == GameRoot.BonusGameOverIndex)
					{
						m_listBlackIndex.Add (i);
						m_listVSUnit [i].playIcon ();
					}
				}
				break;

			case enuStep.FinalAttack:
				// The bonus line's finish callback during this step is what starts the attack in
				// Update.
				m_bonusLine.setVersusFuZhou (m_listBlackIndex);
				break;

			case enuStep.Lose:
				for (int i = 0; i < m_listBlackIndex.Count; i++)
				{
					m_listVSUnit [m_listBlackIndex [i]].m_aniBurst.setPlay ();
					m_listVSUnit [m_listBlackIndex [i]].m_widgetBall.alpha = 0;
				}
				CSoundPlayer._instance.StopLoop (0);
				break;

			case enuStep.YouWin:
				m_spriteUWin.alpha = 1;
				// Starts at scale 0, and the tick set below skips the first 10 frames of the
				// YouWin timing.
				m_spriteUWin.transform.localScale = Vector2.zero;
				m_iTickTime = 10;

				CSoundPlayer._instance.StopLoop (0);
				CSoundPlayer._instance.PlayOnce (21);
				break;

			case enuStep.GameOver:
				// Added on entry to GameOver, whether the finale was won or lost.
				p_GameRoot.AddTotalGameMoney (m_iGameOverMoney);
				break;
			}
		}

		/// <summary>
		/// Must be called before start, because BarPlay reads this buffer and the first round.
		/// </summary>
		public void init(GameRoot.MainGameData mainGameData)
		{
			m_aryITarget = new int[12];
			m_iDataIndex = 0;
			m_iGameOverMoney = mainGameData.BonusOverWinMoney;
			m_listBonusGameData = mainGameData.m_BonusGameList;
		}

		public void start()
		{
			setStep (enuStep.Start);
		}

		/// <summary>
		/// Moves to the next round, or to the finale once every round has played.
		/// </summary>
		private void checkNext()
		{
			m_iDataIndex++;
			if (m_iDataIndex >= m_listBonusGameData.Count)
			{
				setStep (enuStep.ShowBlack);
			} 
			else
			{
				setStep (enuStep.DelayPlay);
			}
		}

		private void onSlotBarEnd()
		{
			CSoundPlayer._instance.StopLoop (1);
			setStep (enuStep.LinePlay);
		}

		/// <summary>
		/// In FinalAttack this clears the line effect, shakes the black units, greys their bar
		/// icons (bar cell / 4, row cell % 4) and bumps the tick so the attack begins.
		/// </summary>
		private void onLineEnd()
		{
			if (m_eStep == enuStep.LinePlay)
			{
				setStep (enuStep.MonsCatch);
			}else if(m_eStep == enuStep.FinalAttack)
			{
				m_bonusLine.setDestroyFuZhou ();
				for (int i = 0; i < m_listBlackIndex.Count; i++)
				{
					m_listVSUnit [m_listBlackIndex [i]].setShack ();

					m_barMgr.m_listBarUnit [m_listBlackIndex [i] / 4].setDisable (m_listBlackIndex [i] % 4);
				}

				m_iTickTime++;
			}
		}

		private void onCatchMonsEnd()
		{
			m_iEndCount++;
		}

		private void onFinalAttackEnd()
		{
			m_iTickTime++;
		}

		private Vector2 v2Move;

		private void updateCharMove(int iTick)
		{
			// With sin(tick / 60 * π), alpha peaks at 1 on tick 30, and each frame shifts the man
			// left and the woman right by 35 - 30 * sin, which is 35 at tick 0 and 5 at tick 30;
			// the shifts add up over the frames.
			m_fVSMoveTime = Mathf.Sin (iTick / 60f * Mathf.PI);
			m_widgetChar.alpha = m_fVSMoveTime;
			m_fVSMoveTime = 35 - m_fVSMoveTime * 30;
			v2Move = m_tmMan.localPosition;
			v2Move.x -= m_fVSMoveTime;
			m_tmMan.localPosition = v2Move;

			v2Move = m_tmWoman.localPosition;
			v2Move.x += m_fVSMoveTime;
			m_tmWoman.localPosition = v2Move;
		}

		private void resetStageSound()
		{
			m_aryBPlay [0] = false;
			m_aryBPlay [1] = false;
			m_aryBPlay [2] = false;
			m_aryBPlay [3] = false;
		}

		/// <summary>
		/// Sound id is 16 + icon % 4, so icon 6 plays 18, at most once until the next reset.
		/// </summary>
		private void setStageSound(int index)
		{
			index = index % 4;
			if (!m_aryBPlay [index])
			{
				CSoundPlayer._instance.PlayOnce (16 + index);
				m_aryBPlay [index] = true;
			}
		}

		public void onTestBtnClick()
		{
		}

	}
}

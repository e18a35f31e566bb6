/*
 * Runs the bonus sequence frame by frame. SetBonus loads the rounds and enters START, and Update
 * then steps a state machine through START, SHOW, ROLL, STOP, COUNTING and OVER. Each state counts
 * its own frames in Timer, does its work at fixed frame numbers and resets Timer when it hands
 * over. START waits for BounsAni to call BonusAniEnd. COUNTING walks each round's cascade entries
 * in m_Bonus until one scores zero, then starts the next round or goes to OVER, which restores the
 * normal backgrounds and icons and fires the callbacks.
 */
using UnityEngine;
using System.Collections.Generic;
using Public;

namespace Evrolia
{
	/// <summary>
	/// Bonus game.紅利遊戲
	/// </summary>
	public class BonusGame : MonoBehaviour
	{
		/// <summary>
		/// The m_enu bonus game status.紅利遊戲狀態
		/// </summary>
		public enuBonusGameStatus			m_enuBonusGameStatus	= enuBonusGameStatus.NO_ACTION;

		/// <summary>
		/// The m_slot.拉霸物件
		/// </summary>
		public SlotMgr						m_Slot			= null;

		/// <summary>
		/// The m_ani.
		/// </summary>
		public GameAni						m_GameAni		= null;

		/// <summary>
		/// The m_ medal msg.
		/// </summary>
		public TweenAlpha					m_MsgInto		= null;

		/// <summary>
		/// The m_frame.
		/// </summary>
		public FrameAni						m_FrameAni		= null;

		/// <summary>
		/// The m_score.
		/// </summary>
		public ScoreMgr						m_Score			= null;

		/// <summary>
		/// The m_particle effect.
		/// </summary>
		public ParticleMgr					m_ParticleEffect			= null;

		/// <summary>
		/// The m_bonus round.
		/// </summary>
		public BonusRoundMgr				m_BonusRound			= null;

		/// <summary>
		/// The m_bouns ani.
		/// </summary>
		public BounsAni						m_BounsAni			= null;

		/// <summary>
		/// The i particle tick.
		/// </summary>
		private int							m_iParticleTick		= 0;

		/// <summary>
		/// The m_b is score move.
		/// </summary>
		private bool						m_bIsScoreMove		= false;

		/// <summary>
		/// The m_game control.
		/// </summary>
		private CGameControlMgr				m_GameControl		= null;

		/// <summary>
		/// The m_ medal over msg.
		/// </summary>
		public TweenAlpha					m_MsgGameOver		= null;

		/// <summary>
		/// The m_combo.
		/// </summary>
		public ComboMgr						m_Combo			= null;

		/// <summary>
		/// The time.
		/// </summary>
		private int							Timer;

		/// <summary>
		/// The i bonus count.
		/// </summary>
		private int							m_iRoundCount			= 0;

		/// <summary>
		/// The i bonus round index.
		/// </summary>
		private int							m_iBonusRoundIndex		= 0;

		/// <summary>
		/// The m_bonus.
		/// </summary>
		private List<NewGameData.BonusRound> m_Bonus					= new List<NewGameData.BonusRound>();

		/// <summary>
		/// The i counting step.
		/// </summary>
		private int							m_iCountingStep			= -1;

		/// <summary>
		/// The m_base alpha.
		/// </summary>
		private float[]						m_BaseAlpha			= new float[15];

		/// <summary>
		/// The m_icons alpha.
		/// </summary>
		private float[]						m_IconsAlpha		= new float[15];

		/// <summary>
		/// The i stop tick.
		/// </summary>
		private int							m_iStopTick			= 0;

		/// <summary>
		/// The i stop column.
		/// </summary>
		private int							m_iStopColumn		= 0;

		/// <summary>
		/// The i.
		/// </summary>
		private int							i					= 0;

		/// <summary>
		/// The m_i score particle tick.
		/// </summary>
		private int							m_ScoreParticleTick 	= 90;

		/// <summary>
		/// The m_ns on.
		/// </summary>
		public VoidDelegate					onBonusEnd			= null;

		/// <summary>
		/// The m_ns on.
		/// </summary>
		public VoidDelegate					onIconsBack			= null;

		/// <summary>
		/// The m_ sprite bg.
		/// </summary>
		public UISprite[]					m_BG				= null;

		/// <summary>
		/// The m_ sprite bonus bg.
		/// </summary>
		public UISprite[]					m_BonusBG			= null;

		/// <summary>
		/// The m_ intro effect.
		/// </summary>
		public GameObject					m_IntoEffect		= null;

		/// <summary>
		/// The m_ fire effect.
		/// </summary>
		public GameObject					m_FireEffect		= null;

		/// <summary>
		/// The m_ round effect.
		/// </summary>
		public GameObject					m_RoundEffect		= null;

		/// <summary>
		/// The m_ game over effect.
		/// </summary>
		public GameObject					m_GameOverEffect	= null;

		/// <summary>
		/// The m_ effect fire 3D.
		/// </summary>
		public GameObject					m_3DFire			= null;

		/// <summary>
		/// The m_ bonus icons.
		/// </summary>
		private bool[]						m_BonusIcons		= new bool[15];

		/// <summary>
		/// The m_ bonus icon base.
		/// </summary>
		public BonusIconBase					m_BonusIconBase		= null;

		/// <summary>
		/// The m_f temp alpha.
		/// </summary>
		private float							m_fTempAlpha		= 0.0f;

		/// <summary>
		/// The thunder tick.
		/// </summary>
		private bool						m_bIsPlayThunderSound= false;
		/// <summary>
		/// Per-column stop delay in frames, used by STOP only when SetBonus receives a positive
		/// stopTick.
		/// </summary>
		public int							SlotStopTick;
		/// <summary>
		/// Frames counted by PlayThunderSound since its last check; SetBonus and each check reset
		/// it to 0.
		/// </summary>
		private int							SoundTick;
		/// <summary>
		/// Frame count at which PlayThunderSound next checks for thunder; m_iP2 holds that check's
		/// roll.
		/// </summary>
		private int							m_iP;
		private int							m_iP2;
		/// <summary>
		/// Start this instance.
		/// </summary>
		private void Start()
		{
			// Score and total bet are read and written through the GameRoot found in the scene;
			// without one this line throws.
			m_GameControl = FindObjectOfType<GameRoot>().m_GameControl;

			// Messages and effects start hidden; the SHOW and OVER timelines turn them on at set
			// frames.
			m_MsgInto.gameObject.SetActive(false);
			m_MsgGameOver.gameObject.SetActive(false);

			m_FireEffect.SetActive(false);
			m_IntoEffect.SetActive(false);
			m_RoundEffect.SetActive(false);
			m_GameOverEffect.SetActive(false);
			m_3DFire.SetActive(false);
			// BonusAniEnd is the only move from START to SHOW, so START lasts until BounsAni fires
			// this callback.
			m_BounsAni.onAnimEnd = BonusAniEnd;
		}

		/// <summary>
		/// Update this instance.
		/// </summary>
		private void Update()
		{
			// Timer counts Update calls, so every frame number below scales with the frame rate.
			if( m_enuBonusGameStatus == enuBonusGameStatus.NO_ACTION)
			{
				return;
			}
			//離開
			if( m_enuBonusGameStatus == enuBonusGameStatus.START )
			{
				Timer++;

				// After 60 frames the win animation stops and the run show starts; Timer keeps
				// counting until BonusAniEnd resets it.
				if( Timer == 60 )
				{
					m_GameAni.StopAni();
					m_BounsAni.StartRunShow(m_BonusIcons);
				}
			}
			else if( m_enuBonusGameStatus == enuBonusGameStatus.SHOW )
			{
				Timer++;
				// Frame 1 of SHOW gives the bonus backgrounds depths 9, 9 and 11 for the intro;
				// frame 240 restores them to -1, -1 and 10.
				if( Timer == 1 )
				{
					SoundMgr.m_Instance.StopMusic(0);
					SoundMgr.m_Instance.PlaySound(17);
					m_BonusBG[0].depth = 9;
					m_BonusBG[1].depth = 9;
					m_BonusBG[2].depth = 11;
					m_IntoEffect.SetActive(true);
				}
				else if( Timer == 30 )
				{
					// Frame 30 fades the intro message from 0 to 1 over one second and turns on
					// the fire effects, which stay on until OVER frame 120.
					m_MsgInto.gameObject.SetActive(true);
					m_MsgInto.from = 0f;
					m_MsgInto.to = 1f;
					m_MsgInto.duration = 1f;
					m_MsgInto.ResetToBeginning();
					m_MsgInto.PlayForward();
					m_3DFire.SetActive(true);
					m_FireEffect.SetActive(true);
				}
				else if( Timer > 120 && Timer <= 330 )
				{
					// From frame 121 through 330 the bonus backgrounds gain 0.01 alpha per frame,
					// and frame 240 sets them to exactly 1.
					for( i = 0; i < m_BonusBG.Length; i++)
					{
						m_BonusBG[i].alpha += 0.01f;
						
					}

					if( Timer == 180 )
					{
						m_MsgInto.from = 1f;
						m_MsgInto.to = 0f;
						m_MsgInto.duration = 2f;
						m_MsgInto.ResetToBeginning();
						m_MsgInto.PlayForward();
					}
					else if( Timer == 240 )
					{
						// m_BG is indexed by m_BonusBG's length, so it needs at least as many
						// sprites.
						for( i = 0; i < m_BonusBG.Length; i++)
						{
							m_BG[i].alpha = 0f;
							m_BonusBG[i].alpha = 1f;
						}

						m_FrameAni.CloseMask();

						m_Slot.SetIconsBonus();
						m_MsgInto.gameObject.SetActive(false);
						m_IntoEffect.SetActive(false);
						m_BonusBG[0].depth = -1;
						m_BonusBG[1].depth = -1;
						m_BonusBG[2].depth = 10;
						SoundMgr.m_Instance.PlayMusic(1, 0);
						m_BounsAni.StopItemsAni();
						// From here until OVER frame 180, thunder is checked at the end of every
						// Update.
						m_bIsPlayThunderSound = true;
						m_RoundEffect.SetActive(true);
						// The banner number is one-based: m_iRoundCount 0 shows round 1.
						m_BonusRound.SetStart(m_iRoundCount + 1);
					}
					else if( Timer == 330 )
					{
						m_enuBonusGameStatus = enuBonusGameStatus.ROLL;
						Timer = 0;
					}
				}
			}
			//落下
			else if( m_enuBonusGameStatus == enuBonusGameStatus.ROLL )
			{
				Timer++;
				if( Timer == 1 )
				{
					// Frame 1 of ROLL spins random icons that land on the current entry. When that
					// entry scores, the next entry's icons and multipliers become the explode
					// target, so every scoring entry needs a following one.
					m_Slot.SetRandomIcons(m_Bonus[m_iRoundCount].m_Round[m_iBonusRoundIndex].m_IconsList.ToArray());
					m_Slot.Play(true);
					if( m_Bonus[m_iRoundCount].m_Round[m_iBonusRoundIndex].m_iScore > 0 )
					{
						m_Slot.SetExplodeTarget(m_Bonus[m_iRoundCount].m_Round[m_iBonusRoundIndex].m_IsLines, m_Bonus[m_iRoundCount].m_Round[m_iBonusRoundIndex+1].m_Icons, m_Bonus[m_iRoundCount].m_Round[m_iBonusRoundIndex+1].m_ExtraBase);
					}
					m_Slot.SetTarget(m_Bonus[m_iRoundCount].m_Round[m_iBonusRoundIndex].m_Icons, m_Bonus[m_iRoundCount].m_Round[m_iBonusRoundIndex].m_ExtraBase);
					// The round's cascade is read again from entry 0 once the target is set.
					m_iBonusRoundIndex = 0;
					SoundMgr.m_Instance.PlaySound( 6);
					SoundMgr.m_Instance.PlayMusic(7, 1);
					m_BonusRound.SetAlphaFadeOut();
				}
				else if( Timer == 15 )
				{
					m_RoundEffect.SetActive(false);
				}
				else if( Timer == 90 )
				{
					m_BonusRound.SetEnd();
					// Frame 90 ends the banner and enters STOP at column 0.
					m_enuBonusGameStatus = enuBonusGameStatus.STOP;
					m_iStopColumn = 0;
					Timer = 0;
				}
			}
			else if( m_enuBonusGameStatus == enuBonusGameStatus.STOP )
			{
				// With a stop delay, columns stop one at a time; without one, all bars stop on the
				// first STOP frame.
				if( m_iStopTick > 0 )
				{
					//速度設定的太快,拉桿停止會卡頓.跳禎
					if( Timer == m_iStopTick )
					{
						// With m_iStopTick 10, Timer starts at 0, so column 0 stops on the 11th
						// STOP frame. The next frame moves to column 1 and resets Timer, and each
						// later column stops 11 frames after the previous one.
						m_Slot.m_BarList[m_iStopColumn].SetStop();
					}
					else if( Timer > m_iStopTick)
					{
						m_iStopColumn++;
						Timer = 0;
						// Five columns are assumed; one frame after the fifth column stops,
						// counting begins.
						if( m_iStopColumn == 5 )
						{
							Timer = 0;
							SoundMgr.m_Instance.StopMusic(1);
							m_enuBonusGameStatus = enuBonusGameStatus.COUNTING;
							m_iCountingStep = 0;
							return;
						}
					}
					Timer++;
				}
				else
				{
					// Step 0 of COUNTING still waits for these bars to settle.
					SoundMgr.m_Instance.StopMusic(1);
					for( i = 0 ; i < m_Slot.m_BarList.Count; i++)
					{
						m_Slot.m_BarList[i].SetStop();
					}
					m_enuBonusGameStatus = enuBonusGameStatus.COUNTING;
					m_iCountingStep = 0;
					Timer = 0;
					return;
				}
			}
			//移動分數
			else if( m_enuBonusGameStatus == enuBonusGameStatus.COUNTING )
			{
				if( m_iCountingStep == 0 )
				{
					// Step 0 waits until bars 0 to 4 all report NO_ACTION, so the reels have fully
					// landed before scoring.
					if( m_Slot.m_BarList[0].m_enuStatus != Bar.enuStatus.NO_ACTION ||
					   m_Slot.m_BarList[1].m_enuStatus != Bar.enuStatus.NO_ACTION ||
					   m_Slot.m_BarList[2].m_enuStatus != Bar.enuStatus.NO_ACTION ||
					   m_Slot.m_BarList[3].m_enuStatus != Bar.enuStatus.NO_ACTION ||
					   m_Slot.m_BarList[4].m_enuStatus != Bar.enuStatus.NO_ACTION )
					{
						return;
					}
					m_iCountingStep = 1;
					Timer = 0;
				}
				else if( m_iCountingStep == 1 )
				{
					Timer++;

					// A scoring entry runs the win show and then the explosion; an entry with
					// score 0 ends the round's cascade.
					if( m_Bonus[m_iRoundCount].m_Round[m_iBonusRoundIndex].m_iScore > 0 )
					{
						if( Timer == 1 )
						{
							m_GameAni.setIconList(m_Bonus[m_iRoundCount].m_Round[m_iBonusRoundIndex].m_Icons);
							m_GameAni.setAniPlay(m_Bonus[m_iRoundCount].m_Round[m_iBonusRoundIndex].m_IsLines);
							m_FrameAni.SetMask(m_Bonus[m_iRoundCount].m_Round[m_iBonusRoundIndex].m_IsLines);
							m_FrameAni.SetFrameLoopAni(m_Bonus[m_iRoundCount].m_Round[m_iBonusRoundIndex].m_IsLines);
							SoundMgr.m_Instance.PlaySound(14);
							m_bIsScoreMove = false;
							// Multiplier bases above 1 are hidden on the slot (alpha 0) for
							// winning-line cells, since BonusIconBase animates those, and shown on
							// other cells. Cells at 1 or below keep their earlier m_BaseAlpha
							// value.
							for( i = 0; i < 15; i++)
							{
								if( m_Bonus[m_iRoundCount].m_Round[m_iBonusRoundIndex].m_IsLines[i] )
								{
									if( m_Bonus[m_iRoundCount].m_Round[m_iBonusRoundIndex].m_ExtraBase[i] > 1 )
									{
										m_BaseAlpha[i] = 0f;
										continue;
									}
								}
								if( m_Bonus[m_iRoundCount].m_Round[m_iBonusRoundIndex].m_ExtraBase[i] > 1 )
								{
									m_BaseAlpha[i] = 1f;
								}
							}
							m_Slot.SetBaseAlpha(m_BaseAlpha);
							m_BonusIconBase.SetBaseAni(m_Bonus[m_iRoundCount].m_Round[m_iBonusRoundIndex].m_IsLines, m_Bonus[m_iRoundCount].m_Round[m_iBonusRoundIndex].m_ExtraBase);
						}
						else if( Timer == 30 )
						{
							// A win above ten times the total bet plays sound 11: with a total bet
							// of 50, a win of 501 plays 11 and a win of 500 plays 10.
							if( m_Bonus[m_iRoundCount].m_Round[m_iBonusRoundIndex].m_iScore > m_GameControl.totalBetValue * 10 )
							{
								SoundMgr.m_Instance.PlaySound(11);
							}
							else
							{
								SoundMgr.m_Instance.PlaySound(10);
							}

							m_Score.SetScore(m_Bonus[m_iRoundCount].m_Round[m_iBonusRoundIndex].m_iScore);
							m_ParticleEffect.PlayParticle(m_Bonus[m_iRoundCount].m_Round[m_iBonusRoundIndex].m_iScore);
							m_Score.StartShow();
							m_Combo.SetNumber( m_iBonusRoundIndex + 1, true);

							// Wins above 500 keep the score display until frame 90 before the move
							// phase is checked; other wins keep it until frame 75.
							if( m_Bonus[m_iRoundCount].m_Round[m_iBonusRoundIndex].m_iScore > 500 )
							{
								m_ScoreParticleTick = 90;
							}
							else
							{
								m_ScoreParticleTick = 75;
							}
						}
						else if( Timer == 45)
						{
							// Frame 45 fades the animated bases. Frame 60 stops them and sets each
							// slot base to 1 for multipliers above 1 and to 0 otherwise.
							m_BonusIconBase.SetBaseAlphaAni();
						}
						else if( Timer == 60 )
						{
							for( i = 0; i < 15; i++)
							{
								if( m_Bonus[m_iRoundCount].m_Round[m_iBonusRoundIndex].m_ExtraBase[i] > 1 )
								{
									m_BaseAlpha[i] = 1f;
								}
								else
								{
									m_BaseAlpha[i] = 0f;
								}
							}
							m_Slot.SetBaseAlpha(m_BaseAlpha);
							m_BonusIconBase.StopBaseAni();
						}
						else if( Timer > m_ScoreParticleTick )
						{
							// Once the score has counted up, the score move and combo start on the
							// next frame, and nine frames later the particles fly off.
							// m_iParticleTick is reset to 0 for the next entry.
							if( !m_bIsScoreMove )
							{
								if( m_Score.IsRunOver_Add() )
								{
									m_iParticleTick++;
									if( m_iParticleTick == 1)
									{
										m_Score.SetScoreMove();
										m_Combo.SetPlay();
									}
									//要發射背景動畫和光
									else if( m_iParticleTick == 10 )
									{
										m_ParticleEffect.MoveToTarget();
										m_bIsScoreMove = true;
										m_iParticleTick = 0;
									}
								}
							}
							else
							{
								// When the move finishes, the win is added to scoreValue and step
								// 2 explodes the winning cells.
								if( m_Score.IsRunOver_Move() )
								{
									m_Score.Reset();
									m_GameAni.StopAni();
									m_FrameAni.CloseMask();
									m_ParticleEffect.Reset();
									m_GameControl.scoreValue += m_Bonus[m_iRoundCount].m_Round[m_iBonusRoundIndex].m_iScore;
									m_iCountingStep = 2;
									Timer = 0;
								}
							}
						}
					}
					else
					{
						// Ends the cascade: the index returns to 0 and the slot is marked idle
						// before step 3's 30-frame pause.
						m_iCountingStep = 3;
						m_iBonusRoundIndex = 0;
						m_Slot.m_enuStatus = SlotMgr.enuStatus.NO_ACTION;
						Timer = 0;
					}
				}
				//爆炸
				else if( m_iCountingStep == 2 )
				{
					Timer++;
					if( Timer == 1 )
					{
						// Winning-line cells are replaced by the next entry's icons and
						// multipliers. After frame 15, step 2 waits for the slot to go idle, then
						// scores that entry in step 1.
						m_Slot.SetExplodeTarget(m_Bonus[m_iRoundCount].m_Round[m_iBonusRoundIndex].m_IsLines, m_Bonus[m_iRoundCount].m_Round[m_iBonusRoundIndex+1].m_Icons, m_Bonus[m_iRoundCount].m_Round[m_iBonusRoundIndex+1].m_ExtraBase);
						m_Slot.StartExplodeDown(5f, 3);
						SoundMgr.m_Instance.PlaySound(15);
						m_Combo.Reset();
					}
					else if( Timer > 15 )
					{
						if( m_Slot.m_enuStatus == SlotMgr.enuStatus.NO_ACTION )
						{
							m_iBonusRoundIndex++;
							Timer = 0;
							m_iCountingStep = 1;
						}
					}
				}
				//爆炸回來
				else if( m_iCountingStep == 3)
				{
					Timer++;
					if( Timer == 30 )
					{
						// With two rounds, m_iRoundCount goes 0, 1, 2, and reaching m_Bonus.Count
						// sends the game to OVER.
						m_iRoundCount++;

						if( m_iRoundCount < m_Bonus.Count)
						{
							m_iCountingStep = 4;
							Timer = 0;

						}
						else
						{
							m_enuBonusGameStatus = enuBonusGameStatus.OVER;
							Timer = 0;
						}
					}
				}
				//新局
				else if( m_iCountingStep == 4 )
				{
					Timer ++;

					if( Timer == 1)
					{
						// The next round's banner shows at frame 1, and the reels roll again at
						// frame 90.
						m_RoundEffect.SetActive(true);
						m_BonusRound.SetStart(m_iRoundCount + 1);
					}
					else if( Timer == 90 )
					{
						m_enuBonusGameStatus = enuBonusGameStatus.ROLL;
						Timer = 0;
					}
				}
			}
			//結束
			else if( m_enuBonusGameStatus == enuBonusGameStatus.OVER)
			{
				Timer++;
				if( Timer == 1 )
				{
					SoundMgr.m_Instance.StopMusic( 0);
					SoundMgr.m_Instance.PlaySound(18);
					// The normal backgrounds get depths 9, 9 and 11 while they fade back in; frame
					// 71 restores them.
					m_BG[0].depth = 9;
					m_BG[1].depth = 9;
					m_BG[2].depth = 11;

					m_MsgGameOver.gameObject.SetActive(true);
					m_MsgGameOver.from = 0f;
					m_MsgGameOver.to = 2f;
					m_MsgGameOver.duration = 1f;
					m_MsgGameOver.ResetToBeginning();
					m_MsgGameOver.PlayForward();
					m_GameOverEffect.SetActive(true);

				}
				else if( Timer > 31 && Timer <= 71 )
				{
					// Frames 32 to 71 add 0.025 each, 40 steps totalling 1.0; frame 71 then sets
					// exact values.
					for( i = 0; i < m_BG.Length; i++)
					{
						m_BG[i].alpha += 0.025f;
					}

					if( Timer == 71 )
					{
						m_BG[0].depth = -1;
						m_BG[1].depth = -1;
						m_BG[2].depth = 10;
						for( i = 0; i < m_BG.Length; i++)
						{
							m_BG[i].alpha = 1f;
							m_BonusBG[i].alpha = 0f;
						}
						m_fTempAlpha = 0f;
						// Slot icons go fully transparent before onIconsBack, then fade in from
						// frame 96.
						for( i = 0; i < m_IconsAlpha.Length; i++)
						{
							m_IconsAlpha[i] = m_fTempAlpha;
						}
						m_Slot.SetAlpha(m_IconsAlpha);
						if( onIconsBack != null )
						{
							onIconsBack();
						}
					}
				}
				else if( Timer > 95 && Timer <= 180 )
				{
					// Frames 96 to 134 add 0.025 each, reaching about 0.975; frame 180 sets 1.
					if( Timer < 135 )
					{
						m_fTempAlpha += 0.025f;
						for( i = 0; i < m_IconsAlpha.Length; i++)
						{
							m_IconsAlpha[i] = m_fTempAlpha;
						}
						m_Slot.SetAlpha(m_IconsAlpha);
					}
					if( Timer == 120 )
					{
						m_MsgGameOver.from = 1f;
						m_MsgGameOver.to = 0f;
						m_MsgGameOver.duration = 2f;
						m_MsgGameOver.ResetToBeginning();
						m_MsgGameOver.PlayForward();
						m_3DFire.SetActive(false);
						m_FireEffect.SetActive(false);
						m_GameOverEffect.SetActive(false);

					}
					else if( Timer == 180 )
					{
							// Icons become fully opaque, the end callback runs, thunder stops and
							// the machine waits idle for the next SetBonus.
							m_fTempAlpha = 1f;
							for( i = 0; i < m_IconsAlpha.Length; i++)
							{
								m_IconsAlpha[i] = m_fTempAlpha;
							}
							m_Slot.SetAlpha(m_IconsAlpha);
							m_MsgGameOver.gameObject.SetActive(false);
							
							if( onBonusEnd != null )
							{
								onBonusEnd();
							}

							m_bIsPlayThunderSound = false;

							m_enuBonusGameStatus = enuBonusGameStatus.NO_ACTION;
							Timer = 0;
					}
				}
			}

			if( m_bIsPlayThunderSound )
			{
				PlayThunderSound();
			}
		}

		/// <summary>
		/// Sets the bonus.設定轉送分數資料
		/// </summary>
		public void SetBonus( List<NewGameData.BonusRound> bonus, bool[] bonusIcons, int stopTick)
		{
			// m_Bonus and m_BonusIcons now refer to the caller's list and array rather than
			// copies.
			m_Bonus.Clear();
			m_Bonus = bonus;
			m_BonusIcons = bonusIcons;
			m_iRoundCount = 0;

			// A positive stopTick turns on column-by-column stopping, with the delay taken from
			// SlotStopTick; zero or a negative value stops all columns at once.
			m_iStopTick = stopTick;
			if( m_iStopTick > 0 )
			{
				m_iStopTick = SlotStopTick;
			}
			else
			{
				m_iStopTick = 0;
			}
			
			m_enuBonusGameStatus = enuBonusGameStatus.START;
			Timer = 0;
			// Random.Range with ints excludes the upper bound, so the first thunder check comes at
			// 0 to 29.
			m_iP = Random.Range(0, 30);
			SoundTick = 0;
		}

		/// <summary>
		/// Bonuss the ani end.
		/// </summary>
		private void BonusAniEnd()
		{
			m_enuBonusGameStatus = enuBonusGameStatus.SHOW;
			Timer = 0;
		}

		/// <summary>
		/// At frame m_iP a thunder check runs. The first one (m_iP under 30) always plays sound 2.
		/// Later checks come every 120 to 149 frames and play the sound only when a 0 to 99 roll is
		/// under 50.
		/// </summary>
		private void PlayThunderSound()
		{
			SoundTick++;
			if( SoundTick == m_iP )
			{
				if( m_iP < 30 )
				{
					m_iP2 = 1;
				}
				else
				{
					m_iP2 = Random.Range(0, 100);
				}
				if( m_iP2 < 50)
				{
					SoundMgr.m_Instance.PlaySound(2);
				}
				
				m_iP = Random.Range(120, 150);
				SoundTick = 0;
			}
		}

		/// <summary>
		/// Update normally runs START, SHOW, ROLL, STOP, COUNTING, with COUNTING looping back to
		/// ROLL for each round, then OVER and back to NO_ACTION.
		/// </summary>
		public enum enuBonusGameStatus
		{
			NO_ACTION			= 0,	//無動作
			START				= 1,	//紅利轉盤離開(先轉離轉盤)
			SHOW				= 2,	//紅利轉盤進
			ROLL				= 3,	//轉落
			STOP				= 4,	//停止
			COUNTING			= 5,	//計算金額
			OVER				= 6,	//結束
		}

		public delegate void VoidDelegate();
	}
}

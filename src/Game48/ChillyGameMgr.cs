/*
 * Runs a bonus round driven by frames, in which six dishes sit on a rotating table and one dish
 * per round is picked to be eaten. ChillyGameInit resets state and deals the first round,
 * StartPlateShining starts a light that runs around the dishes, and tick moves through eAnimStep
 * one frame at a time. Several steps end in IDLE and wait for ChillyManAnimOver callbacks from the
 * animated character, which add score, advance m_ChillyGameNum and start the next state. A black
 * wipe masks each change of round, and at the end m_CallBack fires. ChillyGameActive(true) must be
 * set, or tick does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game48
{
	public class ChillyGameMgr : MonoBehaviour
	{
		/// <summary>
		/// States of the per-frame machine in tick. IDLE means it is waiting for a
		/// character-animation callback or for StartPlateShining.
		/// </summary>
		public enum eAnimStep
		{
			IDLE = 0,
			PLATE_SHINING = 1,
			PLATE_SHINING_DELAY = 2,
			DISH_ROTATING = 3,
			SPICYBAR_CHANGING = 4,
			ADD_SCORE = 5,
			BLACK_BG_01 = 6,
			BLACK_BG_02 = 7,
			DELAY_ChillyOver = 8
		}

		public delegate void m_delegate();

		public ChillyGameMgr.eAnimStep m_eAnimStep;

		public UIPanel m_UIPanel;

		public UISprite m_BlackBG;

		public ChillyUnit[] m_ChillyUnit = new ChillyUnit[6];

		public ChillyManAnim m_ChillyMan;

		public HotBarChartMgr m_HotBarChart;

		public SoundMgr m_SoundMgr;

		public ChillyWinNum m_ChillyWinNum;

		public ShowScoreAnim m_ScoreAnim;

		public Transform m_YamiTable;

		public UnitAnim m_ChillyEffect;

		public GameObject m_ScoreEffect;

		/// <summary>
		/// A closed path of 72 local positions around the table. The six dishes sit 12 points
		/// apart, at indices 0, 12, 24, 36, 48 and 60, and a rotation moves each dish one point per
		/// frame.
		/// </summary>
		private Vector3[] m_ItemPos = new Vector3[72]
		{
			new Vector3(37f, -67f, 0f),
			new Vector3(53f, -67.8f, 0f),
			new Vector3(70f, -68.7f, 0f),
			new Vector3(86f, -69.8f, 0f),
			new Vector3(103f, -71f, 0f),
			new Vector3(119f, -72f, 0f),
			new Vector3(135f, -73.5f, 0f),
			new Vector3(152f, -75f, 0f),
			new Vector3(168f, -76.5f, 0f),
			new Vector3(185f, -79f, 0f),
			new Vector3(201f, -82f, 0f),
			new Vector3(217f, -86f, 0f),
			new Vector3(232f, -91.5f, 0f),
			new Vector3(244f, -98f, 0f),
			new Vector3(256f, -105f, 0f),
			new Vector3(267f, -112f, 0f),
			new Vector3(278f, -120f, 0f),
			new Vector3(287f, -130f, 0f),
			new Vector3(292f, -142f, 0f),
			new Vector3(287f, -154f, 0f),
			new Vector3(278f, -164f, 0f),
			new Vector3(267f, -173f, 0f),
			new Vector3(256f, -180f, 0f),
			new Vector3(244f, -187f, 0f),
			new Vector3(232f, -193f, 0f),
			new Vector3(215f, -199f, 0f),
			new Vector3(198f, -203f, 0f),
			new Vector3(181f, -206f, 0f),
			new Vector3(163f, -208f, 0f),
			new Vector3(145f, -210f, 0f),
			new Vector3(128f, -211f, 0f),
			new Vector3(110f, -212f, 0f),
			new Vector3(92f, -213f, 0f),
			new Vector3(74f, -214f, 0f),
			new Vector3(56f, -215f, 0f),
			new Vector3(38f, -216f, 0f),
			new Vector3(20f, -216f, 0f),
			new Vector3(2f, -215.5f, 0f),
			new Vector3(-18f, -214.7f, 0f),
			new Vector3(-37f, -213.4f, 0f),
			new Vector3(-56f, -212.2f, 0f),
			new Vector3(-75f, -210.5f, 0f),
			new Vector3(-94f, -208.7f, 0f),
			new Vector3(-114f, -206.7f, 0f),
			new Vector3(-132f, -204.6f, 0f),
			new Vector3(-151f, -201.5f, 0f),
			new Vector3(-165f, -198.5f, 0f),
			new Vector3(-177f, -194.8f, 0f),
			new Vector3(-188f, -190f, 0f),
			new Vector3(-199f, -183.8f, 0f),
			new Vector3(-211f, -175.5f, 0f),
			new Vector3(-221f, -167f, 0f),
			new Vector3(-231f, -156f, 0f),
			new Vector3(-235f, -142f, 0f),
			new Vector3(-232f, -131f, 0f),
			new Vector3(-225f, -121f, 0f),
			new Vector3(-217f, -112f, 0f),
			new Vector3(-208f, -105f, 0f),
			new Vector3(-198f, -98f, 0f),
			new Vector3(-185f, -91f, 0f),
			new Vector3(-169f, -84.5f, 0f),
			new Vector3(-154f, -80f, 0f),
			new Vector3(-137f, -77f, 0f),
			new Vector3(-120f, -76f, 0f),
			new Vector3(-103f, -75f, 0f),
			new Vector3(-86f, -74f, 0f),
			new Vector3(-68f, -73f, 0f),
			new Vector3(-50f, -72f, 0f),
			new Vector3(-32f, -71f, 0f),
			new Vector3(-16f, -70f, 0f),
			new Vector3(2f, -69f, 0f),
			new Vector3(20f, -68f, 0f)
		};

		private List<int> m_ChillyList = new List<int>();

		private bool m_isPlaying;

		private int m_ChillyGameNum;

		/// <summary>
		/// Sum of the award values collected over the rounds so far. It is shown through
		/// m_ChillyWinNum and passed to the final score display.
		/// </summary>
		private int m_WinChillyScoreTimes;

		private int m_NowChillyUnitNum;

		private int m_LightCount;

		/// <summary>
		/// One-based slot (1..6) of the dish that the light stops on this round.
		/// m_ChillyUnit[m_TargetIndex - 1] holds that dish.
		/// </summary>
		private int m_TargetIndex = 1;

		private int m_DelayShineTime;

		/// <summary>
		/// Frames of rotation still left, at one path point per frame. It is (7 - target) * 12, or
		/// 0 when the target is slot 1, which is already in place.
		/// </summary>
		private int m_DishMoveTime_Total;

		private int m_iTimer;

		private int SetIndex_X;

		private Vector3 SetVec3 = Vector3.zero;

		public ChillyGameMgr.m_delegate m_CallBack;

		/// <summary>
		/// Values already dealt to dishes this round, so that GetRandomAward never repeats a value
		/// on the table.
		/// </summary>
		private List<int> m_tRanList = new List<int>();

		private int m_TempRanNum;

		/// <summary>
		/// Called once per frame. The character, effect and bar chart keep animating even in IDLE,
		/// because their finished animations are what move the state machine on.
		/// </summary>
		public void tick()
		{
			if (!m_isPlaying)
			{
				return;
			}
			m_ChillyMan.tick();
			m_ChillyEffect.tick();
			m_HotBarChart.tick();
			if (m_eAnimStep == ChillyGameMgr.eAnimStep.IDLE)
			{
				return;
			}
			if (m_eAnimStep == ChillyGameMgr.eAnimStep.PLATE_SHINING)
			{
				m_iTimer++;
				// The light steps to the next dish once every m_DelayShineTime frames. m_iTimer is
				// reset at every state change, so this equality test lines up with it.
				if (m_iTimer == m_DelayShineTime)
				{
					m_SoundMgr.PlaySound(SoundMgr.eSoundKey.S_Chilly_Rotation_Loop);
					// Turns off the previous dish and lights the current one. GetUnitIndex wraps
					// -1 to 5 for the first step, because dish 0 was already lit during setup.
					m_ChillyUnit[GetUnitIndex(m_NowChillyUnitNum - 1)].SetLight(false);
					m_ChillyUnit[GetUnitIndex(m_NowChillyUnitNum)].SetLight(true);
					m_NowChillyUnitNum++;
					m_LightCount++;
					m_iTimer = 0;
					if (m_NowChillyUnitNum == 6)
					{
						m_NowChillyUnitNum = 0;
					}
					// Step k lights dish (k - 1) mod 6. After 6 steps the light speeds up to 5
					// frames, 4 steps before the end it slows back to 15, and at step 30 + target
					// it has lit dish target - 1, since 30 is a multiple of 6. Example: target 3
					// speeds up at 6, slows at 29 and stops on dish 2 at step 33.
					if (m_LightCount == 6)
					{
						m_DelayShineTime = 5;
					}
					else if (m_LightCount == 30 + m_TargetIndex - 4)
					{
						m_DelayShineTime = 15;
					}
					else if (m_LightCount == 30 + m_TargetIndex)
					{
						m_ChillyEffect.transform.localPosition = m_ChillyUnit[m_TargetIndex - 1].transform.localPosition;
						m_ChillyEffect.isPlayAnim(true, false);
						m_SoundMgr.PlaySound(SoundMgr.eSoundKey.S_Chilly_Selected_Loop);
						m_eAnimStep = ChillyGameMgr.eAnimStep.PLATE_SHINING_DELAY;
					}
				}
			}
			else if (m_eAnimStep == ChillyGameMgr.eAnimStep.PLATE_SHINING_DELAY)
			{
				m_iTimer++;
				if (m_iTimer == 20)
				{
					m_iTimer = 0;
					m_eAnimStep = ChillyGameMgr.eAnimStep.IDLE;
					// When no rotation is needed (target 1), this skips DISH_ROTATING. It hides
					// the picked dish and starts the eating animation with this round's value.
					if (m_DishMoveTime_Total <= 0)
					{
						m_ChillyUnit[m_TargetIndex - 1].SetShowState(false);
						m_ChillyMan.PlayChillyManAnim("EatFood", m_ChillyList[m_ChillyGameNum]);
					}
					else
					{
						m_eAnimStep = ChillyGameMgr.eAnimStep.DISH_ROTATING;
					}
				}
			}
			else if (m_eAnimStep == ChillyGameMgr.eAnimStep.DISH_ROTATING)
			{
				if (m_DishMoveTime_Total > 0)
				{
					for (SetIndex_X = 0; SetIndex_X < m_ChillyUnit.Length; SetIndex_X++)
					{
						// The path index of dish i runs from i*12 + 1 on the first frame to i*12 +
						// (7 - target)*12 on the last. So the target dish ends at 72, which wraps
						// to 0, where dish 0 sat. Example: target 3 gives 48 frames, and dish 2
						// moves from 24 to 0. The largest value is 120, which is why one wrap in
						// GetPosIndex is enough.
						m_ChillyUnit[SetIndex_X].SetUnitPos(m_ItemPos[GetPosIndex(SetIndex_X * 12 + ((7 - m_TargetIndex) * 12 - m_DishMoveTime_Total + 1))]);
						// Dishes take depth 2 on path indices 18..53 and depth 1 elsewhere. This
						// matches the starting depths given in ChillyGameInit and
						// SetNextChillyRound. Crossing index 18 or 53 flips the depth.
						if (GetPosIndex(SetIndex_X * 12 + ((7 - m_TargetIndex) * 12 - m_DishMoveTime_Total + 1)) == 18)
						{
							m_ChillyUnit[SetIndex_X].SetSpriteDepth(2);
						}
						else if (GetPosIndex(SetIndex_X * 12 + ((7 - m_TargetIndex) * 12 - m_DishMoveTime_Total + 1)) == 53)
						{
							m_ChillyUnit[SetIndex_X].SetSpriteDepth(1);
						}
					}
					// The table turns 4 degrees for every path point the dishes move.
					SetVec3.z -= 4f;
					m_YamiTable.localEulerAngles = SetVec3;
					m_DishMoveTime_Total--;
				}
				else
				{
					m_eAnimStep = ChillyGameMgr.eAnimStep.IDLE;
					m_ChillyUnit[m_TargetIndex - 1].SetShowState(false);
					m_ChillyMan.PlayChillyManAnim("EatFood", m_ChillyList[m_ChillyGameNum]);
				}
			}
			else if (m_eAnimStep == ChillyGameMgr.eAnimStep.ADD_SCORE)
			{
				m_iTimer++;
				// The win counter updates 25 frames after the reaction ends. At 40 frames the
				// black wipe starts, with full alpha and an empty fill.
				if (m_iTimer == 25)
				{
					m_ChillyWinNum.SetWinNum(m_WinChillyScoreTimes);
				}
				else if (m_iTimer == 40)
				{
					m_iTimer = 0;
					m_eAnimStep = ChillyGameMgr.eAnimStep.BLACK_BG_01;
					m_BlackBG.alpha = 1f;
					m_BlackBG.fillAmount = 0f;
				}
			}
			else if (m_eAnimStep == ChillyGameMgr.eAnimStep.BLACK_BG_01)
			{
				m_iTimer++;
				// Frames 1..9 fill the overlay in steps of 0.1, and frame 10 forces it to exactly
				// 1 so that float drift cannot leave a gap.
				if (m_iTimer < 10)
				{
					m_BlackBG.fillAmount += 0.1f;
				}
				else if (m_iTimer == 10)
				{
					m_BlackBG.fillAmount = 1f;
					m_BlackBG.alpha = 1f;
					// While the screen is fully covered, the eaten dish is shown again and the
					// next round's dishes are dealt. Frames 11..29 hold the cover before the
					// reveal.
					m_ChillyUnit[m_TargetIndex - 1].SetShowState(true);
					m_ChillyMan.SetDishFoodClose();
					SetNextChillyRound();
				}
				else if (m_iTimer == 30)
				{
					m_iTimer = 0;
					m_eAnimStep = ChillyGameMgr.eAnimStep.BLACK_BG_02;
				}
			}
			else if (m_eAnimStep == ChillyGameMgr.eAnimStep.BLACK_BG_02)
			{
				m_iTimer++;
				// This mirrors BLACK_BG_01: it empties the overlay over 10 frames, waits until
				// frame 30, then starts the light for the new round.
				if (m_iTimer < 10)
				{
					m_BlackBG.fillAmount -= 0.1f;
				}
				else if (m_iTimer == 10)
				{
					m_BlackBG.fillAmount = 0f;
					m_BlackBG.alpha = 0f;
				}
				else if (m_iTimer == 30)
				{
					m_iTimer = 0;
					m_eAnimStep = ChillyGameMgr.eAnimStep.IDLE;
					StartPlateShining();
				}
			}
			else if (m_eAnimStep == ChillyGameMgr.eAnimStep.DELAY_ChillyOver)
			{
				m_iTimer++;
				// After a 15-frame pause, music stops and the owner's callback is invoked, if one
				// is set.
				if (m_iTimer == 15)
				{
					m_iTimer = 0;
					m_eAnimStep = ChillyGameMgr.eAnimStep.IDLE;
					m_SoundMgr.StopMusic(0, true);
					if (m_CallBack != null)
					{
						m_CallBack();
					}
				}
			}
		}

		public void ChillyGameActive(bool _Active)
		{
			// Activation only sets the flag and shows the panel. Deactivation also puts the last
			// picked dish back on view, closes the dish food, turns off the fire effect and hides
			// the panel.
			if (_Active)
			{
				m_isPlaying = true;
				m_UIPanel.alpha = 1f;
				return;
			}
			m_isPlaying = false;
			if (m_ChillyUnit != null)
			{
				m_ChillyUnit[m_TargetIndex - 1].SetShowState(true);
			}
			m_ChillyMan.SetDishFoodClose();
			m_HotBarChart.SetFireEffect(false);
			m_UIPanel.alpha = 0f;
		}

		/// <summary>
		/// Sets up the first round. _AwardList gives one award value per round, in play order, and
		/// it must not be empty because entry 0 is read at once. Dish slots are reset to base path
		/// positions and the table angle is set to 0. The light is not started here:
		/// StartPlateShining does that.
		/// </summary>
		public void ChillyGameInit(List<int> _AwardList, long _BetMoney)
		{
			ResetValue();
			m_SoundMgr.PlayMusic(SoundMgr.eSoundKey.M_Chilly, 0, true);
			m_ChillyList.Clear();
			m_ChillyWinNum.SetWinNum(m_WinChillyScoreTimes);
			m_tRanList.Clear();
			for (SetIndex_X = 0; SetIndex_X < _AwardList.Count; SetIndex_X++)
			{
				m_ChillyList.Add(_AwardList[SetIndex_X]);
			}
			m_tRanList.Add(m_ChillyList[m_ChillyGameNum]);
			// Random.Range with int arguments excludes the upper bound, so the target slot is
			// 1..6.
			m_TargetIndex = Random.Range(1, 7);
			if (7 - m_TargetIndex == 6)
			{
				m_DishMoveTime_Total = 0;
			}
			else
			{
				m_DishMoveTime_Total = (7 - m_TargetIndex) * 12;
			}
			for (SetIndex_X = 0; SetIndex_X < m_ChillyUnit.Length; SetIndex_X++)
			{
				m_ChillyUnit[SetIndex_X].SetUnitPos(m_ItemPos[SetIndex_X * 12]);
				if (SetIndex_X == m_TargetIndex - 1)
				{
					m_ChillyUnit[SetIndex_X].SetChillyUnit(m_ChillyList[m_ChillyGameNum]);
				}
				else
				{
					m_ChillyUnit[SetIndex_X].SetChillyUnit(GetRandomAward(1));
				}
				// Dishes 0, 1 and 5 start on path indices 0, 12 and 60, which lie on the depth-1
				// part of the path. Dishes 2..4 lie on indices 18..53.
				if (SetIndex_X < 2 || SetIndex_X == 5)
				{
					m_ChillyUnit[SetIndex_X].SetSpriteDepth(1);
				}
				else
				{
					m_ChillyUnit[SetIndex_X].SetSpriteDepth(2);
				}
			}
			m_ChillyUnit[0].SetLight(true);
			m_HotBarChart.BarChartReset();
			m_ChillyMan.PlayChillyManAnim("Standby", 999);
			SetVec3.z = 0f;
			m_YamiTable.localEulerAngles = SetVec3;
		}

		/// <summary>
		/// Deals the round at m_ChillyGameNum while the black overlay covers the screen. It picks a
		/// new target and resets dish positions the way ChillyGameInit does, but it draws decoy
		/// values from 1..20 instead of 1..15.
		/// </summary>
		private void SetNextChillyRound()
		{
			if (m_ScoreEffect.activeSelf)
			{
				m_ScoreEffect.SetActive(false);
			}
			m_tRanList.Clear();
			m_tRanList.Add(m_ChillyList[m_ChillyGameNum]);
			m_TargetIndex = Random.Range(1, 7);
			// An offset of 1..5 from the target, wrapped by GetUnitIndex, which always lands on a
			// different dish.
			int zeroOffset = Random.Range(1, 6);
			m_DishMoveTime_Total = (7 - m_TargetIndex) * 12;
			if (7 - m_TargetIndex == 6)
			{
				m_DishMoveTime_Total = 0;
			}
			else
			{
				m_DishMoveTime_Total = (7 - m_TargetIndex) * 12;
			}
			for (SetIndex_X = 0; SetIndex_X < m_ChillyUnit.Length; SetIndex_X++)
			{
				m_ChillyUnit[SetIndex_X].SetUnitPos(m_ItemPos[SetIndex_X * 12]);
				// If this round's value is 0, only the target shows 0. Otherwise the target shows
				// the value, the dish zeroOffset slots after it shows 0, and the rest show
				// distinct random values.
				if (m_ChillyList[m_ChillyGameNum] == 0)
				{
					if (SetIndex_X == m_TargetIndex - 1)
					{
						m_ChillyUnit[SetIndex_X].SetChillyUnit(m_ChillyList[m_ChillyGameNum]);
					}
					else
					{
						m_ChillyUnit[SetIndex_X].SetChillyUnit(GetRandomAward(2));
					}
				}
				else if (SetIndex_X == m_TargetIndex - 1)
				{
					m_ChillyUnit[SetIndex_X].SetChillyUnit(m_ChillyList[m_ChillyGameNum]);
				}
				else if (SetIndex_X == GetUnitIndex(m_TargetIndex - 1 + zeroOffset))
				{
					m_ChillyUnit[SetIndex_X].SetChillyUnit(0);
				}
				else
				{
					m_ChillyUnit[SetIndex_X].SetChillyUnit(GetRandomAward(2));
				}
				if (SetIndex_X < 2 || SetIndex_X == 5)
				{
					m_ChillyUnit[SetIndex_X].SetSpriteDepth(1);
				}
				else
				{
					m_ChillyUnit[SetIndex_X].SetSpriteDepth(2);
				}
			}
			m_ChillyUnit[0].SetLight(true);
		}

		/// <summary>
		/// Restarts the light from dish 0 with a 15-frame step and a zero step count, which the
		/// thresholds in PLATE_SHINING count from.
		/// </summary>
		public void StartPlateShining()
		{
			m_NowChillyUnitNum = 0;
			m_LightCount = 0;
			m_DelayShineTime = 15;
			m_eAnimStep = ChillyGameMgr.eAnimStep.PLATE_SHINING;
		}

		/// <summary>
		/// Handles the animation events that the character reports. The two eating events add
		/// score. The "_Over" events advance the round and choose the next animation or state.
		/// </summary>
		public void ChillyManAnimOver(string _State)
		{
			if (_State == "EatChilly")
			{
				m_WinChillyScoreTimes += GetScoreValue(m_ChillyList[m_ChillyGameNum]);
				m_HotBarChart.StartBarChartAnim(m_ChillyList[m_ChillyGameNum]);
			}
			else if (_State == "DrinkBeer")
			{
				m_WinChillyScoreTimes += GetScoreValue(m_ChillyList[m_ChillyGameNum]);
				m_HotBarChart.StartBarChartAnim(m_ChillyList[m_ChillyGameNum]);
			}
			else if (_State == "Drink_Over")
			{
				// This path skips ADD_SCORE and goes straight to the black wipe that deals the
				// next round.
				m_ChillyGameNum++;
				m_ChillyMan.PlayChillyManAnim("Standby", 999);
				m_eAnimStep = ChillyGameMgr.eAnimStep.BLACK_BG_01;
				m_BlackBG.alpha = 1f;
				m_BlackBG.fillAmount = 0f;
			}
			else if (_State == "EatChilly_Over")
			{
				m_ChillyGameNum++;
				// m_ChillyGameNum now counts the finished rounds. After the last entry of the list
				// the character plays "Dead" instead of "Reaction".
				if (m_ChillyGameNum < m_ChillyList.Count)
				{
					m_ChillyMan.PlayChillyManAnim("Reaction", 999);
				}
				else
				{
					m_ChillyMan.PlayChillyManAnim("Dead", 999);
				}
			}
			else if (_State == "Reaction_Over")
			{
				m_ChillyMan.PlayChillyManAnim("Standby", 999);
				m_eAnimStep = ChillyGameMgr.eAnimStep.ADD_SCORE;
				m_ScoreEffect.SetActive(true);
				m_SoundMgr.PlaySound(SoundMgr.eSoundKey.S_Chilly_Win_Loop);
			}
			else if (_State == "Dead_Over")
			{
				// With no winnings the score display is skipped. Otherwise ScorePlayOver is
				// expected to move the machine on to DELAY_ChillyOver.
				if (m_WinChillyScoreTimes > 0)
				{
					m_ScoreAnim.ShowScore("ShowScore", "ChillyGame", m_WinChillyScoreTimes, true);
				}
				else
				{
					m_eAnimStep = ChillyGameMgr.eAnimStep.DELAY_ChillyOver;
				}
			}
		}

		public void ScorePlayOver()
		{
			m_eAnimStep = ChillyGameMgr.eAnimStep.DELAY_ChillyOver;
		}

		private void ResetValue()
		{
			m_ChillyGameNum = 0;
			m_WinChillyScoreTimes = 0;
			m_NowChillyUnitNum = 0;
			m_TargetIndex = 1;
			m_LightCount = 0;
			m_iTimer = 0;
			for (SetIndex_X = 0; SetIndex_X < m_ChillyUnit.Length; SetIndex_X++)
			{
				m_ChillyUnit[SetIndex_X].ChillyUnitReset();
			}
			// Tilts the table 73 degrees on X. The Z rotation is kept in SetVec3, and
			// DISH_ROTATING changes it.
			SetVec3.x = 73f;
			m_YamiTable.localEulerAngles = SetVec3;
			m_ChillyEffect.isPlayAnim(false, true);
			m_ScoreEffect.SetActive(false);
			m_ChillyMan.ResetValue();
		}

		/// <summary>
		/// Wraps a path index into 0..71 by adding or subtracting 72 once. So inputs must lie
		/// within -72..143.
		/// </summary>
		private int GetPosIndex(int _Num)
		{
			if (_Num < 0)
			{
				return _Num + 72;
			}
			if (_Num > 71)
			{
				return _Num - 72;
			}
			return _Num;
		}

		/// <summary>
		/// Wraps a dish index into 0..5 by adding or subtracting 6 once.
		/// </summary>
		private int GetUnitIndex(int _Num)
		{
			if (_Num < 0)
			{
				return _Num + 6;
			}
			if (_Num > 5)
			{
				return _Num - 6;
			}
			return _Num;
		}

		/// <summary>
		/// The last entry of the award list scores 0. It is checked before m_ChillyGameNum is
		/// advanced. Example: [5, 8, 3] scores 5 + 8 + 0 = 13.
		/// </summary>
		private int GetScoreValue(int _Num)
		{
			if (m_ChillyGameNum + 1 == m_ChillyList.Count)
			{
				return 0;
			}
			return _Num;
		}

		/// <summary>
		/// Mode 1 draws from 1..15 and mode 2 from 1..20. The upper bound is excluded. Draws are
		/// repeated until they miss m_tRanList, and the result is then recorded, so no two values
		/// on the table repeat.
		/// </summary>
		private int GetRandomAward(int _RanState)
		{
			if (_RanState == 1)
			{
				m_TempRanNum = Random.Range(1, 16);
			}
			else if (_RanState == 2)
			{
				m_TempRanNum = Random.Range(1, 21);
			}
			while (m_tRanList.Contains(m_TempRanNum))
			{
				if (_RanState == 1)
				{
					m_TempRanNum = Random.Range(1, 16);
				}
				else if (_RanState == 2)
				{
					m_TempRanNum = Random.Range(1, 21);
				}
			}
			m_tRanList.Add(m_TempRanNum);
			return m_TempRanNum;
		}
	}
}

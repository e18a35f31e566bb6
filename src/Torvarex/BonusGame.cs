/*
 * Runs a multi-round bonus mini-game as a tick-driven state machine over enumGameStep,
 * coordinating reel, icon, spine, box and score components that Start finds under this transform.
 * initBonusGame resets state, loads each round's grid and bonus type from GameRoot's data, sets
 * the box multipliers and prepares round 0. OnSceneOverToPlay then enters Play, and an outside
 * caller must keep calling tick and must call OnBarStop when the reels are ready to stop. A round
 * moves through Play, then PlaySmoke or ReadyStop, then an optional Wait, UnLock and UnLockPanel,
 * then Score, BoxScore and NextRound, where the head of BonusData and m_aryBonusType is consumed.
 * When no rounds remain, or the mission list reports the bonus over, OverGame plays the ending and
 * m_FUNOVER is raised through onOver.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

namespace Torvarex
{
	public class BonusGame : MonoBehaviour
	{
		/// <summary>
		/// Parameterless callback type for m_FUNOVER, which is raised from onOver after m_GameOver
		/// reports its end.
		/// </summary>
		public delegate void FUNDEF_BonusOver ();

		public event FUNDEF_BonusOver m_FUNOVER;

		// workflow:遊戲流程
		private enum enumGameStep
		{
			Idle,
			NewGameAndReset,
			SetData,
			Play,
			/// <summary>
			/// ReadyStop only counts ticks; the game leaves it when an outside caller invokes
			/// OnBarStop.
			/// </summary>
			ReadyStop,
			PlaySmoke, //炸樓動畫
			UnLock,
			UnLockPanel, //二樓解鎖切換
			Score,
			BoxScore, //打開寶箱累積贏分
			NextRound, //進入下一輪
			OverGame, //小遊戲結束
			/// <summary>
			/// Entered from OnBarStop when the mission list flags a lock and the panel unlock has
			/// not played yet; tick moves on to UnLock after 15 ticks.
			/// </summary>
			Wait,
		}

		/// <summary>
		/// Current step. It changes through setGameStep, except in Reset, and setGameStep zeroes
		/// m_iTick so each step's timeline starts counting from 1.
		/// </summary>
		private enumGameStep m_eGameStep = enumGameStep.Idle;
		//寶箱崩塌
		private CBroken2f m_BrokenAni;
		//箱子搖動
		private CBoxMoveShake m_BoxMoveShake;
		//金龍
		private CSpine m_Spine;
		//滾輪
		private CBonusMachine m_BonusMachine;
		//寶箱乘數
		private CBonusMultipleNum m_MultipleNum;
		//已停住icon動畫
		private CBonusIconAni m_BonusIconAni;
		//清單
		private CMissionList m_MissionList;

		/// <summary>
		/// One grid per round, taken from GameRoot's data; index 0 is the current round and
		/// OnNewRound removes it after the round. getSmokeIndex picks among entries equal to 3, and
		/// NextRound turns entries equal to 2 into keys.
		/// </summary>
		private List<List<int>> BonusData = new List<List<int>>();
		/// <summary>
		/// Bonus type per round, kept parallel to BonusData and consumed with it; each round copies
		/// its value into m_MissionList.m_iBonusType.
		/// </summary>
		private List<int> m_aryBonusType = new List<int>();	
		//鎖定:雙樓層、封印、寶箱乘數
		private List<bool> m_LockSeat = new List<bool>(){ false, false, false, 
			false, false, false, };
		/// <summary>
		/// One flag per seal lock, set during UnLock; aryLockSeat maps lock i to seat 0, 2, 3 or 5
		/// of m_LockSeat.
		/// </summary>
		private List<bool> m_LockShine = new List<bool>(){ false, false, false, false, };
		//封印連線
		private List<bool> m_LockKey = new List<bool>(){ false, false, false, false,
			false, false, false, false,
			false, false, false, false,
		};
		//未解鎖:上左寶箱，封印1，滿軸
		private List<int> m_aryUnLock = new List<int>(){ 1, 0, 1, 1, 0, 1, };

		/// <summary>
		/// Per-slot flag that setAddMultiples sets and resetMultiples clears once that box's win is
		/// banked; while it is set, opening the box plays the raised multiplier.
		/// </summary>
		private List<bool> m_bBoxRed = new List<bool> ();
		/// <summary>
		/// Current multiplier per box slot. setInitMultiples restores 15, 8, 5, 3 and
		/// setAddMultiples multiplies in place, so boosts compound across rounds until
		/// initBonusGame runs again: a factor of 2 in two rounds takes 15 to 30 and then to 60.
		/// </summary>
		private List<int> m_aryBoxNowMultiple = new List<int>(){ 0, 0, 0, 0, };//寶箱乘數
		private UISprite[] m_aryLock;
		public UISprite[] m_slotBg;
		private UISprite m_Frame2f;
		private UISprite[] m_ary1Frame = new UISprite[2];
		private CAlphaFrame[] m_FrameRedAlpha = new CAlphaFrame[2];
		public CGameOverAni m_GameOver;
		public CRunScore m_Score;
		public CParticleEffect m_ParticleEffect;
		private Animator m_boxUp;
		private Animator m_BonusShake;

		public bool m_bUnLockPanel = false;
		public bool m_bFirstUnLock = false;

		/// <summary>
		/// Reel mode passed to m_BonusMachine.Play: 0 before the second floor is unlocked, 1 for
		/// the round replayed right after the unlock, 2 for later rounds once unlocked, and 3 after
		/// a type 4 round, when m_LockKey is passed along.
		/// </summary>
		private int m_iBarType = 0;
		/// <summary>
		/// Ticks elapsed in the current step or sub-step. Steps compare it to fixed values, so an
		/// action tied to a value the counter jumps past never fires.
		/// </summary>
		private int m_iTick = 0;
		private int m_iScoreStep = 0;
		private long m_iRoundWin = 0;
		/// <summary>
		/// Sub-step 0 to 4 of BoxScore, following the order drop and show keys, open box, count up,
		/// fade, bank.
		/// </summary>
		private int m_iBoxScoreStep = 0;
		/// <summary>
		/// Count of boxes opened so far this round. It selects the box animation, and through
		/// getBoxOpenIndex and getNowChange it also indexes the box art and the multiplier slots.
		/// </summary>
		private int m_iNowBox = 0;
		/// <summary>
		/// Key index after the last one shown; it is fed back to getBonusKeyAni so each box
		/// continues from where the previous one stopped.
		/// </summary>
		private int m_iNowIndex = 0;
		/// <summary>
		/// Seat chosen when PlaySmoke starts, and the target of every smoke action in that step.
		/// </summary>
		private int m_iSmoke = 0;
		/// <summary>
		/// Value given to initBonusGame; in test mode, 10 makes PlaySmoke read smoke seats from
		/// m_Data instead of picking at random.
		/// </summary>
		private int m_iclick = 0;
		private List<bool> keyAni;
		/// <summary>
		/// Seat in m_LockSeat for each of the four locks; the UnLock case of setGameStep hard codes
		/// the same mapping.
		/// </summary>
		private int[] aryLockSeat = new int[4] { 0, 2, 3, 5 };
		/// <summary>
		/// Set by setNewRound when a type 1 round on bar type 0 has no 3 among its first six
		/// entries. The round is then played as type 0, and its smoke plays in the bar type 1
		/// replay.
		/// </summary>
		private bool bFloor2Smoke;

		/// <summary>
		/// Looks up child components by fixed paths and subscribes to their callbacks. Reset and
		/// initBonusGame use m_aryLock, m_FrameRedAlpha and the other references filled here, so
		/// they must run after Start.
		/// </summary>
		void Start ()
		{
			//寶箱
			m_BonusIconAni = transform.Find ("BonusAniPanel").GetComponent<CBonusIconAni> ();
			m_BonusMachine = transform.Find ("Game").GetComponent<CBonusMachine> ();

			//寶箱乘數數字
			m_MultipleNum = transform.Find ("BonusAniPanel/BoxNumWidget").GetComponent<CBonusMultipleNum> ();

			m_ary1Frame [0] = transform.Find ("BonusFrame/Frame1fBg").GetComponent<UISprite> ();
			m_ary1Frame [1] = transform.Find ("BonusAniPanel/BonusFrame/Frame1f").GetComponent<UISprite> ();
			m_Frame2f = transform.Find ("BonusAniPanel/BonusFrame/Frame2f").GetComponent<UISprite> ();

			//火龍
			m_Spine = transform.Find ("spineWidget").GetComponent<CSpine> ();
			// OnSpineAni reacts to spine state 2 by playing the multiplier numbers and the red
			// frame fades.
			m_Spine.m_FUNAniState += OnSpineAni;

			//封印破壞動畫
			m_boxUp = transform.Find ("BonusAniPanel/dragon_fall/gold_box").GetComponent<Animator> ();
			m_boxUp.enabled = false;

			m_BonusShake = transform.Find ("Container").GetComponent<Animator> ();
			m_BonusShake.enabled = false;

			//寶箱下降與搖動
			m_BoxMoveShake = transform.Find ("BonusAniPanel/BoxShake").GetComponent<CBoxMoveShake> ();
			// When the box drop ends, OnDragonLower opens the box and restarts the m_boxUp
			// animator.
			m_BoxMoveShake.m_FUNEnd += OnDragonLower;
			m_BoxMoveShake.m_FUNStart += OnBoxDownStart;

			//破壞的粒子
			m_BrokenAni = transform.Find ("BonusAniPanel/Broken").GetComponent<CBroken2f> ();

			for (int i = 0; i < 2; i++) {
				m_FrameRedAlpha [i] = transform.Find ("BonusAniPanel/BonusFrame/FrameRed" + i).GetComponent<UISprite> ().gameObject.AddComponent<CAlphaFrame> ();
				// Prepares both red frame overlays; OnSpineAni fades them in for type 4 rounds and
				// NextRound fades them out.
				m_FrameRedAlpha [i].setAlphaPlayTime (0f, 30);
			}

			// The end callback of the ending animation is what raises m_FUNOVER, through onOver.
			m_GameOver.m_FUNEnd += onOver;

			//初始為滿軸
			m_aryLock = new UISprite[4];
			for (int i = 0; i < 4; i++) {
				m_aryLock [i] = transform.Find ("BonusAniPanel/Lock/lock" + i).GetComponent<UISprite> ();
			}

			m_bUnLockPanel = false;
			m_bFirstUnLock = false;

			m_bBoxRed = new List<bool>{ false, false, false, false };
		}

		///金龍
		public void PlaySpine ()
		{
			m_Spine.initBonusGame ();
		}

		public void SpineAlpha ()
		{
			m_Spine.SpineAlpha ();
		}

		public void BoxNumAlpha ()
		{
			m_MultipleNum.playInGameAlpha (0f, 1f, 10);
		}

		/// <summary>
		/// Entry point after the scene transition: Play starts the music and spins the reels in the
		/// mode setNewRound stored.
		/// </summary>
		public void OnSceneOverToPlay ()
		{
			setGameStep (enumGameStep.Play);
		}

		//bar開始
		public void OnBarStart ()
		{
		}

		/// 預備停止
		public void OnBarStop ()
		{
			m_BonusIconAni.setkeyWidgetFadeOut ();
			m_BonusIconAni.StopIconSmoke ();

			// A flagged lock that has not been unlocked yet on this panel goes to Wait and then
			// UnLock; otherwise scoring starts directly.
			if (m_MissionList._bBonusLock) {
				if (!m_bFirstUnLock) {
					setGameStep (enumGameStep.Wait);
				} else {
					setGameStep (enumGameStep.Score);
				}
			} else {
				setGameStep (enumGameStep.Score);
			}
		}

		//進入結束動畫
		private void onOver ()
		{
			if (m_FUNOVER != null) {
				m_FUNOVER ();
			}
		}

		/// <summary>
		/// Returns frames, multiplier numbers, box and spine animations to their resting state;
		/// round data is left to Reset and initBonusGame.
		/// </summary>
		public void ResetFrame ()
		{
			m_FrameRedAlpha [0].reset ();
			m_FrameRedAlpha [1].reset ();
			m_MultipleNum.ResetMultiple ();
			m_MultipleNum.exitBonus ();
			m_BoxMoveShake.GameOver ();
			m_Spine.LeaveBonus ();
			m_Spine.StopFireAni ();
			m_boxUp.enabled = false;
			m_BonusIconAni.setkeyWidgetAlpha1 ();
		}

		//換輪重置
		private void OnNewRound ()
		{
			// Clears the per-round counters and drops the finished round from the head of both
			// lists, so BonusData[0] becomes the next round. NextRound calls this only after a
			// round has been played from index 0.
			m_iBoxScoreStep = 0;
			m_iRoundWin = 0;
			m_iScoreStep = 0;
			m_iNowBox = 0;
			m_iNowIndex = 0;

			BonusData.RemoveAt (0);
			m_aryBonusType.RemoveAt (0);
		}

		public void Reset ()
		{
			// Puts counters back, sets the step to Idle and restores all four locks with sprite
			// BG_06_a. m_LockSeat, m_aryUnLock and the multipliers are left for setNewRound and
			// initBonusGame to set.
			m_Score.Reset ();
			m_ParticleEffect.Reset ();
			m_iBarType = 0;
			m_iRoundWin = 0;
			m_iTick = 0;
			m_iBoxScoreStep = 0;
			m_iScoreStep = 0;
			m_iNowBox = 0;
			m_iNowIndex = 0;
			m_eGameStep = enumGameStep.Idle;

			//初始為滿軸
			for (int i = 0; i < m_aryLock.Length; i++) {
				m_aryLock [i].gameObject.SetActive (true);
				m_aryLock [i].spriteName = "BG_06_a";
			}

			//動畫閃動
			m_LockShine = new List<bool>(){ false, false, false, false, };
			//封印連線
			m_LockKey = new List<bool>(){ false, false, false, false,
				false, false, false, false,
				false, false, false, false,
			};

			closeSlotAni ();

			m_BonusMachine.setIconColor ();

			m_bBoxRed = new List<bool>{ false, false, false, false };
		}

		//	遊戲流程
		public void initBonusGame (int iclick)
		{	
			
			//清空圖示
			m_iclick = iclick;
			// Reset relies on m_aryLock, which Start fills.
			Reset ();
			m_bUnLockPanel = false;
			m_bFirstUnLock = false;

	
			m_slotBg [0].alpha = 1;
			m_Frame2f.alpha = 1;

			// In test mode an empty deck is rebuilt from iclick and pushed into m_Data; with
			// iclick 10 the existing deck's data is pushed again.
			if (GameRoot.instance.m_bTestMode && GameRoot.instance.m_game.m_Deck.getBonusData ().Count <= 0) {
				GameRoot.instance.m_game.m_Deck = new CDeck ();
				GameRoot.instance.m_game.m_Deck.CreateData (iclick);
				if (iclick == 10) {
					GameRoot.instance.m_game.m_Data.setTestData (GameRoot.instance.m_game.m_Deck.getSpecialData (), GameRoot.instance.m_game.m_Deck.getBonusData (), 
						GameRoot.instance.m_game.m_Deck.getAryBonusType (), GameRoot.instance.m_game.m_Deck.getSpecialSeat (), GameRoot.instance.m_game.m_Deck.getLongData (),
						GameRoot.instance.m_game.m_Deck.getFireRound (), GameRoot.instance.m_game.m_Deck.iFreeRound, GameRoot.instance.m_game.m_Deck.getSmokeSeat ());
				} else {
					GameRoot.instance.m_game.m_Data.setTestData (GameRoot.instance.m_game.m_Deck.getSpecialData (), GameRoot.instance.m_game.m_Deck.getBonusData (), 
						GameRoot.instance.m_game.m_Deck.getAryBonusType (), GameRoot.instance.m_game.m_Deck.getSpecialSeat (), GameRoot.instance.m_game.m_Deck.getLongData (),
						GameRoot.instance.m_game.m_Deck.getFireRound (), GameRoot.instance.m_game.m_Deck.iFreeRound, GameRoot.instance.m_game.m_Deck.getSmokeSeat ());
				}
			}
			else {
				if (GameRoot.instance.m_bTestMode && iclick == 10) {
					GameRoot.instance.m_game.m_Data.setTestData (GameRoot.instance.m_game.m_Deck.getSpecialData (), GameRoot.instance.m_game.m_Deck.getBonusData (), 
						GameRoot.instance.m_game.m_Deck.getAryBonusType (), GameRoot.instance.m_game.m_Deck.getSpecialSeat (), GameRoot.instance.m_game.m_Deck.getLongData (),
						GameRoot.instance.m_game.m_Deck.getFireRound (), GameRoot.instance.m_game.m_Deck.iFreeRound, GameRoot.instance.m_game.m_Deck.getSmokeSeat ());
				}
			}

			//機台
			m_BonusMachine.SetInitBonusMachine ();

			//設定bonus圖案
			BonusData = GameRoot.instance.m_game.m_Data.getBonusData ();
			m_aryBonusType = GameRoot.instance.m_game.m_Data.getAryBonusType ();

			//初始為滿軸
			m_aryUnLock = new List<int>(){ 1, 0, 1, 1, 0, 1, };

			//設定寶箱初始乘數:從大到小
			setInitMultiples ();

			// Round 0 always starts on bar type 0. Play begins only when OnSceneOverToPlay is
			// called.
			setNewRound (0);
		}

		/// 設定新的轉
		public void setNewRound (int iType)
		{
			// Builds a fresh mission list for BonusData[0]. Lock seats are cleared every round,
			// but m_aryUnLock carries over, so locks opened in earlier rounds stay open for
			// setGridBonus.
			m_LockSeat = new List<bool>(){ false, false, false, false, false, false, };
			//清單
			m_MissionList = new CMissionList ();
			bFloor2Smoke = false;

			List<int> ary = BonusData [0];
			m_MissionList.m_iBonusType = m_aryBonusType [0];

			// Only on bar type 0: a type 1 round whose first six entries hold no 3, such as 1, 0,
			// 2, 0, 1, 0, is marked in bFloor2Smoke and played as type 0 first.
			if (iType == 0) {
				if (m_MissionList.m_iBonusType == 1) {
					bool bSevenFire = false;
					for (int i = 0; i < 6; i++) {
						if (ary [i] == 3) {
							bSevenFire = true;
						}
					}
					if (!bSevenFire) {
						bFloor2Smoke = true;
						m_MissionList.m_iBonusType = 0;
					}
				}
			}
			testString (ary, m_MissionList.m_iBonusType);
			bool bUnLock = false;
			if (m_bUnLockPanel && m_bFirstUnLock) {
				bUnLock = true;
			}

			// Types 3 and 4 raise every box multiplier before the grid is scored, so setGridBonus
			// receives the boosted values.
			if (m_MissionList.m_iBonusType == 3 || m_MissionList.m_iBonusType == 4) {
				setAddMultiples ();
			}

			//bUnLock == true表示已解鎖二樓面板
			m_MissionList.setGridBonus (ary, GameRoot.instance.m_GameControl.totalBetValue, m_aryBoxNowMultiple, bUnLock, m_aryUnLock);

			m_iBarType = iType;
		}

		//設定寶箱初始乘數
		public void setInitMultiples ()
		{
			m_aryBoxNowMultiple = new List<int>(){ 15, 8, 5, 3, };
		}

		public void setAddMultiples ()
		{
			// Multiplies each of the four slots by the mission list's factor and marks it red;
			// slot 0 at 15 with a factor of 2 becomes 30.
			for (int i = 0; i < 4; i++) {
				m_bBoxRed [i] = true;
				m_aryBoxNowMultiple [i] *= m_MissionList.m_aryBonusAddBoxMoney [i];
			}
		}

		public void resetMultiples (int index)
		{
			m_bBoxRed [index] = false;
		}

		private int getNowIndex (int index)
		{
			// Maps 3 to 0, 2 to 2, 1 to 3 and 0 to 1, the inverse of getNowChange; any other value
			// passes through unchanged.
			int iReturn = index;

			if (iReturn == 3) {
				iReturn = 0;
			} else if (iReturn == 2) {
				iReturn = 2;
			} else if (iReturn == 1) {
				iReturn = 3;
			} else if (iReturn == 0) {
				iReturn = 1;
			}
			return iReturn;
		}

		//轉成遊戲流程順序index
		private int getNowChange (int index)
		{
			// Maps an opened-box count to a slot of m_bBoxRed and m_aryBoxNowMultiple: 0 to 3, 1
			// to 0, 2 to 2, 3 to 1. The first box opened therefore uses slot 3, whose initial
			// multiplier is 3.
			int iReturn = index;
			if (iReturn == 3) {
				iReturn = 1;
			} else if (iReturn == 2) {
				iReturn = 2;
			} else if (iReturn == 1) {
				iReturn = 0;
			} else if (iReturn == 0) {
				iReturn = 3;
			}

			return iReturn;
		}

		//BonusMachine(type:今輪step型態 lock:封印位置)(ex: 4, 連模步驟連炸樓, 1 封印位置在1)
		//BonusIconAni(ary:grid數據 bShine:鎖定連線閃亮 bWhite:seat停住不閃並且非破壞過的鎖定圖標(從第八個開始讀))
		private void setGameStep (enumGameStep eGameStep)
		{
			// Runs the one-time entry action of a step, while tick does the per-tick work. Score
			// and BoxScore can chain straight into another step, and the recursive call leaves
			// m_eGameStep at the last step entered.
			m_eGameStep = eGameStep;
			m_iTick = 0;

			switch (m_eGameStep) {
			case enumGameStep.Wait:
				break;
			case enumGameStep.NewGameAndReset:
				break;
			case enumGameStep.Play:
				SoundManager.GetInstance.PlayMusic (SoundManager.GetInstance.GetSound (0), 1);
				// Only bar type 3 passes m_LockKey to the machine, and PlayLockRed highlights the
				// same keys; StopLockRed clears them in NextRound and OverGame.
				if (m_iBarType == 3) {//連模
					m_BonusMachine.Play (m_iBarType, m_LockKey);
					m_BonusIconAni.PlayLockRed (m_LockKey);
				} else {
					m_BonusMachine.Play (m_iBarType, null);
				}

				break;
			case enumGameStep.PlaySmoke:

				// Outside test mode, and in test mode with iclick 10, the seat is read from m_Data
				// and then removed there, so each PlaySmoke consumes one entry. Other test runs
				// pick a random 3 through getSmokeIndex.
				if (GameRoot.instance.m_bTestMode) {
					if (m_iclick != 10) {
						m_iSmoke = getSmokeIndex (BonusData [0]);	
					} else {
						if (GameRoot.instance.m_bTestMode) {
							m_iSmoke = GameRoot.instance.m_game.m_Data.getSmokeSeat ();
							GameRoot.instance.m_game.m_Data.reMoveSmokeSeat ();
						} else {
							m_iSmoke = GameRoot.instance.m_game.m_Data.getSmokeSeat (); 
							GameRoot.instance.m_game.m_Data.reMoveSmokeSeat ();
						}
					}
				} else {
					m_iSmoke = GameRoot.instance.m_game.m_Data.getSmokeSeat (); 
					GameRoot.instance.m_game.m_Data.reMoveSmokeSeat ();
				}

				break;
			case enumGameStep.UnLock:
				// Seats reported locked this round open their lock: seat 0, 2, 3 or 5 lights lock
				// 0 to 3 and clears the matching m_aryUnLock entry. Other seats have no lock.
				List<int> ary = m_MissionList.getBonusLockSeat ();
				for (int i = 0; i < ary.Count; i++) {
					m_LockSeat [ary [i]] = true;
				}
				for (int i = 0; i < m_LockSeat.Count; i++) {
					if (m_LockSeat [i]) {
						if (i == 0) {
							m_LockShine [0] = true;
							m_aryUnLock [0] = 0;
						} else if (i == 2) {
							m_LockShine [1] = true;
							m_aryUnLock [2] = 0;
						} else if (i == 3) {
							m_LockShine [2] = true;
							m_aryUnLock [3] = 0;
						} else if (i == 5) {
							m_LockShine [3] = true;
							m_aryUnLock [5] = 0;
						}
					}
				}

				// The second-floor panel unlocks only after all four lock seats are cleared,
				// possibly across several rounds, because m_aryUnLock carries over between rounds.
				if (m_aryUnLock [0] == 0) {
					if (m_aryUnLock [2] == 0) {
						if (m_aryUnLock [3] == 0) {
							if (m_aryUnLock [5] == 0) {
								m_bUnLockPanel = true;
							}
						}
					}
				}
				// temp is the same list as m_LockSeat, so this appends six false entries to it,
				// giving setAniPlay and setIconAlpha twelve flags with the upper six false.
				List<bool> temp = m_LockSeat;
				//bWhite，為false才秀顯示已解鎖圖標，否則是空白的圖標
				for (int i = 0; i < 6; i++) {
					//m_LockSeat[i] = true,已解鎖圖標，播放解鎖的閃亮動畫
					//m_LockSeat[i] = false，已解鎖圖標，隱藏解鎖圖標
					temp.Add (false);
				}

				m_BonusIconAni.setIconList (m_MissionList.getBonusGrid ());
				m_BonusIconAni.setAniPlay (temp, false, true);
				//隱藏滾輪已解鎖圖示
				m_BonusMachine.setIconAlpha (temp);

				break;
			case enumGameStep.Score:
				// A round without a normal win skips the count-up and goes straight to box
				// scoring.
				if (!m_MissionList.m_bBonusNor) {
					setGameStep (enumGameStep.BoxScore);
					return;
				}

				break;
			case enumGameStep.BoxScore:
				m_iNowBox = 0;
				m_iBoxScoreStep = 0;

				// With m_iKey at 2 or less, no box is opened and the round moves straight to
				// NextRound.
				if (m_MissionList.m_iKey <= 2) {
					setGameStep (enumGameStep.NextRound);
				}

				break;
			case enumGameStep.NextRound:

				m_BonusIconAni.StopLockRed ();
				// A type 4 round keeps every entry equal to 2 among its first twelve as a key and
				// forces bar type 3 for the next round. BonusData[0] is still the finished round
				// here, because OnNewRound runs later in tick.
				if (m_MissionList.m_iBonusType == 4) {
					List<int> aryBonus = BonusData [0];
					for (int i = 0; i < 12; i++) {
						if (aryBonus [i] == 2) {
							m_LockKey [i] = true;
						}
					}
					m_iBarType = 3;
				} else {
					//連模連線只針對模式有變
					m_LockKey = new List<bool>(){ false, false, false, false,
						false, false, false, false,
						false, false, false, false,
					};

					// Leaving bar type 3 fades the red frames out, and so does ending a round
					// whose frames are still at alpha 0.9 or more; once the second floor is
					// unlocked, only frame 0 fades.
					if (m_iBarType == 3) {
						if (!m_bUnLockPanel) {
							for (int i = 0; i < 2; i++) {
								m_FrameRedAlpha [i].PlayFadeOut ();
							}
						} else {
							m_FrameRedAlpha [0].PlayFadeOut ();
						}
					} else if (m_iBarType != 3 && m_MissionList.m_iBonusType != 4) {
						if (!m_bUnLockPanel && m_FrameRedAlpha [0].getSpriteAlpha () >= 0.9f) {
							for (int i = 0; i < 2; i++) {
								m_FrameRedAlpha [i].PlayFadeOut ();
							}
						} else if (m_FrameRedAlpha [0].getSpriteAlpha () >= 0.9f) {
							m_FrameRedAlpha [0].PlayFadeOut ();
						}
					}
					//m_bUnLockPanel為true:解鎖二樓面板，且m_bFirstUnLock為true，表示已播放過解鎖動畫
					if (m_bUnLockPanel && m_bFirstUnLock) {
						m_iBarType = 2;
					} else {
						m_iBarType = 0;
					}
				}
					
				break;
			case enumGameStep.OverGame:
				m_BonusIconAni.StopLockRed ();
				SoundManager.GetInstance.PlayFxSound (21);
				m_BonusIconAni.setIconList (m_MissionList.getBonusGrid ());
				m_BonusIconAni.setAniPlay (m_MissionList.getBonusOverAni (), true, false);

				break;
			}
		}

		/// <summary>
		/// Advances every child animator first, then the current step's timeline. All step timing
		/// is counted in calls to this method, so the pace follows how often the caller invokes it.
		/// </summary>
		public void tick ()
		{
			//表演端-Bonus圖示
			m_BonusIconAni.tick ();
			//表演端-Bonus滾輪
			m_BonusMachine.tick ();
			m_MultipleNum.tick ();
			m_Spine.tick ();
			m_BoxMoveShake.tick ();
			m_BrokenAni.tick ();

			switch (m_eGameStep) {
			case enumGameStep.Wait:
				m_iTick++;
				// The condition repeats the one OnBarStop used to enter Wait, checked once the
				// 15-tick pause ends.
				if (m_iTick == 15) {
					if (m_MissionList._bBonusLock) {
						if (!m_bFirstUnLock) {
							setGameStep (enumGameStep.UnLock);
						}
					}

				}
				break;

			case enumGameStep.Play:
				m_iTick++;
				// At tick 30 the reel targets are set from the current round and the stop delay is
				// chosen by type: smoke for type 1, fire with 80 ticks for types 3 and 4, a fake
				// action with 40 for type 5, otherwise 20. Bar type 1 skips these special starts,
				// except for the deferred smoke.
				if (m_iTick == 30) {					
					
					setData (BonusData [0]);
					if (m_MissionList.m_iBonusType == 1 && m_iBarType != 1) {
						m_Spine.StopFireAni ();
						m_Spine.GoSmoke ();
						setGameStep (enumGameStep.PlaySmoke);
					} else {
						//不是樓層炸樓類型
						if (m_MissionList.m_iBonusType == 3 && m_iBarType != 1 || m_MissionList.m_iBonusType == 4 && m_iBarType != 1) {
							m_Spine.StopFireAni ();
							m_Spine.GoFire ();
							m_BonusMachine.SetAutoStopTick (80, false);
							setGameStep (enumGameStep.ReadyStop);
						} else if (m_MissionList.m_iBonusType == 5 && m_iBarType != 1) {
							m_Spine.StopFireAni ();
							m_Spine.PlayFakeAction ();
							m_BonusMachine.SetAutoStopTick (40, false);
							setGameStep (enumGameStep.ReadyStop);
						} else {
							//二樓幫一樓炸怪
							if (m_MissionList.m_iBonusType == 1 && m_iBarType == 1 && bFloor2Smoke) {
								m_Spine.StopFireAni ();
								m_Spine.GoSmoke ();
								setGameStep (enumGameStep.PlaySmoke);
							} else {
								
								if (m_iBarType != 1) {
									m_Spine.StopFireAni ();
								}

								if (m_MissionList.m_iBonusType == 2) {
									m_Spine.PlayFireAni ();
								} 

								m_BonusMachine.SetAutoStopTick (20, false);
								setGameStep (enumGameStep.ReadyStop);
							}
						}
					}
				}
				break;
				
			case enumGameStep.ReadyStop:
				m_iTick++;
				break;

			case enumGameStep.PlaySmoke:
				m_iTick++;

				// Smoke timeline: at 45 the chosen seat fades out and smokes, at 50 its reel
				// stops, at 75 it shows the dead icon, fades back in and auto-stop is set to 10,
				// and at 105 the smoke ends.
				if (m_iTick == 45) {
					m_BonusMachine.playIconAlpha0 (m_iSmoke);
					m_BonusIconAni.PlayIconSmoke (m_iSmoke);

				} else if (m_iTick == 50) {
					m_BonusMachine.SetStop (m_iSmoke);
				} else if (m_iTick == 75) {
					m_BonusMachine.setDeadIcon (m_iSmoke);
					m_BonusMachine.playIconAlpha1 (m_iSmoke);
					m_BonusMachine.SetAutoStopTick (10, false);
				} else if (m_iTick == 105) {
					m_BonusIconAni.StopIconSmoke ();
				}
				break;

			case enumGameStep.UnLock:
				m_iTick++;
				// Unlock timeline: 59 clears the icons, 61 shines each newly opened lock, 89 swaps
				// it to sprite BG_06_b, 91 breaks the locks if the panel has just become fully
				// unlocked, 115 plays particles and 118 hides the second-floor frame.
				if (m_iTick == 59) {
					m_BonusMachine.setAllIconAlpha ();
					m_BonusIconAni.stopAni ();
				} else if (m_iTick == 61) {
					for (int i = 0; i < 4; i++) {
						if (m_LockShine [i]) {
							if (m_LockSeat [aryLockSeat [i]]) {
								m_BonusIconAni.PlayLockShine (i);
							}
						}
					}

					SoundManager.GetInstance.PlayFxSound (17);
				} else if (m_iTick == 89) {
					for (int i = 0; i < 4; i++) {
						if (m_LockShine [i] && m_LockSeat [aryLockSeat [i]]) {
							m_aryLock [i].spriteName = "BG_06_b";
						}

					}
				} else if (m_iTick == 91) {
					if (m_bUnLockPanel && !m_bFirstUnLock) {
						//滿軸
						for (int i = 0; i < 4; i++) {
							if (m_LockShine [i]) {
								//解封印
								m_aryLock [i].gameObject.SetActive (false);
								m_BonusIconAni.StopLockShine (i);
							}
						}

						m_BrokenAni.PlaybrokenAni (m_MissionList.m_iBonusType);
					} else {
						// Without a first full unlock, the breaking ticks are skipped: tick 134
						// makes the next call reach 135, which goes to Score.
						m_iTick = 134;
					}
				} else if (m_iTick == 115) {
					m_BrokenAni.PlaybrokenParticle (m_MissionList.m_iBonusType);
				} else if (m_iTick == 118) {
					if (m_bUnLockPanel && !m_bFirstUnLock) {
						m_Frame2f.alpha = 0.01f;
						m_FrameRedAlpha [1].reset ();
					}
				} else if (m_iTick == 135) {
					if (m_bUnLockPanel && !m_bFirstUnLock) {
						// m_bFirstUnLock marks the unlock animation as played, so later rounds
						// score normally and use bar type 2.
						m_bFirstUnLock = true;

						m_BrokenAni.reset ();
						setGameStep (enumGameStep.UnLockPanel);

					} else {
						//進入二樓播放bonus
						setGameStep (enumGameStep.Score);
					}
				}
				break;

			case enumGameStep.UnLockPanel:
				m_iTick++;
				// Tick 1 shows the second floor. Tick 10 rebuilds the mission list for the same
				// BonusData[0] with the panel treated as unlocked and replays it as bar type 1, so
				// this round is not consumed.
				if (m_iTick == 1) {
					m_BonusMachine.setBonusFloor2 ();
					m_BonusMachine.PlayPanel2Alpha ();

				} else if (m_iTick == 10) {
					m_iBarType = 1;
					m_LockSeat = new List<bool>(){ false, false, false, false, false, false, };
					m_MissionList = new CMissionList ();
					List<int> ary = BonusData [0];
					m_MissionList.m_iBonusType = m_aryBonusType [0];
					testString (ary, m_MissionList.m_iBonusType);

					m_MissionList.setGridBonus (ary, GameRoot.instance.m_GameControl.totalBetValue, m_aryBoxNowMultiple, true, m_aryUnLock);
					setGameStep (enumGameStep.Play);
				}
				break;

			case enumGameStep.Score:
				m_iTick++;

				// Score runs three sub-steps: counting up, waiting 10 ticks then moving the
				// particles, and banking once the move finishes. From tick 75 on, the end of the
				// count-up is checked every tick until it has ended.
				if (m_iScoreStep == 0) {
					if (m_iTick == 15) {
						m_BonusIconAni.setIconList (m_MissionList.getBonusGrid ());
						m_BonusIconAni.setAniPlay (m_MissionList.getBonusWinAni ());
						m_BonusMachine.setIconAlpha (m_MissionList.getBonusWinAni ());

						// The round win stays in m_iRoundWin and is added to scoreValue only after
						// the particle move ends in sub-step 2.
						m_iRoundWin = m_MissionList.m_iBonusWinMoney;
						showScore ((int)m_iRoundWin);
					} else if (m_iTick == 74) {
						closeSlotAni ();
						m_BonusMachine.setIconGray (m_MissionList.getBonusWinAni ());
					} else if (m_iTick >= 75) {
						if (m_Score.IsRunOver_Add ()) {
							m_Score.SetScoreMove ();
							m_iTick = 0;
							m_iScoreStep = 1;
						}
					}
				} else if (m_iScoreStep == 1) {
					if (m_iTick == 10) {
						m_ParticleEffect.MoveToTarget ();
						m_iTick = 0;
						m_iScoreStep = 2;
					}
				} else if (m_iScoreStep == 2) {
					if (m_Score.IsRunOver_Move ()) {
						m_ParticleEffect.Reset ();
						m_Score.Reset ();
						GameRoot.instance.m_GameControl.scoreValue += m_iRoundWin;
						setGameStep (enumGameStep.BoxScore);
					}
				}
				break;

			case enumGameStep.BoxScore:
				m_iTick++;
				// Box sub-step 0: tick 1 asks the mission list which box and keys to show, and
				// tick 59 grays them and moves to sub-step 1.
				if (m_iBoxScoreStep == 0) {
					if (m_iTick == 1) {	
						m_iNowBox = m_MissionList.getBoxAniCount (m_iNowBox);
						keyAni = m_MissionList.getBonusKeyAni (m_iNowBox, m_iNowIndex);

						m_iNowIndex = m_MissionList.m_iNowKeyIndex + 1;

						m_BonusIconAni.setIconList (m_MissionList.getBonusGrid ());
						m_BonusIconAni.setAniPlay (keyAni, false, true);
						m_BonusIconAni.setKeySound (m_MissionList.getBonusGrid (), keyAni);
						m_BonusMachine.setIconAlpha (keyAni);

					} else if (m_iTick == 59) {
						closeSlotAni ();
						m_BonusMachine.setIconGray (keyAni);
						m_iTick = 0;
						m_iBoxScoreStep = 1;
					}

				} else if (m_iBoxScoreStep == 1) {
					// Sub-step 1 drops, shakes and opens box m_iNowBox, using getBoxOpenIndex to
					// reach the reversed art index. Boxes 0 and 1 use the big box and end at tick
					// 135; the others use the small box and end at 129.
					if (m_iTick == 5) {
						m_BoxMoveShake.setAniPlay (getBoxOpenIndex (m_iNowBox));
						OnBoxDownStart (getBoxOpenIndex (m_iNowBox));
					} else if (m_iTick == 33) {
						OnBoxMoveNum (getBoxOpenIndex (m_iNowBox));
						m_BoxMoveShake.startMoveBox ();
						m_BoxMoveShake.StopBoxAni ();
					} else if (m_iTick == 63) {
						if (m_iNowBox == 0 || m_iNowBox == 1) {
							m_BonusIconAni.PlayBigBox (m_iNowBox);
						} else {
							m_BonusIconAni.PlaySmallBox (m_iNowBox);
						}

					} else if (m_iTick == 129 && m_iNowBox > 1 || m_iTick == 135 && m_iNowBox < 2) {
						m_BoxMoveShake.MoveEnd ();
						m_BonusIconAni.StopBox (m_iNowBox);
						m_iBoxScoreStep = 2;
						m_iTick = 0;
					}
				} else if (m_iBoxScoreStep == 2) {
					if (m_iTick == 1) {
						// Only a box whose multiplier slot is still red shows the boosted number.
						// The win paid is the head of m_iBonusBoxWinMoney, which sub-step 4
						// removes before the next box.
						if (m_bBoxRed [getNowChange (m_iNowBox)]) {
							m_MultipleNum.setOpenBoxMultiple (getNowChange (m_iNowBox));
							m_MultipleNum.setNumAniType (1, m_aryBoxNowMultiple);
							m_BoxMoveShake.m_boxNum.setNum (1, m_aryBoxNowMultiple, getBoxOpenIndex (m_iNowBox));
						}
						//第m_iNowBox個寶箱打開，贏分
						m_iRoundWin = m_MissionList.m_iBonusBoxWinMoney [0];
						showScore ((int)m_iRoundWin);

					} else if (m_iTick >= 61) {
						if (m_Score.IsRunOver_Add ()) {
							m_Score.SetScoreMove ();
							m_iTick = 0;
							m_iBoxScoreStep = 3;
						}
					}
				} else if (m_iBoxScoreStep == 3) {
					if (m_iTick == 1) {
						m_BoxMoveShake.PlayAlphaDown ();
					} else if (m_iTick == 10) {
						m_ParticleEffect.MoveToTarget ();
						m_iTick = 0;
						m_iBoxScoreStep = 4;
					}
				} else if (m_iBoxScoreStep == 4) {

					// Once the particle move ends, the win is banked and this slot's red flag is
					// cleared.
					if (m_Score.IsRunOver_Move ()) {
						if (m_bBoxRed [getNowChange (m_iNowBox)]) {
							resetMultiples (getNowChange (m_iNowBox));
						}
						m_ParticleEffect.Reset ();
						m_Score.Reset ();

						GameRoot.instance.m_GameControl.scoreValue += m_iRoundWin;
					}

					// At tick 10 the box counter advances. While m_BoxCount stays above zero the
					// next box starts at sub-step 0; otherwise the round ends in NextRound, so an
					// m_BoxCount of 2 gives two passes.
					if (m_iTick == 10) {
						StopShake ();
						m_BoxMoveShake.Reset ();
						m_iNowBox++;
						m_MissionList.m_BoxCount--;
						if (m_MissionList.m_BoxCount > 0) {
							m_MissionList.m_iBonusBoxWinMoney.RemoveAt (0);
							m_iBoxScoreStep = 0;
							m_iTick = 0;
						} else {
							setGameStep (enumGameStep.NextRound);
						}
					}
				}
				break;

			case enumGameStep.NextRound:
				m_iTick++;
				// After 30 ticks the finished round is dropped. Play continues while rounds remain
				// and the mission list has not ended the bonus, and a bar type 1 round becomes 2
				// so the next round stays on the unlocked floor.
				if (m_iTick == 30) {
					OnNewRound ();
					if (BonusData.Count > 0) {
						if (!m_MissionList._bBonusOver) {
							if (m_iBarType == 1) {
								m_iBarType = 2;
							}
							setNewRound (m_iBarType);
							m_BonusMachine.setIconColor ();
							setGameStep (enumGameStep.Play);
						} else {
							setGameStep (enumGameStep.OverGame);
						}
					} else {
						
						setGameStep (enumGameStep.OverGame);
					}
				}
				break;
			case enumGameStep.OverGame:
				m_iTick++;
				if (m_iTick == 59) {
					m_BonusIconAni.stopAni ();
					m_GameOver.PlayOver ();			
				}
				break;
			}
		}

		//設定滾輪結果
		private void setData (List<int> ary)
		{
			m_BonusMachine.SetTarget (ary);
		}

		public void showScore (int iScore)
		{
			m_Score.SetScore (iScore);
			m_Score.StartShow ();
			m_ParticleEffect.PlayParticle (iScore);
		}

		/// 停住圖示動畫
		private void closeSlotAni ()
		{
			m_BonusMachine.setAllIconAlpha ();
			m_BonusIconAni.stopAni ();
		}

		//炸樓sig,m_iSmoke,q
		private int getSmokeIndex (List<int> ary)
		{
			int iReturn = 0;
			List<int> list = new List<int> ();

			int count = 0;
			// On bar type 0 the last six entries are left out, so with twelve entries only indices
			// 0 to 5 are searched. A random match is returned, or 0 when nothing matches.
			if (m_iBarType == 0) {
				count = 6;
			} 
			for (int i = 0; i < ary.Count - count; i++) {
				if (ary [i] == 3) {
					list.Add (i);
				}
			}
			if (list.Count > 0) {
				iReturn = list [UnityEngine.Random.Range (0, list.Count)];
			}
			return iReturn;
		}

		//取得開啟寶箱位置。Bonus 寶箱圖片是寫反的,所以要反過來設定對應
		private int getBoxOpenIndex (int index)
		{
			// Maps box order to art index: 0 to 3, 1 to 0, 2 to 2, and any other value to 1.
			int iReturn = 0;	
			if (index == 0) {
				iReturn = 3;
			} else if (index == 1) {
				iReturn = 0;
			} else if (index == 2) {
				iReturn = 2;
			} else {
				iReturn = 1;
			}
			return iReturn;
		}

		//bonus啟動下降與搖動
		public void OnBoxDownStart (int index)
		{
			m_BonusIconAni.CloseBox (index);
		}

		public void OnBoxMoveNum (int index)
		{
			m_MultipleNum.CloseNum (index);
		}

		public void OnBoxMoveNum ()
		{
			m_MultipleNum.OpenNum ();
		}

		//箱下降結束
		public void OnDragonLower ()
		{
			// Re-enables m_boxUp and rebinds it so its animation starts over for the opened box.
			m_BonusIconAni.OpenBox ();
			OnBoxMoveNum ();
			m_boxUp.enabled = true;
			m_boxUp.Rebind ();
		}

		public void OnDragonShake ()
		{
			// Sets the bonusShake trigger and enables the container animator, rebinding it only if
			// it is not initialized yet.
			m_boxUp.SetTrigger ("bonusShake");
			m_BonusShake.enabled = true;
			if (!m_BonusShake.isInitialized) {
				m_BonusShake.Rebind ();
			}
		}

		public void StopShake ()
		{
			// Disables both animators; sub-step 4 of BoxScore calls this before the next box.
			m_boxUp.enabled = false;
			m_BonusShake.enabled = false;
		}

		//狀態改變後會做事件
		private void OnSpineAni (int type)
		{	
			if (type == 2) {//Bonus主火焰開啟
				// Types 3 and 4 show the raised multipliers here. Type 4 also fades in the red
				// frames, and only frame 0 once the second floor is unlocked.
				if (m_MissionList.m_iBonusType == 3 || m_MissionList.m_iBonusType == 4) {
					//Bonus主火焰發時播放乘數
					m_MultipleNum.setNumAniType (0, m_aryBoxNowMultiple);
					//Bonus主火焰發時Bonus寶箱乘數往上升
					m_BoxMoveShake.m_boxNum.setNum (0, m_aryBoxNowMultiple, getBoxOpenIndex (m_iNowBox));
				}
				if (m_MissionList.m_iBonusType == 4 && m_bUnLockPanel) {
					m_FrameRedAlpha [0].PlayFadeIn ();
				} else if (m_MissionList.m_iBonusType == 4 && !m_bUnLockPanel) {
					for (int i = 0; i < 2; i++) {
						m_FrameRedAlpha [i].PlayFadeIn ();
					}

				}
			}
		} 

		//輸出是否連模連線帶入的值
		private void testString (List<int> ary, int temp)
		{
			string log = string.Empty;
			for (int i = 0; i < ary.Count; i++) {
				log += ary [i] + ", ";
			}
		}

		public int getBarType ()
		{
			return m_iBarType;
		}

	}
}

/*
 * Replays a free-game sequence without animation, driven by a list of per-round missions that say
 * whether the male or female farmer appears. SetData resets the counters, gives the three escape
 * animals their types and levels, and runs UpdatePlayGame. Its state blocks are checked in order,
 * so each state change lets the next block run in the same call. When a round ends without three
 * animals locked or escaped, CheckGameOver calls UpdatePlayGame again, so one call plays every
 * round. Start must run first to create the EscapeAnimalObj instances.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game60.FreeGame
{
	public class TestFreeGameFast : MonoBehaviour
	{
		// 判斷狀態 七個
		public enum enumGameState
		{
			ShowRoundAndStartSlot,
			AppearNewAnimal,
			SetAnimalAndStopSlot,
			ShowPrize,
			SetAnimalByMale,
			SetAnimalByFemale,
			CheckGameOver
		}
        
		enumGameState m_enumGameState;

		#region 動畫測試

		/// <summary>
		/// The three escape animals, in the order they may enter; created in Start.
		/// </summary>
		EscapeAnimalObj[] m_EscapeAnimalObjs = new EscapeAnimalObj[3];
		public Game60Main m_game60Main;

		/// <summary>
		/// One mission per round, read at round number minus one.
		/// </summary>
		private List<FreeGameMission> m_allFreeGameMission = null;
		private FreeGameMission m_CurrentFreeGameMission = null;

		// 目前第幾局
		int m_nRound = 0; // 0
		/// <summary>
		/// Animals entered so far (at most 3) and the index of the next to enter; both rise
		/// together.
		/// </summary>
		private int m_nAppearAnimalCount;
		private int m_nAppearNewAnimalIndex;
		private bool bAppearNewAnimal;
		/// <summary>
		/// Rebuilt each round: the number of running animals, and how many of them are already at
		/// reel 0.
		/// </summary>
		private int runningAnimalCount;
		private int readyRunAwayAnimalCount;
		/// <summary>
		/// Sub-step within the current state; SetGameState resets it and m_nTick to 0.
		/// </summary>
		private int m_nStep;
		private int m_nTick;
		/// <summary>
		/// 0 is the grouping pass, 1 moves first-time entrants and 2 moves the rest.
		/// </summary>
		private int m_nMoveForwardStep;
		// 判斷蘋果有沒有動物可以移除，沒有的話就去判斷解鎖
		bool bPlayFemaleApple_AnimalBack;
		// 解鎖嘛
		bool bPlayFemaleKey_AnimalUnlock;
		int checkRunAwayOrLockAnimalCount;

		/// <summary>
		/// Running animals sorted each round: those just entering for the first time, those back at
		/// reel 5 after an earlier entry, and those already on the board.
		/// </summary>
		private List<EscapeAnimalObj> m_TempMoveForwardAnimals_FromBoxFirst = new List<EscapeAnimalObj>();
		private List<EscapeAnimalObj> m_TempMoveForwardAnimals_FromBoxNotFirst = new List<EscapeAnimalObj>();
		private List<EscapeAnimalObj> m_TempMoveForwardAnimals_Common = new List<EscapeAnimalObj>();

		private List<EscapeAnimalObj> m_TempBackToBoxAnimals = new List<EscapeAnimalObj>();

		bool bPlayMaleTakeLock_AnimalLock = true;

		void Start()
		{
			for (int i = 0; i < m_EscapeAnimalObjs.Length; i++)
			{
				m_EscapeAnimalObjs[i] = new EscapeAnimalObj(null, null);
			}
		}

		/// <summary>
		/// Resets only the round and entry counters.
		/// </summary>
		void init()
		{
			m_nRound = 0;
			m_nAppearAnimalCount = 0;
			m_nAppearNewAnimalIndex = 0;
		}

		/// <summary>
		/// 設定FG資料，並且見分玩一次
		/// </summary>
		public void SetData(List<int> animals, List<FreeGameMission> allFreeGameMission)
		{
			// Needs at least three animal types and one mission; the whole sequence then plays
			// inside UpdatePlayGame.
			init();
			m_allFreeGameMission = allFreeGameMission;
			SetAnimals(animals);
			SetGameState(enumGameState.ShowRoundAndStartSlot);
			UpdatePlayGame();
		}

		private void SetAnimals(List<int> animals)
		{
			// Animal i gets level i+1.
			m_EscapeAnimalObjs[0].Init(FreeGameMgr.enumLevel.Level1, (FreeGameMgr.enumAnimalType)animals[0]);
			m_EscapeAnimalObjs[1].Init(FreeGameMgr.enumLevel.Level2, (FreeGameMgr.enumAnimalType)animals[1]);
			m_EscapeAnimalObjs[2].Init(FreeGameMgr.enumLevel.Level3, (FreeGameMgr.enumAnimalType)animals[2]);
		}

		private void SetGameState(enumGameState state)
		{
			m_enumGameState = state;
			m_nStep = 0;
			m_nTick = 0;
		}

		private void UpdatePlayGame()
		{
			// 檢查是否需要出新動物
			if (m_enumGameState == enumGameState.ShowRoundAndStartSlot)
			{
				// m_nRound is one-based, so round 1 uses mission 0.
				m_nRound++;
				m_CurrentFreeGameMission = m_allFreeGameMission[m_nRound - 1];

				bAppearNewAnimal = false;
				if (m_nAppearAnimalCount < 3)
				{
					runningAnimalCount = 0;
					readyRunAwayAnimalCount = 0;
					// 有沒有動物動起來
					for (int i = 0; i < m_EscapeAnimalObjs.Length; i++)
					{
						if (m_EscapeAnimalObjs[i].m_AnimalState == EscapeAnimalObj.AnimalState.Running)
						{
							runningAnimalCount++;
							if (m_EscapeAnimalObjs[i].m_nReel == 0)
							{
								readyRunAwayAnimalCount++;
							}
						}
					}
					// A new animal enters when none is running, or when every running animal is at
					// reel 0 and will escape this round. Example: one runner at reel 0 gives 1 ==
					// 1, so the next animal enters alongside it.
					if (runningAnimalCount <= 0 || runningAnimalCount == readyRunAwayAnimalCount)
					{
						bAppearNewAnimal = true;
					}
				}
				else
				{
					bAppearNewAnimal = false;
				}

				if (bAppearNewAnimal)
				{
					SetGameState(enumGameState.AppearNewAnimal);
				}
				else
				{
					SetGameState(enumGameState.SetAnimalAndStopSlot);
				}
			}

			// 如果押對頭，就讓動物出現
			if (m_enumGameState == enumGameState.AppearNewAnimal)
			{
				// 出現動物
				m_EscapeAnimalObjs[m_nAppearNewAnimalIndex].m_AnimalState = EscapeAnimalObj.AnimalState.Running;
				// Enters at reel 5 and is moved onto reel 4 in SetAnimalAndStopSlot.
				m_EscapeAnimalObjs[m_nAppearNewAnimalIndex].m_nReel = 5;
				m_nAppearAnimalCount++;
				m_nAppearNewAnimalIndex++;
				SetGameState(enumGameState.SetAnimalAndStopSlot);
			}

			if (m_enumGameState == enumGameState.SetAnimalAndStopSlot)
			{
				// Reset to 0 so that the grouping pass below runs every round.
				m_nMoveForwardStep = 0;
				if (m_nMoveForwardStep == 0)
				{
					m_TempMoveForwardAnimals_FromBoxFirst.Clear();
					m_TempMoveForwardAnimals_FromBoxNotFirst.Clear();
					m_TempMoveForwardAnimals_Common.Clear();

					for (int i = 0; i < m_EscapeAnimalObjs.Length; i++)
					{
						// A first entry goes to the first group and clears IsAppearFirst, so a
						// later return to reel 5 puts it in the second group. The continue keeps
						// it out of the common group.
						if (m_EscapeAnimalObjs[i].IsAppearFirst)
						{
							if (m_EscapeAnimalObjs[i].m_AnimalState == EscapeAnimalObj.AnimalState.Running)
							{
								if (m_EscapeAnimalObjs[i].m_nReel == 5)
								{
									// 剛出現
									m_TempMoveForwardAnimals_FromBoxFirst.Add(m_EscapeAnimalObjs[i]);
									// 修正IsAppearFirst
									m_EscapeAnimalObjs[i].IsAppearFirst = false;
									continue;
								}
							}
						}
						if (!m_EscapeAnimalObjs[i].IsAppearFirst)
						{
							if (m_EscapeAnimalObjs[i].m_AnimalState == EscapeAnimalObj.AnimalState.Running)
							{
								if (m_EscapeAnimalObjs[i].m_nReel == 5)
								{
									// 剛出現
									m_TempMoveForwardAnimals_FromBoxNotFirst.Add(m_EscapeAnimalObjs[i]);
									continue;
								}
							}
						}

						if (m_EscapeAnimalObjs[i].m_AnimalState == EscapeAnimalObj.AnimalState.Running)
						{
							m_TempMoveForwardAnimals_Common.Add(m_EscapeAnimalObjs[i]);
						}
					}

					// When both apply, step 1 runs before step 2, and both complete within this
					// call.
					if (m_TempMoveForwardAnimals_FromBoxFirst.Count > 0)
					{
						m_nMoveForwardStep = 1;
					}
					else if (m_TempMoveForwardAnimals_FromBoxNotFirst.Count > 0 || m_TempMoveForwardAnimals_Common.Count > 0)
					{
						m_nMoveForwardStep = 2;
					}
				}

				// 第一動畫會看到的
				if (m_nMoveForwardStep == 1)
				{
					for (int i = 0; i < m_TempMoveForwardAnimals_FromBoxFirst.Count; i++)
					{
						m_TempMoveForwardAnimals_FromBoxFirst[i].m_nReel = 4;
					}

					if (m_TempMoveForwardAnimals_FromBoxNotFirst.Count > 0 || m_TempMoveForwardAnimals_Common.Count > 0)
					{
						m_nMoveForwardStep = 2;
					}
					else
					{
						m_nStep = 2;
					}
				}

				// 第二動畫會看到的
				if (m_nMoveForwardStep == 2)
				{
					for (int i = 0; i < m_TempMoveForwardAnimals_FromBoxNotFirst.Count; i++)
					{
						m_TempMoveForwardAnimals_FromBoxNotFirst[i].m_nReel = 4;
					}
					for (int i = 0; i < m_TempMoveForwardAnimals_Common.Count; i++)
					{
						// Reel 0 becomes -1 and marks the escape, so an animal spends one round at
						// reel 0 before leaving.
						var reel = m_TempMoveForwardAnimals_Common[i].m_nReel;
						reel--;
						m_TempMoveForwardAnimals_Common[i].m_nReel = reel;
						if (m_TempMoveForwardAnimals_Common[i].m_nReel == -1)
						{
							m_TempMoveForwardAnimals_Common[i].m_AnimalState = EscapeAnimalObj.AnimalState.RunAwaySuccess;
						}
					}
					m_nStep = 2;
				}

				// 顯示圖示結果的部分
				if (m_nStep == 2)
				{
					SetGameState(enumGameState.ShowPrize);
				}
			}

			if (m_enumGameState == enumGameState.ShowPrize)
			{
				// If a mission sets both flags, the male takes precedence.
				if (m_CurrentFreeGameMission.m_bIsMale)
				{
					SetGameState(enumGameState.SetAnimalByMale);
				}
				else if (m_CurrentFreeGameMission.m_bIsFemale)
				{
					SetGameState(enumGameState.SetAnimalByFemale);
				}
				else
				{
					SetGameState(enumGameState.CheckGameOver);
				}
			}

			if (m_enumGameState == enumGameState.SetAnimalByMale)
			{
				if (m_nStep == 0)
				{
					// With nothing running, the lock is skipped and the round goes straight to
					// CheckGameOver.
					bPlayMaleTakeLock_AnimalLock = false;

					for (int i = 0; i < m_EscapeAnimalObjs.Length; i++)
					{
						if (m_EscapeAnimalObjs[i].m_AnimalState == EscapeAnimalObj.AnimalState.Running)
						{
							bPlayMaleTakeLock_AnimalLock = true;
						}
					}
					if (bPlayMaleTakeLock_AnimalLock)
					{
						m_nStep = 1;
						m_nTick = 0;
					}
					else
					{
						SetGameState(enumGameState.CheckGameOver);
					}
				}
				// Steps 1 to 3 all run in this call; only the lock in step 2 changes state.
				if (m_nStep == 1)
				{
					m_nStep = 2;
				}
				if (m_nStep == 2)
				{
					for (int i = 0; i < m_EscapeAnimalObjs.Length; i++)
					{
						if (m_EscapeAnimalObjs[i].m_AnimalState == EscapeAnimalObj.AnimalState.Running)
						{
							m_EscapeAnimalObjs[i].m_AnimalState = EscapeAnimalObj.AnimalState.Lock;
						}
					}
					m_nStep = 3;
				}
				if (m_nStep == 3)
				{
					SetGameState(enumGameState.CheckGameOver);
				}
			}

			if (m_enumGameState == enumGameState.SetAnimalByFemale)
			{
				if (m_nStep == 0)
				{
					bPlayFemaleApple_AnimalBack = false;
					bPlayFemaleKey_AnimalUnlock = false;
					m_TempBackToBoxAnimals.Clear();

					for (int i = 0; i < m_EscapeAnimalObjs.Length; i++)
					{
						if (m_EscapeAnimalObjs[i].m_AnimalState == EscapeAnimalObj.AnimalState.Running)
						{
							bPlayFemaleApple_AnimalBack = true;
							m_TempBackToBoxAnimals.Add(m_EscapeAnimalObjs[i]);
						}
						if (m_EscapeAnimalObjs[i].m_AnimalState == EscapeAnimalObj.AnimalState.Lock)
						{
							bPlayFemaleKey_AnimalUnlock = true;
						}
					}

					// Running animals are sent back first, and step 1 then goes on to unlock if
					// any animal is locked.
					if (bPlayFemaleApple_AnimalBack)
					{
						m_nStep = 1;
					}
					else if (bPlayFemaleKey_AnimalUnlock)
					{
						m_nStep = 2;
					}
					else
					{
						m_nStep = 3;
					}
				}

				if (m_nStep == 1)
				{
					// Sending running animals to reel 5 before unlocking means freed animals keep
					// their reel.
					for (int i = 0; i < m_EscapeAnimalObjs.Length; i++)
					{
						if (m_EscapeAnimalObjs[i].m_AnimalState == EscapeAnimalObj.AnimalState.Running)
						{
							m_EscapeAnimalObjs[i].m_nReel = 5;
						}
					}

					// 如果有蘋果的話可以用解鎖的動畫秒蓋
					if (bPlayFemaleKey_AnimalUnlock)
					{
						m_nStep = 2;
					}
					else
					{
						m_nStep = 3;
					}
				}
				if (m_nStep == 2)
				{
					for (int i = 0; i < m_EscapeAnimalObjs.Length; i++)
					{
						if (m_EscapeAnimalObjs[i].m_AnimalState == EscapeAnimalObj.AnimalState.Lock)
						{
							m_EscapeAnimalObjs[i].m_AnimalState = EscapeAnimalObj.AnimalState.Running;
						}
					}
					m_nStep = 3;
				}
				if (m_nStep == 3)
				{
					SetGameState(enumGameState.CheckGameOver);
				}
			}
            
            
			if (m_enumGameState == enumGameState.CheckGameOver)
			{
				checkRunAwayOrLockAnimalCount = 0;
				// Ending needs all three animals entered and each one locked or escaped.
				if (m_nAppearAnimalCount >= 3)
				{
					for (int i = 0; i < m_EscapeAnimalObjs.Length; i++)
					{
						if (m_EscapeAnimalObjs[i].m_AnimalState == EscapeAnimalObj.AnimalState.Lock ||
							m_EscapeAnimalObjs[i].m_AnimalState == EscapeAnimalObj.AnimalState.RunAwaySuccess)
						{
							checkRunAwayOrLockAnimalCount++;
						}
					}
				}

				if (checkRunAwayOrLockAnimalCount == 3)
				{
                    // The sequence ends here; a round count that differs from the mission count is
                    // only logged.
                    if (m_nRound != m_allFreeGameMission.Count)
                    {
						m_game60Main.PrintLog("FG我的流程結束，與Server給的局數不一樣，我的流程局數:" + m_nRound + "，Server給的局數 : " + m_allFreeGameMission.Count);
						m_game60Main.PrintPacket("FG有異常，封包:");
                    }
				}
				else
				{
					// No mission is left for another round, so the mismatch is logged and play
					// stops without recursing.
					if (m_nRound + 1 > m_allFreeGameMission.Count)
					{
						// 趕牛的單子，防呆超過圈數結束遊戲避免trace lose
						m_game60Main.PrintLog("FG我的流程繼續，與Server給的局數不一樣，Server給的局數 : " + m_allFreeGameMission.Count);
						m_game60Main.PrintPacket("FG有異常，封包:");
					}
					else
					{
						// 繼續遊戲
						SetGameState(enumGameState.ShowRoundAndStartSlot);
						// Recursion plays the next round in this same call, so depth grows with
						// the round count.
						UpdatePlayGame();
					}
				}

                
			}
		}

		#endregion

	}
}

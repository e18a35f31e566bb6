/*
 * Runs a local test harness that implements IGameConnection. NGUI popup lists let a tester choose
 * the next spin's prize, a bonus to queue with its round count, the next movie, and attack, enemy
 * and defeat counts. Each selection handler stores its parsed value and, when it changed, calls
 * UpdateAllOption, which rebuilds every list in a fixed order so later lists see earlier choices.
 * SendGameBet applies the choices to the shared GameTestState, advances its status, fills a reused
 * RoundData and starts a game on the GameManager. SendGameResult then records whether the bonus
 * was hit and ends the game with a fixed ResultData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;
using PachiSlot;

namespace Evdevia
{
	public class GameTest : MonoBehaviour,IGameConnection
	{
		/// <summary>
		/// Exposed again through the GameManager property; OnEnable goes through the property, the
		/// other methods use this field.
		/// </summary>
		public GameManager mGameManager;
		public MovieInfoManager MovieManager;
		public GameObject UIPanel;
		public GameObject FakeGamePanel;		
		public UIToggle AssistToggle;
		public UIToggle AutoPlayToggle;
		public UIPopupList PrizeOption;
		public UIPopupList BonusOption;
		public UIPopupList BonusRoundOption;
		public UIPopupList MovieOption;
		public UIPopupList AttacktRoundOption;
		public UIPopupList EnemyNumberOption;
		public UIPopupList DefeatNumberOption;
		public GameTestState State;
		public UIButton ResetButton;
		public GameObject SlotAssit;

		public GameManager GameManager
		{
			get { return mGameManager; }
			set { mGameManager = value; }
		}
		
		
		/// <summary>
		/// Both receive methods are empty, because this harness builds every round and result
		/// itself in SendGameBet and SendGameResult.
		/// </summary>
		public void RecvInit(byte[] data)
		{
		}

		public void RecvData(byte[] data)
		{
		}

		/// <summary>
		/// Last parsed value of each popup. Handlers compare against these to decide whether to
		/// rebuild, and SendGameBet reads them.
		/// </summary>
		private Prize mSelectedPrize = Prize.NONE_PRIZE;		
		private int mSelectedBonusRound;
		private int mSelectedAttackRound;
		private int mSelectedEnemyNumber;
		private int mSelectedDefeatNumber;
		private Prize mSelectedBonus = Prize.NONE;				
		private MovieInfo mSelectedMovie = null;
		/// <summary>
		/// Cleared whenever the status moves toward BONUS_DEFINITE and set by SendGameResult. While
		/// it is false in BONUS_DEFINITE, UpdateMovieOption leaves the movie list as it is.
		/// </summary>
		private bool mGetBonusSuccess = false;
		/// <summary>
		/// Reused for every spin; UpdateFakeData resets both cutscene arguments before filling
		/// them.
		/// </summary>
		private RoundData mFakeData = new RoundData();
		
		public void Start()
		{
			EventDelegate.Add(AssistToggle.onChange, OnSwitchAssist);
			AssistToggle.value = false;
            
			EventDelegate.Add(AutoPlayToggle.onChange, OnSwitchAuto);
			AutoPlayToggle.value = false;

			
			EventDelegate.Add(PrizeOption.onChange, OnSelectPrize);
			EventDelegate.Add(BonusOption.onChange, OnSelectBonus);
			EventDelegate.Add(BonusRoundOption.onChange, OnSelectBonusRound);
			EventDelegate.Add(MovieOption.onChange, OnSelectMovie);
			EventDelegate.Add(AttacktRoundOption.onChange, OnSelectAttacktRound);
			EventDelegate.Add(EnemyNumberOption.onChange, OnSelectEnemyNumber);
			EventDelegate.Add(DefeatNumberOption.onChange, OnSelectDefeatNumber);

			EventDelegate.Add(ResetButton.onClick, OnClickReset);

			// The state must be reset before UpdateAllOption, because UpdatePrize reads
			// State.CurrentStatus and UpdateMovieOption reads State.MovieInfo.
			State.Reset();
            
			UpdateAllOption();
		}
        
		/// <summary>
		/// Order matters: the bonus list depends on mSelectedPrize, the round list on
		/// mSelectedBonus, the movie list on mSelectedPrize and the state, and the attack, enemy
		/// and defeat lists on mSelectedMovie.
		/// </summary>
		private void UpdateAllOption()
		{
			UpdatePrize();
			UpdateBonusObtained();
			UpdateBonusRound();
			UpdateMovieOption();
			UpdateAttackRound();
			UpdateEmnemyNumber();
			UpdateDefeatNumber();
		}

		private void UpdatePrize()
		{
			var selectedPrize = PrizeOption.value;
			var items = PrizeOption.items;
			items.Clear();
			// Every status adds at least one item, so items[0] below always exists. A previous
			// choice is kept only if the new list still offers it.
			switch (State.CurrentStatus)
			{
				case GameTestState.Status.NORMAL:
				case GameTestState.Status.BONUS_OMEN_READY:
				case GameTestState.Status.BONUS_OMEN:
					items.Add(Prize.NONE_PRIZE.ToString());
					items.Add(Prize.REPLAY.ToString());
					items.Add(Prize.BELL.ToString());
					items.Add(Prize.WATERMELON.ToString());
					items.Add(Prize.CHERRY_2_SCORE.ToString());
					items.Add(Prize.CHERRY_4_SCORE.ToString());
					break;
				case GameTestState.Status.BONUS_DEFINITE:
					// Once a bonus is certain, the only prize offered is the bonus taken from the
					// queue.
					items.Add(State.Bonus.ToString());
					break;
				case GameTestState.Status.BONUS:
					items.Add(Prize.BELL.ToString());
					break;
			}

			if (items.Contains(selectedPrize))
			{
				PrizeOption.value = selectedPrize;
			}
			else
			{
				PrizeOption.value = items[0];
			}
		}

		private void UpdateBonusObtained()
		{
			var selectedBonusObtained = BonusOption.value;
			var items = BonusOption.items;
			var button = BonusOption.GetComponent<UIButton>();
			items.Clear();
			// A bonus can only be queued on a watermelon or cherry spin. Otherwise only NONE is
			// offered and the list's button is disabled.
			if (mSelectedPrize == Prize.WATERMELON || mSelectedPrize == Prize.CHERRY_2_SCORE ||
			    mSelectedPrize == Prize.CHERRY_4_SCORE)
			{
				items.Add(Prize.NONE.ToString());
				items.Add(Prize.BLACK_BAR_BONUS.ToString());
				items.Add(Prize.BLUE_SEVEN_BONUS.ToString());
				items.Add(Prize.RED_SEVEN_BONUS.ToString());
				button.isEnabled = true;
			}
			else
			{
				items.Add(Prize.NONE.ToString());
				button.isEnabled = false;
			}

			if (items.Contains(selectedBonusObtained))
			{
				BonusOption.value = selectedBonusObtained;
			}
			else
			{
				BonusOption.value = items[0];
			}
		}

		private void UpdateBonusRound()
		{
			var selectedBonusCount = BonusRoundOption.value;
			var items = BonusRoundOption.items;
			var button = BonusRoundOption.GetComponent<UIButton>();
			items.Clear();
			if (mSelectedBonus == Prize.BLACK_BAR_BONUS || mSelectedBonus == Prize.BLUE_SEVEN_BONUS ||
			    mSelectedBonus == Prize.RED_SEVEN_BONUS)
			{
				items.Add("3");
				items.Add("5");
				items.Add("10");
				items.Add("15");
				items.Add("20");
				items.Add("25");
				button.isEnabled = true;
			}
			else
			{
				// The lone "0" parses to 0 in OnSelectBonusRound, so SendGameBet queues nothing.
				items.Clear();
				items.Add("0");
				button.isEnabled = false;
			}

			if (items.Contains(selectedBonusCount))
			{
				BonusRoundOption.value = selectedBonusCount;
			}
			else
			{
				BonusRoundOption.value = items[0];
			}
		}


		private void UpdateMovieOption()
		{
			// Holds the movie list while a definite bonus has not yet been hit; SendGameResult
			// calls this again after it decides the outcome.
			if (State.CurrentStatus == GameTestState.Status.BONUS_DEFINITE && !mGetBonusSuccess)
            return;

			List<MovieInfo> infos = new List<MovieInfo>();
		
		
			// Candidates are the current movie's successors. A conditioned entry is offered when
			// ValidateCondition passes, and an unconditioned one when its Probability is above
			// zero. Example: with AttacktRound 0, an entry with condition "1" is skipped, while an
			// entry with no condition and probability 0.5 is offered.
			MovieInfo current = State.MovieInfo;			
			if (current != null && current.NextCutscenes != null)
			{
				foreach (var nextCutscene in current.NextCutscenes)
				{
					if (!string.IsNullOrEmpty(nextCutscene.Condition))
					{
						if (ValidateCondition(nextCutscene.Condition))
						{
							infos.Add(MovieManager.GetMovieInfo(nextCutscene.SerialNumber));
						}
					}
					else if (nextCutscene.Probability > 0)
					{
						infos.Add(MovieManager.GetMovieInfo(nextCutscene.SerialNumber));
					}
				}
			}

			// If no successor qualifies, the list falls back to the manager's lookup by the code
			// "9" in BONUS_OMEN_READY, or else by the selected prize.
			if (infos.Count == 0)
			{
				if (State.CurrentStatus == GameTestState.Status.BONUS_OMEN_READY)
				{
					infos.AddRange(MovieManager.GetMovieInfos("9", true));
				}
				else
				{
					infos.AddRange(MovieManager.GetMovieInfos(mSelectedPrize));
				}
			}
			
			var selectedMovie = MovieOption.value;
			var items = MovieOption.items;
			items.Clear();
			infos.ForEach(x => items.Add(x.SerialNumber));
			// The list may end up empty. Its button is then disabled and its value is left
			// unchanged.
			MovieOption.GetComponent<UIButton>().isEnabled = items.Count > 0;
			if (items.Contains(selectedMovie))
			{
				MovieOption.value = selectedMovie;
			}
			else if(items.Count > 0)
			{
				MovieOption.value = items[0];
			}
		}

		/// <summary>
		/// Maps condition codes to checks on the current state, and unknown codes fail. Example:
		/// "2" with AttacktRound 5 and EnemyNumber 3 is true. "12" needs BonusRound above 2 with
		/// the blue, yellow and green bosses all defeated; red is not checked.
		/// </summary>
		private bool ValidateCondition(string condition)
		{
			if (condition == null) return false;
			
			switch (condition)
			{
				case "0": return true;
				case "1": return State.AttacktRound > 0;
				case "2": return State.AttacktRound > 0 && State.EnemyNumber > 0;
				case "3": return State.AttacktRound > 0 && State.EnemyNumber == 0;
				case "4": return State.AttacktRound == 0 && State.EnemyNumber > 0;
				case "5": return State.BonusRound > 1;
				case "6": return State.BonusRound <= 1;
				case "9": return State.BonusRound > 2 && State.GetBossIsAlive(GameTestState.Boss.BLUE);
				case "10": return State.BonusRound > 2 && State.GetBossIsAlive(GameTestState.Boss.YELLOW);
				case "11": return State.BonusRound > 2 && State.GetBossIsAlive(GameTestState.Boss.GREEN);
				case "12": return State.BonusRound > 2 && 
				                  !State.GetBossIsAlive(GameTestState.Boss.BLUE) &&
				                  !State.GetBossIsAlive(GameTestState.Boss.YELLOW) &&
				                  !State.GetBossIsAlive(GameTestState.Boss.GREEN);
				default: return false;
			}
		}

		private void UpdateAttackRound()
		{
			var selected = AttacktRoundOption.value;
			var items = AttacktRoundOption.items;
			var button = AttacktRoundOption.GetComponent<UIButton>();
			items.Clear();
			// Attack rounds are chosen only when a movie from the first serial-number set is
			// selected.
			if (FirstAttackMovieSelected())
			{
				items.Add("5");
				items.Add("10");
				items.Add("15");
				button.isEnabled = true;
			}
			else
			{
				items.Add("0");
				button.isEnabled = false;
			}

			if (items.Contains(selected))
			{
				AttacktRoundOption.value = selected;
			}
			else
			{
				AttacktRoundOption.value = items[0];
			}
		}

		private void UpdateEmnemyNumber()
		{
			
			var selected = EnemyNumberOption.value;
			var items = EnemyNumberOption.items;
			var button = EnemyNumberOption.GetComponent<UIButton>();
			items.Clear();
			if (FirstAttackMovieSelected())
			{
				items.Add("1");
				items.Add("3");
				items.Add("5");
				items.Add("7");
				items.Add("9");
				button.isEnabled = true;
			}
			else
			{
				items.Add("0");
				button.isEnabled = false;
			}

			if (items.Contains(selected))
			{
				EnemyNumberOption.value = selected;
			}
			else
			{
				EnemyNumberOption.value = items[0];
			}
		}

		/// <summary>
		/// True only for the six serial numbers listed. AttackMovieSelected checks a separate set
		/// of six.
		/// </summary>
		bool FirstAttackMovieSelected()
		{
			if (mSelectedMovie == null) return false;
			var sn = mSelectedMovie.SerialNumber;
			bool ret = "301".Equals(sn) || "302".Equals(sn) || "303".Equals(sn) || "307".Equals(sn) || "308".Equals(sn) || "309".Equals(sn);
			return ret;
		}

		private void UpdateDefeatNumber()
		{
			
			var selected = DefeatNumberOption.value;
			var items = DefeatNumberOption.items;
			var button = DefeatNumberOption.GetComponent<UIButton>();
			items.Clear();
			if (AttackMovieSelected())
			{
				// Offers 0 up to min(EnemyNumber, 3), taken from the committed State value rather
				// than the pending selection. Example: EnemyNumber 5 gives "0" to "3", and
				// EnemyNumber 2 gives "0", "1" and "2".
				for (int i = Math.Min(State.EnemyNumber, 3), j = 0; j <= i; j++)
				{
					items.Add("" + j);
				}
				button.isEnabled = true;
			}
			else
			{
				items.Add("0");
				button.isEnabled = false;
			}

			if (items.Contains(selected))
			{
				DefeatNumberOption.value = selected;
			}
			else
			{
				DefeatNumberOption.value = items[0];
			}
		}
		
		
		bool AttackMovieSelected()
		{
			if (mSelectedMovie == null) return false;
			var sn = mSelectedMovie.SerialNumber;
			bool ret = "304".Equals(sn) || "305".Equals(sn) || "306".Equals(sn) 
				        || "310".Equals(sn) || "311".Equals(sn) || "312".Equals(sn);
			return ret;
		}
		public void OnSelectPrize()
		{
			// Enum.Parse works here because every item was written with Prize.ToString(). The
			// rebuild runs only when the parsed value differs from the stored one.
			var currentValue = (Prize)Enum.Parse(typeof(Prize), PrizeOption.value);
			var isDiff = mSelectedPrize != currentValue;
			mSelectedPrize = currentValue;
			if (isDiff)
			{
				UpdateAllOption();
			}
		}

		private void OnSelectBonus()
		{
			var currentValue = (Prize)Enum.Parse(typeof(Prize), BonusOption.value);
			var isDiff = mSelectedPrize != currentValue;
			mSelectedBonus = currentValue;
			if (isDiff)
			{
				UpdateAllOption();
			}
		}

		private void OnSelectBonusRound()
		{
			// The round lists hold only decimal strings, so Convert.ToInt32 parses each item.
			var currentValue = Convert.ToInt32(BonusRoundOption.value);
			var isDiff = mSelectedBonusRound != currentValue;
			mSelectedBonusRound = currentValue;
			if (isDiff)
			{
				UpdateAllOption();
			}
		}

		public void OnSelectMovie()
		{
			// The serial number shown in the list is resolved back to a MovieInfo through the
			// manager.
			MovieInfo currentValue = MovieManager.GetMovieInfo(MovieOption.value);
			var isDiff = mSelectedMovie != currentValue;
			mSelectedMovie = currentValue;
			if (isDiff)
			{
				UpdateAllOption();
			}
		}

		public void OnSelectAttacktRound()
		{
			var currentValue = Convert.ToInt32(AttacktRoundOption.value);
			var isDiff = mSelectedAttackRound != currentValue;
			mSelectedAttackRound = currentValue;
			if (isDiff)
			{
				UpdateAllOption();
			}
		}

		public void OnSelectEnemyNumber()
		{
			var currentValue = Convert.ToInt32(EnemyNumberOption.value);
			var isDiff = mSelectedEnemyNumber != currentValue;
			mSelectedEnemyNumber = currentValue;
			if (isDiff)
			{
				UpdateAllOption();
			}
		}

		public void OnSelectDefeatNumber()
		{
			var currentValue = Convert.ToInt32(DefeatNumberOption.value);
			var isDiff = mSelectedDefeatNumber != currentValue;
			mSelectedDefeatNumber = currentValue;
			if (isDiff)
			{
				UpdateAllOption();
			}
		}

		public void OnSwitchAssist()
		{
			SlotAssit.SetActive(AssistToggle.value);
		}

		public void OnSwitchAuto()
		{
		}


		/// <summary>
		/// Clears every selection, reloads movie data and resets the state. After the lists are
		/// rebuilt, OnSelectMovie is called directly so that mSelectedMovie, cleared above, is read
		/// back from what the movie list now shows.
		/// </summary>
		public void OnClickReset()
		{
			
			mSelectedBonusRound = 0;
			mSelectedAttackRound = 0;
			mSelectedEnemyNumber = 0;
			mSelectedDefeatNumber = 0;
			mSelectedBonus = Prize.NONE;
			mSelectedPrize = Prize.NONE_PRIZE;
			mSelectedMovie = null;
			MovieManager.LoadData();
			State.Reset();
			UpdateAllOption();
			OnSelectMovie();
		}

		public void SendGameBet()
		{

			// 進入Rush時減輪次數
			if (State.CurrentStatus == GameTestState.Status.BONUS)
			{
				// In BONUS each bet uses one of 10 turns, and on the last turn a round is used up.
				// Example: round 3, turn 1 becomes round 2, turn 10. The round is decremented
				// before BonusTurn is set because the BonusTurn setter writes both values into the
				// label.
				if(State.BonusTurn == 1)
				{
					State.BonusRound--;
					State.BonusTurn = 10;
				}				
				else
				{
					State.BonusTurn--;
				}
			}
			else if(State.CurrentStatus == GameTestState.Status.NORMAL)
			{
				State.BonusRound = 0;
			}
			
			// From here the selected movie is the current one; the status checks, UpdateFakeData
			// and the next UpdateMovieOption read it from State.
			State.MovieInfo = mSelectedMovie;
			
			if (FirstAttackMovieSelected())
			{
				// A first-attack movie commits the chosen counts. A later attack movie uses one
				// round and subtracts the defeated enemies. Example: 5 enemies with 2 defeated
				// leaves 3. The setters ignore negative results, so a count at 0 stays at 0.
				State.AttacktRound = mSelectedAttackRound;
				State.EnemyNumber = mSelectedEnemyNumber;
			}
			else if(AttackMovieSelected())
			{
				State.AttacktRound--;
				State.EnemyNumber -= mSelectedDefeatNumber;
				State.DefeatNumber = mSelectedDefeatNumber;
			}		
			
			
			
			// 確認遊戲狀態
			if (State.CurrentStatus == GameTestState.Status.NORMAL &&
			    State.BonusQueue.Count > 0)
			{
				// The CurrentStatus setter ignores any change that is not the next step of its
				// cycle, so each assignment below only takes effect from the matching previous
				// status.
				State.CurrentStatus = GameTestState.Status.BONUS_OMEN_READY;
			}
			else if (State.MovieInfo.PrizeNumber == "9")
			{
				State.CurrentStatus = GameTestState.Status.BONUS_OMEN;
			}
			else if (State.MovieInfo.type.Equals("0") == false)
			{
				switch (State.MovieInfo.type)
				{
					case "3":
					{
						if (State.CurrentStatus == GameTestState.Status.BONUS_OMEN)
						{
							// Takes the oldest queued bonus, makes it the forced prize for the
							// next spin, and revives all bosses for its rounds.
							State.CurrentStatus = GameTestState.Status.BONUS_DEFINITE;

							var data = State.BonusQueue[0];
							State.BonusQueue.RemoveAt(0);
							State.Bonus = data.type;
							State.BonusRound = data.round;
							mSelectedPrize = State.Bonus;
							mGetBonusSuccess = false;
							State.ResetBossIsAlive();
						}
					}
						break;
					case "4":
					{
						if (State.CurrentStatus == GameTestState.Status.BONUS_DEFINITE)
						{
							// Starts the bonus phase with a fresh 10-turn count, and bells become
							// the forced prize.
							State.CurrentStatus = GameTestState.Status.BONUS;
							State.BonusTurn = 10;
							mSelectedPrize = Prize.BELL;
						}
					}
						break;
					case "5":
					{
						State.CurrentStatus = GameTestState.Status.NORMAL;
						State.Bonus = Prize.NONE;
					}
						break;
					case "24":
					{
						// Codes 24 to 27 mark one boss defeated, which changes the results of
						// conditions 9 to 12 in ValidateCondition.
						State.SetBossIsAlive(GameTestState.Boss.BLUE, false);
					}
						break;
					case "25":
					{
						State.SetBossIsAlive(GameTestState.Boss.YELLOW, false);
					}
						break;
					case "26":
					{
						State.SetBossIsAlive(GameTestState.Boss.GREEN, false);
					}
						break;
					case "27":
					{
						State.SetBossIsAlive(GameTestState.Boss.RED, false);
					}
						break;
				}
			}


			// Shows the prize after the status steps above may have replaced the selection.
			State.Prize = mSelectedPrize;

			// mSelectedBonus & mSelectedBonusRound 參數落實進BonusQueue
			if (mSelectedBonus != Prize.NONE && mSelectedBonusRound > 0)
			{
				// The queue is filled after the status checks, so a newly queued bonus moves
				// NORMAL to BONUS_OMEN_READY no earlier than the next bet.
				State.BonusQueue.Add(new GameTestState.BonusData(mSelectedBonus, mSelectedBonusRound));
			}

			// 若為Z0_01CutScene，則不吃Prize確認直接成功
			MovieInfo info = State.MovieInfo;
			if (info.BetCutscene == "Z0_01")
			{
				// Accepted by the setter only when the current status is BONUS_OMEN.
				State.CurrentStatus = GameTestState.Status.BONUS_DEFINITE;
				mGetBonusSuccess = false;
			}
            
			// Lists are rebuilt against the new state before the round data is built from
			// State.MovieInfo.
			UpdateAllOption();
			UpdateFakeData();
			
			mGameManager.StartGame(mFakeData);
		}

		private void UpdateFakeData()
		{
			mFakeData.GamePrize = mSelectedPrize;
			
			int color;
			MovieInfo info = State.MovieInfo;
			PlayCutsceneArguments betArg = mFakeData.BetArgument;
			// Reset clears the previous spin's cutscene name and extra arguments, because the same
			// argument objects are reused.
			betArg.Reset();
			betArg.CutsceneName = info.BetCutscene;
			
			// Adds a colour argument only when the extra-argument text is an integer; empty or
			// non-numeric text adds nothing.
			if (int.TryParse(info.BetExtraArgs, out color))
			{
				betArg.AddExtraArg("Prize-Color", color);
			}
			
			PlayCutsceneArguments startArg = mFakeData.StartArgument;
			startArg.Reset();
			startArg.CutsceneName = info.StartCutscene;
			if (int.TryParse(info.StartExtraArgs, out color))
			{
				startArg.AddExtraArg("Prize-Color", color);
			}
			
			// The prize sent to the game comes from the current movie's prize number.
			mFakeData.GamePrize = GetPrize(info);

			// These three cutscene names each get a fixed IslandState argument.
			if (betArg.CutsceneName == "Z1_03")
			{
				betArg.AddExtraArg("IslandState", 0);
			}

			if (betArg.CutsceneName == "Z1_04")
			{
				betArg.AddExtraArg("IslandState", 7);
			}

			if (betArg.CutsceneName == "J1_01")
			{
				betArg.AddExtraArg("IslandState", 15);
			}
		}

		/// <summary>
		/// Maps prize-number codes to prizes, and any other code gives NONE_PRIZE. Example: "4"
		/// gives CHERRY_4_SCORE.
		/// </summary>
		private Prize GetPrize(MovieInfo info)
		{
			switch (info.PrizeNumber)
			{
				case "1":
					return Prize.REPLAY;
				case "2":
					return Prize.BELL;
				case "3":
					return Prize.WATERMELON;
				case "4":
					return Prize.CHERRY_4_SCORE;
				case "5":
					return Prize.CHERRY_2_SCORE;
				case "6":
					return Prize.BLACK_BAR_BONUS;
			}

			return Prize.NONE_PRIZE;
		}

		/// <summary>
		/// Unity calls OnEnable before Start, so GameManager must already be assigned when the
		/// component is enabled. The manager is re-initialised with fixed data each time the
		/// component is enabled.
		/// </summary>
		public void OnEnable()
		{
			var initData = new InitializationData
			{
				MachineNo = 999,
				BetRatio = 100
			};
			GameManager.InitState(initData);
		}

		public void SendGameResult(PachiSlot.Prize prize, int[] stopLocation)
		{
			if (State.CurrentStatus == GameTestState.Status.BONUS_DEFINITE)
			{
				// Success is decided by the stopped prize. Once it is true, the early return in
				// UpdateMovieOption no longer holds the movie list.
				mGetBonusSuccess = prize == State.Bonus;

				mGetBonusSuccess = prize == Prize.BLACK_BAR_BONUS ;
				if (mGetBonusSuccess)
				{
					State.CurrentStatus = GameTestState.Status.NORMAL;
				}
				UpdateMovieOption();
			}
			
			// The result is fixed except for the replay flag, which follows the stopped prize.
			ResultData resultData = new ResultData();
			resultData.WinScore = 0;
			resultData.IsReplay = prize == Prize.REPLAY;
			resultData.IsBonusStarted = true;
			resultData.IsValidGame = true;

			mGameManager.EndGame(resultData);

			
		}

		public void OnGUI()
		{

			// An IMGUI button that swaps which of the two panels is active, so exactly one of them
			// is shown after each press.
			if(GUILayout.Button("Toggle"))
			{
				if(UIPanel.activeSelf)
				{
					UIPanel.SetActive(false);
					FakeGamePanel.SetActive(true);
				}
				else
				{
					UIPanel.SetActive(true);
					FakeGamePanel.SetActive(false);
				}
			}
		}

		
		public enum ProbilityMode
		{
			A_MODE,
			B_MODE,
			PIRIDISE_MODE
		}
	}
}

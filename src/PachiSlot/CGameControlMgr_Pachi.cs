/*
 * Drives a three-stop slot machine control panel in Unity with NGUI: bet, start, the stop buttons,
 * auto play, help and history. Each click passes a frame-based time check and then a chain of bool
 * handlers. Only then does the stage advance, the buttons switch on or off and the auto-play
 * ButtonsTrigger get retimed for its next press. SettleScore animates the win while credit and
 * money count up, and HandleSettledScore then reopens betting, checks the auto conditions and
 * raises OnFinishedSettleHandler. Each frame, Update counts idle frames between start and the last
 * stop; past the limit, a coroutine presses the remaining stops. Locks save earlier button states
 * in one dictionary that idle detection also reads.
 */
using UnityEngine;
using System;
using System.Collections;
using Utility;
using System.Collections.Generic;
using PachiSlot.History;

namespace PachiSlot
{
	#region 控制
	/// <summary>
	/// 遊戲的控制區
	/// </summary>
	public class CGameControlMgr_Pachi : MonoBehaviour
	{
		/// <summary>
		/// Each handler list can veto a click: ProcessHandlers runs the invocation list in order,
		/// and a false return keeps the stage unchanged and sets ButtonsTrigger.ShouldTryAgain.
		/// </summary>
		public OnClickButton OnClickBetHandler;
		public OnClickButton OnClickStartHandler;
		public OnClickIndexButton OnClickStopHandler;
		/// <summary>
		/// Raised once, at the very end of HandleSettledScore, after buttons, auto checks and any
		/// screenshot have been handled.
		/// </summary>
		public OnFinishedAction OnFinishedSettleHandler;
		public delegate bool OnClickButton();
		public delegate bool OnClickIndexButton(int index);
		public delegate void OnFinishedAction();

		/// <summary>
		/// Flag values combine with |, so one call can cover several groups. Auto covers both the
		/// open-auto and stop-auto buttons. Exit maps to the lobby back switch, which only
		/// EnableButtons and DisableButtons touch, and only when online.
		/// </summary>
		[Flags]
		public enum Button
		{
			Bet = 1,
			Start = 2,
			Stop = 4,
			Auto = 8,	
			Help = 16,
			Exit = 64,

			ExceptHelp = Bet | Start | Stop | Auto | Exit,
			All = ExceptHelp | Help
		}

		[SerializeField]
		private int GameID;
		[SerializeField]
		private UILabel MachineNumber;
		[SerializeField]
		private UILabel BetRationNumber;
		[SerializeField]
		private UILabel CreditNumber;

		[SerializeField]
		private UIButton BetButton;
		[SerializeField]
		private UIButton StartButton;
		/// <summary>
		/// Indexed in step with mStopBtnState, which has three entries, so this array must not grow
		/// past three; StopTimeLimit is also read at indexes 0 to 2.
		/// </summary>
		[SerializeField]
		private UIButton[] StopButtons = new UIButton[3];
		[SerializeField]
		private UIButton OpenAutoButton;
		[SerializeField]
		private UIButton StopAutoButton;
		[SerializeField]
		private UIButton HelpButton;

		[SerializeField]
		private UILabel JackpotNumber;
		[SerializeField]
		private UILabel BetScoreNumber;
		[SerializeField]
		private UILabel WinScoreNumber;

		[SerializeField]
		private UISprite ReplayLight;

		// Auto play setting
		[SerializeField]
		private AutoPlaySetting AutoSettings;

		// History
		[SerializeField]
		private UIButton HistoryButton;
		[SerializeField]
		private HistoryDataManager HistoryDataManager;
		
		// Button Sequential Trigger
		[SerializeField]
		private ButtonSequentialTrigger ButtonsTrigger;

		[SerializeField]
		private GameHelpLoader HelpLoader;

		private NumberAnimator mBetScoreAnimator;
		private NumberAnimator mWinScoreAnimator;
		
		/// <summary>
		/// Minimum Credit that ValidateCredit asks for before a bet or before auto mode starts;
		/// replays skip it.
		/// </summary>
		[SerializeField]
		private int CreditRequirement;
		/// <summary>
		/// Time limits are counts of frames, compared against Time.frameCount minus mLastStageTime
		/// in ValidateClickedTime.
		/// </summary>
		[SerializeField]
		private int BetTimeLimit;
		[SerializeField]
		private int StartTimeLimit;
		/// <summary>
		/// Frame limits for the first, second and third stop; at least three entries are read.
		/// </summary>
		[SerializeField]
		private int[] StopTimeLimit;
		/// <summary>
		/// Given to ButtonsTrigger when turbo is off; in turbo the stage's own frame limit and a
		/// release time of 1 are used instead.
		/// </summary>
		[SerializeField]
		private int AutoPressedTime;
		[SerializeField]
		private int AutoReleaseTime;

		/// <summary>
		/// Frames a manual player may stay idle between start and the last stop before ProcessIdle
		/// finishes the stops automatically.
		/// </summary>
		[SerializeField]
		private int IdleTimeLimit;

		#region fields

		/// <summary>
		/// Online with a lobby, this reads and writes the lobby's money directly, cast to int.
		/// Offline or with no lobby, it falls back to the private score drawn in Awake.
		/// </summary>
		public int RentetiaScore
		{
			get
			{
				if (!mIsOffline)
				{
					if (XMain.instance.lobby != null)
					{
						return (int)Lobby.BasicInfo.Money;
					}
				}
				return mOfflineRentetiaScore;
			}
			set
			{
				if (!mIsOffline)
				{
					if (XMain.instance.lobby != null)
					{
						Lobby.BasicInfo.Money = value;
						return;
					}
				}
				mOfflineRentetiaScore = value;
			}
		}

		public int MachineNo
		{
			get
			{
				return mMachineNo;
			}
			set
			{
				mMachineNo = value;
				if (MachineNumber != null)
				{
					MachineNumber.text = value.ToString();
				}
			}
		}

		public int BetRatio
		{
			get
			{
				return mBetRation;
			}
			set
			{
				mBetRation = value;
				if (BetRationNumber != null)
				{
					BetRationNumber.text = value.ToString();
				}
			}
		}

		public int Credit
		{
			get
			{
				return mCredit;
			}
			set 
			{ 
				mCredit = value;
				if (CreditNumber != null)
				{
					CreditNumber.text = value.ToString();
				}
			}
		}

		public int JackpotScore
		{
			get
			{
				return mJackpotScore;
			}
			set
			{
				mJackpotScore = value;
				if (JackpotNumber != null)
				{
					JackpotNumber.text = value.ToString();
				}
			}
		}

		public int WinScore
		{
			get
			{
				return mWinScore;
			}
			set
			{
				mWinScore = value;
				if (WinScoreNumber != null)
				{
					WinScoreNumber.text = value.ToString();
				}
			}
		}

		public int BetScore
		{
			get
			{
				return mBetScore;
			}
			set
			{
				mBetScore = value;
				if (BetScoreNumber != null)
				{
					BetScoreNumber.text = value.ToString();
				}
			}
		}

		public bool IsOffline
		{
			get
			{
				return mIsOffline;
			}
			set
			{
				mIsOffline = value;
			}
		}

		public bool IsAutoPlaying
		{
			get
			{
				return mMode == OperatingMode.Auto;
			}
		}

		public HistoryDataManager HistoryManager
		{
			get
			{
				return HistoryDataManager;
			}
		}

		/// <summary>
		/// Unlike the other setters, this uses the replay lamp without a null check, so ReplayLight
		/// must be assigned.
		/// </summary>
		public bool IsReplay
		{
			get
			{
				return mIsReplay;
			}
			set
			{
				ReplayLight.alpha = value ? 1 : 0;
				mIsReplay = value;
			}
		}

		public bool ShouldStopAutoWhenBonusEntry
		{
			get 
			{
				return AutoSettings.BonusEntryCheck.value;
			}
		}

		#endregion

		#region private fields

		/// <summary>
		/// Non-null while AutoFinishedCurrentGame runs. ProcessIdle checks it so that only one such
		/// coroutine starts, and ResetState stops it.
		/// </summary>
		private Coroutine mAutoFinishTask;

		private OperatingMode mMode;
		private Stage mGameStage;
		/// <summary>
		/// Time.frameCount at the last stage change; every click time limit is measured from it.
		/// </summary>
		private int mLastStageTime;
		private int mElapseIdleFrame;

		/// <summary>
		/// Set only around each simulated stop click, so that ValidateClickedTime lets that click
		/// through while the mode is AutoFinishedNow.
		/// </summary>
		private bool mIgnoredTimeLimit;

		private bool mIsPressedStop;
		/// <summary>
		/// Per-stop record taken when a stop is pressed down; on release it re-enables only the
		/// buttons that the press disabled.
		/// </summary>
		private ButtonState[] mStopBtnState = new ButtonState[3];
		/// <summary>
		/// Saved enabled state of each locked button, keyed by its GameObject; the presence of a
		/// key is what marks a button as locked.
		/// </summary>
		private Dictionary<GameObject, ButtonState> mBeforeLockState = new Dictionary<GameObject, ButtonState>();

		#endregion

		#region private constructions

		private bool mIsOffline;
		private bool mIsReplay;
		private int mMachineNo; 
		private int mBetRation;
		private int mCredit;
		private int mOfflineRentetiaScore;
		private int mWinScore;
		private int mBetScore;
		private int mJackpotScore;
		/// <summary>
		/// Snapshots taken in SettleScore, so each animation step adds to fixed bases rather than
		/// to totals already changed.
		/// </summary>
		private int mOriginalRentetiaScore;
		private int mOriginalCredit;
		private int mFinalWinScore;
		private int mFinalRentetiaScore;
		private bool mShouldTakeShots;
		private int mBonusWinScore;

		private Public.GameHelp mGameHelp;

		#endregion

		#region Init

		/// <summary>
		/// Each stop lambda binds a fixed reel index, and the press events of every stop also go to
		/// HandlePressedStop. The offline score runs from 100000 to 499999, because the int
		/// Random.Range excludes its maximum.
		/// </summary>
		void Awake()
		{
			EventDelegate.Add(BetButton.onClick, HandleClickBet);
			EventDelegate.Add(StartButton.onClick, HandleClickStart);
			EventDelegate.Add(StopButtons[0].onClick, () => 
			{
				Stop(0);
			});
			EventDelegate.Add(StopButtons[1].onClick, () =>
			{
				Stop(1);
			});
			EventDelegate.Add(StopButtons[2].onClick, () =>
			{
				Stop(2);
			});
			EventDelegate.Add(OpenAutoButton.onClick, () =>
			{
				if (AutoSettings != null)
				{
					AutoSettings.Toggle();
				}
			});
			EventDelegate.Add(StopAutoButton.onClick, () =>
			{
				StopAutoMode();
			});
			EventDelegate.Add(HelpButton.onClick, () =>
			{
				HelpLoader.LoadAndOpen(GameID);
			});
			EventDelegate.Add(HistoryButton.onClick, () =>
			{
				HistoryDataManager.OpenDisplayPanel();
			});
			HistoryDataManager.SetGameName(GameID);

			for (int index = 0; index < StopButtons.Length; index++)
			{
				UIEventListener.Get(StopButtons[index].gameObject).onPress = HandlePressedStop;
			}

			mBetScoreAnimator = NumberAnimator.Get(BetScoreNumber.gameObject);
			mBetScoreAnimator.OnValueChanged = (x) =>
			{
				BetScore = (int)x;
			};
			mBetScoreAnimator.FrameLength = 2;
			mWinScoreAnimator = NumberAnimator.Get(WinScoreNumber.gameObject);
			mWinScoreAnimator.OnValueChanged = HandleSettlingScore;
			mWinScoreAnimator.OnFinished = HandleSettledScore;
			mWinScoreAnimator.FrameLength = 1;
			mWinScoreAnimator.IsFixedFrame = true;

			mOfflineRentetiaScore = UnityEngine.Random.Range(100000, 500000);
		}

		#endregion

		/// <summary>
		/// Returns the panel to its starting point: bet, help, auto and exit are usable, start and
		/// stops are off, and the mode is Manual at stage IDLE. Clearing mBeforeLockState drops
		/// every lock without restoring the saved states. A running auto-finish coroutine is
		/// stopped so it cannot press stops afterwards.
		/// </summary>
		public void ResetState()
		{
			AutoSettings.ResetState();
			AutoSettings.Close();
			HistoryManager.ResetState();
			ButtonsTrigger.ResetState();
			HelpLoader.ResetState();
			ButtonsTrigger.enabled = true;

			BetButton.isEnabled = true;
			StartButton.isEnabled = false;
			for (int index = 0; index < StopButtons.Length; index++)
			{
				StopButtons[index].isEnabled = false;
			}
			HelpButton.isEnabled = true;

			OpenAutoButton.isEnabled = true;
			StopAutoButton.isEnabled = true;
			NGUITools.SetActive(OpenAutoButton.gameObject, true);
			NGUITools.SetActive(StopAutoButton.gameObject, false);

			if (!mIsOffline)
			{
				//开启关闭按钮
				Lobby.BasicInfo.BackEnabled = true;
			}

			WinScore = 0;
			BetScore = 0;
			IsReplay = false;

			mBeforeLockState.Clear();

			mMode = OperatingMode.Manual;
			mGameStage = Stage.IDLE;
			mLastStageTime = 0;
			mElapseIdleFrame = 0;
			mIgnoredTimeLimit = false;

			if (mAutoFinishTask != null)
			{
				StopCoroutine(mAutoFinishTask);
				mAutoFinishTask = null;
			}
		}

		#region Control Handler

		/// <summary>
		/// 現在是否可以按投注按鈕
		/// </summary>
		/// <returns>The press bet.</returns>
		public bool CanPressBet()
		{
			return ValidateClickedTime(BetTimeLimit);
		}

		/// <summary>
		/// 現在是否可以按開始按鈕
		/// </summary>
		/// <returns>The press start.</returns>
		public bool CanPressStart()
		{
			return ValidateClickedTime(StartTimeLimit);
		}

		/// <summary>
		/// 現在是否可以按停止按鈕
		/// </summary>
		/// <returns><c>true</c>, if press next stop was caned, <c>false</c> otherwise.</returns>
		public bool CanPressNextStop()
		{
			// Uses the limit of the stage that Next gives after the current one, that is, the
			// stage this press would move into.
			var limit = GetTimeLimit(mGameStage.Next());
			return ValidateClickedTime(limit);
		}

		/// <summary>
		/// Handles the click投注.
		/// </summary>
		private void HandleClickBet()
		{
			// Credit is checked before the frame limit and the handlers, so a player short of
			// credit gets the message instead of a silent retry.
			if (!ValidateCredit())
			{
				UIMsgBox.Show(RentetiaUtility.GetSystemMsg(32));
				return;
			}

			if (!CanPressBet())
			{
				ButtonsTrigger.ShouldTryAgain = true;
				return;
			}
			
			if (OnClickBetHandler != null)
			{
				// 連鎖執行, 只要有一個沒有做到就停止
				if (!ProcessHandlers(OnClickBetHandler.GetInvocationList()))
				{
					ButtonsTrigger.ShouldTryAgain = true;
					return;
				}
			}
			// The stage changes only after every handler agrees. The bet shown then counts from 0
			// to 3, or stays 0 in a replay.
			mGameStage = Stage.BET;
			mLastStageTime = Time.frameCount;

			WinScoreNumber.alpha = 0;
			BetScoreNumber.alpha = 1;
			mBetScoreAnimator.StartAnim(0, IsReplay ? 0 : 3);

			BetButton.isEnabled = false;
			StartButton.isEnabled = true;

			// 自動遊戲的處理
			AutoSettings.PlayTimesValue--;
			AutoSettings.BetScoreValue -= IsReplay ? 0 : 3;
			ButtonsTrigger.AutoPressedTime = AutoSettings.IsTurbo ? StartTimeLimit : AutoPressedTime;
			ButtonsTrigger.AutoReleaseTime = AutoSettings.IsTurbo ? 1 : AutoReleaseTime;

			DisableButtons(Button.Exit);
		}

		/// <summary>
		/// Handles the click開始.
		/// </summary>
		private void HandleClickStart()
		{
			if (!CanPressStart())
			{
				ButtonsTrigger.ShouldTryAgain = true;
				return;
			}
			
			// 連鎖執行, 只要有一個沒有做到就停止
			if (OnClickStartHandler == null || !ProcessHandlers(OnClickStartHandler.GetInvocationList()))
			{
				ButtonsTrigger.ShouldTryAgain = true;
				return;
			}

			StartButton.isEnabled = false;
			for (int index = 0; index < StopButtons.Length; index++)
			{
				StopButtons[index].isEnabled = true;
			}

			mGameStage = Stage.START;
			mLastStageTime = Time.frameCount;
			// Idle counting restarts here; ProcessIdle keeps counting while the reels wait for
			// their stops.
			mElapseIdleFrame = 0;

			ButtonsTrigger.AutoPressedTime = AutoSettings.IsTurbo ? StopTimeLimit[0] : AutoPressedTime;
			ButtonsTrigger.AutoReleaseTime = AutoSettings.IsTurbo ? 1 : AutoReleaseTime;
		}

		/// <summary>
		/// 停止按鈕被按
		/// </summary>
		/// <param name="index">按按鈕的順序</param>
		private void Stop(int index)
		{
			// Reset before the checks, so even a refused stop press counts as activity.
			mElapseIdleFrame = 0;
			if (!CanPressNextStop())
			{
				ButtonsTrigger.ShouldTryAgain = true;
				return;
			}

			// 連鎖執行, 只要有一個沒有做到就停止
			if (OnClickStopHandler == null || !ProcessHandlers(OnClickStopHandler.GetInvocationList(), index))
			{
				ButtonsTrigger.ShouldTryAgain = true;
				return;
			}

			// Turbo retiming reads the stage before it advances: from STOP_ONE it uses
			// StopTimeLimit[1], from STOP_TWO StopTimeLimit[2], from STOP_THREE int.MaxValue, and
			// from any other stage the default 4.
			int nextStageLimit = 4;
			switch (mGameStage)
			{
				case Stage.STOP_ONE:
				{
					nextStageLimit = StopTimeLimit[1];
				}
				break;
				case Stage.STOP_TWO:
				{
					nextStageLimit = StopTimeLimit[2];
				}
				break;
				case Stage.STOP_THREE:
				{
					nextStageLimit = int.MaxValue;
				}
				break;
			}
			
			StopButtons[index].isEnabled = false;
			
			mGameStage = mGameStage.Next();
			mLastStageTime = Time.frameCount;
			
			ButtonsTrigger.AutoPressedTime = AutoSettings.IsTurbo ? nextStageLimit : AutoPressedTime;
			ButtonsTrigger.AutoReleaseTime = AutoSettings.IsTurbo ? 1 : AutoReleaseTime;
		}
		
		/// <summary>
		/// Stops calling handlers after the first false, because once ret is false the ternary no
		/// longer invokes. Example: [true, false, true] calls two handlers and returns false. Each
		/// handler must return bool, since the DynamicInvoke result is cast. args goes to every
		/// handler: the stop index for stops, nothing for bet and start.
		/// </summary>
		private bool ProcessHandlers(Delegate[] handlers, params System.Object[] args)
		{
			if (handlers == null)
			{
				// 沒有必要執行的動作
				return true;
			}

			bool ret = true;
			for (int i = 0, imax = handlers.Length; i < imax; i++)
			{
				ret = ret ? (bool)handlers[i].DynamicInvoke(args) : false;
			}
			return ret;
		}

		/// <summary>
		/// Maps each stop stage to its StopTimeLimit entry; any other stage gets a fixed 30 frames.
		/// </summary>
		private int GetTimeLimit(Stage next)
		{
			switch (next)
			{
				case Stage.STOP_ONE:
				{
					return StopTimeLimit[0];
				}
				case Stage.STOP_TWO:
				{
					return StopTimeLimit[1];
				}
				case Stage.STOP_THREE:
				{
					return StopTimeLimit[2];
				}
			}
			return 30;
		}

		/// <summary>
		/// Checks in this order: the simulated-click bypass, then a blanket refusal during
		/// AutoFinishedNow, then the frame limit in manual mode. In auto mode the limit applies
		/// only while LockAutoPlaying has disabled ButtonsTrigger. Example: limit 30, last stage at
		/// frame 100, now frame 120 gives 20, so a manual press fails and an auto press with the
		/// trigger enabled passes.
		/// </summary>
		private bool ValidateClickedTime(int stageTimeLimit)
		{
			if (mIgnoredTimeLimit)
			{
				return true;
			}

			int elapseFrame = Time.frameCount - mLastStageTime;
			if (mMode == OperatingMode.AutoFinishedNow)
			{
				// 自動狀態時，所有的按鈕失效
				return false;
			}
			if (mMode == OperatingMode.Manual && elapseFrame < stageTimeLimit)
			{
				// 一般狀態時，有時間限制
				return false;
			}

			if (mMode == OperatingMode.Auto)
			{
				if (!ButtonsTrigger.enabled && elapseFrame < stageTimeLimit)
				{
					// 自動狀態時，只有外部呼叫才能加速
					return false;
				}
			}
			
			return true;
		}

		#endregion

		#region Settle

		/// <summary>
		/// Arms a one-time screenshot for when the next settlement animation ends, carrying the
		/// bonus score; HandleSettledScore clears both fields.
		/// </summary>
		public void TakeShotsOnFinishedSettle(int bonusWinScore)
		{
			mShouldTakeShots = true;
			mBonusWinScore = bonusWinScore;
		}

		/// <summary>
		/// winScore drives the animation, and finalRentetiaScore is the end total that
		/// HandleSettledScore applies; the win label replaces the bet label while it counts.
		/// </summary>
		public void SettleScore(int winScore, int finalRentetiaScore)
		{
			mOriginalRentetiaScore = RentetiaScore;
			mOriginalCredit = mCredit;
			mFinalWinScore = winScore;
			mFinalRentetiaScore = finalRentetiaScore;

			WinScoreNumber.alpha = 1;
			BetScoreNumber.alpha = 0;
			mWinScoreAnimator.StartAnim(0, winScore);
		}

		/// <summary>
		/// Credit rises by the score, and money by the score times BetRatio. Example: credit 100,
		/// money 5000, BetRatio 10 and value 20.7 give score 20, credit 120 and money 5200.
		/// </summary>
		private void HandleSettlingScore(float value)
		{
			int score = (int)value;

			WinScore = score;
			Credit = mOriginalCredit + score;
			RentetiaScore = mOriginalRentetiaScore + score * BetRatio;
		}

		/// <summary>
		/// Final values come from the given total rather than the animated ones. Credit is that
		/// total divided by BetRatio with integer division, so 5305 with ratio 10 gives 530, and
		/// BetRatio must not be zero.
		/// </summary>
		private void HandleSettledScore()
		{
			WinScore = mFinalWinScore;
			Credit = mFinalRentetiaScore / BetRatio;
			RentetiaScore = mFinalRentetiaScore;
			mGameStage = Stage.IDLE;

			// 在結算獎項全數目滾動完畢後執行
			BetButton.isEnabled = true;
			// In auto mode the trigger is retimed for the next bet. Auto then stops on low credit
			// first, or else on a failed auto condition, with a message naming the first counter
			// found at or below zero. If none of the three matches, auto stops without a message.
			if (mMode == OperatingMode.Auto)
			{
				ButtonsTrigger.AutoPressedTime = AutoSettings.IsTurbo ? BetTimeLimit : AutoPressedTime;
				ButtonsTrigger.AutoReleaseTime = AutoSettings.IsTurbo ? 1 : AutoReleaseTime;

				if (!ValidateCredit())
				{
					StopAutoMode();
					UIMsgBox.Show(RentetiaUtility.GetSystemMsg(32));
				}
				else if (!AutoSettings.ValidateConditions())
				{
					StopAutoMode();

					if (AutoSettings.PlayTimesCheck.value && AutoSettings.PlayTimesValue <= 0)
					{
						UIMsgBox.Show("已達成〈自動啟動次數〉\n停止AUTO狀態", null, null);
					}
					else if (AutoSettings.BetScoreCheck.value && AutoSettings.BetScoreValue <= 0)
					{
						UIMsgBox.Show("已達成〈自動投注枚數〉\n停止AUTO狀態", null, null);
					}
					else if (AutoSettings.TimeHourCheck.value && AutoSettings.TimeHourValue <= 0)
					{
						UIMsgBox.Show("已達成〈自動啟動時間〉\n停止AUTO狀態", null, null);
					}
				}
			}

			// Exit comes back only for a manual, non-replay game; during a replay or auto mode the
			// lobby back switch stays off.
			if (mMode == OperatingMode.Manual && !mIsReplay)
			{
				EnableButtons(Button.Exit);
			}

			// The screenshot is sent only when online, but the pending flag and score are cleared
			// either way.
			if (mShouldTakeShots)
			{
				if (!mIsOffline)
				{
					XMain.instance.lobby.basicInfo.bigWinScreenshot(XMain.instance.getCurrentGameIndex(), mBonusWinScore);
				}

				mShouldTakeShots = false;
				mBonusWinScore = 0;
			}

			if (OnFinishedSettleHandler != null)
			{
				OnFinishedSettleHandler();
			}
		}

		#endregion
		
		#region Press Control
		
		/// <summary>
		/// Acts only when the pressed state changes, through the XOR. On press down, the pressed
		/// stop is marked Pressed, and every other enabled stop is disabled and marked Enabled, so
		/// one stop is held at a time. On release, only the stops marked Enabled are turned back
		/// on; the pressed one is not re-enabled here.
		/// </summary>
		private void HandlePressedStop(GameObject sender, bool pressedDown)
		{
			if (mIsPressedStop ^ pressedDown)
			{
				mIsPressedStop = pressedDown;

				for (int index = 0; index < StopButtons.Length; index++)
				{
					UIButton button = StopButtons[index];
					if (pressedDown)
					{
						mIsPressedStop = true;

						if (sender == button.gameObject)
						{
							mStopBtnState[index] = ButtonState.Pressed;
						}
						else if (button.isEnabled)
						{
							mStopBtnState[index] = ButtonState.Enabled;
							button.isEnabled = false;
						}
						else
						{
							mStopBtnState[index] = ButtonState.Disabled;
						}
					}
					else
					{
						if (mStopBtnState[index] == ButtonState.Enabled)
						{
							button.isEnabled = true;
						}
					}
				}
			}
		}

		#endregion

		#region Control Buttons

		/// <summary>
		/// Exit switches the lobby back button and is skipped offline; flags not in option leave
		/// their buttons as they are.
		/// </summary>
		public void EnableButtons(Button option)
		{
			if ((option & Button.Bet) != 0)
			{
				BetButton.isEnabled = true;
			}
			if ((option & Button.Start) != 0)
			{
				StartButton.isEnabled = true;
			}
			if ((option & Button.Stop) != 0)
			{
				for (int index = 0; index < StopButtons.Length; index++)
				{
					StopButtons[index].isEnabled = true;
				}
			}
			if ((option & Button.Auto) != 0)
			{
				OpenAutoButton.isEnabled = true;
				StopAutoButton.isEnabled = true;
			}
			if ((option & Button.Help) != 0)
			{
				HelpButton.isEnabled = true;
			}
			if ((option & Button.Exit) != 0 && !mIsOffline)
			{
				Lobby.BasicInfo.BackEnabled = true;
			}
		}

		public void DisableButtons(Button option)
		{
			if ((option & Button.Bet) != 0)
			{
				BetButton.isEnabled = false;
			}
			if ((option & Button.Start) != 0)
			{
				StartButton.isEnabled = false;
			}
			if ((option & Button.Stop) != 0)
			{
				for (int index = 0; index < StopButtons.Length; index++)
				{
					StopButtons[index].isEnabled = false;
				}
			}
			if ((option & Button.Auto) != 0)
			{
				OpenAutoButton.isEnabled = false;
				StopAutoButton.isEnabled = false;
			}
			if ((option & Button.Help) != 0)
			{
				HelpButton.isEnabled = false;
			}
			if ((option & Button.Exit) != 0 && !mIsOffline)
			{
				Lobby.BasicInfo.BackEnabled = false;
			}
		}

		/// <summary>
		/// 把按鈕的設定鎖起來
		/// </summary>
		/// <param name="option">Option.</param>
		public void LockButtons(Button option)
		{
			// Exit has no lock; only EnableButtons and DisableButtons control it.
			if ((option & Button.Bet) != 0)
			{
				LockButton(BetButton);
			}
			if ((option & Button.Start) != 0)
			{
				LockButton(StartButton);
			}
			if ((option & Button.Stop) != 0)
			{
				for (int index = 0; index < StopButtons.Length; index++)
				{
					LockButton(StopButtons[index]);
				}
			}
			if ((option & Button.Auto) != 0)
			{
				LockButton(OpenAutoButton);
				LockButton(StopAutoButton);
			}
			if ((option & Button.Help) != 0)
			{
				LockButton(HelpButton);
			}
		}
		
		/// <summary>
		/// 把按鈕的設定解開
		/// </summary>
		/// <param name="option">Option.</param>
		public void UnlockButtons(Button option)
		{
			if ((option & Button.Bet) != 0)
			{
				UnlockButton(BetButton);
			}
			if ((option & Button.Start) != 0)
			{
				UnlockButton(StartButton);
			}
			if ((option & Button.Stop) != 0)
			{
				for (int index = 0; index < StopButtons.Length; index++)
				{
					UnlockButton(StopButtons[index]);
				}
			}
			if ((option & Button.Auto) != 0)
			{
				UnlockButton(OpenAutoButton);
				UnlockButton(StopAutoButton);
			}
			if ((option & Button.Help) != 0)
			{
				UnlockButton(HelpButton);
			}
		}

		/// <summary>
		/// With ButtonsTrigger disabled, ValidateClickedTime applies the frame limits in auto mode
		/// too.
		/// </summary>
		public void LockAutoPlaying()
		{
			ButtonsTrigger.enabled = false;
		}

		public void UnlockAutoPlaying()
		{
			ButtonsTrigger.enabled = true;
		}

		/// <summary>
		/// Only the first lock records a state, so locking twice keeps the state from before the
		/// first lock, and one UnlockButton restores it. A locked stop also pauses idle counting
		/// through IsLockedStopButton.
		/// </summary>
		private void LockButton(UIButton button)
		{
			if (!mBeforeLockState.ContainsKey(button.gameObject))
			{
				if (button.isEnabled)
				{
					mBeforeLockState.Add(button.gameObject, ButtonState.Enabled);
				}
				else
				{
					mBeforeLockState.Add(button.gameObject, ButtonState.Disabled);
				}
				button.isEnabled = false;
			}
		}
		
		/// <summary>
		/// Restores the saved state and forgets the lock; a button that was never locked is left
		/// alone.
		/// </summary>
		private void UnlockButton(UIButton button)
		{
			if (mBeforeLockState.ContainsKey(button.gameObject))
			{
				var state = mBeforeLockState[button.gameObject];
				if (state == ButtonState.Enabled)
				{
					button.isEnabled = true;
				}
				else if (state == ButtonState.Disabled)
				{
					button.isEnabled = false;
				}
				mBeforeLockState.Remove(button.gameObject);
			}
		}

		#endregion

		#region User Interface

		#region Auto Mode

		/// <summary>
		/// 使用者是否能進入自動狀態
		/// </summary>
		/// <returns><c>true</c>, if credit was validated, <c>false</c> otherwise.</returns>
		public bool ValidateCredit()
		{
			// A replay needs no credit, so it passes whatever Credit is.
			if (IsReplay)
			{
				return true;
			}
			return Credit >= CreditRequirement;
		}
		
		/// <summary>
		/// Acts only from Manual, so calling it during Auto or AutoFinishedNow does nothing.
		/// </summary>
		public void StartAutoMode()
		{
			if (mMode == OperatingMode.Manual)
			{
				if (!ValidateCredit())
				{
					UIMsgBox.Show(RentetiaUtility.GetSystemMsg(32));
					return;
				}

				mMode = OperatingMode.Auto;
				AutoSettings.SwitchOn();
				ButtonsTrigger.IsAuto = true;
				NGUITools.SetActive(OpenAutoButton.gameObject, false);
				NGUITools.SetActive(StopAutoButton.gameObject, true);

				DisableButtons(Button.Exit);
			}
		}

		public void StopAutoMode()
		{
			// Exit is re-enabled here only when no game is in progress; otherwise
			// HandleSettledScore does it at the end of the game.
			if (mMode == OperatingMode.Auto)
			{
				mMode = OperatingMode.Manual;
				AutoSettings.SwitchOff();
				ButtonsTrigger.IsAuto = false;
				NGUITools.SetActive(OpenAutoButton.gameObject, true);
				NGUITools.SetActive(StopAutoButton.gameObject, false);
				
				// 沒有在玩的狀態才會回來
				if (mGameStage == Stage.IDLE && !IsReplay)
				{
					EnableButtons(Button.Exit);
				}
			}
		}

		#endregion
		
		private void Update()
		{
			ProcessIdle();
		}

		/// <summary>
		/// 處理閒置問題，一定時間沒有動作就會自動完成遊戲(包含以下狀態)
		/// 1. 不是自動
		/// 2. 不是初始或閒置狀態
		/// 3. 不是下注狀態
		/// 4. 不是結算狀態
		/// 5. 不是全部停止的狀態
		/// 6. 沒有被按著停止按鈕
		/// 7. 停止按鈕沒有被鎖起來
		/// </summary>
		private void ProcessIdle()
		{
			// Each condition that pauses idle timing resets the counter. Counting therefore
			// continues only in manual mode, in stages not listed such as START, STOP_ONE and
			// STOP_TWO, with no stop held down or locked.
			if (mMode != OperatingMode.Manual)
			{
				mElapseIdleFrame = 0;
			}
			if (mGameStage == Stage.NONE)
			{
				mElapseIdleFrame = 0;
			}
			if (mGameStage == Stage.BET)
			{
				mElapseIdleFrame = 0;
			}
			if (mGameStage == Stage.STOP_THREE)
			{
				mElapseIdleFrame = 0;
			}
			if (mGameStage == Stage.SETTLE)
			{
				mElapseIdleFrame = 0;
			}
			if (mGameStage == Stage.IDLE)
			{
				mElapseIdleFrame = 0;
			}
			if (mIsPressedStop)
			{
				mElapseIdleFrame = 0;
			}
			if (IsLockedStopButton())
			{
				mElapseIdleFrame = 0;
			}

			// notFinished is true when no auto-finish coroutine is running, so a second one never
			// starts while the first is waiting.
			var notFinished = mAutoFinishTask == null;
			if (mElapseIdleFrame >= IdleTimeLimit && notFinished)
			{
				mAutoFinishTask = StartCoroutine(AutoFinishedCurrentGame());
			}
			else
			{
				mElapseIdleFrame++;
			}
		}

		/// <summary>
		/// A button counts as locked for as long as it has a saved state.
		/// </summary>
		private bool IsLockedButton(UIButton button)
		{
			return mBeforeLockState.ContainsKey(button.gameObject);
		}

		private bool IsLockedStopButton()
		{
			for (int index = 0; index < StopButtons.Length; index++)
			{
				if (mBeforeLockState.ContainsKey(StopButtons[index].gameObject))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Switching to AutoFinishedNow blocks every real click. Each stop still enabled is then
		/// pressed in reel order, with the time limit bypassed for just that click; press and
		/// release are simulated too, so HandlePressedStop sees a full cycle. After each press it
		/// waits by the stage reached: StopTimeLimit[1]+1 frames after STOP_ONE, StopTimeLimit[2]+1
		/// after STOP_TWO, none after STOP_THREE.
		/// </summary>
		private IEnumerator AutoFinishedCurrentGame()
		{
			mMode = OperatingMode.AutoFinishedNow;
			for (int index = 0; index < StopButtons.Length; index++)
			{
				UIButton button = StopButtons[index];
				if (button.isEnabled)
				{
					mIgnoredTimeLimit = true;

					ButtonTool.SimulatePress(button.gameObject, true);
					ButtonTool.SimulatePress(button.gameObject, false);
					ButtonTool.SimulateClick(button.gameObject);
					
					mIgnoredTimeLimit = false;
					
					int waitFrame = 0;
					switch (mGameStage)
					{
						case Stage.STOP_ONE:
						{
							waitFrame = StopTimeLimit[1] + 1;
						}
						break;
						
						case Stage.STOP_TWO:
						{
							waitFrame = StopTimeLimit[2] + 1;
						}
						break;
						
						case Stage.STOP_THREE:
						{
							waitFrame = 0;
						}
						break;
					}
					
					// 停留 + 1, 避免剛好等待停留字牌無法顯示的問題
					while (waitFrame > 0)
					{
						--waitFrame;
						yield return null;
					}
				}
			}
			mAutoFinishTask = null;
			mMode = OperatingMode.Manual;
			yield break;
		}

		#endregion

		/// <summary>
		/// AutoFinishedNow is set only by the idle coroutine. In that mode ValidateClickedTime
		/// refuses every click unless mIgnoredTimeLimit is set.
		/// </summary>
		private enum OperatingMode
		{
			Manual,
			AutoFinishedNow,
			Auto,
		}

		/// <summary>
		/// Pressed is used only by the stop press tracking; locks store only Enabled or Disabled.
		/// </summary>
		private enum ButtonState
		{
			Pressed,
			Enabled,
			Disabled
		}
	}
	#endregion
}

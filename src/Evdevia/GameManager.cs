/*
 * Drives one slot round on the client. It takes parsed data from an IGameConnection and updates
 * the reels, the cutscene and music players, the control panel and the side widgets, then reports
 * button presses and final reel positions back. mStage runs from BET through START and the three
 * stops, and each button handler rejects input outside its own stages. Init and history data that
 * arrive before Unity's Start are stored and applied there. HandleSlotStopped and EndGame both
 * throw unless the stage is STOP_THREE, so the stop presses must come first.
 */
using PachiSlot;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static Evdevia.Constant;
using PachiSlot.CutsceneTool;
using PachiSlot.History;

namespace Evdevia
{
    public class GameManager : MonoBehaviour
    {
        // ========================================[Inspector]======================================
        [SerializeField]
        private bool optimizeCutscene = false;

        [SerializeField]
        private BaseSlotManager slot;
        [SerializeField]
        private CCutscenePlayer moviePlayer;
        [SerializeField]
        private MusicPlayer musicPlayer;
        [SerializeField]
        private CGameControlMgr_Pachi controlPanel;
        [SerializeField]
        private CCutsceneDB cutscenes;

        [SerializeField]
        private Hammer hammer;
        [SerializeField]
        private BonusWin bonusWin;
        [SerializeField]
        private PressReminder reminder;
        [SerializeField]
        private PrizeCatcher catcher;
        [SerializeField]
        private PrizeCatchedSound catchedSound;
        [SerializeField]
        private UISprite defaultScreen;
        [SerializeField]
        private string[] defaultScreenSpriteNames;

        // ========================================[Var]============================================
        private IGameConnection mConnection = null;

        /// <summary>
        /// Data that arrived before Start, held until Start applies it and then cleared.
        /// </summary>
        private InitializationData mInitData = null;
        private HistoryData mHistoryData = null;

        private bool mStarted = false;
        private Stage mStage = Stage.IDLE;
        private Prize mPrize = Prize.NONE;
        /// <summary>
        /// Flags from the bet response, used once on the first start press of the round.
        /// </summary>
        private bool mShouldActiveReminder = false;
        private bool mShouldActiveCatcher = false;
        // ========================================[API]============================================
        public GameManager() : base() { }

        public IGameConnection Connection
        {
            get
            {
                return mConnection;
            }
            // Clears the old connection's back reference before linking the new one, so only the
            // current connection forwards to this manager.
            set
            {
                if (mConnection != value)
                {
                    if (mConnection != null)
                    {
                        mConnection.GameManager = null;
                    }

                    mConnection = value;
                    mConnection.GameManager = this;
                }
            }
        }

        public void Awake()
        {
            // Handlers are hooked in Awake so that they are in place before any round begins.
            slot.OnStoppedHandler += HandleSlotStopped;
            controlPanel.OnClickBetHandler += HandleClickedBet;
            controlPanel.OnClickStartHandler += HandleClickedStart;
            controlPanel.OnClickStopHandler += HandleClickedStop;
        }

        public void Start()
        {
            mStarted = true;
            // Resets every widget first, so the deferred init and history below are applied on top
            // of a clean state.
            ResetSate();

            if (mInitData != null)
            {
                InitState(mInitData);
                mInitData = null;
            }

            if (mHistoryData != null)
            {
                UpdateHistory(mHistoryData);
                mHistoryData = null;
            }
        }

        public void SetOfflineMode(bool enable)
        {
            if (enable)
            {
                controlPanel.IsOffline = true;
            }
            else
            {
                controlPanel.IsOffline = false;
            }
        }

        public void ResetSate()
        {
            slot.ResetSlot(new int[3] { 0, 0, 0 });
            moviePlayer.Stop();
            moviePlayer.Clear();
            musicPlayer.ResetState();
            controlPanel.ResetState();
            reminder.ResetState();
            catcher.ResetState();
            hammer.ResetState();
            bonusWin.ResetState();

            mStage = Stage.IDLE;
            mPrize = Prize.NONE;
            mShouldActiveReminder = false;
            mShouldActiveCatcher = false;
        }

        public void InitState(InitializationData data)
        {
            if (mStarted)
            {
                // 初始化Slot
                slot.ResetSlot(data.SlotLocation);
                hammer.SetValue(data.HammerValue);
                controlPanel.MachineNo = data.MachineNo;
                controlPanel.BetRatio = data.BetRatio;
                // Integer division drops the remainder: a score of 1050 at ratio 20 gives 52
                // credits.
                controlPanel.Credit = (controlPanel.RentetiaScore / data.BetRatio);
                controlPanel.IsReplay = data.IsReplay;

                if (data.IsReplay)
                {
                    controlPanel.DisableButtons(CGameControlMgr_Pachi.Button.Exit);
                }

                if (optimizeCutscene)
                {
                    if (cutscenes.AvailableOptimize)
                        StartCoroutine(OptimizeCutscene());
                }

                NGUITools.SetActive(defaultScreen.gameObject, true);

                // Random.Range with int arguments excludes the upper bound, so every index of the
                // array can be picked.
                defaultScreen.spriteName = defaultScreenSpriteNames[UnityEngine.Random.Range(0, defaultScreenSpriteNames.Length)];
            }
            else
            {
                mInitData = data;
            }
        }

        /// <summary>
        /// Processes six cutscenes per frame until none remain, keeping the loading screen up the
        /// whole time.
        /// </summary>
        IEnumerator OptimizeCutscene()
        {
            XMain.instance.ShowLoading();
            while(cutscenes.AvailableOptimize)
            {
                cutscenes.OptimizeNext();
                cutscenes.OptimizeNext();
                cutscenes.OptimizeNext();
                cutscenes.OptimizeNext();
                cutscenes.OptimizeNext();
                cutscenes.OptimizeNext();
                yield return null;
            }
            XMain.instance.DestroyLoading();
        }

        public void UpdateHistory(HistoryData data)
        {
            if (mStarted)
            {
                HistoryDataManager manager = controlPanel.HistoryManager;
                manager.ResetData(false);
                manager.SetMachineData(data.MachineData, false);
                manager.SetPlayerData(data.PlayerData, false);

                // Entries are pushed from the last index to the first, so index 0 goes in last.
                // Every call passes false, and NotifyDataChanged fires once at the end.
                for (int i = data.BonusHistory.Length - 1; i >= 0; i--)
                { // 注意History事件發送的順序
                    manager.PushBonusData(data.BonusHistory[i], false);
                }
                for (int i = 0, iCount = data.PreviousData.Length; i < iCount; i++)
                {
                    manager.SetPreviousData(i, data.PreviousData[i], false);
                }
                manager.NotifyDataChanged();
            }
            else
            {
                mHistoryData = data;
            }
        }

        // ========================================[Private]========================================
        /// <summary>按下下注鈕時，所觸發的事件回呼</summary>
        private bool HandleClickedBet()
        {
            // Clears the reminder left from the previous round before the bet goes out; StartGame
            // follows when the server replies.
            reminder.ResetState();
            mConnection.SendGameBet();
            return true;
        }

        public void StartGame(RoundData data)
        {
            // 第一次開始遊戲後就可以關閉預設畫面
            if (defaultScreen.gameObject.activeSelf)
            {
                NGUITools.SetActive(defaultScreen.gameObject, false);
            }

            // AUTO 中止
            if (controlPanel.IsAutoPlaying)
            {
                if (controlPanel.ShouldStopAutoWhenBonusEntry && data.IsBonusEntry)
                {
                    controlPanel.StopAutoMode();
                    UIMsgBox.Show("已達成〈BONUS確定演出〉\n停止AUTO狀態");
                }
            }

            // Bonus score is scaled by the bet ratio. For example, 6000 at ratio 20 gives 120000,
            // which is above 100000, so a bonus-ending round triggers the screenshot call.
            int totalBonusScore = data.TotalBonusScore * controlPanel.BetRatio;
            if (data.IsBonusEnding && totalBonusScore > 100000)
            {
                controlPanel.TakeShotsOnFinishedSettle(totalBonusScore);
            }

            // 扣除下注
            int payment = (controlPanel.IsReplay ? 0 : 3);
            controlPanel.Credit -= payment;
            controlPanel.RentetiaScore -= (payment * controlPanel.BetRatio);

            slot.SetNewGame(data.GamePrize);
            moviePlayer.Clear();

            // A stage whose spec has no cutscene name is not set on the player after the Clear
            // above.
            SetPlayer(Stage.BET, data.BetArgument);
            SetPlayer(Stage.START, data.StartArgument);
            SetPlayer(Stage.STOP_ONE, data.Stop1Argument);
            SetPlayer(Stage.STOP_TWO, data.Stop2Argument);
            SetPlayer(Stage.STOP_THREE, data.Stop3Argument);

            moviePlayer.Play(Stage.BET);
            musicPlayer.Play(moviePlayer.NowCutsceneName);

            // Both widgets decide their visibility from the bet-stage cutscene name, so that
            // cutscene has to start playing first.
            hammer.HideOrDisplay(moviePlayer.NowCutsceneName);
            bonusWin.HideOrDisplay(moviePlayer.NowCutsceneName);

            // The display receives the bonus score before bet-ratio scaling.
            bonusWin.SetValue(data.TotalBonusScore);

            mStage = Stage.BET;
            mPrize = data.GamePrize;
            mShouldActiveReminder = data.ShouldActiveReminder;
            mShouldActiveCatcher = data.ShouldActiveCatcher;
        }

        private void SetPlayer(Stage stage, PlayCutsceneArguments arg)
        {
            if (!string.IsNullOrEmpty(arg.CutsceneName))
            {
                moviePlayer.Set(stage, arg.CutsceneName, arg.ExtraArgs);
            }
        }

        private bool HandleClickedStart()
        {
            if (mStage != Stage.BET)
            {
                return false;
            }

            slot.Spin();
            moviePlayer.Play(Stage.START);
            musicPlayer.Play(moviePlayer.NowCutsceneName);

            // Reminder and catcher fire only for a real prize, and each fires at most once per
            // round because its flag is cleared when used.
            if (mPrize != Prize.NONE && mPrize != Prize.NONE_PRIZE)
            {
                if (mShouldActiveReminder)
                {
                    mShouldActiveReminder = false;
                    List<int> winReel = new List<int>() { 0, 1, 2 };
                    reminder.Show(mPrize, winReel);
                }

                if (mShouldActiveCatcher)
                {
                    mShouldActiveCatcher = false;
                    catcher.Active(mPrize);
                }
            }

            if (catchedSound.CanActive(moviePlayer.NowCutsceneName))
            {
                catchedSound.Active();
            }

            mStage = Stage.START;
            return true;
        }

        private bool HandleClickedStop(int index)
        {
            // Stops are accepted only from START up to the second stop, so the three presses fill
            // the three stop stages in turn.
            if (mStage != Stage.START && mStage != Stage.STOP_ONE && mStage != Stage.STOP_TWO)
            {
                return false;
            }

            if (index < 0 || index > 2)
            {
                return false;
            }

            // If the reel refuses to stop, the stage stays unchanged and no cutscene plays.
            if (!slot.Stop(index))
            {
                return false;
            }

            // Next moves one stage on, so START becomes STOP_ONE. After the third stop, the slot's
            // stopped event takes over.
            Stage newStage = mStage.Next();
            moviePlayer.Play(newStage);
            musicPlayer.Play(moviePlayer.NowCutsceneName);

            mStage = newStage;
            return true;
        }

        /// <summary>
        /// Sends the final reel positions and the prize the slot evaluated; this is valid only once
        /// the third stop press has set STOP_THREE.
        /// </summary>
        private void HandleSlotStopped(object sender, BaseSlotManager.StoppedEventArgs args)
        {
            if (mStage != Stage.STOP_THREE)
            {
                throw new System.InvalidProgramException("Stage Must be Stop Three.");
            }

            int[] stopLocation = new int[]{
                args.GetReelLocation(0),
                args.GetReelLocation(1),
                args.GetReelLocation(2)
            };

            mConnection.SendGameResult(args.Prize, stopLocation);
        }

        public void EndGame(ResultData data)
        {
            // 斷線回Lobby，需要Restart
            if (!data.IsValidGame)
            {
                // Only the score is synced; the stage and history are left as they were.
                controlPanel.RentetiaScore = data.FinalRentetiaScore;
                return;
            }

            if (mStage != Stage.STOP_THREE)
            {
                throw new System.InvalidProgramException("Stage Must be Stop Three.");
            }

            HistoryDataManager manager = controlPanel.HistoryManager;
            if (data.ShouldUpdateHistory)
            {
                // Every round records 3 paid, and a replay records a win of 3 whatever WinScore
                // holds.
                manager.AddOneRound(3, (data.IsReplay ? 3 : data.WinScore), data.IsBonusStarted);
            }

            if (data.IsBonusStarted)
            {
                // Round wins add to the bonus display only while bonus play runs.
                bonusWin.AddValue(data.WinScore);
            }

            controlPanel.IsReplay = data.IsReplay;
            controlPanel.SettleScore(data.WinScore, data.FinalRentetiaScore);

            // Moves on from STOP_THREE; the next StartGame sets the stage back to BET.
            mStage = mStage.Next();
        }

        public void AddHammer()
        {
            hammer.AddValue();
        }

        public void SubHammer()
        {
            hammer.SubValue();
        }

        public int GetHammerValue()
        {
            return hammer.Value;
        }

        public void PlayHammerEffectIfSmallerMaxValue()
        {
            // The effect plays only while the hammer is below its maximum; the next method mirrors
            // this for the minimum.
            if (!hammer.IsMaxValue)
            {
                hammer.PlayEffect();
            }
        }

        public void PlayHammerEffectIfBiggerMinValue()
        {
            if (!hammer.IsMinValue)
            {
                hammer.PlayEffect();
            }
        }

        public void PlayHammerEffect()
        {
            hammer.PlayEffect();
        }

        public void StopHammerEffect()
        {
            hammer.StopEffect();
        }

        

        public void LockButton()
        {
            controlPanel.LockButtons(CGameControlMgr_Pachi.Button.ExceptHelp);
        }

        public void UnlockButton()
        {
            controlPanel.UnlockButtons(CGameControlMgr_Pachi.Button.ExceptHelp);
        }
    }
}

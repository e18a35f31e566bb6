/*
 * An NGUI panel that configures and runs an auto-play mode. It has three checkbox-gated numeric
 * limits (play count, bet score, hours) plus turbo and bonus-stop checkboxes. Awake hooks every
 * checkbox and input change to handlers that set the start button's enabled state from
 * ValidateActiveSettings. SwitchOn checks credit through MainControlPanel, marks the mode active,
 * turns the hours into seconds and starts auto mode. Update then counts that time down each frame
 * and writes the remaining hours back into the input, and SwitchOff clears the state and stops
 * auto mode.
 */
using UnityEngine;

namespace PachiSlot
{
    /// <summary>
    /// 自動遊玩設定介面。
    /// </summary>
    public class AutoPlaySetting : MonoBehaviour
    {
        /// <summary>
        /// 遊玩次數選項的Check Box
        /// </summary>
        public UIToggle PlayTimesCheck;

        /// <summary>
        /// 底分數值選項的Check Box
        /// </summary>
        public UIToggle BetScoreCheck;

        /// <summary>
        /// 遊玩時間選項的Check Box
        /// </summary>
        public UIToggle TimeHourCheck;

        /// <summary>
        /// 是否要中BONUS一定停止入力的Check Box
        /// </summary>
        public UIToggle BonusEntryCheck;

        /// <summary>
        /// 是否使用Turbo模式的Check Box
        /// </summary>
        public UIToggle TurboCheck;

        /// <summary>
        /// 設定遊玩次數的NumberCompoundInput
        /// </summary>
        public NumberCompoundInput PlayTimes;

        /// <summary>
        /// 設定底分數值的NumberCompoundInput
        /// </summary>
        public NumberCompoundInput BetScore;

        /// <summary>
        /// 設定遊玩時間的NumberCompoundInput
        /// </summary>
        public NumberCompoundInput TimeHour;

        /// <summary>
        /// 本物件的UI部份
        /// </summary>
        public GameObject UIContainer;

        /// <summary>
        /// 開啟自動遊玩功能的按鈕
        /// </summary>
        public UIButton StartButton;

        /// <summary>
        /// 主畫面的控制畫面
        /// </summary>
        public CGameControlMgr_Pachi MainControlPanel;

        public string BonusGuaranteedCutscene;

        public int PlayTimesValue
        {
            get
            {
                return PlayTimes.Value;
            }

            // Writes are dropped unless auto-play is active, while reads always return the input's
            // current value; the other two limit properties follow the same rule.
            set
            {
                if (mActived)
                {
                    PlayTimes.Value = value;
                }
            }
        }

        public int BetScoreValue
        {
            get
            {
                return BetScore.Value;
            }

            set
            {
                if (mActived)
                {
                    BetScore.Value = value;
                }
            }
        }

        public int TimeHourValue
        {
            get
            {
                return TimeHour.Value;
            }

            set
            {
                if (mActived)
                {
                    TimeHour.Value = value;
                }
            }
        }

        public bool IsTurbo
        {
            get
            {
                // This reads the checkbox live, so toggling turbo during a run shows up on the
                // next read.
                return TurboCheck.value;
            }
        }

        /// <summary>
        /// 剩餘要遊玩的時間。
        /// </summary>
        private float mRemainingTime;

        /// <summary>
        /// 自動遊玩功能是否啟用中
        /// </summary>
        private bool mActived;

        public void Awake()
        {
            // The start button triggers SwitchOn, and the remaining hooks keep the button's
            // enabled state in step with the current checkboxes and values.
            EventDelegate.Add(StartButton.onClick, SwitchOn);

            // PlayTimesCheck 的 onChange 事件
            EventDelegate.Add(PlayTimesCheck.onChange, HandlePlayTimeCheckChanged);

            // BetScoreCheck 的 onChange 事件
            EventDelegate.Add(BetScoreCheck.onChange, HandleBetScoreCheckChanged);

            //TimeHourCheck的onChange事件
            EventDelegate.Add(TimeHourCheck.onChange, HandleTimeHourCheckChanged);

            // 設定 PlayTimes 的 OnValueChanged 事件
            PlayTimes.OnValueChangeHandler = HandlePlayTimeChanged;

            // 設定 BetScore 的 OnValueChanged 事件
            BetScore.OnValueChangeHandler = HandleBetScoreChanged;

            //設定TimeHour的OnValueChanged事件
            TimeHour.OnValueChangeHandler = HandleTimeHourChanged;
        }

        /// <summary>
        /// 重置設定
        /// </summary>
        public void ResetState()
        {
            PlayTimes.ResetState();
            BetScore.ResetState();
            TimeHour.ResetState();
            // The button starts disabled because every limit checkbox is cleared below, a state
            // ValidateActiveSettings rejects anyway.
            StartButton.isEnabled = false;
            PlayTimesCheck.value = false;
            BetScoreCheck.value = false;
            TimeHourCheck.value = false;
            TurboCheck.value = false;
            BonusEntryCheck.value = false;
        }

        /// <summary>
        /// 驗證各種傳送條件輸入的可行性
        /// </summary>
        /// <returns>true:輸入值合法</returns>
        public bool ValidateConditions()
        {
            // Unlike ValidateActiveSettings, this requires the mode to be running and accepts the
            // case where no limit is checked at all.
            if (!mActived) return false;

            if (PlayTimesCheck.value)
            {
                if (PlayTimes.Value <= 0) return false;
            }

            if (BetScoreCheck.value)
            {
                if (BetScore.Value <= 0) return false;
            }

            if (TimeHourCheck.value)
            {
                if (TimeHour.Value <= 0) return false;
            }

            return true;
        }

        public void Update()
        {
            if (!mActived) return;

            if (TimeHourCheck.value)
            {
                // Remaining seconds are clamped at 0 and shown as hours rounded up: 5400 s gives
                // (int)1.5 + 1 = 2, exactly 3600 s gives 1 + 1 = 2, and 0 s gives 0.
                mRemainingTime = Mathf.Max(0, mRemainingTime - Time.deltaTime);

                // 開機當下會有一次算術誤差～OXXX 
                // 各種 +1 -1 讓程式顯示正常
                TimeHour.Value = (mRemainingTime > 0) ? (int)(mRemainingTime / 3600) + 1 : 0;
            }
        }

        public void Toggle()
        {
            if (NGUITools.GetActive(UIContainer))
            {
                NGUITools.SetActive(UIContainer, false);
            }
            else
            {
                NGUITools.SetActive(UIContainer, true);
            }
        }

        public void Open()
        {
            NGUITools.SetActive(UIContainer, true);
        }

        public void Close()
        {
            NGUITools.SetActive(UIContainer, false);
        }

        public void SwitchOn()
        {
            // Clicks while already running are ignored, so the countdown is not restarted mid-run.
            if (mActived) return;

            // When credit is lacking, a message box is shown and no state changes.
            if (!MainControlPanel.ValidateCredit())
            {
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(EMSG_ID.EErrorMsg_CreditLack),
                              null, null, MsgBoxType.MsgBoxType_Ok);
                return;
            }

            mActived = true;
            // Hours become seconds for Update's countdown; for example, 2 gives 7200. The value is
            // set even when the time limit is unchecked, because Update only reads it while that
            // checkbox is on.
            mRemainingTime = (TimeHour.Value * 3600);

            MainControlPanel.StartAutoMode();
            UIContainer.SetActive(false);
        }

        public void SwitchOff()
        {
            if (!mActived) return;

            mActived = false;
            // The countdown is cleared so the next SwitchOn recomputes it from TimeHour.
            mRemainingTime = 0;

            MainControlPanel.StopAutoMode();
        }

        /// <summary>
        /// 當改變遊玩次數設定有所異動時
        /// 除了將輸入框解鎖或鎖住外
        /// 也藉此機會做一次輸入驗證是否合法，來決定 Start 按鈕是否解鎖
        /// </summary>
        private void HandlePlayTimeCheckChanged()
        {
            // The input is editable exactly while its checkbox is checked.
            PlayTimes.IsEnabled = PlayTimesCheck.value;
            StartButton.isEnabled = ValidateActiveSettings();
        }

        /// <summary>
        /// 當改變遊玩賞金設定有所異動時
        /// 除了將輸入框解鎖或鎖住外
        /// 也藉此機會做一次輸入驗證是否合法，來決定 Start 按鈕是否解鎖
        /// </summary>
        private void HandleBetScoreCheckChanged()
        {
            BetScore.IsEnabled = BetScoreCheck.value;
            StartButton.isEnabled = ValidateActiveSettings();
        }

        /// <summary>
        /// 當改變遊玩時間設定有所異動時
        /// 除了將輸入框解鎖或鎖住外
        /// 也藉此機會做一次輸入驗證是否合法，來決定 Start 按鈕是否解鎖
        /// </summary>
        private void HandleTimeHourCheckChanged()
        {
            TimeHour.IsEnabled = TimeHourCheck.value;
            StartButton.isEnabled = ValidateActiveSettings();
        }

        /// <summary>
        /// 當更改遊玩次數數值時，
        /// 藉此機會做一次輸入驗證是否合法，來決定 Start 按鈕是否解鎖
        /// </summary>
        /// <param name="value">遊玩次數數值</param>
        private void HandlePlayTimeChanged(int value)
        {
            StartButton.isEnabled = ValidateActiveSettings();
        }

        /// <summary>
        /// 當更改遊玩賞金數值時，
        /// 藉此機會做一次輸入驗證是否合法，來決定 Start 按鈕是否解鎖
        /// </summary>
        /// <param name="value">遊玩賞金數值</param>
        private void HandleBetScoreChanged(int value)
        {
            StartButton.isEnabled = ValidateActiveSettings();
        }

        /// <summary>
        /// 當更改遊玩時間小時數值時，
        /// 藉此機會做一次輸入驗證是否合法，來決定 Start 按鈕是否解鎖
        /// </summary>
        /// <param name="value">遊玩時間小時數值</param>
        private void HandleTimeHourChanged(int value)
        {
            StartButton.isEnabled = ValidateActiveSettings();
        }

        /// <summary>
        /// 測試使用中的選項輸入是否合法
        /// 要有被勾選
        /// </summary>
        /// <returns>true:合法輸入，false:非法輸入</returns>
        private bool ValidateActiveSettings()
        {
            // At least one limit must be checked, so starting with no stop condition is refused.
            if (!TimeHourCheck.value && !PlayTimesCheck.value && !BetScoreCheck.value)
            {
                return false;
            }

            // Each checked limit must be above zero; for example, play count checked at 10 with
            // hours checked at 0 fails here.
            if (TimeHourCheck.value)
            {
                if (TimeHour.Value <= 0) return false;
            }

            if (PlayTimesCheck.value && PlayTimes.Value <= 0)
            {
                return false;
            }

            if (BetScoreCheck.value && BetScore.Value <= 0)
            {
                return false;
            }

            return true;
        }
    }
}

/*
 * Keeps the slot machine's play history in memory and passes changes on to registered listeners.
 * Per-round results enter through AddOneRound and go into the player totals, the machine totals
 * and the newest game slot. A list of bonus records tracks the rounds spent between bonuses, and a
 * long stretch is split into pages of at most MaxBonusConsumedRound rounds. The setters and push
 * methods copy values into slots that Awake creates, and most of them let the caller defer
 * notification. NotifyDataChanged calls every listener and then clears all change flags.
 * IHistoryModule, Tenjo and IntValueLabel are display pieces that redraw only when their value
 * changes.
 */
using System;
using System.Collections.Generic;
using Public;
using UnityEngine;

namespace PachiSlot.History
{
    public class HistoryDataManager : MonoBehaviour
    {
        public UIButton m_btnClose;
        public UILabel m_txtTitle;

        /// <summary>
        /// Listeners set in the inspector are bound to this manager in Awake; AddListener and
        /// RemoveListener change the list at run time.
        /// </summary>
        [SerializeField]
        private List<HistoryDataListener> Listeners = new List<HistoryDataListener>();

        /// <summary>
        /// Running totals for the player. AddOneRound feeds these alongside mMachineData and the
        /// newest previous-game slot.
        /// </summary>
        private GenericData mPlayerData = new GenericData();

        /// <summary>
        /// 客戶端接收或傳送的遊戲資料。
        /// </summary>
        private GenericData mMachineData = new GenericData();

        /// <summary>
        /// 最後 N 場的遊戲資料。 
        /// </summary>
        private GenericData[] mPreviousData = new GenericData[8];

        /// <summary>
        /// 最後 N 個大獎，以及距離上次大獎所消化的遊戲局數。
        /// 
        /// [0] 代表最近的大獎。
        /// [N - 1] 代表最久遠的大獎。
        /// </summary>
        private BonusData[] mBonusData = new BonusData[10];

        /// <summary>
        /// 區分 "據上次大獎天井局數" 的基準。
        /// 
        /// 超過此局數時，資料會拆分到下一回。
        /// </summary>
        public int MaxBonusConsumedRound;

        public int BonusConsumedRoundUnit;

        /// <summary>
        /// Default-valued templates that are copied over slots to clear them, so resets reuse the
        /// existing slot objects instead of replacing them.
        /// </summary>
        private static readonly GenericData DefaultGeneric = new GenericData();
        private static readonly BonusData DefaultBonus = new BonusData();

        #region MonoBehaviour

        /// <summary>
        /// Binds the close button, gives each inspector listener this manager, and fills both
        /// history arrays with new objects. The Set, Push and Reset methods copy into these slots,
        /// so they rely on Awake having run.
        /// </summary>
        private void Awake()
        {
            // 先初始化按鈕。
            {
                EventDelegate.Add(m_btnClose.onClick, () =>
                {
                    gameObject.SetActive(false);
                });
            }

            // 初始化監聽程式的前導項目。
            for (int i = 0, imax = Listeners.Count; i < imax; ++i)
                Listeners[i].SetBroadcaster(this);

            // 初始化「最後 n 場遊戲資料」與「大獎」。
            
            for (int i = 0, imax = mPreviousData.Length; i < imax; ++i)
                mPreviousData[i] = new GenericData();

            for (int i = 0, imax = mBonusData.Length; i < imax; ++i)
                mBonusData[i] = new BonusData();
        }

        #endregion

        #region 顯示相關

        public void OpenDisplayPanel()
        {
            gameObject.SetActive(true);
        }
        public void CloseDisplayPanel()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// 依照 GameId 設定標題名稱。
        /// </summary>
        /// <param name="iGameID">游戏机类型ID</param>
        public void SetGameName(int iGameID)
        {
            // The title is the name looked up for iGameID followed by a fixed suffix.
            m_txtTitle.text = Utility.RentetiaUtility.GetGameName(iGameID) + "紀錄表";
        }

        #endregion

        #region 資料初始化相關

        /// <summary>
        /// 將所有值全部清空。
        /// </summary>
        public void ResetState()
        {
            // 重置監聽者。
            for (int i = 0, imax = Listeners.Count; i < imax; ++i)
                Listeners[i].ResetState();

            // ResetData(true) notifies listeners, so they see the cleared data before the panel is
            // hidden.
            ResetData(true);
            CloseDisplayPanel();
        }

        /// <summary>
        /// Clears every slot in place through CopyValue. Callers that batch several changes can
        /// pass false and call NotifyDataChanged once at the end.
        /// </summary>
        public void ResetData(bool immedateNotify)
        {
            mPlayerData.CopyValue(DefaultGeneric);
            mMachineData.CopyValue(DefaultGeneric);

            // 最後幾場。

            for (int i = 0, imax = mPreviousData.Length; i < imax; ++i)
                mPreviousData[i].CopyValue(DefaultGeneric);

            // 最後幾回。

            for (int i = 0, imax = mBonusData.Length; i < imax; ++i)
                mBonusData[i].CopyValue(DefaultBonus);

            if (immedateNotify)
                NotifyDataChanged();
        }

        #endregion

        #region 「資料變動時」的通知相關

        /// <summary>
        /// Duplicates are ignored, so a listener is bound and notified at most once per
        /// notification.
        /// </summary>
        public void AddListener(HistoryDataListener listener)
        {
            if (!Listeners.Contains(listener))
            {
                listener.SetBroadcaster(this);
                Listeners.Add(listener);
            }
        }

        /// <summary>
        /// Unbinding sets the listener's broadcaster to null before it is dropped; a listener that
        /// is not in the list is left alone.
        /// </summary>
        public void RemoveListener(HistoryDataListener listener)
        {
            if (Listeners.Contains(listener))
            {
                listener.SetBroadcaster(null);
                Listeners.Remove(listener);
            }
        }

        #endregion

        # region 取出資料相關

        public GenericData PlayerData { get { return mPlayerData; } }
        public GenericData MachineData { get { return mMachineData; } }
        /// <summary>
        /// Index 0 is the game in progress and 7 the oldest; any index outside 0 to 7 throws
        /// IndexOutOfRangeException.
        /// </summary>
        public GenericData GetPreviousData(int index)
        {
            return mPreviousData[index];
        }

        #endregion

        #region 設定資料相關

        public void SetPlayerData(GenericData value, bool immediateNotify)
        {
            SetData(mPlayerData, value, immediateNotify);
        }

        public void SetMachineData(GenericData value, bool immediateNotify)
        {
            SetData(mMachineData, value, immediateNotify);
        }

        public void SetPreviousData(int index, GenericData value, bool immediateNotify)
        {
            SetData(mPreviousData[index], value, immediateNotify);
        }
        /// <summary>
        /// Copies into the existing slot, so objects already returned by PlayerData, MachineData
        /// and GetPreviousData keep showing current data.
        /// </summary>
        private void SetData(GenericData target, GenericData value, bool immediateNotify)
        {
            target.CopyValue(value);

            if (immediateNotify)
                NotifyDataChanged();
        }

        /// <summary>
        /// Closes the current game: each slot moves one step older, index 7 is overwritten and
        /// dropped, and slot 0 is cleared for the next game. Copying from the back end keeps every
        /// value from being overwritten before it has moved.
        /// </summary>
        public void PushPreviousData(bool immediateNotify)
        {
            // 將「最近的資料」，分別往 1 ~ N - 1 次存放。
            for (int i = mPreviousData.Length - 1; i > 0; --i)
                mPreviousData[i].CopyValue(mPreviousData[i - 1]);

            mPreviousData[0].CopyValue(DefaultGeneric);

            if (immediateNotify)
                NotifyDataChanged();
        }

        #endregion

        #region 「大獎」記錄相關。

        /// <summary>
        /// 0 ~ N - 1。
        /// </summary>
        public BonusData GetBonusData(int index)
        {
            return mBonusData[index];
        }

        /// <summary>
        /// Overwrites one record in place; valid indexes are 0 to 9.
        /// </summary>
        public void SetBonusData(int index, BonusData value, bool immediateNotify)
        {
            mBonusData[index].CopyValue(value);

            if (immediateNotify)
                NotifyDataChanged();
        }

        /// <summary>
        /// 第 0 回是近期大獎。
        /// 第 N 回是歷史上的第 N 次資料。
        ///
        /// 將資料放到前面幾回，
        ///     所有歷史紀錄都往後移。
        ///     
        ///     如果超過單回能記錄的最大天井數，
        ///         則拆分到多回，
        ///         並放進相應的數值。
        ///     如果是大獎，則放到第 1 回，並將第 0 回歸 0。
        /// </summary>
        public void PushBonusData(BonusData value, bool immediateNotify)
        {
            // Plain rounds: merge the incoming count with the open page 0, then spread the total
            // over as many pages as it fills.
            if (value.Bonus == BonusType.NONE)
            {
                BonusData front = mBonusData[0];

                // Example: with MaxBonusConsumedRound 7, page 0 holding 3 and value 5, the total
                // is 8, so validPageCount is 8/7+1 = 2, capped at 10 pages. MaxBonusConsumedRound
                // must be positive because it is the divisor.
                value.ConsumedRound += front.ConsumedRound;

                // 8 / 7 -> 1，剩餘 1
                // 7 / 7 -> 1，剩餘 0
                // 6 / 7 -> 0 ...
                int validPageCount = Math.Min((value.ConsumedRound / MaxBonusConsumedRound) + 1, mBonusData.Length);

                // 第 n 回的資料，
                //     移至第 N - (#所計算出的頁數 - 1) 回。
                for (int i = mBonusData.Length - 1; i >= validPageCount; --i)
                {
                    // Older pages move back by validPageCount - 1 to make room, which is one slot
                    // in the example. Records pushed past index 9 are lost, and with a single page
                    // each slot is copied onto itself.
                    BonusData src = mBonusData[i - (validPageCount - 1)];
                    BonusData dest = mBonusData[i];
                    dest.CopyValue(src);
                }

                // 由第 #頁數 - 1 ~ 第 0 頁設定值。
                for (int i = validPageCount - 1; i >= 0; --i)
                {
                    // New pages above 0 are full stretches of MaxBonusConsumedRound rounds. Page 0
                    // keeps the remainder, 8 % 7 = 1 in the example, and stays open for later
                    // rounds.
                    BonusData page = mBonusData[i];
                    page.Bonus = BonusType.NONE;
                    page.ConsumedRound = i > 0 ? MaxBonusConsumedRound : (value.ConsumedRound % MaxBonusConsumedRound);
                    page.IsTenjoReached = false;
                    page.WinScore = 0;
                }
            }
            else
            {
                // A bonus closes the open stretch. Page 1 receives the bonus with the leftover
                // rounds and page 0 is emptied, which takes one extra page, hence the +2 below.
                BonusData front = mBonusData[0];
                BonusData newPage = mBonusData[1];
                // Example with MaxBonusConsumedRound 7: page 0 holding 3 and value 5 give 8, so
                // validPageCount is 8/7+2 = 3. Records move back two slots, page 2 becomes a full
                // 7-round page, and page 1 holds the bonus with 1 round.
                value.ConsumedRound += front.ConsumedRound;

                // 8 / 7 -> 1，剩餘 1
                // 7 / 7 -> 1，剩餘 0
                // 6 / 7 -> 0 ...
                int validPageCount = Math.Min((value.ConsumedRound / MaxBonusConsumedRound) + 2, mBonusData.Length);

                // 第 n 回的資料，
                //     移至第 N - (#所計算出的頁數 - 1) 回。
                for (int i = mBonusData.Length - 1; i >= validPageCount; --i)
                {
                    BonusData src = mBonusData[i - (validPageCount - 1)];
                    BonusData dest = mBonusData[i];
                    dest.CopyValue(src);
                }

                // 由第 #頁數 - 1 ~ 第 2 頁設定值。
                for (int i = validPageCount - 1; i > 1; --i)
                {
                    BonusData page = mBonusData[i];
                    page.Bonus = BonusType.NONE;
                    page.ConsumedRound = MaxBonusConsumedRound;
                    page.IsTenjoReached = false;
                    page.WinScore = 0;
                }

                // newPage was taken before the shift, but the shift only writes slots from 2 up,
                // so it still refers to slot 1.
                newPage.Bonus = value.Bonus;
                newPage.ConsumedRound = value.ConsumedRound % MaxBonusConsumedRound;
                newPage.IsTenjoReached = value.IsTenjoReached;
                newPage.WinScore = value.WinScore;

                // 將第 0 頁歸零。
                front.CopyValue(DefaultBonus);
            }

            if (immediateNotify)
                NotifyDataChanged();
        }

        #endregion

        /// <summary>
        /// 遞增。
        /// </summary>
        /// <param name="payScore"></param>
        /// <param name="winScore"></param>
        public void AddOneRound(int payScore, int winScore, bool isBonusStarted)
        {
            // Plain round with no bonus; passing isBonusStarted as true keeps the round out of the
            // count of rounds since the last bonus.
            AddOneRound(payScore, winScore, isBonusStarted, BonusType.NONE, 0, 0, false);
        }

        /// <summary>
        /// Bonus round: it is always counted and records the bonus type, rounds, score and tenjo
        /// flag.
        /// </summary>
        public void AddOneRound(int payScore, int winScore, BonusType bonus, int bonusRound, int bonusScore, bool isTenjo)
        {
            AddOneRound(payScore, winScore, false, bonus, bonusRound, bonusScore, isTenjo);
        }

        /// <summary>
        /// Unlike the other update methods, this one always notifies listeners.
        /// </summary>
        private void AddOneRound(int payScore, int winScore, bool isBonusStarted, BonusType bonus, int bonusRound, int bonusScore, bool isTenjo)
        {
            mPlayerData.Add(payScore, winScore, isBonusStarted, bonus, bonusRound, bonusScore);
            mMachineData.Add(payScore, winScore, isBonusStarted, bonus, bonusRound, bonusScore);

            mPreviousData[0].Add(payScore, winScore, isBonusStarted, bonus, bonusRound, bonusScore);

            // Page 0 takes this round's bonus fields and overwrites whatever the previous round
            // set there.
            BonusData bonusFront = mBonusData[0];
            bonusFront.Bonus = bonus;
            bonusFront.WinScore = bonusScore;
            bonusFront.IsTenjoReached = isTenjo;

            // 只計算實際上有參與的遊戲。
            if (!isBonusStarted)
                (bonusFront.ConsumedRound)++;

            // 從最舊的開始複製。
            if (bonus != BonusType.NONE || bonusFront.ConsumedRound == MaxBonusConsumedRound)
            {
                // A bonus, or a count reaching exactly MaxBonusConsumedRound, closes page 0.
                // Records shift back one slot from the oldest end, index 9 is dropped, and page 0
                // restarts from Reset. With a limit of 7, the seventh counted round without a
                // bonus moves a 7-round page to slot 1.
                for (int i = mBonusData.Length - 1; i > 0; --i)
                    mBonusData[i].CopyValue(mBonusData[i - 1]);

                mBonusData[0].Reset();
            }

            NotifyDataChanged();
        }

        /// <summary>
        /// Listeners run first so they can read this update's IsValueChanged flags. The flags on
        /// every slot are cleared only afterwards, so the next notification reports only newer
        /// changes.
        /// </summary>
        public void NotifyDataChanged()
        {
            for (int i = 0, imax = Listeners.Count; i < imax; ++i)
                Listeners[i].OnDataChanged();

            // Set to false.
            {
                mPlayerData.IsValueChanged = false;
                mMachineData.IsValueChanged = false;

                for (int i = 0, imax = mPreviousData.Length; i < imax; ++i)
                    mPreviousData[i].IsValueChanged = false;

                for (int i = 0, imax = mBonusData.Length; i < imax; ++i)
                    mBonusData[i].IsValueChanged = false;
            }
        }
    }

    /// <summary>
    /// 可以從資料層獲得通知，進而渲染資料到前端的類型。
    /// </summary>
    public abstract class IHistoryModule : MonoBehaviour
    {
        /// <summary>
        /// 一開始是不可視的，透過這個函式來顯示。
        /// </summary>
        public abstract void Display();

        public abstract void Hide();

        /// <summary>
        /// 重置指示器。
        /// 
        /// 例如：「區別大獎」（天井）是指「上次大獎，以及過去 N 局（陣列長度）中，有無大獎」，
        ///       如果有，則標上特別指示；反之取消該指示。
        /// </summary>
        public abstract void ResetState();

        /// <summary>
        /// Takes state from another module of the same kind; Tenjo throws for any other kind.
        /// </summary>
        public abstract void CopyFrom(IHistoryModule other);
    }

    /// <summary>
    /// 顯示數值的標籤。
    /// </summary>
    public class IntValueLabel : MonoBehaviour
    {
        [SerializeField]
        private UILabel Label;

        [SerializeField]
        private string Format;

        private int mValue;

        /// <summary>
        /// The setter rewrites the label only when the number changes, formatting it with Format
        /// through int.ToString.
        /// </summary>
        public int Value
        {
            get { return mValue; }
            set
            {
                if (mValue != value)
                {
                    mValue = value;
                    Label.text = value.ToString(Format);
                }
            }
        }

        /// <summary>
        /// Writes 0 once so the label shows a formatted value from the start. A later set to 0
        /// changes nothing, because it equals the cached value.
        /// </summary>
        private void Awake()
        {
            mValue = 0;
            Label.text = mValue.ToString(Format);
        }
    }

    /// <summary>
    /// Shows whether the tenjo was reached by setting Mark fully visible or invisible.
    /// </summary>
    public class Tenjo : IHistoryModule
    {
        [SerializeField]
        private UISprite Mark;

        [SerializeField]
        private UILabel Label;

        private bool mReached;

        private void Awake()
        {
            mReached = false;
            // The flag is carried by alpha rather than by the active state, so Display and Hide
            // can toggle the objects without losing it.
            Mark.alpha = 0.0f;
        }

        public override void Display()
        {
            NGUITools.SetActive(Mark.gameObject, true);
            NGUITools.SetActive(Label.gameObject, true);
        }

        public override void Hide()
        {
            NGUITools.SetActive(Mark.gameObject, false);
            NGUITools.SetActive(Label.gameObject, false);
        }

        public override void CopyFrom(IHistoryModule other)
        {
            // A null other falls into the else branch, where calling GetType on it throws
            // NullReferenceException instead of InvalidProgramException.
            Tenjo rhv = other as Tenjo;
            if (rhv != null)
                SetValue(rhv.mReached);
            else
                throw new System.InvalidProgramException("You cant copy vale from the instance of " + other.GetType() + ".");
        }

        public override void ResetState()
        {
            SetValue(false);
        }

        /// <summary>
        /// Alpha changes only when the flag changes. Awake starts with false and alpha 0, so the
        /// flag and the mark stay in step.
        /// </summary>
        public void SetValue(bool value)
        {
            if (mReached != value)
            {
                mReached = value;

                if (mReached)
                    Mark.alpha = 1.0f;
                else
                    Mark.alpha = 0.0f;
            }
        }

        public bool GetValue()
        {
            return mReached;
        }
    }
}

/*
 * Shows the bonus history as a row of ConsumedRound displays plus a label with the most recent
 * game count. After SetBroadcaster hands it the HistoryDataManager, each OnDataChanged reads
 * GetBonusData(i) for row i and rewrites only rows whose data is flagged changed. The toggle
 * switches every row between module 0 and module 1, together with a matching background.
 */
using UnityEngine;

namespace PachiSlot
{
    namespace History
    {
        public class BonusDataPanel : HistoryDataListener
    	{
            //----- field -----

            [SerializeField]
            private UILabel       LatestConsumedRoundLabel;
            [SerializeField]
            private ConsumedRound[] HistoricalConsumedRound;
            [SerializeField]
            private UIToggle      ModuleToggle;
            [SerializeField]
            private GameObject[]    ModuleBackground;
            /// <summary>
            /// 直近1回のBONUSで消化したゲーム数
            /// </summary>
            private int             mLatestConsumedRound;
            private HistoryDataManager mDataManager;

            //----- property -----

            public int LatestConsumeRound {
                set {
                    if (mLatestConsumedRound != value) {
                        mLatestConsumedRound = value;
                        LatestConsumedRoundLabel.text = value.ToString();
                    }
                }
                get {
                    return mLatestConsumedRound;
                }
            }

            //----- method -----

            void Awake ()
            {
                EventDelegate.Add (ModuleToggle.onChange, OnToggleModule);

                // Awake writes the field and the label directly, because the property only redraws
                // on a change and would leave the label unset when the value stays 0.
                LatestConsumedRoundLabel.text = "0";
                mLatestConsumedRound = 0;
            }

            /// <summary>
            /// 外部のデータ発送源をセットする
            /// </summary>
            public override void SetBroadcaster(HistoryDataManager sender) {
                mDataManager = sender;
                for (int i = 0, size = HistoricalConsumedRound.Length; i < size; i++)
                {
                    // Each row converts game counts to lit units using the manager's unit size, so
                    // this has to run before any row is given a nonzero value.
                    HistoricalConsumedRound[i].Ratio = mDataManager.BonusConsumedRoundUnit;
                }
            }

            /// <summary>
            /// リセットする
            /// </summary>
            public override void ResetState()
            {
                for (int i = 0, size = HistoricalConsumedRound.Length; i < size; i++) {
                    HistoricalConsumedRound [i].ResetState();
                }
                LatestConsumeRound = 0;
                ModuleToggle.value = false;
            }

            /// <summary>
            /// モジュールの表示を切り替えるトグルボタン押下イベント
            /// </summary>
            void OnToggleModule () {
                // With the toggle on, module 1 and background 1 are shown in every row; with it
                // off, module 0 and background 0. ModuleBackground needs at least two entries.
                int index = (ModuleToggle.value ? 1 : 0);
                for (int i = 0, size = HistoricalConsumedRound.Length; i < size; ++i) {
                    HistoricalConsumedRound [i].DisplayModule (index);
                }
                NGUITools.SetActive(ModuleBackground[0], index == 0);
                NGUITools.SetActive(ModuleBackground[1], index == 1);
            }

            /// <summary>
        	/// 値の更新イベントに対応する
        	/// </summary>
            public override void OnDataChanged()
            {
                for (int i = 0, size = HistoricalConsumedRound.Length; i < size; i++)
                {
                    // mDataManager must already be set through SetBroadcaster before the first
                    // call; row i is paired with bonus entry i.
                    BonusData bonusData = mDataManager.GetBonusData(i);
                    ConsumedRound cr = HistoricalConsumedRound [i];
                    if (bonusData.IsValueChanged) {
                        cr.Bonus = bonusData.Bonus;
                        cr.Value = bonusData.ConsumedRound;
                        // GetModule returns null when a row has no module of that exact type, so
                        // every row needs both a Tenjo and a BonusScore module.
                        cr.GetModule<Tenjo> ().SetValue (bonusData.IsTenjoReached);
                        cr.GetModule<BonusScore>().SetValue(bonusData.Bonus, bonusData.WinScore);
                        // Entry 0 is the one that also feeds the latest-count label.
                        if (i == 0) {
                            LatestConsumeRound = bonusData.ConsumedRound;
                        }
                    }
                }
            }

        }
    }
}

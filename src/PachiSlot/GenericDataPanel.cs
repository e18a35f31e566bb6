/*
 * Shows the statistics of either the player or the machine, chosen by the DisplayOption toggle,
 * and drives the ExternalPanel underneath. Awake hooks OnDataChanged to the toggle's change event,
 * so a toggle switch and a data update redraw the same way. The marks are swapped, both label
 * groups are filled from the selected GenericData, and the external panel is made to repaint all
 * its fields. SetBroadcaster has to set mManager before the first data change or toggle change.
 */
using UnityEngine;

namespace PachiSlot
{
    namespace History
    {
        public class GenericDataPanel : HistoryDataListener
        {
            //----- field -----

    	    [SerializeField]
            private UIToggle DisplayOption;
            [SerializeField]
            private UISprite PlayerMark;
            [SerializeField]
            private UISprite MachineMark;
            [SerializeField]
            private ExternalPanel ExternalDataPanel;

            [SerializeField]
            private IntValueLabel TotalPayScore;
            [SerializeField]
            private IntValueLabel TotalWinScore;
            /// <summary>
            /// BIG-BONUS消化ゲーム
            /// </summary>
            [SerializeField]
            private IntValueLabel TotalBBRounds;
            [SerializeField]
            private IntValueLabel TotalBBScore;
            /// <summary>
            /// Super-BONUS消化ゲーム
            /// </summary>
            [SerializeField]
            private IntValueLabel TotalSBRounds;
            [SerializeField]
            private IntValueLabel TotalSBScore;
            [SerializeField]
            private FloatValueLabel ReturnRate;
            [SerializeField]
            private IntValueLabel ReturnScore;
            /// <summary>
            /// 連続確率最高消化回転数
            /// </summary>
            [SerializeField]
            private IntValueLabel BonusMaxRounds;
            [SerializeField]
            private IntValueLabel BonusMaxScore;
            /// <summary>
            /// 通常時平均消化ゲーム数
            /// </summary>
            [SerializeField]
            private FloatValueLabel BBAverageConsumedRounds;
            [SerializeField]
            private FloatValueLabel SBAverageConsumedRounds;
            private HistoryDataManager mManager;

            //----- method -----

            void Awake ()
            {
                EventDelegate.Add (DisplayOption.onChange, OnDataChanged);
            }


            /// <summary>
            /// 外部のデータ履歴パネルの開閉ボタンが押下された
            /// </summary>
            void HandleExternalDownButtonClicked ()
            {
                // Both handlers only force a full repaint of the external panel through Toggle; in
                // the code shown, Toggle opens or closes nothing.
                ExternalDataPanel.Toggle ();
            }

            /// <summary>
            /// 外部のデータ履歴パネルの開閉ボタンが押下された
            /// </summary>
            void HandleExternalUpButtonClicked ()
            {
                ExternalDataPanel.Toggle ();
            }

            /// <summary>
            /// リセットする
            /// </summary>
            public override void ResetState()
            {
                DisplayOption.value = false;
                ExternalDataPanel.ResetState ();
            }

            /// <summary>
            /// 値の更新イベントに対応する
            /// </summary>
            public override void OnDataChanged()
            {
                // With the toggle on, the machine mark shows and the player mark is hidden; with
                // it off, the reverse.
                PlayerMark.alpha = DisplayOption.value ? 0f : 1f;
                MachineMark.alpha = DisplayOption.value ? 1f : 0f;

                // Each part returns early when the selected data is null, so the labels keep their
                // previous values if the manager has no data to give.
                UpdatePart1Value(GetSelectedData());
                UpdatePart2Value(GetSelectedData());
                // Runs after this panel's own labels and uses a forced update, so every external
                // field is redrawn whether or not its data is flagged changed.
                ExternalDataPanel.Toggle ();
            }


            void UpdatePart1Value(GenericData data)
            {
                if (data == null) return;

                TotalWinScore.Value = data.TotalWinScore;
                TotalPayScore.Value = data.TotalPayScore;
                TotalBBRounds.Value = data.TotalBBRounds;
                TotalSBRounds.Value = data.TotalSBRounds;
                TotalBBScore.Value = data.TotalBBScore;
                TotalSBScore.Value = data.TotalSBScore;
            }


            void UpdatePart2Value(GenericData data)
            {
                if (data == null) return;

                // Computed inline rather than through GetReturnRate. Pay above zero gives win
                // divided by pay, for example 1200 / 1000 = 1.2; otherwise the result is 0. A zero
                // win gives 0 in both forms.
                ReturnRate.Value = data.TotalPayScore > 0 ? (float)data.TotalWinScore / (float)data.TotalPayScore : 0f;
                ReturnScore.Value = data.TotalWinScore - data.TotalPayScore;
                BonusMaxRounds.Value = data.BonusMaxRounds;
                BonusMaxScore.Value = data.BonusMaxScore;
                BBAverageConsumedRounds.Value = data.GetBBAverageConsumedRounds();
                SBAverageConsumedRounds.Value = data.GetSBAverageConsumedRounds();
            }


            /// <summary>
            /// ユーザー設定によって選択されている履歴データを取得する
            /// </summary>
            GenericData GetSelectedData()
            {
                return DisplayOption.value ? mManager.MachineData : mManager.PlayerData;
            }

            /// <summary>
            /// 外部のデータ発送源をセットする
            /// </summary>
            public override void SetBroadcaster(HistoryDataManager sender) {
                mManager = sender;
            }
        }
    }
}

/*
 * Fills one row of labels from a GenericData snapshot. Raw totals are copied across, while the
 * return rate and average game counts come from GenericData's methods at update time.
 * FloatValueLabel rewrites its text only when its value changes, so repeating an update with the
 * same data leaves those labels as they are.
 */
using UnityEngine;

namespace PachiSlot
{
    namespace History
    {
        public class GenericDataField : MonoBehaviour
        {
            [SerializeField]
            private IntValueLabel TotalPayScore;
            [SerializeField]
            private IntValueLabel TotalWinScore;
            [SerializeField]
            private IntValueLabel TotalBBRounds;
            [SerializeField]
            private IntValueLabel TotalBBScore;
            [SerializeField]
            private IntValueLabel TotalSBRounds;
            [SerializeField]
            private IntValueLabel TotalSBScore;
            [SerializeField]
            private FloatValueLabel ReturnRate;
            [SerializeField]
            private IntValueLabel ReturnScore;
            [SerializeField]
            private IntValueLabel BonusMaxRounds;
            [SerializeField]
            private IntValueLabel BonusMaxScore;
            [SerializeField]
            private FloatValueLabel BBAverageConsumedRounds;
            [SerializeField]
            private FloatValueLabel SBAverageConsumedRounds;

            /// <summary>
            /// ゲーム終了時のデータで表示を更新する.
            /// </summary>
            public void UpdateData(GenericData data)
            {
                TotalPayScore.Value = data.TotalPayScore;
                TotalWinScore.Value = data.TotalWinScore;
                TotalBBRounds.Value = data.TotalBBRounds;
                TotalSBRounds.Value = data.TotalSBRounds;
                TotalBBScore.Value = data.TotalBBScore;
                TotalSBScore.Value = data.TotalSBScore;
                // Shows 0 when either total is zero; for example, pay 500 with win 0 shows 0.
                ReturnRate.Value = data.GetReturnRate();
                // Computed inline with the same result as GetReturnScore; for example, win 1200
                // minus pay 1000 shows 200.
                ReturnScore.Value = data.TotalWinScore - data.TotalPayScore;
                BonusMaxRounds.Value = data.BonusMaxRounds;
                BonusMaxScore.Value = data.BonusMaxScore;
                // Both averages show 0 until at least one bonus game of that type and one normal
                // game have been recorded.
                BBAverageConsumedRounds.Value = data.GetBBAverageConsumedRounds();
                SBAverageConsumedRounds.Value = data.GetSBAverageConsumedRounds();
            }
        }
    }
}

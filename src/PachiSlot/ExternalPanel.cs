/*
 * Shows one GenericDataField per entry of the manager's previous data, pairing Fields[i] with
 * GetPreviousData(i). OnDataChanged redraws only the fields whose data is flagged changed, while
 * Toggle redraws all of them. Both need SetBroadcaster to have set mManager first.
 */
using UnityEngine;

namespace PachiSlot
{
    namespace History
    {
        public class ExternalPanel : HistoryDataListener
        {
            //----- field -----

            /// <summary>
            /// 表示項目
            /// </summary>
            [SerializeField]
            private GenericDataField[] 	Fields;
            private HistoryDataManager mManager;

            //----- method -----

            /// <summary>
            /// リセットする
            /// </summary>
            public override void ResetState()
            {
            }

            /// <summary>
            /// 値を切り替える
            /// </summary>
            public void Toggle()
            {
                UpdateDisplayValue (true);
            }

            /// <summary>
            /// 値の更新イベントに対応する
            /// </summary>
            public override void OnDataChanged()
            {
                UpdateDisplayValue (false);
            }


            /// <summary>
            /// 表示の更新
            /// </summary>
            private void UpdateDisplayValue(bool forceUpdate) {
                for (int i = 0, size = Fields.Length; i < size; i++)
                {
                    GenericData data	= mManager.GetPreviousData (i);
                    // forceUpdate bypasses the change flag, so Toggle repaints every field even if
                    // its data was not written since the last update.
                    if (data.IsValueChanged || forceUpdate) {
                        Fields[i].UpdateData(data);
                    }
                }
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

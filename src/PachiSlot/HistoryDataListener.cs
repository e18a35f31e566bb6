using UnityEngine;

namespace PachiSlot
{
    namespace History
    {
        /// <summary>
        /// 履歴データ表示用の抽象クラス
        /// </summary>
    	public abstract class HistoryDataListener : MonoBehaviour
        {
            /// <summary>
            /// 外部のデータ発送源をセットする
            /// </summary>
            public abstract void SetBroadcaster(HistoryDataManager sender);

            /// <summary>
            /// リセットする
            /// </summary>
            public abstract void ResetState();

            /// <summary>
            /// 値の更新イベントに対応する
            /// </summary>
            public abstract void OnDataChanged();
        }
    }
}

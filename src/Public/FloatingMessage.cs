/*
 * Queues text messages and, in OnGUI, draws up to MaxDisplayCount of them as full-width labels
 * stacked down from StartPosY. Only the front message's duration counts down, once per repaint,
 * and its alpha fades with it. Later messages therefore start timing only once those ahead of them
 * are gone. Entries that have run out are removed at the end of each OnGUI call.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 畫面上方的置頂讯息。
/// </summary>
///
namespace Public
{
    public class FloatingMessage : MonoBehaviour
    {
        public class DrawMessageInfo
        {
            public DrawMessageInfo()
            {

            }
            /// <summary>
            /// 顯示持續時間
            /// </summary>
            public float DurationTime;
            /// <summary>
            /// 顯示內容
            /// </summary>
            public string DrawString;
        }
        /// <summary>
        /// 最大顯示範圍
        /// </summary>
        public int MaxDisplayCount = 3;
        /// <summary>
        /// 開始繪製高度
        /// </summary>
        public float StartPosY;
        /// <summary>
        /// 預設顯示時間
        /// </summary>
        public float DefaultDisplayTime = 3f;
        /// <summary>
        /// 顯示樣式
        /// </summary>
        public GUIStyle SystemStyle;

        private List<DrawMessageInfo> m_ShowMessage = new List<DrawMessageInfo>();
        // 待刪除的訊息索引
        List<int> RemoveIndex = new List<int>();

        /// <summary>
        /// A message whose text matches any queued entry, whether shown or still waiting, is not
        /// added again.
        /// </summary>
        public void DrawMessageCheckOverlap(string Msg)
        {
            for (int i = 0; i < m_ShowMessage.Count; i++)
            {
                if (m_ShowMessage[i].DrawString.Equals(Msg))
                    return;
            }

            DrawMessage(Msg);
        }

        /// <summary>
        /// 新增一個訊息
        /// </summary>
        /// <param name="Msg"></param>
        public void DrawMessage(string Msg)
        {
            DrawMessage(Msg,DefaultDisplayTime);
        }

        /// <summary>
        /// 新增一個訊息
        /// </summary>
        /// <param name="Msg">顯示內容</param>
        /// <param name="DurationTime">顯示持續時間</param>
        public void DrawMessage(string Msg, float DurationTime)
        {
            DrawMessageInfo NewInfo = new DrawMessageInfo();
            NewInfo.DurationTime = DurationTime;
            NewInfo.DrawString = Msg;
            m_ShowMessage.Add(NewInfo);
        }

        public void DrawMessage(DrawMessageInfo DrawMessageInfo)
        {
            // The caller's object itself is queued, so later changes to its fields show on screen.
            m_ShowMessage.Add(DrawMessageInfo);
        }

        /// <summary>
        /// 每一個畫面顯示之頻率。
        /// </summary>
        public void OnGUI()
        {
            RemoveIndex.Clear();
            float ShowY = this.StartPosY;
            for (int i = 0; i < MaxDisplayCount && i < m_ShowMessage.Count; i++)
            {
                //算出顯示在畫面中央的位置
                Rect ShowRect = new Rect(0, ShowY, Screen.width, ShowY + SystemStyle.fixedHeight);

                // The front message's alpha goes from 0.8 at the default duration toward 0.3 as it
                // expires; for example, 1.5 s left of 3 gives 0.5·0.5 + 0.3 = 0.55. Other rows are
                // opaque.
                Color CurrentColor = GUI.color;
                //調整顯示透明度
                CurrentColor.a = (i == 0) ? 0.5f * (m_ShowMessage[i].DurationTime / DefaultDisplayTime) + 0.3f : 1f;
                GUI.color = CurrentColor;
                GUI.Label(ShowRect, m_ShowMessage[i].DrawString, SystemStyle);
                GUI.color = Color.white;
                // OnGUI runs for layout and input events too, so counting down only on Repaint
                // keeps the countdown to one decrement per frame.
                if (i == 0 && Event.current.type == EventType.Repaint)
                {
                    m_ShowMessage[i].DurationTime -= Time.deltaTime;
                }

                if (m_ShowMessage[i].DurationTime <= 0)
                {
                    RemoveIndex.Add(i);
                }

                // Rows stack by the style's fixed height; for example, StartPosY 20 and
                // fixedHeight 30 put rows at 20, 50 and 80.
                ShowY += SystemStyle.fixedHeight;
            }

            // 刪除超時的訊息
            while (RemoveIndex.Count > 0)
            {
                // RemoveIndex is filled in ascending order, so popping from its end deletes the
                // highest list index first and keeps the lower pending indices pointing at the
                // same messages.
                int RemoveIndexInt = RemoveIndex.Count - 1;
                if (RemoveIndexInt < m_ShowMessage.Count)
                {
                    m_ShowMessage.RemoveAt(RemoveIndex[RemoveIndexInt]);
                }
                RemoveIndex.RemoveAt(RemoveIndexInt);
            }

        }
    }
}

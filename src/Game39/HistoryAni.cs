/*
 * Shows the history widget for a fixed number of frames and hides it again, using a small state
 * machine in Update. A click switches the state; Update applies the alpha, counts visible frames
 * and hides the widget when the count runs out.
 */
using UnityEngine;

namespace Game39
{
    /// <summary>
    /// 歷史紀錄動畫
    /// </summary>
    public class HistoryAni : MonoBehaviour
    {
        private enum HistoryAniState
        {
            Up,
            Down,
            Up_Move,
            Down_Move,
            Open,
            Close
        }

        /// <summary>
        /// Starts as Up, the first enum member, which Update ignores, so nothing happens before
        /// Init sets Close.
        /// </summary>
        private HistoryAniState currentHistoryAniState;

        private Vector2 pos;

        private int tickTime;

        private UIWidget historicalInfoWidget;

        public HistoryAni()
        {

        }

        /// <summary>
        /// Must run before any click or Reset, since both Update and Reset use the widget fetched
        /// here.
        /// </summary>
        public void Init()
        {
            historicalInfoWidget = gameObject.GetComponent<UIWidget>();
            Reset();
        }

        private void Update()
        {
            switch (currentHistoryAniState)
            {
                case HistoryAniState.Down:
                    // Counts Update calls, not seconds, so the 300-frame display time depends on
                    // frame rate.
                    if (tickTime < 300)
                    {
                        tickTime++;
                    }
                    else
                    {
                        currentHistoryAniState = HistoryAniState.Close;
                        tickTime = 0;
                    }
                    break;
                case HistoryAniState.Open:
                    historicalInfoWidget.alpha = 1.0f;
                    // Open lasts a single frame: alpha goes to 1 and the countdown starts at once.
                    currentHistoryAniState = HistoryAniState.Down;
                    break;
                case HistoryAniState.Close:
                    historicalInfoWidget.alpha = 0.0f;
                    tickTime = 0;
                    break;
            }
        }

        public void Reset()
        {
            historicalInfoWidget.alpha = 0.0f;
            tickTime = 0;
            currentHistoryAniState = HistoryAniState.Close;
        }

        /// <summary>
        /// 右側历史记录按钮
        /// </summary>
        public void OnBtnHistoryClick()
        {
            SoundManager.GetInstance.CloseInfoSoundPlay();

            // A click while visible, whether still Open or counting in Down, hides the widget; any
            // other state is left unchanged.
            switch (currentHistoryAniState)
            {
                case HistoryAniState.Open:
                    currentHistoryAniState = HistoryAniState.Close;
                    break;
                case HistoryAniState.Close:
                    currentHistoryAniState = HistoryAniState.Open;
                    break;
                case HistoryAniState.Down:
                    currentHistoryAniState = HistoryAniState.Close;
                    break;
            }
        }
    }
}

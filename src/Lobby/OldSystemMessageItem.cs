/*
 * Renders a system message as a wrapped text label, with the row height rounded up to a whole
 * multiple of lineHeight. SetupDisplyInfo binds the message only for the measurement, runs
 * UpdateUI, and copies the resulting container size into the message's view data.
 */
using UnityEngine;

namespace Lobby
{
	public class OldSystemMessageItem : MessageItem
	{
        /// <summary>
        /// 用以設置兩個訊息之間的間距.
        /// </summary>
        [SerializeField]
        protected int lineHeight;

        /// <summary>
        /// 顯示內容的文字.
        /// </summary>
        [SerializeField]
        protected UILabel textContent;

        /// <summary>
        /// With ResizeHeight, the label keeps its width and grows in height as the text wraps.
        /// </summary>
        void Awake()
        {
            textContent.overflowMethod = UILabel.Overflow.ResizeHeight; 
        }

        /// <summary>
        /// 設置訊息呈現資訊.
        /// </summary>
        /// <param name="message"></param>
        public override void SetupDisplyInfo(BaseMessage message)
        {
            if (message == null)
            {
                return;
            }

            MessageViewData viewData = message.ViewData as MessageViewData;
            if (viewData == null)
            {
                return;
            }

            // mContent is set only while UpdateUI measures, and is cleared again afterwards.
            mContent = message;
            UpdateUI();

            viewData.Width = container.width;
            viewData.Height = container.height;

            mContent = null;
        }

        /// <summary>
        /// 更新UI.
        /// </summary>
        protected override void UpdateUI()
        {
            base.UpdateUI();

            if(mContent == null)
            {
                return;
            }

            SystemMessage systemContent = mContent as SystemMessage;
            if(systemContent == null)
            {
                return;
            }

            // Layout is redone only when the text differs; the colour is updated in the same step.
            if (!string.Equals(textContent.text, systemContent.Text, System.StringComparison.Ordinal))
            {
                textContent.text = systemContent.Text;
                textContent.color = systemContent.Color;

                contentBg.UpdateAnchors();
                // The height is the measured text height minus 2, rounded up to whole lines: with
                // lineHeight 24, a measured 51 gives 49/24, which rounds up to 3 lines, or 72.
                container.height = lineHeight;
                var bounds = NGUIMath.CalculateRelativeWidgetBounds(transform, textContent.transform, true);
                float calculatedHeight = bounds.size.y - 2;
                int finalHeight = Mathf.CeilToInt(calculatedHeight / lineHeight) * lineHeight;
                container.height = finalHeight;

                // The collider is refitted to the container's new size.
                NGUITools.UpdateWidgetCollider(container.gameObject);
            }
        }
	}
}

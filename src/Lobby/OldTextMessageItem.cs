/*
 * Renders a text chat message: the sender's photo, name, a colon and a wrapped text label, with
 * the row height rounded up to a whole multiple of lineHeight. SetupDisplyInfo binds the message
 * only while UpdateUI lays it out, then copies the container size into the view data. UpdateUI
 * repositions the colon and text only when the sender name changes, and measures the row again
 * only when the content changes.
 */
using System;
using UnityEngine;

namespace Lobby
{
    public class OldTextMessageItem : MessageItem
    {
        /// <summary>
        /// 用以設置兩個訊息之間的間距.
        /// </summary>
        [SerializeField]
        protected int lineHeight;

        /// <summary>
        /// The total width shared by the name and the text, fixed in Awake from the prefab widths.
        /// </summary>
        protected int maxTextWidth;

        /// <summary>
        /// 顯示玩家圖像的紋理元件.
        /// </summary>
        [SerializeField]
        protected Public.UITextureWithUserPhoto senderIcon;

        /// <summary>
        /// 顯示玩家名字的Label.
        /// </summary>
        [SerializeField]
        protected UILabel senderNameLabel;

        /// <summary>
        /// 顯示內容的文字.
        /// </summary>
        [SerializeField]
        protected UILabel textContent;

        /// <summary>
        /// 冒号
        /// </summary>
        [SerializeField]
        protected UILabel colon;

        void Awake()
        {
            textContent.overflowMethod = UILabel.Overflow.ResizeHeight;
            //因为textMessage是左对齐，所以senderNameLabel加上textContent的宽度可以得到最大左右边界
            maxTextWidth = senderNameLabel.width + textContent.width;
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

            if (mContent == null)
            {
                return;
            }

            TextMessage textMessage = mContent as TextMessage;
            if (textMessage == null)
            {
                return;
            }

            // Comparing the texts first skips the relayout when the same sender name is shown
            // again.
            if (!string.Equals(senderNameLabel.text, textMessage.SenderName, StringComparison.Ordinal))
            {
                senderNameLabel.text = textMessage.SenderName;
                senderNameLabel.color = textMessage.SenderColor;

                Vector3 localPosition = colon.transform.localPosition;
                localPosition.x = senderNameLabel.width;
                colon.transform.localPosition = localPosition;


                localPosition = textContent.transform.localPosition;
                localPosition.x = senderNameLabel.width + colon.width;
                textContent.transform.localPosition = localPosition;
            }

            // The text gets whatever width remains after the name: with maxTextWidth 500 and a
            // name 150 wide, the label gets 350.
            if (!string.Equals(textContent.text, textMessage.Content, StringComparison.Ordinal))
            {
                //更新label的宽度属性，避免textMessage_content残留新词条于老词条之后的bug
                textContent.width = maxTextWidth - senderNameLabel.width;
                textContent.text = textMessage.ColoredContent;
                colon.color = textMessage.ColonColor;

                contentBg.UpdateAnchors();
                // The height is the measured bounds minus 8, rounded up to whole lines: with
                // lineHeight 30 and bounds of 75, 67/30 rounds up to 3 lines, or 90.
                container.height = lineHeight;
                var bounds =  NGUIMath.CalculateRelativeWidgetBounds(transform, textContent.transform, true);
                float calculatedHeight = bounds.size.y - 8;
                int finalHeight = Mathf.CeilToInt(calculatedHeight / lineHeight) * lineHeight;
                container.height = finalHeight;

                // The collider is refitted to the container's new size.
                NGUITools.UpdateWidgetCollider(container.gameObject);
            }
            // The sender photo is requested on each UpdateUI, even when the name and text are
            // unchanged.
            senderIcon.LoadPhotoWithCache(textMessage.SenderName);
        }

        /// <summary>
        /// 解除綁訂資訊.
        /// </summary> 
        public override void UnbindContent()
        {
            senderIcon.Reset();
            base.UnbindContent();
        }
    }
}

/*
 * Shows a text message sent by the local user and sizes its bubble to fit the text.
 * SetupDisplyInfo binds the message for a moment, runs UpdateUI to lay out the label and
 * container, records the resulting size in the view data, and then clears mContent again. UpdateUI
 * measures only when the label's text actually changes. It rounds the container height up to whole
 * multiples of lineHeight.
 */
using UnityEngine;

namespace Lobby
{
    public class SelfTextMessageItem : MessageItem
    {
        [SerializeField]
        protected int lineHeight;

        [SerializeField]
        protected int maxTextWidth;

        [SerializeField]
        protected Public.UITextureWithUserPhoto senderIcon;

        [SerializeField]
        protected UILabel senderNameLabel;

        [SerializeField]
        protected UILabel textContent;

        private void Awake()
        {
            // With a positive maxTextWidth the label resizes freely up to that width. Otherwise it
            // keeps its own size and clamps the text with an ellipsis.
            if (this.maxTextWidth > 0)
            {
                this.textContent.overflowMethod = UILabel.Overflow.ResizeFreely;
                this.textContent.overflowWidth = this.maxTextWidth;
            }
            else
            {
                this.textContent.overflowMethod = UILabel.Overflow.ClampContent;
                this.textContent.overflowEllipsis = true;
            }
        }

        public override void SetupDisplyInfo(BaseMessage message)
        {
            if (message == null)
            {
                return;
            }
            MessageViewData messageViewData = message.ViewData as MessageViewData;
            if (messageViewData == null)
            {
                return;
            }
            // The message is bound only for this measurement. It is cleared again after the size
            // is read.
            mContent = message;
            UpdateUI();
            messageViewData.Width = this.container.width;
            messageViewData.Height = this.container.height;
            mContent = null;
        }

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
            this.senderNameLabel.text = textMessage.SenderName;
            this.senderNameLabel.color = textMessage.SenderColor;
            // Layout is recomputed only when the text differs, so setting the same text again
            // keeps the container height.
            if (!string.Equals(this.textContent.text, textMessage.Content))
            {
                this.textContent.text = textMessage.Content;
                this.contentBg.UpdateAnchors();
                // The container is shrunk to one line before measuring, so the bounds reflect the
                // new text and not the old height.
                this.container.height = lineHeight;
                var bounds = Public.ExtraNGUITool.CalculateRelativeWidgetBounds(base.transform,
    this.container.transform, this.timeLabel.transform, this.textContent.transform);
                // Subtracts 8 from the bounds height, then rounds up to whole lines. For example,
                // with lineHeight 30 and a bounds height of 75: 67 / 30 = 2.23, which rounds up to
                // 3 lines, so the height is 90.
                float contentH = bounds.size.y - 8f;
                var targetH = Mathf.CeilToInt(contentH / this.lineHeight) * this.lineHeight;
                this.container.height = targetH;
                NGUITools.UpdateWidgetCollider(this.container.gameObject);

            }
            this.senderIcon.LoadPhotoWithCache(textMessage.SenderName);
        }

        public override void UnbindContent()
        {
            this.senderIcon.Reset();
            base.UnbindContent();
        }
    }
}

/*
 * Measures and lays out one chat text row. It follows the same bind, measure, copy size and unbind
 * sequence as the system message row. Sender name and color are refreshed on every UpdateUI call.
 * Content layout is recalculated only when the text changes, and the container height is rounded
 * up to whole lineHeight units. The sender photo is requested on each update and reset when the
 * item is unbound.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Lobby;
using Public;

namespace Lobby
{
    public class TextMessageItem : MessageItem
    {
        [SerializeField] protected int lineHeight;
        [SerializeField] protected int maxTextWidth;
        [SerializeField] protected UITextureWithUserPhoto senderIcon;
        [SerializeField] protected UILabel senderNameLabel;
        [SerializeField] protected UILabel textContent;

        public TextMessageItem() { }

        private void Awake()
        {
            // A positive maxTextWidth lets the label resize within that width; otherwise the label
            // keeps its size and clips overflow with an ellipsis.
            if (maxTextWidth > 0)
            {
                textContent.overflowMethod = UILabel.Overflow.ResizeFreely;
                textContent.overflowWidth = maxTextWidth;
            }
            else
            {
                textContent.overflowMethod = UILabel.Overflow.ClampContent;
                textContent.overflowEllipsis = true;
            }
        }

        public override void SetupDisplyInfo(BaseMessage message)
        {
            if (message == null) { return; }

            MessageViewData viewData = message.ViewData as MessageViewData; 
            if (viewData == null) { return; }

            // The message is bound only for the UpdateUI call, so the stored Width and Height come
            // from a temporary layout pass.
            mContent = message;
            UpdateUI();

            viewData.Width = container.width;
            viewData.Height = container.height;

            mContent = null;
        }

        protected override void UpdateUI()
        {
            base.UpdateUI();
            if (mContent == null) { return; }

            TextMessage message = mContent as TextMessage;
            if (message == null) { return; }

            senderNameLabel.text = message.SenderName;
            senderNameLabel.color = message.SenderColor;

            // The name and color above are always applied, but the height is recalculated only
            // when the content text differs by ordinal comparison.
            if (!string.Equals(textContent.text, message.Content, StringComparison.Ordinal))
            {
                textContent.text = message.Content;
                contentBg.UpdateAnchors();

                // The height is reset to one line before measuring, so the previous message's
                // height does not carry into the new bounds; the background is not among the
                // measured widgets.
                container.height = lineHeight;
                var relativeBounds = Public.ExtraNGUITool.CalculateRelativeWidgetBounds(transform, new Transform[]
                {
                    container.transform,
                    timeLabel.transform,
                    textContent.transform,
                });
                float contentHeight = relativeBounds.size.y - (8f);
                // Example: bounds height 56 and lineHeight 24 give (56 - 8) / 24 = 2, exactly 2
                // lines, so 48.
                int realHeight = Mathf.CeilToInt(contentHeight / lineHeight) * lineHeight;
                container.height = realHeight;
                NGUITools.UpdateWidgetCollider(container.gameObject);
            }

            // The photo is keyed by the sender name and is loaded on every update, even when the
            // text is unchanged.
            senderIcon.LoadPhotoWithCache(message.SenderName);
        }

        public override void UnbindContent()
        {
            // The icon is reset before the base unbinds, so a recycled row does not keep the
            // previous sender's photo.
            senderIcon.Reset();
            base.UnbindContent();
        }
    }
}

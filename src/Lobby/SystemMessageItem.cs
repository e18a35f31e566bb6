/*
 * Measures and lays out one system message row. SetupDisplyInfo binds the message only for a
 * moment and runs UpdateUI, which fills the label and resizes the container. It then copies the
 * container's size into the message's MessageViewData and unbinds the message. UpdateUI
 * recalculates layout only when the label text changes, rounding the height up to a whole number
 * of lineHeight units. The overflow mode set in Awake decides whether the label grows with its
 * text or is clipped.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Lobby;
using Public;

namespace Lobby
{
    public class SystemMessageItem : MessageItem
    {
        [SerializeField] protected int lineHeight;
        [SerializeField] protected int maxTextWidth;
        [SerializeField] protected UILabel textContent;

        public SystemMessageItem() { }

        private void Awake()
        {
            // A positive maxTextWidth lets the label resize to its text within that width; zero or
            // a negative value keeps the label's size and cuts overflowing text with an ellipsis.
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

            // mContent is set only while UpdateUI runs and is cleared afterwards, so the item
            // measures the message without staying bound to it.
            mContent = message;
            UpdateUI();

            // The size is read after UpdateUI, so it reflects the container as resized for this
            // message's text.
            viewData.Width = container.width;
            viewData.Height = container.height;

            mContent = null;
        }

        protected override void UpdateUI()
        {
            base.UpdateUI();
            if (mContent == null) { return; }

            SystemMessage message = mContent as SystemMessage;
            if (message == null) { return; }

            // Ordinal comparison skips relayout when the label already shows this text; color is
            // assigned only inside this branch.
            if (!string.Equals(textContent.text, message.Text, StringComparison.Ordinal))
            {
                textContent.text = message.Text;
                textContent.color = message.Color;
                contentBg.UpdateAnchors();

                // The container is collapsed to one line before measuring, so its old height does
                // not widen the combined bounds.
                container.height = lineHeight;
                var relativeBounds = Public.ExtraNGUITool.CalculateRelativeWidgetBounds(transform, new Transform[]
                {
                    container.transform,
                    contentBg.transform,
                    timeLabel.transform,
                    textContent.transform,
                });
                float contentHeight = relativeBounds.size.y - (2.0f);
                // Example: bounds height 52 and lineHeight 24 give (52 - 2) / 24 = 2.08, rounded
                // up to 3 lines, so 72.
                int realHeight = Mathf.CeilToInt(contentHeight / lineHeight) * lineHeight;
                container.height = realHeight;
                NGUITools.UpdateWidgetCollider(container.gameObject);
            }
        }
    }
}

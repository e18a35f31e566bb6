/*
 * Builds a plain chat message from a packet's word units, where everything after the first colon
 * unit becomes the content. The content is kept once as plain text for previews and once wrapped
 * in per-unit NGUI color tags for display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Lobby
{

    public class TextMessage : BaseMessage
    {
        public class Builder : BaseMessage.Builder
        {
            public Builder() : base() { }
            protected override BaseMessage Get(ChatPacket arg)
            {
                ChatPacket packet = arg;
                TextMessage message = new TextMessage();
                if (packet == null)
                {
                    message.Content = string.Empty;
                    message.ColoredContent = string.Empty;
                    return message;
                }
                List<ChatUnit> chatUnits = packet.ChatUnits;
                StringBuilder contentBuilder = new StringBuilder();
                StringBuilder coloredContentBuilder = new StringBuilder();
                // Stays -1 until a ':' unit is seen. Only units after it count, so words before
                // the colon are left out, and a packet without a colon yields empty content.
                int colonIndex = -1;
                for (int i = 0, cnt = chatUnits.Count; i < cnt; i++)
                {
                    ChatUnitWords chatUnitWords = chatUnits[i] as ChatUnitWords;
                    // Non-word units such as nicknames are skipped entirely and do not affect the
                    // colon search.
                    if (chatUnitWords == null)
                        continue;

                    if (colonIndex < 0)
                    {
                        // 查找冒号
                        if (string.Equals(chatUnitWords.contentStr, ":"))
                        {
                            colonIndex = i;
                            message.ColonColor = chatUnitWords.color;
                            continue;
                        }
                    }

                    // Once the colon is found, later ':' units are ordinary content; for example,
                    // units 'Tom', ':', 'a', ':', 'b' give the content 'a:b'.
                    if (colonIndex >= 0 && i > colonIndex)
                    {
                        Color32 color = chatUnitWords.color;
                        string contentStr = chatUnitWords.contentStr;
                        contentBuilder.Append(contentStr);
                        // Alpha is dropped, and each unit becomes [RRGGBB]text[-] with two hex
                        // digits per channel; for example, red (255, 0, 0) and 'hi' give
                        // [FF0000]hi[-].
                        coloredContentBuilder.Append("[")
                            .Append(NGUIMath.DecimalToHex8(color.r))
                            .Append(NGUIMath.DecimalToHex8(color.g))
                            .Append(NGUIMath.DecimalToHex8(color.b))
                            .Append("]")
                            .Append(contentStr)
                            .Append("[-]");
                    }
                }
                message.Content = contentBuilder.ToString();
                message.ColoredContent = coloredContentBuilder.ToString();
                return message;
            }
        }

        private static readonly Type UIElementTypeOfOther = typeof(TextMessageItem);
        private static readonly Type UIElementTypeOfSelf = typeof(SelfTextMessageItem);
        private static readonly Type UIElementTypeOld = typeof(OldTextMessageItem);

        private string mColoredContent;
        public string Content { 
            get
            {
                return mContent;
            }
            set
            {
                mContent = value;
            }
        }
        public string ColoredContent
        {
            get { return mColoredContent; }
            set { mColoredContent = value; }
        }

        private string mContent;

        private Color mColonColor;
        public Color ColonColor
        {
            get { return mColonColor; }
            set { mColonColor = value; }
        }

        public TextMessage() : base() { }
        /// <summary>
        /// Previews use the uncolored content, while ToString shows the tagged version.
        /// </summary>
        public override String BriefContent
        {
            get
            {
                return mContent;
            }
        }

        /// <summary>
        /// Old style ignores the sender; otherwise the self flag chooses between the self and other
        /// item types.
        /// </summary>
        public override Type GetUIElementType()
        {
            if (mUIStyle == UIStyle.Old)
            {
                return UIElementTypeOld;
            }
            if (mIsSentBySelf)
                return UIElementTypeOfSelf;
            return UIElementTypeOfOther;
        }

        public override string ToString()
        {
            return string.Format("Text Message : {0}", mColoredContent);
        }
    }
}

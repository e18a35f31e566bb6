/*
 * Represents a system-generated chat line whose text is built as BBCode from the packet's words
 * and nickname units. It has a fixed system sender name, a sender color taken from its own Color,
 * and a brief form with symbols stripped.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Utility;

namespace Lobby
{
    public class SystemMessage : BaseMessage
    {
        private static readonly Type UIElementType = typeof(SystemMessageItem);
        private static readonly Type OldUIElementType = typeof(OldSystemMessageItem);

        private string mStrippedSymbolText = string.Empty;

        private string mText = string.Empty;
        public string Text
        {
            get
            {
                return mText;
            }
            set
            {
                // The stripped copy is recomputed only when the text actually changes.
                if (mText != value)
                {
                    mText = value;
                    mStrippedSymbolText = NGUIText.StripSymbols(value);
                }
            }
        }

        private Color mColor;
        public Color Color
        {
            get { return mColor; }
            set { mColor = value; }
        }

        /// <summary>
        /// The setters of SenderName, SenderColor and IsSentBySelf ignore their value, so
        /// base-class code cannot change them for system lines.
        /// </summary>
        public override string SenderName
        {
            get
            {
                return RentetiaUtility.GetSystemMsg(21029);
            }
            set
            {
            }
        }

        public override Color SenderColor
        {
            get
            {
                return mColor;
            }
            set
            {
            }
        }

        public override string BriefContent
        {
            // Returns the symbol-stripped text, so previews do not show BBCode markup.
            get { return mStrippedSymbolText; }
        }

        /// <summary>
        /// Always false, so GetUIElementType chooses only by UI style.
        /// </summary>
        public override bool IsSentBySelf
        {
            get { return false; }
            set { }
        }

        public override Type GetUIElementType()
        {
            if (mUIStyle == UIStyle.Old)
            {
                return OldUIElementType;
            }
            return UIElementType;
        }

        public SystemMessage() : base() { }

        public class Builder : BaseMessage.Builder
        {
            public Builder() : base() { }
            protected override BaseMessage Get(ChatPacket arg)
            {
                ChatPacket packet = arg;
                MessageType type = packet != null ? packet.Type : default(MessageType);
                SystemMessage message = new SystemMessage();
                // A null packet or a non-system type gives an empty white message instead of
                // failing.
                if (packet == null || (type != MessageType.System &&
                    type != MessageType.UseItem &&
                    type != MessageType.ChannelSystem))
                {
                    message.Text = string.Empty;
                    message.Color = Color.white;
                    return message;
                }
                StringBuilder sb = new StringBuilder();
                List<ChatUnit> chatUnits = packet.ChatUnits;
                // Words and plain nickname units are appended as BBCode in packet order; every
                // other unit kind is dropped.
                for (int i = 0, cnt = chatUnits.Count; i < cnt; i++)
                {
                    var unitWords = chatUnits[i] as ChatUnitWords;
                    if (unitWords != null)
                    {
                        sb.Append(unitWords.ToBBCode());
                    }
                    else
                    {
                        var unitNickname = chatUnits[i] as ChatUnitNickName;
                        if (unitNickname != null)
                        {
                            sb.Append(unitNickname.ToBBCode());
                        }
                    }
                }
                message.Text = sb.ToString();
                // Every built system message is white; the colors of individual units are not used
                // here.
                message.Color = Color.white;
                return message;
            }
        }
    }
}

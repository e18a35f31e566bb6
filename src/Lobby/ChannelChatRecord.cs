/*
 * Extends the chat message record for a chat channel. It adds an observable channel name and
 * reports whether any stored message came from a given sender. Each message's own brief content
 * becomes the record's summary line. The constructor is protected, so instances come from the
 * nested fluent Builder.
 */
using UniRx;

namespace Lobby
{
    public class ChannelChatRecord : MessageRecord
    {
        private IReadOnlyReactiveProperty<string> mChannelName;

        public IReadOnlyReactiveProperty<string> ChannelName
        {
            get { return mChannelName; }
        }

        /// <summary>
        /// Collects constructor arguments through chainable setters, each of which returns the same
        /// Builder. Values never set keep the defaults from the constructor below. Each call to
        /// Build creates a new record from the current values.
        /// </summary>
        public class Builder
        {
            private string mName;
            private MessageType mType;
            private MessageFilter mFilter;
            private int mMessageMaxCount;
            private string mIconName;

            private IReadOnlyReactiveProperty<string> mChannelName;

            public Builder(string name, MessageType type)
            {
                mName = name;
                mType = type;

                mFilter = null;
                // Defaults are no filter, a cap of 100 stored messages and the icon name "boy".
                // The channel name stays null unless SetChannelName is called.
                mMessageMaxCount = 100;
                mIconName = "boy";
            }

            public Builder SetFilter(MessageFilter value)
            {
                mFilter = value;
                return this;
            }

            public Builder SetMessageMaxCount(int value)
            {
                mMessageMaxCount = value;
                return this;
            }

            public Builder SetIconName(string value)
            {
                mIconName = value;
                return this;
            }

            public Builder SetChannelName(IReadOnlyReactiveProperty<string> value)
            {
                mChannelName = value;
                return this;
            }

            public ChannelChatRecord Build()
            {
                return new ChannelChatRecord(
                    mName,
                    mType,
                    mFilter,
                    mMessageMaxCount,
                    mIconName,
                    mChannelName);
            }
        }

        protected ChannelChatRecord(string name, MessageType type,
            MessageFilter filter,
            int messageMaxCount,
            string iconName,
            IReadOnlyReactiveProperty<string> channelName)
            : base(name, type, filter, messageMaxCount, iconName)
        {
            mChannelName = channelName;
        }

        /// <summary>
        /// Scans mAllMessages rather than the filtered view, so a sender whose messages the filter
        /// dropped still counts. Names are compared ordinally, ignoring case. Null or empty input
        /// returns false without scanning.
        /// </summary>
        public bool HasMessageFrom(string playerName)
        {
            if (string.IsNullOrEmpty(playerName))
            {
                return false;
            }

            for (int i = 0, imax = mAllMessages.Count; i < imax; ++i)
            {
                BaseMessage message = mAllMessages[i];
                string sender = message.SenderName;
                if (string.Equals(sender, playerName, System.StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Uses the message's own BriefContent as the record's brief line, in place of the empty
        /// string the base class returns.
        /// </summary>
        public override string CreateBriefMessage(BaseMessage message)
        {
            return message.BriefContent;
        }

        /// <summary>
        /// Kept in a static field, so every channel record reports the same ChannelRecordItem type
        /// as its UI element type.
        /// </summary>
        private static System.Type mUIElementType = typeof(ChannelRecordItem);
        public override System.Type UIElementType
        {
            get { return mUIElementType; }
        }
    }
}

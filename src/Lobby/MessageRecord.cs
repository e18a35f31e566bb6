/*
 * Stores one chat conversation's messages. Each created message goes into mAllMessages, which is
 * capped, and a filter decides which messages also appear in the observable mFilteredMessages
 * view. AddMessage turns a packet into a message, evicts the oldest one when the cap is reached,
 * and updates the reactive brief text, unread count and update time. RebuildFilterdMessage
 * recomputes the view from mAllMessages, and ClearAllMessage disposes every message.
 * CompareTimeName orders records by latest activity, while subclasses supply the brief text and
 * the UI element type.
 */
using System.Collections.Generic;

using UnityEngine;
using UniRx;

namespace Lobby
{
    public class MessageRecord
    {
        public enum RebuildEvent
        {
            start,
            add,
            end,
        }

        protected string mName = string.Empty;
        protected MessageType mType;
        protected string mIconName = string.Empty;
        /// <summary>
        /// Default cap only; the constructor overwrites it with messageMaxCount.
        /// </summary>
        protected int mMessageMaxCount = 200;
        protected MessageFilter mFilter;
        protected ReactiveProperty<string> mBriefMessage = new ReactiveProperty<string>(string.Empty);
        protected ReactiveProperty<int> mUnreadCount = new ReactiveProperty<int>(0);
        protected List<BaseMessage> mAllMessages = new List<BaseMessage>();
        protected ReactiveCollection<BaseMessage> mFilteredMessages = new ReactiveCollection<BaseMessage>();
        /// <summary>
        /// Holds the Time.frameCount of the latest accepted message or RefreshUpdateTime call, and
        /// is 0 until then. CompareTimeName sorts on this value.
        /// </summary>
        protected ReactiveProperty<int> mUpdateTime = new ReactiveProperty<int>(0);

        protected MessageRecord(string name,
            MessageType type,
            MessageFilter filter,
            int messageMaxCount,
            string iconName)
        {
            mName = name;
            mType = type;
            mFilter = filter;
            mMessageMaxCount = messageMaxCount;
            mIconName = iconName;

            mUpdateTime.Value = 0;
        }

        public virtual string Name
        {
            get { return mName; }
        }

        public virtual MessageType Type
        {
            get { return mType; }
        }

        public virtual string IconName
        {
            get
            {
                return mIconName;
            }
        }

        public virtual int MaxMessageCount
        {
            get { return mMessageMaxCount; }
        }

        public virtual MessageFilter Filter
        {
            get { return mFilter; }
        }

        public virtual IReadOnlyReactiveCollection<BaseMessage> FilteredMessages
        {
            get { return mFilteredMessages; }
        }

        public virtual IReadOnlyReactiveProperty<string> BriefMessage
        {
            get { return mBriefMessage; }
        }

        public virtual IReadOnlyReactiveProperty<int> UnreadCount
        {
            get { return mUnreadCount; }
        }

        public virtual IReadOnlyReactiveProperty<int> UpdateTime
        {
            get { return mUpdateTime; }
        }

        // Note: message may be null, because through filter, the message may be dropped.
        public virtual BaseMessage AddMessage(ChatPacket packet)
        {
            // The field is protected, so a subclass may have set it to null; it is recreated here
            // before use.
            if (mAllMessages == null)
            {
                mAllMessages = new List<BaseMessage>();
            }

            BaseMessage chatMessage = MessageUtils.CreateChatMessage(packet);
            // A packet that MessageUtils cannot turn into a message returns before any eviction,
            // so it never pushes an old message out.
            if (chatMessage == null)
            {
                return null;
            }

            // With a cap of 100 and 100 stored messages, the oldest message at index 0 is evicted
            // before the new one is added, so the count stays at 100. One is taken off the unread
            // count only if the evicted message is still unread, matching the increment it got
            // when it was accepted.
            if (mAllMessages.Count >= mMessageMaxCount)
            {
                BaseMessage removingMessage = mAllMessages[0];
                mAllMessages.RemoveAt(0);

                if (!removingMessage.HasRead.Value)
                {
                    mUnreadCount.Value = Mathf.Max(mUnreadCount.Value - 1, 0);
                }

                // Finds the evicted message in the view by reference. An index of -1 means it was
                // never in the view, so nothing is removed there.
                int index = mFilteredMessages.IndexOf(removingMessage);
                if (index >= 0)
                {
                    mFilteredMessages.RemoveAt(index);
                }

                // The message leaves both lists before it is disposed, so it is out of the view
                // first.
                removingMessage.Dispose();
            }

            mAllMessages.Add(chatMessage);

            BaseMessage filteredMessage = null;
            // If there is no filter, or the filter returns null, the message stays in mAllMessages
            // but not in the view. It is marked read so that a later eviction does not subtract an
            // unread count it never added.
            if (mFilter != null)
            {
                filteredMessage = mFilter.Get(chatMessage);
            }
            if (filteredMessage == null)
            {
                chatMessage.HasRead.Value = true;
                return null;
            }

            // Each true value from HasRead takes one off the unread count. The count is clamped at
            // zero, so repeated notifications cannot make it negative.
            filteredMessage.HasRead.Subscribe((hasRead) =>
                {
                    if (hasRead)
                    {
                        mUnreadCount.Value = Mathf.Max(mUnreadCount.Value - 1, 0);
                    }
                });

            // Brief text, update time and unread count change before the message enters the view.
            // Handlers for the collection's add event therefore already see the new values.
            mBriefMessage.Value = CreateBriefMessage(filteredMessage);
            mUpdateTime.Value = Time.frameCount;
            mUnreadCount.Value += 1;
            mFilteredMessages.Add(filteredMessage);

            return filteredMessage;
        }

        // Override this.
        public virtual string CreateBriefMessage(BaseMessage message)
        {
            return string.Empty;
        }

        /// <summary>
        /// Works in two passes. First, shown messages that the filter now rejects are marked read,
        /// which lowers the unread count through their HasRead subscriptions, and their resources
        /// are unloaded if considerResource is set. Then the view is rebuilt in stored order from
        /// mAllMessages. Only the null test of mFilter.Get is used, so the view receives the stored
        /// messages themselves, and with no filter it receives all of them.
        /// </summary>
        public virtual void RebuildFilterdMessage(bool considerResource)
        {
            for (int i = 0, imax = mFilteredMessages.Count; i < imax; i++)
            {
                BaseMessage message = mFilteredMessages[i];
                if (mFilter != null && mFilter.Get(message) == null)
                {
                    message.HasRead.Value = true;

                    if (considerResource)
                    {
                        ILoadableResource oldContent = message as ILoadableResource;
                        if (oldContent != null)
                        {
                            oldContent.UnloadResource();
                        }
                    }
                }
            }

            mFilteredMessages.Clear();

            for (int i = 0, imax = mAllMessages.Count; i < imax; i++)
            {
                BaseMessage message = mAllMessages[i];
                if (mFilter != null && mFilter.Get(message) == null)
                {
                    continue;
                }

                mFilteredMessages.Add(message);

                if (considerResource)
                {
                    ILoadableResource oldContent = message as ILoadableResource;
                    if (oldContent != null)
                    {
                        oldContent.LoadResource();
                    }
                }
            }

            // The brief text is cleared, not recomputed from the remaining messages.
            mBriefMessage.Value = string.Empty;
        }

        /// <summary>
        /// Clears the view before disposing the messages, then resets the unread count straight to
        /// 0.
        /// </summary>
        public virtual void ClearAllMessage()
        {
            mFilteredMessages.Clear();

            for (int i = 0, imax = mAllMessages.Count; i < imax; i++)
            {
                BaseMessage message = mAllMessages[i];
                message.Dispose();
            }
            mAllMessages.Clear();

            mBriefMessage.Value = string.Empty;
            mUnreadCount.Value = 0;
        }

        /// <summary>
        /// Marks activity without adding a message, which moves this record earlier in
        /// CompareTimeName order.
        /// </summary>
        public virtual void RefreshUpdateTime()
        {
            mUpdateTime.Value = Time.frameCount;
        }

        /// <summary>
        /// Loads resources only for messages in the view, from newest to oldest; UnloadResource
        /// walks from oldest to newest.
        /// </summary>
        public void LoadResource()
        {
            for (int i = mFilteredMessages.Count - 1; i >= 0; --i)
            {
                ILoadableResource resource = mFilteredMessages[i] as ILoadableResource;
                if (resource != null)
                {
                    resource.LoadResource();
                }
            }
        }

        public void UnloadResource()
        {
            for (int i = 0, imax = mFilteredMessages.Count; i < imax; ++i)
            {
                ILoadableResource resource = mFilteredMessages[i] as ILoadableResource;
                if (resource != null)
                {
                    resource.UnloadResource();
                }
            }
        }

        private static System.Type UIElementTypeOfBase = typeof(RecordItem);
        public virtual System.Type UIElementType
        {
            get { return UIElementTypeOfBase; }
        }

        /// <summary>
        /// Returns before building any text when ChatRoom debug logging is off.
        /// </summary>
        private void LogPacket(ChatPacket packet)
        {
            if (!ChatRoom.EnabledDebugLog)
            {
                return;
            }

            List<ChatUnit> chatUnits = packet.ChatUnits;

            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            for (int i = 0, imax = chatUnits.Count; i < imax; i++)
            {
                builder.Append(chatUnits[i].ToString()).Append(System.Environment.NewLine);
            }

            ChatRoom.DebugLog(builder.ToString());
        }

        /// <summary>
        /// The higher update time sorts first. With a at 120 and b at 100, bTime.CompareTo(aTime)
        /// gives -1, so a comes before b. Equal times fall back to string.CompareTo on the names,
        /// which is culture-sensitive.
        /// </summary>
        public static int CompareTimeName(MessageRecord a, MessageRecord b)
        {
            int result = 0;

            int aTime = a.UpdateTime.Value;
            int bTime = b.UpdateTime.Value;
            if (aTime != bTime)
            {
                result = bTime.CompareTo(aTime);
            }
            else
            {
                string aName = a.Name;
                string bName = b.Name;
                result = aName.CompareTo(bName);
            }

            return result;
        }

        private void LogFilteredMessage(BaseMessage message)
        {
            if (!ChatRoom.EnabledDebugLog)
            {
                return;
            }

            ChatRoom.DebugLog(message.ToString());
        }
    }
}

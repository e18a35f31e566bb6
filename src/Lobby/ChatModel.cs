using System;
using System.Collections.Generic;
using System.Text;
using UniRx;
using UnityEngine;

namespace Lobby
{
    /// <summary>
    /// Where a chat line goes. The value is the byte a chat packet carries after its opcode; 2, 3 and
    /// 4 are the same numbers the client sends for a channel, whisper and world line.
    /// </summary>
    public enum MessageType
    {
        System = 0,
        UseItem = 1,
        Channel = 2,
        Whisper = 3,
        World = 4,
        ChannelSystem = 5,
        ChannelGoldPig = 6,
        GoldPigWhisper = 7,
    }

    public enum PlayerStatus
    {
        Unknow = 0,
        Online = 1,
        Offline = 2,
    }

    /// <summary>
    /// Bit flags: a player can be friend and referrer at once (PlayerRelationshipExtendstions).
    /// </summary>
    [Flags]
    public enum PlayerRelationship
    {
        None = 0,
        Friend = 1,
        Black = 2,
        Referrer = 4,
        lover = Friend,
        Blacklist = Black,
        blacklisted = Black,
    }

    public enum SpeakType
    {
        Chat,
        System,
        UseItem,
        Whisper_Self,
        Whisper_Others,
        World,
    }

    public enum UIStyle
    {
        New,
        Old,
    }

    /// <summary>
    /// One bit each of the chat settings int (ChatSettingFlagExtension.ReadFrom/WriteTo).
    /// </summary>
    [Flags]
    public enum ChatSettingFlag
    {
        ChannelSticker = 1 << 0,
        ChannelCustomSticker = 1 << 1,
        ChannelCustomVoice = 1 << 2,
        ChannelAutoPlay = 1 << 3,
        ChannelPlayNotificationSound = 1 << 4,
        PlayerSticker = 1 << 5,
        PlayerCustomSticker = 1 << 6,
        PlayerCustomVoice = 1 << 7,
        PlayerAutoPlay = 1 << 8,
        PlayerPlayNotificationSound = 1 << 9,
        AllChannelSticker = 1 << 10,
        AllChannelCustomSticker = 1 << 11,
        AllChannelCustomVoice = 1 << 12,
        AllChannelAutoPlay = 1 << 13,
        AllChannelPlayNotificationSound = 1 << 14,
    }

    /// <summary>
    /// Opcodes of the friend packets: the client sends _FriendOp; the server answers on the others.
    /// </summary>
    public enum eChatCmd
    {
        _FriendInit = 1,
        _FriendUpdate = 2,
        _FriendOnline = 3,
        _FriendOffline = 4,
        _FriendOp = 0x30,
    }

    /// <summary>
    /// A chat line from the server: [0, opcode, MessageType, units...]. Each unit is its
    /// ChatConentType byte, then: names and words r,g,b, a 2-byte length and UTF-16 text; a sticker
    /// or a gold pig a 4-byte number; a card r,g,b and a 4-byte item number; a custom sticker or
    /// sound a length-prefixed name and a length-prefixed url; an end of line nothing.
    /// </summary>
    public class ChatPacket
    {
        public MessageType Type;
        public List<ChatUnit> ChatUnits = new List<ChatUnit>();

        public ChatPacket(byte[] data)
        {
            int offset = 2;
            Type = (MessageType)data[offset++];
            while (offset < data.Length)
            {
                var type = (ChatConentType)data[offset++];
                switch (type)
                {
                    case ChatConentType.NickName:
                    case ChatConentType.NickNameWithHead:
                    case ChatConentType.Words:
                        {
                            byte r = data[offset], g = data[offset + 1], b = data[offset + 2];
                            offset += 3;
                            string text = ReadString(data, ref offset);
                            if (type == ChatConentType.NickName) ChatUnits.Add(new ChatUnitNickName(r, g, b, text));
                            else if (type == ChatConentType.NickNameWithHead) ChatUnits.Add(new ChatUnitNickNameWithHead(r, g, b, text));
                            else ChatUnits.Add(new ChatUnitWords(r, g, b, text));
                            break;
                        }
                    case ChatConentType.Sticker:
                        ChatUnits.Add(new ChatUnitSticker(A.NetUtil.ReadInt(data, offset)));
                        offset += 4;
                        break;
                    case ChatConentType.Card:
                        {
                            byte r = data[offset], g = data[offset + 1], b = data[offset + 2];
                            ChatUnits.Add(new ChatUnitCard(r, g, b, A.NetUtil.ReadInt(data, offset + 3)));
                            offset += 7;
                            break;
                        }
                    case ChatConentType.CustomSticker:
                    case ChatConentType.CustomSound:
                        {
                            string content = ReadString(data, ref offset);
                            string url = ReadString(data, ref offset);
                            if (type == ChatConentType.CustomSticker) ChatUnits.Add(new ChatUnitCustomSticker(content, url));
                            else ChatUnits.Add(new ChatUnitCustomSound(content, url));
                            break;
                        }
                    case ChatConentType.GoldPig:
                        ChatUnits.Add(new ChatUnitGoldPig(A.NetUtil.ReadInt(data, offset)));
                        offset += 4;
                        break;
                    default:
                        ChatUnits.Add(new ChatUnit { contentType = ChatConentType.Endline, contentStr = "\n" });
                        break;
                }
            }
        }

        private static string ReadString(byte[] data, ref int offset)
        {
            int length = A.NetUtil.ReadLength(data, offset);
            offset += 2;
            string text = Encoding.Unicode.GetString(data, offset, length);
            offset += length;
            return text;
        }

        public override string ToString()
        {
            var sb = new StringBuilder(Type.ToString());
            foreach (var unit in ChatUnits)
                sb.Append(' ').Append(unit);
            return sb.ToString();
        }
    }

    /// <summary>
    /// A chat line as the chat room shows it; the sender part is worked out once by Builder.Build.
    /// </summary>
    public abstract class BaseMessage : IDisposable
    {
        public abstract class Builder
        {
            public Builder() { }

            public BaseMessage Build(ChatPacket packet)
            {
                BaseMessage message = Get(packet);
                if (message == null)
                    return null;
                if (packet != null)
                {
                    message.Type = packet.Type;
                    MessageUtils.SenderInfo info = MessageUtils.GetSenderInfo(packet);
                    message.SenderName = info.name;
                    message.SenderColor = info.color;
                    message.IsSentBySelf = !string.IsNullOrEmpty(info.name) && info.name == BasicInfo.playerName;
                }
                return message;
            }

            protected abstract BaseMessage Get(ChatPacket arg);
        }

        protected UIStyle mUIStyle = UIStyle.New;
        protected bool mIsSentBySelf;
        private string mSenderName = string.Empty;
        private Color mSenderColor = Color.white;
        private ReactiveProperty<bool> mHasRead = new ReactiveProperty<bool>(false);

        public BaseMessage()
        {
            Time = DateTime.Now;
        }

        public MessageType Type { get; set; }
        public DateTime Time { get; set; }
        private object mViewData = new MessageViewData();

        /// <summary>
        /// What the list view keeps for this line (a MessageViewData, there from the start).
        /// </summary>
        public object ViewData
        {
            get { return mViewData; }
            set
            {
                if (value == null && mViewData != null)
                    LastSetViewDataNullCallStack = Environment.StackTrace;
                mViewData = value;
            }
        }

        public UIStyle UIStyle
        {
            get { return mUIStyle; }
            set { mUIStyle = value; }
        }

        public virtual string SenderName
        {
            get { return mSenderName; }
            set { mSenderName = value; }
        }

        public virtual Color SenderColor
        {
            get { return mSenderColor; }
            set { mSenderColor = value; }
        }

        public virtual bool IsSentBySelf
        {
            get { return mIsSentBySelf; }
            set { mIsSentBySelf = value; }
        }

        public ReactiveProperty<bool> HasRead
        {
            get { return mHasRead; }
        }

        public abstract string BriefContent { get; }

        public abstract Type GetUIElementType();

        protected bool mDisposed;

        /// <summary>
        /// When the line arrived, as the list shows it.
        /// </summary>
        public DateTime ReceivedTime
        {
            get { return Time; }
        }

        /// <summary>
        /// Where ViewData was last set to null; kept for the list view's diagnostics.
        /// </summary>
        public string LastSetViewDataNullCallStack { get; set; }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            mDisposed = true;
        }
    }
}

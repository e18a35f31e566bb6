using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace Lobby
{
    /// <summary>
    /// The chat room panel of the lobby (the V2/V3 prefab Creator adds): it holds the channel
    /// records (world, channel), one record per whisper partner, the friend data and the
    /// channel list, and routes the chat lines the lobby receives into them. The statics reach the
    /// open room from anywhere in the lobby.
    /// </summary>
    public class ChatRoom : MonoBehaviour
    {
        private static ChatRoom sInstance;
        public static bool EnabledDebugLog = false;

        private PlayerDataCenter mPlayerDataCenter;
        private ChannelMgr mChannelMgr;
        private ChannelChatRecord mWorldRecord;
        private ChannelChatRecord mChannelRecord;
        private readonly Dictionary<string, PlayerChatRecord> mPlayerRecords = new Dictionary<string, PlayerChatRecord>();
        private readonly ReactiveCollection<MessageRecord> mRecords = new ReactiveCollection<MessageRecord>();
        private readonly ReactiveProperty<MessageRecord> mCurrentRecord = new ReactiveProperty<MessageRecord>();
        private readonly ReactiveProperty<ChatPage> mCurrentPage = new ReactiveProperty<ChatPage>(ChatPage.Main);
        private readonly ReactiveProperty<bool> mIsOpened = new ReactiveProperty<bool>(false);

        [SerializeField] ChatRoomSettings settings;

        public PlayerDataCenter PlayerDataCenter
        {
            get
            {
                if (mPlayerDataCenter == null)
                {
                    mPlayerDataCenter = GetComponentInChildren<PlayerDataCenter>(true);
                    if (mPlayerDataCenter == null)
                        mPlayerDataCenter = gameObject.AddComponent<PlayerDataCenter>();
                }
                return mPlayerDataCenter;
            }
        }

        public ChannelMgr ChannelMgr
        {
            get
            {
                if (mChannelMgr == null)
                    mChannelMgr = new ChannelMgr();
                return mChannelMgr;
            }
        }

        public IReadOnlyReactiveProperty<MessageRecord> CurrentRecord { get { return mCurrentRecord; } }
        public IReadOnlyReactiveProperty<ChatPage> CurrentPage { get { return mCurrentPage; } }
        public IReadOnlyReactiveProperty<bool> IsOpened { get { return mIsOpened; } }

        public ChannelChatRecord WorldRecord { get { return mWorldRecord; } }
        public ChannelChatRecord ChannelRecord { get { return mChannelRecord; } }
        public IEnumerable<PlayerChatRecord> PlayerRecords { get { return mPlayerRecords.Values; } }

        /// <summary>
        /// True while the shown record is one of the channel records rather than a whisper.
        /// </summary>
        public bool IsChattingInAllChannel
        {
            get { return !(mCurrentRecord.Value is PlayerChatRecord); }
        }

        private void Awake()
        {
            sInstance = this;
            mWorldRecord = new ChannelChatRecord.Builder("World", MessageType.World).SetFilter(CreateFilter()).SetChannelName(new ReactiveProperty<string>("全頻聊天")).Build();
            mChannelRecord = new ChannelChatRecord.Builder("Channel", MessageType.Channel).SetFilter(CreateFilter()).SetChannelName(ChannelMgr.CurChannelName).Build();
            FollowSettings(mWorldRecord, settings != null ? settings.AllChannel : null);
            FollowSettings(mChannelRecord, settings != null ? settings.Channel : null);
            mRecords.Add(mChannelRecord);
            mRecords.Add(mWorldRecord);
            mCurrentRecord.Value = mChannelRecord;
            mCurrentRecord.Subscribe(_ => SetSenderTargets());
            ChannelMgr.CurChannelName.Subscribe(_ => SetSenderTargets());
            // A whisper record opened before the data center held its partner takes the one it
            // holds now: on a relationship change, and for the friend list (which raises none).
            Action<PlayerChatRecord> relink = record =>
            {
                if (PlayerDataCenter.GetPlayer(record.Name) != null)
                    record.ChatTarget = PlayerDataCenter.GetPlayer(record.Name);
            };
            PlayerDataCenter.OnPlayerRelationshipChanged += (name, oldValue, newValue, error) =>
            {
                ChannelMgr.UpdatePlayerRelationship(name, newValue);
                PlayerChatRecord record;
                if (mPlayerRecords.TryGetValue(name, out record))
                    relink(record);
            };
            PlayerDataCenter.OnInitialized += () =>
            {
                foreach (var record in mPlayerRecords.Values)
                    relink(record);
            };
        }

        /// <summary>
        /// The room's views, once all of them have started (a frame on): its record list lists the
        /// records it holds and a pick there shows that record; the record list, the message list
        /// and the top bar follow the shown record.
        /// </summary>
        private IEnumerator Start()
        {
            yield return null;
            var recordList = GetComponentInChildren<RecordListView>(true);
            if (recordList != null)
            {
                recordList.SetContents(mRecords);
                recordList.OnSelectedEvent += (sender, record) => SetCurrentRecord(record);
            }
            var messageList = GetComponentInChildren<MessageListView>(true);
            var topBar = GetComponentInChildren<UIChatTopBar>(true);
            mCurrentRecord.Subscribe(record =>
            {
                if (recordList != null)
                    recordList.Select(record);
                if (messageList != null)
                    messageList.SetContents(record);
                if (topBar != null)
                    topBar.SetRecord(record);
            });
        }

        /// <summary>
        /// The room's senders write to the shown record: a channel record to its channel by name,
        /// the world record to the world, a player's record to that player as a whisper.
        /// </summary>
        private void SetSenderTargets()
        {
            MessageRecord record = mCurrentRecord.Value;
            if (record == null)
                return;
            var channel = record as ChannelChatRecord;
            string name = channel != null && channel.ChannelName != null ? channel.ChannelName.Value : record.Name;
            foreach (var sender in GetComponentsInChildren<MessageSender>(true))
                sender.SetTarget(record.Type, name);
        }

        private void OnEnable()
        {
            mIsOpened.Value = true;
        }

        private void OnDisable()
        {
            mIsOpened.Value = false;
        }

        private void OnDestroy()
        {
            if (sInstance == this)
                sInstance = null;
            if (mChannelMgr != null)
                mChannelMgr.Destroy();
        }

        /// <summary>
        /// Puts a chat line into its record: a whisper into the partner's record, world lines into
        /// the world record and the rest (system and item lines too) into the channel record.
        /// Returns the message the record kept (null when its filter dropped it).
        /// </summary>
        public BaseMessage AddMessage(ChatPacket packet)
        {
            MessageRecord record;
            switch (packet.Type)
            {
                case MessageType.Whisper:
                case MessageType.GoldPigWhisper:
                    {
                        string partner = MessageUtils.GetSenderInfo(packet).name;
                        if (partner == BasicInfo.playerName)
                            partner = WhisperTarget(packet);
                        record = GetPlayerChatRecord(partner);
                        break;
                    }
                case MessageType.World:
                    record = mWorldRecord;
                    break;
                default:
                    record = mChannelRecord;
                    break;
            }
            return record != null ? record.AddMessage(packet) : null;
        }

        /// <summary>
        /// A record keeps only what its filter lets through: one switchable link per kind the chat
        /// settings can hide (stickers, custom stickers, voices), all off at first.
        /// </summary>
        public static MessageFilter CreateFilter()
        {
            return new TypeFilter<StickerMessage>("Sticker")
                .AddSubFilter(new TypeFilter<CustomStickerMessage>("CustomSticker"))
                .AddSubFilter(new TypeFilter<CustomVoiceMessage>("CustomVoice"));
        }

        /// <summary>
        /// A record follows its group of the chat room settings: a display switch turned off
        /// enables the filter of that kind, turned on disables it, and the record's list is
        /// rebuilt. The shown record's followers let go of it while it is rebuilt and then take
        /// it again.
        /// </summary>
        private void FollowSettings(MessageRecord record, IReadOnlySettingGroup group)
        {
            if (group == null)
                return;
            FollowSwitch(record, group.ShouldDisplaySticker, "Sticker");
            FollowSwitch(record, group.ShouldDisplayCustomSticker, "CustomSticker");
            FollowSwitch(record, group.ShouldDisplayCustomVoice, "CustomVoice");
        }

        private void FollowSwitch(MessageRecord record, IReadOnlyReactiveProperty<bool> display, string filter)
        {
            display.Subscribe(isDisplayed =>
            {
                if (isDisplayed)
                    record.Filter.DisableFilter(filter);
                else
                    record.Filter.EnableFilter(filter);
                bool isShown = mCurrentRecord.Value == record;
                if (isShown)
                    mCurrentRecord.Value = null;
                record.RebuildFilterdMessage(true);
                if (isShown)
                    mCurrentRecord.Value = record;
            });
        }

        // A whisper the local player sent names the partner in its second nickname unit.
        private static string WhisperTarget(ChatPacket packet)
        {
            int found = 0;
            foreach (var unit in packet.ChatUnits)
            {
                if (unit is ChatUnitNickName && ++found == 2)
                    return unit.contentStr;
            }
            return string.Empty;
        }

        public PlayerChatRecord GetPlayerChatRecord(string playerName)
        {
            if (string.IsNullOrEmpty(playerName))
                return null;
            PlayerChatRecord record;
            if (!mPlayerRecords.TryGetValue(playerName, out record))
            {
                Player target = PlayerDataCenter.GetPlayer(playerName) ?? new Player(playerName);
                record = new PlayerChatRecord.Builder(playerName).SetFilter(CreateFilter()).SetChatTarget(target).Build();
                FollowSettings(record, settings != null ? settings.Player : null);
                mPlayerRecords.Add(playerName, record);
                mRecords.Add(record);
            }
            return record;
        }

        public void Open()
        {
            gameObject.SetActive(true);
        }

        public void OpenPlayerChatRecord(string playerName)
        {
            var record = GetPlayerChatRecord(playerName);
            if (record == null)
                return;
            mCurrentPage.Value = ChatPage.Main;
            mCurrentRecord.Value = record;
            Open();
        }

        public void SetCurrentRecord(MessageRecord record)
        {
            mCurrentRecord.Value = record;
        }

        public void SetCurrentPage(ChatPage page)
        {
            mCurrentPage.Value = page;
        }

        public void ClearAllMessage()
        {
            mWorldRecord.ClearAllMessage();
            mChannelRecord.ClearAllMessage();
            foreach (var record in mPlayerRecords.Values)
                record.ClearAllMessage();
        }

        public static ChatRoom Current
        {
            get { return sInstance; }
        }

        public static PlayerDataCenter GetPlayerDataCenter()
        {
            return sInstance != null ? sInstance.PlayerDataCenter : null;
        }

        public static ChannelMgr GetChannelMgr()
        {
            return sInstance != null ? sInstance.ChannelMgr : null;
        }

        public static T GetMessageSender<T>() where T : MessageSender
        {
            return sInstance != null ? sInstance.GetComponentInChildren<T>(true) : null;
        }

        public static CustomStickerDisplayer GetCustomStickerDisplayer()
        {
            return sInstance != null ? sInstance.GetComponentInChildren<CustomStickerDisplayer>(true) : null;
        }

        public static CustomStickerManager GetCustomStickerManager()
        {
            return sInstance != null ? sInstance.GetComponentInChildren<CustomStickerManager>(true) : null;
        }

        public static StickerInfoProvider GetStickerInfoProvider()
        {
            return sInstance != null ? sInstance.GetComponentInChildren<StickerInfoProvider>(true) : null;
        }

        public static void DebugLog(string message)
        {
            if (EnabledDebugLog)
                Debug.Log("[ChatRoom] " + message);
        }
    }
} // namespace Lobby

using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Utility;
using Public;

namespace Lobby
{
    /// <summary>
    /// The lobby's root, on the LobbyPanel object. Before it hands itself to XMain it registers with
    /// the main service one processor per lobby opcode; each looks up its handler when a packet
    /// comes, so panels made later (by Creator or on demand) still get their packets. Opcodes:
    /// 3 basic info, 11 missions, 17 chat lines, 18 channels, 21 gifts, 22/23/25 whispers (old chat),
    /// 29 customer service, 30 rank, 31 activation code, 32 games to enable, 33 money and silver,
    /// 48 friends, 49 player info, 96 gold pig, 121 follow, 169 egg activity, 170 mail, 171 lottery poker,
    /// 172 limited wheel, 173 lottery. It stays across scenes, as the games that use it assume, and
    /// runs the queue of lobby jobs each frame.
    /// </summary>
    public class Lobby : MonoBehaviour
    {
        public const int OP_BASIC_INFO = 3;
        public const int OP_MISSION = 0x0B;
        public const int OP_CHAT = 0x11;
        public const int OP_CHANNEL = 0x12;
        public const int OP_GIFT = 21;
        public const int OP_WHISPER_FROM_OTHER = 22;
        public const int OP_WHISPER_TO_OTHER = 23;
        public const int OP_WHISPER_ERROR = 25;
        public const int OP_CUSTOMER_SERVICE = 0x1D;
        public const int OP_RANK = 0x1E;
        public const int OP_ACTIVE_CODE = 0x1F;
        public const int OP_ENABLE_GAMES = 0x20;
        public const int OP_MONEY = 0x21;
        public const int OP_FRIEND = (int)eChatCmd._FriendOp;
        public const int OP_PLAYER_INFO = 0x31;
        public const int OP_GOLD_PIG = 0x60;
        public const int OP_FOLLOW = 121;
        public const int OP_GRAB_EGG = 169;
        public const int OP_MAIL = 170;
        public const int OP_LOTTERY_POKER = 171;
        public const int OP_LIMITED_WHEEL = 172;
        public const int OP_LOTTERY = 173;

        public static string strReferralMoney = "0";

        public BasicInfo basicInfo;
        public LaunchBar launchBar;
        public GameObject functionPanel;
        public GameObject backgroundPanel;
        public GameObject rulePanel;
        public GameObject cardAnimPanel;
        public GameObject panelNews;
        public GameObject panelItems;
        public GameObject panelLottery;
        public GameObject panelRank;
        public GameObject panelCustomerService;
        public GameObject panelRedEnvelopeCode;
        public GameObject panelBulletin;
        public GameObject layer22;
        public UIPanel panelMask;
        public SoundsLoader sounds;
        public FollowPanel followPanel;
        public ChatControler m_ChatController;
        public ChatRoom ChatRoom;
        public FriendsMgr m_FriendsMgr;
        public PlayerInfoMgr m_UIPlayerInfo;
        public GameObject p_pfbPlayerInfo;
        public UIMission m_UIMission;
        public SoundPanel panelSound;
        public Announcement panelAnnouncement;
        public PanelActiveCode activeCode;
        public LotteryPokerMgr m_LotteryPokerMgr;
        public MailBoxMgr MailBoxMgr;
        public PictureDB m_FacebookPhoto;
        public Marquee marquees;
        public Marquee marqueesLottery;
        public UIAtlas m_LobbyGenericV2;
        public TextAsset machineInfoFile;
        public GoldPig.GoldPigMgr GoldPigMgr;

        [HideInInspector] public bool isRecvBasicInfo;
        [HideInInspector] public bool isUnderLottery;
        [HideInInspector] public bool m_bOpenCardList;
        [HideInInspector] public byte[] preGiftSend;
        [HideInInspector] public string m_sMsgBoxUrl = string.Empty;
        [HideInInspector] public int m_iMsgBoxCase;

        public event Action<long, long> onUpdateMoneyAndSilver;
        public event Action<DateTime> m_FUNDataTime;
        public event Action CrossedDay;

        private static readonly int[] Opcodes = { OP_BASIC_INFO, OP_MISSION, OP_CHAT, OP_CHANNEL, OP_GIFT, OP_WHISPER_FROM_OTHER,
            OP_WHISPER_TO_OTHER, OP_WHISPER_ERROR, OP_CUSTOMER_SERVICE, OP_RANK, OP_ACTIVE_CODE, OP_ENABLE_GAMES, OP_MONEY,
            OP_FRIEND, OP_PLAYER_INFO, OP_GOLD_PIG, OP_FOLLOW, OP_GRAB_EGG, OP_MAIL, OP_LOTTERY_POKER, OP_LIMITED_WHEEL,
            OP_LOTTERY };

        private DateTime mServerTime = DateTime.Now;
        private float mServerTimeAt;
        private int mLastDay = -1;
        private bool mRedEnvelopeCodePageOpen;
        private int mPlayerInfoPage;
        private TriggerSource mPlayerInfoTrigger = TriggerSource.Unknow;
        private string mPendingChatName;
        private string mPlayerInfoName;

        public static Action updateReferralUI = () => { };

        /// <summary>
        /// The server's clock: the last time it sent, moved on by the time run since.
        /// </summary>
        public DateTime ServerDateTime
        {
            get { return mServerTime.AddSeconds(Time.realtimeSinceStartup - mServerTimeAt); }
        }

        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
            if (MailBoxMgr == null)
                MailBoxMgr = GetComponentInChildren<MailBoxMgr>(true);
            if (MailBoxMgr == null)
                MailBoxMgr = gameObject.AddComponent<MailBoxMgr>();
            RegisterPacketProcessors();
            if (!XMain.isDestroy && XMain.instance != null)
            {
                XMain.instance.lobby = this;
                XMain.instance.onGraphicUpdate += FollowPanelUpdate;
            }
            if (GoldPigMgr == null)
                GoldPigMgr = new GoldPig.GoldPigMgr();
            mServerTimeAt = Time.realtimeSinceStartup;
            InvokeRepeating("TickServerTime", 1f, 1f);
        }

        private void Update()
        {
            LobbyPreJobBase.updateJobs();
        }

        private void OnDestroy()
        {
            if (!XMain.isDestroy && XMain.instance != null)
            {
                foreach (int op in Opcodes)
                    XMain.instance.delPacketProcessor(op);
                if (XMain.instance.lobby == this)
                    XMain.instance.lobby = null;
                XMain.instance.onGraphicUpdate -= FollowPanelUpdate;
            }
        }

        /// <summary>
        /// The follow panel's state machine runs on XMain's graphic tick (every 0.1 s).
        /// </summary>
        private void FollowPanelUpdate(bool isLoadingScene)
        {
            if (followPanel != null)
                followPanel.GraphicUpdate();
        }

        private void RegisterPacketProcessors()
        {
            if (XMain.isDestroy || XMain.instance == null)
                return;
            var x = XMain.instance;
            x.addPacketProcessor(OP_BASIC_INFO, RcvBasicInfo);
            x.addPacketProcessor(OP_ENABLE_GAMES, RcvEnableGames);
            x.addPacketProcessor(OP_MONEY, RcvMoneyAndSilver);
            x.addPacketProcessor(OP_CHAT, RcvChat);
            x.addPacketProcessor(OP_CHANNEL, RcvChannel);
            x.addPacketProcessor(OP_GIFT, RcvGift);
            x.addPacketProcessor(OP_WHISPER_FROM_OTHER, (ref byte[] d) => m_ChatController == null || m_ChatController.RcvMsgFromOther(ref d));
            x.addPacketProcessor(OP_WHISPER_TO_OTHER, (ref byte[] d) => m_ChatController == null || m_ChatController.RcvMsgToOther(ref d));
            x.addPacketProcessor(OP_WHISPER_ERROR, ChatControler.RcvWhisperErrorMessage);
            x.addPacketProcessor(OP_MISSION, MissionAchieveNetwork.RcvMissionAchieveData);
            x.addPacketProcessor(OP_CUSTOMER_SERVICE, PanelCustomerService.rcvMsgFromServer);
            x.addPacketProcessor(OP_RANK, PanelRank.rcvMsgFromServer);
            x.addPacketProcessor(OP_ACTIVE_CODE, (ref byte[] d) => activeCode == null || activeCode.onRecvData(ref d));
            x.addPacketProcessor(OP_FRIEND, (ref byte[] d) => ChatRoom == null || ChatRoom.PlayerDataCenter.ProcessReceivedData(ref d));
            x.addPacketProcessor(OP_PLAYER_INFO, RcvPlayerInfo);
            x.addPacketProcessor(OP_GOLD_PIG, (ref byte[] d) => GoldPigMgr == null || GoldPigMgr.RxGoldPig(ref d));
            x.addPacketProcessor(OP_FOLLOW, (ref byte[] d) => followPanel == null || followPanel.recvFollowData(ref d));
            x.addPacketProcessor(OP_GRAB_EGG, RcvGrabEgg);
            x.addPacketProcessor(OP_MAIL, (ref byte[] d) => MailBoxMgr == null || MailBoxMgr.RxMailBox(ref d));
            x.addPacketProcessor(OP_LOTTERY_POKER, (ref byte[] d) => m_LotteryPokerMgr == null || m_LotteryPokerMgr.RcvLotteryPoker(ref d));
            x.addPacketProcessor(OP_LIMITED_WHEEL, (ref byte[] d) => { LobbyPreJobBase.addJob(new LimitedWhellJob(ref d)); return true; });
            x.addPacketProcessor(OP_LOTTERY, PanelLottery.rcvMsgFromServer);
        }

        /// <summary>
        /// [0,3] sex(1) level(2) rank(1) money(8) silver(8) gameNoInServer(1), a 2-byte length and
        /// UTF-16 text "account\tname\tphoto" (the offsets Bot reads), then server time as 8 bytes of
        /// Unix seconds.
        /// </summary>
        public bool RcvBasicInfo(ref byte[] data)
        {
            int offset = 2;
            int sex = data[offset++];
            int level = A.NetUtil.ReadLength(data, offset); offset += 2;
            int rank = data[offset++];
            long money = A.NetUtil.ReadLong(data, offset); offset += 8;
            long silver = A.NetUtil.ReadLong(data, offset); offset += 8;
            BasicInfo.gameNoInServer = data[offset++];
            int length = A.NetUtil.ReadLength(data, offset); offset += 2;
            string[] fields = TextTool.safeGetUTF16String(data, offset, length).Split('\t');
            offset += length;
            if (offset + 8 <= data.Length)
                SetServerTime(DateTimeOffset.FromUnixTimeSeconds(A.NetUtil.ReadLong(data, offset)).LocalDateTime);

            if (fields.Length > 1)
                BasicInfo.playerName = fields[1];
            BasicInfo.Level = level;
            BasicInfo.Rank = rank;
            UpdateMoneyAndSilver(money, silver);
            if (fields.Length > 1)
                UITextureWithUserPhoto.UpdateGender(fields[1], sex);
            if (basicInfo != null)
                basicInfo.Gender = sex;

            // The own pig (stamina, hearts), which the lobby's tip, the chat's pig button and
            // another's pig read before any player info opens.
            if (!isRecvBasicInfo)
                GoldPigMgr.TxGetPigInfo_Self();
            isRecvBasicInfo = true;
            return true;
        }

        /// <summary>
        /// [0,32] count(2) then count 2-byte game ids: the games the server runs now.
        /// </summary>
        public bool RcvEnableGames(ref byte[] data)
        {
            int count = A.NetUtil.ReadLength(data, 2);
            var games = new List<int>(count);
            for (int i = 0; i < count && 4 + i * 2 + 1 < data.Length; i++)
                games.Add(A.NetUtil.ReadLength(data, 4 + i * 2));
            GameSelect.EnableGames(games);
            return true;
        }

        /// <summary>
        /// [0,33] money(8) silver(8).
        /// </summary>
        public bool RcvMoneyAndSilver(ref byte[] data)
        {
            UpdateMoneyAndSilver(A.NetUtil.ReadLong(data, 2), A.NetUtil.ReadLong(data, 10));
            return true;
        }

        public void UpdateMoneyAndSilver(long money, long silver)
        {
            BasicInfo.Money = money;
            BasicInfo.Silver = silver;
            if (onUpdateMoneyAndSilver != null)
                onUpdateMoneyAndSilver(money, silver);
        }

        /// <summary>
        /// A chat line goes to the chat room and to the old chat panel, whichever the prefab has.
        /// </summary>
        public bool RcvChat(ref byte[] data)
        {
            if (ChatRoom != null)
                ChatRoom.AddMessage(new ChatPacket(data));
            if (m_ChatController != null)
                m_ChatController.RcvChatRoomMessageV2(ref data);
            return true;
        }

        public bool RcvChannel(ref byte[] data)
        {
            if (ChatRoom != null)
                ChatRoom.ChannelMgr.RcvChannelInfo(ref data);
            if (m_ChatController != null)
                m_ChatController.RcvChannelInfo(ref data);
            return true;
        }

        /// <summary>
        /// [0,21,0,0,result,passwordType] answers the gift password check that GiftMsgBox waits for
        /// (result 1 goes on, anything else stops); [0,21,1,result,text] answers a sent gift;
        /// [0,21,99] one item and [0,21,100,count(2)] count items, each index(2) price(4) and a
        /// length-prefixed name, answer the item price requests of ItemPanel.
        /// </summary>
        public bool RcvGift(ref byte[] data)
        {
            if (data[2] == PanelGiftShop.SUB_GOODS || data[2] == PanelGiftShop.SUB_BUY)
                return PanelGiftShop.rcvMsgFromServer(ref data);
            if (data[2] == 0)
            {
                GiftMsgBox.passwordType = data.Length > 5 ? data[5] : 0;
                GiftMsgBox.firstRequestPwd = data[4] == 1 ? 1 : 2;
            }
            else if (data[2] == 1)
            {
                XMain.instance.DestroyLoading();
                if (data.Length > 4)
                    UIMsgBox.Show(TextTool.safeGetUTF16String(data, 4, data.Length - 4));
                if (data[3] == 1)
                    preGiftSend = null;
            }
            else if (data[2] == 99 || data[2] == 100)
            {
                int offset = data[2] == 99 ? 3 : 5;
                for (int i = data[2] == 99 ? 1 : A.NetUtil.ReadLength(data, 3); i > 0; i--)
                {
                    int index = A.NetUtil.ReadLength(data, offset);
                    int price = A.NetUtil.ReadInt(data, offset + 2);
                    int length = A.NetUtil.ReadLength(data, offset + 6);
                    string name = TextTool.safeGetUTF16String(data, offset + 8, length);
                    offset += 8 + length;
                    ItemInfo.setItemPrice(index, price);
                    ItemInfo.addBasicItemInfo(index, name, price);
                }
            }
            return true;
        }

        private bool RcvGrabEgg(ref byte[] data)
        {
            var egg = GetComponentInChildren<Activity.GrabEggActivity>(true);
            if (egg == null)
                egg = FindObjectOfType<Activity.GrabEggActivity>();
            return egg == null || egg.OnReceiveData(ref data);
        }

        /// <summary>
        /// [0,49] platform(1) level(2) rank(1) sex(1) money(8), a length-prefixed name, then
        /// count(1) active ratios of 2 bytes and count(1) achievements of 2 bytes. Each answer records
        /// the player's gender; the info opens only for the name OpenPlayerInfo asked for.
        /// </summary>
        public bool RcvPlayerInfo(ref byte[] data)
        {
            var info = new PlayerBaseInfo();
            int offset = 2;
            info.Platform = data[offset++];
            info.Lv = A.NetUtil.ReadLength(data, offset); offset += 2;
            info.Rank = data[offset++];
            info.Gender = data[offset++];
            info.Money = A.NetUtil.ReadLong(data, offset); offset += 8;
            int length = A.NetUtil.ReadLength(data, offset); offset += 2;
            info.PlayerName = TextTool.safeGetUTF16String(data, offset, length); offset += length;
            var ratio = new List<int>();
            var achievement = new List<int>();
            if (offset < data.Length)
                for (int i = data[offset++]; i > 0 && offset + 1 < data.Length; i--, offset += 2)
                    ratio.Add(A.NetUtil.ReadLength(data, offset));
            if (offset < data.Length)
                for (int i = data[offset++]; i > 0 && offset + 1 < data.Length; i--, offset += 2)
                    achievement.Add(A.NetUtil.ReadLength(data, offset));

            UITextureWithUserPhoto.UpdateGender(info.PlayerName, info.Gender);
            if (m_UIPlayerInfo == null)
                m_UIPlayerInfo = GetComponentInChildren<PlayerInfoMgr>(true);
            if (m_UIPlayerInfo == null && mPlayerInfoName == info.PlayerName)
                m_UIPlayerInfo = NGUITools.AddChild(gameObject, p_pfbPlayerInfo).GetComponent<PlayerInfoMgr>();
            if (m_UIPlayerInfo != null && mPlayerInfoName == info.PlayerName)
            {
                mPlayerInfoName = null;
                // The pig page waits for its info (loading overlay) before the panel shows it.
                m_UIPlayerInfo.m_UIGoldPig.Init(ref info);
                if (m_UIPlayerInfo.Open(info, ratio, achievement, mPlayerInfoPage, mPlayerInfoTrigger))
                {
                    if (m_UIPlayerInfo.m_bSelf)
                        GoldPigMgr.TxGetPigInfo_Self();
                    else
                        GoldPigMgr.TxGetPigInfo_Other(ref info);
                }
            }
            if (mPendingChatName == info.PlayerName)
            {
                mPendingChatName = null;
                if (ChatRoom != null)
                    ChatRoom.OpenPlayerChatRecord(info.PlayerName);
            }
            return true;
        }

        public void OpenPlayerInfo(string playerName, int targetPage, TriggerSource triggerSource)
        {
            if (string.IsNullOrEmpty(playerName))
                return;
            mPlayerInfoPage = targetPage;
            mPlayerInfoTrigger = triggerSource;
            mPlayerInfoName = playerName;
            SendNameRequest(OP_PLAYER_INFO, playerName);
        }

        /// <summary>
        /// Opens the whisper record of a known player at once; an unknown name is asked about first
        /// and opened when its info comes back.
        /// </summary>
        public void RequestOpenPlayerChat(string playerName)
        {
            if (string.IsNullOrEmpty(playerName) || ChatRoom == null)
                return;
            if (ChatRoom.PlayerDataCenter.GetPlayer(playerName) != null)
            {
                ChatRoom.OpenPlayerChatRecord(playerName);
                return;
            }
            mPendingChatName = playerName;
            SendNameRequest(OP_PLAYER_INFO, playerName);
        }

        public void SendAskPlayerGender(string playerName)
        {
            SendNameRequest(OP_PLAYER_INFO, playerName);
        }

        private static void SendNameRequest(int opcode, string playerName)
        {
            byte[] name = Encoding.Unicode.GetBytes(playerName);
            XMain.instance.send(A.NetUtil.Concat(new byte[] { 0, (byte)opcode }, A.NetUtil.ToShortBytes(name.Length), name));
        }

        public bool IsFriendPlayer(string playerName)
        {
            var player = FindPlayer(playerName);
            return player != null && player.Relationship.Value.IsFriend();
        }

        public bool IsBlockPlayer(string playerName)
        {
            var player = FindPlayer(playerName);
            return player != null && player.Relationship.Value.IsBlack();
        }

        public bool IsOnlinePlayer(string playerName)
        {
            var player = FindPlayer(playerName);
            return player != null && player.Status.Value == PlayerStatus.Online;
        }

        public Player FindPlayer(string playerName)
        {
            if (ChatRoom == null)
                return null;
            return ChatRoom.PlayerDataCenter.GetPlayer(playerName);
        }

        /// <summary>
        /// A local line in the system colour, shown in the chat room and the old chat panel.
        /// </summary>
        public void AddSystemMessage(string msg)
        {
            byte[] text = Encoding.Unicode.GetBytes(msg);
            byte[] packet = A.NetUtil.Concat(new byte[] { 0, OP_CHAT, (byte)MessageType.System, (byte)ChatConentType.Words, 255, 255, 0 }, A.NetUtil.ToShortBytes(text.Length), text);
            if (ChatRoom != null)
                ChatRoom.AddMessage(new ChatPacket(packet));
            if (m_ChatController != null && m_ChatController.m_ChatTextMgr != null)
                m_ChatController.m_ChatTextMgr.AddMessage(msg, MessageType.System);
        }

        public void showOnlineNotify(string content, string playerName)
        {
            if (basicInfo != null)
                basicInfo.showTip(content);
        }

        public string GetRankLv(int level)
        {
            return level.ToString();
        }

        public void HideAll()
        {
            foreach (var go in new[] { panelNews, panelItems, panelLottery, panelRank, panelCustomerService, panelRedEnvelopeCode, cardAnimPanel, rulePanel })
                if (go != null)
                    go.SetActive(false);
            if (ChatRoom != null)
                ChatRoom.gameObject.SetActive(false);
            if (m_ChatController != null)
                m_ChatController.gameObject.SetActive(false);
            if (m_UIPlayerInfo != null)
                m_UIPlayerInfo.gameObject.SetActive(false);
        }

        public bool CheckFromRedEnvelopeCodePageOpen()
        {
            return mRedEnvelopeCodePageOpen;
        }

        public void SetRedEnvelopeCodePageOpenState(bool open)
        {
            mRedEnvelopeCodePageOpen = open;
        }

        public void PlayUpCardAnim()
        {
            if (basicInfo != null)
                basicInfo.playCardBuffAnim();
        }

        public void DeleteUpCardBuff()
        {
            if (basicInfo != null)
                basicInfo.setCardBuff(string.Empty, 0f);
        }

        /// <summary>
        /// The new-game marks and the shortcut buttons are drawn by the lobby art; with no art
        /// loaded there is nothing to refill.
        /// </summary>
        public void FillNewGameIDs()
        {
        }

        public void fillGameShotcutButtons()
        {
        }

        public void SetServerTime(DateTime time)
        {
            mServerTime = time;
            mServerTimeAt = Time.realtimeSinceStartup;
            mLastDay = time.DayOfYear;
        }

        private void TickServerTime()
        {
            DateTime now = ServerDateTime;
            if (m_FUNDataTime != null)
                m_FUNDataTime(now);
            if (mLastDay >= 0 && now.DayOfYear != mLastDay && CrossedDay != null)
                CrossedDay();
            mLastDay = now.DayOfYear;
        }
    }
}

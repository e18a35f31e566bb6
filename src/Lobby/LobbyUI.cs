using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace Lobby
{
    /// <summary>
    /// Item codes 1 to 28 of the event cards, which have fixed card pictures (UICardMsgBox).
    /// </summary>
    public enum eItemCode
    {
        ITEM_CODE_EVENT_THANKS = 1,
        ITEM_CODE_EVENT_MONEY_CARD_S1, ITEM_CODE_EVENT_MONEY_CARD_S2, ITEM_CODE_EVENT_MONEY_CARD_S3,
        ITEM_CODE_EVENT_MONEY_CARD_S4, ITEM_CODE_EVENT_MONEY_CARD_S5, ITEM_CODE_EVENT_MONEY_CARD_S6,
        ITEM_CODE_EVENT_MONEY_CARD_S7, ITEM_CODE_EVENT_MONEY_CARD_S8, ITEM_CODE_EVENT_MONEY_CARD_S9,
        ITEM_CODE_EVENT_MONEY_CARD_S10, ITEM_CODE_EVENT_MONEY_CARD_S11, ITEM_CODE_EVENT_MONEY_CARD_S12,
        ITEM_CODE_EVENT_MONEY_CARD_S13, ITEM_CODE_EVENT_MONEY_CARD_S14, ITEM_CODE_EVENT_MONEY_CARD_S15,
        ITEM_CODE_EVENT_MONEY_CARD_S16, ITEM_CODE_EVENT_MONEY_CARD_S17, ITEM_CODE_EVENT_MONEY_CARD_S18,
        ITEM_CODE_EVENT_MONEY_CARD_S19, ITEM_CODE_EVENT_MONEY_CARD_S20, ITEM_CODE_EVENT_MONEY_CARD_S21,
        ITEM_CODE_EVENT_MONEY_CARD_S22,
        ITEM_CODE_SPRITE_EVENT_BOTTLE,
        ITEM_CODE_SPRITE_EVENT_SHOES,
        ITEM_CODE_SPRITE_EVENT_5CUP,
        ITEM_CODE_SPRITE_EVENT_CLOCK,
        ITEM_CODE_SPRITE_EVENT_TEAPOT,
    }

    /// <summary>
    /// A message whose pictures are loaded only while it is shown (MessageRecord).
    /// </summary>
    public interface ILoadableResource
    {
        void LoadResource();
        void UnloadResource();
    }

    /// <summary>
    /// A list that can be scrolled to its newest line (ScrollViewForwardButton).
    /// </summary>
    public interface IScrollEndView
    {
        void ScrollToEnd(bool immediate);
    }

    public interface IReadOnlySettingGroup
    {
        IReadOnlyReactiveProperty<bool> ShouldDisplaySticker { get; }
        IReadOnlyReactiveProperty<bool> ShouldDisplayCustomSticker { get; }
        IReadOnlyReactiveProperty<bool> ShouldDisplayCustomVoice { get; }
        IReadOnlyReactiveProperty<bool> ShouldAutoPlayVoice { get; }
        IReadOnlyReactiveProperty<bool> ShouldPlayNotificationSound { get; }
    }

    /// <summary>
    /// One Facebook picture download of PictureDB.
    /// </summary>
    public class FBPictureMission
    {
        public string facebookID;
        public Texture2D data = new Texture2D(160, 160);
        public bool succeed;
        public bool progressing;
    }

    /// <summary>
    /// A UIWrapContent laying its items out RowNum to a row.
    /// </summary>
    public class MultiRowWrapContent : UIWrapContent
    {
        public int RowNum = 1;

        public void WrapContentToCurrentPosition()
        {
            WrapContent();
        }
    }

    /// <summary>
    /// The lobby's announcement panel (Creator puts it under the function panel).
    /// </summary>
    public class Announcement : MonoBehaviour
    {
    }

    /// <summary>
    /// One label and text line of the activation-code panel.
    /// </summary>
    public class ActiveCodeField : MonoBehaviour
    {
        public UILabel label;
        public UILabel content;

        public void set(string a_label)
        {
            set(a_label, string.Empty);
        }

        public void set(string a_label, string a_content)
        {
            if (label != null)
                label.text = a_label;
            if (content != null)
                content.text = a_content;
        }
    }

    /// <summary>
    /// The name, level and platform part of the player-info panel.
    /// </summary>
    public class UIPlayerBaseInfo : MonoBehaviour
    {
        public UILabel m_PlayerName;
        public UILabel m_Lv;
        public UILabel m_Money;
        public UILabel m_ChannelName;
        public UISprite m_Rank;
        public GameObject m_goPlatform;
        public GameObject m_goPosform;
        public GameObject m_godivide2;
        public GameObject m_goOfflineTip;
        public Action m_OnInitialized;
        [HideInInspector] public bool bOffline;

        public void SetPlayerBaseInfo(ref PlayerBaseInfo info)
        {
            m_PlayerName.text = info.PlayerName;
            if (m_Lv != null)
                m_Lv.text = info.Lv.ToString();
            if (m_Money != null)
                m_Money.text = info.Money.ToString();
            if (m_Rank != null)
                m_Rank.spriteName = info.Rank == 0 ? "rank_n" : "rank_" + info.Rank;
            // Offline only for a known player marked so; another's status is unknown, and a whisper
            // asks whether they are online (MessageSender).
            Player player = XMain.isDestroy || XMain.instance.lobby == null ? null : XMain.instance.lobby.FindPlayer(info.PlayerName);
            bOffline = player != null && player.Status.Value == PlayerStatus.Offline && info.PlayerName != BasicInfo.playerName;
            UpdateTip();
            if (mStarted && m_OnInitialized != null)
                m_OnInitialized();
        }

        bool mStarted;

        // A base info made with a new panel reports itself initialized once it has started.
        void Start()
        {
            mStarted = true;
            if (m_OnInitialized != null)
                m_OnInitialized();
        }

        public void UpdateChannelName(string playerName, string channelName)
        {
            if (m_ChannelName != null && m_PlayerName.text == playerName)
                m_ChannelName.text = channelName;
        }

        public void UpdateTip()
        {
            if (m_goOfflineTip != null)
                m_goOfflineTip.SetActive(bOffline);
        }
    }

    /// <summary>
    /// The activity bar of the player-info panel: level and score of the day.
    /// </summary>
    public class UIActiveRatio : MonoBehaviour
    {
        public UILabel m_Level;
        public UISlider m_Score;
        public GameObject m_goSelfOnly;
        public int m_MaxScore = 100;
        private List<int> mRatio = new List<int>();

        /// <summary>
        /// [level, score] as the player-info reply sends them.
        /// </summary>
        public void SetActiveRatio(ref List<int> ratio)
        {
            mRatio = ratio ?? new List<int>();
            UpdateActiveRatio(mRatio.Count > 0 ? mRatio[0] : 0, mRatio.Count > 1 ? mRatio[1] : 0);
        }

        public void UpdateActiveRatio(int level, int score)
        {
            if (m_Level != null)
                m_Level.text = level.ToString();
            if (m_Score != null)
                m_Score.value = m_MaxScore > 0 ? Mathf.Clamp01((float)score / m_MaxScore) : 0f;
        }

        public void SetSelfUI()
        {
            if (m_goSelfOnly != null)
                m_goSelfOnly.SetActive(true);
        }
    }

    /// <summary>
    /// The achievement page of the player-info panel: one CAchieveGameList per game.
    /// </summary>
    public class PanelAchievement : MonoBehaviour
    {
        public GameObject m_goSelfOnly;
        public GameObject m_AchieveListPanel;
        private List<int> mData = new List<int>();
        private int mOpenGameNo = -1;

        public IList<int> Data { get { return mData; } }
        public int OpenGameNo { get { return mOpenGameNo; } }

        public void initAchieveData(List<int> achievement)
        {
            mData = achievement != null ? new List<int>(achievement) : new List<int>();
        }

        public void updateData(int index)
        {
            if (!mData.Contains(index))
                mData.Add(index);
        }

        public void SetSelfUI()
        {
            if (m_goSelfOnly != null)
                m_goSelfOnly.SetActive(true);
        }

        public void openAchieveList(int gameNo)
        {
            mOpenGameNo = gameNo;
            if (m_AchieveListPanel != null)
                m_AchieveListPanel.SetActive(true);
        }
    }

    /// <summary>
    /// The win/loss page of the player-info panel.
    /// </summary>
    public class UIScoreOutcome : MonoBehaviour
    {
    }

    /// <summary>
    /// The gift shop: opened, it asks for its goods ([0,21,2]) and lists the answer, a GiftItemUnit
    /// a gift, whose button opens the buy box; a buy sends [0,21,3] gift index(2) amount(4), and
    /// the server's answer to it is shown. What was bought comes as items and money.
    /// </summary>
    public class PanelGiftShop : MonoBehaviour
    {
        public const int SUB_GOODS = 2;
        public const int SUB_BUY = 3;

        public class GiftData
        {
            public int m_nIndex;
            public string m_sName = string.Empty;
            public string m_sSpriteName = string.Empty;
            public int m_nMoney;
            public int m_nBuyUnit = 1;
            public int m_nFeedbackMoney;
            public string m_sDescription = string.Empty;
        }

        public class BuyData
        {
            public GiftData m_GiftData;
            public int m_nAmount;
            public int m_nTotalMoney;
        }

        public delegate void BuyDelegate(BuyData data);

        public PanelBuyGiftMsgBox m_BuyMsgBox;
        public UIGrid m_Grid;
        public GiftItemUnit m_ItemPrefab;

        void Start()
        {
            XMain.instance.send(new byte[] { 0, Lobby.OP_GIFT, SUB_GOODS });
        }

        /// <summary>
        /// [0,21,2] count(1), then a gift each: index(2) price(4) buy unit(2) feedback money(4),
        /// strings name, sprite and description; [0,21,3] the answer to a buy, a text.
        /// </summary>
        public static bool rcvMsgFromServer(ref byte[] data)
        {
            if (data[2] == SUB_BUY)
            {
                UIMsgBox.Show(Public.TextTool.safeGetUTF16String(data, 3, data.Length - 3));
                return true;
            }
            Lobby lobby = XMain.isDestroy ? null : XMain.instance.lobby;
            PanelGiftShop shop = lobby != null && lobby.functionPanel != null ? lobby.functionPanel.GetComponentInChildren<PanelGiftShop>() : null;
            if (shop == null)
                return true;
            NGUITools.DestroyChildren(shop.m_Grid.transform);
            ByteArray goods = new ByteArray(data);
            goods.position = 3;
            for (int i = goods.readUnsignedByte(); i > 0; i--)
            {
                GiftData gift = new GiftData();
                gift.m_nIndex = goods.readInt(2);
                gift.m_nMoney = goods.readInt(4);
                gift.m_nBuyUnit = goods.readInt(2);
                gift.m_nFeedbackMoney = goods.readInt(4);
                gift.m_sName = goods.readStringIncludeLength(2);
                gift.m_sSpriteName = goods.readStringIncludeLength(2);
                gift.m_sDescription = goods.readStringIncludeLength(2);
                shop.AddUnit(gift);
            }
            shop.m_Grid.repositionNow = true;
            return true;
        }

        void AddUnit(GiftData gift)
        {
            GiftItemUnit unit = NGUITools.AddChild(m_Grid.gameObject, m_ItemPrefab.gameObject).GetComponent<GiftItemUnit>();
            unit.m_sprItemPic.spriteName = gift.m_sSpriteName;
            unit.m_txtName.text = gift.m_sName;
            unit.m_txtPrice.text = gift.m_nMoney.ToString();
            unit.m_txtBuyUnit.text = gift.m_nBuyUnit.ToString();
            unit.m_txtDescription.text = gift.m_sDescription;
            unit.m_txtFeedbackMoney.text = gift.m_nFeedbackMoney.ToString();
            unit.m_goHasFeedback.SetActive(gift.m_nFeedbackMoney > 0);
            unit.m_goNoFeedback.SetActive(gift.m_nFeedbackMoney <= 0);
            UIEventListener.Get(unit.m_goOpenBuyMsgBoxBtn).onClick = go => OpenBuy(gift);
        }

        void OpenBuy(GiftData gift)
        {
            m_BuyMsgBox.m_BuyDlegate = Buy;
            m_BuyMsgBox.Show(gift);
        }

        void Buy(BuyData data)
        {
            XMain.instance.send(A.NetUtil.Concat(new byte[] { 0, Lobby.OP_GIFT, SUB_BUY }, A.NetUtil.ToShortBytes(data.m_GiftData.m_nIndex), A.NetUtil.ToBytes(data.m_nAmount)));
        }
    }

    /// <summary>
    /// The referral page: the players this player brought in, who is online, their rank and the
    /// rewards they earned. Kept as statics so the numbers survive the page being rebuilt.
    /// </summary>
    public class UIReferralList : MonoBehaviour
    {
        public class Referral
        {
            public string name;
            public int rank;
            public bool online;
            public long reward;
        }

        public static int totalCount;
        private static readonly List<Referral> sReferrals = new List<Referral>();

        public static IList<Referral> Referrals { get { return sReferrals; } }

        private static Referral Get(string name)
        {
            var r = sReferrals.Find(x => x.name == name);
            if (r == null)
            {
                r = new Referral { name = name };
                sReferrals.Add(r);
            }
            return r;
        }

        public static void setRank(string name, int rank)
        {
            Get(name).rank = rank;
        }

        public static void setReferral(string name, bool online, bool refresh)
        {
            Get(name).online = online;
            if (refresh)
                Lobby.updateReferralUI();
        }

        public static void addReward(string name, long money)
        {
            Get(name).reward += money;
            long total = 0;
            foreach (var r in sReferrals)
                total += r.reward;
            Lobby.strReferralMoney = total.ToString();
            Lobby.updateReferralUI();
        }

        public static void Dispose()
        {
            sReferrals.Clear();
            totalCount = 0;
        }
    }

    /// <summary>
    /// The page of gifts sent and received; the list is dropped at logout.
    /// </summary>
    public class UIGiftRecords : MonoBehaviour
    {
        private static readonly List<string> sRecords = new List<string>();

        public static IList<string> Records { get { return sRecords; } }

        public static void Add(string record)
        {
            sRecords.Add(record);
        }

        public static void Dispose()
        {
            sRecords.Clear();
        }
    }
}

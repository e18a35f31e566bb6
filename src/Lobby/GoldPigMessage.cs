/*
 * Turns a gold-pig chat packet into a message that holds the colon color, the sender's heart count
 * and the sender name. It also keeps a reactive flag saying whether the local player may send this
 * sender a heart. The builder computes the flag once, and subscriptions to the lobby's gold-pig
 * manager then keep it current. Stamina dropping to zero or the sender joining the send record
 * clears the flag, and a record reset recomputes it. SendHeart runs the full check again before
 * asking the manager to send.
 */
using GoldPig;
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace Lobby
{
    //
    // ChatPacket 内容部分只有两个元素：一个文本“：”和一个金猪心数
    //
    public class GoldPigMessage : BaseMessage
    {
        private string mBrifContent;
        /// <summary>
        /// Starts false; only the builder and the three subscription handlers change it, and the UI
        /// reads it through AvailiableSend.
        /// </summary>
        private ReactiveProperty<bool> mAvailableSend = new ReactiveProperty<bool>(false);

        public class Builder : BaseMessage.Builder
        {
            public Builder() : base() { }
            protected override BaseMessage Get(ChatPacket arg)
            {
                ChatPacket packet = arg;
                GoldPigMessage message = new GoldPigMessage();

                if (packet == null)
                {
                    // 频道喇叭内容发送方就是当前玩家
                    message.HeartNumber = -1;
                    message.mAvailableSend.Value = message.CheckAvailableSend();
                    return message;
                }

                // 从chatpacket中解析内容
                List<ChatUnit> chatUnits = packet.ChatUnits;
                int i = 0;
                for (int cnt = chatUnits.Count; i < cnt; i++)
                {
                    // 冒号
                    ChatUnitWords chatUnitWords = chatUnits[i] as ChatUnitWords;
                    if (chatUnitWords != null)
                    {
                        if (string.Equals(chatUnitWords.contentStr, ":"))
                        {
                            message.ColonColor = chatUnitWords.color;
                            continue;
                        }
                    }
                    // 内容
                    var chatUnitGoldPig = chatUnits[i] as ChatUnitGoldPig;
                    if (chatUnitGoldPig != null)
                    {
                        // Each valid gold-pig unit overwrites HeartNumber, so the last one in the
                        // packet wins; if none is valid, HeartNumber keeps its default of 0.
                        if (IsValid(chatUnitGoldPig))
                        {
                            message.HeartNumber = chatUnitGoldPig.HeartNumber;
                        }
                    }
                }

                // 解析发送者名、发送者颜色
                MessageUtils.SenderInfo senderInfo = MessageUtils.GetSenderInfo(arg);
                string playerName = senderInfo.name;
                message.SenderName = playerName;
                // Must run after SenderName is set, because CheckAvailableSend rejects an empty
                // sender name and the local player's own name.
                message.mAvailableSend.Value = message.CheckAvailableSend();

                // 如果是本机玩家发送的
                if (!string.IsNullOrEmpty(playerName) &&
                    string.Equals(BasicInfo.playerName, playerName))
                {
                    // Only a non-empty sender name equal to BasicInfo.playerName counts as the
                    // local player; the local player's messages and everyone else's get different
                    // system texts as brief content.
                    message.mBrifContent = Utility.RentetiaUtility.GetSystemMsg(30044);
                }
                else
                {
                    message.mBrifContent = Utility.RentetiaUtility.GetSystemMsg(30045);
                }
                return message;
            }

            private bool IsValid(ChatUnitGoldPig unit)
            {
                // Accepts 0 through 10 inclusive, so 10 passes while -1 or 11 is dropped and
                // leaves HeartNumber unchanged.
                bool valid = unit.HeartNumber >= 0 && unit.HeartNumber <= 10;
                return valid;
            }
        }

        public GoldPigMessage()
        {
            // Without a live lobby no subscriptions are made, mSubscriptions stays null, and only
            // the builder ever sets the availability flag.
            if (!XMain.isDestroy)
            {
                // check lobby
                if (XMain.instance.lobby != null)
                {
                    // Subscribing to the stamina ReactiveProperty delivers its current value at
                    // once, so a stamina of zero clears the flag right here.
                    var goldPigMgr = XMain.instance.lobby.GoldPigMgr;
                    // The subscriptions are kept and disposed with the message, when it is removed
                    // from its record.
                    mSubscriptions = new IDisposable[]
                    {
                        goldPigMgr.Stamina.Subscribe(OnStaminaChanged),
                        goldPigMgr.SendRecord.ObserveAdd().Subscribe(OnAddPlayerToRecord),
                        goldPigMgr.SendRecord.ObserveReset().Subscribe(OnClearRecord),
                    };
                }
            }
        }

        private IDisposable[] mSubscriptions;

        protected override void Dispose(bool disposing)
        {
            // Runs the disposals once and nulls the array, so a second Dispose call skips the loop
            // before handing on to the base class.
            if (!mDisposed && disposing && mSubscriptions != null)
            {
                foreach (var subscription in mSubscriptions)
                    subscription.Dispose();
                mSubscriptions = null;
            }
            base.Dispose(disposing);
        }

        private static readonly Type UIElementTypeOfOther = typeof(GoldPigMessageItem);
        private static readonly Type UIElementTypeOfSelf = typeof(SelfGoldPigMessageItem);
        private static readonly Type UIElementTypeOfOld = typeof(OldGoldPigMessageItem);
        private static readonly Type UIElementTypeOfOldSelf = typeof(OldSelfGoldPigMessageItem);

        public int HeartNumber { get; private set; }
        public Color ColonColor { get; private set; }
        public IReadOnlyReactiveProperty<bool> AvailiableSend { get { return mAvailableSend; } }

        public override string BriefContent
        {
            get
            {
                return mBrifContent;
            }
        }

        public override Type GetUIElementType()
        {
            if (mUIStyle == UIStyle.Old)
            {
                if (mIsSentBySelf)
                {
                    return UIElementTypeOfOldSelf;
                }
                else
                {
                    return UIElementTypeOfOld;
                }
            }
            if (mIsSentBySelf)
            {
                return UIElementTypeOfSelf;
            }
            return UIElementTypeOfOther;
        }

        public void SendHeart()
        {
            // Re-checks live manager state instead of reading mAvailableSend, so a stale flag
            // cannot lead to a send request.
            if (!CheckAvailableSend())
            {
                return;
            }
            if (string.IsNullOrEmpty(SenderName))
            {
                return;
            }
            XMain.instance.lobby.GoldPigMgr.TxPlayPig_Other(SenderName);
        }

        private void OnStaminaChanged(int value)
        {
            // 体力为0则禁限送心
            if (value <= 0)
            {
                // Only turns sending off; stamina rising again does not turn it back on here, and
                // only a record reset recomputes it.
                mAvailableSend.Value = false;
            }
        }
        private void OnAddPlayerToRecord(CollectionAddEvent<string> e)
        {
            // Fires for each name added to the send record; only a name matching this message's
            // sender disables it.
            if (string.Equals(SenderName, e.Value))
            {
                mAvailableSend.Value = false;
            }
        }
        private void OnClearRecord(Unit e)
        {
            // A reset clears the record, so the full check runs again and may re-enable sending.
            mAvailableSend.Value = CheckAvailableSend();
        }

        /// <summary>
        /// Checks run in order and any failure returns false: heart count of 10 or more, missing
        /// lobby, stamina at or below zero, empty sender name, sender is the local player, sender
        /// already in the send record. Example: HeartNumber 7, stamina 3, and a sender who is
        /// neither self nor in the record gives true.
        /// </summary>
        private bool CheckAvailableSend()
        {
            // 送心数已满则禁止发送
            if (HeartNumber >= 10)
            {
                return false;
            }

            if (XMain.isDestroy || XMain.instance.lobby == null)
            {
                return false;
            }
            var goldPigMgr = XMain.instance.lobby.GoldPigMgr;

            // 体力为0则禁限送心
            if (goldPigMgr.Stamina.Value <= 0)
            {
                return false;
            }

            // 空名字不可发送
            if (string.IsNullOrEmpty(SenderName))
            {
                return false;
            }

            // 自己不能给自己发送
            string playerName = BasicInfo.playerName;
            if (!string.IsNullOrEmpty(playerName))
            {
                if (string.Equals(playerName, SenderName))
                {
                    return false;
                }
            }

            // 检查送心记录
            var record = goldPigMgr.SendRecord;
            for (int i = 0, cnt = record.Count; i < cnt; i++)
            {
                // 已存在送心记录
                if (string.Equals(SenderName, record[i]))
                {
                    return false;
                }
            }

            return true;
        }
    }
}

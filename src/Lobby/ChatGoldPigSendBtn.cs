/*
 * Drives the send button for the gold-pig chat item. It enables or disables the button from the
 * selected chat target, the player's level, the player's heart count and a per-target cooldown,
 * and it sends the heart count when clicked. The chat record, level and heart listeners all lead
 * into SwitchChatType, which recomputes the button state. A click starts a cooldown through
 * SetCoolDown. Update then drains a tick counter once per call, shrinking the mask sprite, and at
 * zero clears the stored end time and calls SwitchChatType again.
 */
using UnityEngine;
using System;
using UniRx;
using GoldPig;

namespace Lobby
{
    public class ChatGoldPigSendBtn : MonoBehaviour
    {
        /// <summary>
        /// Clears the cooldown flag first, so a running countdown stops unless a stored end time is
        /// still pending, in which case SetCoolDown restarts it from the time left. The button is
        /// usable only at level 30 or above, with m_bEnabled set, and for Channel or Whisper
        /// targets; every other case greys it out behind a full mask.
        /// </summary>
        public void SwitchChatType(MessageType chatType)
        {
            m_Type = chatType;

            m_bCoolDown = false;

            if (!m_bLevelListening && !XMain.isDestroy)
            {
                if (XMain.instance.lobby != null)
                {
                    if (XMain.instance.lobby.basicInfo != null)
                    {
                        XMain.instance.lobby.basicInfo.OnLevelChanged += OnLevelChanged;
                        m_bLevelListening = true;
                    }
                }
            }

            if (!m_bHeartListening && !XMain.isDestroy)
            {
                if (XMain.instance.lobby != null)
                {
                    if (XMain.instance.lobby.GoldPigMgr.m_SelfInfo != null)
                    {
                        // The flag is set before subscribing, so a call back into this method from
                        // the subscription does not subscribe a second time.
                        m_bHeartListening = true;
                        m_HeartListening = XMain.instance.lobby.GoldPigMgr.m_SelfInfo.HeartNum.Subscribe((x) => { OnHeartChanged(x); });
                        return;
                    }
                }
            }

            if(BasicInfo.Level < 30 || !m_bEnabled)
            {
                m_btn.isEnabled = false;
                m_spMask.fillAmount = 1;
                return;
            }

            switch (m_Type)
            {
                case MessageType.Channel:
                    m_btn.isEnabled = true;
                    m_spMask.fillAmount = 0;
                    // MaxValue means no cooldown is pending; any other value is an end time that
                    // is still to be honoured.
                    if (m_ChannelCD != DateTime.MaxValue)
                    {
                        SetCoolDown();
                    }
                    break;
                case MessageType.Whisper:
                    m_btn.isEnabled = true;
                    m_spMask.fillAmount = 0;
                    if (m_WhisperCD != DateTime.MaxValue)
                    {
                        SetCoolDown();
                    }
                    break;
                default:
                    m_btn.isEnabled = false;
                    m_spMask.fillAmount = 1;
                    break;
            }

        }

        /// <summary>
        /// 設定訊息發送間隔
        /// </summary>
        public void SetCoolDown()
        {
            if (m_Type == MessageType.Whisper)
            {
                DateTime now = DateTime.Now;

                if (m_WhisperCD == DateTime.MaxValue)
                {
                    // Only a first call sets the end time; a later call while it is pending keeps
                    // that end time and only recomputes the ticks left.
                    m_WhisperCD = now.AddSeconds(2);
                }

                // Converts the time left into ticks at 30 per second, the rate Update counts down
                // in: a fresh 2-second whisper cooldown gives 2000*30/1000 = 60 ticks.
                m_iTickTime = ((int)(m_WhisperCD - now).TotalMilliseconds )* 30/ 1000;
            }
            else if (m_Type == MessageType.Channel)
            {
                DateTime now = DateTime.Now;
                if (m_ChannelCD == DateTime.MaxValue)
                {
                    m_ChannelCD = now.AddSeconds(90);
                }

                // A fresh 90-second channel cooldown gives 90000*30/1000 = 2700 ticks, which
                // matches the 2700f divisor in Update.
                m_iTickTime = ((int)(m_ChannelCD - now).TotalMilliseconds )* 30/ 1000;
            }
            else
            {
                return;
            }

            m_btn.isEnabled = false;
            m_bCoolDown = true;
        }

        private void Awake()
        {
            EventDelegate.Add(m_btn.onClick, OnBtnClick);
            // Subscribes to the chat room's current record so the button follows whichever
            // conversation is selected.
            m_RecordListening = chatRoom.CurrentRecord.Subscribe((x) => { OnRecordChanged(x); });
        }

        private void Start()
        {
            if (!m_bLevelListening && !XMain.isDestroy)
            {
                if (XMain.instance.lobby != null)
                {
                    if (XMain.instance.lobby.basicInfo != null)
                    {
                        XMain.instance.lobby.basicInfo.OnLevelChanged += OnLevelChanged;
                        m_bLevelListening = true;
                    }
                }
            }
        }

        private void Update()
        {
            // The countdown advances once per Update call, so it counts frames rather than
            // wall-clock time.
            if (m_bCoolDown)
            {
                switch (m_Type)
                {
                    case MessageType.Channel:
                        if (m_iTickTime <= 0)
                        {
                            // Clearing the end time before calling SwitchChatType keeps it from
                            // resuming the finished cooldown.
                            m_ChannelCD = DateTime.MaxValue;
                            SwitchChatType(MessageType.Channel);
                        }
                        else
                        {
                            // Mask fill is the share of the cooldown left; for example, 1350
                            // channel ticks give 0.5.
                            m_spMask.fillAmount =  m_iTickTime / 2700f;
                            m_iTickTime--;
                        }
                        break;
                    case MessageType.Whisper:
                        if (m_iTickTime <= 0)
                        {
                            m_WhisperCD = DateTime.MaxValue;
                            SwitchChatType(MessageType.Whisper);
                        }
                        else
                        {
                            m_spMask.fillAmount = m_iTickTime / 60f;
                            m_iTickTime--;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// 紅豆泥送出鈕被按下響應
        /// </summary>
        private void OnBtnClick()
        {
            // The cooldown starts before any heart check, so it applies even when the checks below
            // skip sending.
            SetCoolDown();
            if (!XMain.isDestroy)
            {
                if (XMain.instance.lobby != null)
                {
                    GoldPigInfo info = XMain.instance.lobby.GoldPigMgr.m_SelfInfo;
                    if (info == null)
                        return;
                    // Uses the same heart-count rule as m_bEnabled: a value of 10, or one below
                    // zero, sends nothing.
                    if (info.HeartNum.Value == 10 || info.HeartNum.Value < 0)
                        return;
                    m_GoldPigSender.SendChatGoldPig(info.HeartNum.Value);
                }
            }
        }

        private void OnPigInfoChanged(GoldPigInfo Info)
        {
            if (!Info.m_bSelf)
                return;

            m_bEnabled = !(Info.HeartNum.Value == 10 || Info.HeartNum.Value < 0);
            SwitchChatType(m_Type);
        }

        private void OnRecordChanged(MessageRecord record)
        {
            if (record == null)
            {
                // A null record maps to System, which the default branch of SwitchChatType treats
                // as disabled.
                SwitchChatType(MessageType.System);
            }
            else
            {
                var playerRecord = record as PlayerChatRecord;
                if (playerRecord != null)
                {
                    var target = playerRecord.ChatTarget;

                    if (target != null)
                    {
                        // Friends who are offline or of unknown status, and non-friends on the
                        // block list, are also mapped to System so the button is disabled for
                        // them.
                        if (target.HasRelationship(PlayerRelationship.Friend))
                        {
                            PlayerStatus status = target.Status.Value;
                            if (status == PlayerStatus.Offline || status == PlayerStatus.Unknow)
                            {
                                SwitchChatType(MessageType.System);
                                return;
                            }
                        }
                    }
                    if(target != null && !target.HasRelationship(PlayerRelationship.Friend))
                    {

                        if (target.HasRelationship(PlayerRelationship.Black))
                        {
                            SwitchChatType(MessageType.System);
                            return;
                        }
                    }
                }

                SwitchChatType(record.Type);
            }
        }

        private void OnHeartChanged(int HeartNum)
        {
            // Recomputes the enabled flag from the new heart count and reapplies it to the current
            // target.
            m_bEnabled = !(HeartNum == 10 || HeartNum < 0);
            SwitchChatType(m_Type);
        }

        private void OnLevelChanged(int Level)
        {
            SwitchChatType(m_Type);
        }

        private void OnDestroy()
        {
            // Releases both subscriptions and the level handler, and resets the heart-listening
            // flag along with its subscription.
            if (m_HeartListening != null)
            {
                m_bHeartListening = false;
                m_HeartListening.Dispose();
                m_HeartListening = null;
            }
            if (m_RecordListening != null)
            {
                m_RecordListening.Dispose();
                m_RecordListening = null;
            }
            if (!XMain.isDestroy)
            {
                if (XMain.instance.lobby != null && XMain.instance.lobby.basicInfo != null)
                {
                    XMain.instance.lobby.basicInfo.OnLevelChanged -= OnLevelChanged;
                }
            }
        }

        [SerializeField]
        private ChatRoom chatRoom;

        [SerializeField]
        private UIButton m_btn;

        [SerializeField]
        private UISprite m_spMask;

        [SerializeField]
        private GoldPigMessageSender m_GoldPigSender;

        private MessageType m_Type;
        private bool m_bCoolDown;

        /// <summary>
        /// Set from the heart count; it stays false until a heart update arrives.
        /// </summary>
        private bool m_bEnabled;

        private bool m_bHeartListening;
        private bool m_bLevelListening;

        /// <summary>密語冷卻結束時間</summary>
        private DateTime m_WhisperCD = DateTime.MaxValue;

        /// <summary>頻道冷卻結束時間</summary>
        private DateTime m_ChannelCD = DateTime.MaxValue;

        /// <summary>下次密語等待時間</summary>
        private static int CoolDown_W;

        /// <summary>下次頻道等待時間</summary>
        private static int CoolDown_C;

        /// <summary>
        /// Remaining cooldown ticks, at 30 per second of time left, decremented by Update.
        /// </summary>
        private int m_iTickTime;

        private IDisposable m_RecordListening;
        private IDisposable m_HeartListening;
    }
}

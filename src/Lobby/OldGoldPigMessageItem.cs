/*
 * Renders a chat row for a gold pig message from another player: the sender's photo, name, a
 * colon, the heart count text and a send button. BindContent subscribes to the message's send
 * availability, which enables or disables the button, and fills in the heart text. Clicking the
 * button asks the bound message to send a heart. The subscription is disposed on rebind, on
 * UnbindContent and in OnDestroy, so only the current message drives the button.
 */
using System;
using UniRx;
using UnityEngine;
using Utility;

namespace Lobby
{
    public class OldGoldPigMessageItem : MessageItem
    {
        /// <summary>
        /// 顯示玩家圖像的紋理元件.
        /// </summary>
        [SerializeField]
        protected Public.UITextureWithUserPhoto senderIcon;

        /// <summary>
        /// 顯示玩家名字的Label.
        /// </summary>
        [SerializeField]
        protected UILabel senderNameLabel;

        /// <summary>
        /// 發送的按鈕元件.
        /// </summary>
        [SerializeField]
        protected UIButton sendButton;

        /// <summary>
        /// 愛心個數的Label.
        /// </summary>
        [SerializeField]
        protected UILabel heartNumber;

        /// <summary>
        /// 冒號
        /// </summary>
        [SerializeField]
        protected UILabel colon;

        /// <summary>
        /// 可發送訂戶.
        /// </summary>
        private IDisposable mAvailableSendSubs;

        void Awake()
        {
            // The click does nothing unless the bound content is a GoldPigMessage.
            EventDelegate.Add(sendButton.onClick, () =>
            {
                var message = mContent as GoldPigMessage;
                if (message != null)
                    message.SendHeart();
            });
        }

        /// <summary>
        /// Disposing the availability subscription keeps it from touching the button of a destroyed
        /// row.
        /// </summary>
        void OnDestroy()
        {
            if (mAvailableSendSubs != null)
            {
                mAvailableSendSubs.Dispose();
                mAvailableSendSubs = null;
            }
        }

        /// <summary>
        /// 設置訊息呈現資訊.
        /// </summary>
        /// <param name="message"></param>
        public override void SetupDisplyInfo(BaseMessage message)
        {
            if (message == null)
            {
                return;
            }

            MessageViewData viewData = message.ViewData as MessageViewData;
            if(viewData == null)
            {
                return;
            }

            // The row's size is the container's fixed size.
            viewData.Width = container.width;
            viewData.Height = container.height;
        }

        /// <summary>
        /// 綁訂資訊.
        /// </summary>
        /// <param name="content"></param>
        public override void BindContent(BaseMessage content)
        {
 	        base.BindContent(content);

            // The previous message's subscription is dropped first, because this row may be reused
            // for another message.
            if (mAvailableSendSubs != null)
            {
                mAvailableSendSubs.Dispose();
                mAvailableSendSubs = null;
            }

            mContent = content;
            if (mContent != null)
            {
                GoldPigMessage goldPigMessage = mContent as GoldPigMessage;
                if (goldPigMessage != null)
                {
                    // Each value pushed by the message's send availability enables or disables the
                    // button.
                    mAvailableSendSubs = goldPigMessage.AvailiableSend.Subscribe((value) =>
                    {
                        this.sendButton.isEnabled = value;
                    });

                    // The system message text is formatted with the heart count as the first
                    // argument and 10 as the second.
                    this.heartNumber.text = string.Format(RentetiaUtility.GetSystemMsg(30043), goldPigMessage.HeartNumber, 10);
                    colon.color = goldPigMessage.ColonColor;
                }

                senderNameLabel.text = content.SenderName;
                senderNameLabel.color = content.SenderColor;

                senderIcon.LoadPhotoWithCache(content.SenderName);
            }

            // The layout runs whether or not content is bound: the colon moves to the name's
            // width, and the send button to the name's width plus the colon's width.
            Vector3 localPosition = colon.transform.localPosition;
            localPosition.x = senderNameLabel.width;
            colon.transform.localPosition = localPosition;

            localPosition = sendButton.transform.localPosition;
            localPosition.x = senderNameLabel.width + colon.width;
            sendButton.transform.localPosition = localPosition;
            UpdateUI();
        }

        /// <summary>
        /// 解除綁訂資訊.
        /// </summary>
        public override void UnbindContent()
        {
            base.UnbindContent();
            senderIcon.Reset();
            if (mAvailableSendSubs != null)
            {
                mAvailableSendSubs.Dispose();
                mAvailableSendSubs = null;
            }
        }
    }
}

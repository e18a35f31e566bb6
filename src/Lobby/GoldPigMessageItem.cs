/*
 * Shows a chat row for a gold-pig message, with the sender's details, a heart count and a
 * send-heart button. The button's enabled state follows the message's AvailiableSend observable
 * through one subscription. That subscription is replaced on every bind and disposed on unbind and
 * on destroy. Pressing the button calls SendHeart on the bound message.
 */
using System;
using UnityEngine;
using UniRx;
using Utility;

namespace Lobby
{
    public class GoldPigMessageItem : MessageItem
    {
        [SerializeField] protected Public.UITextureWithUserPhoto senderIcon;
        [SerializeField] protected UILabel senderNameLabel;
        [SerializeField] protected UIButton sendButton;
        [SerializeField] protected UILabel heartNumber;
        /// <summary>
        /// The subscription that keeps sendButton.isEnabled in step with the bound message; it is
        /// null when nothing is bound.
        /// </summary>
        private IDisposable mAvailableSendSubs;

        private void Awake()
        {
            EventDelegate.Add(sendButton.onClick, () =>{

                // Presses are ignored unless the bound content is a GoldPigMessage.
                GoldPigMessage goldPigMsg = this.mContent as GoldPigMessage;
                if (goldPigMsg != null)
                {
                    goldPigMsg.SendHeart();
                }
            });
        }

        private void OnDestroy()
        {
            if(mAvailableSendSubs != null)
            {
                mAvailableSendSubs.Dispose();
                mAvailableSendSubs = null;
            }
        }

        public override void SetupDisplyInfo(BaseMessage message)
        {
            if (message == null)
                return;

            MessageViewData viewData = message.ViewData as MessageViewData;
            if (viewData == null)
                return;

            // Writes the container's size into the view data for the list's layout; messages
            // without MessageViewData are skipped.
            viewData.Width = container.width;
            viewData.Height = container.height;
        }

        public override void BindContent(BaseMessage content)
        {
            base.BindContent(content);

            if(mAvailableSendSubs != null)
            {
                // The previous message's subscription is dropped first so it can no longer toggle
                // this button.
                mAvailableSendSubs.Dispose();
                mAvailableSendSubs = null;
            }

            this.mContent = content;

            if (mContent != null)
            {
                GoldPigMessage gpm = mContent as GoldPigMessage;
                if(gpm != null)
                {
                    // The button is enabled or disabled with each value the message pushes.
                    mAvailableSendSubs = gpm.AvailiableSend.Subscribe((bool value) =>
                    {
                        sendButton.isEnabled = value;
                    });

                    // The system message is used as a format string and receives the heart count
                    // and a fixed 10 as its two arguments.
                    heartNumber.text = string.Format(RentetiaUtility.GetSystemMsg(30043), gpm.HeartNumber, 10);
                }

                senderNameLabel.text = content.SenderName;
                senderNameLabel.color = content.SenderColor;
                senderIcon.LoadPhotoWithCache(content.SenderName);
            }

            UpdateUI();
        }

        public override void UnbindContent()
        {
            base.UnbindContent();
            senderIcon.Reset();
            // Disposing here stops the previous message from changing the button after the row is
            // unbound.
            if (mAvailableSendSubs != null)
            {
                mAvailableSendSubs.Dispose();
                mAvailableSendSubs = null;
            }

        }
    }
}

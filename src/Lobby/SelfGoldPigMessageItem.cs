/*
 * Shows a GoldPigMessage sent by the local user: the sender's name, colour and photo, plus a heart
 * label. The heart label is filled from a system message format string. Size reporting copies the
 * container's dimensions unchanged.
 */
using UnityEngine;
using Utility;

namespace Lobby
{
    public class SelfGoldPigMessageItem : MessageItem
    {
        [SerializeField]
        protected Public.UITextureWithUserPhoto senderIcon;

        [SerializeField]
        protected UILabel senderNameLabel;

        [SerializeField]
        protected UILabel heartNumber;

        public override void SetupDisplyInfo(BaseMessage message)
        {
            if (message == null)
            {
                return;
            }
            MessageViewData messageViewData = message.ViewData as MessageViewData;
            if (messageViewData == null)
            {
                return;
            }
            messageViewData.Width = this.container.width;
            messageViewData.Height = this.container.height;
        }

        public override void BindContent(BaseMessage content)
        {
            base.BindContent(content);
            // Assigns mContent explicitly, so the checks below see this content whatever
            // base.BindContent stored.
            this.mContent = content;
            if (mContent != null)
            {
                GoldPigMessage goldPigMessage = this.mContent as GoldPigMessage;
                if (goldPigMessage != null)
                {
                    // HeartNumber fills {0} and the constant 10 fills {1} of the fetched format
                    // string. For any other message type the label keeps whatever text it had
                    // before.
                    this.heartNumber.text = string.Format(Utility.RentetiaUtility.GetSystemMsg(30043), goldPigMessage.HeartNumber, 10);
                }
                this.senderNameLabel.text = content.SenderName;
                this.senderNameLabel.color = content.SenderColor;
                this.senderIcon.LoadPhotoWithCache(content.SenderName);
            }
            this.UpdateUI();
        }

        public override void UnbindContent()
        {
            base.UnbindContent();
            // The photo is reset only after base unbinding has run.
            this.senderIcon.Reset();
        }
    }
}

/*
 * Renders a chat row for the player's own gold pig message: the sender's photo, name, a colon, and
 * a heart count shown over a background sprite. Unlike the row for other players, it has no send
 * button and no subscription. BindContent reads the heart count once, and UnbindContent only
 * resets the sender photo.
 */
using UnityEngine;
using UniRx;
using Utility;

namespace Lobby
{
	public class OldSelfGoldPigMessageItem : MessageItem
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
        /// 愛心底圖.
        /// </summary>
        [SerializeField]
        protected UISprite background;

        /// <summary>
        /// 愛心個數的Label.
        /// </summary>
        [SerializeField]
        protected UILabel heartNumber;

        /// <summary>
        /// 冒号
        /// </summary>
        [SerializeField]
        protected UILabel colon;

        /// <summary>
        /// 設置訊息呈現資訊.
        /// </summary>
        /// <param name="message"></param>
        public override void SetupDisplyInfo(BaseMessage message)
        {
            // Nothing is written when the message is null or its view data is not a
            // MessageViewData.
            if (message == null)
            {
                return;
            }

            MessageViewData viewData = message.ViewData as MessageViewData;
            if (viewData == null) return;
            viewData.Width = container.width;
            // The row's size is the container's fixed size, not measured from content.
            viewData.Height = container.height;
        }

        /// <summary>
        /// 綁訂資訊.
        /// </summary>
        /// <param name="content"></param>
        public override void BindContent(BaseMessage content)
        {
            base.BindContent(content);

            mContent = content;
            if (mContent != null)
            {
                GoldPigMessage goldPigMessage = mContent as GoldPigMessage;
                if (goldPigMessage != null)
                {
                    // At 100 or more hearts the count is hidden. Smaller counts set alpha back
                    // to visible, so a recycled row shows the count again.
                    if (goldPigMessage.HeartNumber >= 100)
                    {
                        heartNumber.alpha = 0.0f;
                    }
                    else
                    {
                        heartNumber.alpha = 1.0f;
                    }
                    // L.ARG 代換文字 顯示數量 總數量
                    this.heartNumber.text = string.Format(RentetiaUtility.GetSystemMsg(30043), goldPigMessage.HeartNumber, 10);
                    // The colon takes its colour from the message, so each gold pig message
                    // decides it.
                    colon.color = goldPigMessage.ColonColor;
                }

                // The name and photo are set even when the message is not a GoldPigMessage.
                senderNameLabel.text = content.SenderName;
                senderNameLabel.color = content.SenderColor;

                senderIcon.LoadPhotoWithCache(content.SenderName);
            }

            // Only x changes: with a name 90 wide and a colon 8 wide, the colon moves to x 90 and
            // the background to x 98.
            Vector3 localPosition = colon.transform.localPosition;
            localPosition.x = senderNameLabel.width;
            colon.transform.localPosition = localPosition;

            localPosition = background.transform.localPosition;
            localPosition.x = senderNameLabel.width + colon.width;
            background.transform.localPosition = localPosition;
            // UpdateUI is left to the base class; this row adds no state of its own to refresh.
            UpdateUI();
        }

        /// <summary>
        /// 解除綁訂資訊.
        /// </summary>
        public override void UnbindContent()
        {
            base.UnbindContent();

            senderIcon.Reset();
        }
	}
}

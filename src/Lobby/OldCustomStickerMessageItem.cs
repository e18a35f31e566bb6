/*
 * Renders a chat row for a custom sticker message: the sender's photo, name, a colon, the sticker
 * texture, and a gift button on messages from other players. BindContent first drops any load
 * subscription left from the previous message. It then shows a loading, error or final texture
 * depending on the message's load state, and lays the row out left to right. While a load is
 * pending, HandleCustomStickerLoaded swaps in the result when it arrives. UnbindContent releases
 * the subscription and clears the row for reuse. Clicking the sticker opens the shared sticker
 * displayer, and clicking the gift button opens the card page for the sender.
 */
using System;
using UnityEngine;
using UniRx;

namespace Lobby
{
    public class OldCustomStickerMessageItem : MessageItem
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
        /// 冒号
        /// </summary>
        [SerializeField]
        protected UILabel colon;

        /// <summary>
        /// 顯示表情圖的紋理元件.
        /// </summary>
        [SerializeField]
        protected UITexture stickerImage;

        /// <summary>
        /// 讀取中的紋理圖.
        /// </summary>
        [SerializeField]
        protected Texture textureForLoading;

        /// <summary>
        /// 讀取失敗的紋理圖.
        /// </summary>
        [SerializeField]
        protected Texture textureForError;

        /// <summary>
        /// 贈送禮物按鈕.
        /// </summary>
        [SerializeField]
        private UIButton giftBtn;

        /// <summary>
        /// 等待讀取.
        /// </summary> 
        private IDisposable mLoadedListening;

        /// <summary>
        /// Both click handlers are hooked once per instance and read whatever message is bound at
        /// click time, so rebinding never needs to register them again.
        /// </summary>
        private void Awake()
        {
            UIEventListener.Get(stickerImage.gameObject).onClick += HandleOnClickImage;

            EventDelegate.Add(giftBtn.onClick, HandleClickGiftBtn);
        }

        /// <summary>
        /// Does nothing unless a message with a non-empty sender name is bound; otherwise it opens
        /// the card page with that sender's name.
        /// </summary>
        private void HandleClickGiftBtn()
        {
            if(mContent == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(mContent.SenderName))
            {
                return;
            }

            CardUsePage.Show(mContent.SenderName);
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

            // The row's size is the container's current size, copied as is; nothing is written
            // when the view data is not a MessageViewData.
            MessageViewData viewData = message.ViewData as MessageViewData;
            if(viewData == null)
            {
                return;
            }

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

            // Rows are reused, so the subscription from the previous message is disposed first;
            // otherwise that message's load result could replace this message's sticker.
            if(this.mLoadedListening != null)
            {
                this.mLoadedListening.Dispose();
                this.mLoadedListening = null;
            }

            if (mContent != null)
            {
                CustomStickerMessage customMessage = mContent as CustomStickerMessage;
                if (customMessage != null)
                {
                    // There are three states: not yet loaded shows the loading image and starts
                    // the load, loaded without a texture shows the error image, and loaded with a
                    // texture shows it directly.
                    if (customMessage.IsTextureLoaded == false)
                    {
                        // The loading image is set first and the subscription is made before
                        // LoadTexture, so a load that finishes during the call is still shown.
                        this.stickerImage.mainTexture = this.textureForLoading;
                        this.stickerImage.Invalidate(false);
                        mLoadedListening = customMessage.OnLoadedTextureEvent.Subscribe(HandleCustomStickerLoaded);
                        customMessage.LoadTexture();
                        ChatRoom.DebugLog(string.Format("Binded [loading]: {0}, Frame : {1}", (mContent as CustomStickerMessage).StickerFileName, Time.frameCount));
                    }
                    else if (customMessage.Texture == null)
                    {
                        ChatRoom.DebugLog(string.Format("Binded [error]: {0}, Frame : {1}", (mContent as CustomStickerMessage).StickerFileName, Time.frameCount));
                        this.stickerImage.mainTexture = this.textureForError;
                        this.stickerImage.Invalidate(false);
                    }
                    else
                    {
                        ChatRoom.DebugLog(string.Format("Binded : [loaded]{0}, Frame : {1}", (mContent as CustomStickerMessage).StickerFileName, Time.frameCount));
                        this.stickerImage.mainTexture = customMessage.Texture;
                        this.stickerImage.Invalidate(false);
                    }

                    colon.color = customMessage.ColonColor;
                }
                else
                {
                    // A message of another type is dropped from mContent, so the click handlers
                    // ignore it, while the name, photo and layout below still use content.
                    mContent = null;
                }
            }

            senderNameLabel.text = content.SenderName;
            senderNameLabel.color = content.SenderColor;

            senderIcon.LoadPhotoWithCache(content.SenderName);

            // Only x changes here: with a name 120 wide and a colon 10 wide, the colon moves to x
            // 120 and the sticker to x 130.
            Vector3 localPosition = colon.transform.localPosition;
            localPosition.x = senderNameLabel.width;
            colon.transform.localPosition = localPosition;

            localPosition = stickerImage.transform.localPosition;
            localPosition.x = senderNameLabel.width + colon.width;
            this.stickerImage.transform.localPosition = localPosition;

            // The gift button is shown only for messages sent by other players.
            this.giftBtn.gameObject.SetActive(!content.IsSentBySelf);

            UpdateUI();
        }
        
        /// <summary>
        /// Receives the result from the load subscription; a null texture means the load failed, so
        /// the error image is shown instead.
        /// </summary>
        protected void HandleCustomStickerLoaded(Texture texture)
        {
            Texture finalTexture = texture;
            if(finalTexture == null)
            {
                finalTexture = this.textureForError;
            }
            ChatRoom.DebugLog(string.Format("Loaded : {0}, Frame : {1}", (mContent as CustomStickerMessage).StickerFileName, Time.frameCount));
            this.stickerImage.mainTexture = finalTexture;
        }

        /// <summary>
        /// 解除綁訂資訊.
        /// </summary>
        public override void UnbindContent()
        { 
            // Releases the pending load, the sender photo and the sticker texture, then clears
            // mContent so clicks on the emptied row do nothing.
            if (this.mLoadedListening != null)
            {
                this.mLoadedListening.Dispose();
                this.mLoadedListening = null;
            }

            this.senderIcon.Reset();

            ChatRoom.DebugLog(string.Format("Unbind : {0}, Frame : {1}", mContent is CustomStickerMessage ? (mContent as CustomStickerMessage).StickerFileName : null, Time.frameCount));
            this.stickerImage.mainTexture = null;
            this.mContent = null;
        }

        /// <summary>
        /// Opens the shared displayer with the message's file name and QR code URL; it does nothing
        /// when no custom sticker message is bound or no displayer is available.
        /// </summary>
        private void HandleOnClickImage(GameObject sender)
        {
            if (mContent == null)
            {
                return;
            }

            CustomStickerMessage customMessage = mContent as CustomStickerMessage;
            if (customMessage == null)
            {
                return;
            }

            CustomStickerDisplayer customDisplayer = ChatRoom.GetCustomStickerDisplayer();
            if(customDisplayer == null)
            {
                return;
            }

            customDisplayer.Show(customMessage.StickerFileName,customMessage.QRCodeURL); 
        }
    }
}

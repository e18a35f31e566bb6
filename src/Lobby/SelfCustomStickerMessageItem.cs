/*
 * Shows a chat message that carries a custom sticker: the sender's name, colour and photo, plus a
 * sticker image loaded on demand. BindContent picks one of three images: a loading placeholder
 * with a subscription to the load event, an error image, or the loaded texture. UnbindContent
 * disposes that subscription and clears the images. Clicking the sticker opens it in the chat
 * room's custom sticker displayer, using its file name and QR code URL.
 */
using System;
using Public;
using UniRx;
using UnityEngine;

namespace Lobby
{
    /// <summary>
    /// Self custom sticker message item.
    /// </summary>
    public class SelfCustomStickerMessageItem : MessageItem
    {
        [SerializeField]
        protected UITextureWithUserPhoto senderIcon;

        [SerializeField]
        protected UILabel senderNameLabel;

        [SerializeField]
        protected UITexture stickerImage;

        [SerializeField]
        protected Texture textureForLoading;

        [SerializeField]
        protected Texture textureForError;

        /// <summary>
        /// Subscription to the pending texture load; at most one exists. It is disposed on
        /// rebinding and unbinding, so a late load cannot change a row that now shows another
        /// message.
        /// </summary>
        private IDisposable mLoadedListening;

        private void Awake()
        {
            UIEventListener.Get(stickerImage.gameObject).onClick += HandleOnClickImage;
        }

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
            // The message's view data records this item's container size; nothing else about the
            // message is read here.
            messageViewData.Width = container.width;
            messageViewData.Height = container.height;
        }

        public override void BindContent(BaseMessage content)
        {
            base.BindContent(content);
            if (mLoadedListening != null)
            {
                mLoadedListening.Dispose();
                mLoadedListening = null;
            }
            // mContent is set here as well. It is cleared below when the message is not a custom
            // sticker, so clicks on such a row do nothing.
            mContent = content;
            if (mContent != null)
            {
                CustomStickerMessage customStickerMessage = mContent as CustomStickerMessage;
                if (customStickerMessage != null)
                {
                    // A texture that is not loaded yet shows the loading image while the load
                    // runs; a loaded message with no texture shows the error image.
                    if (!customStickerMessage.IsTextureLoaded)
                    {
                        stickerImage.mainTexture = textureForLoading;
                        stickerImage.Invalidate(false);
                        mLoadedListening = customStickerMessage.OnLoadedTextureEvent.Subscribe(HandleCustomStickerLoaded);
                        customStickerMessage.LoadTexture();
                    }
                    else if (customStickerMessage.Texture == null)
                    {
                        stickerImage.mainTexture = textureForError;
                        stickerImage.Invalidate(false);
                    }
                    else
                    {
                        stickerImage.mainTexture = customStickerMessage.Texture;
                        stickerImage.Invalidate(false);
                    }
                }
                else
                {
                    mContent = null;
                }
            }
            senderNameLabel.text = content.SenderName;
            senderNameLabel.color = content.SenderColor;
            senderIcon.LoadPhotoWithCache(content.SenderName);
            UpdateUI();
        }

        protected void HandleCustomStickerLoaded(Texture texture)
        {
            Texture mainTexture = texture;
            // A null texture from the load event is shown as the error image.
            if (mainTexture == null)
            {
                mainTexture = textureForError;
            }
            stickerImage.mainTexture = mainTexture;
        }

        public override void UnbindContent()
        {
            if (mLoadedListening != null)
            {
                mLoadedListening.Dispose();
                mLoadedListening = null;
            }
            senderIcon.Reset();
            stickerImage.mainTexture = null;
            mContent = null;
        }

        private void HandleOnClickImage(GameObject sender)
        {
            if (mContent == null)
            {
                return;
            }
            CustomStickerMessage customStickerMessage = mContent as CustomStickerMessage;
            if (customStickerMessage == null)
            {
                return;
            }
            // Nothing opens when the chat room returns no displayer.
            CustomStickerDisplayer customStickerDisplayer = ChatRoom.GetCustomStickerDisplayer();
            if (customStickerDisplayer == null)
            {
                return;
            }
            customStickerDisplayer.Show(customStickerMessage.StickerFileName, customStickerMessage.QRCodeURL);
        }
    }
}

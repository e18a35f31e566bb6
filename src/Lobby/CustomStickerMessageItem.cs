/*
 * Shows a chat row for a custom sticker message: the sender's name, colour and photo, plus the
 * sticker image. BindContent sets the image to a placeholder, an error texture or the loaded
 * texture. If the texture is not loaded yet, it subscribes to the message's load event before
 * starting the load, and HandleCustomStickerLoaded then swaps in the result. That subscription
 * lives in mLoadedListening and is disposed on rebind and on unbind, so a recycled row never
 * receives an earlier message's texture. Tapping the image opens the custom sticker displayer, and
 * the gift button opens the card page for the sender.
 */
using UnityEngine;
using System;
using UniRx;
using Lobby;
using Utility;

namespace Lobby
{
    public class CustomStickerMessageItem : MessageItem
    {
        [SerializeField] protected Public.UITextureWithUserPhoto senderIcon;
        [SerializeField] protected UILabel senderNameLabel;
        [SerializeField] protected UITexture stickerImage;
        [SerializeField] protected Texture textureForLoading;
        [SerializeField] protected Texture textureForError;
        [SerializeField] private UIButton giftBtn;

        /// <summary>
        /// Holds at most one pending load subscription; it is null when the texture was already
        /// loaded at bind time or when nothing is bound.
        /// </summary>
        IDisposable mLoadedListening = null;

        private void Awake()
        {
            UIEventListener.Get(stickerImage.gameObject).onClick += HandleOnClickImage;
            EventDelegate.Add(giftBtn.onClick, HandleClickGiftBtn);
        }

        void HandleClickGiftBtn()
        {
            // The gift action needs bound content with a non-empty sender name; otherwise the
            // click does nothing.
            if (mContent == null)
                return;

            if (string.IsNullOrEmpty(mContent.SenderName))
            {
                return;
            }

            CardUsePage.Show(mContent.SenderName);
        }

        public override void SetupDisplyInfo(BaseMessage message)
        {
            if (message == null)
                return;

            MessageViewData viewData = message.ViewData as MessageViewData;
            if (viewData == null)
                return;

            // Writes the container's size into the message's view data so the list can lay out
            // this row; messages without MessageViewData are left untouched.
            viewData.Width = container.width;
            viewData.Height = container.height;
        }

        public override void BindContent(BaseMessage content)
        {
            base.BindContent(content);

            // The old subscription is disposed first so that a load finishing for the previously
            // bound message cannot overwrite this row's image.
            if (mLoadedListening != null)
            {
                mLoadedListening.Dispose();
                mLoadedListening = null;
            }

            if (mContent != null)
            {
                CustomStickerMessage csm = mContent as CustomStickerMessage;
                if (csm != null)
                {
                    if (csm.IsTextureLoaded == false)
                    {
                        stickerImage.mainTexture = textureForLoading;
                        // Invalidate makes the widget redraw with the newly assigned texture.
                        stickerImage.Invalidate(false);

                        // Subscribing before LoadTexture means the result still reaches this row
                        // if it is raised during the LoadTexture call.
                        mLoadedListening = csm.OnLoadedTextureEvent.Subscribe(HandleCustomStickerLoaded);
                        csm.LoadTexture();

                        ChatRoom.DebugLog(string.Format("Binded [loading]: {0}, Frame : {1}", ((CustomStickerMessage)mContent).StickerFileName, Time.frameCount));
                    }
                    else
                    {
                        // Marked loaded with no texture means the load failed, so the error
                        // texture is shown.
                        if (csm.Texture == null)
                        {
                            ChatRoom.DebugLog(string.Format("Binded [error]: {0}, Frame : {1}", ((CustomStickerMessage)mContent).StickerFileName, Time.frameCount));

                            stickerImage.mainTexture = textureForError;
                            stickerImage.Invalidate(false);
                        }
                        else
                        {
                            ChatRoom.DebugLog(string.Format("Binded : [loaded]{0}, Frame : {1}", ((CustomStickerMessage)mContent).StickerFileName, Time.frameCount));

                            stickerImage.mainTexture = csm.Texture;
                            stickerImage.Invalidate(false);
                        }
                    }
                }
                else
                {
                    // Content of another message type is dropped from mContent, but the sender
                    // fields below still read the content argument.
                    mContent = null;
                }
            }

            senderNameLabel.text = content.SenderName;
            senderNameLabel.color = content.SenderColor;
            senderIcon.LoadPhotoWithCache(content.SenderName);
            // Places the time label at a fixed local position for this row's layout.
            timeLabel.transform.localPosition = new Vector3(124f, -4f, 0f);

            UpdateUI();
        }

        protected void HandleCustomStickerLoaded(Texture texture)
        {
            Texture imageTexture = texture;
            // A null texture from the load is shown as the error texture, the same as a failed
            // load found at bind time.
            if (imageTexture == null)
                imageTexture = textureForError;

            ChatRoom.DebugLog(string.Format("Loaded : {0}, Frame : {1}", ((CustomStickerMessage)mContent).StickerFileName, Time.frameCount));

            stickerImage.mainTexture = imageTexture;
        }

        public override void UnbindContent()
        {
            // Disposing first stops any pending load from setting a texture after the row is
            // cleared.
            if (mLoadedListening != null)
            {
                mLoadedListening.Dispose();
                mLoadedListening = null;
            }

            senderIcon.Reset();

            // Logs only when a CustomStickerMessage is bound at unbind time.
            if (mContent is CustomStickerMessage)
                ChatRoom.DebugLog(string.Format("Unbind : {0}, Frame : {1}", ((CustomStickerMessage)mContent).StickerFileName, Time.frameCount));

            // Clearing the texture and content keeps a recycled row from showing the old sticker
            // or acting on old clicks.
            stickerImage.mainTexture = null;
            mContent = null;
        }

        private void HandleOnClickImage(GameObject sender)
        {
            if (mContent == null)
                return;

            CustomStickerMessage csm = mContent as CustomStickerMessage;
            if (csm == null)
                return;

            // Nothing is shown if no displayer is available; otherwise the displayer gets the
            // sticker's file name and QR code URL.
            CustomStickerDisplayer displayer = ChatRoom.GetCustomStickerDisplayer();
            if (displayer == null)
                return;

            displayer.Show(csm.StickerFileName, csm.QRCodeURL);
        }
    }
}

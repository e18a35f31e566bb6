/*
 * Shows an animated sticker sent by another user. Awake saves the sticker sprite's initial atlas
 * and sprite name as a placeholder, which each binding restores. BindContent replaces the resource
 * subscriptions with ones on the new StickerMessage and then calls LoadResource. A loaded event
 * builds the resource onto the animation object and enables it. An unloading event frees the
 * resource and disables the animation. The subscriptions are released on unbind and destroy.
 */
using UnityEngine;

using UniRx;
using System;
using Utility;
namespace Lobby
{
    public class StickerMessageItem : MessageItem
    {
        [SerializeField]
        protected Public.UITextureWithUserPhoto senderIcon;

        [SerializeField]
        protected UILabel senderNameLabel;

        [SerializeField]
        protected UISpriteAnimation stickerAnim;

        /// <summary>
        /// Taken from the sticker object in Awake. When it is null, ResetSticker changes nothing.
        /// </summary>
        private UISprite mStickerSprite;
        /// <summary>
        /// Placeholder atlas and sprite name captured at Awake, before any resource is built.
        /// </summary>
        private UIAtlas mDefaultAtlas;
        private string mDefaultSprite;

        /// <summary>
        /// Subscriptions to the bound StickerMessage's resource events. They are null while nothing
        /// is bound.
        /// </summary>
        private IDisposable mResourceLoadedSubs;
        private IDisposable mResourceUnloadingSubs;

        private void Awake()
        {
            this.mStickerSprite = this.stickerAnim.GetComponent<UISprite>();
            if (this.mStickerSprite != null)
            {
                this.mDefaultAtlas = this.mStickerSprite.atlas;
                this.mDefaultSprite = this.mStickerSprite.spriteName;
            }
            // Stays disabled until HandleStickerResourceLoaded runs.
            this.stickerAnim.enabled = false;
        }

        private void OnDestroy()
        {
            if (mResourceLoadedSubs != null)
            {
                mResourceLoadedSubs.Dispose();
                mResourceLoadedSubs = null;
            }
            if (mResourceUnloadingSubs != null)
            {
                mResourceUnloadingSubs.Dispose();
                mResourceUnloadingSubs = null;
            }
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
            messageViewData.Width = this.container.width;
            messageViewData.Height = this.container.height;
        }

        public override void BindContent(BaseMessage content)
        {
            base.BindContent(content);
            // Disposing first stops events from the previously bound message from reaching this
            // item.
            if (mResourceLoadedSubs != null)
            {
                mResourceLoadedSubs.Dispose();
                mResourceLoadedSubs = null;
            }
            if (mResourceUnloadingSubs != null)
            {
                mResourceUnloadingSubs.Dispose();
                mResourceUnloadingSubs = null;
            }
            // Puts the placeholder back while the new sticker loads.
            ResetSticker();
            mContent = content;
            if (mContent != null)
            {
                StickerMessage stickerMessage = mContent as StickerMessage;
                if (stickerMessage != null)
                {
                    // Subscribing before LoadResource means a load event fired during that call is
                    // still handled.
                    mResourceLoadedSubs = stickerMessage.OnLoadedResourceEvent.Subscribe(new System.Action<AnimatedSpriteResource.Operator>(this.HandleStickerResourceLoaded));
                    mResourceUnloadingSubs = stickerMessage.OnUnloadingResourceEvent.Subscribe(new System.Action<AnimatedSpriteResource.Operator>(this.HandleStickerResourceUnloading));
                    stickerMessage.LoadResource();
                }
            }
            senderNameLabel.text = content.SenderName;
            senderNameLabel.color = content.SenderColor;
            this.senderIcon.LoadPhotoWithCache(content.SenderName);
            UpdateUI();
        }

        protected void HandleStickerResourceLoaded(AnimatedSpriteResource.Operator resourceOperator)
        {

            this.stickerAnim.enabled = true;
            // The animation is enabled before the resource is built onto its object.
            resourceOperator.Build(this.stickerAnim.gameObject);
        }

        protected void HandleStickerResourceUnloading(AnimatedSpriteResource.Operator resourceOperator)
        {
            // The resource is freed first, then the animation that displayed it is turned off.
            resourceOperator.Free(this.stickerAnim.gameObject);
            this.stickerAnim.enabled = false;
        }

        protected void ResetSticker()
        {
            if (this.mStickerSprite != null)
            {
                this.mStickerSprite.atlas = this.mDefaultAtlas;
                this.mStickerSprite.spriteName = this.mDefaultSprite;
            }
        }

        public override void UnbindContent()
        {
            // Unlike the self-sent variant, the photo is reset before base unbinding.
            this.senderIcon.Reset();
            base.UnbindContent();
            // The animation is switched off even when no unload event has arrived.
            this.stickerAnim.enabled = false;
            if (mResourceLoadedSubs != null)
            {
                mResourceLoadedSubs.Dispose();
                mResourceLoadedSubs = null;
            }
            if (mResourceUnloadingSubs != null)
            {
                mResourceUnloadingSubs.Dispose();
                mResourceUnloadingSubs = null;
            }
        }
    }
}

/*
 * Shows an animated sticker sent by the local user. Awake records the sticker sprite's original
 * atlas and sprite name, so every rebind can restore that placeholder until the new resource
 * arrives. BindContent drops the old resource subscriptions, subscribes to the StickerMessage's
 * loaded and unloading events, and then asks the message to load. The loaded handler enables the
 * animation and builds the resource onto the sticker object. The unloading handler frees the
 * resource and disables the animation again.
 */
using UnityEngine;

using UniRx;
using System;
using Utility;
namespace Lobby
{
    public class SelfStickerMessageItem : MessageItem
    {
        [SerializeField]
        protected Public.UITextureWithUserPhoto senderIcon;

        [SerializeField]
        protected UILabel senderNameLabel;

        [SerializeField]
        protected UISpriteAnimation stickerAnim;
        /// <summary>
        /// Read once in Awake from the sticker object. Stays null when it has no UISprite, and
        /// ResetSticker then does nothing.
        /// </summary>
        private UISprite mStickerSprite;
        /// <summary>
        /// Atlas and sprite name at Awake time. ResetSticker writes them back before each new
        /// binding.
        /// </summary>
        private UIAtlas mDefaultAtlas;
        private string mDefaultSprite;

        /// <summary>
        /// Resource event subscriptions for the current StickerMessage. They are replaced on every
        /// bind and disposed on unbind and destroy.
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
            // The animation stays off until a loaded resource has been built onto its object.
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
            // The previous message's subscriptions are disposed first, so its load or unload
            // events can no longer change this item after rebinding.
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
            // Restores the placeholder, so the last sticker does not show while the new resource
            // loads.
            ResetSticker();
            mContent = content;
            if (mContent != null)
            {
                StickerMessage stickerMessage = mContent as StickerMessage;
                if (stickerMessage != null)
                {
                    // Subscribes before LoadResource, so a loaded event raised during that call
                    // still reaches HandleStickerResourceLoaded.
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
            // Enables the animation, then builds the loaded resource onto the sticker object.
            resourceOperator.Build(this.stickerAnim.gameObject);
        }

        protected void HandleStickerResourceUnloading(AnimatedSpriteResource.Operator resourceOperator)
        {
            // Frees the resource from the object first, then disables the animation that used it.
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
            base.UnbindContent();
            // Disables the animation before the subscriptions are dropped, so a sticker that is
            // still loaded no longer animates once the item is unbound.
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
            this.senderIcon.Reset();
        }
    }
}

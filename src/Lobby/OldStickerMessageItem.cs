/*
 * Renders a chat row for an animated sticker: the sender's photo, name, a colon, and a sprite
 * animation whose frames come from a resource the message loads. BindContent resets the sprite to
 * the default captured in Awake. It then subscribes to the message's loaded and unloading events
 * and asks the message to load. On load, the resource operator builds the animation onto the
 * sticker object and the animation is enabled; before unloading, the operator frees that object
 * and the animation is disabled. Both subscriptions are disposed on rebind, on unbind and on
 * destroy.
 */
using System;
using UnityEngine;
using UniRx;

namespace Lobby
{
    public class OldStickerMessageItem : MessageItem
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
        /// 貼圖元件.
        /// </summary>
        [SerializeField]
        protected UISpriteAnimation stickerAnim;

        /// <summary>
        /// 冒号
        /// </summary>
        [SerializeField]
        protected UILabel colon;

        /// <summary>
        /// 貼圖原件.
        /// </summary>
        private UISprite mStickerSprite;

        /// <summary>
        /// 預設圖集.
        /// </summary>
        private UIAtlas mDefaultAtlas;

        /// <summary>
        /// 預設Sprite.
        /// </summary>
        private string mDefaultSprite;

        /// <summary>
        /// 資源讀取事件.
        /// </summary>
        private IDisposable mResourceLoadedSubs;

        /// <summary>
        /// 資源卸除事件.
        /// </summary>
        private IDisposable mResourceUnloadingSubs;

        /// <summary>
        /// Captures the prefab's atlas and sprite name so ResetSticker can restore them; the
        /// animation stays off until a resource is built.
        /// </summary>
        private void Awake()
        {
            mStickerSprite = stickerAnim.GetComponent<UISprite>();
            if (mStickerSprite != null)
            {
                mDefaultAtlas = mStickerSprite.atlas;
                mDefaultSprite = mStickerSprite.spriteName;
            }

            stickerAnim.enabled = false;
        }

        /// <summary>
        /// Disposing both subscriptions keeps the message's resource events from touching a
        /// destroyed row.
        /// </summary>
        private void OnDestroy()
        {
 	        if(mResourceLoadedSubs != null)
            {
                mResourceLoadedSubs.Dispose();
                mResourceLoadedSubs = null;
            }

            if(mResourceUnloadingSubs != null)
            {
                mResourceUnloadingSubs.Dispose();
                mResourceUnloadingSubs = null;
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
            if (viewData == null) return;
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

            // Subscriptions from the previous message are released first, so its resource events
            // cannot rebuild or free this row's sticker.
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

            // The sprite returns to the prefab default and the animation stops, so nothing from
            // the previous sticker shows before the new resource loads.
            ResetSticker();
            stickerAnim.enabled = false;

            mContent = content;
            if (mContent != null)
            {
                StickerMessage stickerMessage = mContent as StickerMessage;
                if (stickerMessage != null)
                {
                    // Both events are subscribed before LoadResource, so a load that completes
                    // inside that call still reaches HandleStickerResourceLoaded.
                    mResourceLoadedSubs = stickerMessage.OnLoadedResourceEvent.Subscribe(HandleStickerResourceLoaded);

                    mResourceUnloadingSubs = stickerMessage.OnUnloadingResourceEvent.Subscribe(HandleStickerResourceUnloading);
                    stickerMessage.LoadResource();
                    colon.color = stickerMessage.ColonColor;
                }
            }

            senderNameLabel.text = content.SenderName;
            senderNameLabel.color = content.SenderColor;
            
            senderIcon.LoadPhotoWithCache(content.SenderName);

            // Only x changes: the colon moves to the name's width, and the sticker to the name's
            // width plus the colon's width.
            Vector3 localPosition = colon.transform.localPosition;
            localPosition.x = senderNameLabel.width;
            colon.transform.localPosition = localPosition;

            localPosition = stickerAnim.transform.localPosition;
            localPosition.x = senderNameLabel.width + colon.width;
            stickerAnim.transform.localPosition = localPosition;
            UpdateUI();
        }

        /// <summary>
        /// 當貼圖已讀取時調用.
        /// </summary>
        protected void HandleStickerResourceLoaded(AnimatedSpriteResource.Operator resourceOperator)    
        {
	        // Enables the animation and lets the operator build the loaded frames onto the sticker
	        // object.
	        stickerAnim.enabled = true;
            resourceOperator.Build(this.stickerAnim.gameObject);
        }

        protected void HandleStickerResourceUnloading(AnimatedSpriteResource.Operator resourceOperator)
        {
            // Frees the sticker object before the resource goes away, then stops the animation.
            resourceOperator.Free(this.stickerAnim.gameObject);
            stickerAnim.enabled = false;
        }

        protected void ResetSticker()
        {
            // Does nothing when Awake found no UISprite on the sticker object.
            if(mStickerSprite != null)
            {
                mStickerSprite.atlas = mDefaultAtlas;
                mStickerSprite.spriteName = mDefaultSprite;
            }
        }

        /// <summary>
        /// 解除綁訂資訊.
        /// </summary>
        public override void UnbindContent()
        {
            senderIcon.Reset();
            base.UnbindContent();

            // Stops the animation and drops both subscriptions, so the unbound row no longer
            // reacts to the message's resource.
            stickerAnim.enabled = false;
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

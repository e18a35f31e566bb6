/*
 * Turns a sticker chat packet into a message that names the sticker, and drives loading of its
 * animated sprite through a shared NormalStickerInfo from the chat room's provider. LoadResource
 * looks up the info, subscribes to its loaded event, adds one reference and requests loading once.
 * Loaded operators are re-published on OnLoadedResourceEvent. UnloadResource and Dispose undo the
 * reference and the subscription, and flags make each step happen at most once per load.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace Lobby
{

    public class StickerMessage : BaseMessage, ILoadableResource
    {
        private string mStickerName = string.Empty;
        private Color mColonColor;
        private NormalStickerInfo mStickerInfo;
        private AnimatedSpriteResource.Operator mResourceOperator;
        private IDisposable mLoadInfoResourceSubs;
        /// <summary>
        /// Whether this message currently holds one count in mStickerInfo.ResourceRefCount; it
        /// guards against double increments and decrements.
        /// </summary>
        private bool mHasAddedRefCount;
        /// <summary>
        /// Set while a load request is outstanding, so repeated LoadResource calls before the event
        /// arrives do not request again.
        /// </summary>
        private bool mWaitingResource;

        //
        // event handler
        //
        public Subject<AnimatedSpriteResource.Operator> OnLoadedResourceEvent = new Subject<AnimatedSpriteResource.Operator>();
        public Subject<AnimatedSpriteResource.Operator> OnUnloadingResourceEvent = new Subject<AnimatedSpriteResource.Operator>();

        public class Builder : BaseMessage.Builder
        {
            public Builder()
                : base() { }
            protected override BaseMessage Get(ChatPacket arg)
            {
                ChatPacket packet = arg;
                StickerMessage message = new StickerMessage();

                if (packet == null)
                {
                    message.mStickerName = string.Empty;
                    return message;
                }

                List<ChatUnit> chatUnits = packet.ChatUnits;
                for (int i = 0, cnt = chatUnits.Count; i < cnt; i++)
                {
                    // 冒号
                    ChatUnitWords chatUnitWords = chatUnits[i] as ChatUnitWords;
                    if (chatUnitWords != null)
                    {
                        if (string.Equals(chatUnitWords.contentStr, ":"))
                        {
                            message.ColonColor = chatUnitWords.color;
                            continue;
                        }
                    }
                    // 贴图
                    ChatUnitSticker chatUnitSticker = chatUnits[i] as ChatUnitSticker;
                    if (chatUnitSticker != null)
                    {
                        if (IsValid(chatUnitSticker.stickerNumber))
                        {
                            // The first sticker unit wins because the loop breaks; IsValid accepts
                            // every number.
                            message.mStickerName = chatUnitSticker.contentStr;
                            break;
                        }
                    }
                }
                return message;
            }

            private bool IsValid(int stickerNum)
            {
                return true;
            }
        }

        public StickerMessage()
        {
        }

        private static Type UIElementTypeOfOther = typeof(StickerMessageItem);
        private static Type UIElementTypeOfSelf = typeof(SelfStickerMessageItem);
        private static Type UIElementTypeOfOld = typeof(OldStickerMessageItem);

        public string StickerName
        {
            get { return mStickerName; }
        }
        public Color ColonColor
        {
            get { return mColonColor; }
            set { mColonColor = value; }
        }

        public override Type GetUIElementType()
        {
            if (mUIStyle == UIStyle.Old)
            {
                return UIElementTypeOfOld;
            }

            if (mIsSentBySelf)
            {
                return UIElementTypeOfSelf;
            }

            return UIElementTypeOfOther;
        }

        public override String BriefContent
        {
            get
            {
                return "貼圖";
            }
        }

        /// <summary>
        /// Releases the info subscription and this message's reference, then drops mStickerInfo. A
        /// disposed message never loads again, since LoadResource returns early.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!mDisposed)
            {
                base.Dispose(disposing);
                if (disposing)
                {
                    if (mLoadInfoResourceSubs != null)
                    {
                        mLoadInfoResourceSubs.Dispose();
                    }
                    if (mStickerInfo != null)
                    {
                        if (mHasAddedRefCount)
                        {
                            mHasAddedRefCount = false;
                            --mStickerInfo.ResourceRefCount;
                            mStickerInfo = null;
                        }
                    }
                }
                mDisposed = true;
            }
        }

        /// <summary>
        /// Called by the shared info's loaded event, so every message using that sticker receives
        /// the same operator.
        /// </summary>
        protected void HandleStickerResourceLoaded(AnimatedSpriteResource.Operator resourceOperator)
        {
            mWaitingResource = false;
            mResourceOperator = resourceOperator;
            // fire event
            OnLoadedResourceEvent.OnNext(mResourceOperator);
        }

        public void LoadResource()
        {
            if (mDisposed)
            {
                return;
            }

            // The info is cached after the first lookup; a missing provider, or a name whose info
            // is not a NormalStickerInfo, leaves it null and nothing loads.
            if (mStickerInfo == null)
            {
                StickerInfoProvider provider = ChatRoom.GetStickerInfoProvider();
                mStickerInfo = (provider == null) ? null : provider.GetInfo(mStickerName) as NormalStickerInfo;
            }

            if (mStickerInfo != null)
            {
                if (mLoadInfoResourceSubs == null)
                {
                    mLoadInfoResourceSubs = mStickerInfo.OnLoadedResourceEvent.Subscribe(HandleStickerResourceLoaded);
                }

                if (!mHasAddedRefCount)
                {
                    mHasAddedRefCount = true;
                    ++mStickerInfo.ResourceRefCount;
                }

                // Example: a first call sets mWaitingResource and requests a load. A second call
                // before the event does neither. After the event clears the flag and stores the
                // operator, later calls only re-publish.
                if (!mWaitingResource && mResourceOperator == null)
                {
                    mWaitingResource = true;
                    mStickerInfo.LoadResource();
                }

                // When the operator is already held, the event is raised again so listeners added
                // after the first load still receive it.
                if (mResourceOperator != null)
                {
                    OnLoadedResourceEvent.OnNext(mResourceOperator);
                }
            }
        }

        /// <summary>
        /// Keeps mStickerInfo, so a later LoadResource skips the lookup but subscribes, adds a
        /// reference and requests loading again. Listeners are told before the operator is cleared.
        /// </summary>
        public void UnloadResource()
        {
            if (mResourceOperator != null)
            {
                OnUnloadingResourceEvent.OnNext(mResourceOperator);
            }

            if (mHasAddedRefCount)
            {
                mHasAddedRefCount = false;
                --mStickerInfo.ResourceRefCount;
            }

            mResourceOperator = null;
            mWaitingResource = false;

            if (mLoadInfoResourceSubs != null)
            {
                mLoadInfoResourceSubs.Dispose();
                mLoadInfoResourceSubs = null;
            }
        }

    }

}

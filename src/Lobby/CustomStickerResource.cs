/*
 * Downloads one sticker image by file name through StickerUtils.DownloadImage and holds the
 * Texture2D for any number of CustomStickerSubscription handles it creates. Load starts the
 * download at most once. On completion or on error the resource is marked loaded and
 * OnLoadedTexture fires, so "loaded" means finished, not succeeded: check Error, and Texture may
 * be null. Subscriptions leave the list when disposed, which is what SubscriptionCount reports to
 * the manager. Dispose destroys the texture, unhooks remaining subscriptions, cancels an
 * unfinished download and raises OnDisposed. After Dispose the getters return empty values and
 * Load and Subscribe do nothing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UniRx;
using Utility;

namespace Lobby
{
    public class CustomStickerResource : IDisposable
    {
        public event System.Action<CustomStickerResource> OnLoadedTexture;

        public event System.Action<CustomStickerResource> OnDisposed;

        private CustomStickerManager                mManager;
        private string                              mFileName;
        private Texture2D                           mTexture;
        private string                              mError;
        private List<CustomStickerSubscription>     mSubscriptions = new List<CustomStickerSubscription>();
        private IDisposable                         mDownloadTask;
        private bool                                mIsLoaded = false;
        private bool                                mDisposed;

        public CustomStickerResource(string fileName)
        {
            mFileName = fileName;
        }

        public int SubscriptionCount { get { return mSubscriptions.Count; } }

        public bool IsLoaded
        {
            get
            {
                if (mDisposed) return false;
                return mIsLoaded; ;
            }
        }

        public bool IsDisposed { get { return mDisposed; } }

        public Texture2D Texture
        {
            get
            {
                if (mDisposed)  return null;
                return mTexture;
            }
        }

        public string Error
        {
            get
            {
                if (mDisposed) return string.Empty;
                return mError;
            }
        }

        public void Load()
        {
            // Skips if a download is running, has finished (even with an error) or the resource is
            // disposed, so a failed load is never retried here.
            if (mDownloadTask != null) return;
            if (mIsLoaded) return;
            if (mDisposed) return;

            mDownloadTask = StickerUtils.DownloadImage(mFileName).Subscribe(
                HandleDownloading, HandleDownloadingError, HandleDownloadingDone
            );
        }

        private void HandleDownloading(StickerUtils.DownloadImageResutl result)
        {
            // Results without a texture are ignored; a later non-null texture replaces the stored
            // one.
            if (result.texture != null)
            {
                ChatRoom.DebugLog("Loaded : " + mFileName);
                mTexture = result.texture;
            }
        }

        private void HandleDownloadingError(Exception e)
        {
            // An error also counts as loaded, so listeners are released from waiting and must read
            // Error to tell failure apart.
            mIsLoaded       = true;
            mDownloadTask   = null;
            mError          = e.Message;
            if (OnLoadedTexture != null)
            {
                OnLoadedTexture(this);
            }
        }

        private void HandleDownloadingDone()
        {
            mIsLoaded       = true;
            mDownloadTask   = null;
            mError          = string.Empty;
            if (OnLoadedTexture != null)
            {
                OnLoadedTexture(this);
            }
        }

        public CustomStickerSubscription Subscribe()
        {
            // Callers get null once the resource is disposed.
            if (mDisposed) return null;
            CustomStickerSubscription subscription = new CustomStickerSubscription(this);
            // Lets the subscription remove itself from mSubscriptions when disposed, keeping
            // SubscriptionCount accurate for the manager.
            subscription.OnDisposed += HandleDisposedSubscription;
            mSubscriptions.Add(subscription);
            ChatRoom.DebugLog("Add : " + mFileName);

            return subscription;
        }

        private void HandleDisposedSubscription(CustomStickerSubscription subscription)
        {
            ChatRoom.DebugLog("Remove : " + mFileName);
            subscription.OnDisposed -= HandleDisposedSubscription;
            bool result = mSubscriptions.Remove(subscription);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!mDisposed)
            {
                if (disposing)
                {
                    if (mTexture != null)
                    {
                        ChatRoom.DebugLog("Destory : " + mFileName);
                        UnityEngine.Object.Destroy(mTexture);
                        mTexture = null;
                    }

                    // Unhooked before clearing so later disposal of these subscriptions does not
                    // call back into a disposed resource.
                    for (int i = 0, imax = mSubscriptions.Count; i < imax; i++)
                    {
                        mSubscriptions[i].OnDisposed -= HandleDisposedSubscription;
                    }
                    mSubscriptions.Clear();

                    if (mDownloadTask != null)
                    {
                        mDownloadTask.Dispose();
                        mDownloadTask = null;
                    }

                    if (OnDisposed != null)
                    {
                        OnDisposed(this);
                    }
                }

                // Set even when disposing is false, so any second call does nothing.
                mDisposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}

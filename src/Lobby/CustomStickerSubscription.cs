/*
 * A per-user handle on a shared CustomStickerResource. It forwards the resource's loaded event as
 * its own, and reads Error, IsLoaded and StickerTexture through the resource. Those return empty,
 * false or null once either the handle or the resource is disposed. Disposing unhooks the handle
 * and raises OnDisposed, which the resource uses to drop it from its subscription list.
 */
using UnityEngine;
using System;

namespace Lobby
{
    public class CustomStickerSubscription : IDisposable
    {
        public event System.Action<CustomStickerSubscription> OnLoadedTexture;

        public event System.Action<CustomStickerSubscription> OnDisposed;

        private CustomStickerResource mResource;
        private bool                  mDisposed;

        public CustomStickerSubscription(CustomStickerResource resource)
        {
            mResource = resource;
            // This hook holds the handle alive from the resource's side until Dispose removes it.
            mResource.OnLoadedTexture += HandleLoadedResource;
        }

        private void HandleLoadedResource(CustomStickerResource resource)
        {
            if (OnLoadedTexture != null)
            {
                OnLoadedTexture(this);
            }
        }

        public string Error
        {
            get
            {
                // mDisposed is tested first because mResource is null after disposal.
                if (mDisposed) return string.Empty;
                if (mResource.IsDisposed) return string.Empty;
                return mResource.Error;
            }
        }

        public bool IsLoaded
        {
            get
            {
                if (mDisposed) return false;
                if (mResource.IsDisposed) return false;
                return mResource.IsLoaded;
            }
        }

        public Texture2D StickerTexture
        {
            get
            {
                if (mDisposed) return null;
                if (mResource.IsDisposed) return null;
                return mResource.Texture;
            }
        }

        public void Load()
        {
            if (mDisposed) return;
            if (mResource.IsDisposed) return;
            mResource.Load();
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!mDisposed)
            {
                if (disposing)
                {
                    // Unhooked before mResource is nulled; later loads no longer reach this
                    // handle's listeners.
                    mResource.OnLoadedTexture -= HandleLoadedResource;
                    mResource = null;

                    OnLoadedTexture = null;

                    if (OnDisposed != null)
                    {
                        OnDisposed(this);
                        // Handlers are cleared after firing so they cannot be reached again
                        // through this handle.
                        OnDisposed = null;
                    }
                }
                mDisposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}

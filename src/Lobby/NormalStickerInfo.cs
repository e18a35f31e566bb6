/*
 * Describes a regular sticker parsed from one tab-separated row and manages loading of its
 * animated sprite resource. Whenever the resource is ready and someone holds a reference, it
 * publishes an Operator through OnLoadedResourceEvent.
 */
using UnityEngine;
using UniRx;

namespace Lobby
{
    public class NormalStickerInfo : StickerInfo
    {
        public Subject<AnimatedSpriteResource.Operator> OnLoadedResourceEvent;

        string mResourceName;
        AnimatedSpriteResource mResource;

        public NormalStickerInfo(string data)
        {
            // RemoveEmptyEntries collapses blank columns, so an empty field shifts the later
            // fields left and can make the integer parses fail.
            var split = data.Split(new[] { "\t" }, System.StringSplitOptions.RemoveEmptyEntries);

            mName = split[0];
            mResourceName = split[1];
            mGroupName = split[2];
            mWidth = int.Parse(split[3]);
            mHeight = int.Parse(split[4]);

            mResource = new AnimatedSpriteResource(mResourceName);
            OnLoadedResourceEvent = new Subject<AnimatedSpriteResource.Operator>();
        }

        public int ResourceRefCount
        {
            get { return mResource.RefCount; }
            set
            {
                // Negative values clamp to 0, and reaching 0 releases a loaded resource; for
                // example, setting -1 when the count is 1 stores 0 and releases it.
                mResource.RefCount = Mathf.Max(0, value);
                if (mResource.RefCount == 0)
                {
                    if (mResource.IsLoaded)
                    {
                        mResource.Release();
                    }
                }
            }
        }

        public void LoadResource()
        {
            if (mResource.IsLoaded)
            {
                if (OnLoadedResourceEvent != null)
                {
                    OnLoadedResourceEvent.OnNext(new AnimatedSpriteResource.Operator(mResource));
                }
            }
            else
            {
                // While a load is already running this does nothing, and the pending
                // HandleLoadedResource publishes the result.
                if (!mResource.IsLoading)
                {
                    mResource.Load(HandleLoadedResource);
                }
            }
        }

        void HandleLoadedResource(AnimatedSpriteResource resource)
        {
            // Raise ResourceRefCount before LoadResource: a load that finishes with no references
            // is released instead of published.
            if (mResource.RefCount > 0)
            {
                OnLoadedResourceEvent.OnNext(new AnimatedSpriteResource.Operator(mResource));
            }
            else
            {
                mResource.Release();
            }
        }
    }
}

/*
 * Serves animated emoji stickers through static calls that forward to the single live instance set
 * in Awake. It matches emoji symbols in text, hands out pooled sprite objects sized and tinted per
 * request, and shares one AnimatedSpriteResource per sticker with a reference count. A sticker
 * requested before its resource is loaded is parked in a waiting list and built when the load
 * callback arrives. FreeSticker removes it from that list, lowers the count and returns the sprite
 * to the pool. Depending on manualReleaseResource, resources are released when the count reaches
 * zero or later through ReleaseResource.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Lobby
{
    public class EmojiStickerProvider : MonoBehaviour
    {
        public struct StickerParameter
        {
            public string name;
            public int width;
            public int height;
            public int depth;
            public float alpha;
            public Color color;
            public UIWidget.Pivot pivot;
        }

        /// <summary>
        /// Set by Awake and cleared by OnDestroy; every static entry point checks it and returns
        /// null or does nothing when no provider exists.
        /// </summary>
        static EmojiStickerProvider mInstance;

        [SerializeField]
        StickerInfoProvider infoProvider;

        [SerializeField]
        UISpriteAnimationPool spriteAnimationPool;

        /// <summary>
        /// When true, freeing the last sticker that uses a resource keeps it loaded until
        /// ReleaseResource is called; OnDestroy still releases everything.
        /// </summary>
        [SerializeField]
        bool manualReleaseResource;

        EmojiStickerInfo[] mAllStickerInfo;
        AnimatedSpriteResource.Operator mResourceOperator = new AnimatedSpriteResource.Operator();
        /// <summary>
        /// Sticker objects obtained before their resource finished loading, keyed by resource name;
        /// OnStickerResourceLoaded builds every object in a list and then removes that list.
        /// </summary>
        Dictionary<string, List<GameObject>> mWaitingResourceObjects;

        public static EmojiStickerInfo MatchStickerSymbol(string text, int offset)
        {
            if (mInstance != null)
            {
                return mInstance.InternalMatchStickerSymbol(text, offset);
            }

            return null;
        }

        public static GameObject ObtainSticker(StickerParameter parameter)
        {
            return ObtainSticker(
                parameter.name,
                parameter.width,
                parameter.height,
                parameter.color,
                parameter.alpha,
                parameter.pivot,
                parameter.depth
                );
        }

        public static GameObject ObtainSticker(string stickerName, int width, int height)
        {
            return ObtainSticker(stickerName, width, height, Color.white, 1f, UIWidget.Pivot.Center, 0);
        }

        public static GameObject ObtainSticker(string stickerName, int width, int height, Color color, float alpha, UIWidget.Pivot pivot, int depth)
        {
            if (mInstance != null)
            {
                return mInstance.InternalObtainSticker(stickerName, width, height, color, alpha, pivot, depth);
            }

            return null;
        }

        public static void FreeSticker(GameObject go)
        {
            if (mInstance != null)
            {
                mInstance.InternalFreeSticker(go);
            }
        }

        public static void ReleaseResource()
        {
            if (mInstance != null)
            {
                mInstance.InternalReleaseResource();
            }
        }

        void Awake()
        {
            mInstance = this;
            mWaitingResourceObjects = new Dictionary<string, List<GameObject>>();

            // Only entries of type EmojiStickerInfo are kept, in provider order, which is also the
            // order that symbol matching and name lookup scan.
            List<EmojiStickerInfo> infoList = new List<EmojiStickerInfo>();
            for (int i = 0; i < infoProvider.InfoCount; ++i)
            {
                var info = infoProvider.GetInfoAt(i) as EmojiStickerInfo;
                if (info != null)
                {
                    infoList.Add(info);
                }
            }

            mAllStickerInfo = infoList.ToArray();
        }

        void OnDestroy()
        {
            mInstance = null;
            // Reference counts are forced to zero first, so each resource is released even if
            // stickers using it are still out.
            for (int i = 0; i < mAllStickerInfo.Length; ++i)
            {
                mAllStickerInfo[i].Resource.RefCount = 0;
                mAllStickerInfo[i].Resource.Release();
            }
        }

        EmojiStickerInfo InternalMatchStickerSymbol(string text, int offset)
        {
            if (mAllStickerInfo == null)
            {
                return null;
            }

            // Returns the first info that matches at offset, so when one sticker's prefix and name
            // is a leading part of another's, the entry earlier in the list wins.
            for (int i = 0; i < mAllStickerInfo.Length; ++i)
            {
                var info = mAllStickerInfo[i];
                bool match = info.IsMatch(text, offset);
                if (match)
                {
                    return info;
                }
            }

            return null;
        }

        GameObject InternalObtainSticker(string stickerName, int width, int height, Color color, float alpha, UIWidget.Pivot pivot, int depth)
        {
            var resource = FindResource(stickerName);
            if (resource == null)
            {
                return null;
            }

            var sprite = spriteAnimationPool.Obtain();
            var uiWidget = sprite.GetComponent<UIWidget>();
            uiWidget.pivot = pivot;
            uiWidget.width = width;
            uiWidget.height = height;
            uiWidget.color = color;
            uiWidget.alpha = alpha;
            uiWidget.depth = depth;
            uiWidget.pivot = pivot;
            if (resource.IsLoaded)
            {
                mResourceOperator.SetSource(resource);
                mResourceOperator.Build(sprite.gameObject);
            }
            else
            {
                // Only the first request starts a load; later requests for the same resource just
                // join the waiting list.
                if (!resource.IsLoading)
                {
                    resource.Load(OnStickerResourceLoaded);
                }

                string name = resource.Name;
                if (!mWaitingResourceObjects.ContainsKey(name))
                {
                    mWaitingResourceObjects.Add(name, new List<GameObject>());
                }

                mWaitingResourceObjects[name].Add(sprite.gameObject);
            }

            // The count rises for both ready and waiting stickers, so each ObtainSticker must be
            // balanced by one FreeSticker.
            ++resource.RefCount;

            // The object is named after the sticker because FreeSticker finds the resource again
            // from go.name; renaming the object breaks that lookup.
            sprite.name = stickerName;
            return sprite.gameObject;
        }

        void InternalFreeSticker(GameObject go)
        {
            string name = go.name;
            var sprite = go.GetComponent<UISpriteAnimation>();
            var resource = FindResource(name);
            var resourceName = resource.Name;

            // A sticker freed before its resource arrives is taken off the waiting list, and the
            // list is dropped once empty; the load callback then finds no list and releases the
            // resource.
            if (resource.IsLoading)
            {
                if (mWaitingResourceObjects.ContainsKey(resourceName))
                {
                    List<GameObject> gameObjectList = mWaitingResourceObjects[resourceName];
                    gameObjectList.Remove(go);
                    if (gameObjectList.Count == 0)
                    {
                        mWaitingResourceObjects.Remove(resourceName);
                    }
                }
            }

            --resource.RefCount;
            // Example: two stickers share a resource, so RefCount is 2. Freeing one leaves 1 and
            // keeps the resource; freeing the second reaches 0 and releases it, unless release is
            // manual.
            if (!manualReleaseResource && resource.IsLoaded && resource.RefCount == 0)
            {
                resource.Release();
            }

            spriteAnimationPool.Free(sprite);
        }

        void OnStickerResourceLoaded(AnimatedSpriteResource resource)
        {
            string name = resource.Name;
            if (mWaitingResourceObjects.ContainsKey(name))
            {
                AnimatedSpriteResource.Operator op = new AnimatedSpriteResource.Operator(resource);
                var gameObjectList = mWaitingResourceObjects[name];
                for (int i = 0, imax = gameObjectList.Count; i < imax; ++i)
                {
                    GameObject go = gameObjectList[i];
                    // Destroyed waiting objects compare equal to null in Unity, so they are
                    // skipped and their reference is given back; with three waiting and one
                    // destroyed, RefCount drops from 3 to 2.
                    if (go == null)
                    {
                        resource.RefCount--;
                        continue;
                    }

                    op.Build(go);
                }

                mWaitingResourceObjects.Remove(name);
            }
            else
            {
                // No one is waiting for this resource any more, so it is released as soon as it
                // has loaded.
                resource.Release();
            }
        }

        AnimatedSpriteResource FindResource(string stickerName)
        {
            for (int i = 0; i < mAllStickerInfo.Length; ++i)
            {
                var info = mAllStickerInfo[i];
                if (string.Equals(stickerName, info.Name))
                {
                    return info.Resource;
                }
            }

            return null;
        }

        void InternalReleaseResource()
        {
            for (int i = 0; i < mAllStickerInfo.Length; ++i)
            {
                var info = mAllStickerInfo[i];
                string name = info.Name;
                var resource = info.Resource;
                // Entries whose name has a waiting list are skipped; of the rest, only loaded
                // resources with no references are released.
                if (mWaitingResourceObjects.ContainsKey(name))
                {
                    continue;
                }

                if (resource.IsLoaded)
                {
                    if (resource.RefCount == 0)
                    {
                        resource.Release();
                    }
                }
            }
        }
    }
}

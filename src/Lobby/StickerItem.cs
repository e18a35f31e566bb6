/*
 * Abstract base for the sticker cells built by StickerListView. Subclasses supply size and
 * binding, and call RaiseClickEvent to report their bound info.
 */
using System;

using UnityEngine;

namespace Lobby
{
    using Utility;
    public abstract class StickerItem : MonoBehaviour
    {
        public abstract float GetWidth();
        public abstract float GetHeight();
        public abstract void BindInfo(StickerInfo info);
        public abstract void UnbindInfo();
        public abstract StickerInfo GetInfo();
        public event Action<StickerInfo> OnClickEvent;

        protected void RaiseClickEvent()
        {
            if (OnClickEvent != null)
            {
                // Passes the result of GetInfo at click time, so listeners receive the sticker
                // that is currently bound.
                OnClickEvent(GetInfo());
            }
        }
    }
}

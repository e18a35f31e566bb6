/*
 * Shows a built-in emoji sticker by pointing one sprite at the atlas named by the info's group
 * name and at the info's sprite name. Its size comes from the bound info, or from the sprite when
 * nothing is bound. Binding anything other than an EmojiStickerInfo clears the sprite just as
 * UnbindInfo does.
 */
using System;
using UnityEngine;

namespace Lobby
{
    public class EmojiStickerItem : StickerItem
    {
        [SerializeField] private UIAtlas[] allStickerImage;
        [SerializeField] private UISprite stickerImage;

        EmojiStickerInfo mInfo;

        /// <summary>
        /// The tile size falls back to the sprite when nothing is bound.
        /// </summary>
        public override float GetHeight()
        {
            if (mInfo != null)
                return mInfo.Height;
            else
                return stickerImage.height;
        }

        public override float GetWidth()
        {
            if (mInfo != null)
                return mInfo.Width;
            else
                return stickerImage.width;
        }

        public override void BindInfo(StickerInfo info)
        {
            mInfo = info as EmojiStickerInfo;
            if (mInfo != null)
            {
                UIAtlas atlas = GetAtlas(mInfo.GroupName);
                string name = mInfo.Name;

                stickerImage.atlas = atlas;
                stickerImage.spriteName = name;
            }
            else
            {
                stickerImage.atlas = null;
                stickerImage.spriteName = string.Empty;
            }
        }

        public override void UnbindInfo()
        {
            mInfo = null;

            stickerImage.atlas = null;
            stickerImage.spriteName = string.Empty;
        }

        public override StickerInfo GetInfo()
        {
            return mInfo;
        }

        /// <summary>
        /// Returns the first atlas whose name matches ignoring case, so "Faces" matches an atlas
        /// named "faces"; it returns null when no atlas matches, which leaves the sprite without an
        /// atlas.
        /// </summary>
        private UIAtlas GetAtlas(string name)
        {
            for (int i = 0; i < allStickerImage.Length; i++)
            {
                UIAtlas atlas = allStickerImage[i];
                if (atlas.name.Equals(name, StringComparison.OrdinalIgnoreCase))
                    return atlas;
            }

            return null;
        }

        /// <summary>
        /// Called by name through NGUI's click message on this object, so it needs no explicit
        /// registration.
        /// </summary>
        private void OnClick()
        {
            RaiseClickEvent();
        }
    }
}

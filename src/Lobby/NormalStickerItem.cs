/*
 * Sticker view that gets its image from a NormalStickerInfo. BindInfo picks the serialized atlas
 * whose name matches the info's GroupName, ignoring case, and sets the sprite name from the info.
 * UnbindInfo, or binding an info of another kind, clears both. Width and height come from the
 * bound info, or from the sprite widget when nothing is bound.
 */
using UnityEngine;
using System;

namespace Lobby
{
	public class NormalStickerItem : StickerItem
	{

		[SerializeField]
		private UIAtlas[] allStickerImage;

		[SerializeField]
		private UISprite stickerImage;

		private NormalStickerInfo mInfo;

		public override float GetHeight()
		{
			if (mInfo == null)
			{
				return stickerImage.height;
			}
			else
			{
				return mInfo.Height;
			}
		}

		public override float GetWidth()
		{
			if (mInfo == null)
			{
				return stickerImage.width;
			}
			else
			{
				return mInfo.Width;
			}
		}

		public override void BindInfo(StickerInfo info)
		{
			mInfo = info as NormalStickerInfo;

			if (mInfo == null)
			{
				stickerImage.atlas = null;
				stickerImage.spriteName = string.Empty;
				return;
			}

			var atlas = GetAtlas(mInfo.GroupName);
			var spriteName = mInfo.Name;

			stickerImage.atlas = atlas;
			stickerImage.spriteName = spriteName;
		}

		/// <summary>
		/// Returns null when no atlas name matches, which leaves the sprite with no atlas.
		/// </summary>
		private UIAtlas GetAtlas(string name)
        {
			for (int index = 0; index < allStickerImage.Length; ++index)
			{
				var atlas = allStickerImage[index];
				if (atlas.name.Equals(name, StringComparison.OrdinalIgnoreCase))
				{
					return atlas;
				}
			}
			return null;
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
		/// Forwards a click on this item to the base class's click event.
		/// </summary>
		private void OnClick()
		{
			RaiseClickEvent();
		}
	}
}

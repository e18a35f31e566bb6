/*
 * Plays a looping frame-by-frame animation for one reel icon. show starts it, and close hides it
 * and zeroes its counters through init. While shown, Update advances one frame on every second
 * call. It builds each frame name from the icon table entry for IconIndex, an underscore and a
 * two-digit frame number.
 */
using UnityEngine;

namespace Game70
{
	public class BarAniUnit : MonoBehaviour
	{
		public int BarIconIndex
		{
			get
			{
				return this.IconIndex;
			}
			set
			{
				this.IconIndex = value;
			}
		}

		public void init()
		{
			this.isShow = false;
			this.tick = 0;
			this.IconIndex = 0;
			this.SpriteIndex = 0;
			this.Sprite.gameObject.SetActive(false);
		}

		public void setAtlas(UIAtlas atlas)
		{
			this.Sprite.atlas = atlas;
		}

		public void show()
		{
			this.Sprite.spriteName = this.getSpriteName(this.SpriteIndex);
			this.Sprite.gameObject.SetActive(true);
			this.isShow = true;
		}

		private void Update()
		{
			if (!this.isShow)
			{
				return;
			}
			// tick alternates between 0 and 1. A call that finds 1 only resets it and returns, so
			// frames change on every other Update.
			if ((this.tick & 1) == 1)
			{
				this.tick = 0;
				return;
			}
			this.tick++;
			this.Sprite.spriteName = this.getSpriteName(this.SpriteIndex);
			this.SpriteIndex++;
			// The index wraps after SpriteMaxCount - 1, so with the default 16 it cycles through
			// frames 0 to 15.
			if (this.SpriteIndex >= this.SpriteMaxCount)
			{
				this.SpriteIndex = 0;
			}
		}

		public void close()
		{
			this.init();
		}

		private string getSpriteName(int spriteIndex)
		{
			// For example, frame 3 of an icon gives "<icon table name>_03".
			return GameProperty.ICON_SPRITE_NAMES[this.IconIndex] + this.SpriteSymbol + spriteIndex.ToString("00");
		}

		[SerializeField]
		private UISprite Sprite;

		private int IconIndex;

		private int SpriteIndex;

		private bool isShow;

		private int tick;

		[SerializeField]
		private int SpriteMaxCount = 16;

		private string SpriteSymbol = "_";
	}
}

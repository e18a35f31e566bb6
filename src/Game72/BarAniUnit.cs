/*
 * Shows one static icon sprite for a bar, picked by BarIconIndex from the atlas set by setAtlas;
 * init and close hide it and reset the index to 0.
 */
using UnityEngine;

namespace Game72
{
	public class BarAniUnit : MonoBehaviour 
	{
		[SerializeField]
		private UISprite Sprite;

		private int IconIndex;
		public int BarIconIndex { get{return IconIndex;} set{IconIndex = value;} }

		public void init()
		{
			IconIndex = 0;
			Sprite.gameObject.SetActive(false);
		}

		public void setAtlas(UIAtlas atlas)
		{
			Sprite.atlas = atlas;
		}

		public void show()
		{
			Sprite.spriteName = getSpriteName();
			Sprite.gameObject.SetActive(true);
		}

		public void close()
		{
			init();
		}

		private string getSpriteName()
		{
			// For index 3 the name is entry 3 of ICON_SPRITE_NAMES followed by "3".
			return GameProperty.ICON_SPRITE_NAMES[IconIndex] + IconIndex.ToString();
		}
	}
}

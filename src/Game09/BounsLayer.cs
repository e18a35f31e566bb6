/*
 * Skins a bonus banner by applying one of three sprite-name prefixes to a background and four word
 * sprites.
 */
using UnityEngine;

namespace Game09
{
	public class BounsLayer : MonoBehaviour {

		public UISprite bg;
		public UISprite word1;
		public UISprite word2;
		public UISprite word3;
		public UISprite word4;

		string spritePreName = "bonus01_";


		public void setStyle(int style)
		{
			// Styles other than 1–3 keep the previous prefix but still refresh the sprites.
			if(style == 1)
			{
				spritePreName = "bonus01_";
			}
			else if(style == 2)
			{
				spritePreName = "bonus02_";
			}
			else if(style == 3)
			{
				spritePreName = "bonus03_";
			}

			show ();
		}


		void show()
		{
			bg.spriteName = spritePreName + "1";
			word1.spriteName = spritePreName + "2";
			word2.spriteName = spritePreName + "3";
			word3.spriteName = spritePreName + "4";
			word4.spriteName = spritePreName + "5";

			// Only word2 is resized to its sprite's native size.
			word2.MakePixelPerfect ();
		}
	}
}

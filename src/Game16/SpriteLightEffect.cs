/*
 * Frame-driven light animations for one NGUI sprite: each public method sets animateType and
 * usually resets counter, and Update advances that mode one step per frame. It either swaps
 * between initialSpriteName and changeSpriteName or changes alpha. Modes 1, 2, 3, 5, 6 and 7
 * repeat until another call; modes 4, 8 and 9 end on their own and set animateType back to 0.
 */
using UnityEngine;

namespace Game16{
	public class SpriteLightEffect : MonoBehaviour {
		private UISprite mysprite;
		public int animateType = 0;
		private int counter = 0;
		private int temp = 0;
		private string initialSpriteName;
		public string changeSpriteName;
		private float spriteMaxAlpha = 0f;
		// Use this for initialization
		void Awake () {
			mysprite = (UISprite)GetComponent("UISprite");
			mysprite.alpha = 0f;
			// A sprite with a change name starts visible and remembers its own name as the one to
			// swap back to; otherwise it starts hidden.
			if (changeSpriteName != string.Empty) {
				initialSpriteName = mysprite.spriteName;
				mysprite.alpha = 1f;
			}		
		}
		
		// Update is called once per frame
		void Update () {
			if(animateType == 0)
				return;
			if(animateType == 1){
				// Blinks twice, then rests: changed for 5 frames, initial for 5, changed for 5,
				// initial for 25. At 40 the counter goes to 0 and is then incremented, so later
				// cycles start at 1.
				if( counter >= 0 && counter < 5){
					mysprite.spriteName = changeSpriteName;
				}
				else if( counter >= 5 && counter < 10){
					mysprite.spriteName = initialSpriteName;
				}
				else if( counter >= 10 && counter < 15){
					mysprite.spriteName = changeSpriteName;
				}
				else if( counter >= 15 && counter < 40){
					mysprite.spriteName = initialSpriteName;	
				}else if( counter >= 40 ){
					counter = 0;
				}
				counter++;
			}else if(animateType == 2){
				if( counter >= 0 && counter < 75){
					// Fades in by 0.2/30 per frame for 75 frames to reach 0.5, holds for 45
					// frames, fades back over 75 frames, then snaps to 0 and repeats.
					mysprite.alpha += 0.2f / 30;
				}
				else if( counter >= 75 && counter < 120){
					mysprite.alpha = .5f;
				}
				else if( counter >= 120 && counter < 195){
					mysprite.alpha -= 0.2f / 30;
				}
				counter++;
				if(counter >= 195){
					mysprite.alpha = 0f;
					counter = 0;
				}
			}else if(animateType == 3){
				if(counter >= 0 && counter < 75){
					// Mirrors mode 2, running from spriteMaxAlpha down to 0 and back.
					mysprite.alpha -= spriteMaxAlpha / 75;
				}
				else if( counter >= 75 && counter < 120){
					mysprite.alpha = 0f;
				}
				else if( counter >= 120 && counter < 195){
					mysprite.alpha += spriteMaxAlpha / 75;
				}
				counter++;
				if(counter >= 195){
					mysprite.alpha = spriteMaxAlpha;
					counter = 0;
				}
			}else if(animateType == 4){
				if( counter >= 0 && counter < 90){
					mysprite.alpha += spriteMaxAlpha / 90;
				}
				counter++;
				if(counter >= 90){
					mysprite.alpha = spriteMaxAlpha;
					animateType = 0;
				}
			}
			else if(animateType == 5){
				// Flips between 0 and 1 every frame.
				if(mysprite.alpha > 0)
					mysprite.alpha=0;
				else
					mysprite.alpha=1;
				counter++;
			}
			else if(animateType == 6){
				// 15 frames on, then 15 off; mode 7 is the same with the phases swapped.
				if(counter%30 >= 15)
					mysprite.alpha=0;
				else
					mysprite.alpha=1;
				counter++;
			}
			else if(animateType == 7){
				if(counter%30 >= 15)
					mysprite.alpha=1;
				else
					mysprite.alpha=0;
				counter++;
			}
			else if(animateType == 8){
				// Only counter values with remainder 3 show initialSpriteName, so the sprite
				// flickers one frame in four and ends on changeSpriteName after 60 frames.
				if(counter%4 > 2)
					mysprite.spriteName = initialSpriteName;
				else
					mysprite.spriteName = changeSpriteName;
				counter++;
				if(counter >= 60){
					mysprite.spriteName = changeSpriteName;
					animateType = 0;
				}
			}
			else if(animateType == 9){
				if(counter%4 > 2)
					mysprite.alpha = 0f;
				else
					mysprite.alpha = 1f;
				counter++;
				if(counter >= 60){
					mysprite.alpha = 0f;
					animateType = 0;
				}
			}
		}
	
		public void CrazyLight(int tick){
			counter = 0;
			animateType = 1;
		}

		public void CrazyLight1(){
			counter = 0;
			animateType = 4;
		}

		public void CrazyLight2(bool isLight){
			if(isLight)
				mysprite.alpha=1;
			else
				mysprite.alpha=0;
			counter = 0;
			animateType = 5;
		}

		public void CrazyLight3(){
			counter = 0;
			animateType = 6;
		}

		public void CrazyLight4(){
			counter = 0;
			animateType = 7;
		}

		public void CrazyLight5(){
			counter = 0;
			animateType = 8;
		}
		
		public void CrazyLight6(){
			counter = 0;
			animateType = 9;
		}

		public void AlphaChange(){
			mysprite.alpha = 0f;
			counter = 0;
			animateType = 2;
		}

		public void AlphaChange2(float maxAlpha){
			spriteMaxAlpha = maxAlpha;
			mysprite.alpha = spriteMaxAlpha;
			counter = 0;
			animateType = 3;
		}

		/// <summary>
		/// Same as CrazyLight1, but it also sets the target alpha and starts from 0.
		/// </summary>
		public void keepLigh(float maxAlpha){
			spriteMaxAlpha = maxAlpha;
			mysprite.alpha = 0f;
			counter = 0;
			animateType = 4;
		}
		public void SetBright(bool isChange=false)
		{
			if(isChange)
			{
				mysprite.spriteName = changeSpriteName;
			}
			else
			{
				mysprite.alpha = 1;
			}
		}

		public void turnOff(bool isOpenLight = false){
			counter = 0;
			animateType = 0;
			if(isOpenLight)
				mysprite.alpha=1;
			else
				mysprite.alpha = 0f;
		}

		public bool CheckSpriteAlpha(){
			if(mysprite.alpha == 1)
				return true;
			return false;
		}
		public void SetInitialSpriteName(){
			mysprite.spriteName = initialSpriteName;
			animateType = 0;
		}
	}
}

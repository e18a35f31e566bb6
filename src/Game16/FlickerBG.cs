/*
 * Cycles a UISprite through three fixed colors. The class has no Update of its own, so the cycle
 * advances only when some other code calls flickerBGUpdate once per frame. RGBChange starts the
 * cycle, and turnOff hides the sprite on the next call.
 */
using UnityEngine;

namespace Game16 {
	public class FlickerBG : MonoBehaviour {
public int animateType = 0 ;

		 
		private UISprite mysprite ;
		
		 
		int counter = 0 ;
		
		 
		int temp ;

		 
		Color spriteColor = new Color();
		
		ColorHooker uniformColor ;
		
		 
		private bool hookColor = false ;
		
		public bool isSetAlpha1 ;
		
		void Awake (){
			mysprite = (UISprite) GetComponent("UISprite");
			// The sprite starts hidden and stays hidden until RGBChange sets a color with full
			// alpha.
			mysprite.alpha = 0f ;
		}
		public void flickerBGUpdate () 
		{
			
			 
		 	if( animateType == 0)
			{
				return;//wait
			}
			
			
			 
			else if (animateType == 1 )
			{
				
				

				 
				counter ++ ;
				
				 
				// counter is incremented before these checks, so the color changes on calls 1, 3
				// and 5. At 7 the counter resets, which makes one cycle seven calls long.
				if( counter == 1 )
				{
					 
					spriteColor.r = 0.09f ;
					spriteColor.g = 1 ;
					spriteColor.b = 0 ;
				}
				else if( counter == 3 )
				{
					 
					spriteColor.r = 255f/255f;
					spriteColor.g = 0f /255f;
					spriteColor.b = 0.941f ;
					
				}
				else if( counter == 5 )
				{
					 
					spriteColor.r = 0;
					spriteColor.g = 0.584f;
					spriteColor.b = 255f / 255f ;
					
				}
				else if( counter >= 7 )
				{
					 
					counter = 0 ;
				}
				
				 
				// spriteColor keeps the alpha RGBChange gave it, so each call writes that alpha
				// along with the color.
				mysprite.color = spriteColor ;
				
			
			}
			
		 
			else if (animateType == 2 )
			{
				
						 
						mysprite.alpha = 0;

						// The sprite is hidden once, and the object goes back to waiting.
						animateType = 0;
					

			}

		
		}
		
		 
		public void RGBChange ()
		{
			 
			spriteColor.a = 255f/255f;
			 
			spriteColor.r = 0.09f;
			spriteColor.g = 1;
			spriteColor.b = 0;
			
			 
			counter = 0 ;
			
			 
			animateType = 1;
		}

		public void turnOff()
 		{
			 
			counter = 0 ;
			animateType = 2 ;
		
		
		}
	}
}

/*
 * Animates the alpha and color of one UISprite frame by frame. Each public trigger resets counter
 * to 0 and picks an animateType code. Update runs one step of that code per frame, and most codes
 * end by setting animateType back to 0, which is idle. Codes 15, 22, 24 and 25 never end on their
 * own. When hookColor is on, the last block of Update copies the shared ColorHooker's rgb onto the
 * sprite and keeps the sprite's alpha. It skips idle and codes 18 and 19, which return early.
 */
using UnityEngine;

namespace Game16 {
	public class LightEffect : MonoBehaviour {
		
/// <summary>
/// 0 returns before the hook block, so a hooked light that is idle stops following the shared
/// color.
/// </summary>
public int animateType = 0 ;
		 
		private UISprite mysprite ;
		
		 
		int counter = 0 ;
		
		 
		/// <summary>
		/// Holds counter modulo the pattern length for codes 12 and 13.
		/// </summary>
		int temp ;
		
		Color spriteColor = new Color();
		
		/// <summary>
		/// ColorAlphaChange, SetTransparent, SetColor and BgDark write into this shared hooker, so
		/// hookOuterColor must run before them.
		/// </summary>
		ColorHooker uniformColor ;
		
		 
		private bool hookColor = false ;
		
		/// <summary>
		/// Set in the Inspector; chooses whether the sprite starts fully visible or hidden.
		/// </summary>
		public bool isSetAlpha1 ;
		
		void Awake (){
			mysprite = (UISprite) GetComponent("UISprite");
			if( !isSetAlpha1 )
				mysprite.alpha = 0f ;
			else
				mysprite.alpha = 1f ;
		}
		
		public void hookOuterColor (ColorHooker iuniformColor)
		{
			uniformColor = iuniformColor ;
			hookColor = true ;
		}
		
		 
		void Update (){
			if( animateType == 0)
			{
				return;//wait
			}
			
			
			 
			else if (animateType == 1 )
			{
				
				 
				counter ++ ;
				
				 
				// touch: the sprite is visible from frame 1 and hidden at frame 5, so the flash
				// lasts four frames.
				if( counter == 1 )
				{
					mysprite.alpha = 1f ;
				}
				else if( counter == 5 )
				{
					 
					mysprite.alpha = 0;
					
					 
					animateType = 0 ;
				}
			}
			
			
			 
			else if (animateType == 2 )
			{
				
				// Toggles alpha every frame for 60 frames, about 30 blinks, and ends hidden.
				if( mysprite.alpha > 0 )
				{
					mysprite.alpha = 0;
				}
				else
				{
					mysprite.alpha = 1;
				}
				
				counter ++;
				
				 
				if( counter >= 60 )
				{
					mysprite.alpha = 0;

					animateType = 0;
				}
			}
			
			 
			 
			else if( animateType == 3 )
			{
				counter ++ ;
				if( counter == 1)
				{
					mysprite.alpha = 1f;
				}
				
				 
				// At frame n alpha is 0.95^n, which first falls below 0.01 at n = 90 (0.95^90 ≈
				// 0.0099), so the fade lasts 90 frames.
				mysprite.alpha *= 0.95f;
				
				if( mysprite.alpha < 0.01f )
				{
					mysprite.alpha = 0;
				
					 
					animateType = 0;
				}
			}
			
			
			 
			else if (animateType == 4 )
			{
				// turnOff takes effect on the next frame, not at the moment of the call.
				mysprite.alpha = 0f;

				animateType = 0;
			}
			
			 
			 
			else if (animateType == 5)
			{
				 
				// Counter values 0 and 1 mod 4 are on and 2 and 3 are off, so the light blinks two
				// frames on, two off for 90 frames and is then left fully on.
				if( counter % 4 >= 2 )
				{
					 
					mysprite.alpha = 0;
				}
				else 
				{
					 
					mysprite.alpha = 1;
				}

				counter ++ ;

				 
				if( counter >= 90 )
				{
					mysprite.alpha = 1;
					animateType = 0 ;
				}
			}
			
			 
			else if( animateType == 6)
			{
				counter ++ ;
				
				 
				// Alpha holds at 1 for two frames, then drops by a factor of 0.9 each frame. Since
				// 0.9^44 < 0.01, the light goes dark at frame 46.
				if( counter <= 2)
				{
					mysprite.alpha = 1;
				}
				else 
				{
					 
					mysprite.alpha *= 0.9f ;
				}
				
				if( mysprite.alpha < 0.01f)
				{
					 
					mysprite.alpha = 0;
					
					 
					animateType = 0;
				}
			}
			
			 
			else if( animateType == 7 )
			{
				
				 
				// Residues 4 and 5 mod 6 are off, so the light shows four frames on and two off
				// for 60 frames and ends hidden.
				if( counter % 6 > 3)
				{
					 
					mysprite.alpha = 0;
				}
				else 
				{
					 
					mysprite.alpha = 1;
				}

				counter ++ ;
				 
				if( counter >= 60 )
				{
					 
					mysprite.alpha = 0;
					
					 
					animateType = 0 ;
				}
			}
			
			 
			else if( animateType == 8)
			{
				counter ++ ;
					
				// Same fade as code 6 but held for five frames first, so the light goes dark at
				// frame 49.
				if( counter <= 5)
				{
					 
					mysprite.alpha = 1;
				}
				else {
					 
					mysprite.alpha *= 0.9f ;
				}
				
				if( mysprite.alpha < 0.01f)
				{
					 
					mysprite.alpha = 0 ;
					 
					animateType = 0;
				}
			}

			 
			else if( animateType == 9)
			{
				 
				// Each five-frame period shows two frames at 1 and then three halvings down to
				// 0.125. It ends only after 99999 frames unless another trigger replaces it.
				if( counter % 5 < 2)
				{
					 
					mysprite.alpha = 1;
				}
				else 
				{
					 
					mysprite.alpha *= 0.5f ;
				}
				
				counter ++;
				
				if( counter >= 99999 )
				{
					 
					mysprite.alpha = 1;
					 
					animateType = 0 ;
				}
			}
			
			 
			else if( animateType == 10)
			{
				
				counter++;
				 
				// Frames 1 to 4 alternate off, on, off, on. At frame 5 the odd branch sets alpha
				// 0, then this check forces it back to 1 and stops.
				if( counter % 2 == 0 )
				{
					 
					mysprite.alpha = 1;
				}
				else 
				{
					 
					mysprite.alpha = 0;
				}
				
				if( counter == 5)
				{
					 
					mysprite.alpha = 1;
					 
					animateType = 0 ;
				}
			}
			
			 
			else if( animateType == 11)
			{
				 
				// Like code 9 with a ten-frame period: five frames at 1, then five halvings down
				// to about 0.03.
				if( counter % 10 < 5)
				{
					 
					mysprite.alpha = 1;
				}
				else 
				{
					 
					mysprite.alpha *= 0.5f ;
				}
				
				counter ++;
				
				if( counter >= 99999 )
				{
					 
					mysprite.alpha = 1;
					 
					animateType = 0 ;
				}
			}
			
			 
			else if( animateType == 12)
			{
				
				temp = counter % 10 ;
				
				 
				// A ten-frame triangle that rises from 0.2 to 1 at step 4 and falls to 0 at step
				// 9. Nine periods fill the 90 frames.
				if( temp == 0 )
				{
					mysprite.alpha = 0.2f ;
				}
				else if( temp == 1 )
				{
					mysprite.alpha = 0.4f  ;
				}
				else if( temp == 2 )
				{
					mysprite.alpha = 0.6f  ;
				}
				else if( temp == 3 )
				{
					mysprite.alpha = 0.8f  ;
				}
				else if( temp == 4 )
				{
					mysprite.alpha = 1f  ;
				}

				else if( temp == 5 )
				{
					mysprite.alpha = 0.8f ;
				}
				else if( temp == 6 )
				{
					mysprite.alpha = 0.6f ;
				}
				else if( temp == 7 )
				{
					mysprite.alpha = 0.4f ;
				}
				else if( temp == 8 )
				{
					mysprite.alpha = 0.2f ;
				}
				else if( temp == 9 )
				{
					mysprite.alpha = 0 ;
				}
				
				 
				counter ++ ;
				
				if( counter >= 90 )
				{
					mysprite.alpha = 0 ;
					 
					animateType = 0 ;
				}
			}
			
			 
			else if( animateType == 13 )
			{
				temp = counter % 8 ;
				
				// An eight-frame pulse that rises through 0.2 and 0.4, holds 1 for three frames,
				// then falls through 0.8, 0.4 and 0. The limit of 30 frames cuts the fourth period
				// off after step 5.
				if( temp == 0 )
				{
					mysprite.alpha = 0.2f ;
				}
				else if(temp == 1)
				{
					mysprite.alpha = 0.4f;
				}
				else if( temp == 2 )
				{
					mysprite.alpha = 1f ;
				}
				else if( temp == 3 )
				{
					mysprite.alpha = 1f ;
				}
				else if( temp == 4 )
				{
					mysprite.alpha = 1f ;
				}
				else if( temp == 5 )
				{
					mysprite.alpha = 0.8f ;
				}
				else if( temp == 6 )
				{
					mysprite.alpha = 0.4f ;
				}
				else if( temp == 7 )
				{
					mysprite.alpha = 0f ;
				}
				
				
				counter++ ;
				
				if( counter >= 30 )
				{
					mysprite.alpha = 0 ;
					animateType = 0;
				}
			}
			
			 
			else if( animateType == 14 )
			{
				// counter is read before it is incremented. Alpha fades from 1 to 0 over five
				// frames, holds 0 for one frame, climbs back to 1 by frame 10, and the light stays
				// on.
				if( counter == 0 )
				{
					mysprite.alpha = 1 ;
				}
				else if( counter == 1 )
				{
					mysprite.alpha = 0.9f ;
				}
				else if( counter == 2 )
				{
					mysprite.alpha = 0.5f ;
				}
				else if( counter == 3 )
				{
					mysprite.alpha = 0.2f ;
				}
				else if( counter == 4 )
				{
					mysprite.alpha = 0f ;
				}
				else if( counter == 5 )
				{
					mysprite.alpha = 0f ;
				}
				else if( counter == 6 )
				{
					mysprite.alpha = 0.2f ;
				}
				else if( counter == 7 )
				{
					mysprite.alpha = 0.4f ;
				}
				else if( counter == 8 )
				{
					mysprite.alpha = 0.6f ;
				}
				else if( counter == 9 )
				{
					mysprite.alpha = 0.8f ;
				}
				else if( counter == 10 )
				{
					mysprite.alpha = 1f ;
				}

				counter ++ ;
				
				if( counter >= 11 )
				{
					 
					mysprite.alpha = 1 ;
					 
					animateType = 0 ;
				}
			}
			
			 
			else if( animateType == 15 )
			{
				
				
				// Toggles every frame with no end, until another trigger replaces the code.
				if( mysprite.alpha > 0 )
				{
					 
					mysprite.alpha = 0 ;
				}
				else
				{
					 
					mysprite.alpha = 1 ;
				}
				
				counter ++;
					
			}
			
			 
			else if( animateType == 16 )
			{
				counter ++ ;
				
				 
				// Steps through 1, 0.75, 0.5 and 0.25, then reaches 0 and stops on frame 5.
				if( counter == 1 )
				{
					mysprite.alpha = 255f/255f ;
				}
				else if( counter == 2)
				{
					mysprite.alpha = 0.75f ;
				}
				else if( counter == 3 )
				{
					mysprite.alpha = 0.5f;
				}
				else if( counter == 4 )
				{
					mysprite.alpha = 0.25f;
				}
				
				if( counter == 5 )
				{
					 
					mysprite.alpha = 0 ;
					animateType = 0;
				}
			}
			
			 
			else if( animateType == 17 )
			{
				// slowLightOn sets alpha to 0 first, so ten steps of 0.1 reach 1, and alpha is
				// then set to exactly 1.
				mysprite.alpha += 0.1f;
				
				 
				counter ++;
				if( counter >= 10 )
				{
					 
					mysprite.alpha = 1 ;
					
					 
					animateType = 0 ;
				}
			}
			
			else if( animateType == 18 )
			{
				 
				counter ++ ;
				
				// Frame 1 takes the shared color at full alpha. Later frames scale rgb by 0.7, 0.5
				// and 0.5, about 0.175 of the start, and frame 5 clears alpha. The early return
				// keeps the hook block from restoring the shared color.
				if( counter == 1 )
				{
					spriteColor.a = 1f;
					spriteColor.r = uniformColor.r;
					spriteColor.g = uniformColor.g;
					spriteColor.b = uniformColor.b;
				}
				else if( counter == 2 )
				{
					spriteColor.r *= 0.7f;
					spriteColor.g *= 0.7f;
					spriteColor.b *= 0.7f;
				}
				else if( counter == 3 )
				{
					spriteColor.r *= 0.5f;
					spriteColor.g *= 0.5f;
					spriteColor.b *= 0.5f;
				}
				else if( counter == 4 )
				{
					spriteColor.r *= 0.5f;
					spriteColor.g *= 0.5f;
					spriteColor.b *= 0.5f;
				}
				else if( counter == 5 )
				{
					 
					spriteColor.a = 0;
					
					 
					animateType = 0;
				}
				
				 
				mysprite.color = spriteColor;
				return;
			}
			
			 
			else if( animateType == 19 )
			{
				 
				counter ++ ;
				
				// Frames 2 to 19 each scale rgb by 0.8, which leaves about 0.018 of the start
				// (0.8^18) before frame 20 clears alpha.
				if( counter == 1 )
				{
					spriteColor.a = 1f;
					spriteColor.r = uniformColor.r;
					spriteColor.g = uniformColor.g;
					spriteColor.b = uniformColor.b;
				}
				else if( counter == 20 )
				{
					 
					spriteColor.a = 0;
					animateType = 0;
				}
				else 
				{
					 
					spriteColor.r *= 0.8f;
					spriteColor.g *= 0.8f;
					spriteColor.b *= 0.8f;
				}
				
				 
				mysprite.color = spriteColor;
				return;
			}
			
			 
			else if( animateType == 20 )
			{
				// Toggles every frame for 15 frames, then stays on.
				if( mysprite.alpha > 0 )
				{
					mysprite.alpha = 0;
				}
				else
				{
					mysprite.alpha = 1;
				}
				
				counter ++;
				if( counter >= 15 )
				{
					 
					mysprite.alpha = 1;
					
					 
					animateType = 0 ;
				}
			}
			
			 
			else if( animateType == 21 )
			{
				// Only residue 3 mod 4 is off, so the light shows three frames on and one off for
				// 60 frames and ends hidden.
				if( counter % 4 > 2 )
				{
					 
					mysprite.alpha = 0;
				}
				else 
				{
					 
					mysprite.alpha = 1;
				}
				
				 
				counter ++;
				if( counter >= 60 )
				{
					 
					mysprite.alpha = 0;
					
					 
					animateType = 0 ;
				}
			}
			
			 
			else if( animateType == 22 )
			{
				// Residues 5 to 7 are off, giving five frames on and three off per period, with no
				// end.
				if( counter % 8 > 4 )
				{
					 
					mysprite.alpha = 0;
				}
				else 
				{
					 
					mysprite.alpha = 1;
				}
				
				 
				counter ++;
			}
			
			 
			else if( animateType == 23 )
			{
				// keepLigh1 zeroes spriteColor.a, so 90 steps of alphaMax/90 reach alphaMax; for
				// 0.5 each step is about 0.0056.
				if( counter >= 0 && counter < 90 )
				{
					 
					spriteColor.a += alphaMax/90f;
				}
				mysprite.color = spriteColor;
				
				counter ++ ;
				if( counter >= 90 )
				{
					 
					mysprite.alpha = alphaMax ;
					 
					mysprite.color = spriteColor;
					animateType = 0;
				}
			}
			
			 
			else if( animateType == 24 )
			{
				if( counter % 20 > 10 )
				{
					 
					mysprite.alpha = 0;
				}
				else 
				{
					 
					mysprite.alpha = 1;
				}
				
				 
				counter ++ ;
			}
			
			 
			else if( animateType == 25 )
			{
				// A repeating 195-frame breath: alpha rises for 75 frames, holds alphaMax for 45,
				// falls for 75, and then counter resets instead of the code ending.
				if( counter >= 0 && counter < 75 )
				{
					 
					spriteColor.a += alphaMax/75;
				}
				else if( counter >= 75 && counter < 120 )
				{
					 
					spriteColor.a = alphaMax;
				}
				else if( counter >= 120 && counter < 195 )
				{
					 
					spriteColor.a -= alphaMax/75f;
				}
				mysprite.color = spriteColor;
				
				counter ++ ;
				if( counter >= 195 )
				{
					 
					spriteColor.a = 0;
					mysprite.alpha = spriteColor.a ;
					counter = 0;
				}
			}
			
			else if( animateType == 26 )
			{
					
				counter ++ ;
				
				 
				// Shows one fixed color per frame for three frames, then resets on the fourth
				// frame, which keeps the third color, so a full cycle takes four frames.
				if( counter == 1 )
				{
					 
					spriteColor.r = 0.09f ;
					spriteColor.g = 1 ;
					spriteColor.b = 0 ;
				}
				else if( counter == 2)
				{
					 
					spriteColor.r = 255f/255f;
					spriteColor.g = 0f /255f;
					spriteColor.b = 0.941f ;
					
				}
				else if( counter == 3 )
				{
					 
					spriteColor.r = 0;
					spriteColor.g = 0.584f;
					spriteColor.b = 255f / 255f ;
					
				}
				else if( counter >= 4 )
				{
					 
					counter = 0 ;
				}
				
				 
				mysprite.color = spriteColor ;

				
			
			}
			
			 
			else if( animateType == 28 )
			{
				// Same two-on, two-off blink as code 5, but for 30 frames.
				if( counter % 4 >= 2 )
				{
					 
					mysprite.alpha = 0;
				}
				else 
				{
					 
					mysprite.alpha = 1;
				}

				counter ++ ;

				 
				if( counter >= 30 )
				{
					mysprite.alpha = 1;
					animateType = 0 ;
				}
			}
			
			 
			else if( animateType == 29 )
			{
				
				counter ++ ;
				 
				// Starting from the white that BgDark sets, frames 1 to 14 each subtract 0.02 to
				// reach 0.72, and frame 15 sets exactly 0.7 gray.
				if( counter >= 0 && counter < 15 )
				{
					 
					if( spriteColor.b > 0.7f )
					{
						 
						spriteColor.r -= 20f/1000f;
						spriteColor.g -= 20f/1000f;
						spriteColor.b -= 20f/1000f;
					}
				}
				
				 
				else 
				{
					 
					spriteColor.r = 0.7f;
					spriteColor.g = 0.7f;
					spriteColor.b = 0.7f;
					
					 
					animateType = 0 ;
				}
				
				 
				mysprite.color = spriteColor;
			}
			
			 
			else if( animateType == 30 )
			{
				
				counter ++ ;
				 
				// Starting from the white that BgDark sets, blue is never below 1, so every step
				// is skipped and only the final white setting applies.
				if( counter >= 0 && counter < 15 )
				{
					 
					if( spriteColor.b < 1f )
					{
						 
						spriteColor.r += 20f/1000f;
						spriteColor.g += 20f/1000f;
						spriteColor.b += 20f/1000f;
					}
				}
				
				 
				else 
				{
					 
					spriteColor.r = 1f;
					spriteColor.g = 1f;
					spriteColor.b = 1f;
					
					 
					animateType = 0 ;
				}
				
				 
				mysprite.color = spriteColor;
			}
			
			
 				 
			// Runs after every branch that does not return early, so a hooked light takes its rgb
			// from the shared color and its alpha from the animation.
			if( hookColor == true )
			{
				spriteColor.a = mysprite.alpha ;
				spriteColor.r = uniformColor.r;
				spriteColor.g = uniformColor.g;
				spriteColor.b = uniformColor.b;
				mysprite.color = spriteColor;
			}
		}
		
		 
		public void touch ()
		{
			 
			// Ignored while any code is running, including the endless ones, so touch cannot cut a
			// running effect short.
			if( animateType != 0 )
			{
				 
				return;
			}
			
			 
			counter = 0 ;
			 
			animateType = 1 ;
		}
		
		 
		public void crazyLight (){
			counter = 0 ;
			animateType = 2 ;
		}
		
		 
		public void crazyLight2 ()
		{
			 
			counter = 0 ;
			animateType = 7 ;
		}
		
		public void  crazyLight3 ()
		{
			counter = 0 ;
			animateType = 15;
		}
		
		public void crazyLight4 ()
		{
			counter = 0 ;
			animateType = 21;
		}
		
		public void crazyLight5 ()
		{
			counter = 0 ;
			animateType = 22;
		}
		
		public void crazyLight6 ()
		{
			counter = 0 ;
			animateType = 24;
		}
		
		public void  slowTouch ()
		{
			 
			counter = 0 ;
			 
			animateType = 3 ;
		}
		
		public void slowTouch2 ()
		{
			 
			counter = 0 ;
			 
			animateType = 6 ;
		}
		
		public void  slowTouch3 ()
		{
			counter = 0 ; 
			animateType = 8;
		}
		
		public void slowTouch4()
		{
			counter = 0;
			animateType = 16;
		}
		
		 
		public void turnOff ()
		{
			 
			counter = 0 ;
			animateType = 4 ;
		}
		
		 
		public void keepLight()
		{
			counter = 0 ;
			animateType = 5;
		}
		
		 
		/// <summary>
		/// Target alpha for codes 23 and 25; keepLigh1 and ColorAlphaChange set it.
		/// </summary>
		private float alphaMax ;
		
		 
		public void keepLigh1( float a)
		{
			alphaMax = a;
			spriteColor . a = 0;
			counter = 0 ;
			animateType = 23;
		}
		
		 
		public void keepLight2 ()
		{
			 
			counter = 0 ;
			animateType = 28;
		}
		
		public void longKeepLight ()
		{
			
			counter = 0 ;
			animateType = 9;
		}
		
		public void touchKeepLight ()
		{
			
			// Uses the same guard as touch, so it only starts from idle.
			if( animateType != 0 )
			{
				 
				return;
			}
			
			 
			counter = 0 ;
			 
			animateType = 10 ;
		}
		
		public void slowKeepLight()
		{
			 
			counter = 0 ;
			animateType = 11 ;
		}
		
		 
		public void slowFlash (){
			 
			counter = 0 ;
			 
			animateType = 12 ;
		}

		 
		public void slowKeepLight2s (){
			counter = 0 ;
			animateType = 13;
		}
		
		 
		public void slowKeepLight1Spark ( ){
			counter = 0 ;
			animateType = 14;
		}
		
		public void ampSlowTouch ()
		{
			 
			// Codes 18 and 19 read uniformColor, so they start only on a hooked light.
			if( hookColor == false )
				return ;
			
			counter = 0 ;
			animateType = 18;
		}
		
		public void ampSlowTouch1 ()
		{
			if( hookColor == false )
				return ;

			counter = 0 ;
			animateType = 19;
		}
		
		 
		public void ColorAlphaChange ( float r ,float g , float b , float a)
		{
			 
			// Writes into the shared ColorHooker, so every light hooked to it picks up this rgb as
			// well.
			uniformColor.r = r ;
			uniformColor.g = g ;
			uniformColor.b = b ;
			 
			spriteColor.r = uniformColor.r ;
			spriteColor.g = uniformColor.g ;
			spriteColor.b = uniformColor.b ;
			
			 
			// The sprite starts transparent, and code 25 brings alpha up to alphaMax.
			spriteColor.a = 0 ;
			 
			mysprite.color = spriteColor ;
			
			 
			alphaMax = a ;
			 
			counter = 0 ;
			animateType = 25;
		}
		
		 
		public void RGBChange ()
		{
			 
			spriteColor.a = 1f;
			 
			spriteColor.r = 0.09f;
			spriteColor.g = 1;
			spriteColor.b = 0;
			
			 
			counter = 0 ;
			
			 
			animateType = 26;
		}
		
		 
		public void crazyKeepLight ()
		{
			 
			counter = 0 ;
			 
			animateType = 20 ;
		}
		
		 
		public void  directSetLight (float alpha)
		{
			
			// Ends any running animation and sets alpha at once. Because the light is now idle,
			// the hook block stops recoloring it.
			animateType = 0;
			counter = 0 ;
			
			mysprite . alpha = alpha;
		}
		
		 
		public void slowLightOn ()
		{
			 
			counter = 0 ;
			 
			mysprite . alpha = 0;
			 
			animateType = 17 ;
		}
		
		 
		public void HookColorIsActive (bool isActive)
		{
			hookColor = isActive;
		}
		
		 
		public void SetTransparent ()
		{
			 
			// Sets the shared rgb to black; alpha is left unchanged.
			uniformColor.r = 0f ;
			uniformColor.g = 0f ;
			uniformColor.b = 0f ;
			 
			spriteColor.r = uniformColor.r ;
			spriteColor.g = uniformColor.g ;
			spriteColor.b = uniformColor.b ;
			 
			mysprite.color = spriteColor ;
		}
		
		 
		public void SingleChangeColor ()
		{
			 
			counter = 0 ;
			 
			// Code 27 has no branch of its own, so each frame only the hook block runs. Alpha
			// holds at 0.5 while rgb follows the shared color.
			mysprite.alpha = 0.5f ;
			 
			animateType = 27 ;
		}
		
		 
		public void SetColor (float r ,float g , float b)
		{
			 
			uniformColor.r = r ;
			uniformColor.g = g ;
			uniformColor.b = b ;
			 
			uniformColor.turn = 1;
			
			spriteColor.r = uniformColor.r ;
			spriteColor.g = uniformColor.g ;
			spriteColor.b = uniformColor.b ;
			
			 
			spriteColor.a = 1 ;
			
			 
			mysprite.color = spriteColor ;
		}
		
		 
		public void BgDark (bool isDark)
		{
			 
			// White is written into the shared hooker too, so other lights hooked to it change as
			// well. isDark then chooses a fade down to gray or a return to white.
			uniformColor.r = 1f ;
			uniformColor.g = 1f ;
			uniformColor.b = 1f ;
			
			 
			spriteColor.r = uniformColor.r ;
			spriteColor.g = uniformColor.g ;
			spriteColor.b = uniformColor.b ;
			
			 
			spriteColor.a = 1 ;
			
			 
			mysprite.color = spriteColor ;
			
			if (isDark) {
				 
				counter = 0;
				
				 
				animateType = 29 ;
			} else {
				 
				counter = 0;
				
				 
				animateType = 30 ;
			}
		}
	}
}

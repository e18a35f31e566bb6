/*
 * Groups the machine's decorative lights and gives each group a preset for each game phase (Quiet,
 * Bet, Playing, Slot), called by EnvirmentLightScenario. The six white horn lights share one
 * ColorHooker, set up in Awake. While isWhiteHornLightPlay is set, Update steps that shared color
 * once per frame, slowly with three colors or quickly with seven, according to
 * currentWhiteHornLight, so every hooked horn light follows it. The Quiet and Bet presets unhook
 * those lights and clear the flag. Playing and Slot rehook them and pick the speed.
 */
using UnityEngine;

namespace Game16 {
	public class EnvirmentLightControl : MonoBehaviour  {
		 
		
		public SpriteLightEffect eyeLightL;
		
		 
		public SpriteLightEffect eyeLightR;
		
		 
		public LightEffect[] whiteHornLightL = new LightEffect[3];
		 
		public LightEffect[] whiteHornLightR = new LightEffect[3];
		 
		public SpriteLightEffect pipeLightL;
		
		 
		public SpriteLightEffect pipeLightR;
		
		public SpriteLightEffect[] hornLight = new SpriteLightEffect[6];
		 
		public SpriteLightEffect slotFrameGreenLight;
		 
		 
		public SpriteLightEffect blueLightL;

		 
		public SpriteLightEffect blueLightR;
		
		 
		public SpriteLightEffect blueLightM;
		 
		/// <summary>
		/// Chooses which shared-color step Update runs while isWhiteHornLightPlay is true.
		/// </summary>
		private WhiteHornLightState currentWhiteHornLight;
		
		private bool isWhiteHornLightPlay = false;
		
		private ColorHooker spriteColor = new ColorHooker();
		
		 
		void Awake (){
			
			 
			spriteColor.initSevenColor();
			
			 
			// The loop bound is fixed at 3 rather than read from the arrays, so each side must
			// hold at least three lights.
			for (int a = 0; a < 3; a++)
			{
				 
				whiteHornLightL[ a ].hookOuterColor( spriteColor );
				 
				whiteHornLightR[ a ].hookOuterColor( spriteColor );
			}
		}
		
		 
		void Update (){
			
			if( isWhiteHornLightPlay )
			{
				switch( currentWhiteHornLight )
				{
				case WhiteHornLightState.Slow :
					
					 
					spriteColor.threeColorChange();
					break;
				case WhiteHornLightState.Fast :
					 
					spriteColor.sevenColorChange();
					break;
				}
			}
		}
		
		 
		public void WhiteHornLightQuiet ()
		{
			 
			for (int a = 0; a < 3; a++)
			{
				 
				whiteHornLightL[ a ].HookColorIsActive( false );
				 
				 
				whiteHornLightR[ a ].HookColorIsActive( false );
				 
				// ColorAlphaChange writes (0, 0.67, 1) into the shared ColorHooker and starts a
				// repeating breath up to alpha 0.4. The lights are unhooked first so the end of
				// LightEffect.Update does not overwrite this color every frame.
				whiteHornLightL[ a ].ColorAlphaChange( 0, 0.67f , 1, 0.4f  );
				 
				whiteHornLightR[ a ].ColorAlphaChange( 0, 0.67f , 1, 0.4f );
			}
			
			 
			isWhiteHornLightPlay = false;
		}
		
		 
		public void WhiteHornLightBet ()
		{
			 
			for (int a = 0; a < 3; a++)
			{
				 
				whiteHornLightL[ a ].HookColorIsActive( false );
				 
				whiteHornLightR[ a ].HookColorIsActive( false );
			}
			
			 
			isWhiteHornLightPlay = false;
			
			 
			for (int a = 0; a < 3; a++)
			{
				 
				// keepLigh1 fades each light from alpha 0 up to 0.5 over 90 frames, then holds it
				// there.
				whiteHornLightL[ a ].keepLigh1( 0.5f );
				 
				whiteHornLightR[ a ].keepLigh1( 0.5f );
			}
		}
		
		 
		public void WhiteHornLightPlaying ()
		{
			 
			for (int a = 0; a < 3; a++)
			{
				 
				whiteHornLightL[ a ].HookColorIsActive( true );
				 
				whiteHornLightR[ a ].HookColorIsActive( true );
			}
			
			isWhiteHornLightPlay = true;
			
			currentWhiteHornLight = WhiteHornLightState.Slow;
			
			for (int a = 0; a < 3; a++)
			{
				 
				// SingleChangeColor sets alpha 0.5 and a code that LightEffect.Update only passes
				// through to its hook block. The light keeps that alpha while its color follows
				// the slow three-color cycle.
				whiteHornLightL[ a ].SingleChangeColor();
				 
				whiteHornLightR[ a ].SingleChangeColor();
			}
		}
		 
		public void WhiteHornLightSlot ()
		{
			 
			for (int a = 0; a < 3; a++)
			{
				 
				whiteHornLightL[ a ].HookColorIsActive( true );
				
				whiteHornLightR[ a ].HookColorIsActive( true );
			}
			
			isWhiteHornLightPlay = true;
			
			currentWhiteHornLight = WhiteHornLightState.Fast;
			
			for (int a = 0; a < 3; a++)
			{
				 
				// crazyLight5 blinks with no end, five frames on and three off, while the fast
				// seven-color cycle recolors it.
				whiteHornLightL[ a ].crazyLight5();
				 
				whiteHornLightR[ a ].crazyLight5();
			}
		}
		
		
		public void PipeLightQuiet ()
		{
			 
			pipeLightL.AlphaChange2( 0.568f );
			
			 
			pipeLightR.AlphaChange2( 0.568f );
		}
		
		 
		public void PipeLightBet ()
		{
			 
			 
			pipeLightL.keepLigh( 0.568f );
			 
			pipeLightR.keepLigh( 0.568f );
		}
		
		 
		public void PipeLightPlaying ()
		{
			 
			pipeLightL.SetBright(false);
			 
			pipeLightR.SetBright(false);
		}
		
		 
		public void HornLightPlaying (bool isPlay)
		{
			 
			if (isPlay) {
				 
				 
				// The fixed bound of 6 requires hornLight to hold at least six entries; true
				// lights each one and false turns each one off.
				for (int a = 0; a < 6; a++)
				{
					 
					hornLight[ a ].SetBright(true);
				}
			} else {
				 
				 
				for (int b = 0; b < 6; b++)
				{
					 
					hornLight[ b ].turnOff(false);
				}
			}
		}
		
		 
		public void HornLightSlot ()
		{
			 
			 
			for (int a = 0; a < 6; a++)
			{
				 
				hornLight[ a ].SetInitialSpriteName();
			}
		}
		
		 
		public void EyeLightQuiet (bool isPlay)
		{
			 
			 
			// isPlay chooses between starting the idle alpha effect and turning off the eye and
			// side blue lights; blueLightM is left alone.
			if (isPlay) {
				 
				eyeLightL.AlphaChange();
				 
				 
				eyeLightR.AlphaChange();
				 
				blueLightL.AlphaChange();
				 
				blueLightR.AlphaChange();
				 
			} else {
				 
				eyeLightL.turnOff(false);
				 
				eyeLightR.turnOff(false);
				 
				blueLightL.turnOff(false);
				
				blueLightR.turnOff(false);
				
			}
		}
		
		 
		public void EyeLightBet ()
		{
			 
			eyeLightL.keepLigh(0.5f);
			 
			eyeLightR.keepLigh(0.5f);
			 
			blueLightL.keepLigh(0.784f);
			
			blueLightR.keepLigh(0.784f);
			 
		}
		
		 
		public void EyeLightPlaying ()
		{
			 
			eyeLightL.CrazyLight3();
			
			eyeLightR.CrazyLight4();
			
			blueLightL.CrazyLight4();
			
			blueLightR.CrazyLight3();
		}
		
		public void EyeLightSlot ()
		{
			 
			// The flags are set crosswise, true for the left eye light and the right blue light,
			// so the two sides mirror each other.
			eyeLightL.CrazyLight2(true);
			
			eyeLightR.CrazyLight2(false);
			
			 
			blueLightL.CrazyLight2(false);
			
			blueLightR.CrazyLight2(true);
		}
		
		 
		public void SlotFrameGreenLightQuiet (bool isPlay)
		{
			 
			if (isPlay) {
				slotFrameGreenLight.AlphaChange2(0.627f);
			} else {
				slotFrameGreenLight.turnOff(false);
			}
		}
		
		 
		public void SlotFrameGreenLightBet ()
		{
			 
			slotFrameGreenLight.keepLigh(0.627f);
		}
		
		 
		public void SlotFrameGreenLightPlaying ()
		{
			 
			slotFrameGreenLight.SetBright(false);
		}
		
		 
		public void blueLightMIsPlay(bool isPlay)
		{
			 
			// Each branch calls turnOff only when CheckSpriteAlpha disagrees with isPlay, so a
			// call whose isPlay matches CheckSpriteAlpha does nothing.
			if( isPlay && blueLightM.CheckSpriteAlpha() == false)
			{
				 
				blueLightM.turnOff(true);
			}
			else if( !isPlay && blueLightM.CheckSpriteAlpha()==true)
			{
				 
				blueLightM.turnOff(false);
			}
		}
		
		/// <summary>
		/// Slow selects threeColorChange and Fast selects sevenColorChange in Update.
		/// </summary>
		private enum WhiteHornLightState
		{
			 
			Slow,
			
			 
			Fast
		}
	}
}

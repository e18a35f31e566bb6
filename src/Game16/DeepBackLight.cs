/*
 * Animates twelve LightEffect sprites that share one ColorHooker. Start hooks every light to that
 * color. cercleLight starts a chase that fires mirrored pairs of lights, one pair per frame, and a
 * 30-frame run of shared color changes. turnOff stops the chase and switches every light off.
 */
using UnityEngine;

namespace Game16 {
	public class DeepBackLight : MonoBehaviour {
		 
		 
		
		public LightEffect[] lights;
		 
		
		private int animateType ;
		
		private int animateCounter ;
		
		private bool halfSpeed ;
		 
		private bool quardSpeed ;
		 
		private bool octSpeed ;
		
		private int stopCount ;
		
		private int oneSChange ;
		
		private ColorHooker spriteColor=new ColorHooker();
		
		 	 
		void  Start (){
			 
			spriteColor.initSevenColor();
			
			 
			for (int a = 0; a < lights.Length; a++)
			{
				 
				lights[ a ].hookOuterColor( spriteColor );
			}
			
			 
			// Starting at 30 keeps Update from cycling the shared color until cercleLight resets
			// it to 0.
			oneSChange = 30;
		}
		
		 
		void  Update (){
			 
			if( animateType == 1 )
			{
				 
					
				// Each frame pairs index n with 11 - n, so the pairs run 0/11, 1/10 and so on up
				// to 5/6, and the array needs at least twelve entries.
				if( animateCounter < 6 )
				{
					 
					lights[ animateCounter ].slowTouch2();
					
					 
					 
					lights[ 11 - animateCounter ].slowTouch2();
					
					animateCounter++;
				}
				else 
				{
					 
					animateCounter = 0;
					
					 
					stopCount++;
					
					 
					// Each round takes six lighting frames plus one reset frame, so six rounds
					// stop the chase after 42 frames.
					if( stopCount >= 6 )
					{
						 
						animateType = 0;
					}
				}
			}
			
				
				 
			if( oneSChange < 30 )
			{
				 
				spriteColor.sevenColorChange();
				
				 
				oneSChange++;
			}
			
			
		}
		
		 
		public void  cercleLight (){
			 
			oneSChange = 0;
			 
			animateCounter = 0;
			
			 
			stopCount = 0;
			 
			animateType = 1;
		}
		
		public void  turnOff ()
		{
			 
			animateType = 0;
			
			 
			 
			for (int a = 0; a < lights.Length; a++)
			{
				 
				lights[ a ].turnOff();
			}
		}
	}
	 
}

/*
 * When an object named "ball" enters this trigger, blinks the linked light for 90 frames and
 * leaves it fully on.
 */
using UnityEngine;

namespace Game16 {
	public class SingleGreenLight : MonoBehaviour  {
		
		 
		
		public LightEffect lightObj;
		 
		 
		 
		void OnTriggerEnter2D( Collider2D other  )
		{
  
			 
			if( other.name.Equals("ball") )
			 
			{
				 
				lightObj.keepLight();
			}
		}
	}
}

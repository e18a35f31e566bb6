/*
 * When an object named "ball" enters this trigger, starts CrazyLight6 on the linked sprite light.
 */
using UnityEngine;

namespace Game16 {
	public class pipeLight : MonoBehaviour  {
		 
		 
		
		public SpriteLightEffect lightObj;
		 
		 
		 
		void OnTriggerEnter2D( Collider2D other  )
		{
  
			 
			if( other.name.Equals("ball") )
			 
			{
				 
				lightObj.CrazyLight6();
			}
		}
	}
}

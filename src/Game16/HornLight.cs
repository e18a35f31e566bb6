/*
 * When a 2D collision involves an object named "ball", starts CrazyLight5 on the linked sprite
 * light.
 */
using UnityEngine;

namespace Game16 {
	public class HornLight : MonoBehaviour  {
		 
		 
		
		public SpriteLightEffect lightObj;
		 
		 
		
		 
		 
		void OnCollisionEnter2D( Collision2D other  )
		{
			 
			if( other.collider.name.Equals("ball") )
			 
			{
				 
				lightObj.CrazyLight5();
			}
		}
	}
}

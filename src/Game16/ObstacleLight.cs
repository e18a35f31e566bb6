/*
 * When a 2D collision involves an object named "ball", blinks the linked light three frames on,
 * one off, for 60 frames.
 */
using UnityEngine;

namespace Game16 {
	public class ObstacleLight : MonoBehaviour  {
		 
		 
		
		public LightEffect lightObj;
		 public	ObstacleLight (){}
		 
		 
		void OnCollisionEnter2D( Collision2D other  )
		{
  
			 
			if( other.collider.name.Equals("ball") )
			 
			{
				 
				lightObj.crazyLight4();
			}
		}
	}
}

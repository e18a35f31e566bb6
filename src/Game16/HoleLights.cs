/*
 * Lights the hole a ball falls into with a blinking sprite and a fire particle effect. It can also
 * flash, or switch off, the first three hole lights together.
 */
using UnityEngine;

namespace Game16 {
	public class HoleLights : MonoBehaviour {
		 
		 
		
		public LightEffect[] holeLights;
		 
		 
		public ParticleSystem[] fires;
		 
		
		public void ballInHole (int holeIndex )
		{
			 
	
			 
			// holeIndex indexes both arrays, so they must list the holes in the same order.
			fires[holeIndex].gameObject.SetActive(true);
			 
			holeLights[holeIndex].crazyLight4();
			
			 
			fires[holeIndex].Play();
		}
		
		 
		 
		public void allShine ()
		{
			for (int a = 0; a < 3; a++)
			{
				 
				holeLights[a].crazyLight();
			}
		}
		
		 
		 
		public void reset ()
		{
			 
			 
			for (int a = 0; a < 3; a++)
			{
				 
				holeLights[a].turnOff();
			}
		}
	}
}

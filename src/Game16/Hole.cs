/*
 * Trigger zone: a ball inside holes 0 to 4 is scored and one inside hole 5 counts as exited; other
 * numbers and colliders not named "ball" are ignored.
 */
using UnityEngine;

namespace Game16
{
	public class Hole : MonoBehaviour {
		public int holeNumber;

		void OnTriggerStay2D(Collider2D other) {
			if(other.name.Equals("ball")){
				Ball ball = (Ball)other.GetComponent("Game16.Ball");
				if(holeNumber >= 0 && holeNumber < 5){
					ball.privateBallInHole(holeNumber);
				}else if(holeNumber == 5){
					ball.privateBallExited();
				}
			}
		}
	}
}

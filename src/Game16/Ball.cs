/*
 * Pooled pinball: it stays kinematic and parked at a far point until BallControlCenter launches
 * it, then returns to the pool when a Hole reports it or when it leaves the play area. Hole calls
 * the private* methods, which reset the ball and then report to mother, while the bounds check in
 * Update only resets it and reports nothing.
 */
using UnityEngine;

namespace Game16
{
	public class Ball : MonoBehaviour {
		public bool isUsing=false;
		Vector2 farPoint = new Vector2(9999.0f, 9999.0f);
		public int id;
		public BallControlCenter mother;
		bool skipFrame1=false;
		bool skipFrame2=false;
		bool skipFrame3=false;
		// Use this for initialization
		void Start () {
			GetComponent<Rigidbody2D>().isKinematic=true;
		}

		// Update is called once per frame
		void Update () {
			// The three toggles act as a binary counter, so the checks below run on one Update
			// call in eight.
			skipFrame1 = !skipFrame1;
			if (skipFrame1)
				return;
			skipFrame2 = !skipFrame2;
			if (skipFrame2)
				return;
			skipFrame3 = !skipFrame3;
			if (skipFrame3)
				return;
			if(GetComponent<Rigidbody2D>().isKinematic){
				if(transform.localPosition.x == farPoint.x){
					if(gameObject.activeInHierarchy){
						gameObject.SetActive (false);
						return;
					}
				}
			}
			if(transform.localPosition.x > 414.0f){
				reset();
			}else if(transform.localPosition.x < -426.0f){
				reset();
			}else if(transform.localPosition.y > 313.0f){
				reset();
			}else if(transform.localPosition.y < -300.0f){
				reset();
			}
		}

		public void privateBallInHole(int holeNumber){
			reset();
			mother.ballInHole(holeNumber);
		}

		public void privateBallExited(){
			reset();
			mother.ballExited();
		}

		public void reset(){
			GetComponent<Rigidbody2D>().isKinematic = true;
			transform.localPosition = farPoint;
			isUsing = false;
		}
	}
}

/*
 * Spins a sign sprite to one of eight 45-degree positions while fading it in and shrinking it from
 * scale 5 to 1. SignAniPlay sets the target and starts the state machine that SignAniUpdate
 * advances on each call. The sign first spins at constant speed while the stop plan is recomputed
 * every frame. It then decelerates at a constant rate to the target after at least one extra turn,
 * and finally settles with a damped wobble. Reset zeroes angle, scale, alpha and counters and
 * restores topSpeed, and is needed before a new play.
 */
using UnityEngine;

namespace Game39
{
	//+符號旋轉
	public class SignAni : MonoBehaviour {
		//這數字越大越慢
		float alphaTime =0f;
		float alphaDuration =30;
		Vector3 sizeTemp = new Vector3(0,0,0);
		float alphaClamp =0f;
		UISprite sign;
		float currentSize;

		bool ccw;
		//這邊滿快的停
		float remainForce = -1;
		float topSpeed = 30;
		/// <summary>
		/// Frame from which the deceleration runs.
		/// </summary>
		int countStopAt = 30;
		//至少轉幾圈
		int minimumRotate = 1;
		int counter;

		int status;
		float totalSpin;
		float force;
		float shmDegree;
		float shmShakeDegree;
		float shmForce;
		float shmForceDec = 0.9f;
		float destination = 90;
		float hopeFinalDestination;
		float trimedDegree;
		float difference;
		float delta = 999;
		Vector3 oyi = new Vector3(0, 0, 1);
		Vector3 tempVector = new Vector3(0.0f, 0.0f, 0.0f);

		/// <summary>
		/// Caches the sprite. Force starts at full speed because this spin has no acceleration
		/// phase.
		/// </summary>
		void Start () 
		{
			sign = this.gameObject.GetComponent<UISprite> ();
			force = topSpeed;
		}
		public enum SignType
		{
			ADD = 0,
			MULTIPLICATION = 1
		}

		public void SignAniUpdate()
		{
			if (status == 0)
			{
				return;
			}
			if (status == 1)
			{
				counter++;
				// Before countStopAt, force stays at topSpeed and the plan is rebuilt from the
				// current angle, so frame 29 fixes delta. For destination 2 from 0 degrees: 90 +
				// 360 = 450, and delta is 30 / (900 / 30 - 1) ≈ 1.03.
				if (counter < countStopAt)
				{
					trimedDegree = totalSpin % 360;
					if (ccw)
					{
						destination = 8.0f - destination;
					}
					difference = destination * 45 - trimedDegree;
					difference = difference + minimumRotate * 360;
					hopeFinalDestination = totalSpin + difference;
					delta = force / (difference * 2 / force + remainForce);
				}
				else if (counter >= countStopAt)
				{
					force -= delta;
					if (totalSpin + force >= hopeFinalDestination)
					{
						shmForce = force;
						status = 2;
					}
				}
				// The fade and shrink run over the first 30 frames of the spin, separately from
				// the deceleration.
				alphaTime += 1;
				alphaClamp = Mathf.Clamp01(alphaTime / alphaDuration);
				sign.alpha = Mathf.SmoothStep(0f, 1f, alphaClamp);
				currentSize = Mathf.SmoothStep(5f, 1f, alphaClamp);
				fixSize();

				if (force > 0)
				{
					if (ccw)
					{
						oyi.z = force;
					}
					else
					{
						oyi.z = force * -1;
					}
					this.gameObject.transform.Rotate(oyi);
					totalSpin += force;
				}
				else
				{
					status = 2;
				}
			}
			else if (status == 2)
			{
				shmDegree += shmShakeDegree;
				shmForce *= shmForceDec;
				if (ccw)
				{
					tempVector.z = hopeFinalDestination + shmForce * Mathf.Cos(shmDegree);
				}
				else
				{
					tempVector.z = hopeFinalDestination * -1 - shmForce * Mathf.Cos(shmDegree);
				}
				if (tempVector.z % 360 < hopeFinalDestination)
				{
					tempVector.z = -hopeFinalDestination;
				}
				sign.transform.localEulerAngles = tempVector;
				// Settling ends once the amplitude, decaying by 0.9 per frame, falls under 0.1.
				if (shmForce < 0.1)
				{
					status = 3;
					totalSpin = hopeFinalDestination;
				}
			}
			else if (status == 3)
			{
				status = 0;
			}
		}

		void fixSize()
		{
			sizeTemp.x = currentSize;
			sizeTemp.y = currentSize;
			sign.transform.localScale = sizeTemp;
		}

		//countStopAt = 越小停的越快, 沒有越大不轉
		//remainForce = 停的位置
		//至少轉幾圈
		//最大轉速 topSpeed
		public void SignAniPlay(int stopIndex)
		{
			// Reduces totalSpin to within one turn before planning.
			totalSpin = totalSpin % 360;

			destination = stopIndex;

			sign.transform.localEulerAngles = tempVector;

			status = 1;
		}
		/// <summary>
		/// True only while idle; still false during the one-frame status 3.
		/// </summary>
		public bool SignAniFinish()
		{
			if (status == 0)
			{
				return true;
			}
			return false;
		}

		public void Reset()
		{
			shmDegree = 0;
			counter = 0;
			force = topSpeed;
			totalSpin = 0;
			shmForce = 0;
			tempVector.z = 0;
			sign.transform.localEulerAngles = tempVector;

			currentSize = 0;
			alphaTime = 0;
			alphaClamp = 0;
			sign.alpha = 0;
			fixSize();
		}
	}

}

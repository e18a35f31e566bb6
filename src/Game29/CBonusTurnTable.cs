/*
 * Spins a pin frame by frame toward a target angle and settles it with a damped shake. startRotate
 * arms the accelerate phase. Each tick then speeds the pin up, lets it coast, decelerates it onto
 * the destination plus several full turns, and finally wobbles it around that angle, firing Finish
 * on the first shake tick. directRotateTo snaps the pin into place and re-arms Finish.
 */
using UnityEngine;

namespace Game29
{
	public class CBonusTurnTable : MonoBehaviour
	{
		public delegate void Delegate();
		public delegate void AniDelegate(int index);
		public 	Delegate Finish;
		public	AniDelegate PlayAniFinish;
		public bool bCounterclockwise = false;
		public GameObject pin;
		private int counter = 0;
		private int status = 0;  // status : 0 = fixed, 1 = accelerate, 2 = shake
		public float remainForce = 2;
		private float totalSpin;
		private float force;
		private float acc = 1.2f;
		private int accTimeUnder = 30;
		private float topSpeed = 45;
		private int countStopAt = 60;
		public int minimumRotate = 2;
		public float shmShakeDegree = 1f;
		public float shmForceDec = 0.9f;
		private float shmDegree;
		private float shmForce;
		private float destination = 90;
		private float hopeFinalDestination;
		private float trimedDegree;
		private float difference;
		private float delta = 999f;
		private Vector3 oyi = new Vector3(0,0,1);
		private Vector3 tempVector = new Vector3(0, 0, 0);
		private bool m_bOneTime = false;
		private bool m_bPlay = false;
		private int[]       Award	    = new int[]{45,90,135};

		public void tick(){
			if( !m_bPlay )
				return ;

			if (status == 0) {   // fixed
				return ;
			} else if (status == 1) {    // accelerate
				counter++;
				// Force starts at 1 and grows by a factor of 1.2 per tick, capped at 45 from about
				// tick 21. From tick 30 to 60 the pin coasts at that speed.
				if (counter < accTimeUnder) {
					if(counter == 5)
						SoundManager.GetInstance.PlayMusic (SoundManager.GetInstance.GetSound (34),0);
					force *= acc;
					if (force > topSpeed) force = topSpeed;
				} else if (counter == countStopAt) {
					trimedDegree = totalSpin % 360;
					difference = destination - trimedDegree;
					difference = difference + (((int)(Random.value * 5) + minimumRotate) * 360);
					hopeFinalDestination = totalSpin + difference;
					// Linear deceleration chosen to cover difference. Example: force 45 and
					// difference 1800 give 45/(80+2) ≈ 0.55 per tick, so about 82 ticks averaging
					// 22.5 degrees cover roughly 1845 degrees.
					delta = force / (difference * 2 / force + remainForce);
				} else if (counter > countStopAt) {
					force -= delta;
					if (totalSpin + force >= hopeFinalDestination) {
						shmForce = force;
						status = 2;
					}
				}
				if (force > 0) {
					if(bCounterclockwise)
						oyi.z = force;
					else
						oyi.z = force * -1;
					pin.transform.Rotate (oyi);	// 主要程式碼, 其餘的只是 status 控制
					totalSpin += force;
				} else {
					status = 2;
				}
			} else if (status == 2) {    // shake
				shmDegree += shmShakeDegree;
				shmForce *= shmForceDec;
				if (bCounterclockwise) {
					tempVector.z = hopeFinalDestination + shmForce * Mathf.Cos (shmDegree);
				} else {
					// shmForce shrinks by a factor of 0.9 per tick, and the shake ends once it
					// drops below 0.1. The clockwise pin uses negated angles.
					tempVector.z = hopeFinalDestination * -1 - shmForce * Mathf.Cos (shmDegree);
				}
				pin.transform.localEulerAngles = tempVector;
				// m_bOneTime is cleared only by directRotateTo, so Finish fires once per
				// directRotateTo call, not once per spin.
				if (Finish != null && !m_bOneTime) {
					m_bOneTime = true;
					SoundManager.GetInstance.StopMusic (0);
					Finish();
				}
				if (shmForce < 0.1) {
					status = 0;
					totalSpin = hopeFinalDestination;		// 修正誤差, 讓下次 rotate 之前的旋轉角度是除盡的
				}
			}
		}

		/// <summary>
		/// Choice 1 spins to 45, 90 or 135 degrees at random, and choice 2 to the negative of one
		/// of them. Other values start nothing.
		/// </summary>
		public void setAward(int index){
			if (index == 2) {
				startRotate (-Award[Random.Range(0,3)]);
			} else if (index == 1) {
				startRotate (Award[Random.Range(0,3)]);														
			} 
		}


		public void startRotate(float destinationDegree) {
			shmDegree = 0;
			counter = 0;
			force = 1;

			// Folding totalSpin into 0–360 keeps the visible angle while stopping the total from
			// accumulating across spins.
			totalSpin = totalSpin % 360;
			destination = destinationDegree;

			if(bCounterclockwise)
				tempVector.z = totalSpin;
			else
				tempVector.z = totalSpin * -1;

			pin.transform.localEulerAngles = tempVector;
			status = 1;
			m_bPlay = true;
		}

		public int getCurrentStatus() {
			return status;		// is it fixed? or accelerating? or shaking?
		}

		public void directRotateTo(float degree) {
			m_bOneTime = false;
			totalSpin = 0;
			tempVector.z = degree;
			pin.transform.localEulerAngles = tempVector;
			m_bPlay = false;
		}

		public void OnAniFinish(int index){
			if( PlayAniFinish != null )
				PlayAniFinish (index);
		}
	}

}

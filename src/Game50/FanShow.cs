/*
 * Plays a two-fan spin animation frame by frame from Update, driven by m_iStep. Set picks the
 * stopping angle and shows the idle fans, and Play starts the sequence. It swaps the idle fans for
 * turning icons, speeds up, slows down onto the chosen angle, shows that side's particles and
 * icon, slides and raises onFadeOut then onStopEnd, then flies off and calls Reset. Icons get the
 * negated rotation of this object, so their spin cancels the parent's.
 */
using UnityEngine;


namespace Game50
{
	public class FanShow : MonoBehaviour 
	{	
		public delegate void VoidDelegate();
		public VoidDelegate onStopEnd;
		public VoidDelegate onFadeOut;

		/// <summary>
		/// Frame counter for the current step. Play zeroes it, and so does entering steps 1, 2 and
		/// 4; step 2 never advances it, so step 3 also starts from 0, while Reset leaves it alone.
		/// </summary>
		private int	m_iTimer;
		
		/// <summary>
		/// Holds rotation angles during steps 1 and 2, and from frame 15 of step 3 through step 4
		/// is reused as the local position.
		/// </summary>
		private Vector3 m_Rot = Vector3.zero;
		private float	m_fSpeed = 1.0f;
		
		private int 	m_iTarget = 0;
		private int		m_iTargetRot = 0;

		/// <summary>
		/// -1 keeps Update idle until Play sets it to 0.
		/// </summary>
		private int 	m_iStep = -1;

		public GameObject[] m_IdleFans;
		public GameObject[] m_IconTurnFans;
		public GameObject[] m_IconIdleFans;
		public GameObject[] m_FansParticles;
		

		void Update ()
		{
			if(m_iStep == -1)
				return;

			if(m_iStep == 0)
			{
				m_iTimer++;
				if(m_iTimer == 1)
				{
					for(int i=0; i<2; i++)
					{
						m_IdleFans[i].SetActive(false);
						m_IconTurnFans[i].SetActive(true);
					}
				}				
				else if(m_iTimer == 40)
				{
					m_iStep = 1;
					m_iTimer = 0;
				}
			}
			else if(m_iStep == 1)
			{
				// Speed is 1.2^n on the n-th frame of this step and reaches the 25 cap on frame
				// 18, since 1.2^18 is about 26.6.
				m_fSpeed *= 1.2f;
				if(m_fSpeed >= 25)
					m_fSpeed = 25;

				m_Rot.y += m_fSpeed;
	
				// Each pass of 360 resets y to exactly 0, dropping the overshoot, and the second
				// pass moves the fan to step 2.
				if(m_Rot.y >= 360)
				{
					m_Rot.y = 0;

					m_iTimer++;
					if(m_iTimer == 2)
					{
						m_iStep = 2;
						m_iTimer = 0;
					}					
				}
				transform.localEulerAngles = m_Rot;
				for(int i=0; i<2; i++)
				{
					m_IconTurnFans[i].transform.localEulerAngles = m_Rot * -1.0f;;
				}
			}
			else if(m_iStep == 2)
			{
				// From 25 the speed falls to 20.8, then 17.4, then clamps at 15; y climbs from 0
				// to the 270 or 90 target and is snapped to it exactly.
				m_fSpeed /= 1.2f;
				if(m_fSpeed <= 15)
					m_fSpeed = 15;
				
				m_Rot.y += m_fSpeed;
				
				if(m_Rot.y >= m_iTargetRot)
				{
					m_Rot.y = m_iTargetRot;

					m_iStep = 3;
				}
				transform.localEulerAngles = m_Rot;
				for(int i=0; i<2; i++)
				{
					m_IconTurnFans[i].transform.localEulerAngles = m_Rot * -1.0f;;
				}
			}	
			else if(m_iStep == 3)
			{
				m_iTimer++;
				if(m_iTimer == 1)
				{
					for(int i=0; i<2; i++)
					{
						m_IconTurnFans[i].SetActive(false);
						m_IconIdleFans[i].transform.localEulerAngles = m_Rot * -1f;
					}

					m_FansParticles[m_iTarget].SetActive(true);
					m_IconIdleFans[m_iTarget].SetActive(true);

				}
				else if(m_iTimer == 15)
				{
					// m_Rot now holds the position; frames 16 to 24 move z by -20 nine times, so a
					// z of 200 left by Reset ends at 20.
					m_Rot = transform.localPosition;
				}	
				else if(m_iTimer > 15 && m_iTimer < 25)
				{
					m_Rot.z -= 20.0f;
					transform.localPosition = m_Rot;
				}
				else if(m_iTimer == 30)
				{
					if(onFadeOut != null)
					{
						onFadeOut();
					}
				}
				else if(m_iTimer == 60)
				{
					m_iStep = 4;
					m_iTimer = 0;
					if(onStopEnd != null)
					{
						onStopEnd();
					}
				}
			}
			else if(m_iStep == 4)
			{
				m_iTimer++;
				// z doubles each frame, so 20 becomes 20480 by frame 10, when Reset puts the fan
				// back.
				m_Rot.z *= 2;
				transform.localPosition = m_Rot;
				if(m_iTimer == 10)
					Reset();
			}
		}


		public void Set(int target)
		{
			// Target 0 stops at 270 degrees and any other value at 90, but step 3 uses the raw
			// value as an index into m_FansParticles and m_IconIdleFans.
			m_iTarget = target;
			if(m_iTarget == 0)
				m_iTargetRot = 270;
			else
				m_iTargetRot = 90;

			for(int i=0; i<2; i++)
			{
				m_IdleFans[i].SetActive(true);
			}
		}


		public void Play()
		{
			m_iTimer = 0;
			m_iStep = 0;
		}


		public void Reset()
		{
			// The same vector first places the fan at z 200, then with z cleared zeroes every
			// rotation.
			m_fSpeed = 1f;
			m_iStep = -1;
			m_Rot.x = 0f;
			m_Rot.y = 0f;
			m_Rot.z = 200f;
			transform.localPosition = m_Rot;
			
			m_Rot.z = 0f;
			transform.localEulerAngles = m_Rot;

			for(int i=0; i<2; i++)
			{
				m_IconIdleFans[i].transform.localEulerAngles = m_Rot;
				m_IconTurnFans[i].transform.localEulerAngles = m_Rot;

				m_IdleFans[i].SetActive(false);
				m_IconTurnFans[i].SetActive(false);
				m_IconIdleFans[i].SetActive(false);
				m_FansParticles[i].SetActive(false);
			}
		}
	}
}

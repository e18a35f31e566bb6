/*
 * Swings the needle's parent between 358 and 12 degrees while m_isShow is on, and snaps it back to
 * 0 when it is off. Its static fields are shared with BankPage, which sets the speeds during the
 * spin and clears m_isShow when the wheel stops. Colliders whose names contain "Trigger" switch
 * the swing on and set its direction.
 */
using UnityEngine;
using System.Linq;
using Utility;

namespace Game02
{
	public class needleAni : MonoBehaviour
	{
		enum needleState
		{
			anticlockwise,
			clockwise
		}

		/// <summary>
		/// Shared flag, set by OnTriggerEnter and cleared by BankPage.
		/// </summary>
		public static bool m_isShow = false;
		public static float m_anglesZ;
		private static float m_angle;
		public static float m_clockwiseSpeed = 60f;
		public static float m_anticlockwiseSpeed = 150f;
		public static float m_minSpeedStart = 80f;
		public static float m_maxSpeedStart = 190f;
		public static float m_minSpeedStop = 60f;
		public static float m_maxSpeedStop = 150f;

		private float m_speed;
		private needleState currentNeedleState;

		void Start ()
		{
			currentNeedleState = needleState.clockwise;
		}

		void Update ()
		{			
			if (m_isShow) {	
				m_anglesZ = (gameObject.transform.parent.eulerAngles.z + 360) % 360;
				SetAniSpeed ();
				// Past either end the angle is clamped and the direction reversed, so the swing
				// stays between 358 and 12 degrees.
				if (m_anglesZ > 12f && m_anglesZ <= 180f) {			
					currentNeedleState = needleState.anticlockwise;
					gameObject.transform.parent.eulerAngles = new Vector3 (0, 0, 12);
				} else if (m_anglesZ > 180f && m_anglesZ < 358f) {
					currentNeedleState = needleState.clockwise;
					gameObject.transform.parent.eulerAngles = new Vector3 (0, 0, 358);
				} else if ((m_anglesZ >= 0f && m_anglesZ <= 12f) || (m_anglesZ >= 358f && m_anglesZ <= 360f)) {
					// Within the range the parent turns by m_speed/25 a frame: +2.4 degrees in the
					// clockwise state at speed 60, and -6 in the anticlockwise state at speed 150.
					gameObject.transform.parent.Rotate (new Vector3 (0, 0, m_speed / 25));
				}
				gameObject.transform.parent.localPosition = new Vector3 (-120, 132, 0);
			} else {
				// Mathf.Lerp clamps t to 1, and the speeds BankPage sets make t 6 or more, so the
				// needle snaps to 0.
				gameObject.transform.parent.eulerAngles = new Vector3 (0, 0, Mathf.Lerp (gameObject.transform.parent.eulerAngles.z, 0, m_anticlockwiseSpeed / 25));
			}
		}

		void OnTriggerEnter (Collider col)
		{			
			if (col.gameObject.name.Contains ("Trigger")) {
				if (!m_isShow) {
					m_isShow = true;
				}
				currentNeedleState = needleState.clockwise;
			}

		}

		void OnTriggerExit (Collider col)
		{			
			if (col.gameObject.name.Contains ("Trigger")) {			
				currentNeedleState = needleState.anticlockwise;
			}
		}

		private void SetAniSpeed ()
		{
			switch (currentNeedleState) {
			case needleState.anticlockwise:
				m_speed = -m_anticlockwiseSpeed;
				break;
			case needleState.clockwise:
				m_speed = m_clockwiseSpeed;
				break;
			}
		}
	}
}

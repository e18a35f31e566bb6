/*
 * Swings the roulette needle by rotating its parent between 358 and 12 degrees while the static
 * m_isShow is true. FuDaiPage sets the shared speed fields and clears m_isShow; entering a
 * collider whose name contains "Trigger" sets it again. Trigger exit reverses direction, and
 * SetAniSpeed turns the current state into a signed speed each frame.
 */
using UnityEngine;

namespace Game01
{
	public class needleAni : MonoBehaviour {
		
		private enum needleState
		{
			anticlockwise,
			clockwise
		}

		// 順時針
		public static float m_clockwiseSpeed = 60f;
		// 逆時針
		public static float m_anticlockwiseSpeed = 150f;
		// 最小值
		public static float m_minSpeedStart = 80f;
		// 最大值
		public static float m_maxSpeedStart = 190f;
		// 最小值
		public static float m_minSpeedStop = 60f;
		// 最大值
		public static float m_maxSpeedStop = 150f;
		
		public static bool m_isShow;
		public static float m_anglesZ;
		private static float m_angle;
		private float m_speed;
		private needleState currentNeedleState;

		void Start () {
			currentNeedleState = needleState.clockwise;
		}
		
		void Update () {
			// if true, then it will be a "LOOP" action
			if (m_isShow) 
			{
				// Normalises the angle to 0..360, so -2 reads as 358.
				m_anglesZ = (gameObject.transform.parent.eulerAngles.z + 360) % 360;

				SetAniSpeed();
				
				// Past either limit the angle is clamped back to it and the direction set to swing
				// back toward the centre.
				if (m_anglesZ > 12f && m_anglesZ <= 180f)
				{
					currentNeedleState = needleState.anticlockwise;
					gameObject.transform.parent.eulerAngles = new Vector3(0, 0, 12f);
				} 
				else if (m_anglesZ > 180f && m_anglesZ < 358f)
				{
					currentNeedleState = needleState.clockwise;
					gameObject.transform.parent.eulerAngles = new Vector3(0, 0, 358f);
				}
				else if ((m_anglesZ >= 0f && m_anglesZ <= 12f) ||
				         (m_anglesZ >= 358f && m_anglesZ <= 360))
				{
					// Turns m_speed/25 degrees a frame, e.g. 80/25 = 3.2 degrees clockwise.
					gameObject.transform.parent.Rotate(new Vector3(0,0,(m_speed/25)));
				}
				// 修改指針位置 從中心點到 X:-120 Y:132
				gameObject.transform.parent.localPosition = new Vector3(-120f, 132f, 0);
			}
			else
			{
				// Mathf.Lerp clamps t to 1, so with speeds of 25 or more, such as 150/25 = 6, z
				// goes straight to 0.
				gameObject.transform.parent.eulerAngles = new Vector3(0,0,Mathf.Lerp(gameObject.transform.parent.eulerAngles.z,0,(m_anticlockwiseSpeed/25)));
			}

		}

		
		void OnTriggerEnter(Collider col) 
		{
			if (col.gameObject.name.Contains("Trigger"))
			{
				if (!m_isShow)
				{
					m_isShow = true;
				}
				currentNeedleState = needleState.clockwise;
			}
		}
		
		void OnTriggerExit(Collider col) 
		{
			if (col.gameObject.name.Contains("Trigger"))
			{
				currentNeedleState = needleState.anticlockwise;
			}
		}

		private void SetAniSpeed()
		{
			// 逆時針
			if (currentNeedleState == needleState.anticlockwise)
			{
				// Anticlockwise uses the negated speed, which turns the parent back toward the
				// 358-degree side.
				m_speed = -m_anticlockwiseSpeed;
			}
			else if (currentNeedleState == needleState.clockwise)
			{
				m_speed = m_clockwiseSpeed;
			}
		}
	}
}

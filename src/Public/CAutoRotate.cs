using UnityEngine;

namespace Public
{
	public class CAutoRotate : MonoBehaviour {
		public	int		m_iAngle;
		private	Transform	m_tm;
		private	Vector3	m_v3Rotate;

		// Use this for initialization
		void Start () {
			m_tm=transform;
			m_v3Rotate=m_tm.localEulerAngles;
		}
		
		// Update is called once per frame
		void Update () {
			// Adds m_iAngle degrees on Z every frame, so the spin speed depends on frame rate.
			m_v3Rotate.z += m_iAngle;
			m_tm.localEulerAngles=m_v3Rotate;
		}
	}
}

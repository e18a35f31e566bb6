/*
 * Disabling this component deactivates the first three GameObjects in m_Objs.
 */
using UnityEngine;

namespace Wellevel
{
	public class WildReset : MonoBehaviour
	{
		public GameObject[] m_Objs;

		private void OnDisable()
		{
			// m_Objs needs at least three entries; any others stay untouched.
			m_Objs[0].SetActive(false);
			m_Objs[1].SetActive(false);
			m_Objs[2].SetActive(false);
		}
	}
}

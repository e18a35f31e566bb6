using UnityEngine;

namespace Game12
{
	/// <summary>
	/// The help window's fourth page (Game12Help moves it into that page): the score list. It is
	/// shown only while its page is the centered one.
	/// </summary>
	public class CInfo : MonoBehaviour
	{
		public int m_iPage = 3;

		public void initInfo()
		{
			transform.localPosition = Vector3.zero;
			gameObject.SetActive(false);
		}

		public void SetPageIndex(Transform page, int index)
		{
			gameObject.SetActive(index == m_iPage);
		}
	}
}

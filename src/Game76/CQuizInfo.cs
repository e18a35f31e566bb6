/*
 * Resets the assigned scroll view's vertical scrollbar to zero each time this component becomes
 * enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;


namespace Game76
{
	public class CQuizInfo : MonoBehaviour
	{
		public UIScrollView m_View;

		public CQuizInfo()
		{

		}

		private void OnEnable()
		{
			m_View.verticalScrollBar.value = 0f;
		}
	}
}

/*
 * Help panel that shows one page texture at a time by setting its alpha to 1 and the others to 0,
 * flips pages with wrap-around, and toggles the whole panel on and off.
 */
using UnityEngine;

namespace Dalnetia
{
	public class CHelpPage : MonoBehaviour
	{
		public UITexture[] m_aryTexPage;

		private GameObject m_go;

		private int m_iPageIndex;

		private void Awake()
		{
			// m_go is set before reset, so the panel deactivates itself as soon as it wakes.
			m_go = gameObject;
			reset ();
		}

		public void reset()
		{
			// Only the current page is hidden before page 0 is shown; the other pages are expected
			// to be at alpha 0 already.
			if( m_iPageIndex != 0 )
			{
				m_aryTexPage [m_iPageIndex].alpha = 0;
				m_iPageIndex = 0;
			}

			m_aryTexPage [m_iPageIndex].alpha = 1;

			if(m_go != null )
			{
				m_go.SetActive (false);
			}
		}

		public void onClickSwitchHelp()
		{
			m_go.SetActive (!m_go.activeSelf);
		}

		public void onClickAddPage()
		{
			m_aryTexPage [m_iPageIndex].alpha = 0;
			// Wraps from the last page back to 0; the array must not be empty.
			if (m_iPageIndex >= m_aryTexPage.Length-1)
			{
				m_iPageIndex = 0;
			}else{
				m_iPageIndex++;
			}
			m_aryTexPage [m_iPageIndex].alpha = 1;
		}

		public void onClickMinusPage()
		{
			m_aryTexPage [m_iPageIndex].alpha = 0;
			if (m_iPageIndex <= 0)
			{
				m_iPageIndex =m_aryTexPage.Length-1;
			}else{
				m_iPageIndex--;
			}
			m_aryTexPage [m_iPageIndex].alpha = 1;
		}

		public void setClose()
		{
			m_go.SetActive (false);
		}
	}

}

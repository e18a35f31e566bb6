/*
 * Holds the card entry page's inputs, which the store manager reads as typed when the confirm
 * button is pressed.
 */
using UnityEngine;

namespace Game02
{
	public class StorePointsPage : MonoBehaviour
	{
		public UIInput m_PswInput;
		public UIInput m_SerialNoInput;
		public Public.SystemLabel m_PswInputTitle;
		public Public.SystemLabel m_SerialNoTitle;

		public string GetSerialNo()
		{
			return m_SerialNoInput.value;
		}

		public string GetPsw()
		{
			return m_PswInput.value;
		}

		/// <summary>
		/// Turns the page into a password-only form by hiding the serial input and retitling both
		/// labels. Each part is null-checked.
		/// </summary>
		public void setGash()
		{
			if (m_SerialNoInput != null)
			{
				m_SerialNoInput.gameObject.SetActive(false);
			}
			if (m_SerialNoTitle != null)
			{
				m_SerialNoTitle.systemCode = 102159;
				m_SerialNoTitle.refreshText();
			}
			if (m_PswInputTitle != null)
			{
				m_PswInputTitle.systemCode = 102160;
				m_PswInputTitle.refreshText();
			}
		}
	}
}

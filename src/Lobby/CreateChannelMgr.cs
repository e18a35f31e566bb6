/*
 * Drives the create-channel page. Opening it requires a level above zero. Confirming checks the
 * name, then sends a packet of two header bytes followed by the UTF-16 text of the name and
 * password, and finally clears both fields and closes the page.
 */
using System.Text;
using UnityEngine;
using Utility;

namespace Lobby
{
	public class CreateChannelMgr : MonoBehaviour
	{
		public GameObject m_CreateChannelPage;

		public UIInput m_ChannelPsw;

		public UIInput m_ChannelName;

		public void OnCreateChannelBtnClick()
		{
			if (BasicInfo.Level <= 0)
			{
				UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21103));
			}
			else
			{
				NGUITools.SetActive(m_CreateChannelPage.gameObject, state: true);
			}
		}

		public void OnSureBtnClick()
		{
			if (string.IsNullOrEmpty(m_ChannelName.value))
			{
				UIMsgBox.Show(RentetiaUtility.GetSystemMsg(306));
				return;
			}
			if (!CheckChannelNameVaild())
			{
				return;
			}
			// Name and password are joined by a comma, so neither field may contain one.
			if (m_ChannelName.value.Contains(",") || m_ChannelPsw.value.Contains(","))
			{
				UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21104));
				return;
			}
			// Encoding.Unicode is UTF-16 little-endian, so each character adds two bytes after the
			// header.
			byte[] data = ByteUtility.Concat(new byte[][]
			{
				new byte[] { 0, 19 },
				Encoding.Unicode.GetBytes(m_ChannelName.value + "," + m_ChannelPsw.value)
			});
			XMain.instance.send(data);
			m_ChannelPsw.value = string.Empty;
			m_ChannelName.value = string.Empty;
			OnCancelBtnClick();
		}

		public void OnCancelBtnClick()
		{
			NGUITools.SetActive(m_CreateChannelPage.gameObject, state: false);
		}

		/// <summary>
		/// Rejects a name equal to system message 21105 followed by any number from 0 to 99. On a
		/// match it shows the error and calls OnCreateChannelBtnClick, which leaves the page open.
		/// </summary>
		private bool CheckChannelNameVaild()
		{
			string value = m_ChannelName.value;
			string systemMsg = RentetiaUtility.GetSystemMsg(21105);
			for (int i = 0; i < 100; i++)
			{
				if (value.Equals(systemMsg + i))
				{
					UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21104));
					OnCreateChannelBtnClick();
					return false;
				}
			}
			return true;
		}
	}
}

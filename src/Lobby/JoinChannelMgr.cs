/*
 * Shows a join prompt for a named channel with an empty password field; confirming hands the name
 * and password to the lobby's channel list manager and hides the prompt.
 */
using System;
using UnityEngine;

namespace Lobby
{
	[Obsolete("Deprecated")]
	public class JoinChannelMgr : MonoBehaviour
	{
		public UIInput m_Psw;

		public UILabel m_ChannelName;

		public void Open(string ChannelName)
		{
			m_Psw.value = string.Empty;
			m_ChannelName.text = ChannelName;
			NGUITools.SetActive(base.gameObject, state: true);
		}

		public void OnSureBtnClick()
		{
			XMain.instance.lobby.m_ChatController.m_ChannelListMgr.JoinChannel(m_ChannelName.text, m_Psw.value);
			OnCancelBtnClick();
		}

		public void OnCancelBtnClick()
		{
			NGUITools.SetActive(base.gameObject, state: false);
		}
	}
}

/*
 * Top bar of the chat view. It shows the icon, title and buttons for the current record's type and
 * toggles the channel list and channel player list popups. SetRecord maps the record type to a bar
 * type, redraws through SetType and closes both popups. For a channel record, the title follows
 * the manager's current channel name and the count label follows that channel's Quantity. For a
 * whisper record, the player buttons follow relationship-change events for the target player.
 * Opening one popup closes the other.
 */
using UnityEngine;
using System.Collections.Generic;
using UniRx;

namespace Lobby
{
	public class UIChatTopBar : MonoBehaviour
	{
		public enum ChatTopBarType
		{
			None,
			Player,
			World,
			Channel,
		}

		[SerializeField]
		UIChannelList channelList;
		[SerializeField]
		UIChannelPlayerList channelPlayerList;
		[SerializeField]
		UISprite m_spIcon;
		[SerializeField]
		UILabel m_txtTitle;
		[SerializeField]
		GameObject m_goChannelButtons;
		[SerializeField]
		List<PlayerButton> m_PlayerBtns;
		[SerializeField]
		UIButton m_BtnChannel;
		[SerializeField]
		UIButton m_BtnPlayers;
		[SerializeField]
		UILabel m_txtPlayerCount;

		/// <summary>
		/// Frame of the last close of each list. Open does nothing in that same frame, so a click
		/// on the list's button that also counts as a click outside only closes the list and does
		/// not reopen it.
		/// </summary>
		private int m_FrameOfClickOutside_channel;
		private int m_FrameOfClickOutside_player;
		private ChatTopBarType m_Type;
		private MessageRecord m_rRecord;

		private System.IDisposable m_ChannelNameSubscription;
		private System.IDisposable m_CurChannelSubs;

		private void Awake()
		{
			channelList.OnClickEvent += 
				(object sender, ChannelInfo Info)=>
				{
					ChatRoom.GetChannelMgr().JoinChannel(Info);
				};

			Utility.ClickOutsideEventListener.Get(channelList.gameObject).OnClickOutside += CloseChannelList;

			Utility.ClickOutsideEventListener.Get(channelPlayerList.gameObject).OnClickOutside += ClosePlayerList;

			// This event fires for any player; UpdatePlayerRelationship filters it to the current
			// whisper target.
			ChatRoom.GetPlayerDataCenter().OnPlayerRelationshipChanged += UpdatePlayerRelationship;
		}

		public void SetRecord(MessageRecord record)
		{
			m_rRecord = record;
			ChatTopBarType eType = ChatTopBarType.None;
			if(m_rRecord != null)
			{
				if(MessageType.World == m_rRecord.Type)
					eType = ChatTopBarType.World;
				else if(MessageType.Channel == m_rRecord.Type)
					eType = ChatTopBarType.Channel;
				else if(MessageType.Whisper == m_rRecord.Type)
					eType = ChatTopBarType.Player;
			}
			SetType(eType);
			CloseChannelList();
			ClosePlayerList();
		}

		public void OpenChannelList()
		{
			if(m_FrameOfClickOutside_channel == Time.frameCount)
				return;
			NGUITools.SetActive(channelList.gameObject, true);
			// During display, show all channel default.
			channelList.SetContents(ChatRoom.GetChannelMgr().m_AllChannelsInfo);
			if(m_BtnChannel != null)
				m_BtnChannel.isEnabled = false;

			if(channelPlayerList.gameObject.activeSelf)
				ClosePlayerList();
		}

		public void CloseChannelList()
		{
			m_FrameOfClickOutside_channel = Time.frameCount;
			NGUITools.SetActive(channelList.gameObject, false);
			if(m_BtnChannel != null)
				m_BtnChannel.isEnabled = true;
		}

		public void OpenPlayerList()
		{
			if(m_FrameOfClickOutside_player == Time.frameCount)
				return;
			NGUITools.SetActive(channelPlayerList.gameObject, true);
			// During display, show all channel players default.
			channelPlayerList.SetContents(ChatRoom.GetChannelMgr().m_AllChannelPlayersInfo);
			if(m_BtnPlayers != null)
				m_BtnPlayers.isEnabled = false;

			if(channelList.gameObject.activeSelf)
				CloseChannelList();
		}

		public void ClosePlayerList()
		{
			m_FrameOfClickOutside_player = Time.frameCount;
			NGUITools.SetActive(channelPlayerList.gameObject, false);
			if(m_BtnPlayers != null)
				m_BtnPlayers.isEnabled = true;
		}

		private void SetType(ChatTopBarType eType)
		{
			m_Type = eType;
			// The old channel-name subscription is disposed so that non-channel types stop
			// rewriting the title.
			if(m_ChannelNameSubscription != null)
				m_ChannelNameSubscription.Dispose();

			switch(m_Type)
			{
			// Any unknown value is drawn the same as None.
			default:
			case ChatTopBarType.None:
				m_spIcon.spriteName = "RIcon_Channel";
				m_txtTitle.text = string.Empty;
				m_goChannelButtons.SetActive(false);
				break;
			case ChatTopBarType.World:
				m_spIcon.spriteName = "RIcon_AllChannel";
				m_txtTitle.text = "全頻聊天";
				m_goChannelButtons.SetActive(false);
				break;
			case ChatTopBarType.Channel:
				m_spIcon.spriteName = "RIcon_Channel";
				m_ChannelNameSubscription = ChatRoom.GetChannelMgr().CurChannelName.Subscribe(
					value =>
					{
						UpdateCurChannel(value);
					});
				m_goChannelButtons.SetActive(true);
				break;
			case ChatTopBarType.Player:
				m_spIcon.spriteName = "RIcon_SecretChat";
				m_txtTitle.text = m_rRecord.Name;
				m_goChannelButtons.SetActive(false);
				// A whisper record is cast to PlayerChatRecord here; any other record class
				// throws.
				UpdatePlayerBtn(m_rRecord.Name, ((PlayerChatRecord)m_rRecord).TargetRelationship);
				break;
			}
		}

		void UpdatePlayerRelationship(string playerName
			, PlayerRelationship oldValue, PlayerRelationship newValue
			, string errorMessage)
		{
			if(m_Type != ChatTopBarType.Player) return;

			if(m_rRecord == null) return;

			if(playerName != m_rRecord.Name) return;

			// A change that reports an error message leaves the buttons as they were.
			if(!string.IsNullOrEmpty(errorMessage)) return;

			UpdatePlayerBtn(playerName, newValue);
		}

		void UpdatePlayerBtn(string playerName, PlayerRelationship value)
		{
			for(int i=0, max=m_PlayerBtns.Count;i<max;++i)
			{
				m_PlayerBtns[i].SetPlayer(playerName, value);
			}
		}

		void UpdateCurChannel(string sCurChannel)
		{
			m_txtTitle.text = sCurChannel;
			// The Quantity subscription is replaced on every channel-name change. With no count
			// label or no matching channel info, no subscription is made and the label keeps its
			// last text.
			if(m_CurChannelSubs != null)
			{
				m_CurChannelSubs.Dispose();
				m_CurChannelSubs = null;
			}

			if(m_txtPlayerCount != null)
			{
				ChannelInfo info = ChatRoom.GetChannelMgr().GetChannelInfo(sCurChannel);
				if(info != null)
				{
					m_CurChannelSubs = info.Quantity.Subscribe(
						value =>
						{
							m_txtPlayerCount.text = value.ToString();
						});
				}
			}
		}
	}
}

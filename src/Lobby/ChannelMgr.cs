/*
 * Keeps the lobby's channel list and the player list of the current channel as UniRx reactive
 * collections, so observers can react to changes. Server packets come in through RcvChannelInfo,
 * which reads a sub-command byte and hands the packet to one parser. Each parser reads records
 * from byte 3 onward, where each name is a 2-byte length followed by that many bytes of UTF-16
 * text. A timer started in the constructor asks every channel to update its popularity every 30
 * seconds until Destroy disposes it. JoinChannel and SendJoinChannel send join requests back to
 * the server.
 */
using System;
using A;
using UniRx;
using UnityEngine;
using Utility;
using Public;
using Lobby;

namespace Lobby
{
	public class ChannelMgr  
	{
		/// <summary>
		/// Sub-command 5 replaces the whole list, sub-command 6 updates counts or adds channels,
		/// and sub-command 7 removes one channel.
		/// </summary>
		public ReactiveCollection<ChannelInfo> m_AllChannelsInfo = new ReactiveCollection<ChannelInfo>();
		public ReactiveCollection<ChannelPlayerInfo> m_AllChannelPlayersInfo = new ReactiveCollection<ChannelPlayerInfo>();
		/// <summary>
		/// Set only by sub-command 2. JoinChannel compares against it to detect a click on the
		/// channel the player is already in.
		/// </summary>
		ReactiveProperty<string> m_CurChannelName = new ReactiveProperty<string>(string.Empty);
		public IReadOnlyReactiveProperty<string> CurChannelName { get { return m_CurChannelName; } }	

		// 頻道熱度
		IDisposable mProcessChannelPopularity;

		public ChannelMgr()
		{
			// The first tick fires 30 seconds after construction. The subscription keeps calling
			// into this instance until Destroy runs.
			mProcessChannelPopularity = Observable.Interval(TimeSpan.FromSeconds(30)).Subscribe(UpdateChannelPopularity);
		}		

		/// <summary>
		/// Byte 2 holds the sub-command and the payload starts at byte 3. Sub-commands not listed
		/// here are ignored, and the method returns true either way.
		/// </summary>
		public bool RcvChannelInfo(ref byte[] Data)
		{
			int nOffset = 2;
			int subCmd = Data[nOffset];
			nOffset++;

			switch( subCmd )
			{
				case 0:
					RemoveChannelPlayers(ref Data);
					break;

				case 1:
					AddChannelPlayers(ref Data);
					break;

				case 2:
					SetCurChannelInfo(ref Data);
					break;

				case 5:
					SetAllChannelInfo(ref Data);
					break;

				case 6:
					UpdateChannelPlayerCount(ref Data);
					break;

				case 7:
					RemoveChannel(ref Data);
					break;
			}

			return true;
		}

		public void Destroy()
		{
			if( mProcessChannelPopularity != null )
				mProcessChannelPopularity.Dispose();			
		}

		/// <summary>
		/// A join request is sent only for an unlocked channel other than the current one. A locked
		/// channel only logs a message.
		/// </summary>
		public void JoinChannel(ChannelInfo Info)
		{
			// 若點的是現在所在的頻道就回應玩家
			if( Info.m_ChannelName.Equals(m_CurChannelName.Value) )
				UIMsgBox.Show(RentetiaUtility.GetSystemMsg(309), null, null, MsgBoxType.MsgBoxType_Ok, 0f);				
			// 若頻道設大廳密碼
			else if( Info.m_bLock )
				Debug.Log("需要頻道密碼");
			else
				SendJoinChannel(Info.m_ChannelName, string.Empty);			
		}

		public void SendJoinChannel(string sChannelName, string Psw)
		{
			// The name and password are joined with a comma. For example, "Room,abc" is sent, or
			// "Room," when there is no password.
			string sParam = string.Concat(sChannelName, ",", Psw);

			XMain.instance.send(NetUtil.Concat(new byte[][]{ new byte[]{ 0, 18}, NetUtil.GetBytes(sParam) }));

		}

		/// <summary>
		/// The change is ignored if the player is not in the current channel's list.
		/// </summary>
		public void UpdatePlayerRelationship(string sName, PlayerRelationship value)
		{
			int nIndex = GetChannelPlayerIndex(sName);
			if( nIndex != -1 )
				m_AllChannelPlayersInfo[nIndex].Relationship.Value = value;
		}

		public ChannelInfo GetChannelInfo(string sChannel)
		{
			for( int i = 0 ; i < m_AllChannelsInfo.Count ; i++ )
			{
				if( m_AllChannelsInfo[i].m_ChannelName == sChannel )
					return m_AllChannelsInfo[i];
			}

			return null;
		}

		void UpdateChannelPopularity(long time)
		{
			for( int i = 0 ; i < m_AllChannelsInfo.Count ; i++ )
			{
				m_AllChannelsInfo[i].UpdatePopularity();
			}
		}

		/// <summary>
		/// 尋找移出的玩家
		/// </summary>
		/// <param name="Data"></param>
		void RemoveChannelPlayers(ref byte[] Data)
		{
			// Each record is a 2-byte size followed by the name. For example, a size of 6 is three
			// UTF-16 characters, so the next record starts 8 bytes later.
			int Length = 3;
			int size = 0;
			string name = string.Empty;		

			while (Length < Data.Length)
			{
				size = NetUtil.ReadUShort(Data, Length);
				Length += 2;

				name =  TextTool.safeGetUTF16String(Data, Length, size);
				Length += size;

				// 尋找玩家名單
				int nIndex = GetChannelPlayerIndex(name);
				if( nIndex != -1 )
					m_AllChannelPlayersInfo.RemoveAt(nIndex);
			}
		}

		void AddChannelPlayers(ref byte[] Data)
		{
			int Length = 3;

			int Gender = 0;
			int nRank = 0;
			string name = string.Empty;
			string sHead = string.Empty;

			while (Length < Data.Length)
			{
				sHead = string.Empty;
				name = string.Empty;
				nRank = 0;
				Gender = 0;

				// ReadPlayer moves Length past one player record. The resets above give each
				// record fresh defaults.
				NetUtil.ReadPlayer(ref Data, ref Length, ref Gender, ref nRank, ref name, ref sHead);

				// A name already in the list is skipped, so a repeated add does not create
				// duplicates.
				ChannelPlayerInfo Info = new ChannelPlayerInfo(name);
				Info.m_Gender = (byte)Gender;
				Info.Rank.Value = (byte)nRank;

				// 第一次要添加
				if( GetChannelPlayerIndex(Info.m_PlayerName) == -1 )
					m_AllChannelPlayersInfo.Add(Info);
			}
		}

		// 設定現在頻道訊息
		void SetCurChannelInfo(ref byte[] Data)
		{
			int nOffset = 3;
			// The channel name sits at byte 3, and the player records follow it up to the end of
			// the packet.
			int size = NetUtil.ReadUShort(Data, 3);
			nOffset += 2;

			string name = Public.TextTool.safeGetUTF16String(Data, nOffset, size);

			nOffset += size;

			//頻道名稱設置
			m_CurChannelName.Value = name;

			int Gender = 0;
			int nRank = 0;
			string head = string.Empty;
			string Alice = string.Empty;

			// The list is emptied so it holds only the players sent for the newly entered channel.
			m_AllChannelPlayersInfo.Clear();

			while( nOffset < Data.Length )
			{
				head = string.Empty;
				Alice = string.Empty;
				nRank = 0;
				Gender = 0;

				NetUtil.ReadPlayer(ref Data, ref nOffset, ref Gender, ref nRank, ref Alice, ref head);

				ChannelPlayerInfo Info = new ChannelPlayerInfo(Alice);
				Info.m_Gender = (byte)Gender;
				Info.Rank.Value = (byte)nRank;

				// 第一次要添加
				if( GetChannelPlayerIndex(Info.m_PlayerName) == -1 )
					m_AllChannelPlayersInfo.Add(Info);
			}
		}

		/// <summary>
		/// Each record holds a name and a 2-byte player count. Every channel is created unlocked,
		/// with Popularity set to true and m_FlowIn seeded with its starting count.
		/// </summary>
		void SetAllChannelInfo(ref byte[] Data)
		{
			int Length = 3;
			int nameSize = 0;
			int nQuantity = 0;
			string sChannelName = string.Empty;

			m_AllChannelsInfo.Clear();

			while (Length < Data.Length)
			{
				nameSize = NetUtil.ReadUShort(Data, Length);
				Length += 2;

				sChannelName = TextTool.safeGetUTF16String(Data, Length, nameSize);
				Length += nameSize;

				nQuantity = NetUtil.ReadUShort(Data, Length);
				Length += 2;

				ChannelInfo pInfo = new ChannelInfo();
				pInfo.m_bLock = false;
				pInfo.Popularity.Value = true;
				pInfo.m_FlowIn = nQuantity;
				pInfo.Quantity.Value = nQuantity;
				pInfo.m_ChannelName = sChannelName;

				m_AllChannelsInfo.Add(pInfo);
			}
		}

		void UpdateChannelPlayerCount(ref byte[] Data)
		{
			int Length = 3;
			int nameSize = 0;
			int nQuantity = 0;
			string name = string.Empty;

			int nIndex = 0;

			while (Length < Data.Length)
			{
				nameSize = NetUtil.ReadUShort(Data, Length);
				Length += 2;

				name =  TextTool.safeGetUTF16String(Data, Length, nameSize);
				Length += nameSize;

				nQuantity = NetUtil.ReadUShort(Data, Length);
				Length += 2;

				nIndex = GetChannelIndex(name);

				if( nIndex != -1 )
				{
					// Flow is tracked in both directions. For example, going from 10 to 14 adds 4
					// to m_FlowIn, going from 14 to 9 adds 5 to m_FlowOut, and an unchanged count
					// touches neither.
					ChannelInfo pInfo = m_AllChannelsInfo[nIndex];

					// 計算人潮流量
					if( nQuantity > pInfo.Quantity.Value )
						pInfo.m_FlowIn += nQuantity - pInfo.Quantity.Value;
					else if( nQuantity < pInfo.Quantity.Value )						
						pInfo.m_FlowOut += pInfo.Quantity.Value - nQuantity;

					pInfo.Quantity.Value = nQuantity;
					// Assigning the item back through the indexer makes the ReactiveCollection
					// raise a replace notification for subscribers.
					m_AllChannelsInfo[ nIndex ] = pInfo;
				}
				else
				{
					// A channel name that is not yet known is added with the same defaults as in
					// SetAllChannelInfo.
					ChannelInfo pInfo = new ChannelInfo();
					pInfo.m_bLock = false;
					pInfo.Popularity.Value = true;
					pInfo.m_FlowIn = nQuantity;
					pInfo.Quantity.Value = nQuantity;
					pInfo.m_ChannelName = name;

					m_AllChannelsInfo.Add(pInfo);
				}
			}
		}

		/// <summary>
		/// Only one channel name is read per packet, and an unknown name changes nothing.
		/// </summary>
		void RemoveChannel(ref byte[] Data)
		{
			int Length = 3;
			int nameSize = 0;
			string name = string.Empty;

			nameSize = NetUtil.ReadUShort(Data, Length);
			Length += 2;

			name =  TextTool.safeGetUTF16String(Data, Length, nameSize);
			Length += nameSize;

			int nChannelIndex = GetChannelIndex(name);

			if( nChannelIndex != -1 )
				m_AllChannelsInfo.RemoveAt(nChannelIndex);
		}

		/// <summary>
		/// This is a linear search on the exact name. It returns the first match, or -1 when none
		/// is found.
		/// </summary>
		int GetChannelPlayerIndex(string sPlayerName)
		{
			for( int i = 0 ; i < m_AllChannelPlayersInfo.Count; i++ )
			{
				if( m_AllChannelPlayersInfo[i].m_PlayerName == sPlayerName )
					return i;
			}

			return -1;
		}

		int GetChannelIndex(string sChannelName)
		{
			for( int i = 0 ; i < m_AllChannelsInfo.Count; i++ )
			{
				if( m_AllChannelsInfo[i].m_ChannelName == sChannelName )
					return i;
			}

			return -1;
		}
	}	
}

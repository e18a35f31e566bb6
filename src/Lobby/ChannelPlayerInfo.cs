/*
 * Holds one channel player's gender, name and reactive rank and relationship. The relationship
 * starts from the chat room's player data, or None when that player is unknown.
 */
using UniRx;
using Public;

namespace Lobby
{
	public class ChannelPlayerInfo 
	{
		public byte m_Gender;
		public string m_PlayerName;

		ReactiveProperty<byte> m_Rank = new ReactiveProperty<byte>(0);
		public IReactiveProperty<byte> Rank{ get{ return m_Rank; } }

		ReactiveProperty<PlayerRelationship> m_Relationship = new ReactiveProperty<PlayerRelationship>(PlayerRelationship.None);
		public IReactiveProperty<PlayerRelationship> Relationship{ get{ return m_Relationship; } }

		/// <summary>
		/// The relationship is looked up only here. Later changes arrive through
		/// UpdatePlayerRelationship.
		/// </summary>
		public ChannelPlayerInfo(string sPlayerName)
		{
			m_PlayerName = sPlayerName;
			// 取得這個玩家原本的關係
			Player pPlayer = ChatRoom.GetPlayerDataCenter().GetPlayer(m_PlayerName);
			m_Relationship.Value =  pPlayer != null ? pPlayer.Relationship.Value : PlayerRelationship.None;
		}
	}
}

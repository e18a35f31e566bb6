/*
 * Shows one channel player's name, rank sprite, relationship marker, headshot and player buttons.
 * BindInfo releases any earlier binding, subscribes to the player's Rank and Relationship so those
 * parts redraw on change, and then draws everything. UnbindInfo disposes those subscriptions and
 * can also blank the display.
 */
using UnityEngine;
using System.Collections.Generic;
using UniRx;

namespace Lobby
{
	public class UIChannelPlayerItem : MonoBehaviour
	{
		public UILabel m_txtPlayerName;
		public UISprite m_spRank;
		public UISprite m_spRelationship;
		public Public.UITextureWithUserPhoto m_HeadShot;
		public List<PlayerButton> m_PlayerBtns;

		private ChannelPlayerInfo m_PlayerInfo;

		private System.IDisposable m_RankSubscription;
		private System.IDisposable m_RelationshipSubscription;

		private void Awake()
		{

		}

		public ChannelPlayerInfo PlayerInfo
		{
			get { return m_PlayerInfo; }
		}

		/// <summary>
		/// Subscriptions are disposed only while info is bound, so a repeated call skips them.
		/// bReset also clears the visible fields.
		/// </summary>
		public void UnbindInfo(bool bReset)
		{
			if(m_PlayerInfo != null)
			{
				if(m_RankSubscription != null)
					m_RankSubscription.Dispose();

				if(m_RelationshipSubscription != null)
					m_RelationshipSubscription.Dispose();

				m_PlayerInfo = null;
			}

			if(bReset)
				ResetUI();
		}

		public void BindInfo(ChannelPlayerInfo Info)
		{
			UnbindInfo(false);
			m_PlayerInfo = Info;

			// The info passed in must be non-null. Each subscription fires once at once, and
			// UpdateUI then draws again in full, including the headshot.
			m_RankSubscription = m_PlayerInfo.Rank.Subscribe(x=>{UpdateRank();});
			m_RelationshipSubscription = m_PlayerInfo.Relationship.Subscribe( x=> { UpdateRelationship();} );

			UpdateUI();
		}

		void OnBtnFriendClick()
		{
			Debug.Log("OnBtnFriendClick!!");
		}

		private void ResetUI()
		{
			m_txtPlayerName.text = string.Empty;
			m_spRank.spriteName = "rank_n";
			m_spRelationship.alpha = 0;
			m_HeadShot.Reset();
		}

		private void UpdateUI()
		{
			m_txtPlayerName.text = m_PlayerInfo.m_PlayerName;
			UpdateRank();
			UpdateRelationship();
			m_HeadShot.LoadPhotoWithCache(m_PlayerInfo.m_PlayerName);
		}

		/// <summary>
		/// Rank 0 shows "rank_n" and 1 to 8 show "rank_1" to "rank_8". Above 8 the value is
		/// clamped, so 12 shows "rank_8". A negative rank leaves the sprite unchanged.
		/// </summary>
		void UpdateRank()
		{
			if(0 == m_PlayerInfo.Rank.Value)
			{
				m_spRank.spriteName = "rank_n";
			}
			else if(0 < m_PlayerInfo.Rank.Value && m_PlayerInfo.Rank.Value <= 8)
			{
				m_spRank.spriteName = "rank_" + m_PlayerInfo.Rank.Value.ToString();	
			}
			else if(m_PlayerInfo.Rank.Value > 8)
			{
				m_spRank.spriteName = "rank_8";
			}
		}

		void UpdateRelationship()
		{
			// The lover flag wins over blacklisted when both are set. The buttons below always get
			// the full flag value.
			if((m_PlayerInfo.Relationship.Value & PlayerRelationship.lover) > 0)
			{
				m_spRelationship.alpha = 1;
				m_spRelationship.spriteName = "friend_Green";
			}
			else if( (m_PlayerInfo.Relationship.Value & PlayerRelationship.blacklisted) > 0 )
			{
				m_spRelationship.alpha = 1;
				m_spRelationship.spriteName = "friend_Black";
			}
			else
			{
				m_spRelationship.alpha = 0;
			}

			for(int i=0, max=m_PlayerBtns.Count;i<max;++i)
			{
				m_PlayerBtns[i].SetPlayer(m_PlayerInfo.m_PlayerName, m_PlayerInfo.Relationship.Value);
			}
		}
	}
}

/*
 * Displays one channel row (its name, user count, popularity arrow, and whether it is the current
 * channel), kept up to date through reactive subscriptions. BindInfo drops any earlier binding and
 * subscribes to the new ChannelInfo, and UnbindInfo disposes those subscriptions so a pooled item
 * can be reused. Clicking a row that is not the current channel asks for confirmation and then
 * raises OnClickEvent with the bound info.
 */
using UnityEngine;
using UniRx;

namespace Lobby
{
	public class UIChannelItem : MonoBehaviour
	{
		public UILabel m_txtChannelName;
		public UILabel m_txtQuantity;
		public UISprite m_spPopularity;
		public UISprite m_spBG;

		[SerializeField]
		private UISprite m_spSelect;

		private ChannelInfo m_ChannelInfo;

		// 判斷是否為當前頻道（點擊同一個頻道，不會進入該頻道）
		private bool m_bCurChannel = false;

		private System.IDisposable m_QuantitySubscription;
		private System.IDisposable m_PopularitySubscription;
		private System.IDisposable m_CurChannelSubscription;

		public delegate void OnClickEventHandler(object sender, ChannelInfo channelInfo);
		public event OnClickEventHandler OnClickEvent;


		private void Awake()
		{
			UIEventListener.Get(gameObject).onClick = OnItemClcik;
		}

		public ChannelInfo Info
		{
			get
			{
				return m_ChannelInfo;
			}
		}

		/// <summary>
		/// Disposes the three subscriptions only while a channel is bound; bReset also clears the
		/// labels and the selection look.
		/// </summary>
		public void UnbindInfo(bool bReset)
		{
			m_bCurChannel = false;

			if (m_ChannelInfo != null)
			{
				if (m_QuantitySubscription != null)
					m_QuantitySubscription.Dispose();
				if (m_PopularitySubscription != null)
					m_PopularitySubscription.Dispose();
				if (m_CurChannelSubscription != null)
					m_CurChannelSubscription.Dispose();
				m_ChannelInfo = null;
			}

			if (bReset) ResetUI();
		}

		public void BindInfo(ChannelInfo Info)
		{
			UnbindInfo(false);
			m_ChannelInfo = Info;

			m_QuantitySubscription = m_ChannelInfo.Quantity.Subscribe(x => { UpdateQuantity(); });
			m_PopularitySubscription = m_ChannelInfo.Popularity.Subscribe(x => { UpdatePopularity(); });
			// When the channel manager is null, no current-channel subscription is made, so the
			// highlight is never set and m_bCurChannel stays false.
			ChannelMgr channelMgr = ChatRoom.GetChannelMgr();
			if (channelMgr != null)
				m_CurChannelSubscription = channelMgr.CurChannelName.Subscribe(x => { UpdateToggle(x); });

			UpdateUI();
		}

		private void ResetUI()
		{
			m_txtChannelName.text = string.Empty;
			m_txtQuantity.text = string.Empty;
			if (m_spSelect != null)
            {
				m_spSelect.alpha = 0f;
			}
            else
            {
				m_spBG.spriteName = "Box_ChannelList";
			}

			m_spPopularity.spriteName = "Icon_Up";
		}

		private void UpdateUI()
		{
			m_txtChannelName.text = m_ChannelInfo.m_ChannelName;
			UpdateQuantity();
			UpdatePopularity();
		}

		private void UpdateQuantity()
		{
			m_txtQuantity.text = m_ChannelInfo.Quantity.ToString();
		}

		private void UpdatePopularity()
		{
			m_spPopularity.spriteName = m_ChannelInfo.Popularity.Value ? "Icon_Up" : "Icon_Down";
		}

		/// <summary>
		/// The highlight uses m_spSelect's alpha when it is assigned, otherwise it swaps the
		/// background sprite; both paths set m_bCurChannel, which OnItemClcik reads to ignore
		/// clicks on the current channel.
		/// </summary>
		private void UpdateToggle(string curChannelName)
		{
			if (m_spSelect != null)
			{
				m_bCurChannel = m_ChannelInfo.m_ChannelName.Equals(curChannelName);
				m_spSelect.alpha = m_bCurChannel ? 1f : 0f;
			}
			else
            {
				m_bCurChannel = m_ChannelInfo.m_ChannelName.Equals(curChannelName);
				m_spBG.spriteName = m_bCurChannel ? "Box_ChannelList_2" : "Box_ChannelList";
			}
		}

		private void OnItemClcik(GameObject sender)
		{
			if (m_bCurChannel == true) return;

			UIMsgBox.Show("是否進入頻道 - " + this.Info.m_ChannelName,
						  OnClickJoinChannel,
						  null,
						  MsgBoxType.MsgBoxType_OkCancel,
						  0.0F);
		}

		/// <summary>
		/// Runs only after the user confirms the join dialog, forwarding the bound ChannelInfo to
		/// listeners such as UIChannelList.
		/// </summary>
		private void OnClickJoinChannel(GameObject sender)
		{
			if (OnClickEvent != null)
			{
				OnClickEvent(sender, this.Info);
			}
		}
	}
}

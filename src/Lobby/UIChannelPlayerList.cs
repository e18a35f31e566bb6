using UnityEngine;
using UniRx;

namespace Lobby
{
	/// <summary>
	/// Virtualized member list; rows are pooled and attached to wrap slots on demand rather than
	/// one per member.
	/// </summary>
	public class UIChannelPlayerList : MonoBehaviour
	{
		public UIScrollView m_ScrollView;
		public EnhancedWrapContent m_WrapContent;
		public UIWidget m_ScrollViewBound;
		public Utility.PrefabInstancePool m_Pool;

		private UniRx.ReactiveCollection<ChannelPlayerInfo> m_rPlayerInfos;
		private System.IDisposable m_CountChangedListening;

		private void Awake()
		{
			m_rPlayerInfos = new UniRx.ReactiveCollection<ChannelPlayerInfo>();
			m_WrapContent.onInitializeItem += OnReInitializeItem;
		}

		// Call while UI Open.
		public void SetContents(UniRx.ReactiveCollection<ChannelPlayerInfo> ChannelPlayerInfos)
		{
			// Only re-subscribes when a different collection is passed, so reopening with the same
			// list keeps one count listener.
			if(m_rPlayerInfos != ChannelPlayerInfos)
			{
				if(m_CountChangedListening != null)
					m_CountChangedListening.Dispose();

				m_rPlayerInfos = ChannelPlayerInfos;
				m_CountChangedListening = m_rPlayerInfos.ObserveCountChanged()
					.Subscribe(UpdateCountChanged);
			}

			ResetUI();
		}

		public void ResetUI()
		{
			m_WrapContent.maxIndex = 0;
			// The wrap content runs over negative indices, so N members span 0 down to -N. At
			// least -1 is kept so an empty list still has a valid range.
			m_WrapContent.minIndex = Mathf.Min(-1, -m_rPlayerInfos.Count);
			m_WrapContent.SortAlphabetically();

			// Bound height is count times item size, one row minimum; e.g. 5 rows of 80 give 400.
			m_ScrollViewBound.height = Mathf.Max(m_rPlayerInfos.Count, 1) * m_WrapContent.itemSize;

			m_ScrollView.verticalScrollBar.Set(0, false);
			m_ScrollView.UpdatePosition();
		}

		public void UpdateCountChanged(int iCount)
		{
			// Update the wrap content index info.
			m_WrapContent.maxIndex = 0;
			// Unlike ResetUI, this keeps the current scroll position when members join or leave.
			m_WrapContent.minIndex = Mathf.Min(-1, -m_rPlayerInfos.Count);
			// Keep the origin position
			m_WrapContent.WrapContentToCurrentPosition();

			// Update the scroll view bound get from updated wrap content info.
			m_ScrollViewBound.height = Mathf.Max(m_rPlayerInfos.Count, 1) * m_WrapContent.itemSize;

			// Check whether bar should be hide.
			if( m_ScrollView.shouldMoveVertically )
				m_ScrollView.UpdateScrollbars();
			else
				m_ScrollView.verticalScrollBar.Set(0, false);

			// Update the scroll view position.
			// Keep current scroll position.
			m_ScrollView.UpdatePosition();
		}

		private void OnReInitializeItem(GameObject go, int wrapIndex, int realIndex)
		{
			// EnhancedWrapContent is handling the negative index with Item. So multiply -1 to get true.
			realIndex = -realIndex;
			// Avoid the UIWrapContent algorithm special case handling
			// Skip the check of realIndex range.
			if( realIndex < 0 ) return;

			// An index past the end yields null, which empties and hides the slot.
			ChannelPlayerInfo curInfo = (realIndex < m_rPlayerInfos.Count) ? m_rPlayerInfos[realIndex] : null;
			UIChannelPlayerItem pItem = go.GetComponentInChildren<UIChannelPlayerItem>(true);
			// Check whether item
			if(pItem != null)
			{
				// If backend event indicate other info at same index(exist / null).
				if(curInfo == null || pItem.PlayerInfo != curInfo)
				{
					pItem.UnbindInfo(false);
					m_Pool.Free(pItem.GetType(), pItem.gameObject);
					pItem = null;
				}
			}

			if(curInfo == null)
			{
				// Back to reset status.
				go.SetActive(false);
				return;
			}

			// If no item exists.
			if(pItem == null)
			{
				// The pool instance is bound before being parented and activated.
				pItem = m_Pool.Obtain(typeof(UIChannelPlayerItem)).GetComponent<UIChannelPlayerItem>();
				pItem.BindInfo(curInfo);
				pItem.transform.SetParent(go.transform, false);
				if(!pItem.gameObject.activeSelf)
					pItem.gameObject.SetActive(true);
				if(!go.activeSelf)
					go.SetActive(true);
			}
			// else: Item exists & be updated by backend. Do nothing.
		}
	}
}

/*
 * Shows a scrolling, multi-row list of channels from a reactive collection, reusing UIChannelItem
 * views taken from a pool. The wrap content calls OnReInitializeItem for each visible slot, and
 * that method binds, swaps or frees items by index. Count changes recompute the index range and
 * the scroll height. Item clicks are raised again from this list's own OnClickEvent.
 */
using UnityEngine;
using UniRx;
using Utility;

namespace Lobby
{
	public class UIChannelList : MonoBehaviour
	{
		public UIScrollView m_ScrollView;
		public MultiRowWrapContent m_WrapContent;
		public UIWidget m_ScrollViewBound;
		public PrefabInstancePool m_Pool;

		private ReactiveCollection<ChannelInfo> m_rChannelInfos;
		private System.IDisposable m_CountChangedListening;

		public delegate void OnClickEventHandler(object sender, ChannelInfo channelInfo);
		public event OnClickEventHandler OnClickEvent;

		private void Awake()
		{
			m_rChannelInfos = new ReactiveCollection<ChannelInfo>();
			m_WrapContent.onInitializeItem += this.OnReInitializeItem;
		}

		public void SetContents(ReactiveCollection<ChannelInfo> ChannelInfos)
		{
			// Resubscribing only when a different collection is passed keeps a single count
			// listener; ResetUI runs in either case.
			if (m_rChannelInfos != ChannelInfos)
			{
				if (m_CountChangedListening != null)
					m_CountChangedListening.Dispose();

				m_rChannelInfos = ChannelInfos;
				m_CountChangedListening = m_rChannelInfos.ObserveCountChanged().Subscribe(this.UpdateCountChanged);
			}

			ResetUI();
		}

		/// <summary>
		/// Recomputes the index range and height, then scrolls to the top. Height rounds the row
		/// count up: 5 channels with RowNum 2 give (5+1)/2 = 3 rows times itemSize, and an empty
		/// list still reserves one row.
		/// </summary>
		public void ResetUI()
		{
			m_WrapContent.maxIndex = 0;
			// Item indices run from 0 downward, so minIndex is negative: with 5 channels and
			// RowNum 2, -5/2 truncates to -2. An empty list still gets -1.
			m_WrapContent.minIndex = Mathf.Min(-1, -m_rChannelInfos.Count / m_WrapContent.RowNum);
			m_WrapContent.SortAlphabetically();

			//Update ScrollView height
			m_ScrollViewBound.height = (Mathf.Max((m_rChannelInfos.Count + m_WrapContent.RowNum - 1) / m_WrapContent.RowNum, 1)) * m_WrapContent.itemSize;
			m_ScrollView.verticalScrollBar.Set(0, false);
			m_ScrollView.UpdatePosition();
		}

		public void UpdateCountChanged(int iCount)
		{
			m_WrapContent.maxIndex = 0;
			m_WrapContent.minIndex = Mathf.Min(-1, -m_rChannelInfos.Count / m_WrapContent.RowNum);
			m_WrapContent.SortAlphabetically();

			//Update ScrollView height
			m_ScrollViewBound.height = (Mathf.Max((m_rChannelInfos.Count + m_WrapContent.RowNum - 1) / m_WrapContent.RowNum, 1)) * m_WrapContent.itemSize;

			// Unlike ResetUI, this keeps the scroll position when the content is taller than the
			// view and only refreshes the scrollbars; otherwise it snaps to the top.
			if (m_ScrollView.shouldMoveVertically)
            {
				m_ScrollView.UpdateScrollbars();
			}
            else
            {
                m_ScrollView.verticalScrollBar.Set(0, false);
            }
			m_ScrollView.UpdatePosition();
		}

		/// <summary>
		/// realIndex is zero or negative here, so its absolute value is the collection index. A
		/// slot past the end, or holding an item bound to another channel, returns that item to the
		/// pool and unhooks its click. Empty slots are hidden, and a newly obtained item is bound,
		/// parented without keeping its world position, and activated.
		/// </summary>
		private void OnReInitializeItem(GameObject go, int wrapIndex, int realIndex)
		{
			realIndex = Mathf.Abs(realIndex);
			ChannelInfo channeInfo = (realIndex < m_rChannelInfos.Count ? m_rChannelInfos[realIndex] : null);
			UIChannelItem clItem = go.GetComponentInChildren<UIChannelItem>(true);

			if (clItem != null && (channeInfo == null || clItem.Info != channeInfo))
			{
				clItem.UnbindInfo(false);
				clItem.OnClickEvent -= Item_OnClickEvent;
				m_Pool.Free(clItem.GetType(), clItem.gameObject);
				clItem = null;
			}

			if (channeInfo == null)
			{
				go.SetActive(false);
				return;
			}

			if (clItem == null)
			{
				clItem = m_Pool.Obtain(typeof(UIChannelItem)).GetComponent<UIChannelItem>();
				clItem.BindInfo(channeInfo);
				clItem.OnClickEvent += Item_OnClickEvent;

				clItem.transform.SetParent(go.transform, false);

				if (!clItem.gameObject.activeSelf)
					clItem.gameObject.SetActive(true);

				if (!go.activeSelf)
					go.SetActive(true);
			}
		}

		private void Item_OnClickEvent(object sender, ChannelInfo Info)
		{
			Debug.Log("[Item_OnClickEvent] : "+ Info.m_ChannelName);
			if (OnClickEvent != null)
			{
				OnClickEvent(this, Info);
			}
		}
	}
}

/*
 * Shows a ReactiveCollection of mail in a recycling scroll list that draws rows from a pool. Rows
 * use negative wrap indices from 0 down to minus the count, and OnReInitializeItem negates each
 * index to find the mail for that row. Add and remove subscriptions resize the list bounds. The
 * selected mail is kept in m_rSelectedInfo, pushed to the visible items and reported through
 * OnSelectedEvent. Awake has to run before SetContents because it creates m_CurrentUsedItem.
 */
using System.Collections.Generic;
using System;
using UniRx;
using UnityEngine;

public class UIMailBoxList : MonoBehaviour
{
    public delegate void OnSelectedEventHandler(object sender, MailInfo selectedContent);
    public OnSelectedEventHandler OnSelectedEvent;
    public UIScrollView m_ScrollView = null;
    public Lobby.EnhancedWrapContent m_WrapContent = null;
    public UIWidget m_ScrollViewBound = null;
    public Utility.PrefabInstancePool m_Pool = null;
    private ReactiveCollection<MailInfo> m_rAllMailInfos = null;
    private IDisposable m_AddInfoSubs = null;
    private IDisposable m_RemoveInfoSubs = null;
    private List<UIMailBoxListItem> m_CurrentUsedItem = null;
    private MailInfo m_rSelectedInfo = null;

    public void SetContents(ReactiveCollection<MailInfo> AllMailInfos)
    {
        // Only the tracking list is cleared; the items already under rows are rechecked against
        // their row's mail when the row is next reinitialized.
        m_CurrentUsedItem.Clear();
        m_rSelectedInfo = null;
        if (m_AddInfoSubs != null)
        {
            m_AddInfoSubs.Dispose();
            m_AddInfoSubs = null;
        }
        if (m_RemoveInfoSubs != null)
        {
            m_RemoveInfoSubs.Dispose();
            m_RemoveInfoSubs = null;
        }
        m_rAllMailInfos = AllMailInfos;
        m_AddInfoSubs = m_rAllMailInfos.ObserveAdd().Subscribe(HandleAddInfo);
        m_RemoveInfoSubs = m_rAllMailInfos.ObserveRemove().Subscribe(HandleRemoveInfo);
        ResetUI();
        // A new content set always starts with nothing selected, and listeners are told so with
        // null.
        if (OnSelectedEvent != null)
            OnSelectedEvent(this, null);
    }

    public void ResetUI()
    {
        m_WrapContent.maxIndex = 0;
        // Keeps at least one slot even when the list is empty. A count of 0 gives -1 and a count
        // of 5 gives -5. The extra index past the end maps to no mail, so that row is hidden.
        m_WrapContent.minIndex = Mathf.Min(-1, -m_rAllMailInfos.Count);
        m_WrapContent.SortAlphabetically();
        // The bound covers one row per mail and never less than one row, so 0 mails still gives
        // one itemSize of height.
        m_ScrollViewBound.height = Mathf.Max(m_rAllMailInfos.Count, 1) * m_WrapContent.itemSize;
        m_ScrollView.verticalScrollBar.Set(0.0f, false);
        m_ScrollView.UpdatePosition();
    }

    private void Awake()
    {
        m_rAllMailInfos = new ReactiveCollection<MailInfo>();
        m_CurrentUsedItem = new List<UIMailBoxListItem>();
        m_WrapContent.onInitializeItem += OnReInitializeItem;
    }

    void OnReInitializeItem(GameObject go, int wrapIndex, int realIndex)
    {
        // Row indices are negative, so negating them gives the list position. Positive wrap
        // indices turn negative here and the row is ignored.
        realIndex = -realIndex;
        if (realIndex < 0)
            return;
        MailInfo info = (realIndex < m_rAllMailInfos.Count) ? m_rAllMailInfos[realIndex] : null;
        UIMailBoxListItem currItem = go.GetComponentInChildren<UIMailBoxListItem>(true);
        UIMailBoxListItem reInitItem = null;
        if (currItem != null)
        {
            if (info != null)
            {
                // The row still shows the same mail, so the item is kept and only its selection
                // state is refreshed.
                if (currItem.Info == info)
                {
                    reInitItem = currItem;
                    if (!m_CurrentUsedItem.Contains(reInitItem))
                        m_CurrentUsedItem.Add(reInitItem);
                    reInitItem.SetSelected(info == m_rSelectedInfo, false);
                    reInitItem.SetSelectable(info != m_rSelectedInfo);
                }
                else
                {
                    // The row now shows a different mail, so the old item is detached and returned
                    // to the pool, and a fresh one is obtained below.
                    currItem.UnBindInfo();
                    currItem.OnToggleEvent -= OnToggleItem;
                    m_CurrentUsedItem.Remove(currItem);
                    m_Pool.Free(currItem.GetType(), currItem.gameObject);
                }
            }
            else
            {
                currItem.UnBindInfo();
                currItem.OnToggleEvent -= OnToggleItem;
                m_CurrentUsedItem.Remove(currItem);
                m_Pool.Free(currItem.GetType(), currItem.gameObject);
            }
        }

        if (info != null)
        {
            if (reInitItem == null)
            {
                // Pooled items are parented with worldPositionStays false, so they take the row's
                // local layout.
                reInitItem = m_Pool.Obtain(typeof(UIMailBoxListItem)).GetComponent<UIMailBoxListItem>();
                m_CurrentUsedItem.Add(reInitItem);
                reInitItem.BindInfo(info);
                reInitItem.OnToggleEvent += OnToggleItem;
                if (info == m_rSelectedInfo)
                {
                    reInitItem.SetSelected(true, false);
                    reInitItem.SetSelectable(false);
                }
                else
                {
                    reInitItem.SetSelected(false, false);
                    reInitItem.SetSelectable(true);
                }
                reInitItem.transform.SetParent(go.transform, false);
                if (!reInitItem.gameObject.activeSelf)
                    reInitItem.gameObject.SetActive(true);
                if (!go.activeSelf)
                    go.SetActive(true);
            }
        }
        else
        {
            // Rows past the end of the list are hidden.
            go.SetActive(false);
        }
    }

    void OnDestroy()
    {
        m_rSelectedInfo = null;
        if (m_AddInfoSubs != null)
        {
            m_AddInfoSubs.Dispose();
            m_AddInfoSubs = null;
        }
        if (m_RemoveInfoSubs != null)
        {
            m_RemoveInfoSubs.Dispose();
            m_RemoveInfoSubs = null;
        }
    }

    void HandleAddInfo(CollectionAddEvent<MailInfo> e)
    {
        m_WrapContent.maxIndex = 0;
        m_WrapContent.minIndex = Mathf.Min(-1, -m_rAllMailInfos.Count);
        // Re-wraps at the current scroll position instead of jumping to the top. The scrollbar is
        // reset to 0 only when the content no longer scrolls.
        m_WrapContent.WrapContentToCurrentPosition();
        m_ScrollViewBound.height = Mathf.Max(m_rAllMailInfos.Count, 1) * m_WrapContent.itemSize;
        if(m_ScrollView.shouldMoveVertically)
            m_ScrollView.UpdateScrollbars();
        else
            m_ScrollView.verticalScrollBar.Set(0.0f, false);
        m_ScrollView.UpdatePosition();
    }

    void HandleRemoveInfo(CollectionRemoveEvent<MailInfo> e)
    {
        m_WrapContent.maxIndex = 0;
        m_WrapContent.minIndex = Mathf.Min(-1, -m_rAllMailInfos.Count);
        m_WrapContent.WrapContentToCurrentPosition();
        m_ScrollViewBound.height = Mathf.Max(m_rAllMailInfos.Count, 1) * m_WrapContent.itemSize;
        if (m_ScrollView.shouldMoveVertically)
            m_ScrollView.UpdateScrollbars();
        else
            m_ScrollView.verticalScrollBar.Set(0.0f, false);
        m_ScrollView.UpdatePosition();

        MailInfo removeInfo = e.Value;
        // If the selected mail was removed, the selection is cleared and listeners receive null.
        if (m_rSelectedInfo == removeInfo)
        {
            m_rSelectedInfo = null;
            UpdateSelectedStatus(m_rSelectedInfo);
            if (OnSelectedEvent != null)
            {
                OnSelectedEvent(this, m_rSelectedInfo);
            }
        }
    }

    void UpdateSelectedStatus(MailInfo info)
    {
        // Only items currently in use are updated. Rows bound later get their state in
        // OnReInitializeItem.
        for (int i = 0, count = m_CurrentUsedItem.Count; i < count; ++i)
        {
            UIMailBoxListItem item = m_CurrentUsedItem[i];
            if (info != null && info == item.Info)
            {
                item.SetSelected(true, false);
                item.SetSelectable(false);
            }
            else
            {
                item.SetSelected(false, false);
                item.SetSelectable(true);
            }
        }
    }

    void OnToggleItem(object sender, bool toggleValue)
    {
        // Only a toggle turning on changes the selection. The selected item is made unselectable,
        // so it cannot be chosen again while it is selected.
        if (toggleValue == false)
            return;
        UIMailBoxListItem item = sender as UIMailBoxListItem;
        if (item == null)
            return;
        m_rSelectedInfo = item.Info;
        if (m_rSelectedInfo == null)
            return;

        UpdateSelectedStatus(m_rSelectedInfo);
        if (OnSelectedEvent != null)
        {
            OnSelectedEvent(this, m_rSelectedInfo);
        }
    }
}

/*
 * Shows a reactive collection of message records in a recycled NGUI wrap list and keeps one record
 * selected. SetContents subscribes to the collection's add, remove and move events. Each event
 * resizes the scroll bound, resets the wrap index range and rewraps. The wrap content then calls
 * OnReInitializeItem for every visible slot, which binds a pooled row to the record at that slot
 * or hides the slot. mCurrentUsedItem holds the rows currently bound, and UpdateSelectedStatus
 * walks it to mark the selected record and make every other row clickable. Selection changes,
 * whether from a click, Select or a removal, are reported through OnSelectedEvent, where null
 * means nothing is selected.
 */
using System;
using System.Collections.Generic;
using UniRx;
using Utility;
using UnityEngine;
using Action = System.Action;

namespace Lobby
{
    /// <summary>
    /// Each display item's height should be same.
    /// </summary>
    public class RecordListView : MonoBehaviour
    {
        /// <summary>
        /// Raised with the newly selected record, or with null when the list has no record to
        /// select.
        /// </summary>
        public delegate void OnSelectedEventHandler(object sender, MessageRecord selectedContent);

        [SerializeField]
        private UIScrollView mScrollView;

        [SerializeField]
        private EnhancedWrapContent mWrapContent;

        [SerializeField]
        private UIWidget mScrollViewBound;

        [SerializeField]
        private PrefabInstancePool mPool;

        private UniRx.ReactiveCollection<MessageRecord> mRecords;

        private IDisposable mAddRecordSubs;

        private IDisposable mRemoveRecordSubs;

        private IDisposable mMoveRecordSubs;

        /// <summary>
        /// Rows currently bound to records; rows are added and removed only by OnReInitializeItem,
        /// and the list is cleared by SetContents.
        /// </summary>
        private List<RecordItem> mCurrentUsedItem;

        private MessageRecord mSelectedRecord;

        public RecordListView.OnSelectedEventHandler OnSelectedEvent;

        private void Awake()
        {
            this.mCurrentUsedItem = new List<RecordItem>();
            // OnReInitializeItem is attached here and stays attached for the view's life, apart
            // from the brief removal in ScrollToImmedate.
            this.mWrapContent.onInitializeItem = (UIWrapContent.OnInitializeItem)Delegate.Combine(this.mWrapContent.onInitializeItem, new UIWrapContent.OnInitializeItem(this.OnReInitializeItem));
        }

        private void OnDestroy()
        {
            if (this.mAddRecordSubs != null)
            {
                this.mAddRecordSubs.Dispose();
            }
            if (this.mRemoveRecordSubs != null)
            {
                this.mRemoveRecordSubs.Dispose();
            }
            if (this.mMoveRecordSubs != null)
            {
                this.mMoveRecordSubs.Dispose();
            }
        }

        public void SetContents(ReactiveCollection<MessageRecord> records)
        {
            // Selection and the bound-row list are reset before switching collections. The old
            // collection's subscriptions are disposed so its events no longer touch this view.
            this.mCurrentUsedItem.Clear();
            this.mSelectedRecord = null;
            if (this.mAddRecordSubs != null)
            {
                this.mAddRecordSubs.Dispose();
                this.mAddRecordSubs = null;
            }
            if (this.mRemoveRecordSubs != null)
            {
                this.mRemoveRecordSubs.Dispose();
                this.mRemoveRecordSubs = null;
            }
            if (this.mMoveRecordSubs != null)
            {
                this.mMoveRecordSubs.Dispose();
                this.mMoveRecordSubs = null;
            }
            this.mRecords = records;
            this.mAddRecordSubs = this.mRecords.ObserveAdd().Subscribe(new Action<CollectionAddEvent<MessageRecord>>(this.HandleAddRecord));
            this.mRemoveRecordSubs = this.mRecords.ObserveRemove().Subscribe(new Action<CollectionRemoveEvent<MessageRecord>>(this.HandleRemoveRecord));
            this.mMoveRecordSubs = this.mRecords.ObserveMove().Subscribe(new Action<CollectionMoveEvent<MessageRecord>>(this.HandleMoveRecord));
            // Wrap indices run from 0 down to minus the record count. With 3 records minIndex is
            // -3, giving slots 0, -1, -2 and -3, which OnReInitializeItem negates to records 0 to
            // 3; record 3 is past the end and so is hidden. An empty collection still gets the
            // range -1 to 0.
            this.mWrapContent.maxIndex = 0;
            this.mWrapContent.minIndex = Mathf.Min(-1, -this.mRecords.Count);
            this.mWrapContent.SortAlphabetically();
            // The bound is one item height per record and never less than one item: 3 records with
            // an itemSize of 80 give 240.
            this.mScrollViewBound.height = Mathf.Max(this.mRecords.Count, 1) * this.mWrapContent.itemSize;
            this.mScrollView.ResetPosition();
            // mCurrentUsedItem was cleared above and gains rows only through OnReInitializeItem,
            // so a non-empty list here means the re-layout bound rows. The first of them is then
            // selected; otherwise listeners are told that nothing is selected.
            if (this.mCurrentUsedItem.Count > 0)
            {
                RecordItem recordItem = this.mCurrentUsedItem[0];
                recordItem.SetSelected(true, false);
                this.OnToggleItem(recordItem, true);
            }
            else if (this.OnSelectedEvent != null)
            {
                this.OnSelectedEvent(this, null);
            }
        }

        public void ScrollToImmedate(MessageRecord record)
        {
            int recordIndex = this.mRecords.IndexOf(record);
            if (recordIndex < 0)
            {
                return;
            }
            float scrollableHeight = Public.ExtraNGUITool.GetScrollableHeight(this.mScrollView);
            if (scrollableHeight == 0f)
            {
                return;
            }
            // Converts the record's offset into a drag fraction: index 5 with an itemSize of 80
            // gives 400, which is clamped to a scrollable height of 300, so the drag amount is 1.
            // Nothing happens for a record not in the list or when the content cannot scroll.
            float target = (float)this.mWrapContent.itemSize * recordIndex;
            float final = Mathf.Min(target, scrollableHeight);
            float dragAmount = final / scrollableHeight;
            UnityEngine.Debug.Log(string.Format("target : {0}, final : {1}, scrollableHeight : {2}, dragAmount : {3}", new object[]
            {
                target,
                final,
                scrollableHeight,
                dragAmount
            }));
            // The row callback is detached while the drag amount is applied, so rows are not
            // rebound during the drag. It is then re-attached and every row is rewrapped once at
            // the final position.
            this.mWrapContent.onInitializeItem = (UIWrapContent.OnInitializeItem)Delegate.Remove(this.mWrapContent.onInitializeItem, new UIWrapContent.OnInitializeItem(this.OnReInitializeItem));
            this.mScrollView.SetDragAmount(0f, dragAmount, true);
            this.mWrapContent.onInitializeItem = (UIWrapContent.OnInitializeItem)Delegate.Combine(this.mWrapContent.onInitializeItem, new UIWrapContent.OnInitializeItem(this.OnReInitializeItem));
            this.mWrapContent.WrapContentAll();
        }

        public void Select(MessageRecord record)
        {
            if (record == null)
            {
                return;
            }
            // Records not in the current collection are ignored, and the selection stays as it
            // was.
            if (!this.mRecords.Contains(record))
            {
                return;
            }
            this.mSelectedRecord = record;
            this.UpdateSelectedStatus(this.mSelectedRecord);
            if (this.OnSelectedEvent != null)
            {
                this.OnSelectedEvent(this, this.mSelectedRecord);
            }
        }

        private void HandleAddRecord(CollectionAddEvent<MessageRecord> e)
        {
            // An add changes only the size and index range; the current selection is kept.
            this.mScrollViewBound.height = Mathf.Max(this.mRecords.Count, 1) * this.mWrapContent.itemSize;
            this.mScrollView.InvalidateBounds();
            this.mWrapContent.maxIndex = 0;
            this.mWrapContent.minIndex = Mathf.Min(-1, -this.mRecords.Count);
            this.mWrapContent.WrapContentAll();
        }

        private void HandleRemoveRecord(CollectionRemoveEvent<MessageRecord> e)
        {
            MessageRecord removedRecord = e.Value;
            int index = e.Index;
            this.mScrollViewBound.height = Mathf.Max(this.mRecords.Count, 1) * this.mWrapContent.itemSize;
            this.mScrollView.InvalidateBounds();
            this.mWrapContent.maxIndex = 0;
            this.mWrapContent.minIndex = Mathf.Min(-1, -this.mRecords.Count);
            this.mWrapContent.WrapContentAll();
            // When the remaining content no longer needs vertical scrolling, the view is reset to
            // its start position.
            if (!this.mScrollView.shouldMoveVertically)
            {
                this.mScrollView.ResetPosition();
            }
            // Removing the selected record moves the selection to the record that took its index,
            // or to the new last record when the removed one was last. Removing index 3 of 4
            // leaves 3 records and selects index 2; removing index 1 selects the record now at
            // index 1. An emptied list selects null.
            if (this.mSelectedRecord == removedRecord)
            {
                int count = this.mRecords.Count;
                if (count > 0)
                {
                    int nextIndex;
                    if (index == count)
                    {
                        nextIndex = count - 1;
                    }
                    else
                    {
                        nextIndex = index;
                    }
                    this.mSelectedRecord = this.mRecords[nextIndex];
                }
                else
                {
                    this.mSelectedRecord = null;
                }
                this.UpdateSelectedStatus(this.mSelectedRecord);
                if (this.OnSelectedEvent != null)
                {
                    this.OnSelectedEvent(this, this.mSelectedRecord);
                }
            }
        }

        private void HandleMoveRecord(CollectionMoveEvent<MessageRecord> e)
        {
            // A move changes only the order of records, so a rewrap that rebinds each slot is
            // enough.
            this.mWrapContent.WrapContentAll();
        }

        private void OnReInitializeItem(GameObject go, int wrapIndex, int realIndex)
        {
            // Wrap indices are zero or negative, so negating gives the record index; a positive
            // wrap index maps below zero and is skipped.
            realIndex = -realIndex;
            if (realIndex < 0)
            {
                return;
            }
            MessageRecord record = this.GetRecord(realIndex);
            RecordItem existingItem = go.GetComponentInChildren<RecordItem>(true);
            RecordItem shownItem = null;
            if (existingItem != null)
            {
                // A row already showing this slot's record is kept and re-registered. Any other
                // row is unbound, detached from the toggle handler and returned to the pool under
                // its own type before a new row is taken.
                if (record != null && existingItem.Content == record)
                {
                    shownItem = existingItem;
                    if (!this.mCurrentUsedItem.Contains(shownItem))
                    {
                        this.mCurrentUsedItem.Add(shownItem);
                    }
                }
                else
                {
                    existingItem.UnbindContent(false);
                    existingItem.OnToggleEvent -= new RecordItem.OnToggleEventHandler(this.OnToggleItem);
                    this.mCurrentUsedItem.Remove(existingItem);
                    this.mPool.Free(existingItem.GetType(), existingItem.gameObject);
                }
            }

            // A slot past the end of the collection is hidden instead of bound.
            if (record == null)
            {
                NGUITools.SetActive(go, false);
            }
            else
            {
                if (shownItem == null)
                {
                    // The row prefab is chosen by the record's UIElementType, so different record
                    // kinds get different row classes from the same pool.
                    shownItem = this.mPool.Obtain(record.UIElementType).GetComponent<RecordItem>();
                    this.mCurrentUsedItem.Add(shownItem);
                    shownItem.BindContent(record);
                    shownItem.OnToggleEvent += new RecordItem.OnToggleEventHandler(this.OnToggleItem);
                    // The selected record's row is made unclickable, matching
                    // UpdateSelectedStatus.
                    if (record == this.mSelectedRecord)
                    {
                        shownItem.SetSelected(true, false);
                        shownItem.SetSelectable(false);
                    }
                    else
                    {
                        shownItem.SetSelected(false, false);
                        shownItem.SetSelectable(true);
                    }
                    shownItem.transform.SetParent(go.transform, false);

                    NGUITools.SetActive(go, true);
                    NGUITools.SetActive(shownItem.gameObject, true);
                }
            }
        }

        private MessageRecord GetRecord(int index)
        {
            if (this.mRecords == null)
            {
                return null;
            }
            // Out-of-range indices return null instead of throwing, which is how
            // OnReInitializeItem finds empty slots.
            if (index >= this.mRecords.Count)
            {
                return null;
            }
            return this.mRecords[index];
        }

        private void OnToggleItem(object sender, bool toggleValue)
        {
            // Only a toggle turning on changes the selection; the off event from the previously
            // selected row is ignored.
            if (!toggleValue)
            {
                return;
            }
            RecordItem recordItem = sender as RecordItem;
            if (recordItem == null)
            {
                return;
            }
            this.mSelectedRecord = recordItem.Content;
            if (this.mSelectedRecord == null)
            {
                return;
            }
            this.UpdateSelectedStatus(this.mSelectedRecord);
            if (this.OnSelectedEvent != null)
            {
                this.OnSelectedEvent(this, this.mSelectedRecord);
            }
        }

        private void UpdateSelectedStatus(MessageRecord record)
        {
            int i = 0;
            int count = this.mCurrentUsedItem.Count;
            while (i < count)
            {
                RecordItem recordItem = this.mCurrentUsedItem[i];
                // The selected row is marked selected and its collider disabled, so clicking it
                // again cannot toggle it off. Every other row is deselected and made clickable; a
                // null record deselects all rows.
                if (record != null && record == recordItem.Content)
                {
                    recordItem.SetSelected(true, false);
                    recordItem.SetSelectable(false);
                }
                else
                {
                    recordItem.SetSelected(false, false);
                    recordItem.SetSelectable(true);
                }
                i++;
            }
        }
    }
}

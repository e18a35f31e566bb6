/*
 * Shows a message record as a virtualized scrolling list built on an NGUI scroll view and a wrap
 * content that reuses item slots. Each message gets a starting line index and a height in its
 * MessageViewData, and takes ceil(height / itemSize) lines. The wrap content asks for lines by
 * negative real index. HandleResetLineEvent looks up the message that starts on that line and
 * mounts a pooled MessageItem for it. SetContents rebuilds the layout and subscriptions for a
 * record, later additions and removals adjust indices and bound height incrementally, and
 * scrolling or relayout calls CheckHasRead to mark visible messages as read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using Utility;

using UniRx;
using UnityEngine;

namespace Lobby
{
	public class MessageListView : MonoBehaviour, IScrollEndView
	{

		[SerializeField]
		protected UIScrollView mScrollView;
		[SerializeField]
		protected EnhancedWrapContent mWrapContent;
		[SerializeField]
		protected UIWidget mBound;
		[SerializeField]
		protected PrefabInstancePool mPool;
		[SerializeField]
		protected int mLineHeight;
		[SerializeField]
		protected UISprite mExtraInfo;
		[SerializeField]
		protected UILabel mExtraInfoLabel;
		
		/// <summary>
		/// Filtered messages of the current record. Indices are assigned in list order, so they
		/// increase along the collection, which GetMessageAtLine's binary search relies on.
		/// </summary>
		protected IReadOnlyReactiveCollection<BaseMessage> mMessages;

		protected IDisposable mAddMessageSubscription;
		protected IDisposable mRemoveMessageSubscription;
		protected IDisposable mPlayerChangedSubs;

		/// <summary>
		/// Items currently bound into wrap slots; CheckHasRead walks only these.
		/// </summary>
		protected List<MessageItem> mMountedItems = new List<MessageItem>();

		protected Transform mWrapContentTrans;

		protected IComparer mMessageComparer = new MessageIndexComparer();

		/// <summary>
		/// Next free line index, which equals the total line count including blank lines.
		/// </summary>
		protected int mNextLineIndex;
		protected int mDisplayMaxIndex;
		protected int mDisplayMinIndex;

		/// <summary>
		/// Count of empty lines reserved above the first message.
		/// </summary>
		protected int mBlankLineCount;

		private bool mEnableAutoScrollEnd;
		
		private bool mEnableCheckUnread;

		private MessageRecord mMessageRecord;
		
		/// <summary>
		/// Captured in Start after ResetPosition, and restored by ResetScrollViewPosition before
		/// each relayout.
		/// </summary>
		protected Vector3 mDefaultScrollViewPos;
		protected Vector2 mDefaultScrollViewClipOffset;

		/// <summary>
		/// The setter relays out the whole current record whenever the value changes.
		/// </summary>
		public int BlankLineCount
		{
			get
			{
				return mBlankLineCount;
			}
			set
			{
				if (value != mBlankLineCount)
				{
					mBlankLineCount = value;
					SetContents(mMessageRecord);
				}
			}
		}

		public bool EnableAutoScrollEnd
        {
			get
            {
				return mEnableAutoScrollEnd;
            }
			set
            {
				mEnableAutoScrollEnd = value;
            }
        }

		/// <summary>
		/// Switching it on again immediately marks the visible items as read.
		/// </summary>
		public bool EnableCheckUnread
        {
			get
            {
				return mEnableCheckUnread;
            }
			set
            {
				if (mEnableCheckUnread == value)
				{
					return;
				}
				mEnableCheckUnread = value;
				if (mEnableCheckUnread)
				{
					CheckHasRead();
				}
            }
        }

		/// <summary>
		/// Falls back to the scroll view's own UIPanel component when its panel reference is not
		/// set.
		/// </summary>
		private UIPanel Panel
        {
			get
            {
				UIPanel panel = mScrollView.panel;
				if (panel == null)
                {
					panel = mScrollView.GetComponent<UIPanel>();
                }
				return panel;
            }
        }

		private int LineHeight
        {
			get
            {
				return mWrapContent.itemSize;
			}
        }

		private float ScrollBarValue
        {
			get
            {
				return mScrollView.verticalScrollBar.value;
            }
        }

		private void Awake()
		{
			mWrapContentTrans = mWrapContent.transform;
			mEnableAutoScrollEnd = true;
			mEnableCheckUnread = true;
		}

		private void Start()
        {
			mScrollView.ResetPosition();
			mDefaultScrollViewPos = mScrollView.transform.localPosition;
			mDefaultScrollViewClipOffset = mScrollView.panel.clipOffset;
        }

		private void OnDestroy()
		{
			if (mAddMessageSubscription != null)
			{
				mAddMessageSubscription.Dispose();
			}

			if (mRemoveMessageSubscription != null)
			{
				mRemoveMessageSubscription.Dispose();
			}

			if (mPlayerChangedSubs != null)
			{
				mPlayerChangedSubs.Dispose();
			}

			mWrapContent.onInitializeItem -= HandleResetLineEvent;
		}

		/// <summary>
		/// Rebinds to a record. It disposes the previous subscriptions, measures every message to
		/// assign line indices and total height, then scrolls so the first unread message sits at
		/// the bottom of the viewport, or to the end if every message is read.
		/// </summary>
		public void SetContents(MessageRecord record)
		{
			mMessageRecord = record;
			if (mAddMessageSubscription != null)
			{
				mAddMessageSubscription.Dispose();
				mAddMessageSubscription = null;
			}

			if (mRemoveMessageSubscription != null)
			{
				mRemoveMessageSubscription.Dispose();
				mRemoveMessageSubscription = null;
			}

			if (mPlayerChangedSubs != null)
			{
				mPlayerChangedSubs.Dispose();
				mPlayerChangedSubs = null;
			}

			mMountedItems.Clear();
			mScrollView.DisableSpring();

			ProcessExtraInfo(record);

			// A null record gives an empty one-line layout. The slot callback is detached while
			// the position resets and attached again afterwards.
			if (record == null)
			{
				mMessages = null;
				mBound.height = mWrapContent.itemSize;
				mNextLineIndex = 0;
				mWrapContent.maxIndex = 0;
				mWrapContent.minIndex = -1;
                mWrapContent.SortAlphabetically();

				mWrapContent.onInitializeItem -= HandleResetLineEvent;
				ResetScrollViewPosition();

				mScrollView.UpdateScrollbars(true);
				mWrapContent.onInitializeItem += HandleResetLineEvent;

				return;
			}

			mMessages = record.FilteredMessages;
			mAddMessageSubscription = mMessages.ObserveAdd()
							   .Subscribe(HandleAddEvent);
			mRemoveMessageSubscription = mMessages.ObserveRemove()
								  .Subscribe(HandleRemoveEvent);

			int curHeight = 0;
			int totalLineCount = 0;
			int lineHeight = mWrapContent.itemSize;

			int totalHeight = 0;
			int scrollToY = int.MaxValue;
			if (mBlankLineCount > 0)
			{
				totalLineCount = mBlankLineCount;
				totalHeight = mBlankLineCount * lineHeight;
			}

			for (int index = 0, count = mMessages.Count; index < count; ++index)
			{
				var message = mMessages[index];
				var extraData = message.ViewData as MessageViewData;

				// Only the first unread message sets scrollToY: the height above it minus the view
				// height, clamped at 0. For example, 600 above with a 400 view gives 200, which
				// puts the message's top at the viewport bottom.
				if (scrollToY == int.MaxValue)
                {
					if (!message.HasRead.Value)
					{
						scrollToY = Mathf.Max(0, (int)(totalHeight - Panel.GetViewSize().y));
					}
                }

				curHeight = CaculateItemHeight(message);
				extraData.Index = totalLineCount;
				// Example: height 70 with itemSize 30 takes ceil(2.33) = 3 lines, so the next
				// message starts 3 lines later.
				totalLineCount += Mathf.CeilToInt((float)curHeight / lineHeight);
				totalHeight += curHeight;

				LogMessage(message);
			}

			// Kept at least one line high even when the record is empty.
			mBound.height = Mathf.Max(lineHeight, totalHeight);
			mNextLineIndex = totalLineCount;
			mWrapContent.maxIndex = 0;
			// Lines are addressed as real indices 0 down to -lineCount, and never less than one
			// line.
			mWrapContent.minIndex = -Mathf.Max(1, mNextLineIndex);

			var scrollViewPanel = mScrollView.panel;
			// Both handlers are detached so the jump below fires neither read checks nor slot
			// binding. WrapContentToCurrentPosition then binds the slots once.
			scrollViewPanel.onClipMove -= HandleScrollEvent;
			mWrapContent.onInitializeItem -= HandleResetLineEvent;

			float clippingSize;
			if (Panel.clipping == UIDrawCall.Clipping.SoftClip)
			{
				clippingSize = Panel.clipSoftness.y;
			}
			else
			{
				clippingSize = 0;
			}
			// h is the largest scroll distance: bound height plus softness on both edges minus
			// view height. For example, 1000 + 8 - 400 = 608, and y is clamped to it, so an
			// all-read record (scrollToY = int.MaxValue) scrolls to the end.
			float panelSize = (int)scrollViewPanel.GetViewSize().y;
			float h = Mathf.Max(0, Mathf.RoundToInt(mBound.height + clippingSize * 2 - panelSize));
			float y = Mathf.Min(scrollToY, h);

			ResetScrollViewPosition();
			mScrollView.MoveRelative(new Vector3(0, y));

			scrollViewPanel.onClipMove += HandleScrollEvent;
			mWrapContent.onInitializeItem += HandleResetLineEvent;

			mWrapContent.WrapContentToCurrentPosition();
			mScrollView.UpdateScrollbars(true);

			CheckHasRead();
		}

		public void ScrollToEnd(bool immediate)
		{
			float maxHeight = GetScrollViewMovableHeight();
			// Distance still left below the current position, taken as the unfilled part of the
			// scrollbar times the movable height.
			float height = (1.0f - ScrollBarValue) * maxHeight;

			if (immediate)
			{
				// Every message is marked read before the move, which runs with the read-check
				// handler detached.
				for (int index = 0, count = mMessages.Count; index < count; ++index)
				{
					var message = mMessages[index];
					message.HasRead.Value = true;
				}

				var scrollViewPanel = mScrollView.panel;
				if (scrollViewPanel == null)
				{
					scrollViewPanel = mScrollView.GetComponent<UIPanel>();
				}
				
				mWrapContent.onInitializeItem -= HandleResetLineEvent;
				scrollViewPanel.onClipMove -= HandleScrollEvent;

				mScrollView.DisableSpring();
				mScrollView.MoveRelative(new Vector3(0, height));

				scrollViewPanel.onClipMove += HandleScrollEvent;
				mWrapContent.onInitializeItem += HandleResetLineEvent;
				mWrapContent.WrapContentToCurrentPosition();
			}
		}

		/// <summary>
		/// For a player chat, shows the blacklist notice and keeps it current through
		/// ChatTargetChangedEvent. SetContents or OnDestroy disposes that subscription.
		/// </summary>
		protected void ProcessExtraInfo(MessageRecord record)
        {
			PlayerChatRecord playerRecord = record as PlayerChatRecord;
			if (playerRecord == null)
            {
				NGUITools.SetActive(mExtraInfo.gameObject, false);
            }
			else
            {
				this.mPlayerChangedSubs = playerRecord.ChatTargetChangedEvent.Subscribe(delegate (PlayerChatRecord x) {
					SetExtraInfo(x);
				});
				SetExtraInfo(playerRecord);
			}
		}

		protected void SetExtraInfo(PlayerChatRecord record)
        {
			if (record != null && record.ChatTarget != null && record.ChatTarget.HasRelationship(PlayerRelationship.Black))
            {
				NGUITools.SetActive(mExtraInfo.gameObject, true);
				mExtraInfoLabel.text = RentetiaUtility.GetSystemMsg(50088);
			}
			else
            {
				NGUITools.SetActive(this.mExtraInfo.gameObject, false);
			}
		}

		protected void HandleScrollEvent(UIPanel panel)
        {
			CheckHasRead();
		}

		/// <summary>
		/// Appends a message at mNextLineIndex, grows the bound, then picks a scroll behaviour from
		/// how far the view was from the bottom before the add (height).
		/// </summary>
		protected void HandleAddEvent(CollectionAddEvent<BaseMessage> e)
		{
			var message = e.Value;
			var extraData = message.ViewData as MessageViewData;
			var curHeight = CaculateItemHeight(message);
			var addLineCount = Mathf.CeilToInt((float)curHeight / LineHeight);

			float maxHeight = GetScrollViewMovableHeight();
			float height = (1.0f - ScrollBarValue) * maxHeight;

			extraData.Index = mNextLineIndex;
			mNextLineIndex += addLineCount;

			mWrapContent.minIndex = -Mathf.Max(1, mNextLineIndex);
			// The first message resets the bound to blank lines plus its own height, rather than
			// adding to the one-line empty height. With no blank lines and a new height of 50, the
			// bound becomes 50, not itemSize + 50.
			mBound.height = mMessages.Count == 1 ? mBlankLineCount * LineHeight + curHeight : mBound.height + curHeight;
			mScrollView.InvalidateBounds();

			// Example: 10 px left below plus a 50 px message moves the view by 60, keeping it
			// pinned to the end.
			int changed = Mathf.FloorToInt(height + curHeight);
			// Content that fit the view before this add jumps to the end once it overflows, if
			// auto-scroll is on.
			if (maxHeight == 0)
			{
				maxHeight = GetScrollViewMovableHeight();
				if (maxHeight > 0 && mEnableAutoScrollEnd)
				{
					mScrollView.MoveRelative(new Vector3(0, maxHeight));
				}
				else
				{
					mWrapContent.WrapContentAll();
					CheckHasRead();
				}
			}
			else if (height >= 0 && height < 20 && mEnableAutoScrollEnd)
			{
				mScrollView.MoveRelative(new Vector3(0, changed));
			}
			else if (message.IsSentBySelf && mScrollView.shouldMoveVertically)
			{
				for (int index = 0, count = mMessages.Count; index < count; ++index)
				{
					var m = mMessages[index];
					m.HasRead.Value = true;
				}

				mWrapContent.onInitializeItem -= HandleResetLineEvent;
				mScrollView.panel.onClipMove -= HandleScrollEvent;

				mScrollView.MoveRelative(new Vector3(0, changed));

				mScrollView.panel.onClipMove += HandleScrollEvent;
				mWrapContent.onInitializeItem += HandleResetLineEvent;

				mWrapContent.WrapContentToCurrentPosition();
			}
			else
			{
				mWrapContent.WrapContentAll();
				mScrollView.UpdateScrollbars(false);

				CheckHasRead();
			}
		}

		/// <summary>
		/// Takes out a message's lines. Later messages shift up by its line count, the wrap content
		/// moves by the same count, and the bound shrinks. The locals before the try collect
		/// diagnostics that SendException reports if anything throws.
		/// </summary>
		protected void HandleRemoveEvent(CollectionRemoveEvent<BaseMessage> e)
		{
			int nullMessageIndex = -1;
			int nullMessageViewDataIndex = -1;
			bool removedViewDataIsNull = false;
			string messageType = string.Empty;
			string setNullCallStack = string.Empty;

			try
            {
				var message = e.Value;
				if (message == null)
				{
					return;
				}

				var messageViewData = message.ViewData as MessageViewData;
				removedViewDataIsNull = (messageViewData == null);

				var removeHeight = CaculateItemHeight(message);
				var removeLineCount = Mathf.CeilToInt((float)removeHeight / LineHeight);
				var removeIndex = messageViewData.Index;

				float maxHeight = GetScrollViewMovableHeight();

				// The view moves back by the smaller of its scrolled offset (scrollbar value times
				// movable height) and the removed height. For example, an offset of 40 with 100
				// removed moves 40.
				var y1 = Mathf.FloorToInt(ScrollBarValue * maxHeight);
				var changed = Mathf.Min(y1, removeHeight);

				for (int index = 0, count = mMessages.Count; index < count; ++index)
				{
					var m = mMessages[index];
					if (m == null)
					{
						nullMessageIndex = index;
					}
					var data = m.ViewData as MessageViewData;
					if (data == null)
                    {
						messageType = m.GetType().ToString();
						setNullCallStack = m.LastSetViewDataNullCallStack;
						nullMessageViewDataIndex = index;
					}

					var curIndex = data.Index;
					// Only messages starting after the removed one shift. With removeIndex 4 and 3
					// lines removed, index 9 becomes 6.
					if (curIndex > removeIndex)
					{
						data.Index = curIndex - removeLineCount;
					}
				}
				mNextLineIndex = Math.Max(0, mNextLineIndex - removeLineCount);
				mWrapContent.minIndex = -Mathf.Max(1, mNextLineIndex);
				mWrapContent.Move(removeLineCount);

				mBound.height -= removeHeight;
				mScrollView.InvalidateBounds();

				if (changed > 0.01f)
				{
					mScrollView.MoveRelative(new Vector3(0, -changed));
				}
				else
				{
					CheckHasRead();
				}
			}
			catch (Exception ex)
			{
				SendException(nullMessageIndex, nullMessageViewDataIndex, removedViewDataIsNull, messageType, setNullCallStack, ex);
			}

		}

		/// <summary>
		/// Called when a wrap slot shows a new line; realIndex is negated to get the line. An item
		/// holding a different message is unbound and returned to the pool by type, and a pooled
		/// item of the message's type is bound. Lines inside a multi-line message have no message
		/// starting on them, so their slots stay empty.
		/// </summary>
		protected void HandleResetLineEvent(GameObject go, int wrapIndex, int realIndex)
		{
			int index = -realIndex;
			var message = GetMessageAtLine(index);
			var item = go.GetComponentInChildren<MessageItem>(true);
			if (item != null)
			{
				if (message == null || item.Content != message)
				{
					var messageType = item.Content.GetUIElementType();
					item.UnbindContent();
					mMountedItems.Remove(item);
					mPool.Free(messageType, item.gameObject);

					item = null;
				}
			}

			if (message == null)
			{
				return;
			}

			if (item == null)
			{
				var messageType = message.GetUIElementType();
				item = mPool.Obtain(messageType).GetComponent<MessageItem>();
				item.transform.SetParent(go.transform, false);
				NGUITools.SetActive(item.gameObject, true);

				item.BindContent(message);
				mMountedItems.Add(item);
			}
		}

		/// <summary>
		/// Uses the cached Height when it is positive. Otherwise it measures by running
		/// SetupDisplyInfo on a pooled instance, frees that instance, and reads Height afterwards.
		/// The result is never below itemSize: a cached 20 with itemSize 30 returns 30.
		/// </summary>
		protected int CaculateItemHeight(BaseMessage message)
		{
			var messageData = message.ViewData as MessageViewData;
			int height = messageData.Height;
			if (height > 0)
			{
				return Mathf.Max(height, mWrapContent.itemSize);
			}

			Type messageType = message.GetUIElementType();
			MessageItem inst = mPool.Obtain(messageType).GetComponent<MessageItem>();

			int minHeight = mWrapContent.itemSize;

			if (inst == null)
			{
				return minHeight;
			}

			inst.SetupDisplyInfo(message);

			mPool.Free(messageType, inst.gameObject);

			return Mathf.Max(messageData.Height, minHeight);
		}

		/// <summary>
		/// Marks a mounted item read when, in the wrap content's local space, its y minus its
		/// Height is no more than 15 units below the y of the panel's worldCorners[0].
		/// </summary>
		protected void CheckHasRead()
		{
			if (mEnableCheckUnread)
			{
				var worldCorners = mScrollView.panel.worldCorners;
				var topLeft = worldCorners [ 0 ];
				
				topLeft = mWrapContentTrans.InverseTransformPoint(topLeft);

				for (int index = 0, count = mMountedItems.Count; index < count; ++index)
				{
					var item = mMountedItems[index];
					var extraData = item.Content.ViewData as MessageViewData;
					var m = item.transform.position;
					m = mWrapContentTrans.InverseTransformPoint(m);
					var itemTop = m.y - extraData.Height;
					var itemTopMax = topLeft.y - 15;
					if (itemTop >= itemTopMax)
					{
						item.Content.HasRead.Value = true;
					}
				}
			}
		}

		/// <summary>
		/// Returns only the message whose Index equals lineIndex exactly, and null for a
		/// continuation line or when nothing is bound.
		/// </summary>
		protected BaseMessage GetMessageAtLine(int lineIndex)
		{
			if (mMessages == null)
			{
				return null;
			}

			var foundIndex = mMessages.BinarySearch(lineIndex, mMessageComparer);
			if (foundIndex >= 0)
			{
				return mMessages[foundIndex];
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Content height plus softness on both edges minus view height, floored at 0. The result
		/// is 0 while the content fits.
		/// </summary>
		protected float GetScrollViewMovableHeight()
		{
			var contentSize = mScrollView.bounds.size;
			var viewSize = Panel.GetViewSize();

			var clippingSize = Panel.clipping == UIDrawCall.Clipping.SoftClip ? Panel.clipSoftness : Vector2.zero;
			var height = Mathf.Max(0.0f, (contentSize.y + clippingSize.y * 2 - viewSize.y));

			return height;
		}

		protected void ResetScrollViewPosition()
        {
			mScrollView.transform.localPosition = mDefaultScrollViewPos;
			mScrollView.panel.clipOffset = mDefaultScrollViewClipOffset;
		}

		/// <summary>
		/// Builds a report of which fields, messages or view data were null and sends it with the
		/// exception through ErrorReport.
		/// </summary>
		private void SendException(int nullMessageIndex, int nullMessageViewDataIndex, bool removedViewDataIsNull, string messageType, string setNullCallStack, Exception ex)
        {
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append("HandleRemoveEvent\n");

			if (removedViewDataIsNull)
            {
				stringBuilder.Append("RemovedViewData is null.\n");
			}

			if (this.mMessages == null)
            {
				stringBuilder.Append("mMessages is null.\n");
			}

			if (nullMessageIndex >= 0)
            {
				stringBuilder.Append("message is null : ").Append(nullMessageIndex).Append("\n");
			}

			if (nullMessageViewDataIndex >= 0)
            {
				stringBuilder.Append("messageViewData is Null : ").Append(nullMessageViewDataIndex).Append("\n");
				stringBuilder.Append("message type is : ").Append(messageType).Append("\n");
				stringBuilder.Append("set null call stack : ").Append(setNullCallStack);
			}

			if (this.mWrapContent == null)
            {
				stringBuilder.Append("mWrapContent is null.\n");
			}

			if (this.mBound == null)
            {
				stringBuilder.Append("mBound is null.\n");
			}

			if (this.mScrollView == null)
            {
				stringBuilder.Append("mScrollView is null.\n");
			}

			var log = stringBuilder.ToString();
			ErrorReport.SendExceptionLog(log, ex);
		}

		/// <summary>
		/// Runs only when ChatRoom debug logging is on. It logs the text of a TextMessage plus the
		/// height and line index of any message.
		/// </summary>
		protected void LogMessage(BaseMessage message) {
			if (!ChatRoom.EnabledDebugLog)
				return;
			StringBuilder b = new StringBuilder();
			TextMessage m = message as TextMessage;
			if (m != null)
            {
				b.Append("TextMessage : ").Append(m.Content);
			}
			MessageViewData viewData = message.ViewData as MessageViewData;
			b.Append(", Height : ").Append(viewData.Height).Append(", LineIndex : ").Append(viewData.Index);
			ChatRoom.DebugLog(b.ToString());
		}

		/// <summary>
		/// Expects x to be a message carrying MessageViewData and y a boxed int line index. It
		/// returns their index difference, so 0 means the message starts on that line.
		/// </summary>
		public class MessageIndexComparer : IComparer
		{
			public int Compare(object x, object y)
			{
				if (x == null)
				{
					throw new ArgumentNullException("The x is null.");
				}

				var a = x as BaseMessage;
				var cachedInfo1 = a.ViewData as MessageViewData;
				var lineIndex1 = cachedInfo1.Index;

				var lineIndex2 = (int)y;

				return lineIndex1 - lineIndex2;
			}
		}
	}
}

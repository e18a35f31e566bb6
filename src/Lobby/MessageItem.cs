/*
 * Holds per-message layout data and the base class for message views in the list. The list view
 * stores a MessageViewData on each message's ViewData: its measured height, plus the line index
 * where the message starts. A MessageItem subclass renders one bound BaseMessage. BindContent
 * shows the received time and calls UpdateUI only when the bound reference actually changes.
 */
using UnityEngine;
using System;

namespace Lobby
{
	public class MessageViewData
	{
		public int Width
        {
			get
            {
				return mWidth;
            }
			set
            {
				mWidth = value;
            }
        }
		private int mWidth;

		public int Height
        {
			get
            {
				return mHeight;
            }
			set
            {
				mHeight = value;
            }
        }
		private int mHeight;

		/// <summary>
		/// First virtual line the message occupies in the list view. GetMessageAtLine's binary
		/// search compares against this value.
		/// </summary>
		public int Index
        {
			get
            {
				return mIndex;
            }
			set
            {
				mIndex = value;
            }
        }
		private int mIndex;
	}

	public abstract class MessageItem : MonoBehaviour
	{
		[SerializeField]
		protected UIWidget container;
		[SerializeField]
		protected UISprite contentBg;
		[SerializeField]
		protected UILabel timeLabel;

		public BaseMessage Content
        {
			get
            {
				return mContent;
            }
        }
		protected BaseMessage mContent;
		
		private DateTime mLastTime;

		/// <summary>
		/// Rebinding the same reference is a no-op, so neither the time label nor UpdateUI is
		/// refreshed.
		/// </summary>
		public virtual void BindContent(BaseMessage message)
		{
			if (mContent != message)
			{
				mContent = message;
				if (mContent != null)
				{
					timeLabel.text = mContent.ReceivedTime.ToShortTimeString();
				}
				else
				{
					timeLabel.text = string.Empty;
				}
				UpdateUI();
			}
		}

		/// <summary>
		/// Clears only the reference; the time label keeps its text until the next bind.
		/// </summary>
		public virtual void UnbindContent()
		{
			mContent = null;
		}

		/// <summary>
		/// The list view calls this on a pooled instance to measure a message, then reads
		/// MessageViewData.Height afterwards.
		/// </summary>
		public abstract void SetupDisplyInfo(BaseMessage message);
		
		protected virtual void UpdateUI()
		{
		}
	}
}

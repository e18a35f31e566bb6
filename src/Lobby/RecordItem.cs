/*
 * Base row for a list of message records. It shows the record's icon, name, brief message and an
 * unread badge, and wraps an NGUI toggle that is used for selection. BindContent stores the
 * record, lets the subclass subscribe through OnBindContent, then paints through UpdateUI.
 * UnbindContent reverses this, disposing subscriptions before clearing the record. The list that
 * owns the rows listens to OnToggleEvent and drives selection back through SetSelected and
 * SetSelectable.
 */
using System;
using UniRx;
using UnityEngine;
namespace Lobby
{
    /// <summary>
    /// Record item.
    /// </summary>
    public class RecordItem : MonoBehaviour
    {
        /// <summary>
        /// On the toggle event handler.
        /// </summary>
        public delegate void OnToggleEventHandler(object sender, bool value);

        [SerializeField]
        protected UISprite iconSprite;

        [SerializeField]
        protected UILabel nameLabel;

        [SerializeField]
        protected UILabel shortDesrcptionLabel;

        [SerializeField]
        protected UISprite notificationSprite;

        [SerializeField]
        protected UILabel notificationLabel;

        [SerializeField]
        protected UIToggle toggle;

        /// <summary>
        /// The bound record, null while the row is unbound; each method that reads it checks for
        /// null first.
        /// </summary>
        protected MessageRecord mContent;

        protected IDisposable mBriefMessageSubs;

        protected IDisposable mUnreadCountSubs;

        public MessageRecord Content
        {
            get
            {
                return mContent;
            }
        }

        public event RecordItem.OnToggleEventHandler OnToggleEvent;

        private void Awake()
        {
            // Routes toggle changes to OnToggle, which updates the badge and forwards the new
            // value to listeners.
            EventDelegate.Add(toggle.onChange, new EventDelegate.Callback(OnToggle));
        }

        public void SetSelected(bool state, bool notify)
        {
            // Does nothing when the toggle already has the requested state, so repeated calls call
            // no Set and raise no toggle events.
            if (toggle.value != state)
            {
                bool instantTween = toggle.instantTween;
                // instantTween is forced on for this one Set so the change snaps without
                // animation; the earlier setting is then restored.
                toggle.instantTween = true;
                toggle.Set(state, notify);
                toggle.instantTween = instantTween;
                // The badge is shown only while the record has unread messages, the same rule
                // OnToggle applies.
                if (mContent != null && mContent.UnreadCount.Value > 0)
                {
                    notificationSprite.alpha = 1f;
                    notificationLabel.alpha = 1f;
                }
                else
                {
                    notificationSprite.alpha = 0f;
                    notificationLabel.alpha = 0f;
                }
            }
        }

        public void SetSelectable(bool value)
        {
            Public.ExtraNGUITool.SetColliderEnabled(toggle.gameObject, value);
        }

        public void UnbindContent(bool reset)
        {
            // The subclass teardown runs first, so its subscriptions are disposed while the record
            // is still set.
            OnUnbindContent();
            mContent = null;
        }

        public void BindContent(MessageRecord content)
        {
            mContent = content;
            OnBindContent();
            UpdateUI();
        }

        protected void OnToggle()
        {
            if (mContent != null && mContent.UnreadCount.Value > 0)
            {
                notificationSprite.alpha = 1f;
                notificationLabel.alpha = 1f;
            }
            else
            {
                notificationSprite.alpha = 0f;
                notificationLabel.alpha = 0f;
            }
            if (OnToggleEvent != null)
            {
                OnToggleEvent(this, toggle.value);
            }
        }

        protected void UpdateNotificationCount(int count)
        {
            // Counts are capped for display: 150 unread shows "99", and a count of zero or below
            // hides the badge.
            int shownCount = Mathf.Min(99, count);
            if (shownCount > 0)
            {
                notificationSprite.alpha = 1f;
                notificationLabel.alpha = 1f;
            }
            else
            {
                notificationSprite.alpha = 0f;
                notificationLabel.alpha = 0f;
            }
            notificationLabel.text = shownCount.ToString();
        }

        protected virtual void OnBindContent()
        {
            if (mContent != null)
            {
                // The brief-message subscription is made only for rows that have a description
                // label; the unread-count subscription is always made.
                if (shortDesrcptionLabel != null)
                {
                    mBriefMessageSubs = mContent.BriefMessage.Subscribe(delegate (string msg)
                    {
                        shortDesrcptionLabel.text = msg;
                    });
                }
                mUnreadCountSubs = mContent.UnreadCount.Subscribe(delegate (int unreadCount)
                {
                    UpdateNotificationCount(unreadCount);
                });
            }
        }

        protected virtual void OnUnbindContent()
        {
            if (mBriefMessageSubs != null)
            {
                mBriefMessageSubs.Dispose();
                mBriefMessageSubs = null;
            }
            if (mUnreadCountSubs != null)
            {
                mUnreadCountSubs.Dispose();
                mUnreadCountSubs = null;
            }
        }

        protected virtual void UpdateUI()
        {
            if (mContent != null)
            {
                iconSprite.spriteName = mContent.IconName;
                nameLabel.text = mContent.Name;
                if (shortDesrcptionLabel != null)
                {
                    shortDesrcptionLabel.text = mContent.BriefMessage.Value;
                }
                UpdateNotificationCount(mContent.UnreadCount.Value);
            }
        }
    }
}

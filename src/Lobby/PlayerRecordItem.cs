/*
 * Shows one conversation row for a player chat. On top of the base row it adds a relationship
 * badge, online or offline dimming and the player's photo. Binding subscribes to the record's
 * chat-target change stream. Each time the target changes, two inner subscriptions to that
 * player's relationship and status are replaced, so the row follows only the current player.
 * UpdateUI, called by the base after binding, paints the same state once from the current values.
 * Unbinding disposes the outer and both inner subscriptions and resets the photo, so a pooled row
 * carries nothing over to its next record.
 */
using Public;
using System;
using UniRx;
using UnityEngine;

namespace Lobby
{
    /// <summary>
    /// Player record item.
    /// </summary>
    public class PlayerRecordItem : RecordItem
    {
        [SerializeField]
        private UISprite relationshipIcon;

        [SerializeField]
        private UITextureWithUserPhoto headShot;

        /// <summary>
        /// Outer subscription to the record's chat-target changes; the two subscriptions below are
        /// re-created for each new target.
        /// </summary>
        private IDisposable mTargetChangedSubs;

        private IDisposable mRelationshipSubs;

        private IDisposable mStatusSubs;

        protected override void OnBindContent()
        {
            base.OnBindContent();

            PlayerChatRecord playerChatRecord = mContent as PlayerChatRecord;
            // Only PlayerChatRecord content gets target tracking; other record types keep the base
            // row behaviour.
            if (playerChatRecord != null)
            {
                mTargetChangedSubs = playerChatRecord.ChatTargetChangedEvent.Subscribe(OnChatTargetChanged);
                // first time
                OnChatTargetChanged(playerChatRecord);
            }
        }

        protected override void OnUnbindContent()
        {
            base.OnUnbindContent();
            // unbind target
            if (mTargetChangedSubs != null)
            {
                mTargetChangedSubs.Dispose();
                mTargetChangedSubs = null;
            }

            if (mRelationshipSubs != null)
            {
                mRelationshipSubs.Dispose();
                mRelationshipSubs = null;
            }

            if (mStatusSubs != null)
            {
                mStatusSubs.Dispose();
                mStatusSubs = null;
            }

            // Clears the loaded photo along with the subscriptions, since this row may be rebound
            // to a different record.
            headShot.Reset();
        }

        protected override void UpdateUI()
        {
            base.UpdateUI();
            if (mContent == null)
            {
                return;
            }
            PlayerChatRecord playerChatRecord = mContent as PlayerChatRecord;
            if (playerChatRecord == null)
            {
                return;
            }
            Player chatTarget = playerChatRecord.ChatTarget;
            // With no chat target, the row is painted as having no relationship and being online,
            // the same as OnChatTargetChanged does in that case.
            if (chatTarget == null)
            {
                SetRelationshipIcon(PlayerRelationship.None);
                SetStatus(PlayerStatus.Online);
            }
            else
            {
                SetRelationshipIcon(chatTarget.Relationship.Value);
                SetStatus(chatTarget.Status.Value);
            }
        }

        private void OnChatTargetChanged(PlayerChatRecord record)
        {
            if (record == null)
            {
                return;
            }
            // The old target's subscriptions are dropped first, so that player's later
            // relationship or status changes can no longer repaint this row.
            if (mRelationshipSubs != null)
            {
                mRelationshipSubs.Dispose();
                mRelationshipSubs = null;
            }
            if (mStatusSubs != null)
            {
                mStatusSubs.Dispose();
                mStatusSubs = null;
            }
            Player chatTarget = record.ChatTarget;
            if (chatTarget == null)
            {
                SetRelationshipIcon(PlayerRelationship.None);
                SetStatus(PlayerStatus.Online);
                return;
            }
            // Subscribing to the reactive values also delivers their current values, so the icon
            // and dimming are set straight away for the new target.
            mRelationshipSubs = chatTarget.Relationship.Subscribe(delegate(PlayerRelationship x)
            {
                SetRelationshipIcon(x);
            });
            mStatusSubs = chatTarget.Status.Subscribe(delegate(PlayerStatus x)
            {
                SetStatus(x);
            });
        }

        private void SetRelationshipIcon(PlayerRelationship value)
        {
            // Relationship is tested as bit flags, so a value with both Friend and Blacklist set
            // shows the friend icon; with neither bit set the icon is hidden.
            if ((value & PlayerRelationship.Friend) > PlayerRelationship.None)
            {
                relationshipIcon.enabled = true;
                relationshipIcon.spriteName = "icon_friend";
            }
            else if ((value & PlayerRelationship.Blacklist) > PlayerRelationship.None)
            {
                relationshipIcon.enabled = true;
                relationshipIcon.spriteName = "icon_blackfriend";
            }
            else
            {
                relationshipIcon.enabled = false;
            }
        }

        private void SetStatus(PlayerStatus value)
        {
            // Any status other than Online dims the name and description to half alpha and turns
            // the icon grey.
            if (value == PlayerStatus.Online)
            {
                nameLabel.alpha = 1f;
                relationshipIcon.color = Color.white;
                if (shortDesrcptionLabel != null)
                {
                    shortDesrcptionLabel.alpha = 1f;
                }
            }
            else
            {
                nameLabel.alpha = 0.5f;
                relationshipIcon.color = Color.gray;
                if (shortDesrcptionLabel != null)
                {
                    shortDesrcptionLabel.alpha = 0.5f;
                }
                UITextureWithUserPhoto.UpdateGender(mContent.Name, 255);
            }
            // The photo is requested by the record's name on every status change, whether online
            // or not.
            headShot.LoadPhotoWithCache(mContent.Name);
        }
    }
}

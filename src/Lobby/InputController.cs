/*
 * Enables or disables the chat input controls (text field, emoji button and two sound buttons) to
 * match the chat room's currently selected record. Awake subscribes to the room's CurrentRecord
 * stream and to the player data center's relationship and status events, and OnDestroy undoes all
 * three. A record change, or a player change that concerns the open player chat, ends in
 * UpdateStatus or directly in ResetInput or DisableInput. The latest record is cached so the
 * player event handlers can tell whether a change is about the open conversation.
 */
using UnityEngine;
using UniRx;
using UnityEngine.UI;
using System;
using Utility;

namespace Lobby
{
	public class InputController : MonoBehaviour
	{
		[SerializeField]
		private ChatRoom chatRoom;
		
		[SerializeField]
		private UIInput inputField;

		[SerializeField]
		private UIButton emojiButton;

		[SerializeField]
		private UIButton sendSoundButton;

		[SerializeField]
		private UIButton recordSoundButton;

		/// <summary>
		/// Last record pushed by chatRoom.CurrentRecord; the player event handlers read it to
		/// decide whether a change concerns the open conversation.
		/// </summary>
		private MessageRecord mCurrentRecord;

		private IDisposable mRecordSubs;

		private void Awake()
		{
			// The subscription is kept so OnDestroy can dispose it; chatRoom must already be
			// assigned when Awake runs.
			mRecordSubs = chatRoom.CurrentRecord
				.Subscribe(OnRecordChanged);

			chatRoom.PlayerDataCenter.OnPlayerRelationshipChanged += OnPlayerRelationshipChanged;
			chatRoom.PlayerDataCenter.OnPlayerStatusChanged += OnPlayerStatusChanged;
		}

		/// <summary>
		/// Removes the handlers added in Awake so the data center stops calling into this destroyed
		/// component.
		/// </summary>
		private void OnDestroy()
		{
			if (mRecordSubs != null)
			{
				mRecordSubs.Dispose();
				mRecordSubs = null;
			}

			chatRoom.PlayerDataCenter.OnPlayerRelationshipChanged -= OnPlayerRelationshipChanged;
			chatRoom.PlayerDataCenter.OnPlayerStatusChanged -= OnPlayerStatusChanged;
		}

		private void OnRecordChanged(MessageRecord record)
		{
			mCurrentRecord = record;
			// A null record means nothing is selected, so input is disabled with a system message
			// in place of the hint. A record that is neither a channel nor a player chat falls
			// through and leaves the controls unchanged.
			if (record == null)
			{
				DisableInput(RentetiaUtility.GetSystemMsg(50087));
				return;
			}

			if (record is ChannelChatRecord)
			{
				ResetInput();
				return;
			}

			if (record is PlayerChatRecord)
			{
				PlayerChatRecord r = record as PlayerChatRecord;
				UpdateStatus(r.ChatTarget);
				return;
			}
		}

		private void OnPlayerRelationshipChanged(string playerName, PlayerRelationship oldRelationship, PlayerRelationship newRelationship, string error)
		{
			// Changes reported with an error are ignored.
			if (!string.IsNullOrEmpty(error))
			{
				return;
			}

			if (mCurrentRecord == null)
			{
				return;
			}

			if (mCurrentRecord is ChannelChatRecord)
			{
				return;
			}

			if (mCurrentRecord is PlayerChatRecord)
			{
				PlayerChatRecord r = mCurrentRecord as PlayerChatRecord;
				// Matches on the record's Name rather than on its ChatTarget.
				if (!r.Name.Equals(playerName))
				{
					return;
				}
				UpdateStatus(r.ChatTarget);
			}
		}
		
		private void OnPlayerStatusChanged(string playerName, PlayerStatus oldStatus, PlayerStatus newStatus)
		{
			if (mCurrentRecord == null)
			{
				return;
			}

			if (mCurrentRecord is ChannelChatRecord)
			{
				return;
			}

			if (mCurrentRecord is PlayerChatRecord)
			{
				PlayerChatRecord r = mCurrentRecord as PlayerChatRecord;
				if (!r.Name.Equals(playerName))
				{
					return;
				}
				UpdateStatus(r.ChatTarget);
			}
		}

		/// <summary>
		/// A friend is gated by online status, so Offline or Unknow disables input. A Black target
		/// is disabled with a different message. A null target or any other relationship re-enables
		/// input. Friend is checked first, so a player holding both relationships is treated as a
		/// friend.
		/// </summary>
		private void UpdateStatus(Player player)
		{
			if (player != null && player.HasRelationship(PlayerRelationship.Friend))
			{
				var status = player.Status.Value;
				if (status == PlayerStatus.Offline || status == PlayerStatus.Unknow)
				{
					DisableInput(RentetiaUtility.GetSystemMsg(50085));
				}
				else
				{
					ResetInput();
				}
			}
			else if (player != null && player.HasRelationship(PlayerRelationship.Black))
			{
				DisableInput(RentetiaUtility.GetSystemMsg(50086));
			}
			else
			{
				ResetInput();
			}
		}

		/// <summary>
		/// Restores the hint text and re-enables the field's collider and the buttons; any text
		/// already typed is kept.
		/// </summary>
		private void ResetInput()
		{
			inputField.defaultText = RentetiaUtility.GetSystemMsg(30013);
			inputField.GetComponent<Collider>().enabled = true;
			emojiButton.isEnabled = true;
		    sendSoundButton.isEnabled = true;
		    recordSoundButton.isEnabled = true;
		}

		private void DisableInput(string message)
		{
			// The typed text is cleared first so the message shows as the field's default text.
			inputField.value = string.Empty;
			inputField.defaultText = message;
			inputField.GetComponent<Collider>().enabled = false;
		    emojiButton.isEnabled = false;
		    sendSoundButton.isEnabled = false;
		    recordSoundButton.isEnabled = false;

        }
	}
}

/*
 * Plays the voice messages of the chat record that is currently shown, one at a time, and queues
 * new ones as they arrive while auto-play is on. Awake follows the room's current record and its
 * open state. Each record change tears down the queue and all per-message status subscriptions,
 * then subscribes to the record's filtered add and remove events and to every voice message's
 * status. Status changes drive playback: when the current message turns Ready or Failed, the next
 * queued message plays, and any that fail to start are skipped. Auto-play is on only while the
 * room is open and the setting for the record's type allows it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

namespace Lobby
{
	public class AutoPlayCustomVoiceManager : MonoBehaviour
	{
		[SerializeField]
		ChatRoom chatRoom;
		[SerializeField]
		ChatRoomSettings settings;

		bool mEnabled = true;
		/// <summary>
		/// Turning this off clears the queue, so nothing waiting plays after the room closes or the
		/// setting is switched off; it does not stop the message already playing.
		/// </summary>
		private bool IsEnabled
		{
			get
			{
				return mEnabled;
			}
			set
			{
				mEnabled = value;
				if (!value) // if not enabled
				{
					mVoiceMessageQueue.Clear();
				}
			}
		}

		/// <summary>
		/// True only while Play or Stop runs; every handler returns early while it is set, so
		/// status changes raised by our own Play or Stop calls are not taken as user actions.
		/// </summary>
		bool mIgnoreCallback = false;
		MessageRecord mCurrentRecord;

		/// <summary>
		/// Pending messages in arrival order. The current message stays in the list until it ends,
		/// so that FindNext can locate its successor.
		/// </summary>
		LinkedList<CustomVoiceMessage> mVoiceMessageQueue = new LinkedList<CustomVoiceMessage>();

		CustomVoiceMessage mCurrentPlaying;

		bool mShouldAutoPlay;
		bool mChatRoomOpened;
		IDisposable mChangedRecordSubs;
		IDisposable mChatRoomOpenSubs;
		IDisposable mAddSubs;
		IDisposable mRemoveSubs;
		IDisposable mSettingSubs;

		/// <summary>
		/// Holds one status subscription per voice message of the current record, keyed by message,
		/// so each can be disposed when its message leaves the record.
		/// </summary>
		Dictionary<CustomVoiceMessage, IDisposable> mAllMessageSubs = new Dictionary<CustomVoiceMessage, IDisposable>();

		void Awake()
		{
			mChangedRecordSubs = chatRoom.CurrentRecord.Subscribe(HandleChangedRecord);

			mChatRoomOpenSubs = chatRoom.IsOpened.Subscribe(
				x => 
				{
					mChatRoomOpened = x;
					if(mChatRoomOpened && mShouldAutoPlay)
					{
						IsEnabled = true;
					}
					else
					{
						IsEnabled = false;
					}
					// Any open or close of the room stops the current voice, even when auto-play
					// stays on.
					if(mCurrentPlaying != null)
					{
						StopVoice(mCurrentPlaying);
						mCurrentPlaying = null;
					}
				});
		}

		void OnDestroy()
		{
			foreach(var kvp in mAllMessageSubs)
			{
				kvp.Value.Dispose();
			}
			if(mAddSubs != null)
				mAddSubs.Dispose();
			if(mRemoveSubs != null)
				mRemoveSubs.Dispose();
			if(mSettingSubs != null)
				mSettingSubs.Dispose();
			if(mChangedRecordSubs != null)
				mChangedRecordSubs.Dispose();
			if(mChatRoomOpenSubs != null)
				mChatRoomOpenSubs.Dispose();
		}

		void HandleChangedRecord(MessageRecord record)
		{
			// Ignoring a re-published record keeps the queue and playback intact.
			if(mCurrentRecord == record)
				return;

			if(mAddSubs != null)
			{
				mAddSubs.Dispose();
				mAddSubs = null;
			}
			if(mRemoveSubs != null)
			{
				mRemoveSubs.Dispose();
				mRemoveSubs = null;
			}
			mVoiceMessageQueue.Clear();
			foreach(var kvp in mAllMessageSubs)
			{
				kvp.Value.Dispose();
			}
			mAllMessageSubs.Clear();
			// Only a message that is still playing needs Stop; the reference is cleared either
			// way.
			if(mCurrentPlaying != null)
			{
				if(mCurrentPlaying.IsPlaying)
				{
					StopVoice(mCurrentPlaying);
				}
			}
			mCurrentPlaying = null;

			mCurrentRecord = record;

			// A null record leaves the manager idle, but the setting subscription from the
			// previous record stays active.
			if(record == null)
				return;

			var msgs = record.FilteredMessages;

			mAddSubs = msgs.ObserveAdd()
				.Subscribe(HandleAddMessage);
			mRemoveSubs = msgs.ObserveRemove()
				.Subscribe(HandleRemoveMessage);

			// Messages already in the record are watched but not queued, so only messages added
			// after the switch auto-play. A tap that plays an old message still reaches the
			// Playing branch.
			for(int i=0, max=msgs.Count;i<max;++i)
			{
				var message = msgs[i] as CustomVoiceMessage;
				if(message != null)
				{
					var dis = message.Status.Subscribe( status => HandleMessageStatusChanged(message, status) );
					mAllMessageSubs.Add(message, dis);
				}
			}

			SubscribeSetting(mCurrentRecord);
		}

		/// <summary>
		/// A World, Channel or Whisper record maps to the matching settings group. Each change to
		/// that setting recomputes IsEnabled together with the room's open state.
		/// </summary>
		void SubscribeSetting(MessageRecord record)
		{
			var type = record.Type;
			IReadOnlyReactiveProperty<bool> shouldAutoPlay = null;
			switch(type)
			{
			case MessageType.World:
				shouldAutoPlay = settings.AllChannel.ShouldAutoPlayVoice;
				break;
			case MessageType.Channel:
				shouldAutoPlay = settings.Channel.ShouldAutoPlayVoice;
				break;
			case MessageType.Whisper:
				shouldAutoPlay = settings.Player.ShouldAutoPlayVoice;
				break;
			}

			if(mSettingSubs != null)
				mSettingSubs.Dispose();
			mSettingSubs = shouldAutoPlay.Subscribe( x => 
				{
					mShouldAutoPlay = x;
					if(mChatRoomOpened && mShouldAutoPlay)
					{
						IsEnabled = true;
					}
					else
					{
						IsEnabled = false;
					}
				});
		}

		void HandleAddMessage(CollectionAddEvent<BaseMessage> e)
		{
			if(mIgnoreCallback) return;
			var message = e.Value as CustomVoiceMessage;
			if(message == null)
				return;
			// This subscribes before the enabled check, so a message that the user plays by hand
			// is tracked even while auto-play is off.
			var dis = message.Status.Subscribe( status => HandleMessageStatusChanged(message, status) );
			mAllMessageSubs.Add(message, dis);
			if(mEnabled)
			{
				if(!mVoiceMessageQueue.Contains(message))
				{
					mVoiceMessageQueue.AddLast(message);
				}
				// If the message reports Failed or None right after Play, it is handled as a
				// finished failure, so the queue moves on instead of stalling on it.
				if(mCurrentPlaying == null)
				{
					PlayVoice(message);
					mCurrentPlaying = message;
					var playStatus = message.Status.Value;
					if(playStatus == CustomVoiceMessage.VoiceStatus.Failed || playStatus == CustomVoiceMessage.VoiceStatus.None)
					{
						HandleMessageStatusChanged(message, CustomVoiceMessage.VoiceStatus.Failed);
					}
				}
			}
		}

		/// <summary>
		/// A Playing status from a message that is not current makes it current and stops the old
		/// one. Ready or Failed from a message that is not current just removes it from the queue;
		/// from the current message it advances playback.
		/// </summary>
		void HandleMessageStatusChanged(CustomVoiceMessage message, CustomVoiceMessage.VoiceStatus status)
		{
			if(mIgnoreCallback) return;
			if(status == CustomVoiceMessage.VoiceStatus.Playing)
			{
				if(mCurrentPlaying == null)
				{
					mCurrentPlaying = message;
				}
				else if(mCurrentPlaying != message)
				{
					StopVoice(mCurrentPlaying);
					mCurrentPlaying = message;
				}
			}
			else if(status == CustomVoiceMessage.VoiceStatus.Ready || status == CustomVoiceMessage.VoiceStatus.Failed)
			{
				if(mCurrentPlaying != message)
				{
					mVoiceMessageQueue.Remove(message);
				}
				else
				{
					// When the current message left the record while it was playing,
					// HandleRemoveMessage kept its subscription. That subscription is dropped
					// here, and playback restarts from the head of the queue because the message's
					// position is gone.
					bool removed = IsRemovedFromRecord(mCurrentPlaying);
					if(removed)
					{
						if(mAllMessageSubs.ContainsKey(message))
						{
							IDisposable dis = mAllMessageSubs[message];
							dis.Dispose();
							mAllMessageSubs.Remove(message);
						}
						mVoiceMessageQueue.Remove(message);
						mCurrentPlaying = null;
					}
					var status2 = CustomVoiceMessage.VoiceStatus.None;
					// For example, with the queue [A,B,C], A turns Ready: FindNext(A) is B, A is
					// dequeued and B plays. If B at once reports Failed, the loop runs again, B is
					// dequeued and C plays.
					do
					{
						if(removed)
						{
							removed = false;
							mCurrentPlaying = mVoiceMessageQueue.First == null ? null : mVoiceMessageQueue.First.Value;
						}
						else
						{
							var next = FindNext(mCurrentPlaying);
							var removeMsg = mCurrentPlaying;
							mCurrentPlaying = next;

							mVoiceMessageQueue.Remove(removeMsg);
						}

						if(mCurrentPlaying != null)
						{
							PlayVoice(mCurrentPlaying);
							status2 = mCurrentPlaying.Status.Value;
						}
					}
					while(mCurrentPlaying != null && (status2 == CustomVoiceMessage.VoiceStatus.Failed || status2 == CustomVoiceMessage.VoiceStatus.None));
				}
			}
		}

		void StopVoice(CustomVoiceMessage message)
		{
			mIgnoreCallback = true;
			message.Stop();
			mIgnoreCallback = false;
		}

		void PlayVoice(CustomVoiceMessage message)
		{
			mIgnoreCallback = true;
			message.Play();
			mIgnoreCallback = false;
		}

		// Utilities
		bool IsRemovedFromRecord(CustomVoiceMessage message)
		{
			// A null record counts as removed.
			if(mCurrentRecord == null)
				return true;
			var msgs = mCurrentRecord.FilteredMessages;
			for(int i=0, max=msgs.Count;i<max;++i)
			{
				var msg = msgs[i] as CustomVoiceMessage;
				if(msg != null)
				{
					if(msg == message)
						return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Returns the node after the message. If the message is last or not queued, it wraps to
		/// the first node unless that node is the message itself. For [A,B], FindNext(B) gives A;
		/// for [A], FindNext(A) gives null.
		/// </summary>
		CustomVoiceMessage FindNext(CustomVoiceMessage message)
		{
			if(message == null)
				return null;

			var node = mVoiceMessageQueue.Find(message);
			var next = node == null ? null : node.Next;
			var first = mVoiceMessageQueue.First;
			if(next == null)
			{
				if(first != null)
				{
					if(first.Value != message)
						next = mVoiceMessageQueue.First;
				}
			}
			return next == null ? null : next.Value;
		}

		void HandleRemoveMessage(CollectionRemoveEvent<BaseMessage> e)
		{
			if(mIgnoreCallback) return;

			var message = e.Value as CustomVoiceMessage;
			if(message == null)
				return;
			// A playing message keeps its subscription, so its end can still advance the queue. It
			// is released in the Ready or Failed branch.
			if(!message.IsPlaying)
			{
				if(mAllMessageSubs.ContainsKey(message))
				{
					var dis = mAllMessageSubs[message];
					dis.Dispose();
					mAllMessageSubs.Remove(message);
				}
			}
			mVoiceMessageQueue.Remove(message);
		}
	}
}

/*
 * A whisper-type message record bound to one chat target Player. It subscribes to the target's
 * Status and Relationship values and pushes itself through ChatTargetChangedEvent when either
 * changes or the target is replaced, so views can refresh. Instances come from the nested Builder,
 * which supplies defaults before calling the protected constructor. CompareStatusTimeName puts
 * online targets before offline ones and otherwise uses MessageRecord.CompareTimeName.
 */
using UnityEngine;
using System;
using UniRx;

namespace Lobby
{
	public class PlayerChatRecord : MessageRecord// 玩家聊天類別的顯示記錄
	{
		private Player			   mChatTarget;
		/// <summary>
		/// Kept so both subscriptions can be disposed when the target changes.
		/// </summary>
		private IDisposable		   mStatusSubs;
		private IDisposable 	   mRelationshipSubs;
		private Subject<PlayerChatRecord> mChatTargetChangedEvent; 

		public IObservable<PlayerChatRecord> ChatTargetChangedEvent
		{
			get { return mChatTargetChangedEvent; }
		}

		protected PlayerChatRecord(string 				   name,
						           MessageFilter 		   filter,
						           int 					   messageMaxCount,
								   string 				   iconName,
						           global::Lobby.Player chatTarget)
			: base(name, MessageType.Whisper, filter, messageMaxCount, iconName)
		{
			mChatTargetChangedEvent = new Subject<PlayerChatRecord>();

			mChatTarget		  	    = chatTarget;
			if (mChatTarget != null)
			{
				mStatusSubs 	   = mChatTarget.Status.Subscribe(x => {
					mChatTargetChangedEvent.OnNext(this);
				});

				mRelationshipSubs  = mChatTarget.Relationship.Subscribe(x => {
					mChatTargetChangedEvent.OnNext(this);
				});
			}
		}

		/// <summary>
		/// One shared type for all instances.
		/// </summary>
		private static Type mUIElementType = typeof(PlayerRecordItem);
		public PlayerRelationship TargetRelationship
		{
			get 
			{ 
				if (mChatTarget != null)
				{
					return mChatTarget.Relationship.Value;
				}
				// Returned when no target is set.
				return PlayerRelationship.None;
			}
		}

		public PlayerStatus TargetStatus
		{
			get
			{
				if (mChatTarget != null)
				{
					return mChatTarget.Status.Value;
				}
				return PlayerStatus.Unknow;
			}
		}

		public global::Lobby.Player ChatTarget
		{
			get { return mChatTarget; }
			set 
			{ 
				// Reference comparison: assigning the same player does nothing and raises no
				// event.
				if (mChatTarget != value)
				{
					// Old subscriptions are disposed first so the previous target's changes stop
					// reaching this record.
					if (mStatusSubs != null)
					{
						mStatusSubs.Dispose();
						mStatusSubs = null;
					}

					if (mRelationshipSubs != null)
					{
						mRelationshipSubs.Dispose();
						mRelationshipSubs = null;
					}

					mChatTarget = value;

					if (mChatTarget != null)
					{
						mStatusSubs = mChatTarget.Status.Subscribe(x => {
							mChatTargetChangedEvent.OnNext(this);
						});

						mRelationshipSubs = mChatTarget.Relationship.Subscribe(x => {
							mChatTargetChangedEvent.OnNext(this);
						});
					}
					// Raised once for the swap itself, including when the new target is null.
					mChatTargetChangedEvent.OnNext(this);
				}
			}
		}

		public override Type UIElementType
		{
			get { return mUIElementType; }
		}
		
		public override string CreateBriefMessage(BaseMessage message)
		{
			return message.BriefContent;
		}

		public static int CompareStatusTimeName(MessageRecord a, MessageRecord b)
		{
			PlayerChatRecord ra = a as PlayerChatRecord;
			PlayerChatRecord rb = b as PlayerChatRecord;
			int result = 0;
			// Records of another type, or with a null target, fall through to the time and name
			// comparison.
			if (ra != null && rb != null)
			{
				Player playerA = ra.ChatTarget;
				Player playerB = rb.ChatTarget;
				if (playerA != null && playerB != null)
				{
					// Only an Online-versus-Offline pair decides here; e.g. A Online, B Offline
					// gives -1, so A sorts first, while both Online or any other status is a tie
					// passed on.
					if (playerA.Status.Value == PlayerStatus.Online
					&&  playerB.Status.Value == PlayerStatus.Offline)
					{
						result = -1;
					}

					if (playerA.Status.Value == PlayerStatus.Offline
					&&  playerB.Status.Value == PlayerStatus.Online)
					{
						result = 1;
					}
				}
			}

			if (result != 0) return result;
			return MessageRecord.CompareTimeName(a, b);
		}


		//PlayerChatRecord Builder
		public class Builder
		{
			private string 	  		      mName;
			private MessageFilter 		  mFilter;
			private int 	      		  mMessageMaxCount;
			private string 	      		  mIconName;
			private global::Lobby.Player 		  mChatTarget;

			public Builder(string name)
			{
				mName 		     = name;
				mFilter 	     = null;
				// Defaults: at most 100 messages, icon "boy", no filter and no target unless set.
				mMessageMaxCount = 100;
				mIconName 		 = "boy";
			}

			public Builder SetFilter(MessageFilter value)
			{
				mFilter 		 = value;
				return this;
			}

			public Builder SetMessageMaxCount(int value)
			{
				mMessageMaxCount = value;
				return this;
			}

			public Builder SetIconName(string value)
			{
				mIconName		 = value;
				return this;
			}

			public Builder SetChatTarget(global::Lobby.Player value)
			{
				mChatTarget = value;
				return this;
			}

			public PlayerChatRecord Build()
			{
				return new PlayerChatRecord(mName, mFilter, mMessageMaxCount, mIconName, mChatTarget);
			}
		}
	}
}

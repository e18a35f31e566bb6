/*
 * Plays one randomly chosen playData entry on the actor's RentetiaAudioHelper and shows that
 * entry's subtitle sprite on the actor's UISprite. Initialize picks the entry and sets the
 * action's duration to its clip length, and every other method reads that pick, so Initialize must
 * run first. Trigger, and SetTime within range, start the clip and show the sprite, while End and
 * out-of-range or skipped scrubs stop the clip and empty the sprite name. Playback never loops.
 */
namespace CinemaDirector.Extends
{
	using System;
	using UnityEngine;
	using CinemaDirector;

	[CutsceneItem("Audio Source", "Play Rentetia Sound With Subtitle", CutsceneItemGenre.ActorItem)]
	public class PlayRentetiaSoundWithSubtittleEvent : CinemaActorAction
	{
		/// <summary>
		/// One possible choice, made up of a clip, a subtitle sprite name and a volume between 0
		/// and 1.
		/// </summary>
		[Serializable]
		public class Data
		{
			public AudioClip    clip			= null;
			public string       subtitleSpriteName	= null;
			[Range(0.0f, 1.0f)]
			public float    	volume		= 1.0f;
		}

		public Data[] playData;
		public bool skipSound = false;

		private string		mSoundID	= null;
		private bool		mSkipped	= false;
		private bool		mMuted		= false;
		/// <summary>
		/// Null until Initialize runs, and the audio calls in Trigger, UpdateTime, End, Pause,
		/// Resume and Stop check for this.
		/// </summary>
		private Data		mSelectedData	= null;

		public bool Muted
		{
			get
			{
				return mMuted;
			}
			set
			{
				mMuted = value;
			}
		}

		public override void Initialize ()
		{
			// Only Initialize clears mSkipped, so a skip lasts until the action is initialized
			// again, and Trigger does not undo it.
			mSkipped = false;
			mSoundID = GetHashCode().ToString();
			// Integer Random.Range excludes its maximum, so three entries give index 0, 1 or 2,
			// and an empty array gives index 0, which throws when it is read.
			mSelectedData = playData[UnityEngine.Random.Range(0, playData.Length)];
			// The action's length follows the chosen clip, so a 2.5 s clip makes duration 2.5 and
			// later SetTime range checks use that length.
			duration = mSelectedData.clip.length;
		}
		public override void Trigger(GameObject Actor)
		{
			RentetiaAudioHelper rentetiaAudioHelper = Actor.GetComponent<RentetiaAudioHelper>();
			UISprite sprite = Actor.GetComponent<UISprite>();

			if(rentetiaAudioHelper != null && mSelectedData != null)
			{
				// The offset is the time since the fire time, so a late trigger starts the clip
				// partway in.
				float offset = Cutscene.RunningTime - firetime;
				rentetiaAudioHelper.PlaySound(
					mSoundID,
					mSelectedData.clip,
					false,
					mMuted ? 0.0f : mSelectedData.volume
					);
				rentetiaAudioHelper.ResumeSound(
					mSoundID,
					mSelectedData.clip,
					false,
					offset,
					mMuted ? 0.0f : mSelectedData.volume
					);
			}
			if(sprite != null)
			{
				// The subtitle is set even when there is no audio helper, so it appears without
				// sound.
				sprite.spriteName = mSelectedData.subtitleSpriteName;
			}
		}
		public override void UpdateTime(GameObject Actor, float time, float deltaTime)
		{
			if(!mSkipped)
			{
				RentetiaAudioHelper rentetiaAudioHelper = Actor.GetComponent<RentetiaAudioHelper>();
				if (rentetiaAudioHelper != null && mSelectedData != null)
				{
					rentetiaAudioHelper.ResumeSound(
						mSoundID,
						mSelectedData.clip,
						false,
						time,
						mMuted ? 0.0f : mSelectedData.volume
					);
				}
			}
		}
		public override void End (GameObject Actor)
		{
			RentetiaAudioHelper rentetiaAudioHelper = Actor.GetComponent<RentetiaAudioHelper>();
			UISprite sprite = Actor.GetComponent<UISprite>();
			if (rentetiaAudioHelper != null)
			{
				if(mSelectedData != null)
				{
					rentetiaAudioHelper.StopSound(mSoundID, mSelectedData.clip);
				}
			}
			if (sprite != null)
			{
				// End empties the sprite name, which removes the subtitle whether or not a clip
				// was stopped.
				sprite.spriteName = string.Empty;
			}
		}
		public override void Pause (GameObject Actor)
		{
			RentetiaAudioHelper rentetiaAudioHelper = Actor.GetComponent<RentetiaAudioHelper>();
			if (rentetiaAudioHelper != null)
			{
				if(mSelectedData != null)
				{
					rentetiaAudioHelper.PauseSound(mSoundID, mSelectedData.clip);
				}
			}
		}
		public override void Resume (GameObject Actor)
		{
			if(!mSkipped)
			{
				RentetiaAudioHelper rentetiaAudioHelper = Actor.GetComponent<RentetiaAudioHelper>();
				if (rentetiaAudioHelper != null)
				{
					if(mSelectedData != null)
					{
						// Resume uses the clip's volume, or zero when Muted.
						rentetiaAudioHelper.ResumeSound(
							mSoundID,
							mSelectedData.clip,
							false,
							Cutscene.RunningTime - firetime,
							mMuted ? 0.0f : mSelectedData.volume
							);
					}
				}
			}
		}
		public override void Stop(GameObject Actor)
		{
			RentetiaAudioHelper rentetiaAudioHelper = Actor.GetComponent<RentetiaAudioHelper>();
			if (rentetiaAudioHelper != null)
			{
				if(mSelectedData != null)
				{
					rentetiaAudioHelper.StopSound(mSoundID, mSelectedData.clip);
				}
			}
		}
		/// <summary>
		/// SetTime reads mSelectedData.clip without a null check, so Initialize must have run
		/// before any scrub.
		/// </summary>
		public override void SetTime(GameObject Actor, float time, float deltaTime)
		{
			RentetiaAudioHelper rentetiaAudioHelper = Actor.GetComponent<RentetiaAudioHelper>();
			UISprite sprite = Actor.GetComponent<UISprite>();

			// The skip branch runs on every scrub while skipSound is set; otherwise scrubbing
			// falls through to the range checks below.
			if(skipSound)
			{
				mSkipped = true;
				if (rentetiaAudioHelper != null)
				{
					rentetiaAudioHelper.StopSound(mSoundID, mSelectedData.clip);
				}
				if (sprite != null)
				{
					sprite.spriteName = string.Empty;
				}
			}
			else if (time < 0.0f || time >= duration)
			{
				if (rentetiaAudioHelper != null)
				{
					rentetiaAudioHelper.StopSound(mSoundID, mSelectedData.clip);
				}
				if (sprite != null)
				{
					sprite.spriteName = string.Empty;
				}
			}
			else
			{
				if (rentetiaAudioHelper != null)
				{
					// Unlike the sound-only event, this SetTime honours Muted when it restarts the
					// clip.
					rentetiaAudioHelper.PlaySound(mSoundID, mSelectedData.clip, false, mMuted ? 0.0f : mSelectedData.volume);
					rentetiaAudioHelper.ResumeSound(mSoundID, mSelectedData.clip, false, time, mMuted ? 0.0f : mSelectedData.volume);
				}
				if (sprite != null)
				{
					sprite.spriteName = mSelectedData.subtitleSpriteName;
				}
			}
		}
	}
}

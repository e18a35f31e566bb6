/*
 * Every helper call is keyed by a sound ID unique to this instance. Trigger, and SetTime within
 * range, start the sound and then seek it to the position inside the action, UpdateTime seeks it
 * again on each tick, and Pause, End and Stop forward to the helper. SetTime with skipSound set
 * marks the sound as skipped, which stops UpdateTime and Resume from restarting it until Trigger
 * clears the flag.
 */
namespace CinemaDirector.Extends
{
	using UnityEngine;
	using CinemaDirector;

	/// <summary>
	/// Plays a clip through the actor's RentetiaAudioHelper, keeping it in step with the timeline
	/// when scrubbed, paused or resumed.
	/// </summary>
	[CutsceneItem("Audio Source", "Play Rentetia Sound", CutsceneItemGenre.ActorItem)]
	public class PlayRentetiaSoundEvent : CinemaActorAction
	{
		[Range(0.0f, 1.0f)]
		public float	volume	= 1.0f;
		public AudioClip   audioClip	= null;
		public bool        loop		= false;
		public bool        skipSound	= false;

		/// <summary>
		/// Built in Initialize from GetHashCode, so any call made before Initialize passes a null
		/// ID to the helper.
		/// </summary>
		private string	mSoundID	= null;
		private bool	mSkipped	= false;
		private bool	mMuted		= false;
		private float	mPausedTime	= 0.0f;

		/// <summary>
		/// Muted zeroes the volume in Trigger, UpdateTime and Resume, but SetTime always plays at
		/// the volume field.
		/// </summary>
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
			mSoundID = GetHashCode().ToString();
		}
		public override void Trigger(GameObject Actor)
		{
			RentetiaAudioHelper rentetiaAudioHelper = Actor.GetComponent<RentetiaAudioHelper>();
			if (rentetiaAudioHelper != null)
			{
				// The offset is the time since the fire time, so a trigger at running time 5.2
				// with firetime 5.0 starts the sound 0.2 s in.
				float offset = Cutscene.RunningTime - firetime;
				rentetiaAudioHelper.PlaySound(
					mSoundID,
					audioClip,
					loop,
					mMuted ? 0.0f : volume
					);
				rentetiaAudioHelper.ResumeSound(
					mSoundID,
					audioClip,
					loop,
					offset,
					mMuted ? 0.0f : volume
					);

				// Clearing the flag here lets UpdateTime and Resume drive the sound again after a
				// skip.
				mSkipped = false;
			}
		}
		public override void UpdateTime(GameObject Actor, float time, float deltaTime)
		{
			if (mSkipped)
				return;

			// Looping clips wrap the time into the clip length, so 7.5 s into a 3 s clip seeks to
			// 1.5 s, while non-looping clips pass the time unchanged.
			if (loop)
				time %= audioClip.length;

			RentetiaAudioHelper rentetiaAudioHelper = Actor.GetComponent<RentetiaAudioHelper>();
			if (rentetiaAudioHelper != null)
			{
				rentetiaAudioHelper.ResumeSound(
					mSoundID,
					audioClip,
					loop,
					time,
					mMuted ? 0.0f : volume
					);
			}
		}
		public override void End (GameObject Actor)
		{
			RentetiaAudioHelper rentetiaAudioHelper = Actor.GetComponent<RentetiaAudioHelper>();
			if (rentetiaAudioHelper != null)
			{
				rentetiaAudioHelper.StopSound(mSoundID, audioClip);
			}
		}
		public override void Pause (GameObject Actor)
		{
			RentetiaAudioHelper rentetiaAudioHelper = Actor.GetComponent<RentetiaAudioHelper>();
			if (rentetiaAudioHelper != null)
			{
				rentetiaAudioHelper.PauseSound(mSoundID, audioClip);
			}
		}
		public override void Resume (GameObject Actor)
		{
			if (mSkipped)
				return;

			RentetiaAudioHelper rentetiaAudioHelper = Actor.GetComponent<RentetiaAudioHelper>();
			if (rentetiaAudioHelper != null)
			{
				// Resume uses the volume field and respects Muted.
				rentetiaAudioHelper.ResumeSound(
					mSoundID,
					audioClip,
					loop,
					Cutscene.RunningTime - firetime,
					mMuted ? 0.0f : volume
					);
			}
		}
		public override void Stop(GameObject Actor)
		{
			RentetiaAudioHelper rentetiaAudioHelper = Actor.GetComponent<RentetiaAudioHelper>();
			if (rentetiaAudioHelper != null)
			{
				rentetiaAudioHelper.StopSound(mSoundID, audioClip);
			}
		}
		public override void SetTime(GameObject Actor, float time, float deltaTime)
		{
			RentetiaAudioHelper rentetiaAudioHelper = Actor.GetComponent<RentetiaAudioHelper>();
			if (rentetiaAudioHelper == null)
				return;

			if (skipSound)
			{
				// Only the first scrub with skipSound set stops the sound, and later scrubs do
				// nothing until Trigger clears mSkipped.
				if (!mSkipped)
				{
					mSkipped = true;
					rentetiaAudioHelper.StopSound(
						mSoundID,
						audioClip
						);
				}
			}
			else if (time < 0.0f || time >= duration)
			{
				rentetiaAudioHelper.StopSound(
					mSoundID,
					audioClip
					);
			}
			else
			{
				if (loop)
					time %= audioClip.length;

				// As in Trigger, the sound is started first and then seeked to the wrapped time.
				rentetiaAudioHelper.PlaySound(
					mSoundID,
					audioClip,
					loop,
					volume
					);
				rentetiaAudioHelper.ResumeSound(
					mSoundID,
					audioClip,
					loop,
					time,
					volume
					);
			}
		}
	}
}

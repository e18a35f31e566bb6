/*
 * Plays one clip picked at random from audioData and keeps it in step with the cutscene clock.
 * Initialize makes the pick and sets the action's duration to that clip's length. Trigger, Resume
 * and SetTime seek the clip to the cutscene's offset into the action. UpdateTime passes its time
 * on each update, and End, Stop and Pause forward to the helper. With skipSound set, SetTime stops
 * the sound once and raises mSkipped, which blocks UpdateTime and Resume until Trigger clears it.
 * Apart from SetTime, every method does nothing outside play mode.
 */
using UnityEngine;

namespace CinemaDirector.Extends
{
    [CutsceneItem("Audio Source", "Random Play Rentetia Sound", CutsceneItemGenre.ActorItem)]
    public class RandomPlayRentetiaSoundEvent : CinemaActorAction
    {
        /// <summary>
        /// One candidate for the random pick; volume is used unless the action is muted.
        /// </summary>
        [System.Serializable]
        public class AudioData
        {
            public AudioClip clip;
            [Range(0, 1)]
            public float volume;
        }

        /// <summary>
        /// When set, SetTime stops the sound instead of seeking it, and later updates stay silent.
        /// </summary>
        public bool skipSound;

        public AudioData[] audioData;

        private bool mMuted = false;

        /// <summary>
        /// Null when audioData is empty; every method then does nothing.
        /// </summary>
        private AudioData mSelected;
        private int mRandomIndex;

        private string mSoundID;

        #region CinemaActorAction

        /// <summary>
        /// Set only by SetTime under skipSound and cleared only by Trigger.
        /// </summary>
        private bool mSkipped = false;

        public override void Initialize()
        {
            mSoundID = GetHashCode().ToString();
            // Nothing is selected if audioData is empty; the pick is made once per Initialize, so replays keep
            // the same clip until re-initialized.
            mSelected = audioData.Length > 0 ? audioData[Random.Range(0, audioData.Length)] : null;
            // Example: a 3.2 s clip makes the action 3.2 s long; with no pick or no clip the
            // duration is 0, so SetTime's range check stops the sound at any time of 0 or more.
            duration = (mSelected != null && mSelected.clip != null) ? mSelected.clip.length : 0;
        }

        public override void Trigger(GameObject Actor)
        {
            var audioHelper = Actor.GetComponent<RentetiaAudioHelper>();
            // In edit mode Trigger plays nothing; there only SetTime drives the sound.
            if (!Application.isPlaying || audioHelper == null)
                return;

            if (mSelected != null)
            {
                mSkipped = false;
                var clip = mSelected.clip;
                var volume = (mMuted ? 0 : mSelected.volume);
                // The local name hides UnityEngine.Time. It is the offset into the clip, e.g.
                // RunningTime 5.5 and firetime 4 start the clip 1.5 s in, so a late trigger stays
                // in sync.
                var Time = Cutscene.RunningTime - firetime;
                audioHelper.PlaySound(mSoundID, clip, false, volume);
                // PlaySound starts the clip, then ResumeSound moves it to the offset.
                audioHelper.ResumeSound(mSoundID, clip, false, Time, volume);
            }
        }

        public override void UpdateTime(GameObject Actor, float time, float deltaTime)
        {
            if (mSkipped)
            {
                return;
            }

            var audioHelper = Actor.GetComponent<RentetiaAudioHelper>();
            if (Application.isPlaying)
            {
                if (audioHelper != null && mSelected != null)
                {
                    var clip = mSelected.clip;
                    var volume = (mMuted ? 0 : mSelected.volume);
                    // Passes the time parameter as the clip position on every update.
                    audioHelper.ResumeSound(mSoundID, clip, false, time, volume);
                }
            }
        }

        public override void End(GameObject Actor)
        {
            var audioHelper = Actor.GetComponent<RentetiaAudioHelper>();
            if (Application.isPlaying)
            {
                if (audioHelper != null && mSelected != null)
                {
                    audioHelper.StopSound(mSoundID, mSelected.clip);
                }
            }
        }

        public override void Pause(GameObject Actor)
        {
            var audioHelper = Actor.GetComponent<RentetiaAudioHelper>();
            if (Application.isPlaying)
            {
                if (audioHelper != null && mSelected != null)
                {
                    audioHelper.PauseSound(mSoundID, mSelected.clip);
                }
            }
        }

        public override void Resume(GameObject Actor)
        {
            // After a skip, resuming would restart audio that SetTime deliberately stopped.
            if (mSkipped)
            {
                return;
            }

            var audioHelper = Actor.GetComponent<RentetiaAudioHelper>();
            if (Application.isPlaying)
            {
                if (audioHelper != null && mSelected != null)
                {
                    // Resumes at the selected volume, or silent when muted.
                    audioHelper.ResumeSound(mSoundID, mSelected.clip, false, Cutscene.RunningTime - firetime, (mMuted ? 0 : mSelected.volume));
                }
            }
        }

        public override void Stop(GameObject Actor)
        {
            var audioHelper = Actor.GetComponent<RentetiaAudioHelper>();
            if (Application.isPlaying)
            {
                if (audioHelper != null && mSelected != null)
                {
                    audioHelper.StopSound(mSoundID, mSelected.clip);
                }
            }
        }

        /// <summary>
        /// Unlike the other methods this one has no play-mode check, so scrubbing in the editor
        /// also plays and seeks.
        /// </summary>
        public override void SetTime(GameObject Actor, float time, float deltaTime)
        {
            var audioHelper = Actor.GetComponent<RentetiaAudioHelper>();
            if (audioHelper == null)
            {
                return;
            }

            if (mSelected == null)
                return;

            if (skipSound)
            {
                // Stops only on the first skipped call; later calls see mSkipped and do nothing.
                if (!mSkipped)
                {
                    mSkipped = true;
                    audioHelper.StopSound(mSoundID, mSelected.clip);
                }
            }
            else
            {
                // Times outside [0, duration) fall before or after the clip, so the sound is
                // stopped.
                if (time < 0 || time >= duration)
                {
                    audioHelper.StopSound(mSoundID, mSelected.clip);
                }
                else
                {
                    var clip = mSelected.clip;
                    var volume = (mMuted ? 0 : mSelected.volume);
                    audioHelper.PlaySound(mSoundID, clip, false, volume);
                    audioHelper.ResumeSound(mSoundID, clip, false, time, volume);
                }
            }
        }

        #endregion

        /// <summary>
        /// Read only when a volume is next computed, so changing it does not alter a sound that is
        /// already playing until the next Play or Resume call.
        /// </summary>
        public bool Muted
        {
            set { mMuted = value; }
            get { return mMuted; }
        }
    }
}

/*
 * Repeats one clip on the actor's RentetiaAudioHelper for as long as the cutscene keeps calling
 * UpdateTime. Trigger arms a countdown, or in LoopFromLastStop mode resumes from a saved sample
 * position. UpdateTime lowers the countdown once per rendered frame and plays the clip when it
 * reaches zero. End saves or clears that position and stops the sound. Every helper call is keyed
 * by mSoundID, which only Initialize sets, so Initialize must run before the other calls.
 */
using UnityEngine;

namespace CinemaDirector.Extends
{
    /// <summary>
    /// Cutscene action that plays one clip repeatedly on the actor's RentetiaAudioHelper, waiting the
    /// clip length plus a random pause between plays.
    /// </summary>
    [CutsceneItem("Audio Source", "Random Loop Rentetia Sound", CutsceneItemGenre.ActorItem)]
    public class RandomLoopRentetiaSoundEvent : CinemaActorAction
    {
        /// <summary>
        /// Chooses what End saves and what the next Trigger does with it: LoopFromStart clears the
        /// position, so Trigger arms a random delay; LoopFromLastStop keeps it, so Trigger resumes
        /// the clip where it stopped.
        /// </summary>
        public enum Mode
        {
            LoopFromStart,
            LoopFromLastStop
        };

        #region PublicField

        [SerializeField]
        private AudioClip audioClip;

        [SerializeField]
        [Range(0, 1)]
        private float volume;

        [SerializeField]
        private Mode playMode;

        /// <summary>
        /// OnValidate raises maxRandomTime to at least this value, so the range passed to
        /// Random.Range is never inverted.
        /// </summary>
        [SerializeField]
        private float minRandomTime = 0;

        [SerializeField]
        private float maxRandomTime;

        #endregion

        /// <summary>
        /// A muted action still plays at volume 0, so the loop timing keeps running.
        /// </summary>
        private bool mMuted = false;

        private string mSoundID;

        /// <summary>
        /// Seconds left before the next play; at 0 or below, the next UpdateTime plays at once,
        /// including a first update before any Trigger.
        /// </summary>
        private float mNextPlayTime = 0;

        /// <summary>
        /// Holds Time.frameCount so that a second UpdateTime in the same frame is ignored.
        /// </summary>
        private float mLastUpdateFrame = 0;

        /// <summary>
        /// Clip position in samples saved by End; 0 means nothing to resume.
        /// </summary>
        private int mLastSoundSamples = 0;

        public override void Initialize()
        {
            // The hash code as a string keys this action's sound in the helper; two instances
            // share a key only if their hash codes match.
            mSoundID = GetHashCode().ToString();
        }

        private void OnValidate()
        {
            maxRandomTime = Mathf.Max(maxRandomTime, minRandomTime);
        }

        public bool Muted
        {
            set { mMuted = value; }
            get { return mMuted; }
        }

        public override void UpdateTime(GameObject Actor, float time, float deltaTime)
        {
            var audioHelper = Actor.GetComponent<RentetiaAudioHelper>();
            if (audioHelper == null)
                return;

            int currentFrameCount = UnityEngine.Time.frameCount;
            // Without this guard, several calls in one frame would each subtract deltaTime and
            // shorten the pause.
            if (mLastUpdateFrame == currentFrameCount)
                return;

            mLastUpdateFrame =  currentFrameCount;

            if (mNextPlayTime <= 0)
            {
                audioHelper.PlaySound(mSoundID, audioClip, false, (mMuted ? 0 : volume));
                // Example: a 2.5 s clip with a range of 0..1 gives a next play 2.5 to 3.5 s later,
                // so plays never overlap.
                mNextPlayTime = audioClip.length + UnityEngine.Random.Range(minRandomTime, maxRandomTime);
            }
            else
            {
                // Counts down by the engine's frame delta, not by the deltaTime parameter.
                mNextPlayTime -= UnityEngine.Time.deltaTime;
            }
        }

        public override void Trigger(GameObject Actor)
        {
            if (playMode == Mode.LoopFromLastStop)
            {
                if (mLastSoundSamples > 0)
                {
                    var AudioHelper = Actor.GetComponent<RentetiaAudioHelper>();
                    if (AudioHelper != null)
                    {
                        // Converts samples to seconds, e.g. 22050 samples at 44100 Hz gives 0.5 s.
                        var SampleTime = (float)mLastSoundSamples / (float)audioClip.frequency;
                        var RunVolume = (mMuted ? 0 : volume);
                        // PlaySound starts the clip and ResumeSound then seeks it to SampleTime;
                        // mNextPlayTime is left as it was.
                        AudioHelper.PlaySound(mSoundID, audioClip, false, RunVolume);
                        AudioHelper.ResumeSound(mSoundID, audioClip, false, SampleTime, RunVolume);
                    }
                }
                else
                {
                    // With no saved position, the first play waits a random delay instead of
                    // starting at once.
                    mNextPlayTime = Random.Range(minRandomTime, maxRandomTime);
                }
            }
            else
            {
                mNextPlayTime = Random.Range(minRandomTime, maxRandomTime);
            }
        }

        public override void End(GameObject Actor)
        {
            var AudioHelper = Actor.GetComponent<RentetiaAudioHelper>();
            if (AudioHelper == null)
            {
                return;
            }

            if (playMode == Mode.LoopFromLastStop)
            {
                // The position is read before StopSound below, so the next Trigger can resume from
                // it.
                mLastSoundSamples = AudioHelper.GetTimeSamples(mSoundID, audioClip);
            }
            else
            {
                mLastSoundSamples = 0;
            }
            AudioHelper.StopSound(mSoundID, audioClip);
        }
    }
}

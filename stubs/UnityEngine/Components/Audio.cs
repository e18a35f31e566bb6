// Stand-in for UnityEngine's audio types (AudioSource, AudioClip, AudioListener, Microphone,
// UnityEngine.Audio.AudioMixerGroup): no sound is output, but a source keeps its settings and
// its play position on the game clock, so a clip "plays" for its length and then stops, as the
// scripts that wait for a sound to end expect.
using System;
using UnityEngine.Audio;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        float[] mData = new float[0];

        public int samples { get; private set; }
        int channels = 1;
        public int frequency { get; private set; } = 44100;
        public float length => frequency > 0 ? (float)samples / frequency : 0f;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip
            {
                name = name, samples = lengthSamples, channels = channels, frequency = frequency,
                mData = new float[Math.Max(0, lengthSamples * channels)]
            };
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            if (data == null || offsetSamples < 0) return false;
            int start = offsetSamples * channels;
            Array.Copy(data, 0, mData, start, Math.Max(0, Math.Min(data.Length, mData.Length - start)));
            return true;
        }

        public bool GetData(float[] data, int offsetSamples)
        {
            if (data == null || offsetSamples < 0) return false;
            int start = offsetSamples * channels;
            Array.Copy(mData, start, data, 0, Math.Max(0, Math.Min(data.Length, mData.Length - start)));
            return true;
        }
    }

    public sealed class AudioSource : Behaviour
    {
        AudioClip mClip;
        bool mStarted, mPaused;
        float mStartTime, mPausedAt, mOffset;

        public float volume { get; set; } = 1f;
        public bool mute { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public AudioMixerGroup outputAudioMixerGroup { get; set; }

        public AudioClip clip
        {
            get => mClip;
            set { if (mClip != value) { mClip = value; mStarted = false; } }
        }

        float Elapsed => mPaused ? mPausedAt : Time.time - mStartTime;

        public bool isPlaying
        {
            get
            {
                // A destroyed source plays no more.
                if (m_Destroyed || !mStarted || mPaused || mClip == null) return false;
                // Also while a delayed start is still waiting, as in the engine.
                return loop ? mClip.length > 0f : Elapsed < mClip.length;
            }
        }

        // Position in the clip in seconds.
        public float time
        {
            get
            {
                if (!mStarted || mClip == null || mClip.length <= 0f) return 0f;
                float e = Math.Max(0f, Elapsed);
                return loop ? e % mClip.length : Math.Min(e, mClip.length);
            }
            // Set while stopped, it is where the next Play starts.
            set
            {
                if (mPaused) mPausedAt = value;
                else if (isPlaying) mStartTime = Time.time - value;
                else mOffset = value;
            }
        }

        public int timeSamples
        {
            get => mClip == null ? 0 : (int)(time * mClip.frequency);
            set => time = mClip == null || mClip.frequency == 0 ? 0f : (float)value / mClip.frequency;
        }

        public void Play() => PlayDelayed(0f);

        public void PlayDelayed(float delay)
        {
            mStarted = mClip != null;
            mPaused = false;
            mStartTime = Time.time + delay - mOffset;
            mOffset = 0f;
        }

        public void Pause()
        {
            if (!isPlaying) return;
            mPausedAt = Elapsed;
            mPaused = true;
        }

        // Goes on from where Pause left it.
        public void UnPause()
        {
            if (!mPaused) return;
            mPaused = false;
            mStartTime = Time.time - mPausedAt;
        }

        public void Stop()
        {
            mStarted = false;
            mPaused = false;
            mOffset = 0f;
        }
    }

    public sealed class AudioListener : Behaviour { }

    public sealed class Microphone
    {
        // The device has no recording device.
        public static string[] devices => new string[0];
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }
}

using UnityEngine;
using System.Collections.Generic;

namespace Game49
{
    /// <summary>
    /// The game's clips by index. Effects play once; music loops on a numbered channel until
    /// StopMusic of that channel. Set in Awake.
    /// </summary>
    public class SoundManager : MonoBehaviour
    {
        public AudioClip[] m_AllSounds;

        private static SoundManager _instance = null;
        private Dictionary<int, AudioSource> m_Music = new Dictionary<int, AudioSource>();

        public static SoundManager GetInstance
        {
            get
            {
                if (_instance == null)
                    _instance = new GameObject("SoundManager").AddComponent<SoundManager>();
                return _instance;
            }
        }

        void Awake()
        {
            _instance = this;
        }

        void OnDestroy()
        {
            if (_instance == this)
                _instance = null;
        }

        public AudioClip GetSound(int index)
        {
            if (m_AllSounds == null || index < 0 || index >= m_AllSounds.Length)
                return null;
            return m_AllSounds[index];
        }

        public void PlayFxSound(int index)
        {
            SoundPlayer.PlaySound(GetSound(index), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0f, 1f, false);
        }

        public void PlayFxSound(FX_TYPE type)
        {
            PlayFxSound((int)type);
        }

        public void PlayMusic(AudioClip clip, int channel)
        {
            StopMusic(channel);
            m_Music[channel] = SoundPlayer.PlaySound(clip, true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0f, 1f, false);
        }

        /// <summary>
        /// The stones' rolling loop, on channel 6 (stopped when the stones stop).
        /// </summary>
        public void PlayStoneRoll(int index)
        {
            PlayMusic(GetSound(index), 6);
        }

        public void StopMusic(int channel)
        {
            AudioSource source;
            if (m_Music.TryGetValue(channel, out source))
            {
                if (source != null)
                    source.Stop();
                m_Music.Remove(channel);
            }
        }

        /// <summary>
        /// Fades out the background channel 0.
        /// </summary>
        public void StopSonud_BGFadeOut()
        {
            AudioSource source;
            if (m_Music.TryGetValue(0, out source))
            {
                if (source != null)
                    SoundPlayer.PlaySoundFadeOut(source);
                m_Music.Remove(0);
            }
        }
    }

    /// <summary>
    /// Effect clips named by CRunScore, as indices into SoundManager.m_AllSounds.
    /// </summary>
    public enum FX_TYPE
    {
        CHOMP_SCORE = 30,
        CHOMP_SCOREMULTIPLIER = 31,
    }
}

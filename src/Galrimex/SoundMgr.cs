/*
 * Keeps a scene-wide sound manager, published as m_Instance in Awake and cleared on destroy, that
 * plays clips from three serialized banks by index. PlaySound fires one-shot clips through
 * SoundPlayer. PlayMusic plays looping clips and keeps the returned AudioSource in one of 14
 * channel slots, so StopMusic, SetMusicVolume and OnDestroy can reach it later.
 */
using UnityEngine;

namespace Galrimex
{
    public class SoundMgr : MonoBehaviour
    {
        public static SoundMgr m_Instance = null;

        /// <summary>
        /// Normal and Summon are the clip bank of the table and LED show (m_Sounds2); Music3 is the
        /// loop channel of the LED show's music.
        /// </summary>
        public enum enuChannel
        {
            Normal = 2,
            Summon = 2,
            Music3 = 12,
        }

        /// <summary>
        /// Clips of m_Sounds2. Each girl level's drop and kiss sounds sit two places before the
        /// previous level's (thin, thinkiss); the LED digits are count3 - 1..3.
        /// </summary>
        public enum enuSound
        {
            thin = 4,
            thinkiss = 5,
            countdown = 6,
            count3 = 9,
            stickstart = 10,
        }

        /// <summary>
        /// Music of m_Sounds2.
        /// </summary>
        public enum enuMusic
        {
            fly = 22,
        }

        [SerializeField]
        public AudioClip[] m_Sounds;
        [SerializeField]
        public AudioClip[] m_Sounds1;
        [SerializeField]
        public AudioClip[] m_Sounds2;

        /// <summary>
        /// One slot per channel, so a channel index must be below 14; PlayMusic overwrites whatever
        /// reference the slot held.
        /// </summary>
        private AudioSource[] m_Music = new AudioSource[14];

        private void Awake()
        {
            // Other scripts call through m_Instance, so a call made before this Awake runs finds
            // it null.
            m_Instance = GetComponent<SoundMgr>();
        }

        /// <summary>
        /// audioType picks the bank: 0 is m_Sounds, 1 is m_Sounds1 and 2 is m_Sounds2, and any
        /// other value plays nothing. An unassigned clip is skipped because a missing Unity object
        /// tests false, but the index must still lie inside the bank.
        /// </summary>
        public void PlaySound(int audioIndex, int audioType)
        {
            if (audioType == 0)
            {
                if (m_Sounds[audioIndex])
                {
                    SoundPlayer.PlaySound(m_Sounds[audioIndex], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
                }
            }
            else if (audioType == 1)
            {
                if (m_Sounds1[audioIndex])
                {
                    AudioSource obj = SoundPlayer.PlaySound(m_Sounds1[audioIndex], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
                }
            }
            else if (audioType == 2)
            {
                if (m_Sounds2[audioIndex])
                {
                    SoundPlayer.PlaySound(m_Sounds2[audioIndex], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
                }
            }
        }

        /// <summary>
        /// Same bank choice as PlaySound, but the clip loops and may fade in.
        /// </summary>
        public void PlayMusic(int audioIndex, int channel, int audioType, bool FadeIn = false)
        {
            if (audioType == 0)
            {
                if (m_Sounds[audioIndex])
                {
                    m_Music[channel] = SoundPlayer.PlaySound(m_Sounds[audioIndex], true, FadeIn ? SoundPlayer.FadeType.In : SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
                }
            }
            else if (audioType == 1)
            {
                if (m_Sounds1[audioIndex])
                {
                    m_Music[channel] = SoundPlayer.PlaySound(m_Sounds1[audioIndex], true, FadeIn ? SoundPlayer.FadeType.In : SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
                }
            }
            else if (audioType == 2)
            {
                if (m_Sounds2[audioIndex])
                {
                    m_Music[channel] = SoundPlayer.PlaySound(m_Sounds2[audioIndex], true, FadeIn ? SoundPlayer.FadeType.In : SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
                }
            }
        }

        /// <summary>
        /// Indices past the array are ignored, and the slot is emptied after stopping, so a second
        /// call does nothing.
        /// </summary>
        public void StopMusic(int channel)
        {
            if (channel >= m_Music.Length)
                return;

            if (m_Music[channel] != null)
            {
                m_Music[channel].Stop();
                m_Music[channel] = null;
            }
        }

        /// <summary>
        /// An empty channel is left alone.
        /// </summary>
        public void SetMusicVolume(int channel, float volume)
        {
            if (m_Music[channel] != null)
            {
                SoundPlayer.SetSoundVolumn(m_Music[channel], volume);
            }
        }

        /// <summary>
        /// Stops every channel still held, so no looping music keeps playing after the manager is
        /// gone.
        /// </summary>
        private void OnDestroy()
        {
            m_Instance = null;
            for (var i = 0; i < m_Music.Length; ++i)
            {
                if (m_Music[i] != null)
                {
                    m_Music[i].Stop();
                    m_Music[i] = null;
                }
            }
        }
    }
}

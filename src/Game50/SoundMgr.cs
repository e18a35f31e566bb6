/*
 * Plays sound effects and up to four looping music channels through SoundPlayer, exposing itself
 * through the static m_Instance set in Awake and cleared in OnDestroy. Unassigned clip slots are
 * skipped silently.
 */
using UnityEngine;

namespace Game50
{
    public class SoundMgr : MonoBehaviour
    {
        public AudioClip[] m_Clips;
        public static SoundMgr m_Instance = null;
        AudioSource[] m_Music = new AudioSource[4];
        void Awake()
        {
            m_Instance = GetComponent<SoundMgr>();

        }

        /// <summary>
        /// Plays a one-shot, non-looping sound; FadeIn chooses a fade-in.
        /// </summary>
        public void PlaySound(int index, bool FadeIn = false)
        {
            if (m_Clips[index])
            {
                if (!FadeIn)
                {
                    SoundPlayer.PlaySound(m_Clips[index], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
                }
                else
                {
                    SoundPlayer.PlaySound(m_Clips[index], false, SoundPlayer.FadeType.In, SoundPlayer.SoundType.Sound);
                }
            }
        }

        /// <summary>
        /// Stops whatever the channel holds before keeping the new looping source, so each channel
        /// holds at most one track.
        /// </summary>
        public void PlayMusic(int index, int channel, bool FadeIn = false)
        {
            if (m_Clips[index])
            {
                StopMusic(channel);
                if (!FadeIn)
                {
                    m_Music[channel] = SoundPlayer.PlaySound(m_Clips[index], true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
                }
                else
                {
                    m_Music[channel] = SoundPlayer.PlaySound(m_Clips[index], true, SoundPlayer.FadeType.In, SoundPlayer.SoundType.Sound);
                }
            }
        }

        public void MusicFadeOut(int channel)
        {
            if (m_Music[channel] != null)
            {
                SoundPlayer.PlaySoundFadeOut(m_Music[channel]);
            }
        }

        public void StopMusic(int channel)
        {
            // Channels beyond the four slots are ignored here.
            if (channel >= m_Music.Length)
                return;
            if (m_Music[channel] != null)
            {
                m_Music[channel].Stop();
                m_Music[channel] = null;
            }
        }

        /// <summary>
        /// Stops every channel still held.
        /// </summary>
        void OnDestroy()
        {
            m_Instance = null;

            for (int i = 0; i < m_Music.Length; i++)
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

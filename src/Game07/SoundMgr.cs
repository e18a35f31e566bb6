/*
 * Holds five channel slots, each keeping the AudioSource that SoundPlayer.PlaySound returned, so
 * that a sound can be stopped later by its channel number. Starting a sound on a busy channel
 * first stops the old one, and OnDestroy stops every slot still in use.
 */
using UnityEngine;

namespace Game07
{
    public class SoundMgr : MonoBehaviour
    {
        /// <summary>
        /// Index is the channel number; null marks a free channel.
        /// </summary>
        private AudioSource[] m_Sounds = new AudioSource[5];
        public static SoundMgr m_Instance = null;
        public static SoundMgr _instance { get { return m_Instance; } }

        public void PlayOnce(AudioClip audio, int channel)
        {
            // Channels 5 and above are ignored without any sound or error.
            if (channel >= m_Sounds.Length) return;
            if (m_Sounds[channel] != null)
            {
                m_Sounds[channel].Stop();
                m_Sounds[channel] = null;
            }
            m_Sounds[channel] = SoundPlayer.PlaySound(
                audio, false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0.0f, 1.0f, false);
        }

        public void PlayLoop(AudioClip audio, int channel)
        {
            if (channel >= m_Sounds.Length) return;
            if (m_Sounds[channel] != null)
            {
                m_Sounds[channel].Stop();
                m_Sounds[channel] = null;
            }
            m_Sounds[channel] = SoundPlayer.PlaySound(
                audio, true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0.0f, 1.0f, false);
        }

        public void Stop(int channel)
        {
            if (channel >= m_Sounds.Length) return;
            if (m_Sounds[channel] != null)
            {
                m_Sounds[channel].Stop();
                m_Sounds[channel] = null;
            }
        }
        /// <summary>
        /// Clears the static instance and stops each channel that still holds a source, so no clip
        /// outlives this object.
        /// </summary>
        void OnDestroy()
        {
            m_Instance = null;
            for (int i = 0; i < m_Sounds.Length; i++)
                if (m_Sounds[i] != null) m_Sounds[i].Stop();
        }
    }
}

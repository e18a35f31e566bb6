using UnityEngine;

namespace Wellevel
{
    /// <summary>
    /// One-shot sounds by index and looping music on numbered channels; a channel's volume can be
    /// lowered while a score runs.
    /// </summary>
    public class SoundMgr : MonoBehaviour
    {
        public AudioClip[] m_Sounds;
        public AudioClip[] m_Musics;

        private AudioSource[] m_Channels = new AudioSource[4];

        public void PlaySound(int index)
        {
            SoundPlayer.PlaySound(m_Sounds[index], false);
        }

        public void PlayMusic(int index, int channel, bool fadeIn)
        {
            StopMusic(channel, false);
            m_Channels[channel] = SoundPlayer.PlaySound(m_Musics[index], true, fadeIn ? SoundPlayer.FadeType.In : SoundPlayer.FadeType.None);
        }

        public void StopMusic(int channel, bool fadeOut)
        {
            if (m_Channels[channel] == null)
                return;
            m_Channels[channel].Stop();
            m_Channels[channel] = null;
        }

        public void SetMusicVol(int channel, float volume)
        {
            if (m_Channels[channel] != null)
                m_Channels[channel].volume = volume;
        }
    }
}

/*
 * Keeps a static reference to the most recently awakened instance and wraps SoundPlayer for
 * one-shot effects and three tracked music channels. Each channel pairs an AudioSource slot in
 * m_Music with a busy flag in m_bPlayMusic. PlayMusic sets the flag; StopMusic and StopAllMusic
 * clear it. OnDestroy drops the static reference and then silences every channel.
 */
using UnityEngine;
namespace Dralano
{
    public class SoundMgr : MonoBehaviour
    {
        public static SoundMgr m_Instance = null;
        public AudioClip attack01;
        public AudioClip attack02;
        public AudioClip attack03;
        public AudioClip warning;
        public AudioClip dead;
        public AudioClip winBgm;
        public AudioClip winBgmLv1;
        public AudioClip hit;
        /// <summary>
        /// Indexed by channel. Valid channels are 0 to 2, and any other value throws
        /// IndexOutOfRangeException in PlayMusic and StopMusic.
        /// </summary>
        AudioSource[] m_Music = new AudioSource[3];
        bool[] m_bPlayMusic = new bool[3];
        public AudioClip[] monsterattack1;
        public AudioClip[] monsterattack2;
        public AudioClip[] die;
        public AudioClip[] skill1;
        public AudioClip[] skill2;
        public AudioClip[] skill3;

        private void Awake()
        {
            m_Instance = this;
        }

        /// <summary>
        /// One-shot, with no loop and no fade. The returned source is not kept, so StopAllMusic
        /// cannot stop it.
        /// </summary>
        public void PlaySound(AudioClip audio)
        {
            SoundPlayer.PlaySound(audio, false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0, 1);
        }

        public void PlayMusic(AudioClip audio, int channel, bool loop, bool fadeIn)
        {
            // A busy channel ignores the call even when a different clip is passed, so a new track
            // needs StopMusic first.
            if (m_bPlayMusic[channel])
                return;
            m_bPlayMusic[channel] = true;
            if (fadeIn)
                m_Music[channel] = SoundPlayer.PlaySound(audio, loop, SoundPlayer.FadeType.In, SoundPlayer.SoundType.Sound, 0, 1);
            else
                m_Music[channel] = SoundPlayer.PlaySound(audio, loop, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0, 1);
        }

        public void StopMusic(AudioClip audio, int channel, bool fadeOut)
        {
            if (!m_bPlayMusic[channel])
                return;
            if (m_bPlayMusic[channel])
                m_bPlayMusic[channel] = false;

            // The fade-out path hands the source to SoundPlayer and leaves it in the slot. The
            // flag is already cleared, so the next PlayMusic on this channel overwrites that slot.
            if (fadeOut)
            {
                if(m_Music[channel] != null)
                    SoundPlayer.PlaySoundFadeOut(m_Music[channel], 1);
            }
            else if (m_Music[channel] != null)
            {
                m_Music[channel].Stop();
                m_Music[channel] = null;
            }
        }

        public void StopAllMusic()
        {
            for (int i = 0; i < m_Music.Length; i++)
            {
                if (m_Music[i] != null)
                {
                    m_Music[i].Stop();
                    m_Music[i] = null;
                }
            }
            // Clearing the flags after stopping lets every channel accept PlayMusic again.
            init();
        }

        void init()
        {
            for (int i = 0; i < m_bPlayMusic.Length; i++)
                m_bPlayMusic[i] = false;
        }

        private void OnDestroy()
        {
            m_Instance = null;
            StopAllMusic();
        }
    }
}

/*
 * Plays one-shot sound effects and tracks up to eight looping music channels, handing all playback
 * to SoundPlayer. PlayMusic marks a channel busy and keeps the returned AudioSource in the
 * matching slot. SetMusicVolumLow and StopMusic work only on busy channels. StopMusic stops a
 * channel at once or fades it out. Awake publishes the component through the static m_Instance,
 * and OnDestroy clears it and stops every channel.
 */
using UnityEngine;

namespace Game03
{
	public class SoundMgr : MonoBehaviour
	{
        /// <summary>
        /// Set in Awake and cleared in OnDestroy, so it is null before the component wakes and
        /// after it is destroyed.
        /// </summary>
        public static SoundMgr m_Instance = null;
        public AudioClip ngBgm;
        public AudioClip fgBgm;
        public AudioClip ngRolling;
        public AudioClip ngSingleStop;
        public AudioClip ngAutoStop;
        public AudioClip fgSingleStop;
        public AudioClip ngLine;
        public AudioClip ngScatter;
        public AudioClip ngJP;
        public AudioClip ngLogoPic;

        public AudioClip ngGold1;

        public AudioClip ngGold2;

        public AudioClip ngGet;

        AudioSource[] m_Music = new AudioSource[8];
        bool[] m_bPlayMusic = new bool[8];

        bool[] m_bMusicLowVolume = new bool[8];

        void Awake()
        {
            m_Instance = this;
        }

        void Update()
        {
        }

        public void PlaySound(AudioClip audio)
        {
            SoundPlayer.PlaySound(audio, false, SoundPlayer.FadeType.None);
        }

        public void PlayMusic(AudioClip audio, int channel, bool fadeIn)
        {
            // A busy channel ignores new requests even for a different clip, so StopMusic must run
            // first to switch tracks.
            if (m_bPlayMusic[channel])
                return;

            m_bPlayMusic[channel] = true;
            m_bMusicLowVolume[channel] = false;

            if (fadeIn)
            {
                m_Music[channel] = SoundPlayer.PlaySound(audio, true, SoundPlayer.FadeType.In);
            }
            else
            {
                m_Music[channel] = SoundPlayer.PlaySound(audio, true, SoundPlayer.FadeType.None);
            }
        }


        /// <summary>
        /// Only channels 0 and 1 are treated as background music here; other channels keep their
        /// current volume.
        /// </summary>
        public void SetBGMMusicLow(bool bLow)
        {
            if (m_bPlayMusic[0])
            {
                SetMusicVolumLow(0, bLow);
            }
            if (m_bPlayMusic[1])
            {
                SetMusicVolumLow(1, bLow);
            }
        }

        public void SetMusicVolumLow(int channel, bool bLow)
        {
            if (!m_bPlayMusic[channel])
                return;

            if (m_Music[channel] == null)
                return;

            // Skips repeat requests, so the volume is written only when the low state actually
            // changes.
            if (m_bMusicLowVolume[channel] == bLow)
                return;

            m_bMusicLowVolume[channel] = bLow;

            // The low level is half the stored setting, so a soundVolume of 0.8 gives 0.4 and
            // switching back restores 0.8.
            if (m_bMusicLowVolume[channel])
                m_Music[channel].volume = XMain.instance.localSetting.soundVolume * 0.5f;
            else
                m_Music[channel].volume = XMain.instance.localSetting.soundVolume;
        }

        public void StopMusic(AudioClip audio, int channel, bool fadeOut)
        {
            if (!m_bPlayMusic[channel])
            {
                return;
            }
            if (m_bPlayMusic[channel])
            {
                m_bPlayMusic[channel] = false;
            }
            if (fadeOut)
            {
                if (m_Music[channel] != null)
                {
                    // On the fade path the AudioSource stays in its slot until the next PlayMusic
                    // overwrites it or StopAllMusic stops it.
                    SoundPlayer.PlaySoundFadeOut(m_Music[channel], 1.0f);
                }
            }
            else
            {
                if (m_Music[channel] != null)
                {
                    m_Music[channel].Stop();
                    m_Music[channel] = null;
                }
            }
        }

        public void StopAllMusic()
        {
            // Stops every stored source immediately, with no fade, whatever state each channel's
            // busy flag is in.
            for (int i = 0; i < m_Music.Length; i++)
            {
                if (m_Music[i] != null)
                {
                    m_Music[i].Stop();
                    m_Music[i] = null;
                }
            }
            // Low-volume flags are not reset here; PlayMusic clears a channel's flag when its
            // next clip starts.
            init();
        }

        void init()
        {
            for (int i = 0; i < m_bPlayMusic.Length; i++)
            {
                m_bPlayMusic[i] = false;
            }
        }

        void OnDestroy()
        {
            m_Instance = null;
            StopAllMusic();
        }
    }
}

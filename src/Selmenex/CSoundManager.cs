/*
 * Central audio player for one background track, six looping music channels, and one-shot effect
 * and voice clips. All of them are started through SoundPlayer from clip arrays set in the
 * inspector. Awake registers the component as the static instance that other classes reach through
 * GetInstance, and OnDestroy stops every source still tracked and clears that reference.
 * Background state lives in m_soundBG and m_iNowSoundBG, where -1 means no track.
 */
using UnityEngine;

using NorleZo;

namespace Selmenex
{
    public class CSoundManager : MonoBehaviour
    {
        public AudioClip[] m_arySound;
        public AudioClip[] m_aryBGSound;
        public AudioClip[] m_aryVoice;


        AudioSource m_soundBG;
        /// <summary>
        /// Sources for looping music, one per channel 0 to 5. A null slot means nothing is tracked
        /// on that channel.
        /// </summary>
        AudioSource[] m_Music = new AudioSource[6];
        int m_iNowSoundBG = -1;

        static CSoundManager _instance = null;
        public static CSoundManager GetInstance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new CSoundManager();
                }
                return _instance;
            }
        }
        void Awake()
        {
            _instance = this;
        }


        // Music can have looping clips in different channels
        public void PlayMusic(AudioClip audio, int channel)
        {
            // channel must be 0 to 5. The slot simply takes the new source.
            m_Music[channel] = SoundPlayer.PlaySound(audio, true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
        }

        public void StopMusic(int channel)
        {
            // Channels beyond the array are ignored.
            if (channel >= m_Music.Length)
                return;

            if (m_Music[channel] != null)
            {
                m_Music[channel].Stop();
                m_Music[channel] = null;
            }
        }

        public void StopMusic_FadeOut(int channel)
        {
            if (channel >= m_Music.Length)
                return;

            if (m_Music[channel] != null)
            {
                // The fade-out runs inside SoundPlayer. The slot is cleared at once, so StopMusic
                // can no longer reach this source.
                AudioSource tempMusic = SoundPlayer.PlaySoundFadeOut(m_Music[channel], 1);
                m_Music[channel] = null;
            }
        }

        // Play sound non-looping
        public void PlayFxSound(int index)
        {
            // The source is not kept, so an effect cannot be stopped from here once it starts.
            AudioSource music = SoundPlayer.PlaySound(GetSound(index), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
        }

        /// <summary>
        /// Reads the clip from the static instance rather than from this object. Returns null when
        /// no instance is registered or the index is out of range.
        /// </summary>
        public AudioClip GetSound(int soundIndex)
        {
            if (_instance != null)
            {
                if (soundIndex >= 0 && soundIndex < _instance.m_arySound.Length)
                {
                    return _instance.m_arySound[soundIndex];
                }
            }



            return null;
        }

        /// <summary>
        /// index must be a valid m_aryBGSound index. Asking for the track already playing does
        /// nothing, so repeat calls do not restart it. With bFadeIn, the old track fades out in
        /// SoundPlayer while the new one fades in. Without it, the old track stops at once.
        /// </summary>
        public void PlaySound_BG(int index, bool bFadeIn = true)
        {
            if (m_aryBGSound[index] == null)
                return;

            if (m_iNowSoundBG == index)
            {
                return;
            }

            if (bFadeIn)
            {
                if (m_soundBG != null)
                {
                    AudioSource tempMusic = SoundPlayer.PlaySoundFadeOut(m_soundBG);
                }
                m_soundBG = SoundPlayer.PlaySound(m_aryBGSound[index], true, SoundPlayer.FadeType.In, SoundPlayer.SoundType.Sound);
            }
            else
            {
                StopSound_BG();
                m_soundBG = SoundPlayer.PlaySound(m_aryBGSound[index], true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
            }

            m_iNowSoundBG = index;

        }

        public void StopSonud_BGFadeOut()
        {
            if (m_soundBG != null)
            {
                AudioSource tempMusic = SoundPlayer.PlaySoundFadeOut(m_soundBG);
                m_soundBG = null;

            }

            // -1 marks that no background track is playing, so any index can be started next.
            m_iNowSoundBG = -1;
        }

        public void StopSound_BG()
        {
            if (m_soundBG != null)
            {
                m_soundBG.Stop();
                m_soundBG = null;
            }

            m_iNowSoundBG = -1;
        }

        public void PlayVoice(int index)
        {
            // Indexes past the end of m_aryVoice are ignored.
            if (index >= m_aryVoice.Length)
                return;

            SoundPlayer.PlaySound(m_aryVoice[index], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
        }

        void OnDestroy()
        {
            if (m_soundBG != null)
            {
                m_soundBG.Stop();
                m_soundBG = null;
            }

            for (int i = 0; i < m_Music.Length; i++)
            {
                if (m_Music[i] != null)
                {
                    m_Music[i].Stop();
                    m_Music[i] = null;
                }
            }

            // After this, GetInstance no longer returns the destroyed object.
            _instance = null;
        }
    }
}

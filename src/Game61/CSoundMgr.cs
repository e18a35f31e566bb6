/*
 * Central audio access for the game: Awake publishes the component through GetInstance, and
 * OnDestroy clears it after stopping all audio. One-shot sounds and voices go straight to
 * SoundPlayer. Looped sounds are kept per channel in a five-slot array so they can be stopped
 * later. A single music channel can be switched between full and half volume, both scaled from the
 * local sound setting.
 */
using UnityEngine;

namespace Game61
{
    // 音樂控管
    public class CSoundMgr : MonoBehaviour
    {
        /// <summary>Named indices into m_arySound.</summary>
        public enum SOUND
        {
            SOUND_GAME61_ICON_PROJECTILE_BOMB = 42,
            SOUND_GAME61_BOMB = 43,
            SOUND_GAME61_ESCAPE = 47,
        }

        //畫面音效
        public AudioClip[] m_arySound;
        //遊戲音樂
        public AudioClip[] m_aryMusic;
        //玩家聲音
        public AudioClip[] m_aryVoice;

        private AudioSource[] m_SoundChannels = new AudioSource[5];
        private AudioSource m_MusicChannel = null;
        private bool m_bMusicLowVolume = false;

        private static CSoundMgr _instance = null;
        public static CSoundMgr GetInstance
        {
            get
            {
                if (null == _instance)
                    _instance = new CSoundMgr();

                return _instance;
            }
        }

        public void PlaySound(int index)
        {
            SoundPlayer.PlaySound(m_arySound[index]);
        }

        public void PlayLoop(int iChannel, int index)
        {
            if (iChannel >= m_SoundChannels.Length)
                return;

            // Stops and forgets any loop already on this channel before starting another, so a
            // channel never holds two loops at once.
            StopLoop(iChannel);

            m_SoundChannels[iChannel] = SoundPlayer.PlaySound(m_arySound[index], true);
            // Clip 4 loops at half the configured sound volume; StopLoop sets the volume back to
            // full before dropping the channel.
            if (index == 4)
                m_SoundChannels[iChannel].volume = XMain.instance.localSetting.soundVolume * 0.5f;
        }

        public void PlayMusic(int index, bool bFadeIn = true)
        {
            // Asking again for the clip already playing, compared by name, keeps it running
            // instead of restarting it.
            if (null != m_MusicChannel)
            {
                if (m_MusicChannel.clip.name.Equals(m_aryMusic[index].name))
                    return;
            }
            // The new track has not been lowered yet, so clearing the flag lets a later
            // SetMusicLowVolume(true) pass its equality check.
            m_bMusicLowVolume = false;

            if (bFadeIn)
            {
                if (null != m_MusicChannel)
                {
                    // The old track fades out while the new one fades in, instead of stopping
                    // abruptly.
                    SoundPlayer.PlaySoundFadeOut(m_MusicChannel, 1f);
                }

                m_MusicChannel = SoundPlayer.PlaySound(m_aryMusic[index], true, SoundPlayer.FadeType.In);
            }
            else
            {
                StopMusic();
                m_MusicChannel = SoundPlayer.PlaySound(m_aryMusic[index], true);
            }
        }

        public void StopLoop(int iChannel)
        {
            if (iChannel >= m_SoundChannels.Length)
                return;

            if (null != m_SoundChannels[iChannel])
            {
                m_SoundChannels[iChannel].Stop();
                m_SoundChannels[iChannel].volume = XMain.instance.localSetting.soundVolume;
                m_SoundChannels[iChannel] = null;
            }
        }

        public void StopMusic()
        {
            if (null != m_MusicChannel)
            {
                m_MusicChannel.Stop();
                m_MusicChannel = null;
            }
        }

        public void SetMusicLowVolume(bool bLow)
        {
            if (null == m_MusicChannel)
                return;

            if (false == m_MusicChannel.isPlaying)
                return;

            // A call that repeats the current state changes nothing. Example: with a sound volume
            // of 0.8, lowering sets 0.4 and restoring sets 0.8.
            if (m_bMusicLowVolume == bLow)
                return;

            m_bMusicLowVolume = bLow;

            if (m_bMusicLowVolume)
                m_MusicChannel.volume = XMain.instance.localSetting.soundVolume * 0.5f;
            else
                m_MusicChannel.volume = XMain.instance.localSetting.soundVolume;
        }

        public void PlayVoice(int index)
        {
            if (index >= m_aryVoice.Length)
                return;

            SoundPlayer.PlaySound(m_aryVoice[index]);
        }
        void Awake()
        {
            _instance = this;
        }

        void OnDestroy()
        {
            StopMusic();
            for (int i = 0; i < m_SoundChannels.Length; i++)
                StopLoop(i);

            _instance = null;
        }
    }
}

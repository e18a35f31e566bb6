using UnityEngine;

namespace Torvarex
{
    /// <summary>
    /// The game's sounds: effects by index (play once), looping music on numbered channels and one
    /// background track. Set in Awake.
    /// </summary>
    public class SoundManager : MonoBehaviour
    {
        public AudioClip[] m_arySound;
        public AudioClip[] m_aryBGSound;

        private AudioSource m_soundBG;
        private int m_iNowSoundBG = -1;
        private AudioSource[] m_Music = new AudioSource[6];

        private static SoundManager _instance = null;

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
            StopSound_BG();
            for (int i = 0; i < m_Music.Length; i++)
                StopMusic(i);
            if (_instance == this)
                _instance = null;
        }

        public AudioClip GetSound(int soundIndex)
        {
            if (m_arySound == null || soundIndex < 0 || soundIndex >= m_arySound.Length)
                return null;
            return m_arySound[soundIndex];
        }

        public void PlayFxSound(int index)
        {
            SoundPlayer.PlaySound(GetSound(index), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
        }

        public void PlayMusic(AudioClip audio, int channel)
        {
            StopMusic(channel);
            m_Music[channel] = SoundPlayer.PlaySound(audio, true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
        }

        public void StopMusic(int channel)
        {
            if (m_Music[channel] != null)
            {
                m_Music[channel].Stop();
                m_Music[channel] = null;
            }
        }

        public void StopMusic_FadeOut(int channel)
        {
            if (m_Music[channel] != null)
            {
                SoundPlayer.PlaySoundFadeOut(m_Music[channel]);
                m_Music[channel] = null;
            }
        }

        /// <summary>
        /// The track already playing is not restarted. bFadeIn fades the old track out and the
        /// new one in; otherwise the old one is cut.
        /// </summary>
        public void PlaySound_BG(int index, bool bFadeIn)
        {
            if (m_aryBGSound == null || index < 0 || index >= m_aryBGSound.Length || m_iNowSoundBG == index)
                return;
            if (bFadeIn)
            {
                if (m_soundBG != null)
                    SoundPlayer.PlaySoundFadeOut(m_soundBG);
                m_soundBG = SoundPlayer.PlaySound(m_aryBGSound[index], true, SoundPlayer.FadeType.In, SoundPlayer.SoundType.Sound);
            }
            else
            {
                StopSound_BG();
                m_soundBG = SoundPlayer.PlaySound(m_aryBGSound[index], true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
            }
            m_iNowSoundBG = index;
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
    }
}

using UnityEngine;

namespace Game29
{
    /// <summary>
    /// The game's sounds by index: clips to play, the background track (chosen by the rounds
    /// without a bonus), a lock-in cue that one call replaces, and music channels.
    /// </summary>
    public class SoundManager : MonoBehaviour
    {
        static SoundManager m_Instance;

        public static SoundManager GetInstance { get { return m_Instance; } }

        public AudioClip[] m_Sounds;

        /// <summary>
        /// Background tracks by the count of rounds without a bonus: the first track up to the
        /// first limit, the next up to the next, and so on.
        /// </summary>
        public int[] m_BgmIndex;
        public int[] m_BgmRounds;

        AudioSource m_BG;
        AudioSource m_Lock;
        AudioSource[] m_Music = new AudioSource[4];

        void Awake()
        {
            m_Instance = this;
        }

        void OnDestroy()
        {
            StopSound_BG();
            StopSound_Lock();
            for (int i = 0; i < m_Music.Length; i++)
                StopMusic(i);
            if (m_Instance == this)
                m_Instance = null;
        }

        public AudioClip GetSound(int index)
        {
            return m_Sounds[index];
        }

        public AudioClip GetSound(ESound sound)
        {
            return GetSound((int)sound);
        }

        public int getChooseBgm(int noBonusRound)
        {
            for (int i = 0; i < m_BgmRounds.Length; i++)
            {
                if (noBonusRound <= m_BgmRounds[i])
                    return m_BgmIndex[i];
            }
            return m_BgmIndex[m_BgmIndex.Length - 1];
        }

        public void PlaySound_BG(int index, bool loop)
        {
            StopSound_BG();
            m_BG = SoundPlayer.PlaySound(m_Sounds[index], loop, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
        }

        public void StopSound_BG()
        {
            if (m_BG != null)
                m_BG.Stop();
            m_BG = null;
        }

        public void PlaySound_Lock(int index)
        {
            StopSound_Lock();
            m_Lock = SoundPlayer.PlaySound(m_Sounds[index], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
        }

        public void StopSound_Lock()
        {
            if (m_Lock != null)
                m_Lock.Stop();
            m_Lock = null;
        }

        public void PlayMusic(AudioClip clip, int channel)
        {
            StopMusic(channel);
            m_Music[channel] = SoundPlayer.PlaySound(clip, true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
        }

        public void StopMusic(int channel)
        {
            if (m_Music[channel] != null)
                m_Music[channel].Stop();
            m_Music[channel] = null;
        }
    }
}

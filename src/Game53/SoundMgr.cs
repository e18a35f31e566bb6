using UnityEngine;

namespace Game53
{
    /// <summary>
    /// Sounds of the cat card game: one-shot effects by index or by name, the card voices, and
    /// looping music on numbered channels (a playing channel ignores a new start).
    /// </summary>
    public class SoundMgr : MonoBehaviour
    {
        public enum enuSE
        {
            CatMove1,
            CatMove2,
        }

        public enum enuVoice
        {
            Voice0, Voice1, Voice2, Voice3, Voice4, Voice5, Voice6, Voice7,
            Voice8, Voice9, Voice10, Voice11, Voice12, Voice13, Voice14, Voice15,
        }

        public static SoundMgr m_Instance = null;

        public AudioClip[] m_Sounds;
        public AudioClip[] m_SE;
        public AudioClip[] m_Voices;
        public AudioClip[] m_Musics;

        private AudioSource[] m_Music = new AudioSource[8];

        void Awake()
        {
            m_Instance = this;
        }

        void OnDestroy()
        {
            if (m_Instance == this)
                m_Instance = null;
        }

        public void PlaySound(int index)
        {
            SoundPlayer.PlaySound(m_Sounds[index], false);
        }

        public void PlaySound(enuSE se)
        {
            SoundPlayer.PlaySound(m_SE[(int)se], false);
        }

        public void PlayVoice(enuVoice voice)
        {
            SoundPlayer.PlaySound(m_Voices[(int)voice], false);
        }

        public void PlayMusic(int index, int channel, bool fadeIn)
        {
            if (m_Music[channel] != null && m_Music[channel].isPlaying)
                return;
            m_Music[channel] = SoundPlayer.PlaySound(m_Musics[index], true, fadeIn ? SoundPlayer.FadeType.In : SoundPlayer.FadeType.None);
        }
    }
}

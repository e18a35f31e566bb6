using UnityEngine;

namespace Galnevik
{
    /// <summary>
    /// The scene's sounds (clips set in the scene) and their player: one-shot effects and looping
    /// music on numbered channels (0-7), through SoundPlayer.
    /// </summary>
    public class SoundMgr : MonoBehaviour
    {
        public static SoundMgr m_Instance = null;

        public AudioClip ngBgm, ngStart, ngRoll, ngStop, ngCoin, ngNum, ngYouWon, ngPrize1, ngPrize2, ngPrize3;
        public AudioClip fgLinto, fgLicon;
        public AudioClip bgBgm, bgRoll, bgLight, bgStop1, bgStop2, bgStop3, bgStop4, bgStop5, bgPrize, bgOut, bgOpen2;
        public AudioClip bgLinto, bgLicon, bgInto, bgGameOver, bgDisappear, bgClose;

        private AudioSource[] m_Music = new AudioSource[8];

        void Awake()
        {
            m_Instance = this;
        }

        void OnDestroy()
        {
            if (m_Instance == this) m_Instance = null;
        }

        public void PlaySound(AudioClip clip)
        {
            SoundPlayer.PlaySound(clip, false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0f, 1f);
        }

        /// <summary>Loops clip on a channel, replacing (and stopping) what played there.</summary>
        public void PlayBGMusic(AudioClip clip, float channel, bool isFade = false)
        {
            int ch = (int)channel;
            if (m_Music[ch] != null) m_Music[ch].Stop();
            m_Music[ch] = SoundPlayer.PlaySound(clip, true, isFade ? SoundPlayer.FadeType.In : SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0f, 1f);
        }

        public void StopBGMusic(AudioClip clip, float channel, bool isFade = false)
        {
            int ch = (int)channel;
            if (m_Music[ch] == null) return;
            if (isFade)
                SoundPlayer.PlaySoundFadeOut(m_Music[ch], 1);
            else
                m_Music[ch].Stop();
            m_Music[ch] = null;
        }

        public void StopAllMusic()
        {
            for (int i = 0; i < m_Music.Length; i++)
            {
                if (m_Music[i] != null) m_Music[i].Stop();
                m_Music[i] = null;
            }
        }
    }
}

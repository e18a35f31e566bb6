using UnityEngine;

namespace Dalnetia
{
    /// <summary>
    /// Sound cues of the game by clip index: PlayOnce plays a clip, on a channel if one is given
    /// (a channel still sounding is left alone), PlayAgain restarts the channel, PlayLoop loops a
    /// clip on a channel until StopLoop.
    /// </summary>
    public class CSoundPlayer : MonoBehaviour
    {
        public static CSoundPlayer _instance;

        public AudioClip[] m_aryClip;

        AudioSource[] m_aryChannel = new AudioSource[8];

        void Awake()
        {
            _instance = this;
        }

        void OnDestroy()
        {
            for (int i = 0; i < m_aryChannel.Length; i++)
                StopLoop(i);
            if (_instance == this)
                _instance = null;
        }

        public void PlayOnce(int index, int channel = -1)
        {
            if (channel < 0)
            {
                SoundPlayer.PlaySound(m_aryClip[index], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
                return;
            }
            if (m_aryChannel[channel] != null && m_aryChannel[channel].isPlaying)
                return;
            m_aryChannel[channel] = SoundPlayer.PlaySound(m_aryClip[index], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
        }

        public void PlayAgain(int index, int channel)
        {
            StopLoop(channel);
            m_aryChannel[channel] = SoundPlayer.PlaySound(m_aryClip[index], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
        }

        public void PlayLoop(int index, int channel)
        {
            StopLoop(channel);
            m_aryChannel[channel] = SoundPlayer.PlaySound(m_aryClip[index], true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
        }

        public void StopLoop(int channel)
        {
            if (m_aryChannel[channel] != null)
            {
                m_aryChannel[channel].Stop();
                m_aryChannel[channel] = null;
            }
        }
    }
}

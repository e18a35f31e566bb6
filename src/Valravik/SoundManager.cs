using UnityEngine;

namespace Valravik
{
    /// <summary>
    /// The game's sounds: clips by index, one background track, and the combo calls, which rise
    /// one clip per combo in a round until ResetIndex.
    /// </summary>
    public class SoundManager : MonoBehaviour
    {
        public AudioClip[] m_arySound;
        public AudioClip[] m_aryBGSound;
        public AudioClip[] m_aryComboSound;
        public AudioClip[] m_aryBonusComboSound;

        private AudioSource m_soundBG;
        private int m_iNowSoundBG = -1;
        private int m_iComboIndex = 0;
        private int m_iBonusComboIndex = 0;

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
            if (m_soundBG != null)
                m_soundBG.Stop();
            if (_instance == this)
                _instance = null;
        }

        public AudioClip GetSound(int index)
        {
            return Clip(m_arySound, index);
        }

        /// <summary>
        /// The track already playing is not restarted; bFadeIn fades the old track out and the
        /// new one in, otherwise the old one is cut.
        /// </summary>
        public void PlaySound_BG(int index, bool bFadeIn)
        {
            AudioClip clip = Clip(m_aryBGSound, index);
            if (clip == null || m_iNowSoundBG == index)
                return;
            if (m_soundBG != null)
            {
                if (bFadeIn)
                    SoundPlayer.PlaySoundFadeOut(m_soundBG);
                else
                    m_soundBG.Stop();
            }
            m_soundBG = SoundPlayer.PlaySound(clip, true, bFadeIn ? SoundPlayer.FadeType.In : SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
            m_iNowSoundBG = index;
        }

        public void PlayComboSound()
        {
            PlayRising(m_aryComboSound, ref m_iComboIndex);
        }

        public void PlayBonusComboSound()
        {
            PlayRising(m_aryBonusComboSound, ref m_iBonusComboIndex);
        }

        public void ResetIndex()
        {
            m_iComboIndex = 0;
            m_iBonusComboIndex = 0;
        }

        private void PlayRising(AudioClip[] clips, ref int index)
        {
            if (clips == null || clips.Length == 0)
                return;
            SoundPlayer.PlaySound(clips[Mathf.Min(index, clips.Length - 1)], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
            index++;
        }

        private static AudioClip Clip(AudioClip[] clips, int index)
        {
            if (clips == null || index < 0 || index >= clips.Length)
                return null;
            return clips[index];
        }
    }

    /// <summary>
    /// Indices into SoundManager.m_arySound of clips named in code.
    /// </summary>
    public static class SoundCfg
    {
        public const int CandyDrop = 4;
    }
}

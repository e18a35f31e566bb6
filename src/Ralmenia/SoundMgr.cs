/*
 * Plays clips from the Sounds array through SoundPlayer, either as one-shots or as looped tracks
 * held in ten numbered channels so they can later be faded out, stopped or re-volumed. The static
 * Index_ fields are positions in Sounds, and the most recently awakened instance is published in
 * m_Instance until it is destroyed.
 */
using UnityEngine;

namespace Ralmenia
{
    public class SoundMgr : MonoBehaviour
    {
        public static SoundMgr m_Instance;

        #region Sound Index 宣告區
        // 音效編號
        public static int Index_NGBgm = 0;
        public static int Index_BGBgm = 1;
        public static int Index_SBGBgm = 2;
        public static int Index_NGHandle = 3;
        public static int Index_NGRoll01 = 4;
        public static int Index_NGRoll02 = 5;
        public static int Index_NGRoll03 = 6;
        public static int Index_NGRollStop = 7;
        public static int Index_NGLine = 8;
        public static int Index_BigWinLine = 9;
        public static int Index_SuperWinLine = 10;
        public static int Index_BGWord = 11;
        public static int Index_NGWild2Icon = 12;
        public static int Index_NGWild3Icon = 13;
        public static int Index_BonusIcon1 = 14;
        public static int Index_BonusIcon2 = 15;
        public static int Index_BonusIcon3 = 16;
        public static int Index_NGForecast1 = 17;
        public static int Index_NGForecast2 = 18;
        public static int Index_NGCollect01 = 19;
        public static int Index_BGWheel = 20;
        public static int Index_BGwheelend = 21;
        public static int Index_BGwheered = 22;
        public static int Index_ScoreAppear = 23;
        public static int Index_ScoreBeat = 24;
        public static int Index_NGGet = 25;
        public static int Index_NGGold1 = 26;
        public static int Index_NGGold2 = 27;
        public static int Index_NGCollect02 = 28;
        public static int Index_SBGWord = 29;
        public static int Index_SuperBounsBG = 30;
        public static int Index_Ding1 = 31;
        public static int Index_Ding23 = 32;
        public static int Index_Ding456 = 33;
        public static int Index_Ding7 = 34;
        public static int Index_BounsBG = 35;
        public static int Index_ScoreBGM = 36;

        public static int Index_Respin = 37;
        public static int Index_Wheel = 38;
        public static int Index_BGWheelStop = 39;
        #endregion

        /// <summary>
        /// Indexed by the Index_ values; every index passed in must fall inside this array.
        /// </summary>
        public AudioClip[] Sounds;
        private int SetIndex;

        /// <summary>
        /// Channel slots 0 to 9 for looped tracks; a channel number outside that range throws.
        /// </summary>
        private AudioSource[] m_LoopSounds = new AudioSource[10];

        public void Awake()
        {
            m_Instance = this;
        }

        /// <summary>
        /// One-shot whose source is discarded; PlaySound_Get returns it instead.
        /// </summary>
        public void PlaySound(int audio_num, float _fdelay = 0.0f)
        {
            AudioSource Test = SoundPlayer.PlaySound(Sounds[audio_num], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, _fdelay);
        }

        public AudioSource PlaySound_Get(int audio_num)
        {
            AudioSource Test = SoundPlayer.PlaySound(Sounds[audio_num], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
            return Test;
        }

        /// <summary>
        /// Starts a looped track and stores it in the channel, replacing the reference held there.
        /// The delay is only passed on the non-fade path; the fade-in path ignores _fdelay.
        /// </summary>
        public void PlayMusic(int audio_num, int _channel, bool _isFade = true, float _fdelay = 0.0f)
        {
            if (_isFade)
                m_LoopSounds[_channel] = SoundPlayer.PlaySound(Sounds[audio_num], true, SoundPlayer.FadeType.In, SoundPlayer.SoundType.Sound);
            else
                m_LoopSounds[_channel] = SoundPlayer.PlaySound(Sounds[audio_num], true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, _fdelay);
        }

        public void StopMusic(int _channel, bool _isFade = true)
        {
            // An empty channel is a no-op. Both paths clear the slot, so a second StopMusic on the
            // same channel does nothing.
            if (null == m_LoopSounds[_channel])
                return;
            if (_isFade)
            {
                AudioSource LoopSound = SoundPlayer.PlaySoundFadeOut(m_LoopSounds[_channel]);
                m_LoopSounds[_channel] = null;
            }
            else
            {
                m_LoopSounds[_channel].Stop();
                m_LoopSounds[_channel] = null;
            }
        }

        public void SetMusicVol(int _channel, float _volumeTimes)
        {
            if (null == m_LoopSounds[_channel])
                return;
            // The volume is the local sound volume times the factor, so a factor of 0.5 at a
            // setting of 0.8 gives 0.4.
            m_LoopSounds[_channel].volume = GetLocalSettingVolume() * _volumeTimes;
        }

        //設定fade的次數
        public void SetFadeCount(int _fadeCount)
        { SoundPlayer.SetFadeCount(_fadeCount); }

        private float GetLocalSettingVolume()
        {
            return XMain.instance.localSetting.soundVolume;
        }

        public void StopAll()
        {
            // Stops every looped track but leaves the references in their slots.
            for (SetIndex = 0; SetIndex < m_LoopSounds.Length; SetIndex++)
            {
                if (m_LoopSounds[SetIndex] != null)
                    m_LoopSounds[SetIndex].Stop();
            }
        }

        void OnDestroy()
        {
            // Clears the static reference so it stops pointing at this destroyed component.
            m_Instance = null;
        }
    }
}

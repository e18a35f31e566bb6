/*
 * Plays one-shot sound effects and channel-based loops through SoundPlayer, picking clips by index
 * from Sounds or, when IsExternalFile is set, from clips loaded in Awake from .ogg files with the
 * same names. One-shots are fire and forget unless PlaySound_Get hands back their AudioSource.
 * Loops are kept in ten channel slots so they can later be stopped, faded, muted or re-volumed,
 * and a channel must be freed before it can play again.
 */
using UnityEngine;
using Utility;

namespace Game67
{
    public class SoundMgr : MonoBehaviour
    {
        /// <summary>
        /// When true, Awake loads every Sounds clip from a file, and all playback then uses
        /// ExternalSounds at the same index.
        /// </summary>
        bool IsExternalFile;
        public AudioClip[] Sounds;
        /// <summary>
        /// Filled in Sounds order by InitTestSound, so ExternalSounds[i] matches Sounds[i].
        /// </summary>
        AudioClip[] ExternalSounds;
        /// <summary>
        /// One slot per channel; an occupied slot blocks PlayMusic on that channel.
        /// </summary>
        AudioSource[] m_LoopSounds = new AudioSource[10];//優先度のある再生音
        /// <summary>
        /// Next free ExternalSounds slot, advanced once per loaded file.
        /// </summary>
        int LoadIndex;
        int SetIndex;

        /// <summary>
        /// Clip indexes of Sounds played once (PlaySound). The numbered calls use 7 and 9 to 11.
        /// </summary>
        public static class eSoundName
        {
            public const int Click = 5;
            public const int NGWild = 6;
            public const int PaylineExsit = 8;
            public const int RGFE_Open = 12;
            public const int RGFE_BG = 13;
            public const int RGBigWin_Scoring_End = 14;
        }

        /// <summary>
        /// Clip indexes of Sounds played as loops (PlayMusic); 0 is GameMain's MUSIC_LOOP_NG.
        /// </summary>
        public static class eMusicName
        {
            public const int BackGroundLoop = 0;
            public const int RG = 1;
            public const int RG_FireLoop = 2;
            public const int WildWinLoop = 3;
            public const int BigWinRG = 4;
        }

        /// <summary>
        /// Loop channels of m_LoopSounds; 0 and 3 are GameMain's CHANNEL_NG_MUSIC and CHANNEL_RG_MUSIC.
        /// </summary>
        public static class eMusicNum
        {
            public const int BackGroundLoop = 0;
            public const int BigWin = 1;
            public const int RG_FireLoop = 2;
            public const int RG = 3;
            public const int WildWinLoop = 4;
        }

        public void Awake()
        {
            if (IsExternalFile)
            {
                InitTestSound();
            }
        }

        /// <summary>
        /// The array holds 24 clips and is filled in Sounds order, so Sounds may hold at most 24
        /// entries.
        /// </summary>
        void InitTestSound()
        {
            ExternalSounds = new AudioClip[24];

            LoadIndex = 0;

            for (int i = 0; Sounds.Length > i; i++)
            {
                TestSoundLoad("/Sounds/" + Sounds[i].name + ".ogg");
            }
        }

        void TestSoundLoad(string name)
        {
            // The file URL is built with RentetiaUtility.GetDocFileName, and the empty loop blocks
            // until the WWW request is done, so Awake waits for each file in turn.
            string path = "file://" + RentetiaUtility.GetDocFileName(name);
            WWW www = new WWW(path);
            while (!www.isDone)
            {
            }

            ExternalSounds[LoadIndex] = www.GetAudioClip(true, false);

            LoadIndex++;
        }

        //================================================================
        /// <summary>
        /// なるべく使用しないSE用
        /// </summary>
        /// <param name="audio_num"></param>
        public void PlaySound(int audio_num)
        {
            if (IsExternalFile)
            {
                AudioSource AS = SoundPlayer.PlaySound(ExternalSounds[audio_num], false,
                SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0, 1);
            }
            else
            {
                AudioSource AS = SoundPlayer.PlaySound(Sounds[audio_num], false,
                SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0, 1);
            }
        }

        /// <summary>
        /// Same playback as PlaySound, but returns the AudioSource so a caller such as SlotMgr can
        /// stop the sound early.
        /// </summary>
        public AudioSource PlaySound_Get(int audio_num)
        {
            if (IsExternalFile)
            {
                return SoundPlayer.PlaySound(ExternalSounds[audio_num], false,
                SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0, 1);
            }
            else
            {
                return SoundPlayer.PlaySound(Sounds[audio_num], false,
                SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0, 1);
            }
        }		//なるべく使用しないSE用

        //================================================================
        /// <summary>
        /// ✕あまり使用しないSE用
        /// BGMなどに使用するAudio
        /// ○AudioSourceが入っている
        /// </summary>
        /// <param name="audio_num"></param>
        /// <param name="_channel"></param>
        /// <param name="_isFade"></param>
        public void PlayMusic(int audio_num, int _channel, bool _isFade)
        {

            //なったら何もしない
            if (m_LoopSounds[_channel] != null)
            {
                return;
            }

            // Reaching here means the channel was free; the new loop is stored under _channel,
            // which must be below 10, so that StopMusic, SetMusicVol and SetMusicMute can find it.
            if (IsExternalFile)
            {
                if (_isFade)
                {
                    m_LoopSounds[_channel] = SoundPlayer.PlaySound(ExternalSounds[audio_num], true, SoundPlayer.FadeType.In, SoundPlayer.SoundType.Sound);
                }
                else
                {
                    m_LoopSounds[_channel] = SoundPlayer.PlaySound(ExternalSounds[audio_num], true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
                }
            }
            else
            {
                if (_isFade)
                {
                    m_LoopSounds[_channel] = SoundPlayer.PlaySound(Sounds[audio_num], true, SoundPlayer.FadeType.In, SoundPlayer.SoundType.Sound);
                }
                else
                {
                    m_LoopSounds[_channel] = SoundPlayer.PlaySound(Sounds[audio_num], true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
                }
            }
        }

        public void StopMusic(int _channel, bool _isFade)
        {
            //かかってないやつ停止処理したら何もしない
            if (m_LoopSounds[_channel] == null)
            {
                return;
            }

            // With fade, the source is handed to SoundPlayer's fade-out and the slot is cleared at
            // once, so the channel can take a new loop while the old one fades; without fade the
            // source stops immediately.
            if (_isFade)
            {
                SoundPlayer.PlaySoundFadeOut(m_LoopSounds[_channel], 1);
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
            //かかってないやつ停止処理したら何もしない
            if (m_LoopSounds[_channel] == null)
            {
                return;
            }

            // Volume is the player's sound volume setting times _volumeTimes, for example 0.8 ×
            // 0.5 = 0.4.
            m_LoopSounds[_channel].volume = GetLocalSettingVolume() * _volumeTimes;

        }
        public void SetMusicMute(int _channel, bool _isMute)
        {
            //かかってないやつ停止処理したら何もしない
            if (m_LoopSounds[_channel] == null)
            {
                return;
            }

            // Only a channel that is playing is muted or unmuted; an empty one is ignored above.
            m_LoopSounds[_channel].mute = _isMute;

        }

        public void SetFadeCount(int _fadeCount)
        {
            SoundPlayer.SetFadeCount(_fadeCount);
        }

        /// <summary>
        /// Read from XMain's local settings on every call, so a changed setting applies on the next
        /// SetMusicVol.
        /// </summary>
        private float GetLocalSettingVolume()
        {
            return XMain.instance.localSetting.soundVolume;
        }
        /// <summary>
        /// Stops every channel at once without fading and clears its slot, so PlayMusic can reuse
        /// any channel afterwards; one-shot sounds are not held in m_LoopSounds and are left alone.
        /// </summary>
        public void StopAll()
        {
            for (SetIndex = 0; SetIndex < m_LoopSounds.Length; SetIndex++)
            {
                if (m_LoopSounds[SetIndex] != null)
                {
                    m_LoopSounds[SetIndex].Stop();
                    m_LoopSounds[SetIndex] = null;
                }
            }
        }

    }

}

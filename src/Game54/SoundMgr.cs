/*
 * Plays sounds by index through SoundPlayer. Clips come from the Sounds array or, when
 * IsExternalFile is set, from .ogg files that Awake loads into ExternalSounds in the same order,
 * so an index means the same clip either way. One-shot sounds are fire and forget. Looped music is
 * kept in eight channel slots so StopMusic, SetMusicVol and StopAll can reach it later.
 */
using UnityEngine;

namespace Game54 {

    public class SoundMgr : MonoBehaviour {

        /// <summary>Loops of the bonus scenes: SOUND_BONUS_CAT_BGM is a clip index, SOUND_BONUS_MOUSE_MART its loop channel.</summary>
        public static class MUSIC_E {
            public const int SOUND_BONUS_CAT_BGM = 3;
            public const int SOUND_BONUS_MOUSE_MART = 6;
        }

        /// <summary>Clip indices of the wizard change sounds.</summary>
        public static class SOUND_E {
            public const int SOUND_CHANGEWIZARD = 25;
            public const int SOUND_WIZARDCHANGE = 26;
        }

        private bool IsExternalFile = false;

        public AudioClip[] Sounds;
        private AudioClip[] ExternalSounds;
        private int LoadIndex;
        private int SetIndex;

        /// <summary>
        /// Channel slots for looped music; valid channels are 0 to 7, and a null slot means nothing
        /// is tracked there.
        /// </summary>
        private AudioSource[] m_LoopSounds = new AudioSource[8];

        public void Awake() {
            if (IsExternalFile) {
                InitTestSound();
            }
        }

        /// <summary>
        /// Loads one file per inspector clip, named after that clip, so ExternalSounds[i] pairs
        /// with Sounds[i].
        /// </summary>
        void InitTestSound() {
            ExternalSounds = new AudioClip[Sounds.Length];
            LoadIndex = 0;
            for (int i = 0; i < Sounds.Length; i++) {
                TestSoundLoad("/Sounds/" + Sounds[i].name + ".ogg");
            }
        }

        /// <summary>
        /// Waits until the request finishes, then stores the clip at LoadIndex and advances it; the
        /// clip is loaded as 3D and not streamed.
        /// </summary>
        void TestSoundLoad(string name) {
            string tmpPath = "file://" + Utility.RentetiaUtility.GetDocFileName(name);
            WWW www = new WWW(tmpPath);
            while (!www.isDone) { }
            ExternalSounds[LoadIndex] = www.GetAudioClip(true, false);
            LoadIndex++;
        }

        public void PlaySound(int audio_num) {
            if (IsExternalFile) {
                AudioSource _source = SoundPlayer.PlaySound(ExternalSounds[audio_num], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0, 1, false);
            } else {
                AudioSource _source = SoundPlayer.PlaySound(Sounds[audio_num], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0, 1, false);
            }

        }

        /// <summary>
        /// Same as PlaySound but returns the source so the caller can control the sound.
        /// </summary>
        public AudioSource PlaySound_Get(int audio_num) {
            if (IsExternalFile) {
                return SoundPlayer.PlaySound(ExternalSounds[audio_num], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0, 1, false);
            } else {
                return SoundPlayer.PlaySound(Sounds[audio_num], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0, 1, false);
            }
        }


        /// <summary>
        /// Stores the new looping source in the channel slot. A source already there is overwritten
        /// without being stopped, which is why callers such as TransSceneAnimMgr stop the channel
        /// first.
        /// </summary>
        public void PlayMusic(int audio_num, int _channel, bool _isFade = true) {
            if (IsExternalFile) {

                if (_isFade) {
                    m_LoopSounds[_channel] = SoundPlayer.PlaySound(ExternalSounds[audio_num], true, SoundPlayer.FadeType.In, SoundPlayer.SoundType.Sound, 0, 1, false);
                } else {
                    m_LoopSounds[_channel] = SoundPlayer.PlaySound(ExternalSounds[audio_num], true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0, 1, false);
                }
            } else {
                if (_isFade) {
                    m_LoopSounds[_channel] = SoundPlayer.PlaySound(Sounds[audio_num], true, SoundPlayer.FadeType.In, SoundPlayer.SoundType.Sound, 0, 1, false);
                } else {
                    m_LoopSounds[_channel] = SoundPlayer.PlaySound(Sounds[audio_num], true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0, 1, false);
                }
            }

        }

        public void StopMusic(int _channel, bool _isFade = true) {
            if (m_LoopSounds[_channel] == null) {
                return;
            }

            // The slot is cleared on both paths, so a second StopMusic on the channel returns at
            // once.
            if (_isFade) {
                AudioSource _source = SoundPlayer.PlaySoundFadeOut(m_LoopSounds[_channel], 1);
                m_LoopSounds[_channel] = null;
            } else {
                m_LoopSounds[_channel].Stop();
                m_LoopSounds[_channel] = null;
            }
        }

        public void SetMusicVol(int _channel, float _volumeTimes) {
            if (m_LoopSounds[_channel] == null) {
                return;
            }

            // Sets the volume rather than scaling it: with a setting of 0.8 and a factor of 0.5,
            // the source plays at 0.4.
            m_LoopSounds[_channel].volume = GetLocalSettingVolume() * _volumeTimes;
        }

        public void SetFadeCount(int _fadeCount) {
            // TransSceneAnimMgr passes its cross-fade length here before fading music in, so both
            // take the same number of frames.
            SoundPlayer.SetFadeCount(_fadeCount);
        }

        private float GetLocalSettingVolume() {
            return XMain.instance.localSetting.soundVolume;
        }

        /// <summary>
        /// Stops every tracked loop but leaves the slots filled, so SetMusicVol and StopMusic can
        /// still reach those sources afterwards.
        /// </summary>
        public void StopAll() {
            SetIndex = 0;
            while (SetIndex < m_LoopSounds.Length) {
                if (m_LoopSounds[SetIndex] != null) {
                    m_LoopSounds[SetIndex].Stop();
                }
                SetIndex++;
            }
        }
    }
}//namespace Game54

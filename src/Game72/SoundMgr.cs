/*
 * Plays sound effects and looping music by using a SoundType value as an index into a clip array,
 * so each enum position must match a clip slot in Sounds. When IsExternalFile is set, Awake loads
 * a parallel ExternalSounds array from .ogg files named after the inspector clips, and every play
 * method then reads from that array instead. Looping tracks are kept per channel in m_LoopSounds.
 * setLoopSoundCount must size that array before PlayMusic, StopMusic, SetMusicVol or StopAll use
 * it. The AudioSource returned by SoundPlayer is what a channel slot holds.
 */
using UnityEngine;
namespace Game72 {
    public class SoundMgr : MonoBehaviour {
        /// <summary>
        /// Chooses between the inspector clips and the clips loaded from disk; Awake and each play
        /// method read it.
        /// </summary>
        private bool IsExternalFile;
        public AudioClip[] Sounds;
        private AudioClip[] ExternalSounds;
        /// <summary>
        /// Holds one AudioSource per music channel; a null slot means nothing is tracked on that
        /// channel.
        /// </summary>
        private AudioSource[] m_LoopSounds;
        private int LoadIndex;
        private int SetIndex;
        /// <summary>
        /// Values are used as array indices, so their order must match the clip order in Sounds;
        /// for example LINK is 6 and plays Sounds[6].
        /// </summary>
        public enum SoundType {
            SPIN, STOP, LINK_LOW, LINK_HIGH, COIN_COLLECT, COIN_COUNT, LINK,
            BGM,
            GOLD1,
            GOLD2,
            GET_GOLD,
            GOLD_7_1,
            GOLD_7_2,
            GOLD_7_3,
            READY_BOX,
            GOLD_7_WIN,
            ROLL,
        };
        public void Awake() {
            if (IsExternalFile) {
                InitTestSound();
            }
        }

        /// <summary>
        /// Replaces the channel array, so any sources held in the old array stop being tracked and
        /// are not stopped.
        /// </summary>
        public void setLoopSoundCount(int Count) {
            m_LoopSounds = new AudioSource[Count];
        }

        /// <summary>
        /// ExternalSounds is filled in the same order as Sounds, with LoadIndex as the write
        /// cursor, so enum indices stay valid for both arrays.
        /// </summary>
        void InitTestSound() {
            ExternalSounds = new AudioClip[Sounds.Length];
            LoadIndex = 0;
            for (int a = 0; a < Sounds.Length; a++) {
                TestSoundLoad("/Sounds/"+Sounds[a].name+".ogg");
            }
        }

        /// <summary>
        /// Waits until the request completes, then stores its clip in the next slot and advances
        /// LoadIndex.
        /// </summary>
        private void TestSoundLoad(string name) {
            string path = "file://" + Utility.RentetiaUtility.GetDocFileName(name);
            WWW www = new WWW(path);
            while (!www.isDone);
            ExternalSounds[LoadIndex] = www.GetAudioClip();
            LoadIndex++;
        }

        public void PlaySound(SoundType audio_num) {
            if(IsExternalFile){
                SoundPlayer.PlaySound(ExternalSounds[(int)audio_num], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0);
            }
            else {
                SoundPlayer.PlaySound(Sounds[(int)audio_num], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0);
            }
        }


        /// <summary>
        /// Works like PlaySound but returns the AudioSource, so the caller can adjust or stop this
        /// one-shot sound.
        /// </summary>
        public AudioSource PlaySound_Get(SoundType audio_num){
            if (IsExternalFile) {
                return SoundPlayer.PlaySound(ExternalSounds[(int)audio_num], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0);
            }
            else {
                return SoundPlayer.PlaySound(Sounds[(int)audio_num], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0);
            }
        }

        /// <summary>
        /// Starts the clip looping and stores its source in the given channel, overwriting any
        /// source already there without stopping it; _isFade selects a fade-in start.
        /// </summary>
        public void PlayMusic(SoundType audio_num, int _channel, bool _isFade = true) {
            if (IsExternalFile) {
                if (_isFade) {
                    m_LoopSounds[_channel] = SoundPlayer.PlaySound(ExternalSounds[(int)audio_num], true, SoundPlayer.FadeType.In, SoundPlayer.SoundType.Sound, 0);
                }
                else {
                    m_LoopSounds[_channel] = SoundPlayer.PlaySound(ExternalSounds[(int)audio_num], true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0);
                }
            }
            else {
                if (_isFade) {
                    m_LoopSounds[_channel] = SoundPlayer.PlaySound(Sounds[(int)audio_num], true, SoundPlayer.FadeType.In, SoundPlayer.SoundType.Sound, 0);
                }
                else {
                    m_LoopSounds[_channel] = SoundPlayer.PlaySound(Sounds[(int)audio_num], true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0);
                }
            }
        }

        /// <summary>
        /// Does nothing for an empty channel. Otherwise it fades out over one second or stops at
        /// once, and either way clears the slot so the channel can be reused.
        /// </summary>
        public void StopMusic(int _channel, bool _isFade = true) {
            if (null == m_LoopSounds[_channel]) {
                return;
            }
            if (_isFade) {
                AudioSource ParentSource = SoundPlayer.PlaySoundFadeOut(m_LoopSounds[_channel],1f);
                m_LoopSounds[_channel] = null;
            }
            else {
                m_LoopSounds[_channel].Stop();
                m_LoopSounds[_channel] = null;
            }
        }

        /// <summary>
        /// Volume is the local setting scaled by _volumeTimes; for example a setting of 0.8 with
        /// 0.5 gives 0.4. The channel must hold a source.
        /// </summary>
        public void SetMusicVol(int _channel, float _volumeTimes) {
            m_LoopSounds[_channel].volume = GetLocalSettingVolume() * _volumeTimes;
        }

        private float GetLocalSettingVolume() {
            return XMain.instance.localSetting.soundVolume;
        }

        /// <summary>
        /// Stops every tracked loop source but leaves the slots filled, so a later StopMusic on
        /// that channel still finds a source.
        /// </summary>
        public void StopAll() {
            for (SetIndex = 0; SetIndex < m_LoopSounds.Length; SetIndex++) {
                if (null != m_LoopSounds[SetIndex]) {
                    m_LoopSounds[SetIndex].Stop();
                }
            }
        }
    }
}

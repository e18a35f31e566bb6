/*
 * Plays one-shot and looping clips through SoundPlayer, indexing either the inspector's Sounds
 * array or, with IsExternalFile set, clips loaded from files named after them. Looping clips are
 * kept per channel in m_LoopSounds (6 slots), so StopMusic, SetMusicVol and StopAll can reach them
 * later.
 */
using UnityEngine;

namespace Lanririo
{
    /// <summary>
    /// 音效处理
    /// </summary>
    public class SoundMgr : MonoBehaviour
    {
        /// <summary>
        /// While this is false, Awake skips loading and every lookup uses Sounds.
        /// </summary>
        private bool IsExternalFile = false;

        public AudioClip[] Sounds;
        private AudioClip[] ExternalSounds;
                      
        private int LoadIndex = 0;

        private AudioSource[] m_LoopSounds = new AudioSource[6];
        private int SetIndex = 0;

        public void Awake()
        {
            if (IsExternalFile)
            { 
                InitTestSound();
            }
        }

        private void InitTestSound()
        {         
            // Clips are loaded in Sounds order, so the external index i matches Sounds[i] up to 24
            // entries.
            ExternalSounds = new AudioClip[24];

            LoadIndex = 0;

            for (int index = 0; index < Sounds.Length; index++)
            {
                // The path is "/Sounds/<clip name>.ogg", resolved by GetDocFileName; for example,
                // a clip named Win loads "/Sounds/Win.ogg".
                TestSoundLoad("/Sounds/"+Sounds[index].name+".ogg");
            }          
        }

        void TestSoundLoad(string name)
        {           
            string url = "file://" + Utility.RentetiaUtility.GetDocFileName(name);
            WWW www = new WWW(url);
                        
            // Blocks until the load completes, so the clips are ready once Awake returns.
            while (!www.isDone)
            { }
             
            ExternalSounds[LoadIndex] = www.GetAudioClip(true,false);

            LoadIndex++;
        }

        public void PlaySound(int audio_num)
        {
            if (IsExternalFile)
            {
                AudioSource o = SoundPlayer.PlaySound(ExternalSounds[audio_num]);
            }
            else
            {
                AudioSource o = SoundPlayer.PlaySound(Sounds[audio_num]);
            }
        }

        /// <summary>
        /// 播放音效並回傳其 AudioSource
        /// </summary>
        public AudioSource PlaySound_Get(int audio_num)
        {
            if (IsExternalFile)
            {
                return SoundPlayer.PlaySound(ExternalSounds[audio_num]);
            }
            else
            {
                return SoundPlayer.PlaySound(Sounds[audio_num]);
            }
        }

        /// <summary>
        /// The returned source is stored in the channel slot, overwriting any earlier reference
        /// without stopping it.
        /// </summary>
        public void PlayMusic(int audio_num, int _channel, bool _isFade = true)
        {
            if (IsExternalFile)
            {
                if (_isFade)
                {
                    m_LoopSounds[_channel] = SoundPlayer.PlaySound(ExternalSounds[audio_num], true, SoundPlayer.FadeType.In);
                }
                else
                {
                    m_LoopSounds[_channel] = SoundPlayer.PlaySound(ExternalSounds[audio_num], true, SoundPlayer.FadeType.None);
                }
            }
            else
            {
                    if (_isFade)
                    {
                        m_LoopSounds[_channel] = SoundPlayer.PlaySound(Sounds[audio_num], true, SoundPlayer.FadeType.In);
                    }
                    else
                    {
                        m_LoopSounds[_channel] = SoundPlayer.PlaySound(Sounds[audio_num], true, SoundPlayer.FadeType.None);
                    }
            }
        }

        public void StopMusic(int _channel, bool _isFade = true)
        {
            // Stopping an empty channel does nothing; either way the slot is cleared so later
            // calls see it as empty.
            if (m_LoopSounds[_channel] == null)
            {
                return;
            }

            if (_isFade)
            {
                // The fade-out over 1 is handed to SoundPlayer, and the slot is released at once
                // rather than when the fade ends.
                SoundPlayer.PlaySoundFadeOut(m_LoopSounds[_channel], 1);
                m_LoopSounds[_channel] = null;
            }
            else
            {
                m_LoopSounds[_channel].Stop();
                m_LoopSounds[_channel] = null;
            }
        }

        /// <summary>
        /// 设置音量
        /// </summary>
        public void SetMusicVol(int _channel, float _volumeTimes)
        {
            // The volume is the local setting times the multiplier; for example, 0.8 × 0.5 = 0.4.
            // The channel must hold a source.
            m_LoopSounds[_channel].volume = GetLocalSettingVolume() * _volumeTimes;
        }

        private float GetLocalSettingVolume()
        {
            return XMain.instance.localSetting.soundVolume;
        }

        public void StopAll()
        {
            // Stops every stored source but leaves the slots filled.
            for (SetIndex = 0; SetIndex < m_LoopSounds.Length; SetIndex++)
            {
                if (m_LoopSounds[SetIndex] != null)
                {
                    m_LoopSounds[SetIndex].Stop();
                }
            }
        }
    }
}

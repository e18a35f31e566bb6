/*
 * Holds game audio in one place. A static instance is set in Awake and cleared in OnDestroy, and
 * clips come from an inspector array indexed by integers cast from Game79Main.eClipIndex. Looping
 * sounds sit in 15 channels of AudioSources returned by SoundPlayer. The scratch sound instead
 * uses the inspector-assigned m_SoundPlayer, whose volume Update keeps in step with the local
 * setting while it plays.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Elmetra
{
	public class SoundManager : MonoBehaviour
	{
		static SoundManager m_instance = null;

		public AudioClip[] m_AllSounds;
		//給音效測試用
		public bool m_bTestSound = false;
		List<AudioClip> m_AllMusic = new List<AudioClip>();
		public AudioSource m_SoundPlayer;

		public static SoundManager GetInstance
		{
			get
			{
				if(null == m_instance)
					m_instance = new SoundManager();
				return m_instance;
			}
		}
        
		void Awake()
		{
			m_instance = this;
		}
        
        /// <summary>
        /// Channels 0 to 14. BGLoop and PlayLoop do not range-check the channel, while StopLoop
        /// silently ignores values of 15 or more.
        /// </summary>
        AudioSource[] loopMusic = new AudioSource[15];
        
        private int step;
		void Update() {
			if (m_SoundPlayer != null)
			{
				if (m_SoundPlayer.isPlaying == true)
				{
					// Copied every frame only while playing, so a volume change in the settings
					// reaches a sound that is already running.
					m_SoundPlayer.volume = XMain.instance.localSetting.soundVolume;
				}
			}
		}

		public AudioSource PlayOnce(int index)
		{
			return SoundPlayer.PlaySound(GetSound(index), false);
		}
        
        public AudioSource BGLoop(int index,int channel, bool fadeIn = false) {
			if (fadeIn == true)
			{
				// Storing the result overwrites whatever the channel held without stopping it.
				return loopMusic[channel] = SoundPlayer.PlaySound(GetSound(index), true, SoundPlayer.FadeType.In, SoundPlayer.SoundType.Sound, 0, .3f);
			}
			return loopMusic[channel] = SoundPlayer.PlaySound(GetSound(index), true);
		}

		public float GetLocalSettingVolume()
		{
			return XMain.instance.localSetting.soundVolume;
		}

		public void PlayLoop(AudioClip audio, int channel)
		{
			// PlayLoop starts only on an empty channel; to replace a sound, call StopLoop on that
			// channel first.
			if (loopMusic[channel] == null)
            {
				loopMusic[channel] = SoundPlayer.PlaySound(audio, true);
			}
		}

		public void StopLoop(int channel)
		{
			if (channel >= loopMusic.Length)
				return;
			if (loopMusic[channel] != null)
			{
				loopMusic[channel].Stop();
				loopMusic[channel] = null;
			}
		}

		public void PlaySoundFadeOut(AudioSource audioSource) {
            SoundPlayer.PlaySoundFadeOut(audioSource);
            audioSource = null;
		}
        
		public AudioClip GetSound(int soundIndex)
		{
			// The index is checked against m_instance's clip array, and out-of-range indexes or a
			// missing instance return null. With m_bTestSound set, the same index reads from
			// m_AllMusic instead.
			if(m_instance != null && soundIndex >= 0 && soundIndex < m_instance.m_AllSounds.Length )
            {
                if (m_bTestSound == true)
                {
                    return m_AllMusic[soundIndex];
                }
                else
                {
                    return m_instance.m_AllSounds[soundIndex];
                }
			}
			return null;
		}

		/// <summary>
		/// 刮刮音效播放
		/// </summary>
		/// <param name="isPlay"></param>
		public void ScratchSoundPlay(bool isPlay)
		{
			// Calls while a sound is already playing change nothing, so repeated scratch calls do
			// not restart the clip.
			if (isPlay)
			{
				if (!m_SoundPlayer.isPlaying)
                {
					// step runs 0, 1, 2, 1, 2, so successive starts alternate between the two
					// scratch loops.
					step = (step >= 2) ? 1 : step + 1;
                    if (step == 1)
                    {
						m_SoundPlayer.clip = GetSound((int)Game79Main.eClipIndex.v1_ScratchLoop1);
					} else {
						m_SoundPlayer.clip = GetSound((int)Game79Main.eClipIndex.v1_ScratchLoop2);
					}
					m_SoundPlayer.Play();
				}
			}
			else
			{
				if (m_SoundPlayer.isPlaying)
				{
					m_SoundPlayer.Stop();
				}
			}
		}

		void OnDestroy()
		{
			// Clears the static reference and stops every loop channel so no looping sound
			// outlives this object.
			m_instance = null;

			//關閉所有私有的音效
			for(int i = 0; i< loopMusic.Length; ++i) {
				if (loopMusic [i] != null) {
					loopMusic [i].Stop ();
					loopMusic [i] = null;
				}
			}
		}
	}
}

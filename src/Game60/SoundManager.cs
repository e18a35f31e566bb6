/*
 * Plays clips by index through SoundPlayer and keeps looping sources in fifteen channel slots plus
 * one background source. Awake registers the scene instance, and GetSound resolves indices against
 * that instance's clip arrays. PlayLoop, StopLoop and the background helpers share the slot array,
 * and OnDestroy stops every slot and clears the instance.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game60
{
	public class SoundManager : MonoBehaviour
	{
		public AudioClip[] m_AllSounds;
		public bool m_bTestSound;

		static SoundManager m_instance = null;

		public static SoundManager GetInstance{

			get {
				if (null == m_instance) {
					m_instance = new SoundManager ();
				}
				return m_instance;
			}
		}
		private List<AudioClip> m_AllMusic = new List<AudioClip> ();

		private AudioSource[] loopMusic = new AudioSource[15];
		public AudioSource bgMusic;

		/// <summary>
		/// BackMusicChange's argument indexes this array, so only 0, 1 and 2 are valid and they
		/// select clips 0, 13 and 14; any other value throws IndexOutOfRangeException.
		/// </summary>
		private int[] m_iBGMusicIndex = new int[]{ 0, 13, 14 };

		void Awake()
		{
			m_instance = this;
		}
			

		// 播放一次音樂
		public AudioSource PlayOnce(int index)
		{
			return SoundPlayer.PlaySound (GetSound (index));
		}

		// 播放一次音樂
		// volume - 音量

		public AudioSource PlayOnce(int index, float volume)
		{
			return SoundPlayer.PlaySound (GetSound (index), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0f, volume);
		}

		// 音樂停止
		// audioSource - 傳回去的音樂Source.
		public void PlayFadeOut(AudioSource audioSource)
		{
			AudioSource source = SoundPlayer.PlaySoundFadeOut (audioSource, 1f);
		}

		// 取得現在音樂音量
		public float GetLocalSettingVolume()
		{
			return XMain.instance.localSetting.soundVolume;
		}

		/// <summary>
		/// Ignored while the slot is occupied, so a running loop is never replaced; a channel of 15
		/// or more throws.
		/// </summary>
		public void PlayLoop(AudioClip audio, int channel)
		{
			if (loopMusic [channel] == null) {
				
				loopMusic [channel] = SoundPlayer.PlaySound (audio, true);
			}
		}
		public void StopLoop(int channel)
		{
			if (channel >= loopMusic.Length) {
				return;
			}
			if (loopMusic [channel] != null) {
				loopMusic [channel].Stop ();
				loopMusic [channel] = null;
			}
		}

		/// <summary>
		/// Returns null for a negative or too-large index or when no instance exists; with
		/// m_bTestSound set it reads m_AllMusic, still bounded by the length of m_AllSounds.
		/// </summary>
		public AudioClip GetSound(int soundIndex){

			if (m_instance != null && soundIndex >= 0)
			{
		
				if(soundIndex < m_instance.m_AllSounds.Length)
				{
					if (!m_bTestSound)
						return m_instance.m_AllSounds [soundIndex];

					return m_AllMusic [soundIndex];
				}
			}

			return null;

		}

		// 背景音樂的音量
		public void SetBackMusicVolume(float volume)
		{
			// The requested level is scaled by the local setting's soundVolume, e.g. 0.5 with a
			// setting of 0.8 gives 0.4.
			bgMusic.volume = volume * GetLocalSettingVolume();
		}
		// 背景音樂切換.
		/*
			0	主背景音樂.
			1	中獎金額跑分
			2	中獎圖示顯示(3個(含))以上
			3	中獎圖示顯示(不到3個)
			4	不中獎
			5	不中獎gif
			6	中獎圖示顯示(3個(含))以上gif
			7	中獎圖示顯示(不到3個)gif
			8	轉動中
			9	圖示被牽引
			10	圖示上下震動
			11	免費遊戲背景音樂
			12	二次遊戲背景音樂
			13	預留
			14	預留
		*/
		public void BackMusicChange(int sound, bool isFadeIn = true)
		{
			if (bgMusic != null) {
				bgMusic.Stop ();
			}
			bgMusic = null;
			// Background music always goes to slot 0, overwriting it, so it shares that slot with
			// PlayLoop on channel 0.
			bgMusic = BGLoop (m_iBGMusicIndex [sound], 0, isFadeIn);
		}
		private AudioSource BGLoop(int index, int channel, bool fadeIn = false)
		{
			if (fadeIn) {
				return loopMusic [channel] = SoundPlayer.PlaySound (GetSound (index), true, SoundPlayer.FadeType.In);
			}
			return loopMusic [channel] = SoundPlayer.PlaySound (GetSound (index), true);
		}
		// 背景音樂關閉.
		public void BackMusicStop()
		{
			if (bgMusic != null) {
				bgMusic.Stop ();
			}
			bgMusic = null;
		}

		void OnDestroy()
		{
			m_instance = null;
			for (int i = 0; i < loopMusic.Length; i++) {
				if(loopMusic[i] != null)
				{
					loopMusic [i].Stop ();
					loopMusic [i] = null;
				}
			}
		}
	}
}

/*
 * Plays one-shot clips and up to four looping music channels through SoundPlayer, and sets a
 * static instance in Awake. Each channel keeps the AudioSource it started, so it can be stopped or
 * have its volume changed later. OnDestroy stops every channel and clears the instance.
 */
using UnityEngine;

namespace Nordatec
{
	public class SoundMgr : MonoBehaviour
	{
		private void Awake()
		{
			SoundMgr.m_Instance = base.GetComponent<SoundMgr>();
		}

		public void PlaySound(int e_iIndex)
		{
			// The index must be inside m_Sounds, and empty slots are skipped.
			if (this.m_Sounds[e_iIndex] != null)
			{
				SoundPlayer.PlaySound(this.m_Sounds[e_iIndex], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0f, 1f, false);
			}
		}

		/// <summary>
		/// Looped clips are kept per channel so StopMusic and SetMusicVolume can reach them later;
		/// a new clip on a busy channel stops the stored source before replacing it.
		/// </summary>
		public void PlayMusic(int e_iIndex, int e_iChannel, bool e_bFadeIn = false)
		{
			if (this.m_Sounds[e_iIndex] != null)
			{
				this.StopMusic(e_iChannel);
				this.m_Music[e_iChannel] = SoundPlayer.PlaySound(this.m_Sounds[e_iIndex], true, (!e_bFadeIn) ? SoundPlayer.FadeType.None : SoundPlayer.FadeType.In, SoundPlayer.SoundType.Sound, 0f, 1f, false);
			}
		}

		public void StopMusic(int e_iChannel)
		{
			// Channels at or beyond the array length of 4 are ignored here.
			if (e_iChannel >= this.m_Music.Length)
			{
				return;
			}
			if (this.m_Music[e_iChannel] != null)
			{
				this.m_Music[e_iChannel].Stop();
				this.m_Music[e_iChannel] = null;
			}
		}

		public void SetMusicVolume(int e_iChannel, float e_iVolume)
		{
			if (this.m_Music[e_iChannel] != null)
			{
				SoundPlayer.SetSoundVolumn(this.m_Music[e_iChannel], e_iVolume);
			}
		}

		private void OnDestroy()
		{
			SoundMgr.m_Instance = null;
			for (int i = 0; i < this.m_Music.Length; i++)
			{
				if (this.m_Music[i] != null)
				{
					this.m_Music[i].Stop();
					this.m_Music[i] = null;
				}
			}
		}

		[SerializeField]
		private AudioClip[] m_Sounds;

		/// <summary>
		/// Four music channels, indexed 0 to 3.
		/// </summary>
		private AudioSource[] m_Music = new AudioSource[4];

		public static SoundMgr m_Instance = null;
	}
}

/*
 * Holds the game's audio clips as inspector fields and exposes them through the static m_Instance
 * set in Awake. PlaySound fires a one-shot clip through SoundPlayer. PlayMusic starts a looping
 * clip and keeps the returned AudioSource in a channel slot so StopMusic can stop it later.
 * OnDestroy clears the instance and stops any channels still held.
 */
using UnityEngine;

namespace Game40
{
	public class SoundMgr : MonoBehaviour
	{
		public AudioClip background;
		public AudioClip ngStart;
		public AudioClip ngStop;
		public AudioClip ngWin;
		public AudioClip line;
		public AudioClip win;
		public AudioClip rala_Start;
		public AudioClip rala_Fail;
		public AudioClip rala_Kick;
		public AudioClip rala_Shoot;
		public AudioClip rala_Kiss;
		public AudioClip wild;
		public AudioClip wild_2;
		public AudioClip wildStart;
		public AudioClip wildLoop;
		public AudioClip wildEnd;
		public AudioClip ngLight_1;
		public AudioClip ngLight_2;
		public AudioClip bgIn;
		public AudioClip bgStart;
		public AudioClip bg;
		public AudioClip bgRound;
		public AudioClip bgLevel;
		public AudioClip bgRun_1;
		public AudioClip bgRun_2;
		public AudioClip bgRun_3;
		public AudioClip bgRun_4;
		public AudioClip bgRunIn;
		public AudioClip bgRunStop;
		public AudioClip Advance;
		public AudioClip jackpot;
		public AudioClip jackpotStart;
		public AudioClip bgEnd;
		public AudioClip bgEnd_2;
		public AudioClip bgEnd_3;
		public AudioClip bgOut;
		public static SoundMgr m_Instance = null;
		/// <summary>
		/// Five slots; enuMusicIndex names the first three.
		/// </summary>
		private AudioSource[] m_Music = new AudioSource[5];

		/// <summary>
		/// Music channels: 0 the background, 1 the reel roll, 2 the bonus wall.
		/// </summary>
		public static class enuMusicIndex
		{
			public const int BACKGROUND = 0;
			public const int ROLL = 1;
			public const int WALL = 2;
		}

		private void Awake()
		{
			// Returns this component itself, making it reachable as the shared instance.
			SoundMgr.m_Instance = base.GetComponent<SoundMgr>();
		}

		public void PlaySound(AudioClip audio)
		{
			SoundPlayer.PlaySound(audio, false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0f, 1f, false);
		}

		/// <summary>
		/// Channel must be 0–4. Any source already in the slot is replaced without being stopped,
		/// so call StopMusic first when switching tracks.
		/// </summary>
		public void PlayMusic(AudioClip audio, int channel)
		{
			this.m_Music[channel] = SoundPlayer.PlaySound(audio, true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0f, 1f, false);
		}

		public void StopMusic(int channel)
		{
			// Channels past the array end are ignored; an empty slot is a no-op.
			if (channel < this.m_Music.Length)
			{
				if (this.m_Music[channel] != null)
				{
					this.m_Music[channel].Stop();
					this.m_Music[channel] = null;
				}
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
				}
			}
		}
	}
}

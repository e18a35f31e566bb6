/*
 * Holds the game's audio clips as a singleton, set in Awake and cleared in OnDestroy. It hands
 * clips out by index and plays the looping background clip and the wheel's tick sound through
 * SoundPlayer.
 */
using UnityEngine;

namespace Game02
{
	public class SoundManager : MonoBehaviour
	{
		public AudioClip[] AllSounds;
		private int musicIndex = 0;
		private AudioSource bgMusic;

		private static SoundManager m_Instance = null;

		public static SoundManager GetInstance {	
			get {
				if (null == m_Instance) {				
					m_Instance = new SoundManager ();	
				}
				return m_Instance;
			}
		}

		void Awake ()
		{			
			m_Instance = this;
		}

		/// <summary>
		/// Returns null for an index outside AllSounds or when no instance exists.
		/// </summary>
		public AudioClip GetSound (int soundIndex)
		{
			if (m_Instance != null) {
				if (soundIndex >= 0 && soundIndex < m_Instance.AllSounds.Length) {
					return m_Instance.AllSounds [soundIndex];
				}
			}
			return null;
		}

		public void PlayBGMusic ()
		{
			bgMusic=SoundPlayer.PlaySound(GetInstance.GetSound(musicIndex), true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0.0f, 1.0f, false);
		}

		public void DestroyBGMusic ()
		{
			if (bgMusic != null) {
				bgMusic.Stop ();
			}
		}

		public void PlaySpinSingleSound (float angles)
		{
			// Ticks only near an 18-degree slot border: an angle of 37 gives 37 % 18 = 1 and
			// plays; 45 gives 9 and stays silent.
			if (angles % 18 > -1.5f && angles % 18 < 1.7f) {
				AudioSource spinSingleSound =SoundPlayer.PlaySound(GetInstance.GetSound(2), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0.0f, 1.0f, false);
			}
		}

		void OnDestroy ()
		{
			m_Instance = null;
		}
	}
}

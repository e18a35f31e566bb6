/*
 * Plays clips from the Sounds array through SoundPlayer and tracks the sources started by
 * PlayMusic in five channels so they can be stopped later. m_Instance exposes the component
 * statically from Awake until OnDestroy, which also stops every tracked source.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Game31 {
	public class Game31SoundMgr : MonoBehaviour {
	
		public AudioClip[] Sounds;	
		public static Game31SoundMgr m_Instance = null;

		private AudioSource[] m_Music = new AudioSource[5];

		void Awake()
		{
			m_Instance=GetComponent<Game31SoundMgr>();
		}
		
		
		public void PlaySound(int audio_num)
		{
			AudioSource audio = SoundPlayer.PlaySound(Sounds[audio_num],false);

		}

		public void PlayMusic(int audio_num,int channel)
		{
			// Channel must be below 5; an earlier source on the same channel is stopped and
			// replaced.
			StopMusic(channel);
			m_Music[channel] = SoundPlayer.PlaySound(Sounds[audio_num],true);

		}

		public void StopMusic(int channel)
		{
			// Channels past the array end are ignored, and an empty channel is left as is.
			if(channel >= m_Music.Length)
				return;
				
			if(m_Music[channel] != null)
			{
				m_Music[channel].Stop();
				m_Music[channel] = null;
			}
		}

		void OnDestroy()
		{
			m_Instance=null;

			for(int i=0; i<m_Music.Length; i++)
			{
				if(m_Music[i] != null)
				{
					m_Music[i].Stop();
				}
			}

		}
	}
}

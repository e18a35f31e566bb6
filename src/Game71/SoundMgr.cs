/*
 * Plays sounds through SoundPlayer by indexing a clip array with SoundType: either the inspector
 * Sounds or, when IsExternalFile is set, ExternalSounds loaded from .ogg files in Awake. One-shot
 * sounds are fire-and-forget. Looping music is kept per channel in m_LoopSounds so StopMusic,
 * SetMusicVol and StopAll can reach it later. setLoopSoundCount must size that array before any
 * channel is used.
 */
using UnityEngine;
using Utility;

namespace Game71
{
	public class SoundMgr : MonoBehaviour
	{
		/// <summary>
		/// Values double as array indices, so Sounds must follow this order: COIN_COLLECT is 4 and
		/// plays Sounds[4].
		/// </summary>
		public enum SoundType
		{
			SPIN = 0,
			STOP = 1,
			LINK_LOW,
			LINK_HIGH,
			COIN_COLLECT,
			COIN_COUNT,
			LINK,
			PERFORM,
			BGM,
			GOLD1,
			GOLD2,
			GET_GOLD,
		};
		
		private bool IsExternalFile = false;
		public AudioClip[] Sounds;
		AudioClip[] ExternalSounds;

		private AudioSource[] m_LoopSounds;

		public void Awake()
		{
			if( IsExternalFile == true )
				InitTestSound();
		}

		public void setLoopSoundCount(int Count)
		{
			m_LoopSounds = new AudioSource[Count];
		}
		
		#region ExternalFileSound
		private int LoadIndex = 0;
		private int SetIndex = 0;
		/// <summary>
		/// Loads one file per Sounds entry, named after that clip, so ExternalSounds keeps the same
		/// order and indices.
		/// </summary>
		private void InitTestSound() { 
			ExternalSounds = new AudioClip[Sounds.Length];
			LoadIndex = 0;
			for( int i = 0; i < Sounds.Length; ++i )
				TestSoundLoad("/Sounds/" + Sounds[i].name + ".ogg");
			
		} 
		
		private void TestSoundLoad( string name )
		{ 
			string path = "file://" +  RentetiaUtility.GetDocFileName( name );
			WWW w = new WWW(path);
			// Waits in a loop until the request reports done before reading the clip.
			while (!w.isDone)
				;
			ExternalSounds[LoadIndex] = w.GetAudioClip(true,false); 
			LoadIndex++;
		} 
		
		#endregion
		
		public void PlaySound( SoundType audio_num)
		{
			if( IsExternalFile == true ) {
				AudioSource audio =  SoundPlayer.PlaySound(ExternalSounds[(int)audio_num], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0, 1);
			}
			else
				SoundPlayer.PlaySound(Sounds[(int)audio_num], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
		}

		public AudioSource PlaySound_Get( SoundType audio_num)
		{
			if( IsExternalFile == true )
				return SoundPlayer.PlaySound(ExternalSounds[(int)audio_num], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0, 1);
			else
				return SoundPlayer.PlaySound(Sounds[(int)audio_num], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
		}
		
		
		/// <summary>
		/// Stores the new looping source in slot _channel, overwriting any earlier reference there
		/// without stopping it.
		/// </summary>
		public void PlayMusic(SoundType audio_num, int _channel, bool _isFade = true)
		{ 
			
			if( IsExternalFile == true)
			{
				if(_isFade)
					m_LoopSounds[_channel] = SoundPlayer.PlaySound(ExternalSounds[(int)audio_num], true, SoundPlayer.FadeType.In, SoundPlayer.SoundType.Sound);
				else
					m_LoopSounds[_channel] = SoundPlayer.PlaySound(ExternalSounds[(int)audio_num], true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
				
			}
			else
			{
				if(_isFade)
					m_LoopSounds[_channel] = SoundPlayer.PlaySound(Sounds[(int)audio_num], true, SoundPlayer.FadeType.In, SoundPlayer.SoundType.Sound);
				else
					m_LoopSounds[_channel] = SoundPlayer.PlaySound(Sounds[(int)audio_num], true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
			}
		}
		public void StopMusic(int _channel, bool _isFade = true)
		{ 
			if(m_LoopSounds[_channel] == null)
				return;
			
			if(_isFade)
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
			// Scales the saved sound volume; with a setting of 0.8 and _volumeTimes 0.5 the
			// channel plays at 0.4.
			m_LoopSounds[_channel].volume = GetLocalSettingVolume() * _volumeTimes;
		}
		
		private float GetLocalSettingVolume()
		{
			return XMain.instance.localSetting.soundVolume;
		} 
		
		/// <summary>
		/// Stops every occupied channel but leaves the references in their slots.
		/// </summary>
		public void StopAll()
		{
			for( SetIndex = 0; SetIndex < m_LoopSounds.Length; ++SetIndex)
			{
				if( m_LoopSounds[SetIndex] != null )
					m_LoopSounds[SetIndex].Stop();
			}
		}
	}
}

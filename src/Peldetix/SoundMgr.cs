/*
 * Plays clips by index, either from the inspector-assigned Sounds array or, when IsExternalFile is
 * set, from ogg files loaded at Awake from a documents path. One-shot sounds go straight to
 * SoundPlayer. Looping music is kept per channel in a ten-slot array so it can later be stopped,
 * faded or given a new volume.
 */
using UnityEngine;

#pragma warning disable 0168
#pragma warning disable 0219
namespace Peldetix
{
	public class SoundMgr : MonoBehaviour {	
		bool IsExternalFile = false;
		public AudioClip[] Sounds;
		
		private AudioClip[] ExternalSounds;		
		private int LoadIndex=0;	
				
		public void Awake(){
			if(IsExternalFile)	InitTestSound();
		}
		
		private void InitTestSound(){
			// Loaded clips fill slots in Sounds order, so an index means the same sound in both
			// arrays, within the 24 slots.
			ExternalSounds = new AudioClip[24];
			LoadIndex=0;
			for(int i=0;i<Sounds.Length;i++)
			{
				TestSoundLoad("/Sounds/"+Sounds[i].name+".ogg");
			}
		}
		
		void TestSoundLoad(string name)
		{
			string filename="file://"+Utility.RentetiaUtility.GetDocFileName(name);			
			WWW www = new WWW(filename);
			while (!www.isDone) continue;
			ExternalSounds[LoadIndex] = www.GetAudioClip(true, false);
			LoadIndex++;
		}
		
		public void PlaySound(int audio_num){	
			if(IsExternalFile)	SoundPlayer.PlaySound(ExternalSounds[audio_num]);
			else				SoundPlayer.PlaySound(Sounds[audio_num]);
		}
		public AudioSource PlaySound_Get(int audio_num){	
			if(IsExternalFile)
				return SoundPlayer.PlaySound(ExternalSounds[audio_num]);
			else
				return SoundPlayer.PlaySound(Sounds[audio_num]);
		}
		
		AudioSource[] m_LoopSounds=new AudioSource[10];
		/// <summary>
		/// The returned source replaces whatever was in the channel; call StopMusic first to stop
		/// the old one.
		/// </summary>
		public void PlayMusic(int audio_num,int _channel,bool _isFade=true){
			if(IsExternalFile)
			{
				if(_isFade)
					m_LoopSounds[_channel]=SoundPlayer.PlaySound(ExternalSounds[audio_num],true,SoundPlayer.FadeType.In);
				else
					m_LoopSounds[_channel]=SoundPlayer.PlaySound(ExternalSounds[audio_num],true,SoundPlayer.FadeType.None);
			}
			else
			{
				if(_isFade)
					m_LoopSounds[_channel]=SoundPlayer.PlaySound(Sounds[audio_num],true,SoundPlayer.FadeType.In);
				else
					m_LoopSounds[_channel]=SoundPlayer.PlaySound(Sounds[audio_num],true,SoundPlayer.FadeType.None);
			}	
						
		}
		
		/// <summary>
		/// The slot is cleared in both branches, so a later call on the same channel returns early.
		/// </summary>
		public void StopMusic(int _channel,bool _isFade=true){			
		   if(m_LoopSounds[_channel]==null)
				return;
		   
		   if(_isFade)
			{
				AudioSource _temp=SoundPlayer.PlaySoundFadeOut(m_LoopSounds[_channel]);
				m_LoopSounds[_channel]=null;     
			}
			else
			{
				m_LoopSounds[_channel].Stop();
				m_LoopSounds[_channel]=null;
			}
		}
		
		/// <summary>
		/// The result is the settings volume times the factor, for example 0.8 × 0.5 = 0.4.
		/// </summary>
		public void SetMusicVol(int _channel,float _volumeTimes){			
		   if(m_LoopSounds[_channel]==null)
				return;
		   
			m_LoopSounds[_channel].volume=GetLocalSettingVolume()*_volumeTimes;
		}
		
		public void SetFadeCount(int _fadeCount)
		{
			SoundPlayer.SetFadeCount(_fadeCount);
		}
		
		private float GetLocalSettingVolume()
		{			
			return XMain.instance.localSetting.soundVolume;
		}
		
		int SetIndex=0;
		/// <summary>
		/// Stops every loop but keeps the references, so SetMusicVol and StopMusic still find them.
		/// </summary>
		public void StopAll()
		{
			for(SetIndex=0;SetIndex<m_LoopSounds.Length;SetIndex++)
			{
				if(m_LoopSounds[SetIndex]!=null)
				{			    
					m_LoopSounds[SetIndex].Stop();			
				}
			}
		}
	}
}

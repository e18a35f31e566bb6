/*
 * Plays one-shot sound effects and looping background clips from the inspector-assigned m_arySound
 * array through SoundPlayer, and keeps the looping sources per channel so they can later be faded,
 * stopped or dimmed. PlaySound_BG retires whatever is on a channel before starting the new loop,
 * and remembers the last background index so the same clip is not restarted. CheckSlotMusicStop
 * and DelayStopSlotMusic arm a frame counter that Update runs down before stopping channel 3.
 * Every public method does nothing while m_bTestMode is set.
 */
namespace Game46 {
	using UnityEngine;
	
	public class CSoundMgr : MonoBehaviour {
		public bool m_bTestMode;
		
		static CSoundMgr _instance = null;
		/// <summary>
		/// Uses the instance cached by Awake, and falls back to a scene search when Awake has not
		/// run yet or OnDestroy has cleared it.
		/// </summary>
		public static CSoundMgr GetInstance {
			get {
				if( _instance == null ) {
					_instance = FindObjectOfType<CSoundMgr>();
				}
				
				return _instance;
			}
		}
		
		public AudioClip[] m_arySound;
		public int m_iSlotStopCount;
		
		/// <summary>
		/// Has five slots, so callers must pass channels 0 to 4. Only SetChanelLowVolume checks the
		/// range.
		/// </summary>
		AudioSource[] m_Channel = new AudioSource[5]; // 主要為背景音樂
		AudioSource[] m_WildChannel = new AudioSource[5]; // wild
		/// <summary>
		/// Holds each channel's volume from just before it was halved, so SetChanelLowVolume can
		/// restore it.
		/// </summary>
		float[] m_aryFBaseVolume = new float[5];
		
		/// <summary>
		/// A value of -1 means no delayed stop is pending.
		/// </summary>
		int m_iTick = -1;
		int m_iDelay;
		int m_iNowSoundBG = -1;
		
		//--------------------------------------------------
		void Awake() {
			_instance = this;
		}
		
		//--------------------------------------------------
		public void PlaySound( int index ) {
			
			if( m_bTestMode == true ) {
				return;
			}
			
			if( m_arySound[index] == null ) {
				return;
			}
			
			AudioSource src = SoundPlayer.PlaySound( m_arySound[index], false,
					SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound );
		}
		
		// 消除遊戲結果、開寶箱...時 背景音換成其他音的時候用 for Sound00, 
		public void PlaySound_BG( int index, int iChannel, bool bFadeIn = true ) {
			if( m_bTestMode == true ) {
				return;
			}
			
			if( m_arySound[index] == null ) {
				return;
			}
			
			// There is one remembered index for all channels, so a clip already started on any
			// channel is skipped here.
			if( m_iNowSoundBG == index ) {
				return;
			}
			
			if( bFadeIn ) {
				if( m_Channel[iChannel] != null ) {
					// The old loop is handed to a fade-out instead of being cut, so it overlaps
					// the fade-in of the new clip.
					AudioSource tempSound = SoundPlayer.PlaySoundFadeOut( m_Channel[iChannel], 1.0f );
				}
				
				m_Channel[iChannel] = SoundPlayer.PlaySound( m_arySound[index], true,
						SoundPlayer.FadeType.In, SoundPlayer.SoundType.Sound );
			} else {
				// This also resets m_iNowSoundBG to -1, which the assignment below then
				// overwrites.
				StopSound_BG( iChannel );
				
				m_Channel[iChannel] = SoundPlayer.PlaySound( m_arySound[index], true,
						SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound );
			}
			
			m_iNowSoundBG = index;
		}
		
		// 停止背景音樂 for Sound00
		public void StopSound_BG( int iChannel ) {
			if( m_bTestMode == true ) {
				return;
			}
			
			if( m_Channel[iChannel] != null ) {
	            m_Channel[iChannel].Stop();
	            m_Channel[iChannel] = null;
			}
			
			// Clearing the index lets PlaySound_BG start the same clip again.
			m_iNowSoundBG = -1;
		}
		
		//--------------------------------------------------
		// For slot logic stop time
		public void SetChanelLowVolume( int iChannel, bool bLow ) {
			if( m_bTestMode == true ) {
				return;
			}
			
			if( iChannel >= m_Channel.Length || iChannel < 0 ) {
				return;
			}
			
			if( m_Channel[iChannel] == null ) {
				return;
			}
			
			if( m_Channel[iChannel].isPlaying == false ) {
				return;
			}
			
			if( iChannel >= m_aryFBaseVolume.Length ) {
				return;
			}
			
			// For example, a volume of 0.8 is saved and then set to 0.4, and passing false later
			// puts back 0.8.
			if( bLow == true ) {
				m_aryFBaseVolume[iChannel] = m_Channel[iChannel].volume;
				m_Channel[iChannel].volume *= 0.5f;
			} else {
				m_Channel[iChannel].volume = m_aryFBaseVolume[iChannel];
			}
		}
		
		public void CheckSlotMusicStop() {
			if( m_bTestMode == true ) {
				return;
			}
			
			// Nothing here resets the counter, so once it reaches 10, each later call restarts the
			// five-tick delay.
			m_iSlotStopCount++;
			if( m_iSlotStopCount >= 10 ) {
				DelayStopSlotMusic( 5 );
			}
		}
		
		//--------------------------------------------------
		//--------------------------------------------------
		public void DelayStopSlotMusic( int iDelay ) {
			if( m_bTestMode == true ) {
				return;
			}
			
			// The tick counts Update frames. With a delay of 5, UpdateDelay raises the tick from 0
			// to 5 over five frames and stops channel 3 on the sixth.
			m_iDelay = iDelay;
			m_iTick = 0;
		}
		
		//--------------------------------------------------
		// Play Wild sound 
		public void PlaySound_Wild( int iChannel ) {
			if( m_bTestMode == true ) {
				return;
			}
			
			// Always plays clip 10. A source already in the slot is replaced without being
			// stopped.
			m_WildChannel[iChannel] = SoundPlayer.PlaySound( m_arySound[10], false,
					SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound );
		}
		
		// 停止所有wild音樂 for Sound10
		public void StopAllWildSound() {
			if( m_bTestMode == true ) {
				return;
			}
			
			for( int i = 0; i < m_WildChannel.Length; i++ ) {
				if( m_WildChannel[i] != null ) {
					// The source is stopped only while its clip name still matches clip 10, but
					// the slot is cleared either way.
					if( m_WildChannel[i].clip.name == m_arySound[10].name ) {
						m_WildChannel[i].Stop();
					}
					
					m_WildChannel[i] = null;
				}
			}
		}
		
		//--------------------------------------------------
		void Update() {
			UpdateDelay();
		}
		
		//--------------------------------------------------
		void OnDestroy() {
			_instance = null;
			
			// Only the background channels are stopped here. Wild sources are left to finish.
			for( int i = 0; i < m_Channel.Length; i++ ) {
	            if( m_Channel[i] != null ) {
	                m_Channel[i].Stop();
	                m_Channel[i] = null;
	            }
	        }
		}
		
		//--------------------------------------------------
		void UpdateDelay() {
			if( m_iTick == -1 ) {
				return;
			}
			
			if( m_iTick >= m_iDelay ) {
				StopSound_BG( 3 ); // is Sound30
				m_iTick = -1;
			} else {
				m_iTick++;
			}
		}
		
	}
	
}

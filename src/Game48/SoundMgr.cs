/*
 * Plays one-shot effects and looping music by index into Sounds through SoundPlayer, and fades
 * music over ten calls of tick. Up to six looping sources are kept, one per channel. PlayMusic and
 * StopMusic set the shared fade state and the current channel, and then tick steps that one
 * channel's volume; the owner must call tick regularly. Only one fade can run at a time, because
 * the state and channel are single fields. While offline, the music calls and tick return at once,
 * but one-shot effects and StopAll still act.
 */
using UnityEngine;

namespace Game48
{
	public class SoundMgr : MonoBehaviour
	{
		public AudioClip[] Sounds;

		/// <summary>Indexes into Sounds of the main game's music. BonusMusic is the channel the
		/// bonus music plays on (LuckyWheelMgr plays it on channel 0), which is where it is stopped.</summary>
		public static class eMusicDefine
		{
			public const int BG_Music = 0;
			public const int FreeGameMusic = 1;
			public const int BonusMusic = 0;
		}

		/// <summary>Indexes into Sounds of the main game's effects.</summary>
		public static class eSoundDefine
		{
			public const int Bonus_Appear = 2;
			public const int Bonus_GetReward = 3;
			public const int Num_Run = 4;
		}

		/// <summary>Indexes into Sounds of the chilly bonus.</summary>
		public static class eSoundKey
		{
			public const int M_Chilly = 9;
			public const int S_Chilly_Rotation_Loop = 10;
			public const int S_Chilly_Selected_Loop = 11;
			public const int S_Chilly_Win_Loop = 12;
		}

		/// <summary>
		/// One slot per music channel, so channel arguments must lie in 0 to 5; a null slot means
		/// nothing is playing there.
		/// </summary>
		AudioSource[] m_LoopSounds = new AudioSource[6];

		/// <summary>
		/// One of Idle, FadeIn or FadeOut, compared as a string in tick.
		/// </summary>
		string m_FadeState = "Idle";
		/// <summary>
		/// Volume step per tick, one tenth of the setting volume, so each fade takes ten ticks.
		/// </summary>
		float m_PlaySpeed;
		int m_NowMusicChannel;
		int m_Timer;

		bool m_IsOffline;

		/// <summary>
		/// Loop counter kept as a field and reused by every loop below.
		/// </summary>
		int SetIndex = 0;

		#region 傳統周期做法
		public void tick()
		{
			if (m_IsOffline) return;
			// An out-of-range channel or an emptied slot makes tick do nothing, which is also its
			// resting state after a finished fade-out.
			if (m_NowMusicChannel < 0) return;
			if (m_NowMusicChannel >= m_LoopSounds.Length) return;
			if (m_LoopSounds[m_NowMusicChannel] == null) return;

			if (m_FadeState == "FadeIn")
			{
				m_Timer++;
				// With a setting volume of 0.5 the step is 0.05: ticks 1 to 10 raise the volume
				// from 0 to 0.5, and tick 11 writes the exact setting and ends the fade.
				if (m_Timer <= 10)
				{
					m_LoopSounds[m_NowMusicChannel].volume += m_PlaySpeed;
				}
				else
				{
					m_LoopSounds[m_NowMusicChannel].volume = GetLocalSettingVolume();
					m_FadeState = "Idle";
					m_Timer = 0;
				}
			}
			else if (m_FadeState == "FadeOut")
			{
				m_Timer++;
				if (m_Timer <= 10)
				{
					m_LoopSounds[m_NowMusicChannel].volume -= m_PlaySpeed;
				}
				else
				{
					// After ten steps down, the source is stopped and its slot freed, so the
					// channel can be started again.
					m_LoopSounds[m_NowMusicChannel].Stop();
					m_LoopSounds[m_NowMusicChannel] = null;
					m_FadeState = "Idle";
					m_Timer = 0;
				}
			}
		}
		#endregion

		#region 單發音效
		public void PlaySound(int audio_num)
		{
			// The returned source is dropped; PlaySound_Get hands it back to the caller.
			AudioSource soundAudioSource = SoundPlayer.PlaySound(Sounds[audio_num]);
		}

		public AudioSource PlaySound_Get(int audio_num)
		{
			return SoundPlayer.PlaySound(Sounds[audio_num]);
		}
		#endregion

		#region 背景音樂
		public void PlayMusic(int audio_num, int _channel, bool _isFade = true)
		{
			if (m_IsOffline) return;
			m_NowMusicChannel = _channel;
			if (m_LoopSounds[m_NowMusicChannel] != null) m_LoopSounds[m_NowMusicChannel].Stop();

			if(_isFade)
			{
				// Starting again on a channel stops the previous source and replaces the stored
				// one.
				m_LoopSounds[m_NowMusicChannel] = SoundPlayer.PlaySound(Sounds[audio_num], true);
				// Starts silent so that tick can raise it to the setting level.
				m_LoopSounds[m_NowMusicChannel].volume = 0;
				m_FadeState = "FadeIn";
				m_PlaySpeed = (GetLocalSettingVolume() / 10);
			}
			else
			{
				// No volume is set on this path, so the source plays at whatever level SoundPlayer
				// gives it.
				m_LoopSounds[m_NowMusicChannel] = SoundPlayer.PlaySound(Sounds[audio_num], true);
				m_FadeState = "Idle";
				m_Timer = 0;
			}
		}

		public void StopMusic(int _channel, bool _isFade = true)
		{
			if (m_IsOffline) return;

			m_NowMusicChannel = _channel;
			// An empty channel is ignored, but it has already become the channel that tick works
			// on.
			if (m_LoopSounds[m_NowMusicChannel] == null) return;

			if (_isFade)
			{
				m_FadeState = "FadeOut";
				m_PlaySpeed = (GetLocalSettingVolume() / 10);
			}
			else
			{
				m_LoopSounds[m_NowMusicChannel].Stop();
				m_LoopSounds[m_NowMusicChannel] = null;
			}
		}

		public void SetAllMusicState(string _string)
		{
		#region 全部音樂壓低音量
			// Down lowers every playing channel to 70% of the setting, for example 0.8 to 0.56; Up
			// restores the full setting; any other string changes nothing.
			if (_string == "Down")
			{
				for (SetIndex = 0; SetIndex < m_LoopSounds.Length; SetIndex++)
				{
					if (m_LoopSounds[SetIndex] != null)
					{
						m_LoopSounds[SetIndex].volume = GetLocalSettingVolume() * 0.7f;
					}
				}
			}
			else if (_string == "Up")
			{
				for (SetIndex = 0; SetIndex < m_LoopSounds.Length; SetIndex++)
				{
					if (m_LoopSounds[SetIndex] != null)
					{
						m_LoopSounds[SetIndex].volume = GetLocalSettingVolume();
					}
				}
			}
			#endregion
		}

		public void SetMusicVol(int _channel, float _volumeTimes)
		{
			if (m_IsOffline) return;
			// Scales the setting volume, for example 0.5 times 0.4 gives 0.2; the channel must
			// hold a source, or the access throws.
			m_LoopSounds[_channel].volume = GetLocalSettingVolume() * _volumeTimes;
		}

		float GetLocalSettingVolume()
		{
			// The setting is read on every call, so a change to it applies at the next volume
			// write.
			return XMain.instance.localSetting.soundVolume;
		}
        #endregion

        // 全部停止
        public void StopAll()
        {
            for (SetIndex = 0; SetIndex < m_LoopSounds.Length; SetIndex++)
            {
                if (m_LoopSounds[SetIndex] != null)
                {
                    // Stops the sources but leaves them in their slots, and ignores both the
                    // offline flag and any running fade.
                    m_LoopSounds[SetIndex].Stop();
                }
            }
        }

        // 設置是否離線
        public void SetIsOffline(bool _IsOffline)
		{
			// While true, PlayMusic, StopMusic, SetMusicVol and tick do nothing.
			this.m_IsOffline = _IsOffline;
		}
	}
}

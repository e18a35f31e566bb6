/*
 * Gives the bonus game one sound interface, IBGSound, through a static _instance created on first
 * access as a BGSoundPlayer that forwards to SoundManager. TestBGSoundPlayer implements the same
 * interface but only writes log lines. BGSoundPlayer stops several one-shot sounds from repeating
 * within one fixed timestep. It tracks the sleeping loop with a flag so the loop starts and stops
 * once. Delay actions provide the delayed BGM stop, game-over sound and wheel-light sound.
 */
using UnityEngine;

namespace Game60.BonusGame
{
	#region Class

	/// <summary>
	/// 處理過的遊樂場 IBGSound 播放器
	/// </summary>
	public class BonusSoundManager
	{
		#region Class
		/// <summary>
		/// 遊樂場播放器
		/// </summary>
		public class BGSoundPlayer : IBGSound
		{
			/// <summary>
			/// Carries a sound index into a delayed callback; PlayGameOver and PlayWheelLight share
			/// it.
			/// </summary>
			private ArgDelayAction<int> m_delayArgAction;
			/// <summary>
			/// Used only to delay the BGM stop.
			/// </summary>
			private DelayAction m_delayAction;

			/// <summary>
			/// These last-played times feed the per-sound throttle: a repeat within one fixed
			/// timestep of the last play is dropped.
			/// </summary>
			private float fLastThrowPlateTime;
			private float fLastEatTime;
			private float fLastAppleTime;
			private float fLastSleepInTime;
			/// <summary>
			/// True while the sleeping loop is playing. It keeps PlayAnimalSleeping and
			/// StopAnimalSleeping from acting twice.
			/// </summary>
			private bool bIsSleep;
			private float fLastAwakeTime;

			/// <summary>
			/// Holds the source from the latest PlayWheelWin so StopWheelWin can fade it out.
			/// </summary>
			private AudioSource wheelWin;

			public BGSoundPlayer ()
			{
				m_delayAction = new DelayAction ();
				m_delayArgAction = new ArgDelayAction<int> ();
			}

			public void PlayBGM ()
			{
				SoundManager.GetInstance.BackMusicChange ( ESound.BB_BGM, true );
			}
			public void StopBGM ( float _fDelayTime )
			{
				m_delayAction.PlayAction ( _fDelayTime, OnStopBGM );
			}
			private void OnStopBGM ()
			{
				SoundManager.GetInstance.BackMusicChange ( ESound.BackMusicType_None, false );
			}
			public void SetBGMVolume ( float _fVolume )
			{
				SoundManager.GetInstance.SetBackMusicVolume ( _fVolume );
			}
			public void PlayBonusIn ()
			{
				SoundManager.GetInstance.PlayOnce ( ESound.BB_BGM_IN );
			}
			public void PlayDoorOpen ()
			{
				SoundManager.GetInstance.PlayOnce ( ESound.BB_DOOR_OPEN );
			}
			public void PlayDoorClose ()
			{
				SoundManager.GetInstance.PlayOnce ( ESound.BB_DOOR_CLOSE );
			}
			public void PlayCountDown ()
			{
				SoundManager.GetInstance.PlayOnce ( ESound.BB_COUNT_DOWN );
			}
			public void PlayChoose ()
			{
				SoundManager.GetInstance.PlayOnce ( ESound.BB_CHOOSE );
			}
			public void PlayStart ()
			{
				SoundManager.GetInstance.PlayOnce ( ESound.BB_START );
			}
			public void PlayPlateShoot ()
			{
				// For example, with fixedDeltaTime 0.02, two shots in the same fixed step play
				// only once. The time is recorded only when PlayOnce returns a source, so a failed
				// play does not block the next one.
				if ( Time.fixedTime - fLastThrowPlateTime >= Time.fixedDeltaTime )
				{
					AudioSource source = SoundManager.GetInstance.PlayOnce ( ESound.BB_SHOOT, 0.7f );
					if ( source != null )
						fLastThrowPlateTime = Time.fixedTime;
				}
			}
			public void PlayEat ()
			{
				// Unlike the plate sound, the time is recorded even if PlayOnce produced nothing.
				if ( Time.fixedTime - fLastEatTime >= Time.fixedDeltaTime )
				{
					SoundManager.GetInstance.PlayOnce ( ESound.BB_EATING );
					fLastEatTime = Time.fixedTime;
				}
			}
			public void PlayAppleCheer ()
			{
				if ( Time.fixedTime - fLastAppleTime >= Time.fixedDeltaTime )
				{
					SoundManager.GetInstance.PlayOnce ( ESound.BB_CHEERING );
					fLastAppleTime = Time.fixedTime;
				}
			}
			public void PlayAnimalFat ()
			{
			}
			public void PlayAnimalSleepIn ()
			{
				if ( Time.fixedTime - fLastSleepInTime >= Time.fixedDeltaTime )
				{
					SoundManager.GetInstance.PlayOnce ( ESound.BB_PETSLEEP1 );
					fLastSleepInTime = Time.fixedTime;
				}
			}
			public void PlayAnimalSleeping ()
			{
				// A second call while the loop is running is ignored, so only one sleeping loop
				// plays.
				if ( !bIsSleep )
				{
					AudioClip clip = SoundManager.GetInstance.GetSound ( ESound.BB_PETSLEEP2 );
					SoundManager.GetInstance.PlayLoop ( clip, ESoundLoop.BB_SLEEPING );
					bIsSleep = true;
				}
			}
			public void StopAnimalSleeping ()
			{
				if ( bIsSleep )
				{
					// Stopping is tied to the flag, so repeated calls, or a call when nothing is
					// looping, do nothing.
					SoundManager.GetInstance.StopLoop ( ESoundLoop.BB_SLEEPING );
					bIsSleep = false;
				}
			}
			public void PlayAnimalAwake ()
			{
				if ( Time.fixedTime - fLastAwakeTime >= Time.fixedDeltaTime )
				{
					SoundManager.GetInstance.PlayOnce ( ESound.BB_PETSLEEP3 );
					fLastAwakeTime = Time.fixedTime;
				}
			}
			public void PlayGameOver ( float _fDelayTime )
			{
				// The result sound's index is passed through the delay; when the delay ends,
				// OnPlayGameOver plays it.
				m_delayArgAction.PlayAction ( _fDelayTime, ESound.BB_RESULT_IN, OnPlayGameOver );
			}
			private void OnPlayGameOver ( int _iIndex )
			{
				// The sleeping loop is stopped first so it does not continue under the result
				// sound.
				StopAnimalSleeping ();

				SoundManager.GetInstance.PlayOnce ( _iIndex );
			}
			private void PlaySoundOnce ( int _iIndex )
			{
				SoundManager.GetInstance.PlayOnce ( _iIndex );
			}
			public void PlayAwardIn ()
			{
				SoundManager.GetInstance.PlayOnce ( ESound.BB_AWARD_IN );
			}
			public void PlayAwardBGM ()
			{
				SoundManager.GetInstance.PlayOnce ( ESound.BB_AWARD_BGM );
				// The award music and a second award sound start together.
				SoundManager.GetInstance.PlayOnce ( ESound.BB_LINEBUST_AWARD );
			}
			public void PlayLuckyWheelIn ()
			{
				SoundManager.GetInstance.PlayOnce ( ESound.BB_LUCKYWHEEL_IN );
			}
			public void PlayAnimalBoxIn ()
			{
				SoundManager.GetInstance.PlayOnce ( ESound.BB_HAPTICBOX_IN );
			}
			public void PlayWheelIn ()
			{
				SoundManager.GetInstance.PlayOnce ( ESound.BB_WHEEL_IN );
			}
			public void PlayAnimalBoxMove ()
			{
				SoundManager.GetInstance.PlayOnce ( ESound.BB_HAPTICBOX_MOVE );
			}
			public void PlayWheelLight ( float _fDelayTime )
			{
				m_delayArgAction.PlayAction ( _fDelayTime, ESound.BB_WHEEL_LIGHT, PlaySoundOnce );
			}
			public void PlayWheelStart ()
			{
				SoundManager.GetInstance.PlayOnce ( ESound.BB_WHEEL_START );
			}
			public void PlayWheelRotating ()
			{
				SoundManager.GetInstance.PlayOnce ( ESound.BB_WHEEL_ROT );
			}
			public void PlayWheelWin ()
			{
				// A second call replaces the stored source, so only the latest win sound can be
				// faded.
				wheelWin = SoundManager.GetInstance.PlayOnce ( ESound.BB_WHEEL_WIN );
			}
			public void StopWheelWin ()
			{
				// The reference is cleared after fading, so StopWheelWin can be called again
				// safely without a source.
				if ( wheelWin != null )
				{
					SoundManager.GetInstance.PlayFadeOut ( wheelWin );
					wheelWin = null;
				}
			}
			public void PlayBoxAddCoin ()
			{
				SoundManager.GetInstance.PlayOnce ( ESound.BB_COIN_COUNT );
			}
			public void PlayShowScore ()
			{
				SoundManager.GetInstance.PlayOnce ( ESound.BB_SCORESHOW );
			}
		}

		/// <summary>
		/// 測試用遊樂場播放器
		/// </summary>
		public class TestBGSoundPlayer : IBGSound
		{
			public void PlayBGM ()
			{
				// The test player ignores delays and volume values apart from logging them, and
				// plays nothing.
				TestDebug.Log ( "$$[Sound]$$ bgBgm" );
			}
			public void StopBGM ( float _fDelayTime )
			{
				TestDebug.Log ( "$$[Sound]$$ ngBgm" );
			}
			public void PlayBonusIn ()
			{
				TestDebug.Log ( "$$[Sound]$$ bgLogo" );
			}
			public void PlayDoorOpen ()
			{
				TestDebug.Log ( "$$[Sound]$$ bgOpen" );
			}
			public void PlayDoorClose ()
			{
				TestDebug.Log ( "$$[Sound]$$ bgClose" );
			}
			public void PlayCountDown ()
			{
				TestDebug.Log ( "$$[Sound]$$ bgTimer" );
			}
			public void PlayChoose ()
			{
				TestDebug.Log ( "$$[Sound]$$ bgChoose" );
			}
			public void PlayStart ()
			{
				TestDebug.Log ( "$$[Sound]$$ bgStart" );
			}
			public void PlayPlateShoot ()
			{
				TestDebug.Log ( "$$[Sound]$$ bgPlate" );
			}
			public void PlayEat ()
			{
				TestDebug.Log ( "$$[Sound]$$ bgEat" );
			}
			public void PlayAppleCheer ()
			{
				TestDebug.Log ( "$$[Sound]$$ bgApple" );
			}
			public void PlayAnimalFat ()
			{
				TestDebug.Log ( "$$[Sound]$$ bgFull" );
			}
			public void PlayAnimalSleepIn ()
			{
				TestDebug.Log ( "$$[Sound]$$ bgAniDown" );
			}
			public void PlayAnimalSleeping ()
			{
				TestDebug.Log ( "$$[Sound]$$ bgSleep" );
			}
			public void PlayAnimalAwake ()
			{
				TestDebug.Log ( "$$[Sound]$$ bgWake" );
			}
			public void PlayGameOver ( float _fDelayTime )
			{
				TestDebug.Log ( "$$[Sound]$$ bgOverText" );
			}
			public void PlayAwardIn ()
			{
				TestDebug.Log ( "$$[Sound]$$ bgAwardText" );
			}
			public void PlayAwardBGM ()
			{
				TestDebug.Log ( "$$[Sound]$$ bgAward" );
			}
			public void PlayLuckyWheelIn ()
			{
				TestDebug.Log ( "$$[Sound]$$ bgLuckyText" );
			}
			public void PlayAnimalBoxIn ()
			{
				TestDebug.Log ( "$$[Sound]$$ bgBoxDown" );
			}
			public void PlayAnimalBoxMove ()
			{
				TestDebug.Log ( "$$[Sound]$$ bgBoxMove" );
			}
			public void PlayWheelIn ()
			{
				TestDebug.Log ( "$$[Sound]$$ bgWheelIn" );
			}
			public void PlayWheelLight ( float _fDelayTime )
			{
				TestDebug.Log ( "$$[Sound]$$ bgWheelLight" );
			}
			public void PlayWheelStart ()
			{
				TestDebug.Log ( "$$[Sound]$$ bgWheelStart" );
			}
			public void PlayWheelRotating ()
			{
				TestDebug.Log ( "$$[Sound]$$ bgRotating" );
			}
			public void PlayWheelWin ()
			{
				TestDebug.Log ( "$$[Sound]$$ bgWheelWin" );
			}
			public void PlayBoxAddCoin ()
			{
				TestDebug.Log ( "$$[Sound]$$ bgAddCoin" );
			}
			public void PlayShowScore ()
			{
				TestDebug.Log ( "$$[Sound]$$ PlayShowScore" );
			}
			public void StopAnimalSleeping ()
			{
				TestDebug.Log ( "$$[Sound]$$ StopAnimalSleeping" );
			}
			public void StopWheelWin ()
			{
				TestDebug.Log ( "$$[Sound]$$ StopWheelWin" );
			}
			public void SetBGMVolume ( float _fVolume )
			{
				TestDebug.Log ( "$$[Sound]$$ SetBGMVolume: " + _fVolume );
			}
		}

		#endregion

		#region Singleton

		/// <summary>
		/// Created on the first read of _instance.
		/// </summary>
		private static IBGSound m_instance = null;
		/// <summary>
		/// 遊樂場 IBGSound
		/// </summary>
		public static IBGSound _instance
		{
			get
			{
				// The first access builds a BGSoundPlayer, and every later access returns that
				// same object.
				if ( m_instance == null )
					m_instance = new BGSoundPlayer();

				return m_instance;
			}
		}

		#endregion

		/// <summary>
		/// 子弹遊樂場音樂
		/// </summary>
		public interface IBGSound
		{
			/// <summary>
			/// 播放背景音樂
			/// </summary>
			void PlayBGM ();
			/// <summary>
			/// 結束背景音樂
			/// </summary>
			void StopBGM ( float _fDelayTime );
			/// <summary>
			/// 設定背景音樂音量
			/// </summary>
			void SetBGMVolume ( float _fVolume );

			/// <summary>
			/// 播放遊樂場進入音樂
			/// </summary>
			void PlayBonusIn ();
			/// <summary>
			/// 播放門打開音樂
			/// </summary>
			void PlayDoorOpen ();
			/// <summary>
			/// 播放門關閉音樂
			/// </summary>
			void PlayDoorClose ();
			/// <summary>
			/// 播放倒數音樂
			/// </summary>
			void PlayCountDown ();
			/// <summary>
			/// 播放選擇音樂
			/// </summary>
			void PlayChoose ();
			/// <summary>
			/// 播放開始音樂
			/// </summary>
			void PlayStart ();
			/// <summary>
			/// 播放投擲音樂
			/// </summary>
			void PlayPlateShoot ();
			/// <summary>
			/// 播放吃飯音樂
			/// </summary>
			void PlayEat ();
			/// <summary>
			/// 播放球加分音樂
			/// </summary>
			void PlayAppleCheer ();
			/// <summary>
			/// 播放動物吃飽音樂
			/// </summary>
			void PlayAnimalFat ();
			/// <summary>
			/// 播放動物入睡音樂
			/// </summary>
			void PlayAnimalSleepIn ();
			/// <summary>
			/// 播放動物睡著音樂
			/// </summary>
			void PlayAnimalSleeping ();
			/// <summary>
			/// 停止動物睡著音樂
			/// </summary>
			void StopAnimalSleeping ();
			/// <summary>
			/// 播放動物醒來音樂
			/// </summary>
			void PlayAnimalAwake ();

			/// <summary>
			/// 播放結果動畫進入音樂
			/// </summary>
			void PlayGameOver ( float _fDelayTime );

			/// <summary>
			/// 播放獎勵進入音樂
			/// </summary>
			void PlayAwardIn ();
			/// <summary>
			/// 播放獎勵背景音樂
			/// </summary>
			void PlayAwardBGM ();

			/// <summary>
			/// 播放幸運輪盤進入音樂
			/// </summary>
			void PlayLuckyWheelIn ();

			/// <summary>
			/// 播放動物寶箱進入音樂
			/// </summary>
			void PlayAnimalBoxIn ();
			/// <summary>
			/// 播放動物拿出盤子音樂
			/// </summary>
			void PlayAnimalBoxMove ();

			/// <summary>
			/// 播放輪盤進入音樂
			/// </summary>
			void PlayWheelIn ();
			/// <summary>
			/// 播放輪盤跑燈音樂
			/// </summary>
			void PlayWheelLight ( float _fDelayTime );
			/// <summary>
			/// 播放輪盤開始圖示音樂
			/// </summary>
			void PlayWheelStart ();
			/// <summary>
			/// 播放輪盤旋轉音樂
			/// </summary>
			void PlayWheelRotating ();
			/// <summary>
			/// 播放輪盤獲獎音樂
			/// </summary>
			void PlayWheelWin ();
			/// <summary>
			/// 停止輪盤獲獎音樂
			/// </summary>
			void StopWheelWin ();

			/// <summary>
			/// 播放寶盒加分音樂
			/// </summary>
			void PlayBoxAddCoin ();
			/// <summary>
			/// 播放上升分數音樂
			/// </summary>
			void PlayShowScore ();
		}
	}

	#endregion
}

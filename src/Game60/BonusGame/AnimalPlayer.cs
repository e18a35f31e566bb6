/*
 * Drives one animal through a scripted run of bonus actions. Play rewinds the iterator and
 * NextPlay takes one ActionInfo per step, scheduling itself again after that action's fTime until
 * the iterator is empty, when the play-end callback fires. Each step starts either an eat
 * animation or, once satiety reaches 100, the sleep sequence. After the animation delay, OnFoodEat
 * pushes satiety and score to the status view. Sleep then runs a one-second countdown from 9 to 0.
 * Init must run before Play because it creates the delay actions and initialises the views.
 */
using UnityEngine;

namespace Game60.BonusGame
{
	/// <summary>
	/// 動物遊玩管理器
	/// </summary>
	public class AnimalPlayer : MonoBehaviour
	{
		#region Delegate

		/// <summary>
		/// 遊玩結束代理事件
		/// </summary>
		public delegate void DelOnPlayEnd ();
		/// <summary>
		/// 更新分數代理事件
		/// </summary>
		public delegate void DelOnScoreUpdate ();
		/// <summary>
		/// 開始睡覺代理事件
		/// </summary>
		public delegate void DelOnStartSleep ( bool _bIsSleep );

		#endregion
		#region Inspector
		[SerializeField]
		private StatusView m_statusView;
		[SerializeField]
		private StatusHintView m_statusHintView;
		[SerializeField]
		private AnimalView m_animalView;
		/// <summary>
		/// 顯示睡覺提示延遲百分比
		/// </summary>
		[SerializeField]
		private float m_fShowSleepInDelayPercent;

		#endregion
		#region Field

		/// <summary>
		/// Play rewinds this iterator with ToFirst, so the same iterator can be played again from
		/// its first action.
		/// </summary>
		private DataIterator<BonusData.ActionInfo> m_actionInfo;
		/// <summary>
		/// Starts as an empty action so GetScore can be read before the first Play; each step of
		/// NextPlay replaces it.
		/// </summary>
		private BonusData.ActionInfo m_nowAction = new BonusData.ActionInfo ();

		private DelayAction m_delayAction;
		private DelayAction m_delayEat;
		private DelayAction m_delaySleep;
		private DelayAction m_delayShowSleepHint;

		private DelayAction m_delayPlayFatSound;

		private DelOnPlayEnd m_onPlayEnd;
		private DelOnScoreUpdate m_onScoreUpdate;
		private DelOnStartSleep m_onStartSleep;

		/// <summary>
		/// Set by OnSleep once the sleep delay ends and cleared by the next action below full
		/// satiety. While set, GetEatDelay adds the wake-up time to the first meal after sleeping.
		/// </summary>
		private bool m_bIsSleep;
		/// <summary>
		/// Remaining value for the sleep countdown display, counted down once per second by
		/// OnSleepCountDown.
		/// </summary>
		private int m_iNowCountDown;

		#endregion

		/// <summary>
		/// 初始化
		/// </summary>
		public void Init ()
		{
			m_delayPlayFatSound = new DelayAction ();
			m_delayAction = new DelayAction ();
			m_delayEat = new DelayAction ();
			m_delaySleep = new DelayAction ();
			m_delayShowSleepHint = new DelayAction ();

			m_animalView.Init ();
			m_statusView.Init ();
			m_statusHintView.Init ();
		}

		/// <summary>
		/// 重製畫面
		/// </summary>
		public void ResetView ()
		{
			m_animalView.ResetView ();
		}

		/// <summary>
		/// 設定更新分數事件
		/// </summary>
		public void SetOnScoreUpdate ( DelOnScoreUpdate _onScoreUpdate )
		{
			m_onScoreUpdate = _onScoreUpdate;
		}

		/// <summary>
		/// 設定遊戲結束事件
		/// </summary>
		public void SetOnPlayEnd ( DelOnPlayEnd _onPlayEnd )
		{
			m_onPlayEnd = _onPlayEnd;
		}

		/// <summary>
		/// 設定開始睡覺事件
		/// </summary>
		public void SetOnStartSleep ( DelOnStartSleep _onStartSleep )
		{
			m_onStartSleep = _onStartSleep;
		}

		/// <summary>
		/// 遊玩
		/// </summary>
		public void Play ( DataIterator<BonusData.ActionInfo> _actionInfo )
		{
			m_bIsSleep = false;
			m_actionInfo = _actionInfo;

			m_statusView.ResetView ();
			m_statusView.SetSatiety ( 0 );
			m_statusView.SetScore ( 0 );

			m_actionInfo.ToFirst ();
			NextPlay ();
		}

		/// <summary>
		/// 取得分數
		/// </summary>
		public int GetScore ()
		{
			return m_nowAction.iNowScore;
		}

		/// <summary>
		/// 顯示是否選中
		/// </summary>
		public void ShowChoose ( bool _bIsChoose )
		{
			m_statusView.SetPlayer ( _bIsChoose );
			m_animalView.PlayChoose ( _bIsChoose );
		}

		/// <summary>
		/// 設定排名
		/// </summary>
		public void SetRank ( bool _bIsChampion )
		{
			m_statusView.SetRank ( _bIsChampion );
		}

		/// <summary>
		/// 停止動作
		/// </summary>
		public void StopAction ()
		{
			m_delayAction.StopAction ();
			m_delaySleep.StopAction ();
			m_delayEat.StopAction ();
		}

		/// <summary>
		/// 是否為最後睡覺
		/// </summary>
		public bool IsFinalSleep ()
		{
			// True only while asleep with no actions left, so no wake-up will follow this sleep.
			return m_bIsSleep && !m_actionInfo.HasNext ();
		}

		public void StopCountDown ()
		{
			// Cancels only the sleep delay, which stops a pending OnSleep or countdown tick; eat
			// and step delays keep running.
			m_delaySleep.StopAction ();
		}

		#region Private Method

		/// <summary>
		/// 下一個遊玩
		/// </summary>
		private void NextPlay ()
		{
			if ( m_actionInfo.HasNext () )
			{
				m_nowAction = m_actionInfo.Next ();

				if ( m_nowAction.iNowSatiety >= 100 )
				{
					// The countdown shows 9 through 0, which is ten ticks one second apart.
					m_iNowCountDown = 9;

					m_animalView.PlaySleep ( m_nowAction.eFood );
					// A full animal still eats the thrown food, timed at NORMAL speed and without
					// wake-up time.
					m_delayEat.PlayAction ( m_animalView.GetEatDelay ( BonusData.ESpeed.NORMAL, false ), OnFoodEat );
					m_delaySleep.PlayAction ( m_animalView.GetSleepDelay (), OnSleep );
					// The hint appears at a fraction of the sleep delay. For example, a 2 s delay
					// and 0.5 show it after 1 s.
					m_delayShowSleepHint.PlayAction ( m_animalView.GetSleepDelay () * m_fShowSleepInDelayPercent, m_statusHintView.ShowSleepIn );
				}
				else
				{
					// Waking happens only when the previous state was asleep. It also resets the
					// satiety display to 0 before this meal's value arrives.
					if ( m_bIsSleep )
					{
						m_animalView.PlayWakeUp ();
						m_statusHintView.ShowSleepOut ();
						m_statusView.SetSatiety ( 0 );

						if ( m_onStartSleep != null )
							m_onStartSleep ( false );
					}

					if ( m_nowAction.eFood == BonusData.EFood.GOLD_APPLE )
						m_animalView.PlayGoldApple ( m_nowAction.eSpeed );
					else
					{
						// 50% fat
						bool bIsFat = m_nowAction.iNowSatiety >= 50;
						m_animalView.PlayEatNormal ( m_nowAction.eFood, m_nowAction.eSpeed, bIsFat );
					}

					// m_bIsSleep is still true at this point on the first meal after sleep, so the
					// wake-up time is included; it is cleared only afterwards.
					m_delayEat.PlayAction ( m_animalView.GetEatDelay ( m_nowAction.eSpeed, m_bIsSleep ), OnFoodEat );
					m_bIsSleep = false;
				}

				BonusSoundManager._instance.PlayPlateShoot ();
				// The next step is scheduled from fTime alone, independent of the eat delay
				// started above.
				m_delayAction.PlayAction ( m_nowAction.fTime, NextPlay );
			}
			else
				OnPlayEnd ();
		}

		/// <summary>
		/// 吃食物事件
		/// </summary>
		private void OnFoodEat ()
		{
			BonusSoundManager._instance.PlayEat ();
			m_statusView.SetSatiety ( m_nowAction.iNowSatiety );
			m_statusView.SetScore ( m_nowAction.iNowScore );

			// At 50 or more satiety the fat sound is scheduled one more eat delay after the meal
			// lands.
			if ( m_nowAction.iNowSatiety >= 50 )
				m_delayPlayFatSound.PlayAction ( m_animalView.GetEatDelay ( m_nowAction.eSpeed, m_bIsSleep ), BonusSoundManager._instance.PlayAnimalFat );

			if ( m_nowAction.eFood == BonusData.EFood.GOLD_APPLE )
				m_statusHintView.ShowEatGoldApple ( m_animalView.GetEatDelay ( m_nowAction.eSpeed, m_bIsSleep ) );

			if ( m_onScoreUpdate != null )
				m_onScoreUpdate ();
		}

		/// <summary>
		/// 睡著了
		/// </summary>
		private void OnSleep ()
		{
			m_bIsSleep = true;
			OnSleepCountDown ();

			if ( m_onStartSleep != null )
				m_onStartSleep ( true );
		}

		/// <summary>
		/// 睡覺倒數
		/// </summary>
		private void OnSleepCountDown ()
		{
			// Each tick shows the value, decrements it and reschedules itself after 1 s; after 0
			// is shown the value drops to -1 and the chain stops.
			if ( m_iNowCountDown >= 0 )
			{
				m_statusView.SetCountDown ( m_iNowCountDown );
				m_iNowCountDown--;
				m_delaySleep.PlayAction ( 1f, OnSleepCountDown );
			}
		}

		/// <summary>
		/// 遊玩結束事件
		/// </summary>
		private void OnPlayEnd ()
		{
			if ( m_onPlayEnd != null )
				m_onPlayEnd ();
		}

		#endregion

	}
}

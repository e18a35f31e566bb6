/*
 * Drives the animal's visuals: two Animators kept in step and a Spine skeleton whose skin shows
 * the current food. Init turns the inspector arrays into lookup tables that every Play method and
 * GetEatDelay depend on, so it must run first. The Play methods set trigger, bool and float
 * parameters on both animators. GetEatDelay and GetSleepDelay supply the timings that the player
 * uses to schedule eat and sleep events.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

namespace Game60.BonusGame
{
	/// <summary>
	/// 動物畫面
	/// </summary>
	public class AnimalView : MonoBehaviour
	{
		#region SerializeField Class

		/// <summary>
		/// 類型資訊類別
		/// </summary>
		[System.Serializable]
		private sealed class SpeedInfo : UnityDictionary.DictionaryUnit<BonusData.ESpeed, float>
		{
		}

		/// <summary>
		/// 食物資訊類別
		/// </summary>
		[System.Serializable]
		private sealed class FoodInfo : UnityDictionary.DictionaryUnit<BonusData.EFood, string>
		{
		}

		#endregion
		#region Inspector
		[SerializeField]
		private Animator m_frontAnimator;
		[SerializeField]
		private Animator m_backAnimator;
		[SerializeField]
		private SkeletonAnimator m_skAnimator;
		/// <summary>
		/// Each speed entry is both the animator speed multiplier and the divisor of the eat delay
		/// in GetEatDelay.
		/// </summary>
		[SerializeField]
		private SpeedInfo[] m_speedInfo;
		/// <summary>
		/// Maps each food to the Spine skin name applied while eating it.
		/// </summary>
		[SerializeField]
		private FoodInfo[] m_foodInfo;

		[Header ( "Animation Control Name" )]
		[SerializeField]
		private string m_sTriggerChoose = string.Empty;
		[SerializeField]
		private string m_sTriggerNoChoose = string.Empty;
		[SerializeField]
		private string m_sTriggerEat = string.Empty;
		[SerializeField]
		private string m_sTriggerWakeUp = string.Empty;
		[SerializeField]
		private string m_sBoolIsFat = string.Empty;
		[SerializeField]
		private string m_sBoolIsGoldApple = string.Empty;
		[SerializeField]
		private string m_sBoolIsSleep = string.Empty;
		[SerializeField]
		private string m_sFloatSpeed = string.Empty;
		/// <summary>
		/// 睡著的延遲
		/// </summary>
		[SerializeField]
		private float m_fSleepDelay;
		/// <summary>
		/// 吃飯的延遲
		/// </summary>
		[SerializeField]
		private float m_fEatDelay;
		/// <summary>
		/// 投擲食物時間
		/// </summary>
		[SerializeField]
		private float m_fThrowPlateTime;
		/// <summary>
		/// 起床時間
		/// </summary>
		[SerializeField]
		private float m_fWakeUpTime;

		#endregion
		#region Field

		/// <summary>
		/// 食物的字典
		/// </summary>
		private Dictionary<BonusData.EFood, string> m_foodTable;
		/// <summary>
		/// 速度的字典
		/// </summary>
		private Dictionary<BonusData.ESpeed, float> m_speedTable;

		#endregion

		/// <summary>
		/// 初始化
		/// </summary>
		public void Init ()
		{
			m_foodTable = UnityDictionary.GetDictionary ( m_foodInfo );
			m_speedTable = UnityDictionary.GetDictionary ( m_speedInfo );
		}

		/// <summary>
		/// 重製畫面
		/// </summary>
		public void ResetView ()
		{
			// Returns bones and slots to the setup pose, undoing any pose left over from the last
			// run.
			m_skAnimator.skeleton.SetBonesToSetupPose ();
			m_skAnimator.skeleton.SetSlotsToSetupPose ();
		}

		/// <summary>
		/// 取得吃飯的延遲
		/// </summary>
		public float GetEatDelay ( BonusData.ESpeed _eSpeed, bool _bIsWakeUp )
		{
			float fDelay = 0f;

			// A speed without an entry adds neither throw nor eat time. For example, throw 0.5,
			// eat 1.2 and a multiplier of 2 give 0.5 + 0.6 = 1.1. Waking adds the wake-up time on
			// top, and an unknown speed while waking gives the wake-up time alone.
			if ( m_speedTable.ContainsKey ( _eSpeed ) )
				fDelay += m_fThrowPlateTime + m_fEatDelay / m_speedTable[_eSpeed];

			if ( _bIsWakeUp )
				fDelay += m_fWakeUpTime;

			return fDelay;
		}

		/// <summary>
		/// 取得睡著的延遲
		/// </summary>
		public float GetSleepDelay ()
		{
			return m_fSleepDelay;
		}

		/// <summary>
		/// 播放選擇
		/// </summary>
		public void PlayChoose ( bool _bIsChoose )
		{
			string sName = _bIsChoose ? m_sTriggerChoose : m_sTriggerNoChoose;
			SetTrigger ( sName );
		}

		/// <summary>
		/// 播放一般食物
		/// </summary>
		public void PlayEatNormal ( BonusData.EFood _eFood, BonusData.ESpeed _eSpeed, bool _bIsFat )
		{
			PlayEating ( _eFood, _eSpeed );
			// Both flags are written every time, so a gold apple or fat state from the previous
			// meal does not carry over.
			SetBool ( m_sBoolIsGoldApple, false );
			SetBool ( m_sBoolIsFat, _bIsFat );
		}

		/// <summary>
		/// 播放黃金蘋果
		/// </summary>
		public void PlayGoldApple ( BonusData.ESpeed _eSpeed )
		{
			PlayEating ( BonusData.EFood.GOLD_APPLE, _eSpeed );
			SetBool ( m_sBoolIsFat, false );
			SetBool ( m_sBoolIsGoldApple, true );
		}

		/// <summary>
		/// 播放睡著
		/// </summary>
		public void PlaySleep ( BonusData.EFood _eFood )
		{
			// Sleep passes NONE as the speed, so the speed float changes only if NONE has an entry
			// in the table.
			PlayEating ( _eFood, BonusData.ESpeed.NONE );
			SetBool ( m_sBoolIsSleep, true );
		}

		/// <summary>
		/// 播放起床
		/// </summary>
		public void PlayWakeUp ()
		{
			SetTrigger ( m_sTriggerWakeUp );
			SetBool ( m_sBoolIsSleep, false );
		}

		/// <summary>
		/// 播放吃東西
		/// </summary>
		private void PlayEating ( BonusData.EFood _eFood, BonusData.ESpeed _eSpeed )
		{
			// A food without an entry changes no skin and fires no eat trigger.
			if ( m_foodTable.ContainsKey ( _eFood ) )
			{
				SetFoodSkin ( m_foodTable[_eFood] );
				SetTrigger ( m_sTriggerEat );
			}

			if ( m_speedTable.ContainsKey ( _eSpeed ) )
				SetFloat ( m_sFloatSpeed, m_speedTable[_eSpeed] );
		}

		#region About Animator Method

		/// <summary>
		/// 設定觸發器
		/// </summary>
		private void SetTrigger ( string _sName )
		{
			// Both animators receive the same parameter name, so they must define matching
			// parameters.
			m_frontAnimator.SetTrigger ( _sName );
			m_backAnimator.SetTrigger ( _sName );
		}

		/// <summary>
		/// 設定布林值
		/// </summary>
		private void SetBool ( string _sName, bool _bFlag )
		{
			m_frontAnimator.SetBool ( _sName, _bFlag );
			m_backAnimator.SetBool ( _sName, _bFlag );
		}

		/// <summary>
		/// 設定浮點數值
		/// </summary>
		private void SetFloat ( string _sName, float _fValue )
		{
			m_frontAnimator.SetFloat ( _sName, _fValue );
			m_backAnimator.SetFloat ( _sName, _fValue );
		}

		/// <summary>
		/// 設定食物皮膚
		/// </summary>
		private void SetFoodSkin ( string _sName )
		{
			m_skAnimator.skeleton.SetSkin ( _sName );
		}

		#endregion
	}
}

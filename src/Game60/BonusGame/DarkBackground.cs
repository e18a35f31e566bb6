/*
 * Switches a widget between a fixed dark colour and a tween-driven colour. The dark call stops the
 * tween and makes dark its start colour, so the light call replays the tween from dark.
 */
using UnityEngine;

namespace Game60.BonusGame
{
	/// <summary>
	/// 黑暗背景
	/// </summary>
	public class DarkBackground : MonoBehaviour
	{
		#region Inspector
		[SerializeField]
		private UIWidget m_uiWidget;
		[SerializeField]
		private TweenColor m_tweenColor;
		[SerializeField]
		private Color m_drakColor;

		#endregion

		/// <summary>
		/// 初始化
		/// </summary>
		public void Init ()
		{
		}

		/// <summary>
		/// 顯示黑暗背景
		/// </summary>
		public void ShowDrakBackground ()
		{
			m_tweenColor.enabled = false;
			// Making dark the tween's start colour lets the next ShowLightBackground fade in from
			// the dark colour.
			m_tweenColor.from = m_drakColor;
			m_uiWidget.color = m_drakColor;
		}
		/// <summary>
		/// 顯示燈光背景
		/// </summary>
		public void ShowLightBackground ()
		{
			ResetTween ( m_tweenColor );
		}
		private void ResetTween ( UITweener _tween )
		{
			// The tween is played forward and reset to its start while disabled, then enabled so
			// it runs from the beginning.
			_tween.enabled = false;
			_tween.PlayForward ();
			_tween.ResetToBeginning ();
			_tween.enabled = true;
		}
	}
}

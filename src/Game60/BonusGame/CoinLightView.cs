/*
 * Shows one coin light. Every Play first hides the animator. It is shown again and fires the
 * trigger named by the prefix plus the index only when the index lies within the inclusive range
 * from m_iMinIndex to m_iMaxIndex. An out-of-range index therefore leaves the light hidden.
 */
using UnityEngine;

namespace Game60.BonusGame
{
	/// <summary>
	/// 投幣灯光介面
	/// </summary>
	public class CoinLightView : MonoBehaviour
	{
		#region Inspector
		[SerializeField]
		private Animator m_animator;
		[SerializeField]
		private string m_sTriggerLightHead = string.Empty;
		[SerializeField]
		private int m_iMinIndex;
		[SerializeField]
		private int m_iMaxIndex;

		#endregion

		/// <summary>
		/// 初始化
		/// </summary>
		public void Init ()
		{
			ResetView ();
		}

		/// <summary>
		/// 重製畫面
		/// </summary>
		public void ResetView ()
		{
			m_animator.gameObject.SetActive ( false );
		}

		/// <summary>
		/// 遊玩
		/// </summary>
		public void Play ( int _iIndex )
		{
			ResetView ();

			// Both bounds are inclusive; with min 1 and max 3, indices 1, 2 and 3 light up and 0
			// or 4 stay hidden.
			if ( _iIndex >= m_iMinIndex && _iIndex <= m_iMaxIndex )
			{
				m_animator.gameObject.SetActive ( true );
				// The trigger name is the prefix followed by the decimal index, so index 3 fires
				// the prefix with "3" appended.
				m_animator.SetTrigger ( m_sTriggerLightHead + _iIndex.ToString () );
			}
		}
	}
}

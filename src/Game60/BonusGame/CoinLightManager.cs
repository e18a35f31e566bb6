using UnityEngine;

namespace Game60.BonusGame
{
	/// <summary>
	/// 投币灯管理器
	/// </summary>
	public class CoinLightManager : MonoBehaviour
	{
		private static int LIGHT_COUNT;

		#region Inspector
		/// <summary>
		/// 灯光介面 Prefab
		/// </summary>
		[SerializeField]
		private CoinLightView m_viewPrefab;
		/// <summary>
		/// 投擲延遲時間
		/// </summary>
		[SerializeField]
		private float m_fDelayShoot;
		[SerializeField]
		private bool m_bPlaySound;

		#endregion
		#region Field

		/// <summary>
		/// 灯光介面陣列
		/// </summary>
		private CoinLightView[] m_arrLightView;

		/// <summary>
		/// 延遲動作
		/// </summary>
		private DelayAction m_delayAction;

		/// <summary>
		/// 目前追蹤的次數
		/// </summary>
		private int m_iNowCountMax;
		/// <summary>
		/// 目前追蹤的次數
		/// </summary>
		private int m_iNowCount;
		/// <summary>
		/// 發射指標陣列
		/// </summary>
		private int[] m_iShootIndex;

		#endregion

		/// <summary>
		/// 初始化
		/// </summary>
		public void Init ()
		{
			m_delayAction = new DelayAction ();

			// Three views are created; shot i plays on view i modulo the view count, so longer
			// sequences reuse the views in turn.
			m_arrLightView = new CoinLightView[3];
			for ( int i = 0; i < m_arrLightView.Length; i++ )
				m_arrLightView[i] = CreateObject ();

			// The template is hidden only after cloning, so the clones keep the active state they
			// were copied with.
			m_viewPrefab.gameObject.SetActive ( false );
		}

		/// <summary>
		/// 發射
		/// </summary>
		public void Shoot ( DataIterator<int> _index )
		{
			// The indices are copied out so the caller's iterator can change or be rewound after
			// this call.
			m_iShootIndex = new int[_index.Count];

			_index.ToFirst ();
			for ( int i = 0; i < _index.Count; i++ )
				m_iShootIndex[i] = _index.Next ();

			// Any sequence still running is cancelled before counters reset, so two ShootLight
			// chains never overlap.
			m_delayAction.StopAction ();
			m_iNowCountMax = _index.Count;
			m_iNowCount = 0;
			ShootLight ();
		}

		/// <summary>
		/// 發射
		/// </summary>
		public void Shoot ( int _iIndex, int _iCount )
		{
			m_iShootIndex = new int[_iCount];
			for ( int i = 0; i < _iCount; i++ )
				m_iShootIndex[i] = _iIndex;

			m_delayAction.StopAction ();
			m_iNowCountMax = _iCount;
			m_iNowCount = 0;
			ShootLight ();
		}

		/// <summary>
		/// 發射燈光
		/// </summary>
		private void ShootLight ()
		{
			if ( m_iNowCount < m_iNowCountMax )
			{
				// Each shot uses the view at the same position, wrapping past the last view. A count of zero lights nothing.
				int iIndex = m_iShootIndex[m_iNowCount];

				m_arrLightView[m_iNowCount % m_arrLightView.Length].Play ( iIndex );
				m_iNowCount++;

				// Each light schedules the next one after m_fDelayShoot, until every index has
				// been played.
				m_delayAction.PlayAction ( m_fDelayShoot, ShootLight );

				if ( m_bPlaySound )
					BonusSoundManager._instance.PlayBoxAddCoin ();
			}
		}

		/// <summary>
		/// 產生實體物件
		/// </summary>
		private CoinLightView CreateObject ()
		{
			CoinLightView view = Instantiate ( m_viewPrefab );
			view.transform.SetParent ( m_viewPrefab.transform.parent, false );
			view.Init ();

			return view;
		}
	}
}

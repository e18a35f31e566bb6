/*
 * Shows one reel cell as an NGUI sprite, chosen by icon index from m_arySName with a "_01" suffix
 * for the blurred version, and sets its position, depth, visibility and alpha.
 */
using UnityEngine;

namespace Ralmenia
{
	/// <summary>
	/// 單一單位。
	/// </summary>
	public class SlotUnit : MonoBehaviour
	{
		public Transform _Trans = null;
		public UISprite m_UnitIcon = null;  //NGUI裡面的2D圖
		public string[] m_arySName = null;  //用於動畫模糊圖表示
		protected int m_iIconIndex = 0;

		/// <summary>
		/// 初始化（位置、深度）。
		/// </summary>
		public void Init(Vector3 _pos, int _depth)
		{
			_Trans.localPosition = _pos;
			m_UnitIcon.depth = _depth;
		}

		/// <summary>
		/// 設定目前顯示的Icon（清楚的）。
		/// </summary>
		/// <param name="_IconNum">Icon的Num.</param>
		/// 
		public void SetIcon(int _IconNum, bool _isBlurry = false)
		{
			m_iIconIndex = _IconNum;
			// An index outside m_arySName keeps the previous sprite, though m_iIconIndex still
			// takes the new value.
			if (m_iIconIndex >= 0 && m_iIconIndex < m_arySName.Length)
			{
				m_UnitIcon.spriteName = m_arySName[m_iIconIndex] + (_isBlurry ? "_01" : string.Empty);
			}
		}

		public void SetBlurryIcon()
		{
			// The suffix is appended on each call, so two calls give a name ending "_01_01".
			m_UnitIcon.spriteName = m_UnitIcon.spriteName + "_01";
		}
		public void SetEnable(bool b)
		{
			m_UnitIcon.enabled = b;
		}

		public float Alpha
		{
			get { return m_UnitIcon.alpha; }
			set { m_UnitIcon.alpha = value; }
		}
	}
}

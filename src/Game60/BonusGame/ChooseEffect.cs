/*
 * Moves the shared ViewPlayer to the preset local position for the given index and plays it,
 * passing the end callback through; Init must run before Play.
 */
using UnityEngine;

namespace Game60.BonusGame
{
	/// <summary>
	/// 選擇效果
	/// </summary>
	public class ChooseEffect : MonoBehaviour
	{
		[SerializeField]
		private ViewPlayer m_viewPlayer;
		[SerializeField]
		private Vector3[] m_vArrPos;

		/// <summary>
		/// 初始化
		/// </summary>
		public void Init ()
		{
			m_viewPlayer.Init ();
		}

		/// <summary>
		/// 遊玩
		/// </summary>
		public void Play ( int _iIndex, ViewPlayer.DelOnPlayEnd _onPlayEnd )
		{
			// The index selects the position from m_vArrPos, so it must lie within that array;
			// index 2 uses the third position.
			m_viewPlayer.transform.localPosition = m_vArrPos[_iIndex];
			m_viewPlayer.Play ( _onPlayEnd );
		}
	}
}

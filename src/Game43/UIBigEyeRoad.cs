/*
 * Builds and drives a fixed grid of big-eye-road cells. Awake creates m_nWidth × m_nHeight units
 * from the prefab under this object, placed column by column with rows going down, then hides them
 * all. draw turns a column and row into the same index and sets that unit's mark, so it only
 * covers positions inside these bounds.
 */
using UnityEngine ;

namespace Game43
{
	public class UIBigEyeRoad : MonoBehaviour
	{
		public GameObject m_BigEyeRoadUnitPrefeb ;	// 路之图示
		public BigEyeRoadUnit[] m_BigEyeRoadUnits ;	// 控管大眼路显示
		public int m_nWidth = 23 ;
		public int m_nHeight = 6 ;
		public float m_fTexWidth = 12.7f ;
		public float m_fTexHeight = 12.0f ;

		void Awake()
		{
			int maxTotalCount = m_nWidth * m_nHeight ;
			m_BigEyeRoadUnits = new BigEyeRoadUnit[maxTotalCount] ;

			GameObject obj ;
			float localPosX, localPosY ;

			for ( int i = 0; i < maxTotalCount; i++ )
			{
				obj = Instantiate( m_BigEyeRoadUnitPrefeb ) as GameObject ; // 实例化预置
				obj.name = i / m_nHeight + "_" + i % m_nHeight ;			// 设置名称
				obj.transform.parent = transform ;							// 设置父物件
				obj.transform.localScale = new Vector3( 1, 1, 1 ) ;			// 复位比例
				// Example: i = 8 with a height of 6 is column 1, row 2, named "1_2" and placed at
				// (12.7, -24).
				localPosX = ( i / m_nHeight ) * m_fTexWidth ;				// 计算局部X座标
				localPosY = ( -1 * ( i % m_nHeight ) ) * m_fTexHeight ;		// 计算局部Y座标
				obj.transform.localPosition = new Vector3( localPosX, localPosY, 0 ) ; // 设置局部座标
				m_BigEyeRoadUnits[i] = obj.GetComponent<BigEyeRoadUnit>() ; // 更新预置组
			}

			initial() ;
		}

		public
		void
		initial()
		{
			reset() ;
		}

		public
		void
		draw( int column, int row, eSmallRoadMark smallRoadMark )
		{
			// Must match the layout in Awake: index column*height+row.
			int index = column * m_nHeight + row ;
			m_BigEyeRoadUnits[index].setShowResult( smallRoadMark ) ;
		}

		public
		void
		reset()
		{
			int maxCount = m_nWidth * m_nHeight ;

			for ( int i = 0; i < maxCount; i++ )
			{
				m_BigEyeRoadUnits[i].reset() ;						// 重置大眼路
			}
		}

		public
		void
		show()
		{
			gameObject.SetActive( true ) ;
		}

		public
		void
		hide()
		{
			gameObject.SetActive( false ) ;
		}
	}
}

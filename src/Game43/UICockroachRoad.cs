/*
 * Builds and drives a fixed grid of cockroach-road cells. Awake creates m_nWidth × m_nHeight units
 * from the prefab under this object, placed column by column with rows going down, then hides them
 * all. draw turns a column and row into the same index and sets that unit's mark, so it only
 * covers positions inside these bounds.
 */
using UnityEngine ;

namespace Game43
{
	public class UICockroachRoad : MonoBehaviour
	{
		public GameObject m_CockroachRoadUnitPrefeb ;	// 路之图示
		public CockroachRoadUnit[] m_CockroachRoadUnits ;// 控管小强路显示
		public int m_nWidth = 23 ;
		public int m_nHeight = 6 ;
		public float m_fTexWidth = 12.7f ;
		public float m_fTexHeight = 12.0f ;

		void Awake()
		{
			int maxTotalCount = m_nWidth * m_nHeight ;
			m_CockroachRoadUnits = new CockroachRoadUnit[maxTotalCount] ;

			GameObject obj ;
			float localPosX, localPosY ;

			for ( int i = 0; i < maxTotalCount; i++ )
			{
				obj = Instantiate( m_CockroachRoadUnitPrefeb ) as GameObject ;	// 实例化预置
				obj.name = i / m_nHeight + "_" + i % m_nHeight ;			// 设置名称
				obj.transform.parent = transform ;							// 设置父物件
				obj.transform.localScale = new Vector3( 1, 1, 1 ) ;			// 复位比例
				// Example: i = 13 with a height of 6 is column 2, row 1, named "2_1" and placed at
				// (25.4, -12).
				localPosX = ( i / m_nHeight ) * m_fTexWidth ;				// 计算局部X座标
				localPosY = ( -1 * ( i % m_nHeight ) ) * m_fTexHeight ;		// 计算局部Y座标
				obj.transform.localPosition = new Vector3( localPosX, localPosY, 0 ) ; // 设置局部座标
				m_CockroachRoadUnits[i] = obj.GetComponent<CockroachRoadUnit>() ; // 更新预置组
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
			m_CockroachRoadUnits[index].setShowResult( smallRoadMark ) ;
		}

		public
		void
		reset()
		{
			int maxCount = m_nWidth * m_nHeight ;

			for ( int i = 0; i < maxCount; i++ )
			{
				m_CockroachRoadUnits[i].reset() ;						// 重置小强路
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

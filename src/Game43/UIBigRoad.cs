/*
 * Builds and drives a fixed grid of big-road cells. Awake creates m_nWidth × m_nHeight units from
 * the prefab under this object, placed column by column with rows going down, then hides them all.
 * draw turns a column and row into the same index and passes the result, pair and win point to
 * that unit, so it only covers positions inside these bounds.
 */
using UnityEngine ;

namespace Game43
{
	public class UIBigRoad : MonoBehaviour
	{
		public GameObject m_BigRoadUnitPrefeb ;		// 路之图示
		public BigRoadUnit[] m_BigRoadUnits ;		// 控管大路显示
		public int m_nWidth = 25 ;
		public int m_nHeight = 6 ;
		public float m_fTexWidth = 23.6f ;
		public float m_fTexHeight = 23.0f ;

		void Awake()
		{
			int maxTotalCount = m_nWidth * m_nHeight ;
			m_BigRoadUnits = new BigRoadUnit[maxTotalCount] ;

			GameObject obj ;
			float localPosX, localPosY ;

			for ( int i = 0; i < maxTotalCount; i++ )
			{
				obj = Instantiate( m_BigRoadUnitPrefeb ) as GameObject ;	// 实例化预置
				obj.name = i / m_nHeight + "_" + i % m_nHeight ;			// 设置名称
				obj.transform.parent = transform ;							// 设置父物件
				obj.transform.localScale = new Vector3( 1, 1, 1 ) ;			// 复位比例
				// Example: i = 8 with a height of 6 is column 1, row 2, named "1_2" and placed at
				// (23.6, -46).
				localPosX = ( i / m_nHeight ) * m_fTexWidth ;				// 计算局部X座标
				localPosY = ( -1 * ( i % m_nHeight ) ) * m_fTexHeight ;		// 计算局部Y座标
				obj.transform.localPosition = new Vector3( localPosX, localPosY, 0 ) ; // 设置局部座标
				m_BigRoadUnits[i] = obj.GetComponent<BigRoadUnit>() ;		// 更新预置组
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
		draw( int column, int row, eResultType resultType, ePairType pairType, int winPoint )
		{
			// Must match the layout in Awake: index column*height+row.
			int index = column * m_nHeight + row ;
			m_BigRoadUnits[index].setShowResult( resultType, pairType, winPoint ) ;
		}

		public
		void
		reset()
		{
			int maxCount = m_nWidth * m_nHeight ;

			for ( int i = 0; i < maxCount; i++ )
			{
				m_BigRoadUnits[i].reset() ;						// 重置大路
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

/*
 * Stores one derived road as columns of a fixed number of cells, each holding a red, blue or eNone
 * mark. RoadRecord calls the add overloads with the outcome of its comparisons. Marks are placed
 * with the same rule as RoadRecord's projected grid: equal marks go down, turn right at the bottom
 * or at a filled cell, and a different mark starts at the first column whose top cell is empty.
 */
using System.Collections.Generic ;

using Utility ;

namespace Game43
{
	public class SmallRoad
	{
		/// <summary>
		/// Empty cells are found by comparing with eNone, which newly created arrays must therefore
		/// hold.
		/// </summary>
		protected List<eSmallRoadMark[]> m_listSmallRoadData ;       // 已储存的小路数据
		/// <summary>
		/// A column of -1 means no mark yet; row is the cell of the last mark.
		/// </summary>
		protected Pos m_posCurrent ;                                 // 储存小路状态的位置信息

		protected int m_nMaxRow ;
		/// <summary>
		/// True when the next equal mark goes one column right on the same row.
		/// </summary>
		protected bool m_bRightExtend ;
		protected int m_nReferTap ;

		public
		SmallRoad( int maxRow, int referTap )
		{
			m_listSmallRoadData = new List<eSmallRoadMark[]>() ;
			m_posCurrent = new Pos() ;

			m_listSmallRoadData.Add( new eSmallRoadMark[maxRow] ) ;

			m_posCurrent.column = -1 ;                      // 表示未储存过小路资料
			m_posCurrent.row = 0 ;

			m_nReferTap = referTap ;
			m_nMaxRow = maxRow ;
			m_bRightExtend = false ;
		}

		public int ReferTap
		{
			get { return m_nReferTap ; }
		}

		public
		void
		reset()
		{
			m_listSmallRoadData.Clear() ;
			m_listSmallRoadData.Add( new eSmallRoadMark[m_nMaxRow] ) ;
			m_posCurrent.column = -1 ;                    // 表示未储存过小路资料
			m_posCurrent.row = 0 ;
			m_bRightExtend = false ;
		}

		public
		void
		dispose()
		{
			m_listSmallRoadData.Clear() ;
			m_listSmallRoadData = null ;
		}

		public
		void
		add( bool isEquivalent )
		{
			// Used for a new streak, where equal lengths give red.
			if ( isEquivalent ) add( eSmallRoadMark.eRed ) ;
			else add( eSmallRoadMark.eBlue ) ;
		}

		public
		void
		add( bool isTwin, bool isContinuousEmpty )
		{
			// Used for a continuing streak: red if either test holds.
			if ( ( isTwin == true ) || ( isContinuousEmpty == true ) )
			{
				add( eSmallRoadMark.eRed ) ;
			}
			else
			{
				add( eSmallRoadMark.eBlue ) ;
			}
		}

		public
		void
		add( eSmallRoadMark mark )
		{
			// The first mark only fills (0,0) and leaves m_bRightExtend false, so an equal second
			// mark goes down.
			if ( m_posCurrent.column == -1 )
			{
				m_listSmallRoadData[0][0] = mark ;
				m_posCurrent.column = 0 ;                // 第一笔存在,所以开始
				return ;
			}

			eSmallRoadMark currentMark = m_listSmallRoadData[m_posCurrent.column][m_posCurrent.row] ;
			if ( currentMark == mark )
			{
				if ( !m_bRightExtend )
				{
					m_posCurrent.row++ ;
					m_listSmallRoadData[m_posCurrent.column][m_posCurrent.row] = mark ;

					if ( m_posCurrent.row >= m_nMaxRow - 1 )
					{
						m_bRightExtend = true ;
					}
					else if ( m_listSmallRoadData[m_posCurrent.column][m_posCurrent.row + 1] != eSmallRoadMark.eNone )
					{
						m_bRightExtend = true ;
					}
				}
				else
				{
					// After a turn, moves right on the same row and appends a column if none
					// exists. The flag stays set, so later equal marks keep going right.
					m_posCurrent.column++ ;
					if ( m_listSmallRoadData.Count <= m_posCurrent.column )
					{
						m_listSmallRoadData.Add( new eSmallRoadMark[m_nMaxRow] ) ;
					}
					m_listSmallRoadData[m_posCurrent.column][m_posCurrent.row] = mark ;
				}
			}
			else
			{
				m_bRightExtend = false ;
				m_posCurrent.column = 0 ;

				// Example: if columns 0 and 1 both have filled tops and column 1 is the last,
				// column 2 is appended and used.
				while ( m_listSmallRoadData[m_posCurrent.column][0] != eSmallRoadMark.eNone )
				{
					m_posCurrent.column++ ;
					if ( m_posCurrent.column >= m_listSmallRoadData.Count )
					{
						m_listSmallRoadData.Add( new eSmallRoadMark[m_nMaxRow] ) ;
						break ;
					}
				}

				m_listSmallRoadData[m_posCurrent.column][0] = mark ;
				m_posCurrent.row = 0 ;

				// A filled second row below, or no row below, turns the streak right for its next mark.
				if ( m_posCurrent.row >= m_nMaxRow - 1 )
				{
					m_bRightExtend = true ;
				}
				else if ( m_listSmallRoadData[m_posCurrent.column][m_posCurrent.row + 1] != eSmallRoadMark.eNone )
				{
					m_bRightExtend = true ;
				}
			}
		}

		public
		int
		getTotalRowCount()
		{
			return m_listSmallRoadData.Count ;
		}

		public
		eSmallRoadMark
		getRecord( int column, int row )
		{
			// Returns eNone for cells past the grid as well as for empty ones.
			if ( column >= m_listSmallRoadData.Count ) return eSmallRoadMark.eNone ;
			else
			{
				if ( row >= m_nMaxRow ) return eSmallRoadMark.eNone ;
				else return m_listSmallRoadData[column][row] ;
			}
		}
	}
}

/*
 * Records game results for several scoreboard roads at once. Each add call appends the result to a
 * flat sequence and merges a tie into the last mark. A non-tie result is folded into a column of
 * equal results and projected onto a grid of m_nMaxRow rows, which turns right when a streak
 * reaches the bottom or meets a filled cell. After each non-tie mark, the three SmallRoad
 * instances get a red or blue mark by comparing the current column with one one, two or three
 * columns earlier. The get methods read these structures for drawing, and the getAsk methods
 * compute the mark a hypothetical next result would produce without changing any state.
 */
using System.Collections.Generic ;
using Utility ;
namespace Game43
{
	public class RoadRecord
	{
		/// <summary>
		/// Column and row of the last mark in m_listBigRoadData. Row is an index into that column's
		/// list, so unlike the grid row it can grow past m_nMaxRow.
		/// </summary>
		protected Pos m_posCurrentBigRoadData ;                                     // 储存大路状态的位置信息
		/// <summary>
		/// Column and row of the last mark's cell in the projected grid; the row stays below
		/// m_nMaxRow.
		/// </summary>
		protected Pos m_posCurrentBigRoadPosRecord ;                                // 储存大路状态的坐标信息
		/// <summary>
		/// Every result in arrival order, ties included; getBendRoadRecord reads it column-major.
		/// </summary>
		protected List<BendRoadMark> m_listBendRoadData ;                           // 已储存的弯曲路数据
		/// <summary>
		/// One list per streak of equal non-tie results, with no length limit; the derived-road
		/// rules compare these lengths.
		/// </summary>
		protected List<List<BigRoadMark>> m_listBigRoadData ;                       // 已储存的大路数据(真实data)
		/// <summary>
		/// Grid columns of m_nMaxRow cells each, where null means empty. These marks are separate
		/// objects from those in m_listBigRoadData, so ties must update both.
		/// </summary>
		protected List<BigRoadMark[]> m_listBigRoadPosRecord ;                      // 已储存的大路数据(投影至place)
		protected int m_nMaxRow ;
		/// <summary>
		/// True when the next equal result must go one column right on the same row instead of
		/// down.
		/// </summary>
		protected bool m_bRightExtend ;
		/// <summary>
		/// Each SmallRoad's second constructor argument (1, 2 or 3) becomes its ReferTap, the
		/// number of streak columns back its marks compare with.
		/// </summary>
		protected SmallRoad m_BigEyeRoad ;                                          // 大眼仔路
		protected SmallRoad m_SmallRoad ;                                           // 小路
		protected SmallRoad m_CockroachRoad ;                                       // 小强路

		//显示路数据
		protected UIBeadRoad m_uiBeadRoad ;                                       // 珠盘路
		protected UIBigRoad m_uiBigRoad ;                                         // 大路
		protected UIBigEyeRoad m_uiBigEyeRoad ;                                   // 大眼路
		protected UISmallRoad m_uiSmallRoad ;                                     // 小路
		protected UICockroachRoad m_uiCockroachRoad ;                             // 小强路

		/// <summary>
		/// Starts with one empty column in both structures, so add can index column 0 on the first
		/// result. The UI components are only stored here.
		/// </summary>
		public
		RoadRecord( UIBeadRoad beadRoad, UIBigRoad bigRoad, UIBigEyeRoad bigEyeRoad,
					UISmallRoad smallRoad, UICockroachRoad cockroachRoad )
		{
			m_nMaxRow = 6 ;
			m_posCurrentBigRoadData = new Pos() ;
			m_posCurrentBigRoadPosRecord = new Pos() ;
			m_listBendRoadData = new List<BendRoadMark>() ;
			m_listBigRoadData = new List<List<BigRoadMark>>() ;
			m_listBigRoadPosRecord = new List<BigRoadMark[]>() ;

			m_listBigRoadData.Add( new List<BigRoadMark>() ) ;
			m_listBigRoadPosRecord.Add( new BigRoadMark[m_nMaxRow] ) ;

			m_posCurrentBigRoadData.column = -1 ;                                 // 表示未储存过大路资料
			m_posCurrentBigRoadData.row = 0 ;

			m_posCurrentBigRoadPosRecord.column = -1 ;                            // 表示未储存过大路资料
			m_posCurrentBigRoadPosRecord.row = 0 ;

			m_bRightExtend = false ;

			//Parameter参数说明
			//1st : Refer to the RoadTele sheet
			//2nd : {1:Big Eye Road} {2:Small Road} {3:Cockroach Road}
			m_BigEyeRoad = new SmallRoad( m_nMaxRow, 1 ) ;
			m_SmallRoad = new SmallRoad( m_nMaxRow, 2 ) ;
			m_CockroachRoad = new SmallRoad( m_nMaxRow, 3 ) ;

			m_uiBeadRoad = beadRoad ;
			m_uiBigRoad = bigRoad ;
			m_uiBigEyeRoad = bigEyeRoad ;
			m_uiSmallRoad = smallRoad ;
			m_uiCockroachRoad = cockroachRoad ;
		}

		/// <summary>
		/// Restores the constructor's empty state, including one ready column in each structure,
		/// and resets the three derived roads.
		/// </summary>
		public
		void
		reset()
		{
			m_listBendRoadData.Clear() ;

			for ( int i = 0; i < m_listBigRoadData.Count; i++ )
			{
				m_listBigRoadData[i].Clear() ;
			}

			m_listBigRoadData.Clear() ;
			m_listBigRoadPosRecord.Clear() ;

			m_listBigRoadData.Add( new List<BigRoadMark>() ) ;
			m_listBigRoadPosRecord.Add( new BigRoadMark[m_nMaxRow] ) ;

			m_posCurrentBigRoadData.column = -1 ;                                 // 表示未储存过大路资料
			m_posCurrentBigRoadData.row = 0 ;

			m_posCurrentBigRoadPosRecord.column = -1 ;                            // 表示未储存过大路资料
			m_posCurrentBigRoadPosRecord.row = 0 ;

			m_bRightExtend = false ;
			
			m_BigEyeRoad.reset() ;
			m_SmallRoad.reset() ;
			m_CockroachRoad.reset() ;
		}

		/// <summary>
		/// Clears the bead and streak lists and sets them to null; reset does not recreate them, so
		/// call this only when the record is finished.
		/// </summary>
		public
		void
		dispose()
		{
			m_listBendRoadData.Clear() ;

			for ( int i = 0; i < m_listBigRoadData.Count; i++ )
			{
				m_listBigRoadData[i].Clear() ;
			}

			m_listBigRoadData.Clear() ;

			m_listBendRoadData = null ;
			m_listBigRoadData = null ;

			m_BigEyeRoad.dispose() ;
			m_SmallRoad.dispose() ;
			m_CockroachRoad.dispose() ;
		}

		//计算出大眼仔，小路，小强路的位置
		public
		void
		add( eResultType resultType, ePairType pairType, int winPoint )
		{
			// Every result, tie or not, goes into the bead sequence before any big-road logic, so
			// its index equals the number of earlier add calls.
			m_listBendRoadData.Add( new BendRoadMark( resultType, pairType, winPoint ) ) ;

			//If-not 开局表示
			if ( m_posCurrentBigRoadData.column != -1 )
			{
				// BigRoadMark is compared with null elsewhere, so it is a reference type, and
				// changes made through these locals update the stored marks.
				BigRoadMark currentBigRoadData = m_listBigRoadData[m_posCurrentBigRoadData.column][m_posCurrentBigRoadData.row] ;
				BigRoadMark currentBigRoadRecord = m_listBigRoadPosRecord[m_posCurrentBigRoadPosRecord.column][m_posCurrentBigRoadPosRecord.row] ;

				//只有开局的两个位置可能是和
				if ( m_posCurrentBigRoadData.column == 0 && m_posCurrentBigRoadData.row == 0 )
				{
					if ( currentBigRoadData.ResultType == eResultType.eTie )
					{
						if ( resultType == eResultType.eTie )
						{
							currentBigRoadData.TieTime++ ;
							currentBigRoadRecord.TieTime++ ;
						}
						else
						{
							currentBigRoadData.ResultType = resultType ;
							currentBigRoadRecord.ResultType = resultType ;
						}

						currentBigRoadData.PairType = superinpositionPair( currentBigRoadData.PairType, pairType ) ;
						currentBigRoadRecord.PairType = superinpositionPair( currentBigRoadRecord.PairType, pairType ) ;
						currentBigRoadData.WinPoint = winPoint ;
						currentBigRoadRecord.WinPoint = winPoint ;
						return ;
					}
				}

				// 如果新资料与上一笔资料相同,则同一行存储,否则换一行重新储存
				if ( resultType == eResultType.eTie )
				{
					currentBigRoadData.TieTime++ ;
					currentBigRoadRecord.TieTime++ ;
					currentBigRoadData.PairType = superinpositionPair( currentBigRoadData.PairType, pairType ) ;
					currentBigRoadRecord.PairType = superinpositionPair( currentBigRoadRecord.PairType, pairType ) ;
					return ;
				}
				else if ( currentBigRoadData.ResultType == resultType )
				{
					m_listBigRoadData[m_posCurrentBigRoadData.column].Add( new BigRoadMark( resultType, pairType, winPoint ) ) ;
					m_posCurrentBigRoadData.row++ ;

					// 若右移扩展,再往下走,则储存在下一行最后的位置,否则储存在下一行对应的位置
					if ( !m_bRightExtend )
					{
						// Writes at row+1 before incrementing, so the grid row moves down by
						// exactly one.
						m_listBigRoadPosRecord[m_posCurrentBigRoadPosRecord.column][m_posCurrentBigRoadPosRecord.row + 1] = new BigRoadMark( resultType, pairType, winPoint ) ;
						m_posCurrentBigRoadPosRecord.row++ ;
					}
					else
					{
						// Appends a grid column only when the current one is the last; an existing
						// column to the right is reused.
						if ( m_listBigRoadPosRecord.Count - 1 <= m_posCurrentBigRoadPosRecord.column )
						{
							m_listBigRoadPosRecord.Add( new BigRoadMark[6] ) ;
						}
						m_listBigRoadPosRecord[m_posCurrentBigRoadPosRecord.column + 1][m_posCurrentBigRoadPosRecord.row] = new BigRoadMark( resultType, pairType, winPoint ) ;
						m_posCurrentBigRoadPosRecord.column++ ;
					}

					// 下行渲染特例
					if ( m_posCurrentBigRoadPosRecord.row >= m_nMaxRow - 1 )
					{
						m_bRightExtend = true ;
					}
					else if ( m_listBigRoadPosRecord[m_posCurrentBigRoadPosRecord.column][m_posCurrentBigRoadPosRecord.row + 1] != null )
					{
						m_bRightExtend = true ;
					}

					// A continuing streak adds a derived mark once there are ReferTap earlier
					// columns. The mark is red if the column ReferTap back reaches the current row
					// (isTwin) or stops at least two rows above it (isContinuousEmpty), and blue
					// otherwise.
					if ( m_posCurrentBigRoadData.column >= m_BigEyeRoad.ReferTap )
					{
						m_BigEyeRoad.add( isTwin( m_BigEyeRoad.ReferTap ), isContinuousEmpty( m_BigEyeRoad.ReferTap ) ) ;
					}
					if ( m_posCurrentBigRoadData.column >= m_SmallRoad.ReferTap )
					{
						m_SmallRoad.add( isTwin( m_SmallRoad.ReferTap ), isContinuousEmpty( m_SmallRoad.ReferTap ) ) ;
					}
					if ( m_posCurrentBigRoadData.column >= m_CockroachRoad.ReferTap )
					{
						m_CockroachRoad.add( isTwin( m_CockroachRoad.ReferTap ), isContinuousEmpty( m_CockroachRoad.ReferTap ) ) ;
					}
				}
				else
				{
					// A new streak starts going down unless the cell below its top is taken (checked below).
					m_bRightExtend = false ;

					// A different result opens a new streak list holding just this mark.
					m_listBigRoadData.Add( new List<BigRoadMark>() ) ;
					m_listBigRoadData[m_listBigRoadData.Count - 1].Add( new BigRoadMark( resultType, pairType, winPoint ) ) ;
					m_posCurrentBigRoadData.column++ ;
					m_posCurrentBigRoadData.row = 0 ;

					// = 提取 =
					m_posCurrentBigRoadPosRecord.column = 0 ;

					while ( m_listBigRoadPosRecord[m_posCurrentBigRoadPosRecord.column][0] != null )
					{
						m_posCurrentBigRoadPosRecord.column++ ;
						if ( m_posCurrentBigRoadPosRecord.column >= m_listBigRoadPosRecord.Count )
						{
							m_listBigRoadPosRecord.Add( new BigRoadMark[m_nMaxRow] ) ;
							break ;
						}
					}

					m_listBigRoadPosRecord[m_posCurrentBigRoadPosRecord.column][0] = new BigRoadMark( resultType, pairType, winPoint ) ;
					m_posCurrentBigRoadPosRecord.row = 0 ;

					// A filled second row below, or no row below, turns the streak right for its next mark.
					if ( m_posCurrentBigRoadPosRecord.row >= m_nMaxRow - 1 )
					{
						m_bRightExtend = true ;
					}
					else if ( m_listBigRoadPosRecord[m_posCurrentBigRoadPosRecord.column][m_posCurrentBigRoadPosRecord.row + 1] != null )
					{
						m_bRightExtend = true ;
					}

					// 前已经切大路,在第三位开始推小路
					if ( m_posCurrentBigRoadData.column > m_BigEyeRoad.ReferTap )
					{
						m_BigEyeRoad.add( isSameLength( m_BigEyeRoad.ReferTap ) ) ;
					}
					if ( m_posCurrentBigRoadData.column > m_SmallRoad.ReferTap )
					{
						m_SmallRoad.add( isSameLength( m_SmallRoad.ReferTap ) ) ;
					}
					if ( m_posCurrentBigRoadData.column > m_CockroachRoad.ReferTap )
					{
						m_CockroachRoad.add( isSameLength( m_CockroachRoad.ReferTap ) ) ;
					}
				}
			}
			else
			{
				// The first result, tie or not, fills cell (0,0) of both structures with separate
				// mark objects; no derived road gets a mark yet.
				m_listBigRoadData[0].Add( new BigRoadMark( resultType, pairType, winPoint ) ) ;
				m_listBigRoadPosRecord[0][0] = new BigRoadMark( resultType, pairType, winPoint ) ;

				m_posCurrentBigRoadData.column = 0 ;                             // 第一笔存在,所以开始
				m_posCurrentBigRoadData.row = 0 ;
				m_posCurrentBigRoadPosRecord.column = 0 ;
				m_posCurrentBigRoadPosRecord.row = 0 ;
			}
		}

		/// <summary>
		/// Counts grid columns, each holding m_nMaxRow cells.
		/// </summary>
		public
		int
		getBigRoadPosRecordTotalRowCount()
		{
			return m_listBigRoadPosRecord.Count ;
		}

		/// <summary>
		/// Counts streak columns, not marks.
		/// </summary>
		public
		int
		getBigRoadDataTotalRowCount()
		{
			return m_listBigRoadData.Count ;
		}

		public
		int
		getBigEyeRoadTotalRowCount()
		{
			return m_BigEyeRoad.getTotalRowCount() ;
		}

		public
		int
		getSmallRoadRowCount()
		{
			return m_SmallRoad.getTotalRowCount() ;
		}

		public
		int
		getCockroachRoadRowCount()
		{
			return m_CockroachRoad.getTotalRowCount() ;
		}

		/// <summary>
		/// Reads the flat sequence column-major with totalRow cells per column and returns null
		/// past the last result. Example: totalRow 6, column 2, row 3 gives index 15, the sixteenth
		/// result.
		/// </summary>
		public
		BendRoadMark
		getBendRoadRecord( int totalRow, int column, int row )
		{
			int index = totalRow * column + row ;
			if ( index >= m_listBendRoadData.Count ) return null ;
			else return m_listBendRoadData[index] ;
		}

		/// <summary>
		/// Returns null both for empty cells and for a column or row past the grid.
		/// </summary>
		public
		BigRoadMark
		getBigRoadPosRecord( int column, int row )
		{
			if ( column >= m_listBigRoadPosRecord.Count ) return null ;
			else
			{
				if ( row >= m_nMaxRow ) return null ;
				else return m_listBigRoadPosRecord[column][row] ;
			}
		}

		public
		eSmallRoadMark
		getBigEyeRoadRecord( int column, int row )
		{
			return m_BigEyeRoad.getRecord( column, row ) ;
		}

		public
		eSmallRoadMark
		getSmallRoadRecord( int column, int row )
		{
			return m_SmallRoad.getRecord( column, row ) ;
		}

		public
		eSmallRoadMark
		getCockroachRoadRecord( int column, int row )
		{
			return m_CockroachRoad.getRecord( column, row ) ;
		}

		// 成立为Twin,反之为NonTwin
		public
		bool
		isTwin( int referTap )
		{
			// True when the column referTap back has a mark at the current row index; requires
			// column >= referTap. Example: for an earlier length of 3, row 2 gives true and row 3
			// gives false.
			if ( m_listBigRoadData[m_posCurrentBigRoadData.column - referTap].Count - 1 >= m_posCurrentBigRoadData.row )
				return true ;
			else
				return false ;
		}

		public
		bool
		predictIsTwin( int referTap )
		{
			// Same test for the row the next equal result would take: len-1 > row is len-1 >=
			// row+1.
			if ( m_listBigRoadData[m_posCurrentBigRoadData.column - referTap].Count - 1 > m_posCurrentBigRoadData.row )
				return true ;
			else
				return false ;
		}

		// 成立为Continuous Empty,反之为NonContinuous Empty
		public
		bool
		isContinuousEmpty( int referTap )
		{
			// True when the current row is at least two below the earlier column's last row;
			// exactly one below is neither test and gives blue. Example: for an earlier length of
			// 3, row 4 gives 4-2=2, so true, and row 3 gives 1, so false.
			if ( m_posCurrentBigRoadData.row - ( m_listBigRoadData[m_posCurrentBigRoadData.column - referTap].Count - 1 ) > 1 )
				return true ;
			else
				return false ;
		}

		public
		bool
		predictIsContinuousEmpty( int referTap )
		{
			// Next-row version of the test above: row+1-(len-1) > 1 reduces to row-(len-1) > 0.
			if ( m_posCurrentBigRoadData.row - ( m_listBigRoadData[m_posCurrentBigRoadData.column - referTap].Count - 1 ) > 0 )
				return true ;
			else
				return false ;
		}

		/// <summary>
		/// Compares the streak just before the newest column with the one referTap further back;
		/// needs column &gt; referTap.
		/// </summary>
		public
		bool
		isSameLength( int referTap )
		{
			if ( m_listBigRoadData[m_posCurrentBigRoadData.column - 1].Count == m_listBigRoadData[m_posCurrentBigRoadData.column - referTap - 1].Count )
				return true ;
			else
				return false ;
		}

		/// <summary>
		/// If the next result opened column+1, isSameLength would compare the current column with
		/// the one referTap back, which is exactly this test.
		/// </summary>
		public
		bool
		predictIsSameLength( int referTap )
		{
			if ( m_listBigRoadData[m_posCurrentBigRoadData.column].Count == m_listBigRoadData[m_posCurrentBigRoadData.column - referTap].Count )
				return true ;
			else
				return false ;
		}

		/// <summary>
		/// 提供两个对子记录,以同项彼此叠加
		/// </summary>
		/// <param name="lastPairRecord">上一笔对子记录</param>
		/// <param name="newPairRecord">本笔对子记录</param>
		public
		ePairType
		superinpositionPair( ePairType lastPairRecord, ePairType newPairRecord )
		{
			// The check order makes eBoth absorbing and eNone neutral, so merging over several
			// ties never loses a pair once seen.
			if ( lastPairRecord == ePairType.eBoth ) return ePairType.eBoth ;               // 结果已为Both
			if ( lastPairRecord == ePairType.eNone ) return newPairRecord ;                // 上笔无记录
			if ( newPairRecord == ePairType.eNone ) return lastPairRecord ;                // 本笔无记录
			if ( lastPairRecord == newPairRecord ) return newPairRecord ;                  // 两笔记录相同,本笔再次公布
			return ePairType.eBoth ;                                                     // 两笔记录不同,赋予Both
		}

		/// <summary>
		/// The three ask methods differ only in which derived road's ReferTap is used.
		/// </summary>
		public
		eSmallRoadMark
		getAskBigEyeRoad( eResultType resultType )
		{
			return getAskRoadResult( resultType, m_BigEyeRoad ) ;
		}

		public
		eSmallRoadMark
		getAskSmallRoad( eResultType resultType )
		{
			return getAskRoadResult( resultType, m_SmallRoad ) ;
		}

		public
		eSmallRoadMark
		getAskCockroachRoad( eResultType resultType )
		{
			return getAskRoadResult( resultType, m_CockroachRoad ) ;
		}

		public
		eSmallRoadMark
		getAskRoadResult( eResultType resultType, SmallRoad smallRoad )
		{
			if ( m_posCurrentBigRoadData.column == -1 ) return eSmallRoadMark.eNone ;                 // 首局时,三路全部回应None

			if ( resultType == eResultType.eTie ) return eSmallRoadMark.eNone ;                        // 和局时,三路全部回应None

			// The last stored mark decides whether the hypothetical result would extend the streak
			// or open a column. It can still be a tie only while the opening tie sits alone at
			// (0,0); that case takes the new-column path and returns eNone.
			eResultType lastResultType = m_listBigRoadData[m_posCurrentBigRoadData.column][m_posCurrentBigRoadData.row].ResultType ;
			if ( lastResultType == resultType )
			{
				if ( m_posCurrentBigRoadData.column < smallRoad.ReferTap ) return eSmallRoadMark.eNone ;     // 小于计算参照时,回应None
				if ( predictIsTwin( smallRoad.ReferTap ) || predictIsContinuousEmpty( smallRoad.ReferTap ) ) return eSmallRoadMark.eRed ;
				return eSmallRoadMark.eBlue ;
			}
			else
			{
				// A new column would be column+1, and it needs more than ReferTap earlier columns,
				// matching the > test add uses.
				if ( ( m_posCurrentBigRoadData.column + 1 ) <= smallRoad.ReferTap ) return eSmallRoadMark.eNone ;
				if ( predictIsSameLength( smallRoad.ReferTap ) ) return eSmallRoadMark.eRed ;
				return eSmallRoadMark.eBlue ;
			}
		}
	}
}

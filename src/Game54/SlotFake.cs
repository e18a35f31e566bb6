using UnityEngine;
using System.Collections.Generic;

namespace Game54 {
public class SlotFake : MonoBehaviour {
	#region vars
		[HideInInspector]
		/* variables */
		private int index_i;
		private int index_x;
		private List< List <int> > m_SlotFakeData = new List< List<int> >();

		public GameObject m_pSlotFakeBar;
		private List<SlotFakeUnit> m_SlotFake = new List<SlotFakeUnit>();
	#endregion
	
	#region public - 1st Functions
		public void Init ( ref string[] _arySName ,int _BarCount , int _BarWidth , int _BarHeight , int _BarBetween , int _SlotOffset_Horizontal , int _SlotOffset_Vertical)
		{
			for( index_i = 0 ;index_i < _BarCount ; index_i++ )
			{
				SlotFakeUnit m_SlotFakeTemp = NGUITools.AddChild(gameObject,m_pSlotFakeBar).GetComponent<SlotFakeUnit>();
				m_SlotFake.Add(m_SlotFakeTemp);
				m_SlotFake[ index_i ].Init( transform , new Vector3( ( _BarWidth + _BarBetween ) * ( index_i - (_BarCount - 1) / 2) + _SlotOffset_Horizontal , _SlotOffset_Vertical , 0 ) ,  ref _arySName );
				m_SlotFakeTemp.name = "SlotFakeBar_" + index_i;
			}
		}
		
		public void SetFakeIcon ( bool _isFreeGame , List< List <int> > _SlotFakeData = null )
		{
			if( _isFreeGame ){
				m_SlotFakeData.Clear();
				
				for( index_i = 0 ; index_i < m_SlotFake.Count ; index_i++ )
				{
					List <int> _tempfake = new List <int>();
					_tempfake.Add( 7 );
					for( index_x = 0 ; index_x < 7 ; index_x++ )
					{
						int _tempType = Random.Range( 0 , 11 );
						_tempfake.Add( _tempType );
					}
					
					m_SlotFakeData.Add( _tempfake );
				}

				for( index_i = 0 ; index_i < m_SlotFake.Count ; index_i++ )
				{
					m_SlotFake[ index_i ].SetFreeGameUnit( m_SlotFakeData[ index_i ] );
				}
			}
			else{
				for( index_i = 0 ; index_i < m_SlotFake.Count ; index_i++ )
				{
					m_SlotFake[ index_i ].SetUnitIcon( _SlotFakeData[ index_i ][ 0 ] , _SlotFakeData[ index_i ] );
					
					if( _SlotFakeData[ index_i ][ 0 ] == 0 )
					m_SlotFake[ index_i ].SetWildNum( _SlotFakeData[ index_i ][ 2 ] );
					
				}
			}
		}
		
		public List <int> GetFakeSlotBarData ( int _num)
		{
			return m_SlotFakeData[ _num ];
		}
	#endregion

} // SlotFake

}

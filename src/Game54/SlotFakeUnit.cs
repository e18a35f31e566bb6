using UnityEngine;
using System.Collections.Generic;

namespace Game54 {
public class SlotFakeUnit : MonoBehaviour {
	#region vars
		/* variables */
		private List<UISprite> m_FakeUnit = new List<UISprite>();
		private Transform      m_Trans;
		private string[]       m_arySName;
		private UISprite       m_WildNum;
		private int            m_NowBarType = -1;
		private int            index_i;
		Vector3 setPos = new Vector3(0f , 0f , 0f );
	#endregion
	
	#region public - 1st Functions
		public void Init( Transform _parent , Vector3 _pos , ref string[] _arySName )
		{
			m_Trans = transform;
			m_Trans.parent = _parent;
			m_Trans.localPosition = _pos;
			
			m_arySName = _arySName;
			
			for( index_i = 0 ;index_i < 7 ; index_i++ )
			{
				m_FakeUnit.Add(transform.Find("FakeUnit" + index_i).GetComponent<UISprite>());
				
				if( index_i == 0 )
				m_WildNum = transform.Find("FakeUnit" + index_i).Find("WildNum").GetComponent<UISprite>();
			}
			
			for( index_i = 0 ;index_i < 7 ; index_i++ ){
				m_FakeUnit[ index_i ].alpha = 0f;
			}
			
			m_WildNum.alpha = 0f;
		}
		
		public void SetFreeGameUnit ( List <int> _FakeIcons )
		{
			m_WildNum.alpha = 0f;
			
			m_NowBarType = _FakeIcons[ 0 ];
			for( index_i = 0 ;index_i < m_NowBarType ; index_i++ )
			{
				m_FakeUnit[ index_i ].spriteName =  m_arySName[ _FakeIcons[ index_i + 1 ] ] + GetTypeString( m_NowBarType );
				m_FakeUnit[ index_i ].MakePixelPerfect();
				m_FakeUnit[ index_i ].depth = -9;
				
				setPos.y = GetTypeHeightStart( m_NowBarType ) - GetIconsHeight( m_NowBarType ) * index_i;
				m_FakeUnit[ index_i ].transform.localPosition = setPos;
				m_FakeUnit[ index_i ].alpha = 1f;
			}

			for( index_i = m_NowBarType; index_i < m_FakeUnit.Count ; index_i++ ){
				m_FakeUnit[ index_i ].alpha = 0f;
			}
		}
		
		
		
		
		public void SetUnitIcon ( int _type, List< int > _TargetIcons )
		{
			m_WildNum.alpha = 0f;
			m_NowBarType = _type;
			
			for( index_i = 0 ;index_i < m_NowBarType ; index_i++ )
			{
				m_FakeUnit[ index_i ].spriteName =  m_arySName[ _TargetIcons[ index_i + 1 ] ] + GetTypeString( m_NowBarType );
				m_FakeUnit[ index_i ].MakePixelPerfect();
				
				if( _TargetIcons[ index_i + 1 ] == 12 )
				m_FakeUnit[ index_i ].depth = -8 + index_i;
				else
				m_FakeUnit[ index_i ].depth = -9;
				
				setPos.y = GetTypeHeightStart( m_NowBarType ) - GetIconsHeight( m_NowBarType ) * index_i;
				m_FakeUnit[ index_i ].transform.localPosition = setPos;
				m_FakeUnit[ index_i ].alpha = 1f;
			}
			
			for( index_i = m_NowBarType; index_i < m_FakeUnit.Count ; index_i++ ){
				m_FakeUnit[ index_i ].alpha = 0f;
			}
		}
		
		public void SetWildNum( int _WildNum)
		{
			m_WildNum.spriteName = GetWildNumStr( _WildNum );
			m_WildNum.alpha = 1f;
		}
	#endregion

    #region Protected/Private - 2nd Functions
		private string GetTypeString( int _type )
		{
			switch(_type){
			case 1:
				break;
			case 2:
				return "_00";
			case 3:
				return "_01";
			case 4:
				return "_02";
			case 5:
				return "_03";
			case 6:
				return "_04";
			case 7:
				return "_05";
			}
			
			return string.Empty;
		}
		
		private float GetTypeHeightStart( int _type )
		{
			switch(_type){
			case 1:
				break;
			case 2:
				return +135f;
			case 3:
				return +177f;
			case 4:
				return +199f;
			case 5:
				return +212f;
			case 6:
				return +221f;
			case 7:
				return +228f;
			}
			
			return 0f;
		}
		
		private float GetIconsHeight( int _type )
		{
			switch(_type){
			case 1:
				return 530f;
			case 2:
				return 266f;
			case 3:
				return 176f;
			case 4:
				return 132f;
			case 5:
				return 106f;
			case 6:
				return 88f;
			case 7:
				return 76f;
			}
			
			return 0f;
		}
		
		
		private string GetWildNumStr( int _Num ){
			
			switch( _Num ){
				case 0:
					return "icon_cat_1X";
				case 1:
					return "icon_cat_2X";
				case 2:
					return "icon_cat_3X";
				case 3:
					return "icon_cat_4X";
				case 4:
					return "icon_cat_5X";
				case 5:
					return "icon_cat_6X";
				case 6:
					return "icon_cat_7X";
				default:
					return "icon_cat_1X";
			}
	    	
		}
	#endregion

} // SlotFakeUnit

}

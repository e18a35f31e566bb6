using UnityEngine;
using System.Collections.Generic;

namespace Game54 {
public class SlotMgr : MonoBehaviour {
	#region vars
		public delegate void m_delegate( string _state );
		public m_delegate m_SlotEnd;

		[HideInInspector]
		
		/* variables */
			//	SlotBar
		public int m_BarWidth;
		public int m_BarHeight;
		public int m_BarBetween;
		public int m_SlotOffset_Horizontal;
		public int m_SlotOffset_Vertical;
		
		public List<SlotBar> m_listBarUnit = new List<SlotBar>();
		List< List <int> > m_listSlotTarget;
		List< List <int> > m_LastNormalTarget;
		
		public string[] m_arySName;
		
		public WaysMgr m_WaysMgr;
		public SlotEffectMgr m_SlotEffectMgr;
		public SlotFake      m_SlotFake;
		
		
		private bool m_isFreeGame;
		public int m_iDelayPlay;
        public int m_iDelayStop;
		public int m_iDelayBonusStop_Add = 0;
		private int m_iDelayBonusStop = 0;
		
		private int m_iAnimateType;
        private bool m_bTargetFlag;
		
		private bool m_isExpect;
		private bool m_isFirstExpect;

		private int m_WaysNum ;
		private int _tempWaysNum ;
		public int m_iBonusStartNum;
		private int m_iBonusCount;
		
        private int m_iAnimCount;
        private int m_iDoneCount;
		private int index_i;
		private int m_Timer;
	#endregion
	
    #region MonoBehaviour Functions
    private void Awake() {
		for( index_i = 0 ; index_i < m_listBarUnit.Count ; index_i++ )
		{
			m_listBarUnit[ index_i ].transform.localPosition = new Vector2( (m_BarWidth + m_BarBetween) * ( index_i - (m_listBarUnit.Count - 1) / 2) + m_SlotOffset_Horizontal , m_SlotOffset_Vertical );
			
			m_listBarUnit[ index_i ].Init( m_BarHeight , ref m_arySName );
			
			m_listBarUnit[ index_i ].m_BarEnd = new SlotBar.m_delegate( onBarStop );			
		}
		
		m_WaysMgr.SetWaysNumber( false , m_WaysNum );
		
		
		m_SlotEffectMgr.Init( this , ref m_arySName , m_listBarUnit.Count , m_BarWidth,m_BarHeight,m_BarBetween,m_SlotOffset_Horizontal,m_SlotOffset_Vertical );
		
		m_SlotEffectMgr.m_SlotEffectEnd = new SlotEffectMgr.m_delegate( onSlotEffectEnd );
		
		m_SlotFake.Init(ref m_arySName , m_listBarUnit.Count , m_BarWidth , m_BarHeight , m_BarBetween , m_SlotOffset_Horizontal , m_SlotOffset_Vertical);
    }
	
    private void Update() {
		for( int _i = 0 ; _i < m_listBarUnit.Count ; _i++ )
		{
			m_listBarUnit[ _i ].tick();
		}
		
		if( m_iAnimateType == 0 )
			return;
		else if( m_iAnimateType == 1 )//玩家下注動畫 一個一個節奏顯示
		{
			m_Timer++;
			
            if( m_Timer == m_iDelayPlay )
            {
                m_Timer = 0;
            
                m_listBarUnit[ m_iAnimCount ].setRun( m_isFreeGame );
                m_iAnimCount++;
				
                if( m_iAnimCount == m_listBarUnit.Count ){
                    m_iAnimCount = 0;
                    m_iAnimateType = 0;
					GameMain.GetInstance.StartSetData();
				}
            }
		}
		else if ( m_iAnimateType == 2 )//開始停輪
		{
			if( !m_bTargetFlag )
				return;
			
			m_Timer++;
			
			if( m_Timer == m_iDelayStop + m_iDelayBonusStop )
			{
				m_Timer = 0;
				m_listBarUnit[ m_iAnimCount ].setStop( true );
				
				//檢查
				CheckBonus_Expect( m_listSlotTarget[ m_iAnimCount ] , m_iAnimCount );
				
				m_iAnimCount++;
				
				if( m_iAnimCount == m_listBarUnit.Count ){
                    m_iAnimCount = 0;
                    m_iAnimateType = 0;
				}
			}
		}
    }
    #endregion
	
	#region public - 1st Functions
		public void SetSlotIcon ( bool _isFreeGame ,List< List< int > > _listSlotData , int _ways ){
			m_WaysMgr.SetWaysNumber( false , _ways );
			
			for( index_i = 0 ; index_i < m_listBarUnit.Count ; index_i++ )
			{
				m_listBarUnit[ index_i ].SetBarTypeIcon( _isFreeGame , _listSlotData[ index_i ] );
				
				if( _listSlotData[ index_i ][0] == (int)SlotIconType._WildBar )
				m_listBarUnit[ index_i ].SetWildNum( _listSlotData[ index_i ][ 2 ],false );
			}
		}
		
        public void play ( bool _isFreeGame , bool _isTurbo = true) {
			m_bTargetFlag = false;
			m_isExpect = false;
			m_isFirstExpect = false;
			m_iBonusStartNum = 0;
			m_iDelayBonusStop = 0;
			m_iBonusCount = 0;
			m_iDoneCount = 0;
			
			m_isFreeGame = _isFreeGame;
			
			if( !m_isFreeGame )
			{
				m_WaysNum = 0;
				m_WaysMgr.SetWaysNumber( false , m_WaysNum );
			}
			
			//播放聲音
			GameMain.GetInstance.m_SoundMgr.PlayMusic( 3 , 3 , false );
			
			if( _isTurbo ){
				for( index_i = 0; index_i < m_listBarUnit.Count; index_i++ )
				{
					m_listBarUnit[ index_i ].setRun( _isFreeGame );
				}
				
				GameMain.GetInstance.StartSetData();
            }
            else{
                m_Timer = 0;
                m_iAnimCount = 0;
                m_iAnimateType = 1;
                
                m_listBarUnit[ m_iAnimCount ].setRun( m_isFreeGame );
                m_iAnimCount++;
            }
		}
		
        public void Stop ( bool _isTurbo ) {
			if( _isTurbo ){
				for( index_i = 0; index_i < m_listBarUnit.Count; index_i++ ){
					if( index_i == 0 ){
						m_listBarUnit[ index_i ].setStop( true );
					}
					else{
						m_listBarUnit[ index_i ].setStop( false );
					}
				}
            }
            else{
                m_Timer = 0;
                m_iAnimateType = 2;
                m_iAnimCount = 0;
                m_listBarUnit[ m_iAnimCount ].setStop( true );
				CheckBonus_Expect( m_listSlotTarget[ m_iAnimCount ] , m_iAnimCount );
				
                m_iAnimCount++;
            }
        }
        
        public void SetSlotData ( List <List <int> > _listSlotData ) {
			m_bTargetFlag = true;
			m_listSlotTarget = _listSlotData;
			
			for( index_i = 0; index_i < m_listBarUnit.Count; index_i++ )
			{
				m_listBarUnit[ index_i ].SetBarData(_listSlotData[ index_i ] );
			}
        }
		
		
		
		
		//全盤Icon匯入
		public void SetNormalToFreeSlot ( bool _isFake ) {
			if( _isFake )
			{
				m_SlotFake.SetFakeIcon(true);
				
				m_LastNormalTarget = m_listSlotTarget;
				_tempWaysNum = m_WaysNum;
			}
			else{
				m_WaysNum = 117649;
				m_WaysMgr.SetWaysNumber( false , m_WaysNum );
				
				for( index_i = 0 ; index_i < m_listBarUnit.Count ; index_i ++ )
				{
					m_listBarUnit[ index_i ].SetFreeGameBarInit( m_SlotFake.GetFakeSlotBarData( index_i ) );
				}
			}
		} 

		public void SetFreeToNormalSlot ( bool _isFake )
		{
			if( _isFake ){
				m_SlotFake.SetFakeIcon(false , m_LastNormalTarget);
			}
			else{
				m_WaysNum = _tempWaysNum;
				//全盤Icon匯入
				SetSlotIcon( false , m_LastNormalTarget , m_WaysNum );
			}
		}
		
		public void SetSlotBarIconCloseBlack ( int _index , List <int> _BarBlackData ){
			m_listBarUnit[ _index ].SetIconBG_Black( (int)SlotIconMappingType._Black , _BarBlackData );
		}
		
		public void StartRunLineEffect ( List< List <int > > _slotEffectData )
		{
			for( index_i = 0 ; index_i < m_listBarUnit.Count ; index_i++ ){
				m_listBarUnit[ index_i ].SetIconBG_Black( (int)SlotIconMappingType._BlackOpen , m_listSlotTarget[ index_i ] );
			}
			
			m_SlotEffectMgr.SetSlotRunLineEffect( ref m_listSlotTarget , ref _slotEffectData );
		}

		public void StartRunBonusIconEffect ( List< int > _slotEffectData )
		{
			m_SlotEffectMgr.SetSlotBonusIconEffect( ref _slotEffectData );
		}

		public void StartRunFreeIconEffect ( bool _isFreeGame , List< int > _slotEffectData )
		{
			m_SlotEffectMgr.SetSlotFreeIconEffect( _isFreeGame , ref _slotEffectData );
		}
		
		public void CloseFrameLineSound ()
		{
			m_SlotEffectMgr.CloseFrameLineSound();
		}
		
		public void ResetSlotEffect ( )
		{
			for( index_i = 0 ; index_i < m_listBarUnit.Count ; index_i++ ){
				m_listBarUnit[ index_i ].SetIconBG_Black( (int)SlotIconMappingType._Nothig , null );
			}
			
			m_SlotEffectMgr.ResetEffect();
		}
	#endregion
		
    #region protected/private - 1st Functions ( as Utility )
    void CheckBonus_Expect( List <int> _slotBarData , int _animCount ){
		if( !m_isFreeGame ){
			//檢查是否有Bonus
			if( _slotBarData[ 0 ] != 0 )
			for( index_i = 1 ; index_i < _slotBarData.Count ; index_i ++ )
			{
				if( _slotBarData[ index_i ] == 12 ){
					m_iBonusCount ++;
				}
			}
			
			if( m_iBonusCount == 2 ){
				m_isExpect = true;
				
				if( !m_isFirstExpect ){
					m_isFirstExpect = true;
					m_iDelayBonusStop = m_iDelayBonusStop_Add;
					m_iBonusStartNum = _animCount;
				}
				else{
					m_iDelayBonusStop = 0;
				}
			}
			else{
				m_iDelayBonusStop = 0;
				m_isExpect = false;
			}
		}
	}
    #endregion

	#region Protected/Private - 2nd Functions
		void onBarStop () {
			if( !m_isFreeGame )
			{
				if( m_WaysNum == 0 ){
					//get wayNumber;
					if( m_listSlotTarget[ m_iDoneCount ][ 0 ] == (int)SlotIconType._WildBar ){
						m_WaysNum = m_listSlotTarget[ m_iDoneCount ][ 2 ] + 1;
						
						m_SlotEffectMgr.SetWildNum( m_iDoneCount , m_listSlotTarget[ m_iDoneCount ][ 2 ] );
						
						m_listBarUnit[ m_iDoneCount ].SetWildNum( m_listSlotTarget[ m_iDoneCount ][ 2 ] , true );
						
						GameMain.GetInstance.m_SoundMgr.PlaySound(6);
					}
					else{
						m_WaysNum = m_listSlotTarget[ m_iDoneCount ][ 0 ];
					}
				}
				else{
					if( m_listSlotTarget[ m_iDoneCount ][ 0 ] == (int)SlotIconType._WildBar ){
						m_WaysNum *= m_listSlotTarget[ m_iDoneCount ][ 2 ] + 1;
						
						m_SlotEffectMgr.SetWildNum( m_iDoneCount , m_listSlotTarget[ m_iDoneCount ][ 2 ] );
						
						m_listBarUnit[ m_iDoneCount ].SetWildNum( m_listSlotTarget[ m_iDoneCount ][ 2 ], true  );
						
						GameMain.GetInstance.m_SoundMgr.PlaySound(6);
					}
					else{
						m_WaysNum *= m_listSlotTarget[ m_iDoneCount ][ 0 ];
					}
				}
			}
			
			
			if( !m_isFreeGame )
			{
				//是否有預期中獎
				if( m_isFirstExpect ){
					if( m_iDoneCount == m_iBonusStartNum ){
						for( index_i = m_iBonusStartNum + 1; index_i < m_listBarUnit.Count ; index_i++ ){
							m_listBarUnit[ index_i ].SetExpectState( m_isExpect );
							m_SlotEffectMgr.SetBarBonusFrame( index_i , true );
						}
						
						GameMain.GetInstance.m_SoundMgr.PlayMusic( 5 , 4 , false );
					}
					else if( m_iDoneCount > m_iBonusStartNum ){
						m_SlotEffectMgr.SetBarBonusFrame( m_iDoneCount , false );
					}
				}
			}
			
			
			m_iDoneCount++;
			
			if( m_iDoneCount == m_listBarUnit.Count )
			{
				//播放聲音
				GameMain.GetInstance.m_SoundMgr.StopMusic( 3, false );
				GameMain.GetInstance.m_SoundMgr.StopMusic( 4, false );
				
                m_WaysMgr.SetWaysNumber( true , m_WaysNum );

                m_iDoneCount = 0;

				for( index_i = 0 ; index_i < m_listBarUnit.Count ; index_i++ ){
					m_listBarUnit[ index_i ].SetExpectState( false );
				}

                if( m_SlotEnd != null )
                    m_SlotEnd("RollEnd");
            }
			else{
                m_WaysMgr.SetWaysNumber( false , m_WaysNum );
			}
        }
		
		void onSlotEffectEnd( string _state ){
			if( m_SlotEnd != null )
				m_SlotEnd( _state );
		}
	#endregion
} // SlotMgr

}

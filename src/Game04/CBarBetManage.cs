using UnityEngine;
using System;

namespace Game04
{
	/// <summary>
	/// Animates three big and three small bet lights, which an external caller advances one tick()
	/// at a time. playBetLight records the target index on each row and activates the animation,
	/// which cycles the lit position every tick. After 40 ticks, once Game04Main reports result
	/// data, both rows settle on the recorded indices and the animation deactivates.
	/// </summary>
	public class CBarBetManage : MonoBehaviour
    {
        private static int LIGHT_LOC_Y = 0;
		public UISprite[] m_bigBetLight;
		public UISprite[] m_smallBetLight;
		private int m_iBigIndex;
		private int m_iSmallIndex;
		private int m_iTicktimes;
		private bool m_bActive;
		
		void Awake()
		{
			m_iBigIndex = 0;
			m_iSmallIndex = 0;
			reset();
		}
		
		public void reset()
		{
			m_iTicktimes = 0;			
			m_bActive = false;			
			// Random.Range with int arguments excludes the upper bound, so reset lights a random
			// position among 0, 1 and 2.
			lishtBig( UnityEngine.Random.Range( 0, 3 ) );
			lishtSmall( UnityEngine.Random.Range( 0, 3 ) );
		}

		public void tick()
		{
			if( !m_bActive )
				return;
			
			// The first 40 ticks always cycle. Beyond that the cycling continues for as long as
			// the result data has not arrived.
			if( m_iTicktimes >= 40)
			{
				if( !Game04Main.instance.m_isGetResultData  )
				{
					lishtBig(m_iTicktimes % 3);
					lishtSmall(m_iTicktimes % 3);					
				}else {
                    lishtBig(m_iBigIndex);
                    lishtSmall(m_iSmallIndex);
                    m_bActive = false;
                }
			}
			else
			{
				lishtBig(m_iTicktimes % 3);				
				lishtSmall(m_iTicktimes % 3);				
			}
			
			++m_iTicktimes;
		}
		
		//light big and small lighting
		public void playBetLight( int iBig, int iSmall )
		{
			// Only 40, 30 and 20 on the big row and 20, 15 and 10 on the small row change the
			// target. Any other value keeps the previous index.
			switch( iBig )
			{
			case 40:
				m_iBigIndex = 0;
				break;
			case 30:
				m_iBigIndex = 1;
				break;
			case 20:
				m_iBigIndex = 2;
				break;
			default:
				break;
			}
			
			switch( iSmall )
			{
			case 20:
				m_iSmallIndex = 0;
				break;
			case 15:
				m_iSmallIndex = 1;
				break;
			case 10:
				m_iSmallIndex = 2;
				break;
			}
			
			m_iTicktimes = 0;
			m_bActive = true;
		}
		
		// show big betting light
		private void lishtBig(int index){
			for(int i = 0; i < m_bigBetLight.Length; i ++) {
				UISprite us = m_bigBetLight[i];
				// Only the matching light is fully visible and the rest drop to 0.01, so an index
				// outside the array dims every light.
				us.alpha = (i == index)?1:0.01f;
			}
		}
		
		// show small betting light
		private void lishtSmall(int index){
			for(int i = 0; i < m_smallBetLight.Length; i ++) {
				UISprite us = m_smallBetLight[i];
				us.alpha = (i == index)?1:0.01f;
			}
		}

		public bool isActive()
		{
			return m_bActive;	
		}
    }
}

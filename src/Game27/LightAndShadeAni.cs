/*
 * Pulses a sprite's brightness between m_minValue and m_maxValue by tinting it with the same grey
 * in every colour channel. play starts the pulse from m_maxValue, and stop puts the sprite back at
 * that value.
 */
using UnityEngine;

namespace Game27
{
	public class LightAndShadeAni : MonoBehaviour
	{
		public UISprite m_UISprite;
		
		private bool m_bPlay = false;
		private bool m_bPositive = false;
		private int m_nTime = 0;
		public int m_nDelay = 1;
		public float m_fDev = 0.04f;
		public float m_maxValue = 1.2f;
		public float m_minValue = 0.7f;
		private float m_fValue = 1.0f;
		
		void Update () 
		{
			if( m_bPlay == false ) return;
			
			// Counts Update frames, not seconds; m_nDelay must be at least 1, because the counter
			// is only compared for equality.
			++m_nTime;
			
			if( m_nTime == m_nDelay )
			{
				m_nTime = 0;
				
				if( m_bPositive == true )
                {
					m_fValue += m_fDev;
				}
				else
				{
					m_fValue -= m_fDev;
				}
                
                // The bounds are tested after the step, so the value can pass them: with the
                // defaults, 13 steps of 0.04 from 1.2 reach about 0.68 before the value turns
                // upward.
                if( m_fValue <= m_minValue )
                {
					m_bPositive = true;
				}
				else if( m_fValue >= m_maxValue )
				{
					m_bPositive = false;
				}
				
				m_UISprite.color = new Color( m_fValue, m_fValue, m_fValue );
            }
		}
		
		public void play()
		{
			if( m_bPlay == false )
            {
				m_bPlay = true;
				m_nTime = 0;
				m_fValue = m_maxValue;
				m_UISprite.color = new Color( m_fValue, m_fValue, m_fValue );
			}
		}
		
		public void stop()
		{
			m_bPlay = false;
			m_nTime = 0;
			m_fValue = m_maxValue;
			m_UISprite.color = new Color( m_fValue, m_fValue, m_fValue );
		}
	}
}

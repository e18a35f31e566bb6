/*
 * Flies one sword object along local x. play resets it to the origin with a frame delay. Each tick
 * then counts down the delay, shows the object, and adds 1.5 until x reaches 25, then hides it.
 */
using UnityEngine;

namespace Dalnetia
{
	public class CSwordOut{

		private Transform m_tm;
		private GameObject m_go;

		private Vector2 m_v2Pos;

		private int m_iDelayTick;
		private bool m_bPlay;


		public CSwordOut(GameObject obj)
		{
			m_go = obj;
			m_tm = m_go.transform;
		}

		public void play(int iDelay)
		{
			m_v2Pos = Vector2.zero;
			m_tm.localPosition = m_v2Pos;
			m_iDelayTick = iDelay;
			m_bPlay = true;
		}

		public void tick()
		{
			if(m_bPlay == false)
				return;
			
			if(m_iDelayTick > 0)
			{
				m_iDelayTick --;
				return;
			}
			// Decrementing to -1 makes SetActive(true) happen only once per flight.
			if(m_iDelayTick == 0)
			{
				m_go.SetActive(true);
				m_iDelayTick --;
			}
	
			m_v2Pos.x += 1.5f;
			m_tm.localPosition = m_v2Pos;
			// This takes 17 moves from 0, since 17*1.5 = 25.5.
			if(m_v2Pos.x >= 25)
			{
				m_go.SetActive(false);
				m_bPlay = false;
			}
		}
	}
}

/*
 * Starts several WaterAni instances together and reports through isPlayEnd when every started one
 * has finished its flow-into phase. onStartInit registers one shared counting callback on all of
 * them.
 */
using UnityEngine;

namespace Galnevik
{
	public class WaterAniMgr : MonoBehaviour 
	{
		public WaterAni[] m_WaterAnis = new WaterAni[4];

		private int m_nPlayCount = 0;
		private bool m_bEnd = false;
		private int m_nCanFinishedCount = 0;


		public void onStartInit()
		{
			for(int i = 0;i < m_WaterAnis.Length;i ++)
			{
				m_WaterAnis[i].onStartInit(new WaterAni.onFinished(onFinished));
			}

			stopAll();
		}

		public void play(int count)
		{
			m_bEnd = false;
			m_nCanFinishedCount = 0;
			m_nPlayCount = count;

			// Starts the first count entries. A count above the array length throws
			// IndexOutOfRangeException, and a count of 0 leaves isPlayEnd false because no
			// callback arrives.
			for(int i = 0;i < count;i ++)
			{
				m_WaterAnis[i].play();
			}
		}

		public void stopAll()
		{
			for(int i = 0;i < m_WaterAnis.Length;i ++)
			{
				m_WaterAnis[i].stop();
			}
		}

		public bool isPlayEnd()
		{
			return m_bEnd;
		}

		private void onFinished()
		{
			m_nCanFinishedCount ++;
			if(m_nCanFinishedCount == m_nPlayCount)
				m_bEnd = true;
		}
	}
}

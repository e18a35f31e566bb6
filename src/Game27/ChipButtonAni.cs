/*
 * Shows an effect over a chip button in place of its plain sprite. play starts a run that lasts at
 * least 30 frames. finisheReset either resets at once or waits until those 30 frames have passed.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Game27
{
	public class ChipButtonAni : MonoBehaviour 
	{
		public GameObject m_goEffect;
		public UISprite m_sprChipInit;
		public delegate void voidFinished();
		private int m_nTime;
		private bool m_bPlayChipAni;
		private voidFinished m_finished;
		private void Update()
		{
			if(m_bPlayChipAni)
			{
				m_nTime ++;
				if(m_nTime >= 30)
				{
					if(m_finished != null)
					{
						m_finished();
						m_finished = null;
					}
				}
			}
		}
		public void play()
		{
			// Clearing the callback here cancels any pending deferred reset. This happens even
			// when the call returns early because the effect is already running.
			m_finished = null;
			if(m_bPlayChipAni)
			{
				return;
			}
			m_goEffect.SetActive(true);
			m_sprChipInit.alpha = ((float)0);
			m_bPlayChipAni = true;
			m_nTime = 0;
		}
		public void stop()
		{
			m_goEffect.SetActive(false);
			m_sprChipInit.alpha = ((float)1);
			m_bPlayChipAni = false;
			m_nTime = 0;
		}
		public void directReset()
		{
			stop();
			m_finished = null;
		}
		public void finisheReset()
		{
			if(m_bPlayChipAni)
			{
				m_finished = directReset;
			}
			else
			{
				directReset();
			}
		}
		public void directResetAndPlay()
		{
			directReset();
			play();
		}
	}
}

/*
 * Runs a chip effect animation and counts frames in Update while it plays. From the 30th frame on,
 * a pending finished callback is invoked once and cleared. finisheReset uses this to delay a reset
 * until the effect has run for 30 frames, while directReset stops at once. play clears any pending
 * callback, even when it returns early because the effect is already playing.
 */
using UnityEngine;

namespace Game43 {
	public class ChipButtonAni : MonoBehaviour {
		public GameObject m_goEffect;
		public Animation m_aniEffect;
		public UISprite m_sprChipInit;

		private int m_nTime = 0;
		private bool m_bPlayChipAni = false;

		public delegate void voidFinished();
		private voidFinished m_finished = null;

		void Update () {
			if (m_bPlayChipAni)
			{
				m_nTime++;

				// The counter keeps rising and the flag stays set after the callback; only stop,
				// directly or through directReset, clears them.
				if (m_nTime >= 30)
				{
					if (m_finished != null)
					{
						m_finished.Invoke();
						m_finished = null;
					}
				}
			}
		}

		public void play()
		{
			m_finished = null;
			if (m_bPlayChipAni)
			{
				return;
			}
			m_goEffect.SetActive(true);
			m_aniEffect.Play();
			m_sprChipInit.alpha = 0f;
			m_bPlayChipAni = true;
			m_nTime = 0;
		}

		public void stop()
		{
			m_goEffect.SetActive(false);
			m_aniEffect.Stop();
			m_sprChipInit.alpha = 1f;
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
			if (m_bPlayChipAni)
			{
				m_finished = directReset;
				return;
			}
			directReset();
		}

		public void directResetAndPlay()
		{
			directReset();
			play();
		}

		public void setEnable(bool isEnable)
		{
			if (isEnable)
			{
				m_sprChipInit.color = new Color(1, 1, 1);
			}
			else
			{
				m_sprChipInit.color = new Color(0.5f, 0.5f, 0.5f);
			}
		}
	}
}

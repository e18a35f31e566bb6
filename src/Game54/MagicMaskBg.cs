/*
 * Animates a UISprite's fill amount from one percentage to another and reports the end through
 * m_MagicMaskEnd. StartRunMaskBg turns 0–100 inputs into 0–1 fill. When the target is not larger,
 * it ends at once; otherwise Update steps the fill over five frames.
 */
using UnityEngine;

namespace Game54
{
	public class MagicMaskBg : MonoBehaviour
	{
		public delegate void m_delegate();
		public m_delegate m_MagicMaskEnd;


		public UISprite m_MagicMaskBg;
		private float m_NowFillAmount;
		private float m_TargetFillAmount;
		private bool m_isPlaying;
		private float m_FillSpeed;
		private int m_Timer = 0;

		// Update is called once per frame
		void Update()
		{
			if (!m_isPlaying)
				return;

			m_Timer++;

			// Frames 1–4 each add a fifth of the gap, and frame 5 snaps to the target: 20→70 shows
			// 0.30, 0.40, 0.50, 0.60, then 0.70.
			if (m_Timer < 5)
			{
				m_NowFillAmount += m_FillSpeed;
				m_MagicMaskBg.fillAmount = m_NowFillAmount;
			}
			else
			{
				m_MagicMaskBg.fillAmount = m_TargetFillAmount;
				m_Timer = 0;
				m_isPlaying = false;
				if (m_MagicMaskEnd != null)
				{
					m_MagicMaskEnd();
				}
			}
		}

		public void StartRunMaskBg(float _nowNum, float _TargetNum)
		{
			m_NowFillAmount = _nowNum / 100f;
			m_TargetFillAmount = _TargetNum / 100f;

			// Equal values leave the sprite's fill as it is and only fire the callback.
			if (_TargetNum == _nowNum)
			{
				if (m_MagicMaskEnd != null)
				{
					m_MagicMaskEnd();
				}

				return;
			}
			else if (_TargetNum < _nowNum)
			{
				m_MagicMaskBg.fillAmount = m_TargetFillAmount;

				if (m_MagicMaskEnd != null)
				{
					m_MagicMaskEnd();
				}
				
				return;
			}
			else if (_TargetNum > _nowNum)
			{
				m_NowFillAmount = _nowNum / 100f;
				m_TargetFillAmount = _TargetNum / 100f;
				m_MagicMaskBg.fillAmount = m_NowFillAmount;
				m_FillSpeed = (m_TargetFillAmount - m_NowFillAmount) / 5f;
				m_Timer = 0;
				m_isPlaying = true;
			}
		}

		/// <summary>
		/// Stops a running fill without calling m_MagicMaskEnd.
		/// </summary>
		public void ResetMaskBg()
		{
			m_NowFillAmount = 0;
			m_TargetFillAmount = 0;
			m_MagicMaskBg.fillAmount = 0;
			m_isPlaying = false;
		}
	}
}

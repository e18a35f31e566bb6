using UnityEngine;

namespace Game12
{
	/// <summary>
	/// The countdown for the player's answer: Play gives m_iTime seconds, PlayEnd the m_iEndTime
	/// seconds of the last chance (a win on the last discard). When it runs out, OK is pressed for
	/// the player (PlayGame.OnDownOk).
	/// </summary>
	public class TimeControl : MonoBehaviour
	{
		public PlayGame mother;
		public UILabel timeLabel;
		public int m_iTime = 30;
		public int m_iEndTime = 10;

		private bool m_bRun;
		private float m_fLeft;

		public void Play()
		{
			Begin(m_iTime);
		}

		public void PlayEnd()
		{
			Begin(m_iEndTime);
		}

		private void Begin(int seconds)
		{
			m_fLeft = seconds;
			m_bRun = true;
			TimeVisible(true);
		}

		public void TimeVisible(bool bo)
		{
			if (!bo)
			{
				m_bRun = false;
			}
			if (timeLabel != null)
			{
				timeLabel.gameObject.SetActive(bo);
			}
		}

		private void Update()
		{
			if (!m_bRun)
			{
				return;
			}
			m_fLeft -= Time.deltaTime;
			if (timeLabel != null)
			{
				timeLabel.text = string.Empty + Mathf.CeilToInt(Mathf.Max(m_fLeft, 0f));
			}
			if (m_fLeft <= 0f)
			{
				TimeVisible(false);
				if (mother != null)
				{
					mother.OnDownOk();
				}
			}
		}
	}
}

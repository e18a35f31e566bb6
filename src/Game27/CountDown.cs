/*
 * Shows a countdown from 0 to 99 with sprites. One-digit values use m_sprDigit1 and two-digit
 * values use the pair of digit sprites. Values out of range leave the display unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Game27
{
	public class CountDown : MonoBehaviour 
	{
		public UISprite m_sprCountDown;
		public UISprite m_sprDigit1;
		public UISprite m_sprDigit2_1;
		public UISprite m_sprDigit2_2;
		private int m_nDigit1;
		private int m_nDigit2;
		public void init()
		{
			m_sprCountDown.alpha = ((float)0);
			m_sprDigit1.alpha = ((float)0);
			m_sprDigit2_1.alpha = ((float)0);
			m_sprDigit2_2.alpha = ((float)0);
		}
		public void setNumber(int value)
		{
			if(value > 99 || value < 0)
			{
				return;
			}
			m_sprCountDown.alpha = ((float)1);
			if(value < 10)
			{
				m_sprDigit1.alpha = ((float)1);
				m_sprDigit2_1.alpha = ((float)0);
				m_sprDigit2_2.alpha = ((float)0);
				m_nDigit1 = value;
				m_sprDigit1.spriteName = "Time_" + m_nDigit1;
			}
			else
			{
				m_sprDigit1.alpha = ((float)0);
				m_sprDigit2_1.alpha = ((float)1);
				m_sprDigit2_2.alpha = ((float)1);
				// Example: 27 gives m_nDigit1 = 2 and m_nDigit2 = 7, so m_sprDigit2_1 shows Time_7
				// and m_sprDigit2_2 shows Time_2.
				m_nDigit1 = (int)(value / 10);
				m_nDigit2 = value % 10;
				m_sprDigit2_1.spriteName = "Time_" + m_nDigit2;
				m_sprDigit2_2.spriteName = "Time_" + m_nDigit1;
			}
		}
		public void hide()
		{
			m_sprCountDown.alpha = ((float)0);
		}
	}
}

/*
 * A thin view for a boss HP bar that passes the fill amount, colour and label text straight
 * through to its widgets.
 */
using UnityEngine;

namespace Dralano
{
	public class RoomBossHPBar : MonoBehaviour
	{
		public UISprite m_sprBar;
		public UILabel m_lblHpValue;
		
		public void setHpValueText (string text)
		{
			m_lblHpValue.text = text;
		}
		
		public void setHpBarFillAmount (float fillAmount)
		{
			m_sprBar.fillAmount = fillAmount;
		}
		
		public void setHpBarColor (Color color)
		{
			m_sprBar.color = color;
		}
	}
}

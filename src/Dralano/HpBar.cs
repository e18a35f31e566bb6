/*
 * Shows HP as a filled sprite plus three labels. setFillAmount snaps the fill at once, while
 * setGradientFillAmount lets Update move it by 0.01 per frame toward the clamped target. onEnd
 * finishes either path by writing the exact target.
 */
using UnityEngine;

namespace Dralano
{
	public class HpBar : MonoBehaviour
	{
		public UISprite m_sprite;
		public UILabel m_txtCurrentHp;
		public UILabel m_txtMaxHp;
		public UILabel m_txtHpPercentage;

		private float fDetal = 1;
		private float fSpeed = 0.01f;
		private float fFinalValue;
		private float fCurrent;
		private bool m_bPlay;

		public void setMaxHp(int maxHp)
		{
			m_txtMaxHp.text = string.Format("/ {0}", maxHp);
		}

		public void setCurrentHp(int hp)
		{
			m_txtCurrentHp.text = hp.ToString();
		}

		public void setHpPercentage(int percentage)
		{
			m_txtHpPercentage.text = string.Format("{0} %", percentage);
		}

		//数值改变过程中不要调用
		public void setFillAmount(float value)
		{
			if (value < 0f)
				value = 0;
			if (value > 1f)
				value = 1;

			fFinalValue = value;
			onEnd();
		}

		//过程改变
		public void setGradientFillAmount(float value)
		{
			if (value < 0f)
				value = 0;
			if (value > 1f)
				value = 1;
			
			m_bPlay = true;
			fCurrent = m_sprite.fillAmount;	//获取当前数值
			// The direction is taken from the sprite's current fill, so a new target set mid-slide
			// continues from where the bar is.
			if (fCurrent > value)
				fDetal = -1;
			else
				fDetal = 1;				  	//设定差值
			fFinalValue = value;
		}

		public void show()
		{
			m_sprite.alpha = 1;
		}

		public void hide()
		{
			m_sprite.alpha = 0;
		}

		private void Update()
		{
			if (m_bPlay)
			{
				// For example, going from 0.80 to 0.50 takes about 30 frames, and onEnd replaces
				// the last step with the exact target.
				fCurrent += fDetal * fSpeed;	//改变数值
				m_sprite.fillAmount = fCurrent;
				if (fDetal >= 1)
				{
					if (fCurrent >= fFinalValue)	//数值达到结束值
						onEnd();
				}
				else
				{
					if (fCurrent <= fFinalValue)	//数值达到结束值
						onEnd();
				}
			}
		}

		private void onEnd()
		{
			m_bPlay = false;
			fCurrent = fFinalValue;	//设置结束值
			m_sprite.fillAmount = fCurrent;
		}
	}
}

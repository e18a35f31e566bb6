/*
 * Plays a short glow on a front and a back sprite. It either fades both in, then fades the front
 * out and enables the back's TweenColor, or on close fades the back to nothing.
 * ActiveFlameFullAnim picks the path, and Update advances it one frame at a time using a shared
 * counter and a shared color value.
 */
using UnityEngine;

namespace Game54
{
	public class Flame_Full_Anim : MonoBehaviour
	{
		public enum enuFlameFullStep
		{
			Idle,
			FadeIn,
			FadeOut,
			StayLoop,
			Close
		}

		public enuFlameFullStep m_eFlameFullStep;

		public UISprite m_Front;
		public UISprite m_Back;
		public TweenColor m_BackTween;


		Color SetColor = Color.white;
		float m_AlphaSpeed_Front;
		float m_AlphaSpeed_Back;
		/// <summary>
		/// Frames per phase. With 10, FadeIn raises front alpha by 0.05 and back alpha by 0.1 each
		/// frame, reaching 0.5 and 1.0 on frame 10.
		/// </summary>
		int m_AnimTime = 10;
		int m_Timer;


		public void ResetFlamFull()
		{
			SetColor.r = 1;
			SetColor.g = 1;
			SetColor.b = 1;
			SetColor.a = 0;
			m_Front.color = SetColor;
			m_Back.color = SetColor;
			m_BackTween.enabled = false;
			m_Timer = 0;
			m_eFlameFullStep = enuFlameFullStep.Idle;
		}

		public void ActiveFlameFullAnim(bool _active)
		{
			if (_active)
			{
				m_AlphaSpeed_Front = 0.5f / m_AnimTime;
				m_AlphaSpeed_Back = 1f / m_AnimTime;
				ResetFlamFull();
				m_Timer = 0;
				m_eFlameFullStep = enuFlameFullStep.FadeIn;
			}
			else
			{
				m_BackTween.enabled = false;
				SetColor = m_Back.color;
				// Closing starts from the back sprite's present color, tween changes included;
				// with m_AnimTime 10, an alpha of 0.8 drops by 0.08 per frame.
				m_AlphaSpeed_Back = SetColor.a / m_AnimTime;
				m_Timer = 0;
				m_eFlameFullStep = enuFlameFullStep.Close;
			}
		}

		// Update is called once per frame
		void Update()
		{
			switch (m_eFlameFullStep)
			{
				case enuFlameFullStep.Idle:
					break;
				case enuFlameFullStep.FadeIn:
					m_Timer++;
					if (m_Timer <= m_AnimTime)
					{
						SetColor.a = m_AlphaSpeed_Front * m_Timer;
						m_Front.color = SetColor;
						SetColor.a = m_AlphaSpeed_Back * m_Timer;
						m_Back.color = SetColor;
						if (m_Timer == m_AnimTime)
						{
							m_Timer = 0;
							m_eFlameFullStep = enuFlameFullStep.FadeOut;
						}
					}
					break;
				case enuFlameFullStep.FadeOut:
					m_Timer++;
					if (m_Timer <= m_AnimTime)
					{
						SetColor.a = m_AlphaSpeed_Front * (m_AnimTime - m_Timer);
						m_Front.color = SetColor;
						if (m_Timer == m_AnimTime)
						{
							m_BackTween.enabled = true;
							m_Timer = 0;
							m_eFlameFullStep = enuFlameFullStep.Idle;
						}
					}
					break;
				case enuFlameFullStep.Close:
					m_Timer++;
					if (m_Timer <= m_AnimTime)
					{
						SetColor.a -= m_AlphaSpeed_Back;
						m_Back.color = SetColor;
						if (m_Timer == m_AnimTime)
						{
							// Resetting writes alpha 0 exactly, clearing any rounding left by the
							// repeated subtraction.
							ResetFlamFull();
							m_Timer = 0;
							m_eFlameFullStep = enuFlameFullStep.Idle;
						}
					}
					break;
			}
		}
	}
}

/*
 * Plays one flash on an out light. Play resets the base sprite to its "0" name and starts a fade
 * on the overlay widget m_outLightW. Update then moves the overlay alpha in 0.2 steps per frame,
 * up to 1 and back to 0. At the peak the base sprite switches to its "1" name and keeps it after
 * the flash ends, while Reset returns it to "0".
 */
using UnityEngine;

namespace Dalnetro
{
	public class OutLightAni : MonoBehaviour
	{
		private enum eTextAniState
		{
			Idle,
			FadeIn,
			FadeOut
		}

		public UISprite m_outLight;

		public UISprite m_outLightW;

		public string m_sOutLight = "outLight";

		private OutLightAni.eTextAniState m_textAniState;

		private float m_currentAlpha;

		private bool m_bPlay;

		private void Update()
		{
			if (this.m_bPlay)
			{
				switch (this.m_textAniState)
				{
				case OutLightAni.eTextAniState.FadeIn:
					// Each direction takes about five frames. The step that would reach or pass 1
					// is replaced by snapping to exactly 1, so the sprite swap and the change to
					// FadeOut happen once.
					if (this.m_currentAlpha + 0.2f < 1f)
					{
						this.m_currentAlpha += 0.2f;
					}
					else
					{
						this.m_outLight.spriteName = this.m_sOutLight + "1";
						this.m_textAniState = OutLightAni.eTextAniState.FadeOut;
						this.m_currentAlpha = 1f;
					}
					this.SetAlpha();
					break;
				case OutLightAni.eTextAniState.FadeOut:
					if (this.m_currentAlpha - 0.2f > 0f)
					{
						this.m_currentAlpha -= 0.2f;
					}
					else
					{
						this.m_currentAlpha = 0f;
						this.m_bPlay = false;
						this.m_textAniState = OutLightAni.eTextAniState.Idle;
					}
					this.SetAlpha();
					break;
				}
			}
		}

		public void Play()
		{
			this.m_textAniState = OutLightAni.eTextAniState.FadeIn;
			this.m_outLight.spriteName = this.m_sOutLight + "0";
			this.m_currentAlpha = 0f;
			this.SetAlpha();
			this.m_bPlay = true;
		}

		public bool GetIsPlay()
		{
			return this.m_bPlay;
		}

		public void SetAlpha()
		{
			this.m_outLightW.alpha = this.m_currentAlpha;
		}

		public void Reset()
		{
			this.m_textAniState = OutLightAni.eTextAniState.Idle;
			this.m_outLight.spriteName = this.m_sOutLight + "0";
			this.m_currentAlpha = 0f;
			this.SetAlpha();
			this.m_bPlay = false;
		}
	}
}

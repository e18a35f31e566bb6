/*
 * Drives the free-spin overlay with a frame-counted state machine. FadeIn shows the free
 * background, frame and logo and cross-fades them against the normal frame, settling in OnFree;
 * FadeOut reverses the fade and ends in Idle, which hides the overlay and resets the clock.
 * PlayFlash tweens the logo for a set number of frames, then returns to OnFree.
 */
namespace Game46
{
	public class CFreeMgr : UnityEngine.MonoBehaviour
	{
		public CClock m_Clock;

		public CSpriteNumber m_FreeNum;

		public UIWidget m_FreeBG;

		public UIWidget m_NormalFrame;

		public UIWidget m_FreeFrame;

		public UIWidget m_FreeLogo;

		private CFreeMgr.enuStep m_eStep;

		private int m_iTick;

		private int m_iDuration;

		private float m_fPer;

		private int m_iFreeTimes;

		public void Reset()
		{
			this.SetStep(CFreeMgr.enuStep.Idle);
		}

		/// <summary>
		/// iDuration counts Update frames; the displayed count changes at once.
		/// </summary>
		public void FadeIn(int iFreeNum, int iDuration)
		{
			this.m_iDuration = iDuration;
			this.m_iFreeTimes = iFreeNum;
			this.m_FreeNum.SetNumber((long)this.m_iFreeTimes);
			this.SetStep(CFreeMgr.enuStep.FadeIn);
		}

		public void FadeOut(int iDuration)
		{
			this.m_iDuration = iDuration;
			this.SetStep(CFreeMgr.enuStep.FadeOut);
		}

		public void PlayClock()
		{
			this.m_Clock.Play();
		}

		public void StopClock()
		{
			this.m_Clock.Stop();
		}

		/// <summary>
		/// Stops at zero so the display never goes negative.
		/// </summary>
		public void MinusFreeTimes()
		{
			if (this.m_iFreeTimes > 0)
			{
				this.m_iFreeTimes--;
			}
			this.m_FreeNum.SetNumber((long)this.m_iFreeTimes);
		}

		public void PlayFlash(bool bTurbo)
		{
			// Frames to hold the flash: 100 normally, 60 in turbo.
			this.m_iDuration = ((!bTurbo) ? 100 : 60);
			this.SetStep(CFreeMgr.enuStep.Flash);
		}

		private void SetStep(CFreeMgr.enuStep eStep)
		{
			this.m_eStep = eStep;
			this.m_iTick = 0;
			switch (this.m_eStep)
			{
			case CFreeMgr.enuStep.Idle:
				this.m_FreeBG.gameObject.SetActive(false);
				this.m_FreeFrame.gameObject.SetActive(false);
				this.m_FreeLogo.gameObject.SetActive(false);
				this.m_Clock.Reset();
				break;
			case CFreeMgr.enuStep.FadeIn:
				this.m_FreeBG.gameObject.SetActive(true);
				this.m_FreeBG.alpha = 0f;
				this.m_FreeFrame.gameObject.SetActive(true);
				this.m_FreeFrame.alpha = 0f;
				this.m_FreeLogo.gameObject.SetActive(true);
				this.m_FreeLogo.alpha = 0f;
				this.m_fPer = 0f;
				break;
			case CFreeMgr.enuStep.FadeOut:
				this.m_fPer = 0f;
				break;
			case CFreeMgr.enuStep.Flash:
				// The two tweens differ only in their first value, chosen by whether the logo is
				// hidden.
				if (this.m_FreeLogo.alpha != 0f)
				{
					CWidgetTween.PlayAlpha(this.m_FreeLogo, 1f, 0.5f, 14, null);
				}
				else
				{
					CWidgetTween.PlayAlpha(this.m_FreeLogo, 0f, 0.5f, 14, null);
				}
				break;
			}
		}

		/// <summary>
		/// Alphas are applied before the end check, so the final fade frame shows m_fPer = 1 before
		/// the step changes.
		/// </summary>
		private void Update()
		{
			switch (this.m_eStep)
			{
			case CFreeMgr.enuStep.FadeIn:
				this.m_FreeBG.alpha = this.m_fPer;
				this.m_NormalFrame.alpha = 1f - this.m_fPer;
				this.m_FreeFrame.alpha = this.m_fPer;
				if (this.m_fPer >= 1f)
				{
					this.SetStep(CFreeMgr.enuStep.OnFree);
				}
				else
				{
					this.UpdatePer();
				}
				break;
			case CFreeMgr.enuStep.FadeOut:
				this.m_FreeBG.alpha = 1f - this.m_fPer;
				this.m_NormalFrame.alpha = this.m_fPer;
				this.m_FreeFrame.alpha = 1f - this.m_fPer;
				if (this.m_fPer >= 1f)
				{
					this.SetStep(CFreeMgr.enuStep.Idle);
				}
				else
				{
					this.UpdatePer();
				}
				break;
			case CFreeMgr.enuStep.Flash:
				if (this.m_iTick >= this.m_iDuration)
				{
					CWidgetTween.PlayAlpha(this.m_FreeLogo, 0.5f, 0f, 8, null);
					this.SetStep(CFreeMgr.enuStep.OnFree);
				}
				else
				{
					this.m_iTick++;
				}
				break;
			}
		}

		/// <summary>
		/// Example: with a 30-frame duration, tick 15 gives 0.5; at tick 30 the value is forced to
		/// exactly 1, which the &gt;= 1 checks rely on.
		/// </summary>
		private void UpdatePer()
		{
			this.m_iTick++;
			this.m_fPer = UnityEngine.Mathf.Lerp(0f, 1f, (float)this.m_iTick / (float)this.m_iDuration);
			if (this.m_iTick >= this.m_iDuration)
			{
				this.m_fPer = 1f;
			}
		}

		private enum enuStep
		{
			Idle,
			FadeIn,
			OnFree,
			FadeOut,
			Flash
		}
	}
}

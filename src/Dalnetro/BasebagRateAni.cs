/*
 * Animates one base's rate display. Play swaps the background to its lit sprite, shows the gold
 * number and starts a per-frame pulse in Update that scales the object up to 1.2 and back to 1,
 * and it can also fade the light number in and out. Start must run before Play or Reset, because
 * it looks up the three child widgets that those methods use. Reset swaps the background back and
 * hides the gold number, but it does not stop a pulse that is already running.
 */
using UnityEngine;

namespace Dalnetro
{
	public class BasebagRateAni : MonoBehaviour
	{
		private float m_currentSize;

		private bool m_bSizePlay;

		private bool m_bAlphaPlay;

		private int m_iSizeStep;

		private int m_iAlphaStep;

		private UISprite rateBG;

		private UIWidget m_rateGold;

		private UIWidget m_rateLight;

		public float m_alphaDuration = 5f;

		private float m_alphaTime;

		private float m_alphaClamp;

		private Vector2 m_runnerSize = Vector2.zero;

		private string rateBGNameFront = "rateBG";

		private void Start()
		{
			this.rateBG = base.gameObject.transform.Find("rateBG").GetComponent<UISprite>();
			this.m_rateGold = base.gameObject.transform.Find("RateNumG").GetComponent<UIWidget>();
			this.m_rateLight = base.gameObject.transform.Find("RateNumLight").GetComponent<UIWidget>();
		}

		private void Update()
		{
			if (this.m_bSizePlay)
			{
				// Step 0 grows by 0.05 per frame. The step that would reach or pass 1.2 is
				// replaced by snapping to exactly 1.2. Step 1 shrinks back the same way and snaps
				// to 1, and step 2 holds that size.
				if (this.m_iSizeStep == 0)
				{
					if (this.m_currentSize + 0.05f < 1.2f)
					{
						this.m_currentSize += 0.05f;
					}
					else
					{
						this.m_iSizeStep = 1;
						this.m_currentSize = 1.2f;
					}
				}
				else if (this.m_iSizeStep == 1)
				{
					if (this.m_currentSize - 0.05f > 1f)
					{
						this.m_currentSize -= 0.05f;
					}
					else
					{
						this.m_currentSize = 1f;
						this.m_iSizeStep = 2;
					}
				}
				else if (this.m_iSizeStep == 2)
				{
				}
				this.SetSize();
			}
			if (this.m_bAlphaPlay)
			{
				if (this.m_iAlphaStep == 0)
				{
					// Time advances one unit per frame. With m_alphaDuration 5, the fade-in
					// reaches exactly 1 on the fifth frame (5/5 clamps to 1, and SmoothStep at 1
					// returns its end value). The fade-out then takes another five frames down to
					// exactly 0.
					this.m_alphaTime += 1f;
					this.m_alphaClamp = Mathf.Clamp01(this.m_alphaTime / this.m_alphaDuration);
					this.m_rateLight.alpha = Mathf.SmoothStep(0f, 1f, this.m_alphaClamp);
					if (this.m_rateLight.alpha == 1f)
					{
						this.m_iAlphaStep = 1;
						this.m_alphaTime = 0f;
						this.m_alphaClamp = 0f;
					}
				}
				else if (this.m_iAlphaStep == 1)
				{
					this.m_alphaTime += 1f;
					this.m_alphaClamp = Mathf.Clamp01(this.m_alphaTime / this.m_alphaDuration);
					this.m_rateLight.alpha = Mathf.SmoothStep(1f, 0f, this.m_alphaClamp);
					if (this.m_rateLight.alpha == 0f)
					{
						this.m_bAlphaPlay = false;
					}
				}
			}
		}

		public void Play(bool isAlphaPlay = false)
		{
			this.rateBG.spriteName = this.rateBGNameFront + "1";
			this.m_rateGold.alpha = 1f;
			this.m_currentSize = 1f;
			this.SetSize();
			this.m_rateLight.alpha = 0f;
			this.m_alphaTime = 0f;
			this.m_alphaClamp = 0f;
			this.m_iSizeStep = 0;
			this.m_iAlphaStep = 0;
			this.m_bAlphaPlay = isAlphaPlay;
			this.m_bSizePlay = true;
		}

		public void Reset()
		{
			this.rateBG.spriteName = this.rateBGNameFront + "0";
			this.m_rateGold.alpha = 0f;
		}

		public void SetSize()
		{
			this.m_runnerSize.x = this.m_currentSize;
			this.m_runnerSize.y = this.m_currentSize;
			base.gameObject.transform.localScale = this.m_runnerSize;
		}
	}
}

/*
 * Animates a UI element whose alpha target is picked by currentType: a UISprite, UIWidget or
 * UIPanel on the same GameObject. Init must be called first, because it fetches the component that
 * every alpha and scale change goes through. FadeInPlay activates the object, zooms it from 1.4
 * down to 0.95 and back to 1, and fades alpha from 0 to 1. With isFadeOut set, the element then
 * holds for a given number of frames and fades out over three frames before deactivating itself.
 */
using UnityEngine;

namespace Dalnetro
{
	public class TextAni : MonoBehaviour
	{
		public enum AlphaType
		{
			UISprite,
			UIWidget,
			UIPanel
		}

		private enum eTextAniState
		{
			Idle,
			FadeIn,
			Wait,
			FadeOut
		}

		public TextAni.AlphaType currentType;

		private TextAni.eTextAniState m_textAniState;

		private UISprite m_sprite;

		private UIWidget m_widget;

		private UIPanel m_panel;

		private int m_iStep;

		private bool m_bPlay;

		private int m_iTick;

		private int m_iWaitShowTick = 15;

		private bool m_bFadeOut;

		private Vector2 m_testSize = Vector2.zero;

		private float m_endSize;

		private float m_currentSize;

		private float m_alphaDuration = 5f;

		private float m_alphaTime;

		private float m_alphaClamp;

		private float m_startAlpha;

		private float m_endAlpha = 1f;

		private float m_iSpeed = 0.1f;

		public void Init()
		{
			TextAni.AlphaType alphaType = this.currentType;
			if (alphaType != TextAni.AlphaType.UISprite)
			{
				if (alphaType != TextAni.AlphaType.UIWidget)
				{
					if (alphaType == TextAni.AlphaType.UIPanel)
					{
						this.m_panel = base.gameObject.GetComponent<UIPanel>();
					}
				}
				else
				{
					this.m_widget = base.gameObject.GetComponent<UIWidget>();
				}
			}
			else
			{
				this.m_sprite = base.gameObject.GetComponent<UISprite>();
			}
		}

		private void Update()
		{
			if (this.m_bPlay)
			{
				switch (this.m_textAniState)
				{
				case TextAni.eTextAniState.FadeIn:
					// Alpha reaches exactly 1 on the fifth frame. The zoom shrinks from 1.4 toward
					// 0.95 in 0.1 steps over about five frames, spends one frame setting the
					// target to 1, then snaps up to 1. The end check therefore first runs around
					// frame seven.
					this.m_alphaTime += 1f;
					this.m_alphaClamp = Mathf.Clamp01(this.m_alphaTime / this.m_alphaDuration);
					this.SetAlphaAni();
					if (this.m_iStep == 0)
					{
						if (this.m_currentSize - this.m_iSpeed > this.m_endSize)
						{
							this.m_currentSize -= this.m_iSpeed;
						}
						else
						{
							this.m_currentSize = this.m_endSize;
							this.m_iStep = 1;
						}
					}
					else if (this.m_iStep == 1)
					{
						this.m_endSize = 1f;
						this.m_iStep = 2;
					}
					else if (this.m_iStep == 2)
					{
						if (this.m_currentSize + this.m_iSpeed < this.m_endSize)
						{
							this.m_currentSize += this.m_iSpeed;
						}
						else
						{
							this.m_currentSize = this.m_endSize;
							// The end check needs alpha at its target. If alpha is not there yet,
							// step stays 2 and the check repeats on later frames. With a fade-out
							// requested, the element moves to Wait; otherwise play stops with the
							// element shown.
							if (((this.currentType == TextAni.AlphaType.UISprite && this.m_sprite.alpha == this.m_endAlpha) || (this.currentType == TextAni.AlphaType.UIWidget && this.m_widget.alpha == this.m_endAlpha) || (this.currentType == TextAni.AlphaType.UIPanel && this.m_panel.alpha == this.m_endAlpha && this.m_currentSize == this.m_endSize)) && this.m_bFadeOut)
							{
								this.m_textAniState = TextAni.eTextAniState.Wait;
							}
							else if (((this.currentType == TextAni.AlphaType.UISprite && this.m_sprite.alpha == this.m_endAlpha) || (this.currentType == TextAni.AlphaType.UIWidget && this.m_widget.alpha == this.m_endAlpha) || (this.currentType == TextAni.AlphaType.UIPanel && this.m_panel.alpha == this.m_endAlpha && this.m_currentSize == this.m_endSize)) && !this.m_bFadeOut)
							{
								this.m_bPlay = false;
							}
						}
					}
					this.SetSize();
					break;
				case TextAni.eTextAniState.Wait:
					// m_iTick starts at 0 from FadeInPlay and is compared for equality. The
					// fade-out therefore starts on frame number m_iWaitShowTick of the Wait state,
					// which is 15 by default.
					this.m_iTick++;
					if (this.m_iTick == this.m_iWaitShowTick)
					{
						this.FadeOutPlay();
					}
					break;
				case TextAni.eTextAniState.FadeOut:
					// FadeOutPlay sets a duration of 3 and an alpha change from 1 to 0. Alpha
					// reaches exactly 0 on the third frame, and the object is then deactivated.
					this.m_alphaTime += 1f;
					this.m_alphaClamp = Mathf.Clamp01(this.m_alphaTime / this.m_alphaDuration);
					this.SetAlphaAni();
					if ((this.currentType == TextAni.AlphaType.UISprite && this.m_sprite.alpha == this.m_endAlpha) || (this.currentType == TextAni.AlphaType.UIWidget && this.m_widget.alpha == this.m_endAlpha) || (this.currentType == TextAni.AlphaType.UIPanel && this.m_panel.alpha == this.m_endAlpha))
					{
						this.m_bPlay = false;
						base.gameObject.SetActive(false);
					}
					break;
				}
			}
		}

		/// <summary>
		/// Writes the eased alpha to the component chosen by currentType. SmoothStep eases both
		/// ends: during fade-in a clamp of 0.4 gives 3*0.16 - 2*0.064 = 0.352.
		/// </summary>
		public void SetAlphaAni()
		{
			TextAni.AlphaType alphaType = this.currentType;
			if (alphaType != TextAni.AlphaType.UISprite)
			{
				if (alphaType != TextAni.AlphaType.UIWidget)
				{
					if (alphaType == TextAni.AlphaType.UIPanel)
					{
						this.m_panel.alpha = Mathf.SmoothStep(this.m_startAlpha, this.m_endAlpha, this.m_alphaClamp);
					}
				}
				else
				{
					this.m_widget.alpha = Mathf.SmoothStep(this.m_startAlpha, this.m_endAlpha, this.m_alphaClamp);
				}
			}
			else
			{
				this.m_sprite.alpha = Mathf.SmoothStep(this.m_startAlpha, this.m_endAlpha, this.m_alphaClamp);
			}
		}

		/// <summary>
		/// Applies the same scale on x and y to the chosen component's transform. Converting the
		/// Vector2 to a Vector3 sets z to 0.
		/// </summary>
		public void SetSize()
		{
			this.m_testSize.x = this.m_currentSize;
			this.m_testSize.y = this.m_currentSize;
			TextAni.AlphaType alphaType = this.currentType;
			if (alphaType != TextAni.AlphaType.UISprite)
			{
				if (alphaType != TextAni.AlphaType.UIWidget)
				{
					if (alphaType == TextAni.AlphaType.UIPanel)
					{
						this.m_panel.transform.localScale = this.m_testSize;
					}
				}
				else
				{
					this.m_widget.transform.localScale = this.m_testSize;
				}
			}
			else
			{
				this.m_sprite.transform.localScale = this.m_testSize;
			}
		}

		/// <summary>
		/// Restarts from scratch on every call. tick is stored as the Wait length, and all timers
		/// and steps are zeroed, so any fade already running is replaced.
		/// </summary>
		public void FadeInPlay(bool isFadeOut = false, int tick = 15)
		{
			this.m_iWaitShowTick = tick;
			this.m_bFadeOut = isFadeOut;
			base.gameObject.SetActive(true);
			this.m_textAniState = TextAni.eTextAniState.FadeIn;
			this.m_currentSize = 1.4f;
			this.SetSize();
			this.m_endSize = 0.95f;
			this.m_alphaDuration = 5f;
			this.m_alphaClamp = 0f;
			this.m_alphaTime = 0f;
			this.m_startAlpha = 0f;
			this.m_endAlpha = 1f;
			this.m_iTick = 0;
			this.m_iStep = 0;
			this.m_bPlay = true;
		}

		public void SetWaitTick(int tick)
		{
			this.m_iWaitShowTick = tick;
		}

		/// <summary>
		/// Works only when currentType is UISprite, because only then does Init fill m_sprite.
		/// </summary>
		public void SetSpriteName(string name)
		{
			this.m_sprite.spriteName = name;
		}

		public bool GetIsPlay()
		{
			return this.m_bPlay;
		}

		public void FadeOutPlay()
		{
			this.m_textAniState = TextAni.eTextAniState.FadeOut;
			// The fade-out is shorter than the five-frame fade-in. It starts wherever the element
			// is, so a direct call also works without a prior fade-in.
			this.m_alphaDuration = 3f;
			this.m_alphaClamp = 0f;
			this.m_alphaTime = 0f;
			this.m_startAlpha = 1f;
			this.m_endAlpha = 0f;
			this.m_bPlay = true;
		}

		/// <summary>
		/// Sets alpha directly, with no animation, on the chosen component.
		/// </summary>
		public void SetAlpha(float alpha)
		{
			TextAni.AlphaType alphaType = this.currentType;
			if (alphaType != TextAni.AlphaType.UISprite)
			{
				if (alphaType != TextAni.AlphaType.UIWidget)
				{
					if (alphaType == TextAni.AlphaType.UIPanel)
					{
						this.m_panel.alpha = alpha;
					}
				}
				else
				{
					this.m_widget.alpha = alpha;
				}
			}
			else
			{
				this.m_sprite.alpha = alpha;
			}
		}

		/// <summary>
		/// Hides the object and sets its alpha to 0. While the GameObject is inactive, Update does
		/// not run until FadeInPlay activates it again.
		/// </summary>
		public void Reset()
		{
			this.m_bFadeOut = false;
			base.gameObject.SetActive(false);
			this.m_textAniState = TextAni.eTextAniState.Idle;
			this.SetAlpha(0f);
			this.m_iStep = 0;
			this.m_bPlay = true;
		}
	}
}

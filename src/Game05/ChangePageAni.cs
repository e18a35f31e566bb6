/*
 * Plays a page-change banner. Init caches the widget and the starting scales of the bg and text
 * sprites, and initialises the dragons. Ani1Play sends both dragons out. State 1 then grows bg up
 * to scale 1 and shrinks the text down to 1, each by speed per frame, while fading the text alpha
 * from startAlpha to 1 over alphaDuration frames. It stops once both scales sit at 1 and the alpha
 * passes 0.9. Reset hides the widget and restores scales, fade and dragons.
 */
using UnityEngine;

namespace Game05
{
	public class ChangePageAni : MonoBehaviour
	{
		private UIWidget textWidget;

		private int currentAniState;

		private float alphaTime;

		public float alphaDuration = 20f;

		/// <summary>
		/// Alpha the text sprite fades from and returns to on Reset.
		/// </summary>
		private float startAlpha = 0.2f;

		private float alphaClamp;

		private float currentBgSizeX;

		private float currentBgSizeY;

		private float currentTextSizeX;

		private float currentTextSizeY;

		private Vector3 bgSize = new Vector3(0f, 0f, 0f);

		private Vector3 resetBgSize = new Vector3(0f, 0f, 0f);

		private Vector3 textSize = new Vector3(0f, 0f, 0f);

		private Vector3 resetTextSize = new Vector3(0f, 0f, 0f);

		private bool isUpdate;

		[HideInInspector]
		public bool isAnimationPlay;

		public float speed = 0.05f;

		public PKDragon dragonL;

		public PKDragon dragonR;

		public UISprite text;

		public UISprite bg;

		public void Init()
		{
			this.textWidget = base.gameObject.GetComponent<UIWidget>();
			// Both dragons are used whenever either one is assigned.
			if (this.dragonL != null || this.dragonR != null)
			{
				this.dragonL.Init();
				this.dragonR.Init();
			}
			this.bgSize = this.bg.transform.localScale;
			this.resetBgSize = this.bgSize;
			this.textSize = this.text.transform.localScale;
			this.resetTextSize = this.textSize;
		}

		private void Update()
		{
			if (!this.isAnimationPlay)
			{
				return;
			}
			switch (this.currentAniState)
			{
			case 0:
				return;
			case 1:
				this.alphaTime += 1f;
				this.alphaClamp = Mathf.Clamp01(this.alphaTime / this.alphaDuration);
				this.text.alpha = Mathf.SmoothStep(this.startAlpha, 1f, this.alphaClamp);
				if (this.currentBgSizeX + this.speed < 1f)
				{
					this.currentBgSizeX += this.speed;
				}
				else
				{
					this.currentBgSizeX = 1f;
				}
				if (this.currentBgSizeY + this.speed < 1f)
				{
					this.currentBgSizeY += this.speed;
				}
				else
				{
					this.currentBgSizeY = 1f;
				}
				// A text scale that starts at or below 1 snaps to 1 on the first frame, as does a
				// background that starts at or above 1.
				if (this.currentTextSizeX - this.speed > 1f)
				{
					this.currentTextSizeX -= this.speed;
				}
				else
				{
					this.currentTextSizeX = 1f;
				}
				if (this.currentTextSizeY - this.speed > 1f)
				{
					this.currentTextSizeY -= this.speed;
				}
				else
				{
					this.currentTextSizeY = 1f;
				}
				this.fixSize();
				// This check follows fixSize, so the final clamped scales are written before
				// Ani1Stop clears isUpdate. With alphaDuration 20 the alpha first exceeds 0.9 on
				// frame 16: 0.2 + 0.8 × 0.896 ≈ 0.917.
				if (this.currentBgSizeX >= 1f && this.currentBgSizeY >= 1f && this.currentTextSizeX <= 1f && this.currentTextSizeY <= 1f && this.text.alpha > 0.9f)
				{
					this.isUpdate = false;
					this.Ani1Stop();
				}
				break;
			}
		}

		private void fixSize()
		{
			if (!this.isUpdate)
			{
				return;
			}
			this.bgSize.x = this.currentBgSizeX;
			this.bgSize.y = this.currentBgSizeY;
			this.bg.transform.localScale = this.bgSize;
			this.textSize.x = this.currentTextSizeX;
			this.textSize.y = this.currentTextSizeY;
			this.text.transform.localScale = this.textSize;
		}

		public void Ani1Play()
		{
			if (this.dragonL != null || this.dragonR != null)
			{
				this.dragonR.AniPlay();
				this.dragonL.AniPlay();
			}
			// Makes the whole widget visible; only the text sprite's own alpha fades.
			this.textWidget.alpha = 1f;
			this.isAnimationPlay = true;
			// Starts from bgSize and textSize, which fixSize keeps updating; Reset restores them
			// to the scales captured in Init.
			this.currentBgSizeX = this.bgSize.x;
			this.currentBgSizeY = this.bgSize.y;
			this.currentTextSizeX = this.textSize.x;
			this.currentTextSizeY = this.textSize.y;
			this.currentAniState = 1;
			this.isUpdate = true;
		}

		public void Ani1Stop()
		{
			this.currentAniState = 0;
			this.isUpdate = false;
			this.isAnimationPlay = false;
		}

		public void Reset()
		{
			this.textWidget.alpha = 0f;
			this.currentBgSizeX = this.resetBgSize.x;
			this.currentBgSizeY = this.resetBgSize.y;
			this.bgSize = this.resetBgSize;
			this.bg.transform.localScale = this.bgSize;
			this.text.alpha = this.startAlpha;
			this.alphaTime = 0f;
			this.alphaClamp = 0f;
			this.currentTextSizeX = this.resetTextSize.x;
			this.currentTextSizeY = this.resetTextSize.y;
			this.textSize = this.resetTextSize;
			this.text.transform.localScale = this.textSize;
			if (this.dragonL != null || this.dragonR != null)
			{
				this.dragonR.Reset();
				this.dragonL.Reset();
			}
		}
	}
}

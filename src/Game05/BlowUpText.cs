/*
 * Scales a UISprite object through frame-counted animation states chosen by currentAniState.
 * Ani1Play grows the scale toward 1 in state 1. For YouWin, Ani1Stop then hands over to state 3,
 * which creeps the scale to 1.1 before Ani3Stop ends it; for GameOver, Ani4Stop ends the run at 1.
 * Ani2Play jumps to 1.1 and blows the sprite up to 2 while fading it out. Reset hides the sprite
 * and restores the scale captured in Start.
 */
using UnityEngine;

namespace Game05
{
	public class BlowUpText : MonoBehaviour
	{
		public enum AniState
		{
			YouWin,
			GameOver
		}

		/// <summary>
		/// Picks the state-1 branch: YouWin continues into the settle state 3 on reaching scale 1,
		/// while GameOver ends there.
		/// </summary>
		public BlowUpText.AniState currentAni;

		private UISprite textSprite;

		/// <summary>
		/// 0 idle, 1 grow to 1, 2 blow up to 2 while fading, 3 settle from 1 to 1.1.
		/// </summary>
		private int currentAniState;

		private float currentSizeX;

		private float currentSizeY;

		private Vector3 textSize = new Vector3(0f, 0f, 0f);

		private Vector3 resetSize = new Vector3(0f, 0f, 0f);

		public float speed = 0.25f;

		private float firstMaxSixe = 1f;

		private float SecondMaxSixe = 2f;

		private float thirdMaxSixe = 1.1f;

		private float alphaTime;

		private float alphaDuration = 7f;

		private float alphaClamp;

		/// <summary>
		/// While false, fixSize leaves the transform alone.
		/// </summary>
		private bool isUpdate;

		[HideInInspector]
		public bool isAnimationPlay;

		public void Start()
		{
			this.textSprite = base.gameObject.GetComponent<UISprite>();
			// textSize doubles as the working scale that fixSize writes, so after one run it no
			// longer holds this captured scale; resetSize keeps the captured scale for Reset.
			this.textSize = base.gameObject.transform.localScale;
			this.resetSize = this.textSize;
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
				if (this.currentAni == BlowUpText.AniState.YouWin)
				{
					// The end test runs before the step, so the stop fires one frame after the
					// clamp reached 1. Ani1Stop switches to state 3, and the rest of this frame
					// rewrites scale 1.
					if (this.currentSizeX >= this.firstMaxSixe && this.currentSizeY >= this.firstMaxSixe)
					{
						this.isUpdate = false;
						this.Ani1Stop();
					}
					if (this.currentSizeX + this.speed < this.firstMaxSixe)
					{
						this.currentSizeX += this.speed;
					}
					else
					{
						this.currentSizeX = this.firstMaxSixe;
					}
					if (this.currentSizeY + this.speed < this.firstMaxSixe)
					{
						this.currentSizeY += this.speed;
					}
					else
					{
						this.currentSizeY = this.firstMaxSixe;
					}
				}
				if (this.currentAni == BlowUpText.AniState.GameOver)
				{
					if (this.currentSizeX >= 1f && this.currentSizeY >= 1f)
					{
						this.isUpdate = false;
						this.Ani4Stop();
					}
					if (this.currentSizeX + this.speed < 1f)
					{
						this.currentSizeX += this.speed;
					}
					else
					{
						this.currentSizeX = 1f;
					}
					if (this.currentSizeY + this.speed < 1f)
					{
						this.currentSizeY += this.speed;
					}
					else
					{
						this.currentSizeY = 1f;
					}
				}
				this.fixSize();
				break;
			case 2:
				// From 1.1 in 0.22 steps the scale hits 2 on the fifth frame. On the seventh frame
				// alphaTime reaches alphaDuration 7 and SmoothStep gives exactly 0, so the stop
				// fires at the start of the eighth frame.
				if (this.currentSizeX >= this.SecondMaxSixe && this.currentSizeY >= this.SecondMaxSixe && this.textSprite.alpha == 0f)
				{
					this.isUpdate = false;
					this.Ani2Stop();
				}
				// Counts frames, not seconds, so the fade length depends on the frame rate.
				this.alphaTime += 1f;
				this.alphaClamp = Mathf.Clamp01(this.alphaTime / this.alphaDuration);
				this.textSprite.alpha = Mathf.SmoothStep(1f, 0f, this.alphaClamp);
				if (this.currentSizeX + 0.22f < this.SecondMaxSixe)
				{
					this.currentSizeX += 0.22f;
				}
				else
				{
					this.currentSizeX = this.SecondMaxSixe;
				}
				if (this.currentSizeY + 0.22f < this.SecondMaxSixe)
				{
					this.currentSizeY += 0.22f;
				}
				else
				{
					this.currentSizeY = this.SecondMaxSixe;
				}
				this.fixSize();
				break;
			case 3:
				// From 1 in 0.006 steps the scale reaches the 1.1 cap after about 17 frames.
				if (this.currentSizeX >= this.thirdMaxSixe && this.currentSizeY >= this.thirdMaxSixe)
				{
					this.isUpdate = false;
					this.Ani3Stop();
				}
				if (this.currentSizeX + 0.006f < this.thirdMaxSixe)
				{
					this.currentSizeX += 0.006f;
				}
				else
				{
					this.currentSizeX = this.thirdMaxSixe;
				}
				if (this.currentSizeY + 0.006f < this.thirdMaxSixe)
				{
					this.currentSizeY += 0.006f;
				}
				else
				{
					this.currentSizeY = this.thirdMaxSixe;
				}
				this.fixSize();
				break;
			}
		}

		private void fixSize()
		{
			if (!this.isUpdate)
			{
				return;
			}
			this.textSize.x = this.currentSizeX;
			this.textSize.y = this.currentSizeY;
			base.gameObject.transform.localScale = this.textSize;
		}

		public void Ani1Play()
		{
			this.textSprite.alpha = 1f;
			this.isAnimationPlay = true;
			// Starts from textSize, which is the last scale written here; call Reset first to grow
			// from the scale captured in Start.
			this.currentSizeX = this.textSize.x;
			this.currentSizeY = this.textSize.y;
			this.currentAniState = 1;
			this.isUpdate = true;
		}

		public void Ani1Stop()
		{
			this.currentSizeX = this.firstMaxSixe;
			this.currentSizeY = this.firstMaxSixe;
			this.textSize.x = this.firstMaxSixe;
			this.textSize.y = this.firstMaxSixe;
			base.gameObject.transform.localScale = this.textSize;
			// Moves on to state 3 instead of ending, so a YouWin run continues to scale 1.1.
			this.currentAniState = 3;
			this.isUpdate = true;
		}

		public void Ani3Stop()
		{
			this.currentAniState = 0;
			this.isAnimationPlay = false;
		}

		public void Ani2Play()
		{
			// Clearing alphaTime restarts the fade; otherwise a second run would begin fully
			// transparent.
			this.alphaTime = 0f;
			this.alphaClamp = 0f;
			// Starts at 1.1, the scale state 3 ends on.
			this.currentSizeX = this.thirdMaxSixe;
			this.currentSizeY = this.thirdMaxSixe;
			this.textSize.x = this.thirdMaxSixe;
			this.textSize.y = this.thirdMaxSixe;
			base.gameObject.transform.localScale = this.textSize;
			this.currentAniState = 2;
			this.isAnimationPlay = true;
			this.isUpdate = true;
		}

		public void Ani2Stop()
		{
			this.currentAniState = 0;
			this.isUpdate = false;
			this.isAnimationPlay = false;
		}

		public void Ani4Stop()
		{
			this.currentAniState = 0;
			this.isUpdate = false;
			this.isAnimationPlay = false;
		}

		public void Reset()
		{
			// Leaves currentAniState and isAnimationPlay as they are.
			this.textSprite.alpha = 0f;
			this.textSize = this.resetSize;
			base.gameObject.transform.localScale = this.textSize;
		}
	}
}

/*
 * Fades a sprite in while growing its scale from 0 to 1, easing both with SmoothStep over a
 * duration counted in frames. FadeInPlay starts the animation, Update advances it one step per
 * frame, and once both sizes reach 1 FadeInFinished stops it. FadeInPlay does not clear time,
 * alpha or scale, so Reset must run before playing the animation again.
 */
using UnityEngine;

namespace Game39 {
	public class GameOverAni : MonoBehaviour {
		private UISprite textSprite;
		private int currentAniState;
		private float currentSizeX;
		private float currentSizeY;
		private float time;
		private float clamp;
		private bool isUpdate;
		private bool isAnimationPlay;
		public float speed = 0.25f;
		private Vector3 textSize = new Vector3(0.0f, 0.0f, 0.0f);
		private Vector3 resetSize = new Vector3(0.0f, 0.0f, 0.0f);
		/// <summary>
		/// Counted in Update calls, so a full fade takes seven frames.
		/// </summary>
		private float duration = 7f;

		public void Start() {
			this.textSprite = this.gameObject.GetComponent<UISprite>();
			this.textSize = this.gameObject.transform.localScale;
			this.resetSize = this.textSize;
		}

		private void Update() {
			if (!this.isAnimationPlay || this.currentAniState == 0)
				return;
			if (this.currentAniState == 1) {
				// Checked before the step, so the frame after time reaches 7 ends the fade. That
				// frame still sets alpha, but fixSize skips the scale.
				if ((double)this.currentSizeX >= 1.0 && (double)this.currentSizeY >= 1.0) {
					this.isUpdate = false;
					this.FadeInFinished();
				}
				this.time += 1f;
				this.clamp = Mathf.Clamp01(this.time / this.duration);
				// With time 1, clamp = 1/7 ≈ 0.143, and SmoothStep gives 3t² − 2t³ ≈ 0.055 for
				// scale and alpha alike.
				this.currentSizeX = Mathf.SmoothStep(0.0f, 1f, this.clamp);
				this.currentSizeY = Mathf.SmoothStep(0.0f, 1f, this.clamp);
				this.textSprite.alpha = Mathf.SmoothStep(0.0f, 1f, this.clamp);
				this.fixSize();
			}
		}

		private void fixSize() {
			if (!this.isUpdate)
				return;
			this.textSize.x = this.currentSizeX;
			this.textSize.y = this.currentSizeY;
			this.gameObject.transform.localScale = this.textSize;
		}

		public void FadeInPlay() {
			this.isAnimationPlay = true;
			// These starting sizes only feed the first finish check: if the captured scale is
			// already 1 or more, the first Update ends the fade at once.
			this.currentSizeX = this.textSize.x;
			this.currentSizeY = this.textSize.y;
			this.currentAniState = 1;
			this.isUpdate = true;
		}

		public void FadeInFinished() {
			this.isAnimationPlay = false;
			this.currentAniState = 0;
			this.isUpdate = false;
		}

		public bool GetFadeInIsPlay() {
			return this.isAnimationPlay;
		}

		public void Reset() {
			this.time = 0.0f;
			this.clamp = 0.0f;
			this.textSprite.alpha = 0.0f;
			this.textSize = this.resetSize;
			this.gameObject.transform.localScale = this.textSize;
		}
	}
}

/*
 * Draws a rate as a centred row of digit sprites with a matching glow sprite behind each one, and
 * pulses the object's scale. SetNum prefixes the number with "A" for SPIN or "X" for BONUS and
 * creates digit and glow children in pairs as needed. Update runs a frame-counted state machine:
 * state 1 grows the scale by addSpeed per frame up to 1.3, state 2 shrinks it by subtractSpeed
 * down to 1.0, and state 3 waits 30 frames. Stopping state 2 or 3 restores the scale that Init
 * captured, so Init should run before any animation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game39 {
	public class BonusRateAni : MonoBehaviour {
		//export
		public GameObject NumPrefab;
		public GameObject glowPrefab;

		private BonusIconAni.ImgType thisIconType = BonusIconAni.ImgType.SPIN;

		private float time;
		private int currentAniState;
		private float currentSizeX;
		private float currentSizeY;
		private bool isUpdate;
		[HideInInspector]
		public bool isAnimationPlay;
		/// <summary>
		/// Digit and glow lists stay the same length and share indexes, because SetNum only ever
		/// adds to both together.
		/// </summary>
		private List<BonusRateNum> currentRateNum = new List<BonusRateNum>();
		private List<BonusRateNum> currentglowNum = new List<BonusRateNum>();

		public float widthSpace = 25f;
		public string spriteNameFront = "rate_";
		private Vector3 textSize = new Vector3(0.0f, 0.0f, 0.0f);
		private Vector3 resetSize = new Vector3(1f, 1f, 1f);
		/// <summary>
		/// Steps are applied once per Update call, not scaled by frame time, so the pulse runs
		/// faster at higher frame rates.
		/// </summary>
		private float addSpeed = 0.12f;
		private float subtractSpeed = 0.15f;

		//function
		public void Init() {
			this.textSize = this.gameObject.transform.localScale;
			this.resetSize = this.textSize;
		}

		private void Update() {
			if (!this.isAnimationPlay)
				return;
			if (this.currentAniState == 0) {
				// The idle state only keeps the state-3 frame counter at zero.
				this.time = 0.0f;
			} else {
				if (this.currentAniState == 1) {
					// The limit check comes before the step, so the frame after 1.3 is reached
					// stops the growth. Starting from 1.0: 1.12, 1.24, then 1.36 is not below 1.3,
					// so it clamps to 1.3. Ani1Stop does not change the state, so later frames
					// recompute 1.3 but fixSize skips them until Ani2Play.
					if (this.currentSizeX >= 1.29999995231628 && this.currentSizeY >= 1.29999995231628) {
						this.isUpdate = false;
						this.Ani1Stop();
					}
					if ((double)this.currentSizeX + (double)this.addSpeed < 1.29999995231628) {
						this.currentSizeX += this.addSpeed;
					} else {
						this.currentSizeX = 1.3f;
					}
					if ((double)this.currentSizeY + (double)this.addSpeed < 1.29999995231628) {
						this.currentSizeY += this.addSpeed;
					} else {
						this.currentSizeY = 1.3f;
					}
					this.fixSize();
				} else if (this.currentAniState == 2) {
					// Reaching 1.0 calls Ani2Stop, which leaves state 2 and snaps the scale back
					// to resetSize.
					if (this.currentSizeX <= 1.0 && this.currentSizeY <= 1.0) {
						this.isUpdate = false;
						this.Ani2Stop();
					}
					if ((double)this.currentSizeX - (double)this.subtractSpeed > 1.0) {
						this.currentSizeX -= this.subtractSpeed;
					} else {
						this.currentSizeX = 1f;
					}
					if ((double)this.currentSizeY - (double)this.subtractSpeed > 1.0) {
						this.currentSizeY -= this.subtractSpeed;
					} else {
						this.currentSizeY = 1f;
					}
					this.fixSize();
				} else {
					if (this.currentAniState != 3)
						return;
					// Counts Update calls, so the hold ends after 31 frames, when time exceeds 30.
					this.time += 1f;
					if (this.time <= 30.0)
						return;
					this.Ani2Stop();
				}
			}
		}

		private void fixSize() {
			// Only x and y are written; z keeps the value textSize already had.
			if (!this.isUpdate)
				return;
			this.textSize.x = this.currentSizeX;
			this.textSize.y = this.currentSizeY;
			this.gameObject.transform.localScale = this.textSize;
		}

		public void Ani1Play() {
			this.isAnimationPlay = true;
			// Growth starts from the current textSize, which equals resetSize after Init or Reset.
			this.currentSizeX = this.textSize.x;
			this.currentSizeY = this.textSize.y;
			this.currentAniState = 1;
			this.isUpdate = true;
		}

		public void Ani1Stop() {
			this.time = 0.0f;
			this.isUpdate = false;
		}

		public void Ani2Play() {
			this.currentAniState = 2;
			this.isUpdate = true;
		}

		public void Ani2Stop() {
			this.currentAniState = 0;
			this.isUpdate = false;
			this.isAnimationPlay = false;
			this.Reset();
		}

		public void Reset() {
			this.textSize = this.resetSize;
			this.gameObject.transform.localScale = this.textSize;
		}

		/// <summary>
		/// Uses the digit list's count for the glow list as well, which relies on both lists having
		/// equal length.
		/// </summary>
		public void MultupleNumReset() {
			for (int index = 0; index < this.currentRateNum.Count; ++index) {
				this.currentRateNum[index].ReSet();
				this.currentglowNum[index].ReSet();
			}
		}

		public void SetNum(long rate, BonusIconAni.ImgType iconType) {
			this.thisIconType = iconType;
			// For FREE_GAME and MINI_GAME the text stays empty, so nothing is laid out and earlier
			// digits are not touched here.
			string rateText = string.Empty;
			switch (this.thisIconType) {
			case BonusIconAni.ImgType.SPIN:
				// For example, rate 25 gives "A25", three characters and therefore three
				// digit/glow pairs.
				rateText = "A" + rate;
				break;
			case BonusIconAni.ImgType.BONUS:
				rateText = "X" + rate;
				break;
			}
			// Neither list is ever shortened; slots left over from a longer earlier number keep
			// their old text until they are reset.
			while (this.currentRateNum.Count < rateText.Length) {
				this.currentRateNum.Add(new BonusRateNum(NGUITools.AddChild(this.gameObject, this.NumPrefab), this.NumPrefab));
				this.currentglowNum.Add(new BonusRateNum(NGUITools.AddChild(this.gameObject, this.glowPrefab), this.glowPrefab));
			}
			// Centres the row on x = 0: for "A25" with widthSpace 25, the positions are -25, 0 and
			// 25.
			float x = (float)-(rateText.Length - 1.0) / 2f * this.widthSpace;
			for (int index = 0; index < rateText.Length; ++index) {
				this.currentRateNum[index].SetPosX(x);
				this.currentglowNum[index].SetPosX(x);
				x += this.widthSpace;
				// Each character selects a sprite by name, for example "rate_A", "rate_2" and
				// "rate_5".
				this.currentRateNum[index].SetText(this.spriteNameFront + rateText.Substring(index, 1));
				if (this.thisIconType == BonusIconAni.ImgType.SPIN) {
					this.currentglowNum[index].SetText("iconGlow_" + rateText.Substring(index, 1));
				} else if (this.thisIconType == BonusIconAni.ImgType.BONUS) {
					this.currentglowNum[index].SetText("coinGlow_" + rateText.Substring(index, 1));
				}
				this.currentRateNum[index].RePlay();
				this.currentglowNum[index].RePlay();
			}
		}
	}
}

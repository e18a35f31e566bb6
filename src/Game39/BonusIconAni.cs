/*
 * Manages a bonus icon and its rate number. Init looks up the "Icon", "MaryIconRate" and
 * "IconRateNum" children by name and caches their components, so it must run before any other
 * method. Setting a rate clears the old digits and hands the number and this icon's type to
 * BonusRateAni. RateAniPlay plays the number's Animation only for SPIN and BONUS icons.
 */
using System;
using UnityEngine;

namespace Game39 {
	public class BonusIconAni : MonoBehaviour {
		public enum ImgType {
			FREE_GAME,
			MINI_GAME,
			BONUS,
			SPIN
		}

		private UISprite NumUISprite;

		public UISprite maryIconFrame1;
		public BonusIconAni.ImgType iconType = BonusIconAni.ImgType.SPIN;
		private UIWidget iconWidget;
		private BonusRateAni iconRateAni;
		private Animation rateAni;
		private ObjAlphaManager alphaMgr;
		[HideInInspector]
		public bool isAnimationPlay;

		public void Init() {
			// Transform.Find returns null when a child of that name is missing, so GetComponent
			// would then throw here.
			this.iconWidget = base.transform.Find("Icon").GetComponent<UIWidget>();
			this.iconRateAni = base.transform.Find("MaryIconRate").GetComponent<BonusRateAni>();
			this.alphaMgr = this.iconRateAni.transform.GetComponent<ObjAlphaManager>();
			this.rateAni = this.iconRateAni.transform.Find("IconRateNum").GetComponent<Animation>();
		}

		public void SetIconWidgetAlpha(float alphaValue) {
			this.iconWidget.alpha = alphaValue;
		}

		public void SetRate(long rate) {
			// A zero or negative rate leaves whatever digits were shown before; SetNum itself does
			// no such check.
			if (rate <= 0L)
				return;
			this.SetNum(rate);
		}

		public void SetNum(long rate) {
			// Clears the digits before the new number is laid out, because BonusRateAni.SetNum
			// only rewrites as many slots as the new text has characters.
			this.Reset();
			this.iconRateAni.SetNum(rate, this.iconType);
		}

		public void RateAlphaFadeInPlay() {
			this.alphaMgr.FadeInPlay(null);
		}

		public void RateAlphaFadeOutPlay() {
			this.alphaMgr.FadeOutPlay(null);
		}

		public void RateAniPlay() {
			// FREE_GAME and MINI_GAME icons return without playing anything.
			if (this.iconType == BonusIconAni.ImgType.SPIN) {
				this.rateAni.Play();
			} else {
				if (this.iconType != BonusIconAni.ImgType.BONUS)
					return;
				this.rateAni.Play();
			}
		}

		public void MaryIconFrame1IsActive(bool isActive) {
			if (this.maryIconFrame1 == null)
				return;
            // Hides the frame through alpha, so its GameObject stays active.
            this.maryIconFrame1.alpha = (isActive ? 1 : 0);
        }

		public void Reset() {
			this.iconRateAni.MultupleNumReset();
		}
	}
}

/*
 * Shows a rate as a centred row of digit sprites and sends the object along a JumpAni curve. When
 * the jump ends, its callback runs FinishPlay, which resets the digits and clears the flag that
 * GetIsPlayAni reports. Init must run first because it replaces the inspector's jumpAni with the
 * JumpAni on this same object.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game39 {
	public class IconRateAni : MonoBehaviour {
		public GameObject NumPrefab;
		public JumpAni jumpAni;
		public BonusIconAni.ImgType currentIconType = BonusIconAni.ImgType.SPIN;
		private bool isPlayAni;
		private List<BonusRateNum> currentRateNum = new List<BonusRateNum>();
		public float widthSpace = 25f;
		public string spriteNameFront = "rate_";

		public void Init() {
			this.jumpAni = this.gameObject.GetComponent<JumpAni>();
		}

		public void IconRateAniPlay(int rate, Vector3 startPosValue, BonusIconAni.ImgType iconType, int index) {
			this.isPlayAni = true;
			this.currentIconType = iconType;
			// Must follow the icon type assignment, because SetNum chooses its "A" or "X" prefix
			// from currentIconType.
			this.SetNum(rate);
			// The index only chooses the curve shape inside JumpAni.Play.
			this.jumpAni.Play(startPosValue, index, new JumpAni.onFinished(this.FinishPlay));
		}

		public void FinishPlay() {
			this.isPlayAni = false;
			this.Reset();
		}

		public bool GetIsPlayAni() {
			return this.isPlayAni;
		}

		public void Reset() {
			this.MultupleNumReset();
		}

		public void MultupleNumReset() {
			for (int index = 0; index < this.currentRateNum.Count; ++index)
				this.currentRateNum[index].ReSet();
		}

		public void SetNum(int rate) {
			string rateText = string.Empty;
			// Other icon types leave the text empty, so no digits are created or placed.
			switch (this.currentIconType) {
			case BonusIconAni.ImgType.SPIN:
				rateText = "A" + rate;
				break;
			case BonusIconAni.ImgType.BONUS:
				rateText = "X" + rate;
				break;
			}
			// The list only grows, so digits from a longer earlier number stay until
			// MultupleNumReset runs.
			while (this.currentRateNum.Count < rateText.Length)
				this.currentRateNum.Add(new BonusRateNum(NGUITools.AddChild(this.gameObject, this.NumPrefab), this.NumPrefab));
			// For example, "X5" with widthSpace 25 places its two digits at -12.5 and 12.5.
			float x = (float)-(rateText.Length - 1.0) / 2f * this.widthSpace;
			for (int index = 0; index < rateText.Length; ++index) {
				this.currentRateNum[index].SetPosX(x);
				x += this.widthSpace;
				this.currentRateNum[index].SetText(this.spriteNameFront + rateText.Substring(index, 1));
				this.currentRateNum[index].RePlay();
			}
		}
	}
}

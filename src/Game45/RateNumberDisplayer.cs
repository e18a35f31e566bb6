/*
 * Shows a rate number with three digit sprites. showNumber hides the old value and applies the new
 * one 15 frames later, after which x, d10 and d1 appear one by one every other frame.
 * fastColorChange flashes them red and white while an effect object is shown.
 */
using UnityEngine;

namespace Game45
{
	public class RateNumberDisplayer : MonoBehaviour
	{

		public DigitAnimateSprite x;

		public DigitAnimateSprite d10;

		public DigitAnimateSprite d1;

		private int currentNumber;

		private int counter;

		private int type;

		private Vector3 normalPosition = new Vector3 (30, 0, 0);
		private Vector3 middlePosition = new Vector3 (12, 0, 0);

		private bool sd;

		public GameObject effect;

		private int miraiNumber;

		private bool mirai;

		private int sdcount;

		// Use this for initialization
		void Start ()
		{
			this.d10.donshowWhenZero = true;
		}
	
		// Update is called once per frame
		void Update ()
		{

			if (this.mirai) {
				this.sdcount++;
				if (this.sdcount == 15) {
					this.setNumber (this.miraiNumber);
					this.mirai = false;
				}
			}

			if (this.type == 0) {
				return;
			} else if (this.type == 1) {
				this.sd = !this.sd;
				if (this.sd) {
					this.counter++;
					if (this.counter == 1) {
						this.x.appear ();
					} else if (this.counter == 2) {
						this.d10.appear ();
					} else {
						this.d1.appear ();
						this.type = 0;
					}
				}

			} else if (this.type == 2) {
				this.sd = !this.sd;
				// currentNumber still holds the old value here. For 0 or 1 nothing was shown, so
				// the sequence ends on its first step.
				if (this.sd) {
					this.counter++;
					if (this.counter == 1 && this.currentNumber > 1) {
						this.d1.vanish ();
					} else if (this.counter == 2 && this.currentNumber > 1) {
						this.d10.vanish ();
					} else {
						if (this.currentNumber > 1) {
							this.x.vanish ();
						}
						this.type = 0;
					}
				}

			} else if (this.type == 3) {
				// Colours toggle every third frame, starting with red. The flash ends at frame 58,
				// leaving all three sprites white and the effect hidden.
				if (this.counter % 3 == 0) {
					this.sd = !this.sd;
					if (this.sd) {
						this.x.mainSprite.color = Color.red;
						this.d10.mainSprite.color = Color.red;
						this.d1.mainSprite.color = Color.red;
					} else {
						this.x.mainSprite.color = Color.white;
						this.d10.mainSprite.color = Color.white;
						this.d1.mainSprite.color = Color.white;
					}
				}
				this.counter++;
				if (this.counter >= 58) {

					this.x.mainSprite.color = Color.white;
					this.d10.mainSprite.color = Color.white;
					this.d1.mainSprite.color = Color.white;

					this.effect.SetActive (false);
					this.type = 0;
				}
			}
		}

		public void showNumber (int imiraiNumber)
		{
			
			this.miraiNumber = imiraiNumber;
			this.sdcount = 0;
			this.vanishNumber ();
			this.mirai = true;
		}

		void setNumber (int icurrentNumber)
		{
			this.currentNumber = icurrentNumber;

			// 0 and 1 are not shown and cannot be flashed.
			if (this.currentNumber <= 1) {
				return;
			}
			int ten = System.Convert.ToInt16 (System.Math.Floor (this.currentNumber / 10d));

			// Only d1 is placed: x=30 when there is a tens digit, x=12 when d10 is blank. For
			// example, 7 puts d1 at 12.
			if (ten > 0) {
				this.d1.transform.localPosition = this.normalPosition;
			} else {
				this.d1.transform.localPosition = this.middlePosition;
			}


			int last = this.currentNumber % 10;
			this.d10.setNumber (ten);
			this.d1.setNumber (last);
			this.counter = 0;
			this.sd = false;
			this.type = 1;
		}

		public void vanishNumber ()
		{
			this.counter = 0;
			this.sd = false;
			this.type = 2;
		}

		public void fastColorChange ()
		{
			if (this.currentNumber == 0 || this.currentNumber == 1)
				return;
			this.counter = 0;
			this.sd = false;
			this.effect.SetActive (true);
			this.type = 3;

		}
	}
}

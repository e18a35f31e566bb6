/*
 * Animates rate numbers built from three digit sprites. DigitAnimateSprite drives one UISprite
 * through per-frame modes chosen by its type field: 0 idle, 1 grow-in, 2 shrink-out, 3 yellow
 * bobbing. NewRateNumberDisplayer owns three of them (x, d10 and d1) plus a background. Its
 * showNumber starts a vanish and waits 15 frames. It then splits the new value into tens and ones,
 * places the sprites and makes them appear one by one, every other frame. fastColorChange later
 * turns the shown digits yellow and slides them sideways.
 */
using UnityEngine;

namespace Game45
{
	public class DigitAnimateSprite : MonoBehaviour
	{
		public string head = string.Empty;

		public UISprite mainSprite;

		private int counter;

		private int type;

		public int fixWidth;

		public int fixHeight;

		private float cw;

		private float ch;

		public bool donshowWhenZero;

		private Vector3 position;

		private float degree;

		private int yellowWidth = 40;

		private int yellowHeight = 50;

		public int upbase;

		private int currentNumber;

		private bool yellowUp;

		// Use this for initialization
		void Start ()
		{
			// Records the authored size as the resting size, which grow-in ends at and which
			// setYellow and setWhite restore, then hides the sprite until appear is called.
			this.fixWidth = this.mainSprite.width;
			this.fixHeight = this.mainSprite.height;

			this.mainSprite.alpha = 0;
		}
	
		// Update is called once per frame
		void Update ()
		{
			if (this.type == 0) {
				return;
			} else if (this.type == 1) {
				// Grow-in trace after appear (cw=2): frames 1-9 add 5 each, reaching 47. Frames
				// 10-19 multiply by 0.8 but never go below the resting size. Frame 20 snaps to the
				// resting size and returns to idle. Alpha rises 0.05 per frame, so it reaches 1 by
				// frame 20.
				this.counter++;
				this.mainSprite.alpha += 0.05f;
				if (this.mainSprite.alpha > 1) {
					this.mainSprite.alpha = 1;
				}

				if (this.counter < 10) {
					this.cw += 5;
					this.ch += 5;
				} else if (this.counter < 20) {
					this.cw *= 0.8f;
					this.ch *= 0.8f;
					if (this.cw < this.fixWidth) {
						this.cw = this.fixWidth;
					}
					if (this.ch < this.fixHeight) {
						this.ch = this.fixHeight;
					}
				} else {
					this.cw = this.fixWidth;
					this.ch = this.fixHeight;
					this.type = 0;
				}

				this.mainSprite.width = (int)this.cw;
				this.mainSprite.height = (int)this.ch;
			} else if (this.type == 2) {
				// Shrink-out is a 3-frame swell of +5, then a shrink of 0.8 per frame. Alpha falls
				// 0.08 per frame and is clamped at 0 on the 13th frame. At frame 20 the size
				// becomes 2x2 and the mode returns to idle.
				this.counter++;
				this.mainSprite.alpha -= 0.08f;
				if (this.mainSprite.alpha < 0) {
					this.mainSprite.alpha = 0;
				}

				if (this.counter < 4) {
					this.cw += 5;
					this.ch += 5;
				} else if (this.counter < 20) {
					this.cw *= 0.8f;
					this.ch *= 0.8f;
				} else {
					this.cw = 2;
					this.ch = 2;
					this.type = 0;
				}

				this.mainSprite.width = (int)this.cw;
				this.mainSprite.height = (int)this.ch;

			} else if (this.type == 3) {
				// Yellow mode grows the sprite by 4 per frame until its width reaches 40, then
				// fixes it at 40x50. This mode has no end state; the sprite keeps bobbing until
				// another call changes type.
				if (this.yellowUp) {
					this.mainSprite.width += 4;
					this.mainSprite.height += 4;

					if (this.mainSprite.width >= this.yellowWidth) {
						this.mainSprite.width = this.yellowWidth;
						this.mainSprite.height = this.yellowHeight;
						this.yellowUp = false;
					}
				}
				// upbase climbs to 10 over ten frames, so the bob of amplitude 5 (degree advancing
				// 0.35 radians per frame) drifts up to centre on y=10 instead of jumping there.
				if (this.upbase < 10) {
					this.upbase++;
				}

				this.position = this.mainSprite.transform.localPosition;
				this.position.y = (float)(5 * System.Math.Sin (this.degree)) + this.upbase;
				this.mainSprite.transform.localPosition = this.position;

				this.degree += 0.35f;

			}
		}

		public void appear ()
		{
			// Restarts from a 2x2 transparent sprite at local y=0, which also undoes any vertical
			// offset left by yellow mode.
			this.cw = 2;
			this.ch = 2;

			this.mainSprite.width = (int)this.cw;
			this.mainSprite.height = (int)this.ch;
			this.mainSprite.alpha = 0;

			this.position = this.mainSprite.transform.localPosition;
			this.position.y = 0;
			this.mainSprite.transform.localPosition = this.position;

			this.counter = 0;
			this.type = 1;
		}

		public void vanish ()
		{

			// Starts shrink-out from the current size at full opacity, whatever mode the sprite
			// was in.
			this.cw = this.mainSprite.width;
			this.ch = this.mainSprite.height;
			this.mainSprite.alpha = 1;
			this.counter = 0;
			this.type = 2;
		}

		public void setNumber (int number)
		{

			// With donshowWhenZero set, a zero uses head alone as the sprite name instead of head
			// followed by 0. currentNumber still records 0 for setYellow and setWhite.
			if (this.donshowWhenZero && number == 0) {
				this.mainSprite.spriteName = this.head + string.Empty;
			} else {
				this.mainSprite.spriteName = this.head + number + string.Empty;	
			}
			this.currentNumber = number;

		}

		public void setYellow (bool isx)
		{
			// Restores the resting size before switching to the y-prefixed sprite ("yx" or "y"
			// plus the last number) and starts yellow mode from the bottom of its rise.
			this.mainSprite.width = this.fixWidth;
			this.mainSprite.height = this.fixHeight;
			if (isx) {
				this.mainSprite.spriteName = "yx";
			} else {
				this.mainSprite.spriteName = "y" + this.currentNumber;
			}
			
			this.yellowUp = true;
			this.degree = 0;
			this.upbase = 0;
			this.type = 3;
		}

		public void setWhite (bool isx)
		{
			// Stops any running mode and shows the b-prefixed sprite at resting size; unlike
			// appear, it leaves alpha and position as they are.
			this.type = 0;
			this.mainSprite.width = this.fixWidth;
			this.mainSprite.height = this.fixHeight;
			if (isx) {
				this.mainSprite.spriteName = "bx";
			} else {
				this.mainSprite.spriteName = "b" + this.currentNumber;
			}
		}
	}

	public class NewRateNumberDisplayer : MonoBehaviour
	{
		public DigitAnimateSprite x;
		public DigitAnimateSprite d10;
		public DigitAnimateSprite d1;

		public UISprite background;

		private int currentNumber;

		private int counter;

		private int type;

		/// <summary>
		/// Local x slots used by setNumber, from left to right: -31, -9 and 14.
		/// </summary>
		private Vector3 leftXPosition = new Vector3 (-31, 0, 0);
		private Vector3 left2DTenPosition = new Vector3 (-9, 0, 0);
		private Vector3 left2DOnePosition = new Vector3 (14, 0, 0);

		public bool atRightSide;

		private bool sd;

		private Vector3 dpx;
		private Vector3 dp10;
		private Vector3 dp1;

		/// <summary>
		/// miraiNumber holds the value passed to showNumber until the delay in Update applies it;
		/// mirai marks that the delay is running and sdcount counts its frames.
		/// </summary>
		private int miraiNumber;

		private bool mirai;

		private int sdcount;

		// Use this for initialization
		void Start ()
		{
			this.d10.donshowWhenZero = true;
			this.background.alpha = 0;
		}
	
		// Update is called once per frame
		void Update ()
		{
			// The pending value is applied on the 15th frame after showNumber. This gives the
			// vanish sequence, which steps every other frame, a head start before setNumber begins
			// the appear sequence.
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
				// sd flips each frame, so each step below runs every second frame. The order is x
				// (reset to the white x sprite), then d10, then d1 together with the background.
				this.sd = !this.sd;
				if (this.sd) {
					this.counter++;
					if (this.counter == 1) {
						this.x.setWhite (true);
						this.x.appear ();
					} else if (this.counter == 2) {
						this.d10.appear ();
					} else {
						this.background.alpha = 1;
						this.d1.appear ();
						this.type = 0;
					}
				}

			} else if (this.type == 2) {
				// Hides in reverse order (d1, d10, then x), one every second frame. currentNumber
				// still holds the previously shown value here. If that was 0 or 1, nothing was
				// shown, so the first step only hides the background and ends.
				this.sd = !this.sd;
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
						this.background.alpha = 0;
						this.type = 0;
					}
				}

			} else if (this.type == 3) {
				// Yellow mode runs every frame. x turns yellow on frame 1. The first digit follows
				// on frame 3 (d10 for two-digit values, otherwise d1), and d1 on frame 6 when
				// there are two digits. This mode has no end; it lasts until showNumber or
				// vanishNumber sets another type.
				this.counter++;

				this.dpx = this.x.transform.localPosition;
				this.dp10 = this.d10.transform.localPosition;
				this.dp1 = this.d1.transform.localPosition;
				if (this.counter == 1) {
					this.x.setYellow (true);
				} else if (this.counter == 3) {
					if (this.miraiNumber > 9) {
						this.d10.setYellow (false);
					} else {
						this.d1.setYellow (false);
					}
				} else if (this.counter == 6 && this.miraiNumber > 9) {
					this.d1.setYellow (false);
				}

				// Sprites move 2 units per frame for a limited number of frames: left when
				// atRightSide, right otherwise. On the right side x moves for 11 frames (22
				// units), d10 for 14 units and d1 for 2 units. On the left side those distances
				// are swapped between x and d1.
				if (this.atRightSide) {
					if (this.counter < 2) {
						this.dp1.x -= 2f;
					}
					if (this.counter < 8) {
						this.dp10.x -= 2f;
					}
					if (this.counter < 12) {
						this.dpx.x -= 2f;
					}
				} else {
					if (this.counter < 12) {
						this.dp1.x += 2f;
					}
					if (this.counter < 8) {
						this.dp10.x += 2f;
					}
					if (this.counter < 2) {
						this.dpx.x += 2f;
					}
				}





				this.x.transform.localPosition = this.dpx;


				// d10 keeps its place for single-digit values, since it shows no digit then.
				if (this.miraiNumber > 9) {
					this.d10.transform.localPosition = this.dp10;
				}
				this.d1.transform.localPosition = this.dp1;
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
			// Values 0 and 1 set nothing up, so nothing reappears after the vanish, and
			// fastColorChange ignores them.
			if (this.currentNumber <= 1) {
				return;
			}
			// Splits the value into tens and ones: 25 gives ten=2 and last=5. 7 gives ten=0, which
			// d10 shows as head alone because Start set donshowWhenZero.
			int ten = System.Convert.ToInt16 (System.Math.Floor (this.currentNumber / 10d));

			// On the right side d1 stays in the rightmost slot, and x takes d10's slot when there
			// is no tens digit. On the left side x stays leftmost, and a lone d1 moves into d10's
			// slot.
			if (this.atRightSide) {
				this.d1.transform.localPosition = this.left2DOnePosition;
				this.d10.transform.localPosition = this.left2DTenPosition;
				if (ten > 0) {
					this.x.transform.localPosition = this.leftXPosition;
				} else {
					this.x.transform.localPosition = this.left2DTenPosition;
				}


			} else {

				this.x.transform.localPosition = this.leftXPosition;
				if (ten > 0) {
					this.d10.transform.localPosition = this.left2DTenPosition;
					this.d1.transform.localPosition = this.left2DOnePosition;
				} else {
					this.d1.transform.localPosition = this.left2DTenPosition;	
				}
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
			this.type = 3;
		}
	}
}

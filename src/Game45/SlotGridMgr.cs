/*
 * Animates one slot cell as a two-sprite reel. frame0 is drawn at mainItemPosition and frame1 one
 * item height (104) above it, and MoveRelative wraps the pair each time frame0 moves a full item
 * down. Update runs the GridStatus states: 1 free spin, 2 slowing until the final icon is loaded,
 * 3 a decaying shake, 4 and 6 sprite-sequence movies, and 5 a short slide straight to the final
 * icon. 0 is idle, which NormalGameMgr detects by summing GridStatus over all cells.
 */
using UnityEngine;
using System;

namespace Game45
{
	public class SlotGridMgr : MonoBehaviour
	{
		public UISprite frame0;

		public UISprite frame1;

		public UISprite hokaMovie;

		public UISprite backLight;

		public bool noBox;

		private float m_Speed;

		private int animateCounter;

		private bool slowDown;

		/// <summary>
		/// Public so NormalGameMgr can sum it; 0 means idle.
		/// </summary>
		public int GridStatus;

		public int finalIcon;

		private int frame0Icon;

		private int frame1Icon;

		private float halfPosition;

		private int tempr;

		private bool toFinalSignal;

		private bool finalChanged;

		private float m_ItemSize = 104;

		private float Accelerator = 4f;

		private Vector3 mainItemPosition = Vector3.zero;

		private Vector3 subItemPosition = Vector3.zero;

		private double degree;

		private string iconHead = string.Empty;

		private void setupCurrentIcon ()
		{
			// Maps finalIcon 0 to 7 to the prefix of its movie sprite names; any other value keeps
			// the previous prefix.
			if (this.finalIcon == 0)
				this.iconHead = "shield_";
			else if (this.finalIcon == 1)
				this.iconHead = "wallet_";
			else if (this.finalIcon == 2)
				this.iconHead = "cross_";
			else if (this.finalIcon == 3)
				this.iconHead = "baron_";
			else if (this.finalIcon == 4)
				this.iconHead = "bishop_";
			else if (this.finalIcon == 5)
				this.iconHead = "MaryAnn_";
			else if (this.finalIcon == 6)
				this.iconHead = "RobinHood_";
			else if (this.finalIcon == 7)
				this.iconHead = "box_";
		}

		public void Reset ()
		{
			// Hides the movie overlay and back light and gives frame1 a random icon from 0 to 5
			// (Random.Range excludes its int maximum). It then returns the strip to rest with
			// frame0 showing frame0Icon.
			this.hokaMovie.alpha = 0;
			this.frame1.alpha = 1;
			this.frame1Icon = UnityEngine.Random.Range (0, 6);
			this.frame0.spriteName = this.frame0Icon + string.Empty;

			this.frame1.spriteName = this.frame1Icon + string.Empty;

			this.m_Speed = 1;
			this.mainItemPosition = Vector3.zero;

			this.backLight.gameObject.SetActive (false);

			this.MoveRelative ();
		}

		public void directSetFrame (int icon)
		{
			this.frame0Icon = icon;
			this.frame0.spriteName = this.frame0Icon + string.Empty;
			this.frame0.alpha = 1;
		}

		public void directSetFrameByFinal ()
		{
			this.frame0Icon = this.finalIcon;
			this.frame0.spriteName = this.frame0Icon + string.Empty;
			this.frame0.alpha = 1;
		}


		void Awake ()
		{
			// frame0Icon must be set before Reset, which draws it.
			this.frame0Icon = UnityEngine.Random.Range (0, 6);
			this.halfPosition = this.m_ItemSize / 2;
			this.Reset ();
		}

		public void Spin ()
		{
			// Free spin starts at speed -15, so the strip first moves up briefly. Adding 4 per
			// frame, the speed reaches its cap of 45 on the 15th frame.
			this.toFinalSignal = false;
			this.finalChanged = false;
			this.m_Speed = -15;
			this.GridStatus = 1;
		}

		public void Spin2 ()
		{
			// Loads finalIcon into frame1 at once and marks the final as loaded, so MoveRelative
			// stops wrapping; status 5 then slides frame1 down into place.
			this.toFinalSignal = true;
			this.finalChanged = true;
			this.frame1.spriteName = this.finalIcon + string.Empty;
			this.MoveRelative ();

			this.m_Speed = 0;
			this.GridStatus = 5;
		}

		public void prepareComplement (int ifinalIcon)
		{
			// Shows frame1 alone with frame0 at rest, which leaves frame1 one item above the rest
			// position until Spin2 moves it down. The new icon is stored for Spin2.
			if (this.frame1 != null)
				this.frame1.alpha = 1;
			if (this.frame0 != null)
				this.frame0.alpha = 0;

			if (this.hokaMovie != null)
				this.hokaMovie.alpha = 0;
			mainItemPosition.y = 0;
			this.MoveRelative ();
			this.finalIcon = ifinalIcon;
		}

		public void Stop ()
		{
			// Only a cell in free spin can be stopped; any other state ignores the call.
			if (this.GridStatus != 1) {
				return;
			}
			this.GridStatus = 2;
		}

		public void playMovie ()
		{
			if (this.GridStatus != 0) {
				return;
			}

			this.animateCounter = 0;
			this.slowDown = false;
			this.GridStatus = 4;
		}

		public void playBonusMovie ()
		{
			// Only cells whose final icon is 7 and that are idle play the bonus movie.
			if (finalIcon != 7) {
				return;
			}

			if (this.GridStatus != 0) {
				return;
			}

			this.animateCounter = 0;
			this.slowDown = false;
			this.GridStatus = 6;
		}

		private void Shaking ()
		{
			// Damped bounce around -104, the position where frame1 is at rest. Speed shrinks by
			// 0.8 per call and degree advances 1 radian; from 5, the speed drops below 0.5 after
			// 11 calls.
			this.m_Speed *= 0.8f;
			this.mainItemPosition.y = (float)(-this.m_ItemSize + this.m_Speed * System.Math.Sin (this.degree));
			this.degree ++;
			this.MoveRelative ();
		}

		private void MoveRelative ()
		{

			// Wrap: once frame0 is a full item down, the strip moves back up by one item and
			// frame0 takes frame1's icon. The picture is unchanged while a new icon is loaded into
			// frame1. After finalChanged no more wraps happen, and the strip keeps moving down.
			if (this.mainItemPosition.y <= -this.m_ItemSize) {
				if (!this.finalChanged) {
					this.mainItemPosition.y += this.m_ItemSize;
					this.frame0Icon = this.frame1Icon;


					if (!this.toFinalSignal) {
						// The new icon always differs from the current frame1 icon; noBox limits
						// the draw to 0 to 6, leaving out 7.
						if (this.noBox) {
							do {
								this.tempr = UnityEngine.Random.Range (0, 7);
							} while (this.tempr == this.frame1Icon);
						} else {
							do {
								this.tempr = UnityEngine.Random.Range (0, 8);
							} while (this.tempr == this.frame1Icon);
						}
					} else {
						// When stopping was requested, the next icon is finalIcon, and degree
						// restarts so the shake begins at sin 0.
						this.degree = 0;
						this.tempr = this.finalIcon;
						this.finalChanged = true;
					}

					this.frame1Icon = this.tempr;

					if (this.frame0 != null) {
						this.frame0.spriteName = this.frame0Icon + string.Empty;
						this.frame0.alpha = 1;
					}

					if (this.frame1 != null)
						this.frame1.spriteName = this.frame1Icon + string.Empty;


				}//if
			}//if

			// frame1 sits one item above frame0.
			this.subItemPosition.y = this.mainItemPosition.y + this.m_ItemSize;
			if (this.frame0 != null)
				this.frame0.transform.localPosition = this.mainItemPosition;
			
			if (this.frame1 != null)
				this.frame1.transform.localPosition = this.subItemPosition;
		}

		// Update is called once per frame
		void Update ()
		{
			if (this.GridStatus == 0) {
				return;
			} else if (this.GridStatus == 1) {
				this.m_Speed += this.Accelerator;
				if (this.m_Speed > 45) {
					this.m_Speed = 45;
				}
				this.mainItemPosition.y -= this.m_Speed;
				this.MoveRelative ();

			} else if (this.GridStatus == 2) {
				// Status 2 slows by 0.8 per frame, down to a floor of 5, until the next wrap loads
				// finalIcon. It then keeps that speed until frame1 reaches rest and hands over to
				// the shake.
				if (this.finalChanged) {
					this.mainItemPosition.y -= this.m_Speed;
					this.MoveRelative ();
					if (this.mainItemPosition.y <= -this.m_ItemSize) {
						this.GridStatus = 3;
						this.Shaking ();
					}
				} else {
					this.toFinalSignal = true;
					this.m_Speed = this.m_Speed * 0.8f;
					if (this.m_Speed < 5) {
						this.m_Speed = 5;
					}
					this.mainItemPosition.y -= this.m_Speed;
					this.MoveRelative ();
				}
			} else if (this.GridStatus == 3) {
				this.Shaking ();
				if (this.m_Speed < 0.5f) {
					this.GridStatus = 0;
				}
			} else if (this.GridStatus == 4) {
				// Movie steps advance every second frame. Steps 1 to 29 show numbered sprites,
				// zero-padded below 10 (frame_05, then frame_12). Icons below 6 play on hokaMovie
				// over a hidden frame1; others play on frame1 itself. Steps 30 and 31 animate only
				// the back light, and step 32 hides it and returns to idle, about 64 frames in
				// all.
				this.slowDown = !this.slowDown;
				if (this.slowDown) {
					this.animateCounter++;
					if (this.animateCounter <= 29) {
						if (this.animateCounter == 1) {
							if (this.backLight != null) {
								this.backLight.gameObject.SetActive (true);
							}

							this.setupCurrentIcon ();
							if (this.finalIcon < 6) {
								if (this.frame1 != null) {
									this.frame1.alpha = 0;
								}
								if (this.hokaMovie != null) {
									this.hokaMovie.alpha = 1;
								}
							}


						}

						if (this.animateCounter < 10) {
							if (this.backLight != null) {
								this.backLight.spriteName = "frame_0" + this.animateCounter;
							}
							if (this.finalIcon < 6) {
								if (this.hokaMovie != null) {
									this.hokaMovie.spriteName = this.iconHead + "0" + this.animateCounter;
								}

							} else {
								if (this.frame1 != null) {
									this.frame1.spriteName = this.iconHead + "0" + this.animateCounter;
								}
							}
						} else {

							if (this.backLight != null) {
								this.backLight.spriteName = "frame_" + (this.animateCounter);
							}
							if (this.finalIcon < 6) {
								if (this.hokaMovie != null) {
									this.hokaMovie.spriteName = this.iconHead + (this.animateCounter);
								}
							} else {
								if (this.frame1 != null) {
									this.frame1.spriteName = this.iconHead + (this.animateCounter);
								}
							}
						}
					} else if (this.animateCounter < 32) {
						if (this.backLight != null) {
							this.backLight.spriteName = "frame_" + (this.animateCounter);
						}
					} else if (this.animateCounter == 32) {
						if (this.backLight != null) {
							this.backLight.gameObject.SetActive (false);	
						}

						this.GridStatus = 0;
					}//if
				}


			} else if (this.GridStatus == 5) {
				// Spin2 path: speed grows by 4 per frame up to halfPosition (52) until frame1
				// reaches rest, then the shake starts.
				this.m_Speed += this.Accelerator;
				if (this.m_Speed > this.halfPosition) {
					this.m_Speed = this.halfPosition;
				}
				this.mainItemPosition.y -= this.m_Speed;
				this.MoveRelative ();
				if (this.mainItemPosition.y <= -this.m_ItemSize) {
					this.GridStatus = 3;
					this.Shaking ();
				}
			} else if (this.GridStatus == 6) {
				// Bonus movie: 44 steps on frame1, one every second frame, with the same
				// zero-padded naming. It ends in idle, with frame1 still showing the last step's
				// sprite.
				this.slowDown = !this.slowDown;
				if (this.slowDown) {
					this.animateCounter++;
					if (this.animateCounter == 1) {
						this.setupCurrentIcon ();
					}

					if (this.animateCounter < 10) {
						if (this.frame1 != null) {
							this.frame1.spriteName = this.iconHead + "0" + this.animateCounter;
						}
					} else {

						if (this.frame1 != null) {
							this.frame1.spriteName = this.iconHead + (this.animateCounter);
						}
					}


					if (this.animateCounter == 44) {
						this.GridStatus = 0;
					}
				}
			}
		}
	}
}

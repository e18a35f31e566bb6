/*
 * Plays frame-by-frame sprite animations on NGUI UISprites. setInitAnimate stores the sprite names
 * and builds a change-point table, play or play2 starts playback, and an outside caller must call
 * tick once per step to move through the frames. play2 also cross-fades into a second sprite near
 * the end. A non-looping run raises m_funFinish and then hides or swaps the sprites.
 */
using UnityEngine;
using System.Collections.Generic;
namespace Game29
{
	public class CGameAnimate : MonoBehaviour
	{
		public delegate void FUNDEF_FunFinish (GameObject obj);
		/// <summary>
		/// In play2 mode, from this frame index onward, each frame step moves 0.25 alpha from the
		/// main sprite to the second one.
		/// </summary>
		private int m_AlphaIndex = 26;
		private List<float> m_aryChangePoint = new List<float> ();
		private string[] m_aryPictures;
		private bool m_bLoop;
		public bool m_bSize;
		public bool m_bPlaying;
		public bool m_bPlay2ing;
		private int m_iCurrentIndex;
		private int m_iTickCount;
		public int m_iAniKind;
		public float m_fSize;

		[SerializeField]public UISprite m_Sprite;

		private UISprite m_Wild;

		public event FUNDEF_FunFinish m_funFinish;


		/// <summary>
		/// Frame i gets a change point of i * ichangePoint ticks, counted from the start of
		/// playback. For example, 3 frames with ichangePoint 4 give points 0, 4 and 8.
		/// </summary>
		public void setInitAnimate (UISprite sprite, string[] bitmapDateSet, bool iloop, int ichangePoint, UISprite Wild = null)
		{
			m_Sprite = sprite;
			m_Wild = Wild;
			m_iCurrentIndex = 0;
			m_aryPictures = bitmapDateSet;
			setStatus (0);
			m_bLoop = iloop;
			// Change points are cleared and refilled, so calling this again replaces the earlier list.
			m_aryChangePoint.Clear ();
			for (int i = 0; i < m_aryPictures.Length; i++) {
				m_aryChangePoint.Add ((float)(i * ichangePoint));
			}
			m_bPlaying = false;
			m_bPlay2ing = false;
			m_iTickCount = 0;
		}

		public void setLoop (bool b)
		{
			m_bLoop = b;
		}

		public void setPicStr (string[] bitmapDateSet)
		{
			m_iCurrentIndex = 0;
			m_aryPictures = bitmapDateSet;
			setStatus (0);
			m_iTickCount = 0;
		}

		public void setSize (float size)
		{
			m_fSize = size;
			m_bSize = true;
		}

		/// <summary>
		/// Indices at or past the end of the array are ignored, and the current frame stays as it
		/// was.
		/// </summary>
		public void setStatus (int newStatus)
		{
			if (newStatus < this.m_aryPictures.Length) {
				this.m_Sprite.spriteName = this.m_aryPictures [newStatus];
				this.m_Sprite.MakePixelPerfect ();
				this.m_iCurrentIndex = newStatus;
			}
		}


		/// <summary>
		/// MakePixelPerfect first restores the sprite's native size, so scaling does not add up
		/// across frames. For example, a width of 100 with m_fSize 0.5 becomes 50, and the int cast
		/// drops any fraction.
		/// </summary>
		public void setStatusSize (int newStatus)
		{
			if (newStatus < this.m_aryPictures.Length) {
				this.m_Sprite.spriteName = this.m_aryPictures [newStatus];
				this.m_Sprite.MakePixelPerfect ();
				this.m_Sprite.width = (int)(this.m_Sprite.width * this.m_fSize);
				this.m_Sprite.height = (int)(this.m_Sprite.height * this.m_fSize);
				this.m_iCurrentIndex = newStatus;
			}
		}

		public void tick ()
		{
			if (this.m_bPlaying) {
				this.m_iTickCount++;
				// The tick count is only reset when a loop wraps, so it is compared against the
				// total change point. Frame 0's point is 0, so the first tick moves straight to
				// frame 1.
				if ((float)this.m_iTickCount >= this.m_aryChangePoint [this.m_iCurrentIndex]) {
					this.m_iCurrentIndex++;
					if (this.m_iCurrentIndex == this.m_aryPictures.Length) {
						if (this.m_bLoop) {
							this.m_iTickCount = 0;
							this.m_iCurrentIndex = 0;
							if (!this.m_bSize) {
								this.setStatus (this.m_iCurrentIndex);
							} else {
								this.setStatusSize (this.m_iCurrentIndex);
							}
						} else {
							// The callback runs before stop, so it still sees the sprite active.
							if (this.m_funFinish != null) {
								this.m_funFinish (base.gameObject);
							}
							this.stop ();
						}
					} else if (!this.m_bSize) {
						this.setStatus (this.m_iCurrentIndex);
					} else {
						this.setStatusSize (this.m_iCurrentIndex);
					}
				}
			}

			if (this.m_bPlay2ing) {
				this.m_iTickCount++;
				if ((float)this.m_iTickCount >= this.m_aryChangePoint [this.m_iCurrentIndex]) {
					this.m_iCurrentIndex++;
					if (this.m_iCurrentIndex == this.m_aryPictures.Length) {
						if (this.m_bLoop) {
							this.m_iTickCount = 0;
							this.m_iCurrentIndex = 0;
							if (!this.m_bSize) {
								this.setStatus (this.m_iCurrentIndex);
							} else {
								this.setStatusSize (this.m_iCurrentIndex);
							}
						} else {
							// The index equals the array length here, so this branch runs only for
							// a 30-frame set.
							if (this.m_iCurrentIndex == 30) {
								this.m_Sprite.alpha = 0;
								this.m_Wild.alpha = 1;
							}
							if (this.m_funFinish != null) {
								this.m_funFinish (base.gameObject);
							}
							this.stop2 ();
						}

					} else {
						// With 30 frames, the steps to indices 26 through 29 take the main alpha
						// from 1 down to 0.
						if (this.m_iCurrentIndex >= this.m_AlphaIndex) {
							this.m_Sprite.alpha -= 0.25f;
							this.m_Wild.alpha += 0.25f;
						}
						this.setStatus (this.m_iCurrentIndex);
					}
				}
			}

		}

		public void play ()
		{
			this.stop ();
			this.m_Sprite.alpha = 1;
			this.m_Sprite.gameObject.SetActive (true);
			if (m_Wild != null) {
				this.m_Wild.alpha = 0;
				this.m_Wild.gameObject.SetActive (false);
			}

			this.m_iTickCount = 0;
			this.m_iCurrentIndex = 0;
			this.m_bPlaying = true;
		}

		/// <summary>
		/// m_Wild is used without a null check, so setInitAnimate must have been given a second
		/// sprite before this is called.
		/// </summary>
		public void play2 (string strName)
		{
			this.stop ();
			this.m_Sprite.alpha = 1;
			this.m_Sprite.gameObject.SetActive (true);


			this.m_Wild.spriteName = strName;
			this.m_Wild.gameObject.SetActive (true);
			this.m_Wild.alpha = 0;

			 
			this.m_iTickCount = 0;
			this.m_iCurrentIndex = 0;
			this.m_bPlay2ing = true;
		}

		/// <summary>
		/// Clears both play flags and hides both sprites, but keeps the current frame index.
		/// </summary>
		public void stop ()
		{
			this.m_Sprite.alpha = 1;
			if (m_Wild != null) {
				this.m_Wild.alpha = 0;
				this.m_Wild.gameObject.SetActive (false);
			}
			this.m_Sprite.gameObject.SetActive (false);

			this.m_bPlaying = false;
			this.m_bPlay2ing = false;
			this.m_iTickCount = 0;
		}

		/// <summary>
		/// Ends play2 with only the second sprite showing, at full alpha.
		/// </summary>
		public void stop2 ()
		{
			this.m_Sprite.alpha = 0;
			this.m_Wild.alpha = 1;
			this.m_Sprite.gameObject.SetActive (false);

			this.m_Wild.gameObject.SetActive (true);

			this.m_bPlay2ing = false;
			this.m_iTickCount = 0;
		}

		public int getCurrentIndex ()
		{
			return this.m_iCurrentIndex;
		}
	}
}

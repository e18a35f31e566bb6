/*
 * Steps a UISprite through a list of sprite names frame by frame, advancing only on external tick
 * calls while playing. setInitAnimate sets the sprite and the frame timing, and setPicStr sets the
 * names. play or PlayFast starts the run, and tick switches frames, loops or stops, raising events
 * with the m_iNo given at setup. stop then shows or hides a resting frame according to the hide,
 * reset and inverse flags.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


namespace Torvarex {
	public class CAnimate : MonoBehaviour {
		public delegate void FUNDEF_FunFinish(int index);
		public event FUNDEF_FunFinish m_funFinish;
		public event FUNDEF_FunFinish m_funLoopFinish;
		public event FUNDEF_FunFinish m_funPot;
		public string sIconName = string.Empty;

		// 宣告
		private int m_iCurrentIndex;
		public String[] m_aryPictures;
		
		private bool m_bInverse		= false;	//逆順再生するか
		private bool m_Reset		= false;
		private bool m_bHide;		//再生後に非表示にするか
		private bool m_bLoop		= false;		//ループさせるか
		public bool m_bPlaying		= false;			//再生中か
		private int  m_iTickCount	= 0;
		private int m_iNo;

		public int 	m_iAniKind;	

		/// <summary>
		/// Tick count at which each frame index moves on; it must hold an entry for every picture
		/// index.
		/// </summary>
		private List<float> m_aryChangePoint = new List<float>();
		public bool m_bSize;//レアアニメーション又は初めからサイズ変更したい場合 true
		private bool m_bEx;
		public UISprite		m_Sprite;
		public float m_fSize;

		/// <summary>
		/// setStatus(0) here reads m_aryPictures, so the names must be assigned before this call.
		/// </summary>
		public void setInitAnimate(UISprite sprite,bool iloop,int iNo, float iTickCount, int iPicCount,bool bEX = false)
		{
			this.m_Sprite				= sprite;
			this.m_iCurrentIndex		= 0;
			this.m_iNo					= iNo;
			this.setStatus(0);
			this.m_bLoop				= iloop;
			this.m_bEx					= bEX;
			this.m_bPlaying				= false;
			this.m_iTickCount			= 0;

			this.m_aryChangePoint.Clear();
			for (int i = 0; i < iPicCount; i++)
			{
				// Example: a tick count of 3 with 4 pictures gives 0, 3, 6, 9. After play, frame 1
				// appears on the first tick, frame 2 on the third and frame 3 on the sixth, and
				// the ninth tick ends the run.
				this.m_aryChangePoint.Add(i * iTickCount);
			}
			this.m_bHide				= true;
			this.m_bInverse				= false;
			this.m_Reset				= true;
		}

		public void setPicStr(String[] bitmapDateSet,bool b = true,bool bInverse = false,bool bReset = true)
		{
			this.m_iCurrentIndex		= 0;
			this.m_aryPictures			= bitmapDateSet;
			// Keeps the first seven characters of the first name, so that name needs at least
			// seven characters.
			this.sIconName				= m_aryPictures[0].Substring(0,7);
			this.setStatus(0);
			this.m_iTickCount			= 0;
			this.m_bHide				= b;
			this.m_bInverse				= bInverse;
			this.m_Reset				= bReset;
		}

		public void setHide(bool b)
		{
			this.m_bHide				= b;
			this.m_Reset				= false;
		}

		/// <summary>
		/// Unlike the array overload, this leaves sIconName, the inverse flag and the reset flag
		/// unchanged.
		/// </summary>
		public void setPicStr(List<string> bitmapDateSet,bool b)
		{
			this.m_iCurrentIndex		= 0;
			this.m_aryPictures			= new String[bitmapDateSet.Count];
			for (int i = 0; i < bitmapDateSet.Count; i++)
			{
				this.m_aryPictures[i]	= bitmapDateSet[i];
			}
			this.setStatus(0);
			this.m_iTickCount			= 0;
			this.m_bHide				= b;

		}

		public void setSize(float size)
		{
			m_fSize = size;
			m_bSize = true;
		}

		public void setStatus(int newStatus)
		{
			// Out-of-range indices are ignored and leave the current frame and index as they are.
			if (newStatus >= this.m_aryPictures.Length)
			{
				return;
			}
			this.m_Sprite.spriteName	= this.m_aryPictures[newStatus];
			this.m_Sprite.MakePixelPerfect ();
			this.m_iCurrentIndex		= newStatus;
		}

		public void setStatusSize(int newStatus)
		{
			if (newStatus >= this.m_aryPictures.Length)
			{
				return;
			}
			this.m_Sprite.spriteName	= this.m_aryPictures[newStatus];
			this.m_Sprite.MakePixelPerfect ();
			// Scales the pixel-perfect size and truncates it, so 100 by 80 at 1.5 becomes 150 by
			// 120. Only tick uses this; play and stop show frame 0 unscaled.
			this.m_Sprite.width = (int)(this.m_Sprite.width * m_fSize);
			this.m_Sprite.height = (int)(this.m_Sprite.height * m_fSize);
			this.m_iCurrentIndex		= newStatus;
		}

		public void tick()
		{
			if (!this.m_bPlaying)
			{ 
				return;
			}
			this.m_iTickCount++;
			// Reaching the end either wraps to frame 0 and raises m_funLoopFinish while still
			// playing, or raises m_funFinish and stops.
			if (this.m_iTickCount >= this.m_aryChangePoint[this.m_iCurrentIndex])
			{
				this.m_iCurrentIndex++;
				if (this.m_iCurrentIndex == this.m_aryPictures.Length)
				{
					if (this.m_bLoop)
					{
						this.m_iTickCount	= 0;
						this.m_iCurrentIndex = 0;
						if(!m_bSize)
							this.setStatus(this.m_iCurrentIndex);
						else this.setStatusSize(this.m_iCurrentIndex);
						if(m_funLoopFinish != null)
						{
							m_funLoopFinish(m_iNo);
						}
						return;
					}
					if(m_funFinish != null)
					{
						m_funFinish(m_iNo);
					}
					this.stop();
				}
				else
				{
					if(!m_bSize)
					{
						this.setStatus(this.m_iCurrentIndex);
						// m_funPot fires only when frame 70 is shown unscaled with m_bEx set.
						if(m_bEx == true && this.m_iCurrentIndex == 70)
						{
							if(m_funPot != null)
							{
								m_funPot(m_iNo);
							}
						}
					}
					else this.setStatusSize(this.m_iCurrentIndex);
					
				}
			}
		}

		/// <summary>
		/// Always stops at frame 0. Passing true restarts playing at once and sets m_Reset, but
		/// does not activate the object.
		/// </summary>
		public void SetLoop(bool b)
		{
			this.m_bLoop = b;
			this.setStatus(0);
			this.m_bPlaying = false;
			this.m_iTickCount = 0;
			if (b)
			{
				this.m_bPlaying		= true;
				this.m_Reset		= true;
			}
		}

		public bool getLoop()
		{
			return this.m_bLoop;
		}

		public void play()
		{
			this.m_Sprite.gameObject.SetActive(true);
			this.m_bPlaying		= true;
			this.setStatus(0);
			this.m_iTickCount	= 0;
			this.m_iCurrentIndex= 0;
		}

		public void PlayFast()
		{
			this.m_Sprite.gameObject.SetActive(true);
			this.m_bPlaying		= true;
			// Starts at frame 10 with the tick count at 10; with fewer than 11 pictures setStatus
			// ignores the frame, but the index is still set to 10.
			this.setStatus(10);
			this.m_iTickCount	= 10;
			this.m_iCurrentIndex= 10;
		}

		/// <summary>
		/// With m_bHide, frame 0 is set and the object is hidden. Without it, and without m_Reset,
		/// frame 0 is set. With m_Reset and no hide, the current frame stays. When m_Reset is off,
		/// the name is then set to the first picture, or to the last one if m_bInverse is set. The
		/// frame index is not reset.
		/// </summary>
		public void stop()
		{
			if (this.m_bHide)
			{
				this.setStatus(0);
				this.m_Sprite.gameObject.SetActive(false);
			}
			else if(!this.m_Reset)
			{
				this.setStatus(0);
			}
			if(!this.m_Reset)
			{
				if(!this.m_bInverse)
				{
					this.m_Sprite.spriteName		= this.m_aryPictures[0];
				}
				else
					this.m_Sprite.spriteName		= this.m_aryPictures[this.m_aryPictures.Length - 1];
			}
			this.m_bPlaying		= false;
			this.m_iTickCount	= 0;
		}

		public void ResetSprite()
		{
			m_Sprite.spriteName = m_aryPictures [0];
		}

		public int getCurrentIndex()
		{
			return this.m_iCurrentIndex;
		}

	}
}

/*
 * Animates one candy tile through a state machine that the owner advances by calling tick each
 * frame. fallAway, dropIn and dropTo set a start height, a target and an m_iAnimateType. tick then
 * moves the tile in fixed steps, snaps it to the target, and either chains into a bounce type or
 * raises a Finish event: m_FUNFallAwayNext, m_FUNOnFillDone or m_FUNOnFallDownDone. onElimiateDone
 * raises m_FUNOnEliminateDone. construct must run first, because the other methods use what it
 * caches.
 */
using UnityEngine;

namespace Valravik
{
	public class CBonusCandyItem : MonoBehaviour 
	{
		public delegate void FUNDEF_Finish();
		
		public event FUNDEF_Finish m_FUNFallAwayNext;
		public event FUNDEF_Finish m_FUNOnFillDone;
		public event FUNDEF_Finish m_FUNOnEliminateDone;
		public event FUNDEF_Finish m_FUNOnFallDownDone;
		
		private UISprite m_IconUISprite;	
		private GameObject m_IconObj;
		static private int m_iCandySpecies;
		private UISprite m_IconBgUISprite;
		/// <summary>
		/// Motion steps at most once per tick, and only after 1/60 s has built up in m_fTimer.
		/// </summary>
		private float m_fRate = 1f/60f;	
		private Vector3 m_vecIconPos = new Vector3(0, 0, 0);
		private float m_fCurrentHead;
		
		private float m_fMin_Icon_Hight = -335f;
		private int m_iAnimateType;
		private float m_fTimer = 0f;
		private float m_fToPos;
		private float m_fTime;
		private float m_fStartTime;
		private Vector3 m_vecItemSize = new Vector3(0, 0, 0);
		private Vector3 m_vecResetItemSize = new Vector3(1f, 1f, 1f);
		private float m_fItemMinSize = 0.6f;	
		private GameObject m_MagicCircleAni;
		private float m_fCurrentSizeX;
		private float m_fCurrentSizeY;
		private bool m_bUpdate;

		public bool m_bAnimateEnable = false;
		private int m_iPosX;
		private int m_iColor;
		
		/// <summary>
		/// Caches the icon, finds the iconBG and magicCircleAni children, and keeps the current
		/// scale as the shrink start; x is the fixed column used by every move.
		/// </summary>
		public void construct(GameObject obj, UISprite icons, int x)
		{
			this.m_IconUISprite = icons;
			this.m_IconObj = obj;
			this.m_IconBgUISprite = base.gameObject.transform.Find("iconBG").GetComponent<UISprite>();
			this.m_MagicCircleAni = base.gameObject.transform.Find("magicCircleAni").gameObject;
			this.m_vecItemSize = base.transform.localScale ;
			this.m_iPosX = x;
		}

		public void reset(int position = int.MinValue, int candyIndex = int.MinValue, bool stopAnim = false)
		{
			this.m_IconUISprite.spriteName = "icon" + candyIndex;
			this.m_IconObj.transform.localPosition = new Vector3(this.m_iPosX , position, 0f);
		}
		
		private void setRandomIcon()
		{
			this.m_IconUISprite.spriteName = "icon" + (int)(Random.value * 8f);
		}

		public void tick()
		{
			if (this.m_bAnimateEnable)
			{
				this.m_fTimer += Time.deltaTime;
				// m_fTime counts tick calls, not steps, so the phase limits below (3, 5,
				// m_fStartTime) are measured in ticks.
				this.m_fTime ++;
				if (this.m_fTimer > this.m_fRate)
				{
					this.m_fTimer = (this.m_fRate > 0 ? (this.m_fTimer - this.m_fRate) : 0f);
					if (this.m_iAnimateType == 0)
					{
						return;
					}
					
					// Fall-away, when every tick steps: ticks 1 and 2 lift the tile 21 each, then
					// it drops 51 per step. From y 0 that gives 42, then 42 - 8 times 51 = -366,
					// which is below -335, so the next step snaps to -335 and raises
					// m_FUNFallAwayNext.
					if (this.m_iAnimateType == 1)
					{
						if(this.m_fTime < 3)
						{
							this.m_fCurrentHead += 21;
						}
						else if(this.m_fCurrentHead > this.m_fToPos)
						{
							this.m_fCurrentHead -= 51;
						}
						else
						{
							this.m_fCurrentHead = this.m_fToPos;
							this.animateType1End();
						}
						this.fixPos();
						
					}	
					else if (this.m_iAnimateType == 2)
					{
						// Synchronous drop-in from 498 above the row: 13 steps of 40 end 22 below
						// it, and the next step snaps to the row and chains to the type 4 bounce.
						if (this.m_fCurrentHead > this.m_fToPos)
						{
							this.m_fCurrentHead -= 40;
						}
						else
						{
							this.m_fCurrentHead = this.m_fToPos;
							this.animateType3End();
						}
						this.fixPos();

					}
					else if (this.m_iAnimateType == 3)
					{
						// Staggered drop-in: the tile holds at its start height until m_fTime
						// passes m_fStartTime, then falls as in type 2.
						if (this.m_fTime > this.m_fStartTime)
						{
							if (this.m_fCurrentHead > this.m_fToPos)
							{
								this.m_fCurrentHead -= 40;
							}
							else
							{
								this.m_fCurrentHead = this.m_fToPos;
								this.animateType3End();
							}
						}
						this.fixPos();
					} else if (this.m_iAnimateType == 4)
					{
						// Bounce after a drop-in: ticks 1 to 4 lift the tile 3 each to 12 above
						// the row. Then 8 per step gives 4 and -4, and the next step snaps to the
						// row and raises m_FUNOnFillDone.
						if (this.m_fTime < 5)
						{
							this.m_fCurrentHead += 3;
						}
						else if (this.m_fCurrentHead > this.m_fToPos)
						{
							this.m_fCurrentHead -= 8;
						}
						else
						{
							this.m_fCurrentHead = this.m_fToPos;
							this.animateType4End();
						}
						this.fixPos();
					}
					else if (this.m_iAnimateType == 5)
					{
						if (this.m_fCurrentHead > this.m_fToPos)
						{
							this.m_fCurrentHead -= 40;
						}
						else
						{
							this.m_fCurrentHead = this.m_fToPos;
							this.animateType5End();
						}
						this.fixPos();
					}
					else if (this.m_iAnimateType == 6)
					{
						// Bounce after dropTo: ticks 1 and 2 lift the tile 3 each, then it drops 8
						// per step; the end plays the drop sound and raises m_FUNOnFallDownDone.
						if(this.m_fTime < 3)
						{
							this.m_fCurrentHead += 3;
						}
						else if(this.m_fCurrentHead > this.m_fToPos)
						{
							this.m_fCurrentHead -= 8;
						}
						else
						{
							this.m_fCurrentHead = this.m_fToPos;
							this.animateType6End();
						}
						this.fixPos();
					}
					else if (this.m_iAnimateType == 7)
					{
						// Shrink: each axis loses 0.025 per step, clamped at 0.6. Once both are at
						// or below 0.6, m_bUpdate is cleared so fixSize stops writing the scale.
						if(this.m_vecItemSize.x <= this.m_fItemMinSize && this.m_vecItemSize.y <= this.m_fItemMinSize)
						{
							this.m_bUpdate = false;
							this.animateType7End();
						}
						if(this.m_vecItemSize.x - 0.025f > this.m_fItemMinSize)
						{
							this.m_fCurrentSizeX -= 0.025f;
						}
						else
						{
							this.m_fCurrentSizeX = this.m_fItemMinSize;
						}
						if(this.m_vecItemSize.y - 0.025f > this.m_fItemMinSize)
						{
							this.m_fCurrentSizeY -= 0.025f;
						}
						else
						{
							this.m_fCurrentSizeY = this.m_fItemMinSize;
						}
						this.fixSize();
					}
					
				}
			}
			
		}
		
		
		private void fixPos()
		{
			this.m_vecIconPos.x = m_iPosX;
			this.m_vecIconPos.y = m_fCurrentHead;
			base.gameObject.transform.localPosition = this.m_vecIconPos;
		}
		
		private void fixSize()
		{
			if(this.m_bUpdate)
			{
				this.m_vecItemSize.x = m_fCurrentSizeX;
				this.m_vecItemSize.y = m_fCurrentSizeY;
				base.gameObject.transform.localScale = this.m_vecItemSize;
			}
		}
		
		/// <summary>
		/// Resetting m_fTime lets a chained type count its phases from tick 0.
		/// </summary>
		private void SetAniStopReset()
		{
			this.m_iAnimateType = 0;
			this.m_fTime = 0;
			this.m_bAnimateEnable = false;
		}
		
		private void animateType1End()
		{	
			this.SetAniStopReset();
			if (this.m_FUNFallAwayNext != null)
			{
				this.m_FUNFallAwayNext();
			}
		}
		
		private void animateType2End()
		{
			this.SetAniStopReset();
			this.m_iAnimateType = 4;
			this.m_bAnimateEnable = true;
		}		
		
		/// <summary>
		/// Both drop-in types end here; the drop sound plays only when Random.value exceeds 0.5.
		/// </summary>
		private void animateType3End()
		{
			this.m_fStartTime = 0;
			this.SetAniStopReset();
			this.m_iAnimateType = 4;
			this.m_bAnimateEnable = true;
			if(Random.value > 0.5f)
			{
				AudioSource eliminateSound = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(SoundCfg.CandyDrop));
			}
		}	
		
		private void animateType4End()
		{
			this.SetAniStopReset();
			bool isNextChainDropIn = this.m_FUNOnFillDone != null;
			if (isNextChainDropIn)
			{
				this.m_FUNOnFillDone();
			}
		}

		private void animateType5End()
		{
			this.SetAniStopReset();
			this.m_iAnimateType = 6;
			this.m_bAnimateEnable = true;
		}
		
		private void animateType6End()
		{
			this.SetAniStopReset();
			AudioSource eliminateSound = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(SoundCfg.CandyDrop));
			this.onDropOutDone();
		}
		
		private void animateType7Play()
		{
			this.m_fCurrentSizeX = this.m_vecItemSize.x;
			this.m_fCurrentSizeY = this.m_vecItemSize.y;
			this.m_iAnimateType = 7;
			this.m_bUpdate = true;
			this.m_bAnimateEnable = true;
		}

		private void animateType7End()
		{
			this.m_iAnimateType = 0;
			this.m_bUpdate = false;
			this.m_bAnimateEnable = false;
		}
		
		public void fallAway()
		{
			this.m_iAnimateType = 1;
			this.m_fCurrentHead = this.m_IconObj.transform.localPosition.y;
			this.m_fToPos = this.m_fMin_Icon_Hight;
			this.m_bAnimateEnable = true;
			this.m_fTime = 0;
		}
		
		/// <summary>
		/// Sets the sprite to icon plus resultIdx and places the tile 498 above its target row.
		/// With sync false it waits nextStartTime ticks, so tiles given rising start times fall one
		/// after another.
		/// </summary>
		public void dropIn(int resultIdx, int position, bool sync, int nextStartTime = 0)
		{
			this.m_fStartTime = 0;
			this.m_IconUISprite.spriteName = "icon" + resultIdx;
			this.m_fCurrentHead = 498 + position;
			unDarkenColor();
			this.m_vecIconPos.x = this.m_iPosX;
			this.m_vecIconPos.y = this.m_fCurrentHead;
			base.gameObject.transform.localPosition = this.m_vecIconPos;
			this.m_fToPos = position;
			if(sync)
			{
				this.m_iAnimateType = 2;
			}
			else
			{
				this.m_iAnimateType = 3;
				this.m_fStartTime = nextStartTime;
			}
			this.m_bAnimateEnable = true;
			this.m_fTime = 0;
		}
		
		/// <summary>
		/// Depth 17 marks the tile as eliminating; getDepth reports it, and onElimiateDone sets it
		/// back to 2.
		/// </summary>
		public void eliminate(int index)
		{
			this.m_IconUISprite.depth = 17;
		}
		
		/// <summary>
		/// Stops any shrink and restores scale 1, depth 2 and zero rotation before raising
		/// m_FUNOnEliminateDone.
		/// </summary>
		public void onElimiateDone()
		{
			this.animateType7End();
			this.m_vecItemSize = this.m_vecResetItemSize;
			base.gameObject.transform.localScale = this.m_vecItemSize;
			this.m_IconUISprite.depth = 2;
			base.gameObject.transform.localEulerAngles = Vector3.zero;
			
			if (this.m_FUNOnEliminateDone != null)
			{
				this.m_FUNOnEliminateDone();
			}
		}

		public void dropTo(int position)
		{
			this.unDarkenColor();
			// A tile already at the target reports done at once, with no animation and no drop
			// sound.
			if (position == base.gameObject.transform.localPosition.y)
			{
				this.onDropOutDone();
				return;
			}
			this.m_fCurrentHead = base.gameObject.transform.localPosition.y;
			this.m_fToPos = position;
			this.m_iAnimateType = 5;
			this.m_bAnimateEnable = true;
			this.m_fTime = 0;
		}

		private void onDropOutDone()
		{
			if (this.m_FUNOnFallDownDone != null)
			{
				this.m_FUNOnFallDownDone();
			}
		}

		/// <summary>
		/// A tile showing icon7 lights the magic circle instead of dimming.
		/// </summary>
		public void activeBonusItemEffect()
		{
			if (this.m_IconUISprite.spriteName == "icon7")
			{
				this.m_MagicCircleAni.SetActive(true);
			}
			else
			{
				this.darkenColor();
			}
		}	
		
		public void inactiveBonusItemEffect()
		{
			if (this.m_IconUISprite.spriteName == "icon7")
			{
				this.m_MagicCircleAni.SetActive(false);
			}
			else
			{
				this.unDarkenColor();
			}
		}
		
		/// <summary>
		/// Dims the tile to gray; unDarkenColor restores white, and m_iColor tells the two apart.
		/// </summary>
		public void darkenColor()
		{
			this.m_IconUISprite.color = Color.gray;
			this.m_iColor = 1;
		}

		public void unDarkenColor()
		{
			this.m_IconUISprite.color = HSBColor.ToColor(0f, 0f, 1.0f, 1);
			this.m_iColor = 0;
		}
		
		public int getColor
		{
			get { return m_iColor; }
		}
		
		public void ActivePayLineEffect()
		{
			this.m_IconUISprite.alpha = 1f;
			this.m_IconBgUISprite.alpha = 1f;
		}
		
		public void inactivePayLineEffect()
		{
			this.m_IconBgUISprite.alpha = 0f;
		}
		
		/// <summary>
		/// The alpha is a whole number, so 0 hides the icon and 1 shows it fully.
		/// </summary>
		public void setIconAlpha(int iValue)
		{
			this.m_IconUISprite.alpha = iValue;
		}
		
		public bool getDepth()
		{
			if (this.m_IconUISprite.depth == 17)
			{
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// True only when the background alpha is exactly 1, as set by ActivePayLineEffect.
		/// </summary>
		public bool getBgAlpha()
		{
			if (this.m_IconBgUISprite.alpha == 1f)
			{
				return true;
			}
			return false;
		}
		
		public int getCurrentHead()
		{
			return (int)this.m_fCurrentHead;
		}
	}
}

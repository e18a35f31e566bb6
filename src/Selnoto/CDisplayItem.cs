/*
 * Draws one symbol on a ring arc. When created with a non-negative boom index, it also draws a
 * flickering lighting overlay and an explosion animation above the symbol. init builds the child
 * sprites. CWinItemDisplayer then moves, scales and fades the item, and calls tick once per frame
 * to advance the lighting and explosion frames.
 */
using System;
using UnityEngine;

namespace Selnoto
{
	public class CDisplayItem : CItem
	{
		public DrawBase lightingItem;
		public CBoomBitmapStateMachine boom;
		private float lightingItemX;
		private float lightingItemY;

		private bool isRed;
		public bool explode = false;
		public int moveItemCount;
		public int lightingIndex;
		public int explodeTime;
		public int explodeIndex;
		public float destination;
		public float rotateAngle;
		/// <summary>
		/// pass flips on every exploding tick, so timer advances only every second tick.
		/// </summary>
		private bool pass = true;
		private float boomX;
		private float boomY;
		/// <summary>
		/// A negative value means the lighting and boom sprites were never created. Each method
		/// that touches them checks boomIndex &gt;= 0 first.
		/// </summary>
		private int boomIndex;
		private int timer;

		public CGame37Main m_game37Main;
		
		public CDisplayItem ()
		{
		}
		
		public void init(int rollIndex, int _boomIndex, CGame37Main _game37Game)
		{
			pivot = Pivot.Center;
			setLocal(0, 0);

			// The symbol sprite is a child of this object. The CItem methods size, fade and rename
			// it through the item field.
			DrawBase _item = CRes._Res.createDraw<CDisplayItem>("winItem", CRes._Res.Atlas_1, "icon_1", 0.0f,0.0f, gameObject,depth, Pivot.TopLeft);
			_item.pivot = Pivot.Center;
			_item.setLocal(0, 0);
			_item.MakePixelPerfect();

			init(rollIndex, _item);

			m_game37Main = _game37Game;

			boomIndex = _boomIndex;
			if (boomIndex >= 0)
			{
				// Depth 22 for lighting and 23 for the boom keep both above the symbol sprite.
				lightingItem = CRes._Res.createDraw<DrawBase>("light_" + rollIndex + "_" + _boomIndex, CRes._Res.Atlas_2, "4", 0.0f,0.0f, gameObject,22,Pivot.TopLeft);
				lightingItem.pivot = Pivot.Center;
				lightingItem.setLocal(0, 0);
				lightingIndex = 0;
				lightingItem.alpha = 0;
			
				boom = CRes._Res.createDraw<CBoomBitmapStateMachine>("boom_" + rollIndex + "_" + _boomIndex, CRes._Res.Atlas_2, "boom_0000", 0.0f,0.0f, gameObject,23,Pivot.TopLeft);
				boom.pivot = Pivot.Center;
				boom.setLocal(0, 0);
				boom.init(boomIndex, 1);
				boom.setStatus(1);
			}

			explode = false;
		}
		
		public void reset()
		{
			if (boomIndex >= 0)
			{
				boom.visible = false;
				boom.setStatus(1);
				// The lighting starts dark. increaseLightingAlpha and the displayer's phases
				// brighten it later.
				lightingItem.alpha = 0;
				lightingItem.visible = false;			
			}
			lightingIndex = 0;
			explode = false;
			item.alpha = 1;
			item.visible = false;
			item.rotation = 0;
			item.MakePixelPerfect();
		}
		
		public void setAlpha(float alpha)
		{
			item.alpha = alpha;
			if (boomIndex >= 0)
			{
				lightingItem.alpha = alpha;
			}
		}

		public override void removeChildBy()
		{
			base.removeChildBy();

			if (boomIndex >= 0)
			{
				lightingItem.visible = false;
				boom.visible = false;
			}
		}
		
		public void increaseLightingAlpha(float addAlpha)
		{
			if (boomIndex < 0) return;

			// Alpha is clamped to 0..1, so a call with -1 always turns the lighting fully off.
			if ((lightingItem.alpha + addAlpha)>1)
			{
				lightingItem.alpha = 1;
			}
			else if ((lightingItem.alpha + addAlpha)<0)
			{
				lightingItem.alpha = 0;
			}
			else 
			{
				lightingItem.alpha += addAlpha;
			}
		}
		
		public void increaseSize(int addWidth, int addHeight, float x, float y, bool isRotate)
		{
			item.width += addWidth;
			item.height += addHeight;
			if (!isRotate)
			{
				setLocal(x,y);
			}
			else
			{
				// Re-applying the stored angle recomputes the arc position, so the item stays on
				// its slot while its size changes.
				setRotation(fRotation);
			}
		}
		
		public void increaseSize(int addWidth, int addHeight)
		{
			item.width += addWidth;
			item.height += addHeight;
		}
		
		public void moveTo(float x, float y)
		{
			setLocal(x, y);
		}
		
		public void startExplode()
		{
			if (boomIndex >= 0)
			{
				// The symbol index selects the frame block, so the explosion frames depend on
				// which symbol was shown.
				boom.setPictures(itemIndex);
				boom.visible = true;
				lightingItem.visible = false;
			}
			item.visible = false;
			explode = true;
			timer = 0;
		}
		
		public void tick()
		{
			if (boomIndex >= 0)
			{
				if (lightingItem.alpha > 0)
				{
					// Adds 1 or 2 modulo 3, so the frame always changes, cycling among sprites
					// "4", "5" and "6".
					lightingIndex = (lightingIndex + UnityEngine.Random.Range(0,2) + 1) % 3;
					lightingItem.spriteName = (lightingIndex+4).ToString("0");
				}
			}
			if (explode)
			{
				if (boomIndex >= 0)
				{
					// The explosion has three runs. Frames 0..4 play for the first five steps. Up
					// to step 15 the frame flickers within 2..4; from 4, for example, the next
					// frame is 2 or 3. After that the frame rises by one per tick until it reaches
					// 16.
					if (timer < 5) boom.setStatus(timer);
					else if (timer < 16) boom.setStatus((boom.getCurrentIndex() + UnityEngine.Random.Range(0,2) - 1) % 3 + 2);
					else boom.setStatus(boom.getCurrentIndex()+1);
						
					// Reaching frame 16 ends the explosion and hides the boom sprite.
					if (boom.getCurrentIndex() % 17 == 16)
					{
						explode = false;
						boom.visible = false;
					}
					// The explosion sound is tied to step 16, where the final run of frames
					// begins.
					if (timer == 16) SoundManager.playExplodeSound();
				}
				
				pass = !pass;
				if (pass) timer ++;
			}
		}
	}
}

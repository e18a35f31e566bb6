/*
 * Base class for symbols placed on a circular arc. init sets the arc radius from the ring index.
 * setRotation turns an angle into a local position on that arc. setItem picks the plain or blurred
 * sprite for a symbol index from 0 to 5.
 */
using System;
using UnityEngine;

namespace Selnoto
{
	public class CItem : DrawBase
	{
		public static int WILD;
		public static int ITEM_COUNT;
		private string[] COLOR_TRS = {"5","4","3","2","1","6"};
		
		public int itemIndex;
		public float fRotation;
		public float rollY;
		public DrawBase item;
		public bool m_bBlur = false;
		
		public CItem ()
		{
		}

		public void init(int rollIndex, DrawBase _item)
		{
			// The radius is negative. For ring 0 it is 472-607 = -135, so angle 0 gives y = -135.
			rollY = CAnimationManager.ROLL_ITEM_Y[ rollIndex ] - 607;
			item = _item;
			rotation = 0;
		}

		public virtual void removeChildBy()
		{
			item.visible = false;
		}

		public void setItem(int _itemIndex)
		{
			// Indexes outside 0..5 are ignored, and the previous symbol stays.
			if (_itemIndex < 0) return;
			if (_itemIndex >= 6) return;
			itemIndex = _itemIndex;
			if (m_bBlur)
			{
				item.spriteName = "iconBlur_" + COLOR_TRS[itemIndex];
			}
			else
			{
				item.spriteName = "icon_" + COLOR_TRS[itemIndex];
			}
			item.MakePixelPerfect();
		}
		
		public virtual void setRotation(float _rotation)
		{
			// Rounding to two decimals lets angles be compared for equality with the two-decimal
			// values computed in CWinItemDisplayer.fillHole.
			_rotation = (float)Math.Round(_rotation, 2);

			if (_rotation > 360) _rotation %= 360;
			rotation = fRotation = _rotation;

			// Example: with rollY -135 at 90 degrees, sin(-90°) = -1 gives x = 135, and cos gives
			// y ≈ 0.
			float x = Mathf.Sin(-1 * _rotation / 180f * Mathf.PI) * rollY;
			float y = Mathf.Cos(-1 * _rotation / 180f * Mathf.PI) * rollY;
			setLocal(x,y);
		}
		
		public DrawBase getItem()
		{
			return item;
		}
		
		public float getRotation()
		{
			return fRotation;
		}
		
		public int getItemIndex()
		{
			return itemIndex;
		}
		
		public void setVisible(bool isVisible)
		{
			item.visible = isVisible;
		}
		
		public float getAlpha()
		{
			return item.alpha;
		}
		
		public bool getVisible()
		{
			return item.visible;
		}
		
		public void setBlur(bool bBlur)
		{
			m_bBlur = bBlur;
			// Re-applying the current index swaps between the plain and blurred sprite without
			// changing the symbol.
			setItem(getItemIndex());
		}
	}
}

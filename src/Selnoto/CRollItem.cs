/*
 * A symbol on a spinning roll. It switches to blurred sprites while the filter is on. When it
 * shows symbol 5, it cycles through glow frames on every second tick.
 */
using System;
using UnityEngine;

namespace Selnoto
{		
	public class CRollItem : CItem
	{
		private bool pass = true;
		private int colorIndex;
		public int filterModifity;
		
		public CRollItem ()
		{

		}
		
		public void reset()
		{
			setVisible(true);
		}
		
		public void enableFilter(bool isFilterEnable)
		{
			m_bBlur = isFilterEnable;
			if (!isFilterEnable)
			{
				filterModifity = 0;
			}
			else
			{
				filterModifity = 6;
			}
			// The same offset widens the random range in setRandomItem.
			setItem(itemIndex % 6 + filterModifity);
		}
		
		public void setRandomItem(bool isBonus, int index)
		{
			// Integer Random.Range excludes its upper bound, so without the filter row 4 draws
			// 0..4 and never symbol 5.
			if (index == 4)
			{
				//没有大蛋
				setItem(UnityEngine.Random.Range(0,5 + filterModifity));
			}
			else
			{
				setItem(UnityEngine.Random.Range(0,6 + filterModifity));
			}
		}
		
		public void tick()
		{
			if (itemIndex == 5)
			{
				if (!pass)
				{
					if (m_bBlur)
					{
						item.spriteName = "iconBlur_6";
					}
					else if (colorIndex == 0) 
					{
						item.spriteName = "icon_6";
					}
					else
					{
						item.spriteName = "glowGem000" + colorIndex.ToString("0");
					}
					
					// colorIndex cycles 0..6. Frame 0 shows the plain gem and 1..6 show glow
					// frames. It advances only when pass is false, so once every two calls.
					colorIndex = (colorIndex+1) % 7;
				}
			}
			pass = !pass;
		}
	}
}

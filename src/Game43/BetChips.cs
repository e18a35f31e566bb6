/*
 * Draws a player's chip stacks from an amount. Both setters break the amount greedily into
 * denominations and fill the child sprites of each Chips stack with one denomination at a time,
 * hiding children that are not needed. bet takes a count in 500 steps and also sets the label,
 * while result takes money directly and adds 100 and 25 chips.
 */
using Utility;
using UnityEngine;

namespace Game43
{
	/// <summary>
	/// 籌碼堆
	/// </summary>
	public class BetChips : MonoBehaviour
	{
		public GameObject[] Chips;

		public UILabel label;
		
		/// <summary>
		/// 有籌碼時顯示的Label底圖
		/// </summary>
		public UISprite goLabel;

		private int i;
		private int j;

		/// <summary>
		/// 設置顯示籌碼數
		/// </summary>
		public int bet{
			set{
				setLabel(value);
				
				// bet is a 500-unit count: 7 becomes 3500, which splits into three 1000 chips and
				// one 500.
				value *= 500;

				int[] ChipNum = new int[4];
				
				ChipNum[0] = value / 10000;
				value -= 10000 * ChipNum[0];
				
				ChipNum[1] = value / 5000;
				value -= 5000 * ChipNum[1];
				
				ChipNum[2] = value / 1000;
				value -= 1000 * ChipNum[2];
				
				ChipNum[3] = value / 500;
				
				int k = 0;
				
				for( i = 0; i < Chips.Length; ++i )
				{
					GameObject go = Chips[i];
					
					for( j = 0; j < go.transform.childCount; ++j )
					{
						if( j == 0 )
						{
							// At the top of each stack, denominations with no chips left are
							// skipped. A stack then holds only that denomination, any extra
							// children stay hidden, and the next stack moves on.
							while( k <= 3 && ChipNum[k] == 0 )
							{
								++k;
							}
						}
						
						UISprite t = go.transform.GetChild( j ).gameObject.GetComponent< UISprite >();
						t.gameObject.SetActive( false );
						
						if( k <= 3 && ChipNum[k] > 0 )
						{
							t.gameObject.SetActive( true );
							// k from 0 to 3 maps to chip_s4 down to chip_s1, largest first.
							t.spriteName = "chip_s" + ( 4 - k ).ToString();
							
							--ChipNum[k];
						}
					}

					if( k <= 3 && ChipNum[k] <= 0 )
						++k;
				}
			}
		}
		
		/// <summary>
		/// 設置顯示獎金籌碼數
		/// </summary>
		public int result
		{
			set
			{
				int[] ChipNum = new int[7];
				
				ChipNum[0] = value / 10000;
				value -= 10000 * ChipNum[0];
				
				ChipNum[1] = value / 5000;
				value -= 5000 * ChipNum[1];
				
				ChipNum[2] = value / 1000;
				value -= 1000 * ChipNum[2];
				
				ChipNum[3] = value / 500;
				value -= 500 * ChipNum[3];
				
				ChipNum[4] = value / 100;
				value -= 100 * ChipNum[4];
				
				// Any amount under 25 left after the 100 step gets no chip.
				ChipNum[5] = value / 25;

				int k = 0;
				
				for (i = 0; i < Chips.Length; ++i)
				{
					GameObject go = Chips[i];
					
					for (j = 0; j < go.transform.childCount; ++j)
					{
						if (j == 0)
						{
							// 當j==0時，跳過數量為0的籌碼
							for( ; k <= 5 && ChipNum[k] <= 0; ++k );
						}
						
						UISprite t = go.transform.GetChild(j).gameObject.GetComponent<UISprite>();
						t.gameObject.SetActive(false);
						
						if (k <= 5 && ChipNum[k] > 0)
						{
							t.gameObject.SetActive(true);
							t.spriteName = sNames[k];
							
							--ChipNum[k];
						}
					}

					if( k <= 5 && ChipNum[k] <= 0 )
						++k;
				}
			}
		}
		
		// 各面額籌碼顯示用的Sprite名稱，依序為10000、5000、1000、500、100、25
		private string[] sNames = new string[]{ 
			"chip_s4", "chip_s3", "chip_s2", "chip_s1", "chip_sn2", "chip_sn1"
		};
		
		/// <summary>
		/// 設置顯示Label籌碼數(包裝成function)
		/// </summary>
		public void setLabel( int value )
		{
			// The label shows money (value times 500) and is blank at 0; the background sprite
			// follows the same zero test.
			if( label != null )
			{
				// 設為0不顯示
				label.text = ( value == 0 )? string.Empty : ( value * 500 ).ToString();
			}
			
			if( goLabel != null )
			{
				// 記得用開關就好，不要用value去判斷要不要顯示執行
				goLabel.gameObject.SetActive( value != 0 );
			}
		}
	}
}

/*
 * Picks a random icon size for a slot reel from fixed per-mode weights, limited by how far a spin
 * has gone. getRandomIconSize takes the smaller of two caps, one from the current stop count and
 * one from the full-roll count. It turns that cap into an exclusive upper bound that covers only
 * the weights of the allowed sizes, draws an integer below it with Unity's Random.Range, and maps
 * the draw back to a size by cumulative thresholds. The per-mode totals are summed from the weight
 * arrays when the object is built.
 */
using UnityEngine;

namespace Galnevik
{
	public class RandomIconSizeCreator
	{
		/// <summary>
		/// Weights for e1x1, e2x2, e3x3 and e4x4 in that order, as the threshold checks read them;
		/// in normal mode only 1x1 (20) and 2x2 (80) can come up.
		/// </summary>
		int[] m_nNormalGameRandomIconProbability = new int[]{ 20, 80, 0, 0 };
		/// <summary>
		/// Overwritten by setTotalProbability in the constructor with the sum of the weights.
		/// </summary>
		int	  m_nNormalGameTotalProbability 	 = 100;
		/// <summary>
		/// Free-game weights in the same order: 3x3 and 4x4 at 50 each, so 1x1 and 2x2 never get a
		/// band of their own here.
		/// </summary>
		int[] m_nFreeGameRandomIconProbability 	 = new int[]{ 0, 0, 50, 50 };
		int	  m_nFreeGameTotalProbability 		 = 100;

		public RandomIconSizeCreator()
		{
			setTotalProbability();
		}

		/// <summary>
		/// Example in normal mode with stop count 3 and full-roll count 0: the caps are 2 and 4, so
		/// maySize is 2 and max is 100 - 0 - 0 = 100. A draw of 0..19 gives e1x1 and 20..99 gives
		/// e2x2. With maySize 1, max is 20, so only e1x1 is possible.
		/// </summary>
		public GameData.IconSize getRandomIconSize(int currentStopCount, int fullRollCount, bool freeGameMode)
		{
			GameData.IconSize	  size   = GameData.IconSize.e1x1;
			int 				  random = 0;
			int 				  max	 = 0;

			int 				  maySize1 = getMaySizeWithStopCount(currentStopCount);
			int 				  maySize2 = getMaySizeWithFullRollCount(fullRollCount);
			int 				  maySize  = Mathf.Min(maySize1, maySize2);

			max 				  = getMaxRandomWithMaySize(maySize, freeGameMode);
			random 				  = Random.Range(0, max);
			size 				  = getIconSizeWithRandomValue(random, freeGameMode);

			return size;
		}

		/// <summary>
		/// Zero counts give the widest cap of 4, so every size with a nonzero weight can come up.
		/// </summary>
		public GameData.IconSize getRandomIconSize(bool freeGameMode)
		{
			return getRandomIconSize(0, 0, freeGameMode);
		}

		/// <summary>
		/// Maps the stop count to the largest allowed size edge: 0 or 1 allow 4, 2 allows 3, 3
		/// allows 2, and 4 or more, or any negative count, allow only 1.
		/// </summary>
		int getMaySizeWithStopCount(int currentStopCount)
		{
			int maySize = 1;

			if(currentStopCount == 0)
			{
				maySize = 4;
			}
			else if(currentStopCount == 1)
			{
				maySize = 4;
			}
			else if(currentStopCount == 2)
			{
				maySize = 3;
			}
			else if(currentStopCount == 3)
			{
				maySize = 2;
			}
			else if(currentStopCount == 4)
			{
				maySize = 1;
			}
			else
			{
				maySize = 1;
			}

			return maySize;
		}

		/// <summary>
		/// Same table as getMaySizeWithStopCount, keyed on the full-roll count.
		/// </summary>
		int getMaySizeWithFullRollCount(int fullRoll)
		{
			int maySize = 1;

			if(fullRoll == 0)
			{
				maySize = 4;
			}
			else if(fullRoll == 1)
			{
				maySize = 4;
			}
			else if(fullRoll == 2)
			{
				maySize = 3;
			}
			else if(fullRoll == 3)
			{
				maySize = 2;
			}
			else if(fullRoll == 4)
			{
				maySize = 1;
			}
			else
			{
				maySize = 1;
			}

			return maySize;
		}

		void setTotalProbability()
		{
			m_nNormalGameTotalProbability = 0;
			for(int i = 0; i < m_nNormalGameRandomIconProbability.Length; i++)
			{
				m_nNormalGameTotalProbability += m_nNormalGameRandomIconProbability[i];
			}

			m_nFreeGameTotalProbability = 0;
			for(int i = 0; i < m_nFreeGameRandomIconProbability.Length; i++)
			{
				m_nFreeGameTotalProbability += m_nFreeGameRandomIconProbability[i];
			}
		}

		/// <summary>
		/// Thresholds run from the largest size down: a draw at or above the total minus the 4x4
		/// weight is 4x4, and so on, so each size owns a band as wide as its weight. In free-game
		/// mode a draw of 0 goes to e3x3 before any threshold is checked; with the free weights,
		/// maySize 1 or 2 gives a max of 0, leaving no lower band for a draw to land in.
		/// </summary>
		GameData.IconSize getIconSizeWithRandomValue(int random, bool freeGameMode)
		{
			GameData.IconSize size = GameData.IconSize.e1x1;

			if(freeGameMode)
			{
				if(random == 0)
				{
					size = GameData.IconSize.e3x3;
				}
				else if(random >= m_nFreeGameTotalProbability - m_nFreeGameRandomIconProbability[3])
				{
					size = GameData.IconSize.e4x4;
				}
				else if(random >= m_nFreeGameTotalProbability - m_nFreeGameRandomIconProbability[3] - m_nFreeGameRandomIconProbability[2])
				{
					size = GameData.IconSize.e3x3;
				}
				else if(random >= m_nFreeGameTotalProbability - m_nFreeGameRandomIconProbability[3] - m_nFreeGameRandomIconProbability[2] - m_nFreeGameRandomIconProbability[1])
				{
					size = GameData.IconSize.e2x2;
				}
				else
				{
					size = GameData.IconSize.e1x1;
				}
			}
			else
			{
				if(random >= m_nNormalGameTotalProbability - m_nNormalGameRandomIconProbability[3])
				{
					size = GameData.IconSize.e4x4;
				}
				else if(random >= m_nNormalGameTotalProbability - m_nNormalGameRandomIconProbability[3] - m_nNormalGameRandomIconProbability[2])
				{
					size = GameData.IconSize.e3x3;
				}
				else if(random >= m_nNormalGameTotalProbability - m_nNormalGameRandomIconProbability[3] - m_nNormalGameRandomIconProbability[2] - m_nNormalGameRandomIconProbability[1])
				{
					size = GameData.IconSize.e2x2;
				}
				else
				{
					size = GameData.IconSize.e1x1;
				}
			}

			return size;
		}

		/// <summary>
		/// Returns the sum of the weights of sizes up to maySize, so a draw can only land in bands
		/// of allowed sizes. Free-game example: maySize 3 gives 100 - 50 = 50, so every draw is
		/// below the 4x4 threshold of 50 and yields e3x3. Values outside 1..4 are treated like 1.
		/// </summary>
		int getMaxRandomWithMaySize(int maySize, bool freeGameMode)
		{
			int max = 0;

			if(freeGameMode)
			{
				if(maySize == 4)
				{
					max = m_nFreeGameTotalProbability;
				}
				else if(maySize == 3)
				{
					max = m_nFreeGameTotalProbability - m_nFreeGameRandomIconProbability[3];
				}
				else if(maySize == 2)
				{
					max = m_nFreeGameTotalProbability - m_nFreeGameRandomIconProbability[3] - m_nFreeGameRandomIconProbability[2];
				}
				else if(maySize == 1)
				{
					max = m_nFreeGameTotalProbability - m_nFreeGameRandomIconProbability[3] - m_nFreeGameRandomIconProbability[2] - m_nFreeGameRandomIconProbability[1];
				}
				else
				{
					max = m_nFreeGameTotalProbability - m_nFreeGameRandomIconProbability[3] - m_nFreeGameRandomIconProbability[2] - m_nFreeGameRandomIconProbability[1];
				}
			}
			else
			{
				if(maySize == 4)
				{
					max = m_nNormalGameTotalProbability;
				}
				else if(maySize == 3)
				{
					max = m_nNormalGameTotalProbability - m_nNormalGameRandomIconProbability[3];
				}
				else if(maySize == 2)
				{
					max = m_nNormalGameTotalProbability - m_nNormalGameRandomIconProbability[3] - m_nNormalGameRandomIconProbability[2];
				}
				else if(maySize == 1)
				{
					max = m_nNormalGameTotalProbability - m_nNormalGameRandomIconProbability[3] - m_nNormalGameRandomIconProbability[2] - m_nNormalGameRandomIconProbability[1];
				}
				else
				{
					max = m_nNormalGameTotalProbability - m_nNormalGameRandomIconProbability[3] - m_nNormalGameRandomIconProbability[2] - m_nNormalGameRandomIconProbability[1];
				}
			}

			return max;
		}
	}
}

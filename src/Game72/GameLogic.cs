/*
 * Turns three reel icons into a win status, a multiplier and a score. getGameAnswer classifies the
 * first icon, then walks the remaining icons through a chain of mutually recursive checks.
 * getIconsWinningMultipleByOrdinary, getIconsWinningMultipleByIndependence and
 * getAnyIconsWinningMultiple each test one index and call checkTimesAndProcess. That method either
 * ends the walk with WIN_MULTIPLE[status] or dispatches the next index according to the current
 * status. The status number is passed by ref, so a mismatch can downgrade a straight win to an
 * any-bar or any-seven win, or to NO_WIN_STATUS.
 */
using UnityEngine;

namespace Game72
{
	public class GameLogic
	{
		private static int FIRST_INDEX = 0;

		/// <summary>
		/// numb starts as NO_WIN_STATUS, so a first icon that matches no switch case leaves the
		/// spin a loss with multiplier 0. Gold7Count is counted separately from the win: Gold,
		/// Gold, Red pays nothing but has a count of 2.
		/// </summary>
		public GameAniFormat getGameAnswer(DataMgr.DataFormat format)
		{			
			int numb = GameProperty.NO_WIN_STATUS;
			float mutiple = chooseIconsProcessToGetMultiple(ref numb, format.icons);
			int Gold7Count = getContinuousGold7Count (format.icons);
			GameAniFormat tempData = createFormat(mutiple, numb, format , Gold7Count);
			return tempData;
		}

		private GameAniFormat createFormat(float Multiple, int statusNumber, DataMgr.DataFormat format, int Gold7Count)
		{
			GameAniFormat tempData = new GameAniFormat ();
			tempData.IsWinning = statusNumber != GameProperty.NO_WIN_STATUS;
			tempData.WinningStatus = statusNumber;
			tempData.Bet = format.Bet;
			tempData.Multiple = Multiple;
			// Bet times the multiplier is a float, and the cast truncates it. Bet 20 at multiplier
			// 40 gives 800.
			tempData.lScore = (long)(tempData.Bet * tempData.Multiple);
			tempData.ServerScore = format.ServerScore;
			tempData.Gold7Count = Gold7Count;
			tempData.IconsIndex = new int[format.icons.Length];
			for(int i = 0; i < format.icons.Length; i++)
			{
				tempData.IconsIndex[i] = (int)format.icons[i];
			}

			return tempData;
		}

		/// <summary>
		/// The first icon fixes the starting status, and each IconType value equals the status
		/// number of its own straight win. Only GOLD_SEVEN takes the independence path.
		/// </summary>
		private float chooseIconsProcessToGetMultiple( ref int statusNumber, GameProperty.IconType[] icons)
		{
			float tempValue = 0;
			switch(icons[FIRST_INDEX])
			{
			case GameProperty.IconType.GOLD_SEVEN:
				statusNumber = GameProperty.IndependenceAnimalStatusNumber;
				tempValue = getIconsWinningMultipleByIndependence(FIRST_INDEX,ref statusNumber,icons);
				break;
			case GameProperty.IconType.RED_SEVEN:
				statusNumber = GameProperty.RED_7_STATUS_NUMBER;
				tempValue = getIconsWinningMultipleByOrdinary(FIRST_INDEX,ref statusNumber,icons);
				break;
			case GameProperty.IconType.BLUE_SEVEN:
				statusNumber = GameProperty.BLUE_7_STATUS_NUMBER;
				tempValue = getIconsWinningMultipleByOrdinary(FIRST_INDEX,ref statusNumber,icons);
				break;
			case GameProperty.IconType.GREEN_SEVEN:
				statusNumber = GameProperty.GREEN_7_STATUS_NUMBER;
				tempValue = getIconsWinningMultipleByOrdinary(FIRST_INDEX,ref statusNumber,icons);
				break;
			case GameProperty.IconType.BAR3:
				statusNumber = GameProperty.BAR3_STATUS_NUMBER;
				tempValue = getIconsWinningMultipleByOrdinary(FIRST_INDEX,ref statusNumber,icons);
				break;
			case GameProperty.IconType.BAR2:
				statusNumber = GameProperty.BAR2_STATUS_NUMBER;
				tempValue = getIconsWinningMultipleByOrdinary(FIRST_INDEX,ref statusNumber,icons);
				break;
			case GameProperty.IconType.BAR:
				statusNumber = GameProperty.BAR_STATUS_NUMBER;
				tempValue = getIconsWinningMultipleByOrdinary(FIRST_INDEX,ref statusNumber,icons);
				break;
			}
			return tempValue;
		}

		/// <summary>
		/// Every position must be GOLD_SEVEN, because the status row holds only gold. Any other
		/// icon ends the walk as a loss with no fallback to an any-seven win: Gold, Gold, Red pays
		/// 0, while Gold, Gold, Gold pays 100.
		/// </summary>
		private float getIconsWinningMultipleByIndependence(int Index, ref int statusNumber, GameProperty.IconType[] icons)
		{
			if (GameProperty.WIN_ICON_STATUS [statusNumber] [Index] == icons [Index])
			{
				Index++;
			}
			else
			{
				Index = icons.Length;
				statusNumber = GameProperty.NO_WIN_STATUS;
			}
			return checkTimesAndProcess (Index, ref statusNumber, icons);
		}

		/// <summary>
		/// Index 0 always passes the first test, since the status came from that icon. A later icon
		/// equal to the first keeps the straight win. An icon from the same family (the status row)
		/// switches to any-bar for statuses 0 to 2, where status / 3 is 0, or to any-seven for
		/// statuses 3, 5 and 6. Anything else is a loss. Example: for Red, Blue, Red, status 3
		/// becomes 8 at index 1, index 2 is in row 8, and the multiplier is 5.
		/// </summary>
		private float getIconsWinningMultipleByOrdinary(int Index, ref int statusNumber, GameProperty.IconType[] icons)
		{
			if (GameProperty.WIN_ICON_STATUS [statusNumber] [FIRST_INDEX] == icons [Index])
			{
				Index++;
			}
			else if (checkIsInStatusArray (Index, statusNumber, icons))
			{
				Index++;
				statusNumber = (statusNumber / 3) > 0 ? 
				GameProperty.ANY_ANIMAL_STATUS_2_NUMBER : GameProperty.ANY_ANIMAL_STATUS_1_NUMBER;
			}
			else
			{
				Index = icons.Length;
				statusNumber = GameProperty.NO_WIN_STATUS;
			}

			return checkTimesAndProcess (Index, ref statusNumber, icons);
		}

		/// <summary>
		/// Once an any-status is reached, only family membership counts. Row 7 holds the three bars
		/// and row 8 the red, blue and green sevens, so Bar, Bar2, Gold ends as a loss.
		/// </summary>
		private float getAnyIconsWinningMultiple(int Index, ref int statusNumber, GameProperty.IconType[] icons)
		{
			if (checkIsInStatusArray (Index, statusNumber, icons))
			{
				Index++;
			}
			else
			{
				Index = icons.Length;
				statusNumber = GameProperty.NO_WIN_STATUS;
			}
			return checkTimesAndProcess (Index, ref statusNumber, icons);
		}

		/// <summary>
		/// A loss sets Index to icons.Length and the status to NO_WIN_STATUS, so it also ends here
		/// and reads WIN_MULTIPLE[9], which is 0. Each step raises Index by one, so the recursion
		/// is no deeper than the icon count.
		/// </summary>
		private float checkTimesAndProcess(int Index, ref int statusNumber, GameProperty.IconType[] icons)
		{	
			if (Index == icons.Length)
			{
				return GameProperty.WIN_MULTIPLE[statusNumber];
			}

			if(statusNumber == GameProperty.ANY_ANIMAL_STATUS_1_NUMBER || statusNumber == GameProperty.ANY_ANIMAL_STATUS_2_NUMBER)
			{
				return getAnyIconsWinningMultiple (Index, ref statusNumber, icons);
			}
			if(statusNumber == GameProperty.IndependenceAnimalStatusNumber)
			{
				return getIconsWinningMultipleByIndependence (Index, ref statusNumber, icons);
			}

			return getIconsWinningMultipleByOrdinary (Index, ref statusNumber, icons);
		}

		/// <summary>
		/// Linear scan of the status row that stops at the first match.
		/// </summary>
		private bool checkIsInStatusArray(int Index, int statusNumber, GameProperty.IconType[] icons)
		{
			bool status = false;
			for(int i=0; i < GameProperty.WIN_ICON_STATUS[statusNumber].Length; i++)
			{
				if (GameProperty.WIN_ICON_STATUS [statusNumber] [i] == icons [Index])
				{
					status = true;
					break;
				}
			}
			return status;
		}

		/// <summary>
		/// Counts leading positions that equal GOLD_ANI_STATUS and stops at the first mismatch.
		/// Gold, Red, Gold gives 1.
		/// </summary>
		private int getContinuousGold7Count(GameProperty.IconType[] icons)
		{
			int Count = 0;
			for (int i = 0; i < icons.Length; i++)
			{
				if (icons [i] == GameProperty.GOLD_ANI_STATUS [i])
				{
					Count++;
				}
				else
				{
					break;
				}
			}
			return Count;
		}
	}
}

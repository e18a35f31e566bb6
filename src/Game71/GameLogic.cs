/*
 * Turns the three reel icons of a spin into a win status and a payout multiple, then packs them
 * with the bet and server score into a GameAniFormat. The first icon picks a starting status,
 * which is the WIN_ICON_STATUS row that icon leads. checkTimesAndProcess then walks the reels one
 * index at a time and, based on the current status, runs the yellow-only, same-icon or mixed-group
 * check. A mismatch jumps the index to the end and sets the lose status, and once the index
 * reaches the length, the remaining status picks the multiple from WIN_MULTIPLE.
 */
using System;

namespace Game71
{
    public class GameLogic
    {
        /// <summary>
        /// Used both as the first reel position and as the position of a row's leading icon in
        /// WIN_ICON_STATUS.
        /// </summary>
        private static readonly int FIRST_INDEX = 0;

        public GameLogic() { }

        public GameAniFormat getGameAnswer(DataMgr.DataFormat format)
        {
            // Starts as lose, so a first icon with no case keeps it and yields IsWinning false and
            // multiple 0.
            int StatusNumber = GameProperty.LOSE_GAME_STATUS;
            int Multiple = chooseIconsProcessToGetMultiple(ref StatusNumber, format.icons);
            GameAniFormat Format = createFormat(Multiple, StatusNumber, format);
  
            return Format;
        }

        private GameAniFormat createFormat(int Multiple, int statusNumber, DataMgr.DataFormat format)
        {
            GameAniFormat Format = new GameAniFormat();

            Format.IsWinning = (statusNumber != GameProperty.LOSE_GAME_STATUS);
            Format.WinningStatus = statusNumber;
            Format.Bet = format.Bet;
            Format.Multiple = Multiple;
            // Payout is bet times multiple: a bet of 20 on three red warriors (multiple 40) gives
            // 800, and a loss gives 0.
            Format.lScore = Format.Bet * Format.Multiple;
            Format.ServerScore = format.ServerScore;

            Format.IconsIndex = new int[format.icons.Length];
            for(int i = 0; i < format.icons.Length; i++)
            {
                Format.IconsIndex[i] = (int)format.icons[i];
            }

            return Format;
        }

        private int chooseIconsProcessToGetMultiple(ref int statusNumber, GameProperty.IconType[] icons)
        {
            int Multiple = 0;

            // Needs a non-empty array. Each case sets the status to the row that starts with that
            // icon, which equals the icon's own value.
            switch(icons[FIRST_INDEX])
            {
                case GameProperty.IconType.YELLOW_WARRIOR:
                    statusNumber = GameProperty.INDEPENDENCE_ANIMAL_STATUS;
                    Multiple = getIconsWinningMultipleByIndependence(FIRST_INDEX, ref statusNumber, icons);
                    break;
                case GameProperty.IconType.RED_WARRIOR:
                    statusNumber = 3;
                    Multiple = getIconsWinningMultipleByOrdinary(FIRST_INDEX, ref statusNumber, icons);
                    break;
                case GameProperty.IconType.BLUE_WARRIOR:
                    statusNumber = 5;
                    Multiple = getIconsWinningMultipleByOrdinary(FIRST_INDEX, ref statusNumber, icons);
                    break;
                case GameProperty.IconType.GREEN_WARRIOR:
                    statusNumber = 6;
                    Multiple = getIconsWinningMultipleByOrdinary(FIRST_INDEX, ref statusNumber, icons);
                    break;
                case GameProperty.IconType.SWORD:
                    statusNumber = 2;
                    Multiple = getIconsWinningMultipleByOrdinary(FIRST_INDEX, ref statusNumber, icons);
                    break;
                case GameProperty.IconType.REEL:
                    statusNumber = 1;
                    Multiple = getIconsWinningMultipleByOrdinary(FIRST_INDEX, ref statusNumber, icons);
                    break;
                case GameProperty.IconType.BUSHIDO:
                    statusNumber = 0;
                    Multiple = getIconsWinningMultipleByOrdinary(FIRST_INDEX, ref statusNumber, icons);
                    break;
                default:
                    break;
            }

            return Multiple;
        }

        private int getIconsWinningMultipleByIndependence(int Index, ref int statusNumber, GameProperty.IconType[] icons)
        {
            // Row 4 holds only yellow warriors, so every reel must be yellow. The first call
            // always matches, and three yellows give WIN_MULTIPLE[4], which is 100.
            if(GameProperty.WIN_ICON_STATUS[statusNumber][Index] == icons[Index])
            {
                Index++;
            }
            else
            {
                // Setting Index to the length makes checkTimesAndProcess stop at once and return
                // the lose multiple, 0.
                Index = icons.Length;
                statusNumber = GameProperty.LOSE_GAME_STATUS;
            }

            return checkTimesAndProcess(Index, ref statusNumber, icons);
        }

        private int getIconsWinningMultipleByOrdinary(int Index, ref int statusNumber, GameProperty.IconType[] icons)
        {
            // Compares with the row's leading icon, so this branch keeps matching only while the
            // reels repeat the first icon.
            if(GameProperty.WIN_ICON_STATUS[statusNumber][FIRST_INDEX] == icons[Index])
            {
                Index++;
            }
            else if (checkIsInStatusArray(Index, statusNumber, icons))
            {
                Index++;

                // A different icon from the same row switches to a mixed status: rows 0-2 become 7
                // (multiple 3), and rows 3, 5 and 6 become 8 (multiple 5). For red, blue, green:
                // blue is in row 3, so the status becomes 8; green is in row 8, so the result is
                // 5.
                statusNumber = (statusNumber / 3 > 0) ? GameProperty.ANY_ANIMAL_STATUS_2 : GameProperty.ANY_ANIMAL_STATUS_1;
            }
            else
            {
                Index = icons.Length;
                statusNumber = GameProperty.LOSE_GAME_STATUS;
            }

            return checkTimesAndProcess(Index, ref statusNumber, icons);
        }

        /// <summary>
        /// In mixed mode each remaining reel only has to be in the group row, repeats included, so
        /// sword, bushido, bushido still pays 3.
        /// </summary>
        private int getAnyIconsWinningMultiple(int Index, ref int statusNumber, GameProperty.IconType[] icons) // 7, 8
        {
            if (checkIsInStatusArray(Index, statusNumber, icons))
            {
                Index++;
            }
            else
            {
                Index = icons.Length;
                statusNumber = GameProperty.LOSE_GAME_STATUS;
            }

            return checkTimesAndProcess(Index, ref statusNumber, icons);
        }
        
        // -------------------Tool-------------------

        private int checkTimesAndProcess(int Index, ref int statusNumber, GameProperty.IconType[] icons)
        {
            // Every step either advances Index by one or sets it to the length, so recursion depth
            // is at most the icon count.
            if(Index == icons.Length)
            {
                return GameProperty.WIN_MULTIPLE[statusNumber];
            }
            
            // Any status other than 4, 7 or 8 falls through to the same-icon check.
            if (statusNumber == GameProperty.ANY_ANIMAL_STATUS_1 || statusNumber == GameProperty.ANY_ANIMAL_STATUS_2)
            {
                return getAnyIconsWinningMultiple(Index, ref statusNumber, icons);
            }
            else if(statusNumber == GameProperty.INDEPENDENCE_ANIMAL_STATUS)
            {
                return getIconsWinningMultipleByIndependence(Index, ref statusNumber, icons);
            }
            else
            {
                return getIconsWinningMultipleByOrdinary(Index, ref statusNumber, icons);
            }
                    
        }

        private bool checkIsInStatusArray(int Index, int statusNumber, GameProperty.IconType[] icons)
        {
            bool IsInStatusArray = false;
            
            // Linear search of the status row for the icon at Index; the order of the row does not
            // matter here.
            for (int i = 0; i < GameProperty.WIN_ICON_STATUS[statusNumber].Length; i++)
            {
                if (GameProperty.WIN_ICON_STATUS[statusNumber][i] == icons[Index])
                {
                    IsInStatusArray = true;
                    break;
                }
            }

            return IsInStatusArray;
        }
    }
}

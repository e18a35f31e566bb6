/*
 * Static rule tables indexed by win status 0-9. For status n from 0 to 6, row n of WIN_ICON_STATUS
 * starts with icon n. Rows 0-2 hold the non-warrior group, rows 3, 5 and 6 the red, blue and green
 * warriors, and row 4 three yellows. Rows 7 and 8 are the mixed-group statuses, and status 9 is
 * the lose status.
 */
namespace Game71
{
    public class GameProperty
    {
        public readonly static string[] ICON_SPRITE_NAMES = {
            "Dog", "Cattle", "Zebra", "Crocodile", "Lion", "Condor", "Giraffe"
        };

        /// <summary>
        /// Three of one icon pays 4, 5, 10, 40, 100, 20 or 10 for icons 0-6. A mixed non-warrior
        /// set pays 3, a mixed warrior set pays 5, and a loss pays 0.
        /// </summary>
        public readonly static int[] WIN_MULTIPLE = { 4, 5, 10, 40, 100, 20, 10, 3, 5, 0 };
        public enum IconType
        {
            BUSHIDO = 0, // 武士道
            REEL = 1, // 浅草卷帘
            SWORD = 2, // 日本刀
            RED_WARRIOR = 3, // 红涂式士兵
            YELLOW_WARRIOR = 4, // 黄涂士兵
            BLUE_WARRIOR = 5, // 深蓝涂军人
            GREEN_WARRIOR = 6, // 绿涂式士兵

        };

        public readonly static IconType[][] WIN_ICON_STATUS = {
            new IconType[]{IconType.BUSHIDO, IconType.SWORD, IconType.REEL}, new IconType[]{IconType.REEL, IconType.SWORD, IconType.BUSHIDO}, new IconType[]{IconType.SWORD, IconType.BUSHIDO, IconType.REEL},
            new IconType[]{IconType.RED_WARRIOR, IconType.BLUE_WARRIOR, IconType.GREEN_WARRIOR}, new IconType[]{IconType.YELLOW_WARRIOR, IconType.YELLOW_WARRIOR, IconType.YELLOW_WARRIOR},
            new IconType[]{IconType.BLUE_WARRIOR, IconType.RED_WARRIOR, IconType.GREEN_WARRIOR}, new IconType[]{IconType.GREEN_WARRIOR, IconType.BLUE_WARRIOR, IconType.RED_WARRIOR},
            new IconType[]{IconType.BUSHIDO, IconType.SWORD, IconType.REEL}, // 7 8 => 任何
            new IconType[]{IconType.RED_WARRIOR, IconType.BLUE_WARRIOR, IconType.GREEN_WARRIOR}
        };

        public static int ICON_COUNT = 3;
        public static int INDEPENDENCE_ANIMAL_STATUS = 4;
        public static int SAME_ICON_INDEX = 0;

        public static int ANY_ANIMAL_STATUS_1 = 7;
        public static int ANY_ANIMAL_STATUS_2 = 8;
        public static int ANY_ANIMAL_COUNT = 2;

        public static int LOSE_GAME_STATUS = 9;
    }
}

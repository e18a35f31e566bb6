/*
 * Holds the packet offsets, command codes, status numbers and win tables that GameLogic and
 * GameMain share.
 */
using UnityEngine;

namespace Game72
{
	public class GameProperty
	{
		public const int PAKCAGE_CMD_POSITION = 0;

		public const int GAME_INIT_DATA_POSITION = 1;

		public const int LOG_SERVER_SCORE_POSITION = 1;

		/// <summary>
		/// Status numbers index both WIN_MULTIPLE and WIN_ICON_STATUS. Numbers 0 to 6 equal the
		/// IconType of the matching straight win, 7 and 8 are any-bar and any-seven, and 9 is a
		/// loss, which has no WIN_ICON_STATUS row.
		/// </summary>
		public const int BAR_STATUS_NUMBER = 0;
		public const int BAR2_STATUS_NUMBER = 1;
		public const int BAR3_STATUS_NUMBER = 2;
		public const int RED_7_STATUS_NUMBER = 3;
		public const int IndependenceAnimalStatusNumber = 4;
		public const int BLUE_7_STATUS_NUMBER = 5;
		public const int GREEN_7_STATUS_NUMBER = 6;
		public const int ANY_ANIMAL_STATUS_1_NUMBER = 7;
		public const int ANY_ANIMAL_STATUS_2_NUMBER = 8;
		public const int NO_WIN_STATUS = 9;

		public enum HeadCmd : byte
		{
			/// <summary>
			/// GameMain sends CMD_START_PLAY and CMD_END_PLAY and handles the other three in
			/// NetworkHandle.
			/// </summary>
			CMD_START_PLAY = 20,
			CMD_BET_FAIL = 21,
			CMD_END_PLAY = 23,
			CMD_PLAY_RESULT = 120,
			CMD_HISTORICAL_INFO = 185
		}

		public enum BarPosition
		{
			BarPosition_0 = 0,
			BarPosition_1 = 1,
			BarPosition_2 = 2,
			BarPosition_Max = 3
		}

		/// <summary>
		/// Seven entries, one per IconType value.
		/// </summary>
		public static readonly string[] ICON_SPRITE_NAMES = new string[] 
		{
			"icon",
			"icon",
			"icon",
			"icon",
			"icon",
			"icon",
			"icon"
		};

		/// <summary>
		/// Indexed by status number, and the bet is multiplied by the entry. A single-bar win pays
		/// 4 times the bet, a gold-seven win 100 times and a loss 0.
		/// </summary>
		public static readonly float[] WIN_MULTIPLE = new float[]
		{
			4,
			5,
			10,	//3Bar
			40, //7r
			100, //7
			20, //7b
			10, //7g
			3,  			//anybar
			5,				//any7
			0
		};

		public enum IconType
		{
			BAR = 0,
			BAR2 = 1,
			BAR3 = 2,

			RED_SEVEN = 3,
			GOLD_SEVEN = 4,
			BLUE_SEVEN = 5,
			GREEN_SEVEN = 6
		}

		/// <summary>
		/// One row per status from 0 to 8. Ordinary checks compare each icon with the first entry
		/// of a row and use the whole row as the icon family. Rows 7 and 8 serve the any-bar and
		/// any-seven checks, and the gold row holds only GOLD_SEVEN.
		/// </summary>
		public static readonly IconType[][] WIN_ICON_STATUS = new IconType[][]
		{
			new IconType[] {IconType.BAR, IconType.BAR2, IconType.BAR3},
			new IconType[] {IconType.BAR2, IconType.BAR, IconType.BAR3},
			new IconType[] {IconType.BAR3, IconType.BAR2, IconType.BAR},
			new IconType[] {IconType.RED_SEVEN, IconType.BLUE_SEVEN, IconType.GREEN_SEVEN},
			new IconType[] {IconType.GOLD_SEVEN, IconType.GOLD_SEVEN, IconType.GOLD_SEVEN},
			new IconType[] {IconType.BLUE_SEVEN, IconType.RED_SEVEN, IconType.GREEN_SEVEN},
			new IconType[] {IconType.GREEN_SEVEN, IconType.BLUE_SEVEN, IconType.RED_SEVEN},
			new IconType[] {IconType.BAR, IconType.BAR2, IconType.BAR3},
			new IconType[] {IconType.RED_SEVEN, IconType.BLUE_SEVEN, IconType.GREEN_SEVEN}
		};
			

		public static int ICON_COUNT;

		public static int INDEPENDENCE_ANIMAL_STATUS;

		public static int SAME_ICON_INDEX;

		public static int ANY_ANIMAL_STATUS_1;
		public static int ANY_ANIMAL_STATUS_2;
		public static int ANY_ANIMAL_COUNT;

		public static int LOSE_GAME_STATUS;

		public static int OPEN_READY_BOX_BY_GOLD7_COUNT;

		/// <summary>
		/// getContinuousGold7Count compares each reel position with the matching entry here.
		/// </summary>
		public static readonly IconType[] GOLD_ANI_STATUS = new IconType[]
		{
			IconType.GOLD_SEVEN,
			IconType.GOLD_SEVEN,
			IconType.GOLD_SEVEN
		};
	}
}

/*
 * Sound identifiers numbered from zero in declaration order; MAX is declared last and has the
 * value 26, the count of entries before it.
 */
using UnityEngine;

namespace Game35
{
	public enum SOUND_TYPE
	{
		NORMAL_BG,
		BONUS_BG,
		FREE_BG,
		BTN_PAY_TABLE,
		SCREEN_DOWN,
		CARD_TURN,
		CARD_STOP_1,
		CARD_STOP_2,
		CARD_STOP_3,
		CARD_STOP_4,
		CARD_STOP,
		WIN,
		ABSORB_MOMEY,
		FREE,
		NO_BOUNTY,
		HAVE_BOUNTY,
		FREE_B,
		BOUNUS_B,
		ROUND,
		BONUS_F,
		BONUS_END,
		MARRY_SPREAD,
		MARRY_RUN_F,
		MARRY_RUN_S,
		HOLD_E,
		INTO,
		MAX,
	}
} // namespace Game35

/*
 * Sound identifiers numbered from zero in declaration order; MAX is declared last and has the
 * value 20, the count of entries before it.
 */
using UnityEngine;

namespace Game21
{
	public enum SOUND_TYPE
	{
		BG_BGM,
		NG_BGM_AFRIAL,
		BG_SHOT,
		ROLL_START,
		GET_ALL_POINT,
		BG_START,
		BG_GET_POINT,
		BG_NO_POINT,
		MEGA_KILL,
		GET_POINT,
		STONE_GATE,
		BG_EFFECT,
		NO_POINT,
		BG_RELOAD,
		SP_EFFECT,
		LOTKILL,
		ROLL_STOP,
		FLOWER_JP,
		HUNTER2,
		NG_HUNTER_B,
		MAX,
	}
} // namespace Game21

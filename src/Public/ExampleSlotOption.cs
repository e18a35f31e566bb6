/*
 * Play button kinds and bet text kinds, numbered from zero in declaration order, with Spin and
 * Default first.
 */
using UnityEngine;

namespace Public
{
	public enum BtnPlayType
	{
		BtnPlayType_Spin,
		BtnPlayType_Play,
		BtnPlayType_Stop,
		BtnPlayType_StopAll,
		BtnPlayType_Deal,
		BtnPlayType_Power,
	}

	public enum TextBetType
	{
		TextBetType_Default,
		TextBetType_TotalBet,
		TextBetType_LineTotalBet,
		TextBetType_Line,
		TextBetType_Normal,
		TextBetType_Custom,
	}
}

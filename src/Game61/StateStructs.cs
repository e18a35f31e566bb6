/*
 * Value structs for dice data and for a line's index, icon and count.
 */
using UnityEngine;

namespace Game61
{
	public struct SDiceData
	{
		public int GameType;
		public int DiceNumber;
	}

	public struct SLineData
	{
		public int LineIndex;
		public int IconIndex;
		public int LineCount;
	}
}

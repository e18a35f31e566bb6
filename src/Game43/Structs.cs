/*
 * Grid position struct, plus enums for pairs, results and small-road marks.
 */
using UnityEngine;

namespace Game43
{
	public struct Pos
	{
		public int column;
		public int row;
	}

	public enum ePairType
	{
		eBanker = 1,
		ePlayer = 2,
		eBoth = 3,
		eNone = 0,
		/// <summary>
		/// The Pair names alias 1, 2 and 3, and eBoth (3) equals eBanker | ePlayer.
		/// </summary>
		eBankerPair = eBanker,
		ePlayerPair = ePlayer,
		eBothPair = eBoth,
	}

	public enum eResultType
	{
		eBanker,
		ePlayer,
		eTie,
	}

	public enum eSmallRoadMark
	{
		eNone,
		eRed,
		eBlue,
	}
} // namespace Game43

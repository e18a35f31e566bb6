/*
 * Bonus round slot and match lists with a win amount, and a line index paired with an icon index.
 */
using System.Collections.Generic;

namespace Game46
{
	public struct SBonusRound
	{
		public List<int> ListSlot;
		public List<int> ListMatchSlot;
		public List<int> ListMatch;
		public long iWinMoney;
	}

	public struct SLineData
	{
		public int LineIndex;
		public int IconIndex;
	}
} // namespace Game46

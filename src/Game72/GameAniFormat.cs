/*
 * Result of one spin as computed by GameLogic: icons, win status, bet, multiplier and scores.
 * GameMain keeps it for its animation steps, and getBarFormat hands BarMgr the subset the reels
 * need.
 */
namespace Game72
{
	public class GameAniFormat
	{
		public int[] IconsIndex;

		public bool IsWinning;

		public int WinningStatus;

		public int Bet;

		public float Multiple;

		public long lScore;

		public long ServerScore;

		public string ErrorMsg;

		public int Gold7Count;

		public BarFormat getBarFormat()
		{
			BarFormat format = new BarFormat ();
			// The IconsIndex array is shared with the new object, not copied.
			format.IconsIndex = IconsIndex;
			format.IsWinning = IsWinning;
			format.Gold7Count = Gold7Count;
			return format;
		}

		public class BarFormat
		{
			public int[] IconsIndex;

			public int Gold7Count;

			public bool IsWinning;
		}
	}
}

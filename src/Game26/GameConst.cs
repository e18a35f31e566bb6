namespace Game26 {
	/// <summary>
	/// Ball states of the physics steps, the same numbers OrthWorld.phyTick tests: 1 launching in
	/// the chute, 2 on the board, 3 captured by a hole, 4 falling back in the chute, 5 finished,
	/// 6 lost back to the start, 7 dropped off the bottom, 1024 parked.
	/// </summary>
	public static class GameConst {
		public const int GO = 1;
		public const int JOURNEY = 2;
		public const int END = 3;
		public const int CLASH2 = 4;
		public const int FINISH = 5;
		public const int LOST = 6;
		public const int END_OF_PATH = 7;
		public const int BALL_ENDOFPATH = 1024;
	}
}

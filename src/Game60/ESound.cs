namespace Game60
{
	/// <summary>
	/// Sounds of the bonus game. BackMusicType_None and BB_BGM are arguments of SoundManager.BackMusicChange (main and
	/// bonus background music); the others index SoundManager.m_AllSounds after the main game's fifteen clips.
	/// </summary>
	public static class ESound
	{
		public const int BackMusicType_None = 0;
		public const int BB_BGM = 1;
		public const int BB_BGM_IN = 15;
		public const int BB_DOOR_OPEN = 16;
		public const int BB_DOOR_CLOSE = 17;
		public const int BB_COUNT_DOWN = 18;
		public const int BB_CHOOSE = 19;
		public const int BB_START = 20;
		public const int BB_SHOOT = 21;
		public const int BB_EATING = 22;
		public const int BB_CHEERING = 23;
		public const int BB_PETSLEEP1 = 24;
		public const int BB_PETSLEEP2 = 25;
		public const int BB_PETSLEEP3 = 26;
		public const int BB_RESULT_IN = 27;
		public const int BB_AWARD_IN = 28;
		public const int BB_AWARD_BGM = 29;
		public const int BB_LINEBUST_AWARD = 30;
		public const int BB_LUCKYWHEEL_IN = 31;
		public const int BB_HAPTICBOX_IN = 32;
		public const int BB_WHEEL_IN = 33;
		public const int BB_HAPTICBOX_MOVE = 34;
		public const int BB_WHEEL_LIGHT = 35;
		public const int BB_WHEEL_START = 36;
		public const int BB_WHEEL_ROT = 37;
		public const int BB_WHEEL_WIN = 38;
		public const int BB_COIN_COUNT = 39;
		public const int BB_SCORESHOW = 40;
	}
}

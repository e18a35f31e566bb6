namespace Game60
{
	/// <summary>
	/// Sounds of the free game: indexes of SoundManager.m_AllSounds after the bonus game's clips.
	/// </summary>
	public static class SoundId
	{
		public const int SFX_FREEGAMEINITIAL = 41;
		public const int SFX_FREEGAMEUTSIDE = 42;
		public const int SFX_FREEGAMESTART = 43;
		public const int SFX_FGCOUNTONE = 44;
		public const int SFX_ROBEXPLOD = 45;
		public const int SFX_FREEGAMEBOXDROP = 46;
		public const int SFX_FREEGAMEBOXRUN = 47;
		public const int SFX_FREEGAME3X5RUN = 48;
		public const int SFX_SCORE = 49;
		public const int SFX_FREEGAMEGREENWING = 50;
		public const int SFX_PADLOCKRAP = 51;
		public const int SFX_FREEGAMEREDFACE = 52;
		public const int SFX_HIT = 53;
		public const int SFX_FREEGAMEKEY = 54;
		public const int SFX_FREEGAMEKEYUNLOCK = 55;
	}
}

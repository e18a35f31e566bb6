namespace Game60
{
	/// <summary>
	/// Loop channels of SoundManager used by the bonus game; channel 0 is the background music.
	/// </summary>
	public static class ESoundLoop
	{
		public const int BB_SLEEPING = 4;
	}
}

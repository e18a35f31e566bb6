namespace Game60
{
	/// <summary>
	/// Reel clips of SoundManager.m_AllSounds: the stop bounce of a reel (10, icons shaking up and down).
	/// </summary>
	public static class SoundType
	{
		public const int ReelStop = 10;
	}
}

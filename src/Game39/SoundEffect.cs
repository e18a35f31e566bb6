namespace Game39
{
	/// <summary>
	/// Clips of the mini game's clocks in SoundManager.AllSounds (indexes the other files do not use).
	/// </summary>
	public enum SoundEffect
	{
		ClockFlash = 14,
		ClockRun1 = 15,
		ClockStop = 16,
		Scene34 = 17,
		BaseCountUp01 = 18,
		Scene39_BaseCountUpEnd = 20,
		ClockEnd = 21
	}
}

namespace Game60
{
	/// <summary>
	/// Main game clips of SoundManager.m_AllSounds that the win coins play (see the list in SoundManager).
	/// </summary>
	public enum eSoundName
	{
		CoinOuta_Loop = 1,
		line3 = 2,
		Coin_fly = 6
	}
}

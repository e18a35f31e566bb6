namespace Peldetix
{
	/// <summary>
	/// Loop channels of SoundMgr (0..9) that GameMain names: BGM holds the background music,
	/// FREE and FREE_ALT the two free-game tracks TransSceneAnimMgr starts (channels 5 and 0).
	/// </summary>
	public enum SoundType
	{
		FREE_ALT = 0,
		FREE = 5,
		BGM = 6,
	}

	/// <summary>
	/// Loop channel TransSceneAnimMgr stops before the bonus music: the background music's.
	/// </summary>
	public static class enuSoundType
	{
		public const int Music = (int)SoundType.BGM;
	}

	/// <summary>
	/// Indexes into SoundMgr.Sounds of the clips GameMain plays by name.
	/// </summary>
	public enum SoundID
	{
		BGM = 0,
		WIN_SFX = 1,
		WIN_LOOP_SFX = 2,
		STOP_WIN_FIREWORK_SFX = 22,
		STOP_WIN_DIAMOND_SFX = 23,
		STOP_WIN_MEGA_SFX = 24,
	}

	/// <summary>
	/// Indexes into SoundMgr.Sounds of the clips TransSceneAnimMgr plays.
	/// </summary>
	public enum enuSoundMusic
	{
		BounsRollMusic = 26,
		IntoFreeGameHitOut = 27,
		BounsGameBefore = 28,
		IntoLamppostBackground = 29,
		LamppostGameOver = 30,
		ShowFreeGameRound = 31,
		PrepareToAddFreeGameRound = 32,
		PlayRollCrash = 33,
		SlotFreeGameIn = 46,
		FreeGame = 47,
		TextShowYourPrize = 48,
	}

	/// <summary>
	/// Requests GameMain sends: a spin (answered under the same byte, 0x14) and the settle notice
	/// after the score has run.
	/// </summary>
	public enum CMD : byte
	{
		CMD_GAME_PLAY = 0x14,
		CMD_GAME_SETTLE = 23,
	}
}

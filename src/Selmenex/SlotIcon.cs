namespace Selmenex
{
    /// <summary>
    /// Symbols on the 5x4 board. 0..6 are the paying fish; WILD stands for any of them; the shark
    /// (LUCKY_WHEEL, also the normal game's TREAT) starts the lucky wheel in the normal game and
    /// attacks its neighbours in the free game; BOOM and WD2 only take room; WD3 is the free
    /// game's coin (INDO) worth an extra free spin.
    /// </summary>
    public enum SLOT_ICON
    {
        WILD = 7,
        LUCKY_WHEEL = 8,
        TREAT = 8,
        BOOM = 9,
        WD2 = 10,
        WD3 = 11,
        INDO = 11,
    }

    /// <summary>
    /// Effect clips, as indices into CSoundManager.m_arySound.
    /// </summary>
    public enum FX_SND
    {
        JACKPOT_SLOT = 2,
        BONUS_SLOT = 3,
    }

    /// <summary>
    /// Music channels of CSoundManager: the reels' rolling loop plays on channel 1.
    /// </summary>
    public enum MUSIC_SND
    {
        SLOT_STOP = 1,
    }

    /// <summary>
    /// The combo count-up clips, as indices into CSoundManager.m_arySound.
    /// </summary>
    public enum SoundData
    {
        SE_242_GAME_ui_combo1 = 9,
        SE_243_GAME_ui_combo2 = 10,
        SE_244_GAME_ui_combo3 = 11,
    }
}

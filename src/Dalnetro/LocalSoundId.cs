namespace Dalnetro
{
    /// <summary>
    /// Sounds SlotMachine names. SE006 is the reel-spin loop, which Game59Main starts on loop
    /// channel 1, so stopping it stops that channel; the others index SoundManager.m_AllSounds.
    /// </summary>
    public enum LocalSoundId
    {
        SE006 = 1,
        SE014 = 46,
        SE030 = 56,
    }

    /// <summary>
    /// Sounds of the free game, indexes into SoundManager.m_AllSounds.
    /// </summary>
    public enum SoundPath59
    {
        freespinsAgain = 61,
    }
}

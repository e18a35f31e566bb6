namespace Game29
{
    /// <summary>
    /// Sound indices of SoundManager that are played by name; the rest are played by number.
    /// </summary>
    public enum ESound
    {
        SCORE = 11,
    }
}

namespace Game16
{
    /// <summary>
    /// Named indexes into SoundManager.AllSounds for the ball effects (SoundManager.PlayOnce).
    /// </summary>
    public static class EAudio
    {
        public const int BCW_disin = 12;
        public const int BCW_wel1 = 13;
    }
}

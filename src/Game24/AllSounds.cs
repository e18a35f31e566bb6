namespace Game24
{
    /// <summary>Indexes into SoundManager.AllSounds used outside SoundManager.</summary>
    public static class AllSounds
    {
        /// <summary>The line-connect sound.</summary>
        public const int LIANXIAN = 9;
    }

    /// <summary>Picture states of the reels (Game24RollingBar.SetPicState); 2 is the dimmed power-saving look.</summary>
    public static class BarState
    {
        public const int Run = 0;
        public const int Start = 1;
    }
}

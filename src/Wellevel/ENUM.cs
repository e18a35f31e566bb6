namespace Wellevel
{
    /// <summary>
    /// Indices into SoundMgr's sounds and music channels.
    /// </summary>
    public class ENUM
    {
        public enum WAV_INDEX
        {
            MONEY_S = 3,
            MONEY_L = 4,
            ROLL_STOP = 11,
        }

        /// <summary>The music channels: 0 plays the normal game's music, 1 the free game's.</summary>
        public enum MUSIC_INDEX
        {
            BK_NORMAL = 0,
            BK_FREE = 1,
        }
    }
}

namespace Game61
{
    /// <summary>
    /// Names of the slot's sound indices (into CSoundMgr's sounds) and of the icon a random filler
    /// must not draw.
    /// </summary>
    public class Slot
    {
        public enum Sound
        {
            ReadyBoxStart = 1,
            Number = 2,
            FreeWord = 5,
            SuperFree = 6,
        }

        public enum Icon
        {
            /// <summary>The third god's icon; a filler that draws it takes the board's own god.</summary>
            K = 2,
        }
    }
}

namespace Game64
{
    /// <summary>
    /// The badge of a bet area's own chips, as BetChips.setLabel reads its type.
    /// </summary>
    public static class Game64BetAreaUnit
    {
        public enum eType
        {
            eNone = 0,
            eOwn = 1
        }
    }
}

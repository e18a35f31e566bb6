namespace Game35
{
    public static class CConst
    {
        /// <summary>
        /// The twelve animal kinds a group of cards is counted by (kind 0 has its own table); the
        /// kind of a card is its field value modulo 14.
        /// </summary>
        public enum fiveKind
        {
            LEOPARD = 1,
            PENGUIN,
            PANDA,
            FISH,
            LOBSTER,
            PEASANT,
            MONKEY,
            HIPPO,
            ZEBRA,
            GIRAFFE,
            KANGAROO,
            POLARBEAR,
        }
    }

    /// <summary>
    /// First byte of the game's packets: a bet and its result (21, as the offline test replies
    /// carry), a refused bet, the bonus collect, the no-bonus counters, and the two history
    /// packets.
    /// </summary>
    public enum NetworkCommand : byte
    {
        NWC_BET = 21,
        NWC_BET_RETURN = 21,
        NWC_BET_FAILED = 22,
        NWC_BONUS_DOWN = 23,
        NWC_RENEW_RPMLIST = 24,
        NWC_HISTORY_INFO = 183,
        NWC_NEXT_DAY_HISTORY_INFO = 184,
    }

    /// <summary>
    /// How many times the score flashes for a win of three.
    /// </summary>
    public enum GAME35_POINTER
    {
        THREE_WIN = 3,
    }
}

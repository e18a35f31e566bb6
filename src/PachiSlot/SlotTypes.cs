namespace PachiSlot
{
    /// <summary>
    /// What a round pays: NONE is no target chosen yet, NONE_PRIZE a settled round without a win.
    /// </summary>
    public enum Prize
    {
        NONE,
        NONE_PRIZE,
        REPLAY,
        BELL,
        WATERMELON,
        CHERRY_2_SCORE,
        CHERRY_4_SCORE,
        RED_SEVEN_BONUS,
        BLUE_SEVEN_BONUS,
        BLACK_BAR_BONUS
    }

    /// <summary>
    /// A reel symbol; SymbolInfo holds the seven real ones.
    /// </summary>
    public enum Symbol
    {
        NONE,
        REPLAY,
        BELL,
        WATEWRMELON,
        CHERRY,
        RED_SEVEN,
        BLUE_SEVEN,
        BLACK_BAR
    }

    /// <summary>
    /// Steps of one round, in play order from BET to SETTLE; NULL is no round running.
    /// </summary>
    public enum Stage
    {
        NULL,
        NONE,
        IDLE,
        BET,
        START,
        STOP_ONE,
        STOP_TWO,
        STOP_THREE,
        SETTLE
    }

    public enum BonusType
    {
        NONE,
        BIG_BONUS,
        SUPER_BONUS
    }

    /// <summary>
    /// SPIN_DOWN steps the reel location toward lower indexes, SPIN_UP toward higher ones.
    /// </summary>
    public enum SlotSpinDirection
    {
        SPIN_DOWN,
        SPIN_UP
    }

    /// <summary>System message ids (RentetiaUtility.GetSystemMsg) shown by the pachislot panels.</summary>
    public static class EMSG_ID
    {
        public const int EErrorMsg_CreditLack = 32;
    }
}

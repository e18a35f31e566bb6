namespace Public
{
    /// <summary>
    /// Tier of a win by its multiple of the bet, in rising order (CGameControlMgr steps it up one
    /// tier per threshold passed). Some games name None BigWinType_None or BigWinType_none, and
    /// SuperWin SUPERWIN.
    /// </summary>
    public enum BigWinType
    {
        None = 0,
        BigWin = 1,
        SuperWin = 2,

        BigWinType_None = None,
        BigWinType_none = None,
        SUPERWIN = SuperWin,
    }

    /// <summary>How a game's bet buttons behave: the default, or Game15's.</summary>
    public enum BetEventType
    {
        BetEventType_Default,
        BetEventType_Game15,
    }

    /// <summary>Where the player info panel was opened from.</summary>
    public enum TriggerSource
    {
        Unknow,
        ChatRoomAllChannel,
    }

    /// <summary>Handles one packet for GamePacketDispatcher: the data after its two type bytes.</summary>
    public delegate void Handler(ref byte[] data);
}

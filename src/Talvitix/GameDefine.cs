namespace Talvitix
{
    /// <summary>
    /// Icons of the board InitMainGame reads, as GameData.enuIconKind numbers them; a WildB
    /// cell marks a break in a reel, as GameData.ReceiveAllGameData reads it too.
    /// </summary>
    public enum enuIconDef
    {
        IconDef_Sym1 = (int)GameData.enuIconKind.Warrior,
        IconDef_Sym09 = (int)GameData.enuIconKind.WildA,
        IconDef_Sym_Break = (int)GameData.enuIconKind.WildB
    }

    /// <summary>
    /// Rows of a reel on the board (GameData.TransInitSlotData takes 4 cells a reel).
    /// </summary>
    public enum enuSlotResult
    {
        Max = 4
    }

    /// <summary>
    /// Command bytes the game sends: 23 asks the server to check the score (sync the money),
    /// as the other mixed games' game over does.
    /// </summary>
    public enum enSendData
    {
        NG_CheckScoreData = 23
    }
}

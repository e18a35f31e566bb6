namespace msg
{
    /// <summary>
    /// Ids of the games whose bosses the raid rooms list (a room's game id byte).
    /// </summary>
    public enum Game
    {
        Ugood = 14,
        Bccall = 50,
    }
}

namespace Game48
{
    /// <summary>Command byte (byte 0) of the game server's packets to this machine.</summary>
    public enum eNetEvent : byte
    {
        /// <summary>The round's result, answering the bet (20).</summary>
        GAME_DATA_START_03 = 20,
        GET_POINT_BY_ADHOC_184 = 184,
    }
}

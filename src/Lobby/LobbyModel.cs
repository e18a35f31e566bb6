namespace Lobby
{
    /// <summary>
    /// A row of the friends list. m_Gender "A" means no photo is known (offline).
    /// </summary>
    public struct FriendInfo
    {
        public string m_Name;
        public string m_Gender;
        public bool m_IsOnline;
    }

    /// <summary>
    /// What the player-info reply tells about a player (Lobby.RcvPlayerInfo). Platform 255 is an
    /// NPC.
    /// </summary>
    public class PlayerBaseInfo
    {
        public string PlayerName = string.Empty;
        public int Platform;
        public int Lv;
        public int Rank;
        public int Gender;
        public long Money;
    }
}

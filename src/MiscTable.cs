/// <summary>Ids of the lobby features that come as game entries: bank (Game02), gift (Game01), activity announcement (Game76).</summary>
public static class MiscTable
{
    public static class ID
    {
        public const int GameId_Gift = 1;
        public const int GameId_Bank = 2;
        public const int GameId_ActivityAnnouncement = 76;
    }
}

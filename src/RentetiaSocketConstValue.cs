/// <summary>Service codes of the transport: a game's service is GAME_NET_SERVICE + its game id.</summary>
public static class RentetiaSocketConstValue
{
    public static int GAME_NET_SERVICE
    {
        get { return A.Link.MainServiceCode; }
    }
}

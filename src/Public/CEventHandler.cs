namespace Public
{
    /// <summary>Game event kinds the history screens read from a packet.</summary>
    public class CEventHandler
    {
        /// <summary>How a history counts score: star coins (the default) or silver coins.</summary>
        public enum GAMEINFOTYPE
        {
            SCOREINLOSECOIN = 0,
            COININLOSESCORE = 1,
        }
    }
}

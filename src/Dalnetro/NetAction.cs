namespace Dalnetro
{
    /// <summary>
    /// First byte of the packets Game59Root.NetworkHandle dispatches: 20 is the spin result (the
    /// same byte the spin request carries), 184 a page of the day history.
    /// </summary>
    public enum NetAction : byte
    {
        Optional = 20,
        GC_Global_HistoryList = 184,
    }

    /// <summary>
    /// Requests TestServerMoney sends: CHECKDOCK is the spin request (bet in units of
    /// GameMgr.base100, as Game59Main sends it).
    /// </summary>
    public class EventPlayMachine
    {
        public enum ePlayMachine : byte
        {
            CHECKDOCK = 20,
        }
    }

    /// <summary>
    /// EXTRA_INFO is the round-end notice Game59Main.GameEndFinish also sends (23).
    /// </summary>
    public class EventGetLobbyInfo
    {
        public enum eGetLobbyInfo : byte
        {
            EXTRA_INFO = 23,
        }
    }

    public static class GameMgr
    {
        /// <summary>
        /// Bets go over the wire in units of 100.
        /// </summary>
        public const int base100 = 100;
    }
}

using System.IO;

namespace Game10
{
    /// <summary>Command bytes the game server sends this machine (byte 0 of each packet).</summary>
    public static class N2cmgr
    {
        public enum N2C_Packet_ID : byte
        {
            BetReturn = 20,
            BetFail = 21,
            NoBonusRoundsLimit = 22,
            HistoricalData = 184
        }
    }

    /// <summary>Command bytes this machine sends the game server (byte 0 of each packet).</summary>
    public static class C2nmgr
    {
        public enum C2N_Packet_ID : byte
        {
            BetGetWin = 20,
            GetGameStatus = 23
        }
    }

    public static class ByteArrayTools
    {
        /// <summary>Joins the parts into one packet, in order.</summary>
        public static byte[] SerializeFromByteArray(byte[][] parts)
        {
            MemoryStream ms = new MemoryStream();
            foreach (byte[] part in parts)
                ms.Write(part, 0, part.Length);
            return ms.ToArray();
        }
    }
}

namespace Talvitix
{
    /// <summary>
    /// Builds the game's outgoing packets on the rules of A.NetUtil: big-endian numbers.
    /// </summary>
    public static class PacketUtility
    {
        public static byte[] CombineBytes(byte[][] parts)
        {
            return A.NetUtil.Concat(parts);
        }

        public static byte[] IntToBytes(int value)
        {
            return A.NetUtil.ToBytes(value);
        }
    }
}

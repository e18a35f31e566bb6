namespace Nordatec
{
    /// <summary>
    /// Builds the game's outgoing packets on the rules of A.NetUtil: big-endian numbers.
    /// </summary>
    public static class PacketHelper
    {
        public static class Builder
        {
            public static byte[] Combine(byte[][] parts)
            {
                return A.NetUtil.Concat(parts);
            }

            public static byte[] FromInt(int value)
            {
                return A.NetUtil.ToBytes(value);
            }
        }
    }
}

namespace Nordatec
{
    /// <summary>
    /// Builds the game's outgoing packets on the rules of A.br: big-endian numbers.
    /// </summary>
    public static class PacketHelper
    {
        public static class Builder
        {
            public static byte[] Combine(byte[][] parts)
            {
                return A.br.aoi(parts);
            }

            public static byte[] FromInt(int value)
            {
                return A.br.aoj(value);
            }
        }
    }
}

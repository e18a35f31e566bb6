namespace Talvitix
{
    /// <summary>
    /// Builds the game's outgoing packets on the rules of A.br: big-endian numbers.
    /// </summary>
    public static class PacketUtility
    {
        public static byte[] CombineBytes(byte[][] parts)
        {
            return A.br.aoi(parts);
        }

        public static byte[] IntToBytes(int value)
        {
            return A.br.aoj(value);
        }
    }
}

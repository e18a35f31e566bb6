namespace Public
{
    /// <summary>
    /// Byte helpers of the App Store purchase packets (Game02), on the rules of A.NetUtil: big-endian
    /// numbers, a text's length as two bytes.
    /// </summary>
    public static class ByteConvert
    {
        public static byte[] concat(params byte[][] parts)
        {
            return A.NetUtil.Concat(parts);
        }

        public static byte[] getBytes(int length)
        {
            return A.NetUtil.ToShortBytes(length);
        }

        public static int getInt(byte b0, byte b1, byte b2)
        {
            return A.NetUtil.b3_to_int32(b0, b1, b2);
        }

        public static int readInt16(byte[] data, int offset)
        {
            return A.NetUtil.ReadLength(data, offset);
        }
    }
}

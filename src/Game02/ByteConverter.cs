namespace Game02
{
    /// <summary>
    /// Byte helpers of the Google Play purchase packets, on the rules of A.NetUtil: big-endian numbers,
    /// a text's length as two bytes.
    /// </summary>
    public static class ByteConverter
    {
        public static int ReadUInt16(byte[] data, int offset)
        {
            return A.NetUtil.ReadLength(data, offset);
        }

        public static byte[] GetUInt16Bytes(int value)
        {
            return A.NetUtil.ToShortBytes(value);
        }

        public static byte[] CombineArray(byte[][] parts)
        {
            return A.NetUtil.Concat(parts);
        }

        public static int ToInt32(byte b0, byte b1, byte b2)
        {
            return A.NetUtil.b3_to_int32(b0, b1, b2);
        }
    }
}

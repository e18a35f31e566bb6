namespace Game02
{
    /// <summary>
    /// Byte helpers of the Google Play purchase packets, on the rules of A.br: big-endian numbers,
    /// a text's length as two bytes.
    /// </summary>
    public static class ByteConverter
    {
        public static int ReadUInt16(byte[] data, int offset)
        {
            return A.br.gvp(data, offset);
        }

        public static byte[] GetUInt16Bytes(int value)
        {
            return A.br.aol(value);
        }

        public static byte[] CombineArray(byte[][] parts)
        {
            return A.br.aoi(parts);
        }

        public static int ToInt32(byte b0, byte b1, byte b2)
        {
            return A.br.b3_to_int32(b0, b1, b2);
        }
    }
}

namespace Game02
{
    /// <summary>
    /// Byte helpers of the bank's trade packets, on the rules of A.NetUtil: big-endian numbers, texts
    /// as a 2-byte byte count and UTF-16LE.
    /// </summary>
    public static class ByteHelper
    {
        public static class Reader
        {
            public static int ToInt16(byte[] data, int offset)
            {
                return A.NetUtil.ReadLength(data, offset);
            }

            public static int ToUInt16(byte[] data, int offset)
            {
                return A.NetUtil.ReadLength(data, offset);
            }

            public static int ToInt32(byte[] data, int offset)
            {
                return A.NetUtil.ReadInt(data, offset);
            }

            public static byte[] SubArray(byte[] data, int offset, int length)
            {
                return A.NetUtil.Slice(data, offset, length);
            }

            /// <summary>
            /// One player record: gender, rank, name and head text; offset moves past it.
            /// </summary>
            public static void ReadPlayerInfo(ref byte[] data, ref int offset, ref int gender, ref int rank, ref string name, ref string head)
            {
                A.NetUtil.ReadPlayer(ref data, ref offset, ref gender, ref rank, ref name, ref head);
            }
        }

        public static byte[] Int32ToBytes(int value)
        {
            return A.NetUtil.ToBytes(value);
        }

        public static byte[] Int16ToBytes(int value)
        {
            return A.NetUtil.ToShortBytes(value);
        }

        public static byte[] Concat(byte[][] parts)
        {
            return A.NetUtil.Concat(parts);
        }

        public static int BytesToInt32(byte[] data, int offset)
        {
            return A.NetUtil.ReadInt(data, offset);
        }

        public static int BytesToInt16(byte[] data, int offset)
        {
            return A.NetUtil.ReadLength(data, offset);
        }
    }
}

namespace Elveria
{
    public static class BitManager
    {
        public static class ByteReader
        {
            /// <summary>Four bytes from index, big-endian, e.g. 0, 0, 1, 0 gives 256.</summary>
            public static int ReadInt32(byte[] data, int index)
            {
                return (data[index] << 24) | (data[index + 1] << 16) | (data[index + 2] << 8) | data[index + 3];
            }
        }
    }
}

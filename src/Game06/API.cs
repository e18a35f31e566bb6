namespace Game06
{
    public static class API
    {
        public static class Convert
        {
            /// <summary>Bytes read as one unsigned big-endian number, e.g. 1, 44 gives 300.</summary>
            public static int ToInt32(params byte[] bytes)
            {
                int value = 0;
                for (int i = 0; i < bytes.Length; i++)
                    value = (value << 8) | bytes[i];
                return value;
            }
        }
    }
}

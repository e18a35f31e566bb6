namespace Login
{
	/// <summary>
	/// Byte helpers of the login senders, on the rules of A.br: big-endian numbers.
	/// </summary>
	public static class ByteHelper
	{
		public static class converter
		{
			public static byte[] IntToBytes(int value)
			{
				return A.br.aoj(value);
			}

			public static byte[] LongToBytes(long value)
			{
				return A.br.aoj(value);
			}

			public static byte[] Concat(byte[][] parts)
			{
				return A.br.aoi(parts);
			}
		}
	}
}

namespace Login
{
	/// <summary>
	/// Byte helpers of the login senders, on the rules of A.NetUtil: big-endian numbers.
	/// </summary>
	public static class ByteHelper
	{
		public static class converter
		{
			public static byte[] IntToBytes(int value)
			{
				return A.NetUtil.ToBytes(value);
			}

			public static byte[] LongToBytes(long value)
			{
				return A.NetUtil.ToBytes(value);
			}

			public static byte[] Concat(byte[][] parts)
			{
				return A.NetUtil.Concat(parts);
			}
		}
	}
}

namespace Utility
{
	/// <summary>
	/// Byte helpers of the main service and the selectors, on the rules of A.NetUtil: big-endian
	/// numbers, a string's length as two bytes.
	/// </summary>
	public static class ByteTool
	{
		/// <summary>
		/// A length prefix: two bytes, high first.
		/// </summary>
		public static byte[] intToBytes(int value)
		{
			return A.NetUtil.ToShortBytes(value);
		}

		public static byte[] GetBytes(int value)
		{
			return A.NetUtil.ToBytes(value);
		}

		public static int ToInt(byte high, byte low)
		{
			return A.NetUtil.ToInt(high, low);
		}

		public static int ToInt24(byte b0, byte b1, byte b2)
		{
			return A.NetUtil.b3_to_int32(b0, b1, b2);
		}

		public static int ToInt32(byte[] data, int offset)
		{
			return A.NetUtil.ReadInt(data, offset);
		}

		public static long ToInt64(byte[] data, int offset)
		{
			return A.NetUtil.ReadLong(data, offset);
		}

		public static byte[] concat(byte[][] parts)
		{
			return A.NetUtil.Concat(parts);
		}

		public static byte[] Concat(byte[][] parts)
		{
			return A.NetUtil.Concat(parts);
		}

		public static byte[] Combine(byte[][] parts)
		{
			return A.NetUtil.Concat(parts);
		}
	}
}

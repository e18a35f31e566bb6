namespace Utility
{
	/// <summary>
	/// Byte helpers of the main service and the selectors, on the rules of A.br: big-endian
	/// numbers, a string's length as two bytes.
	/// </summary>
	public static class ByteTool
	{
		/// <summary>
		/// A length prefix: two bytes, high first.
		/// </summary>
		public static byte[] intToBytes(int value)
		{
			return A.br.aol(value);
		}

		public static byte[] GetBytes(int value)
		{
			return A.br.aoj(value);
		}

		public static int ToInt(byte high, byte low)
		{
			return A.br.aoi(high, low);
		}

		public static int ToInt24(byte b0, byte b1, byte b2)
		{
			return A.br.b3_to_int32(b0, b1, b2);
		}

		public static int ToInt32(byte[] data, int offset)
		{
			return A.br.aok(data, offset);
		}

		public static long ToInt64(byte[] data, int offset)
		{
			return A.br.gvn(data, offset);
		}

		public static byte[] concat(byte[][] parts)
		{
			return A.br.aoi(parts);
		}

		public static byte[] Concat(byte[][] parts)
		{
			return A.br.aoi(parts);
		}

		public static byte[] Combine(byte[][] parts)
		{
			return A.br.aoi(parts);
		}
	}
}

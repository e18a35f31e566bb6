namespace Activity
{
	/// <summary>
	/// Byte helpers of the purchase-bonus requests, on the rules of A.NetUtil: big-endian numbers, a
	/// length as two bytes.
	/// </summary>
	public static class BitReverter
	{
		/// <summary>
		/// A length prefix: two bytes, high first.
		/// </summary>
		public static byte[] ToBytes(int length)
		{
			return A.NetUtil.ToShortBytes(length);
		}

		public static byte[] GetBytes(int value)
		{
			return A.NetUtil.ToBytes(value);
		}

		public static int ToInt16(byte[] data, int offset)
		{
			return A.NetUtil.ReadLength(data, offset);
		}

		public static byte[] Concat(byte[][] parts)
		{
			return A.NetUtil.Concat(parts);
		}
	}
}

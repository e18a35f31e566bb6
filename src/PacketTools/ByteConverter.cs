namespace PacketTools
{
	/// <summary>
	/// Byte helpers of the login's sub-protocol, on the rules of A.NetUtil: big-endian numbers, a
	/// string's length as two bytes.
	/// </summary>
	public static class ByteConverter
	{
		public static int ReadShort(byte[] data, int offset)
		{
			return A.NetUtil.ReadLength(data, offset);
		}

		public static int ReadInt32(byte[] data, int offset)
		{
			return A.NetUtil.ReadInt(data, offset);
		}

		public static long ReadInt64(byte[] data, int offset)
		{
			return A.NetUtil.ReadLong(data, offset);
		}

		public static byte[] GetLengthBytes(int length)
		{
			return A.NetUtil.ToShortBytes(length);
		}

		public static byte[] Concat(byte[][] parts)
		{
			return A.NetUtil.Concat(parts);
		}
	}
}

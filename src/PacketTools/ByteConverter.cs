namespace PacketTools
{
	/// <summary>
	/// Byte helpers of the login's sub-protocol, on the rules of A.br: big-endian numbers, a
	/// string's length as two bytes.
	/// </summary>
	public static class ByteConverter
	{
		public static int ReadShort(byte[] data, int offset)
		{
			return A.br.gvp(data, offset);
		}

		public static int ReadInt32(byte[] data, int offset)
		{
			return A.br.aok(data, offset);
		}

		public static long ReadInt64(byte[] data, int offset)
		{
			return A.br.gvn(data, offset);
		}

		public static byte[] GetLengthBytes(int length)
		{
			return A.br.aol(length);
		}

		public static byte[] Concat(byte[][] parts)
		{
			return A.br.aoi(parts);
		}
	}
}

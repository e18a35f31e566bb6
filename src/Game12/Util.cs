namespace Game12
{
	/// <summary>
	/// Byte helpers the table client uses to cut and join packets: copyOfRange takes count bytes
	/// from start, combineTowByteArray joins the parts in order, bytesToShort reads big-endian.
	/// </summary>
	public static class Util
	{
		public static int bytesToShort(byte high, byte low)
		{
			return (high << 8) | low;
		}

		public static byte[] copyOfRange(byte[] src, int start, int count)
		{
			byte[] result = new byte[count];
			System.Array.Copy(src, start, result, 0, count);
			return result;
		}

		public static byte[] combineTowByteArray(byte[][] parts)
		{
			int length = 0;
			foreach (byte[] part in parts)
			{
				length += part.Length;
			}
			byte[] result = new byte[length];
			int offset = 0;
			foreach (byte[] part in parts)
			{
				System.Array.Copy(part, 0, result, offset, part.Length);
				offset += part.Length;
			}
			return result;
		}
	}
}

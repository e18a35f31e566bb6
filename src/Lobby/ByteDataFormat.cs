namespace Lobby
{
	/// <summary>
	/// Byte helpers of the item senders, on the rules of A.NetUtil: a number (an item index, a count or
	/// a length) as two bytes, high first; a text as UTF-16LE.
	/// </summary>
	public static class ByteDataFormat
	{
		public static byte[] SetData(int value)
		{
			return A.NetUtil.ToShortBytes(value);
		}

		public static byte[] SetData(string text)
		{
			return A.NetUtil.GetBytes(text);
		}

		public static byte[] CombineBype(byte[][] parts)
		{
			return A.NetUtil.Concat(parts);
		}
	}
}

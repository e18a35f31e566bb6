namespace Game27
{
	/// <summary>
	/// Byte array helpers of the table game.
	/// </summary>
	public static class ByteUtil
	{
		/// <summary>Copies length bytes of src from start into a new array.</summary>
		public static byte[] arrayCopyOf(byte[] src, int start, int length)
		{
			byte[] result = new byte[length];
			System.Array.Copy(src, start, result, 0, length);
			return result;
		}
	}
}

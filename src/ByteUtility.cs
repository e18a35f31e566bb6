/// <summary>
/// Byte helpers of the chat senders and the table games, on the rules of A.NetUtil: big-endian
/// numbers, a length as two bytes.
/// </summary>
public static class ByteUtility
{
	public static byte[] Combine(params byte[][] parts)
	{
		return A.NetUtil.Concat(parts);
	}

	public static byte[] Concat(params byte[][] parts)
	{
		return A.NetUtil.Concat(parts);
	}

	public static byte[] GetLengthBytes(int length)
	{
		return A.NetUtil.ToShortBytes(length);
	}

	public static byte[] GetIntBytes(int value)
	{
		return A.NetUtil.ToBytes(value);
	}

	public static byte[] ToBytes(int value)
	{
		return A.NetUtil.ToBytes(value);
	}

	public static int ToInt24(byte b0, byte b1, byte b2)
	{
		return A.NetUtil.b3_to_int32(b0, b1, b2);
	}

	public static int ToInt32(byte b0, byte b1, byte b2, byte b3)
	{
		return A.NetUtil.ToInt(b0, b1, b2, b3);
	}
}

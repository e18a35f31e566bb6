/// <summary>
/// Reads numbers out of game packets, big-endian as A.NetUtil does.
/// </summary>
public static class Int32Conver
{
	public static int toInt32(byte[] data, int offset)
	{
		return A.NetUtil.ReadInt(data, offset);
	}

	public static int toInt32(byte high, byte low)
	{
		return A.NetUtil.ToInt(high, low);
	}
}

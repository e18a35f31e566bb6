/// <summary>
/// Reads numbers out of game packets, big-endian as A.br does.
/// </summary>
public static class Int32Conver
{
	public static int toInt32(byte[] data, int offset)
	{
		return A.br.aok(data, offset);
	}

	public static int toInt32(byte high, byte low)
	{
		return A.br.aoi(high, low);
	}
}

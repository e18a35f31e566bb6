/// <summary>
/// Joins the parts of one game packet in order.
/// </summary>
public static class StructConverter
{
	public static byte[] ByteArrayConnector(byte[][] parts)
	{
		return A.NetUtil.Concat(parts);
	}
}

namespace XNetwork
{
	public static class XBuffer
	{
		/// <summary>
		/// Joins the parts of one packet in order.
		/// </summary>
		public static byte[] Build(params byte[][] parts)
		{
			return A.NetUtil.Concat(parts);
		}
	}
}

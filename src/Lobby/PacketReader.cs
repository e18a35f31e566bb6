namespace Lobby
{
	/// <summary>
	/// Readers of the chat packets, on the rules of A.NetUtil: big-endian numbers, texts as a 2-byte
	/// byte count and UTF-16LE.
	/// </summary>
	public static class PacketReader
	{
		public static int ReadShort(byte[] data, int offset)
		{
			return A.NetUtil.ReadLength(data, offset);
		}

		/// <summary>
		/// One player record: location, level, name and photo text; offset moves past it.
		/// </summary>
		public static void ReadPlayerInfo(ref byte[] data, ref int offset, ref int location, ref int level, ref string name, ref string photo)
		{
			A.NetUtil.ReadPlayer(ref data, ref offset, ref location, ref level, ref name, ref photo);
		}
	}
}

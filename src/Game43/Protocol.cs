namespace Game43
{
	/// <summary>
	/// Service codes of the baccarat table on the A net: the game registers its own service at
	/// GameIdBase + 43 (A.Link.MainServiceCode is the base of every A-net game service).
	/// </summary>
	public static class Protocol
	{
		public static int GameIdBase
		{
			get { return A.Link.MainServiceCode; }
		}
	}
}

namespace Game13
{
	public static class NetworkManager
	{
		/// <summary>Base of the A-net service ids of the cast games; a game adds its number.</summary>
		public static int CastGameService
		{
			get { return A.Link.MainServiceCode; }
		}
	}
}

namespace Game27
{
	/// <summary>
	/// Constants of the table game.
	/// </summary>
	public static class XConst
	{
		/// <summary>Base of the game services' codes; a game's service is this plus its game number.</summary>
		public static int GAME_SERVICE_KEY
		{
			get { return RentetiaSocketConstValue.GAME_NET_SERVICE; }
		}
	}
}

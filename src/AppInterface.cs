using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The app's own records that the lobby edits: app_game keeps the dates of newly added games.
/// </summary>
public class AppInterface
{
	public AppGame app_game = new AppGame();

	public class AppGame
	{
		/// <summary>
		/// The recent games' file: one line a game, its ID first (e.g. "27,2016/05/01").
		/// </summary>
		public static string DataExtPath
		{
			get { return Path.Combine(Application.persistentDataPath, "DontCareMeDataExt.txt"); }
		}

		/// <summary>
		/// Drops the lines of the game from the file; a missing file stays missing.
		/// </summary>
		public void RemoveNewGameDateFromDataExtPath(int gameID)
		{
			if (!File.Exists(DataExtPath))
				return;
			string[] lines = File.ReadAllLines(DataExtPath);
			File.WriteAllLines(DataExtPath, lines.Where(line => line.Split(',')[0].Trim() != gameID.ToString()));
		}
	}
}

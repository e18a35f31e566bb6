/*
 * Ball types keep explicit values (Dead is 5, rainbow is 6), and GameState runs from 0 to 2.
 */
using UnityEngine;

namespace Game49
{
	public enum BallType
	{
		gray = 0,
		purple = 1,
		blue = 2,
		green = 3,
		yellow = 4,
		rainbow = 6,
		Dead = 5,
	}

	public enum GameState
	{
		beginEnvirment,
		runningTime,
		OverTime,
	}
} // namespace Game49

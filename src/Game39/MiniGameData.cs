/*
 * Mini-game state holders: a count, a current mission and a list, each mission holding two rates
 * and a sign.
 */
using UnityEngine;
using System.Collections.Generic;
namespace Game39
{
	public class MiniGameData 
	{
		public int miniGameTimes;
		public MiniGameMission currentMiniGameMission = new MiniGameMission ();
		public List<MiniGameMission> miniGameMission = new List<MiniGameMission>();
	}

	public class MiniGameMission
	{
		public int rateValue1 = 0;
		public int rateValue2 = 0;
		public int sign;
	}
}
